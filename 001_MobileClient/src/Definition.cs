/*
 * Global shared definitions with no namespace: game enums, request and reply protocol ID tables,
 * callback delegates, a channel callback interface and small value structs. Most enums give
 * explicit numbers, so an int cast to one of them picks the member with that number, and
 * renumbering a member changes what existing ints mean. Several enums give extra names to an
 * existing value, which makes those names equal in comparisons and unusable together as switch
 * case labels. The protocol tables pair each request with its reply at a fixed offset, so either
 * number can be turned into the other.
 */
using UnityEngine;
using System;

#region----------Enum------------
/// <summary>
/// 属性名称
/// </summary>
[Serializable]
public enum PropertyName
{
	/// <summary>
	/// None is -1, so default(PropertyName) and any zero-initialized field hold Wind (0), not None.
	/// </summary>
	None = -1,
	Wind = 0,
	Thunder = 1,
	Fire = 2,
	Water = 3,
}

/// <summary>
/// 宝物名称（对应数据）
/// </summary>
public enum TreasureName
{
	/// <summary>
	/// Values fall in separate bands (0-4, 101-111, 201-206, 1001-1002, 1101-1112) with gaps
	/// between them; an int in a gap, such as 110, casts to an unnamed value that Enum.IsDefined
	/// rejects.
	/// </summary>
	Dragon = 0,
	Jade = 1,
	Coin = 2,
	Fame = 3,
	Fish = 4,
	OpenRush = 101,
	Scroll = 102,
	Thunder = 103,
	/// <summary>
	/// Fire here is 104, while PropertyName.Fire is 2 and ItemName.Fire is 1, so moving between
	/// these enums needs a mapping by name, not a numeric cast.
	/// </summary>
	Fire = 104,
	Wind = 105,
	Feather = 106,
	Water = 107,
	Key_Silver=108,
	Key_Gold=109,
	Skip=111,
	Hammer_Iron=201,
	Hammer_Wind=202,
	Hammer_Thunder=203,
	Hammer_Fire=204,
	Hammer_Water=205,
	Hammer_Jade=206,
	Meat = 1001,
	Milk = 1002,
	ZhiHunShi = 1101,
	HuoWenShi = 1102,
	ShuiZhiLin = 1103,
	FengZhiYu = 1104,
	JinGuBang = 1105,
	LingSheZhang = 1106,
	GuiHuo = 1107,
	LeiWenShi = 1108,
	up1=1109,
	up2=1110,
	up3=1111,
	up4=1112,
	
 
}

/// <summary>
/// 消息类型
/// </summary>
public enum MsgType
{
	/// <summary>
	/// AdBoard is -1, so default(MsgType) is SystemNotBroadcast (0), not AdBoard.
	/// </summary>
	AdBoard = -1,
	SystemNotBroadcast = 0,
	SystemBroadcast = 1,
	SystemForYouNotPopUp = 2,
	SystemForYouPopUp = 3,
	Energy=4,
	TitleBonus = 5,
	AddFriendBonus = 6,
	ActivityPopUp = 7,
    ActivityNotPopUp = 8,
	ActivityReward = 9,
	PaidInfo = 10,
	AddFriendConfirm =11,
	ContinueBonus =12,
	TextOnly = 13
}
/// <summary>
/// 小buff作用类型
/// </summary>
[Serializable]
public enum GroupType
{
	/// <summary>
	/// The negative members sit below NULL: INFINITI is -3, DRIVE -2 and SPEEDUP -1. So
	/// default(GroupType) is NULL, and a test such as value &lt; 0 matches exactly these three
	/// named members.
	/// </summary>
	INFINITI=-3,
	DRIVE=-2,
	SPEEDUP=-1,
	NULL=0,
	REPEAT=1
}
/// <summary>
/// 龙皮闪光种类
/// </summary>
public enum GiftLooking
{	
	/// <summary>
	/// Default is 0, so an unset GiftLooking reads as Default.
	/// </summary>
	Default=0,
	Normal=1,
	Rose=2,
	Animal=3
}
/// <summary>
/// 技能种类
/// </summary>
public enum ItemName
{
	/// <summary>
	/// Boost, Fire and Thunder share their numbers (0, 1, 2) with SkillName, but Scroll (3) casts
	/// to SkillName.Water and Water (5) to SkillName.EscapeSpeed, so only the first three keep
	/// their name through a cast between the two enums.
	/// </summary>
	Boost = 0,
	Fire = 1,
	Thunder = 2,
	Scroll = 3,
	OpenRush=4,
	Water=5
}

/// <summary>
/// 忍者名称（对应数据）
/// </summary>
public enum NinjaName
{
	/// <summary>
	/// Values are contiguous from 0 to 8 in declaration order, so an int read as a ninja is a named
	/// member only when 0 &lt;= n &lt;= 8.
	/// </summary>
	XiaoHei = 0,
	AJMD = 1,
	TieJia = 2,
	XiaoShimei = 3,
	monkey=4,
	Sigui =5,
	Baifa = 6,
	Yaoji = 7,
	JueYing = 8
}

/// <summary>
/// 忍者技能种类
/// </summary>
public enum NinjaSkillType
{
	FirstSkill = 0,
	SecondSkill = 1,
	ThirdSkill = 2,
	ForthSkill =3,
	/// <summary>
	/// UpgradeType3, CirleScroll, JetBaifa and JetShimei all equal ThirdSkill (2). They compare
	/// equal to each other, a switch cannot list two of them as case labels, and ToString on 2 may
	/// return any of the five names.
	/// </summary>
	UpgradeType3 = ThirdSkill,
	CirleScroll = ThirdSkill,
	JetBaifa = ThirdSkill,
	JetShimei = ThirdSkill
}

/// <summary>
/// 解锁条件类型
/// </summary>
public enum UnlockType
{
	/// <summary>
	/// ByNothing is 0 and the default; values run 0 to 7 with no gaps.
	/// </summary>
	ByNothing = 0,
	ByJade = 1,
	ByCoin = 2,
	ByPiece = 3,
	ByTitle = 4,
	ByOther = 5,
	ByFish = 6,
    ByGoods = 7,
}


