/*
 * Holds the state of the player ninja component: scene and UI references, movement, jump, skill,
 * boost, rush, tutorial and scoring flags, and counters for a run. Awake puts the instance in the
 * static singleNinja field so other classes can reach it. Distance, coin, score, bonus and timer
 * values sit in private backing fields in a shifted form. They are read and written through
 * properties that add or subtract PublicHolder.Instance.GlobalData.myfloatSecretor for floats, or
 * XOR with myintSecretor for ints. Each accessor reads the offset again on every call, so a value
 * comes back unchanged only while that offset is the same at set and at get. Score_Total is not
 * stored; it is computed from five score parts each time it is read.
 */
using System;using System.Collections;using System.Collections.Generic;
using UnityEngine;
using Util;
using MySecret;
using JsonFx.Json;

//主角ninja的属性和行为
public partial class CSNinja : MonoBehaviour
{//ninja类
    /// <summary>
    /// Unity serializes public fields like these on a MonoBehaviour, so a value saved in the scene
    /// or prefab replaces any initializer written in code.
    /// </summary>
    public GameObject theBG;
    public GameObject theBlack;
    public GameObject theBlack_noTrans;
    
    public SmoothMoves.BoneAnimation NinjaAnim;//ninja忍者动画系统
    private Transform myTrans;
    public CapsuleCollider NinjaColider;//ninjade碰撞器
    
    public CCNumericSprite STNinjaLv;//忍者等级
    public SpriteText STNinjaScoreAdd;//忍者分数加成
    public SpriteText STNinjaGoldAdd;//忍者金币加成
    public CCNumericSprite STWepLv;//忍者武器等级
    public SpriteText STWepKillRate;//武器秒杀概率提升     
    
    public CSReuseablePicture PSMuNinjaHead;//忍者菜单头像
    public CSReuseablePicture PSMuNinjaWeapon;//忍者菜单武器
    public CSReuseablePicture PSWeapon;
    public PackedSprite PSMuDragon;
    public CSReuseablePicture PSMuDragonHead;
    public PackedSprite PSSkillLogo;//watling's skill logo
    public GameObject ObjBlood;//受伤效果
    public PackedSprite PSHintInHand;//手上的提示

    public bool isDying = false;
    
    public Transform TrPressSkillHint;
    bool isNinjaShowAfterDie = false;
    public bool isDisableNinjaAction = false;
    public Material MatNinjaSelected;
    public Material MatFriendNinjaChange;
    public Material MatNinjaChange;
    public Transform TrGameUI;
    public Transform TrGameUILeft;

    public float flUpYvalue;
    public float flDownYvalue;
    public float flmoveFactor;
    public float flXoffsetOnScreen;
    public CSMainCamera csCamera;
    public Transform TrailRender;
    public Texture2D[] picTrailRender;
    public Transform theSelectedTrailRender;
    float prePosX;
    public GameObject p_smokefoot;
    public GameObject p_smokejump;
    public GameObject p_smokejump2;
    public GameObject p_smokedown;
    /// <summary>
    /// Static, so one queue is shared by every CSNinja and outlives any single instance. It is not
    /// created in these declarations, so it stays null until some code assigns it.
    /// </summary>
    public static Queue<GameObject> qSmokeFoot;

    public CCNumericSprite STScore;//得分
    public TimeShow timeShow;

    /// <summary>
    /// Holds the distance minus myfloatSecretor, not the distance itself. Read and write it only
    /// through flDistance; using the raw field directly gives a value shifted by the offset.
    /// </summary>
    float mFlDistance = 0.0f;//当前跑过距离
    public float fDisAdd;//跑过距离递增系数
    public GameObject ObjHead;//头
    public Transform TrHeadContainer;//静态head容器
    public PackedSprite[] PSAllHead;//所以的静态head
    public PackedSprite[] PSAllHeadUpDress;//所有更改服装的头
    private PackedSprite theCurHead;//静态head
    NinjaFace face;//动态face
    public NinjaFace face_DaSheng;
    public NinjaFace face_YaoJi;
    
    public GameObject ObjSkirt_Yaoji;//邀月的裙子
    public GameObject ObjSkirt;//裙子
    public GameObject ObjYuXueSkirt;//雨雪的裙子
    public GameObject ObjXiaoShiMeiSkirt;//小十妹的裙子
    GameObject theSkirt;

    public GameObject ObjBaiFaAttack;//白发斩
    GameObject TheBaiFaAttack;//白发斩

