/*
 * Runs the end screen of a real-time PvP match. It moves the local ninja and three others onto
 * this screen, asks the server for the room's results and polls until the match is over.
 * FirstGetAllPlayerInfo waits for a reconnect if the heartbeat fails. GetAllPlayerInfo then sends
 * the request and subscribes GetRealPvpWaitingInfo, which parses the reply into playInfos and
 * schedules another request while the match is unfinished. UpdatePlayerInfo builds the panels on
 * the first reply and afterwards only refreshes scores. OnDisable stops polling and OnEnable
 * resumes it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using helper;

public class NinjaPvpEnd : MonoBehaviour {

	private Transform mySelf = null;
	private Transform ninjaPlayer1 = null;
	private Transform ninjaPlayer2 = null;
	private Transform ninjaPlayer3 = null;
	/// <summary>
	/// Holds the three other ninjas followed by the local one. Loops that run to Count-1 depend on
	/// the local ninja being last.
	/// </summary>
	private ArrayList ninjalist = null;
    private Transform mySelfParent = null;
	private Transform otherPlayerParent = null;
	private GameObject playerInfo1 = null;
	private GameObject playerInfo2 = null;
	private GameObject playerInfo3 = null;
	private GameObject playerInfo4 = null;
	private ArrayList playerInfoGameObjects = null;
	private GameObject exitBtn = null;
	private Image ResultImage  =null;
	private bool isInit = false;
	private GameObject realPvpResultGO = null;



	private ArrayList playInfos = null;
	/// <summary>
	/// Match state from the latest reply. The match counts as over when endFlag is 2 or serverTime
	/// exceeds timeOutTime. All three start at 0, which counts as not over.
	/// </summary>
	private int timeOutTime = 0;
	private int serverTime = 0;
	private int endFlag = 0;
	private bool pollStopped = false;

    void Awake()
	{
		playInfos = new ArrayList();
		ninjalist = new ArrayList();
		playerInfoGameObjects = new ArrayList ();

		mySelf = CSNinja.singleNinja.transform;
		CSNinja.singleNinja.Reset ();
		CSBtnManager.singleBtnManager.EnableTrailRender ();
        mySelfParent = mySelf.parent;


		// otherNinjas needs at least three entries. Their common parent is kept so SetNinja2Scene
		// can put them back.
		ninjaPlayer1 = CSNinja.singleNinja.otherNinjas [0].transform;
		ninjaPlayer2 = CSNinja.singleNinja.otherNinjas [1].transform;
		ninjaPlayer3 = CSNinja.singleNinja.otherNinjas [2].transform;

		ninjalist.Add (ninjaPlayer1);
		ninjalist.Add (ninjaPlayer2);
		ninjalist.Add (ninjaPlayer3);
		ninjalist.Add (mySelf);
    
		otherPlayerParent = ninjaPlayer1.parent;

		exitBtn = this.transform.FindbyPath ("ExitBtn");
		ResultImage = this.transform.FindbyPath<Image> ("ResultImage");
		FirstGetAllPlayerInfo ();

    }

	void OnEnable()
	{
		onRegister ();
		if (pollStopped) {
			pollStopped = false;
			// Polling restarts only if the last reply showed the match still running. A finished
			// match keeps its result without sending another request.
			if (!(endFlag==2||serverTime>timeOutTime))
				FirstGetAllPlayerInfo ();
		}
	}

	void OnDisable()
	{
		onRemove ();
		pollStopped = true;
	}

	private void SetNinja2UI()
	{
		// UpdatePlayerInfo sets isInit after this returns, so the panels are built once per
		// instance.
		if (isInit)
			return;

		GameObject prefabs = Resources.Load ("RealPvp/playerInfo", typeof(GameObject))as GameObject;
		GameObject go = null;
		Player ninjaPlayer = null;
		Transform tran = null;
		// The teammates' slot orders are subtracted from 6, and whatever is left goes to the local
		// ninja. Example: teammates at orders 0, 1 and 3 leave 2, which puts the local ninja at
		// 2*87-148 = 26.
		int order = 6;
		playerInfoGameObjects.Clear ();
		//本地队友
		for (int i = 0; i < ninjalist.Count-1; i++) {
			if ((ninjalist [i] as Transform).GetComponent<Player> () != null) {
				ninjaPlayer = (ninjalist [i] as Transform).GetComponent<Player> ();
				tran = ninjalist[i] as Transform;
				ninjaPlayer.Run ();
				tran.SetParent (this.transform, false);
				tran.localPosition = new Vector3 (ninjaPlayer.order * 87 -148, -28f, -1);
				tran.transform.localScale = new Vector3 (0.3f, 0.3f, 0.3f);
				tran.gameObject.SetActive (true);
				ninjaPlayer.RestoreTrailRender ();
				order = order - ninjaPlayer.order;
				go = Instantiate (prefabs)as GameObject;
				// The info panel sits 10 units right of its ninja and 40 below it. SetParent with
				// false keeps this value as the panel's local position.
				go.transform.localPosition = new Vector3(tran.localPosition.x + 10,tran.localPosition.y-40,0);
				go.transform.SetParent(this.transform, false);
				playerInfoGameObjects.Add (go);
				// IsSpecial is filled before UpdateInfo so the panel loads the teammate's head
				// sprite. A ninja with no matching model leaves its panel unfilled, with PlayerId
				// 0.
				foreach (PlayerPvpEndModel model in playInfos) {
					if (model.PlayerId == ninjaPlayer.id) {
						model.IsSpecial = ninjaPlayer.perData ().headId;
						go.GetComponent<RealPvpRoleInfo> ().UpdateInfo (model);
						break;
					}
				}
			}
		}

		//自己
		mySelf.SetParent (this.transform, false);
		mySelf.localPosition = new Vector3 (order * 87 - 148, -28f, -1f);

		mySelf.gameObject.SetActive (true);
		mySelf.GetComponent<CSNinja> ().PlayRunAnim ();
		go = Instantiate (prefabs)as GameObject;
		go.transform.localPosition = new Vector3(mySelf.localPosition.x + 10,mySelf.localPosition.y-40,0);
		go.transform.SetParent(this.transform, false);

		playerInfoGameObjects.Add (go);
		foreach (PlayerPvpEndModel model in playInfos) {
			if (PublicHolder.Instance.GlobalData.myId == model.PlayerId) {
				model.IsSpecial = PublicHolder.Instance.GlobalData.ninjaInUse.Suffix;
				go.GetComponent<RealPvpRoleInfo> ().UpdateInfo (model);
				break;
			}
		}
	}

	//更新特殊颜色状态
	private void UpdateSpecial()
	{
		// Fills IsSpecial the same way SetNinja2UI does but leaves the UI alone, so the result
		// screen opened from OnBackHandler receives the head ids.
		Player ninjaPlayer = null;
		for (int i = 0; i < ninjalist.Count-1; i++) {
			if ((ninjalist [i] as Transform).GetComponent<Player> () != null) {
				ninjaPlayer = (ninjalist [i] as Transform).GetComponent<Player> ();
				
				foreach (PlayerPvpEndModel model in playInfos) {
					if (model.PlayerId == ninjaPlayer.id) {
						model.IsSpecial = ninjaPlayer.perData().headId;
						break;
					}
				}
			}
		}
		
		
		foreach (PlayerPvpEndModel model in playInfos) {
			if (PublicHolder.Instance.GlobalData.myId == model.PlayerId) {
				model.IsSpecial = PublicHolder.Instance.GlobalData.ninjaInUse.Suffix;
				break;
			}
		}
	}

	/// <summary>
	/// Refreshes only the score area. A panel whose PlayerId has no model in the latest reply keeps
	/// its old display.
	/// </summary>
	public void UpdateScore()
	{
		for(int i = 0;i < playerInfoGameObjects.Count; i++)
		{
			foreach (PlayerPvpEndModel model in playInfos) {
				if (model.PlayerId == (playerInfoGameObjects[i] as GameObject).GetComponent<RealPvpRoleInfo>().PlayerId) {
					(playerInfoGameObjects [i] as GameObject).GetComponent<RealPvpRoleInfo> ().UpdateInfoScore (model);
					break;
				}
			}
		}
	}

	//绑定相关点击事件
	public void onRegister()
	{
		EventTriggerListener.Get(exitBtn).onClick=OnBackHandler;
	}

	//解除相关点击事件
	public void onRemove ()
	{
		EventTriggerListener.Get (exitBtn).onClick -= OnBackHandler;
		// Also drops the reconnect hook, the pending reply and any pending 10-second poll, so a
		// hidden screen stops polling.
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= new ClientProvider.ClientAssistant.OnConnectStatusChanged (OnNetStatusChanged);
		PublicHolder.Instance.NetworkCallback.Callback_GetOneRealPvpWaitingInfo_Event -= GetRealPvpWaitingInfo;
		CancelInvoke("GetAllPlayerInfo");
	}

	//返回级场景
	private void SetNinja2Scene()
	{
		ninjaPlayer1.SetParent(otherPlayerParent, false);
		ninjaPlayer2.SetParent(otherPlayerParent, false);
		ninjaPlayer3.SetParent(otherPlayerParent, false);
		ninjaPlayer1.gameObject.SetActive (false);
		ninjaPlayer2.gameObject.SetActive (false);
		ninjaPlayer3.gameObject.SetActive (false);
		CSBtnManager.singleBtnManager.ClickResumeSceneToMenu ();

	}

	//退出按键响应
	private void OnBackHandler(GameObject go)
	{
		PublicHolder.Instance.NetworkCallback.Callback_GetOneRealPvpWaitingInfo_Event -= GetRealPvpWaitingInfo;
		SetNinja2Scene ();
		CSBtnManager.singleBtnManager.ResumeSceneMoreRealPvp();
		CSNinja.singleNinja.DestoryPVPEnd ();
		PublicHolder.Instance.GlobalData.IsShowWarEnd = false;

			if(endFlag==2||serverTime>timeOutTime){
				UpdateSpecial ();
				GameObject prefabs = Resources.Load ("RealPvp/NinjaPVPResult", typeof(GameObject)) as GameObject;
				realPvpResultGO = Instantiate (prefabs) as GameObject;

				realPvpResultGO.transform.SetParent (Camera.main.transform, false);
				if (realPvpResultGO.GetComponent<NinjaPVPResult> () == null) {
					realPvpResultGO.AddComponent<NinjaPVPResult> ();
				}
				realPvpResultGO.GetComponent<NinjaPVPResult> ().RefleshByAllData (playInfos);
                
			}
			else {
				CSBtnManager.singleBtnManager.showNinjaWarInterface();
			}

	}

	//第一次获取战绩
	public void FirstGetAllPlayerInfo()
	{
		// When the heartbeat fails, this shows the wait circle and waits for
		// NetStatusChangedEvent. The handler is removed before it is added, so repeated calls
		// leave a single subscription.
		if (!PublicHolder.Instance.GlobalData.client.HeartBeat()) {
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= new ClientProvider.ClientAssistant.OnConnectStatusChanged (OnNetStatusChanged);
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += new ClientProvider.ClientAssistant.OnConnectStatusChanged (OnNetStatusChanged);
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer (false);
		} else {
			OnNetStatusChanged (true);
		}
	}

	void OnNetStatusChanged(bool isSuccess)
	{
		// Any status change hides the wait circle, but only a success unsubscribes. After a
		// failure, the next successful reconnect still sends the request.
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		if (isSuccess) {
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= new ClientProvider.ClientAssistant.OnConnectStatusChanged (OnNetStatusChanged);
			GetAllPlayerInfo ();
		}
	}

	//获取战绩，更新数据
	public void GetAllPlayerInfo()
	{
		PublicHolder.Instance.GlobalData.client.GetRealPvpWaitingInfo(PublicHolder.Instance.GlobalData.myId, CSBtnManager.singleBtnManager.realTimePVPController.roomID, true);
		// Remove-then-add keeps one subscription even when a scheduled poll and a reconnect both
		// send requests.
		PublicHolder.Instance.NetworkCallback.Callback_GetOneRealPvpWaitingInfo_Event -= GetRealPvpWaitingInfo;
		PublicHolder.Instance.NetworkCallback.Callback_GetOneRealPvpWaitingInfo_Event += GetRealPvpWaitingInfo;
	}

	public void GetRealPvpWaitingInfo(bool isSuccess, DataFormat.Table tab)
	{
		// Unsubscribing on entry means each request gets at most one handled reply. The next
		// request subscribes again.
		PublicHolder.Instance.NetworkCallback.Callback_GetOneRealPvpWaitingInfo_Event -= GetRealPvpWaitingInfo;
		if (isSuccess) {
			
			playInfos.Clear ();

			// Row 0 holds timeOutTime, serverTime and endFlag in columns 2 to 4. Four players
			// follow from column 5, nine columns each, of which the first eight are read. Example:
			// player 1 uses columns 14 to 21, and the last column read is 3*9+12 = 39. A failed
			// TryParse leaves 0.
			int.TryParse (tab.Value[0][2],out timeOutTime);
			int.TryParse (tab.Value[0][3],out serverTime);
			int.TryParse (tab.Value[0][4],out endFlag);
			for (int i = 0; i < 4; i++) {
				PlayerPvpEndModel realPvpEnd = new PlayerPvpEndModel ();
				uint.TryParse (tab.Value [0] [i * 9 + 5], out realPvpEnd.PlayerId);
				realPvpEnd.PlayerNickName = tab.Value [0] [i * 9 + 6];
				int.TryParse (tab.Value [0] [i * 9 + 7], out realPvpEnd.PlayerScore);
				int.TryParse (tab.Value [0] [i * 9 + 8], out realPvpEnd.NinjaName);
				int.TryParse (tab.Value [0] [i * 9 + 9], out realPvpEnd.NinjaLevel);
				int.TryParse (tab.Value [0] [i * 9 + 10], out realPvpEnd.Rank);
				int.TryParse (tab.Value [0] [i * 9 + 11], out realPvpEnd.NinjaTitle);
				int.TryParse (tab.Value [0] [i * 9 + 12], out realPvpEnd.Equip);
				playInfos.Add (realPvpEnd);
			}
			// An unfinished match, or a failed request in the else branch, schedules the next poll
			// in 10 seconds. onRemove cancels it by method name.
			if(endFlag==2||serverTime>timeOutTime){
				ResultImage.sprite = Resources.Load ("Rank/End", typeof(Sprite)) as Sprite;
			}
			else {
				ResultImage.sprite = Resources.Load ("Rank/NoEnd", typeof(Sprite)) as Sprite;
				Invoke ("GetAllPlayerInfo", 10f);
			}
			UpdatePlayerInfo ();
		}
		else {
			Invoke ("GetAllPlayerInfo", 10f);
		}

	}

	public void UpdatePlayerInfo()
	{
		if(!isInit)
		{
			SetNinja2UI ();
			isInit = true;
		}
		else
		{
			UpdateScore();
			
		}
	}
		
}
