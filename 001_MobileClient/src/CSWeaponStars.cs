/*
 * Shows a weapon level from 1 to 10 as up to five centered stars plus a '+n' label.
 */
using UnityEngine;

public class CSWeaponStars : MonoBehaviour
{
	
	public Transform[] TrWeaponStars;
	
	public CCNumericSprite STLevel;
	
	public void ShowWeaponStars (int _num)
	{
		_num = Mathf.Clamp (_num, 1, 10);
		int starNum = 1;
		string strLevel = string.Empty;
		// Levels 5 and 6 show four stars with +1 and +2; levels 7 to 10 show five stars with no
		// label, +1, +2 or +3.
		switch (_num) {
		case 1:
		case 2:
		case 3:
		case 4:
			starNum = _num;
			strLevel = string.Empty;
			break;
		case 5:
			starNum = 4;
			strLevel = "+1";
			break;
		case 6:
			starNum = 4;
			strLevel = "+2";
			break;
		case 7:
			starNum = 5;
			strLevel = string.Empty;
			break;
		case 8:
			starNum = 5;
			strLevel = "+1";
			break;
		case 9:
			starNum = 5;
			strLevel = "+2";
			break;
		case 10:
			starNum = 5;
			strLevel = "+3";
			break;
		}
		if (STLevel != null) {
			STLevel.Text = strLevel;
		}
		
		starNum = Mathf.Clamp (starNum, 1, 5);
		for (int i = 0; i < TrWeaponStars.Length; i++) {
			if (i >= starNum) {
				TrWeaponStars [i].localScale = Vector3.zero;
			} else {
				// Visible stars sit 8 units apart, centered on 0: three stars land at -8, 0 and 8.
				TrWeaponStars [i].localPosition = new Vector3 (8 * i - (starNum - 1) * 4, 0, 0);
				TrWeaponStars [i].localScale = Vector3.one;
			}
		}
	}
}
