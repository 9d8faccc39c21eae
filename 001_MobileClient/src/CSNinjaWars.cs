/*
 * Runs the PvP matchmaking screen: it pins itself to the main camera, shows the player's own title
 * and ninja, loads a background texture, then asks the server for a ready match. If no match comes
 * back on the first try, it enters the match queue and asks again once the queue replies or a
 * 10-second timeout cancels the entry. A match row of at least 30 fields fills the opponent's data
 * into the shared global data and shows the opponent's title, portrait and name. It then sets
 * isReadyToGo, and Update runs the versus animation, start and teardown timers. Network event
 * handlers are removed before being added, so each is subscribed at most once.
 */
using System;
using UnityEngine;
using GameProto;
using DataFormat;
using System.Text;

public class CSNinjaWars : MonoBehaviour {
	public Vector3 vPosOnCamera;
	public GameObject myChar;
	public GameObject coChar;
	public GameObject Selecting, vsFire;
	private GameObject ThevsFire;
	public Transform TrMyTitle;
	public CSReuseablePicture PSHead;
	public Transform TrCoTitle;
	public CSReuseablePicture PSCoHead;
	public Transform TrVsLogo;
	public Transform coCharPos;
	public CSReuseablePicture Ps_MyChar;
	public CSReuseablePicture Ps_CoChar;
	public SpriteText MyNickName;
	public SpriteText CoNickName;
	private TitleName coTitle;
	private NinjaName coName;
	private Pvp_Player_Matching_Data playerData;
	private Pvp_Player_Matching_Data CoData;
	private bool isPvpMatchReturned;
	private int CoSkinIndex;
	public GameObject ObjNinjaWarError;
	private GameObject TheNinjaWarError;
	
	public Transform BackGround;
	public Material CoMat, MyMat;
	public Shader NotColor, WithColor;
	
	private Texture2D theGameBG;
	private UnityEngine.Object picGameBG;
	
	private int mode = 1;
	
	private void Start() {
		transform.parent = Camera.mainCamera.transform;
		transform.localPosition = vPosOnCamera;
		MyNickName.Text = PublicHolder.Instance.GlobalData.myNickName;
		
		myTitleChange();
		PSHead.DoAnim(PublicHolder.Instance.GlobalData.ninjaInUse.Suffix);
		Ps_MyChar.DoAnim(PublicHolder.Instance.GlobalData.ninjaInUse.Suffix);
		
		playerData = new Pvp_Player_Matching_Data();
		CoData = new Pvp_Player_Matching_Data();
		isPvpMatchReturned = false;
		
		Ps_MyChar.renderer.material.shader = WithColor;
		Ps_CoChar.renderer.material.shader = WithColor;
		
		// Any previous texture copy or source asset is released before a new one is loaded.
		if(theGameBG != null){ Destroy(theGameBG);	}
		if(picGameBG != null){ Resources.UnloadAsset(picGameBG);	}
		
		picGameBG = Resources.Load("bg13", typeof(Texture2D));
		// The material uses an instantiated copy, so the loaded asset can be unloaded straight
		// away; OnDestroy later destroys that copy.
		theGameBG = (Texture2D)Instantiate(picGameBG);
		Resources.UnloadAsset(picGameBG);
		BackGround.renderer.material.mainTexture = theGameBG;
		
		BackGround.renderer.material.mainTextureOffset = Vector2.zero;
		
		// Update does nothing until a match row has been parsed and sets this flag again.
		isReadyToGo = false;
		TryGetReadyPvpInfo();
	}
	
	private void Update() {
		if(isReadyToGo) {
			// The flag is cleared at once so the three timers below are scheduled only one time.
			isReadyToGo = false;
			CSBtnManager.singleBtnManager.RemoveMenu();
			Invoke("playNinjawarAnim", 0.5f);
			if(gameObject != null) {
				Destroy(gameObject, 3f);
			}
			// This fires at 2.9s, just before the object is destroyed at 3s, because Unity drops
			// pending Invoke calls when their object is destroyed.
			Invoke("ClickAcceptBtn", 2.9f);
		}
	}
	
