/*
 * Keeps one persistent controller that opens and closes the weapon screens and dialogs, and sends
 * weapon upgrade and evolve requests to the server. Each screen is built from its prefab the first
 * time its property is read, then cached; its Destroy method destroys the object and clears the
 * cache so the next read builds a new one. Opening the lottery view records which weapon screen
 * was active, and closing it reopens that screen. Each request checks the connection, sends, then
 * waits for a one-shot callback that parses the reply and passes the result to the matching
 * screen, while b_Inconnecting blocks overlapping requests.
 */
using UnityEngine;
using System.Collections.Generic;
using GameProto;

public class BanUIController : MonoBehaviour {
	private static BanUIController _Instance;

	public GameObject prefab_WeaponSystem;
	private BanWeaponSystem _banWeaponSystem;
	/// <summary>
	/// No method here destroys the system screen, so once it is built it is reused and only
	/// activated again.
	/// </summary>
	public BanWeaponSystem banWeaponSystem {
		get{ 
			if (_banWeaponSystem == null) {
				_banWeaponSystem = BanTools.CreateObject (prefab_WeaponSystem).GetComponent<BanWeaponSystem> ();
			}
			return _banWeaponSystem;
		}
	}
	/// <summary>
	/// Clears b_Inconnecting so a request left pending does not block later ones. It shows the
	/// new-weapon guide when the global flag is set, activates the screen, and sets the template
	/// before calling StartWeapon.
	/// </summary>
	public void ComeWeaponSystem(BanWeaponTemp BanWeaponTemp){
		b_Inconnecting = false;
		if (PublicHolder.Instance.GlobalData.isNewWeaponGuide) {
			CSNinja.singleNinja.ShowNewWeaponGuide (null, 5);
		}

		banWeaponSystem.gameObject.SetActive (true);
		banWeaponSystem.selectedWeaponTemp = BanWeaponTemp;
		banWeaponSystem.StartWeapon ();
	}

	public GameObject prefab_WeaponUpgrade;
	private BanWeaponUpgrade _banWeaponUpgrade;
	public BanWeaponUpgrade banWeaponUpgrade {
		get{  
			if (_banWeaponUpgrade == null) {
				_banWeaponUpgrade = BanTools.CreateObject (prefab_WeaponUpgrade).GetComponent<BanWeaponUpgrade> ();
			} 
			return _banWeaponUpgrade;
		}
	}
	/// <summary>
	/// The upgrade and evolute screens follow the same pattern: activate, set the template, then
	/// call StartWeapon.
	/// </summary>
	public void ComeWeaponUpgrade(BanWeaponTemp weaponTemp){
		banWeaponUpgrade.gameObject.SetActive (true);
		banWeaponUpgrade.selectedWeaponTemp = weaponTemp;
		banWeaponUpgrade.StartWeapon ();
	}

	/// <summary>
	/// Checks the backing field rather than the property, so a screen that was never built is not
	/// created just to be destroyed. Nulling the field lets the property build a fresh one on the
	/// next read.
	/// </summary>
	public void DestroyWeaponUpgrade(){
		if (_banWeaponUpgrade != null) {
			Destroy (_banWeaponUpgrade.gameObject);
			_banWeaponUpgrade = null;
		}
	}

	public GameObject prefab_WeaponEvolute;
	private BanWeaponEvolute _banWeaponEvolute;
	public BanWeaponEvolute banWeaponEvolute {
		get{  
			if (_banWeaponEvolute == null) {
				_banWeaponEvolute = BanTools.CreateObject (prefab_WeaponEvolute).GetComponent<BanWeaponEvolute> ();
			} 
			return _banWeaponEvolute;
		}
	}
	public void ComeWeaponEvolute(BanWeaponTemp weaponTemp){
		banWeaponEvolute.gameObject.SetActive (true);
		banWeaponEvolute.selectedWeaponTemp = weaponTemp;
		banWeaponEvolute.StartWeapon ();
	}

	public enum PreviousState{
		System,
		Upgrade,
		Evolute
	}
	/// <summary>
	/// ComeLotteryView writes previousState and previousWeaponTemp, and DestroyLotteryView reads
	/// them to return to the screen that was open before the lottery. previousState starts at
	/// System.
	/// </summary>
	public PreviousState previousState = PreviousState.System;
	public BanWeaponTemp previousWeaponTemp;