    float speed = 0;//速度
    Vector3 prePos;//跳跃前位置
    Vector3 upPos;//跳跃上升起始位置
    Vector3 movePos;//移动前位置
    float preYValue = 0;//前方高度
    int intYLimit;//阶梯前窥视最高值
    MyInt jumpCount;//跳跃计数

    bool isScreenAction = false;//进入升降梯标志
    bool isJump = false;//跳跃标志
    public bool isDown = false;//下落标志
    bool isFly = false;//飞行标志

    public bool isToLineDown = false;//线人抓住荷爷的腿向下拉的状态
    bool is0Degree = false;
    bool isSkyToOtherSide = false;
    bool isSkyToNormal = false;
    bool isBambooDie = false;
    bool isBladeDie = false;
    Transform TrBambooInsideNinja;
    bool is180Degree = false;
    bool isRotate = false;
    bool isShowNinja;

    public GameObject ObjCloudAppear;//出现特效
    public GameObject ObjCloudTrail;//云彩出现痕迹
    GameObject theCloudTrail;
    public Transform TrMonkeyCloud;//猴子会变化的云

    public Transform TrCoinDes;//金币移动目标
    /// <summary>
    /// Both coin fields are kept shifted by the float offset, like mFlDistance. Access them through
    /// CoinNum and CoinTotal.
    /// </summary>
    float mCoinNum = 0.0f;//跑动吃到的金币总数
    float mCoinTotal = 0.0f;//当前拥有金币总数
    /// <summary>
    /// Stored XOR-masked with myintSecretor. Read and write it through Add_Coin, which applies the
    /// same XOR in both directions.
    /// </summary>
    int mAdd_Coin;//金币总数加成
    //分数计算
    float mScore_Before;
    float mScore_Total;
    /// <summary>
    /// This field and the three score parts after it, together with mScore_Weapon, are the inputs
    /// Score_Total reads through their properties. Each is stored shifted by the float offset.
    /// </summary>
    float mScore_Base;
    float mScore_LevelAdd;
    float mScore_Character;
    float mScore_Weapon;
    float mScore_Other;
    /// <summary>
    /// The four bonus integers are XOR-masked like mAdd_Coin. Use Add_Level, Add_Character,
    /// Add_Weapon and Add_Other to get their real values.
    /// </summary>
    int mAdd_Level;
    int mAdd_Character;
    int mAdd_Weapon;
    int mAdd_Other;

    bool isTouchForBlade;
    float flTouchBladeTime;
    /// <summary>
    /// Unity does not serialize static fields, and one value is shared by every instance. Static
    /// initializers run once per type, not once per new CSNinja, so a flag left set by one run
    /// stays set until code clears it.
    /// </summary>
    public static bool isChangingBG;
    public GameObject ObjHornCD; //dragon's horn spec
    public GameObject theHornCD; //dragon's horn spec
    Vector3 v3DragonPos;
    float flDragonNinjaPos;
    bool isDragonNinjaDown;
    bool isDragonToNinja = false;
    bool isDragonBGMoveDown;
    bool isDragonNinjaToPos1 = false;
    bool isDragonNinjaToPos2 = false;
    bool isShowOnNewScene = false;
    bool isDragonOut = false;
    bool isSceneJump = false;
    bool isSceneDown = false;
    bool isScenePlace = false;
    bool isBaiFaAttack = false;

    public Transform TrDragon;
    public int iDragonIndex;
    public SmoothMoves.BoneAnimation DragonAnim;
    public Transform[] Transporter;
    public SmoothMoves.BoneAnimation[] AnimTransporter;
    Texture2D thePic;
    UnityEngine.Object picDragon;
    int fDragonScoreAdd;
    float fDragonFlyDistance = 0.0f;

    public GameObject ObjCloud;
    public SkillMonkeyLighting monkeyLight;
    public GameObject[] InnerScene;//室内3张背景图(不同时间段)，每次背景变化，后会改变
    public GameObject[] OuterScene;//室外3张背景图
    public GameObject[] SkyScene;//云端3张背景图
    public GameObject GameBG;//0521基础背景大图，通过贴图替换，分时段变化
    Texture2D theGameBG;
    UnityEngine.Object picGameBG;
    Texture2D theSmallBG;
    UnityEngine.Object picSmallBG;

