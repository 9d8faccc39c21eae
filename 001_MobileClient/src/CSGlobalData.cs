/*
 * Holds client-wide game state on one MonoBehaviour: run flags, item counts, subsystem objects,
 * server connection details and PvP data. Many counters are stored masked by one of the key fields
 * in the Secretor region, so the raw field never equals the value the getter returns. Integer
 * counters use XOR with the key, and the skill float uses an additive offset. Weapon helpers
 * accept ids only in 501–600 and otherwise substitute the default weapon template's id. Several
 * members read their keys and tables through PublicHolder.Instance.GlobalData rather than this
 * object, so that instance must be set up before they are touched.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MobileClient;
using GameProto;

[ExecuteInEditMode]
public partial class CSGlobalData : MonoBehaviour
{
	/// <summary>
	/// Raised only through HideEnemy, which guards against there being no subscribers.
	/// </summary>
	public event EnemyHide EnemyHideEvent;
	public event Action OnTitleLevelChange;
	public event BeginLoad BeginLoadEvent;
	public event LoadingStatus LoadingStatusEvent;
	public event Action NotNetEvent; 
	public event Action CoverYixinAccount; 
	public event Action TransferGuestPropertyEvent; 
	public event OnFronzenAccount FrozenAccountEvent;
	public event Action EventReadSystemActivity; 
	public event EventOnReadMessage OnReadMsg; 
	public event Action MsgReadyEvent;

	// The login chain raises the events above under these names.
	BeginLoad onStartLoading { get { return BeginLoadEvent; } }
	/// <summary>
	/// Each of these private aliases returns the backing delegate itself, so it is null while
	/// nothing is subscribed, and callers must check before invoking it.
	/// </summary>
	LoadingStatus onLoadingStatusChange { get { return LoadingStatusEvent; } }
	Action onFailToConnectServer { get { return NotNetEvent; } }
	Action onNotExistGuestSnAccount { get { return CoverYixinAccount; } }
	Action onConfirmTransferCallback { get { return TransferGuestPropertyEvent; } }
	OnFronzenAccount onPlayerAccountFrozen { get { return FrozenAccountEvent; } }
	Action CoverActCallBack { get { return EventReadSystemActivity; } }
	Action CoverMsgCallBack { get { return MsgReadyEvent; } }
	/// <summary>
	/// Raised when fame or title progress changes.
	/// </summary>
	public Action fh { get { return OnTitleLevelChange; } }

	/// <summary>
	/// Title thresholds for title privileges.
	/// </summary>
	public static class TheGodOfWar
	{
		// From this title on, opening items costs 20% less.
		public const TitleName BENV_S = TitleName.ChaoRen;
	}

	#region Fields

	/// <summary>
	/// Together with iRankCount, a fixed limit compiled into callers; changing it only affects code
	/// that reads these constants.
	/// </summary>
	private const byte maxDragonLevel = 30;
	public const byte iRankCount = 3;
	
	public AppChannel theAppChannel; // 所属渠道
	public GameState theGameState;
	public GameMode theGameMode;
	public PoolType thePoolType;
	public PoolType lastPoolType;   // 这个最后进入的忍者池，处理炬龙池的返回按钮的回退
	public YixinShareWordType theYixinShareType;
	public int intCurrentLevel;		// 当前关卡4
	public int iContinueNinja; 	    // 用于记录动态启用的可驭忍者
	public int curLevel;
	public bool isGameWillStart;
	public bool isNinjaFootSmoke;
	public bool isBtnClick;         // 用于判断触摸屏幕按钮的响应
	public float flBtnEnableTime;
	public bool isIphone5;            // 是不是iPhone5

	// 障碍物的显示距离偏移量，用于为iphone5添加额外的屏幕显示
	public int iShowMarkDis = 0;
	public bool isUICameraMove = true;
	public float flmoveRate;
	public float flBaseMoveRate;
	public bool isCameraShake;
	public float flDelayInitTime;
	public List<GameObject> AllSmallEnemys;
	public List<GameObject> AllEnemys;
	public List<GameObject> AllCoins;
	public List<GameObject> AllBenefit;
	public bool isAutoGetCoin;              // 龙具磁铁 
	public bool isIncreaseCoin;             // 龙具2倍金币
	public bool isDragonGetCoin;           // 龙具每隔三个金币多一个
	public bool isBoss1Shadow;            // Boss1 是否使用阴影

	// Logger系统
	public bool IsLoggerPath = true;					// 是否记录文件路径
	public bool IsWriteLogger = true;					// 是否写入日志
	public bool LOGGER_DEBUG = false;					// 只在测试版本输出   
	public bool LOGGER_INFO = true;					// 在正式版本也输出                                                                                                                                                              
	public bool LOGGER_ERROR = true;					// 在正式版本也输出
	public bool LOGGER_WARNING = false;					
	public bool LOGGER_EXCEPT = true;					// 在正式版本也输出
	public bool LOGGER_CRITICAL = true;				// 在正式版本也输出
	public char _Seperator = '|'; 
	public char _INTERAL_MASK = ',';
	public bool IsShowWarEnd = true;

	public int intSkillIndex;

	/// <summary>
	/// Holds the skill value minus myfloatSecretor. The getter adds the offset back, so with an
	/// offset of 2.5, setting 10 stores 7.5 and reading returns 10.
	/// </summary>
	private float mflCurSkill;
	public float flCurSkill {
		get { return mflCurSkill + PublicHolder.Instance.GlobalData.myfloatSecretor; }
		// The offset is read from the global instance at each access, so changing myfloatSecretor
		// after a write shifts every later read by the same amount.
		set { mflCurSkill = value - PublicHolder.Instance.GlobalData.myfloatSecretor; }
	}

	/// <summary>
	/// The stored field is the value XORed with the global myintSecretor, and XORing again on read
	/// restores it. With a key of 5, setting 12 stores 9 (1100 ^ 0101 = 1001), and reading gives 9
	/// ^ 5 = 12.
	/// </summary>
	private int mIntBaseSkill;
	public int intBaseSkill {
		get {  return mIntBaseSkill ^ PublicHolder.Instance.GlobalData.myintSecretor; }
		set { mIntBaseSkill = value ^ PublicHolder.Instance.GlobalData.myintSecretor; }
	}

	public float flCurSkillOut;
	public int ScoreRate;
	public bool isSkillUp;
	public bool isSkillReady;
	public bool isPauseCollectSkill;          // 技能收集系统
	public float extraCurSkill;
	public bool isLineDeactive;                // 用于处理在摄像机外层，技能线和忍者重合后问题。
	public bool isLineChasing;                  // 用于处理在摄像机外层，技能线和忍者重合后问题。
	public int NinjaIndex;
	public int iScrollHorIndex;
	public bool isFireFly;
	public bool isTestingEnemy;
	public string StrTestEnemy;
	public int iFanTuanIndex;            // 当前选中的烦团
	public int iWeaponIndex;             // 当前选中的武器
	public int iTotalFriendAdd;     // 总共的好友加成的比率, 不能存储

	public bool isMenuTitleChange;
	public int iLeftLimit;
	public int iRightLimit;
	public int iAreaFriendIdx;                   // 0-大区好友， 1 - 附近的好友，, 2 - 推荐的好友

	#endregion

	#region Secretor  
	public string DeviceModel;
	public uint ScreenHeight;
	public uint ScreenWeight;
	public string OperatingSystem;

	/// <summary>
	/// Keys for the masked properties. They must hold their final values before any masked property
	/// is assigned, because a key change after a write makes the getter return a different number.
	/// </summary>
	public ulong myulongSecretor; 
	public float myfloatSecretor; 
	public uint myuintSecretor; 
	public int myintSecretor;

	public int CurrentFantuanLeft;
	public byte SkinCount;
	#endregion

	#region Setting
	public bool isMusicOn;
	public bool isSoundEffect; 
	public int isFanTuanRemindOn;
	public int iOperationMode;
	#endregion

	#region New Share Victory
	public bool isShowNewTitleHint;
	#endregion

	#region Message Hint
	public bool isFirstBuy;
	public bool isNeedLoadDailyMissionFromServer;
	public bool isUpdateMessage;
	public bool isShowGiftBox;
	public bool isAddGrandBam;
	public bool isAddFlyBam;
	#endregion

	#region Daily Reward

	public DailyRewardSystem DailyRewardSingleton = new DailyRewardSystem();

	#endregion

	#region Exam System
	// 称号考试
	public bool isTitleExam;
	public bool isLoadingTitleUp;      // 称号考试，加载时跳转称号按钮

	// 解锁考试
	public bool isLevelUnlockExam;

	// 首充双倍
	public bool isFirstChangeCoin1;
	public bool isFirstChangeCoin2;

	// 夺宝IAP是否开启
	public bool isIphone20Open;

	// 谋衍道IAP是否开启
	public bool isMoyandaoOpen;

	// 是否提示打分(ios)
	public bool isRatingApp;

	#endregion
    #region UnlockCharacter

    // Tip
    public int iDailyMissionTip;

    /// <summary>
    /// Unlike its neighbours, this flag is stored and returned unmasked.
    /// </summary>
    private bool mIsServerSelectable;
    public bool isServerSelectable {
        get { return mIsServerSelectable; }
        set { mIsServerSelectable = value; }
    }

    /// <summary>
    /// Feather, meat-and-milk and hammer counts all use the same XOR round trip with the global int
    /// key, so a zero count is stored as the key itself.
    /// </summary>
    private int mGetFeatherNum;
    public int GetFeatherNum {
        get { return mGetFeatherNum ^ PublicHolder.Instance.GlobalData.myintSecretor; }
        set { mGetFeatherNum = value ^ PublicHolder.Instance.GlobalData.myintSecretor; }
    }

    private int mMeatAndMilkNum;
    public int MeatAndMilkNum {
        get { return mMeatAndMilkNum ^ PublicHolder.Instance.GlobalData.myintSecretor; }
        set { mMeatAndMilkNum = value ^ PublicHolder.Instance.GlobalData.myintSecretor; }
    }

    private int mWeaponHammerNum;
    public int WeaponHammerNum {
        get { return mWeaponHammerNum ^ PublicHolder.Instance.GlobalData.myintSecretor; }
        set { mWeaponHammerNum = value ^ PublicHolder.Instance.GlobalData.myintSecretor; }
    }

    #endregion

    #region Misc Data
    public int iSetNickNameCount;
    public bool isGetMedalNum;
	public bool isGetDragonFeedInfo;
	/*-new add for lottery system-*/
	public bool isLotteryOnMenu;

	/*-New add for lottery weapon system-*/
	public bool isNewWeaponGuide;
	public bool isNewWeaponFinish;
	public DateTime Certainly5StarWeaponTime;
	public UInt64 uNewWeaponGuideInstID;

    public string[] FirstBuyJadeTag;

	public bool IsMoveScene;
	public bool isNinjaTitleMission;
	public bool isDragonSkill;

	// 当前可进入战场忍者池
	private byte mBuyOpenItemIndex;
	/// <summary>
	/// The index is clamped into buyOpenItemCost on both write and read, so it always stays 0–3
	/// with the four-entry table. For example, setting 7 stores 3.
	/// </summary>
	public byte BuyOpenItemIndex {
		get { return (byte)Mathf.Clamp(mBuyOpenItemIndex, 0, buyOpenItemCost.Length-1); }
		set { mBuyOpenItemIndex = (byte)Mathf.Clamp(value, 0, buyOpenItemCost.Length-1); }
	}
	/// <summary>
	/// Indexed by BuyOpenItemIndex; growing or shrinking this array changes the clamp range of that
	/// property.
	/// </summary>
	public int[] buyOpenItemCost = new int[4] { 0, 100, 300, 500 };
	#endregion
	#region NewServerData

	public ServerType theServerType;
	public bool isNeedReadSystemActivity;
	public bool isForceShowMissionRedPoint;
	private uint mGameToken;
	/// <summary>
	/// Masked with this object's own myuintSecretor, not the global instance's key, unlike the
	/// skill and item counters above.
	/// </summary>
	public uint GameToken {
		get{ return mGameToken ^ myuintSecretor; }
		set{ mGameToken = value ^ myuintSecretor; }
	}
	public PlayGameMode playGameMode;

	/// <summary>
	/// The title exam index, target title, hammer bonus and PvP count below are XORed with this
	/// object's myintSecretor, so their backing fields are only meaningful together with that key.
	/// </summary>
	public int CurrentTitleExamIndex {
		get { return mCurrentTitleExamIndex ^ myintSecretor; }
		set { mCurrentTitleExamIndex = value ^ myintSecretor; }
	}
	private int mCurrentTitleExamIndex;
	public int TargetTitle {
		get { return mTargetTitle ^ myintSecretor; }
		set { mTargetTitle = value ^ myintSecretor; }
	}
	private int mTargetTitle;
	public int TotalHammerAdd {
		get { return mTotalHammerAdd ^ myintSecretor; }
		set { mTotalHammerAdd = value ^ myintSecretor; }
	}
	private int mTotalHammerAdd;
	// 结界收集数量
	public int purgatoryCount;
	//结界是否开启 PVP开关
	public bool isOpenPVP_Purgatory = false;
	//准备开始PVP 的标记
	public bool isEnterPVP = false;
	//是PVP时屏蔽掉的东西
	public bool isPvPMode = false;
	public int pvpCostMode;
	// pvp数据处理放入此字典
	public Dictionary<uint, Player> playerMap;

    //服务器消息监听模块
	public CSMsgControl MsgControl;

	public List<PvpResultPair> resultListDetail = new List<PvpResultPair>();
	/// <summary>
	/// Starts one day before the object is created, so the first comparison against it already
	/// finds it a day old.
	/// </summary>
	public DateTime lastAutoRefreshPVPHistory = DateTime.Now.AddDays(-1);

	
	/// <summary>
	/// The local player's and the opponent's matching data, both created empty with the object.
	/// </summary>
	public Pvp_Player_Matching_Data MyData = new Pvp_Player_Matching_Data();
	public Pvp_Player_Matching_Data CoData = new Pvp_Player_Matching_Data();

	private int cupCount;

	private int mPvPCount;
	public int PvPCount {	// 该属性内其他属性矫正
		get { return mPvPCount ^ myintSecretor; }
		set { mPvPCount = value ^ myintSecretor; }
	}

	private int mWeaponLotterCount;
	/// <summary>
	/// The raw value is stored unclamped, and every read clamps it to 1–4. An unset field, which is
	/// 0, reads as 1, and a stored 9 reads as 4.
	/// </summary>
	public int WeaponLotteryCount
	{
		get 
		{ 
			int _Result = Mathf.Clamp(mWeaponLotterCount, 1, 4);
			return _Result; 
		}
		set { mWeaponLotterCount = value; }
	}

	public bool isShowNinjawarResult;
	// 真正确定是否进入了忍灵战页面
	public bool isEnterNinjaWarResultFromInterface;

	// 娃娃面具
	public int CoSkinIndex;
	public Queue<GameObject> qRainDrop;
	public Queue<GameObject> qRainCircle;

	public string CoNickName;
	public bool isTimeLimitGift;
	
	#endregion

	#region NewServerData_Weapon
	public byte bSpecialTitle;

	/// <summary>
	/// Reads the live fish count from Treasure on each access; nothing is cached.
	/// </summary>
	private int fishCount {
		get {
			return Treasure.TreasureAmount(TreasureName.Fish);
		}
	}

	/// <summary>
	/// Sums gold and silver keys from the global instance's Treasure, not this object's field.
	/// </summary>
	public int GetTotalKeyNum()
	{
		return PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Key_Gold) + PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Key_Silver);
	}

	#region Ban Weapon
	public BanWeaponTemp weaponTemp_Default;

	private int iPreBanWeaponNum;
	private List<BanWeaponTemp> mlist_BanWeaponWithoutMaterial = new List<BanWeaponTemp>();
	/// <summary>
	/// A lazily built, sorted copy of list_BanWeaponTemp that leaves out entries BanTools reports
	/// as materials.
	/// </summary>
	public List<BanWeaponTemp> list_BanWeaponWithoutMaterial
	{
		get
		{
			// Rebuilds only when the cache is empty or the source count differs from the count at
			// the last build. Replacing an entry without changing the count leaves the cached list
			// as it was. If every entry is a material, the cache stays empty, so the list is
			// rebuilt on each access.
			if (mlist_BanWeaponWithoutMaterial.Count == 0 || list_BanWeaponTemp.Count != iPreBanWeaponNum)
			{
				mlist_BanWeaponWithoutMaterial.Clear();
				for (int i = 0 ; i < list_BanWeaponTemp.Count; i ++)
				{
					if (!BanTools.IsMaterial(list_BanWeaponTemp[i].id))
					{
						mlist_BanWeaponWithoutMaterial.Add(list_BanWeaponTemp[i]);
					}
				}
				// Sorting happens after filtering, so callers always see the list in
				// BanWeaponTempCompare order.
				mlist_BanWeaponWithoutMaterial.Sort(new BanWeaponTempCompare());
				// Recording the source count here is what stops the next access from rebuilding
				// again.
				iPreBanWeaponNum = list_BanWeaponTemp.Count;
			}
			return mlist_BanWeaponWithoutMaterial;
		}
	}

	public List<BanWeaponTemp> list_BanWeaponTemp = new List<BanWeaponTemp>();
	/// <summary>
	/// Looks up a weapon's star rating in WeaponTable. The initial 1 is always overwritten by the
	/// record's Star.
	/// </summary>
	public int GetWeaponStarByID(int _weaponId)
	{
		int iResult = 1;
		TableManager tableManager = SystemEnv.GetInstance().GetManager<TableManager>();
		WeaponTable weaponTable = tableManager.GetTable<WeaponTable>();
		Weapon tWeapon;
		
		int iCurrent = _weaponId;
		// Ids outside 501–600 are replaced by the default weapon template's id, so an id of 0
		// reports the default weapon's stars.
		if (!PublicHolder.Instance.GlobalData.IsWeaponIDCorrect(iCurrent))
		{
			iCurrent = PublicHolder.Instance.GlobalData.weaponTemp_Default.id;
		}
		
		// The WeaponTable key is the weapon id cast to uint.
		tWeapon = weaponTable.GetRecordByKey((uint)iCurrent);
		iResult = tWeapon.Star;
		
		return iResult;

	}
	
	public UInt64 iCurrentWeaponInstID;
	/// <summary>
	/// Searches only the non-material cache, so calling this may trigger a rebuild of that list.
	/// </summary>
	public BanWeaponTemp GetBanWeaponTempByInstID(UInt64 _InstId)
	{
		BanWeaponTemp _Result = list_BanWeaponWithoutMaterial.Find((obj) =>
		{
			return obj.instID == _InstId;
		});

		// When no entry has that instance id, including when the cache is empty, the default
		// template is returned instead of null.
		if (_Result == null)
		{
			_Result = weaponTemp_Default;
		}

		return _Result;
	}
	#endregion

	#region Specail Operation
	public void HideEnemy(GameObject _obj)
	{
		// Without this check, raising the event with no subscribers would throw.
		if(EnemyHideEvent != null)
		{
			EnemyHideEvent(_obj);
		}       
	}
    #endregion

	/// <summary>
	/// Valid indices run from 0 to NinjaKind - 1, so everything fails while NinjaKind is still 0.
	/// </summary>
	public bool IsNinjaIndexCorrect(int _index)
	{
		return (_index >= 0 && _index < NinjaKind);
	}

	/// <summary>
	/// Both ends are inclusive, so 501 and 600 pass while 500 and 601 fail.
	/// </summary>
	public bool IsWeaponIDCorrect(int _idx)// 501 ~ 600
	{
		return (_idx >= 501 && _idx <= 600);
	}

	/// <summary>
	/// Invalid ids fall back to the default template's id before BanDataManager is asked for the
	/// item's picture id.
	/// </summary>
	public string GetWeaponPicByID(int _weapon)
	{
		if (!IsWeaponIDCorrect(_weapon))
		{
			_weapon = weaponTemp_Default.id;
		}

        Item _Item=BanDataManager.Instance.GetItem(_weapon);
		return _Item.PictrueID;
	}

	/// <summary>
	/// Uses the same fallback as GetWeaponPicByID but returns the item's name picture.
	/// </summary>
	public string GetWeaponNamePicByID(int _weapon)
	{
		if (!IsWeaponIDCorrect(_weapon))
		{
			_weapon = weaponTemp_Default.id;
		}

        Item _Item = BanDataManager.Instance.GetItem(_weapon);
		return _Item.NamePictrue;
	}
	#endregion

	#region Ninja                                
	// 忍者
	public int NinjaKind;
	#endregion

	#region Dragon
	// 龙具
	public int DragonKind;                                

    #endregion

    #region Pool
    // 池子总数
    public byte PoolKind;
	#endregion

	#region  Skill
	// 技能种类
	private int SkillNameKind;
    #endregion

	#region CharacterProperty and CharacterList
	/// <summary>
	/// Defaults to 29 unless the inspector or other code sets another value.
	/// </summary>
	public int iMaxRankListCount = 29;
	#endregion

	#region DragonList
	public DragonProperty[] DragonList;
	#endregion

	#region NinjaList
	public NinjaProperty[] NinjaList;
	#endregion

	#region CharacterDetails
	public List<CharacterDetails> ListCharcterDetails = new List<CharacterDetails>();
	#endregion

	#region NinjaInUse
	public NinjaInUse ninjaInUse;
	public NinjaHandler ninjaHandler;
	public DragonHandler dragonHandler;
	#endregion

    #region TreasureBox

    public CurrencyExchange dollar2Jade;
    public CurrencyExchange jade2Coin;
    public CurrencyExchange jade2Energy;
    public BankSystem Bank;
    public TreasureBox Treasure;
    public int[] ListOpenInt;
    public EnergySystem Energy;
    public BonusSystem CoinBonus;

    #endregion

	#region Friend
	// 好友相关结构
	public Friend AllFriends;
	#endregion

	#region Rank
	// 排行榜相关结构

	public int mCurRank;
	public bool isShowRankRewardWithoutBoard;
	public bool isShowRankRewardWithBoard;
	public bool isHideRankReward;
	public bool isLevelUpRequireRankUpdate;
	public string StrRankDesTitle;
	public string StrRankDesDetail;

	#endregion

	#region Comeptition
	public Competition AllCompetitions;
	public Competition AllCompetitionsRewards;
	#endregion

	#region Title_System
	public TitleSystem Title;
	#endregion

	#region MissionList
	public MissionUnit[] MissionList;

	private List<NinjaName> listNinjaAvail;
	private List<SwordName> listSwordAvail;
	private List<DragonName> listDragonAvail;
	#endregion

	#region Client
	//客户端对象
	public ClientProvider.ClientAssistant client;
	public bool isServerConnected;
	public uint myId;
    public byte mySnType;
	public string mySnId;
	public string myNickName;//玩家自己名字
	public string myServerIP;
	public int myServerPort;

	public string mySpecialIp;
	public int mySpecialPort;
	public string mySpecialPayUrl;
    public ulong PvpMathchId;

	public string DeviceInfo;
	public string IDFA;
	public string Version = string.Empty;
	public string SdkVer = string.Empty;
	#endregion

    /// <summary>
    /// These arrays start empty, so indexing them before they are filled throws.
    /// </summary>
    private string[] strNextUnlockDes = new string[]{};
	public string[] strTitleName = new string [] {};
	private byte[] unlockTitleLevel = new byte[] {};
	private uint[] listOfLevelWithFame = new uint[] { };

    #region Saved_Secret_Data

    private uint myEnBestScore;
	private uint mTotalBestScore;
	public uint myLastWeekScore;
	public byte iRankIndex;
	public uint iRankScore;
	public bool isRejectReceiveEnergy;
	public bool IsNewSystemLoading;

	// 当前技能龙具的名称
	public DragonName DragonInuse;

	private DateTime mNextOpenCompetitionTime;
	private DateTime mNextCompetitionBonusTime; 
	private int mSystemInitialDay;
	private float mInitStartUpTime;
	private DateTime mSystemInitTime;
	private bool mIsNeedInitAgain = false;

	#endregion

	#region MonthlyCard and WeeklyCard
	public MonthlyCard TheMonthlyCard;
	public WeeklyCard TheWeeklyCard;
	#endregion

    #region New ActivitySystem
	public ActivitySystem ActSystem;
	#endregion

	#region NewMission
	public uint[] SingleDailyAmout;     // 存储每一日获得的活跃积分
	public DailyUnit CurrentDailyMission;
	public int DMTypeKind;
	#endregion

	#region Tutorial
	public TutorialSystem Tutorial;
	#endregion

	#region Gift
	public GiftSystem GiftSys;
	#endregion

	#region MessageSystem_Setting
	public int MsgTypeKind;
	public MessageSystem MsgSystem;
	private bool isReadAllMessageMode;
	#endregion

	#region Client BackDoor
	private uint myEncryptor;
	#endregion

	#region Domain
	public DomainSystem DoSystem;
	#endregion

	#region Continue Ninja
	private List<ContinueNinjaProperty> mListOfContinueNinja;
	public int iContinueNinjaNum;
	/// <summary>
	/// Strangers fetched from the server to continue a run with, after the local friends.
	/// </summary>
	public List<ContinueNinjaProperty> ListOfContinueNinja
	{
		// Returns the list reference itself, so callers that modify it change the stored list. It
		// is null until it is assigned.
		get { return mListOfContinueNinja; }
	}
	#endregion

	#region Server Notice
	public OnlineNotice NoticeSystem;
	#endregion

	#region Lottery System
	public AllPoolUnit TheAllPoolUnit;
	public int weaponPackageNum = 99;
	public bool isAcceptedUpgradeNinjaFeedBack = true;
	#endregion

	#region Different Time Limit Gift
	// 时限礼包
	private TimeLimitGift mLimitGift;
	public CSTimerLimitGift_Data AllTimerGift;
	public TimeLimitGift LimitGift
	{
		get { return mLimitGift; }
	}
	#endregion

	#region new Gift of Purchased Jade

	public PurchasedJadeRewardSystem PurchasedJadeRewards;

	#endregion

	#region Ninja Property System

	private bool mIsSystemLoading = true;

	#endregion

	#region Action Event

	private string mNotPassedFromServer = string.Empty;
	private string mPassedFromServer = string.Empty;
	/// <summary>
	/// Maps the publish channel to the byte code reported for this client. It starts at 1, and
	/// every branch overwrites that value.
	/// </summary>
	public byte GetAppChannel() 
	{
        byte _Channel = 1;

        switch (PublishChannelHandler.Singleton.Channel.ChannelType)
        {
            // For these three channels, the code comes from the global instance's theAppChannel
            // setting rather than from the publisher.
            case PublishChannelTypes.Channel_360:
            case PublishChannelTypes.Channel_Yixin:
            case PublishChannelTypes.Channel_duandai:
                {
                    _Channel = (byte)PublicHolder.Instance.GlobalData.theAppChannel;
                }
                break;
            // The three Meizu variants get the fixed codes 22, 23 and 24.
            case PublishChannelTypes.Channel_Meizu_sdk:
                {
                    _Channel = 22;
                }
                break;
            case PublishChannelTypes.Channel_Meizu_self:
                {
                    _Channel = 23;
                }
                break;
            case PublishChannelTypes.Channel_Meizu_37:
                {
                    _Channel = 24;
                }
                break;
            // Every other channel uses the publisher's own ChannelCode, narrowed to a byte.
            default:
                {
                    _Channel = (byte) PublicHolder.Instance.PublishChannelHanderer.Channel.ChannelCode;
                }
                break;
        }

        return _Channel;
	}	
	
	#endregion


    #region NewbieSystemBanData

    /// <summary>
    /// Eight pool display names, kept in this order.
    /// </summary>
    public string[] PoolName = new string[]
    {
            "新手", "青铜", "白银", "黄金", "白金", "钻石", "修罗", "无双",
    };

    #endregion

    /// <summary>
    /// Uses the treasure enum value as the item id. If BanDataManager has no such item, the result
    /// is an empty string rather than null.
    /// </summary>
    public string GetDesByRewardName(TreasureName _type)
    {
        string _Result = string.Empty;
        Item _Item = BanDataManager.Instance.GetItem((int)_type);
        if (_Item != null)
        {
            _Result = _Item.Name;
        }
        return _Result;
    }



}
