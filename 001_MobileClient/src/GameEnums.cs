public enum GameMode
{
    Normal,
    Battle,
    RealTimePVP,
    Tutorial,
    // The plain run under the names CSNinja.FriendsAndItems.cs and CSNinja.ContinueAndFinish.cs use: a Normal run pays and reports like Battle.
    Amuse = Normal,
    Ordinary = Normal
}

public enum EnemyType
{
    Ball,
    FlyBamBoo,
    Spider,
    Bat,
    Blade,
    GroundBamboo,
    Dart,
    Magma,
    Shackle,
    Hammer,
    Dog,
    Boomerang,
    Gear
}

// Slots of CSNinja's item counters, in the order FinishGame4 reports them (wind is Boost, sword 0 is WuMingDao).
public enum DictionarySkillTime
{
    OpenRush = 0,
    Scroll = 1,
    Thunder = 2,
    Fire = 3,
    Boost = 4,
    Magnet = 5,
    Water = 6,
    WuMingDao = 7,
    BingJian = 8,
    LieYanDao = 9,
    YiLeiJian = 10,
    GuangJian = 11,
    LongHaoBi = 12,
    FanZunJian = 13,
    Iphone20 = 14,
    MoYanDao = 15,
    HeiFengJian = 16,
    FengMoJian = 17,
    ShuiJian = 18
}

public enum DragonName
{
    Nothing = 0,
    BlackDragon = 1,
    GreenDragon = 2,
    CuteDragon = 3,
    Phenix = 4,
    Satan = 5
}

public enum DMType
{
    Distance = 0,
    Score = 1,
    Enemy = 2,
    Friend = 3,
    Coin = 4,
    SkillBall = 5,
    RideDragonCount = 6,
    UseContinueCount = 7,
    DeathTime = 8,
    RollingTime = 9,
    KillBatCount = 10,
    UseToiletPaper = 11,
    // FinishGame4 sends this slot as the run's count of dragon flights (_flyCount).
    FlyTime = RideDragonCount
}

public enum DMState
{
    WaitForNormal,
    NormalReward,
    Completed
}

// Server activity kinds; ActivityUnit accepts SignUp..CashCricular, so those two stay first and last.
public enum ActivityType
{
    SignUp = 0,
    Loading,
    Distance_Single,
    Distance_Total,
    LevelUp,
    FeedDragon,
    FillEnergy,
    ShareForYXWX,
    PurchaseEvent,
    CashCricular
}

public enum ElementS
{
    // Null is -1, outside the kinds 0..18 that CSElementPar.titles and the editor buttons index.
    Null = -1,
    Coin = 0,
    BounsSignal,
    BigCoin,
    TTQ,
    FlyBamboo,
    Spider,
    Bat,
    Knife,
    Bamboo,
    SkillBall,
    Skeleton,
    Dart,
    Hedgehog,
    Magma,
    Shackle,
    Hammer,
    Dog,
    Boomerang,
    Gear
}

// Title thresholds of the free continues (CSNinja.CollisionsAndDeath.cs), on the title-exam ladder ZhongRen, ShangRen, KuangRen.
public static class TitleKind
{
    public const TitleName Grade_3 = TitleName.ZhongRen;
    public const TitleName Master = TitleName.ShangRen;
    public const TitleName Conqueror = TitleName.KuangRen;
}

public enum AppChannel
{
}

public enum CCChannelPayStatus
{
    // PayStatus_Unknow is 0, so a status never set reads as unknown, never as paid.
    PayStatus_Unknow = 0,
    PayStatus_PaySuccess,
    PayStatus_PayWaitingSuccess,
    PayStatus_PayFail,
    PayStatus_PayCancel,
    PayStatus_NetworkError,
    PayStatus_GenTradeFail,
    PayStatus_Unsupport,
    PayStatus_ShowContinueWaitTips
}

public enum CCChannelLoginStatus
{
    Status_OK,
    Status_Failed,
    Status_NetworkError,
    Status_AuthUserCancel,
    Status_AuthUserDenied,
    Status_WebAuthCancel,
    Status_ValidateFailFromGAS,
    Status_DateTimeWrong,
    Status_AppNotInstalled,
    Status_AppNotSupported
}

public enum CaptureScreenRequestType
{
    CSRT_None,
    CSRT_ShareToFriendSession,
    CSRT_ShareToFrientCircleSession,
    CSRT_ShareToFriendSessionWX,
    CSRT_ShareToFrientCircleSessionWX
}

// Gift tabs in the order of CSLimitGift.STDescribe and CSTimerLimitGift_Data's four slots.
public enum LIMIT_GIFT_BUTTON_TIMER
{
    ACTIVITY_GIFT = 0,
    TIMER_GIFT = 1,
    MARK_GIFT = 2,
    PRESTIGE_GIFT = 3,
    MAX = 4
}

// In the order of the flavour lines StrWordsInDragonControl[9..15].
public enum EnumDragonRewardInfo
{
    E_ACC_RUSH = 0,
    E_SCROLL,
    E_WIND,
    E_FIRE,
    E_FEATHER,
    E_FISH,
    E_IRON,
    E_MAX
}

public enum RewardTypeInUse
{
    Jade = TreasureName.Jade,
    Coin = TreasureName.Coin,
    AccRush = TreasureName.OpenRush,
    Scroll = TreasureName.Scroll,
    Thunder = TreasureName.Thunder,
    Fire = TreasureName.Fire,
    Wind = TreasureName.Wind,
    Iron = TreasureName.Hammer_Iron
}

// The leave-the-run state of CSWindBullet.cs, as GameState's other names for it.
public static class EGameState
{
    public const GameState Fail = GameState.GameMenu;
}

// Head animation indexes of CSNinja.PlayNinjaHeadAnim: 1 is the pickup face that goes back to normal after the given time.
public static class NinjaHeadVariousAnimName
{
    public const int quxiaoshougongji = 1;
}

// Camera slots of UIManager.ReplaceCamera; the sibling views BanDialogView and BanEvoluteFXView use slot 0.
public static class UIOrder
{
    public const int HorizontalOrder = 0;
}

public enum DialogType
{
    NotNetAfterMaintenance
}

namespace Utils
{
    // 2 is the one activity type MessageSystem.AddAmount reports to the server.
    public enum MessageDrivenType
    {
        ShareToSocialMedia = 2
    }
}
