/*
 * Dialog that shows the owned count of an evolve material in red against the needed count, with
 * the item name and picture driven by one item key. Disabling the dialog destroys it, and the
 * lottery button does nothing while buttons are blocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class DragonEvolveHint : MonoBehaviour
{
    public Text currentMaterialNum;
    public Text needMaterialNum;

    public CSReuseablePicture itemName;
    public CSReuseablePicture itemPic;

    public void ShowTreasure(int currentNum, int needNum, string item)
    {
        currentMaterialNum.text = currentNum.ToString();
        currentMaterialNum.color = Color.red;
        needMaterialNum.text = "/" + needNum.ToString();

        itemName.DoAnim(item);
        itemPic.DoAnim(item);
    }

    void ClickGotoLottery()
    {
        if (CSBtnManager.singleBtnManager.isBtnNotWork)
            return;
        CSBtnManager.singleBtnManager.showLotteryInterface();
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
