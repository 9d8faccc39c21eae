/*
 * Holds the game's global client state: it builds the startup tables, picks the server endpoint,
 * and runs the login chain over the ClientAssistant's callbacks. InitAllMembers must run first,
 * because it creates the client, subscribes OnConnectStatusChanged, chooses the endpoint and draws
 * the per-session XOR secrets that later properties use. EnableServer then connects, and a
 * successful connect during system loading starts a chain of steps. The chain checks the account,
 * may check or switch the guest account, logs in and finally calls InitSystem. Each network
 * handler unsubscribes itself as soon as it runs, so each request gets exactly one response
 * handler. Scores, rank and target title are kept XOR'd with the random secrets and decoded by
 * their properties.
 */
#define SHOWLIST
#define LVZHIGLOBAL
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using DataFormat;
using Util;

public partial class CSGlobalData : MonoBehaviour
{
    #region Init all members of the data class

    public void InitAllMembers()
    {
        DontDestroyOnLoad(gameObject);
        iDailyMissionTip = PlayerPrefs.GetInt("iDailyMissionTip", 0);
        // Replaces commas in the device model with underscores, so "Phone9,1" becomes "Phone9_1".
        DeviceModel = SystemInfo.deviceModel.Replace(",", "_");
        ScreenHeight = (uint)Screen.height;
        ScreenWeight = (uint)Screen.width;
        OperatingSystem = SystemInfo.operatingSystem;
        myNickName = string.Empty;
        CSDataTool datatool= new CSDataTool("12345678");
        // A stored "0", or a missing key (the default is "0"), makes this true, so "0" means on;
        // the sound-effect flag below works the same way.
        isMusicOn = (PlayerPrefs.GetString("isMusicOn", "0") == "0");
        isSoundEffect = (PlayerPrefs.GetString("isSoundEffect", "0") == "0");
        iOperationMode = PlayerPrefs.GetInt("iOperationMode", 0);
        // The default here is "1", so a fresh install with no stored key gets false.
        isShowNewTitleHint = (PlayerPrefs.GetString("isShowNewTitleHint", "1") == "0");
        AllSmallEnemys = new List<GameObject>();
        AllEnemys = new List<GameObject>();
        AllCoins = new List<GameObject>();
        AllBenefit = new List<GameObject>();
        qRainDrop = new Queue<GameObject>();
        qRainCircle = new Queue<GameObject>();
        //when start up, init some valuable
        myulongSecretor = BitConverter.ToUInt64(new byte[] {
            (byte)UnityEngine.Random.Range(0, 256),
            (byte)UnityEngine.Random.Range(0, 256),
            (byte)UnityEngine.Random.Range(0, 256),
            (byte)UnityEngine.Random.Range(0, 256),
            (byte)UnityEngine.Random.Range(0, 256),
            (byte)UnityEngine.Random.Range(0, 256),
            (byte)UnityEngine.Random.Range(0, 256),
            (byte)UnityEngine.Random.Range(0, 256)}, 0);
        // Both arguments are ints, so Unity's int overload runs: the result is a whole number from
        // 500 to 4999, because the upper bound is exclusive.
        myfloatSecretor = UnityEngine.Random.Range(500, 5000);
        // Builds a random uint from four random bytes; myBestScore and totalBestScore XOR their
        // stored values with it.
        myuintSecretor = BitConverter.ToUInt32(new byte[] {
            (byte)UnityEngine.Random.Range(0, 256),
            (byte)UnityEngine.Random.Range(0, 256),
            (byte)UnityEngine.Random.Range(0, 256),
            (byte)UnityEngine.Random.Range(0, 256) }, 0);
        myintSecretor = BitConverter.ToInt32(new byte[] {
            (byte)UnityEngine.Random.Range(0, 256),
            (byte)UnityEngine.Random.Range(0, 256),
            (byte)UnityEngine.Random.Range(0, 256),
            (byte)UnityEngine.Random.Range(0, 256) }, 0);

        // In player builds IDFA and DeviceInfo both start from deviceUniqueIdentifier, while the
        // editor sets only DeviceInfo. OnGetVerdorID and OnGetIDFA can replace either value later.
        if (!Application.isEditor)
        {
            IDFA = SystemInfo.deviceUniqueIdentifier.Trim();
            DeviceInfo = SystemInfo.deviceUniqueIdentifier.Trim();
        }
        else
            DeviceInfo = SystemInfo.deviceUniqueIdentifier.Trim();


        // Sets myServerIP and myServerPort from theServerType, so both must be ready before
        // EnableServer is called.
        UpdateServerInfo();

        LoggerHelper.Info("----------------------------GameStart----------------------------", true);
        CSLevelData driveLevel = new CSLevelData();
        // An existing client is reused, so calling this method again keeps the same connection
        // object.
        if (client == null)
        {
            client = new ClientProvider.ClientAssistant();
        }
        client.AutoReconnectLimit = 3;
        // Removing the handler before adding it keeps exactly one subscription even if
        // InitAllMembers runs more than once.
        client.ConnectStatusChangedEvent -= OnConnectStatusChanged;
        client.ConnectStatusChangedEvent += OnConnectStatusChanged;
        // The cast keeps only the low 32 bits of the 64-bit tick count, so the seed can be
        // negative.
        UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
        ScoreRate = 30;
        isGameWillStart = false;
        curLevel = GameLevel.LoadingScene;

        flmoveRate = 1.5f;
        flBaseMoveRate = 150;

        dollar2Jade = new CurrencyExchange(6, "6,60,30,320,68,750,168,1890,328,3800,648,7800");
        jade2Coin = new CurrencyExchange(6, "50,5000,100,11000,200,23000,500,60000,1500,188000,3000,388000");
        // The 18 title names use indices 0 to 17, the range that AdjustTitle clamps to.
        // strNextUnlockDes below has the same 18 slots.
        strTitleName = new string[]{
            "不入流", "忍生", "下忍", "中忍", "真.中忍",
            "上忍", "真.上忍", "狂忍", "影忍", "忍龙",
            "超忍", "真.超忍", "极忍", " 真.极忍", "禁忍",
            "真.禁忍", "天忍", "真.天忍"
        };
        unlockTitleLevel = new byte[]{5, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150, 160};
        // The table has 161 ascending fame thresholds, 0 followed by 160 more, and GetLevelByFame
        // searches it.
        listOfLevelWithFame = new uint[] {0, 10, 20, 30, 40, 50, 60,  70,  80,  90, //10
            100, 110, 130, 150, 170, 190, 210, 240, 270, 300, //20
            330, 370, 410, 460, 510, 570, 630, 700, 780, 860, //30
            950, 1050, 1160, 1280, 1410, 1550, 1700, 1860, 2030, 2210, //40
            2400, 2610, 2830, 3060, 3310, 3570, 3850, 4140, 4450, 4780, //50
            5100, 5500, 5900, 6300, 6800, 7300, 7800, 8300, 8800, 9400,//60
            10000, 10700, 11500, 12300, 13100, 14000, 14900, 15900, 16900, 17900,//70
            19000, 20300, 21600, 22900, 24300, 25700, 27200, 28800, 30400, 32100, //80 
            33800, 35800, 37800, 39900, 42100, 44300, 46600, 49000, 51500, 54000, //90
            56600, 59400, 62300, 65300, 68400, 71600, 74900, 78200, 81600, 85100, //100           
            88700, 92300, 95900, 99500, 103100, 106700, 110300, 113900, 117500, 121100, //110
            124700, 128300, 131900, 135500, 139100, 142700, 146300, 149900, 153500, 157100, //120
            160700, 164300, 167900, 171500, 175100, 178700, 182300, 185900, 189500, 193100, //130
            196700, 200300, 203900, 207500, 211100, 214700, 218300, 221900, 225500, 229100, //140
            232700, 236300, 239900, 243500, 247100, 250700, 254300, 257900, 261500, 265100, //150
            268700, 272300, 275900, 279500, 283100, 286700, 290300, 293900, 297500, 301100, //160
            304700 }; //1+160
        
        strNextUnlockDes = new string[]  { 
            string.Empty,"通过下忍考试解锁。",                 "通过中忍考试解锁。",       string.Empty,"通过上忍考试解锁。",
            string.Empty,"通过狂忍考试解锁",   string.Empty,                  string.Empty, string.Empty,
            string.Empty,                          string.Empty,                          string.Empty,string.Empty,string.Empty,
            string.Empty,string.Empty,string.Empty};
        
        NinjaKind = 9;
        SkinCount = 2;
        PoolKind = 8;
        iContinueNinjaNum = 7;
        // The array holds NinjaKind slots, which stay null until they are filled.
        NinjaList = new NinjaProperty[NinjaKind];

        DragonKind = 6;
        // DragonList has DragonKind slots; CheckDragonFeedRewardNum reads from index 1 upward.
        DragonList = new DragonProperty[DragonKind];
        SkillNameKind = 6;
        MsgTypeKind = 14;

        ninjaHandler = new NinjaHandler();
        dragonHandler = new DragonHandler();
        CoinBonus = new BonusSystem(10);
        Treasure = new TreasureBox();
        AllFriends = new Friend();
        AllCompetitions = new Competition();
        AllCompetitionsRewards = new Competition();
        listNinjaAvail = new List<NinjaName>();
        listSwordAvail = new List<SwordName>();
        listDragonAvail = new List<DragonName>();
        DMTypeKind = 12;
        SingleDailyAmout = new uint[DMTypeKind];
        CurrentDailyMission = new DailyUnit();
        Tutorial = new TutorialSystem();
        GiftSys = new GiftSystem();
        MsgSystem = new MessageSystem();
        ActSystem = new ActivitySystem();
        myEncryptor = BitConverter.ToUInt32(new byte[] { 0, 0, 0, 0 }, 0);
        mListOfContinueNinja = new List<ContinueNinjaProperty>();
        NoticeSystem = new OnlineNotice();
        buyOpenItemCost = new int[] { 0, 100, 300, 500 };
        // Stores 0 in encoded form (0 XOR secret), so decoding with myintSecretor gives 0 back.
        mTargetTitle = 0 ^ myintSecretor;
        isNeedLoadDailyMissionFromServer = true;
        weaponTemp_Default = new BanWeaponTemp(501, 1, 0);
        Certainly5StarWeaponTime = DateTime.Now;
    }
    #endregion
    #region Version
    /// <summary>
    /// Sets the endpoint from theServerType. If no case matches, the previous IP and port stay.
    /// SpecialServer copies mySpecialIp and mySpecialPort, so those must be set before the call.
    /// </summary>
    public void UpdateServerInfo()
    {
        switch (theServerType)
        {
            case ServerType.OurServer:
                myServerIP = "192.168.1.140";
                myServerPort = 60000;
                break;
            case ServerType.Developer:
                myServerIP = "203.0.113.1";
                myServerPort = 30000;
                break;
            case ServerType.TheirQA:
                myServerIP = "203.0.113.2";
                myServerPort = 50000;
                break;
            case ServerType.Distribution:
                myServerIP = "gate.game.example";
                myServerPort = 20000;
                break;
            case ServerType.AppleCheck:
                myServerIP = "apptest.game.example";
                myServerPort = 50000;
                break;
            case ServerType.AndroidCheck:
                myServerIP = "apptest.game.example";
                myServerPort = 10000;
                break;
            case ServerType.SimulateServer:
                myServerIP = "203.0.113.3";
                myServerPort = 10000;
                break;
            case ServerType.SpecialServer:
                myServerIP = mySpecialIp;
                myServerPort = mySpecialPort;
                break;
        }
    }
    #endregion

