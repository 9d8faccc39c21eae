/*
 * Drives a two-tab panel that shows the player's current daily mission (normal or timed emergency)
 * and a scrollable activity list, reading mission state from PublicHolder.Instance.GlobalData and
 * redrawing itself by scaling, moving and toggling child transforms. Server work follows one
 * pattern throughout: check HeartBeat, and if it fails, subscribe to NetStatusChangedEvent and
 * call EnableServer(false); once the status is known, subscribe to a reply event and send the
 * request. Each handler unsubscribes itself and hides the wait circle before it reads the reply
 * Table. Loaded mission data ends in FinalShowMissionAndActivity or UpdateDailyMission. Claimed
 * rewards go through OnTakeEverydayTaskReward, which updates title, bank, treasures and the next
 * mission from a single result row.
 */
using System;
using System.Security.Cryptography;
using DataFormat;
using UnityEngine;

public class CSDailyMission : MonoBehaviour
{
    
    public Transform TrHideItem;
    public GameObject ParMissionComplete;
    /// <summary>
    /// Set to true once the emergency completion animation has started in
    /// EnlargeEmergencyRewardBtn; it is not cleared anywhere in this class.
    /// </summary>
    public bool isMissionReward;
    public Shader NotColor;
    public Transform Trblack;
    public Transform TrEmergencyRewardPoint;
    public Transform TrMisstionComplete;
    public Transform TrEmergencyRewardBtn;
    public Transform TrMissionItem;
    public SpriteText STMissionCompleteNum;
    public SpriteText STMissionDescribe;
    public Transform TrMissionProgress;
    public Transform TrMissionComplete;
    public Transform TrMissionWaiting;
    public Transform TrRewardItems;
    public Transform TrNormalReward;
    public Transform TrNoramlBtn;
    public Transform TrEmergencyReward;
    public Transform TrNormalBox;
    public Transform TrEmergencyItem;
    public SpriteText STEmergencyDescribe;
    public SpriteText STEmergencyTimeLeft;
    public bool isTimeOver;
    public string strUnlockPhinex;
    public SpriteText STAcceptReward;
    public SpriteText STMissionState;
    /// <summary>
    /// Mission state labels: index 0 is shown while no reward can be claimed, and index 1 is shown
    /// while a normal reward is waiting to be claimed.
    /// </summary>
    public string[] StrMission;
    public SpriteText STEmFameNum;
    public SpriteText STEmRewardNum;
    public SpriteText STNormalFameNum;
    public SpriteText STNormalRewardNum;
    public SpriteText STFameInGet;
    public SpriteText STRewardInGet;
    public Transform TrNormalTreasure;
    public GameObject ObjReward;
    /// <summary>
    /// The reward picture currently shown. It is destroyed and replaced on every redraw, so at most
    /// one instance exists at a time.
    /// </summary>
    private GameObject theReward;
    /// <summary>
    /// Set to true in Start and cleared the first time Update schedules a refresh after an
    /// emergency timer ends, so that refresh happens at most once in this component's lifetime.
    /// </summary>
    private bool isUpdateEmergencyFromServer;
    public SpriteText STWaitingNet;
    public SpriteText STNoActivity;
    public Transform[] TrBtnEnable;
    public Transform[] TrBtnDisable;
    public SpriteText[] STBtnName;
    public Transform[] TrItemsShow;
    public CCScrollList SLActivityList;
    public CCTipsHint STMissions;
    public CCTipsHint STActivitys;
    public Transform TrPosUp;
    public Transform TrPosDown;
    public CSReuseablePicture PSTreasure;
    public SpriteText STDailyTip;
    /// <summary>
    /// Makes FinalShowMissionAndActivity open the mission tab instead of the activity tab. Update
    /// sets it when the emergency timer runs out, and FinalShowMissionAndActivity clears it once
    /// the mission tab is shown.
    /// </summary>
    private bool isForceShowDailyMission;
    /// <summary>
    /// Set by ShowInGameOver and never reset in this class. After that, UpdateDailyMission keeps
    /// the claim controls hidden for this instance.
    /// </summary>
    private bool isShowInGameOver;
    /// <summary>
    /// Records that the last successful reward raised the title, so the level-up display can wait
    /// until the normal treasure popup is closed.
    /// </summary>
    private bool isLevelUp;

