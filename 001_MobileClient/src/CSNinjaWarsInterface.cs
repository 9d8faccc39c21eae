/*
 * Runs the ninja-war lobby screen, which is attached under the main camera. It loads entry costs
 * from tables and shows regional rank boards for the player's located domain. It also shows a
 * nationwide best-player board, entry buttons whose prices depend on the server's open window, and
 * the PvP history and result panels. Most server actions follow one pattern: without a heartbeat a
 * continuation is subscribed to NetStatusChangedEvent and a reconnect is requested, otherwise the
 * continuation runs at once, subscribes a reply handler and sends the request, and each handler
 * removes itself when called. Shared state lives in PublicHolder.Instance.GlobalData (DoSystem,
 * Bank, iAreaFriendIdx) and NinWarDataManager.Instance.lit. History works as chained queues:
 * finished turn-based records are billed one at a time, their results shown one at a time, then
 * real-time room results fetched and shown one at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataFormat;
using ClientProvider;
using MobileClient;
using System;
using GameProto;

/// <summary>
/// Besides Unity's Start, OnEnable, Update and OnDestroy, some methods are passed as strings to
/// Unity or iTween: CheckIfGetLocation to InvokeRepeating, OnTryMakeRealPvpOneByOne to Invoke, and
/// ShowLocateBtnInBar as an iTween oncomplete. Renaming any of these breaks the call silently, with
/// no compile error.
/// </summary>
public class CSNinjaWarsInterface : MonoBehaviour
{
    /// <summary>
    /// Local offset applied right after Start reparents this object under the main camera, so it is
    /// measured in camera space.
    /// </summary>
    public Vector3 vPosOnCamera;
    public CCScrollList SLArea;
    public Transform[] TrBtnDis;
    public Transform[] TrBtnEn;
    public SpriteText[] STAreaNames;
    List<GameObject> ListBtns;

    public Transform TrAllBarBtns;
    public GameObject[] ObjBtns;


    public Transform TrLocateLogo;
    public Transform TrLocateBtnInBar;
    public Transform TrFirstLocation;
    public Transform TrLocation;
    public Transform TrReGetDomainInfo;
    public Transform HeadBanner;
    public float yValue;
    public SpriteText STTimeLeft;


    public GameObject ObjNinjaWarHistory;

    public GameObject TheNinjaWarHistory;

    //for domain
    int completeCode;
    int uncompleteCode;
    int ErrorCode;
    int modeCode;
    byte[] CoNickName;
    List<PvpResultPair> resultList;
    List<RealPvpResultModel> realPvpResultList;
    /// <summary>
    /// CoData and MyData are scratch holders. They are overwritten for each record while
    /// OnGetAllPvpWaitingInfo classifies history, and again when ShowNinjaWarHistoryDetail pops a
    /// queued result.
    /// </summary>
    PvpCompleteData CoData;
    PvpCompleteData MyData;

    public GameObject ObjNinjaWarHistoryDetail;

    public GameObject ObjNinjaWarChoose;
    GameObject TheNinjaWarChoose;
    public GameObject ObjNinjaWarResult;
    GameObject TheNinjaWarResult;
    /// <summary>
    /// Slots used here: 0 and 2 are the displayed entry prices that SetGouyuWord rewrites; 3, 4 and
    /// 5 show the jade table's reward, fish reward and cost. Slot 4 is hidden once PvPCount reaches
    /// 20.
    /// </summary>
    public CCNumericSprite[] PvpCost;
    MobileClient.PvpCost pvpCoinCost;
    MobileClient.PvpCost pvpJadeCost;

    //产生对战人数
    private int ClassicNum;
    private int WindNum;
    private int PurgatoryNum;
    /// <summary>
    /// Seconds between CheckNum refreshes of the three displayed player counts; also the retry
    /// delay during the early-morning pause.
    /// </summary>
    public float WaitTime;
    private NumPeopleRandom numpeoplerandom;
    private NumPeopleRandomTable numpeoplerandomtable;

    public GameObject ObjNinjaWarError;
    GameObject TheNinjaWarError;

    /// <summary>
    /// Reward figures filled per undecided record inside OnGetAllPvpWaitingInfo; they only hold
    /// meaningful values during that loop.
    /// </summary>
    private int myWinCoinJade;
	private int myWinCup;
    private int myWinFish;

    public CCNumericSprite MyFishCount;

    PvpResultPair resultPair;
    int HistoryPackageNum = 0;
    
    //for best country
    List<ulong> ListOfNeedShowResult = new List<ulong>();
    /// <summary>
    /// Together with ListOfNeedShowResult this holds decided turn-based records waiting to be
    /// billed. The list gives the billing order, and this map finds the stored pair again when the
    /// bill reply names its record id. Both are cleared before each history parse, and
    /// Dictionary.Add throws if one reply carries the same record id twice.
    /// </summary>
    Dictionary<ulong, PvpResultPair> DictOfPvpCompletedData = new Dictionary<ulong, PvpResultPair>();
    /// <summary>
    /// Undecided records from the last history reply; UpdateHistoryInfo pushes them into the
    /// history panel.
    /// </summary>
    List<CSGlobalData.NinjaWarHistoryDetail> HistroyDeatilTemp;

    public CCScrollList SLCountryBest;
    public Transform TrCountryBest;
    public Transform TrCountryBestBanner;
    public CSReuseablePicture PSBestHead;
    public SpriteText STBestNinjaLv;
    public CCNumericSprite STBestCup;
    public SpriteText STBestName;

    //for friend btn entry
    uint FriendNinjaLv = 1;
    uint FriendWeaponId = 501;
    uint FriendWeaponLv = 1;
    int FriendWeaponRank = 1;

    uint FriendNinjaIndex = 0;
    int FriendWeaponPlus = 0;

    List<CSGlobalData.FriendDetail> FriendDetail = new List<CSGlobalData.FriendDetail>();

    Weapon weaponTableItem;

    public Transform[] PSFish;
    public Transform[] STRewardFish;

    public SpriteText[] STReLocateHint;

    public Transform TrAllUnits;
    public Transform TrNewGodCD;

    public SpriteText STNewGodCD;
    /// <summary>
    /// Enables the countdown work in Update. It is set when a rank status arrives or when a reply
    /// reports that the domain season was reset.
    /// </summary>
    bool isGetRankStatusFromServer = false;


    /// <summary>
    /// Counts rank-status replies since Start. GetRankStatus stops sending after three, so Update's
    /// automatic re-request also goes quiet once that count is reached.
    /// </summary>
    int iRankStatusCount = 0;
    /// <summary>
    /// Order matters here. Prices from the cost table are written first, and CheckLimitState near
    /// the end then overwrites PvpCost[0] and [2] with the window-dependent prices. The two click
    /// handlers are assigned again in OnEnable on later activations.
    /// </summary>
    void Start()
    {
        TableManager tableManager = SystemEnv.GetInstance().GetManager<TableManager>();

        PvpCostTable pvpCostTable = tableManager.GetTable<PvpCostTable>();
        numpeoplerandomtable = tableManager.GetTable<NumPeopleRandomTable>();

        // Row 0 of the cost table is the coin entry and row 1 the jade entry; later code reads
        // con_num as cost, reward_num as reward and reward_fish as fish reward.
        pvpCoinCost = pvpCostTable.GetRecordByIndex(0);
        pvpJadeCost = pvpCostTable.GetRecordByIndex(1);

        // At 20 or more PvP matches the fish reward icon is swapped for the alternate reward text.
        // The same threshold hides the jade fish figure below.
        if (PublicHolder.Instance.GlobalData.PvPCount >= 20)
        {
            PSFish[0].gameObject.SetActive(false);
            STRewardFish[0].gameObject.SetActive(true);
        }
        PvpCost[2].Text = pvpCoinCost.con_num.ToString(); 
        PvpCost[3].Text = pvpJadeCost.reward_num.ToString();
        
        if (PublicHolder.Instance.GlobalData.PvPCount >= 20)
        {
            PvpCost[4].gameObject.SetActive(false);

            PSFish[1].gameObject.SetActive(false);
            STRewardFish[1].gameObject.SetActive(true);
        }
        else {
            PvpCost[4].Text = pvpJadeCost.reward_fish.ToString();
        
        }

        PvpCost[5].Text = pvpJadeCost.con_num.ToString();
       
        ListBtns = new List<GameObject>();
        completeCode = 2;
        uncompleteCode = 1;
        // Parenting under the main camera makes the lobby follow the camera; the localPosition
        // assignment is therefore relative to it.
        transform.parent = Camera.mainCamera.transform;
		transform.localPosition = vPosOnCamera;
        resultList = new List<PvpResultPair>();
        CoData = new PvpCompleteData();
        MyData = new PvpCompleteData();

        // Starts the self-restarting coroutine that keeps ClassicNum, WindNum and PurgatoryNum
        // current for the choose dialog.
        StartCoroutine(CheckNum(WaitTime));
        
        // May start an automatic history fetch; see EnterNinjaWarInterface for when.
        EnterNinjaWarInterface();

        MyFishCount.Text = System.Convert.ToString(PublicHolder.Instance.GlobalData.Bank.Fishs);

        iRankStatusCount = 0;
        // Rank status is fetched from the server once and remembered in DoSystem. Later openings
        // skip the request and go straight to the domain display.
        if (!PublicHolder.Instance.GlobalData.DoSystem.IsGetRankStatusFromServer)
        {
            GetRankStatus();
        }
        else {
            ShowAfterGetRankStatus();
        }
      
        CheckLimitState();
        // EventTriggerListener onClick is assigned, not added, so repeating this in OnEnable
        // replaces the handler rather than stacking it.
        EventTriggerListener.Get(Tip).onClick = OnScriptHandler;
        EventTriggerListener.Get(TipCoin).onClick = OnCoinScriptHandler;
    }

    /// <summary>
    /// Runs on every activation, including the first one before Start. Each time the lobby is shown
    /// again, it refreshes the tip handlers and the fish counter.
    /// </summary>
    private void OnEnable()
    {
        EventTriggerListener.Get(Tip).onClick = OnScriptHandler;
        EventTriggerListener.Get(TipCoin).onClick = OnCoinScriptHandler;
        MyFishCount.Text = System.Convert.ToString(PublicHolder.Instance.GlobalData.Bank.Fishs);
    }

    /// <summary>
    /// Public refresh after a bank change. It updates the fish counter and re-runs
    /// PrepareShowAreaInfo, which requests the rank list again if the cached one has expired.
    /// </summary>
    public void RefleshCup()
    {
        MyFishCount.Text = System.Convert.ToString(PublicHolder.Instance.GlobalData.Bank.Fishs);
        PrepareShowAreaInfo();
    }

    private void OnDisable()
    {
    }

    public GameObject Tip;
    public GameObject TipCoin;
    private GameObject info;
    /// <summary>
    /// Both tip handlers spawn the same mode-entrance prefab and differ only in the SetSytle flag:
    /// true here, false for the coin tip. The instance is kept in info so an opening result panel
    /// can destroy it, and a second click keeps only the newest instance in info.
    /// </summary>
    void OnScriptHandler(GameObject go)
    {
        GameObject PfUi = Resources.Load("RealPvp/RealPvpModeEntrance", typeof(GameObject)) as GameObject;
        info = GameObject.Instantiate(PfUi) as GameObject;
        info.GetComponent<RealPvpPurgatoryMode>().SetSytle(true);
        info.transform.SetParent(Camera.main.transform, false);
    }

    void OnCoinScriptHandler(GameObject go)
    {
        GameObject PfUi = Resources.Load("RealPvp/RealPvpModeEntrance", typeof(GameObject)) as GameObject;
        info = GameObject.Instantiate(PfUi) as GameObject;
        info.GetComponent<RealPvpPurgatoryMode>().SetSytle(false);
        info.transform.SetParent(Camera.main.transform, false);
    }
   

    /// <summary>
    /// Entry point for the rank-status request, and it does nothing after three replies. Without a
    /// heartbeat it subscribes GetPlayerDomainRankStatus to NetStatusChangedEvent and requests a
    /// reconnect. Removing the handler before adding it prevents a second subscription when this
    /// runs repeatedly.
    /// </summary>
    void GetRankStatus()
    {
        if (iRankStatusCount >= 3)
        {
            return;
        }
        
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= GetPlayerDomainRankStatus;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += GetPlayerDomainRankStatus;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            GetPlayerDomainRankStatus(true);
        }
    }

    /// <summary>
    /// Continuation after a connection check. It hides the wait circle left by the reconnect and,
    /// on success, shows it again while the status request is pending. On failure nothing is sent
    /// and iRankStatusCount does not advance.
    /// </summary>
    void GetPlayerDomainRankStatus(bool isSuccess)
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= GetPlayerDomainRankStatus;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDomainRankStatus_Event -= OnGetPlayerDomainRankStatus;
            PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDomainRankStatus_Event += OnGetPlayerDomainRankStatus;
            PublicHolder.Instance.GlobalData.client.GetPlayerDomainRankStatus(true);
        }
    }

    void OnGetPlayerDomainRankStatus(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDomainRankStatus_Event -= OnGetPlayerDomainRankStatus;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        CSGlobalData.DomainSystem ds = PublicHolder.Instance.GlobalData.DoSystem;
        PublicHolder.Instance.GlobalData.Logger(" on get player domain rank status" + isSuccess.ToString() + "tab is "
            + (tab != null ? tab.ToString() : "null"));
        // Each row is one status entry. Column 0 is a code: 10 updates the domain state and 11 the
        // PvP state, both from columns 2 and 3. Rows with other or unparsable codes are ignored.
        if (isSuccess && tab != null && tab.Value.Count > 0)
        {
            int resValue = 0;
            for(int i = 0; i < tab.Value.Count; ++i)
            {
                if (!int.TryParse(tab.Value[i][0], out resValue))
                {
                    continue;
                }
                switch (resValue)
                {
                    case 10:
                        ds.ResetDomainState(tab.Value[i][2], tab.Value[i][3]);
                        break;
                    case 11:
                        ds.ResetPvpState(tab.Value[i][2], tab.Value[i][3]);

                        break;
                }
            }

            // A successful reply also clears IsGetBestCountry, so the next best-player click
            // fetches the board again instead of reusing the cached one.
            PublicHolder.Instance.GlobalData.DoSystem.IsGetRankStatusFromServer = true;
            PublicHolder.Instance.GlobalData.DoSystem.IsGetBestCountry = false;
            isGetRankStatusFromServer = true;
             
        }

        // Counted even on failure, so three failed replies also stop further requests. The display
        // step still runs with whatever DoSystem already holds.
        iRankStatusCount++;
        ShowAfterGetRankStatus();
    }

    /// <summary>
    /// Acts only while the domain season is running, that is, while NextDomainTime is in the
    /// future. The player's domain names are requested once; after IsRequestName is set, the cached
    /// names go straight to ShowAreaRank.
    /// </summary>
    void ShowAfterGetRankStatus()
    {
        if (PublicHolder.Instance.GlobalData.DoSystem.NextDomainTime > DateTime.Now)
        {
            if (!PublicHolder.Instance.GlobalData.DoSystem.IsRequestName)
            {
                BeforeGetPlayerDomainInfo();
            }
            else
            {
                ShowAreaRank();
            }
        }
    }

    /// <summary>
    /// Type 0 writes label 0 plus the time left into STTimeLeft. Any other type writes label 5
    /// there and puts the time into the separate STNewGodCD text. ChangeActiveState then swaps
    /// which group is visible.
    /// </summary>
    void ShowTimeLeft(int _type, TimeSpan ts)
    {
        
        string resString = string.Empty;
        switch (_type)
        {
            case 0:
                resString = PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[0];
                resString += GetFormattedTime(ts);
                
                STTimeLeft.Text = resString;

                break;
            default:
                STTimeLeft.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[5];
                resString = GetFormattedTime(ts);
                STNewGodCD.Text = resString;
                break;
        }

        ChangeActiveState(_type);
    }

    /// <summary>
    /// Index 0 shows TrAllUnits and hides TrNewGodCD; any other index does the reverse. The
    /// comparisons skip SetActive when the object already has the wanted state.
    /// </summary>
    void ChangeActiveState(int _index)
    {
        bool isActive = _index == 0;
        if (TrAllUnits.gameObject.activeInHierarchy != isActive)
            TrAllUnits.gameObject.SetActive(isActive);

        if (TrNewGodCD.gameObject.activeInHierarchy == isActive)
            TrNewGodCD.gameObject.SetActive(!isActive);

    }

    /// <summary>
    /// Picks the two largest units: days and hours, hours and zero-padded minutes, minutes and
    /// zero-padded seconds, or padded seconds alone, each followed by word labels 1 to 4. 1 day 5 h
    /// gives "1"+label1+"5"+label2; since TotalHours is at least 24 there, a whole day also gets
    /// "0"+label2. 2 h 5 min gives "2"+label2+"05"+label3, and 45 s gives "45"+label4. A negative
    /// span returns an empty string.
    /// </summary>
    string GetFormattedTime(TimeSpan ts)
    {

        string resString = string.Empty;
        if (ts.TotalDays >= 1)
        {
            resString += ts.Days.ToString() + PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[1];
            if (ts.TotalHours >= 1)
            {
                resString += ts.Hours.ToString() + PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[2];
            }
        }
        else if (ts.TotalHours >= 1)
        {
            resString += ts.Hours.ToString() + PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[2];
            resString += ts.Minutes.ToString().PadLeft(2, '0') + PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[3];
        }
        else if (ts.TotalMinutes >= 1)
        {
            resString += ts.Minutes.ToString() + PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[3];
            resString += ts.Seconds.ToString().PadLeft(2, '0') + PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[4];
        }
        else if (ts.TotalSeconds >= 0)
        {
            resString += ts.Seconds.ToString().PadLeft(2, '0') + PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[4];
        }
        return resString;
    }

    /// <summary>
    /// The countdown work runs only on every 60th frame, so the text refreshes about once a second
    /// at 60 frames per second.
    /// </summary>
    void Update()
    {

        if (isGetRankStatusFromServer && Time.frameCount % 60 == 0)
        {
            // While the domain season runs, it counts down to the season's end; after that, to the
            // next new-god calculation. Once both are past, it clears the cached status in both
            // places and requests it again.
            if (PublicHolder.Instance.GlobalData.DoSystem.NextDomainTime > DateTime.Now)
            {
                ShowTimeLeft(0, PublicHolder.Instance.GlobalData.DoSystem.NextDomainTime - DateTime.Now);
            }
            else if (PublicHolder.Instance.GlobalData.DoSystem.NextCalNewGodTime > DateTime.Now)
            {
                ShowTimeLeft(1, PublicHolder.Instance.GlobalData.DoSystem.NextCalNewGodTime - DateTime.Now);
            }
            else
            {

                isGetRankStatusFromServer = false;
                PublicHolder.Instance.GlobalData.DoSystem.IsGetRankStatusFromServer = false;
                GetRankStatus();
            }

        }

		// NinWarDataManager raises this flag to ask for prices and labels to be recomputed.
		// Clearing it before CheckLimitState makes each request run exactly once.
		if (NinWarDataManager.Instance.reRefreshInterface)
		{
			NinWarDataManager.Instance.reRefreshInterface = false;
			CheckLimitState();
		}

    }

    public GameObject CoinStyle;

    public GameObject JadeStyle;
    public GameObject jadeIn;
    public UnityEngine.UI.Text tips;
    public UnityEngine.UI.Text inWord;
    public TimeCountBack timeDis;

    public GameObject CoinIcon;
    public GameObject JadeIcon;
    public GameObject FreeWord;
    public GameObject InComeWord;

    int iTestCount = 0;

    public GameObject freeForMars;
    public GameObject notFreeForMars;

	/// <summary>
	/// The jade window counts as open when either the morning or the late flag equals 1. SetWord
	/// drives the jade entry's label from freeTime, and SetGouyuWord drives the main entry's price
	/// from gouyufreeTime. When the window is closed, both get false.
	/// </summary>
	public void CheckLimitState()
	{
		if (NinWarDataManager.Instance.lit.moringOpen == 1 || NinWarDataManager.Instance.lit.lateOpen == 1)
		{
			if (NinWarDataManager.Instance.lit.freeTime > 0)
			{
				SetWord(true, true);
			}
			else
			{
				SetWord(true, false);
			}

            if (NinWarDataManager.Instance.lit.gouyufreeTime > 0)
            {
                SetGouyuWord(true, true);
            }
            else
            {
                SetGouyuWord(true, false);
            }
		}
		else
		{
            SetGouyuWord(false, false);

            SetWord(false, false);
		}
		
	}

	/// <summary>
	/// When open, jadeIn is shown unless entry is free, inWord gets the free-entry label or is
	/// cleared, and tips gets the countdown prefix. timeDis then counts down from the window end
	/// minus the server time, with morning taking precedence over late. When closed, jadeIn hides,
	/// inWord gets the closed label and tips lists both opening periods. A null inWord returns
	/// early in either branch, leaving tips and timeDis untouched.
	/// </summary>
	public void SetWord(bool open, bool free = false)
	{
		if (open)
		{
			if (jadeIn != null)
			{
				jadeIn.SetActive(!free);
			}
			if (inWord == null)
			{
				return;
			}
			if (free)
			{
				inWord.text = "免费进入";

			}
			else
			{
				inWord.text = string.Empty;
			}


			if (tips != null)
			{
				tips.text = "距离结束还有 ";
			}
			if (timeDis != null)
			{
				timeDis.gameObject.SetActive(true);
				
				// SetTime receives end minus serverTime, both from lit. For example, an end of
				// 5000 and a server time of 4400 leave 600 to count down.
				if (NinWarDataManager.Instance.lit.moringOpen == 1)
				{
					timeDis.SetTime(NinWarDataManager.Instance.lit.moringEnd - NinWarDataManager.Instance.lit.serverTime);
				}
                else if (NinWarDataManager.Instance.lit.lateOpen == 1)
				{
					timeDis.SetTime(NinWarDataManager.Instance.lit.lateEnd - NinWarDataManager.Instance.lit.serverTime);
				}
			}
		}
		else
		{
			if (inWord == null)
			{
				return;
			}
            if(jadeIn != null)
            {
                jadeIn.SetActive(false);
            }
			inWord.text = "暂未开放";

			if (timeDis != null)
			{
				timeDis.gameObject.SetActive(false);
			}
			if (tips != null)
			{
                // Each time shown is the Unix epoch converted to local time plus a seconds value
                // from lit, and only the hour is printed. For example, a start of 36000 seconds
                // reads as hour 10 when the local offset is zero.
                System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
                System.DateTime startTime2 = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
                System.DateTime startTime3 = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
                System.DateTime startTime4 = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
                
                Debug.Log(startTime.ToString());
                System.DateTime morningStart = startTime.AddSeconds(NinWarDataManager.Instance.lit.moringStart);
                System.DateTime morningEnd = startTime2.AddSeconds(NinWarDataManager.Instance.lit.moringEnd);
                System.DateTime afternoonStart = startTime3.AddSeconds(NinWarDataManager.Instance.lit.lateStart);
                System.DateTime afternoonEnd = startTime4.AddSeconds(NinWarDataManager.Instance.lit.lateEnd);
                tips.text = "" + morningStart.Hour.ToString() + "~" + morningEnd.Hour.ToString() + "时," + afternoonStart.Hour.ToString() + "~" + afternoonEnd.Hour.ToString() + "时开放";
			}
		}
	}

    /// <summary>
    /// 控制狗鱼
    /// </summary>
    public void SetGouyuWord(bool open, bool free = false)
    {
        // The jade layout is used while the window is open or timeDis still has time left. It
        // hides the coin icon, shows 30 in PvpCost[0], and shows 20 in PvpCost[2], or clears it
        // and shows the free label when free jade entry remains. Otherwise the coin layout shows
        // 1500 and 1000. The 20 and 1000 match the balances ClickCoinEntry checks.
        if (open || timeDis.lastTime > 0)
        {
            CoinIcon.SetActive(false);

            if (free)
            {
                FreeWord.SetActive(true);
                InComeWord.SetActive(false);
                JadeIcon.SetActive(true);
                PvpCost[2].Text = string.Empty;
            }
            else
            {
                FreeWord.SetActive(false);
                InComeWord.SetActive(true);
                JadeIcon.SetActive(true);
                PvpCost[2].Text = "20";
            }
            CoinStyle.SetActive(false);
            JadeStyle.SetActive(true);
            PvpCost[0].Text = "30";
        }
        else
        {
            InComeWord.SetActive(true);
            FreeWord.SetActive(false);
            JadeIcon.SetActive(false);
            PvpCost[2].Text = "1000";
            PvpCost[0].Text = "1500";
            CoinIcon.SetActive(true);
            CoinStyle.SetActive(true);
            JadeStyle.SetActive(false);
        }
    }
    /// <summary>
    /// Hides the locate logo and retry button, then runs GetPlayerDomainInfo directly or after a
    /// reconnect, using the same subscribe-then-reconnect pattern as GetRankStatus.
    /// </summary>
    void BeforeGetPlayerDomainInfo()
    {
        TrLocateLogo.gameObject.SetActive(false);
        TrReGetDomainInfo.gameObject.SetActive(false);
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= GetPlayerDomainInfo;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += GetPlayerDomainInfo;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            GetPlayerDomainInfo(true);
        }
    }

    /// <summary>
    /// Same connection pattern, continuing in GetMarsInfo.
    /// </summary>
    void ClickToMars()
    {
        TrLocateLogo.gameObject.SetActive(false);
        TrReGetDomainInfo.gameObject.SetActive(false);
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= GetMarsInfo;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += GetMarsInfo;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            GetMarsInfo(true);
        }
    }

    void GetMarsInfo(bool isSuccess)
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= GetMarsInfo;
        // A player already placed in the province named in this comparison gets the rank board
        // without a request.
        if (PublicHolder.Instance.GlobalData.DoSystem.SecondName == "火星省")
        {
            ShowAreaRank();
            return;
        }
        CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.CallBack_Marsinfo_Event -= OnGetMarsInfo;
        PublicHolder.Instance.NetworkCallback.CallBack_Marsinfo_Event += OnGetMarsInfo;
        PublicHolder.Instance.GlobalData.client.GetMarsInfo(PublicHolder.Instance.GlobalData.myId, true);
    }

    /// <summary>
    /// Row 0, columns 0 to 3, carry the four domain names. If ResetName accepts them, they are
    /// saved to the server and OnSetPlayerDomainInfo decides what is shown next; a rejected set
    /// changes nothing on screen.
    /// </summary>
    void OnGetMarsInfo(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.CallBack_Marsinfo_Event -= OnGetMarsInfo;
        if (isSuccess)
        {
            if (PublicHolder.Instance.GlobalData.DoSystem.ResetName(tab.Value[0][0], tab.Value[0][1], tab.Value[0][2], tab.Value[0][3]))
            {
                PublicHolder.Instance.NetworkCallback.Callback_SetPlayerDomainInfo_Event -= OnSetPlayerDomainInfo;
                PublicHolder.Instance.NetworkCallback.Callback_SetPlayerDomainInfo_Event += OnSetPlayerDomainInfo;
                PublicHolder.Instance.GlobalData.client.SetPlayerDomainInfo(PublicHolder.Instance.GlobalData.myId, tab.Value[0][0], tab.Value[0][1], tab.Value[0][2], tab.Value[0][3], true);
            }
        }
    }
    
    /// <summary>
    /// On failure the retry button replaces the request, so the player can start again from there.
    /// </summary>
    void GetPlayerDomainInfo(bool isSuccess)
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= GetPlayerDomainInfo;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDomainInfo_Event -= OnGetPlayerDomainInfo;
            PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDomainInfo_Event += OnGetPlayerDomainInfo;
            PublicHolder.Instance.GlobalData.client.GetPlayerDomainInfo(PublicHolder.Instance.GlobalData.myId, true);
        }
        else {
            ShowReGetDomainInfoBtn();
        }
    }

    /// <summary>
    /// An empty table means the player has no domain yet, so the first-location prompt appears.
    /// IsRequestName is set on any successful reply, which makes ShowAfterGetRankStatus skip this
    /// request later. A ResetName that returns false shows nothing.
    /// </summary>
    void OnGetPlayerDomainInfo(bool isSuccess , Table tab)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDomainInfo_Event -= OnGetPlayerDomainInfo;
        if (isSuccess)
        {
            if (tab != null && tab.Value.Count > 0)
            {
                if (PublicHolder.Instance.GlobalData.DoSystem.ResetName(tab.Value[0][0], tab.Value[0][1], tab.Value[0][2], tab.Value[0][3]))
                {
                    ShowAreaRank();
                }
            }
            else {
                ShowFirstLocationBtn();
            }

            PublicHolder.Instance.GlobalData.DoSystem.IsRequestName = true;
        }
        else
        {
            ShowReGetDomainInfoBtn();
        }
    }

    /// <summary>
    /// ShowFirstLocationBtn, ShowRelocateBtn and ShowReGetDomainInfoBtn each turn one locate panel
    /// on and the others off. They also hide the bar button and place the logo at its dialog
    /// position, so at most one of the three panels is visible.
    /// </summary>
    void ShowFirstLocationBtn()
    {
        TrFirstLocation.gameObject.SetActive(true);
        ShowLocationLogo();
        TrLocateBtnInBar.gameObject.SetActive(false);
        TrLocation.gameObject.SetActive(false);
        TrReGetDomainInfo.gameObject.SetActive(false);
    }

    void ShowRelocateBtn()
    {
        TrLocation.gameObject.SetActive(true);
        // Players in this province see the free variant of the relocate dialog. This matches
        // ClickRelocate, which skips the 100-jade check for them.
        if (PublicHolder.Instance.GlobalData.DoSystem.SecondName == "火星省")
        {
            freeForMars.SetActive(true);
            notFreeForMars.SetActive(false);
        }
        else
        {
            freeForMars.SetActive(false);
            notFreeForMars.SetActive(true);
        }
        ShowLocationLogo();

        TrFirstLocation.gameObject.SetActive(false);
        TrLocateBtnInBar.gameObject.SetActive(false);
        TrReGetDomainInfo.gameObject.SetActive(false);
    }

    void ShowReGetDomainInfoBtn()
    {
        TrReGetDomainInfo.gameObject.SetActive(true);
        // On the retry dialog, hint 1 is shown in place of hint 0.
        STReLocateHint[0].gameObject.SetActive(false);
        STReLocateHint[1].gameObject.SetActive(true);
        ShowLocationLogo();
        TrLocateBtnInBar.gameObject.SetActive(false);
        TrLocation.gameObject.SetActive(false);
        TrFirstLocation.gameObject.SetActive(false);
    }

    void ShowLocationLogo()
    {
        TrLocateLogo.gameObject.SetActive(true);
        // Dialog position for the logo. ShowLocateBtnInBar parks it at y 15 after the fly-in
        // animation, and this puts it back at y −12.
        TrLocateLogo.localPosition = new Vector3(-20f, -12f, -30f);
    }

    /// <summary>
    /// An invalid domain falls back to the retry button; a valid one always opens area 1 through
    /// ClickArea1.
    /// </summary>
    void ShowAreaRank()
    {
        if (!PublicHolder.Instance.GlobalData.DoSystem.IsDomainValid)
        {
            ShowReGetDomainInfoBtn();
        }
        else
        {
            ClickArea1();
        }
    }

    void ClickCloseMenuTitle()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Areas 1, 2 and 3 map to the third, second and first domain levels. The index is stored
    /// globally so the reply handlers know which list to fill and show.
    /// </summary>
    void ClickArea1()
    {
        if (!PublicHolder.Instance.GlobalData.DoSystem.IsDomainValid)
        {
            return;
        }
        PublicHolder.Instance.GlobalData.iAreaFriendIdx = 1;
        PrepareShowAreaInfo();
    }

    void ClickArea2()
    {
        if (!PublicHolder.Instance.GlobalData.DoSystem.IsDomainValid)
        {
            return;
        }
        PublicHolder.Instance.GlobalData.iAreaFriendIdx = 2;
        PrepareShowAreaInfo();
    }

    void ClickArea3()
    {
        if (!PublicHolder.Instance.GlobalData.DoSystem.IsDomainValid)
        {
            return;
        }

        PublicHolder.Instance.GlobalData.iAreaFriendIdx = 3;
        PrepareShowAreaInfo();
    }


    /// <summary>
    /// True when the third-level name equals the second-level name and is not empty.
    /// </summary>
    bool CheckIfSameProviceCity()
    {
        return (string.Equals(PublicHolder.Instance.GlobalData.DoSystem.ThirdName, PublicHolder.Instance.GlobalData.DoSystem.SecondName)
            && !string.IsNullOrEmpty(PublicHolder.Instance.GlobalData.DoSystem.ThirdName));
    }

    /// <summary>
    /// Labels are filled right to left: STAreaNames[2] gets the first name, [1] the second, and [0]
    /// the third, or the fourth when IsSameCity. An empty name leaves its label unchanged.
    /// </summary>
    void RefreshBtnState()
    {
        string firstStr = PublicHolder.Instance.GlobalData.DoSystem.FirstName;
        string secondStr = PublicHolder.Instance.GlobalData.DoSystem.SecondName;
        string thirdStr = PublicHolder.Instance.GlobalData.DoSystem.ThirdName;
        string fourthStr = PublicHolder.Instance.GlobalData.DoSystem.FourthName;

        
        if (!string.IsNullOrEmpty(firstStr))
        {
            // Names longer than 5 characters are cut to 4 plus an ellipsis, so "ABCDEF" becomes
            // "ABCD..." while "ABCDE" stays whole.
            STAreaNames[2].Text = firstStr.Length <= 5 ? firstStr : firstStr.Substring(0, 4) + "...";
        }
        if (!string.IsNullOrEmpty(secondStr))
        {
            STAreaNames[1].Text = secondStr.Length <= 5 ? secondStr : secondStr.Substring(0, 4) + "...";
        }

        if (!string.IsNullOrEmpty(thirdStr))
        {
            if (PublicHolder.Instance.GlobalData.DoSystem.IsSameCity)
            {
                thirdStr = fourthStr;
            }
            STAreaNames[0].Text = thirdStr.Length <= 5 ? thirdStr : thirdStr.Substring(0, 4) + "...";
        }
        


        for (int i = 0; i < TrBtnEn.Length; i++)
        {
            // Only the selected area's button shows its enabled sprite. With iAreaFriendIdx 2,
            // TrBtnEn[1] gets scale 1 and TrBtnDis[1] scale 0, and the other pairs get the
            // reverse.
            TrBtnEn[i].localScale = Vector3.one * ((i + 1) == PublicHolder.Instance.GlobalData.iAreaFriendIdx ? 1 : 0);
            TrBtnDis[i].localScale = Vector3.one * ((i + 1) == PublicHolder.Instance.GlobalData.iAreaFriendIdx ? 0 : 1);
        }
        TrLocateBtnInBar.gameObject.SetActive(true);
    }

    /// <summary>
    /// Each area reuses its cached list while the list has entries and its NextRefreshTime slot has
    /// not passed; otherwise it requests one domain level. Area 3 uses slot 0 and level 1, area 2
    /// uses slot 1 and level 2, and area 1 uses slot 2 and level 3, or level 4 when IsSameCity. An
    /// empty name for the area does nothing, and any other index matches no case.
    /// </summary>
    void PrepareShowAreaInfo()
    {
        RefreshBtnState();
        string firstStr = PublicHolder.Instance.GlobalData.DoSystem.FirstName;
        string secondStr = PublicHolder.Instance.GlobalData.DoSystem.SecondName;
        string thirdStr = PublicHolder.Instance.GlobalData.DoSystem.ThirdName;
        string fourthStr = PublicHolder.Instance.GlobalData.DoSystem.FourthName;
        PublicHolder.Instance.GlobalData.Logger(" prepare show " + PublicHolder.Instance.GlobalData.iAreaFriendIdx.ToString());
        switch (PublicHolder.Instance.GlobalData.iAreaFriendIdx)
        {
            case 3:
                if (!string.IsNullOrEmpty(firstStr))
                {
                    if ((PublicHolder.Instance.GlobalData.DoSystem.ListOfFirstDomain.Count <= 0)
                        || (PublicHolder.Instance.GlobalData.DoSystem.NextRefreshTime[0] < DateTime.Now)
                        )
                    {
                        PublicHolder.Instance.GlobalData.Logger(" sync data from server");
                        CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                        PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDomainRankList_Event -= OnGetPlayerDomainRankList;
                        PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDomainRankList_Event += OnGetPlayerDomainRankList;
                        PublicHolder.Instance.GlobalData.client.GetPlayerDomainRankList(PublicHolder.Instance.GlobalData.myId,
                            1, true);
                    }
                    else
                    {
                        PublicHolder.Instance.GlobalData.Logger(" final show ..");
                        FinalShowAreaInfo();
                    }
                }
                break;
            case 2:
                if (!string.IsNullOrEmpty(secondStr))
                {
                    if ((PublicHolder.Instance.GlobalData.DoSystem.ListOfSecondDomain.Count <= 0)
                        || (PublicHolder.Instance.GlobalData.DoSystem.NextRefreshTime[1] < DateTime.Now))
                    {
                        CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                        PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDomainRankList_Event -= OnGetPlayerDomainRankList;
                        PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDomainRankList_Event += OnGetPlayerDomainRankList;
                        PublicHolder.Instance.GlobalData.client.GetPlayerDomainRankList(PublicHolder.Instance.GlobalData.myId,
                            2, true);
                    }
                    else
                    {
                        FinalShowAreaInfo();
                    }
                }
                break;
            case 1:
                if (!string.IsNullOrEmpty(thirdStr))
                {
                    if ((PublicHolder.Instance.GlobalData.DoSystem.ListOfThirdDomain.Count <= 0)
                        || (PublicHolder.Instance.GlobalData.DoSystem.NextRefreshTime[2] < DateTime.Now))
                    {
                        CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                        PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDomainRankList_Event -= OnGetPlayerDomainRankList;
                        PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDomainRankList_Event += OnGetPlayerDomainRankList;
                        if (!PublicHolder.Instance.GlobalData.DoSystem.IsSameCity)
                        {
                            PublicHolder.Instance.GlobalData.client.GetPlayerDomainRankList(PublicHolder.Instance.GlobalData.myId,
                            3, true);
                        }
                        else
                        {
                            PublicHolder.Instance.GlobalData.client.GetPlayerDomainRankList(PublicHolder.Instance.GlobalData.myId,
                            4, true);
                        }
                    }
                    else
                    {
                        FinalShowAreaInfo();
                    }
                }
                break;
        }
    }

    void OnGetPlayerDomainRankList(bool isSuccess, Table tab)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDomainRankList_Event -= OnGetPlayerDomainRankList;
        if (isSuccess && tab != null)
        {
            // The level is 4 − iAreaFriendIdx, so area 1 clears the third list. The list is
            // cleared before parsing, so a short status reply leaves it empty.
            PublicHolder.Instance.GlobalData.DoSystem.Clear(4 - PublicHolder.Instance.GlobalData.iAreaFriendIdx);
            // A reply of four or fewer columns is a status rather than a list. Code −1 in column 0
            // means the domain season was reset; the state is then taken from columns 2 and 3 and
            // the countdown resumes.
            if (tab.FieldCount <= 4)
            {
                if (tab.Value.Count > 0)
                {
                    int rateType = 0;
                    if (!int.TryParse(tab.Value[0][0], out rateType))
                    {
                        rateType = 0;
                    }
                    if (rateType == -1)
                    {
                        PublicHolder.Instance.GlobalData.DoSystem.ResetDomainState(tab.Value[0][2], tab.Value[0][3]);

                        CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[10], 2f);
                        isGetRankStatusFromServer = true;
                    }
                }

            }
            else
            {
                // Columns per row: 0 id, where a non-number skips the row; 1 cups; 2 name; 3 ninja
                // index; 4 ninja level; 5 weapon id; 6 weapon level; 7 dragon; 9 passed on as
                // text; 10 integrity; 12 Lord2 level; 13 skin; 14 title. Other unparsable numbers
                // become 0.
                for (int i = 0; i < tab.Value.Count; i++)
                {
                    uint tempId = 0;
                    if (!uint.TryParse(tab.Value[i][0], out tempId))
                    {
                        continue;
                    }
                    uint tempCup = 0;
                    if (!uint.TryParse(tab.Value[i][1], out tempCup))
                    {
                        tempCup = 0;
                    }
                    string tempName = tab.Value[i][2];
                    NinjaName tempokemon = NinjaName.XiaoHei;
                    int tempNinjaName = -1;
                    // Ninja indexes outside 0 to NinjaKind − 1 keep the XiaoHei default, and
                    // weapon ids rejected by IsWeaponIDCorrect keep the default weapon's id.
                    if (int.TryParse(tab.Value[i][3], out tempNinjaName)
                        && tempNinjaName >= 0 && tempNinjaName < PublicHolder.Instance.GlobalData.NinjaKind)
                    {
                        tempokemon = (NinjaName)tempNinjaName;
                    }
                    byte tempNinjaLV = 0;
                    if (!byte.TryParse(tab.Value[i][4], out tempNinjaLV))
                    {
                        tempNinjaLV = 0;
                    }
                    int tempweaponId = PublicHolder.Instance.GlobalData.weaponTemp_Default.id;
                    int tempWeapon = -1;
                    if (int.TryParse(tab.Value[i][5], out tempWeapon)
                        && PublicHolder.Instance.GlobalData.IsWeaponIDCorrect(tempWeapon))
                    {
                        tempweaponId = tempWeapon;
                    }
                    byte tempWeaponLV = 0;
                    if (!byte.TryParse(tab.Value[i][6], out tempWeaponLV))
                    {
                        tempWeaponLV = 0;
                    }
                    DragonName tempDragon = DragonName.Nothing;
                    int tempDragonName = -1;
                    if (!int.TryParse(tab.Value[i][7], out tempDragonName))
                    {
                        tempDragonName = 0;
                    }
                    // The dragon enum is the column value plus one: 0 becomes enum value 1.
                    // Negative values, or values of DragonKind − 1 and above, map to Nothing,
                    // while unparsable text counts as 0 and so becomes enum value 1.
                    if (tempDragonName >= 0 && tempDragonName < PublicHolder.Instance.GlobalData.DragonKind - 1)
                    {
                        tempDragon = (DragonName)(tempDragonName + 1);
                    }
                    else
                    {
                        tempDragon = DragonName.Nothing;
                    }

                    byte tempintegrity = 0;
                    if (!byte.TryParse(tab.Value[i][10], out tempintegrity))
                    {
                        tempintegrity = 0;
                    }

                    byte tempLord2LV = 0;
                    if (!byte.TryParse(tab.Value[i][12], out tempLord2LV))
                    {
                        tempLord2LV = 0;
                    }

                    byte iCurSkin = 0;
                    if (!byte.TryParse(tab.Value[i][13], out iCurSkin))
                    {
                        iCurSkin = 0;
                    }

                    uint TitleId = 0;
                    if (!uint.TryParse(tab.Value[i][14], out TitleId))
                    { 
                        TitleId = 0;
                    }

                    PublicHolder.Instance.GlobalData.Logger(" name is " + tempName + " ninja is " + tempokemon.ToString() + "skin is " + iCurSkin.ToString());
                    PublicHolder.Instance.GlobalData.DoSystem.AddOrReplace(4 - PublicHolder.Instance.GlobalData.iAreaFriendIdx,
                        tempId, tempCup, tempName, tempokemon, tempNinjaLV, tempweaponId, tempWeaponLV, tempDragon, 0, tab.Value[i][9]
                        , tempintegrity, tempLord2LV, iCurSkin, TitleId);
                }
                // Slot 3 − iAreaFriendIdx is the same slot PrepareShowAreaInfo checks (area 1 uses
                // slot 2), so the fresh list is reused until that time.
                PublicHolder.Instance.GlobalData.DoSystem.ResetNextRefreshTime(3 - PublicHolder.Instance.GlobalData.iAreaFriendIdx);

            }

            // Reached for any successful reply, including a status-only one, so the board is shown
            // even when the list was left empty.
            FinalShowAreaInfo();
        }
    }

    /// <summary>
    /// Sorts the selected level's list, using the player's id, with the same 4 − iAreaFriendIdx
    /// mapping, then binds it to the scroll list. The head banner is attached only when one is
    /// wired.
    /// </summary>
    void FinalShowAreaInfo()
    {
        SLArea.gameObject.SetActive(true);
        TrAllBarBtns.localScale = Vector3.one;

        PublicHolder.Instance.GlobalData.DoSystem.SortAndRank(4
            - PublicHolder.Instance.GlobalData.iAreaFriendIdx, PublicHolder.Instance.GlobalData.myId);
        switch (PublicHolder.Instance.GlobalData.iAreaFriendIdx)
        {

            case 1:
                SLArea.SetDataSource(PublicHolder.Instance.GlobalData.DoSystem.ListOfThirdDomain);
                break;
            case 2:
                SLArea.SetDataSource(PublicHolder.Instance.GlobalData.DoSystem.ListOfSecondDomain);

                break;

            case 3:
                SLArea.SetDataSource(PublicHolder.Instance.GlobalData.DoSystem.ListOfFirstDomain);

                break;

        }

        if (HeadBanner)
        {
            SLArea.AddHeadBanner(HeadBanner, yValue);
            SLArea.SetDockLowerMode(yValue);
        }

    }

    /// <summary>
    /// Number of polls CheckIfGetLocation has made since ClickLocate last reset it.
    /// </summary>
    int iCheckCount = 0;

    /// <summary>
    /// Runs once a second from InvokeRepeating. The repeat is cancelled when a location arrives or
    /// after the 21st poll, when the count first exceeds 20. If no location has arrived by then,
    /// the retry button is shown.
    /// </summary>
    void CheckIfGetLocation()
    {
        ++iCheckCount;
        if ((iCheckCount > 20) || CSLocationService.singleLocation.located)
        {
            print(" in check if get location cancel");
            CancelInvoke("CheckIfGetLocation");
            CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        }

        if (CSLocationService.singleLocation.located)
        {
            // The fixed first-level name (word 6) plus province, city and district go through
            // ResetName. If it accepts them, they are sent to the server with surrounding spaces
            // trimmed; if it refuses, the retry button is shown.
            if (PublicHolder.Instance.GlobalData.DoSystem.ResetName(PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[6],
                CSLocationService.singleLocation.Province, CSLocationService.singleLocation.City, CSLocationService.singleLocation.District))
            {
                CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                PublicHolder.Instance.NetworkCallback.Callback_SetPlayerDomainInfo_Event -= OnSetPlayerDomainInfo;
                PublicHolder.Instance.NetworkCallback.Callback_SetPlayerDomainInfo_Event += OnSetPlayerDomainInfo;
                PublicHolder.Instance.GlobalData.client.SetPlayerDomainInfo(PublicHolder.Instance.GlobalData.myId, PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[6],
                    CSLocationService.singleLocation.Province.Trim(), CSLocationService.singleLocation.City.Trim(), CSLocationService.singleLocation.District.Trim(), true);
            }
            else {
                ShowReGetDomainInfoBtn();
            }
        }
        else if (iCheckCount > 20)
        {
            ShowReGetDomainInfoBtn();
        }
    }


    /// <summary>
    /// Column 0 is a result code, and unparsable text becomes −3, which matches no case and shows
    /// nothing. 0 shows the rank board and resets the bank from columns 2 and 1 when present. 1
    /// shows message 7 and the retry button. 2 shows message 8 and the rank board. 3 opens the buy
    /// dialog and resets the bank. −1 resets the season when more than three columns exist. A
    /// failed or empty reply shows the retry button.
    /// </summary>
    void OnSetPlayerDomainInfo(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.GlobalData.Logger(" on set player domain info " + isSuccess.ToString()
            + " tab is " + (tab != null ? tab.ToString() : "null"));
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_SetPlayerDomainInfo_Event -= OnSetPlayerDomainInfo;
        if (isSuccess && tab != null && tab.Value.Count > 0)
        {
            int res = -3;
            if (!int.TryParse(tab.Value[0][0], out res))
            {
                res = -3;
            }
            switch (res)
            {
                case 0:
                    ShowAreaRank();
                    if (tab.FieldCount >= 3)
                    {
                        PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][2], tab.Value[0][1], true);
                    }
                    break;
                case 1:
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[7], 2f);
                    ShowReGetDomainInfoBtn();
                    break;
                case 2:

                    CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[8], 2f);
                    ShowAreaRank();
                    break;
                case 3:
                    CSBtnManager.singleBtnManager.ShowBuyCoin(0);
                    if (tab.FieldCount >= 3)
                    {
                        PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][2], tab.Value[0][1], true);
                    }
                    break;
                case -1:

                    if (tab.FieldCount > 3)
                    {
                        PublicHolder.Instance.GlobalData.DoSystem.ResetDomainState(tab.Value[0][2], tab.Value[0][3]);
                        CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[10], 2f);
                        isGetRankStatusFromServer = true;
                    }
                    break;

            }
        }
        else
        {
            ShowReGetDomainInfoBtn();
        }
    }

    /// <summary>
    /// Hides the rank list and collapses the area bar to zero scale while the relocate dialog is
    /// open; ClickCancelRelocate restores scale 1.
    /// </summary>
    void ClickReLocateBtn()
    {
        ShowRelocateBtn();
        SLArea.gameObject.SetActive(false);
        TrAllBarBtns.localScale = Vector3.zero;

    }

    /// <summary>
    /// The poll counter and the service's located flag are reset before starting, so
    /// CheckIfGetLocation cannot act on a fix from an earlier attempt. The 30 s wait-circle timeout
    /// outlasts the roughly 21 s of polling.
    /// </summary>
    void ClickLocate()
    {
        CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
        CSCallBackEvent.singleCallBack.flWaitTimeout = 30f;
        iCheckCount = 0;
        CSLocationService.singleLocation.located = false;
        CSLocationService.singleLocation.GetLocation(false);
        // First poll after 1 s, then every second until CheckIfGetLocation cancels itself by name.
        InvokeRepeating("CheckIfGetLocation", 1, 1);
        HideLocateDialog();

    }

    /// <summary>
    /// Relocating from the province named here is free; anyone else needs at least 100 jades, or
    /// gets the buy dialog instead.
    /// </summary>
    void ClickRelocate()
    {
        if (PublicHolder.Instance.GlobalData.DoSystem.SecondName == "火星省")
        {
            ClickLocate();
        }
        else
        {
            if (PublicHolder.Instance.GlobalData.Bank.Jades < 100)
            {
                CSBtnManager.singleBtnManager.ShowBuyCoin(0);
            }
            else {
                ClickLocate();
            }
        }

    }

    /// <summary>
    /// PrepareShowAreaInfo calls RefreshBtnState, which turns TrLocateBtnInBar on, so the last line
    /// hides it again. The logo animation started by HideLocateDialog shows it when it finishes.
    /// </summary>
    void ClickCancelRelocate()
    {
        TrAllBarBtns.localScale = Vector3.one;
        HideLocateDialog();
        PrepareShowAreaInfo();
        TrLocateBtnInBar.gameObject.SetActive(false);
    }

    /// <summary>
    /// The logo shrinks to 0.67 over 0.5 s and flies to the bar button's local position over 0.8 s.
    /// iTween then calls ShowLocateBtnInBar by name on this object.
    /// </summary>
    void HideLocateDialog()
    {
        TrFirstLocation.gameObject.SetActive(false);
        TrLocation.gameObject.SetActive(false);

        TrLocateLogo.gameObject.SetActive(true);
        iTween.ScaleTo(TrLocateLogo.gameObject, iTween.Hash("scale", Vector3.one * 0.67f, "time", 0.5f));
        iTween.MoveTo(TrLocateLogo.gameObject, iTween.Hash("position", this.TrLocateBtnInBar.localPosition
            , "time", 0.8f, "islocal", true, "oncomplete", "ShowLocateBtnInBar", "oncompletetarget", this.gameObject));
    }

    /// <summary>
    /// Hides the logo at a parked position once the bar button has taken its place.
    /// </summary>
    void ShowLocateBtnInBar()
    {
        TrLocateBtnInBar.gameObject.SetActive(true);
        TrLocateLogo.localPosition = new Vector3(-20f, 15f, -30f);
        TrLocateLogo.gameObject.SetActive(false);
    }

    /// <summary>
    /// Debounced for 0.5 s. The board is fetched only while IsGetBestCountry is false, which a
    /// fresh rank status resets; otherwise the cached ListOfCountryRank is shown.
    /// </summary>
    void ClickGetLastNinjaKing()
    {
        if (CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }
        CSBtnManager.singleBtnManager.DisableBtn(0.5f);

        if (!PublicHolder.Instance.GlobalData.DoSystem.IsGetBestCountry)
        {
            if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
            {
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= GetLastNinjaKing;
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += GetLastNinjaKing;
                CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                PublicHolder.Instance.GlobalData.EnableServer(false);
            }
            else
            {
                GetLastNinjaKing(true);
            }
        }
        else
        {
            ShowBestCountry();
        }
    }

    /// <summary>
    /// Continuation of ClickGetLastNinjaKing; a failed reconnect is only logged and no request is
    /// sent.
    /// </summary>
    void GetLastNinjaKing(bool isSuccess)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= GetLastNinjaKing;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_GetBestPlayers_Event -= OnGetBestPlayers;
            PublicHolder.Instance.NetworkCallback.Callback_GetBestPlayers_Event += OnGetBestPlayers;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.GetBestPlayers(0, true);
        }
        else
        {
            PublicHolder.Instance.GlobalData.Logger(" get last ninja king fail ...", true);
        }
    }

    /// <summary>
    /// A reply of four or fewer columns is a status, and −1 there means a season reset. Otherwise
    /// each row adds one country-rank entry, and the list is sorted once before display. An empty
    /// successful reply shows message 9.
    /// </summary>
    void OnGetBestPlayers(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.GlobalData.Logger(" on get best players " + isSuccess.ToString() + " tab is " + (tab != null ? tab.ToString() : "null"));
        PublicHolder.Instance.NetworkCallback.Callback_GetBestPlayers_Event -= OnGetBestPlayers;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            if (tab != null && tab.Value.Count > 0)
            {
                if (tab.FieldCount <= 4)
                {
                    int rateType = 0;
                    if (!int.TryParse(tab.Value[0][0], out rateType))
                    {
                        rateType = 0;
                    }
                    if (rateType == -1)
                    {
                        PublicHolder.Instance.GlobalData.DoSystem.ResetDomainState(tab.Value[0][2], tab.Value[0][3]);

                        CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[10], 2f);
                        isGetRankStatusFromServer = true;
                    }
                }
                else
                {
                    // Columns: 0 id and 3 score skip the row when they are not numbers; 2 name; 4
                    // nickname; 5 cups; 6 ninja; 7 level; 8 weapon; 9 list value, forced to at
                    // least 1; 10 completeness; 11 dragon, with the same plus-one shift as the
                    // area list; 13 skin, read only when the reply has more than 13 columns.
                    for (int i = 0; i < tab.Value.Count; i++)
                    {
                        uint tempId = 0;
                        if (!uint.TryParse(tab.Value[i][0], out tempId))
                        {
                            continue;
                        }
                        string tempName = tab.Value[i][2];
                        uint tempScore = 0;
                        if (!uint.TryParse(tab.Value[i][3], out tempScore))
                        {
                            continue;
                        }
                        string tempNickName = tab.Value[i][4];
                        uint tempCup = 0;
                        if (!uint.TryParse(tab.Value[i][5], out tempCup))
                        {
                            tempCup = 0;
                        }
                        NinjaName tempokemon = NinjaName.XiaoHei;
                        int tempNinjaName = -1;
                        if (int.TryParse(tab.Value[i][6], out tempNinjaName)
                            && tempNinjaName >= 0 && tempNinjaName < PublicHolder.Instance.GlobalData.NinjaKind)
                        {
                            tempokemon = (NinjaName)tempNinjaName;
                        }
                        byte tempNinjaLV = 0;
                        if (!byte.TryParse(tab.Value[i][7], out tempNinjaLV))
                        {
                            tempNinjaLV = 0;
                        }

                        int tempweaponId = PublicHolder.Instance.GlobalData.weaponTemp_Default.id;
                        int tempWeapon = -1;
                        if (int.TryParse(tab.Value[i][8], out tempWeapon)
                            && PublicHolder.Instance.GlobalData.IsWeaponIDCorrect(tempWeapon))
                        {
                            tempweaponId = tempWeapon;
                        }

                        int tempList = 0;
                        if (!int.TryParse(tab.Value[i][9], out tempList))
                        {
                            tempList = 1;
                        }
                        // A list value of 0 or below, or unparsable text, is stored as 1.
                        if (tempList <= 0)
                        {
                            tempList = 1;
                        }

                        byte tempcompleteness = 0;
                        if (!byte.TryParse(tab.Value[i][10], out tempcompleteness))
                        {
                            tempcompleteness = 0;
                        }


                        DragonName tempDragon = DragonName.Nothing;
                        int tempDragonName = -1;
                        if (!int.TryParse(tab.Value[i][11], out tempDragonName))
                        {
                            tempDragonName = 0;
                        }
                        if (tempDragonName >= 0 && tempDragonName < PublicHolder.Instance.GlobalData.DragonKind - 1)
                        {
                            tempDragon = (DragonName)(tempDragonName + 1);
                        }
                        else
                        {
                            tempDragon = DragonName.Nothing;
                        }

                        byte tempCurSkin = 0;
                        if (tab.FieldCount > 13)
                        {
                            if (!byte.TryParse(tab.Value[i][13], out tempCurSkin))
                            {
                                tempCurSkin = 0;
                            }
                        }



                        PublicHolder.Instance.GlobalData.DoSystem.AddCountryRankDomainProperty(tempId, tempName, tempScore, tempNickName,
                            tempCup, tempokemon, tempNinjaLV, tempweaponId, tempList, tempcompleteness, tempDragon,tempCurSkin);
                    }
                    PublicHolder.Instance.GlobalData.DoSystem.SortCountryRank();

                    ShowBestCountry();
                }

            }
            else
            {
                CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[9], 2f);
            }
        }
        else
        {
            PublicHolder.Instance.GlobalData.Logger("OnGetBestPlayers fail ..", true);
        }
    }

    /// <summary>
    /// The top-player header is filled from No1Player only inside the banner branch, so without a
    /// banner only the list is shown.
    /// </summary>
    void ShowBestCountry()
    {
        TrCountryBest.gameObject.SetActive(true);
        SLCountryBest.SetDataSource(PublicHolder.Instance.GlobalData.DoSystem.ListOfCountryRank);
        if (TrCountryBestBanner)
        {
            SLCountryBest.AddHeadBanner(TrCountryBestBanner, yValue);
            SLCountryBest.SetDockLowerMode(yValue);


            CSGlobalData.DomainProperty tempDp = PublicHolder.Instance.GlobalData.DoSystem.No1Player;
            PSBestHead.DoAnim(tempDp.Suffix, false);
            STBestNinjaLv.Text = tempDp.NinjaLevel.ToString();
            STBestCup.Text = tempDp.Cup.ToString();
            STBestName.Text = tempDp.Name;
        }
    }

    /// <summary>
    /// Full details for the top player are fetched once and cached in No1Player.CharDetails; later
    /// clicks open the info view directly. Pending sends are cleared before a reconnect.
    /// </summary>
    void ClickCountryBestPlayer()
    {
        if (PublicHolder.Instance.GlobalData.DoSystem.No1Player != null)
        {
            if(PublicHolder.Instance.GlobalData.DoSystem.No1Player.CharDetails == null)
            {
                if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
                {
                    PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= ClickFriendBtnEntry;
                    PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += ClickFriendBtnEntry;
                    CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                    PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
                    PublicHolder.Instance.GlobalData.EnableServer(false);
                }
                else
                {
                    ClickFriendBtnEntry(true);
                }
                
            }
            else {
                CSNinja.singleNinja.ClickDomainInfo(PublicHolder.Instance.GlobalData.DoSystem.No1Player);
            }
            
        }
    }

    /// <summary>
    /// Continuation after the connection check; it requests the detail record for No1Player.ID,
    /// which OnClickFriendBtn parses and caches.
    /// </summary>
    void ClickFriendBtnEntry(bool isSuccess)
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= ClickFriendBtnEntry;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDetailInfo_Event -= OnClickFriendBtn;
            PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDetailInfo_Event += OnClickFriendBtn;
            PublicHolder.Instance.GlobalData.client.GetPlayerDetailInfo(PublicHolder.Instance.GlobalData.DoSystem.No1Player.ID, true);
           
        }
    }

    void OnClickFriendBtn(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDetailInfo_Event -= OnClickFriendBtn;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess && tab != null)
        {
            TableManager tableManager = SystemEnv.GetInstance().GetManager<TableManager>();
            WeaponTable weaponTable = tableManager.GetTable<WeaponTable>();
            Weapon w;
            List<CSGlobalData.FriendDetail> fd = new List<CSGlobalData.FriendDetail>();
            List<ViewDragonInfoData> myDragon = new List<ViewDragonInfoData>();
            CSGlobalData.CharacterDetails cd = null;

            uint tempLv = 0;
            int star = 0;
            uint tempKind = 0;
            uint Id = 0;
            uint Integrity = 0;
            int weaponStar = 0;
            // Row 0 holds four columns per ninja, starting at 4·i: level, star, weapon kind and
            // id, so ninja 2 uses columns 8 to 11. Ninjas at level 0 are left out. A bad weapon
            // kind falls back to the default weapon id, a bad id to 1, and the weapon's star comes
            // from WeaponTable.
            for (int i = 0; i < PublicHolder.Instance.GlobalData.NinjaKind; i++)
            {
                if (!uint.TryParse(tab.Value[0][i * 4], out tempLv))
                {
                    tempLv = 0;
                }
                if (tempLv > 0)
                {
                    if (!int.TryParse(tab.Value[0][i * 4 + 1], out star))
                    {
                        star = 0;
                    }
                    if (!uint.TryParse(tab.Value[0][i * 4 + 2], out tempKind))
                    {
                        tempKind = (uint)PublicHolder.Instance.GlobalData.weaponTemp_Default.id;
                    }

                    if (!uint.TryParse(tab.Value[0][i * 4 + 3], out Id))
                    {
                        Id = 1;
                    }

                    w = weaponTable.GetRecordByKey(tempKind);

                    weaponStar = w.Star;

                    fd.Add(new CSGlobalData.FriendDetail((uint)i, tempLv, star, tempKind, Id, weaponStar));
                }
            }

            // dragon effect
            uint dTempLv = 0;
            // Dragon levels start at column 36, one per dragon for DragonKind − 1 dragons, and
            // only levels above 0 are kept.
            for (int i = 0; i < PublicHolder.Instance.GlobalData.DragonKind - 1; ++i)
            {
                if (!uint.TryParse(tab.Value[0][36 + i], out dTempLv))
                {
                    dTempLv = 0;
                }
                if (dTempLv > 0)
                {
                    ViewDragonInfoData viewData = new ViewDragonInfoData();
                    viewData.DragonIndex = (uint)i;
                    viewData.DragonLevel = dTempLv;
                    myDragon.Add(viewData);
                }
            }

            // Integrity is read from column 41 and defaults to 0.
            if (!uint.TryParse(tab.Value[0][41], out Integrity))
            {
                Integrity = 0;
            }

            cd = new CSGlobalData.CharacterDetails(fd, myDragon, Integrity);
            // Caching the details on No1Player lets ClickCountryBestPlayer skip the request next
            // time.
            PublicHolder.Instance.GlobalData.DoSystem.No1Player.CharDetails = cd;
            CSNinja.singleNinja.ClickDomainInfo(PublicHolder.Instance.GlobalData.DoSystem.No1Player);
        }
    }

    void ClickCloseCountryBest()
    {
        TrCountryBest.gameObject.SetActive(false);
    }

    /// <summary>
    /// Between 2:00 and 5:59 local time no counts are drawn, and it retries after _waitTime.
    /// Otherwise the current hour's record gives the limits, and Random.Range with int bounds
    /// excludes the upper limit. Each run ends by starting a fresh coroutine after the wait, so the
    /// chain continues until this object's coroutines stop.
    /// </summary>
    IEnumerator CheckNum(float _waitTime)
    {
        if (DateTime.Now.Hour < 6)
        {
            if (DateTime.Now.Hour >= 2)
            {
                yield return new WaitForSeconds(_waitTime);
                StartCoroutine(CheckNum(_waitTime));
                yield break;
            }
        }

        numpeoplerandom = numpeoplerandomtable.GetRecordByKey(System.Convert.ToByte(DateTime.Now.Hour));
        ClassicNum = UnityEngine.Random.Range((int)numpeoplerandom.LowerLimit_1, (int)numpeoplerandom.UpperLimit_1);
        WindNum = UnityEngine.Random.Range((int)numpeoplerandom.LowerLimit_2, (int)numpeoplerandom.UpperLimit_2);
        PurgatoryNum = UnityEngine.Random.Range((int)numpeoplerandom.LowerLimit_2, (int)numpeoplerandom.UpperLimit_2);

        yield return new WaitForSeconds(_waitTime);
        StartCoroutine(CheckNum(_waitTime));


    }


    /// <summary>
    /// Checks run in order: at least 1 energy, PvP time (otherwise error panel 4), then the button
    /// debounce. Any existing choose panel is destroyed before a new one gets the current player
    /// counts.
    /// </summary>
    void ClickCoinEntry()
    {
        if (PublicHolder.Instance.GlobalData.Energy.Energy < 1)
        {
            CSBtnManager.singleBtnManager.ShowBuyEnergy();
            return;
        }
        if (!PublicHolder.Instance.GlobalData.DoSystem.isPvpTime())
        {
            if (TheNinjaWarError != null)
            {
                Destroy(TheNinjaWarError);
            }
            TheNinjaWarError = (GameObject)Instantiate(ObjNinjaWarError);
            TheNinjaWarError.GetComponent<CsNinjaWarError>().ShowErrorMessage(4);

        }
        else
        {
            if (CSBtnManager.singleBtnManager.isBtnNotWork)
            {
                return;
            }
            CSBtnManager.singleBtnManager.DisableBtn(0.5f);

			// In the jade window, entry needs 20 jades or free time and sets pvpCostMode 0 with
			// jadeIn true. Outside it, entry needs 1000 coins and sets mode 1, and a shortfall
			// opens buy dialog 1 instead of 0.
			if (NinWarDataManager.Instance.lit.moringOpen == 1 || NinWarDataManager.Instance.lit.lateOpen == 1)
			{
                if (PublicHolder.Instance.GlobalData.Bank.Jades >= 20 || NinWarDataManager.Instance.lit.gouyufreeTime > 0)
				{
                    if (TheNinjaWarChoose != null)
                    {
                        Destroy(TheNinjaWarChoose);
                    }
                    TheNinjaWarChoose = (GameObject)Instantiate(ObjNinjaWarChoose);
                    TheNinjaWarChoose.GetComponent<CSNinjaWarsChoose>().SetPlayNum(ClassicNum, WindNum, PurgatoryNum);
                    NinWarDataManager.Instance.jadeIn = true;

                    PublicHolder.Instance.GlobalData.pvpCostMode = 0;
				}
				else
				{
					CSBtnManager.singleBtnManager.ShowBuyCoin(0);
				}
			}
			else
			{
				if (PublicHolder.Instance.GlobalData.Bank.Coins >= 1000)
				{
                    if (TheNinjaWarChoose != null)
                    {
                        Destroy(TheNinjaWarChoose);
                    }
                    TheNinjaWarChoose = (GameObject)Instantiate(ObjNinjaWarChoose);
                    TheNinjaWarChoose.GetComponent<CSNinjaWarsChoose>().SetPlayNum(ClassicNum, WindNum, PurgatoryNum);
                    NinWarDataManager.Instance.jadeIn = false;


                    PublicHolder.Instance.GlobalData.pvpCostMode = 1;
				}
				else
				{
					CSBtnManager.singleBtnManager.ShowBuyCoin(1);
				}
			}
        }

        
    }

    /// <summary>
    /// Works only inside the open window. It enters real-time PvP directly with pvpCostMode 2 when
    /// jades reach the jade row's con_num or free time remains. It reads the debounce flag but does
    /// not set it.
    /// </summary>
    void ClickJadeEntry()
    {
        if (PublicHolder.Instance.GlobalData.Energy.Energy < 1)
        {
            CSBtnManager.singleBtnManager.ShowBuyEnergy();
            return;
        }
		if (NinWarDataManager.Instance.lit.moringOpen != 1 && NinWarDataManager.Instance.lit.lateOpen != 1)
		{
			return;
		}

        if (!PublicHolder.Instance.GlobalData.DoSystem.isPvpTime())
        {
            if (TheNinjaWarError != null)
            {
                Destroy(TheNinjaWarError);
            }
            TheNinjaWarError = (GameObject)Instantiate(ObjNinjaWarError);
            TheNinjaWarError.GetComponent<CsNinjaWarError>().ShowErrorMessage(4);

        }
        else
        {
            if (CSBtnManager.singleBtnManager.isBtnNotWork)
            {
                return;
            }

            if (PublicHolder.Instance.GlobalData.Bank.Jades >= (ulong)pvpJadeCost.con_num || NinWarDataManager.Instance.lit.freeTime > 0)
            {
                PublicHolder.Instance.GlobalData.isEnterPVP = true;
                PublicHolder.Instance.GlobalData.theGameMode = GameMode.RealTimePVP;

                PublicHolder.Instance.GlobalData.pvpCostMode = 2;

                CSBtnManager.singleBtnManager.ClickWindNextBtn();
                CSNinja.singleNinja.SkipDisable(true);
            }
            else
            {
                CSBtnManager.singleBtnManager.ShowBuyCoin(0);
            }
        }
        
    }

    /// <summary>
    /// Debounced; restores the entry button and menu, hides this interface and returns to normal
    /// game mode.
    /// </summary>
    void ClickCloseNinjaWars()
    {
        if (CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }

        CSBtnManager.singleBtnManager.DisableBtn(0.5f);

        CSBtnManager.singleBtnManager.showNinjaWarEntry();
        CSBtnManager.singleBtnManager.ShowMenu1Items();
        CSBtnManager.singleBtnManager.hideNinjaWarInterface();
        PublicHolder.Instance.GlobalData.theGameMode = GameMode.Normal;
        CSNinja.singleNinja.InitGameBG(12, false);
    }



    bool isClickEntry;
    /// <summary>
    /// Set by EnterNinjaWarInterface so the next ClickNinjaWarHistoryBtn skips the debounce. That
    /// call turns it into isGetPvpInfoBySystem, which stops OnGetAllPvpWaitingInfo from opening the
    /// history panel.
    /// </summary>
    bool isClickNinjaWarHistoryBtnBySystem = false;
    bool isGetPvpInfoBySystem = false;
    int forceMakePvp;

    /// <summary>
    /// Outside the valid domain time only message 10 is shown. The system flag is consumed here, so
    /// only a single automatic call bypasses the debounce.
    /// </summary>
    void ClickNinjaWarHistoryBtn()
    {
        if (!PublicHolder.Instance.GlobalData.DoSystem.isDomainValidTime())
        {
            CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[10], 2f);
            return;
        }

        if (!isClickNinjaWarHistoryBtnBySystem)
        {
            if (CSBtnManager.singleBtnManager.isBtnNotWork)
            {
                return;
            }
            CSBtnManager.singleBtnManager.DisableBtn(0.5f);
        }
        else
        {
            isClickNinjaWarHistoryBtnBySystem = false;
            isGetPvpInfoBySystem = true;
        }


        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= NinjaWarHistoryEntry;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += NinjaWarHistoryEntry;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            // Pending sends are dropped before the reconnect, and NinjaWarHistoryEntry sends the
            // history request once the connection returns.
            PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            NinjaWarHistoryEntry(true);
        }
    }

    /// <summary>
    /// On failure the system flag is cleared, so a later manual click opens the panel as usual.
    /// </summary>
    void NinjaWarHistoryEntry(bool isSuccess)
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= NinjaWarHistoryEntry;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.NetworkCallback.Callback_GetAllPvpWaitingInfo_Event -= OnGetAllPvpWaitingInfo;
            PublicHolder.Instance.NetworkCallback.Callback_GetAllPvpWaitingInfo_Event += OnGetAllPvpWaitingInfo;
            PublicHolder.Instance.GlobalData.client.GetAllPvpWaitingInfo(PublicHolder.Instance.GlobalData.myId, true);
        }
        else
        {
            isGetPvpInfoBySystem = false;
        }
    }

    void OnGetAllPvpWaitingInfo(bool isSuccess, Table tab)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_GetAllPvpWaitingInfo_Event -= OnGetAllPvpWaitingInfo;
        // The flag is copied and cleared first, so every exit path below leaves it false.
        bool isFlag = isGetPvpInfoBySystem;
        isGetPvpInfoBySystem = false;
        // An empty or failed reply still opens the history panel, unless this was an automatic
        // fetch, and moves on to real-time results.
        if (!isSuccess || tab == null || (object.ReferenceEquals(tab.Value, null)) || tab.Value.Count <= 0)
        {
            if (!isFlag)
            {
                ShowPvpHistory();
            }
            GetAllRealPvpWaitingInfo();
            return;
        }
        // A reply under 29 columns is a status and ends the chain here without fetching real-time
        // results; four columns means a season reset.
        if (tab.FieldCount < 29)
        {
            if (tab.FieldCount == 4)
            {
                PublicHolder.Instance.GlobalData.DoSystem.ResetDomainState(tab.Value[0][2], tab.Value[0][3]);

                CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[10], 2f);
            }

            return;
        }

        resultList.Clear();
        // Row layout: 0 record id, 1 expiry, 2 server time. The first player's id is in 3 with
        // fields in 4 to 15, and the second's id is in 16 with fields in 17 to 28. Both field
        // blocks follow the order cost mode, end flag, score, distance, ninja, dress, weapon id,
        // weapon rank, title, cups, evolve, name. Rows with non-positive ids or times are skipped.
        for (int i = 0; i < tab.Value.Count; i++)
        {
            ulong tempId = 0;
            if (!ulong.TryParse(tab.Value[i][0], out tempId) || tempId <= 0)
            {
                continue;
            }

            uint tempFirst = 0;
            if (!uint.TryParse(tab.Value[i][3], out tempFirst) || tempFirst <= 0)
            {
                continue;
            }

            uint tempSecond = 0;
            if (!uint.TryParse(tab.Value[i][16], out tempSecond) || tempSecond <= 0)
            {
                continue;
            }

            int index = -1;
            int rivalindex = -1;
            // index is the offset of the player's own block: 0 when first, 13 when second. As
            // second, the player's score is read from column 6 + 13 = 19 and the rival's from
            // column 6.
            if (tempFirst == PublicHolder.Instance.GlobalData.myId)
            {
                index = 0;
                rivalindex = 13;
            }
            else if (tempSecond == PublicHolder.Instance.GlobalData.myId)
            {
                index = 13;
                rivalindex = 0;
            }
            if (index < 0)
            {
                Debug.LogWarning("The PVP record is not about me? firstId = " + tempFirst + ", secondId = " + tempSecond);
                continue;
            }

            //Record
            int tempExpireTime = 0;
            if (!int.TryParse(tab.Value[i][1], out tempExpireTime) || tempExpireTime <= 0)
            {
                Debug.LogWarning("ExpireTime is not valid!");
                continue;
            }

            int tempServerTime = 0;
            if (!int.TryParse(tab.Value[i][2], out tempServerTime) || tempServerTime <= 0)
            {
                Debug.LogWarning("ServerTime is not valid!");
                continue;
            }

            int tempCostMode = 0;
            if (!int.TryParse(tab.Value[i][4 + index], out tempCostMode))
            {
                tempCostMode = 0;
            }

            int tempEndF = 0;
            if (!int.TryParse(tab.Value[i][5 + index], out tempEndF))
            {
                tempEndF = 0;
            }

            uint tempMyScore = 0;
            if (!uint.TryParse(tab.Value[i][6 + index], out tempMyScore))
            {
                tempMyScore = 0;
            }

            uint tempDistance = 0;
            if (!uint.TryParse(tab.Value[i][7 + index], out tempDistance))
            {
                tempDistance = 0;
            }

            int tempNinjaName = 0;
            if (!int.TryParse(tab.Value[i][8 + index], out tempNinjaName))
            {
                tempNinjaName = 0;
            }

            int tempDressName = 0;
            if (!int.TryParse(tab.Value[i][9 + index], out tempDressName))
            {
                tempDressName = 0;
            }

            int tempWeaponID = 0;
            if (!int.TryParse(tab.Value[i][10 + index], out tempWeaponID))
            {
                tempWeaponID = 0;
            }

            int tempWeaponRank = 0;
            if (!int.TryParse(tab.Value[i][11 + index], out tempWeaponRank))
            {
                tempWeaponRank = 0;
            }

            int tempNinjaTitle = 0;
            if (!int.TryParse(tab.Value[i][12 + index], out tempNinjaTitle))
            {
                tempNinjaTitle = 0;
            }

            int tempCupCount = 0;
            if (!int.TryParse(tab.Value[i][13 + index], out tempCupCount))
            {
                tempCupCount = 0;
            }

            int tempEvolveTag = 0;
            if (!int.TryParse(tab.Value[i][14 + index], out tempEvolveTag))
            {
                tempEvolveTag = 0;
            }

            string myName = tab.Value[i][15 + index];

            int tempRivalCostMode = 0;
            if (!int.TryParse(tab.Value[i][4 + rivalindex], out tempRivalCostMode))
            {
                tempRivalCostMode = 0;
            }
            int tempRivalEndF = 0;
            if (!int.TryParse(tab.Value[i][5 + rivalindex], out tempRivalEndF))
            {
                tempRivalEndF = 0;
            }
            uint tempRivalScore = 0;
            if (!uint.TryParse(tab.Value[i][6 + rivalindex], out tempRivalScore))
            {
                tempRivalScore = 0;
            }
            uint tempRivalDistance = 0;
            if (!uint.TryParse(tab.Value[i][7 + rivalindex], out tempRivalDistance))
            {
                tempRivalDistance = 0;
            }
            int tempRivalNinjaId = 0;
            if (!int.TryParse(tab.Value[i][8 + rivalindex], out tempRivalNinjaId))
            {
                tempRivalNinjaId = 0;
            }
            int tempRivalDress = 0;
            if (!int.TryParse(tab.Value[i][9 + rivalindex], out tempRivalDress))
            {
                tempRivalDress = 0;
            }
            int tempRivalWeaponID = 0;
            if (!int.TryParse(tab.Value[i][10 + rivalindex], out tempRivalWeaponID))
            {
                tempRivalWeaponID = 0;
            }

            int tempRivalWeaponRank = 0;
            if (!int.TryParse(tab.Value[i][11 + rivalindex], out tempRivalWeaponRank))
            {
                tempRivalWeaponRank = 0;
            }

            int tempRivalTitle = 0;
            if (!int.TryParse(tab.Value[i][12 + rivalindex], out tempRivalTitle))
            {
                tempRivalTitle = 0;
            }

            int tempRivalCup = 0;
            if (!int.TryParse(tab.Value[i][13 + rivalindex], out tempRivalCup))
            {
                tempRivalCup = 0;
            }

            int tempRivalEvolve = 0;
            if (!int.TryParse(tab.Value[i][14 + rivalindex], out tempRivalEvolve))
            {
                tempRivalEvolve = 0;
            }

            int tempExtraInfo = 0;
            // Column 29 is read only when there are at least 30 columns; here it is only logged.
            if (tab.FieldCount <= 29 || !int.TryParse(tab.Value[i][29], out tempExtraInfo))
            {
                tempExtraInfo = 0;
            }
            Debug.Log(tempExtraInfo);
			
			string rivalName = tab.Value[i][15 + rivalindex];

            // A record is decided once the rival has an end flag or the expiry is at or before the
            // server time.
            bool isResultOut = (tempRivalEndF > 0) || (tempExpireTime <= tempServerTime);

            if (isResultOut)
            {
                // A player with no end flag has no score and no distance, so a finished record where
                // only the rival ended always shows as a loss.
                if (tempEndF <= 0)
                {
                    tempMyScore = 0;
                    tempDistance = 0;
                }
                else if (tempEndF > tempExpireTime)
                {
                    // Finishing after expiry turns a lead into a loss by mirroring the margin: own
                    // 500 against 300 makes the rival 2·500 − 300 = 700. A positive tie instead
                    // adds the lateness (end flag minus expiry) to the rival.
                    if (tempMyScore > tempRivalScore)
                    {
                        tempRivalScore = 2 * tempMyScore - tempRivalScore;
                    }
                    else if (tempMyScore == tempRivalScore && tempMyScore > 0)
                    {
                        tempRivalScore += (uint)(tempEndF - tempExpireTime);
                    }
                }
                else if (tempMyScore == tempRivalScore)
                {
                    // Within time, a tie adds expiry minus the rival's end flag to the rival's
                    // score.
                    tempRivalScore += (uint)(tempExpireTime - tempRivalEndF);
                }
            }

            PvpResultPair tempPair = new PvpResultPair();

            PvpCompleteData selfData = new PvpCompleteData();
            Debug.Log("isResultOUT------>" + isResultOut);
            // A decided record gets exactly one winner, since the rival's Result is 1 minus the
            // player's; undecided records leave both at 0. The loop below uses exactly that to
            // split billing from history. Cost mode 2 is kept, and anything else becomes 1.
            selfData.Result = isResultOut && tempMyScore > tempRivalScore ? 1u : 0u;
            selfData.roleId = index != 0 ? tempSecond : tempFirst;
            selfData.pvpMode = (uint)PublicHolder.Instance.GlobalData.playGameMode;
            selfData.costMode = tempCostMode == 2 ? 2u : 1u;
            selfData.score = (int)tempMyScore;
            selfData.pvpDistance = tempDistance;
            selfData.ninjaIndex = (uint)tempNinjaName;
            selfData.godDresses = (uint)tempDressName;
            selfData.title = (uint)tempNinjaTitle;
            selfData.cupCount = tempCupCount;

            PvpCompleteData compititorData = new PvpCompleteData();
            compititorData.Result = isResultOut ? 1u - selfData.Result : 0u;
            compititorData.roleId = rivalindex != 0 ? tempSecond : tempFirst;
            compititorData.pvpMode = (uint)PublicHolder.Instance.GlobalData.playGameMode;
            compititorData.costMode = tempCostMode == 2 ? 2u : 1u;
            compititorData.score = (int)tempRivalScore;
            compititorData.pvpDistance = tempRivalDistance;
            compititorData.ninjaIndex = (uint)tempRivalNinjaId;
            compititorData.godDresses = (uint)tempRivalDress;
            compititorData.title = (uint)tempRivalTitle;
            compititorData.cupCount = tempRivalCup;

            tempPair.selfData = selfData;
            tempPair.compititorData = compititorData;
            tempPair.recordId = tempId;
            // time stores the expiry value; nickname is the rival's name encoded as UTF-8 bytes.
            tempPair.time = (ulong)tempExpireTime;
            tempPair.nickname = System.Text.Encoding.UTF8.GetBytes(rivalName);

            resultList.Add(tempPair);
        }

        // No valid rows means no billing and no real-time fetch from this reply.
        if (resultList.Count <= 0)
        {
            return;
        }
        List<CSGlobalData.NinjaWarHistoryDetail> tempHis = new List<CSGlobalData.NinjaWarHistoryDetail>();
        TableManager tableManager = SystemEnv.GetInstance().GetManager<TableManager>();
        PvpCostTable pvpCostTable = tableManager.GetTable<PvpCostTable>();
        // Cost rows are reloaded before expected rewards are computed.
        pvpCoinCost = pvpCostTable.GetRecordByIndex(0);
        pvpJadeCost = pvpCostTable.GetRecordByIndex(1);

        ListOfNeedShowResult.Clear();
        DictOfPvpCompletedData.Clear();
        tempHis.Clear();
        foreach (PvpResultPair temp in resultList)
        {
            CoData = temp.compititorData;
            MyData = temp.selfData;
            CoNickName = temp.nickname;
            Debug.Log(MyData.Result.ToString() + "--------------->" + CoData.Result.ToString());
            // Decided records are queued for billing by id. Undecided ones become history rows
            // showing the reward they would earn: coin-row values for cost mode 1, jade-row values
            // for mode 2, and cups from CalcWinCup, doubled in jade mode.
            if (MyData.Result > 0 || CoData.Result > 0)
            {
                ListOfNeedShowResult.Add(temp.recordId);
                DictOfPvpCompletedData.Add(temp.recordId, temp);
            }
            else
            {
                if (MyData.costMode == 1)
                {
                    myWinCoinJade = pvpCoinCost.reward_num;
                    myWinFish = pvpCoinCost.reward_fish;
                }
                else if (MyData.costMode == 2)
                {
                    myWinCoinJade = pvpJadeCost.reward_num;
                    myWinFish = pvpJadeCost.reward_fish;
                }
                myWinCup = CSBtnManager.singleBtnManager.CalcWinCup(MyData.cupCount, CoData.cupCount);
                if (MyData.costMode == 2)
                {
                    myWinCup *= 2;
                }
                tempHis.Add(new CSGlobalData.NinjaWarHistoryDetail(CoData.roleId, (uint)myWinFish, CoData.pvpDistance, CoData.pvpMode, CoData.Result,
					(uint)myWinCoinJade, myWinCup, CoData.score, CoData.ninjaIndex, CoData.title, CoData.costMode, CoNickName, MyData.score,(int)CoData.godDresses));
            }
        }
        HistroyDeatilTemp = tempHis;
        // Automatic fetches never open the panel. On this path a manual fetch opens it only when
        // at least one undecided record exists.
        if (!isFlag)
        {
            if (tempHis.Count > 0)
            {
                ShowPvpHistory();
            }
        }
        
        // Billing runs after the split; if nothing needs billing, this goes straight to the
        // real-time results.
        TryMakeBillOfPvpOneByOne();
        
    }

    /// <summary>
    /// Keeps every parsed real-time result for the history panel, while realPvpResultList is
    /// consumed as a queue.
    /// </summary>
    List<RealPvpResultModel> realPvpResultList_temp;
    GameObject realPvpResultGO;


    /// <summary>
    /// Any previous history panel is destroyed first so only one exists; SetParent with false keeps
    /// the prefab's local layout under the camera.
    /// </summary>
    void ShowPvpHistory()
    {
        if (TheNinjaWarHistory != null)
        {
            Destroy(TheNinjaWarHistory);
        }
        GameObject PfUi = Resources.Load("RealPvp/NinjaPVPHistory", typeof(GameObject)) as GameObject;
        TheNinjaWarHistory = (GameObject)GameObject.Instantiate(PfUi);
        TheNinjaWarHistory.transform.SetParent(Camera.main.transform, false);
    }

    /// <summary>
    /// Bills the head of ListOfNeedShowResult, one record per call; once the queue is empty it
    /// fetches the real-time results instead.
    /// </summary>
    public void TryMakeBillOfPvpOneByOne()
    {
        if (ListOfNeedShowResult.Count > 0)
        {
            if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
            {
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnTryMakeBillOfPvpOneByOne;
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnTryMakeBillOfPvpOneByOne;
                PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
                CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                PublicHolder.Instance.GlobalData.EnableServer(false);
            }
            else
            {
                OnTryMakeBillOfPvpOneByOne(true);
            }
        }
        else
        {
            GetAllRealPvpWaitingInfo();
        }
    }

    /// <summary>
    /// Sent without the heartbeat check that the other requests use.
    /// </summary>
    private void GetAllRealPvpWaitingInfo()
    {
        CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_GetAllRealPvpWaitingInfo_Event -= OnGetAllRealPvpWaitingInfo;
        PublicHolder.Instance.NetworkCallback.Callback_GetAllRealPvpWaitingInfo_Event += OnGetAllRealPvpWaitingInfo;
        PublicHolder.Instance.GlobalData.client.GetAllRealPvpWaitingInfo(PublicHolder.Instance.GlobalData.myId, true);
    }



    void OnGetAllRealPvpWaitingInfo(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_GetAllRealPvpWaitingInfo_Event -= OnGetAllRealPvpWaitingInfo;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess && tab != null && !object.ReferenceEquals(tab.Value, null) && tab.Value.Count > 0)
        {
            realPvpResultList = new List<RealPvpResultModel>();
            realPvpResultList_temp = new List<RealPvpResultModel>();
            // Row layout: 0 code, with −1 rows skipped; 1 room id; 2 timeout; 3 server time; 4 end
            // flag. Then come four players of nine columns from column 5: id, nickname, score,
            // ninja, level, rank, title, equip, special flag. Player 2 spans columns 23 to 31, so
            // a row needs 41 columns. int.TryParse stores 0 when a value does not parse.
            for (int i = 0; i < tab.Value.Count; i++)
            {
                RealPvpResultModel realPvpResultModel = new RealPvpResultModel();
                int.TryParse(tab.Value[i][0], out realPvpResultModel.Code);
                if (realPvpResultModel.Code == -1)
                {
                    continue;
                }
                int.TryParse(tab.Value[i][1], out realPvpResultModel.Room_id);
                int.TryParse(tab.Value[i][2], out realPvpResultModel.TimeOutTime);
                int.TryParse(tab.Value[i][3], out realPvpResultModel.ServerTime);
                int.TryParse(tab.Value[i][4], out realPvpResultModel.EndFlag);

                for (int j = 0; j < 4; j++)
                {
                    PlayerPvpEndModel playerPvpEndModel = new PlayerPvpEndModel();
                    uint.TryParse(tab.Value[i][j * 9 + 5], out playerPvpEndModel.PlayerId);
                    playerPvpEndModel.PlayerNickName = tab.Value[i][j * 9 + 6];
                    int.TryParse(tab.Value[i][j * 9 + 7], out playerPvpEndModel.PlayerScore);
                    int.TryParse(tab.Value[i][j * 9 + 8], out playerPvpEndModel.NinjaName);
                    int.TryParse(tab.Value[i][j * 9 + 9], out playerPvpEndModel.NinjaLevel);
                    int.TryParse(tab.Value[i][j * 9 + 10], out playerPvpEndModel.Rank);
                    int.TryParse(tab.Value[i][j * 9 + 11], out playerPvpEndModel.NinjaTitle);
                    int.TryParse(tab.Value[i][j * 9 + 12], out playerPvpEndModel.Equip);
                    int isSpecial = 0;
                    int.TryParse(tab.Value[i][j * 9 + 13], out isSpecial);
                    // IsSpecial joins ninja and flag; for example, ninja 3 with flag 1 gives
                    // "3_1".
                    string sIsSpecial = isSpecial >= 1 ? "_1" : "_0";
                    playerPvpEndModel.IsSpecial = playerPvpEndModel.NinjaName + sIsSpecial;
                    realPvpResultModel.playInfos.Add(playerPvpEndModel);
                }

                realPvpResultList.Add(realPvpResultModel);
                realPvpResultList_temp.Add(realPvpResultModel);
            }
            OnTryMakeRealPvpOneByOne();
        }
        // Runs for every reply, so an existing history panel gets the latest lists even when this
        // reply was empty.
        UpdateHistoryInfo();
    }

    /// <summary>
    /// Updates only an existing panel. The real-time list shown is the _temp copy, which queue
    /// processing does not shrink.
    /// </summary>
    void UpdateHistoryInfo()
    {
        if (TheNinjaWarHistory)
        {
            if (HistroyDeatilTemp != null)
            {
                TheNinjaWarHistory.GetComponent<NinjaPVPHistory>().SetScrollWarList(HistroyDeatilTemp);
            }
            if (realPvpResultList != null)
            {
                TheNinjaWarHistory.GetComponent<NinjaPVPHistory>().SetScrollList(realPvpResultList_temp);
            }
        }
    }
    public void HideHistory()
    {
        if (TheNinjaWarHistory)
        {
            TheNinjaWarHistory.SetActive(false);
        }
    }
    public void ShowHistory()
    {
        if (TheNinjaWarHistory)
        {
            TheNinjaWarHistory.SetActive(true);
        }
    }

    /// <summary>
    /// Takes the head of the queue. A finished room (end flag 2, or timeout before server time)
    /// with code 0 opens the result panel, closes any mode-entrance panel and stops;
    /// NextPushRealPvp resumes later. Any other room is passed over at once, first reporting to the
    /// server when the player's own score is −1, then recursing to the next.
    /// </summary>
    void OnTryMakeRealPvpOneByOne()
    {
        if (realPvpResultList != null && realPvpResultList.Count > 0)
        {
            RealPvpResultModel realPvpResultModel = realPvpResultList[0];
            realPvpResultList.Remove(realPvpResultModel);
            Debug.Log("OnTryMakeRealPvpOneByOne:" + realPvpResultModel.EndFlag + " " + realPvpResultModel.TimeOutTime + " " + realPvpResultModel.ServerTime + " " + realPvpResultModel.Code);
            if (realPvpResultModel.EndFlag == 2 || realPvpResultModel.TimeOutTime < realPvpResultModel.ServerTime)
            {
                if (realPvpResultModel.Code == 0)
                {
                    GameObject PfUi = Resources.Load("RealPvp/NinjaPVPResult", typeof(GameObject)) as GameObject;
                    realPvpResultGO = GameObject.Instantiate(PfUi) as GameObject;
                    realPvpResultGO.GetComponent<NinjaPVPResult>().SetRoomId(realPvpResultModel.Room_id);
                    realPvpResultGO.transform.SetParent(Camera.main.transform, false);
                    realPvpResultGO.GetComponent<NinjaPVPResult>().RefleshByAllData(realPvpResultModel.playInfos);
					if (info != null)
					{
						Destroy(info);
					}
                    return;
                }
            }
			
			foreach(PlayerPvpEndModel playerPvpEndModel in realPvpResultModel.playInfos)
			{
				if(playerPvpEndModel.PlayerId == PublicHolder.Instance.GlobalData.myId && playerPvpEndModel.PlayerScore == -1)
				{
					CSCallBackEvent.singleCallBack.isShowWaitCircle = false;
					PublicHolder.Instance.GlobalData.client.RealPvpErrorToServer(PublicHolder.Instance.GlobalData.myId, realPvpResultModel.Room_id, false);
				}
			}
			
			OnTryMakeRealPvpOneByOne();
        }

    }

    /// <summary>
    /// Resumes the queue after 0.5 s by name through Invoke.
    /// </summary>
    public void NextPushRealPvp()
    {
        Invoke("OnTryMakeRealPvpOneByOne", 0.5f);
    }
    
    /// <summary>
    /// The id is removed from the queue before the reply arrives, so a bill that then fails is not
    /// retried from this queue. A failed reconnect removes nothing.
    /// </summary>
    void OnTryMakeBillOfPvpOneByOne(bool isSuccess)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnTryMakeBillOfPvpOneByOne;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_MakeBillOfPvp_Event -= OnMakeBillOfPvpOneByOne;
            PublicHolder.Instance.NetworkCallback.Callback_MakeBillOfPvp_Event += OnMakeBillOfPvpOneByOne;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            ulong TempId = ListOfNeedShowResult[0];
            ListOfNeedShowResult.RemoveAt(0);

            Debug.LogWarning("Make bill of pvp : pvpId = " + TempId);
            PublicHolder.Instance.GlobalData.client.MakeBillOfPvp(PublicHolder.Instance.GlobalData.myId, TempId, true);
        }
    }

    void OnMakeBillOfPvpOneByOne(bool isSuccess, Table tab)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_MakeBillOfPvp_Event -= OnMakeBillOfPvpOneByOne;
        if (isSuccess && tab != null && !object.ReferenceEquals(tab.Value, null) && tab.Value.Count > 0)
        {
            // Reply columns used: 0 result, 1 coins won, 2 and 4 bank values, 3 other reward, 5
            // PvP score, 6 fish, 7 cup count, 8 cup total, 9 record id, and with at least 12
            // columns, 10 treasure id and 11 its count. The record id must be positive and present
            // in DictOfPvpCompletedData, otherwise the reply is dropped.
            if (tab.FieldCount >= 10)
            {

                int res = 0;
                if (!int.TryParse(tab.Value[0][0], out res))
                {
                    Debug.LogWarning("res is not a number?");
                    return;
                }

                ulong tempPvpId = 0;
                if (!ulong.TryParse(tab.Value[0][9], out tempPvpId) || tempPvpId <= 0)
                {
                    Debug.LogWarning("pvpId must be positive");
                    return;
                }

                PvpResultPair tempPair = null;
                if (!DictOfPvpCompletedData.TryGetValue(tempPvpId, out tempPair) || tempPair == null)
                {
                    Debug.LogWarning("Lost pvp info for : " + tempPvpId);
                    return;
                }

                PublicHolder.Instance.GlobalData.isNeedReadSystemActivity = true;

                Debug.Log(PublicHolder.Instance.GlobalData.isShowNinjawarResult + "RES:--->" + res);

                // Result 0 is a loss as the server billed it. A locally computed win is flipped,
                // and the rival's score becomes own score plus Random.Range(1000, 10000), so
                // between 1000 and 9999 higher.
                if (res == 0)
                {
                    PublicHolder.Instance.GlobalData.PvPCount += 1;
                    if (tempPair.selfData.Result != 0)
                    {
                        tempPair.selfData.Result = 0;
                        tempPair.compititorData.Result = 1;
                        tempPair.compititorData.score = tempPair.selfData.score + UnityEngine.Random.Range(1000, 10000);
                    }
                    uint tScore = 0;
                    int tCupCount = 0;
                    if (!uint.TryParse(tab.Value[0][5], out tScore))
                    {
                        tScore = 0;
                    }
                    if (!int.TryParse(tab.Value[0][7], out tCupCount))
                    {
                        tCupCount = 0;
                    }
                    tempPair.selfData.reward = 0;
                    tempPair.selfData.pvpScore = tScore;
                    tempPair.selfData.cupCount = tCupCount;

                    PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][2], tab.Value[0][4], true);
                    PublicHolder.Instance.GlobalData.Bank.ResetFish(tab.Value[0][6]);
                    PublicHolder.Instance.GlobalData.Bank.ResetCup(tab.Value[0][8]);
                    
                    PublicHolder.Instance.GlobalData.resultListDetail.Add(tempPair);

                    // Only one result panel is shown at a time; while isShowNinjawarResult is set,
                    // further results wait in resultListDetail.
                    if (!PublicHolder.Instance.GlobalData.isShowNinjawarResult)
                    {

                        ShowNinjaWarHistoryDetail();
                    }
                }
                else if (res == 1)
                {
                    PublicHolder.Instance.GlobalData.PvPCount += 1;
                    // Result 1 is a win: the rival is set to lose with zero score and distance.
                    // The shown reward is the coin value when it is positive, otherwise column 3.
                    if (tempPair.selfData.Result != 1)
                    {
                        tempPair.selfData.Result = 1;
                        tempPair.compititorData.Result = 0;
                        tempPair.compititorData.score = 0;
                        tempPair.compititorData.pvpDistance = 0;
                    }
                    uint coin = 0;
                    uint reward = 0;
                    uint tScore = 0;
                    int tCup = 0;
                    if (!uint.TryParse(tab.Value[0][1], out coin))
                    {
                        coin = 0;
                    }
                    if (!uint.TryParse(tab.Value[0][3], out reward))
                    {
                        reward = 0;
                    }
                    if (!uint.TryParse(tab.Value[0][5], out tScore))
                    {
                        tScore = 0;
                    }
                    if (!int.TryParse(tab.Value[0][7], out tCup))
                    {
                        tCup = 0;
                    }

                    tempPair.selfData.reward = coin > 0 ? coin : reward;
                    tempPair.selfData.pvpScore = tScore;
                    tempPair.selfData.cupCount = tCup;

                    PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][2], tab.Value[0][4], true);
                    PublicHolder.Instance.GlobalData.Bank.ResetFish(tab.Value[0][6]);
                    PublicHolder.Instance.GlobalData.Bank.ResetCup(tab.Value[0][8]);
                    int treasureId = 0;
                    if (tab.FieldCount < 12 || !int.TryParse(tab.Value[0][10], out treasureId))
                    {
                        treasureId = 0;
                    }
                    // A positive treasure id is recorded in winData; only treasure kinds other
                    // than coin, jade and fish are added to Treasure.
                    if (treasureId > 0)
                    {
                        // the treasure was given
                        NinWarDataManager.Instance.winData.win = true;
                        NinWarDataManager.Instance.winData.rewardItem = tab.Value[0][10];
                        NinWarDataManager.Instance.winData.rewardItemNum = tab.Value[0][11];
                        TreasureName thisName = (TreasureName)int.Parse(tab.Value[0][10]);
                        if (thisName != TreasureName.Coin && thisName != TreasureName.Jade && thisName != TreasureName.Fish)
                        {
                            PublicHolder.Instance.GlobalData.Treasure.AddTreasure((TreasureName)int.Parse(tab.Value[0][10]), int.Parse(tab.Value[0][11]));
                        }
                    }

                    PublicHolder.Instance.GlobalData.resultListDetail.Add(tempPair);
                    if (!PublicHolder.Instance.GlobalData.isShowNinjawarResult)
                    {
                        ShowNinjaWarHistoryDetail();
                    }

                }
                else
                {
                    // Any other result code is only logged, and the record stays out of
                    // resultListDetail.
                    Debug.LogWarning("unexpected make bill of pvp error:" + res + ", pvpId = " + tab.Value[0][9]);
                }


            }
            else
            {
                // Under 10 columns is a status reply, and four columns means a season reset.
                if (tab.FieldCount == 4)
                {
                    PublicHolder.Instance.GlobalData.DoSystem.ResetDomainState(tab.Value[0][2], tab.Value[0][3]);

                    CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[10], 2f);
                }

                return;
            }
        }
        else
        {
            Debug.LogWarning("fail to get result");
        }
    }

    
    /// <summary>
    /// Debounced; unsubscribing the pending history reply stops a late answer from reaching
    /// OnGetAllPvpWaitingInfo after the panel is closed.
    /// </summary>
    void ClickCloseNinjaWarHistory()
    {
        if (CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }
        CSBtnManager.singleBtnManager.DisableBtn(0.5f);
        PublicHolder.Instance.NetworkCallback.Callback_GetAllPvpWaitingInfo_Event -= OnGetAllPvpWaitingInfo;
        ObjNinjaWarHistory.SetActive(false);
    }

    void ClickLotteryEntry()
    {
        if (CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }
        CSBtnManager.singleBtnManager.DisableBtn(0.5f);
        CSBtnManager.singleBtnManager.showLotteryInterface(false);
    }

    /// <summary>
    /// Pops the oldest queued result and shows the win or loss panel, destroying any earlier result
    /// panel and the mode-entrance panel. It sets isShowNinjawarResult so billing replies queue
    /// instead. A pair that is neither a clear win nor a clear loss is removed without a panel.
    /// </summary>
    void ShowNinjaWarHistoryDetail()
    {

        if (PublicHolder.Instance.GlobalData.resultListDetail.Count > 0)
        {


            MyData = PublicHolder.Instance.GlobalData.resultListDetail[0].selfData;
            CoData = PublicHolder.Instance.GlobalData.resultListDetail[0].compititorData;
            CoNickName = PublicHolder.Instance.GlobalData.resultListDetail[0].nickname;
            PublicHolder.Instance.GlobalData.resultListDetail.RemoveAt(0);

            if (MyData.Result == 1 && CoData.Result == 0)
            {
                PublicHolder.Instance.GlobalData.isEnterNinjaWarResultFromInterface = true;

                if (TheNinjaWarResult != null)
                {
                    Destroy(TheNinjaWarResult);
                }
				
				if (info != null)
				{
					Destroy(info);
				}
                TheNinjaWarResult = (GameObject)Instantiate(ObjNinjaWarResult);
                TheNinjaWarResult.GetComponent<NinjaWarResult>().WinResult(MyData, CoData, CoNickName);

                PublicHolder.Instance.GlobalData.isShowNinjawarResult = true;

            }
            else if (MyData.Result == 0 && CoData.Result == 1)
            {
                PublicHolder.Instance.GlobalData.isEnterNinjaWarResultFromInterface = true;

                if (TheNinjaWarResult != null)
                {
                    Destroy(TheNinjaWarResult);
                }
				
				if (info != null)
				{
					Destroy(info);
				}
                TheNinjaWarResult = (GameObject)Instantiate(ObjNinjaWarResult);
                TheNinjaWarResult.GetComponent<NinjaWarResult>().LoseResult(MyData, CoData, CoNickName);

                PublicHolder.Instance.GlobalData.isShowNinjawarResult = true;

            }
        }

    }


    void EnterNinjaWarInterface()
    {
        // The automatic history fetch runs at most once per three minutes, and only while
        // IsShowWarEnd is set. The flag and timestamp are updated before the call, so it does not
        // repeat on the next opening.
        if (PublicHolder.Instance.GlobalData.lastAutoRefreshPVPHistory < DateTime.Now.AddMinutes(-3))
        {
            if (PublicHolder.Instance.GlobalData.IsShowWarEnd)
            {
                PublicHolder.Instance.GlobalData.IsShowWarEnd = false;
                PublicHolder.Instance.GlobalData.lastAutoRefreshPVPHistory = DateTime.Now;
                isClickNinjaWarHistoryBtnBySystem = true;
                ClickNinjaWarHistoryBtn();
            }
        }


    }

    /// <summary>
    /// Same connection pattern; pending sends are dropped before the reconnect, and the table
    /// request runs in RealShowWarRewardTable.
    /// </summary>
    void GetWarRewardrule()
    {
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= RealShowWarRewardTable;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += RealShowWarRewardTable;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            RealShowWarRewardTable(true);
        }
    }

    /// <summary>
    /// The bool parameter with its default lets this serve as a NetStatusChangedEvent handler and
    /// as a direct call; the value is not read.
    /// </summary>
    void RealShowWarRewardTable(bool isT = true)
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= RealShowWarRewardTable;
        CSBtnManager.singleBtnManager.RealGetWarRewardTable(true);
    }

    /// <summary>
    /// Stops the location service that ClickLocate started, which keeps running when this screen is
    /// destroyed unless stopped.
    /// </summary>
    void OnDestroy()
    {
        CSLocationService.singleLocation.StopGetLocation();
    }
}