    #region Get Data From Server

    /// <summary>
    /// 获取时间戳(以秒为单位) 
    /// </summary>
    public string GetTimeStamp()
    {
        // Counts whole seconds since the Unix epoch in UTC; the uint cast drops the fraction, and
        // the result is returned as a decimal string.
        return ((uint)(System.DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
    }
    #endregion
    #region Logger
    /// <summary>
    /// Debug-level log: written through Debug.Log only while LOGGER_DEBUG is on (test builds),
    /// with the caller's stack appended when isShowStack is set.
    /// </summary>
    public void Logger(string _log, bool isShowStack = false)
    {
        if (!LOGGER_DEBUG)
            return;
        if (isShowStack)
            Debug.Log(_log + "\n" + Environment.StackTrace);
        else
            Debug.Log(_log);
    }
    #endregion

    #region Operations For Device, Net....
    /// <summary>
    /// Replaces the DeviceInfo that InitAllMembers took from deviceUniqueIdentifier; later account
    /// checks, login and account switches send this value.
    /// </summary>
    public void OnGetVerdorID(string verdorID)
    {
        DeviceInfo = verdorID;
    }
    public void OnGetIDFA(string idfa)
    {
        IDFA = idfa;
    }
    #endregion

    #region Process for Game Setting
    /// <summary>
    /// Unity calls this when the app pauses or resumes. Only a pause with a valid network drops the
    /// connection. Resuming does nothing here; SyncBankInfoFromServer and SyncEnergy reconnect when
    /// HeartBeat fails.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        {
            if (pauseStatus)
            {
                if (client != null && client.IsNetworkValid)
                {
                    client.Disable();
                }
            }
        }
    }