    /// <summary>
    /// Switches tabs by index: 0 is missions and 1 is activities. TrBtnDisable, TrItemsShow and
    /// STBtnName are indexed in parallel with TrBtnEnable, so they must be at least as long. For
    /// example, with two tabs and _idx 1, tab 0 gets the disabled button and grey label and tab 1
    /// gets the enabled button and black label.
    /// </summary>
    private void ShowEnableBtn(int _idx)
    {
        // Both badge counts are refreshed on every tab switch, so they reflect the current global
        // data even when the panel stays open.
        STMissions.HintBadgeNum = PublicHolder.Instance.GlobalData.GetMissionNum();
        STActivitys.HintBadgeNum = PublicHolder.Instance.GlobalData.GetActivityNum();
        for (int i = 0; i < TrBtnEnable.Length; ++i)
        {
            TrBtnEnable[i].localScale = Vector3.one * (i == _idx ? 1 : 0);
            TrBtnDisable[i].localScale = Vector3.one * (i == _idx ? 0 : 1);
            TrItemsShow[i].gameObject.SetActive(i == _idx);
            if (i == _idx)
            {
                STBtnName[i].Scolor = Color.black;
            }
            else
            {
                STBtnName[i].Scolor = new Color(0.72f, 0.72f, 0.72f, 1.0f);
            }
        }
    }

    void Start()
    {
        isForceShowDailyMission = false;
        isUpdateEmergencyFromServer = true;
    }

