/*
 * Fills one icon from a full BanWeapon record, a bare weapon ID or a bare item ID. For a
 * BanWeapon, BanTools.IsMaterial picks the branch: weapons go through ReadBase, which shows the
 * level and a tall texture; materials go through ReadMaterial, which has no level, a square
 * texture and an owned count. Both branches then set stars or info text via InfoAndStar and the
 * select/shield overlays from flagState. SetStar and showWeapon10Active both drive the
 * weapon3BG_en/dis pair, so whichever runs last decides it. With mainIcon, icon and weapon link
 * both ways, and the previous weapon's back-link is cleared first.
 */
using UnityEngine;
using MobileClient;

public class BanWeaponIcon : MonoBehaviour
{
	//--------------武器缩放--------
	public const float f_Weapon_Scale_X = 0.186773f;
	public const float f_Weapon_Scale_Z = 0.37355f;
	//---------------材料缩放------------
	public const float f_Material_Scale_X = 0.186773f;
	public const float f_Material_Scale_Z = 0.186773f;
	//------------武器旋转-------------
	public const float f_Weapon_Rotate_X = 60f;
	/// <summary>
	/// Both layouts use f_Material_Rotate_X as the Z angle, so changing it also tilts weapon icons.
	/// </summary>
	public const float f_Material_Rotate_X = 90f;

	public GameObject go_CurSelect;
	public SpriteText text_Level;
	public BanResourceTexture texture_Weapon;
	public PackedSprite[] spriteStars;
	public SpriteText text_Exp;
	public GameObject go_Selected;
	public GameObject go_Shiled;

	[HideInInspector]
	public int tempWeaponID = -1;

	/// <summary>
	/// This is the weapon shown last; a later mainIcon fill uses it to clear that weapon's
	/// banWeaponIcon back-link.
	/// </summary>
	public BanWeapon referWeapon;

	public CCNumericSprite number_Add;
	public SpriteText text_Info;

	public GameObject go_LevelBG;

	public CSReuseablePicture sprite_RoleHead;

	public PackedSprite sprite_Property;
	//-------------材料足够----------------
	public Color color_MaterialNotEnough;
	public Color color_MaterialCount;

	public GameObject weapon3BG_en;
	public GameObject weapon3BG_dis;
	private bool isWeapon10 = false;

	private void Start ()
	{

	}

	/// <summary>
	/// For weapons, selected is ignored and flagState alone drives the select frame; info picks an
	/// InfoAndStar mode (0–5).
	/// </summary>
	public void Read (BanWeapon banWeapon, bool showExp, bool selected, int info, bool mainIcon, int role, bool showProperty = false, bool single = false)
	{
		tempWeaponID = -1;
		if (!BanTools.IsMaterial (banWeapon.weaponID)) {
			showWeapon10Active (banWeapon.star, false);
			ReadBase (banWeapon, mainIcon);
			if (showExp) {
				// SetExp runs before InfoAndStar because info modes 2, 3 and 5 overwrite text_Exp
				// afterwards.
				SetExp (showExp, BanWeaponUpgrade.Instance.CalculateWeaponEatExp (banWeapon));
			} else {
				SetExp (false);
			}
			InfoAndStar (banWeapon.star, info);

			if (mainIcon) {
				// ReadBase has already cleared the old weapon's link, so only this weapon points
				// at the icon.
				banWeapon.banWeaponIcon = this;
			}
			if (sprite_RoleHead != null) {
				// role indexes NinjaList, and the entry's Suffix names the head animation that is
				// played.
				if (!BanTools.HasOwner (role)) {
					sprite_RoleHead.gameObject.SetActive (false);
				} else {
					sprite_RoleHead.gameObject.SetActive (true);
					sprite_RoleHead.DoAnim (PublicHolder.Instance.GlobalData.NinjaList [role].Suffix, false);
				}
			}
			if (sprite_Property != null) {
				if (showProperty) {
					// A negative protertyIndex hides the badge; otherwise the index serves as both
					// default and played animation.
					if (banWeapon.protertyIndex >= 0) {
						sprite_Property.gameObject.SetActive (true);
						sprite_Property.defaultAnim = banWeapon.protertyIndex;
						sprite_Property.PlayAnim (banWeapon.protertyIndex);
					} else {
						sprite_Property.gameObject.SetActive (false);
					}
				} else {
					sprite_Property.gameObject.SetActive (false);
				}
			}
			// States 1 and 2 both show the select frame and 3 shows the shield. Other values leave
			// the shield as the previous fill left it.
			switch (banWeapon.flagState) {
			case 0:
				ShowCurSelectAndShield (false, false, banWeapon.star);
				break;
			case 1:
				ShowCurSelectAndShield (true, false, banWeapon.star);
				break;
			case 2:
				ShowCurSelectAndShield (true, false, banWeapon.star);
				break;
			case 3:
				ShowCurSelectAndShield (false, true, banWeapon.star);
				break;
			}
		} else {
			ReadMaterial (banWeapon, showExp, selected, info, mainIcon, role, showProperty, single);
		}
	}