    #region Game Manager
    public void EnableBtnCountDown(float time)
    {
        isBtnClick = true;
        flBtnEnableTime = time;
    }

    /// <summary>
    /// Resets per-run play state. The four object lists are cleared rather than replaced, so any
    /// other code holding these list references sees them empty.
    /// </summary>
    public void SetGlobalDataToDefault()
    {
        isGameWillStart = false;
        isNinjaFootSmoke = false;
        isBtnClick = false;
        flmoveRate = 1.5f;
        AllSmallEnemys.Clear();
        AllCoins.Clear();
        AllEnemys.Clear();
        AllBenefit.Clear();
        isAutoGetCoin = false;
        isPauseCollectSkill = false;
        isLineDeactive = false;
        isLineChasing = false;
        iShowMarkDis = 250;
        isDragonGetCoin = false;
    }

    /// <summary>
    /// Counts dragons whose CheckIfFeedReward is true, starting at index 1, so DragonList[0] is
    /// never checked.
    /// </summary>
    public int CheckDragonFeedRewardNum()
    {
        int iCount = 0;
        for (int i = 1; i < DragonKind; ++i)
            if (DragonList[i].CheckIfFeedReward()) iCount++;
        
        return iCount;
    }

    /// <summary>
    /// Builds a countdown label with hour, minute or second unit suffixes. For 1.5 h it gives "1"
    /// plus the hour unit, then ":30 " plus the minute unit; for 45 s only the seconds. A span of
    /// exactly one hour fails TotalHours &gt; 1 and has Minutes 0, so it shows "0" seconds. A
    /// negative span fails every test and returns an empty string.
    /// </summary>
    public string GetTimeLeftBySpan(TimeSpan ts)
    {
        string timeLeft = string.Empty;

        if (ts.TotalHours > 1)
        {
            timeLeft += ((int)ts.TotalHours).ToString() + "小时";
            if (ts.Minutes > 0)
                timeLeft += ":" + ts.Minutes.ToString() + " 分钟";
        }
        else if (ts.Minutes > 0)
        {
            timeLeft += ts.Minutes.ToString() + "分钟";
            if (ts.Seconds > 0)
                timeLeft += ":" + ts.Seconds.ToString() + "秒";
        }
        else if (ts.Seconds >= 0)
        {
            timeLeft += ts.Seconds.ToString() + "秒";
        }
        return timeLeft;
    }