/// <summary>
/// 玩家状态
/// </summary>
public enum PlayerState
{
	/// <summary>
	/// NULL (0) is the default, so a fresh PlayerState is none of running, disconnected or dead.
	/// </summary>
	NULL = 0,
	RUNNNIG = 1,
	DISCONNECT = 2,
	DIE = 3
}

/// <summary>
/// 玩家pk状态
/// </summary>
public enum PassPlayer
{
	/// <summary>
	/// NULL (0) is the default; BEHIND and PASS are the only two set states.
	/// </summary>
	NULL=0,
	BEHIND=1,
	PASS=2

}

/// <summary>
/// 技能名称
/// </summary>
public enum SkillName
{
	Boost = 0,
	Fire = 1,
	Thunder = 2,
	/// <summary>
	/// Water is 3 here but 5 in ItemName; AbsorbEnergy and EscapeSpeed have no same-named ItemName
	/// member.
	/// </summary>
	Water =3,
	AbsorbEnergy = 4,
	EscapeSpeed = 5,
}

/// <summary>
/// 剑名称
/// </summary>
public enum SwordName
{
	/// <summary>
	/// Default is 0; values run 0 to 12 with no gaps.
	/// </summary>
	Default = 0,
	BingJian = 1,
	LieYanDao = 2,
	YiLeiJian = 3,
	GuangJian = 4,
	LongHaoBi = 5,
	FanZunJian = 6,
	IPHONE20 = 7,
	MoYanDao=8,
	HeiFengJian=9,
	FengMoJian=10,
	ShuiJian=11,
	FiveYuanJian=12
}

/// <summary>
/// 称号名称
/// </summary>
public enum TitleName
{
	/// <summary>
	/// Values 0 to 17 follow declaration order, so comparing two titles numerically orders them by
	/// their position in this list.
	/// </summary>
	BuRuLiu=0,
	RenSheng=1,
	XiaRen=2,
	ZhongRen=3,
	ZhongRenZhen=4,
	ShangRen=5,
	ShangeRenZhen=6,
	KuangRen=7,
	YingRen=8,
	RenLong=9,
	ChaoRen=10,
	ChaoRenZhen=11,
	JiRen=12,
	JiRenZhen=13,
	JinRen=14,
	JinRenZhen=15,
	TianRen=16,
	TianRenZhen=17,
	// LevelD and LevelC follow MissionLevels (D=0, C=1): the titles of the first two title exams.
	LevelD=XiaRen,
	LevelC=ZhongRen,
	/// <summary>
	/// PearlTree shares 2 with XiaRen and LevelD, so the three names are equal values, and ToString
	/// on 2 may return any of them.
	/// </summary>
	PearlTree=XiaRen
}


/// <summary>
/// 称号任务等级
/// </summary>
public enum MissionLevels
{
	/// <summary>
	/// These letters reuse PerformName letters with other numbers: MissionLevels.D is 0 but
	/// PerformName.D is 2, so a cast between the two enums does not keep the letter.
	/// </summary>
	D=0,
	C=1,
	B=2,
	A=3,
	S=4
}

/// <summary>
/// 称号达标等级
/// </summary>
public enum PerformName
{
	/// <summary>
	/// F is 0 and SSS is 8; values rise in declaration order with no gaps.
	/// </summary>
	F=0,
	E=1,
	D=2,
	C=3,
	B=4,
	A=5,
	S=6,
	SS=7,
	SSS=8
}

/// <summary>
/// 成就任务状态
/// </summary>
public enum MissionStatus
{
	/// <summary>
	/// Initialization (0) is the default; the four states are numbered 0 to 3 in declaration order.
	/// </summary>
	Initialization = 0,
	WaitToFinish=1,
	WaitToGetResult=2,
	Finish=3
}
/// <summary>
/// 任务奖励名称
/// </summary>
public enum MissionBonusName
{
	/// <summary>
	/// RenBi is 0 and therefore the default; Gouyu is 1 and Niunai is 2.
	/// </summary>
	RenBi=0,
	Gouyu=1,
	Niunai=2,
}
/// <summary>
/// 教学种类
/// </summary>
public enum TutorialKind
{
	/// <summary>
	/// Kinds 0 to 9 follow declaration order; the four names ending in Exam occupy 6 to 9.
	/// </summary>
	BaseSkill=0,
	BatTeaching=1,
	SkyToGround=2,
	GroundBam=3,
	FlyBam=4,
	MoneyCloud=5,
	XiaRenExam=6,
	ZhongRenExam=7,
	ShangRenExam=8,
	KuangRenExam=9,
	
}

/// <summary>
/// 教学状态
/// </summary>
public enum TutorialState
{
	/// <summary>
	/// Locked is 0 and None is set equal to Locked, so default(TutorialState) and None are both
	/// Locked.
	/// </summary>
	Locked=0,
	NotPassed=1,
	Passed=2,
	None=Locked
}

/// <summary>
/// Web视图显示方向
/// </summary>
public enum UniWebViewOrientation
{
	/// <summary>
	/// No explicit numbers are given: Portrait is 0 and LandScape is 1, so reordering the two
	/// members swaps what any stored int means.
	/// </summary>
	Portrait,
	LandScape
}

/// <summary>
/// 易信分享类型
/// </summary>
public enum YixinShareWordType
{
	/// <summary>
	/// Implicit values 0 to 4 in declaration order; inserting a member shifts every later one.
	/// </summary>
	AcceptRankBonus,
	GetNewTitle,
	BestRecord,
	RankUp,
	FriendUp
}