	/// <summary>
	/// Reads the static Weapon and Item tables instead of an owned weapon, so level, selection,
	/// role head and property stay hidden and no back-link is made.
	/// </summary>
	public void Read (int weaponID, int info=0)
	{
		tempWeaponID = weaponID;
		referWeapon = null;

		Weapon w = null;
		Item i = null;
		w = BanDataManager.Instance.GetWeapon (weaponID);
		i = BanDataManager.Instance.GetItem (weaponID);
		showWeapon10Active (w.Star, false);
		texture_Weapon.Load (i.PictrueID);

		InfoAndStar (w.Star, info);
		go_CurSelect.SetActive (false);
		showWeapon10Active (w.Star, false);
		go_LevelBG.SetActive (false);
		text_Level.gameObject.SetActive (false);
		if (sprite_RoleHead != null) {
			sprite_RoleHead.gameObject.SetActive (false);
		}
		if (sprite_Property != null) {
			sprite_Property.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// 0 显示星星
	/// 1 显示材料不足
	/// 2 显示星星，及武器进阶（无用）
	/// 3 显示星星，及武器进阶达到最高
	/// 4 只显示exp
	/// 5 显示星星，及武器继承
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="info">Info.</param>
	private void InfoAndStar (int star, int info)
	{
		// Values outside 0–5 change nothing, so labels keep whatever state the previous fill left.
		if (info == 0) {
			SetStar (star);
			text_Info.gameObject.SetActive (false);
		} else if (info == 1) {
			SetStar (0);
			text_Info.gameObject.SetActive (true);
			text_Info.color = color_MaterialNotEnough;
			text_Info.Text = BanStringController.Instance.GetString (2);
		} else if (info == 2) {
			SetStar (star);
			text_Info.gameObject.SetActive (false);
			text_Exp.gameObject.SetActive (true);
			text_Exp.color = Color.red;
			text_Exp.Text = BanStringController.Instance.GetString (3);
		} else if (info == 3) {
			SetStar (star);
			text_Info.gameObject.SetActive (false);
			text_Exp.gameObject.SetActive (true);
			text_Exp.color = Color.red;
			text_Exp.Text = BanStringController.Instance.GetString (2);
		} else if (info == 4) {
			// Mode 4 hides both the stars and the exp label.
			SetStar (0);
			text_Exp.gameObject.SetActive (false);
		} else if (info == 5) {
			SetStar (star);
			text_Info.gameObject.SetActive (false);
			text_Exp.gameObject.SetActive (true);
			text_Exp.color = Color.green;
			text_Exp.Text = BanStringController.Instance.GetString (16);
		}
	}

	/// <summary>
	/// Here InfoAndStar gets star 0, so materials never show stars whatever info is, and the count
	/// label below then overrides text_Info.
	/// </summary>
	private void ReadMaterial (BanWeapon banWeapon, bool showExp, bool selected, int info, bool mainIcon, int role, bool showProperty, bool single)
	{
		text_Level.gameObject.SetActive (false);
		go_LevelBG.SetActive (false);
		texture_Weapon.Load ("" + banWeapon.weaponPictureID);

		texture_Weapon.transform.localScale = new Vector3 (f_Material_Scale_X, 1f, f_Material_Scale_Z);
		texture_Weapon.transform.localEulerAngles = new Vector3 (f_Material_Rotate_X, -90f, f_Material_Rotate_X);
		if (go_CurSelect != null) {
			// For materials the caller's selected flag drives the frame, unlike weapons.
			go_CurSelect.SetActive (selected);
			showWeapon10Active (banWeapon.star, selected);
		}
		if (mainIcon) {
			if (referWeapon != null) {
				referWeapon.banWeaponIcon = null;
			}
		}
		referWeapon = banWeapon;
		if (showExp) {
			SetExp (showExp, BanWeaponUpgrade.Instance.CalculateWeaponEatExp (banWeapon));
		} else {
			SetExp (false);
		}
		InfoAndStar (0, info);
		// single hides the count even when an info mode has just shown text_Info.
		if (single) {
			text_Info.gameObject.SetActive (false);
		} else {
			text_Info.gameObject.SetActive (true);
			// An owner of 0 shows "x0" in the not-enough colour; any positive count, such as 3,
			// shows "x3" in color_MaterialCount.
			if (banWeapon.owner <= 0) {
				text_Info.color = color_MaterialNotEnough;
			} else {
				text_Info.color = color_MaterialCount;
			}
			text_Info.Text = "x" + banWeapon.owner;
		}
		if (mainIcon) {
			banWeapon.banWeaponIcon = this;
		}
		if (sprite_RoleHead != null) {
			sprite_RoleHead.gameObject.SetActive (false);
		}
		if (sprite_Property != null) {
			if (showProperty) {
				if (banWeapon.protertyIndex >= 0) {
					sprite_Property.gameObject.SetActive (true);
					sprite_Property.defaultAnim = banWeapon.protertyIndex;
					sprite_Property.PlayAnim (banWeapon.protertyIndex);
				} else {
					sprite_Property.gameObject.SetActive (false);
				}
			} else {
				sprite_Property.gameObject.SetActive (false);
			}
		}
		switch (banWeapon.flagState) {
		case 0:
			ShowCurSelectAndShield (false, false, banWeapon.star);
			break;
		case 1:
			ShowCurSelectAndShield (true, false, banWeapon.star);
			break;
		case 2:
			ShowCurSelectAndShield (true, false, banWeapon.star);
			break;
		case 3:
			ShowCurSelectAndShield (false, true, banWeapon.star);
			break;
		}

	}

	private void ReadBase (BanWeapon banWeapon, bool mainIcon = false)
	{
		text_Level.gameObject.SetActive (true);
		text_Level.Text = "Lv." + banWeapon.curLevel;

		go_LevelBG.SetActive (true);
		texture_Weapon.Load ("" + banWeapon.weaponPictureID);

		texture_Weapon.transform.localScale = new Vector3 (f_Weapon_Scale_X, 1f, f_Weapon_Scale_Z);
		texture_Weapon.transform.localEulerAngles = new Vector3 (f_Weapon_Rotate_X, -90f, f_Material_Rotate_X);
		if (go_CurSelect != null) {
			go_CurSelect.SetActive (false);
			showWeapon10Active (banWeapon.star, false);
		}
		if (mainIcon) {
			if (referWeapon != null) {
				referWeapon.banWeaponIcon = null;
			}
		}
		referWeapon = banWeapon;
	}

	/// <summary>
	/// Maps a star level to visible stars plus a "+n" badge. Examples: 5 gives 4 stars and "+1", 7
	/// gives 5 stars and no badge, and 9 gives 5 stars and "+2". Values above 10 log, keep
	/// starCount equal to count and leave the badge untouched.
	/// </summary>
	private void SetStar (int count)
	{
		int starCount = count;
		if (count <= 4) {
			number_Add.gameObject.SetActive (false);
		} else if (count <= 6) {
			number_Add.gameObject.SetActive (true);
			number_Add.Text = "+" + (count - 4);
			starCount = 4;
		} else if (count == 7) {
			number_Add.gameObject.SetActive (false);
			starCount = 5;
		} else if (count <= 10) {
			number_Add.gameObject.SetActive (true);
			number_Add.Text = "+" + (count - 7);
			starCount = 5;
		} else {
			Debug.Log ("can not come here");
		}

		// At 10 stars, only the disabled background shows until showWeapon10Active runs again with
		// the selection state.
		if (count == 10) {
			if (weapon3BG_en != null)
				weapon3BG_en.SetActive (false);
			if (weapon3BG_dis != null)
				weapon3BG_dis.SetActive (true);
		} else {
			if (weapon3BG_en != null)
				weapon3BG_en.SetActive (false);
			if (weapon3BG_dis != null)
				weapon3BG_dis.SetActive (false);
		}
				
		// Stars are hidden through their renderers, so the star GameObjects themselves stay
		// active.
		for (int i=0; i<spriteStars.Length; i++) {
			if (i < starCount) {
				spriteStars [i].renderer.enabled = true;
			} else {
				spriteStars [i].renderer.enabled = false;
			}
		}
	}

	private void SetExp (bool showExp, int exp = 0)
	{
		if (text_Exp != null) {
			if (showExp) {
				text_Exp.gameObject.SetActive (true);
				// The number is followed by the localised suffix from string 1.
				text_Exp.Text = exp + BanStringController.Instance.GetString (1);
			} else {
				text_Exp.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Callers can use this to toggle selection after a fill; pass star so a 10-star background
	/// follows the selection, since the default of 0 turns both backgrounds off.
	/// </summary>
	public void ShowCurSelectAndShield (bool _isCurSelect, bool _isShield, int star = 0)
	{
		if (go_CurSelect != null) {
			go_CurSelect.SetActive (_isCurSelect);
		}
		if (go_Shiled != null) {
			go_Shiled.SetActive (_isShield);
		}
		showWeapon10Active (star, _isCurSelect);
	}

	/// <summary>
	/// Shows any item by ID in the material layout, with no stars and no back-link. tempWeaponID
	/// and referWeapon are left as they were.
	/// </summary>
	public void read (int itemID, bool isEnough)
	{
		texture_Weapon.Load ("" + itemID);

		texture_Weapon.transform.localScale = new Vector3 (f_Material_Scale_X, 1f, f_Material_Scale_Z);
		texture_Weapon.transform.localEulerAngles = new Vector3 (f_Material_Rotate_X, -90f, f_Material_Rotate_X);
		if (sprite_Property != null) {
			sprite_Property.gameObject.SetActive (false);
		}
		go_CurSelect.SetActive (false);
		showWeapon10Active(0, false);

		text_Level.gameObject.SetActive (false);
		go_LevelBG.SetActive (false);
		if (isEnough) {
			SetStar (0);
			text_Info.gameObject.SetActive (false);
		} else {
			SetStar (0);
			text_Info.gameObject.SetActive (true);
			text_Info.color = color_MaterialNotEnough;
			// Uses the same not-enough text and colour as info mode 1.
			text_Info.Text = BanStringController.Instance.GetString (2);
		}
	}

	public  void showWeapon10Active (int star, bool isSelect)
	{
		// Only 10-star weapons use the backgrounds: selected shows the enabled one and unselected
		// shows the disabled one.
		if (star == 10) {
			if (weapon3BG_en != null)
				weapon3BG_en.SetActive (isSelect);
			if (weapon3BG_dis != null)
				weapon3BG_dis.SetActive (!isSelect);
		} else {
			if (weapon3BG_en != null)
				weapon3BG_en.SetActive (false);
			if (weapon3BG_dis != null)
				weapon3BG_dis.SetActive (false);
		}
	}
}
