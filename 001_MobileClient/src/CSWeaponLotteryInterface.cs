using UnityEngine;

/// <summary>
/// The weapon lottery panel behind the weapon lottery result. When the result has shown every
/// prize the panel's buttons come back (showBtn); "once more" closes the result so another draw
/// can be made.
/// </summary>
public class CSWeaponLotteryInterface : MonoBehaviour
{
    public Transform TrBtns;
    public Transform TrWeaponLotteryResult;

    public void showBtn()
    {
        if (TrBtns != null)
        {
            TrBtns.localScale = Vector3.one;
        }
    }

    public void ClickOnceMoreBtn()
    {
        if (TrWeaponLotteryResult != null)
        {
            TrWeaponLotteryResult.gameObject.SetActive(false);
        }
        showBtn();
    }
}