    public Material[] matSmallBG;//5个刷图(切换时间段)
    GameObject ObjCurInnerScene;
    GameObject ObjCurOuterScene;
    /// <summary>
    /// Static and shared across instances, like isChangingBG, so the chosen scene carries over when
    /// a new CSNinja is created.
    /// </summary>
    public static int intSceneChoice;//背景选择(forward\back\sky)
    int iSceneNum;
    public Transform TrLinesContainer;
    public Transform[] TrLines;//5个分数线(0\1000\2000\3000\4000)
    public Transform[] TrLinePoint;//5个浮球标记
    int iDistance;//每支持1000分


    MyBool isUnattackable;
    /// <summary>
    /// Kept shifted by the float offset; read and write it through flUnattackTime.
    /// </summary>
    float mUnattackTime;
    public GameObject Dragon;
    public GameObject Dragon_Gold;
    GameObject theDragon;
    GameObject theDragon2;
    public Transform[] TrDragonDisPos;
    float iDragonTime;//龙的显示时间为3个单位
    GameObject theTianLun;//追逐的死亡武器
    public GameObject FireBuff;//火焰增强BUFF
    public GameObject ObjCameraShadow;
    public Transform[] theShadow;

    public ParticleSystem ParLine;
    public GameObject ObjParLine;
    public bool isOnBoosting;//开始加速
    int intBoostCount = 0;
    /// <summary>
    /// Plain backing field with no offset. Set it through flPreMoveRate so that values above 4.0
    /// are logged.
    /// </summary>
    float _flPreMoveRate;//速度标志
    /// <summary>
    /// Unlike the other shifted fields, this one stores the value plus the offset. flHaveBoostTime
    /// undoes that by subtracting, so the two accessors must stay paired.
    /// </summary>
    float mHaveBoostTime = 0f;//距离加速结束剩余时间
    bool isWaitBoosting;//加速准备状态
    bool isToBoostPlace;
    bool isBoosting;
    bool isBoostWillEnd;
    bool isBoostWeapon;

    public bool isThundering = false;//破盾状态
    GameObject theThuShield;//破盾效果
    /// <summary>
    /// Shifted by the float offset; use flHaveAutoCoinTime.
    /// </summary>
    float mHaveAutoCoinTime = 0f;//距离自动吸收金币剩余时间
    GameObject theCoinFollow;
    bool isCoinFollowWarning;
    public GameObject theProShield;//蓝色保护罩
    public GameObject protectExp;//保护置爆炸
    float flEnergyAdd = 0.0f;
    /// <summary>
    /// Shifted by the float offset; use fSpecialKillRate.
    /// </summary>
    float mSpecialKillRate;//概率杀死敌人(雷影，雷电斩武器的特性)
    public List<int> listOfContinueNinja;//进去ninja所有续命状态
    public List<int> listOfOurCharacter;//跑是我们自家的隐藏人物
    public int iPreContinueNinja;//偷偷升级前的忍者
    public bool isContinuePause;
    public bool isContinueForCoin;

    public Transform TrLineChasePoint;
    public Transform TrLineNinjaFoot;
    public Transform TrLineNotSeen;
    public Transform TrLineOverPos;

    bool isLineStateChasing;
    bool isNinjaRetreat;
    bool isNinjaGoForward;
    bool isLineReachNinjaFoot;
    public bool isLineToNotSeenPos;
    bool isLineFallOver;
    /// <summary>
    /// Private and not serialized, so every instance starts with a 5.0 chase time and 0.0 elapsed,
    /// whatever the Inspector shows.
    /// </summary>
    float fFixChaseTime = 5.0f;
    float flCurChaseTime = 0.0f;

    public CSSkillUpgarde csSkillUp;
    public PackedSprite PSToiletPaper;
    public GameObject ObjSmokeWhite;
    public GameObject ObjToiletFall;
    public GameObject ObjSmokeBandage;
    public CSEnemyInit csEnemy;
    public CSBtnManager csBtnManager;

    public GameObject ObjClearScreen;
    public GameObject ObjClearScreen_Fire;
    public GameObject ObjClearScreen_Fire_Blue;
    public GameObject ObjClearFire;
    public GameObject p_coinTrail;
    public GameObject EnemyToScore;

    public Transform TrCoinBonus;
    public CCNumericSprite STCoinBonusValue;
    public PackedSprite PSBonusHint;
    public Transform TrCoinInGame;
    public PackedSprite PSCoinHint;
    public SpriteText STJade;
    public SpriteText STCoin;

    public Transform TrFinalBoard;
    public Transform TrFinalBoardLeft;
    public Transform TrfinalBoardRight;
    public Transform TrfinalBoardBtn;
    public Transform TrPerform;
    public Transform TrPerformBase;
    public Transform TrProgress;
    public Transform TrPerformLight;
    public Transform TrScoreDetail;
    public PackedSprite PSPerfrom;
    
