using UnityEngine;

/// <summary>
/// One prize of the weapon lottery result: a weapon (picture, name, stars for its rank, level) or
/// hammers (picture, name, count). Size mode 1 is the single big prize, 2 a cell of the ten-draw
/// grid (shown at flSmallScale).
/// </summary>
public class CSWeaponLotteryItem : MonoBehaviour
{
    public CSReuseablePicture PSWeapon;
    public CSReuseablePicture PSWeaponName;
    public Transform[] TrStars;
    public SpriteText STLevel;
    public SpriteText STCount;
    public float flSmallScale = 0.5f;

    public void showWeaponItemDetail(string _pictureId, string _namePicture, int _weaponLv, int _weaponRank, int _sizeMode, int _iniLv)
    {
        ShowPicture(_pictureId, _namePicture, _sizeMode);
        for (int i = 0; i < TrStars.Length; i++)
        {
            TrStars[i].gameObject.SetActive(i < _weaponRank);
        }
        if (STLevel != null)
        {
            STLevel.Text = "Lv" + _iniLv.ToString();
        }
        if (STCount != null)
        {
            STCount.Text = string.Empty;
        }
    }

    public void showHammerItemDetail(string _pictureId, string _namePicture, int _count, int _sizeMode)
    {
        ShowPicture(_pictureId, _namePicture, _sizeMode);
        for (int i = 0; i < TrStars.Length; i++)
        {
            TrStars[i].gameObject.SetActive(false);
        }
        if (STLevel != null)
        {
            STLevel.Text = string.Empty;
        }
        if (STCount != null)
        {
            STCount.Text = "x" + _count.ToString();
        }
    }

    void ShowPicture(string _pictureId, string _namePicture, int _sizeMode)
    {
        if (PSWeapon != null)
        {
            PSWeapon.DoAnim(_pictureId, false);
        }
        if (PSWeaponName != null)
        {
            PSWeaponName.DoAnim(_namePicture, false);
        }
        transform.localScale = _sizeMode == 2 ? Vector3.one * flSmallScale : Vector3.one;
    }
}
