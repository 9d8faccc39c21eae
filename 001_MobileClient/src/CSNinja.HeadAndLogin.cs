/*
 * Drives the ninja's head and face sprites, the choice of run clip, title-scaled coin bonuses, the
 * share screen, the guest-to-Yixin login flow, per-run item and enemy counters, and a timed bank
 * sync. The head methods share theCurHead, face and the isHaoJiaoAnim flag, and they chain through
 * Invoke timers, so a pending call can still change the head after the caller returns. Login runs
 * OnGuestToYixinLogin, then the channel's progress callback, then CheckSNAccount, then
 * BeforeCheckSNAccount, then OnCheckSnAccount. Each handler removes itself, so every subscription
 * serves one reply. Bank sync re-arms itself through StartSynceBankInfo until iSyncBankIndex
 * passes its last case.
 */
using UnityEngine;
using System;
using DataFormat;
using JsonFx.Json;
using Util;
using SmoothMoves;
public partial class CSNinja : MonoBehaviour
{
  /// <summary>
  /// Nothing is awarded while the background is changing. Otherwise the bonus is scaled by the
  /// player's title, added through AddScoreBase and CoinScore, and shown as "+n" on a sliding
  /// label. For example, a base of 10 with RenLong becomes 50, and with TianRenZhen it becomes 90.
  /// </summary>
  private void CoinBonusReward (uint ibonus)
  {
    if (isChangingBG)
      return;

    TitleName theCurTitle = PublicHolder.Instance.GlobalData.Title.Title;
    // Titles not listed here keep a multiplier of 1, so the bonus passes through unchanged.
    switch (theCurTitle)
    {
      case TitleName.ZhongRenZhen:
      case TitleName.ShangRen:
      case TitleName.ShangeRenZhen:
      case TitleName.KuangRen:
      case TitleName.YingRen:
        ibonus *= 3;
        break;

      case TitleName.RenLong:
      case TitleName.ChaoRen:
        ibonus *= 5;
        break;

      case TitleName.ChaoRenZhen:
      case TitleName.JiRen:
        ibonus *= 6;
        break;

      case TitleName.JiRenZhen:
      case TitleName.JinRen:
        ibonus *= 7;
        break;

      case TitleName.JinRenZhen:
      case TitleName.TianRen:
        ibonus *= 8;
        break;

      case TitleName.TianRenZhen:
        ibonus *= 9;
        break;
    }


    AddScoreBase (ibonus);
    CoinScore += (int)ibonus;
    STCoinBonusValue.Text = "+" + ibonus.ToString ();
    if (TrCoinBonus == null) {
      PublicHolder.Instance.GlobalData.Logger (" trcoin bonus not suppose to be null");
    } else {
      // Stopping earlier tweens first keeps a quick second bonus from fighting the running slide.
      // The three moves are staged by their delays: out to x=150 in 0.1s, back to 0 over 0.3s,
      // then out again at 1.5s. The label therefore rests in view from about 0.4s to 1.5s.
      iTween.Stop (TrCoinBonus.gameObject);
      iTween.MoveTo (TrCoinBonus.gameObject, iTween.Hash ("x", 150, "time", 0.1f, "islocal", true, "easetype", iTween.EaseType.easeInBack));
      iTween.MoveTo (TrCoinBonus.gameObject, iTween.Hash ("x", 0, "time", 0.3f, "delay", 0.1f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
      iTween.MoveTo (TrCoinBonus.gameObject, iTween.Hash ("x", 150, "time", 0.5f, "delay", 1.5f, "islocal", true, "easetype", iTween.EaseType.easeInBack));
    }

    CSAudioControl.singleAudio.PlayAu_Bonus ();
  }

  /// <summary>
  /// Prints the log file path on screen only while IsLoggerPath is set.
  /// </summary>
  void OnGUI ()
  {
    if (PublicHolder.Instance.GlobalData.IsLoggerPath) {
      GUILayout.Label ("~~~~~~~~~~~ log_path " + LogWriter.LogFilePath);
    }
    
  }
  /// <summary>
  /// Does nothing while dying, so the death pose is not overwritten. Each ninja has its own run
  /// clip, and its speed is 1 + 0.2 × flmoveRate; for example, a rate of 2.5 gives a speed of 1.5.
  /// </summary>
  public void PlayRunAnim ()
  {
    if (isDying)
      return;

    NinjaName ninjaName = PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName;
    switch (ninjaName) {

      case NinjaName.AJMD:
        NinjaAnim.animation.Play ("run-ji");
        NinjaAnim ["run-ji"].speed = 1.0f + 0.2f * PublicHolder.Instance.GlobalData.flmoveRate;
        break;
      case NinjaName.XiaoShimei:
      case NinjaName.Yaoji:
        NinjaAnim.animation.Play ("run-girl");
        NinjaAnim ["run-girl"].speed = 1.0f + 0.2f * PublicHolder.Instance.GlobalData.flmoveRate;
        break;
      case NinjaName.Baifa:
        NinjaAnim.animation.Play ("run-white");
        NinjaAnim ["run-white"].speed = 1.0f + 0.2f * PublicHolder.Instance.GlobalData.flmoveRate;
        break;
      case NinjaName.JueYing:
        NinjaAnim.animation.Play ("run-soul");
        NinjaAnim ["run-soul"].speed = 1.0f + 0.2f * PublicHolder.Instance.GlobalData.flmoveRate;
        break;
      default:
        NinjaAnim.animation.Play ("run");
        NinjaAnim ["run"].speed = 1.0f + 0.2f * PublicHolder.Instance.GlobalData.flmoveRate;
        break;
    }
  }

  /// <summary>
  /// Resets the ninja to the menu pose: it stops the current clip, plays "stand", scales the ninja
  /// to 0.3 at a fixed spot and hides the cloud, then triggers the time-limited gift.
  /// </summary>
  public void PlayAtMenuAnim ()
  {
    NinjaAnim.animation.Stop ();
    NinjaAnim.animation.Play ("stand");
    gameObject.transform.localScale = Vector3.one * 0.3f;
    myTrans.transform.localPosition = new Vector3 (-95, 40, 200);
    HideCloud ();

    ClickTimeLimitGift ();
  }

  void ShowCharacterStatus ()
  {
    TrCharacterData.gameObject.SetActive (true);
  }

  /// <summary>
  /// The index is cast straight to NinjaName, so it must match that enum's order. The head is built
  /// before PlayNinjaHeadAnim(0) and ChangeHeadZDeath run, because both act on the theCurHead and
  /// face that InitCurrentHead leaves.
  /// </summary>
  public void ShowNinjaHead (int _idx, byte _skinIndex)
  {
    NinjaName _ninja = (NinjaName)_idx;
    SetCloud (_idx, _skinIndex);
    AddSkirtToNinja (_ninja, _skinIndex);
    InitCurrentHead (_idx, _skinIndex);
    PlayNinjaHeadAnim (0);
    
    #region zdeath
    ChangeHeadZDeath (true);
    #endregion
  }


  void InitCurrentHead (int _idx, byte _skinIndex)
  {
    // Any previous head and face are destroyed first, so at most one of each stays under the
    // container.
    if (theCurHead != null)
      Destroy (theCurHead.gameObject);

    if (face != null)
      Destroy (face.gameObject);

    switch (_skinIndex) {
      // Skin 1 uses the dress-up heads and, only for index 4, the face_DaSheng face. If the index
      // is past the array, it returns before any placement step.
      case 1:

        if (_idx == 4 && face_DaSheng != null)
          face = Instantiate (face_DaSheng) as NinjaFace;

        if (_idx >= PSAllHeadUpDress.Length)
          return;

        if (PSAllHeadUpDress [_idx] != null)
          theCurHead = Instantiate (PSAllHeadUpDress [_idx]) as PackedSprite;

        break;
      default:

        // The other skins use the plain heads with a bounds check, plus the face_YaoJi face only
        // for index 7.
        if (_idx == 7 && face_YaoJi != null)
          face = Instantiate (face_YaoJi) as NinjaFace;

        if (_idx < PSAllHead.Length && PSAllHead [_idx] != null)
          theCurHead = Instantiate (PSAllHead [_idx]) as PackedSprite;

        break;
    }

    // The head is parented under TrHeadContainer. Indices 3, 1 and 4 get their own offsets, and
    // every head is tilted 25 degrees around z.
    if (theCurHead != null) {
      theCurHead.transform.parent = TrHeadContainer;

      if (_idx == 3) {
        theCurHead.transform.localPosition = new Vector3 (-0.5f, 1.5f, 0);
      } else if (_idx == 1) {
        theCurHead.transform.localPosition = new Vector3 (-0.6f, 1.4f, 0);
      } else if (_idx == 4) {
        theCurHead.transform.localPosition = new Vector3 (-0.3f, 1.1f, 0);
      } else {
        theCurHead.transform.localPosition = new Vector3 (0, 0, 0);
      }

      theCurHead.transform.localEulerAngles = new Vector3 (0, 0, 25);

      theCurHead.transform.localScale = Vector3.one;
    }

    if (face != null) {
      face.transform.parent = TrHeadContainer;

      // Index 4 uses a different position and rotation for its face; the scale is the same either
      // way.
      if (_idx == 4) {
        face.transform.localPosition = new Vector3 (-0.5f, 1, 0); 
        face.transform.localEulerAngles = new Vector3 (55, 90, 270);
        face.transform.localScale = new Vector3 (0.12922f, 0.4132f, 0.1277f);
      } else {
        face.transform.localPosition = new Vector3 (-3.8f, -2, 0);
        face.transform.localEulerAngles = new Vector3 (46, 90, 270);
        face.transform.localScale = new Vector3 (0.12922f, 0.4132f, 0.1277f);
      }
    }
  }

  /// <summary>
  /// Changes only z, to -2 in front or 2 behind, and keeps x and y. In operation mode 0 with the
  /// press-right hint active, it also sets the hint's frame: 0 in front (only while jumpCount is
  /// below 2), otherwise 1.
  /// </summary>
  private void ChangeHeadZDeath (bool isOnFront = true)
  {
    if (isOnFront) {

      if (PublicHolder.Instance.GlobalData.iOperationMode == 0
      && ObjPressRight.activeInHierarchy
      && jumpCount.Value < 2)
        ObjPressRight.GetComponent<PackedSprite> ().DoAnim (0);

      if (theCurHead != null)
        theCurHead.transform.localPosition = new Vector3 (theCurHead.transform.localPosition.x, theCurHead.transform.localPosition.y, -2);

      if (face != null) {
        face.transform.localPosition = new Vector3 (face.transform.localPosition.x, face.transform.localPosition.y, -2);
      }
    } else {

      if (PublicHolder.Instance.GlobalData.iOperationMode == 0
      && ObjPressRight.activeInHierarchy)
        ObjPressRight.GetComponent<PackedSprite> ().DoAnim (1);

      if (theCurHead != null)
        theCurHead.transform.localPosition = new Vector3 (theCurHead.transform.localPosition.x, theCurHead.transform.localPosition.y, 2);

      if (face != null) {
        face.transform.localPosition = new Vector3 (face.transform.localPosition.x, face.transform.localPosition.y, 2);
      }
    }
  }

  /// <summary>
  /// Smiles after 0.2s and goes back to face 0 at 2s, so the smile lasts about 1.8s.
  /// </summary>
  public void ShowYaojiSmile ()
  {
    Invoke ("ShowSmile", 0.2f);
    Invoke ("StopSmile", 2.0f);
  }

  void ShowSmile ()
  {
    if (face != null)
      face.YaojiSmile ();
  }

  void StopSmile ()
  {
    if (face != null)
      face.ShowFace (0);
  }
  
  /// <summary>
  /// Resets the face to 0 after 2s, through PlayDaShengNormal.
  /// </summary>
  public void ReturnToNormalFace()
  {   
    Invoke ("PlayDaShengNormal", 2);
  }
  
  void PlayDaShengNormal ()
  {
    if (face != null)
      face.ShowFace (0);
  }
  
  /// <summary>
  /// When dying, the call forces pose 2, drops any pending HaoJiao sequence and plays at once,
  /// ignoring the requested index.
  /// </summary>
  public void PlayNinjaHeadAnim (int _idx, float _time = 0.5f)
  {
    if (isDying) {
      _idx = 2;
      isHaoJiaoAnim = false;
      CancelInvoke ("PlayHaoJiaoHead");

      if (theCurHead != null) {
        theCurHead.DoAnim (_idx);
      }

      if (face != null) {
        face.ShowFace (_idx);
      }

      return;
    }

    #region
    // Each call cancels any pending return to normal. Index 1 schedules a return to pose 0 after
    // _time. Index 3 only sets the flag and schedules PlayHaoJiaoHead in 1.7s, and it plays
    // nothing now.
    CancelInvoke("PlayNormalAnim");
    if(_idx==1)
      Invoke("PlayNormalAnim", _time);
    else if(_idx==3)
    {
      isHaoJiaoAnim = true;
      Invoke("PlayHaoJiaoHead", 1.7f);
      return;
    }
    #endregion

    // While the HaoJiao sequence is pending, any other index is suppressed. A return timer set for
    // index 1 above is still scheduled.
    if (!isHaoJiaoAnim) {

      if (theCurHead != null) {
        theCurHead.DoAnim (_idx);
      }

      if (face != null) {
        face.ShowFace (_idx);
      }
    }
  }

  /// <summary>
  /// Plays pose 3 and then holds it for 1.3s. Counting the 1.7s lead-in, the flag stays set for
  /// about 3s in total.
  /// </summary>
  void PlayHaoJiaoHead ()
  {
    if (theCurHead != null) {
      theCurHead.DoAnim (3);
    }

    if (face != null) {
      face.ShowFace (3);
    }

    Invoke ("EnableHaoJiaoAnim", 1.3f);
  }

  void EnableHaoJiaoAnim ()
  {
    // The flag is cleared before requesting pose 0; otherwise the guard in PlayNinjaHeadAnim would
    // suppress it.
    isHaoJiaoAnim = false;
    PlayNinjaHeadAnim (0);
  }

  /// <summary>
  /// Skipped while dying, so a late timer cannot replace the death pose.
  /// </summary>
  void PlayNormalAnim ()
  {
    if (isDying)
      return;
    
    PlayNinjaHeadAnim (0);
  }
  
  /// <summary>
  /// Opens the share-for-friend panel under this transform and hides the daily mission. It sets the
  /// global grey factor to 0, shifts the left board and collapses the score detail, the buttons and
  /// the continue info to zero scale. OnCloseShareBtn reverses each of these.
  /// </summary>
  void ClickShareBtn ()
  {
    PublicHolder.Instance.GlobalData.theYixinShareType = YixinShareWordType.BestRecord;

    PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja ((NinjaName)iPreContinueNinja);

    #region share_for_friend
    GameObject objShare;
    objShare = (GameObject)Instantiate (ObjShareForFriend);
    objShare.GetComponent<CSShareLogic> ().TrParent = myTrans;
    if (csBtnManager.theDailyMission != null)
      csBtnManager.theDailyMission.SetActive (false);
    #endregion

    Shader.SetGlobalFloat ("_NotColor_GreyFactor", 0);

    TrFinalBoardLeft.localPosition = new Vector3 (-50, 30, 0);
    TrScoreDetail.localScale = Vector3.zero;
    TrShareBtn.localScale = Vector3.zero;
    TrfinalBoardBtn.localScale = Vector3.zero;
    
    if(theContineInfo!=null)
      theContineInfo.transform.localScale = Vector3.zero;
  }

  /// <summary>
  /// Undoes ClickShareBtn: it restores the grey factor and the board position, and springs both
  /// buttons back to full scale after stopping any tween on them.
  /// </summary>
  void OnCloseShareBtn ()
  {
    if (csBtnManager.theDailyMission != null)
      csBtnManager.theDailyMission.SetActive (true);

    Shader.SetGlobalFloat ("_NotColor_GreyFactor", 1);

    TrFinalBoardLeft.localPosition = new Vector3 (-80, 30, 0);
    TrScoreDetail.localScale = Vector3.one;
    
    iTween.Stop (TrfinalBoardBtn.gameObject);
    iTween.Stop (TrShareBtn.gameObject);
    iTween.ScaleTo (TrfinalBoardBtn.gameObject, iTween.Hash ("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.spring));
    iTween.ScaleTo (TrShareBtn.gameObject, iTween.Hash ("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.spring));
    
    if(theContineInfo!=null)
      theContineInfo.transform.localScale = Vector3.one;
  }

  #region level up
  /// <summary>
  /// Creates the level-up object only once while the reference is set.
  /// </summary>
  public void InitLevelUp ()
  {
    if (theLevelUp == null)
      theLevelUp = (GameObject)Instantiate (ObjLevelUp);
  }
  #endregion

  #region title up
  /// <summary>
  /// A delay of exactly 0 opens the window now; any other value defers it through Invoke.
  /// </summary>
  public void InitTitleUp (float _timeDelay = 0)
  {
    if (_timeDelay != 0)
      Invoke ("InitNewTitleWindow", _timeDelay);
    else
      InitNewTitleWindow ();
  }

  /// <summary>
  /// Only one title window is created. An open daily mission is destroyed first, with
  /// isNinjaTitleMission set to record that.
  /// </summary>
  void InitNewTitleWindow ()
  {
    if (theTitleUp == null) {
      if (CSBtnManager.singleBtnManager.theDailyMission != null) {
        PublicHolder.Instance.GlobalData.isNinjaTitleMission = true;
        Destroy (CSBtnManager.singleBtnManager.theDailyMission);
      }

      theTitleUp = (GameObject)Instantiate (ObjTitleUp);
    }
  }
  #endregion
  
  #region common
  /// <summary>
  /// Fades the overlay to alpha 0 only if it is active, ignoring time scale, and calls BlackATo0 on
  /// this object when done.
  /// </summary>
  public void HideBlack (float _time)
  {
    if (theBlack.activeInHierarchy) {
      iTween.Stop (theBlack, "ColorTo");
      iTween.ColorTo (theBlack, iTween.Hash ("a", 0, "time", _time, "ignoretimescale", true, "oncomplete", "BlackATo0", "oncompletetarget", gameObject));
    }
  }

  /// <summary>
  /// Acts only when the overlay is inactive, so repeated calls while it is shown do not restart the
  /// fade.
  /// </summary>
  public void ShowBlack (float _time, float _apha)
  {
    if (theBlack.activeInHierarchy == false) {
      theBlack.SetActive (true);
      iTween.Stop (theBlack, "ColorTo");
      iTween.ColorTo (theBlack, iTween.Hash ("a", _apha, "time", _time, "ignoretimescale", true));
    }
  }
  #endregion
  
  #region yixin login
  public void OnGuestToYixinLogin ()
  {

    // Runs only for sn type 0 and while buttons work. It then disables button 2 so the flow cannot
    // start twice.
    if ((PublicHolder.Instance.GlobalData.mySnType != 0) ||
      (csBtnManager != null && csBtnManager.isBtnNotWork))
      return;



    if (csBtnManager != null)
      csBtnManager.DisableBtn (2);
    
    PublicHolder.Instance.GlobalData.Logger ("R               on guest login yixin", true);

    // Removing before adding keeps exactly one subscription even if this runs again.
    PublishChannelHandler.Singleton.EventOnLoginProgressCallBack -= Singleton_EventOnLoginProgressCallBack;
    PublishChannelHandler.Singleton.EventOnLoginProgressCallBack += Singleton_EventOnLoginProgressCallBack;
    
    PublishChannelHandler.Singleton.GoLoginProgress ();

    PublicHolder.Instance.GlobalData.Logger (" R        on guest login yixin  1", true);
  }

  /// <summary>
  /// Shows a wait object, then tears down and reloads. During play it switches to the menu state
  /// and fades the overlay to 0.8 without time scale before calling StartYixinLogin.
  /// </summary>
  public void DoYixinLogin ()
  {


    Instantiate (ObjWaitChange);


    
    if (PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming) {
      PublicHolder.Instance.GlobalData.theGameState = GameState.GameMenu;
      theBlack.SetActive (true);
      iTween.Stop (theBlack);
      iTween.ColorTo (theBlack, iTween.Hash ("a", 0.8f, "time", 0.2f, "ignoretimescale", true, "oncomplete", "StartYixinLogin", "oncompletetarget", gameObject));

    } else {
      // Invoke uses scaled time, so the time scale is restored first or a paused game would never
      // reach StartYixinLogin.
      Time.timeScale = 1;
      CancelInvoke ("StartYixinLogin");
      Invoke ("StartYixinLogin", 0.2f);
    }
  }
    
  /// <summary>
  /// Shuts down the client, the ban UI, the global data object and the channel handler object, then
  /// loads the "Loading" scene. DestroyImmediate removes them before the load instead of at frame
  /// end.
  /// </summary>
  void StartYixinLogin ()
  {
    Time.timeScale = 1;
    
    if (PublicHolder.Instance.GlobalData.client != null) {
      PublicHolder.Instance.GlobalData.client.Disable ();
      PublicHolder.Instance.GlobalData.client = null;
    }

    if (BanUIController.Instance != null) {
      DestroyImmediate (BanUIController.Instance.gameObject);
      BanUIController.Instance = null;
    }
    
    DestroyImmediate (PublicHolder.Instance.GlobalData.gameObject);
    DestroyImmediate (GameObject.Find ("PublishChannelHandler"));
    
    Application.LoadLevel ("Loading");

  }
  #endregion

  /// <summary>
  /// This is a one-shot handler that unsubscribes itself and hides the wait circle. A first cell of
  /// "0" opens the change-to-Yixin dialog, and any other value opens the transfer dialog. A failure
  /// or an empty table only logs.
  /// </summary>
  void OnCheckSnAccount (bool isSuccess, Table tab)
  {
    PublicHolder.Instance.GlobalData.Logger (" on check sn account 1" + isSuccess + " tab is " + tab, false);
    PublicHolder.Instance.NetworkCallback.Callback_CheckAccount_Event -= OnCheckSnAccount;
    CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
    
    if (isSuccess && tab != null && tab.Value.Count > 0) {
      if (tab.Value [0] [0].Equals ("0")) {
        if (theQuickLoading != null)
          Destroy (theQuickLoading);
        
        Instantiate (ObjChangeToYixin);
      } else {
        if (theQuickLoading != null)
          Destroy (theQuickLoading);

        Instantiate (ObjTransferGuestToYixin);
      }
    } else {
      PublicHolder.Instance.GlobalData.Logger ("fail to check sn account", false);
    }
  }

  /// <summary>
  /// If the heartbeat fails, it waits for the next network status change with the wait circle
  /// shown, after calling EnableServer(false). Otherwise it continues at once as if connected.
  /// </summary>
  void CheckSNAccount ()
  {
    PublicHolder.Instance.GlobalData.Logger (" check SN Account", false);

    if (!PublicHolder.Instance.GlobalData.client.HeartBeat ()) {

      PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=
        BeforeCheckSNAccount;

      PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent +=
        BeforeCheckSNAccount;

      CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
      PublicHolder.Instance.GlobalData.EnableServer (false);

    } else {
      BeforeCheckSNAccount (true);
    }
  }

  /// <summary>
  /// Also one-shot. On success it sends CheckAccount with type 1 and the channel player ID, but
  /// only if sn type is still 0; on failure it just hides the circle.
  /// </summary>
  void BeforeCheckSNAccount (bool isSuccess)
  {
    PublicHolder.Instance.GlobalData.Logger (" on check SN Account " + isSuccess, false);
    PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= BeforeCheckSNAccount;
    CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
    
    if (isSuccess) { //connect server
      PublicHolder.Instance.NetworkCallback.Callback_CheckAccount_Event -= OnCheckSnAccount;
      PublicHolder.Instance.NetworkCallback.Callback_CheckAccount_Event += OnCheckSnAccount;
      CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
      string theId = PublishChannelHandler.Singleton.PlayerInfo.ID;
      if (PublicHolder.Instance.GlobalData.mySnType == 0) {
        PublicHolder.Instance.GlobalData.client.CheckAccount (1, theId, true);
      }
    }
  }
  
  /// <summary>
  /// Removes itself first, so only the statuses that re-subscribe below hear a later reply.
  /// </summary>
  void Singleton_EventOnLoginProgressCallBack (CCChannelLoginStatus loginStatus, string descrp)
  {
    PublicHolder.Instance.GlobalData.Logger (" on login progress call back" + loginStatus + descrp, false);
    
    PublishChannelHandler.Singleton.EventOnLoginProgressCallBack -= Singleton_EventOnLoginProgressCallBack;
    
    switch (loginStatus) {
      case CCChannelLoginStatus.Status_OK: //from yixin success

        // Cancelling first keeps only one pending check. The 0.1s delay moves the check out of the
        // callback.
        CancelInvoke ("CheckSNAccount"); // avoid user click back where it is still in pending mode
        Invoke ("CheckSNAccount", 0.1f);
        break;

      case CCChannelLoginStatus.Status_ValidateFailFromGAS:
      case CCChannelLoginStatus.Status_NetworkError:
        break;

      case CCChannelLoginStatus.Status_DateTimeWrong:
        // Shows message 19 with mode 2; the login flow goes no further.
        CSReceiveRewardDialog.Instance.ShowReceivedWord (PublicHolder.Instance.WordsInNinja.StrWordsInNinja[19], 2);
        break;
      case CCChannelLoginStatus.Status_AuthUserCancel:
      case CCChannelLoginStatus.Status_AuthUserDenied:
      case CCChannelLoginStatus.Status_Failed:
        break;
      case CCChannelLoginStatus.Status_AppNotSupported:
      case CCChannelLoginStatus.Status_AppNotInstalled:

        // Shows the quick-loading object once and re-subscribes so that a later login status is
        // still received.
        if (theQuickLoading == null)
          theQuickLoading = (GameObject)Instantiate (ObjQuickLooking);

        PublishChannelHandler.Singleton.EventOnLoginProgressCallBack -= Singleton_EventOnLoginProgressCallBack;
        PublishChannelHandler.Singleton.EventOnLoginProgressCallBack += Singleton_EventOnLoginProgressCallBack;
        break;

      case CCChannelLoginStatus.Status_WebAuthCancel:
        break;
    }
  }
  #region item_amount

  /// <summary>
  /// These counters index arrays by enum value, so each value must be below its array's length.
  /// </summary>
  public void AddEnemyAmount (EnemyType _type)
  {
    enemyAmount [(int)_type] ++;
  }

  void AddSkillAmount (DictionarySkillTime _item)
  {
    itemAmount [(int)_item]++;
  }

  void AddBuyAmount(DictionarySkillTime _item)
  {
    buyAmount [(int)_item] ++;
  }

  void AddGetAmount(DictionarySkillTime _item)
  {
    getAmount[(int)_item]++;
  }

  public void AddSkillTime (DictionarySkillTime _item, float _time)
  {
    itemTime [(int)_item] += _time;
  }

  /// <summary>
  /// Clears the per-run stats and the magnet flag. ControlID is reset to -1 while the other arrays
  /// go to 0. Enemy counts are reset separately in ResetEnemyAmount.
  /// </summary>
  void ResetSkillAmount ()
  {
    isGetMagnet = false;

    for (int i = 0; i < itemAmount.Length; i++) {
      itemAmount [i] = 0;
    }

    for (int i = 0; i < itemTime.Length; i++) {
      itemTime [i] = 0;
    }

    for (int i = 0; i < ControlID.Length; i++) {
      ControlID [i] = -1;
    }

    for (int i = 0; i < RunDistance.Length; i++) {
      RunDistance [i] = 0;
    }
    for (int i = 0; i < DeathKind.Length; i++) {
      DeathKind [i] = 0;
    }


    for (int i = 0; i < buyAmount.Length; i++)
    {
      buyAmount[i] = 0;
    }

    for (int i = 0; i < getAmount.Length; i++)
    {
      getAmount[i] = 0;
    }
  }

  void ResetEnemyAmount ()
  {
    for (int i = 0; i < enemyAmount.Length; i++) {
      enemyAmount [i] = 0;
    }
  }
  #endregion

  /// <summary>
  /// Restarts the schedule from step 0. Syncs then run 5, 30, 60 and 150 seconds apart, at t=5, 35,
  /// 95 and 245. After the fourth, the index is 4, no case matches and the chain stops.
  /// </summary>
  public void SyncBankInfo()
  {
    iSyncBankIndex = 0;
    StartSynceBankInfo();
  }

  void StartSynceBankInfo()
  {
    switch (iSyncBankIndex)
    {
      case 0:
        CancelRealSyncBankInfo();
        Invoke("RealSyncBankInfo", 5);
        break;

      case 1:
        CancelRealSyncBankInfo();
        Invoke("RealSyncBankInfo", 30);
        break;

      case 2:
        CancelRealSyncBankInfo();
        Invoke("RealSyncBankInfo", 60);
        break;

      case 3:
        CancelRealSyncBankInfo();
        Invoke("RealSyncBankInfo", 150);
        break;
    }

    // Increments even when no case matched, which is what ends the chain.
    iSyncBankIndex++;
  }

  /// <summary>
  /// Each sync re-arms the next step, so the calls form one chain rather than four separate timers.
  /// </summary>
  void RealSyncBankInfo()
  {
    PublicHolder.Instance.GlobalData.SyncBankInfoFromServer();
    StartSynceBankInfo();
  }

  public void CancelRealSyncBankInfo()
  {
    CancelInvoke("RealSyncBankInfo");
  }

  /// <summary>
  /// Logs a logout only when both global data and the client exist, then releases the logger.
  /// </summary>
  void OnApplicationQuit ()
  {
    if (PublicHolder.Instance.GlobalData != null && 
      PublicHolder.Instance.GlobalData.client != null)
    {
      PublicHolder.Instance.GlobalData.client.SetLogLogout (PublicHolder.Instance.GlobalData.myId, 0, 0, 0, false);
    }
    
    Util.LoggerHelper.Release ();
  }

  /// <summary>
  /// 获取当前游戏背景编号
  /// </summary>
  /// <returns></returns>
  public int GetSceneIndex (){
    // Strips the "(Clone)" suffix, drops the first two characters and parses the rest. For
    // example, "xx12(Clone)" gives "12" and so 12, and non-numeric text gives 0. A name shorter
    // than two characters makes Substring throw.
    string bgname=theGameBG.name;
    if (bgname.Contains("(Clone)"))
    {
      bgname = bgname.Replace("(Clone)", string.Empty);
    }
    bgname = bgname.Substring(2);
    int index=0;
    if(!int.TryParse(bgname,out index))
      index=0;
    return index;
  }


  /// <summary>
  /// "ninja6" with a non-zero skin loads the skin-0 texture and overlays dress-up head 6. For
  /// example, skin 2 loads "ninja6_0". The previous texture asset is unloaded before the load. If
  /// the load fails, the method returns before touching the renderer or the old friend objects.
  /// </summary>
  void ChangeFriendNinjaOutLook (string _ninja, int _skinIndex)
  {
    bool isBaifa = false;
    if (_ninja.Equals ("ninja6") && _skinIndex != 0)
    {
      isBaifa = true;
      _skinIndex = 0;
    }
      
    if (picFriendNinja != null)
      Resources.UnloadAsset (picFriendNinja);
    
    _ninja += "_" + _skinIndex.ToString ();
    picFriendNinja = Resources.Load (_ninja, typeof(Texture2D)) as Texture2D;
    
    if (picFriendNinja == null)
      return;
    
    if (renderer.enabled == false)
      renderer.enabled = true;
    
    if (theFriendNinja != null)
      Destroy (theFriendNinja);

    if (theFriendNinjaHead != null)
      Destroy(theFriendNinjaHead.gameObject);
    
    if (isBaifa)
    {
      if(PSAllHeadUpDress[6] != null)
        theFriendNinjaHead = (PackedSprite)Instantiate (PSAllHeadUpDress[6]);

      theFriendNinjaHead.transform.parent = Anim_FriendNinja.GetBoneTransform("head");
      theFriendNinjaHead.transform.localPosition = new Vector3 (16, 28, 0);
      theFriendNinjaHead.transform.localEulerAngles = new Vector3 (0, 0, 0);
    }

    // Assigns a copy of the loaded texture to the change material and swaps it in for the selected
    // material on the friend animation.
    theFriendNinja = (Texture2D)Instantiate (picFriendNinja);
    MatFriendNinjaChange.mainTexture = theFriendNinja;
    Anim_FriendNinja.SwapMaterial (MatNinjaSelected, MatFriendNinjaChange);
    
  }

  /// <summary>
  /// Index 6 with skin 1 or more plays "white-fly" and attaches the wing to the body bone with its
  /// offset, scale and "Flight" clip, then returns true. Otherwise the wing is hidden and parented
  /// back under the main camera, and the method returns false.
  /// </summary>
  public bool ShowBaifaWing (int _index, int _skinIndex){

      if (_index == 6 && _skinIndex >= 1) {
          NinjaAnim.animation.Stop ();
          NinjaAnim.animation.Play ("white-fly");

          NinjaWing.transform.parent = NinjaAnim.GetBoneTransform ("body");
          NinjaWing.transform.localPosition = new Vector3 (-3, 6, -1);
          NinjaWing.gameObject.SetActive (true);
          NinjaWing.transform.localEulerAngles = Vector3.zero;
          NinjaWing.animation.Play ("Flight");
          NinjaWing.transform.localScale = Vector3.one*1.5f;

          return true;
      } else {

          if (NinjaWing != null) {
              NinjaWing.gameObject.SetActive (false);
              NinjaWing.transform.parent = Camera.mainCamera.transform;
              NinjaWing.transform.localEulerAngles = Vector3.zero;
          }
      }

      return false;
  }
}