    public SpriteText STFinalDistance;
    public CCNumericSprite STFinalScore;
    public SpriteText STFinalCoinGet;
    public SpriteText STFinalCoinAdd;
    public PackedSprite PSBestScore;
    public Transform TrShareBtn;//分享按钮隐藏显示

    public Transform TrDragonHead;
    public Transform TrScoreAdd;//分数加成
    public SpriteText STScoreAdd;
    public PackedSprite PSRunMode;
    public GameObject[] finalScoreModeImage;

    public Transform TrDoubleScore;
    public Transform TrAnim_SkillName;
    public Transform TrAnim_SkillOutlook;

    public Camera uiCamera;
    List<TreasureName> ListTreasureName;
    /// <summary>
    /// Built per instance from seven uint costs, so the valid indexes are 0 to 6. Being uint, no
    /// cost can be negative.
    /// </summary>
    List<uint> ListOpenCost = new List<uint>(){500,200,800,800,1000,800,10};
    public CCNumericSprite[] STOpenItemPrice;
    /// <summary>
    /// Starts as an empty list rather than null, so Count and iteration work before any button is
    /// added.
    /// </summary>
    List<GameObject> ListOpenBtns = new List<GameObject>();
    public GameObject ObjOpenBtnContainer;
    public GameObject[] ObjOpenBtns;
    public GameObject p_OpenReward;
    public CCTipsHint[] CCOpenItems;
    public CSReuseablePicture SkipSprite;
    public CSReuseablePicture ItemName;
    public CSReuseablePicture ItemIcon;
    public CSReuseablePicture DisableIcon;
    public PackedSprite[] TrOpenState;
    public Transform[] TrOpenBtns;
    public Transform[] TrSelectHint;
    /// <summary>
    /// Static initializer, so false is set only once per type; creating a new CSNinja does not
    /// reset it.
    /// </summary>
    public static bool isOpenRush = false;
    int fRushNinjaPos = 0;
    float fRushAngle;
    bool isRushPrepare = false;
    bool isRushForward = false;
    bool isRushBackward = false;
    bool isRushing = false;
    float fRushingTime = 0.0f;
    bool isRushEnding = false;
    bool isRushInputCtl = false;//控制手抖动

    public bool isReadMsg = false;
    public CCTipsHint CCMsgNum;
    public CCScrollList SLFriendsList;
    public GameObject addFriendBtn;
    public CCScrollList SLRankList;
    public GameObject myRankGroupBtn;
    public CSReuseablePicture PSPoolLogo;//房间icon
    public SpriteText STPoolName;//房间name
    public Transform[] BtnEnables;
    public SpriteText STFriend;
    public Transform[] BtnDisables;
    public SpriteText[] STBtnStates;
    public GameObject p_Friend;
    public bool hasInitFriendList = true;
    public bool hasInitRankList = false;
    public int iFriendIndex = 0;
    public Transform TrFriendNinja;
    bool isInitFriendNinja = false;
    public SmoothMoves.BoneAnimation Anim_FriendNinja;
    int iLastRank;
    public bool isTitleChange = false;
    public GameObject ObjUpPerTitle;//角色称号升级动效//东方升段2个
    public GameObject ObjNewTitle;//角色称号升级动效//东方过关
    GameObject theNewTitle;
    public Transform TrMenuTitle;//角色称号文字

    public GameObject ObjTutorial;
    public CSTutorialHint csTutorialHint;
    public bool isTutorialRestart = false;
    public Transform TrCirclePos;
    public Transform TrCharacterData;
    public CSReuseablePicture PSTreasureInGame;
    public GameObject TrSkipLevel;
    public SpriteText STTreasureInGame;

    /// <summary>
    /// Static handle set in Awake. It is null until the first CSNinja wakes, and each later Awake
    /// overwrites it.
    /// </summary>
    public static CSNinja singleNinja;
    public CSGlobalData.TutorialProperty SelectedTP;
    public GameObject ObjPressLeft;
    public GameObject ObjPressRight;
    int iRankRewardNum;
    public List<int> listRankSpot;
    /// <summary>
    /// Static and not created here, so it is null until assigned, and once assigned it is shared by
    /// every instance.
    /// </summary>
    public static List<int> listRankReward;
    public GameObject ObjRankReward;
    bool isStartGetRankList = false;
    public GameObject ObjRankBonus;
    public Transform TrRank;
    public SpriteText STRankTitleDes;
    public Transform TrRankParent;
    public Transform TrRankBonusCD;
    public Transform TrRankNextBonus;
    public static float adjustDeltaTime;