	public void DestroyWeaponEvolute(){
		if (_banWeaponEvolute != null) {
			Destroy (_banWeaponEvolute.gameObject);
			_banWeaponEvolute = null;
		}
	}

	public GameObject prefab_DialogView;
	private BanDialogView _banDialogView;
	public BanDialogView banDialogView {
		get{  
			if (_banDialogView == null) {
				_banDialogView = BanTools.CreateObject (prefab_DialogView).GetComponent<BanDialogView> ();
			} 
			return _banDialogView;
		}
	}
	/// <summary>
	/// Removing func1 before adding it keeps the same handler from stacking up when this is called
	/// repeatedly with it. This overload passes true to SetMode and sets only a Yes handler; the
	/// two-handler overload passes false.
	/// </summary>
	public void ComeDialogView(string str, BanDialogView.YesDelegate func1){
		banDialogView.SetMode (true);
		banDialogView.Read (str);
		banDialogView.myYesDelegate -= func1;
		banDialogView.myYesDelegate += func1;
	}
	/// <summary>
	/// Handlers from earlier calls that differ from the ones passed now stay subscribed until the
	/// dialog is destroyed.
	/// </summary>
	public void ComeDialogView(string str, BanDialogView.YesDelegate func1, BanDialogView.NoDelegate func2){
		banDialogView.SetMode (false);
		banDialogView.Read (str);
		banDialogView.myYesDelegate -= func1;
		banDialogView.myYesDelegate += func1;
		banDialogView.myNoDelegate -= func2;
		banDialogView.myNoDelegate += func2;
	}
	private void MyYes(){
		PublicHolder.Instance.GlobalData.Logger ("MyYes");
	}
	private void MyNo(){
		PublicHolder.Instance.GlobalData.Logger ("MyNo");
	}
	public void DestroyDialogView(){
		if (_banDialogView != null) {
			Destroy (_banDialogView.gameObject);
			_banDialogView = null;
		}
	}

	public GameObject prefab_WeaponInfoView;
	private BanWeaponInfoView _weaponInfoView;
	public BanWeaponInfoView weaponInfoView {
		get{  
			if (_weaponInfoView == null) {
				_weaponInfoView = BanTools.CreateObject (prefab_WeaponInfoView).GetComponent<BanWeaponInfoView> ();
			} 
			return _weaponInfoView;
		}
	}
	public void ComeWeaponInfoView(int weaponID){
		weaponInfoView.Read (weaponID);
	}
	public void ComeWeaponInfoView(BanWeapon weapon){
		weaponInfoView.Read (weapon);
	}
	public void DestroyWeaponInfoView(){
		if (_weaponInfoView != null) {
			Destroy (_weaponInfoView.gameObject);
			_weaponInfoView = null;
		}
	}

	public GameObject prefab_EvoluteFXView;
	private BanEvoluteFXView _evoluteFXView;
	public BanEvoluteFXView evoluteFXView {
		get{  
			if (_evoluteFXView == null) {
				_evoluteFXView = BanTools.CreateObject (prefab_EvoluteFXView).GetComponent<BanEvoluteFXView> ();
			} 
			return _evoluteFXView;
		}
	}
	/// <summary>
	/// Reads the weapon's targetWeaponID rather than its own id, so weapon must not be null. The
	/// Yes handler is subscribed once, as with the dialog.
	/// </summary>
	public void ComeEvoluteFXView(BanWeapon weapon, BanEvoluteFXView.YesDelegate func1){
		evoluteFXView.Read (weapon.targetWeaponID);
		evoluteFXView.myYesDelegate -= func1;
		evoluteFXView.myYesDelegate += func1;
	}
	public void DestroyEvoluteFXView(){
		if (_evoluteFXView != null) {
			Destroy (_evoluteFXView.gameObject);
			_evoluteFXView = null;
		}
	}