    void Update()
    {
        // Polls only every 20th frame. The time-left text is rebuilt at that rate instead of on
        // every frame.
        if (Time.frameCount % 20 == 0)
        {
            CSGlobalData.DailyUnit dailyMission = PublicHolder.Instance.GlobalData.CurrentDailyMission;
            if (dailyMission.IsEmergency)
            {
                String timeLeft = PublicHolder.Instance.GlobalData.CurrentDailyMission.GetTimeLeft();
                STEmergencyTimeLeft.Text = timeLeft;
                // GetTimeLeft returns this exact text once the emergency has expired. The label is
                // blanked, and the text is shown again only when a refresh is actually scheduled
                // below.
                if (timeLeft == "TIME OVER")
                {
                    timeLeft = String.Empty;
                    STEmergencyTimeLeft.Text = String.Empty;
                    // A refresh is requested only when later missions remain today, no refresh has
                    // been scheduled yet, and the game is in the menu. For example, with
                    // MissionIndex 3 of MaxDailyNum 5, the check runs once after 3 seconds.
                    if (dailyMission.MissionIndex < dailyMission.MaxDailyNum && isUpdateEmergencyFromServer && PublicHolder.Instance.GlobalData.theGameState == GameState.Menu)
                    {
                        isForceShowDailyMission = true;
                        // Invoke looks up the method by its string name, so renaming
                        // CheckIfNewDailyMission silently stops this delayed call.
                        Invoke("CheckIfNewDailyMission", 3);
                        STEmergencyTimeLeft.Text = "TIME OVER";
                        isUpdateEmergencyFromServer = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Main entry point. The panel is parented to the main camera at depth 100, and data is fetched
    /// from the server when a reload was requested or no mission has been loaded yet (MissionIndex
    /// 0 or below).
    /// </summary>
    public void ShowMissionAndActivity()
    {
        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = new Vector3(0, 0, 100);
        CSBtnManager.singleBtnManager.isBtnNotWork = false;
        if (PublicHolder.Instance.GlobalData.isNeedLoadDailyMissionFromServer || PublicHolder.Instance.GlobalData.CurrentDailyMission.MissionIndex <= 0)
        {
            // The reload flag is cleared before the request goes out. Error replies in
            // OnTakeEverydayTaskReward set it again.
            PublicHolder.Instance.GlobalData.isNeedLoadDailyMissionFromServer = false;
            CheckIfNewDailyMission();
        }
        else
        {
            FinalShowMissionAndActivity();
        }
    }

    /// <summary>
    /// Fills the completion counter and then chooses the starting tab. The activity tab opens when
    /// activities exist or today's missions are done, unless a refresh caused by the emergency
    /// timeout has forced the mission view.
    /// </summary>
    private void FinalShowMissionAndActivity()
    {
        CSGlobalData.DailyUnit dailyMission = PublicHolder.Instance.GlobalData.CurrentDailyMission;
        if (dailyMission.HasCompleteMission)
        {
            STMissionCompleteNum.Text = PublicHolder.Instance.WordsInNinja.StrWordsInDailyMission[0];
        }
        else
        {
            // The counter is appended to a localized prefix and closed with ")". For mission 2 of
            // 5 it reads the prefix followed by "2/5)".
            STMissionCompleteNum.Text = PublicHolder.Instance.WordsInNinja.StrWordsInDailyMission[1] + dailyMission.MissionIndex + "/" + dailyMission.MaxDailyNum + ")";
        }
        if (!isForceShowDailyMission && (PublicHolder.Instance.GlobalData.GetActivityNum() > 0 || PublicHolder.Instance.GlobalData.CurrentDailyMission.HasCompleteMission))
        {
            ClickActivity();
        }
        else
        {
            isForceShowDailyMission = false;
            ShowInMenu();
        }
    }

    /// <summary>
    /// Lays the panel out for the menu: the hidden items are shown and the three emergency elements
    /// are moved to x 0. ShowInGameOver moves them left instead.
    /// </summary>
    public void ShowInMenu()
    {
        ShowEnableBtn(0);
        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = new Vector3(0, 0, 100);
        TrHideItem.localScale = Vector3.one;
        TrEmergencyRewardPoint.localPosition = new Vector3(0, TrEmergencyRewardPoint.localPosition.y, TrEmergencyRewardPoint.localPosition.z);
        TrEmergencyRewardBtn.localPosition = new Vector3(0, TrEmergencyRewardBtn.localPosition.y, TrEmergencyRewardBtn.localPosition.z);
        TrMisstionComplete.localPosition = new Vector3(0, TrMisstionComplete.localPosition.y, TrMisstionComplete.localPosition.z);
        UpdateDailyMission();
    }

    /// <summary>
    /// Reparents the panel onto the game-over board at 0.9 scale, hides TrHideItem and shifts the
    /// emergency elements left. The flag set here keeps the claim controls hidden from then on.
    /// </summary>
    public void ShowInGameOver()
    {
        isShowInGameOver = true;
        transform.parent = CSNinja.singleNinja.TrfinalBoardRight;
        transform.localPosition = new Vector3(-5, -35, 0);
        transform.localScale = Vector3.one * 0.9f;
        TrHideItem.localScale = Vector3.zero;
        TrEmergencyRewardPoint.localPosition = new Vector3(-90, TrEmergencyRewardPoint.localPosition.y, TrEmergencyRewardPoint.localPosition.z);
        TrEmergencyRewardBtn.localPosition = new Vector3(-77, TrEmergencyRewardBtn.localPosition.y, TrEmergencyRewardBtn.localPosition.z);
        TrMisstionComplete.localPosition = new Vector3(-80, TrMisstionComplete.localPosition.y, TrMisstionComplete.localPosition.z);
        UpdateDailyMission();
    }

    /// <summary>
    /// First step of the mission refresh. Buttons are disabled through DisableBtn(5), and
    /// OnGetEverydayTaskInfo re-enables them through isBtnNotWork.
    /// </summary>
    private void CheckIfNewDailyMission()
    {
        CSBtnManager.singleBtnManager.DisableBtn(5);
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            // Removing the handler before adding it keeps a single subscription when this path
            // runs more than once before the network event fires.
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnCheckIfNewDailyMission;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnCheckIfNewDailyMission;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            OnCheckIfNewDailyMission(true);
        }
    }

    /// <summary>
    /// Continues once the connection state is known. On failure it only hides the wait circle and
    /// sends no request.
    /// </summary>
    private void OnCheckIfNewDailyMission(bool isSuccess)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnCheckIfNewDailyMission;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_GetEverydayTaskInfo_Event -= OnGetEverydayTaskInfo;
            PublicHolder.Instance.NetworkCallback.Callback_GetEverydayTaskInfo_Event += OnGetEverydayTaskInfo;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.GetEverydayTaskInfo(PublicHolder.Instance.GlobalData.myId, true);
        }
    }

    /// <summary>
    /// Reply to the daily task request. The first row must hold at least 11 fields, indexed 0 to
    /// 10, which are passed in order to ResetMissionDataFromServer.
    /// </summary>
    private void OnGetEverydayTaskInfo(bool isSuccess, Table tab)
    {
        CSBtnManager.singleBtnManager.isBtnNotWork = false;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_GetEverydayTaskInfo_Event -= OnGetEverydayTaskInfo;

        // If the reply fails any of these checks, nothing is redrawn and the waiting text keeps
        // its current state. The buttons have already been re-enabled above.
        if (isSuccess && tab != null && tab.Value.Count > 0 && tab.FieldCount > 10)
        {
            PublicHolder.Instance.GlobalData.CurrentDailyMission.ResetMissionDataFromServer(tab.Value[0][0], tab.Value[0][1], tab.Value[0][2], tab.Value[0][3], tab.Value[0][4], tab.Value[0][5], tab.Value[0][6], tab.Value[0][7], tab.Value[0][8], tab.Value[0][9], tab.Value[0][10]);
            FinalShowMissionAndActivity();
            STWaitingNet.renderer.enabled = false;
            STWaitingNet.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Redraws the mission tab from CurrentDailyMission. It rotates the daily tip, shows either the
    /// completion view, the normal mission with its progress, or the emergency mission, and
    /// rebuilds the reward picture each time.
    /// </summary>
    private void UpdateDailyMission()
    {

        Trblack.gameObject.SetActive(false);

        // An out-of-range tip index falls back to 0.
        int idx = PublicHolder.Instance.GlobalData.iDailyMissionTip;
        if (idx >= PublicHolder.Instance.WordsInNinja.sDailyTips.Length)
        {
            idx = 0;
        }
        STDailyTip.Text = PublicHolder.Instance.WordsInNinja.sDailyTips[idx];
    
        // When the shown tip matches the stored one, the stored index moves one step forward with
        // wrap-around. For example, with 3 tips and both values at 2, PlayerPrefs gets 0.
        if(idx == PlayerPrefs.GetInt("iDailyMissionTip", 0))
        {
            idx++;
            if(idx >= PublicHolder.Instance.WordsInNinja.sDailyTips.Length)
            {
                idx = 0;
            }
            PlayerPrefs.SetInt("iDailyMissionTip", idx);
        }

        STMissions.HintBadgeNum = PublicHolder.Instance.GlobalData.GetMissionNum();
        CSGlobalData.DailyUnit dailyMission = PublicHolder.Instance.GlobalData.CurrentDailyMission;

        // With no mission loaded, the method stops here after updating the tip and badge, and the
        // no-activity and waiting labels keep their current state.
        if (dailyMission.MissionIndex <= 0) return;

        STNoActivity.renderer.enabled = false;
        STNoActivity.gameObject.SetActive(false);
        STWaitingNet.gameObject.SetActive(false);
        STWaitingNet.renderer.enabled = false;

        // All of today's missions are done. Only the completion view is shown, the emergency item
        // is moved off to x 400, and the reward area is hidden.
        if (dailyMission.HasCompleteMission)
        {
            STMissionCompleteNum.Text = PublicHolder.Instance.WordsInNinja.StrWordsInDailyMission[0];
            TrMissionItem.localScale = Vector3.one;
            TrMissionItem.localPosition = Vector3.zero;
            TrEmergencyItem.localPosition = new Vector3(400, 0, TrEmergencyItem.localPosition.z);
            TrMissionComplete.localScale = Vector3.one;
            TrMissionWaiting.localScale = Vector3.zero;

            TrRewardItems.localScale = Vector3.zero;
            return;
        }
        else
        {
            STMissionCompleteNum.Text = PublicHolder.Instance.WordsInNinja.StrWordsInDailyMission[1] + dailyMission.MissionIndex + "/" + dailyMission.MaxDailyNum + ")";
            if (!dailyMission.IsEmergency)
            {
                STNormalFameNum.Text = "+" + dailyMission.FameOfMission;
                STNormalRewardNum.Text = "+" + dailyMission.RewardNum;
                TrEmergencyItem.localPosition = new Vector3(400, 0, TrEmergencyItem.localPosition.z);
                TrMissionItem.localPosition = new Vector3(0, 0, TrMissionItem.localPosition.z);
                TrMissionItem.localScale = Vector3.one;
                TrMissionComplete.localScale = Vector3.zero;
                TrMissionWaiting.localScale = Vector3.one;
                STMissionDescribe.Text = dailyMission.GetMissionDescribe();
                // Progress is drawn from CurrentAmount against Target. The meaning of the
                // remaining arguments depends on CSProgress.
                TrMissionProgress.GetComponent<CSProgress>().ShowProgress(dailyMission.CurrentAmount, dailyMission.Target, false, 0, true);

                TrNormalReward.localScale = Vector3.one;
                TrEmergencyReward.localScale = Vector3.zero;

                TrNormalBox.localScale = Vector3.one;
                if (theReward != null)
                {
                    Destroy(theReward);
                }
                theReward = (GameObject)Instantiate(ObjReward);
                // Missions 1 to 4 show the picture frame 1 and later missions show frame 108.
                // PSTreasure uses the same split when a normal reward is claimed.
                if (dailyMission.MissionIndex <= 4)
                {
                    theReward.GetComponent<CSReuseablePicture>().DoAnim(1);
                }
                else
                {
                    theReward.GetComponent<CSReuseablePicture>().DoAnim(108);
                }
                theReward.transform.parent = TrNormalBox;
                // The scale is halved relative to the prefab's own scale after parenting, so a
                // prefab at scale 1 shows at 0.5.
                theReward.transform.localScale = theReward.transform.localScale * 0.5f;
                theReward.transform.localPosition = new Vector3(-15, -8, -1);

                // Claim controls appear only when the server state is NormalReward and the panel
                // is not on the game-over board. Otherwise the box is drawn with the NotColor
                // shader and the button is hidden.
                if (dailyMission.State == DMState.NormalReward && !isShowInGameOver)
                {
                    STMissionState.Text = StrMission[1];
                    STAcceptReward.renderer.enabled = true;
                    STAcceptReward.gameObject.SetActive(true);
                    TrNormalReward.animation.Play();
                    TrNormalReward.renderer.material.shader = Shader.Find("Transparent/Vertex Colored");
                    TrNoramlBtn.localScale = Vector3.one;
                }
                else
                {
                    STMissionState.Text = StrMission[0];
                    TrNormalReward.renderer.material.shader = NotColor;
                    TrNoramlBtn.localScale = Vector3.zero;
                    STAcceptReward.renderer.enabled = false;
                    STAcceptReward.gameObject.SetActive(false);
                }

            }
            else
            {
                STEmFameNum.Text = "+" + dailyMission.FameOfMission;
                STEmRewardNum.Text = "+" + dailyMission.RewardNum;
                STAcceptReward.renderer.enabled = false;
                STAcceptReward.gameObject.SetActive(false);
                UpdateEmergencyReward();
                TrMissionItem.localScale = Vector3.zero;
                TrEmergencyItem.localScale = Vector3.one;

                TrNormalBox.localScale = Vector3.zero;
                TrNormalReward.localScale = Vector3.zero;

                if (theReward != null)
                {
                    Destroy(theReward);
                }
                theReward = (GameObject)Instantiate(ObjReward);
                // The emergency reward picture is chosen by RewardType: 0 gives frame 2, 1 gives
                // 106, 2 gives 201, and any other value gives 1.
                switch (dailyMission.RewardType)
                {
                    case 0:
                        theReward.GetComponent<CSReuseablePicture>().DoAnim(2);
                        break;
                    case 1:
                        theReward.GetComponent<CSReuseablePicture>().DoAnim(106);
                        break;
                    case 2:
                        theReward.GetComponent<CSReuseablePicture>().DoAnim(201);
                        break;
                    default:
                        theReward.GetComponent<CSReuseablePicture>().DoAnim(1);
                        break;
                }
                theReward.transform.parent = TrEmergencyReward;
                theReward.transform.localPosition = Vector3.zero;
                theReward.transform.localScale = theReward.transform.localScale * 0.7f;
                TrEmergencyItem.localPosition = new Vector3(0, 0, TrEmergencyItem.localPosition.z);
                STEmergencyDescribe.Text = dailyMission.GetMissionDescribe();
                STEmergencyTimeLeft.Text = dailyMission.GetTimeLeft();
                if (dailyMission.State == DMState.NormalReward && !isShowInGameOver)
                {
                    Trblack.gameObject.SetActive(true);
                    // Slides the emergency item to the reward point over 0.5 seconds. iTween then
                    // calls EnlargeEmergencyRewardBtn by name on this GameObject, so that method
                    // name must stay unchanged.
                    iTween.MoveTo(TrEmergencyItem.gameObject, iTween.Hash("position", TrEmergencyRewardPoint.localPosition, "time", 0.5f, "islocal", true, "oncomplete", "EnlargeEmergencyRewardBtn", "oncompletetarget", gameObject));
                }
            }
        }
    }

    /// <summary>
    /// Public entry that re-applies the claimable look without rebuilding the view. It does nothing
    /// unless the mission state is NormalReward, and, unlike UpdateDailyMission, it does not check
    /// isShowInGameOver.
    /// </summary>
    public void OnNormalReward()
    {
        CSGlobalData.DailyUnit dailyMission = PublicHolder.Instance.GlobalData.CurrentDailyMission;
        if (dailyMission.State == DMState.NormalReward)
        {
            if (!dailyMission.IsEmergency)
            {
                STMissionState.Text = StrMission[1];
                STAcceptReward.renderer.enabled = true;
                STAcceptReward.gameObject.SetActive(true);
                TrNormalReward.animation.Play();
                TrNormalReward.renderer.material.shader = Shader.Find("Transparent/Vertex Colored");
                TrNoramlBtn.localScale = Vector3.one;
            }
            else
            {
                Trblack.gameObject.SetActive(true);
                iTween.MoveTo(TrEmergencyItem.gameObject, iTween.Hash("position", TrEmergencyRewardPoint.localPosition, "time", 0.5f, "islocal", true, "oncomplete", "EnlargeEmergencyRewardBtn", "oncompletetarget", gameObject));
            }
        }
    }

    private void EmergencyMissionComeIn()
    {
        UpdateDailyMission();
        UpdateEmergencyReward();
    }

    /// <summary>
    /// Shows the reward area with the emergency reward visible and the normal reward hidden.
    /// </summary>
    private void UpdateEmergencyReward()
    {
        TrRewardItems.localScale = Vector3.one;
        TrEmergencyReward.localScale = Vector3.one;
        TrNormalReward.localScale = Vector3.zero;
    }

    /// <summary>
    /// Redraws the mission tab and then slides the mission item in from x -300 to 0 over 0.3
    /// seconds.
    /// </summary>
    private void NewDailyMissionComeIn()
    {
        UpdateDailyMission();
        TrMissionItem.localPosition = new Vector3(-300, TrMissionItem.localPosition.y, TrMissionItem.localPosition.z);
        iTween.MoveTo(TrMissionItem.gameObject, iTween.Hash("x", 0, "time", 0.3f, "islocal", true));
    }

    private void ClickCloseDailyMission()
    {
        if (CSBtnManager.singleBtnManager.isBtnNotWork) return;

        CSBtnManager.singleBtnManager.ClickCloseDailyMission();
    }

    /// <summary>
    /// Second step of the emergency claim animation. The completion mark scales in first, and the
    /// claim button follows after a 0.5 second delay.
    /// </summary>
    private void EnlargeEmergencyRewardBtn()
    {
        isMissionReward = true;
        TrEmergencyRewardBtn.localScale = Vector3.zero;
        TrMisstionComplete.localScale = Vector3.zero;
        iTween.ScaleTo(TrMisstionComplete.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.spring));
        iTween.ScaleTo(TrEmergencyRewardBtn.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "delay", 0.5f, "easetype", iTween.EaseType.spring));
    }

    /// <summary>
    /// Starts a reward claim for both normal and emergency missions. It uses the same HeartBeat and
    /// reconnect pattern as CheckIfNewDailyMission and finally calls TakeEverydayTaskReward.
    /// </summary>
    private void ClickNormalReward()
    {
        if (CSBtnManager.singleBtnManager.isBtnNotWork) return;
        CSBtnManager.singleBtnManager.DisableBtn(5);
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickGetEmergencyReward;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnClickGetEmergencyReward;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            OnClickGetEmergencyReward(true);
        }
    }

    private void OnClickGetEmergencyReward(bool isSuccess)
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickGetEmergencyReward;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_TakeEverydayTaskReward_Event -= OnTakeEverydayTaskReward;
            PublicHolder.Instance.NetworkCallback.Callback_TakeEverydayTaskReward_Event += OnTakeEverydayTaskReward;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.TakeEverydayTaskReward(PublicHolder.Instance.GlobalData.myId, true);
        }
    }

    /// <summary>
    /// Removes the four daily-mission network handlers so the shared NetworkCallback does not call
    /// a destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnCheckIfNewDailyMission;
        PublicHolder.Instance.NetworkCallback.Callback_GetEverydayTaskInfo_Event -= OnGetEverydayTaskInfo;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickGetEmergencyReward;
        PublicHolder.Instance.NetworkCallback.Callback_TakeEverydayTaskReward_Event -= OnTakeEverydayTaskReward;
        // Closing the panel opens the time-limited gift unless the title-mission flag is set. The
        // flag is cleared afterwards, so it affects only one close.
        if (!PublicHolder.Instance.GlobalData.isNinjaTitleMission)
        {
            CSNinja.singleNinja.ClickTimeLimitGift();
        }
        PublicHolder.Instance.GlobalData.isNinjaTitleMission = false;
    }

    /// <summary>
    /// Reply to a reward claim. Column 0 holds the result code: 0 applies the reward and the next
    /// mission, and any other or unparseable code asks for a reload and shows a message.
    /// </summary>
    private void OnTakeEverydayTaskReward(bool isSuccess, Table tab)
    {
        CSBtnManager.singleBtnManager.isBtnNotWork = false;
        PublicHolder.Instance.NetworkCallback.Callback_TakeEverydayTaskReward_Event -= OnTakeEverydayTaskReward;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess && tab != null && tab.Value.Count > 0)
        {
            int result;
            if (!int.TryParse(tab.Value[0][0], out result))
            {
                // A code that cannot be parsed becomes -5, which is handled by the default branch.
                result = -5;
            }
            switch (result)
            {
                case 0:
                    // On success the row is read as follows: columns 1 and 2 hold title and fame,
                    // 3 and 4 the bank values, 5, 6 and 18 the three treasures, and 7 to 17 the
                    // next mission.
                    if (PublicHolder.Instance.GlobalData.Title.ResetTitleAndFame(tab.Value[0][1], tab.Value[0][2]))
                    {
                        isLevelUp = true;
                    }
                    PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][4], tab.Value[0][3], true);
                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Feather, tab.Value[0][5]);
                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Hammer_Iron, tab.Value[0][6]);
                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Key_Silver, tab.Value[0][18]);
                    // Branches on the mission type before CurrentDailyMission is replaced below,
                    // so the check uses the mission that was just claimed.
                    if (!PublicHolder.Instance.GlobalData.CurrentDailyMission.IsEmergency)
                    {
                        STMissionState.Text = StrMission[0];
                        TrNormalReward.renderer.material.shader = NotColor;
                        TrNormalReward.animation.Stop();
                        TrNoramlBtn.localScale = Vector3.zero;
                        STAcceptReward.renderer.enabled = false;
                        STAcceptReward.gameObject.SetActive(false);

                        TrNormalTreasure.gameObject.SetActive(true);
                        if (PublicHolder.Instance.GlobalData.CurrentDailyMission.MissionIndex <= 4)
                        {
                            PSTreasure.DoAnim(1);
                        }
                        else
                        {
                            PSTreasure.DoAnim(108);

                        }
                        // The amounts in the popup are copied from the labels of the mission that
                        // was just claimed. This works because the labels are not redrawn until
                        // ClickCloseNormalTreasure.
                        STFameInGet.Text = STNormalFameNum.text;
                        STRewardInGet.Text = STNormalRewardNum.text;
                        PublicHolder.Instance.GlobalData.CurrentDailyMission.ResetMissionDataFromServer(tab.Value[0][7], tab.Value[0][8], tab.Value[0][9], tab.Value[0][10], tab.Value[0][11], tab.Value[0][12], tab.Value[0][13], tab.Value[0][14], tab.Value[0][15], tab.Value[0][16], tab.Value[0][17]);
                    }
                    else
                    {
                        // Emergency rewards have no popup, so the level-up is shown right away and
                        // the view is redrawn with the new mission.
                        if (isLevelUp)
                        {
                            CSNinja.singleNinja.InitLevelUp();
                            PublicHolder.Instance.GlobalData.isLevelUpRequireRankUpdate = true;
                            isLevelUp = false;
                        }
                        PublicHolder.Instance.GlobalData.CurrentDailyMission.ResetMissionDataFromServer(tab.Value[0][7], tab.Value[0][8], tab.Value[0][9], tab.Value[0][10], tab.Value[0][11], tab.Value[0][12], tab.Value[0][13], tab.Value[0][14], tab.Value[0][15], tab.Value[0][16], tab.Value[0][17]);
                        UpdateDailyMission();
                    }
                    break;
                case -1:
                    // For the error codes -1, -2 and any other value, a reload is requested on the
                    // next ShowMissionAndActivity and a message from StrWordsInDailyMission[2],
                    // [3] or [4] is shown.
                    PublicHolder.Instance.GlobalData.isNeedLoadDailyMissionFromServer = true;
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInDailyMission[2], 2);
                    break;
                case -2:
                    PublicHolder.Instance.GlobalData.isNeedLoadDailyMissionFromServer = true;
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInDailyMission[3], 2);
                    break;
                default:
                    PublicHolder.Instance.GlobalData.isNeedLoadDailyMissionFromServer = true;
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInDailyMission[4], 2);
                    break;
            }
        }
        // The overlay and the emergency claim elements are hidden after every reply, including
        // failed ones.
        Trblack.gameObject.SetActive(false);
        TrEmergencyRewardBtn.localScale = Vector3.zero;
        TrMisstionComplete.localScale = Vector3.zero;
    }

    /// <summary>
    /// Closes the normal reward popup. Any level-up held back in OnTakeEverydayTaskReward is shown
    /// first, and then the mission tab is redrawn with the new mission.
    /// </summary>
    private void ClickCloseNormalTreasure()
    {
        if (isLevelUp)
        {
            CSNinja.singleNinja.InitLevelUp();
            PublicHolder.Instance.GlobalData.isLevelUpRequireRankUpdate = true;
            isLevelUp = false;
        }
        TrNormalTreasure.gameObject.SetActive(false);
        UpdateDailyMission();
    }

    private void ClickMission()
    {
        if (CSBtnManager.singleBtnManager.isBtnNotWork) return;
        ShowEnableBtn(0);
        ShowInMenu();
    }

    /// <summary>
    /// Opens the activity tab, hiding the waiting label first because the list may load
    /// asynchronously.
    /// </summary>
    private void ClickActivity()
    {
        if (CSBtnManager.singleBtnManager.isBtnNotWork) return;
        STWaitingNet.renderer.enabled = false;
        STWaitingNet.gameObject.SetActive(false);
        ShowEnableBtn(1);
        ShowActivityView();
    }

    /// <summary>
    /// Public entry for outside changes to activities: it refreshes the badge and rebuilds the
    /// list.
    /// </summary>
    public void UpdateActivity()
    {
        STActivitys.HintBadgeNum = PublicHolder.Instance.GlobalData.GetActivityNum();
        ShowActivityView();
    }

    private void SyncMonthlyCardInfo()
    {
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnSyncMonthlyCardInfo;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnSyncMonthlyCardInfo;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            OnSyncMonthlyCardInfo(true);
        }
    }

    /// <summary>
    /// Unlike the mission handlers, this one never touches isBtnNotWork, because
    /// SyncMonthlyCardInfo does not disable any buttons.
    /// </summary>
    private void OnSyncMonthlyCardInfo(bool isSuccess)
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnSyncMonthlyCardInfo;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_GetAssetCardInfo_Event -= OnGetAssetCardInfo;
            PublicHolder.Instance.NetworkCallback.Callback_GetAssetCardInfo_Event += OnGetAssetCardInfo;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.GetAssetCardInfo(PublicHolder.Instance.GlobalData.myId, true);
        }
    }

    /// <summary>
    /// Refreshes the monthly card from columns 0 and 1 and the weekly card from columns 2 to 5. The
    /// list is rebuilt even when the reply fails, using the card data already held.
    /// </summary>
    private void OnGetAssetCardInfo(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_GetAssetCardInfo_Event -= OnGetAssetCardInfo;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess && tab != null && tab.Value.Count > 0)
        {
            PublicHolder.Instance.GlobalData.TheMonthlyCard.ResetMonthCard(tab.Value[0][0], tab.Value[0][1]);
            PublicHolder.Instance.GlobalData.TheWeeklyCard.ResetWeeklyCard(tab.Value[0][2], tab.Value[0][3], tab.Value[0][4], tab.Value[0][5]);
        }
        ShowActivityScroll();
    }

    private void ShowActivityView()
    {
        // When the monthly card is not owned and gift offers are on, card data is synced from the
        // server first, and the list is built when the reply arrives.
        if (!PublicHolder.Instance.GlobalData.TheMonthlyCard.isGetMonthlyCard && PublicHolder.Instance.GlobalData.isShowGiftBox)
        {
            //Ninja 当前，特别优惠 月卡未购买 先同步server，再看是否显示月卡
            SyncMonthlyCardInfo();
        }
        else
        {
            ShowActivityScroll();
        }
    }

    /// <summary>
    /// Binds the activity list. When gift offers are on, it ensures that one monthly card entry
    /// exists: the first entry with IsMonthlyCard is reset, or a new one is created and added.
    /// Repeated calls therefore never add a second entry.
    /// </summary>
    private void ShowActivityScroll()
    {
        if (PublicHolder.Instance.GlobalData.isShowGiftBox)
        {
            CSGlobalData.ActivityUnit theCardActivity = PublicHolder.Instance.GlobalData.ActSystem.ListOfActivity.Find(delegate(CSGlobalData.ActivityUnit obj) { return obj.IsMonthlyCard; });
            bool isAddMonthley = false;
            if (theCardActivity == null)
            {
                theCardActivity = new CSGlobalData.ActivityUnit();
                isAddMonthley = true;
            }
            theCardActivity.ResetActivityUnit("0", "0", string.Empty, string.Empty, "1", string.Empty, string.Empty, string.Empty, "3", string.Empty, string.Empty, true);
            if (isAddMonthley)
            {
                PublicHolder.Instance.GlobalData.ActSystem.ListOfActivity.Add(theCardActivity);
            }
        }
        SLActivityList.SetDataSource(PublicHolder.Instance.GlobalData.ActSystem.ListOfActivity);
        SLActivityList.ForceUpdate();
        // ActivityListUpdate refreshes the list once more about 0.05 seconds after the first
        // ForceUpdate. Invoke finds it by name.
        Invoke("ActivityListUpdate", 0.05f);//sl重要
        // Both branches deactivate the no-activity label's GameObject; only the renderer's enabled
        // flag depends on whether the list is empty.
        if (PublicHolder.Instance.GlobalData.ActSystem.ListOfActivity.Count > 0)
        {
            STNoActivity.renderer.enabled = false;
            STNoActivity.gameObject.SetActive(false);
        }
        else
        {
            STNoActivity.renderer.enabled = true;
            STNoActivity.gameObject.SetActive(false);
        }
    }

    private void ActivityListUpdate()
    {
        SLActivityList.ForceUpdate();
    }

}
