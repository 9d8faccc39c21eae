/*
 * Fills a panel that shows which materials the player lacks for one dragon: UpdateData picks the
 * dragon from a position, looks up the record for that dragon's current level in DragonUsedTable,
 * and compares the required amounts with the treasure the player holds. The meat and milk rows are
 * used for the Black, Green, Cute and Satan dragons, and only the feather row for Phenix. The
 * close button and OnDisable both destroy the panel, and the lottery button opens the lottery
 * screen.
 */
using UnityEngine;
using MobileClient;

public class BeastLackMaterialProcess : MonoBehaviour {
	public GameObject item1;
	public GameObject item2;
	public GameObject item3;

	public SpriteText curNum1;
	public SpriteText fixedNum1;
	
	public SpriteText curNum2;
	public SpriteText fixedNum2;

	public SpriteText curNum3;
	public SpriteText fixedNum3;

	public GameObject itemMarkIcon1_1;
	public GameObject itemMarkIcon1_2;
	public GameObject itemMarkIcon2_1;
	public GameObject itemMarkIcon2_2;
	public GameObject itemMarkIcon3_1;
	public GameObject itemMarkIcon3_2;

	/// <summary>
	/// nPos is zero-based: the switch casts nPos + 1 to DragonName, and a value that matches no
	/// case leaves every row as it was.
	/// </summary>
	public void UpdateData (int nPos) 
	{
		TableManager tableMgr = SystemEnv.GetInstance().GetManager<TableManager>();
		if(tableMgr == null)
		{
			PublicHolder.Instance.GlobalData.Logger("tableMgr == null", true);
		}
		
		DragonUsedTable tbUsedItem = tableMgr.GetTable<DragonUsedTable>();
		if(tbUsedItem == null)
		{
			PublicHolder.Instance.GlobalData.Logger("DragonUsedTable == null", true);
		}

		switch((DragonName)(nPos + 1))
		{
		case DragonName.BlackDragon:
			// Each case reads DragonList at a fixed index and the record fields with a matching
			// suffix; if no record exists for that level, the method logs and returns before any
			// row changes.
			DragonUsed useItem_1 = tbUsedItem.GetRecordByKey(PublicHolder.Instance.GlobalData.DragonList[1].Level);
			if(useItem_1 == null)
			{
				PublicHolder.Instance.GlobalData.Logger("useitem == null", true);
				return;
			}
			
			item1.SetActive(true);
			item2.SetActive(true);
			item3.SetActive(false);
			
			int curMeatNum_1 = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Meat);
			// Each row shows the held amount and the requirement as "/n". With 3 meat held and
			// Gigot_1 of 10 the row reads 3 and /10, the count turns red, itemMarkIcon1_1 is shown
			// and itemMarkIcon1_2 hidden; at 10 or more the count is white and the icons swap.
			curNum1.Text = string.Format("{0}", curMeatNum_1);
			fixedNum1.Text = string.Format("/{0}", useItem_1.Gigot_1);
			if(curMeatNum_1 >= useItem_1.Gigot_1)
			{
				curNum1.Scolor = Color.white;
			} else {
				curNum1.Scolor = Color.red;
			}
			
			// This is the exact opposite of the white test above, so the red count and the first
			// mark icon always appear together.
			bool isLackMeat_1 = curMeatNum_1 < useItem_1.Gigot_1 ? true : false;
			itemMarkIcon1_1.SetActive(isLackMeat_1);
			itemMarkIcon1_2.SetActive(!isLackMeat_1);
			
			int curMilkNum_1 = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Milk);
			curNum2.Text = string.Format("{0}", curMilkNum_1);
			fixedNum2.Text = string.Format("/{0}", useItem_1.Milk_1);
			if(curMilkNum_1 >= useItem_1.Milk_1)
			{
				curNum2.Scolor = Color.white;
			} else {
				curNum2.Scolor = Color.red;
			}
			bool isLackMilk_1 = curMilkNum_1 < useItem_1.Milk_1 ? true : false;
			itemMarkIcon2_1.SetActive(isLackMilk_1);
			itemMarkIcon2_2.SetActive(!isLackMilk_1);
			break;
			
		case DragonName.GreenDragon:
			DragonUsed useItem_2 = tbUsedItem.GetRecordByKey(PublicHolder.Instance.GlobalData.DragonList[2].Level);
			if(useItem_2 == null)
			{
				PublicHolder.Instance.GlobalData.Logger("useitem == null", true);
				return;
			}
			
			item1.SetActive(true);
			item2.SetActive(true);
			item3.SetActive(false);
			