    /// <summary>
    /// XORs each element in place and returns the same array, so a second call restores the
    /// original values; a null array throws at Length.
    /// </summary>
    public int[] EncrptyInts(int[] _encrpty)
    {
        for (int i = 0; i < _encrpty.Length; i++)
            _encrpty[i] = _encrpty[i] ^ myintSecretor;
        return _encrpty;
    }

    public bool isNinjaHasUpDress(NinjaName _ninja)
    {
        return _ninja == NinjaName.XiaoHei || _ninja == NinjaName.XiaoShimei || _ninja == NinjaName.Baifa
            || _ninja == NinjaName.monkey || _ninja == NinjaName.Sigui;
    }
    #endregion

    #region Store
    #endregion
    #endregion

    #region FriendEdit     #region Friend Edit

    #endregion

    #region Competition

    #region FriendPlayCenter_Edit     #region Friend Play Center Edit

    public List<CharacterProperty> ListAllCharacter = new List<CharacterProperty>();//竞技场好友 或 排行榜 共用的数据，一次只有一种显示。现在是双向通用好友列表
    /// <summary>
    /// Rebuilds the shared list. It first adds competition entries with a nonzero weekly high score
    /// that are not the player. It then adds friends whose id appears nowhere in the competition
    /// list, that are non-null, have a nonzero score and are not the player. A friend is skipped
    /// even when its matching competition entry was left out for having a zero score. The list is
    /// sorted last.
    /// </summary>
    public void GetAllCharacterList()
    {
        ListAllCharacter.Clear();
        for (int i = 0; i < PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition.Count; i++)
        {
            if (PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition[i].thisWeekHighScore != 0 && PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition[i].id != PublicHolder.Instance.GlobalData.myId)
                ListAllCharacter.Add(PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition[i]);
        }
        for (int i = 0; i < PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend.Count; i++)
        {
            CompetitionProperty isFind = PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition.Find(_someone => { return _someone.id == PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[i].id; });
            if (isFind == null && PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[i] != null && PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[i].thisWeekHighScore != 0 && PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[i].id != PublicHolder.Instance.GlobalData.myId)
                ListAllCharacter.Add(PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[i]); 
        }
        ListAllCharacter.Sort(new CharacterPropertyComparedByScore());
    }

    #endregion

    #region Single Player     #region Single Player Competition

    #endregion
    #endregion

    #region CalculationTool     #region Calculation Tool

    public int iCurRank
    {
        // Decodes the stored rank, which is kept XOR'd with myintSecretor.
        get { return mCurRank ^ myintSecretor; }
    }