/// <summary>
/// 游戏状态
/// </summary>
public enum GameState 
{
	/// <summary>
	/// GameMenu through GameOver are implicitly 0 to 4, and every alias below is set to GameMenu,
	/// so each alias is 0 as well.
	/// </summary>
	GameMenu,
	GameWillStart,
	Gaming,
	GameWillOver,
	GameOver,
	// Names the enemy and coin files use in their leave-the-run check, which CSCiWei.cs writes as == 0.
	Died = GameMenu,
	GameInit = GameMenu,
	Initializing = GameMenu,
	Lobby = GameMenu,
	MainMenu = GameMenu,
	MenuIndex = GameMenu,
	Over = GameMenu,
	Stop = GameMenu,
	Menu = GameMenu
	
}

/// <summary>
/// 段位池类型
/// </summary>
public enum PoolType
{
	/// <summary>
	/// The digit at the end of each name equals its implicit value, from Xinshou0 = 0 to Wangzhe7 =
	/// 7; inserting a member would break that match.
	/// </summary>
	Xinshou0 ,
	Qingtong1,
	Baiyin2,
	Huangjin3,
	Baijin4,
	Heijin5,
	Zuanshi6,
	Wangzhe7
}
#endregion




#region----------Protocol------------

//请求协议ID与消息协议ID（服务器、客户端共享）
enum GameProtoID
{
	//通用请求消息1-9999
	GAMEPROTO_PLAYER_LOGIN_REQ													=1,
	/// <summary>
	/// The enum has no access modifier, so GameProtoID is internal to its assembly. General request
	/// IDs run from 1 to 104 with no gaps.
	/// </summary>
	GAMEPROTO_INIT_SYSTEM_REQ													=2,
	GAMEPROTO_GET_FRIEND_INFO_REQ												=3,
	GAMEPROTO_ADD_FRIEND_WITH_SOCIAL_NEATWORK_REQ								=4,
	GAMEPROTO_ADD_FRIEND_WITH_ID_REQ											=5,
	GAMEPROTO_DEL_FRIENT_REQ													=6,
	GAMEPROTO_GIVE_ENERGY_REQ													=7,
	GAMEPROTO_HINT_WHEN_ENERGY_FULL_REQ											=8,
	GAMEPROTO_GET_MESSAGE_REQ													=9,
	GAMEPROTO_EXEC_MESSAGE_REQ													=10,
	GAMEPROTO_EXEC_ALL_MESSAGES_REQ												=11,
	GAMEPROTO_GET_TUTORIAL_INFO_REQ												=12,
	GAMEPROTO_UNLOCK_TUTORIAL_REQ												=13,
	GAMEPROTO_PASS_TUTORIAL_REQ													=14,
	GAMEPROTO_ADD_COIN_BY_JADE_REQ												=15,
	GAMEPROTO_GET_BANK_INFO_REQ													=16,
	GAMEPROTO_SELECT_NINJA_REQ													=17,
	GAMEPROTO_CHANGE_SWORD_REQ													=18,
	GAMEPROTO_SELECT_DRAGON_REQ													=19,
	GAMEPROTO_UNLOCK_DRAGON_REQ													=20,
	GAMEPROTO_GET_EVERYDAY_TASK_INFO_REQ										=21,
	GAMEPROTO_SET_NICK_NAME_REQ													=22,
	GAMEPROTO_GET_COMPETITOR_INFO_REQ											=23,
	GAMEPROTO_GET_COMPETITON_STATUS_REQ											=24,
	GAMEPROTO_GET_CUR_ONLINE_NOTICE_INFO_REQ									=25,
	GAMEPROTO_GET_VIRTUAL_RANK_INFO_REQ											=26,
	GAMEPROTO_SET_VIRTUAL_RANK_SCORE_REQ										=27,
	GAMEPROTO_FINISH_VIRTUAL_RANK_REQ											=28,
	GAMEPROTO_READ_COMPETITION_REWARD_REQ										=29,
	GAMEPROTO_GET_COMPETITION_REWARD_REQ										=30,
	GAMEPROTO_EXEC_SYSTEM_ACTIVITY_REQ											=31,
	GAMEPROTO_INVITE_FRIEND_TO_GAME_REQ											=32,
	GAMEPROTO_GET_INVITED_FRIEND_ID_REQ											=33,
	GAMEPROTO_UPDATE_LOG_INFO_REQ												=34,
	GAMEPROTO_SET_LOG_ACTIVATION_REQ											=35,
	GAMEPROTO_SET_LOG_LOGIN_REQ													=36,
	GAMEPROTO_SET_LOG_LOGOUT_REQ												=37,
	GAMEPROTO_CHEK_ACCOUNT_REQ													=38,
	GAMEPROTO_SWITCH_ACCOUNT_REQ												=39,
	GAMEPROTO_CHECK_MAINTAIN_STATUS_REQ											=40,
	GAMEPROTO_GET_ACTIVATION_REWARD_REQ											=41,
	GAMEPROTO_SET_REJECT_ENERGY_STATUS_REQ										=42,
	GAMEPROTO_GET_LOGIN_RECORD_REQ												=43,
	GAMEPROTO_TAKE_LOGIN_REWARD_REQ												=44,
	GAMEPROTO_GET_STRANGER_TO_CONTINUE_REQ										=45,
	GAMEPROTO_CONFIRM_TO_MAKE_FRIEND_REQ										=46,
	GAMEPROTO_CANCEL_TO_MAKE_FRIEND_REQ											=47,
	GAMEPROTO_REFRESH_ADD_FRIEND_BONUS_REQ										=48,
	GAMEPROTO_GET_VERSION_INFO_REQ												=49,
	GAMEPROTO_GET_TITLE_MISSION_INFO_REQ										=50,
	GAMEPROTO_INIT_TITLE_MISSION_REQ											=51,
	GAMEPROTO_UNLOCK_TITLE_MISSION_REQ											=52,
	GAMEPROTO_PASS_TITLE_MISSION_REQ											=53,
	GAMEPROTO_TAKE_EVERYDAY_TASK_REWARD_REQ										=54,
	GAMEPROTO_START_GAME_REQ													=55,
	GAMEPROTO_FINISH_GAME_REQ													=56,
	GAMEPROTO_OPEN_MIRACLE_EGG_REQ												=57,
	GAMEPROTO_BUY_SKILL_BALLS_REQ												=58,
	GAMEPROTO_REFRESH_TITLE_BY_FAME_REQ											=59,
	GAMEPROTO_TAKE_TITLE_EXAM_REQ												=60,
	GAMEPROTO_FILL_HAMMER4_SWORD_LEVELUP_REQ									=61,
	GAMEPROTO_FILL_ENERGY4_RUNNING_REQ											=62,
	GAMEPROTO_OPERATE_NINJA_REQ													=63,
    GAMEPROTO_OPERATE_SWORD_REQ                                                 =64,
	GAMEPROTO_PAY_CONTINUE_FEE_REQ                                              =65,
	GAMEPROTO_UNLOCK_ARCHIMEDES_REQ                                             =66,
	GAMEPROTO_SET_UDID_INFO_REQ                                                 =67,
    GAMEPROTO_OPERATE_NINJA2_REQ                                                =68,
	GAMEPROTO_GET_ASSET_CARD_INFO_REQ                                           =69,
	GAMEPROTO_TAKE_ASSET_CARD_BONUS_REQ                                         =70,
	GAMEPROTO_GET_LINK_INFO_REQ                                                 =71,
	GAMEPROTO_SHARE_2_APPSTORE_REWARD_REQ                                       =72,
    GAMEPROTO_FINISH_GAME2_REQ                                                  =73,
	GAMEPROTO_READ_SYSTEM_ACTIVITY_REQ                                          =74,
    GAMEPROTO_TAKE_SYSTEM_ACTIVITY_REWARD_REQ                                   =75,
    GAMEPROTO_GETDRAGONFEEDINFOREQ                                              =76,
    GAMEPROTO_FEEDDRAGONREQ                                                     =77,
    GAMEPROTO_GETDRAGONFEEDREWARDREQ                                            =78,
	GAMEPROTO_GETMEDALINFOREQ 													=79,
	GAMEPROTO_GETSERVERINFOREQ 													=80,
	GAMEPROTO_FINISHGAME3REQ    												=81,
	GAMEPROTO_GETPLAYERDOMAININFO_REQ											=82,
    GAMEPROTO_SETPLAYERDOMAININFO_REQ                                           =83,
    GAMEPROTO_GETPLAYERDOMAINRANKLIST_REQ                                       =84,
	GAMEPROTO_GETPLAYERDOMAINRANK_REQ											=85,
    GAMEPROTO_GETBESTPLAYERS_REQ                                                =86,
	GAMEPROTO_GETPLAYER_DOMAINRANKSTATUS_REQ 									=87,
	GAMEPROTO_SHARE2SOCIALPLATFORM_REQ 											=88,
	GAMEPROTO_UNLOCKNINJA_REQ 													=89,
    GAMEPROTO_FINISHGAME_4_REQ 							                        =90,
	GAMEPROTO_GET_ROOKIE_MISSION_REQ 						                    =91,
	GAMEPROTO_TAKE_ROOKIE_MISSION_REQ 												=92,
	GAMEPROTO_GET_NINJA_SKININFO_REQ                                            =93,
	GAMEPROTO_UNLOCK_NINJA_SKININFO_REQ                                         =94,
	GAMEPROTO_PUTON_NINJA_SKININFO_REQ                                          =95,
	GAMEPROTO_GET_SHOPPACKAGE_REQ                                               =96,
	GAMEPROTO_BUY_SHOPPACKAGE_REQ                                               =97,
	GAMEPROTO_OPERATE_DRAGON_REQ												=98,
	GAMEPROTO_TAKE_UPGRADE_BENIFIT_REQ											=99,
    
