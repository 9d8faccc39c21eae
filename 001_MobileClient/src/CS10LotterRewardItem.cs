/*
 * Shows one lottery reward: it looks up the item record by id, uses the global weapon-id check to
 * choose the sword or tool slot, and lets ShowBase activate only that slot. It then plays the
 * record's picture on that slot and writes the amount with an "x" prefix, so an amount of 3 shows
 * as "x3".
 */
using UnityEngine;
using MobileClient;

public class CS10LotterRewardItem : MonoBehaviour
{
    public Transform TrSwordlReward;
    public Transform TrToolReward;
    public CSReuseablePicture PSSword;
    public CSReuseablePicture PSTool;
    public SpriteText STNum;

    public void ShowLotterItem(uint _id, uint _amount)
    {
        TableManager mgr = SystemEnv.GetInstance().GetManager<TableManager>();
        ItemTable itemTable = mgr.GetTable<ItemTable>();
        Item Goods = itemTable.GetRecordByKey(_id);

        if (PublicHolder.Instance.GlobalData.IsWeaponIDCorrect((int)_id))
        {
            ShowBase(true);

			PSSword.DoAnim(Goods.PictrueID, false);
        }
        else
        {
            ShowBase(false);
            Debug.Log(_id);
			PSTool.DoAnim(Goods.PictrueID, false);
        }
         STNum.Text = "x" + _amount.ToString();
    }


     private void ShowBase(bool isSword)
    {
        TrSwordlReward.gameObject.SetActive(isSword);
        TrToolReward.gameObject.SetActive(!isSword);
    }

}
