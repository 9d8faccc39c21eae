/*
 * Result screen for a real-time PVP match. Start checks the connection, reconnecting first if the
 * heartbeat fails, then asks for the room's result. The reply fills a PlayerScoreModel, updates
 * the global fish, cup and treasure totals, shows the reward counts and reveals the reward and
 * share buttons. RefleshByAllData splits a player list between the local player's rank panel and
 * one grid row per other player. While this screen is active the menu is hidden and the PVP
 * background is kept last among its siblings; disabling it restores the menu and the match
 * history.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ClientProvider;
using MobileClient;
using DataFormat;
using helper;

public class NinjaPVPResult : MonoBehaviour
{
	GameObject RewardBtn;
	GameObject ShareBtn;
	Text ScoreText;
	Text MynameText;
	Text FishText;
	Text cupText;
	RawImage Charactor;
	Image Rank;
	Image Title;
	GridLayoutGroup grid;
	public GameObject ObjShareFriend;
	public GameObject JadeReward;
	public GameObject Number;
	public GameObject WinEffect;
	private int roomId;
	/// <summary>
	/// Stays null until GetRealPvpResultInfo succeeds, and the reward, share and reward-count code
	/// all read it.
	/// </summary>
	PlayerScoreModel playInfo;
	void Awake ()
	{
		CSBtnManager.singleBtnManager.PVPBG.gameObject.SetActive (true);
		RewardBtn = gameObject.transform.FindbyPath ("RewardBtn");
		ShareBtn = gameObject.transform.FindbyPath ("ShareBtn");
		ScoreText = gameObject.transform.FindbyPath<Text> ("ScoreText");
		MynameText = gameObject.transform.FindbyPath<Text> ("MynameText");
		FishText = gameObject.transform.FindbyPath<Text> ("FishText");
		cupText = gameObject.transform.FindbyPath<Text> ("cupText");
		Charactor = gameObject.transform.FindbyPath<RawImage> ("Charactor");
		Rank = gameObject.transform.FindbyPath<Image> ("Rank");
		Title = gameObject.transform.FindbyPath<Image> ("Title");
		grid = gameObject.transform.FindbyPath<GridLayoutGroup> ("ScrollRect/Grid");
		// These public fields are overwritten here by the child lookup, so any values assigned
		// from outside before Awake are replaced.
		Number = gameObject.transform.FindbyPath ("Number");
		WinEffect = gameObject.transform.FindbyPath ("WinLight");
		
		WinEffect.SetActive (false);
		
		// The buttons stay hidden until the result arrives, because their handlers need playInfo.
		RewardBtn.SetActive (false);
		ShareBtn.SetActive (false);
		//关闭比赛历史记录
		if (CSBtnManager.singleBtnManager.TheNinjaWarsInterface && CSBtnManager.singleBtnManager.TheNinjaWarsInterface.GetComponent<CSNinjaWarsInterface> () != null) {
			CSBtnManager.singleBtnManager.TheNinjaWarsInterface.GetComponent<CSNinjaWarsInterface> ().HideHistory ();
		}
		CSBtnManager.singleBtnManager.PVPBG.SetAsLastSibling ();
	}

	public void SetRoomId (int _roomId)
	{
		roomId = _roomId;
	}

	public void Start ()
	{
		NetGetRealPvpResult ();
	}

	public void Update ()
	{
		// Runs every frame so that PVP background stays last among its siblings even when others
		// are added later.
		CSBtnManager.singleBtnManager.PVPBG.SetAsLastSibling ();
	}


	void OnEnable ()
	{
		onRegister ();
		CSBtnManager.singleBtnManager.TrMenu.gameObject.SetActive (false);
	}

	void OnDisable ()
	{
		onRemove ();
		// The null and component checks let this code run when the wars interface is absent.
		if (CSBtnManager.singleBtnManager.TheNinjaWarsInterface && CSBtnManager.singleBtnManager.TheNinjaWarsInterface.GetComponent<CSNinjaWarsInterface> () != null) {
			CSBtnManager.singleBtnManager.TheNinjaWarsInterface.GetComponent<CSNinjaWarsInterface> ().ShowHistory ();
		}
		CSBtnManager.singleBtnManager.PVPBG.gameObject.SetActive (false);
		CSBtnManager.singleBtnManager.TrMenu.gameObject.SetActive (true);
		//更新界面杯数
		CSBtnManager.singleBtnManager.TheNinjaWarsInterface.GetComponent<CSNinjaWarsInterface> ().RefleshCup ();
		
		
	}

	public void onRegister ()
	{
		EventTriggerListener.Get (RewardBtn).onClick = OnClickHandler;
		EventTriggerListener.Get (ShareBtn).onClick = OnClickHandler;
	}

	public void onRemove ()
	{
		EventTriggerListener.Get (RewardBtn).onClick -= OnClickHandler;
		EventTriggerListener.Get (ShareBtn).onClick -= OnClickHandler;
	}

	/// <summary>
	/// Negative scores are status codes. -1 shows "0s", and -2, -3 and -4 each put a fixed message
	/// into ScoreText instead of the number. Any other score shows as a number with "s", so 37
	/// becomes "37s".
	/// </summary>
	public void RefleshRankInfo (PlayerPvpEndModel model)
	{
		if (model.PlayerScore == -1) {
			ScoreText.gameObject.SetActive (false);
			Number.SetActive (true);
			Number.GetComponent<NumberText> ().SetContent ("0s");
		} else if (model.PlayerScore == -2) {
			ScoreText.text = "上传成绩失败";
			Number.SetActive (false);
			ScoreText.gameObject.SetActive (true);
		} else if (model.PlayerScore == -3) {
			ScoreText.text = "上传成绩超时";
			Number.SetActive (false);
			ScoreText.gameObject.SetActive (true);
		} else if (model.PlayerScore == -4) {
			ScoreText.text = "成绩异常";
			Number.SetActive (false);
			ScoreText.gameObject.SetActive (true);
		} else {
			ScoreText.gameObject.SetActive (false);
			Number.SetActive (true);
			Number.GetComponent<NumberText> ().SetContent (model.PlayerScore + "s");
		}
		
		MynameText.text = model.PlayerNickName;
		Rank.sprite = Resources.Load ("Rank/" + model.Rank, typeof(Sprite)) as Sprite;
		Title.sprite = Resources.Load ("Renjie/" + model.NinjaTitle, typeof(Sprite)) as Sprite;
		Charactor.texture = Resources.Load ("GameChar" + model.IsSpecial.ToString (), typeof(Texture)) as Texture;
		// Ranks below 4 (1 to 3 when ranks start at 1) turn on the win light.
		if (model.Rank < 4) {
			WinEffect.SetActive (true);
		}
	}

	public void AddOtherPlayerInfo (PlayerPvpEndModel model)
	{
		// Each call adds one row. Passing false to SetParent keeps the prefab's local layout
		// inside the grid, and the renderer component is added if the prefab lacks one.
		GameObject pic_prefab = Resources.Load ("RealPvp/PvpRankRenderer", typeof(GameObject)) as GameObject;
		GameObject viewInfo = GameObject.Instantiate (pic_prefab) as GameObject;
		viewInfo.transform.SetParent (grid.transform, false);
		if (viewInfo.GetComponent<PvpRankRenderer> () == null) {
			viewInfo.AddComponent<PvpRankRenderer> ();
		}
		viewInfo.GetComponent<PvpRankRenderer> ().UpdateInfo (model);
		
	}

	public void RefleshByAllData (ArrayList playInfos)
	{
		// ArrayList.Sort with no comparer relies on the elements' own comparison, so the rows are
		// appended in that sorted order. The entry whose PlayerId matches myId fills the local
		// panel instead of adding a row.
		playInfos.Sort ();
		foreach (PlayerPvpEndModel pList in playInfos) {
			if (pList.PlayerId == PublicHolder.Instance.GlobalData.myId) {
				RefleshRankInfo (pList);
			} else {
				AddOtherPlayerInfo (pList);
			}
		}
	}

	public void RefleshSelfRewards ()
	{
		// Shows the reward amounts, not the CurCups and CurFishs totals.
		FishText.text = playInfo.Fishs.ToString ();
		cupText.text = playInfo.Cups.ToString ();
	}

	void OnClickHandler (GameObject go)
	{
		if (go == RewardBtn) {
			RewardHandler ();
		} else if (go == ShareBtn) {
			shareHandler ();
		}
	}

	void RewardHandler ()
	{  
		// Clicks are ignored while the manager's isBtnNotWork flag is set.
		if (CSBtnManager.singleBtnManager.isBtnNotWork) 
			return;

		// Handlers are detached before the popup opens, so repeated taps cannot open more popups.
		// The popup gets a reference to this screen through result.
		onRemove ();
		GameObject rewardPopUp = (GameObject)Instantiate (JadeReward);
		rewardPopUp.GetComponent<BattleWinReward> ().SetShowData (playInfo.GoodId.ToString (), playInfo.GoodNum.ToString ());
		rewardPopUp.GetComponent<BattleWinReward> ().result = gameObject;
	}

	private void shareHandler ()
	{
		// OnCloseShareBtn undoes this, showing the share button again and reattaching the
		// handlers.
		onRemove ();

		GameObject shareFrinendsPopupGo = (GameObject)Instantiate (ObjShareFriend);
		shareFrinendsPopupGo.GetComponent<CSShareLogic> ().isShowBlack = false;
		shareFrinendsPopupGo.GetComponent<CSShareLogic> ().TrParent = transform;
		ShareBtn.gameObject.SetActive (false);
	}

	void OnCloseShareBtn ()
	{
		ShareBtn.SetActive (true);
		onRegister ();
	}
	
	public void OnCloseReward()
	{
		if (CSBtnManager.singleBtnManager.TheNinjaWarsInterface) {

			CSBtnManager.singleBtnManager.TheNinjaWarsInterface.GetComponent<CSNinjaWarsInterface> ().NextPushRealPvp();
		}
	}



	public void NetGetRealPvpResult ()
	{
		// If the heartbeat fails, the code subscribes to status changes, removing first so only
		// one subscription exists, then shows the wait circle and calls EnableServer(false).
		// Otherwise it goes straight on as if reconnection had succeeded.
		if (!PublicHolder.Instance.GlobalData.client.HeartBeat ()) {
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnNetStatusChanged;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnNetStatusChanged;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer (false);
		} else {
			OnNetStatusChanged (true);
		}
	}

	void OnNetStatusChanged (bool isSuccess)
	{
		// The wait circle hides on both outcomes. On failure the subscription stays, so a later
		// successful status change still sends the request.
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		if (isSuccess) {
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnNetStatusChanged;
			GetRealPvpResult ();
		}
	}
	
	public void GetRealPvpResult ()
	{
		// A roomId of 0 or less, meaning SetRoomId was not called before Start, falls back to the
		// controller's room.
		if (roomId <= 0) {
			roomId = CSBtnManager.singleBtnManager.realTimePVPController.roomID;
		}
		CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
		PublicHolder.Instance.GlobalData.client.GetRealPvpResult (PublicHolder.Instance.GlobalData.myId, roomId, true);
		Debug.Log ("ffffffffffffffffffffffffffffffffffffffffffffffffffffffffffffffffffffffffffffffff" + roomId);
		// Removing the handler before adding it keeps a single subscription when the request is
		// sent more than once.
		PublicHolder.Instance.NetworkCallback.Callback_GetRealPvpRewardInfo_Event -= GetRealPvpResultInfo;
		PublicHolder.Instance.NetworkCallback.Callback_GetRealPvpRewardInfo_Event += GetRealPvpResultInfo;
	}


	public void GetRealPvpResultInfo (bool isSuccess, Table tab)
	{
		// Unsubscribing first makes the handler run once per request.
		PublicHolder.Instance.NetworkCallback.Callback_GetRealPvpRewardInfo_Event -= GetRealPvpResultInfo;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		if (isSuccess) {
			Debug.Log (tab.Value [0] [1] + " " + tab.Value [0] [2] + " " + tab.Value [0] [3] + " " + tab.Value [0] [4] + " " + tab.Value [0] [5] + " " + tab.Value [0] [6] + " " + tab.Value [0] [7]);
			playInfo = new PlayerScoreModel ();
			// Columns 1 to 7 of the first row map in order onto the model fields. TryParse leaves
			// 0 in a field whose text does not parse.
			int.TryParse (tab.Value [0] [1], out playInfo.Cups);
			int.TryParse (tab.Value [0] [2], out playInfo.Fishs);
			int.TryParse (tab.Value [0] [3], out playInfo.GoodId);
			int.TryParse (tab.Value [0] [4], out playInfo.GoodNum);
			int.TryParse (tab.Value [0] [5], out playInfo.CurCups);
			int.TryParse (tab.Value [0] [6], out playInfo.CurFishs);
			int.TryParse (tab.Value [0] [7], out playInfo.CurGoods);
			
			// The bank is reset from the raw strings in columns 6 and 5, the current fish and cup
			// totals. The treasure store gains GoodNum of the item whose id is GoodId.
			PublicHolder.Instance.GlobalData.Bank.ResetFish (tab.Value [0] [6]);
			PublicHolder.Instance.GlobalData.Bank.ResetCup (tab.Value [0] [5]);
			PublicHolder.Instance.GlobalData.Treasure.AddTreasure ((TreasureName)playInfo.GoodId, playInfo.GoodNum);
			
			RefleshSelfRewards ();
			RewardBtn.SetActive (true);
			ShareBtn.SetActive (true);
		}
	}
	
}
