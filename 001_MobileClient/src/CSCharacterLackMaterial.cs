/*
 * Shows the treasures a skin unlock needs. Each owned count is green when it meets the requirement
 * and red when it does not. The dialog also offers a jump to the lottery screen, and it destroys
 * itself when closed or disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSCharacterLackMaterial : MonoBehaviour 
{
	public CSReuseablePicture[] PSTreasures;
	public CSReuseablePicture[] PSTreasureName;
	public UnityEngine.UI.Text[] STTreasureNum;
	public PackedSprite[] PSLackHint;

	public void ShowTreasure(int _skinIndex)
	{
		List<CSGlobalData.NinjaUnlockSkinTreasure> _list = PublicHolder.Instance.GlobalData.ninjaHandler.GetUnlockSkinTreasue(_skinIndex);
		for(int i=0;i<_list.Count;i++)
		{
			PSTreasures[i].DoAnim(((int)_list[i].Treasure).ToString(),false);
			PSTreasureName[i].DoAnim(((int)_list[i].Treasure).ToString(),false);

			// Both the colour and the frame of the hint sprite come from one comparison: frame 1
			// if the owned amount reaches TreasureNum, frame 0 if it falls short.
			if(PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(_list[i].Treasure) >= _list[i].TreasureNum)
			{
				STTreasureNum[i].color = Color.green;
				PSLackHint[i].DoAnim(1);
			}
			else 
			{
				STTreasureNum[i].color = Color.red;
				PSLackHint[i].DoAnim(0);
			}

			STTreasureNum[i].text = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(_list[i].Treasure).ToString();
			// The required amounts go two slots after the owned counts, so STTreasureNum holds the
			// owned counts first and the "/N" labels after them. For example, an entry 0 that owns
			// 3 of 5 shows "3" in slot 0 and "/5" in slot 2.
			STTreasureNum[i+2].text = "/" + _list[i].TreasureNum.ToString();
		}
	}
	
	void ClickGotoLottery()
	{
		if(CSBtnManager.singleBtnManager.isBtnNotWork)
		{
			return ;
		}
		
		CSBtnManager.singleBtnManager.DisableBtn(0.5f);
		CSBtnManager.singleBtnManager.showLotteryInterface(false);
	}

	void ClickCloseDialog()
	{
		Destroy(gameObject);
	}

	void OnDisable()
	{
		Destroy(gameObject);
	}
}
