/*
 * Runs the main menu and in-game buttons as a Unity component that other scripts reach through the
 * static singleBtnManager. Click handlers slide menu panels with iTween, start or pause a run, and
 * open prefab panels. Update plays the menu ninja's jump-in and jump-to-play animations frame by
 * frame through a chain of flags. Server actions first check HeartBeat and wait on
 * NetStatusChangedEvent if needed, then send a request and read the reply rows in a matching
 * handler that unsubscribes itself. A shared isBtnNotWork lock, set by DisableBtn and cleared on a
 * real-time timeout or by a handler, keeps repeated clicks out while a step is still running.
 */
using UnityEngine;
using UnityEngine.UI;
using GameProto;
using MobileClient;
using System.Collections.Generic;
using ClientProvider;
using System;
using DataFormat;

public class CSBtnManager : MonoBehaviour
{
    public CSNinja csNinja;//Ref to csninja

    #region CountDown
    public CCNumericSprite STCountDownNumber;//Countdown number
    /// <summary>
    /// Real time (Time.realtimeSinceStartup) when the countdown digit last changed. Update moves to
    /// the next digit once 0.8 s of real time has passed, so the countdown still runs while
    /// Time.timeScale is 0 during a pause.
    /// </summary>
    private float flCountDownTime;
    /// <summary>
    /// Set by ClickResumeBtn and cleared by ChangeCountDownText at the end of the countdown, or by
    /// the scene-to-menu methods when the player leaves from the pause screen.
    /// </summary>
    private bool isCountDown;
    #endregion

    #region Some gameobjs
    public GameObject Btn_pause;
    public GameObject pvpTimeBg;
    public GameObject ObjResume;
    /// <summary>
    /// Full-screen overlay whose alpha is tweened by iTween.ColorTo. Many steps are chained through
    /// the tween's oncomplete callback (GamePlay, EndSceneMenuShow, MenuStoreShow, TheBlackaTo0),
    /// so stopping a tween on it also cancels the step that would have followed.
    /// </summary>
    public GameObject theBlack;
    public Material MatSC1;
    private int width, height;
    #endregion

    #region ScreenShot & Nina MatFoldIn

    public int intSCIndex;

    public Transform TrNinja;
    public float fltest;
    #endregion

    #region Menu & Transform

    public Transform TrMenu;
    public Transform TrMenu_1U;
    public Transform TrMenu_1D;
    public Transform TrAllMenuRight;//The items in the rige & Character logo&Dragon logo 和商店按钮
    public Transform TrAllMenu1Up;//mission title weapn
    public Transform TrAllMenu2Up;
    public Transform TrMenu_LeftUp;//New mission indicator

    public Transform TrBtnNext;
    public Transform TrBtnPlay;//play button on menu2
    public Transform TrBackToMenu1;//Button

    #endregion
    public GameObject ObjSchool;//School
    public GameObject theSchool;
    public UIScrollList scrollListOpenItems;//Waterfall list srollviw

    /// <summary>
    /// Shared input lock. Most click handlers return at once while it is true. DisableBtn sets it
    /// with a real-time timeout that Update enforces, and several success paths (landing of the
    /// menu ninja, opening a panel, buy dialogs) clear it early.
    /// </summary>
    public bool isBtnNotWork;//Application Not Response
    #region Menu MatFold Jump Ninja

    /// <summary>
    /// Gates the jump-to-play sequence in Update. Its phases run in this order: isNinjaJumpUp,
    /// isNinjaSky, isNinjaJumpDown1, isNinjaShakeCamera, isNinjaJumpDown2. Each phase clears its
    /// own flag and sets the next one when its end condition is met.
    /// </summary>
    public bool isNinjaJumpToPlay;
    public GameObject ObjJumpSmoke;

    public bool isNinjaJumpUp;
    public bool isNinjaSky;//new

    /// <summary>
    /// Counts down from 1 in adjustDeltaTime units while the ninja hangs at the top of the jump,
    /// then the first drop starts.
    /// </summary>
    public float flNinjaSkyTime;

    public bool isNinjaJumpDown1;

    /// <summary>
    /// Used only during the shake phase, when Time.timeScale is 0.1. flTimeDelt is the real-time
    /// gap between frames, so the slow drift moves at real-time speed and not at a tenth of it.
    /// </summary>
    public float flpreTime;
    public float flTimeDelt;
    /// <summary>
    /// Real time at which the shake phase started. The shake lasts 0.5 s of real time from this
    /// stamp.
    /// </summary>
    public float flNinjaPauseTime;

    public bool isNinjaJumpDown2;
    public bool isNinjaShakeCamera;

    public Transform TrTreasureBox;//Transform of the box
    public Transform TrBox;
    public PackedSprite PSTreaseType;
    public Transform TrLight;

    public Transform TrAllTreasure;//Transform of all 
    /// <summary>
    /// Reward icons. ShowTreasure activates only the icon at the given index and turns every other
    /// one off.
    /// </summary>
    public Transform[] TrTreasures;//Transform of diff icons
    /// <summary>
    /// Target of the fly-to animation after an egg reward is closed: -1 means no flight, 0 means
    /// the fan tuan sprite, 1 means PSMuDragon, and any other value means the open-items list.
    /// RewardTreasure2 and ClickCloseTreasureBox2 set it.
    /// </summary>
    public int iSpecialTreasure;

    public Text STTreasureNum;//The num of the item icon
    public Text STMissionRewardCoinNum;//The mission num 

    public GameObject ObjBoxExplosure;//The gift's explosure vfx gameobj
    public Transform TrCloseTreasureBox;//tansform of close box btn

    public Text STTreasureTitle;
    public Text STTreasureDes;
    public Transform PVPBG;
    #endregion

    /// <summary>
    /// Indices 0 to 3 are used by CheckMenuNewLogoState and CheckIfClickSpeedMode. A logo shows at
    /// scale one and hides at scale zero.
    /// </summary>
    public Transform[] TrMenuNewLogo;//New logo of item

    #region Red point indicator
    public CCTipsHint STMissionNum;
    public CCTipsHint STNewTitleHint;
    public CCTipsHint STNewTeaching;



    #endregion

    #region Ninja Transform trace in diff scene

    public Transform TrNinjaPos_NoSeen;
    public Transform TrNinjaPos_Menu;
    public Transform TrNinjaPos_NoSeen_Forward;
    /// <summary>
    /// Read by Update's menu branch. isNinjaJumpUpShow moves the ninja toward
    /// TrNinjaPos_NoSeen_Forward, and isNinjaJumpShow moves it toward TrNinjaPos_Menu and ends with
    /// the landing.
    /// </summary>
    public bool isNinjaJumpUpShow;
    public bool isNinjaJumpShow;
    public bool isPlayStandAnim;
    /// <summary>
    /// Distance between the hidden and the menu ninja positions, measured once in Start.
    /// </summary>
    public float fPreMagnitude;

    #endregion

    #region Mission Transform

    public GameObject p_DailyMission;
    public GameObject theDailyMission;

    #endregion




    public Transform TrArena;
    public Transform TrTutorial;

    public GameObject p_buyEnergy;

    /// <summary>
    /// Its sprite frame equals GlobalData.iFanTuanIndex. It is also the parent of the smoke effects
    /// shown when play starts, and one of the targets of the reward fly-to animation.
    /// </summary>
    public PackedSprite PSFanTuan;
    public GameObject ObjFanTuanExp;

    public UIScrollList SLOpenItems;

    public Transform TrSetting;

    public CCScrollList SLTutorialList;


    public Transform TrFanTuanAdd;
    public SpriteText STFanTuanAdd;

    public Transform TrBtnHome;

    public Transform TrNotYourTurn;

    /// <summary>
    /// Assigned in Start, so it is null until this component has started. If several instances
    /// start, the last one wins.
    /// </summary>
    public static CSBtnManager singleBtnManager;


    #region Character Info
    public GameObject ObjCharacter;//character control prefab to instantiate
    public GameObject theObjCharacter;//The insstantiate character control

    #endregion

    #region Dragon

    public GameObject ObjDragon;//Dragon control prefab to instantiate
    public GameObject theObjDragon;//The insstantiate dragon control


    #endregion

    public CCTipsHint STFeedRewardNum;
    public CCTipsHint STWeaponFreeLottery;
    public GameObject ObjBuyDialog;//buy dialog control prefab to instantiate
    private GameObject theBuyDialog;//The insstantiate buy dialog control
    public GameObject ObjBuyCoin;//buy coin control prefab to instantiate
    private GameObject theBuyCoin;//The insstantiate buy coin control

    private int iBuyIndex;

    public GameObject ObjNinjaTitle;//title control prefab to instantiate

    #region Add Friend With ID 

    public GameObject ObjAddFriend;
    public GameObject theAddFriend;

    #endregion

    public GameObject ObjPurchasedHint;//Hint notfi

    #region Setting && Message
    public SpriteText STVersion;//version info
    #endregion

    public GameObject ObjSetting;//Setting control prefab to instantiate
    public GameObject ObjMessage;//message control prefab to instantiate
    public GameObject ObjDialog;//
    public GameObject ObjActivityCode;
    public GameObject ObjForceQuit;//Reconnect

    public GameObject ObjUnlockSpeedMode;
    public GameObject ObjOpenSpeedMode;

    #region Level UP
    public Transform TrNinjaLevelProgress;
    public SpriteText STNinjaLevelProgress;
    #endregion

    public Transform TrBuyOpenItemFree;//is free
    public Transform TrBuyOpenItemMoney;//surcharge
    public CCNumericSprite STBuyOpenItemCost;//surcharge cost
    public Transform TrMissionLogo;//Mission logo location
    public Transform TrRankNextCDBg;//Mission logo location

    public Transform[] TrHideBtns;

    #region Menu Btn for play

    public Transform TrPlayBtn_Normal;
    public Transform TrPlayBtn_Speed;
    public Transform TrPlayBtn_Purgatory;

    #endregion

    #region NinjaWars

    public GameObject ObjNinjaWarEntry;

    public GameObject ObjNinjaWarsInterface;
    public GameObject TheNinjaWarsInterface;

    public GameObject ObjNinjaWars;
    private GameObject TheNinjaWars;

    public GameObject ObjNinjaWarsEnd;
    private GameObject TheNinjaWarsEnd;

    public GameObject ObjLotteryInterface;
    public GameObject TheLotteryInterface;

    public GameObject ObjNinjaWarHistory;
    private GameObject TheNinjaWarHistory;

    public GameObject ObjNinjaWarResult;
    private GameObject TheNinjaWarResult;

    public GameObject ObjNinjawarRankRewardTable;
    private GameObject ThejNinjawarRankrewardTable;

    /// <summary>
    /// Start sets completeCode to 2 and uncompleteCode to 1.
    /// </summary>
    private int completeCode;
    private int uncompleteCode;
    private int ErrorCode;
    private int modeCode;

    private byte[] CoNickName;
    private List<PvpResultPair> resultList;
    private List<PvpResultPair> resultListDetail;
    private PvpCompleteData CoData;
    private PvpCompleteData MyData;

    public GameObject ObjNinjaWarHistoryDetail;

    public GameObject ObjNinjaWarChoose;
    private GameObject TheNinjaWarChoose;

    public GameObject ObjLotteryResult;
    private GameObject TheLotteryResult;

    public GameObject ObjExchangeResult;
    private GameObject TheExchangeResult;

    private List<LotteryItemData> lotteryItemDataList = new List<LotteryItemData>();
    private LotteryRewardData lotteryRewardData = new LotteryRewardData();
    private List<LotteryItemData> lotteryItemData = new List<LotteryItemData>();

    private PvpResultPair resultPair;

    private int lotteryItemId = 0;
    private int lotteryItemCount = 0;

    private int fishGiftId = 0;
    private int exchangeItemId = 0;

    private int myWinCoinJade = 0;
    private int myWinCup = 0;
    private int myWinFish = 0;

    #region NinjaWeaponLottery

    PvpCost pvpCoinCost;
    PvpCost pvpJadeCost;


    private List<WeaponItemData> weaponList = new List<WeaponItemData>();

    private int WeaponLotteryModel = 0;//1 coin 2 jade
    public GameObject ObjWeaponLotteryInterface;
    private GameObject TheWeaponLotteryInterface;

    public GameObject ObjWeaponLotteryResult;
    private GameObject TheWeaponLotteryResult;

    #endregion
    #endregion

    #region BuyFish

    public Transform TrJiaZi;
    public GameObject ObjBuyFishDialog;
    private GameObject TheBuyFishDialog;
    public GameObject ObjBuyFish;
    private GameObject TheBuyFish;

    public CCTipsHint STBuyJadeBonus;
    #endregion
    
    public Transform TrActivityCode;


    public Transform xinPoint;
    public Transform xinPra;

    public Text purgatoryCountText;
    public GameObject ObjPurgatoryNewImage;
    public GameObject ObjPurgatoryModeEntrance;

    public GameObject ObjPVPResult;

    public GameObject ObjPVPHistory;
    private GameObject ThePVPHistory;

    /// <summary>
    /// Real time when DisableBtn last set the lock. Update compares it with maxTimeOut.
    /// </summary>
    private float lastRealTime;
    /// <summary>
    /// True while a DisableBtn lock is waiting for its timeout. Update clears it together with
    /// isBtnNotWork.
    /// </summary>
    private bool isBtnNotWorkCountDown;
    public bool isGamePause;
    /// <summary>
    /// Time scale saved when the game is paused in Tutorial mode, so that GameResume can restore it
    /// instead of forcing 1.
    /// </summary>
    private float preTimeScale;
    /// <summary>
    /// Real time when GamePause froze the game. GameResume adds the elapsed real time to
    /// csNinja.PauseTime.
    /// </summary>
    private float prePauseTime;
    private bool isTutorialResume;
    /// <summary>
    /// Purchase tab index kept for OnShowPurchaseView, because that method can run later as a
    /// parameterless callback after a server sync.
    /// </summary>
    private int mLastPos;
    public GameObject theBuyEnergy;
    private bool isMissionTreasure;
    /// <summary>
    /// Holds the miracle type XORed with GlobalData.myintSecretor. Read and write it only through
    /// the MiracleType property.
    /// </summary>
    private int mMiracleType;
    /// <summary>
    /// Raw count string from the egg reply. ClickCloseTreasureBox2 applies it to the matching
    /// treasure or to the jade bank.
    /// </summary>
    private string sSyncMiracleNum;
    /// <summary>
    /// Egg price read when the button is clicked. OnOpenMiracleEgg uses it in the message it shows
    /// after the reply.
    /// </summary>
    private int miracleCost;
    private int iRandomNum;
    /// <summary>
    /// Amount shown after the "X" on the reward label. It is 1 by default for eggs, 2 or 5 for some
    /// types, and the coin reward for mission boxes.
    /// </summary>
    private int numToAdd;
    private byte bRandonIndex;
    private int iTreasureIdx;
    private GameObject theDialog;
    private GameObject theObjNinjaTitle;
    private GameObject theMessage;
    private GameObject theSetting;
    public bool isChangingID;
    public Transform TrFameTesting;
    /// <summary>
    /// Lock length in seconds. It starts at 1 and is replaced on every DisableBtn call.
    /// </summary>
    private float maxTimeOut = 1f;
    private string mJadeToSync = string.Empty;
    private int[] RndBound = new int[] { 120, 240, 360, 480, 600, 640, 680, 750, 820, 890, 950, 960, 963, 997 };
    /// <summary>
    /// Throttle for message reads. After a server read it stays false for 10 s, and clicks during
    /// that time reuse the data already loaded.
    /// </summary>
    private bool isGetMsgFromServer = true;

    void Start()
    {
        // Publish this instance for other scripts, which call back through singleBtnManager.
        singleBtnManager = this;
        fPreMagnitude = (TrNinjaPos_NoSeen.position - TrNinjaPos_Menu.position).magnitude;
        ShowMenu1Items();
        // The rank CD background shows while the "IsRankNextCD" preference is missing or 0.
        if (PlayerPrefs.GetInt("IsRankNextCD", 0) == 0)
        {
            TrRankNextCDBg.gameObject.SetActive(true);
        }
        completeCode = 2;
        uncompleteCode = 1;
        resultList = new List<PvpResultPair>();
        resultListDetail = new List<PvpResultPair>();
        CoData = new PvpCompleteData();
        MyData = new PvpCompleteData();
        resultPair = new PvpResultPair();
        TrActivityCode.gameObject.SetActive(true);
        // Shows the remaining purgatory runs. The "new" badge shows only when 3 or more runs are
        // left.
        purgatoryCountText.text = PublicHolder.Instance.GlobalData.purgatoryCount.ToString();
        
        if(PublicHolder.Instance.GlobalData.purgatoryCount >= 3)
        {
            ObjPurgatoryNewImage.SetActive(true);
        }
        else
        {
            ObjPurgatoryNewImage.SetActive(false);
        }
    }


    void ShowBuyOpenItemState()
    {
        // Keeps the menu's open-item purchase price in step with the purchase index. The index is
        // clamped into the price array, the price is written to the label, and the free badge and
        // label depth are switched between the free (index 0) and paid states.
        CSGlobalData globalData = PublicHolder.Instance.GlobalData;
        // Negative values are set to 0 first. The clamp below then caps the index at the last
        // price. For example, with four prices an index of 7 becomes 3, so repeated purchases stay
        // at the highest price.
        if (globalData.BuyOpenItemIndex < 0)
        {
            globalData.BuyOpenItemIndex = 0;
        }
        globalData.BuyOpenItemIndex = (byte)Mathf.Clamp(globalData.BuyOpenItemIndex, 0, globalData.buyOpenItemCost.Length - 1);
        STBuyOpenItemCost.Text = globalData.buyOpenItemCost[globalData.BuyOpenItemIndex].ToString();

        Vector3 pos = STBuyOpenItemCost.transform.localPosition;
        // At index 0 the cost label sits at depth 10, and at any other index it sits at -3. The
        // free badge below has scale one only at index 0.
        if (globalData.BuyOpenItemIndex == 0)
        {
            STBuyOpenItemCost.transform.localPosition = new Vector3(pos.x, pos.y, 10f);
        }
        else
        {
            STBuyOpenItemCost.transform.localPosition = new Vector3(pos.x, pos.y, -3f);
        }
        TrBuyOpenItemFree.localScale = Vector3.one * (globalData.BuyOpenItemIndex != 0 ? 0 : 1);
    }