    /// <summary>
    /// 100 to 104 continue the general request band past 99 and stay below the PVP band, which
    /// starts at 501.
    /// </summary>
    GAMEPROTO_GET_ALLPVP_WAITINGINFO_REQ                                        =100,
    GAMEPROTO_GET_ONEPVP_WAITINGINFO_REQ                                        =101,
    GAMEPROTO_GET_READYPVP_INFO_REQ                                             =102,
    
    GAMEPROTO_MAKE_BILLOFPVP_REQ                                                =103,
    
    GAMEPROTO_START_GAME_2_REQ                                                  =104,
	
	
	
	//PVP专用消息（501-999）
    //send
	PVP_FUNCS_START													= 500,	//PVP专用消息起始标识
	/// <summary>
	/// PVP requests run from 501 to 521, and 500 itself names no request.
	/// </summary>
	GAMEPROTO_PVP_PLAYER_MATCH_REQ									= 501,	//玩家请求匹配
	GAMEPROTO_PVP_PLAYER_MATCH_CANCEL_REQ							= 502,	//玩家取消匹配
	GAMEPROTO_PVP_COMPLETE_REQ										= 503,	//玩家完成战斗请求
	GAMEPROTO_PVP_GET_RESULT_LIST_REQ								= 504,	//玩家获取对战记录列表
	GAMEPROTO_PVP_GET_SPECIAL_RESULT_REQ							= 505,	//玩家获取对战数据
	GAMEPROTO_PVP_GET_DATA_REQ										= 506,	//玩家获取个人竞技数据
	GAMEPROTO_PVP_FORCE_CHECK_REQ									= 507,	//玩家强制进入结算（某些特定场合完成战斗请求，继而开启跨场景强制场景）
	GAMEPROTO_LOTTERY_REQ											= 508,	//玩家抽奖
	GAMEPROTO_BUY_FISH_GIFT_PACK_REQ								= 509,	//购买100钻=1499鱼钻
	GAMEPROTO_GET_RANDOM_EXCHANGE_LIST_REQ                          = 510,	//兑换的满减礼品随机
	GAMEPROTO_EXCHANGE_ITEM_APPLY_REQ                               = 511,	//兑换请求
	GAMEPROTO_PUTON_NEW_EQUIPMENT_REQ                               = 512,	//使用道具
	GAMEPROTO_WEAPON_STRENGTHEN_REQ                                 = 513,	//道具强化
	GAMEPROTO_WEAPON_ADVANCED_REQ                                   = 514,	//武器进阶
	GAMEPROTO_GET_PLAYER_WEAPON_LIST_REQ                            = 515,	//玩家武器列表
	GAMEPROTO_PLAYER_WEAPON_LOTTERLY_REQ                            = 516,  //抽装备
	GAMEPROTO_GET_GAME_ITEMS_LIST_REQ		                        = 517,	//游戏道具列表和数量
	GAMEPROTO_GET_WEAPONLOTTERY_TIMES_REQ							= 518,	//装备抽奖次数
	/// <summary>
	/// 518 is followed by 520, so neither 519 nor 10519 is defined in this table.
	/// </summary>
	GAMEPROTO_PLAYER_BAT_RECVAWARD_REQ								= 520,  //排位赛领取每周的和每台的奖励
	GAMEPROTO_VIEW_PLAYER_ROLEINFO_REQ								= 521,  //获取玩家数据

