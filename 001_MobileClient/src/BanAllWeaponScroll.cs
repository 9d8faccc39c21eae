/*
 * Fills the catalogue scroll with weapon icon cells and forwards taps and holds on them to
 * BanAllWeapon.Instance, ignoring both while GlobalData.isNewWeaponGuide is set. Read resets the
 * scroll list, then either refills a capped pool of reusable cells or makes one new cell per
 * weapon.
 */
using UnityEngine;
using System.Collections.Generic;

public class BanAllWeaponScroll : ScrollSystem {

    #region implement
    public override void OnTap(int index) {
        if (PublicHolder.Instance.GlobalData.isNewWeaponGuide) {
            return;
        }

        BanAllWeapon.Instance.OnTap(index);
    }
    public override void OnHold(int index) {
        if (PublicHolder.Instance.GlobalData.isNewWeaponGuide) {
            return;
        }

        BanAllWeapon.Instance.OnHold(index);
    }

    public override void OnReadIcon(BanWeaponIcon icon, BanWeapon weapon) {
        icon.Read(weapon, false, false, 0, true, weapon.owner, true, false);
        // Each filled cell is given the prefab's local scale.
        icon.transform.localScale = prefab_Cube.transform.localScale;
    }
    #endregion

    public void Read(List<BanWeapon> list = null) {
        scrollList.OnInit();
        scrollList.AllReset();
        // list is dereferenced here, so a list must be passed.
        PublicHolder.Instance.GlobalData.Logger(" read ban weapon and count is " + list.Count, false);
        if (BanUIController.Instance.b_ReuseCell) {
            scrollList.SetData(list);
            // In reuse mode at most i_MaxCount cells are built or refilled; e.g. 40 weapons with
            // i_MaxCount of 10 touch 10 cells, while SetData receives the full list.
            for (int i = 0; i < scrollList.i_MaxCount && i < list.Count; i++) {
                BanWeaponIcon banWeaponIcon = scrollList.GetWeaponIcon(i);
                if (banWeaponIcon == null) {
                    GameObject weapon_ = (GameObject)Instantiate(prefab_Cube);
                    weapon_.transform.position = scrollList.GetPos(i);

                    banWeaponIcon = weapon_.GetComponent<BanWeaponIcon>();
                    scrollList.AddScrollItem(banWeaponIcon);
                }

                BanWeapon banWeapon = list[i];
                OnReadIcon(banWeaponIcon, banWeapon);
            }
            scrollList.CalculateMaxOffset2();
        }
        else {
            // Without reuse, every weapon gets its own new cell at its scroll position.
            for (int i = 0; i < list.Count; i++) {
                BanWeapon weaponGuide = list[i];
                GameObject weapon_ = (GameObject)Instantiate(prefab_Cube);
                weapon_.transform.position = scrollList.GetPos(i);

                BanWeaponIcon weaponIcon = weapon_.GetComponent<BanWeaponIcon>();
                weaponIcon.Read(weaponGuide, false, false, 0, true, weaponGuide.owner, false, false);

                scrollList.AddScrollItem(weaponIcon);
            }
            scrollList.CalculateMaxOffset2();
        }
    }

}