    void Update()
    {
        // Nothing runs until the global data exists.
        if (PublicHolder.Instance.GlobalData == null)
        {
            return;
        }
        // The lock expires on real time, so it also ends while Time.timeScale is 0. For example,
        // DisableBtn(0.5f) at 10.0 s clears the lock on the first frame after 10.5 s.
        if (isBtnNotWorkCountDown && Time.realtimeSinceStartup - lastRealTime > maxTimeOut)
        {
            isBtnNotWorkCountDown = false;
            isBtnNotWork = false;
        }

        #region Countdon Resume
        // Each digit stays up for 0.8 s of real time. ChangeCountDownText restamps flCountDownTime
        // on each step.
        if (isCountDown && Time.realtimeSinceStartup > flCountDownTime + 0.8f)
        {
            ChangeCountDownText();
        }
        #endregion


        // All ninja movement below happens only in the menu state. A run that starts mid-sequence
        // leaves these flags as they are.
        if (PublicHolder.Instance.GlobalData.theGameState == GameState.GameMenu)
        {
            #region Menu shat
            // Landing step. The ninja moves 610 units per adjustDeltaTime unit toward the menu
            // point. Once it is within 10 units it snaps to 30 units left of that point, the lock
            // is cleared and the landing animation plays.
            if (isNinjaJumpShow)//following
            {
                Vector3 delta = TrNinja.position - TrNinjaPos_Menu.position;
                if (delta.magnitude > 10f)
                {
                    TrNinja.position -= CSNinja.adjustDeltaTime * (TrNinja.position - TrNinjaPos_Menu.position).normalized * 610;
                }
                else
                {
                    TrNinja.position = TrNinjaPos_Menu.position + new Vector3(-30f, 0f, 0f);

                    isNinjaJumpShow = false;
                    isBtnNotWork = false;
                    // Without a pending stand request, the character's own menu animation plays.
                    // With one, "Floor" plays and "stand" follows 1 s later, and the request is
                    // used up.
                    if (!isPlayStandAnim)
                    {
                        PlayMenuCharacterAnim();
                    }
                    else
                    {
                        csNinja.NinjaAnim.animation.Play("Floor");
                        Invoke("PlayStandAnim", 1);
                        isPlayStandAnim = false;
                    }

                    // The landing smoke is parented to the main camera, so it moves with the view.
                    GameObject smoke = (GameObject)Instantiate(csNinja.p_smokedown, TrNinjaPos_Menu.position + new Vector3(-10f, -17f, 0f), Quaternion.identity);
                    smoke.transform.parent = Camera.mainCamera.transform;
                    isBtnNotWork = false;
                }

            }


            // Leaving step of the arena jump. The trail is turned off once the ninja is above y
            // 150. The ninja moves toward the hidden forward point until PlayNinjaJumpOnArena sets
            // isNinjaJumpShow, and then this flag is cleared.
            if (isNinjaJumpUpShow)
            {
                Vector3 pos = TrNinja.position;
                if (pos.y > 150)
                {
                    DisableTrailRender();
                }
                if (!isNinjaJumpShow)
                {

                    Vector3 delta = TrNinja.position - TrNinjaPos_NoSeen_Forward.position;
                    // The ninja moves in fixed steps of 600 units per adjustDeltaTime unit for as
                    // long as it is not exactly on the target point.
                    if (delta.magnitude > 0f)
                    {
                        TrNinja.position -= CSNinja.adjustDeltaTime * (TrNinja.position - TrNinjaPos_NoSeen_Forward.position).normalized * 600;
                    }
                }
                else
                {
                    isNinjaJumpUpShow = false;

                }
            }
            if (isNinjaJumpToPlay)//Jump up
            {
                if (isNinjaJumpUp)
                {
                    Vector3 pos = TrNinja.localPosition;
                    // Rise phase. Each step adds 300 x and 1000 y per adjustDeltaTime unit until
                    // local y reaches 500.
                    if (pos.y < 500)
                    {
                        TrNinja.localPosition += new Vector3(CSNinja.adjustDeltaTime * 300, CSNinja.adjustDeltaTime * 1000, 0f);
                    }
                    else
                    {
                        // At the top the ninja shrinks to 0.8 scale and hangs for 1 unit of
                        // adjustDeltaTime before falling.
                        isNinjaJumpUp = false;
                        isNinjaSky = true;
                        flNinjaSkyTime = 1f;
                        TrNinja.localScale = Vector3.one * 0.8f;

                    }
                }
                if (isNinjaSky)
                {
                    flNinjaSkyTime -= CSNinja.adjustDeltaTime;
                    // When the hang ends the trail is enlarged, y is snapped to 200 so the drop
                    // always starts from the same height, and the "down" animation and fall sound
                    // start.
                    if (flNinjaSkyTime < 0)
                    {
                        csNinja.EnlargeTrailRender();
                        TrNinja.localPosition = new Vector3(TrNinja.localPosition.x, 200, TrNinja.localPosition.z);

                        isNinjaJumpDown1 = true;
                        csNinja.NinjaAnim.animation.Play("down");

                        isNinjaSky = false;
                        CSAudioControl.singleAudio.PlayAU_OPFall();
                    }
                }

                if (isNinjaJumpDown1)//First drop down ninja
                {
                    Vector3 pos = TrNinja.localPosition;
                    // First drop. Subtracting a negative x moves the ninja right by 200 while y
                    // falls by 1500 per adjustDeltaTime unit, until y is 50 or less.
                    if (pos.y > 50)
                    {
                        TrNinja.localPosition -= new Vector3(CSNinja.adjustDeltaTime * -200, CSNinja.adjustDeltaTime * 1500, 0f);
                    }
                    else
                    {
                        isNinjaJumpDown1 = false;
                        // Impact. Time is slowed to 0.1 and the menu shake animation runs at speed
                        // 20, so the shake still plays at about normal speed in real time.
                        Time.timeScale = 0.1f;
                        TrMenu.gameObject.animation.Play("Anim_MenuShake");
                        TrMenu.animation["Anim_MenuShake"].speed = 20f;
                        // Both stamps start at the impact time. The shake phase measures its
                        // length and its per-frame step from them.
                        flNinjaPauseTime = flpreTime = Time.realtimeSinceStartup;
                        isNinjaShakeCamera = true;
                    }
                }
                if (isNinjaShakeCamera)//Ninja adjust delta drop down again
                {
                    // The frame step is taken from real time because the 0.1 time scale would make
                    // scaled deltas ten times smaller.
                    flTimeDelt = Time.realtimeSinceStartup - flpreTime;
                    flpreTime = Time.realtimeSinceStartup;
                    TrMenu.localPosition = new Vector3(0f, TrMenu.localPosition.y, 20f);

                    // For 0.5 s of real time the ninja drifts 50 units right and 100 units down
                    // per real second. After that, time goes back to 1 and the second drop begins.
                    if (Time.realtimeSinceStartup - flNinjaPauseTime < 0.5f)
                    {
                        TrNinja.localPosition -= new Vector3(flTimeDelt * -50, flTimeDelt * 100, 0f);
                        flpreTime = Time.realtimeSinceStartup;
                    }
                    else
                    {
                        isNinjaShakeCamera = false;
                        Time.timeScale = 1f;
                        TrMenu.animation["Anim_MenuShake"].speed = 1f;
                        isNinjaJumpDown2 = true;


                    }
                }

                if (isNinjaJumpDown2)//Second drop down ninja
                {
                    // Second drop at 300 x and 1500 y per adjustDeltaTime unit until local y
                    // passes -300.
                    if (TrNinja.localPosition.y > -300f)
                    {
                        TrNinja.localPosition -= new Vector3(CSNinja.adjustDeltaTime * -300, CSNinja.adjustDeltaTime * 1500, 0f);
                    }
                    else
                    {
                        // When the ninja leaves the screen, the overlay fades to opaque over 0.2 s
                        // and its oncomplete calls GamePlay on this object.
                        TrMenu.gameObject.animation.Stop();
                        isNinjaJumpDown2 = false;
                        theBlack.SetActive(true);
                        iTween.ColorTo(theBlack, iTween.Hash("a", 1, "time", (.2f), "oncomplete", "GamePlay", "oncompletetarget", this.gameObject));

                        isNinjaJumpToPlay = false;

                    }
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// Used by real-time PVP to start the run. It uses the same fade to GamePlay that ends the jump
    /// sequence, without any of the jump phases.
    /// </summary>
    public void PVPStartGame()
    {
        TrMenu.gameObject.animation.Stop();
        theBlack.SetActive(true);
        iTween.ColorTo(theBlack, iTween.Hash("a", 1, "time", (.2f), "oncomplete", "GamePlay", "oncompletetarget", this.gameObject));
    }
    #region Select role before play to show diff 

    public void PlayMenuCharacterAnim(int index = 0)
    {
        // Run speed is reset and the previous clip stopped first, so each character starts from a
        // clean state.
        csNinja.NinjaAnim["run"].speed = 1f;
        csNinja.NinjaAnim.animation.Stop();
        // The clip is chosen by the character on ninjaHandler. The index parameter matters only
        // for the monkey: 0 plays "wukong" and resets the cloud, and any other value crossfades to
        // "dasheng", restores the normal face and shows the cloud. Unlisted characters play "run".
        switch (PublicHolder.Instance.GlobalData.ninjaHandler.NinjaName)
        {
            case NinjaName.TieJia:
                csNinja.NinjaAnim.animation.Play("run");
                csNinja.NinjaAnim.animation.CrossFade("baifa");
                break;
            case NinjaName.monkey:
                if (index == 0)
                {
                    csNinja.NinjaAnim.animation.Play("wukong");
                    csNinja.ReSetShowCloudDasheng();
                }
                else
                {
                    csNinja.NinjaAnim.animation.Play("wukong");
                    csNinja.NinjaAnim.animation.CrossFade("dasheng");
                    csNinja.ReturnToNormalFace();
                    csNinja.SetShowCloudDasheng();
                }

                break;
            case NinjaName.AJMD:
                csNinja.NinjaAnim.animation.Play("run-ji");
                csNinja.NinjaAnim.animation.CrossFade("tiejia");
                csNinja.NinjaAnim["run-ji"].speed = 1f;
                break;
            case NinjaName.XiaoShimei:
                csNinja.NinjaAnim.animation.Play("run-girl");
                csNinja.NinjaAnim.animation.Play("sigui2");
                csNinja.NinjaAnim["run-girl"].speed = 1f;
                break;
            case NinjaName.Yaoji:
                // For Yaoji, an xinPra effect is also spawned at xinPoint and parented to the main
                // camera.
                Transform tr = (Transform)Transform.Instantiate(xinPra, xinPoint.position, Quaternion.identity);
                tr.parent = Camera.main.transform;
                csNinja.NinjaAnim.animation.Play("run-girl");
                csNinja.NinjaAnim.animation.CrossFade("yaoji");
                csNinja.NinjaAnim["run-girl"].speed = 1f;
                csNinja.ShowYaojiSmile();
                break;
            case NinjaName.Sigui:
                csNinja.NinjaAnim.animation.Play("run");
                csNinja.NinjaAnim.animation.CrossFade("sigui3");
                csNinja.NinjaAnim["run-girl"].speed = 1f;
                break;
            case NinjaName.Baifa:
                csNinja.NinjaAnim.animation.Play("run-white");
                csNinja.NinjaAnim["run-white"].speed = 1f;
                break;
            case NinjaName.JueYing:
                csNinja.NinjaAnim.animation.Play("run-soul");
                csNinja.NinjaAnim["run-soul"].speed = 1f;
                break;
            default:       
                csNinja.NinjaAnim.animation.Play("run");
                break;
        }
    }
    #endregion
    /// <summary>
    /// Change the countdown number text.
    /// </summary>
    void ChangeCountDownText()
    {
        // Steps the digit 3 to 2 to 1, restamping the time at each step. Any other text ends the
        // countdown, hides the digit and resumes the game, so the game resumes about 2.4 s of real
        // time after ClickResumeBtn.
        if (STCountDownNumber.Text == "3")
        {
            STCountDownNumber.Text = "2";
            flCountDownTime = Time.realtimeSinceStartup;
        }
        else if (STCountDownNumber.Text == "2")
        {
            STCountDownNumber.Text = "1";
            flCountDownTime = Time.realtimeSinceStartup;
        }
        else
        {
            STCountDownNumber.transform.localScale = Vector3.zero;
            isCountDown = false;
            GameResume();
        }
    }

    /// <summary>
    /// Disables the button clicked.
    /// </summary>
    /// <param name="_time">_time.</param>
    public void DisableBtn(float _time)
    {
        // Any pending EnableBtn invoke is cancelled so it cannot clear this new lock early.
        CancelInvoke("EnableBtn");
        // The new timeout replaces the old one from this moment. A shorter call therefore also
        // shortens a longer lock already running: DisableBtn(20f) followed by DisableBtn(2f) ends
        // 2 s after the second call.
        lastRealTime = Time.realtimeSinceStartup;
        maxTimeOut = _time;
        isBtnNotWork = true;
        isBtnNotWorkCountDown = true;
    }

    /// <summary>
    /// Clicks the play button.
    /// </summary>
    public void ClickPlayBtn()
    {

        // The pause button or the PVP timer background is switched before the lock check, so the
        // switch happens even when the click itself is ignored.
        if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.RealTimePVP)
        {
            SetRealTimePvpbtn(true);
        }
        else
        {
            SetRealTimePvpbtn(false);
        }
        if (isBtnNotWork)
        {
            return;
        }
        // The 20 s lock covers the server round trip. OnStartGame2 shortens it to 2 s, and the
        // energy and buy-coin paths clear it at once.
        DisableBtn(20f);
        System.GC.Collect();
        #region Judge Pack

        // Stores the current ninja so that a later continue can restore it.
        csNinja.iPreContinueNinja = (int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName;

        if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Battle || PublicHolder.Instance.GlobalData.theGameMode == GameMode.Normal)
        {
            // Normal and Battle need energy unless a fan tuan item is selected (index other than
            // 0). Without energy the buy-energy panel opens and the lock is released.
            if (PublicHolder.Instance.GlobalData.iFanTuanIndex == 0 && PublicHolder.Instance.GlobalData.Energy.Energy <= 0)
            {
                ShowBuyEnergy();
                isBtnNotWork = false;
                return;
            }
        }
        #endregion

        switch (PublicHolder.Instance.GlobalData.theGameMode)
        {
            case GameMode.Normal:
                OnClickPlayBtn_NormalModeEnter();
                break;

            case GameMode.Battle:
                #region when take fish but no jade
                // In Battle with no free attempts left and jade entry on, fewer than 20 jades
                // opens the jade purchase panel (ShowBuyCoin(0) also clears the lock), and the war
                // does not start.
                if (NinWarDataManager.Instance.lit.freeTime <= 0)
                {
                    if (NinWarDataManager.Instance.jadeIn)
                    {
                        if (PublicHolder.Instance.GlobalData.Bank.Jades < 20)
                        {
                            ShowBuyCoin(0);
                            return;
                        }
                    }
                }
                #endregion
                // Battle plays the fan tuan smoke and animation here, then enters the war after 1
                // s. Normal mode plays the same effect only after the server accepts the start, in
                // OnStartGame2.
                GameObject smoke = (GameObject)Instantiate(ObjFanTuanExp);
                smoke.transform.parent = PSFanTuan.transform;
                smoke.transform.localPosition = new Vector3(0f, 0f, -20f);
                PSFanTuan.transform.animation.Play();
                Invoke("EnterNinjaWar", 1f);
                break;
            // Real-time PVP uses the same start request as Normal. OnClickPlayBtn_NormalMode sends
            // a different mode byte for it.
            case GameMode.RealTimePVP:
                OnClickPlayBtn_NormalModeEnter();
                break;
            // Any other game mode starts locally without a server call. The school panel is hidden
            // for a moment and the jump sequence is started 1 s later.
            default:
                if (theSchool != null)
                {
                    theSchool.GetComponent<CSNinjaSchool>().HideSchoolForAMoment();
                }
                CancelInvoke("PlayStandAnim");
                Invoke("NinjaReadyToPlay", 1f);
                isGamePause = false;
                break;
        }
    }


    private void OnClickPlayBtn_NormalModeEnter()
    {
        // Connection check. If HeartBeat fails, the handler is registered on NetStatusChangedEvent
        // and EnableServer(false) is called, and the start continues when that event reports the
        // result. If HeartBeat succeeds, the handler runs at once with success.
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            // Removing the handler before adding it keeps exactly one subscription even after
            // repeated clicks. The same pattern is used for every event in this class.
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=
                OnClickPlayBtn_NormalMode;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent +=
                OnClickPlayBtn_NormalMode;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            OnClickPlayBtn_NormalMode(true);
        }
    }

	void EnterSelectOpponent(){
		// Plays only the fan tuan animation.
		PSFanTuan.transform.animation.Play();
	}

    private void OnClickPlayBtn_NormalMode(bool isSuccess)
    {
        // The wait circle is hidden first because the connection path may have shown it. It is
        // shown again below for the start request.
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=
            OnClickPlayBtn_NormalMode;
        if (isSuccess)
        {
            CSGlobalData tmpGlobalData = PublicHolder.Instance.GlobalData;
            PublicHolder.Instance.NetworkCallback.Callback_StartGame2_Event -=
                OnStartGame2;
            PublicHolder.Instance.NetworkCallback.Callback_StartGame2_Event +=
                OnStartGame2;

            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            // Queued outgoing packages are dropped before the start request is sent.
            tmpGlobalData.client.ClearAllSendPackages();
            // Mode byte: 0 for Normal and other modes, 1 for Battle, 2 for RealTimePVP, and 3 for
            // Battle when pvpCostMode is 0. The last check runs after the Battle check, so it
            // overrides 1.
            byte pvpMode = (byte)0;
            if (tmpGlobalData.theGameMode == GameMode.Battle)
            {
                pvpMode = (byte)1;
            }
            if (tmpGlobalData.theGameMode == GameMode.RealTimePVP)
            {
                pvpMode = (byte)2;
            }
            
            if(tmpGlobalData.pvpCostMode==0 && tmpGlobalData.theGameMode == GameMode.Battle)
            {
                pvpMode = (byte)3;
            }

            // The purgatory argument is 1 only when playGameMode is Purgatory. The weapon and fan
            // tuan indices are sent as bytes.
            tmpGlobalData.client.StartGame2(
                    tmpGlobalData.myId,
                    tmpGlobalData.DeviceInfo,
                    (byte)1,
                    (byte)tmpGlobalData.iWeaponIndex,
                    (byte)tmpGlobalData.iFanTuanIndex,
                    pvpMode,
                    (byte)((tmpGlobalData.playGameMode==PlayGameMode.Purgatory) ? 1 : 0),
                    true
            );
        }
    }

    private void OnStartGame2(bool isSuccess, Table tab)
    {
          // This log line prints "null" when no table arrived.
          PublicHolder.Instance.GlobalData.Logger(" OnStartGame" + isSuccess.ToString() + "tab is " + (tab != null ? tab.ToString() : "null"));
        // The handler removes itself from the event, so a reply reaches it only for a start
        // request made after the last subscription.
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_StartGame2_Event -=
            OnStartGame2;
        // With a failed call, no table or no rows, nothing happens and the 20 s lock from
        // ClickPlayBtn simply runs out.
        if (isSuccess && tab != null && tab.Value.Count > 0)
        {
            // Once a reply arrives the lock is shortened to 2 s, whatever the result.
            DisableBtn(2f);
            int errorCode = 0;
            // Column 0 of row 0 is the result code. A value that does not parse counts as 0
            // (success).
            if (!int.TryParse(tab.Value[0][0], out errorCode))
            {
                errorCode = 0;
            }
            switch (errorCode)
            {
                case 0:
                    #region
                    if (PublicHolder.Instance.GlobalData.isNewWeaponGuide)
                    {
                        CSNinja.singleNinja.ShowNewWeaponGuide(null, (int)CSNinja.NewWeaponGuideIndex.Ending);
                    }

                    uint tmpToken = 0;
                    if (!uint.TryParse(tab.Value[0][1], out tmpToken))
                    {
                        tmpToken = 0;
                    }
                    // A missing or zero game token means the run cannot start. A message is shown
                    // and the method returns before any state changes.
                    if (tmpToken <= 0)
                    {
                        CSReceiveRewardDialog.Instance.ShowReceivedWord(
                            PublicHolder.Instance
                                                 .WordsInNinja.StrWordsInNinja[17], 2f);
                        return;
                    }
                    PublicHolder.Instance.GlobalData.GameToken = tmpToken;               
                    // Success row layout: column 1 is the token, 2 and 3 the energy, 4 and 5 the
                    // bank (passed to Bank.Reset as column 5 then column 4), 6 the fame, 7 the
                    // title, 8 the server time and 9 the skip mark.
                    PublicHolder.Instance.GlobalData.Energy.Reset(tab.Value[0][2], tab.Value[0][3]);

                    PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][5], tab.Value[0][4], true);
                    #region Title
                    // A title or fame value that does not parse falls back to 0 before being
                    // applied.
                    int title = 0;
                    if (!int.TryParse(tab.Value[0][7], out title))
                    {
                        title = 0;
                    }

                    uint tmpFame = 0;
                    if (!uint.TryParse(tab.Value[0][6], out tmpFame))
                    {
                        tmpFame = 0;
                    }
                    #endregion
                    PublicHolder.Instance.GlobalData.Title.CoverTitleSystem(tmpFame, (byte)title);
                    PublicHolder.Instance.GlobalData.UpdateSystemTimeFromServer(tab.Value[0][8], false);


                    // The skip mark comes from column 9. It defaults to 0 when it does not parse.
                    int iSkipMark = 0;
                    if (!int.TryParse(tab.Value[0][9], out iSkipMark))
                    {
                        iSkipMark = 0;
                    }
                    // Outside real-time PVP, a 0 mark is raised to 1 when the player owns at least
                    // one Skip treasure. For example, a server 0 with 2 Skip items on hand gives
                    // iskip 1.
                    if (iSkipMark == 0 && !isRealTimePVPMode() && PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Skip) > 0)
                    {
                        iSkipMark = 1;
                    }
                    // Real-time PVP never allows skipping, whatever the server or the inventory
                    // say.
                    if(isRealTimePVPMode())
                    {
                        CSNinja.singleNinja.iskip = 0;
                    }
                    else
                    {
                        CSNinja.singleNinja.iskip = iSkipMark;
                    }
                    // Per-run ninja flags are reset here so the new run does not inherit the end
                    // state of the last one.
                    CSNinja.singleNinja.isSkipFinish = false;
					CSNinja.singleNinja.isFirstSkip=true;
                    CSNinja.singleNinja.isMoveOut = false;
                    CSNinja.singleNinja.isInDragon = false;
                    csNinja.CheckWeponAndSkill();

                    CSAudioControl.singleAudio.PlayAu_NinjaGetSkillball();
                    // The fan tuan effect plays here for Normal mode only. Battle already played
                    // it in ClickPlayBtn.
                    if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Normal)
                    {
                        GameObject smoke = (GameObject)Instantiate(ObjFanTuanExp);
                        smoke.transform.parent = PSFanTuan.transform;
                        smoke.transform.localPosition = new Vector3(0f, 0f, -20f);
                        PSFanTuan.transform.animation.Play();
                    }
                    // Pending stand or ready invokes are cancelled so that only the one scheduled
                    // below runs.
                    CancelInvoke("PlayStandAnim");
                    CancelInvoke("NinjaReadyToPlay");

                    // Real-time PVP goes to matchmaking and skips the menu jump sequence. Every
                    // other mode starts the jump 1 s later.
                    if (isRealTimePVPMode())
                    {

                        RealTimePVPEnter();   
                    }
                    else {
                        Invoke("NinjaReadyToPlay", 1f);                  
                    }
                    isGamePause = false;
                    #region Local Count Upatet
                    // Local copy of the purgatory count. It drops by one but never below 0, and
                    // the badge and label are refreshed. For example, 3 runs left becomes 2 and
                    // the "new" badge hides.
                    if (PublicHolder.Instance.GlobalData.playGameMode == PlayGameMode.Purgatory)
                    {
                        if (PublicHolder.Instance.GlobalData.purgatoryCount > 0)
                            PublicHolder.Instance.GlobalData.purgatoryCount--;
                        ObjPurgatoryNewImage.SetActive(false);
                        purgatoryCountText.text = PublicHolder.Instance.GlobalData.purgatoryCount.ToString();
                    }
                    #endregion
                    break;





                #endregion
                // Codes -1 and -2 open the force-quit prefab with hint 0 or 1 and pass the code
                // along.
                case -1:
                    #region
                    //Account Has already been login
                    GenForceQuit(0, -1);
                    #endregion
                    break;
                case -2:
                    #region
                    //Account has banned
					GenForceQuit(1, -2);
                    #endregion
                    break;
                case -3:
                    #region
                    //您的菠萝锤子数量不足
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInBtnManager[0], 2f);
                    // With -3 the weapon selection is reset to 0, so the next start request sends
                    // no weapon.
                    PublicHolder.Instance.GlobalData.iWeaponIndex = 0;
                    #endregion
                    break;
                case -4:
                    #region
                    //您的 翻 团数量不足
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInBtnManager[1], 2f);
                    // With -4 the fan tuan selection is reset and its display refreshed.
                    PublicHolder.Instance.GlobalData.iFanTuanIndex = 0;
                    ShowFanTuan();
                    #endregion
                    break;
                case -5:
                    #region
                    //您的灵魂不足
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInBtnManager[2], 2f);
                    // The energy reply for -5 sits in columns 1 and 2, not in columns 2 and 3 as
                    // in the success row. The buy-energy panel then opens.
                    PublicHolder.Instance.GlobalData.Energy.Reset(tab.Value[0][1], tab.Value[0][2]);
                    ShowBuyEnergy();
                    #endregion
                    break;
                case -6:
                    {
                        // Codes -6 and -7 only show a message. Any code not listed here shows
                        // nothing, and the 2 s lock runs out.
                        CSReceiveRewardDialog.Instance.ShowReceivedWord("PVP Data Not Matched!", 2f);
                        break;
                    }
                case -7:
                    {
                        CSReceiveRewardDialog.Instance.ShowReceivedWord("参加炼狱模式场次已达上限!", 2f);
                        break;
                    }
            }
        }
    }

    public void GenForceQuit(int _idx, int _errorCode)
    {
        // Each call creates a new force-quit panel and gives its CSForceQuit the hint index and
        // the error code.
        GameObject TheForceQuit = (GameObject)Instantiate(ObjForceQuit);
        TheForceQuit.GetComponent<CSForceQuit>().iForceHint = _idx;
        TheForceQuit.GetComponent<CSForceQuit>().ErrorCode = _errorCode;
    }

    /// <summary>
    /// Nina  read to play
    /// </summary>
    void NinjaReadyToPlay()
    {
        // Schedules the jump-to-play timeline: the colour change and sword sound after 0.4 s, the
        // jump sound after 1.9 s, and the Update jump sequence after 2 s.
        PublicHolder.Instance.GlobalData.isUpdateMessage = true;
        // The ninja is parented to the main camera for the jump. GamePlay later moves it to the
        // camera's parent.
        TrNinja.parent = Camera.mainCamera.transform;
        csNinja.NinjaAnim.animation.Stop();
        csNinja.NinjaAnim.animation.Play("op");
        // Each scheduled call is cancelled before it is scheduled again, so repeated calls never
        // stack duplicate timers.
        CancelInvoke("PlayNinjaJumpAudio");
        CancelInvoke("NinjaJumpToPlay");
        CancelInvoke("MenuSceneChangeColor");
        Invoke("PlayNinjaJumpAudio", 1.9f);
        Invoke("NinjaJumpToPlay", 2);
        Invoke("MenuSceneChangeColor", 0.4f);
        // In Normal mode the upper and lower menu halves slide 200 units off screen in 0.5 s, and
        // the lower tween's oncomplete calls DeactiveMenu1.
        if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Normal)
        {
            iTween.Stop(TrMenu_1D.gameObject);
            iTween.Stop(TrMenu_1U.gameObject);
            iTween.MoveTo(TrMenu_1U.gameObject, iTween.Hash("y", 200, "time", 0.5f, "islocal", true));
            iTween.MoveTo(TrMenu_1D.gameObject, iTween.Hash("y", -200, "time", 0.5f, "islocal", true,
                "oncomplete", "DeactiveMenu1", "oncompletetarget", this.gameObject));
        }
    }

    void MenuSceneChangeColor()
    {
        CSAudioControl.singleAudio.PlayAu_ShowSword();
        csNinja.NormalChangeToColor();
    }

    /// <summary>
    /// Plays the ninja jump audio.
    /// </summary>
    void PlayNinjaJumpAudio()
    {
        CSAudioControl.singleAudio.PlayAU_OPJump();
    }

    void NinjaJumpToPlay()
    {
        // Starts the Update sequence at its first phase (the rise). The smoke is parented to the
        // menu so it moves with the menu shake.
        isNinjaJumpToPlay = true;
        isNinjaJumpUp = true;
        GameObject smoke = (GameObject)Instantiate(ObjJumpSmoke, TrNinjaPos_Menu.position + new Vector3(-7f, -5f, 0f), Quaternion.identity);
        // The smoke is spawned slightly left of and below the menu ninja point.
        smoke.transform.parent = TrMenu.transform;
    }

    public void NinjaJumpToPlayPVP()
    {
        // Stops only the first two phases. The later phase flags are left as they are.
        isNinjaJumpToPlay = false;
        isNinjaJumpUp = false;
    }

    /// <summary>
    /// Start game
    /// </summary>
    public void GamePlay()
    {
        // Runs as the oncomplete of the fade to black that ends the jump. It places the ninja for
        // the run at (-150, 150) with scale 0.3, under the camera's parent, and hands control to
        // csNinja.PlayTheGame.
        isBtnNotWork = false;
        PublicHolder.Instance.GlobalData.isUICameraMove = false;
        TrNinja.parent = Camera.mainCamera.transform.parent;
        TrNinja.position = new Vector3(-150f, 150f, TrNinja.position.z);
        TrNinja.localScale = Vector3.one * 0.3f;
        csNinja.PlayTheGame();
        DisableTrailRender();
        CSAudioControl.singleAudio.Au_Main.Stop();
    }

    /// <summary>
    /// Clicks the pause button.
    /// </summary>
    public void ClickPauseBtn()
    {
        // In Tutorial mode the current time scale is saved, because GameResume restores it instead
        // of setting 1. The tutorial overlay's renderer is hidden while paused.
        if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Tutorial)
        {

            preTimeScale = Time.timeScale;
            csNinja.csTutorialHint.theBlack.renderer.enabled = false;
        }
        // isGamePause is set before time is frozen. Other code reads it to tell the pause screen
        // from normal play.
        isGamePause = true;
        CSAudioControl.singleAudio.StopBGMusic(false);
        PublicHolder.Instance.GlobalData.EnableBtnCountDown(0.2f);
        // The tween ignores time scale because GamePause sets Time.timeScale to 0 a few lines
        // later, and a scaled tween would freeze there.
        iTween.ScaleTo(this.Btn_pause, iTween.Hash("scale", Vector3.zero, "time", (0.1f), "ignoretimescale", true));
        ObjResume.SetActive(true);
        ObjResume.GetComponent<CSOnEnable>().Show();
        csNinja.csEnemy.ShowDistance();
        theBlack.SetActive(true);
        iTween.Stop(theBlack);
        // The overlay darkens to 0.6 alpha. Any running overlay tween was stopped first, so an
        // earlier fade cannot override this one.
        iTween.ColorTo(theBlack, iTween.Hash("a", 0.6f, "time", (0.05f), "ignoretimescale", true));

       
        GamePause();
        // The home button is hidden in Battle and RealTimePVP and shown in every other mode.
        if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Battle || PublicHolder.Instance.GlobalData.theGameMode == GameMode.RealTimePVP)
        {
            TrBtnHome.localScale = Vector3.zero;
        }
        else
        {
            TrBtnHome.localScale = Vector3.one;
        }
    }

    void GamePause()
    {
        // Movement buttons are hidden only in operation mode 0 and outside the tutorial.
        // GameResume shows them again under a similar rule.
        if (PublicHolder.Instance.GlobalData.iOperationMode == 0
            && PublicHolder.Instance.GlobalData.theGameMode != GameMode.Tutorial)
        {
            csNinja.HideMovtionBtns();
        }
        // PauseCount counts pauses. prePauseTime marks the start of this pause for GameResume.
        Time.timeScale = 0f;
        csNinja.PauseCount++;
        prePauseTime = Time.realtimeSinceStartup;
    }
    
    
    /// <summary>
    /// Clicks the resume button.
    /// </summary>
    public void ClickResumeBtn()
    {
        // Resume does not unpause at once. It restarts the countdown at "3", and Update's
        // real-time check ends it in GameResume.
        PublicHolder.Instance.GlobalData.EnableBtnCountDown(5f);
        // A pending GamePause invoke is cancelled so it cannot freeze the game again during or
        // after the countdown.
        CancelInvoke("GamePause");
        STCountDownNumber.Text = "3";
        STCountDownNumber.transform.localScale = Vector3.one;
        if (ObjResume.activeSelf)
        {
            ObjResume.GetComponent<CSOnEnable>().Hide();
        }
        // The countdown timer starts now, so "3" stays up for 0.8 s.
        isCountDown = true;
        flCountDownTime = Time.realtimeSinceStartup;
    }

    void GameResume()
    {
        csNinja.csEnemy.HideDisMark();
        // The added pause time includes the countdown. For example, 10 s on the pause screen plus
        // about 2.4 s of countdown adds about 12.4 s.
        csNinja.PauseTime += Time.realtimeSinceStartup - prePauseTime;
        isGamePause = false;
        PublicHolder.Instance.GlobalData.isBtnClick = false;
        // Tutorial mode gets its saved time scale back and its overlay shown again. Every other
        // mode resumes at 1.
        if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Tutorial)
        {
            Time.timeScale = preTimeScale;
            csNinja.csTutorialHint.theBlack.renderer.enabled = true;
        }
        else
        {
            Time.timeScale = 1f;
        }
        // Movement buttons come back only in operation mode 0 and when the ninja is not on a
        // dragon.
        if (PublicHolder.Instance.GlobalData.iOperationMode == 0 && !CSNinja.singleNinja.isOnDragon())
        {
            csNinja.EnlargeMovtionBtns();
        }
        // When a continue board is open, its 10-unit countdown starts and the overlay stays.
        // Otherwise the overlay is cleared at once and the background music resumes.
        if (csNinja.theContinueBoard != null)
        {
            csNinja.theContinueBoard.GetComponent<CSContinueNinjaLogic>().StartCountDown(10);
        }
        else
        {
            // The overlay colour is set straight to fully clear and the overlay deactivated, with
            // no fade.
            theBlack.renderer.material.color = Vector4.zero;
            TheBlackaTo0();
            CSAudioControl.singleAudio.PlayBGWhenContinue();
        }
        Btn_pause.transform.localScale = Vector3.one;
        Invoke("EmptyCountDownWord", 0.5f);
    }

    /// <summary>
    /// Empty the countdown word.
    /// </summary>
    void EmptyCountDownWord()
    {
        STCountDownNumber.transform.localScale = Vector3.zero;
    }

    void TheBlackaTo0()
    {
        theBlack.SetActive(false);
    }

    void ClickContinueBtn()
    {
        csNinja.ContinueGame();
    }

    void ClickScreenShotTest()
    {
        // Once the index is above 2 no more captures start. Each accepted call resets it to 1 and
        // starts the DoScreenShot coroutine by name.
        if (intSCIndex > 2)
        {
            return;
        }
        intSCIndex = 1;
        StartCoroutine("DoScreenShot");
    }

    void ClickMenuToStoreBtn()
    {
        if (isBtnNotWork)
        {
            return;
        }
        // The overlay fades in over 0.5 s. MenuStoreShow runs when the fade completes, hides the
        // menu, and fades the overlay back out after a 0.3 s delay.
        theBlack.SetActive(true);
        iTween.ColorTo(theBlack, iTween.Hash("a", 1, "time", (.5f), "oncomplete", "MenuStoreShow", "oncompletetarget", this.gameObject));
    }

    void MenuStoreShow()
    {
        TrMenu.gameObject.SetActive(false);
        TrMenu.localPosition = new Vector3(0f, 0f, 20f);
        csNinja.NinjaAnim.animation.Play("run");
        iTween.ColorTo(theBlack, iTween.Hash("a", 0, "time", (.3f), "delay", 0.3f, "oncomplete", "TheBlackaTo0", "oncompletetarget", this.gameObject));
    }

    /// <summary>
    /// Click end scene to menu
    /// </summary>
    public void ClickEndSceneToMenu()
    {
        if (isBtnNotWork)
        {
            return;
        }
        print("click end scene to menu");
        // A 1 s lock, and the menu state is set before the fade, so Update's menu branch is
        // already active when the menu appears.
        DisableBtn(1f);
        theBlack.SetActive(true);
        iTween.Stop(theBlack);
        PublicHolder.Instance.GlobalData.theGameState = GameState.GameMenu;
        // The fade ignores time scale, so it also runs if the game ended while time was slowed.
        iTween.ColorTo(theBlack, iTween.Hash("a", 1, "time", (.5f), "ignoretimescale", true, "oncomplete", "EndSceneMenuShow", "oncompletetarget", this.gameObject));
        showNinjaWarEntry();
    }

    public void EndSceneMenuShow()
    {
        print(" end scene menu show");
        // Order matters: game state is reset and the menu shown before the ninja is placed at the
        // menu.
        csNinja.GameOverInitial();
        ShowMenu1();
        csNinja.FinalScoreBoardHide();
        csNinja.NinjaAtMenu();
        TrMenu.gameObject.SetActive(true);
        TrMenu.localPosition = new Vector3(0f, 0f, 20f);
        iTween.Stop(theBlack);
        // Clearing these flags makes the rank and friend lists rebuild the next time they are
        // needed.
        CSNinja.singleNinja.hasInitRankList = false;
        CSNinja.singleNinja.hasInitFriendList = false;
        // The overlay fades out over 0.1 s, then UpdateRankCompetition deactivates it and
        // refreshes the ranking.
        iTween.ColorTo(theBlack, iTween.Hash("a", 0, "time", (.1f), "oncomplete", "UpdateRankCompetition", "oncompletetarget", this.gameObject));
        // After a Battle run, any earlier war-end panel is destroyed and a new one created.
        if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Battle)
        {
            if (TheNinjaWarsEnd != null)
            {
                Destroy(TheNinjaWarsEnd);
            }
            TheNinjaWarsEnd = (GameObject)Instantiate(ObjNinjaWarsEnd);
        }
    }

    void UpdateRankCompetition()
    {
        TheBlackaTo0();
        // The ranking refresh is skipped while global data has to be initialised again.
        if (!PublicHolder.Instance.GlobalData.IsNeedInitAgain)
        {
            csNinja.UpdateRankCompetition();
        }
    }

    void MoveScrollList()
    {
        // Runs 0.1 s after UpdateOpenItemAndStartBtn. It resets the open-items list to the top and
        // refreshes the coin and jade labels.
        scrollListOpenItems.ScrollListTo(0f);
        UpdateMoneyView();
    }

    public void ClickResumeSceneToMenu()
    {
        // Leaves a paused run for the menu. The cloud effect of a background change and the
        // tutorial hint are switched off first.
        if (CSNinja.isChangingBG)
        {
            csNinja.ObjCloud.GetComponent<CSCloudControl>().DisableCloud();
        }
        if (csNinja.csTutorialHint != null)
        {
            csNinja.csTutorialHint.gameObject.SetActive(false);
        }

        csNinja.GameOverInitial();
        PublicHolder.Instance.GlobalData.theGameState = GameState.GameMenu;
        // Time goes back to 1 before any later scaled tweens run. The fade itself ignores time
        // scale and calls ResumeSceneToMenu when it ends.
        Time.timeScale = 1f;
        Btn_pause.transform.localScale = Vector3.one;
        ObjResume.GetComponent<CSOnEnable>().Hide();
        theBlack.SetActive(true);
        iTween.Stop(theBlack);
        iTween.ColorTo(theBlack, iTween.Hash("a", 1, "time", (.5f), "ignoretimescale", true, "oncomplete", "ResumeSceneToMenu", "oncompletetarget", this.gameObject));
        CSNinja.singleNinja.hasInitRankList = false;
        CSNinja.singleNinja.hasInitFriendList = false;
        STCountDownNumber.transform.localScale = Vector3.zero;
        isCountDown = false;
        showNinjaWarEntry();
    }

    public void ResumeSceneRealPvp()
    {
        // Does the same cleanup as ClickResumeSceneToMenu but starts no fade and schedules no
        // follow-up. The overlay is only activated and its tween stopped.
        if (CSNinja.isChangingBG)
        {
            csNinja.ObjCloud.GetComponent<CSCloudControl>().DisableCloud();
        }
        if (csNinja.csTutorialHint != null)
        {
            csNinja.csTutorialHint.gameObject.SetActive(false);
        }

        csNinja.GameOverInitial();
        PublicHolder.Instance.GlobalData.theGameState = GameState.GameMenu;
        Time.timeScale = 1f;
        Btn_pause.transform.localScale = Vector3.one;
        ObjResume.GetComponent<CSOnEnable>().Hide();
        theBlack.SetActive(true);
        iTween.Stop(theBlack);
        CSNinja.singleNinja.hasInitRankList = false;
        CSNinja.singleNinja.hasInitFriendList = false;
        STCountDownNumber.transform.localScale = Vector3.zero;
        isCountDown = false;
    }

    public void ResumeSceneMoreRealPvp()
    {
        // Like the method above, but it also clears IsMoveScene and goes straight to
        // ResumeSceneToRealPvpMenu without waiting for a fade.
        csNinja.GameOverInitial();
        PublicHolder.Instance.GlobalData.IsMoveScene = false;
        PublicHolder.Instance.GlobalData.theGameState = GameState.GameMenu;
        Time.timeScale = 1f;
        Btn_pause.transform.localScale = Vector3.one;
        ObjResume.GetComponent<CSOnEnable>().Hide();
        ResumeSceneToRealPvpMenu();
        CSNinja.singleNinja.hasInitRankList = false;
        CSNinja.singleNinja.hasInitFriendList = false;
        STCountDownNumber.transform.localScale = Vector3.zero;
        isCountDown = false;       
    }

    /// <summary>
    /// Resume scene to menu + title exm check
    /// </summary>
    void ResumeSceneToRealPvpMenu()
    {       
        // While a title exam is pending, the menu root is hidden and the title prefab opened
        // instead.
        if (PublicHolder.Instance.GlobalData.isTitleExam)
        {
            TrMenu_1D.transform.parent.gameObject.SetActive(false);
            Instantiate(ObjNinjaTitle);
        }
        
        Time.timeScale = 1f;
        ShowMenu1();
        // The war interface is reopened as part of returning from real-time PVP.
        OnClickNinjaWars();
        csNinja.NinjaAtMenu();
        TrMenu.gameObject.SetActive(true);
        TrMenu.localPosition = new Vector3(0f, 0f, 20f);
        iTween.ColorTo(theBlack, iTween.Hash("a", 0, "time", (.3f), "ignoretimescale", true, "oncomplete", "TheBlackaTo0", "oncompletetarget", this.gameObject));
        // The ranking is refreshed only once the new-weapon guide is finished, and not while
        // global data needs to be initialised again.
        if (PublicHolder.Instance.GlobalData.isNewWeaponFinish)
        {
            CSNinja.singleNinja.hasInitRankList = false;
            CSNinja.singleNinja.hasInitFriendList = false;
            if (!PublicHolder.Instance.GlobalData.IsNeedInitAgain)
            {
                csNinja.UpdateRankCompetition();
            }
        }
        // This runs after OnClickNinjaWars, so the Battle mode set there is replaced by Normal
        // here.
        PublicHolder.Instance.GlobalData.theGameMode = GameMode.Normal;
        
    }

    void ResumeSceneToMenu()
    {
        // Target of the fade started in ClickResumeSceneToMenu. It rebuilds the first menu, places
        // the ninja and fades the overlay out.
        if (PublicHolder.Instance.GlobalData.isTitleExam)
        {

            TrMenu_1D.transform.parent.gameObject.SetActive(false);
            Instantiate(ObjNinjaTitle);
        }

        Time.timeScale = 1f;
        ShowMenu1();
        csNinja.NinjaAtMenu();
        TrMenu.gameObject.SetActive(true);
        TrMenu.localPosition = new Vector3(0f, 0f, 20f);
        iTween.ColorTo(theBlack, iTween.Hash("a", 0, "time", (.3f), "ignoretimescale", true, "oncomplete", "TheBlackaTo0", "oncompletetarget", this.gameObject));
        if (PublicHolder.Instance.GlobalData.isNewWeaponFinish)
        {
            CSNinja.singleNinja.hasInitRankList = false;
            CSNinja.singleNinja.hasInitFriendList = false;
            if (!PublicHolder.Instance.GlobalData.IsNeedInitAgain)
            {
                csNinja.UpdateRankCompetition();
            }
        }
        // Every return to the menu by this path leaves the game in Normal mode.
        PublicHolder.Instance.GlobalData.theGameMode = GameMode.Normal;
    }

    void PlayStandAnim()
    {
        csNinja.NinjaAnim.animation.Play("stand");
    }

    /// <summary>
    /// Updates the money.
    /// </summary>
    void UpdateMoneyView()
    {
        // Refreshes the coin and jade labels from the bank.
        csNinja.UpdateCoinNum();
        csNinja.UpdateJadeNum();
    }

    void ClickNormalNextBtn()
    {
        if (isBtnNotWork)
        {
            return;
        }
        // Choosing the next step of the classic path sets Classicality and Normal before menu 2 is
        // shown, so SetPlayButton picks the normal play button.
        DisableBtn(0.5f);
        PublicHolder.Instance.GlobalData.playGameMode = PlayGameMode.Classicality;
        PublicHolder.Instance.GlobalData.theGameMode = GameMode.Normal;
        hideNinjaWarEntry();
        ShowMenu2Items();
        if (PublicHolder.Instance.GlobalData.isNewWeaponGuide)
        {
            // The new-weapon guide is shown 0.8 s later, while the menu 2 tweens are still moving.
            Invoke("ShowGuide", 0.8f);
        }
    }

    void ShowGuide()
    {
        // Uses the third guide entry with the dragon defence attack step.
        CSNinja.singleNinja.ShowNewWeaponGuide(CSNinja.singleNinja.AllNewWeaponGuides[2], (int)CSNinja.NewWeaponGuideIndex.DragonDefenceAttack);
    }

    public void ClickWindNextBtn()
    {
        if (isBtnNotWork)
        {
            return;
        }
        // The unlock and first-entry checks are skipped in real-time PVP.
        if (PublicHolder.Instance.GlobalData.theGameMode != GameMode.RealTimePVP)
        {

            // Below 500000 total best score, the unlock prefab opens and the click stops here. The
            // "isSpeedModeOpen" mark is still stored, which stops the "new" logo from showing for
            // the not-yet-opened case.
            if (!CheckIfUnlockSpeedMode())
            {
                CSDataTool.Instance.SetString("isSpeedModeOpen", "1");
                Instantiate(ObjUnlockSpeedMode);
                PublicHolder.Instance.GlobalData.isEnterPVP = false;
                return;
            }
            else if (CSDataTool.Instance.GetString("isEnterSpeedMode", "0") == "0")
            {
                // First click after unlocking: the intro prefab opens and the click stops. The
                // next click reaches the code below, because both marks are now "1".
                CSDataTool.Instance.SetString("isEnterSpeedMode", "1");
                CSDataTool.Instance.SetString("isSpeedModeOpen", "1");

                Instantiate(ObjOpenSpeedMode);
                return;
            }
        }
        // Speed mode is selected. When coming from the PVP side, the menu is rebuilt with
        // background 20 and the war panels are hidden; otherwise the mode goes back to Normal.
        DisableBtn(0.5f);
        PublicHolder.Instance.GlobalData.playGameMode = PlayGameMode.Speed;

        if (PublicHolder.Instance.GlobalData.isEnterPVP)
        {
            singleBtnManager.ShowMenu2Items();
            CSNinja.singleNinja.InitGameBG(20, true);
            singleBtnManager.hideNinjaWarInterface();
            singleBtnManager.hideNinjaWarEntry();
        }
        else
        {
            PublicHolder.Instance.GlobalData.theGameMode = GameMode.Normal;
            hideNinjaWarEntry();
            ShowMenu2Items();
        }
        PublicHolder.Instance.GlobalData.isEnterPVP = false;
    }

    /// <summary>
    /// Check wind mode
    /// </summary>
    /// <returns><c>true</c>, if if unlock speed mode was checked, <c>false</c> otherwise.</returns>
    bool CheckIfUnlockSpeedMode()
    {
        // The same 500000 threshold is used in CheckIfClickSpeedMode.
        return PublicHolder.Instance.GlobalData.totalBestScore >= 500000;
    }

    public void ClickPurgatoryModeBtn()
    {
        if (isBtnNotWork)
        {
            return;
        }
        // With no purgatory runs left a message shows and nothing changes, apart from clearing
        // isEnterPVP.
        if (PublicHolder.Instance.GlobalData.purgatoryCount <= 0)
        {
            CSReceiveRewardDialog.Instance.ShowReceivedWord("参加炼狱模式场次已达上限!", 2f);
            PublicHolder.Instance.GlobalData.isEnterPVP = false;
            return;
        }
        DisableBtn(0.5f);

        // Purgatory is always selected. theGameMode is set to Normal only when not entering from
        // the PVP side.
        PublicHolder.Instance.GlobalData.playGameMode = PlayGameMode.Purgatory;
        if (PublicHolder.Instance.GlobalData.isEnterPVP)
        {

        }
        else
        {
            PublicHolder.Instance.GlobalData.theGameMode = GameMode.Normal;
        }

        // The day of the year is stored as text. The first click on a new day shows the entrance
        // prefab and returns, and a click on the same day enters at once. For example, a stored
        // "44" on day 45 shows the prefab and stores "45".
        System.DateTime now = System.DateTime.Now;
        string enterPurgatoryMode = now.DayOfYear.ToString();

        if (CSDataTool.Instance.GetString("isEnterPurgatoryMode", "0") != enterPurgatoryMode)
        {
            CSDataTool.Instance.SetString("isEnterPurgatoryMode", enterPurgatoryMode);
            Instantiate(ObjPurgatoryModeEntrance);
            return;
        }
        else
        {
            EnterPurgatoryMode();
        }
        PublicHolder.Instance.GlobalData.isEnterPVP = false;
    }

    public void EnterPurgatoryMode()
    {
        // Hides the war entry and shows menu 2. In Battle mode the background is also reset to 20
        // and the war interface closed.
        hideNinjaWarEntry();
        ShowMenu2Items();
        singleBtnManager.ShowMenu2Items();
        if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Battle)
        {
            CSNinja.singleNinja.InitGameBG(20, true);
            hideNinjaWarInterface();
        }
        hideNinjaWarEntry();
    }

    /// <summary>
    /// First menu
    /// </summary>
    public void ShowMenu1Items()
    {
        // Moves the menu to its first layout, mirroring ShowMenu2Items.
        CSAudioControl.singleAudio.PlayAu_UIChangeRankTab();
        CheckMenuNewLogoState();
        TrMenu_1D.gameObject.SetActive(true);

        TrAllMenu1Up.gameObject.SetActive(true);

        // Tweens on the six moving parts are stopped before new ones start, so a half-finished
        // switch between the two layouts cannot fight this one.
        iTween.Stop(TrAllMenu2Up.gameObject);
        iTween.Stop(TrAllMenu1Up.gameObject);
        iTween.Stop(TrBackToMenu1.gameObject);
        iTween.Stop(TrBtnNext.gameObject);
        iTween.Stop(TrBtnPlay.gameObject);
        iTween.Stop(TrMissionLogo.gameObject);

        // Menu 2's upper row slides to x 300 and is deactivated when it arrives. Menu 1's upper
        // row slides in to x 0 after 0.2 s.
        iTween.MoveTo(TrAllMenu2Up.gameObject, iTween.Hash("x", 300, "time", 0.5f, "islocal", true,
            "oncomplete", "DeactiveMenu2Up", "oncompletetarget", this.gameObject));
        iTween.MoveTo(TrAllMenu1Up.gameObject, iTween.Hash("x", 0, "time", 0.5f, "delay", 0.2f, "islocal", true));

        iTween.MoveTo(TrBackToMenu1.gameObject, iTween.Hash("x", -300, "time", 0.5f, "islocal", true));
        // The Next button rises to y -95 after 0.5 s, the Play button drops to y -200, the back
        // button leaves to x -300 and the mission logo goes to x -33.
        iTween.MoveTo(TrBtnNext.gameObject, iTween.Hash("y", -95, "time", 0.5f, "delay", 0.5f, "islocal", true));
        iTween.MoveTo(TrBtnPlay.gameObject, iTween.Hash("y", -200, "time", 0.5f, "islocal", true));
        iTween.MoveTo(TrMissionLogo.gameObject, iTween.Hash("x", -33, "islocal", true, "time", 0.3f));

        // The war entry slides back in after a 0.5 s delay.
        showNinjaWarEntry();

    }

    void SetPlayButton()
    {
        // All three play buttons are turned off first, so exactly one stays on: Speed, Purgatory,
        // or normal for any other play mode.
        TrPlayBtn_Normal.gameObject.SetActive(false);
        TrPlayBtn_Speed.gameObject.SetActive(false);
        TrPlayBtn_Purgatory.gameObject.SetActive(false);
        if (PublicHolder.Instance.GlobalData.playGameMode == PlayGameMode.Speed)
        {
            TrPlayBtn_Speed.gameObject.SetActive(true);
        }
        else if (PublicHolder.Instance.GlobalData.playGameMode == PlayGameMode.Purgatory)
        {
            TrPlayBtn_Purgatory.gameObject.SetActive(true);
        }
        else
        {
            TrPlayBtn_Normal.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// Menu2 items show
    /// </summary>
    public void ShowMenu2Items()
    {
        // Moves the menu to its second layout: menu 1's upper row leaves, menu 2's comes in, the
        // back button comes in after 0.5 s, Play rises to y -95 and Next drops to y -200.
        SetPlayButton();
        CSAudioControl.singleAudio.PlayAu_UIChangeRankTab();
        TrMenu_1D.gameObject.SetActive(true);

        TrAllMenu2Up.gameObject.SetActive(true);

        iTween.Stop(TrAllMenu1Up.gameObject);
        iTween.Stop(TrAllMenu2Up.gameObject);
        iTween.Stop(TrBackToMenu1.gameObject);
        iTween.Stop(TrBtnNext.gameObject);
        iTween.Stop(TrBtnPlay.gameObject);
        iTween.Stop(TrMissionLogo.gameObject);



        iTween.MoveTo(TrAllMenu1Up.gameObject, iTween.Hash("x", 300, "time", 0.5f, "islocal", true,
            "oncomplete", "DeactiveMenu1Up", "oncompletetarget", this.gameObject));
        iTween.MoveTo(TrAllMenu2Up.gameObject, iTween.Hash("x", 0, "time", 0.5f, "delay", 0.2f, "islocal", true));
        iTween.MoveTo(TrBackToMenu1.gameObject, iTween.Hash("x", -150, "time", 0.5f, "delay", 0.5f, "islocal", true));

        iTween.MoveTo(TrBtnNext.gameObject, iTween.Hash("y", -200, "time", 0.5f, "islocal", true));
        iTween.MoveTo(TrBtnPlay.gameObject, iTween.Hash("y", -95, "time", 0.5f, "islocal", true));
        iTween.MoveTo(TrMissionLogo.gameObject, iTween.Hash("x", 0, "islocal", true, "time", 0.3f));

        // After the layout, the view, the open items, the purchase price and the fan tuan display
        // are all refreshed to match the chosen mode.
        csNinja.UpdateMenu2View();

        UpdateOpenItemAndStartBtn();

        ShowBuyOpenItemState();
        ShowFanTuan();
    }
	/// <summary>
	/// Menu3 items show
	/// </summary>
	public void ShowMenu3Items()
	{
		// Like ShowMenu2Items, but TrMenu_1D is not activated and menu 2's upper row is only
		// activated, without being tweened to x 0.
		SetPlayButton();
		CSAudioControl.singleAudio.PlayAu_UIChangeRankTab();
		
		TrAllMenu2Up.gameObject.SetActive(true);
		
		iTween.Stop(TrAllMenu1Up.gameObject);
		iTween.Stop(TrAllMenu2Up.gameObject);
		iTween.Stop(TrBackToMenu1.gameObject);
		iTween.Stop(TrBtnNext.gameObject);
		iTween.Stop(TrBtnPlay.gameObject);
		iTween.Stop(TrMissionLogo.gameObject);
		
		
		
		iTween.MoveTo(TrAllMenu1Up.gameObject, iTween.Hash("x", 300, "time", 0.5f, "islocal", true,
		                                                   "oncomplete", "DeactiveMenu1Up", "oncompletetarget", this.gameObject));
		iTween.MoveTo(TrBackToMenu1.gameObject, iTween.Hash("x", -150, "time", 0.5f, "delay", 0.5f, "islocal", true));
		
		iTween.MoveTo(TrBtnNext.gameObject, iTween.Hash("y", -200, "time", 0.5f, "islocal", true));
		iTween.MoveTo(TrBtnPlay.gameObject, iTween.Hash("y", -95, "time", 0.5f, "islocal", true));
		iTween.MoveTo(TrMissionLogo.gameObject, iTween.Hash("x", 0, "islocal", true, "time", 0.3f));
		
		csNinja.UpdateMenu2View();
		
		UpdateOpenItemAndStartBtn();
		
		ShowBuyOpenItemState();
		ShowFanTuan();
	}

    void DeactiveMenu1Up()
    {
        // oncomplete target of the tween that moves menu 1's upper row out.
        TrAllMenu1Up.gameObject.SetActive(false);
    }

    public void ClickBackToMenu()
    {
        print("back1++++++++++++++++++");
        print("back2++++++++++++++++++");
        // This handler sets a 0.5 s lock without checking the lock first.
        DisableBtn(0.5f);
        // Battle and RealTimePVP return to the war interface. Every other mode returns to menu 1
        // with the war entry.
        if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Battle)
        {
            Debug.Log("the game mode is " + PublicHolder.Instance.GlobalData.theGameMode);
            showNinjaWarInterface();
        }
        else if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.RealTimePVP)
        {
            Debug.Log("the game mode is " + PublicHolder.Instance.GlobalData.theGameMode);
            showNinjaWarInterface();
        }
        else
        {
            Debug.Log("the game mode is " + PublicHolder.Instance.GlobalData.theGameMode);
            showNinjaWarEntry();
            ShowMenu1Items();
        }
    }


    public void ShowMenu1()
    {
        // The menu root is reactivated and shown, and the upper and lower halves slide back to y 0
        // after 0.2 s.
        TrMenu_1D.transform.parent.gameObject.SetActive(true);
        TrMenu_1D.transform.parent.gameObject.GetComponent<CSOnEnable>().Show();

        iTween.Stop(TrMenu_1U.gameObject);
        iTween.Stop(TrMenu_1D.gameObject);
        iTween.Stop(TrAllMenu1Up.gameObject);
        iTween.Stop(TrAllMenu2Up.gameObject);


        iTween.MoveTo(TrMenu_1U.gameObject, iTween.Hash("y", 0, "time", 0.5f, "delay", 0.2f, "islocal", true));
        iTween.MoveTo(TrMenu_1D.gameObject, iTween.Hash("y", 0, "time", 0.5f, "delay", 0.2f, "islocal", true));

        TrAllMenu1Up.gameObject.SetActive(true);
        // Unlike ShowMenu1Items, these parts are snapped to their menu 1 positions with no tween,
        // so the menu appears already laid out.
        TrAllMenu1Up.localPosition = new Vector3(0f, TrAllMenu1Up.localPosition.y, TrAllMenu1Up.localPosition.z);
        TrAllMenu2Up.localPosition = new Vector3(300f, TrAllMenu2Up.localPosition.y, TrAllMenu2Up.localPosition.z);

        TrBackToMenu1.localPosition = new Vector3(-300f, TrBackToMenu1.localPosition.y, TrBackToMenu1.localPosition.z);

        TrMissionLogo.localPosition = new Vector3(-33f, TrMissionLogo.localPosition.y, TrMissionLogo.localPosition.z);
        TrBtnNext.localPosition = new Vector3(TrBtnNext.localPosition.x, -95f, TrBtnNext.localPosition.z);
        TrBtnPlay.localPosition = new Vector3(TrBtnPlay.localPosition.x, -200f, TrBtnPlay.localPosition.z);

        CheckMenuNewLogoState();

        showNinjaWarEntry();
        // Any open school panel is destroyed when menu 1 is rebuilt.
        if (theSchool != null)
        {
            Destroy(theSchool);
        }
    }

    void DeactiveMenu2Up()
    {
        // oncomplete target of the tween that moves menu 2's upper row out.
        TrAllMenu2Up.gameObject.SetActive(false);
    }

    public void HideMenu1()
    {
        // Slides the halves out as in NinjaReadyToPlay. DeactiveMenu1 hides the root after the
        // lower tween.
        iTween.Stop(TrMenu_1U.gameObject);
        iTween.Stop(TrMenu_1D.gameObject);
        iTween.MoveTo(TrMenu_1U.gameObject, iTween.Hash("y", 200, "time", 0.5f, "islocal", true));
        iTween.MoveTo(TrMenu_1D.gameObject, iTween.Hash("y", -200, "time", 0.5f, "islocal", true,
            "oncomplete", "DeactiveMenu1", "oncompletetarget", this.gameObject));
    }

    public void ShowFanTuan()
    {
        // The fan tuan shows, tinted grey, when an item is selected or energy remains. With no
        // item and no energy it is hidden.
        if (PublicHolder.Instance.GlobalData.iFanTuanIndex != 0 || PublicHolder.Instance.GlobalData.Energy.Energy > 0)
        {
            PSFanTuan.transform.localScale = Vector3.one;
            PSFanTuan.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        else
        {
            PSFanTuan.transform.localScale = Vector3.zero;
        }

        // The sprite frame follows the selected index. Index 0 is the no-item frame.
        PSFanTuan.DoAnim(PublicHolder.Instance.GlobalData.iFanTuanIndex);

        if (PublicHolder.Instance.GlobalData.iFanTuanIndex != 0)
        {
            TrFanTuanAdd.localScale = Vector3.one;
            // The bonus text is word entry index + 3. For example, index 2 reads
            // StrWordsInBtnManager[5].
            STFanTuanAdd.Text = PublicHolder.Instance.WordsInNinja.StrWordsInBtnManager[PublicHolder.Instance.GlobalData.iFanTuanIndex + 3];
        }
        else
        {
            TrFanTuanAdd.localScale = Vector3.zero;
        }
    }

    public void UpdateOpenItemAndStartBtn()
    {
        // The list scroll and money refresh run 0.1 s later, after the open-item view has been
        // rebuilt.
        Invoke("MoveScrollList", 0.1f);
        csNinja.UpdateOpenItemView();
    }

    void DeactiveMenu1()
    {
        // Hides the menu root only if it is still active, so calling this twice does no harm.
        if (TrMenu_1D.transform.parent.gameObject.activeSelf)
        {
            TrMenu_1D.transform.parent.gameObject.GetComponent<CSOnEnable>().Hide();
        }
    }

    #region Menu New logo
    /// <summary>
    /// Checks the menu new logo state.
    /// </summary>
    public void CheckMenuNewLogoState()
    {
        // Logo 2 shows and the feed badge hides while "DragonNewSatan" is still "0" and
        // DragonList[5] is locked. Otherwise the badge shows and the logo hides.
        string strSatan = CSDataTool.Instance.GetString("DragonNewSatan", "0");
        if ((strSatan == "0") && (PublicHolder.Instance.GlobalData.DragonList[5].IsLocked))
        {
            STFeedRewardNum.gameObject.SetActive(false);
            TrMenuNewLogo[2].localScale = Vector3.one;
        }
        else
        {
            STFeedRewardNum.gameObject.SetActive(true);
            TrMenuNewLogo[2].localScale = Vector3.zero;
        }
        // While "isUpDress" is "0", logo 0 is shown. Otherwise logo 1 is set to scale zero.
        if (PlayerPrefs.GetString("isUpDress", "0") == "0")
        {
            TrMenuNewLogo[0].localScale = Vector3.one;
        }
        else
        {
            TrMenuNewLogo[1].localScale = Vector3.zero;
        }
        CheckIfClickSpeedMode();
        #region Mission Logo Hint   
        // The mission badge shows the combined count of missions and activities.
        STMissionNum.HintBadgeNum = PublicHolder.Instance.GlobalData.GetMissionAndActivityNum();
        // The title hint shows a badge of 1 while the new-title flag is set or a title exam is
        // pending.
        if (PublicHolder.Instance.GlobalData.isShowNewTitleHint ||
            PublicHolder.Instance.GlobalData.Title.HasTitleExam())
        {
            STNewTitleHint.gameObject.SetActive(true);
            STNewTitleHint.HintBadgeNum = 1;
        }
        else
        {
            STNewTitleHint.HintBadgeNum = 0;
            STNewTitleHint.gameObject.SetActive(false);
        }
        
            #endregion    

        #region Untaked Reward
        // The remaining badges are refreshed each time the logos are checked.
        RefreshNoFinishTitleMissionAndTutorial();
        ShowDragonFeedRewardNum();
        ShowWeaponFreeLottery();
        ShowBuyJadeBonus();
        #endregion
    }

    public void ShowBuyJadeBonus()
    {
        // Shows a badge of 1 when the purchased-jade reward can be collected, and 0 otherwise.
        STBuyJadeBonus.HintBadgeNum = (PublicHolder.Instance.GlobalData.PurchasedJadeRewards.isConditionForAcceptReward()) ? 1 : 0;
    }

    public void ShowWeaponFreeLottery()
    {
        // Shows the total key count as the free-lottery badge.
        STWeaponFreeLottery.HintBadgeNum = PublicHolder.Instance.GlobalData.GetTotalKeyNum();
    }

    public void CheckIfClickSpeedMode()
    {
        // Logo 3 shows when speed mode was never marked as opened, or when the score threshold is
        // met and "isEnterSpeedMode" is still "0".
        if (CSDataTool.Instance.GetString("isSpeedModeOpen", "0") == "0"
            || (PublicHolder.Instance.GlobalData.totalBestScore >= 500000 && PlayerPrefs.GetString("isEnterSpeedMode", "0") == "0"))
        {
            TrMenuNewLogo[3].localScale = Vector3.one;
        }
        else if (TrMenuNewLogo[3].localScale == Vector3.one)
        {
            // Otherwise a spring tween shrinks the logo over 0.2 s. It starts only while the scale
            // is exactly one, so later calls do not restart a shrink already under way.
            iTween.ScaleTo(TrMenuNewLogo[3].gameObject, iTween.Hash("scale", Vector3.zero, "time", (.2f), "easetype", iTween.EaseType.spring));
        }
    }

    /// <summary>
    /// Shows the dragon feed reward hint num.
    /// </summary>
    public void ShowDragonFeedRewardNum()
    {
        // Shows the dragon feed reward count from global data.
        STFeedRewardNum.HintBadgeNum = PublicHolder.Instance.GlobalData.CheckDragonFeedRewardNum();
    }
    /// <summary>
    /// Refreshs the no finish title mission and tutorial.
    /// </summary>
    public void RefreshNoFinishTitleMissionAndTutorial()
    {
        // The teaching badge counts unfinished tutorials plus unfinished title missions.
        STNewTeaching.HintBadgeNum = PublicHolder.Instance.GlobalData.Tutorial.NotFinishTutorialCount()
            + PublicHolder.Instance.GlobalData.Tutorial.NotFinishTitleMissionCount();
    }
    /// <summary>
    /// Changes all item states.
    /// </summary>
    /// <param name="isShow">If set to <c>true</c> is show.</param>
    public void ChangeAllMenuItemsState(bool isShow)
    {
        // Hiding these also triggers a rebuild of the friend and rank lists 0.1 s later, after the
        // objects have changed state.
        TrAllMenuRight.gameObject.SetActive(isShow);
        TrMenu_1D.gameObject.SetActive(isShow);
        Invoke("ForceUpdateList", 0.1f);
    }
    /// <summary>
    /// Forces the update list.
    /// </summary>
    void ForceUpdateList()
    {
        csNinja.InitialFriendRankView();
        csNinja.InitialRankList();
    }
    #endregion

    #region Character
    void ClickCharacter()
    {
        if (isBtnNotWork)
        {
            return;
        }
        // A 0.1 s lock. The ninja is resized and moved for the character screen.
        DisableBtn(0.1f);
        TrNinja.localScale = Vector3.one * 0.4f;
        TrNinja.localPosition = new Vector3(-96f, 0, 210);
        // The character panel is created once and reused, then shown and the menu items hidden.
        if (theObjCharacter == null)
        {
            theObjCharacter = (GameObject)Instantiate(ObjCharacter);
        }

        theObjCharacter.SetActive(true);
        theObjCharacter.GetComponent<CSCharacterControl>().ShowSelf();
        ChangeAllMenuItemsState(false);

    }
    public void ShowWeaponInfo(BanWeapon _weapon)
    {
        // Does nothing when the character panel has not been created.
        if (theObjCharacter != null)
        {
            theObjCharacter.GetComponent<CSCharacterControl>().ShowNewWeaponInfo(_weapon);
        }
    }

    /// <summary>
    /// Hides the menu for performance.
    /// </summary>
    void HideMenuForPerformance()
    {
        // Hides only the lower menu half.
        TrMenu_1D.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ninja show on
    /// </summary>
    /// <param name="isStandAnim">If set to <c>true</c> is stand anim.</param>
    public void NinjaShowOn(bool isStandAnim = false, bool isArenaJump = false)
    {
        // Brings the menu ninja back. Both jump flags are cleared first so no earlier movement
        // continues.
        csNinja.NinjaAnim.Stop();

        isNinjaJumpUp = false;
        isNinjaJumpUpShow = false;
        // Arena path: jump smoke and the "jump" clip play, the leave movement starts 0.05 s later,
        // and after 1.2 s the ninja falls back in from the hidden point.
        if (isArenaJump)
        {
            GameObject smoke = (GameObject)
                Instantiate(csNinja.p_smokejump, TrNinjaPos_Menu.position + new Vector3(-10f, -10f, 0f), Quaternion.identity);
            smoke.transform.parent = Camera.mainCamera.transform;
            csNinja.NinjaAnim.animation.Play("jump");
            Invoke("PlayNinjaJumpOnArena", 1.2f);
            Invoke("PlayNinjaJumpOnDelay", 0.05f);
        }
        else
        {
            // Plain path: the ninja is scaled to 0.4 and Update moves it to the menu point at
            // once.
            TrNinja.localScale = Vector3.one * 0.4f;
            isNinjaJumpShow = true;
        }
        // The lock has no timeout here. Update clears it when the ninja lands.
        isBtnNotWork = true;
        if (isStandAnim)
        {
            isPlayStandAnim = true;
        }
    }

    void PlayNinjaJumpOnDelay()
    {
        // Starts Update's leave movement toward the hidden forward point.
        isNinjaJumpUpShow = true;
    }

    void PlayNinjaJumpOnArena()
    {
        // Stops the leave movement, places the ninja at the hidden point with the trail on, and
        // starts the landing movement to the menu point.
        isNinjaJumpUpShow = false;
        TrNinja.position = TrNinjaPos_NoSeen.position;
        csNinja.NinjaAnim.animation.Play("fall");
        EnableTrailRender();
        isNinjaJumpShow = true;
    }
    /// <summary>
    /// Disables the trail render.
    /// </summary>
    void DisableTrailRender()
    {
        // Passes through to csNinja.
        csNinja.DisableTrailRender();
    }
    /// <summary>
    /// Enables the trail render.
    /// </summary>
    public void EnableTrailRender()
    {
        csNinja.EnableTrailRender();
    }
    #endregion
    #region Dragon
    void ClickDragon()
    {
        if (isBtnNotWork)
        {
            return;
        }
        // A 1 s lock. Feed info is fetched only once; after ShowDragon sets isGetDragonFeedInfo,
        // later clicks open the panel directly.
        DisableBtn(1f);
        if (!PublicHolder.Instance.GlobalData.isGetDragonFeedInfo)
        {
            if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
            {
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=
                    OnClickDragon;
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent +=
                    OnClickDragon;
                CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                PublicHolder.Instance.GlobalData.EnableServer(false);
            }
            else
            {
                OnClickDragon(true);
            }
        }
        else
        {
            ShowDragon();
        }
    }

    private void OnClickDragon(bool isSuccess)
    {
        // Same connect-then-request pattern as the play button, here for the dragon feed request.
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=
            OnClickDragon;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_GetDragonFeedInfo_Event -=
                OnGetDragonFeedInfo;
            PublicHolder.Instance.NetworkCallback.Callback_GetDragonFeedInfo_Event +=
                OnGetDragonFeedInfo;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.GetDragonFeedInfo(
                    PublicHolder.Instance.GlobalData.myId, true
            );
        }
    }

    private void OnGetDragonFeedInfo(bool isSuccess, Table tab)
    {
        // If the reply fails or has no table, the panel does not open and the 1 s lock runs out.
        PublicHolder.Instance.NetworkCallback.Callback_GetDragonFeedInfo_Event -=
            OnGetDragonFeedInfo;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        // This log line prints "null" when no table arrived.
        print(" on get dragon feed info " + isSuccess.ToString() + "tab is  " + (tab != null ? tab.ToString() : "null"));
        if (isSuccess && tab != null)
        {
            // Row 0 holds three columns per dragon, starting with dragon 1. Dragon i reads columns
            // 3i-3 to 3i-1, so dragon 2 reads columns 3, 4 and 5. Dragon 0 is not updated.
            for (int i = 1; i < PublicHolder.Instance.GlobalData.DragonKind; ++i)
            {
                PublicHolder.Instance.GlobalData.DragonList[i].ResetFeedState(
                    tab.Value[0][i * 3 - 3],
                    tab.Value[0][i * 3 - 2],
                    tab.Value[0][i * 3 - 1]
                );
            }
            ShowDragon();
        }
    }

    void ShowDragon()
    {
        // Marks the feed info as loaded, creates the dragon panel once and reuses it, and hides
        // the menu items.
        PublicHolder.Instance.GlobalData.isGetDragonFeedInfo = true;
        if (theObjDragon == null)
        {
            theObjDragon = (GameObject)Instantiate(ObjDragon);
        }

        theObjDragon.SetActive(true);
        ChangeAllMenuItemsState(false);
    }
    #endregion
    #region Buy JADE COIN
    /// <summary>
    /// Shows the purchase view.
    /// </summary>
    /// <param name="pos">Position.</param>
    public void ShowPurchaseView(int pos)
    {
        // When the character panel has unsynced ninja changes, they are sent to the server first
        // and the purchase view opens from that callback. Otherwise it opens at once.
        mLastPos = pos;
        if (theObjCharacter != null)
        {
            CSCharacterControl csCharacter = theObjCharacter.GetComponent<CSCharacterControl>();
            if (csCharacter.IsNinjaOperated())
            {
                csCharacter.SyncNinjaInfoFromServer(true, OnShowPurchaseView);
            }
            else
            {
                OnShowPurchaseView();
            }
        }
        else
        {
            OnShowPurchaseView();
        }
    }
    /// <summary>
    /// Raises the show purchase view event.
    /// </summary>
    void OnShowPurchaseView()
    {
        // The buy dialog is created once and reused for every tab.
        if (theBuyDialog == null)
        {
            theBuyDialog = (GameObject)Instantiate(ObjBuyDialog);
        }
        theBuyDialog.GetComponent<CSBuyDialog>().ShowPurchaseView(mLastPos);
    }
    /// <summary>
    /// Clicks the show jade.
    /// </summary>
    public void ClickShowJade()
    {
        if (isBtnNotWork)
        {
            return;
        }
        // During a continue pause, the purchase is marked as made for the continue. Tab 0 is jade
        // and tab 1 is coins.
        if (csNinja.isContinuePause)
        {
            csNinja.isContinueForCoin = true;
        }
        ShowPurchaseView(0);

    }
    /// <summary>
    /// Clicks the show coins.
    /// </summary>
    public void ClickShowCoins()
    {
        if (isBtnNotWork)
        {
            return;
        }
        if (csNinja.isContinuePause)
        {
            csNinja.isContinueForCoin = true;
        }
        ShowPurchaseView(1);
    }
    /// <summary>
    /// Clicks the show soul.
    /// </summary>
    void ClickShowSoul()
    {
        if (isBtnNotWork)
        {
            return;
        }
        // At 99 energy or more a message shows and no purchase panel opens.
        if (PublicHolder.Instance.GlobalData.Energy.Energy >= 99)
        {
            CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInBtnManager[7], 2f);
            return;
        }


        // Unsynced character changes are sent to the server first, as in ShowPurchaseView.
        if (theObjCharacter != null)
        {
            CSCharacterControl csCharacter = theObjCharacter.GetComponent<CSCharacterControl>();
            if (csCharacter.IsNinjaOperated())
            {
                csCharacter.SyncNinjaInfoFromServer(true, ShowBuyEnergy);
            }
            else
            {
                ShowBuyEnergy();
            }
        }
        else
        {
            ShowBuyEnergy();
        }

    }
    /// <summary>
    /// Shows the buy soul.
    /// </summary>
    public void ShowBuyEnergy()
    {
        // Each call creates a new energy panel, and only the newest one is kept in theBuyEnergy.
        theBuyEnergy = (GameObject)Instantiate(p_buyEnergy);


    }
    /// <summary>
    /// iLogo========0 jade or 1 coins or 3 fish
    /// </summary>
    /// <param name="ilogo">Ilogo.</param>
    public void ShowBuyCoin(int ilogo)
    {
        // Values below 3, including negative ones, go to the reusable coin panel with that logo.
        // Value 3 recreates the fish dialog. Larger values do nothing. Both used branches clear
        // the lock.
        if (ilogo < 3)
        {
            isBtnNotWork = false;
            if (theBuyCoin == null)
            {
                theBuyCoin = (GameObject)Instantiate(ObjBuyCoin);
            }
            theBuyCoin.GetComponent<CSBuyCoin>().ShowBuyCoin(ilogo);
        }
        else if (ilogo == 3)
        {//show by fish dialog
            isBtnNotWork = false;
            if (TheBuyFishDialog != null)
            {
                Destroy(TheBuyFishDialog);
            }
            TheBuyFishDialog = (GameObject)Instantiate(ObjBuyFishDialog);
        }
    }

    public void ShowBuyFishGift()
    {
        // Any earlier fish gift panel is destroyed before a new one is created.
        if (TheBuyFish != null)
        {
            Destroy(TheBuyFish);
        }
        TheBuyFish = (GameObject)Instantiate(ObjBuyFish);
    }
    #endregion

    void ClickWeaponAttack()
    {
        // Lets csNinja decide whether the weapon skill triggers.
        csNinja.CheckIfTiggerSkill();
    }

    #region Choose Other Dragon
    void ClickCtuCharacter0()
    {
        if (isBtnNotWork)
        {
            return;
        }
        // Each ClickCtuCharacter handler below works the same way: a 1 s lock, then continue with
        // the character index in its name, from 0 to 5.
        DisableBtn(1f);
        csNinja.ContinueCharacter(0);
    }

    void ClickCtuCharacter1()
    {
        if (isBtnNotWork)
        {
            return;
        }
        DisableBtn(1f);
        csNinja.ContinueCharacter(1);
    }

    void ClickCtuCharacter2()
    {
        if (isBtnNotWork)
        {
            return;
        }
        DisableBtn(1f);
        csNinja.ContinueCharacter(2);
    }

    void ClickCtuCharacter3()
    {
        if (isBtnNotWork)
        {
            return;
        }
        DisableBtn(1f);
        csNinja.ContinueCharacter(3);
    }

    void ClickCtuCharacter4()
    {
        if (isBtnNotWork)
        {
            return;
        }
        DisableBtn(1f);
        csNinja.ContinueCharacter(4);
    }

    void ClickCtuCharacter5()
    {
        if (isBtnNotWork)
        {
            return;
        }
        DisableBtn(1f);
        csNinja.ContinueCharacter(5);
    }
    #endregion
    void ClickOpenBtn0()
    {
        // The four open buttons pass their slot, 0 to 3, to OpenSkillTrigger with no lock check.
        csNinja.OpenSkillTrigger(0);
    }

    void ClickOpenBtn1()
    {
        csNinja.OpenSkillTrigger(1);
    }

    void ClickOpenBtn2()
    {
        csNinja.OpenSkillTrigger(2);
    }

    void ClickOpenBtn3()
    {
        csNinja.OpenSkillTrigger(3);
    }


    /// <summary>
    /// The value is stored XORed with myintSecretor, and the getter XORs again to get it back. With
    /// a key of 5, setting 7 stores 2 and reading gives 2 ^ 5 = 7. This holds only while the key
    /// stays the same between the write and the read.
    /// </summary>
    private int MiracleType
    {
        get
        {
            return mMiracleType ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
        set
        {
            mMiracleType = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
    }

    public void ClickTreasureOnMenu2()
    {
        if (isBtnNotWork)
        {
            return;
        }
        // A 5 s lock covers the egg request. The price comes from the current purchase index and
        // is kept for the reply message.
        DisableBtn(5f);
        CSGlobalData globalData = PublicHolder.Instance.GlobalData;
        miracleCost = globalData.buyOpenItemCost[globalData.BuyOpenItemIndex];
        // Coins are compared as ulong. With too few coins the coin purchase panel opens, which
        // also clears the lock.
        if (globalData.Bank.Coins >= (ulong)miracleCost)
        {
            if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
            {
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=
                    OnClickTreasureOnMenu2;
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent +=
                    OnClickTreasureOnMenu2;
                CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                PublicHolder.Instance.GlobalData.EnableServer(false);
            }
            else
            {
                OnClickTreasureOnMenu2(true);
            }
        }
        else
        {
            ShowBuyCoin(1);
            return;
        }

    }

    private void OnClickTreasureOnMenu2(bool isSuccess)
    {
        // Same connect-then-request pattern. The reply goes to OnOpenMiracleEgg.
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=
            OnClickTreasureOnMenu2;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_OpenMiracleEgg_Event -=
                OnOpenMiracleEgg;
            PublicHolder.Instance.NetworkCallback.Callback_OpenMiracleEgg_Event +=
                OnOpenMiracleEgg;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.OpenMiracleEgg(
                    PublicHolder.Instance.GlobalData.myId, true
            );
        }
    }

    private void OnOpenMiracleEgg(bool isSuccess, Table tab)
    {
           // This log line prints "null" when no table arrived.
           PublicHolder.Instance.GlobalData.Logger(" on open mirale egg" + isSuccess.ToString() + " tab is " + (tab != null ? tab.ToString() : "null"));
        // Reply row layout: column 0 is the result ("0" means opened), column 2 the new coin
        // balance, column 3 the miracle type and column 4 the new item count.
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_OpenMiracleEgg_Event -=
            OnOpenMiracleEgg;
        if (isSuccess && tab != null && tab.Value.Count > 0)
        {
            // The coin balance is applied before the result is checked, so a refused open still
            // updates the coins.
            PublicHolder.Instance.GlobalData.Bank.ResetCoin(tab.Value[0][2], true);
            // Any result other than "0" shows nothing, and the 5 s lock runs out.
            if (tab.Value[0][0].Trim().Equals("0"))
            {

                // A price of 0 shows the free message. Otherwise the message is built from word 9,
                // the price and word 10.
                if (miracleCost == 0)
                {
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(
                        PublicHolder.Instance.WordsInNinja.StrWordsInBtnManager[8], 2f);
                }
                else
                {
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(
                        PublicHolder.Instance.WordsInNinja.StrWordsInBtnManager[9] +
                        miracleCost.ToString() +
                        PublicHolder.Instance.WordsInNinja.StrWordsInBtnManager[10], 2f);
                }
                CSAudioControl.singleAudio.PlayAu_UseCoinJade();
                int miracleType = 0;
                if (!int.TryParse(tab.Value[0][3], out miracleType))
                {
                    miracleType = 0;
                }
                // A type that does not parse becomes 0. It is stored through the property, so only
                // the XORed form stays in the field.
                MiracleType = miracleType;
                sSyncMiracleNum = tab.Value[0][4];
                ClickOpenTreasureBox2();
            }
        }
    }


    void ClickOpenTreasureBox2()
    {
        // Shows the closed egg box (sprite frame 1) and clears the lock so the box can be tapped.
        // The reward icons and count stay hidden until ClickOpenBox2.
        isBtnNotWork = false;
        isMissionTreasure = false;
        STTreasureTitle.text = string.Empty;
        STTreasureDes.text = string.Empty;
        TrTreasureBox.gameObject.SetActive(true);
        TrTreasureBox.gameObject.GetComponent<CSOnEnable>().Show();
        PSTreaseType.DoAnim(1);
        CSAudioControl.singleAudio.PlayAu_BoxShow();
        TrTreasureBox.localPosition = new Vector3(0f, 0f, TrTreasureBox.localPosition.z);
        TrCloseTreasureBox.localScale = Vector3.zero;
        TrBox.localScale = Vector3.one;
        TrLight.localScale = Vector3.one;
        TrAllTreasure.transform.localScale = Vector3.zero;
        STTreasureNum.transform.gameObject.SetActive(false);
    }

    void ClickOpenBox2()
    {

        if (isBtnNotWork)
        {
            return;
        }
        // A 0.3 s lock stops double taps while the box bursts open.
        DisableBtn(0.3f);
        TrBox.localScale = Vector3.zero;
        TrLight.localScale = Vector3.zero;
        // The burst effect is spawned at the box and then moved under the camera at its local
        // origin.
        GameObject explosure = (GameObject)Instantiate(ObjBoxExplosure, TrTreasureBox.transform.position, Quaternion.identity);
        explosure.transform.parent = Camera.mainCamera.transform;
        explosure.transform.localPosition = Vector3.zero;
        TrCloseTreasureBox.localScale = Vector3.one;
        // The close button is shown before the reward is filled in. Closing the box applies the
        // reward.
        RewardTreasure2();
    }

    public void ClickOpenTreasureBox()
    {
        STTreasureTitle.text = string.Empty;
        STTreasureDes.text = string.Empty;
        // Mission variant of the box (sprite frame 0). Unlike the egg variant, it does not clear
        // the lock.
        isMissionTreasure = true;
        TrTreasureBox.gameObject.SetActive(true);
        TrTreasureBox.gameObject.GetComponent<CSOnEnable>().Show();
        PSTreaseType.DoAnim(0);
        CSAudioControl.singleAudio.PlayAu_BoxShow();
        TrTreasureBox.localPosition = new Vector3(0f, 0f, TrTreasureBox.localPosition.z);
        TrCloseTreasureBox.localScale = Vector3.zero;
        TrBox.localScale = Vector3.one;
        TrLight.localScale = Vector3.one;
        TrAllTreasure.transform.localScale = Vector3.zero;
        STTreasureNum.transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rewards the treasure2.
    /// </summary>
    void RewardTreasure2()
    {
        // Fills in the reward shown in the opened box. A mission box shows coins by mission index,
        // and an egg box shows an icon and count by miracle type.
        TrAllTreasure.transform.localScale = Vector3.one;
        STTreasureNum.transform.gameObject.SetActive(true);

        // Mission coins: index 1 gives 800, 2 gives 1000, 3 gives 1200, 4 gives 1400, and any
        // other index gives 1600.
        if (isMissionTreasure)
        {
            switch (PublicHolder.Instance.GlobalData.CurrentDailyMission.MissionIndex)
            {
                case 1:
                    {
                        ShowMissionReward(800);
                        break;
                    }
                case 2:
                    {
                        ShowMissionReward(1000);
                        break;
                    }
                case 3:
                    {
                        ShowMissionReward(1200);
                        break;
                    }
                case 4:
                    {
                        ShowMissionReward(1400);
                        break;
                    }
                default:
                    {
                        ShowMissionReward(1600);
                        break;
                    }
            }
        }
        else
        {
            // Egg defaults: no fly-to target and a count of 1. Types 0 to 4 show the icon with the
            // same index.
            iSpecialTreasure = -1;
            numToAdd = 1;
            switch (MiracleType)
            {
                case 0:
                    {
                        ShowTreasure(0);
                        break;
                    }
                case 1:
                    {
                        ShowTreasure(1);
                        break;
                    }
                case 2:
                    {
                        ShowTreasure(2);
                        break;
                    }
                case 3:
                    {
                        ShowTreasure(3);
                        break;
                    }
                case 4:
                    {
                        ShowTreasure(4);
                        break;
                    }
                case 5:
                    {
                        // Types 5 and 6 show no icon here, but they fly to the open-items list.
                        iSpecialTreasure = 2;
                        break;
                    }
                case 6:
                    {
                        iSpecialTreasure = 2;
                        break;
                    }
                case 7:
                    {
                        ShowTreasure(12);

                        // Types 7, 8 and 9 show icons 12, 13 and 14, set the fan tuan selection to
                        // 1, 2 or 3 at once, and fly to the fan tuan sprite.
                        PublicHolder.Instance.GlobalData.iFanTuanIndex = 1;
                        iSpecialTreasure = 0;
                        break;
                    }
                case 8:
                    {
                        ShowTreasure(13);
                        PublicHolder.Instance.GlobalData.iFanTuanIndex = 2;
                        iSpecialTreasure = 0;
                        break;
                    }
                case 9:
                    {
                        ShowTreasure(14);
                        PublicHolder.Instance.GlobalData.iFanTuanIndex = 3;
                        iSpecialTreasure = 0;
                        break;
                    }
                case 10:
                    {
                        // Type 10 shows icon 6 with count 5. Types 11 and 12 show icon 15 with
                        // count 1 or 2. Types 13 and 14 show icon 7 with count 1 or 5. Type 15
                        // shows icon 9. Any other type shows no icon.
                        numToAdd = 5;
                        ShowTreasure(6);
                        break;
                    }
                case 11:
                    {
                        ShowTreasure(15);
                        break;
                    }
                case 12:
                    {
                        numToAdd = 2;
                        ShowTreasure(15);
                        break;
                    }
                case 13:
                    {
                        ShowTreasure(7);
                        break;
                    }
                case 14:
                    {
                        numToAdd = 5;
                        ShowTreasure(7);
                        break;
                    }
                case 15:
                    {
                        ShowTreasure(9);
                        break;
                    }
            }
        }
        // For a mission box this replaces the empty text ShowMissionReward set, so the label
        // reads, for example, "X800".
        STTreasureNum.text = "X" + numToAdd.ToString();
    }

    void ClickCloseTreasureBox2()
    {
        // Closing a mission box claims the reward from the server and returns. The egg path below
        // applies the reward from the egg reply.
        ShowBuyOpenItemState();
        if (isMissionTreasure)
        {
            if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
            {
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=
                    OnClickCloseMissionTreasureBox;
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent +=
                    OnClickCloseMissionTreasureBox;
                CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                PublicHolder.Instance.GlobalData.EnableServer(false);
            }
            else
            {
                OnClickCloseMissionTreasureBox(true);
            }
            return;
        }

        // The next egg costs the next price. ShowBuyOpenItemState clamps the index, so at the last
        // price it stays there: with four prices, 3 becomes 4 and is clamped back to 3.
        PublicHolder.Instance.GlobalData.BuyOpenItemIndex += 1;
        ShowBuyOpenItemState();
        SLOpenItems.ForceUpdate();
        ShowBuyOpenItemState();
        // The server's count string is written to the matching store. Types 0 to 4 and 15 are open
        // items, so their view is refreshed as well.
        switch (MiracleType)
        {
            case 0:
                {
                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.OpenRush, sSyncMiracleNum);
                    csNinja.UpdateOpenItemView();
                    break;
                }
            case 1:
                {
                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Scroll, sSyncMiracleNum);
                    csNinja.UpdateOpenItemView();
                    break;
                }
            case 2:
                {
                   
                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Wind, sSyncMiracleNum);
                    csNinja.UpdateOpenItemView();
                    break;
                }
            case 3:
                {
                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Fire, sSyncMiracleNum);
                    csNinja.UpdateOpenItemView();
                    break;
                }
            case 4:
                {
                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Thunder, sSyncMiracleNum);
                    csNinja.UpdateOpenItemView();
                    break;
                }
            case 5:
                {
                    iSpecialTreasure = 2;
                    break;
                }
            case 6:
                {
                    iSpecialTreasure = 2;
                    break;
                }
            case 7:
                {

                    PublicHolder.Instance.GlobalData.iFanTuanIndex = 1;
                    iSpecialTreasure = 0;
                    break;
                }
            case 8:
                {
                    PublicHolder.Instance.GlobalData.iFanTuanIndex = 2;
                    iSpecialTreasure = 0;
                    break;
                }
            case 9:
                {
                    PublicHolder.Instance.GlobalData.iFanTuanIndex = 3;
                    iSpecialTreasure = 0;
                    break;
                }
            case 10:
                {
                    // Type 10 pays out jade, so the jade balance is reset from the reply.
                    PublicHolder.Instance.GlobalData.Bank.ResetJade(sSyncMiracleNum, true);
                    break;
                }
            case 11:
                {
                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Feather, sSyncMiracleNum);
                    break;
                }
            case 12:
                {
                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Feather, sSyncMiracleNum);
                    break;
                }
            case 13:
                {
                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Hammer_Iron, sSyncMiracleNum);
                    break;
                }
            case 14:
                {
                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Hammer_Iron, sSyncMiracleNum);
                    break;
                }
            case 15:
                {
                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Water, sSyncMiracleNum);
                    csNinja.UpdateOpenItemView();
                    break;
                }
        }
        // Only rewards with a target fly. The icons grow to 1.5 over 0.5 s, shrink back over 1 s,
        // and are moved under the camera while CSTreasureMove carries them to the target.
        if (iSpecialTreasure >= 0)
        {
            CSTreasureMove csTreasure = TrAllTreasure.GetComponent<CSTreasureMove>();
            if (iSpecialTreasure == 0)
            {
                csTreasure.TrTarget = PSFanTuan.transform;
            }
            else if (iSpecialTreasure == 1)
            {
                csTreasure.TrTarget = csNinja.PSMuDragon.transform;
            }
            else
            {
                csTreasure.TrTarget = SLOpenItems.transform;
            }
            iTween.ScaleTo(TrAllTreasure.gameObject, iTween.Hash("scale", Vector3.one * 1.5f, "time", 0.5f));
            iTween.ScaleTo(TrAllTreasure.gameObject, iTween.Hash("scale", Vector3.one, "time", 1f, "delay", 0.5f));
            TrAllTreasure.transform.parent = Camera.mainCamera.transform;
            csTreasure.isMoveToTarget = true;
            // A 10 s lock covers the flight. DisableNewLogo clears it.
            DisableBtn(10f);
        }
        // The box panel closes 0.1 s later.
        Invoke("DisableTreasureBox", 0.1f);
    }

    private void OnClickCloseMissionTreasureBox(bool isSuccess)
    {
        // Same connect-then-request pattern, for the daily task reward.
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=
            OnClickCloseMissionTreasureBox;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_TakeEverydayTaskReward_Event -=
                OnTakeEverydayTaskReward;
            PublicHolder.Instance.NetworkCallback.Callback_TakeEverydayTaskReward_Event +=
                OnTakeEverydayTaskReward;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.TakeEverydayTaskReward(
                    PublicHolder.Instance.GlobalData.myId, true
            );
            // The mission flag is cleared as soon as the request is sent.
            isMissionTreasure = false;
        }
    }

    private void OnTakeEverydayTaskReward(bool isSuccess, Table tab)
    {
        // If the call fails, the box stays open. A reply with no rows still closes it.
        PublicHolder.Instance.NetworkCallback.Callback_TakeEverydayTaskReward_Event -=
            OnTakeEverydayTaskReward;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            if (tab != null && tab.Value.Count > 0)
            {
                int errorCode = 0;
                // A code that does not parse becomes -5, which falls to the default message.
                if (!int.TryParse(tab.Value[0][0], out errorCode))
                {
                    errorCode = -5;
                }
                switch (errorCode)
                {
                    case 0:
                        // Success row: columns 1 and 2 are the title and fame (a level-up follows
                        // when ResetTitleAndFame returns true), columns 3 and 4 the bank (passed
                        // as column 4 then column 3), column 5 the feather count and column 6 the
                        // hammer count.
                        if (PublicHolder.Instance.GlobalData.Title.ResetTitleAndFame(
                                tab.Value[0][1],
                                tab.Value[0][2]
                            ))
                        {
                            CSNinja.singleNinja.InitLevelUp();
                            PublicHolder.Instance.GlobalData.isLevelUpRequireRankUpdate = true;
                        }
                        PublicHolder.Instance.GlobalData.Bank.Reset(
                            tab.Value[0][4],
                            tab.Value[0][3],
                            true
                        );
                        PublicHolder.Instance.GlobalData.Treasure
                                         .Reset(TreasureName.Feather, tab.Value[0][5]);
                        PublicHolder.Instance.GlobalData.Treasure
                                         .Reset(TreasureName.Hammer_Iron, tab.Value[0][6]);
                        break;
                    // Codes -1 to -4 show words 11 to 14. Any other code shows word 15.
                    case -1:
                        CSReceiveRewardDialog.Instance.ShowReceivedWord(
                            PublicHolder.Instance.WordsInNinja.StrWordsInBtnManager[11], 2f);
                        break;
                    case -2:
                        CSReceiveRewardDialog.Instance.ShowReceivedWord(
                            PublicHolder.Instance.WordsInNinja.StrWordsInBtnManager[12], 2f);
                        break;
                    case -3:
                        CSReceiveRewardDialog.Instance.ShowReceivedWord(
                            PublicHolder.Instance.WordsInNinja.StrWordsInBtnManager[13], 2f);
                        break;
                    case -4:
                        CSReceiveRewardDialog.Instance.ShowReceivedWord(
                            PublicHolder.Instance.WordsInNinja.StrWordsInBtnManager[14], 2f);
                        break;
                    default:
                        CSReceiveRewardDialog.Instance.ShowReceivedWord(
                            PublicHolder.Instance.WordsInNinja.StrWordsInBtnManager[15], 2f);
                        break;
                }
            }
            if (theDailyMission != null)
            {
                Invoke("DailyMissionReward", 0.1f);
            }
            // The box closes 0.1 s later, and the daily mission panel gets its reward step if it
            // is open.
            Invoke("DisableTreasureBox", 0.1f);
            isMissionTreasure = false;
        }
    }

    /// <summary>
    /// Disables the new logo on open item.
    /// </summary>
    public void DisableNewLogo()
    {
        // Puts the reward icons back under the box at (-17, 0, -10) at scale zero, ready for the
        // next box.
        iTween.Stop(TrAllTreasure.gameObject);
        TrAllTreasure.transform.parent = TrTreasureBox;
        TrAllTreasure.transform.localPosition = new Vector3(-17f, 0f, -10f);
        TrAllTreasure.transform.localScale = Vector3.zero;
        // After a flight to the fan tuan, its frame and display are refreshed to show the new
        // selection.
        if (iSpecialTreasure == 0)
        {
            PSFanTuan.DoAnim(PublicHolder.Instance.GlobalData.iFanTuanIndex);
            ShowFanTuan();
        }

        SLOpenItems.ForceUpdate();
        csNinja.UpdateMenu2View();
        // Clearing the lock ends the 10 s flight lock early.
        isBtnNotWork = false;
    }

    void ShowTreasure(int _idx)
    {
        // Every icon other than _idx is turned off. The title and description come from the same
        // index, so the word tables must have at least as many entries as there are icons.
        for (int i = 0; i < TrTreasures.Length; ++i)
        {
            TrTreasures[i].gameObject.SetActive(i == _idx);
        }
        STTreasureTitle.text = PublicHolder.Instance.WordsInNinja.StrTreasureName[_idx];
        STTreasureDes.text = PublicHolder.Instance.WordsInNinja.StrTreasureDes[_idx];
        iTreasureIdx = _idx;
    }

    /// <summary>
    /// Shows the mission reward.
    /// </summary>
    /// <param name="_coin">Coin.</param>
    void ShowMissionReward(int _coin)
    {
        // Mission boxes always use icon 8. The coin amount goes to its own label and to numToAdd.
        ShowTreasure(8);
        STTreasureNum.text = string.Empty;
        STMissionRewardCoinNum.text = _coin.ToString();
        numToAdd = _coin;
    }

    void DisableTreasureBox()
    {
        // Hides the box only if it is active, then refreshes the open-items list.
        if (TrTreasureBox.gameObject.activeSelf)
        {
            TrTreasureBox.gameObject.GetComponent<CSOnEnable>().Hide();
        }
        SLOpenItems.ForceUpdate();
    }

    void DailyMissionReward()
    {
    }
    #region Message & Setting & Title & Dialog
    ///-----------------------------------Dialog & Message & Setting----------------
    /// <summary>
    /// Shows the not enough lv.
    /// </summary>
    /// <param name="discription">Discription.</param>
    public void ShowNotEnoughLv(string discription, bool isPiece = false, int pieceIndex = 0, bool isSword = false)
    {
        // Each call creates a new dialog.
        theDialog = (GameObject)Instantiate(ObjDialog);
        theDialog.GetComponent<CSDialog>().ShowNotEnoughLv(discription, isPiece, pieceIndex, isSword);
    }



    void EnableBtn()
    {
        // Clears the lock. DisableBtn cancels any pending invoke of this method.
        isBtnNotWork = false;
    }


    /// <summary>
    /// Clicks the switch title.
    /// </summary>
    public void ClickOpenMenuTitle()
    {
        // Everything runs inside try/catch, and an exception only prints its message.
        try
        {
            if (isBtnNotWork)
            {
                return;
            }
            // In Speed and Purgatory play modes the click is ignored while the mission logo's
            // parent is at scale zero.
            if (PublicHolder.Instance.GlobalData.playGameMode == PlayGameMode.Speed)
            {
                if (TrMissionLogo.transform.parent.localScale == Vector3.zero)
                {
                    return;
                }
            }
            if (PublicHolder.Instance.GlobalData.playGameMode == PlayGameMode.Purgatory)
            {
                if (TrMissionLogo.transform.parent.localScale == Vector3.zero)
                {
                    return;
                }
            }
            // A pending level-unlock exam takes priority: any daily mission panel closes and the
            // exam starts instead of the title panel.
            if (PublicHolder.Instance.GlobalData.isLevelUnlockExam)
            {
                if (theDailyMission != null)
                {
                    Destroy(theDailyMission);
                }
                PublicHolder.Instance.GlobalData.isLevelUnlockExam = false;
                csNinja.InitLevelUnlockExam();
                return;
            }
            #region New Title Hint Show Trig
            // The first open after a new title clears the hint flag and stores "1". The badge
            // stays while a title exam is still pending.
            if (PublicHolder.Instance.GlobalData.isShowNewTitleHint)
            {
                PublicHolder.Instance.GlobalData.isShowNewTitleHint = false;
                PlayerPrefs.SetString("isShowNewTitleHint", "1");
                if (!(PublicHolder.Instance.GlobalData.Title.HasTitleExam()))
                {
                    STNewTitleHint.HintBadgeNum = 0;
                    STNewTitleHint.gameObject.SetActive(false);
                }
            }
            #endregion
            // The title panel is recreated each time and the menu root hidden behind it.
            if (theObjNinjaTitle != null)
            {
                Destroy(theObjNinjaTitle);
            }
            theObjNinjaTitle = (GameObject)Instantiate(ObjNinjaTitle);
            TrMenu_1D.transform.parent.gameObject.SetActive(false);
        }
        catch (Exception e)
        {
            print("on click menu tile " + e.Message);
        }
    }

    /// <summary>
    /// Clicks the daily mission.
    /// </summary>
    public void ClickMission()
    {
        if (isBtnNotWork)
        {
            return;
        }
        DisableBtn(1f);
        // When activities must be read first, EnableReadSystemActivity is scheduled 20 s later and
        // sets the read flag back to true, so the next click after that reads again. The panel
        // opens from OnReadSystemActivity.
        if (PublicHolder.Instance.GlobalData.isNeedReadSystemActivity)
        {
            CancelInvoke("EnableReadSystemActivity");
            Invoke("EnableReadSystemActivity", 20f);

            PublicHolder.Instance.GlobalData.ReadSystemActivity();
            PublicHolder.Instance.GlobalData.EventReadSystemActivity -=
                OnReadSystemActivity;
            PublicHolder.Instance.GlobalData.EventReadSystemActivity +=
                OnReadSystemActivity;
        }
        else
        {
            // With activities already read, the panel opens at once.
            ShowDailyMission();
        }
    }

    void EnableReadSystemActivity()
    {
        PublicHolder.Instance.GlobalData.isNeedReadSystemActivity = true;
    }

    private void OnReadSystemActivity()
    {
        // One-shot handler: it unsubscribes, then opens the menu version of the panel.
        PublicHolder.Instance.GlobalData.EventReadSystemActivity -=
            OnReadSystemActivity;
        ShowDailyMission();
    }

    public void ShowDailyMission(bool isShowInMenu = true)
    {
        // In the menu, the mission logo slides to x 0 over 0.1 s and the panel opens when it
        // arrives. Otherwise the game-over version opens at once.
        if (isShowInMenu)
        {
            iTween.Stop(TrMissionLogo.gameObject);
            iTween.MoveTo(TrMissionLogo.gameObject, iTween.Hash("x", 0, "islocal", true, "time",
                                                                0.1f, "oncomplete", "LateShowDailyMission",
                                                                "oncompletetarget", this.gameObject));
        }
        else
        {
            // The panel is created once and reused while it exists.
            if (theDailyMission == null)
            {
                theDailyMission = (GameObject)Instantiate(p_DailyMission);
            }
            theDailyMission.GetComponent<CSDailyMission>().ShowInGameOver();
        }
    }

    void LateShowDailyMission()
    {
        if (theDailyMission == null)
        {
            theDailyMission = (GameObject)Instantiate(p_DailyMission);
        }
        theDailyMission.GetComponent<CSDailyMission>().ShowMissionAndActivity();
    }

    public void ClickCloseDailyMission()
    {
        // Destroys the panel, slides the logo back to x -33 if it is visible, and recomputes the
        // badge with the forced red point cleared.
        if (theDailyMission != null)
        {
            Destroy(theDailyMission);
        }
        if (TrMissionLogo.gameObject.activeInHierarchy)
        {
            iTween.MoveTo(TrMissionLogo.gameObject, iTween.Hash("x", -33, "islocal", true, "time", 0.3f));
        }

        PublicHolder.Instance.GlobalData.isForceShowMissionRedPoint = false;
        STMissionNum.HintBadgeNum = PublicHolder.Instance.GlobalData.GetMissionAndActivityNum();
    }

    void ClickTutorialOnMenu()
    {
        if (isBtnNotWork)
        {
            return;
        }
        // A 3 s lock. Title missions are fetched only when they are not yet loaded and the title
        // is PearlTree or higher. Otherwise the school opens at once.
        DisableBtn(3f);
        if (!PublicHolder.Instance.GlobalData.Tutorial.IsTitleMissionInit)
        {
            if (PublicHolder.Instance.GlobalData.Title.Title >= TitleName.PearlTree)
            {
                PublicHolder.Instance.GlobalData.Tutorial.GetTitleMission -=
                    OnGetTitleMission;
                PublicHolder.Instance.GlobalData.Tutorial.GetTitleMission +=
                    OnGetTitleMission;
                PublicHolder.Instance.GlobalData.Tutorial.GetTitleMissionFromServer(true);
            }
            else
            {
                OnGetTitleMission();
            }
        }
        else
        {
            OnGetTitleMission();
        }
    }

    private void OnGetTitleMission()
    {
        PublicHolder.Instance.GlobalData.Tutorial.GetTitleMission -=
            OnGetTitleMission;
        // The lock is cleared before ClickTutorial so that its own lock check lets it through.
        isBtnNotWork = false;
        ClickTutorial();
    }

    public void ClickTutorial()
    {
        if (isBtnNotWork)
        {
            return;
        }
        DisableBtn(1f);
        // The school panel is created once and reactivated later. The menu halves slide off, the
        // lower one over 0.6 s, and the root is hidden when it arrives.
        if (theSchool == null)
        {
            theSchool = (GameObject)Instantiate(ObjSchool);
        }
        else
        {
            theSchool.gameObject.SetActive(true);
        }

        TrMenu.gameObject.SetActive(true);
        TrMenu.localPosition = new Vector3(0f, 0f, 20f);
        iTween.Stop(TrMenu_1U.gameObject);
        iTween.Stop(TrMenu_1D.gameObject);
        iTween.MoveTo(TrMenu_1U.gameObject, iTween.Hash("y", 200, "time", 0.5f, "islocal", true));
        iTween.MoveTo(TrMenu_1D.gameObject, iTween.Hash("y", -200, "time", 0.6f, "islocal", true,
            "oncomplete", "DeactiveMenu1", "oncompletetarget", this.gameObject));
        // An active overlay fades out over 0.2 s and is then deactivated.
        if (theBlack.gameObject.activeInHierarchy)
        {
            iTween.Stop(theBlack);
            iTween.ColorTo(theBlack, iTween.Hash("a", 0, "time", (.2f), "oncomplete", "TheBlackaTo0", "oncompletetarget", this.gameObject));
        }
    }

    /// <summary>
    /// Clicks the school back to menu.
    /// </summary>
    public void ClickSchoolBackToMenu()
    {
        if (isBtnNotWork)
        {
            return;
        }
        DisableBtn(0.5f);
        // Back from school: Normal mode, the menu root and title are restored, the halves slide in
        // after 0.2 s, and the school hides and destroys itself.
        PublicHolder.Instance.GlobalData.theGameMode = GameMode.Normal;
        TrMenu_1D.transform.parent.gameObject.SetActive(true);
        TrMenu_1D.transform.parent.gameObject.GetComponent<CSOnEnable>().Show();
        csNinja.TrMenuTitle.GetComponent<CSTitleControl>()
               .ShowTitle(PublicHolder.Instance.GlobalData.Title.Title,
                                                PublicHolder.Instance.GlobalData.bSpecialTitle,
                                                false);
        iTween.Stop(TrMenu_1U.gameObject);
        iTween.Stop(TrMenu_1D.gameObject);
        iTween.MoveTo(TrMenu_1U.gameObject, iTween.Hash("y", 0, "time", 0.5f, "delay", 0.2f, "islocal", true));
        iTween.MoveTo(TrMenu_1D.gameObject, iTween.Hash("y", 0, "time", 0.5f, "delay", 0.2f, "islocal", true));

        if (theSchool != null)
        {
            theSchool.GetComponent<CSNinjaSchool>().HideSchoolAndDestroy();
        }
    }
    /// <summary>
    /// Clicks the message.
    /// </summary>
    void ClickMessage()
    {
        if (isBtnNotWork)
        {
            return;
        }
        // A 5 s lock. The server is asked for messages at most once per 10 s, and a click inside
        // that window opens the panel with the messages already loaded.
        DisableBtn(5f);
        if (isGetMsgFromServer)
        {
            isGetMsgFromServer = false;
            Invoke("EnableGetMsgFromServerSignal", 10f);
            PublicHolder.Instance.GlobalData.MsgReadyEvent -=
                OnMsgReady;
            PublicHolder.Instance.GlobalData.MsgReadyEvent +=
                OnMsgReady;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.ReadMessageFromServer(false);
        }
        else
        {
            OnClickMessage();
        }
    }

    private void OnMsgReady()
    {
        // One-shot handler for the message read. It hides the wait circle and opens the panel.
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.GlobalData.MsgReadyEvent -=
            OnMsgReady;
        OnClickMessage();
    }

    void EnableGetMsgFromServerSignal()
    {
        isGetMsgFromServer = true;
    }

    private void OnClickMessage()
    {
        // The panel opens only in the menu state. Otherwise the 5 s lock simply runs out.
        if (PublicHolder.Instance.GlobalData.theGameState == GameState.GameMenu)
        {
            isBtnNotWork = false;
            if (theMessage != null)
            {
                Destroy(theMessage);
            }
            theMessage = (GameObject)Instantiate(ObjMessage);
        }
    }
    void ClickActivityCode()
    {
        if (isBtnNotWork)
        {
            return;
        }
        // Each click creates a new activity code panel. There is no lock.
        Instantiate(ObjActivityCode);
    }

    /// <summary>
    /// The first click fetches the invited IDs. Their reply calls ClickAddFriendWithID again, and
    /// since this flag is now false that call opens the panel.
    /// </summary>
    bool isFirstClickAddFriendWithID = true;
    /// <summary>
    /// add friend with ID
    /// </summary>
    public void ClickAddFriendWithID()
    {
        if (isBtnNotWork)
        {
            return;
        }
        if (isFirstClickAddFriendWithID)
        {
            isFirstClickAddFriendWithID = false;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.NetworkCallback.Callback_GetInvitedFriendId_Event -=
                OnGetInvitedFriendId;
            PublicHolder.Instance.NetworkCallback.Callback_GetInvitedFriendId_Event +=
                OnGetInvitedFriendId;
            PublicHolder.Instance.GlobalData.client.GetInvitedFriendId(
                PublicHolder.Instance.GlobalData.myId, true
            );
        }
        else
        {
            if (theAddFriend == null)
            {
                theAddFriend = (GameObject)Instantiate(ObjAddFriend);
            }
        }
    }
    /// <summary>
    /// Raises the get invited friend identifier event.
    /// </summary>
    /// <param name="isSuccess">If set to <c>true</c> is success.</param>
    /// <param name="tab">Tab.</param>
    private void OnGetInvitedFriendId(bool isSuccess, Table tab)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_GetInvitedFriendId_Event -=
            OnGetInvitedFriendId;
        // Each reply row has an ID in column 0. IDs found among the not-in-game friends are marked
        // as invited.
        if (isSuccess && tab.Value != null)
        {
            for (int i = 0; i < tab.Value.Count; ++i)
            {
                CSSocialGuyInfo socialInfo = null;
                if (
                    PublishChannelHandler.Singleton.NotInGameFriends != null &&
                    PublishChannelHandler.Singleton.NotInGameFriends.TryGetValue(
                        tab.Value[i][0],
                        out socialInfo))
                {
                    socialInfo.IsInvited = true;
                }
            }
        }
        // Runs whether or not the call succeeded, so the panel still opens on failure.
        ClickAddFriendWithID();
    }
    /// <summary>
    /// Clicks the setting.
    /// </summary>
    void ClickSetting()
    {
        if (isBtnNotWork)
        {
            return;
        }
        DisableBtn(0.2f);
        // The setting panel is created only while no reference to one exists.
        if (theSetting == null)
        {
            theSetting = (GameObject)Instantiate(ObjSetting);
        }
    }
    /// <summary>
    /// iHint == 0 jade ，1 coins ，2 treasures
    /// </summary>
    /// <param name="_hint">Hint.</param>
    public void InitPurchaseHint(int _hint)
    {
        // The hint is placed under the camera at depth 30. 0 shows the jade part, 1 the coin part
        // and 2 the TrFish part; any other value shows none of them.
        GameObject theHint = (GameObject)Instantiate(ObjPurchasedHint);
        theHint.transform.parent = Camera.mainCamera.transform;
        theHint.transform.localPosition = new Vector3(0f, 0f, 30f);

        switch (_hint)
        {
            case 0:
                theHint.GetComponent<CSPurchasedHint>().TrJade.gameObject.SetActive(true);
                break;

            case 1:
                theHint.GetComponent<CSPurchasedHint>().TrCoin.gameObject.SetActive(true);
                break;

            case 2:
                theHint.GetComponent<CSPurchasedHint>().TrFish.gameObject.SetActive(true);
                break;
        }
    }

    void ShowReloadingMenu()
    {
    }


    public string strWord;
    public float wordTime;
    void ClickShowWord()
    {
        // Shows the inspector-set word for the inspector-set time.
        CSReceiveRewardDialog.Instance.ShowReceivedWord(strWord, wordTime);
    }


    void ClickShowHeadLogo()
    {
        // Copies the player's profile texture to the friend ninja's head logo material.
        csNinja.TrFriendNinja.GetComponent<CSNinjaCustomer>().TrHeadLogo
                     .renderer.material.mainTexture = PublishChannelHandler.Singleton.PlayerInfo.ProfileTex;
    }
    #endregion

    void ClickUpgradeTitle()
    {
    }

    public GameObject ObjReward;
    void ShowReward()
    {
        GameObject rewardnodebug = (GameObject)
            Instantiate(ObjReward);
    }
    void ClickTitleUp()
    {
        // Both title-up and level-up buttons call InitTitleUp with 0.
        csNinja.InitTitleUp(0f);
    }
    void ClickLevelUp()
    {
        csNinja.InitTitleUp(0f);
    }

    void ClickTimeLimitGift()
    {

    }

    void ClickNinjaWars()
    {
        if (isBtnNotWork)
        {
            return;
        }
        // A 0.5 s lock. The domain system is created on first use, and rank status is fetched from
        // the server only once, then reused.
        DisableBtn(0.5f);

        if (PublicHolder.Instance.GlobalData.DoSystem == null)
        {
            PublicHolder.Instance.GlobalData.DoSystem = new CSGlobalData.DomainSystem();
        }

        if (!PublicHolder.Instance.GlobalData.DoSystem.IsGetRankStatusFromServer)
        {
            GetRankStatus();
        }
        else
        {
            OnClickNinjaWars();
        }
    }
    private void OnClickNinjaWars()
    {
        // Opens the war interface, switches to Battle, and shows menu 2. It then hides the menu
        // rows that ShowMenu2Items had just activated.
        showNinjaWarInterface();
        PublicHolder.Instance.GlobalData.theGameMode = GameMode.Battle;
        hideNinjaWarEntry();
        ShowMenu2Items();
        HideInNinjaWars(false);
    }

    /// <summary>
    /// Hidedoes the hide in ninja wars.
    /// </summary>
    /// <param name="hide">If set to <c>true</c> hide.</param>
    public void HideInNinjaWars(bool hide)
    {
        // Passing false turns the three menu parts off, and true turns them on.
        TrAllMenu1Up.gameObject.SetActive(hide);
        TrAllMenu2Up.gameObject.SetActive(hide);
        TrMenu_1D.gameObject.SetActive(hide);
    }

    /// <summary>
    /// get player domain rank status
    /// </summary>
    void GetRankStatus()
    {
        // Same connect-then-request pattern, for the domain rank status.
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=
                GetPlayerDomainRankStatus;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent +=
                GetPlayerDomainRankStatus;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            GetPlayerDomainRankStatus(true);
        }
    }

    private void GetPlayerDomainRankStatus(bool isSuccess)
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=
            GetPlayerDomainRankStatus;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDomainRankStatus_Event -=
                OnGetPlayerDomainRankStatus;
            PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDomainRankStatus_Event +=
                OnGetPlayerDomainRankStatus;
            PublicHolder.Instance.GlobalData.client.GetPlayerDomainRankStatus(true);
        }
    }

    private void OnGetPlayerDomainRankStatus(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDomainRankStatus_Event -=
            OnGetPlayerDomainRankStatus;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        // Each reply row has a type in column 0. Type 10 resets the domain state and type 11 the
        // PVP state, both from columns 2 and 3. Rows whose type does not parse or is another value
        // are skipped.
        CSGlobalData.DomainSystem domainSystem = PublicHolder.Instance.GlobalData.DoSystem;
        // This log line prints "null" when no table arrived.
        PublicHolder.Instance.GlobalData.Logger(" on get player domain rank status" + isSuccess.ToString() + "tab is " + (tab != null ? tab.ToString() : "null"));
        if (isSuccess && tab != null && tab.Value.Count > 0)
        {
            for (int i = 0; i < tab.Value.Count; ++i)
            {
                int type = 0;
                if (!int.TryParse(tab.Value[i][0], out type))
                {
                    continue;
                }
                switch (type)
                {
                    case 10:
                        domainSystem.ResetDomainState(tab.Value[i][2], tab.Value[i][3]);
                        break;
                    case 11:
                        domainSystem.ResetPvpState(tab.Value[i][2], tab.Value[i][3]);
                        break;
                }
            }
            // Once at least one row has been read, the status counts as loaded and the war opens.
            // On failure nothing opens and the 0.5 s lock runs out.
            PublicHolder.Instance.GlobalData.DoSystem.IsGetRankStatusFromServer = true;
            PublicHolder.Instance.GlobalData.DoSystem.IsGetBestCountry = false;
            OnClickNinjaWars();
        }
    }

    void ClickPlayBtnEntry()
    {
        // Any play from the entry needs energy. With none, the buy-energy panel opens.
        if (PublicHolder.Instance.GlobalData.Energy.Energy > 0)
        {
            if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Battle)
            {
				#region is in time range
				// The Battle time-window message shows before the lock check, so it also appears
				// while input is locked.
				if (!PublicHolder.Instance.GlobalData.DoSystem.isDomainValidTime()) {
					CSReceiveRewardDialog.Instance
							.ShowReceivedWord(
						PublicHolder.Instance
						                          .WordsInNinja.StrWordsInNinjaWarsInterface [10], 2f);
					return;
				}
				#endregion
                if (isBtnNotWork)
                {
                    return;
                }
                DisableBtn(1f);
                GameObject smoke = (GameObject)Instantiate(ObjFanTuanExp);
                smoke.transform.parent = PSFanTuan.transform;
                smoke.transform.localPosition = new Vector3(0f, 0f, -20f);
                PSFanTuan.transform.animation.Play();
                // Battle enters the war 1 s after the fan tuan effect. Other modes take the normal
                // play path.
                Invoke("EnterNinjaWar", 1f);

            }
            else
            {
                ClickPlayBtn();
            }
        }
        else
        {
            ShowBuyEnergy();
        }
    }

    void EnterNinjaWar()
    {
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=
                OnNinjaWarEntry;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent +=
                OnNinjaWarEntry;
            // On the reconnect path, queued sends are dropped before the connection is re-enabled.
            PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            OnNinjaWarEntry(true);
        }
    }

    private void OnNinjaWarEntry(bool isSuccess)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=
             OnNinjaWarEntry;
        if (isSuccess)
        {
            // On success the war panel is recreated.
            if (TheNinjaWars != null)
            {
                Destroy(TheNinjaWars);
            }
            TheNinjaWars = (GameObject)Instantiate(ObjNinjaWars);
        }
    }


    #region Enter Real-Time PVP mode

    public RealTimePVPController realTimePVPController;
    public GameObject ObjRealTimePVPController;

    public void RealTimePVPEnter()
    {
        // The menu slides away, the controller is looked up on the prefab object the first time,
        // and matchmaking starts.
        RemoveMenu();
        if (realTimePVPController == null)
        {
            realTimePVPController = ObjRealTimePVPController.GetComponent<RealTimePVPController>();
        }
        realTimePVPController.match();
    }

    /// <summary>
    /// Determines whether this instance is real time PVP mode.
    /// </summary>
    private bool isRealTimePVPMode()
    {
        if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.RealTimePVP)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region NinjaWarsInterface

    /// <summary>
    /// get rank reward table
    /// </summary>
    /// <param name="isTrue"></param>
    public void RealGetWarRewardTable(bool isTrue = true)
    {
        // The current reward info is requested on every call. The full rank reward table is
        // requested only while NinWarDataManager has not recorded it.
        PublicHolder.Instance.GlobalData.client.GetDomainRankCurrentRewardInfo(PublicHolder.Instance.GlobalData.myId, true);
        PublicHolder.Instance.NetworkCallback.CallBack_CurrentRrewardinfo_Event -= NinWarDataManager.Instance.GetCurrentRewardInfo;
        PublicHolder.Instance.NetworkCallback.CallBack_CurrentRrewardinfo_Event += NinWarDataManager.Instance.GetCurrentRewardInfo;
        if (NinWarDataManager.Instance.RecordData == false)
        {
            PublicHolder.Instance.GlobalData.client.GetDomainRankRewardTable(PublicHolder.Instance.GlobalData.myId, true);
            PublicHolder.Instance.NetworkCallback.CallBack_WarRewardTable -= NinWarDataManager.Instance.GetRankRewardTable;
            PublicHolder.Instance.NetworkCallback.CallBack_WarRewardTable += NinWarDataManager.Instance.GetRankRewardTable;
        }
    }

    /// <summary>
    /// Closes the lottery interface.
    /// </summary>
    public void ClickCloseLotteryInterface()
    {
        if (isBtnNotWork)
        {
            return;
        }
        // A 0.5 s lock, then the lottery closes and the war interface reopens.
        DisableBtn(0.5f);
        singleBtnManager.hideLotteryInterface();
        singleBtnManager.showNinjaWarInterface();
    }

    /// <summary>
    /// Lotteries the result accept.
    /// </summary>
    public void ClickLotteryResultAcceptBtn()
    {
        if (
            TheLotteryInterface != null)
        {
            // Used after a lottery result is accepted. It does nothing when no lottery panel
            // exists.
            TheLotteryInterface.GetComponent<CSLottery>().ChangeCatBack();
            TheLotteryInterface.GetComponent<CSLottery>().PlayCatMoeAnim();
        }
    }

    public void SetLotteryItemAndCount(int _itemId, int _itemCount)
    {
        lotteryItemId = _itemId;
        lotteryItemCount = _itemCount;
    }

    public void showNinjaWarInterface()
    {
        // The war interface is created once. A pending result-from-interface flag is used up here
        // and triggers the one-by-one PVP bill on the new or existing panel.
        if (TheNinjaWarsInterface == null)
        {
            TheNinjaWarsInterface = (GameObject)Instantiate(ObjNinjaWarsInterface);
        }
        if (PublicHolder.Instance.GlobalData.isEnterNinjaWarResultFromInterface)
        {
            PublicHolder.Instance.GlobalData.isEnterNinjaWarResultFromInterface = false;
            if (TheNinjaWarsInterface != null)
            {
                CSNinjaWarsInterface ninja = TheNinjaWarsInterface.GetComponent<CSNinjaWarsInterface>();
                if (ninja != null)
                {
                    ninja.TryMakeBillOfPvpOneByOne();
                }
            }
        }
        // The menu rows are always hidden while the war interface is up.
        HideInNinjaWars(false);
    }

    public void hideNinjaWarInterface()
    {
        // Destroy takes effect at the end of the frame, after which the reference compares equal
        // to null and a later show creates a new panel.
        if (TheNinjaWarsInterface != null)
        {
            Destroy(TheNinjaWarsInterface);
        }
    }

    public void showNinjaWarEntry()
    {

        // Earlier entry tweens are stopped first. The entry then slides to x -150 after a 0.5 s
        // delay, while hideNinjaWarEntry moves it to x -300 with no delay.
        iTween.Stop(ObjNinjaWarEntry);
        iTween.MoveTo(ObjNinjaWarEntry, iTween.Hash("x", -150,
                                                "islocal", true, "time", 0.5f,
              "delay", 0.5f));
    }

    public void ShowNinwarRankRewardTable()
    {

        // The table opens only once both the current reward and the table data are recorded. It is
        // created once, and the current-reward record is then reset.
        if (NinWarDataManager.Instance.RecordCurrentReward == true)
        {
            if (NinWarDataManager.Instance.RecordData == true)
            {
                CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
                if (ThejNinjawarRankrewardTable == null)
                {
                    ThejNinjawarRankrewardTable = (GameObject)Instantiate(ObjNinjawarRankRewardTable);
                }
                NinWarDataManager.Instance.ResetCurrentReward();
            }
        }
    }

    public void hideNinjaWarEntry()
    {
        iTween.Stop(ObjNinjaWarEntry);
        iTween.MoveTo(ObjNinjaWarEntry, iTween.Hash("x", -300,
              "time", 0.5f, "islocal", true));
    }

    /// <summary>
    /// Clicks the lottery on menu.
    /// </summary>
    void ClickLotteryOnMenu()
    {
        if (isBtnNotWork)
        {
            return;
        }
        // A 1 s lock, then the lottery opens with the on-menu flag set.
        DisableBtn(1f);
        showLotteryInterface(true);
    }

    public void showLotteryInterface(bool isOnMenu = false)
    {
        // The flag is stored before the server check, so the lottery panel can read where it was
        // opened from.
        PublicHolder.Instance.GlobalData.isLotteryOnMenu = isOnMenu;
        CheckRandomExchangeItems();
    }

    void CheckRandomExchangeItems()
    {
        // Same connect-then-request pattern, for the exchangeable item list. Queued sends are
        // dropped on the reconnect path.
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=
                CheckRandomExchangeItemsEntry;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent +=
                CheckRandomExchangeItemsEntry;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            CheckRandomExchangeItemsEntry(true);
        }
    }

    private void CheckRandomExchangeItemsEntry(bool isSuccess)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=
             CheckRandomExchangeItemsEntry;
        if (isSuccess)
        {
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.NetworkCallback.Callback_GetExchangableItemList_Event -=
                OnCheckRandomExchangeItems;
            PublicHolder.Instance.NetworkCallback.Callback_GetExchangableItemList_Event +=
                OnCheckRandomExchangeItems;
            PublicHolder.Instance.GlobalData.client.GetExchangableItemList(
                     PublicHolder.Instance.GlobalData.myId, true
             );
        }
    }

    private void OnCheckRandomExchangeItems(bool isSuccess, Table tab)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_GetExchangableItemList_Event -=
            OnCheckRandomExchangeItems;
        // This log line prints "null" when no table arrived.
        Debug.LogWarning(tab != null ? tab.ToString() : "null");
        if (isSuccess && tab != null)
        {
            // Row 0 holds six items of three columns each after column 0. Item i reads its id from
            // column 3i+1, its cost from 3i+2 and its remaining count from 3i+3, so item 2 uses
            // columns 7, 8 and 9.
            GameProto.GetRandomExchangeItemsAck getGoods = new GameProto.GetRandomExchangeItemsAck();
            GameProto.ExchangeItemData data = new GameProto.ExchangeItemData();
            uint cost = 0, imageid = 0, vTime = 0;

            for (int i = 0; i < 6; ++i)
            {
                GameProto.ExchangeItemData tmpData = new GameProto.ExchangeItemData();
                // Each field that does not parse is logged and set to 0, and the item is still
                // added.
                if (!uint.TryParse(tab.Value[0][i * 3 + 1], out imageid))
                {
                    PublicHolder.Instance.GlobalData.Logger(" item id is not correct");
                    imageid = 0;
                }
                if (!uint.TryParse(tab.Value[0][i * 3 + 2], out cost))
                {
                    PublicHolder.Instance.GlobalData.Logger(" cost fish is not correct");
                    cost = 0;
                }

                if (!uint.TryParse(tab.Value[0][i * 3 + 3], out vTime))
                {
                    PublicHolder.Instance.GlobalData.Logger(" left count is not correct");
                    vTime = 0;
                }
                tmpData.curCount = vTime;
                tmpData.itemId = imageid;
                tmpData.cost = cost;
                getGoods.items.Add(tmpData);
            }
            // Any old lottery panel is destroyed, and the character and dragon panels are hidden
            // before the new lottery opens with the parsed items.
            if (TheLotteryInterface != null)
            {
                Destroy(TheLotteryInterface);
            }

            if (theObjCharacter != null)
            {
                theObjCharacter.gameObject.SetActive(false);
            }
            if (theObjDragon != null)
            {
                theObjDragon.gameObject.SetActive(false);
            }
            TheLotteryInterface = (GameObject)Instantiate(ObjLotteryInterface);
            TheLotteryInterface.GetComponent<CSLottery>().InitRandomExchangeItems(getGoods);
            HideInNinjaWars(false);
        }
    }

    public void hideLotteryInterface()
    {
        if (TheLotteryInterface != null)
        {
            Destroy(TheLotteryInterface);
        }
        // The open-item view is refreshed after the lottery closes.
        csNinja.UpdateOpenItemView();
    }

    public void hideNinjaWar()
    {
        if (TheNinjaWars != null)
        {
            Destroy(TheNinjaWars);
        }
    }

    /// <summary>
    /// Shows the jiazi.
    /// </summary>
    public void showJiazi()
    {
        TrJiaZi.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the jiazi.
    /// </summary>
    public void hideJiazi()
    {
        TrJiaZi.gameObject.SetActive(false);
    }

    public void ClickNinjaWarErrorAcceptBtn()
    {
        // Only when no war interface exists: menu 2 comes back with background 20 and the war
        // panel closes.
        if (TheNinjaWarsInterface == null)
        {
            ShowMenu2Items();
            CSNinja.singleNinja.InitGameBG(20, true);

            hideNinjaWar();
        }

    }

    #region Menu & war helpers
    public void RemoveMenu()
    {
        // Slides both menu halves off, the same way as HideMenu1.
        iTween.Stop(TrMenu_1D.gameObject);
        iTween.Stop(TrMenu_1U.gameObject);
        iTween.MoveTo(TrMenu_1U.gameObject, iTween.Hash("y", 200, "time", 0.5f, "islocal", true));
        iTween.MoveTo(TrMenu_1D.gameObject, iTween.Hash("y", -200, "time", 0.5f, "islocal", true,
                                                        "oncomplete", "DeactiveMenu1", "oncompletetarget", this.gameObject));
    }

    public int CalcWinCup(int _myCupCount, int _coCupCount)
    {
        // The cup reward follows an Elo-style expectation: E = 1 / (1 + 10^((co - my) / 400)), and
        // the result is floor(60 × (1 - E)). Equal counts give E = 0.5 and 30 cups. With 1400
        // against 1000, E is about 0.909 and the result is 5.
        float CupWinTotal = 60f;
        float CupLosTotal = 40f;
        // The difference is an int, but multiplying by 1f before dividing by 400 keeps the
        // fraction.
        float myExpectationWin = (float)(1d / (1f + Mathf.Pow(10f, (_coCupCount - _myCupCount) * 1f / 400f)));
        return Mathf.FloorToInt(CupWinTotal * (1 - myExpectationWin));
    }

    public void StartNinjaWar()
    {
        // Uses the same start path as the play button. OnClickPlayBtn_NormalMode picks the mode
        // byte from the current game mode.
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=
                OnClickPlayBtn_NormalMode;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent +=
                OnClickPlayBtn_NormalMode;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            OnClickPlayBtn_NormalMode(true);
        }
    }


    /// <summary>
    /// The blackc not showed too long , so after 2 sec ,when initializeingfinish, forcely show the menu .
    /// </summary>
    public void showTheBlack()
    {
        // Fades the overlay to opaque over 0.1 s, ignoring time scale, with no follow-up callback.
        theBlack.SetActive(true);
        iTween.Stop(theBlack);
        iTween.ColorTo(theBlack, iTween.Hash("a", 1, "time", (0.1f), "ignoretimescale", true));
    }

    /// <summary>
    /// The fade's oncomplete runs EndSceneMenuShow. The overlay stays active until the fade ends,
    /// and the menu's own fade later deactivates it.
    /// </summary>
    public void hideTheblack()
    {
        theBlack.SetActive(true);
        iTween.Stop(theBlack);
        iTween.ColorTo(theBlack, iTween.Hash("a", 0, "time", (.1f), "ignoretimescale", true, "oncomplete", "EndSceneMenuShow", "oncompletetarget", this.gameObject));
    }
    #endregion
    #endregion

    public GameObject batRed;//Red point icon

    /// <summary>
    /// Sets the battle red point.
    /// </summary>
    /// <param name="isJadeIn">If set to <c>true</c> is jade in.</param>
    public void SetBattleRedPoint(bool isJadeIn)
    {
        // Shows the battle red point when jade entry applies.
        batRed.SetActive(isJadeIn);
    }

    void ClickCatFish()
    {
        print(" click cat fish");
    }

    #region New Weapon
    void ClickNewWeapon()
    {
        if (isBtnNotWork)
        {
            return;
        }
        DisableBtn(1f);
        ChangeAllMenuItemsState(false);
        // Hides the menu items and opens the weapon system with the template of the current
        // ninja's weapon instance.
        BanUIController.Instance.ComeWeaponSystem(PublicHolder.Instance.GlobalData.GetBanWeaponTempByInstID(PublicHolder.Instance.GlobalData.ninjaInUse.WeaponInstID));
    }
    #endregion

    public void DisableMenu()
    {
        // Hides the menu items and rebuilds the lists, as ChangeAllMenuItemsState(false) does.
        ChangeAllMenuItemsState(false);
    }

    public void SetRealTimePvpbtn(bool isRealTimePvP)
    {
        // Either object may be unassigned. In real-time PVP the pause button hides and the timer
        // background shows, and the reverse in every other mode.
        if (Btn_pause != null)
        {
            Btn_pause.SetActive(!isRealTimePvP);
        }
        if (pvpTimeBg != null)
        {
            pvpTimeBg.SetActive(isRealTimePvP);
        }
    }
}