	//回消息，在原始消息ID上加上10000
	REPLY_MSG_START = 10000,					//回消息起始标识，反正不可能会用的ID宏，用来说明消息数值范围
	/// <summary>
	/// Worked example of the reply offset: login request 1 + 10000 gives 10001. Subtracting 10000
	/// from any reply below gives its request, for example 10521 - 10000 = 521.
	/// </summary>
	GAMEPROTO_PLAYER_LOGIN_ACK			                                    =10001,
	GAMEPROTO_INIT_SYSTEM_ACK			                                    =10002,
	GAMEPROTO_GET_FRIEND_INFO_ACK		                                    =10003,
	GAMEPROTO_ADD_FRIEND_WITH_SOCIAL_NEATWORK_ACK		                    =10004,
	GAMEPROTO_ADD_FRIEND_WITH_ID_ACK					                    =10005,
	GAMEPROTO_DEL_FRIENT_ACK							                    =10006,
	GAMEPROTO_GIVE_ENERGY_ACK			                                    =10007,
	GAMEPROTO_HINT_WHEN_ENERGY_FULL_ACK	                                    =10008,
	GAMEPROTO_GET_MESSAGE_ACK			                                    =10009,
	GAMEPROTO_EXEC_MESSAGE_ACK			                                    =10010,
	GAMEPROTO_EXEC_ALL_MESSAGES_ACK		                                    =10011,
	GAMEPROTO_GET_TUTORIAL_INFO_ACK		                                    =10012,
	GAMEPROTO_UNLOCK_TUTORIAL_ACK						                    =10013,
	GAMEPROTO_PASS_TUTORIAL_ACK						                        =10014,
	GAMEPROTO_ADD_COIN_BY_JADE_ACK		                                    =10015,
	GAMEPROTO_GET_BANK_INFO_ACK							                    =10016,
	GAMEPROTO_SELECT_NINJA_ACK							                    =10017,
	GAMEPROTO_CHANGE_SWORD_ACK							                    =10018,
	GAMEPROTO_SELECT_DRAGON_ACK							                    =10019,
	GAMEPROTO_UNLOCK_DRAGON_ACK							                    =10020,
	GAMEPROTO_GET_EVERYDAY_TASK_INFO_ACK                                    =10021,
	GAMEPROTO_SET_NICK_NAME_ACK							                    =10022,
	GAMEPROTO_GET_COMPETITOR_INFO_ACK					                    =10023,
	GAMEPROTO_GET_COMPETITON_STATUS_ACK					                    =10024,
	GAMEPROTO_GET_CUR_ONLINE_NOTICE_INFO_ACK			                    =10025,
	GAMEPROTO_GET_VIRTUAL_RANK_INFO_ACK					                    =10026,
	GAMEPROTO_SET_VIRTUAL_RANK_SCORE_ACK				                    =10027,
	GAMEPROTO_FINISH_VIRTUAL_RANK_ACK					                    =10028,
	GAMEPROTO_READ_COMPETITION_REWARD_ACK				                    =10029,
	GAMEPROTO_GET_COMPETITION_REWARD_ACK				                    =10030,
	GAMEPROTO_EXEC_SYSTEM_ACTIVITY_ACK					                    =10031,
	GAMEPROTO_INVITE_FRIEND_TO_GAME_ACK					                    =10032,
	GAMEPROTO_GET_INVITED_FRIEND_ID_ACK					                    =10033,
	GAMEPROTO_UPDATE_LOG_INFO_ACK 						                    =10034,
	GAMEPROTO_SET_LOG_ACTIVATION_ACK					                    =10035,
	GAMEPROTO_SET_LOG_LOGIN_ACK							                    =10036,
	GAMEPROTO_SET_LOG_LOGOUT_ACK						                    =10037,
	GAMEPROTO_CHEK_ACCOUNT_ACK							                    =10038,
	GAMEPROTO_SWITCH_ACCOUNT_ACK						                    =10039,
	GAMEPROTO_CHECK_MAINTAIN_STATUS_ACK					                    =10040,
	GAMEPROTO_GET_ACTIVATION_REWARD_ACK                                     =10041,
	GAMEPROTO_SET_REJECT_ENERGY_STATUS_ACK				                    =10042,
	GAMEPROTO_GET_LOGIN_RECORD_ACK						                    =10043,
	GAMEPROTO_TAKE_LOGIN_REWARD_ACK						                    =10044,
	GAMEPROTO_GET_STRANGER_TO_CONTINUE_ACK				                    =10045,
	GAMEPROTO_CONFIRM_TO_MAKE_FRIEND_ACK				                    =10046,
	GAMEPROTO_CANCEL_TO_MAKE_FRIEND_ACK					                    =10047,
	GAMEPROTO_REFRESH_ADD_FRIEND_BONUS_ACK				                    =10048,
	GAMEPROTO_GET_VERSION_INFO_ACK						                    =10049,
	GAMEPROTO_GET_TITLE_MISSION_INFO_ACK				                    =10050,
	GAMEPROTO_INIT_TITLE_MISSION_ACK					                    =10051,
	GAMEPROTO_UNLOCK_TITLE_MISSION_ACK					                    =10052,
	GAMEPROTO_PASS_TITLE_MISSION_ACK					                    =10053,
	GAMEPROTO_TAKE_EVERYDAY_TASK_REWARD_ACK				                    =10054,
	GAMEPROTO_START_GAME_ACK							                    =10055,
	GAMEPROTO_FINISH_GAME_ACK							                    =10056,
	GAMEPROTO_OPEN_MIRACLE_EGG_ACK						                    =10057,
	GAMEPROTO_BUY_SKILL_BALLS_ACK						                    =10058,
	GAMEPROTO_REFRESH_TITLE_BY_FAME_ACK					                    =10059,
	GAMEPROTO_TAKE_TITLE_EXAM_ACK						                    =10060,
	GAMEPROTO_FILL_HAMMER4_SWORD_LEVELUP_ACK			                    =10061,
	GAMEPROTO_FILL_ENERGY4_RUNNING_ACK				                        =10062,
	GAMEPROTO_OPERATE_NINJA_ACK						                        =10063,
    GAMEPROTO_OPERATE_SWORD_ACK						                        =10064,
	GAMEPROTO_PAY_CONTINUE_FEE_ACK                                          =10065,
	GAMEPROTO_UNLOCK_ARCHIMEDES_ACK                                         =10066,
	GAMEPROTO_SET_UDID_INFO_ACK                                             =10067,
    GAMEPROTO_OPERATE_NINJA2_ACK                                            =10068,
	GAMEPROTO_GET_ASSET_CARD_INFO_ACK                                       =10069,
	GAMEPROTO_TAKE_ASSET_CARD_BONUS_ACK                                     =10070,
	GAMEPROTO_GET_LINK_INFO_ACK                                             =10071,
	GAMEPROTO_SHARE_2_APPSTORE_REWARD_ACK                                   =10072,
    GAMEPROTO_FINISH_GAME2_ACK                                              =10073,
	GAMEPROTO_READ_SYSTEM_ACTIVITY_ACK                                      =10074,
    GAMEPROTO_TAKE_SYSTEM_ACTIVITY_REWARD_ACK                               =10075,
    GAMEPROTO_GETDRAGONFEEDINFO_ACK                                         =10076,
    GAMEPROTO_FEEDDRAGON_ACK                                                =10077,
    GAMEPROTO_GETDRAGONFEEDREWARD_ACK                                       =10078,
	GAMEPROTO_GETMEDALINFO_ACK 							                    =10079,
    GAMEPROTO_GETSERVERINFO_ACK 					                        =10080,
    GAMEPROTO_FINISHGAME3REQ_ACK                      	                    =10081,
	GAMEPROTO_GETPLAYERDOMAININFO_ACK			                            =10082,
    GAMEPROTO_SETPLAYERDOMAININFO_ACK                                       =10083,
    GAMEPROTO_GETPLAYERDOMAINRANKLIST_ACK                                   =10084,
    GAMEPROTO_GETPLAYERDOMAINRANK_ACK                                       =10085,
    GAMEPROTO_GETBESTPLAYERS_ACK                                     		=10086,
    GAMEPROTO_GETPLAYER_DOMAINRANKSTATUS_ACK 	                            =10087,
	GAMEPROTO_SHARE2SOCIALPLATFORM_ACK 								        =10088,
    GAMEPROTO_UNLOCKNINJA_ACK 										        =10089,
	GAMEPROTO_FINISHGAME_4_ACK 								                =10090,
	GAMEPROTO_GET_ROOKIE_MISSION_ACK 						                =10091,
    GAMEPROTO_TAKE_ROOKIE_MISSION_ACK 								        =10092,
	GAMEPROTO_GET_NINJA_SKININFO_ACK                                        =10093,
	GAMEPROTO_UNLOCK_NINJA_SKININFO_ACK                                     =10094,
	GAMEPROTO_PUTON_NINJA_SKININFO_ACK                                      =10095,
	GAMEPROTO_GET_SHOPPACKAGE_ACK                                           =10096,
	GAMEPROTO_BUY_SHOPPACKAGE_ACK                                           =10097,
	GAMEPROTO_OPERATE_DRAGON_ACK										    =10098,
	GAMEPROTO_TAKE_UPGRADE_BENIFIT_ACK										=10099,