    /// <summary>
    /// Each boundary belongs to the higher grade: 20000 gives E, and 45000 fails the checks up to
    /// 30000 and gives D.
    /// </summary>
    public PerformName GetPerformByScore(uint iScore)
    {
        if (iScore < (uint)20000) return PerformName.F;
        if (iScore < (uint)30000) return PerformName.E;
        if (iScore < (uint)50000) return PerformName.D;
        if (iScore < (uint)70000) return PerformName.C;
        if (iScore < (uint)100000) return PerformName.B;
        if (iScore < (uint)200000) return PerformName.A;
        if (iScore < (uint)500000) return PerformName.S;
        if (iScore < (uint)1000000) return PerformName.SS;
        return PerformName.SSS;
    }

    /// <summary>
    /// Returns the first index whose threshold is above the fame value. Fame 25 passes 10 and 20
    /// and stops at 30, giving level 3. Fame 0 gives 1, and fame of 304700 or more gives 161.
    /// </summary>
    public byte GetLevelByFame(uint _fame)
    {
        for (int i = 1; i < listOfLevelWithFame.Length; i++)
            if (_fame < listOfLevelWithFame[i])
                return (byte)i;
        return (byte)listOfLevelWithFame.Length;
    }
    /// <summary>
    /// Keeps a title index within the 18 entries of strTitleName.
    /// </summary>
    public int AdjustTitle(int _title)
    { return Mathf.Clamp(_title, 0, 17); }
    #endregion

    #region Mission
    #endregion

    #region 每日任务
    #endregion

    /// <summary>
    /// Tries the fast path first, where the mission sits at its own index. Otherwise it scans every
    /// slot, skips that index and null slots, and matches on MissionID. It returns null when
    /// nothing matches.
    /// </summary>
    public CSGlobalData.MissionUnit GetMissionUnitByID(uint iID)
    {
        if (iID < MissionList.Length)
        {
            MissionUnit tempMU = MissionList[iID];
            if (tempMU != null && tempMU.MissionID == iID)
                return tempMU;
        }

        for (int i = 0; i < MissionList.Length; i++)
        {
            if (i == iID) continue;
            if (MissionList[i] == null) continue;
            if (MissionList[i].MissionID == iID)
            {
                return MissionList[i];
            }
        }
        return null;
    }

    public List<NinjaName> NinjaAvail
    {
        get { return listNinjaAvail; }
    }

    public List<SwordName> SwordAvail{
        get { return listSwordAvail; }
    }

    public List<DragonName> DragonAvail
    {
        get { return listDragonAvail; }
    }

    #region Message
    #endregion

    #region 网络连接
    /// <summary>
    /// The score is stored XOR'd with myuintSecretor: with a secret of 15, setting 5 stores 10, and
    /// reading 10 gives 5.
    /// </summary>
    public uint myBestScore
    {
        get { return myEnBestScore ^ myuintSecretor; }
        set { myEnBestScore = value ^ myuintSecretor; }
    }
    public uint totalBestScore
    {
        get { return mTotalBestScore ^ myuintSecretor; }
        set { mTotalBestScore = value ^ myuintSecretor; }
    }

    /// <summary>
    /// Calls the listener inside a try block, so an exception from a subscriber is logged (only
    /// while LOGGER_DEBUG is on) instead of reaching the loading flow.
    /// </summary>
    private void OnBeginLoad()
    {
        if (onStartLoading != null)
        {
            try
            {
                onStartLoading();
            }
            catch (Exception e)
            {
                Logger("OnBeginLoad_Exception: " + e.Message, true);
            }
        }
    }

    private void OnLoadingStatus(string sStatus)
    {
        if (onLoadingStatusChange != null)
        {
            try
            {
                onLoadingStatusChange(sStatus);
            }
            catch (Exception e)
            {
                Logger("OnLoadingStatus_Exception: " + e.Message, true);
            }
        }
    }

    #region Connection Callback
    /// <summary>
    /// Disabling first forces a fresh connection to the endpoint chosen by UpdateServerInfo.
    /// mIsSystemLoading tells OnConnectStatusChanged whether to start the login chain; the sync
    /// methods pass false so a reconnect does not log in again.
    /// </summary>
    public void EnableServer(bool isSystemLoading = true)
    {
        mIsSystemLoading = isSystemLoading;
        client.Disable();
        client.Enable(myServerIP, myServerPort);

        Debug.Log(myServerIP + ":" + myServerPort);
    }

    public void DisableServer()
    {
        isServerConnected = false;
        if (client != null) client.Disable();
    }