    public Shader shaderTrans;//透明状态的shader
    public Shader shaderNormal;//正常状态的shader
    public bool isFirstPlayGame;

    public GameObject Obj7DaysReward;//7天好礼
    public GameObject ObjContinueLogic;
    public GameObject ObjFriendWindow;
    GameObject theFriendWindow;
    public GameObject ObjAcceptEnergy;
    GameObject theContineInfo;
    public GameObject ObjContinueInfo;
    public GameObject ObjLevelUp;
    public GameObject ObjTitleUp;
    public GameObject ObjOnlineNotice;
    public GameObject ObjQuickLooking;
    public GameObject ObjTransferGuestToYixin;
    public GameObject ObjNameNinja;
    public GameObject ObjChangeToYixin;
    public GameObject ObjLevelUnlockExam;
    public GameObject ObjSkillName;
    public GameObject ObjSkillNameSkip;
    GameObject theSkillName;
    public GameObject ObjWaitChange;
    public GameObject ObjPassFriend;
    public GameObject ObjKillFriend;
    GameObject theKillFriendEffect;
    public GameObject ObjScoreDetail;
    GameObject theScoreDetail;
    GameObject theBroadCast;
    public GameObject ObjBroadCast;
    public GameObject ObjGameOverRetry;
    GameObject theGameOverRetry;
    public GameObject ObjGameCharacter;
    GameObject theGameCharacter;
    GameObject theFireRain;
    public GameObject ObjFireRain;
    public GameObject TimeLimitGift;
    public GameObject theTimeLimitGift;
    public GameObject ObjUpToolExp;
    public GameObject ObjBombSmoke;
    public GameObject thuShield;
    public GameObject thuExplosure;
    public GameObject customerAttack;
    public GameObject ObjFriendCoin;
    public GameObject spiderAttack;
    public GameObject ZhenYuan;
    public GameObject zhenYuanMonkey;
    GameObject theZhenYuan;
    public GameObject protectShield;
    public GameObject protectShield_gold;
    public GameObject ObjCoinFollow;
    public GameObject PreFireBuff;
    public GameObject PreFireBuff_Blue;
    public GameObject TianLun;
    GameObject theIceSword;
    public GameObject ObjIceSword;
    GameObject theWindBlade;
    public GameObject ObjWindBlade;
    public GameObject ObjWaterBlade;
    public GameObject TheWaterBlade;
    public GameObject ObjWaterBladeClear;
    public bool isHaveWaterBlade;
    public GameObject[] Obj5StarBladeEffect;
    GameObject the5StarBladeEffect;
    public GameObject ObjNewFriendWindow;
    GameObject TheNewFriendWindow;
    public GameObject ObjNewWeaponGuide;
    public GameObject theNewWeaponGuide;
    public GameObject ObjNewWeaponReward;
    GameObject theNewWeaponReward;
    public GameObject ObjNewWeaponFinish;
    GameObject theNewWeaponFinish;
    public Transform[] AllNewWeaponGuides;
    public SmoothMoves.BoneAnimation NinjaWing;
    public bool isBaifaGodSkill;


    bool isEnterBaifaGodSkill;
    bool isWaitBaifaGodSkill;
    bool isBeforeBaifaGodSkill;
    bool isinBaifaGodSkill;
    bool isEndBaifaGodSkill;
    bool isAfterBaifaGodSkill;
    bool isBaifaGodSkillAcc;
    bool isBaifaGodSkillAccBack;
    bool isBaifaGodSkillAccEnd;
    bool isBaifaGodSkillEndCamera;
    bool isBaifaGodSkillEndAcc;
    public bool isBaifaGodWeaponTrigger;

    public float flBaifaGodSkillYValue;
    public float BaifaGodSkillTime;
    float flBaifaGodSkillTime;

    public GameObject ObjFeatherBrust;
    GameObject TheFeatherBrust;//落羽范围攻击
    public GameObject ObjFeatherFly;
    GameObject TheFeatherFly;
    public GameObject ObjFeatherEnd;
    GameObject TheFeatherEnd;

    public GameObject ObjJiaZi;
    GameObject TheJiaZi;
    public Transform TrMenuBat;