    GAMEPROTO_GET_ALLPVP_WAITINGINFO_ACK                                    =10100,
    GAMEPROTO_GET_ONEPVP_WAITINGINFO_ACK                                    =10101,
    GAMEPROTO_GET_READYPVP_INFO_ACK                                         =10102,
    GAMEPROTO_MAKE_BILLOFPVP_ACK                                            =10103,
	
	/// <summary>
	/// 10104 pairs with GAMEPROTO_START_GAME_2_REQ (104) under the same 10000 offset.
	/// </summary>
	GAMEPROTO_START_GAME_2_ACK                                              =10104,
	
	
	//PVP专用消息回消息 
    //back
	GAMEPROTO_PVP_PLAYER_MATCH_ACK									        =10501,	//玩家请求匹配回消息
	GAMEPROTO_PVP_PLAYER_MATCH_CANCEL_ACK							        =10502,	//玩家取消匹配消息
	GAMEPROTO_PVP_COMPLETE_ACK										        =10503,	//玩家完成战斗回消息
	GAMEPROTO_PVP_GET_RESULT_LIST_ACK								        =10504,	//玩家获取对战记录列表回消息
	GAMEPROTO_PVP_GET_SPECIAL_RESULT_ACK							        =10505,	//玩家获取对战数据回消息
	GAMEPROTO_PVP_GET_DATA_ACK										        =10506,	//玩家获取个人竞技排位数据回消息（余量，当局剩余可以获得的积分，等级，奖励，重要返回）
	GAMEPROTO_PVP_FORCE_CHECK_ACK									        =10507,	//玩家强制进入结算（某些特定场合完成战斗请求，继而开启跨场景强制场景）
	GAMEPROTO_LOTTERY_ACK											        =10508,	//玩家抽奖
    GAMEPROTO_BUY_FISH_GIFT_PACK_ACK						                =10509,	//购买100钻=1499鱼钻费
	GAMEPROTO_GET_RANDOM_EXCHANGE_LIST_ACK                                  =10510,	//兑换的满减礼品随机
	GAMEPROTO_EXCHANGE_ITEM_APPLY_ACK                                       =10511,	//兑换请求
	GAMEPROTO_PUTON_NEW_EQUIPMENT_ACK                                       =10512,	//换新装备
	GAMEPROTO_WEAPON_STRENGTHEN_ACK                                         =10513,	//装备强化
	GAMEPROTO_WEAPON_ADVANCED_ACK                                           =10514,	//装备进阶
    GAMEPROTO_GET_PLAYER_WEAPON_LIST_ACK                                    =10515,	//玩家装备列表
	GAMEPROTO_PLAYER_WEAPON_LOTTERLY_ACK                                    =10516,	//抽装备
	GAMEPROTO_GET_GAME_ITEMS_LIST_ACK                                       =10517,	//游戏道具列表和数量
	GAMEPROTO_GET_WEAPONLOTTERY_TIMES_ACK                                   =10518,	//装备抽奖次数
	GAMEPROTO_PLAYER_BAT_RECVAWARD_ACK										=10520, //排位赛领取每周的和每台的奖励
	GAMEPROTO_VIEW_PLAYER_ROLEINFO_ACK										=10521,  //获取玩家数据
}