    /// <summary>
    /// Records the connection state. A connect starts PrepareToLoad only during system loading and
    /// when no SDK login is in progress, and a disconnect raises onFailToConnectServer.
    /// </summary>
    private void OnConnectStatusChanged(bool isConnected)
    {
        isServerConnected = isConnected;
        if (isConnected)
        {
            if (mIsSystemLoading && !PublishChannelHandler.Singleton.IsLoginingWithSDK)
            {
                PrepareToLoad();
            }
        }
        else
        {
            if (onFailToConnectServer != null)
            {
                onFailToConnectServer();
            }
        }
    }


    /// <summary>
    /// mySnType 1 or 2 checks that account on the server before logging in; any other type goes
    /// straight to PlayerLoginEntry.
    /// </summary>
    private void PrepareToLoad()
    {
        if (mySnType == 1 || mySnType == 2)
        {
            PublicHolder.Instance.NetworkCallback.Callback_CheckAccount_Event -= OnCheckSnAccount;
            PublicHolder.Instance.NetworkCallback.Callback_CheckAccount_Event += OnCheckSnAccount;
            client.CheckAccount((byte)mySnType, mySnId, true);
        }
        else
        {
            PlayerLoginEntry();
        }
    }

    /// <summary>
    /// Runs once per request. A first cell of "0" either raises onNotExistGuestSnAccount (clearing
    /// the stored flag when it was "1") or logs in. Any other value leads to a type-0 check on
    /// DeviceInfo. A failed response or an empty table ends the chain without a call.
    /// </summary>
    private void OnCheckSnAccount(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_CheckAccount_Event -= OnCheckSnAccount;
        if (isSuccess && tab != null && tab.Value.Count > 0)
        {
            if (tab.Value[0][0].Equals("0"))
            {
                if (PlayerPrefs.GetString("isNeedToCheckSnAccountExit", "0") == "1")
                {
                    PlayerPrefs.SetString("isNeedToCheckSnAccountExit", "0");
                    if (onNotExistGuestSnAccount != null)
                    {
                        onNotExistGuestSnAccount();
                    }
                }
                else
                    PlayerLoginEntry();
            }
            else
            {
                PublicHolder.Instance.NetworkCallback.Callback_CheckAccount_Event -= OnCheckGuestAccount;
                PublicHolder.Instance.NetworkCallback.Callback_CheckAccount_Event += OnCheckGuestAccount;
                client.CheckAccount(0, DeviceInfo, true);
            }
        }
    }

    /// <summary>
    /// Stops at once when mySnId is empty. It resets myId to 0 before the request, so until
    /// OnPlayerLogin parses a new id, myId reads 0.
    /// </summary>
    public void PlayerLoginEntry()
    {
        if (string.IsNullOrEmpty(mySnId))
        {
            Logger(" my snid is empty", false);
            return;
        }
        myId = 0;
        PublicHolder.Instance.NetworkCallback.Callback_PlayerLogin_Event -= OnPlayerLogin;
        PublicHolder.Instance.NetworkCallback.Callback_PlayerLogin_Event += OnPlayerLogin;
        client.PlayerLogin((byte)mySnType, mySnId, DeviceInfo, true);
    }

    /// <summary>
    /// A "0" result raises onConfirmTransferCallback, swallowing anything it throws; any other
    /// result logs in. A failed response is only logged.
    /// </summary>
    private void OnCheckGuestAccount(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_CheckAccount_Event -= OnCheckGuestAccount;
        if (isSuccess && tab != null)
        {
            if (tab.Value[0][0].Equals("0"))
            {
                try
                {
                    if (onConfirmTransferCallback != null)
                    {
                        onConfirmTransferCallback();
                    }
                }
                catch { }

                Logger("show dialog: if transfer guest property to sn account!", true);
            }
            else
                PlayerLoginEntry();
        }
        else
            Logger("fail to check sn account", true);
    }

    /// <summary>
    /// A confirmed choice asks the server to switch using the device id and the current mySnType
    /// and mySnId; a declined choice logs in without switching.
    /// </summary>
    public void SwitchAccount(bool isConfirmed)
    {
        if (isConfirmed)
        {
            PublicHolder.Instance.NetworkCallback.Callback_SwitchAccount_Event -= OnSwitchAccount;
            PublicHolder.Instance.NetworkCallback.Callback_SwitchAccount_Event += OnSwitchAccount;
            client.SwitchAccount(DeviceInfo, (byte)mySnType, mySnId, true);
        }
        else
            PlayerLoginEntry();
    }

    /// <summary>
    /// Only a successful switch continues to login; a failure ends the chain without another
    /// request.
    /// </summary>
    private void OnSwitchAccount(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_SwitchAccount_Event -= OnSwitchAccount;
        if (isSuccess)
            PlayerLoginEntry();
    }

