/*
 * Fills one exchange list entry for an item: front and name pictures, price, description and, for
 * weapons, star icons and a plus level. Data comes from the fish conversion table and, for type 6
 * items, the weapon table, both looked up by ItemID. The entry becomes visible when its scale is
 * set to one at the end.
 */
using UnityEngine;
using MobileClient;
using DataFormat;

/// <summary>
/// 获得兑换的道具
/// </summary>
public class CSExchangeItemList:MonoBehaviour
{
	public SpriteText itemDescription;//道具的描述	
	public CCNumericSprite exchangePirce;//道具的价格	
	public CCNumericSprite  WeaponPlus;// 武器的+值
	
	public CSReuseablePicture ItemPic;//正面
	public CSReuseablePicture ItemName;//反面
	
	private FishConversion weaponItem;//兑换所需的鱼数
	private Weapon weaponTableItem;//道具的详细信息
	
	public Transform[] TrPSStars;// 道具的星级
	private int WeaponRank;// 技能的星级
	private int WeaponLv;// 武器的+值
		
	void Start()
	{		
	}
	
	void Update()
	{
	}
	
	#region 设置贴图
	
	
	/// <summary>
	///设置道具的贴图与文字显示
	/// </summary>
	/// <param name="_item">
	/// A <see cref="Item"/>
	/// </param>
	/// <param name="cost">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void SetExchangeItemTextures(Item _item, int cost = -1)
	{		
		//从外部取得表
		TableManager manager = SystemEnv.GetInstance().GetManager<TableManager>();
		FishConversionTable fcTable = manager.GetTable<FishConversionTable>();
		WeaponTable weaponTable = manager.GetTable<WeaponTable>();
		
		ItemPic.DoAnim(_item.PictrueID, false);
		ItemName.DoAnim(_item.NamePictrue, false);
		// The record is used without a null check, so every ItemID passed in needs a fish
		// conversion entry.
		weaponItem = fcTable.GetRecordByKey(_item.ItemID);
		
		//单独设置道具机关道具的缩放
		if(_item.ItemID >= 500 && _item.ItemID < 600)
		{					
			// Items 500 to 599 get a deeper z scale of 0.4; all others use 0.23 on every axis.
			ItemPic.transform.localScale = new Vector3(0.23f,0.23f,0.4f);
		}
		else
		{
			ItemPic.transform.localScale = new Vector3(0.23f,0.23f,0.23f);			
		}	
												
		//设置道具的价格
		if(cost == -1)
		{
			// A cost of -1 means take the price from the table's NeedFish, truncated to an int.
			exchangePirce.Text = ((int)weaponItem.NeedFish).ToString();	
		}
		else
		{
			exchangePirce.Text = cost.ToString();	
		}
		
		//道具的说明
		itemDescription.Text = weaponItem.Description;

		//武器类物品有星级和+号显示
		if(_item.Type == 6)
		{
			weaponTableItem = weaponTable.GetRecordByKey(_item.ItemID);
			WeaponRank = weaponTableItem.Star;// 道具的星级显示
			
			// Star values above 4 fold into a star count plus a level: 5→4 +1, 6→4 +2, 7→5, 8→5
			// +1, 9→5 +2. Any other value keeps its star count with no plus.
			switch (WeaponRank)
			{
			case 5:
				WeaponRank = 4;
				WeaponLv = 1;
				break;
			case 6:
				WeaponRank = 4;
				WeaponLv = 2;
				break;
			case 7:
				WeaponRank = 5;
				WeaponLv = 0;
				break;
			case 8:
				WeaponRank = 5;
				WeaponLv = 1;
				break;
			case 9:
				WeaponRank = 5;
				WeaponLv = 2;
				break;
			default:
				WeaponLv = 0;
				break;
			}
			
			// The plus label is hidden by zero scale rather than deactivated.
			if(WeaponLv > 0)
			{
				if(WeaponPlus != null)
				{
					WeaponPlus.transform.localScale = Vector3.one;
					WeaponPlus.Text = "+" + WeaponLv;
				}
			}
			else
			{
				if(WeaponPlus != null)
				{
					WeaponPlus.transform.localScale = Vector3.zero;
				}
			}
			// 立即设置技能的星级
			for(int i = 0; i < 5; i++)
			{
				// Five slots are read, so TrPSStars needs at least five entries; null slots are
				// skipped. Slot i is visible while i < WeaponRank.
				if(TrPSStars[i] != null)
				{
					if(i < WeaponRank)
						TrPSStars[i].localScale = Vector3.one;
					else
						TrPSStars[i].localScale = Vector3.zero;
				}
			}
		}
		
		gameObject.transform.localScale = Vector3.one;		
	}
	
	#endregion
}