//登录验证协议ID
enum PlatformLoginProtoId
{
	/// <summary>
	/// This table pairs IDs differently from GameProtoID: each request is odd and its reply is the
	/// next number, so 25001 pairs with 25002 and 25003 with 25004. The enum has no access
	/// modifier, so it is internal.
	/// </summary>
	PLATFORM_LOGIN_PROTO_START											= 25000,//登录功能模块起始ID,编写功能模块协议时请定义一个类似的PROTO_START作为起始ID，不可重复
	PLAT_LOGIN_REFRESH_TOKEN_ACCESS_REQ									= 25001,//使用刷新码获取新的accesstoken
	PLAT_LOGIN_REFRESH_TOKEN_ACCESS_ACK									= 25002,
	PLAT_LOGIN_OAUTH_CODE_ACCESS_REQ									= 25003,//使用授权码获取新的accesstoken
	PLAT_LOGIN_OAUTH_CODE_ACCESS_ACK									= 25004,
}

#endregion


#region----------Callback------------
/// <summary>
/// 截屏回调
/// </summary>
/// <param name="eventRequestType">Event request type.</param>
public delegate void OnCaptureScreenEvent(CaptureScreenRequestType eventRequestType);

/// <summary>
/// 发送消息回调
/// </summary>
/// <param name="sourceGuyInfo">Source guy info.</param>
/// <param name="code">Code.</param>
/// <param name="descrp">Descrp.</param>
public delegate void OnCompleteSendMessage(CSSocialGuyInfo sourceGuyInfo, int code, string descrp);

/// <summary>
/// 发送消息回调（频道内）
/// </summary>
/// <param name="sourceGuyId">Source guy identifier.</param>
/// <param name="code">Code.</param>
/// <param name="descrp">Descrp.</param>
public delegate void OnCompleteSendChannelMessage(string sourceGuyId,int code,string descrp);

/// <summary>
/// 支付回调
/// </summary>
/// <param name="payStatus">Pay status.</param>
/// <param name="descrp">Descrp.</param>
public delegate void OnEventPayNativeCallback(CCChannelPayStatus payStatus,string descrp);


/// <summary>
/// 登录情况回调
/// </summary>
/// <param name="loginStatus">Login status.</param>
/// <param name="descrp">Descrp.</param>
public delegate void OnLoginProgressCallBack(CCChannelLoginStatus loginStatus,string descrp);

/// <summary>
/// 登出完成回调
/// </summary>
public delegate void OnLogoutOver();
#endregion

#region----------AndroidCallback------------

/// <summary>
/// Callbacks a channel plugin implementation must provide, all seven of them. Login, logout and
/// order results arrive as an int code plus a string, and the account, friend, invitee and apply
/// results as a single string. Any parsing of those strings falls to the implementer.
/// </summary>
public interface IChannelAndroidCallbackPlugin
{
	/// <summary>
	/// 登录完成回调.
	/// </summary>
	/// <param name="code">Code.</param>
	/// <param name="msg">Message.</param>
	void onLoginDone(int code, string msg);

	/// <summary>
	/// 登出完成回调
	/// </summary>
	/// <param name="code">Code.</param>
	/// <param name="msg">Message.</param>
	void onLogoutDone(int code,string msg);

	/// <summary>
	/// 普通支付完成
	/// </summary>
	/// <param name="code">Code.</param>
	/// <param name="jsonOrder">订单 data.</param>
	void onOrderCheck(int code, string jsonOrder);

	/// <summary>
	/// 查询自己账号回调
	/// </summary>
	/// <param name="json_msg">Json message.</param>
	void OnQueryMyAccountFinished(string json_msg);

	/// <summary>
	/// 好友列表返回
	/// </summary>
	/// <param name="json_msg">Json message.</param>
	void OnQueryFriendListFinished(string json_msg);

	/// <summary>
	/// 查询可邀请列表
	/// </summary>
	/// <param name="json_msg">Json message.</param>
	void OnQueryAvailablesInviteesFinished(string json_msg);

	/// <summary>
	/// 好友回调
	/// </summary>
	/// <param name="json_msg">Json message.</param>
	void OnApplyFriendFinished(string json_msg);
}
#endregion

#region----------Ninja------------

/// <summary>
/// As a struct, PvpBattleInfo is copied on assignment and when read from a List, so changing a
/// field on a copy leaves the stored value unchanged.
/// </summary>
public struct PvpBattleInfo
{
	/// <summary>
	/// data is itself a struct, so it is copied together with the PvpBattleInfo that holds it.
	/// </summary>
	public PlayerUIinfoData data;
	public bool isPlayer;
	public int  AIid;
	public float hp;
	public int  lastRank;
}


