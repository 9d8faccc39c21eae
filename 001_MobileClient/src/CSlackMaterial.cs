using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "Not enough material" for a ninja skin: the count the player has (in red, as it is short),
/// the count needed and the material's picture and name. Its button goes to the lottery, where
/// the material is won.
/// </summary>
public class CSlackMaterial : MonoBehaviour
{
    public Text currentMaterialNum;
    public Text needMaterialNum;

    public CSReuseablePicture itemName;
    public CSReuseablePicture itemPic;

    public void ShowTreasure(int currentNum, int needNum, string item)
    {
        if (currentMaterialNum != null)
        {
            currentMaterialNum.text = currentNum.ToString();
            currentMaterialNum.color = Color.red;
        }
        if (needMaterialNum != null)
        {
            needMaterialNum.text = "/" + needNum.ToString();
        }
        if (itemName != null)
        {
            itemName.DoAnim(item);
        }
        if (itemPic != null)
        {
            itemPic.DoAnim(item);
        }
    }

    void ClickGotoLottery()
    {
        if (CSBtnManager.singleBtnManager.isBtnNotWork)
            return;
        CSBtnManager.singleBtnManager.showLotteryInterface();
        Destroy(gameObject);
    }

    void ClickCloseDialog()
    {
        Destroy(gameObject);
    }
}