	private void OnDestroy() {
		// Buttons are re-enabled whenever the screen goes away, on success or on error.
		CSBtnManager.singleBtnManager.isBtnNotWork = false;
		if(theGameBG != null) { Destroy(theGameBG);}
		if(picGameBG != null) { Resources.UnloadAsset(picGameBG);}
	}
	
	private void myTitleChange() {
		TrMyTitle.GetComponent<CSTitleControl>().ShowTitle(PublicHolder.Instance.GlobalData.Title.Title, PublicHolder.Instance.GlobalData.bSpecialTitle);
	}
	
	private void ClickAcceptBtn() {
		CSBtnManager.singleBtnManager.StartNinjaWar();
	}
	
	/// <summary>
	/// True only for the call from Start; OnGetReadyPvpInfo reads it to choose between entering the
	/// queue and showing error 3.
	/// </summary>
	bool isFirstTryToGetReadyPvpInfo;
	private void TryGetReadyPvpInfo(bool isFirstTry = true) {
		// Once a match has been taken, any later poll does nothing.
		if(isPvpMatchReturned) { return; }
		isFirstTryToGetReadyPvpInfo = isFirstTry;
		
		// If the heartbeat fails, the request waits for NetStatusChangedEvent and continues in
		// OnTryGetReadyPvpInfo.
		if(!PublicHolder.Instance.GlobalData.client.HeartBeat()) {
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnTryGetReadyPvpInfo;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnTryGetReadyPvpInfo;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer(false);
		}
		else {
			OnTryGetReadyPvpInfo(true);
		}
	}
	
	private void OnTryGetReadyPvpInfo(bool isSuccess) {
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		// The handler unsubscribes itself so it runs once per attempt.
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnTryGetReadyPvpInfo;
		if(isSuccess) {
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.NetworkCallback.Callback_GetReadyPvpInfo_Event -= OnGetReadyPvpInfo;
			PublicHolder.Instance.NetworkCallback.Callback_GetReadyPvpInfo_Event += OnGetReadyPvpInfo;
			
			// The mode byte is costMode plus an offset: 0 by default, 2 for Speed, 4 for
			// Purgatory, with a costMode of 0 sent as 2. For example, Speed with pvpCostMode 1
			// gives 3, and Purgatory with pvpCostMode 0 gives 6.
			byte pvpMode = 0;
			if(PublicHolder.Instance.GlobalData.playGameMode == PlayGameMode.Speed) {
				pvpMode = 2;
			}
			else if(PublicHolder.Instance.GlobalData.playGameMode == PlayGameMode.Purgatory) {
				pvpMode = 4;
			}
			int costMode = PublicHolder.Instance.GlobalData.pvpCostMode;
			if(costMode == 0) {
				costMode = 2;
			}
			byte pvpMatchMode = (byte)(costMode + pvpMode);
			PublicHolder.Instance.GlobalData.client.GetReadyPvpInfo(PublicHolder.Instance.GlobalData.myId, pvpMatchMode,true);
		}
		else {
			Debug.LogWarning("Network Failed, Please Show Dialog To Reconnect!");
			// Any error dialog already shown is replaced, not stacked.
			if(TheNinjaWarError != null) {
				Destroy(TheNinjaWarError);
			}
			TheNinjaWarError = (GameObject)Instantiate(ObjNinjaWarError);
			TheNinjaWarError.GetComponent<CsNinjaWarError>().ShowErrorMessage(3);
		}
	}
	