    byte iDeathKind;
    int iInjuredNum;
    int iClearScreenNum;
    byte[] itemAmount;
    float[] itemTime;
    int[] ControlID;
    int[] RunDistance;
    public byte[] DeathKind;
    byte[] buyAmount;
    byte[] getAmount;

    public Player[] otherNinjas;
    public GameObject ObjThuLineJueYing;
    public NinjaBlood pvpBlood;
    /// <summary>
    /// Public and therefore serialized, so a value saved on the component overrides 0.035f.
    /// </summary>
    public float minDeltaTime = 0.035f;

    public GameObject[] dragonFollows;
    public FollowDragon csFollowDragon;
    public bool isUnUsingDragon = false;
    bool isFirstInitFriendList = true;
    public bool isBonus = false;
    bool isReadCompetitionReward = false;
    public GameObject ObjNewRankStart;
    public bool isShowNewRank = false;
    public bool isWeekNewRank = false;
    int ifriend;
    int iOpenIdx = 0;
    bool isiPhone20;
    /// <summary>
    /// Unity calls Awake once when the component is loaded. Because the assignment has no check,
    /// the last CSNinja to wake is the one singleNinja points to.
    /// </summary>
    private void Awake()
    {
        singleNinja = this;
    }

    GameObject ObjWindBullet;
    float startAngle;
    float delta_angle = 0.3f;
    float now_angle;
    float delta_time = 0.06f;
    float max_time = 1.5f;
    float pre_time;
    float now_time;
    bool isSendBlade;
    int sendSpeed=10;
    GameObject skillObject;
    bool isCircleChangeToColor = false;
    bool isCircleChangeToGrey = false;
    bool isNormalChangeToColor = false;
    float fRadius;
    float fGreyFactor;
    int iChangeBGCount=0;
    bool isFirstReadMsg = true;
    public bool isFirstSkip = true;
    public bool isMoveOut;
    public bool isSkipFinish;
    public bool isInDragon;
    GameObject BGBlack;

    float m_fCanThinkTime;
    public Renderer write;
    public Renderer glod;
    public GameObject lingzi;
    public FollowHead lingzifollow;
    bool isSkillTrigger;
    bool isFiveYuanJian;
    public bool inWeaponTime;
    bool siguiSkillValid = false;
    bool siguiDying = false;
    Collider colliderPre;
    float clearSceneTime;
    float SIGUIRUNTIME = 6.0f;
    float siguiDieTime = 0.0f;
    GameObject ObjJueyingShild;
    int iscore = 100;
    Transform TrTutorialHint;

    public static bool isTutorialNotControl = false;
    public static bool isFreeMove = false;//教学提示用
    public static int iTryTutorialNum = 0;//自由行进的时候再试一次
    public int iFingerTag = 0;//控制提示
    int iPauseTag = 0;//控制暂停时间
    int iPauseTime = 0;
    int iWordTag = 0;//控制文字1
    public Transform TrTutorialFocus;
    float flFocusType;
    float flFocusRadiusX;
    float flFocusRadiusY;
    int iMovtionHint;
    int specialtreasureType;
    int specialtreasureNum;
    byte iUpgradeToolTag1;
    byte iUpgradeToolTag2;
    byte iUpgradeToolTag3;
    public bool isUnattack;
    public bool isGetMagnet;
    bool isTesting;
    int iKillFriendNum;

    public GameObject theContinueBoard;//续命界面
    bool isMoneyContinueNinja = false;//对应item忍者出现
    bool isClickMoneyContinue = false;//点击购买
    public int iContinueNum;//每次购买对应价格变化
    /// <summary>
    /// Four byte prices, so valid indexes are 0 to 3 and each price must lie between 0 and 255.
    /// </summary>
    byte[] ninjaPrice = new byte[4]{3, 10, 20, 40};//邀月，挑衣，云雪飞，佟太保
    bool isNetFriend = false;//直接购买还是请求朋友帮助
    /// <summary>
    /// Starts at -1, which is outside the range of any array or list index.
    /// </summary>
    int iContinueIndex = -1;//break与共享nimja重编号

    bool isThisWeekNewScore;
    bool isHistoryNewScore;
    bool isBestScore;

