/*
 * Confirms a pop-up by fetching the player's weapon list and adding matching weapons to the global
 * list_BanWeaponTemp, then removes itself. ClickConfirm goes straight to the request when the
 * heartbeat succeeds; otherwise it waits for a network status event. Each handler unsubscribes
 * itself on entry and hides the wait circle, and OnDestroy drops both subscriptions.
 */
using UnityEngine;

public class CSUnlockGuangJian : MonoBehaviour
{
	
	public Vector3 vPosOnCamera;
	
	// Use this for initialization
	void Start ()
	{
		transform.parent = Camera.mainCamera.transform;
		transform.localPosition = vPosOnCamera;
	}
	
	void ClickConfirm ()
	{
		if (!PublicHolder.Instance.GlobalData.client.HeartBeat ()) {
			// Removing the handler before adding it keeps repeated clicks from subscribing it
			// twice.
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= GetGuanJianFromServer;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += GetGuanJianFromServer;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer (false);
		} else {
			GetGuanJianFromServer (true);
		}
	}
	
	void GetGuanJianFromServer (bool isSuccess)
	{
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= GetGuanJianFromServer;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		// On a failed reconnect nothing is requested and the pop-up stays open.
		if (isSuccess) {
			PublicHolder.Instance.NetworkCallback.Callback_GetWeaponList_Event -= WeaponSystemAnswer;
			PublicHolder.Instance.NetworkCallback.Callback_GetWeaponList_Event += WeaponSystemAnswer;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.client.GetWeaponList (PublicHolder.Instance.GlobalData.myId, true);
		}
	}
	
	void WeaponSystemAnswer (bool isSuccess, DataFormat.Table tab)
	{
		PublicHolder.Instance.NetworkCallback.Callback_GetWeaponList_Event -= WeaponSystemAnswer;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		if (tab != null) {
			Debug.LogWarning (tab.ToString ());
		}
		if (isSuccess && tab != null) {
			// Columns are read as 0 instance id, 1 equipping role, 2 weapon id, 3 level and 4
			// experience. Rows are skipped if either id fails to parse, if the weapon id is not
			// 517, or if the instance id is already in the list. An unparseable role, level or
			// experience falls back to 0.
			for (int i = 0; i < tab.Value.Count; i++) {
				GameProto.PlayerWeaponData playerWeapon = new GameProto.PlayerWeaponData ();
				ulong instId = 0;
				if (!(ulong.TryParse (tab.Value [i] [0], out instId))) {
					PublicHolder.Instance.GlobalData.Logger (" inst id is not correct  ");
					continue;
				}
				playerWeapon.weaponInstId = instId;
				uint weaponId = 0;
				if (!uint.TryParse (tab.Value [i] [2], out weaponId)) {
					PublicHolder.Instance.GlobalData.Logger ("weapon id is not correct ");
					continue;
				}
				if (weaponId != 517) {
					continue;
				}
				BanWeaponTemp hisWeapon = PublicHolder.Instance.GlobalData.list_BanWeaponTemp.Find (delegate(BanWeaponTemp obj) {
					return obj.instID == instId;
				});
				if (hisWeapon != null) {
					continue;
				}
				uint equipRole = 0;
				if (!(uint.TryParse (tab.Value [i] [1], out equipRole))) {
					equipRole = 0;
				}
				playerWeapon.equipRole = equipRole;
				playerWeapon.weaponId = weaponId;
				uint weaponLv = 0;
				if (!(uint.TryParse (tab.Value [i] [3], out weaponLv))) {
					weaponLv = 0;
				}
				playerWeapon.weaponLv = weaponLv;
				uint weaponExp = 0;
				if (!(uint.TryParse (tab.Value [i] [4], out weaponExp))) {
					weaponExp = 0;
				}
				playerWeapon.weaponExp = weaponExp;
				PublicHolder.Instance.GlobalData.list_BanWeaponTemp.Add (new BanWeaponTemp (playerWeapon));
			}
		}
		// This is reached on failure as well, so the pop-up closes once the answer arrives.
		Destroy (gameObject);
	}
	
	void OnDestroy ()
	{
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= GetGuanJianFromServer;
		PublicHolder.Instance.NetworkCallback.Callback_GetWeaponList_Event -= WeaponSystemAnswer;
	}
}