	public GameObject prefab_lotteryView;
	private GameObject _lotteryView;
	/// <summary>
	/// Unlike the other screens, this one is cached as a bare GameObject with no component looked
	/// up.
	/// </summary>
	public GameObject lotteryView {
		get{  
			if (_lotteryView == null) {
				_lotteryView = BanTools.CreateObject (prefab_lotteryView);
			} 
			return _lotteryView;
		}
	}
	/// <summary>
	/// Checks the three weapon screens in the order System, Upgrade, Evolute and records the first
	/// that is built and active. If none is, previousState keeps its last value, which is System on
	/// first use. Example: with the system screen inactive and the upgrade screen active,
	/// previousState becomes Upgrade.
	/// </summary>
	public void ComeLotteryView(BanWeaponTemp selectedWeaponTemp) {
		previousWeaponTemp = selectedWeaponTemp;
		if (_banWeaponSystem != null && _banWeaponSystem.gameObject.activeSelf) {
			previousState = PreviousState.System;
		} else if (_banWeaponUpgrade != null && _banWeaponUpgrade.gameObject.activeSelf) {
			previousState = PreviousState.Upgrade;
		} else if (_banWeaponEvolute != null && _banWeaponEvolute.gameObject.activeSelf) {
			previousState = PreviousState.Evolute;
		}
		PublicHolder.Instance.GlobalData.Logger ("state:" + previousState.ToString ());
		lotteryView.SetActive (true);
	}
	/// <summary>
	/// Destroys the lottery view, then reopens the recorded screen with the recorded template
	/// through the Come methods, which rebuild a screen that was destroyed. Restoring System also
	/// clears b_Inconnecting.
	/// </summary>
	public void DestroyLotteryView(){
		if (_lotteryView != null) {
			GameObject.Destroy (_lotteryView);
			_lotteryView = null;
		}
		switch (previousState) {
		case PreviousState.System:
			ComeWeaponSystem (previousWeaponTemp);
			break;
		case PreviousState.Upgrade:
			ComeWeaponUpgrade (previousWeaponTemp);
			break;
		case PreviousState.Evolute:
			ComeWeaponEvolute (previousWeaponTemp);
			break;
		}
	}

	/// <summary>
	/// Reads straight through to the global template list; AddWeapon and RemoveWeaponAfterEvolute
	/// change that shared list directly.
	/// </summary>
	public List<BanWeaponTemp> list_BanWeaponTemp {
		get {
			return PublicHolder.Instance.GlobalData.list_BanWeaponTemp;
		}
	}

	/// <summary>
	/// Controls whether UpdateCoin pushes i_Coin to the bank.
	/// </summary>
	public bool b_UseInternet = true;
	public bool b_ReuseCell = true;
	private bool b_MaterialReaded = false;
	/// <summary>
	/// Sets the flag and then returns it, so every call returns true.
	/// </summary>
	public bool IsMaterialReaded(){
		b_MaterialReaded = true;
		return b_MaterialReaded;
	}
	/// <summary>
	/// AddWeapon only adds templates while this is true, and it starts true.
	/// </summary>
	private bool b_WeaponReaded = true;
	/// <summary>
	/// Instance replaces this default with the bank's coin total when it first builds the
	/// controller.
	/// </summary>
	public ulong i_Coin = 1000000;