    public PerformName Curpn;
    #region 日志记录连动
    float mGameTime;//游戏时长
    int mPauseCount;//暂停次数
    float mPauseTime;//暂停时间
    int mKillEnemy;//击杀敌人个数
    int mKillEnemyScore;//击杀敌人分数
    int mObstacle;//阻挡障碍物个数
    int mObstacleScore;//阻挡障碍物分数
    int mCoinScore;//收集金币分数
    int mCoinCount;//收集金币数
    int mCoinTotalNum;//拥有总金币数
    int mTotalJumpCount;//按下跳的次数
    int mTotalRollDownCount;//按下滚的次数
    float mTotalFlyTime;//飞行总时间
    #endregion
    public Transform TrBeChangedTitle; //称号升级特效点
    /// <summary>
    /// An empty array rather than null, so Length reads 0 with no null check.
    /// </summary>
    int[] iSceneIdx = new int[0];
    bool isChangeOperationModeWhenTutorial;
    int iClassicMode;
    int iSpeedMode;
    public int iskip;
    #region 支线
    public bool isHaveRoll = false;
    bool isHaveFireRoll = false;//仇刀风火状态
    #endregion
    bool mIsSyncTimeGift;
    byte LoadingNewPopUp;
    byte bPopUpIdx;
    bool isGetLocation = false;//是否已取过位置
    bool isHaoJiaoAnim = false;//对比首屏开头动效

    public GameObject ObjShareForFriend;
    GameObject theLevelUp;
    GameObject theTitleUp;
    GameObject theQuickLoading;
    /// <summary>
    /// Thirteen int counters, all starting at zero; valid indexes are 0 to 12.
    /// </summary>
    int[] enemyAmount = new int[13];
	int iSyncBankIndex;
	
