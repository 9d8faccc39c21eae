/*
 * Fills a weapon reward slot with its icon, level text and a row of stars derived from the
 * weapon's Star value.
 */
using UnityEngine;
using MobileClient;

public class CSRewardWeapon : MonoBehaviour {

    public SpriteText STWeaponLv;

    public Transform[] TrStars;

    public CSReuseablePicture PSWeapon;

    public void ShowWeapon(int _idx , int _level)
    {
        PSWeapon.DoAnim(_idx);
        STWeaponLv.Text = "Lv." + _level.ToString();
        int star = 1;
        Weapon _weapon = BanDataManager.Instance.GetWeapon(_idx);
        if (_weapon != null)
        {
            star = _weapon.Star;
        }

        // Star values are compressed: 7 and up show 5 stars, 5 or 6 show 4, and lower values are
        // kept and clamped to 1..5. So 6 gives 4 stars, and a weapon not found gives 1.
        if (star >= 7)
        {
            star = 5;
        }
        else if (star >= 5)
        {
            star = 4;
        }

        star = Mathf.Clamp(star, 1, 5);

        for (int i = 0; i < TrStars.Length; i++)
        {
            if (i < star)
            {
                TrStars[i].gameObject.SetActive(true);
            }
            else
            {
                TrStars[i].gameObject.SetActive(false);
            }
        }
    }
}