public struct PlayerUIinfoData
{
	public string	 headId;
	public string	 ninjaName;
	public bool		 isLninja;
}
/// <summary>
/// The reward count is kept as a string, like the item, so arithmetic on it needs a parse such as
/// int.Parse first.
/// </summary>
public struct PvpWinData
{
	public bool win;
	public string rewardItem;
	public string rewardItemNum;
}
#endregion

#region------------PublishChannelType---------



/// <summary>
/// 发行渠道类型
/// </summary>
public enum PublishChannelTypes
{
	/// <summary>
	/// Channel_Unknow (0) is the default; values are explicit and contiguous from 0 to 31.
	/// </summary>
	Channel_Unknow	    =	0,					//未知渠道
	Channel_Appstore	=	1,					//appstore官方商店
	Channel_Netease	    =	2,					//网易正式渠道
	Channel_91		    =	3,					//91助手渠道
	Channel_Tongbutui  =	4,					//同步推
	Channel_PP	   		=	5,					//PP助手
	Channel_Kuaiyong	=	6,					//快用
	Channel_UC	        =	7,					//UC(UC应用商店)
	Channel_Dangle	    =	8,					//当乐
	Channel_Duoku	    =	9,					//无限玩
	Channel_Wandoujia	=	10,					//豌豆荚
	Channel_Xiaomi	    =	11,					//小米
	Channel_360	        =	12,					//360手机助手
	Channel_Yixin	    =	13,					//易信
	Channel_Oppo	    =	14,					//Oppo应用商店
	Channel_Egame	    =	15,					//Egame
	Channel_Lenovo	    =	16,					//联想乐商店
	Channel_Meizu	    =	17,					//魅族应用商店
	Channel_Vivo	    =	18,					//vivo应用商店
	Channel_Huawei	    =	19,					//华为应用商店
	Channel_Meizu_sdk	=	20,					//制作供魅族sdk用的apk
	Channel_Meizu_self  =   21,					//制作魅族自家的apk
	Channel_Meizu_37	=   22,					//制作魅族37玩的apk
	Channel_duandai		=   23,					//首次验证短代
	Channel_SMS_play_telecom = 24,				//短代-爱贝-玩游戏平台电信
	Channel_SMS_Wo_app		 = 25,				//短代-爱贝-独家直接下载      回抽
	Channel_SMS_MM_10086	 = 26,				//短代-和讯
	Channel_IOS_JailBreak_25pp	 = 27,			//越狱渠道
	Channel_IOS_JailBreak_91	 = 28,			//越狱渠道-91
	Channel_IOS_JailBreak_kuaiyong = 29,		//越狱渠道-快用
	Channel_IOS_JailBreak_tongbutui= 30, 		//越狱渠道-同步推
	Channel_Flyme = 31,							//魅族flyme版    “魅族40关” 渠道为2和3，品牌售后渠道为1
} 


#endregion

#region--------------服务器类型-------------
/// <summary>
/// Members take implicit values 0 to 7 in declaration order, so inserting one in the middle
/// renumbers every later server type.
/// </summary>
public enum ServerType
{
	OurServer,							//我方的服务器
	Developer,							//开发人员调试服务器
	TheirQA,							//第三方QA测试服务器
	Distribution,						//线上已经发布服务器
	AppleCheck,							//苹果审核服务器（过审核之前是9999，过审核之后是正式服）
	AndroidCheck,						//安卓审核服务器（备用）
	SpecialServer,						//特殊渠道服务器
	SimulateServer						//游戏模拟服务器
}
#endregion


#region----------TradeType------------
//交易状态
public enum TradingState
{
	/// <summary>
	/// Implicit values 0 to 5 in declaration order; Trading_Preparing is the default.
	/// </summary>
	Trading_Preparing,
	Trading_Validating,
	Trading_Paying,
	Trading_Success,
	Trading_Failed,
	Trading_NeedRetry
}
#endregion
#region----------DragonPvp------------
public enum PlayGameMode
{
    /// <summary>
    /// Classic and Normal below alias Classicality (0), so default(PlayGameMode) is Classicality
    /// and the three names are equal values.
    /// </summary>
    Classicality			= 0,//经典模式
    Speed					= 1,//速度模式
    Purgatory				= 2,//炼狱模式
    Classic					= Classicality,
    Normal					= Classicality,
}
#endregion

#region------------IOS of OS----------
/// <summary>
/// 操作系统类型
/// </summary>
public enum OSTYPE
{
    /// <summary>
    /// Only COMMON_OS is explicit; the rest count up from it: IOS_OS is 1, ANDROID_OS 2, TIMER_GIFT
    /// 3 and PRESTIGE_GIFT 4.
    /// </summary>
    COMMON_OS = 0,
    IOS_OS,
    ANDROID_OS,
    // The gift source kinds GiftData.ostype holds (CSLimitGift.cs), numbered after the OS kinds.
    TIMER_GIFT,
    PRESTIGE_GIFT
}
#endregion

#region---------反射教学使用的补充类

/// <summary>
/// Copying the struct copies its two floats, but the two arrays are references, so every copy
/// shares and sees changes to the same array contents.
/// </summary>
[Serializable]
public struct ProbabilityTable
{
    public float ranStartTime;
    public float ranEndTime;
    public int[] probabilitys;
    public int[] returnNum;
}

/// <summary>
/// isScesses is an int, not a bool. itemlist is an array reference, so copies of the struct share
/// it.
/// </summary>
public struct RankCurrentRewardInfo
{
	public int isScesses;
	public int rank;
	public RankRewardInfoItem[] itemlist;
}
/// <summary>
/// Same shape as RankCurrentRewardInfo plus hadReward, which is also an int rather than a bool.
/// </summary>
public struct RankMyRewardInfo
{
	public int isScesses;
	public int hadReward;
	public int rank;
	public RankRewardInfoItem[] itemlist;
}
#endregion