    /// <summary>
    /// Column 0 of the first row is the player id. If it does not parse, TryParse leaves myId at 0.
    /// Column 1 is "0" for a usable account, and then InitSystem is requested during system
    /// loading. Any other value disconnects the client and passes columns 2 and 3 to
    /// onPlayerAccountFrozen.
    /// </summary>
    private void OnPlayerLogin(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_PlayerLogin_Event -= OnPlayerLogin;
        if (isSuccess)
        {
            if (!uint.TryParse(tab.Value[0][0], out myId))
            {
                Logger("PlayerLogin_Fail: myId is not a non-negative number: " + tab.Value[0][0], true);
            }
            else
            {
                if (tab.Value[0][1].Equals("0"))
                {
                    if (mIsSystemLoading)
                    {
                        PublicHolder.Instance.NetworkCallback.Callback_InitSystem_Event -= OnInitSystem;
                        PublicHolder.Instance.NetworkCallback.Callback_InitSystem_Event += OnInitSystem;
                        client.InitSystem(myId, true);
                    }
                    else
                        Logger("player is logined successfully, and id is " + myId.ToString(), false);
                }
                else
                {
                    client.Disable();
                    if (onPlayerAccountFrozen != null)
                    {
                        onPlayerAccountFrozen(tab.Value[0][2], tab.Value[0][3]);
                    }
                    Logger("player account is frozen: " + tab.Value[0][1], true);
                }
            }
        }
        else
            Logger("Login Failed:" + ((tab != null && tab.Value != null && tab.Value.Count > 0) ? tab.Value[0][0] : "null"), true);
    }
    #endregion

    #region InitSystem
    #region Time Setting
    public System.DateTime NextOpenCompetitionTime
    {
        get { return mNextOpenCompetitionTime; }
        set { mNextOpenCompetitionTime = value; }
    }

    public System.DateTime NextCompetitionBonusTime
    {
        get { return mNextCompetitionBonusTime; }
        set { mNextCompetitionBonusTime = value; }
    }

    /// <summary>
    /// Server time is the last synced server time plus the real seconds elapsed since that sync. If
    /// the sync read 12:00:00 at realtime 100 s, a read at 130.5 s gives 12:00:30.5.
    /// </summary>
    public System.DateTime ServerTime
    {
        get { return mSystemInitTime.AddSeconds(Time.realtimeSinceStartup - mInitStartUpTime); }
    }

    public bool IsNeedInitAgain
    {
        get { return mIsNeedInitAgain; }
        set { mIsNeedInitAgain = value; }
    }

    /// <summary>
    /// Shows the wait circle and requests the login record; OnGetLoginReward handles the reply.
    /// </summary>
    public void UpdateNewSystemLoading()
    {
        PublicHolder.Instance.NetworkCallback.Callback_GetLoginRecord_Event -= OnGetLoginReward;
        PublicHolder.Instance.NetworkCallback.Callback_GetLoginRecord_Event += OnGetLoginReward;
        CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
        client.GetLoginRecord(myId, true);
    }

    /// <summary>
    /// Re-anchors ServerTime. A non-init sync whose day of month differs from the previous sync's,
    /// such as 31 followed by 1, sets mIsNeedInitAgain. mSystemInitialDay is updated last so the
    /// comparison uses the earlier value.
    /// </summary>
    public void UpdateSystemTimeFromServer(string timeFromServer, bool isSystemInit)
    {
        mSystemInitTime = GetTimeByString(timeFromServer, 0);
        mInitStartUpTime = Time.realtimeSinceStartup;

        if (isSystemInit)
        {
            mIsNeedInitAgain = false;
        }
        else if (mSystemInitialDay != mSystemInitTime.Day)
        {
            mIsNeedInitAgain = true;
        }
        else
        {
            IsNewSystemLoading = false;
        }

        mSystemInitialDay = mSystemInitTime.Day;
    }

    /// <summary>
    /// Expects 14 digits as year, month, day, hour, minute and second. If exact parsing fails, it
    /// falls back to Convert.ToDateTime. If that throws, it returns local now shifted by
    /// whenWrongOffset seconds.
    /// </summary>
    private DateTime GetTimeByString(string timeString, int whenWrongOffset)
    {
        System.DateTime theTime;
        System.Globalization.DateTimeFormatInfo dt = new System.Globalization.DateTimeFormatInfo();
        dt.LongDatePattern = "yyyyMMddHHmmss";
        try
        {
            // Unity's runtime reads the pattern set above; .NET's Convert.ToDateTime does not.
            if (!System.DateTime.TryParseExact(timeString, dt.LongDatePattern, dt, System.Globalization.DateTimeStyles.None, out theTime))
                theTime = System.Convert.ToDateTime(timeString, dt);
        }
        catch
        {
            theTime = System.DateTime.Now.AddSeconds(whenWrongOffset);
        }

        return theTime;
    }
    #endregion