	/// <summary>
	/// Keeps the controller alive across scene loads, so the singleton built by Instance outlives
	/// the scene that created it.
	/// </summary>
	private void Awake(){
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// On first read, builds the controller from the Resources entry Ban/BanUIController and seeds
	/// i_Coin from the bank. The setter lets another instance replace the cached one.
	/// </summary>
	public static BanUIController Instance{
		get{  
			if (_Instance == null) {
				PublicHolder.Instance.GlobalData.Logger (" get ban ui controller ui");
				_Instance = BanTools.CreateObject(Resources.Load("Ban/BanUIController")).GetComponent<BanUIController>();
				_Instance.i_Coin = PublicHolder.Instance.GlobalData.Bank.Coins;
			}
			return _Instance;
		}
		set{ 
			_Instance = value;
		}
	}

	/// <summary>
	/// Set while an upgrade or evolve request is under way, and the request methods do nothing
	/// while it is true. It is cleared when the connection attempt fails, when an answer arrives,
	/// or when the system screen opens.
	/// </summary>
	public bool b_Inconnecting = false;

	/// <summary>
	/// Sends the coin value as a decimal string. With b_UseInternet false, nothing is sent or
	/// logged.
	/// </summary>
	public void UpdateCoin(){
		if (b_UseInternet) {
			PublicHolder.Instance.GlobalData.Bank.ResetCoin (i_Coin.ToString ());
			PublicHolder.Instance.GlobalData.Logger ("UpdateCoin:" + i_Coin.ToString ());
		}
	}

	/// <summary>
	/// Pressing O opens the weapon system screen with no template selected.
	/// </summary>
	void Update () {
		if(Input.GetKeyDown(KeyCode.O)){
			ComeWeaponSystem(null);
		}
	}

	/// <summary>
	/// If HeartBeat reports the link down, the continuation is hooked to the next network status
	/// change after queued packets are cleared and the wait circle is shown. Otherwise it runs at
	/// once with true. Removing before adding keeps a repeated call from subscribing twice.
	/// </summary>
	public void WeaponUpgradeRequest(){
		if (! b_Inconnecting) {
			b_Inconnecting = true;
			if (PublicHolder.Instance.GlobalData.client.HeartBeat () != true) {
				PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= WeaponUpgradeRequestBool;
				PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += WeaponUpgradeRequestBool;
				PublicHolder.Instance.GlobalData.client.ClearAllSendPackages ();
				CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
				PublicHolder.Instance.GlobalData.EnableServer (false);
			}else {
				WeaponUpgradeRequestBool (true);
			}
		}
	}

	/// <summary>
	/// Unsubscribes itself first, so it runs once per request. On success it fills five-slot arrays
	/// from the upgrade screen's materials, registers the one-shot answer handler and sends. On
	/// failure it clears b_Inconnecting so the player can try again.
	/// </summary>
	private void WeaponUpgradeRequestBool(bool isSuccess){
		Debug.Log ("REQUEST UPGRADE------------------>>>>>>>");
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= WeaponUpgradeRequestBool;
		if (isSuccess) {
			// weaponId is only written to the log; the server receives the instance id.
			uint weaponId = (uint)banWeaponUpgrade.selectedWeaponTemp.id;
			uint roleId = PublicHolder.Instance.GlobalData.myId;
			uint weaponInstId = (uint)banWeaponUpgrade.selectedWeaponTemp.instID;
			List<MaterialData> materialData = new List<MaterialData>(); 
			// A material item gets type 2 and its template id; a weapon gets type 1 and its
			// instance id. Slots past the chosen materials keep type 0 and id 0. list_Material
			// must hold at most five entries, since a sixth would index past the array. Example: a
			// material item followed by a weapon gives types 2,1,0,0,0 and ids
			// templateId,instId,0,0,0.
			byte[] type = new byte[5];
			for (int i = 0; i < banWeaponUpgrade.list_Material.Count; i++) {
				BanWeapon bw = banWeaponUpgrade.list_Material [i];
				MaterialData md = new MaterialData ();
				md = new MaterialData();
				if (BanTools.IsMaterial (bw.weaponID)) {
					type [i] = 2;
					md.id = (ulong)bw.banWeaponTemp.id;
				} else {
					type [i] = 1;
					md.id = bw.banWeaponTemp.instID;
					md.weaponId = (uint)bw.weaponID;
					md.weaponLv = (uint)bw.curLevel;
				}
				materialData.Add (md);
			}
			ulong[] id = new ulong[5];
			for (int i = 0; i < materialData.Count; i++) {
				id [i] = materialData [i].id;
			}
			PublicHolder.Instance.GlobalData.Logger ("---------Request---------:" + weaponId + " roleId:" + roleId + " weaponInstId:" + weaponInstId+" list:"+BanTools.Serialize(materialData));
			PublicHolder.Instance.NetworkCallback.Callback_StrengthenWeapon_Event -= WeaponUpgradeAnswer;
			PublicHolder.Instance.NetworkCallback.Callback_StrengthenWeapon_Event += WeaponUpgradeAnswer;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.client.StrengthenWeapon (roleId, weaponInstId, type[0], id [0], type[1], id [1], type[2], id [2], type[3], id [3], type[4], id [4]);
		}else {
			b_Inconnecting = false;
		}
	}

	/// <summary>
	/// Unsubscribes itself and clears b_Inconnecting before looking at the reply, so any outcome
	/// allows a new request.
	/// </summary>
	private void WeaponUpgradeAnswer(bool isSuccess, DataFormat.Table tab){
		Debug.Log ("UPGRADEIS-------------------------------->" + isSuccess);
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_StrengthenWeapon_Event -= WeaponUpgradeAnswer;
		b_Inconnecting = false;
		if (tab != null) {
			Debug.LogWarning (tab.ToString());
		}
		if (isSuccess && tab != null) {
			// Reads row 0 of the reply. Column 0 is the result code, taken as -1 if it does not
			// parse, and only 0 counts as success. On success, column 1 goes to the bank's coin
			// reset, and columns 2 to 5 become instance id, weapon id, level and exp, each 0 if it
			// does not parse, for DoUpgrade.
			int badReply = -1;
			if (int.TryParse (tab.Value [0] [0], out badReply) == false) {
				badReply = -1;
			}
			if (badReply == 0) {
				PublicHolder.Instance.GlobalData.Bank.ResetCoin (tab.Value [0] [1]);
				WeaponStrengthenAck wsa = new WeaponStrengthenAck ();
				b_Inconnecting = false;
				ulong weaponInstId = 0;
				if (ulong.TryParse (tab.Value [0] [2], out weaponInstId) == false) {
					weaponInstId = 0;
				}
				uint weaponId = 0;
				if (uint.TryParse (tab.Value [0] [3], out weaponId) == false) {
					weaponId = 0;
				}
				uint weaponLv = 0;
				if (uint.TryParse (tab.Value [0] [4], out weaponLv) == false) {
					weaponLv = 0;
				}
				uint exp = 0;
				if (uint.TryParse (tab.Value [0] [5], out exp) == false) {
					exp = 0;
				}
				wsa.weaponInstId = weaponInstId;
				wsa.weaponLv = weaponLv;
				wsa.weaponId = weaponId;
				wsa.exp = exp;
				banWeaponUpgrade.DoUpgrade (wsa);
				Debug.Log (badReply);
			} else {
				CSReceiveRewardDialog.Instance.ShowReceivedWord (BanStringController.Instance.GetString (17) + badReply.ToString (), 2f);
				// A refused or failed strengthening frees the upgrade button again; a done one
				// frees it when its animation ends.
				banWeaponUpgrade.go_BtnUpgrade.GetComponent<BoxCollider> ().enabled = true;
			}
		} else {
			banWeaponUpgrade.go_BtnUpgrade.GetComponent<BoxCollider> ().enabled = true;
		}
	}

	/// <summary>
	/// Uses the same connection check as WeaponUpgradeRequest and continues in
	/// WeaponEvoluteRequestBool.
	/// </summary>
	public void WeaponEvoluteRequest() {
		if (! b_Inconnecting) {
			b_Inconnecting = true;
			if (PublicHolder.Instance.GlobalData.client.HeartBeat () != true) {
				PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= WeaponEvoluteRequestBool;
				PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += WeaponEvoluteRequestBool;
				PublicHolder.Instance.GlobalData.client.ClearAllSendPackages ();
				CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
				PublicHolder.Instance.GlobalData.EnableServer (false);
			}else {
				WeaponEvoluteRequestBool (true);
			}
		}
	}

	private void WeaponEvoluteRequestBool(bool isSuccess){
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= WeaponEvoluteRequestBool;
		if (isSuccess) {
			uint weaponId = (uint)banWeaponEvolute.selectedWeaponTemp.id;
			uint roleId = (uint)PublicHolder.Instance.GlobalData.myId;
			ulong weaponInstId = banWeaponEvolute.selectedWeaponTemp.instID;
			PublicHolder.Instance.NetworkCallback.Callback_EvolveWeapon_Event -= WeaponEvoluteAnswer;
			PublicHolder.Instance.NetworkCallback.Callback_EvolveWeapon_Event += WeaponEvoluteAnswer;
			// Up to three material instance ids are sent. The loop runs to the template's
			// materialCount but copies only the slots list_Material fills, so missing materials go
			// as 0. Example: materialCount 3 with two chosen materials sends a, b, 0.
			ulong[] materialInstID = new ulong[3];
			for(int i = 0; i < banWeaponEvolute.selectedWeaponTemp.ToBanWeapon().materialCount; i++){
				if (i < banWeaponEvolute.list_Material.Count) {
					materialInstID [i] = banWeaponEvolute.list_Material [i].weaponInstID;
				}
			}
			PublicHolder.Instance.GlobalData.client.EvolveWeapon (roleId, weaponInstId, materialInstID [0], materialInstID [1], materialInstID [2]);
			PublicHolder.Instance.GlobalData.Logger ("---------Request--------- level:" + banWeaponEvolute.selectedWeaponTemp.curLevel + "weaponId:" + weaponId + " roleId:" + roleId + " weaponInstId:" + weaponInstId);
		} else {
			b_Inconnecting = false;
		}
	}

	/// <summary>
	/// Only result code 0 goes on; a code that does not parse reads as -5. A new instance id or
	/// weapon id that is missing or zero ends the handler before DoEvolute, and &lt;= 0 on these
	/// unsigned values matches only 0.
	/// </summary>
	private void WeaponEvoluteAnswer(bool isSuccess, DataFormat.Table tab){
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_EvolveWeapon_Event -= WeaponEvoluteAnswer;
		b_Inconnecting = false;
		if (tab != null) {
			Debug.LogWarning (tab.ToString());
		}
		if (isSuccess && tab != null) {
			int badReply = 0;
			if (int.TryParse (tab.Value [0] [0], out badReply) == false) {
				badReply = -5;
			}
			if (badReply == 0) {
				ulong newWeaponInstId = 0;
				if (ulong.TryParse (tab.Value [0] [1], out newWeaponInstId) == false) {
					newWeaponInstId = 0;
				}
				if (newWeaponInstId <= 0) {
					return;
				}
				uint newWeaponID = 0;
				if (uint.TryParse (tab.Value [0] [2], out newWeaponID) == false) {
					newWeaponID = 0;
				}
				if (newWeaponID <= 0) {
					return;
				}
				// A level that does not parse falls back to 1, while the other fields fall back to
				// 0.
				byte newWeaponLevel = 0;
				if (byte.TryParse (tab.Value [0] [3], out newWeaponLevel) == false) {
					newWeaponLevel = 1;
				}

				uint wMatrixID = 0;
				if (uint.TryParse (tab.Value [0] [4], out wMatrixID) == false) {
					wMatrixID = 0;
				}

				// Columns 5 and 6 go together to Bank.Reset.
				PublicHolder.Instance.GlobalData.Bank.Reset (tab.Value [0] [5], tab.Value [0] [6]);

				// Columns 7 to 9 hold instance ids of weapons to drop from the global list. A
				// value of 0, or one that does not parse, removes nothing. The list is updated
				// before DoEvolute runs.
				ulong instInfo0 = 0;
				if (ulong.TryParse (tab.Value [0] [7], out instInfo0) == false) {
					instInfo0 = 0;
				}
				ulong instInfo1 = 0;
				if (ulong.TryParse (tab.Value [0] [8], out instInfo1) == false) {
					instInfo1 = 0;
				}
				ulong instInfo2 = 0;
				if (ulong.TryParse (tab.Value [0] [9], out instInfo2) == false) {
					instInfo2 = 0;
				}
				if (instInfo0 > 0) {
					RemoveWeaponAfterEvolute (instInfo0);
				}
				if (instInfo1 > 0) {
					RemoveWeaponAfterEvolute (instInfo1);
				}
				if (instInfo2 > 0) {
					RemoveWeaponAfterEvolute (instInfo2);
				}

				banWeaponEvolute.DoEvolute ();

			}
		}
	}

	/// <summary>
	/// Removes the first template with this instance id. If none matches, the list is left
	/// unchanged.
	/// </summary>
	private void RemoveWeaponAfterEvolute(ulong _weaponInstId){
		BanWeaponTemp tmpBanWeaponTemp = PublicHolder.Instance.GlobalData.list_BanWeaponTemp.Find ((BanWeaponTemp obj) => {
			return obj.instID == _weaponInstId;
		});
		if (tmpBanWeaponTemp != null) {
			PublicHolder.Instance.GlobalData.list_BanWeaponTemp.Remove (tmpBanWeaponTemp);
		}
	}

	/// <summary>
	/// Appends a new template even when one with the same instance id is already listed.
	/// </summary>
	public void AddWeapon(ulong instID, int weaponID, int weaponLevel){
		if (b_WeaponReaded) {
			PublicHolder.Instance.GlobalData.Logger ("add weapon id is "+instID.ToString(),true);
			BanWeaponTemp temp;
			temp = new BanWeaponTemp (weaponID, weaponLevel, instID);
			list_BanWeaponTemp.Add (temp);
		}
	}
}