	PackedSprite theFriendNinjaHead;
	UnityEngine.Object picFriendNinja;
	Texture2D theFriendNinja;
	UnityEngine.Object picNinja;
	Texture2D theNinja;
    GameObject theSkirt_customer;
    Vector3 oldPos;
    Vector3 oldRotation;
    public GameObject ObjLimitBtn;
    public GameObject theObjLimitBtn;
    	
	
	float hurtValueless;
    float hurtValuemore;
    GameObject ninjaPvpEnd;
    #region method
    /// <summary>
    /// flDistance  getter & setter
    /// </summary>
    public float flDistance
    {
        get
        {
            // Adds the current offset to the stored field. For example, if myfloatSecretor is 7
            // and 120 was set, the field holds 113 and the getter returns 113 + 7 = 120.
            return mFlDistance + PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
        set
        {
            // Subtracts the same offset the getter adds. Float rounding means a value read back
            // can differ slightly from the one set, more so when the offset is large compared with
            // the value.
            mFlDistance = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
    }
    /// <summary>
    /// CoinNum  getter & setter
    /// </summary>
    public float CoinNum
    {
        get
        {
            // Same add-on-read rule as flDistance, applied to the coins picked up during the run.
            return mCoinNum + PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
        set
        {
            // Stores the coin count minus the offset, so mCoinNum alone is not the count.
            mCoinNum = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
    }
    /// <summary>
    /// CoinTotal  getter & setter
    /// </summary>
    public float CoinTotal
    {
        get
        {
            // Adds the offset to recover the coin total from mCoinTotal.
            return mCoinTotal + PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
        set
        {
            // Subtracts the offset before storing, mirroring the getter.
            mCoinTotal = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
    }
    /// <summary>
    /// Add_Coin  Gets or sets the add_ coin.
    /// </summary>
    /// <value>The add_ coin.</value>
    private int Add_Coin
    {
        get
        {
            // XOR undoes itself, so the getter and setter use the same operation. For example,
            // with myintSecretor 3, setting 5 stores 5 ^ 3 = 6, and reading gives 6 ^ 3 = 5.
            return mAdd_Coin ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
        set
        {
            // Masks the bonus before storing; this matches the XOR in the getter.
            mAdd_Coin = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
    }
    /// <summary>
    /// Score_Before.
    /// </summary>
    /// <value>The score_ before.</value>
    private float Score_Before
    {
        get
        {
            // Private score value kept shifted by the float offset, like the five score parts.
            return mScore_Before + PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
        set
        {
            // Subtracts the offset so the getter above recovers the value.
            mScore_Before = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
    }
    /// <summary>
    /// Score_Total
    /// </summary>
    public float Score_Total
    {
        get
        {
            // Each part is truncated to int before the parts are added, so fractions are dropped
            // one part at a time. For example, Base 10.7 and LevelAdd 2.9, with the other parts 0,
            // give 10 + 2 = 12, not 13. The int sum is then returned as a float.
            return (int)Score_Base + (int)Score_LevelAdd + (int)Score_Character + (int)Score_Weapon + (int)Score_Other;
        }
    }
    /// <summary>
    /// Score_Base
    /// </summary>
    private float Score_Base
    {
        get
        {
            // Adds the float offset to recover the base score; Score_Total reads it through this
            // getter.
            return mScore_Base + PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
        set
        {
            // Stores the base score minus the offset.
            mScore_Base = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
    }
    /// <summary>
    /// Score_LevelAdd
    /// </summary>
    private float Score_LevelAdd
    {
        get
        {
            // Level bonus score, recovered by adding the offset. Because it is private, outside
            // code sees it only inside Score_Total.
            return mScore_LevelAdd + PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
        set
        {
            mScore_LevelAdd = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
    }
    /// <summary>
    /// Score_Character
    /// </summary>
    private float Score_Character
    {
        get
        {
            // Character bonus score, recovered by adding the offset.
            return mScore_Character + PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
        set
        {
            mScore_Character = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
    }
    /// <summary>
    /// Score_Weapon
    /// </summary>
    private float Score_Weapon
    {
        get
        {
            // Weapon bonus score, recovered by adding the offset.
            return mScore_Weapon + PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
        set
        {
            mScore_Weapon = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
    }
    /// <summary>
    /// Score_Other
    /// </summary>
    private float Score_Other
    {
        get
        {
            // The last of the five parts summed by Score_Total, recovered by adding the offset.
            return mScore_Other + PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
        set
        {
            mScore_Other = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
    }
    /// <summary>
    /// Add_Level
    /// </summary>
    private int Add_Level
    {
        get
        {
            // Unmasks the level bonus with the same XOR used by its setter.
            return mAdd_Level ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
        set
        {
            mAdd_Level = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
    }
    /// <summary>
    /// Add_Character
    /// </summary>
    private int Add_Character
    {
        get
        {
            // Unmasks the character bonus with XOR.
            return mAdd_Character ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
        set
        {
            mAdd_Character = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
    }
    /// <summary>
    /// Add_Weapon
    /// </summary>
    private int Add_Weapon
    {
        get
        {
            // Unmasks the weapon bonus with XOR.
            return mAdd_Weapon ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
        set
        {
            mAdd_Weapon = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
    }
    /// <summary>
    /// Add_Other
    /// </summary>
    private int Add_Other
    {
        get
        {
            // Unmasks the remaining bonus with XOR.
            return mAdd_Other ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
        set
        {
            mAdd_Other = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
    }
    /// <summary>
    /// flUnattackTime
    /// </summary>
    private float flUnattackTime
    {
        get
        {
            // Adds the float offset to mUnattackTime to give the remaining time.
            return mUnattackTime + PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
        set
        {
            // Stores the time minus the offset, matching the getter.
            mUnattackTime = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
    }
    /// <summary>
    /// flPreMoveRate
    /// </summary>
    public float flPreMoveRate
    {
        get
        {
            return _flPreMoveRate;
        }
        set
        {
            // The value is only logged when it is above 4.0; it is stored either way, with no
            // clamping. A value of exactly 4.0 is not logged.
            if (value > 4.0f)
            {
                LoggerHelper.Debug("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
            }
            // Any value, including a negative one, is kept as given.
            _flPreMoveRate = value;
        }
    }
    /// <summary>
    /// flHaveBoostTime
    /// </summary>
    private float flHaveBoostTime
    {
        get
        {
            // Subtracts the offset because the setter adds it. For example, with offset 7, setting
            // 2.0 stores 9.0, and reading gives 9.0 - 7 = 2.0.
            return mHaveBoostTime - PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
        set
        {
            // Adds the offset, the reverse of most setters in this class; it must stay the
            // opposite of the getter.
            mHaveBoostTime = value + PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
    }
    /// <summary>
    /// flHaveAutoCoinTime
    /// </summary>
    public float flHaveAutoCoinTime
    {
        get
        {
            // Public, so other classes reach the shifted mHaveAutoCoinTime through this getter,
            // which adds the offset.
            return mHaveAutoCoinTime + PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
        set
        {
            // Subtracts the offset before storing, mirroring the getter.
            mHaveAutoCoinTime = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
    }
    /// <summary>
    /// fSpecialKillRate
    /// </summary>
    private float fSpecialKillRate
    {
        get
        {
            // Adds the offset to recover the kill rate from mSpecialKillRate.
            return mSpecialKillRate + PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
        set
        {
            // Stores the rate minus the offset, matching the getter.
            mSpecialKillRate = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
    }
    #endregion
}
