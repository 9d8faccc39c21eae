/*
 * Acts as the scrolling icon strip for the weapon screen, forwarding taps and holds to
 * BanWeaponSystem by index unless the new-weapon guide is running. Read fills the strip from
 * BanWeaponSystem.Instance.list_Weapon, in one of two ways depending on BanUIController's
 * cell-reuse flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class BanWeaponSystemScroll : ScrollSystem {
	
	public Transform TrBlack;
	
	public override void OnTap (int index) {
		if(PublicHolder.Instance.GlobalData.isNewWeaponGuide)	return;
		
		BanWeaponSystem.Instance.OnTap(index);
	}
	
	public override void OnHold(int index) {
    	if(PublicHolder.Instance.GlobalData.isNewWeaponGuide)	return;
    	
    	BanWeaponSystem.Instance.OnHold(index);
  	}
  
  	public override void OnReadIcon (BanWeaponIcon icon, BanWeapon weapon) {
	    icon.Read(weapon, false, false, 0, true, weapon.owner);
	    icon.transform.localScale=prefab_Cube.transform.localScale;
  	}
	
	public void Read()
	{
		scrollList.OnInit();
		
		scrollList.AllReset();
		
		List<BanWeapon> tempList = BanWeaponSystem.Instance.list_Weapon;
		PublicHolder.Instance.GlobalData.Logger(" read ban weapon and count is "+tempList.Count);
		
		// With cell reuse, at most i_MaxCount icons are created: existing icons are refilled and
		// missing ones are instantiated. Without it, one new icon is made for each weapon.
		if(BanUIController.Instance.b_ReuseCell)
		{
			scrollList.SetData(tempList);
			
			for(int i=0;i<scrollList.i_MaxCount;i++)
			{
				if(i>=tempList.Count)
				{
					break;
				}
				else
				{
					var icon=scrollList.GetWeaponIcon(i);
					if(icon==null)
		    		{
						GameObject itm=Instantiate(prefab_Cube) as GameObject;
						itm.transform.position=scrollList.GetPos(i);
		        		icon = (itm.GetComponent<BanWeaponIcon>()) as BanWeaponIcon;
						scrollList.AddScrollItem(icon);
					}
					
					var banWeapon=tempList[i];
					OnReadIcon(icon, banWeapon);
				}
			}
			
			scrollList.CalculateMaxOffset2();
		}
		else
		{
			for(int i=0;i<tempList.Count;i++)
			{
				var banWeapon=tempList[i];
		    	
				GameObject itm=Instantiate(prefab_Cube) as GameObject;
				itm.transform.position=scrollList.GetPos(i);
		    
				BanWeaponIcon icon = (itm.GetComponent<BanWeaponIcon>()) as BanWeaponIcon;
		    	icon.Read(banWeapon,false,false,0,true,banWeapon.owner);
		    	
		    	scrollList.AddScrollItem(icon);
			}
			
			scrollList.CalculateMaxOffset2();
		}
		
		
		// During the new-weapon guide, the black overlay is shown.
		if(PublicHolder.Instance.GlobalData.isNewWeaponGuide)
		{
			TrBlack.gameObject.SetActive(true);
		}
	}
	
}