			int curMeatNum_2 = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Meat);
			curNum1.Text = string.Format("{0}", curMeatNum_2);
			fixedNum1.Text = string.Format("/{0}", useItem_2.Gigot_2);
			if(curMeatNum_2 >= useItem_2.Gigot_2)
			{
				curNum1.Scolor = Color.white;
			} else {
				curNum1.Scolor = Color.red;
			}
			
			bool isLackMeat_2 = curMeatNum_2 < useItem_2.Gigot_2 ? true : false;
			itemMarkIcon1_1.SetActive(isLackMeat_2);
			itemMarkIcon1_2.SetActive(!isLackMeat_2);
			
			int curMilkNum_2 = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Milk);
			curNum2.Text = string.Format("{0}", curMilkNum_2);
			fixedNum2.Text = string.Format("/{0}", useItem_2.Milk_2);
			if(curMilkNum_2 >= useItem_2.Milk_2)
			{
				curNum2.Scolor = Color.white;
			} else {
				curNum2.Scolor = Color.red;
			}
			
			bool isLackMilk_2 = curMilkNum_2 < useItem_2.Milk_2 ? true : false;
			itemMarkIcon2_1.SetActive(isLackMilk_2);
			itemMarkIcon2_2.SetActive(!isLackMilk_2);
			break;
		case DragonName.CuteDragon:
			DragonUsed useItem_3 = tbUsedItem.GetRecordByKey(PublicHolder.Instance.GlobalData.DragonList[3].Level);
			if(useItem_3 == null)
			{
				PublicHolder.Instance.GlobalData.Logger("useitem == null", true);
				return;
			}
			
			item1.SetActive(true);
			item2.SetActive(true);
			item3.SetActive(false);
			
			int curMeatNum_3 = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Meat);
			curNum1.Text = string.Format("{0}", curMeatNum_3);
			fixedNum1.Text = string.Format("/{0}", useItem_3.Gigot_3);
			
			if(curMeatNum_3 >= useItem_3.Gigot_3)
			{
				curNum1.Scolor = Color.white;
			} else {
				curNum1.Scolor = Color.red;
			}
			
			bool isLackMeat_3 = curMeatNum_3 < useItem_3.Gigot_3 ? true : false;
			itemMarkIcon1_1.SetActive(isLackMeat_3);
			itemMarkIcon1_2.SetActive(!isLackMeat_3);
			
			int curMilkNum_3 = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Milk);
			curNum2.Text = string.Format("{0}", curMilkNum_3);
			fixedNum2.Text = string.Format("/{0}", useItem_3.Milk_3);
			if(curMilkNum_3 >= useItem_3.Milk_3)
			{
                curNum2.Scolor = Color.white;
			} else {
				curNum2.Scolor = Color.red;
			}
			
			bool isLackMilk_3 = curMilkNum_3 < useItem_3.Milk_3 ? true : false;
			itemMarkIcon2_1.SetActive(isLackMilk_3);
			itemMarkIcon2_2.SetActive(!isLackMilk_3);
			
			break;
		case DragonName.Phenix:
			DragonUsed useItem_4 = tbUsedItem.GetRecordByKey(PublicHolder.Instance.GlobalData.DragonList[4].Level);
			if(useItem_4 == null)
			{
				PublicHolder.Instance.GlobalData.Logger("useitem == null", true);
				return;
			}
			
			// Phenix needs feathers only, so the meat and milk rows are hidden and the third row
			// is used instead.
			item1.SetActive(false);
			item2.SetActive(false);
			item3.SetActive(true);
			
			int curFeatherNum_1 = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Feather);
			curNum3.Text = string.Format("{0}", curFeatherNum_1);
			fixedNum3.Text = string.Format("/{0}", useItem_4.Feather_4);
			if(curFeatherNum_1 >= useItem_4.Feather_4)
			{
                curNum3.Scolor = Color.white;
			} else {
				curNum3.Scolor = Color.red;
			}
			
			bool isLackFeather = curFeatherNum_1 < useItem_4.Feather_4 ? true : false;
			itemMarkIcon3_1.SetActive(isLackFeather);
			itemMarkIcon3_2.SetActive(!isLackFeather);
			
			break;
		case DragonName.Satan:
			// Satan reads DragonList[5] and the _5 fields, while Phenix uses index 4 and
			// Feather_4.
			DragonUsed useItem_5 = tbUsedItem.GetRecordByKey(PublicHolder.Instance.GlobalData.DragonList[5].Level);
			if(useItem_5 == null)
			{
				PublicHolder.Instance.GlobalData.Logger("useitem == null", true);
				return;
			}
			
			item1.SetActive(true);
			item2.SetActive(true);
			item3.SetActive(false);
			
			int curMeatNum_4 = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Meat);
			curNum1.Text = string.Format("{0}", curMeatNum_4);
			fixedNum1.Text = string.Format("/{0}", useItem_5.Gigot_5);
			if(curMeatNum_4 >= useItem_5.Gigot_5)
			{
                curNum1.Scolor = Color.white;
			} else {
				curNum1.Scolor = Color.red;
			}

            bool isLackMeat_4 = curMeatNum_4 < useItem_5.Gigot_5 ? true : false;
			itemMarkIcon1_1.SetActive(isLackMeat_4);
			itemMarkIcon1_2.SetActive(!isLackMeat_4);
			
			int curMilkNum_4 = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Milk);
			curNum2.Text = string.Format("{0}", curMilkNum_4);
			fixedNum2.Text = string.Format("/{0}", useItem_5.Milk_5);
			if(curMilkNum_4 >= useItem_5.Milk_5)
			{
                curNum2.Scolor = Color.white;
			} else {
				curNum2.Scolor = Color.red;
			}
			
			bool isLackMilk_4 = curMilkNum_4 < useItem_5.Milk_5 ? true : false;
			itemMarkIcon2_1.SetActive(isLackMilk_4);
			itemMarkIcon2_2.SetActive(!isLackMilk_4);
			break;
		}
	}

	/// <summary>
	/// Destroys the game object this component sits on, not just the component.
	/// </summary>
	void OnClickShutdown() {
		Destroy(gameObject);
	}

	void OnGotoLotteryClick() {

		// Ignores the tap while the shared button manager has buttons locked, then locks them for
		// 0.1 s so a quick second tap is dropped before the lottery screen opens.
		if (CSBtnManager.singleBtnManager.isBtnNotWork == true) {
			return;
		}
		CSBtnManager.singleBtnManager.DisableBtn(0.1f);

		CSBtnManager.singleBtnManager.showLotteryInterface(false);
	}

	/// <summary>
	/// Hiding the panel also removes it, so a disabled panel cannot be shown again and refreshed.
	/// </summary>
	void OnDisable() {
		Destroy(gameObject);
	}
}