    #region 网络功能实现
    #region Common
    /// <summary>
    /// Pops one token and shortens the source string through ref. For "a,b" it returns "a" and
    /// leaves "b". The next call returns "b" and leaves null, and after that it returns null. A
    /// leading separator gives an empty token.
    /// </summary>
    public string GetNext(ref string sOriStr, char cSeperator)
    {
        string sReturn = null;
        if (sOriStr != null)
        {
            int iSeperatorPosition = sOriStr.IndexOf(cSeperator);
            if (iSeperatorPosition < 0)
            {
                sReturn = sOriStr;
                sOriStr = null;
            }
            else
            {
                sReturn = sOriStr.Substring(0, iSeperatorPosition);
                sOriStr = sOriStr.Substring(iSeperatorPosition + 1);
            }
        }
        return sReturn;
    }
    #endregion

    #region
    /// <summary>
    /// If the heartbeat fails, it shows the wait circle and reconnects without the login chain,
    /// continuing when NetStatusChangedEvent fires. Otherwise it continues at once with true.
    /// </summary>
    public void SyncBankInfoFromServer()
    {
        if (!client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnSyncBankInfoFromServer;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnSyncBankInfoFromServer;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            EnableServer(false);
        }
        else
            OnSyncBankInfoFromServer(true);
    }

    /// <summary>
    /// Requests bank info whether or not the reconnect succeeded; only a connected result shows the
    /// wait circle again.
    /// </summary>
    private void OnSyncBankInfoFromServer(bool isConnected)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnSyncBankInfoFromServer;
        PublicHolder.Instance.NetworkCallback.Callback_GetBankInfo_Event -= OnGetBankInfo;
        PublicHolder.Instance.NetworkCallback.Callback_GetBankInfo_Event += OnGetBankInfo;
        if (isConnected)
        {
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
        }
        client.GetBankInfo(myId, true);
    }

    /// <summary>
    /// Resets Bank from columns 0 and 1. When there are more than three fields, columns 2 and 3
    /// feed the jade-reward tracker, which is created on first use and reset after that. It then
    /// tells CSNinja, if present, to cancel its real-time bank sync.
    /// </summary>
    private void OnGetBankInfo(bool isSuccess, Table tab)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_GetBankInfo_Event -= OnGetBankInfo;
        if (isSuccess && tab != null && tab.Value != null && tab.Value.Count > 0)
        {
            Bank.Reset(tab.Value[0][0], tab.Value[0][1], true);
            if (tab.FieldCount > 3)
            {
                if (PurchasedJadeRewards == null)
                    PurchasedJadeRewards = new PurchasedJadeRewardSystem(tab.Value[0][2], tab.Value[0][3]);
                else PurchasedJadeRewards.ResetTotalJadeAndAcceptTag(tab.Value[0][2], tab.Value[0][3]);
            }
            if (CSNinja.singleNinja != null)
                CSNinja.singleNinja.CancelRealSyncBankInfo();
        }
        else
        {
            Logger("Get Bank Info Failed!", true);
        }
    }

    /// <summary>
    /// Follows the same heartbeat-or-reconnect pattern as SyncBankInfoFromServer, but with the
    /// energy handlers.
    /// </summary>
    public void SyncEnergy()
    {
        if (!client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnSyncEnergy;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnSyncEnergy;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            EnableServer(false);
        }
        else
            OnSyncEnergy(true);
    }

    /// <summary>
    /// Unlike the bank path, a failed reconnect stops here, and no energy request is sent.
    /// </summary>
    private void OnSyncEnergy(bool isSuccess)
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnSyncEnergy;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_GetEnergyInfo_Event -= OnGetEnergyInfo;
            PublicHolder.Instance.NetworkCallback.Callback_GetEnergyInfo_Event += OnGetEnergyInfo;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            client.GetEnergyInfo(myId, true);
        }
    }

    /// <summary>
    /// Needs at least one row and two fields; columns 0 and 1 reset Energy, and anything else is
    /// only logged.
    /// </summary>
    private void OnGetEnergyInfo(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_GetEnergyInfo_Event -= OnGetEnergyInfo;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess && tab != null && tab.Value.Count > 0 && tab.FieldCount >= 2)
        {
            Energy.Reset(tab.Value[0][0], tab.Value[0][1]);
        }
        else
        {
            Logger(" on get energy info failed " + isSuccess.ToString() + (tab != null ? tab.ToString() : "null"), false);
        }
    }

    #endregion
    #endregion

    #endregion
    #endregion
}