	private void OnGetReadyPvpInfo(bool isSuccess, Table tab) {
		PublicHolder.Instance.GlobalData.Logger(" on get ready pvp Info "+isSuccess.ToString()+" tab is "+tab);
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_GetReadyPvpInfo_Event -= OnGetReadyPvpInfo;

		int errorCode = 0;
		
		if(isSuccess && tab != null && tab.Value != null && tab.Value.Count > 0) {
			if(tab.FieldCount>=30){
				ulong tmpPvpId = 0;
				if(ulong.TryParse(tab.Value[0][0], out tmpPvpId)) {
					PublicHolder.Instance.GlobalData.PvpMathchId = tmpPvpId;
				}
				else {
					tmpPvpId = 0;
				}
				
				uint firstId = 0, secondId = 0;
				if(!uint.TryParse(tab.Value[0][2], out firstId)) {
					firstId = 0;
				}
				if(!uint.TryParse(tab.Value[0][15], out secondId)) {
					secondId = 0;
				}
				
				int targetIndex = -1;
				if(firstId == PublicHolder.Instance.GlobalData.myId) {
					targetIndex = 13;
				}
				else if(secondId == PublicHolder.Instance.GlobalData.myId) {
					targetIndex = 0;
				}
				
				// Fields that do not parse become 0, so a zero id, or a row where my id matches
				// neither player, is rejected here and falls through to the retry logic below.
				if(tmpPvpId > 0 && firstId > 0 && secondId > 0 && targetIndex >= 0) {
					Pvp_Player_Matching_Data data = new Pvp_Player_Matching_Data();
					
					data.roleId = (targetIndex==0?firstId:secondId);
					
					uint ninendex = 0;
					if(!uint.TryParse(tab.Value[0][7+targetIndex], out ninendex)) {
						ninendex = 0;
					}
					data.ninjaIndex = ninendex;
					
					uint uinTitle = 0;
					if(!uint.TryParse(tab.Value[0][11+targetIndex], out uinTitle)) {
						uinTitle = 0;
					}
					data.title = uinTitle;
					data.costMode = 0;
					data.pvpMode = 0;
					
					//add skin
					uint uinSkin =0;
					if(!uint.TryParse(tab.Value[0][8+targetIndex], out uinSkin)) {
						uinSkin =0;
					}
					data.godDresses = uinSkin;
					data.roleName = Encoding.UTF8.GetBytes(tab.Value[0][14+targetIndex]);

					CoData = data;
					
					PublicHolder.Instance.GlobalData.MyData = playerData;
					PublicHolder.Instance.GlobalData.CoData =data;
					
					coTitle = (TitleName)CoData.title;
					coName = (NinjaName)CoData.ninjaIndex;
					CoSkinIndex =(int) CoData.godDresses;
					PublicHolder.Instance.GlobalData.CoSkinIndex = CoSkinIndex;
					
					// A zero scale hides the selecting indicator; coChar is shown again below with
					// unit scale.
					Selecting.transform.localScale = new Vector3(0,0,0);




					
					TrCoTitle.GetComponent<CSTitleControl>().ShowTitle(coTitle);
					// The animation key is "<ninjaIndex>_<skin>"; for example, ninja 3 with skin 1
					// gives "3_1".
					PSCoHead.DoAnim(CoData.ninjaIndex.ToString()+"_"+CoSkinIndex.ToString());
					Ps_CoChar.DoAnim(CoData.ninjaIndex.ToString()+"_"+CoSkinIndex.ToString());
					PublicHolder.Instance.GlobalData.Logger(System.Text.Encoding.UTF8.GetString( CoData.roleName));
					CoNickName.Text =System.Text.Encoding.UTF8.GetString( CoData.roleName);
					
					coChar.transform.localScale = new Vector3(1,1,1);
					PublicHolder.Instance.GlobalData.Bank.Reset( tab.Value[0][28],tab.Value[0][29],true);
					// This blocks any further polling, and isReadyToGo hands control to Update.
					isPvpMatchReturned = true;
					
					isReadyToGo = true;
					return;
				}
			}else{
				// A shorter reply with at least 4 fields is taken as a PvP state result. Columns 2
				// and 3 reset the state, a message chosen by jadeIn is shown for 2s, and the
				// screen closes.
				if(tab.FieldCount >= 4) {
					PublicHolder.Instance.GlobalData.DoSystem.ResetPvpState(tab.Value[0][2], tab.Value[0][3]);
					if(NinWarDataManager.Instance.jadeIn) {
						CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[11], 2f);
					}
					else {
						CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[10], 2f);
					}
					Destroy(gameObject);
					
					CSBtnManager.singleBtnManager.ClickNinjaWarErrorAcceptBtn();
					return;
				}

				if(!int.TryParse(tab.Value[0][0], out errorCode)) {
					errorCode =0;
				}
				// Error code -2 marks purgatory mode as closed, shows a notice and closes the
				// screen.
				if(errorCode == -2) {
					PublicHolder.Instance.GlobalData.isOpenPVP_Purgatory =false;
					CSReceiveRewardDialog.Instance.ShowReceivedWord("PVP炼狱模式已经关闭！", 2f);
					Destroy(gameObject);
					
					CSBtnManager.singleBtnManager.ClickNinjaWarErrorAcceptBtn();
					return;
				}
				
			}
		}
		// Every other outcome, including failure or a rejected row, enters the queue on the first
		// attempt and shows error 3 on later attempts.
		if(isFirstTryToGetReadyPvpInfo) {
			PvPMatchEntry();
		}
		else {
			if(TheNinjaWarError != null) {
				Destroy(TheNinjaWarError);
			}
			TheNinjaWarError = (GameObject)Instantiate(ObjNinjaWarError);
			TheNinjaWarError.GetComponent<CsNinjaWarError>().ShowErrorMessage(3);
		}
	}
	
	private void PvPMatchEntry() {
		PublicHolder.Instance.NetworkCallback.Callback_ApplyForPvp_Event -= OnPvPMatchEntry;
		PublicHolder.Instance.NetworkCallback.Callback_ApplyForPvp_Event += OnPvPMatchEntry;
		
		CSGlobalData global = PublicHolder.Instance.GlobalData;
		// PvpMatchCancel acts as a 10-second timeout; OnPvPMatchEntry cancels it when a reply
		// arrives.
		Invoke("PvpMatchCancel", 10f);
		PublicHolder.Instance.GlobalData.client.ApplyForPvp(global.myId,
		                                                    (byte)global.pvpCostMode,
		                                                    (byte)global.playGameMode,
		                                                    global.totalBestScore);
	}
	
	private void OnPvPMatchEntry(bool isSuccess, Table tab) {
		CancelInvoke("PvpMatchCancel");
		PublicHolder.Instance.NetworkCallback.Callback_ApplyForPvp_Event -= OnPvPMatchEntry;
		Debug.LogWarning (tab);
		// Whatever the reply, the screen polls again with isFirstTry false, so a miss now shows
		// the error instead of queuing again.
		TryGetReadyPvpInfo(false);
	}
	
	private void playNinjawarAnim() {
		// The opponent sprite slides to coCharPos over 0.5s.
		iTween.MoveTo(Ps_CoChar.gameObject, iTween.Hash("position", coCharPos.localPosition, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutSine));
		// Any earlier fire effect is destroyed before a new one is placed under the versus logo.
		if(ThevsFire != null) {
			Destroy(ThevsFire);
		}
		ThevsFire = (GameObject)Instantiate(vsFire);
		ThevsFire.transform.parent = TrVsLogo.transform;
		ThevsFire.transform.localPosition = new Vector3(0f, 0f, -15f);
	}

	bool isReadyToGo = false;
	
	private void PvpMatchCancel() {
		PublicHolder.Instance.NetworkCallback.Callback_ApplyForPvp_Event -= OnPvPMatchEntry;
		
		// Pending sends are dropped and a cancel is sent, then one more poll catches a match that
		// may already have been made.
		PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
		PublicHolder.Instance.GlobalData.client.TryCancelPvp(PublicHolder.Instance.GlobalData.myId, (byte)PublicHolder.Instance.GlobalData.pvpCostMode, (byte)PublicHolder.Instance.GlobalData.playGameMode);
		TryGetReadyPvpInfo(false);
	}
}
