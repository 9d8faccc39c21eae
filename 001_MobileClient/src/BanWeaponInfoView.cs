/*
 * Shows a popup for one weapon with its description, icon, "+n" star badge, ownership text, name
 * picture and full evolution chain. It is filled either from a bare ID, for an unowned weapon, or
 * from an owned BanWeapon. Start registers the static instance and gives this view's camera to the
 * horizontal UI slot, and OnDestroy restores rayCamera. Any left click calls BanUIController to
 * destroy the view.
 */
using UnityEngine;
using MobileClient;
using System.Collections.Generic;

public class BanWeaponInfoView : MonoBehaviour
{
	public static BanWeaponInfoView _Instance;

	public SpriteText text_Info;
	public SpriteText text_OwnOrNot;
	public SpriteText text_HowToGet;
	public SpriteText text_Evolute_Path;

	public Camera uiCamera;

	public BanWeaponIcon weaponIcon;

	public CCNumericSprite number_Add;

	public BanResourceTexture texture_WeaponName;

	public static bool InUse ()
	{
		return _Instance != null;
	}

	private void Start ()
	{
		_Instance = this;

		UIManager.instance.ReplaceCamera (UIOrder.HorizontalOrder, uiCamera);
	}

	private void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			BanUIController.Instance.DestroyWeaponInfoView ();
		}
	}

	private void OnDestroy ()
	{
		_Instance = null;
		UIManager.instance.ReplaceCamera (UIOrder.HorizontalOrder, UIManager.instance.rayCamera);
	}



	public void Read (int weaponID)
	{
		text_Info.Text = BanDataManager.Instance.GetItem (weaponID).Description;
		weaponIcon.Read (weaponID, 0);
		ReadAdd (weaponID);
		text_OwnOrNot.Text = BanStringController.Instance.GetString (12);
		text_HowToGet.Text = BanStringController.Instance.GetString (11);
		// += appends the chain to whatever text the label already holds.
		text_Evolute_Path.Text += GetWeaponEvolutePath (weaponID);

		Item item = BanDataManager.Instance.GetItem (weaponID);
		texture_WeaponName.Load (item.NamePictrue);
	}

	public void Read (BanWeapon weapon)
	{
		text_Info.Text = weapon.weaponInfo;
		// Filled as a non-main icon, so the weapon's banWeaponIcon link is left unchanged.
		weaponIcon.Read (weapon, false, true, 0, false, 0, false);
		ReadAdd (weapon.weaponID);
		text_OwnOrNot.Text = BanStringController.Instance.GetString (13);
		text_HowToGet.gameObject.SetActive (false);
		text_Evolute_Path.Text += GetWeaponEvolutePath (weapon.weaponID);
		texture_WeaponName.Load (weapon.namePictureID);
	}

	/// <summary>
	/// Uses the same badge mapping as BanWeaponIcon.SetStar, for example 6 → "+2", but only up to
	/// star 9.
	/// </summary>
	public void ReadAdd (int weaponID)
	{
		int star = BanDataManager.Instance.GetWeapon (weaponID).Star;
		if (star <= 4) {
			number_Add.gameObject.SetActive (false);
		} else if (star <= 6) {
			number_Add.gameObject.SetActive (true);
			number_Add.Text = "+" + (star - 4);
			star = 4;
		} else if (star == 7) {
			number_Add.gameObject.SetActive (false);
			star = 5;
		} else if (star <= 9) {
			number_Add.gameObject.SetActive (true);
			number_Add.Text = "+" + (star - 7);
			star = 5;
		} else {
			Debug.Log ("can not come here");
		}
	}

	/// <summary>
	/// Walks backwards through GetPrivousWeapon, inserting at the front, then forwards through
	/// TargetWeaponID until either returns 0. For a chain A→B→C with B given, the list becomes [A,
	/// B, C]. Neighbours with the same name are collapsed, and the trailing "-&gt;" is cut off.
	/// </summary>
	public string GetWeaponEvolutePath (int weaponID)
	{
		string path = string.Empty;
		int currentID = weaponID;
		int currentPosition = weaponID;

		List<int> wList = new List<int> ();
		wList.Add (weaponID);

		while (true) {
			currentPosition = BanDataManager.Instance.GetPrivousWeapon (currentPosition);
			if (currentPosition != 0) {
				wList.Insert (0, currentPosition);
			} else {
				break;				
			}				
		}

		while (true) {
			currentID = (int)BanDataManager.Instance.GetWeapon (currentID).TargetWeaponID;
			if (currentID != 0) {
				wList.Add (currentID);
			} else {
				break;
			}
		}

		string ss = string.Empty;
		string lastName = string.Empty;
		for (int i=0; i<wList.Count; i++) {			
			int id = wList [i];
			string s = BanDataManager.Instance.GetItem (id).Name;
			if (lastName != s) {
				ss = ss + BanDataManager.Instance.GetItem (id).Name + "->";
			}
			lastName = s;
		}
		return ss.Substring (0, ss.Length - 2);
	}
}
