using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scroll list of the weapons and material cards that can be fed to the weapon being upgraded
/// (BanWeaponUpgrade.list_Weapon). A tap picks one as material; each icon shows the exp it gives
/// and whether it is picked.
/// </summary>
public class BanWeaponUpgradeScroll : ScrollSystem
{
    public override void OnTap(int index)
    {
        BanWeaponUpgrade.Instance.OnTap(index);
    }

    public override void OnHold(int index)
    {
        BanWeaponUpgrade.Instance.OnHold(index);
    }

    public override void OnReadIcon(BanWeaponIcon icon, BanWeapon weapon)
    {
        bool isSelected = BanWeaponUpgrade.Instance.list_Material.Contains(weapon);
        icon.Read(weapon, true, isSelected, 0, true, weapon.owner, false);
        icon.transform.localScale = prefab_Cube.transform.localScale;
    }

    public void Read()
    {
        scrollList.OnInit();
        scrollList.AllReset();

        List<BanWeapon> tempList = BanWeaponUpgrade.Instance.list_Weapon;
        // With cell reuse only up to i_MaxCount icons are made or reused and the list is handed
        // over as data; otherwise there is one icon per weapon.
        if (BanUIController.Instance.b_ReuseCell)
        {
            scrollList.SetData(tempList);
            for (int i = 0; i < scrollList.i_MaxCount && i < tempList.Count; i++)
            {
                BanWeaponIcon icon = scrollList.GetWeaponIcon(i);
                if (icon == null)
                {
                    GameObject itm = Instantiate(prefab_Cube) as GameObject;
                    itm.transform.position = scrollList.GetPos(i);
                    icon = itm.GetComponent<BanWeaponIcon>();
                    scrollList.AddScrollItem(icon);
                }
                OnReadIcon(icon, tempList[i]);
            }
            scrollList.CalculateMaxOffset2();
        }
        else
        {
            for (int i = 0; i < tempList.Count; i++)
            {
                GameObject itm = Instantiate(prefab_Cube) as GameObject;
                itm.transform.position = scrollList.GetPos(i);
                BanWeaponIcon icon = itm.GetComponent<BanWeaponIcon>();
                OnReadIcon(icon, tempList[i]);
                scrollList.AddScrollItem(icon);
            }
        }
    }
}
