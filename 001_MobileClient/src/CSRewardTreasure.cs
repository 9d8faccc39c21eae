/*
 * Shows one item reward by picking the icon frame from the item id and writing its description,
 * then x and the amount.
 */
using UnityEngine;

public class CSRewardTreasure : MonoBehaviour {

    public CSReuseablePicture PSTreasure;

    public SpriteText STTreasureNum;

    public void ShowTreasure(int _index , int _num)
    {
        PSTreasure.DoAnim(_index);
        STTreasureNum.Text = PublicHolder.Instance.GlobalData.GetDesByRewardName((TreasureName)_index) + "x" + _num.ToString();
    }
}
