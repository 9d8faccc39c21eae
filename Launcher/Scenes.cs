// The start: plays the host's (Unity's) part and no more: the two scenes the game names, as the editor would have saved them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Launcher
{
    /// <summary>
    /// Scenes are engine data: "Loading" and "Game" are built here as the root objects with the
    /// game's components the code expects to find in them, with the inspector values that point
    /// the game at this machine. Each object is built inactive, its fields are set, then it is
    /// activated, so the values are in place before Awake (as Unity loads a scene).
    /// </summary>
    public class Scenes
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>How deep placeholders of placeholders go (a wired label inside a wired panel ...).</summary>
        public const int PlaceholderDepth = 3;

        /// <summary>
        /// How many blank entries an empty array or list of scene objects gets (the code indexes them
        /// by ninja, dragon, item, menu ...: more than any of those counts).
        /// </summary>
        public const int PlaceholderCount = 20;

        /// <summary>
        /// The editor's objects that carry more than the field's own type: the code asks these for
        /// another component (GetComponent) or for the renderer of a kind it sets up. Keyed
        /// "Component.field"; the blank object made for that field gets these components too.
        /// </summary>
        public static readonly Dictionary<string, Type[]> Carries = new Dictionary<string, Type[]>
        {
            { "CSNinja.theSelectedTrailRender", new[] { typeof(TrailRenderer) } },
            { "CSNinja.TrLines", new[] { typeof(CSLineMove) } },
            { "CSNinja.TrGameUI", new[] { typeof(CSOnEnable) } },
            // The run's pre-run item buttons show with their container's animation.
            { "CSNinja.ObjOpenBtnContainer", new[] { typeof(CSOnEnable) } },
            // The shop, the settings (with the nickname dialog) and the share screen: prefabs the code copies.
            { "CSBtnManager.ObjBuyDialog", new[] { typeof(CSBuyDialog) } },
            { "CSBtnManager.ObjSetting", new[] { typeof(CSSetting) } },
            { "CSSetting.ObjNameNinja", new[] { typeof(CSNameNinja) } },
            // The first login's nickname dialog: the same prefab, copied by the login pop-ups.
            { "CSNinja.ObjNameNinja", new[] { typeof(CSNameNinja) } },
            // The seven-day login reward, copied by the login pop-ups after the nickname.
            { "CSNinja.Obj7DaysReward", new[] { typeof(CS7DaysReward) } },
            // The SDK sign-in's dialogs: the signed-in account plays here already / takes the guest's data.
            { "CSNinja.ObjChangeToYixin", new[] { typeof(CSChangeToYixinDialog) } },
            { "CSNinja.ObjTransferGuestToYixin", new[] { typeof(CSTransferGuestToYixin) } },
            { "CSNinja.ObjShareForFriend", new[] { typeof(CSShareLogic) } },
            // The gear menus: the character, dragon and weapon panels are prefabs the code copies and asks for their screen.
            { "CSBtnManager.ObjCharacter", new[] { typeof(CSCharacterControl) } },
            { "CSBtnManager.ObjDragon", new[] { typeof(CSDragonControl) } },
            { "CSCharacterControl.ObjCharacterWeapon", new[] { typeof(CSCharacterWeapon) } },
            { "CSCharacterControl.ObjCharacterDetail", new[] { typeof(CSCharacterDetail) } },
            { "CSCharacterControl.TrSkillProgress", new[] { typeof(CSSkillProgress) } },
            // What a panel copies to say what is lacking or refused: a skin's missing items, the "not enough" dialog,
            // a dragon's missing food or evolve material, its level too low; and the messaging service's sign-in page.
            { "CSCharacterControl.ObjLackMaterial", new[] { typeof(CSCharacterLackMaterial) } },
            { "CSCharacterControl.ObjQuickLooking", new[] { typeof(CSUnlockArchimedes) } },
            { "CSBtnManager.ObjDialog", new[] { typeof(CSDialog) } },
            { "CSDragonControl.TipDlg", new[] { typeof(BeastLackMaterialProcess) } },
            { "CSDragonControl.ObjLackMaterial", new[] { typeof(DragonEvolveHint) } },
            { "CSBtnManager.ObjPurchasedHint", new[] { typeof(CSPurchasedHint) } },
            // The weapon panels' scroll lists: each shows through a UI camera of its own and copies an icon per weapon.
            { "ScrollList.uiCamera", new[] { typeof(RedUICamera) } },
            { "BanWeaponSystemScroll.prefab_Cube", new[] { typeof(BanWeaponIcon) } },
            { "BanWeaponUpgradeScroll.prefab_Cube", new[] { typeof(BanWeaponIcon) } },
            { "BanWeaponUpgrade.prefab_BigIcon", new[] { typeof(BanWeaponIcon) } },
            { "BanWeaponUpgrade.go_BtnUpgrade", new[] { typeof(BoxCollider) } },
            { "BanWeaponEvoluteScroll.prefab_Cube", new[] { typeof(BanWeaponIcon) } },
            { "BanWeaponEvolute.prefab_BigIcon", new[] { typeof(BanWeaponIcon) } },
            { "CSCharacterWeapon.TrStars", new[] { typeof(CSWeaponStars) } },
            { "CSCharacterWeapon.SLWeaponList", new[] { typeof(BoxCollider) } },
            { "SLWeaponList/ItemPrefab", new[] { typeof(CSCharacterWeaponCell) } },
            { "CSCharacterWeaponCell.TrStars", new[] { typeof(CSWeaponStars) } },
            { "CSDragonControl.ObjReward", new[] { typeof(CSRewardDialog) } },
            { "CSRewardDialog.ObjRewardTreasure", new[] { typeof(CSRewardTreasure) } },
            { "CSRewardDialog.ObjRewardWeapon", new[] { typeof(CSRewardWeapon) } },
            { "BanUIController.prefab_WeaponSystem", new[] { typeof(BanWeaponSystem) } },
            { "BanUIController.prefab_WeaponUpgrade", new[] { typeof(BanWeaponUpgrade) } },
            { "BanUIController.prefab_WeaponEvolute", new[] { typeof(BanWeaponEvolute) } },
            { "BanUIController.prefab_DialogView", new[] { typeof(BanDialogView) } },
            { "BanUIController.prefab_WeaponInfoView", new[] { typeof(BanWeaponInfoView) } },
            { "BanUIController.prefab_EvoluteFXView", new[] { typeof(BanEvoluteFXView) } },
            { "CSLineMove.parBG0", new[] { typeof(CSParBG0) } },
            // The end object is also the copy a ghost ("YH") is made of, asked for its bat script (InitGhost9);
            // the script is saved switched off (Dressed), so the end object stays an end object.
            { "CSEnemyInit.ObjEndObject", new[] { typeof(CSEndObject), typeof(CSEnemy_bat) } },
            // A tutorial level's hint mark: the box the running ninja meets carries the hint it reads.
            { "CSEnemyInit.ObjTutorialHint", new[] { typeof(CSEndObject), typeof(BoxCollider) } },
            // The run's things: each prefab CSEnemyInit copies carries its script (and the box that meets the ninja).
            { "CSEnemyInit.ObjCoin", new[] { typeof(CSCoin), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjBigCoin", new[] { typeof(CSCoin), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjBlade", new[] { typeof(CSEnemy_Blade), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjBat", new[] { typeof(CSEnemy_bat), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjGroundBamboo", new[] { typeof(CSBamboo), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjFlyBamboo", new[] { typeof(CSEnemy_flyBamAim), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjBall", new[] { typeof(CSEnemy_Ball), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjSpider", new[] { typeof(CSEnemy_Spider), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjDart", new[] { typeof(CSEnemy_dart), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjCiWei", new[] { typeof(CSCiWei), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjRoadBone", new[] { typeof(CSEnemy_RoadBone), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjMagma", new[] { typeof(Enemy_Magma), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjHammer", new[] { typeof(Enemy_Hammer), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjBoomerang", new[] { typeof(Enemy_Boomerang), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjGear", new[] { typeof(Enemy_Gear), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjHorn", new[] { typeof(CSI_horn), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjSkill", new[] { typeof(CSItem_useful), typeof(BoxCollider) } },
            // The level's skill item of type 5 is a big coin (CSEnemyInit.initSkillBall sets it up as a CSCoin).
            { "CSEnemyInit.ObjSkill4", new[] { typeof(CSCoin), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjToiletPaper", new[] { typeof(CSItem_useful), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjUpgradeTool", new[] { typeof(CSItem_useful), typeof(BoxCollider) } },
            { "CSEnemyInit.TrDistanceMark", new[] { typeof(CSOnEnable) } },
            // The rush's speed lines, the score a kill shows, the results board.
            { "CSNinja.ObjParLine", new[] { typeof(ParticleSystem) } },
            { "CSNinja.EnemyToScore", new[] { typeof(CSEnemyToScore) } },
            { "CSNinja.p_coinTrail", new[] { typeof(CSCoin_Trail) } },
            { "CSNinja.TrFinalBoard", new[] { typeof(CSOnEnable) } },
            // The results board's note of who carried the run on after a continue.
            { "CSNinja.ObjContinueInfo", new[] { typeof(CSContinueInfo) } },
            { "CSNinja.ObjGameCharacter", new[] { typeof(CSReuseablePicture) } },
            { "CSCallBackEvent.TrNetConnectedBoard", new[] { typeof(CSOnEnable) } },
            // The speed mode's unlock and opening screens and the purgatory entrance: prefabs the menu copies.
            { "CSBtnManager.ObjUnlockSpeedMode", new[] { typeof(CSUnlockSpeedMode) } },
            { "CSBtnManager.ObjOpenSpeedMode", new[] { typeof(CSUnlockSpeedMode) } },
            { "CSBtnManager.ObjPurgatoryModeEntrance", new[] { typeof(FristEnterPurgatoryMode) } },
            { "CSNinja.Transporter", new[] { typeof(CSDragonMove) } },
            { "CSEnemy_bat.ObjBat", new[] { typeof(PackedSprite) } },
            { "CSEnemy_Blade.ObjBlade1", new[] { typeof(PackedSprite) } },
            { "CSEnemy_Blade.ObjBlade2", new[] { typeof(PackedSprite) } },
            { "CSEnemy_Blade.ObjBlade3", new[] { typeof(PackedSprite) } },
            { "CSCoin.p_coinTrail", new[] { typeof(CSCoin_Trail) } },
            { "CSNinja.ObjScoreDetail", new[] { typeof(CSScoreDetail) } },
            { "CSNinja.ObjPressRight", new[] { typeof(PackedSprite) } },
            { "CSSkillNameControl.TrSkillName", new[] { typeof(PackedSprite) } },
            // The dragon's ride through the clouds between two scenes.
            { "CSNinja.ObjCloud", new[] { typeof(CSCloudControl), typeof(CSOnEnable) } },
            { "CSCloudControl.ObjCloud", new[] { typeof(CSCloudMove) } },
            // The ninja's guards: the blade ring after a continue and the shields.
            { "CSNinja.ZhenYuan", new[] { typeof(CSFollowPos), typeof(CSBlade_WuMingDao), typeof(ParticleEmitter) } },
            { "CSNinja.protectExp", new[] { typeof(CSClearScreen) } },
            { "CSNinja.protectShield", new[] { typeof(CSFollowPos), typeof(CSProShield) } },
            { "CSNinja.protectShield_gold", new[] { typeof(CSFollowPos), typeof(CSProShield) } },
            { "CSNinja.ObjHornCD", new[] { typeof(CSChangeBGCD) } },
            { "CSScoreDetail.TrNinjaLevel", new[] { typeof(CSProgress) } },
            { "CSNinja.ObjContinueLogic", new[] { typeof(CSContinueNinjaLogic) } },
            { "CSNinja.ObjClearScreen", new[] { typeof(CSClearScreen) } },
            { "CSNinja.ObjClearScreen_Fire", new[] { typeof(CSClearScreen) } },
            { "CSNinja.ObjClearScreen_Fire_Blue", new[] { typeof(CSClearScreen) } },
            { "CSNinja.ObjWaterBladeClear", new[] { typeof(CSClearScreen) } },
            // The social menus: the inbox and its list, the friend list.
            { "CSBtnManager.ObjMessage", new[] { typeof(CSMsgControl) } },
            { "CSMsgControl.SLMsg", new[] { typeof(BoxCollider) } },
            { "CSMsgControl.ObjReward", new[] { typeof(CSRewardDialog) } },
            { "CCScrollList.ItemPrefab", new[] { typeof(CCListItem) } },
            { "SLMsg/ItemPrefab", new[] { typeof(CSMsgUnit) } },
            { "CSNinja.SLFriendsList", new[] { typeof(BoxCollider) } },
            { "CSNinja.ObjAcceptEnergy", new[] { typeof(CSAcceptEnergy) } },
            { "SLFriendsList/ItemPrefab", new[] { typeof(CSFriend) } },
            { "CSFriend.TrYourTitle", new[] { typeof(CSTitleControl), typeof(UnityEngine.UI.Image) } },
            { "CSNinja.SLRankList", new[] { typeof(BoxCollider) } },
            { "SLRankList/ItemPrefab", new[] { typeof(CSFriend_Rank) } },
            { "CSFriend_Rank.TrYourTitle", new[] { typeof(CSTitleControl), typeof(UnityEngine.UI.Image) } },
            { "CSNinja.TrFriendNinja", new[] { typeof(CSNinjaCustomer) } },
            { "CSNinja.Anim_FriendNinja", new[] { typeof(CSNinjaCustomer) } },
            { "CSBtnManager.ObjAddFriend", new[] { typeof(CSAddFriend) } },
            { "CSAddFriend.SLYixinInvite", new[] { typeof(BoxCollider) } },
            { "SLYixinInvite/ItemPrefab", new[] { typeof(CSFriend_Invite) } },
            { "CSBtnManager.ObjNinjaWarsInterface", new[] { typeof(CSNinjaWarsInterface) } },
            { "CSNinjaWarsInterface.SLArea", new[] { typeof(BoxCollider) } },
            { "SLArea/ItemPrefab", new[] { typeof(CSFriend_Country) } },
            { "CSFriend_Country.TrYourTitle", new[] { typeof(CSTitleControl), typeof(UnityEngine.UI.Image) } },
            { "CSFriend_CountryBest.TrYourTitle", new[] { typeof(CSTitleControl), typeof(UnityEngine.UI.Image) } },
            { "CSNinjaWarsInterface.SLCountryBest", new[] { typeof(BoxCollider) } },
            { "SLCountryBest/ItemPrefab", new[] { typeof(CSFriend_CountryBest) } },
            { "CSNinjaWarsInterface.ObjNinjaWarChoose", new[] { typeof(CSNinjaWarsChoose) } },
            { "CSNinjaWarsInterface.ObjNinjaWarError", new[] { typeof(CsNinjaWarError) } },
            { "CSBtnManager.ObjNinjaWars", new[] { typeof(CSNinjaWars) } },
            { "CSBtnManager.ObjNinjawarRankRewardTable", new[] { typeof(RankRewardTable) } },
            // A finished week's rank reward screen, copied by the login pop-ups (125).
            { "NinWarDataManager.myRankRward", new[] { typeof(NinwarShowMyReward) } },
            { "CSNinjaWarsInterface.ObjNinjaWarResult", new[] { typeof(NinjaWarResult) } },
            { "NinjaWarResult.TrMyTitle", new[] { typeof(CSTitleControl), typeof(UnityEngine.UI.Image) } },
            { "NinjaWarResult.TrCoTitle", new[] { typeof(CSTitleControl), typeof(UnityEngine.UI.Image) } },
            { "CSNinjaWars.ObjNinjaWarError", new[] { typeof(CsNinjaWarError) } },
            // The war's end screen a battle run's return to the menu copies: it waits for both runs, then copies the war result.
            { "CSBtnManager.ObjNinjaWarsEnd", new[] { typeof(CSNinjaWarEnd) } },
            { "CSNinjaWarEnd.ObjNinjaWarResult", new[] { typeof(NinjaWarResult) } },
            { "CSNinjaWarEnd.TrMyTitle", new[] { typeof(CSTitleControl), typeof(UnityEngine.UI.Image) } },
            { "CSNinjaWarEnd.TrCoTitle", new[] { typeof(CSTitleControl), typeof(UnityEngine.UI.Image) } },
            // A jade-paid win's reward screen, copied from the war result's reward button.
            { "NinjaWarResult.jadereward", new[] { typeof(BattleWinReward) } },
            { "CSNinjaWars.TrMyTitle", new[] { typeof(CSTitleControl), typeof(UnityEngine.UI.Image) } },
            { "CSNinjaWars.TrCoTitle", new[] { typeof(CSTitleControl), typeof(UnityEngine.UI.Image) } },
            { "CSNinja.ObjNewFriendWindow", new[] { typeof(CSFriendWindow) } },
            { "CSFriendWindow.FriendCharList", new[] { typeof(BoxCollider) } },
            { "FriendCharList/ItemPrefab", new[] { typeof(FriendWindowDetail) } },
            // The fish lottery: its screen, the result and error panels it copies, the exchange slots and the five-draw offer.
            { "CSBtnManager.ObjLotteryInterface", new[] { typeof(CSLottery) } },
            { "CSLottery.ObjLotteryResult", new[] { typeof(CSLotteryResult) } },
            { "CSLottery.ObjExchangeResult", new[] { typeof(CSLotteryResult) } },
            { "CSLotteryResult.Obj10LotterReward", new[] { typeof(CS10LotterRewardItem) } },
            { "CSBtnManager.ObjBuyFishDialog", new[] { typeof(CSBuyCoin) } },
            { "CSLottery.ObjNinjaWarError", new[] { typeof(CsNinjaWarError) } },
            { "CSLottery.ObjExchangeFishByMaterial", new[] { typeof(ExchangeFishByMaterial) } },
            { "CSLottery.ExchangeRewardList", new[] { typeof(CSExchangeItemList) } },
            { "CSLottery.BtnLottery5", new[] { typeof(UnityEngine.UI.Button) } },
            { "CSLottery.LimitTimeText", new[] { typeof(UnityEngine.UI.Text) } },
            { "CSLottery.LimitItemPic", new[] { typeof(UnityEngine.UI.Image) } },
            { "CSLottery.LimitItemName", new[] { typeof(UnityEngine.UI.RawImage) } },
            { "ExchangeFishByMaterial.childItem", new[] { typeof(LotteryList) } },
            { "ExchangeFishByMaterial.gridObjTran", new[] { typeof(UnityEngine.UI.GridLayoutGroup) } },
            { "ExchangeFishByMaterial.ObjScrollRect", new[] { typeof(UnityEngine.UI.ScrollRect) } },
            { "ExchangeFishByMaterial.ObjExchangeResult", new[] { typeof(CSLotteryResult) } },
            // The treasure box and the daily missions.
            { "CSBtnManager.TrTreasureBox", new[] { typeof(CSOnEnable) } },
            { "CSBtnManager.p_DailyMission", new[] { typeof(CSDailyMission) } },
            { "CSBtnManager.p_buyEnergy", new[] { typeof(CSEnergyControl) } },
            { "CSBtnManager.ObjBuyCoin", new[] { typeof(CSBuyCoin) } },
            // The daily missions' progress bar, reward icon and activity list; the shop's first-exchange badge and purchase rewards; the limit gift's button and screen.
            { "CSDailyMission.TrMissionProgress", new[] { typeof(CSProgress) } },
            { "CSDailyMission.ObjReward", new[] { typeof(CSReuseablePicture) } },
            { "CSDailyMission.SLActivityList", new[] { typeof(BoxCollider) } },
            { "CSBuyDialog.ObjFirstChangeCoin", new[] { typeof(CSFirstChangeCoin) } },
            { "CSBuyDialog.ObjPurchasedJadeReward", new[] { typeof(CSPurchasedJadeReward) } },
            { "CSNinja.ObjLimitBtn", new[] { typeof(CSTimeLimitGift) } },
            { "CSTimeLimitGift.ObjLimitGiftInterface", new[] { typeof(CSLimitGift) } },
            { "CSLimitGift.ObjReward", new[] { typeof(CSRewardDialog) } },
            // The tutorial: its hint screen (copied for each tutorial run) with the first-pass and exam result panels, and the school with its two lists.
            { "CSNinja.ObjTutorial", new[] { typeof(CSTutorialHint), typeof(CSOnEnable) } },
            { "CSNinja.theShadow", new[] { typeof(CSNinjaShadowBehaviour) } },
            { "CSBtnManager.TrMenu", new[] { typeof(CSOnEnable) } },
            { "CSNinja.TrMenuTitle", new[] { typeof(CSTitleControl), typeof(UnityEngine.UI.Image) } },
            // The real-time match: the lobby's controller, its match panel, the rivals' trails.
            { "CSBtnManager.ObjRealTimePVPController", new[] { typeof(RealTimePVPController) } },
            { "RealTimePVPController.ObjMatchUI", new[] { typeof(MatchUI) } },
            { "Player.theSelectedTrailRender", new[] { typeof(TrailRenderer) } },
            { "CSNinja.TrLineChasePoint", new[] { typeof(PvpLineChase) } },
            { "CSBtnManager.ObjResume", new[] { typeof(CSOnEnable) } },
            { "CSTutorialHint.ObjFirstPassTutorial", new[] { typeof(CSFirstPassTutorial) } },
            { "CSTutorialHint.ObjTitleExamResult", new[] { typeof(CSTitleExamResult) } },
            { "CSTutorialHint.ObjRunningProgress", new[] { typeof(CSRunningProgress) } },
            { "CSBtnManager.ObjSchool", new[] { typeof(CSNinjaSchool) } },
            { "CSNinjaSchool.SLTitleMission", new[] { typeof(BoxCollider) } },
            { "CSNinjaSchool.SLTutorial", new[] { typeof(BoxCollider) } },
            { "SLTitleMission/ItemPrefab", new[] { typeof(CSTitleMission) } },
            { "SLTutorial/ItemPrefab", new[] { typeof(CSTutorialUnit) } },
            // What the code asks each other copied prefab's copy for (GetComponent): the share screens of the
            // lottery, ninja-war and real-time results and of a jade win's reward, the forced quit, the guest's
            // switch to the SDK from the limit gift, the panels' other dialogs and rows.
            { "CSLotteryResult.ObjShareFriend", new[] { typeof(CSShareLogic) } },
            { "NinjaWarResult.ObjShareFriend", new[] { typeof(CSShareLogic) } },
            { "NinjaPVPResult.ObjShareFriend", new[] { typeof(CSShareLogic) } },
            { "BattleWinReward.shareFriend", new[] { typeof(CSShareLogic) } },
            { "NinjaPVPResult.JadeReward", new[] { typeof(BattleWinReward) } },
            { "CSBtnManager.ObjForceQuit", new[] { typeof(CSForceQuit) } },
            { "CSLimitGift.ObjChangeToYixin", new[] { typeof(ChangeToYixin) } },
            { "CSDragonControl.ObjLowLevel", new[] { typeof(DragonEvolveHint) } },
            { "CSCharacterControl.ObjLackMaterial2", new[] { typeof(CSlackMaterial) } },
            { "CSFishGift.ObjExchangeResult", new[] { typeof(CSLotteryResult) } },
            { "CSWeaponLotteryResult.ObjWeaponLotteryItem", new[] { typeof(CSWeaponLotteryItem) } },
            { "CSBuyDialog.Obj_BtnMessagePay", new[] { typeof(UIButton), typeof(CSMessagePayUnit) } },
            { "BanAllWeaponScroll.prefab_Cube", new[] { typeof(BanWeaponIcon) } },
            { "CSNinja.ObjPassFriend", new[] { typeof(CSPassFriendLogic) } },
            { "CSNinja.ObjKillFriend", new[] { typeof(CSKillFriendAnim) } },
            { "CSNinja.ObjNewWeaponGuide", new[] { typeof(CSWeaponGuide) } },
            { "CSEnemyInit.ObjShackle", new[] { typeof(Enemy_Shackle), typeof(BoxCollider) } },
            { "CSEnemyInit.ObjDog", new[] { typeof(Enemy_Dog), typeof(BoxCollider) } },
            // The weapon and dragon skills' copies: each follows the ninja or flies with its script, and copies its parts.
            { "CSNinja.zhenYuanMonkey", new[] { typeof(CSFollowPos), typeof(CSBlade_WuMingDao), typeof(ParticleEmitter) } },
            { "CSNinja.ObjIceSword", new[] { typeof(CSFollowPos), typeof(CSIceSword) } },
            { "CSIceSword.ObjIceUnit", new[] { typeof(CSIceUnit) } },
            { "CSIceUnit.ObjIceHolder", new[] { typeof(CSFollowPos) } },
            { "CSNinja.ObjWaterBlade", new[] { typeof(CSFollowPos), typeof(IceRing) } },
            { "IceRing.ObjClearScreen", new[] { typeof(CSClearScreen) } },
            { "IceBladeController.ObjIceBlade", new[] { typeof(CSIceBlade) } },
            { "CSNinja.PreFireBuff", new[] { typeof(CSFollowPos), typeof(CSSkillFireBuff) } },
            { "CSNinja.PreFireBuff_Blue", new[] { typeof(CSFollowPos), typeof(CSSkillFireBuff) } },
            { "CSSkillFireBuff.StartFirePrefab", new[] { typeof(CSSkillFire) } },
            { "CSSkillFireBuff.FireBallPrefab", new[] { typeof(CSSkillFireBall) } },
            // The fireball's trailing effects are emitters (stopped on a hit, their particles fade).
            { "CSSkillFireBall.FxToDelay", new[] { typeof(ParticleEmitter) } },
            { "CSNinja.thuShield", new[] { typeof(CSFollowPos), typeof(CSI_thuShield) } },
            { "CSI_thuShield.thuLine", new[] { typeof(BoxCollider), typeof(LineRenderer) } },
            { "CSI_thuShield.parShieldCollect", new[] { typeof(ParticleEmitter) } },
            { "CSNinja.Dragon", new[] { typeof(CSI_Dragon) } },
            { "CSNinja.Dragon_Gold", new[] { typeof(CSI_Dragon) } },
            { "CSNinja.TianLun", new[] { typeof(CSFollowPos), typeof(CSTianLun) } },
            { "CSTianLun.ObjTianLunLinker", new[] { typeof(CSTianLunLinker) } },
            { "CSTianLunLinker.ObjTianLunLine", new[] { typeof(LineRenderer) } },
            { "CSNinja.ObjFireRain", new[] { typeof(SkyFireGenerator) } },
            { "SkyFireGenerator.SkyFirePrefab", new[] { typeof(SkyFire) } },
            { "SkyFireGenerator.SkyFireForSigui", new[] { typeof(SkyFire) } },
            { "CSFireRain.p_fire", new[] { typeof(CSFire) } },
            { "CSNinja.ObjWindBlade", new[] { typeof(CSFollowPos) } },
            { "CSWindBlade.ObjWindBullet", new[] { typeof(CSWindBullet) } },
            { "CSNinja.ObjBaiFaAttack", new[] { typeof(CSBaiFaAttack) } },
            { "FollowDragon.ObjLavaDragonEffect", new[] { typeof(LavaDragonShield) } },
            { "FollowDragon.ObjThunderDragonEffect", new[] { typeof(ThunderDragonEffect) } },
            { "FollowDragon.ObjSkyDragonEffect", new[] { typeof(SkyDragonEffect) } },
            { "FollowDragon.protectShield_gold", new[] { typeof(ShieldDragon) } },
            { "ShieldDragon.ObjThuLine", new[] { typeof(LineRenderer) } },
            { "ThunderDragonEffect.ObjGoldLight", new[] { typeof(SkillMonkeyLighting) } },
            { "SkyDragonEffect.ObjBullet", new[] { typeof(SkyDragonBall) } },
            { "CSRainControl.ObjRainDrop", new[] { typeof(CSRainDrop) } },
            // An evolved dragon's companion in a run: one scene object a dragon, each with its follow script.
            { "CSNinja.dragonFollows", new[] { typeof(FollowDragon) } },
            // The real-time history row's seconds, drawn in number images.
            { "NinjaPVPHistoryDetail.NumberTextPanel_1", new[] { typeof(NumberTextPanel) } },
            { "NinjaPVPHistoryDetail.NumberTextPanel_2", new[] { typeof(NumberTextPanel) } },
            { "NinjaPVPHistoryDetail.NumberTextPanel_3", new[] { typeof(NumberTextPanel) } },
        };

        /// <summary>
        /// Fields the editor leaves empty because the code fills them at run time (the copy it makes
        /// of a prefab): they get no blank object. Keyed "Component.field".
        /// </summary>
        public static readonly HashSet<string> Unwired = new HashSet<string>
        {
            "CSBtnManager.theObjCharacter",
            "CSBtnManager.theObjDragon",
            "CSBtnManager.TheNinjaWarsInterface",
            "CSBtnManager.theAddFriend",
            "CSNinjaWarsInterface.TheNinjaWarHistory",
            "CSBtnManager.theDailyMission",
            "CSBtnManager.TheLotteryInterface",
            "CSBtnManager.theBuyEnergy",
            "CSNinja.csTutorialHint",
            "CSBtnManager.theSchool",
            "CSBtnManager.realTimePVPController",
            "RealTimePVPController.matchUIControl",
            // The run's copies: the shield, the water blade, the horn countdown, the continue board, the guides.
            "CSNinja.theProShield", "CSNinja.TheWaterBlade", "CSNinja.theHornCD", "CSNinja.theContinueBoard",
            "CSNinja.theNewWeaponGuide", "CSNinja.theTimeLimitGift", "CSNinja.theObjLimitBtn", "CSNinja.FireBuff",
            // Loaded from Resources on first use.
            "CSNinja.ObjCoinFollow",
            // The war result's next result is the same prefab (its copy's field points at the copy).
            "NinjaWarResult.ObjNinjaWarResult",
        };

        /// <summary>
        /// Fields that hold a prefab (an asset the code copies with Instantiate), not a scene object:
        /// the prefab is saved active, so its copies show at once. Keyed "Component.field"; what it
        /// carries comes from Carries.
        /// </summary>
        public static readonly HashSet<string> Prefabs = new HashSet<string>
        {
            "CSBtnManager.ObjMessage",
            "CSMsgControl.ObjReward", "CSDragonControl.ObjReward", "CSRewardDialog.ObjRewardTreasure", "CSRewardDialog.ObjRewardWeapon",
            "CCScrollList.ItemPrefab", "SLMsg/ItemPrefab",
            "CSCharacterControl.ObjLackMaterial", "CSCharacterControl.ObjQuickLooking", "CSBtnManager.ObjDialog",
            "CSDragonControl.TipDlg", "CSDragonControl.ObjLackMaterial", "CSDragonControl.ObjLowLevel",
            "BanWeaponSystemScroll.prefab_Cube", "BanWeaponUpgradeScroll.prefab_Cube", "BanWeaponEvoluteScroll.prefab_Cube",
            "CSCharacterControl.ObjCharacterWeapon", "SLFriendsList/ItemPrefab", "SLWeaponList/ItemPrefab", "CSNinja.ObjNewFriendWindow", "FriendCharList/ItemPrefab", "SLRankList/ItemPrefab",
            "CSBtnManager.ObjAddFriend", "SLYixinInvite/ItemPrefab", "CSNinja.ObjAcceptEnergy",
            "CSBtnManager.ObjNinjaWarsInterface", "SLArea/ItemPrefab", "SLCountryBest/ItemPrefab",
            "CSNinjaWarsInterface.ObjNinjaWarChoose", "CSNinjaWarsInterface.ObjNinjaWarError", "CSBtnManager.ObjNinjaWars", "CSNinjaWars.ObjNinjaWarError",
            "CSBtnManager.ObjNinjawarRankRewardTable", "NinWarDataManager.myRankRward", "CSNinjaWarsInterface.ObjNinjaWarResult",
            "CSBtnManager.ObjNinjaWarsEnd", "CSNinjaWarEnd.ObjNinjaWarResult", "CSNinjaWarEnd.VsFireEnd", "CSNinjaWarEnd.ObjOvertime", "NinjaWarResult.jadereward",
            "CSBtnManager.ObjLotteryInterface", "CSLottery.ObjLotteryResult", "CSLottery.ObjExchangeResult", "CSLottery.ObjNinjaWarError",
            "CSLottery.ObjExchangeFishByMaterial",
            "CSLotteryResult.Obj10LotterReward", "CSBtnManager.ObjBuyFishDialog",
            "CSDailyMission.ObjReward", "CSBuyDialog.ObjFirstChangeCoin", "CSBuyDialog.ObjPurchasedJadeReward",
            "CSNinja.ObjLimitBtn", "CSTimeLimitGift.ObjLimitGiftInterface", "CSLimitGift.ObjReward",
            "ExchangeFishByMaterial.childItem", "ExchangeFishByMaterial.ObjExchangeResult",
            "CSBtnManager.ObjBuyDialog", "CSBtnManager.p_DailyMission", "CSBtnManager.p_buyEnergy", "CSBtnManager.ObjBuyCoin",
            "CSBtnManager.ObjSetting", "CSSetting.ObjNameNinja", "CSNinja.ObjShareForFriend",
            "CSNinja.ObjNameNinja", "CSNinja.Obj7DaysReward", "CSNinja.ObjChangeToYixin", "CSNinja.ObjTransferGuestToYixin", "CSNinja.ObjWaitChange",
            "CSEnemyInit.ObjCoin", "CSEnemyInit.ObjBigCoin", "CSEnemyInit.ObjBlade", "CSEnemyInit.ObjBat", "CSEnemyInit.ObjFlyBamboo",
            "CSEnemyInit.ObjHorn", "CSEnemyInit.ObjEndObject", "CSEnemyInit.ObjMagma", "CSEnemyInit.ObjHammer", "CSEnemyInit.ObjRoadBone",
            "CSEnemyInit.ObjToiletPaper", "CSEnemyInit.ObjUpgradeTool",
            "CSEnemyInit.ObjBoomerang", "CSEnemyInit.ObjSkill",
            "CSEnemyInit.ObjTutorialHint",
            "CSNinja.ObjTutorial", "CSTutorialHint.ObjFirstPassTutorial", "CSTutorialHint.ObjTitleExamResult", "CSTutorialHint.ObjRunningProgress",
            "CSBtnManager.ObjSchool", "SLTitleMission/ItemPrefab", "SLTutorial/ItemPrefab",
            "RealTimePVPController.ObjMatchUI",
            "CSCoin.p_coinTrail", "CSNinja.ObjScoreDetail", "CSNinja.ObjContinueLogic", "CSNinja.ObjHornCD",
            "CSNinja.ObjContinueInfo",
            "CSEnemyInit.ObjGroundBamboo", "CSNinja.EnemyToScore", "CSNinja.p_coinTrail",
            "CSBtnManager.ObjUnlockSpeedMode", "CSBtnManager.ObjOpenSpeedMode", "CSBtnManager.ObjPurgatoryModeEntrance",
            "CSNinja.ZhenYuan", "CSNinja.protectShield", "CSNinja.protectShield_gold", "CSNinja.ObjClearScreen", "CSNinja.protectExp", "CSNinja.ObjClearScreen_Fire", "CSNinja.ObjClearScreen_Fire_Blue", "CSNinja.ObjWaterBladeClear",
            // The copies the sweep above wired (each prefab saved shown).
            "CSLotteryResult.ObjShareFriend", "NinjaWarResult.ObjShareFriend", "NinjaPVPResult.ObjShareFriend", "BattleWinReward.shareFriend",
            "NinjaPVPResult.JadeReward", "CSBtnManager.ObjForceQuit", "CSLimitGift.ObjChangeToYixin", "CSCharacterControl.ObjLackMaterial2",
            "CSFishGift.ObjExchangeResult", "CSWeaponLotteryResult.ObjWeaponLotteryItem", "CSBuyDialog.Obj_BtnMessagePay", "BanAllWeaponScroll.prefab_Cube",
            "CSNinja.ObjPassFriend", "CSNinja.ObjKillFriend", "CSNinja.ObjNewWeaponGuide", "CSEnemyInit.ObjShackle", "CSEnemyInit.ObjDog",
            "CSNinja.zhenYuanMonkey", "CSNinja.ObjIceSword", "CSIceSword.ObjIceUnit", "CSIceUnit.ObjIceHolder", "CSNinja.ObjWaterBlade", "IceRing.ObjClearScreen",
            "IceBladeController.ObjIceBlade", "CSNinja.PreFireBuff", "CSNinja.PreFireBuff_Blue", "CSSkillFireBuff.StartFirePrefab", "CSSkillFireBuff.FireBallPrefab",
            "CSNinja.thuShield", "CSI_thuShield.thuLine", "CSI_thuShield.parShieldCollect", "CSNinja.Dragon", "CSNinja.Dragon_Gold", "CSNinja.TianLun", "CSTianLun.ObjTianLunLinker",
            "CSTianLunLinker.ObjTianLunLine", "CSNinja.ObjFireRain", "SkyFireGenerator.SkyFirePrefab", "SkyFireGenerator.SkyFireForSigui", "CSFireRain.p_fire",
            "CSNinja.ObjWindBlade", "CSWindBlade.ObjWindBullet", "CSNinja.ObjBaiFaAttack", "FollowDragon.ObjLavaDragonEffect", "FollowDragon.ObjThunderDragonEffect",
            "FollowDragon.ObjSkyDragonEffect", "FollowDragon.protectShield_gold", "ShieldDragon.ObjThuLine", "ThunderDragonEffect.ObjGoldLight",
            "SkyDragonEffect.ObjBullet", "CSRainControl.ObjRainDrop",
            // The blade's drawn sprite, one copied per height, shows on the side the blade stands on.
            "CSEnemy_Blade.ObjBlade1", "CSEnemy_Blade.ObjBlade2", "CSEnemy_Blade.ObjBlade3",
        };

        /// <summary>
        /// The tags the run's prefabs are saved with (the ninja tells what it met by them,
        /// CSNinja.CollisionsAndDeath.cs) and the trigger box each carries, in the prefab's own units. Keyed
        /// "Component.field" (an entry of a list of prefabs of different kinds: "Component.field" and its index).
        /// </summary>
        public static readonly Dictionary<string, KeyValuePair<string, Vector3>> Tagged = new Dictionary<string, KeyValuePair<string, Vector3>>
        {
            { "CSEnemyInit.ObjBigCoin", new KeyValuePair<string, Vector3>("item_bigCoin", new Vector3(40f, 40f, 10f)) },
            { "CSEnemyInit.ObjBlade", new KeyValuePair<string, Vector3>("enemy_blade", new Vector3(7.6f, 78f, 10f)) },
            { "CSEnemyInit.ObjBat", new KeyValuePair<string, Vector3>("enemy_bat", new Vector3(30f, 30f, 10f)) },
            { "CSEnemyInit.ObjGroundBamboo", new KeyValuePair<string, Vector3>("enemy_grandBam", new Vector3(10f, 0f, 10f)) },
            { "CSEnemyInit.ObjRoadBone", new KeyValuePair<string, Vector3>("enemy_bone", new Vector3(30f, 20f, 10f)) },
            { "CSEnemyInit.ObjMagma", new KeyValuePair<string, Vector3>("enemy_magma", new Vector3(30f, 30f, 10f)) },
            { "CSEnemyInit.ObjHammer", new KeyValuePair<string, Vector3>("enemy_hammer", new Vector3(30f, 30f, 10f)) },
            { "CSEnemyInit.ObjToiletPaper", new KeyValuePair<string, Vector3>("item_roll", new Vector3(30f, 30f, 10f)) },
            { "CSEnemyInit.ObjUpgradeTool", new KeyValuePair<string, Vector3>("item_upgradeTool", new Vector3(30f, 30f, 10f)) },
            // The skill items, one per type a level's SK entry names (1-6, the array's index + 1).
            { "CSEnemyInit.ObjSkill0", new KeyValuePair<string, Vector3>("item_fire", new Vector3(30f, 30f, 10f)) },
            { "CSEnemyInit.ObjSkill1", new KeyValuePair<string, Vector3>("item_boost", new Vector3(30f, 30f, 10f)) },
            { "CSEnemyInit.ObjSkill2", new KeyValuePair<string, Vector3>("item_thunder", new Vector3(30f, 30f, 10f)) },
            { "CSEnemyInit.ObjSkill3", new KeyValuePair<string, Vector3>("item_water", new Vector3(30f, 30f, 10f)) },
            { "CSEnemyInit.ObjSkill4", new KeyValuePair<string, Vector3>("item_bigCoin", new Vector3(40f, 40f, 10f)) },
            { "CSEnemyInit.ObjSkill5", new KeyValuePair<string, Vector3>("item_autoCoin", new Vector3(30f, 30f, 10f)) },
            // A tutorial hint mark spans both tracks (it is met up or down).
            { "CSEnemyInit.ObjTutorialHint", new KeyValuePair<string, Vector3>("tutorialHint", new Vector3(20f, 400f, 10f)) },
        };

        /// <summary>
        /// The inspector values of a prefab that its scripts' defaults do not give: the level's
        /// coins are single coins placed at the height the level sets, the big coin is one, and
        /// the blade and the bamboo size the box of their own object. Keyed "Component.field".
        /// </summary>
        public static readonly Dictionary<string, Action<GameObject>> Dressed = new Dictionary<string, Action<GameObject>>
        {
            { "CSEnemyInit.ObjCoin", go => go.GetComponent<CSCoin>().isSingleCoin = true },
            { "CSEnemyInit.ObjBigCoin", go => go.GetComponent<CSCoin>().isBigCoin = true },
            // The skill items' big coin: the level does not point it at the ninja (a prefab holds no scene object).
            { "CSEnemyInit.ObjSkill4", go => { go.GetComponent<CSCoin>().isBigCoin = true; go.GetComponent<CSCoin>().TargetNinja = null; } },
            { "CSEnemyInit.ObjBlade", go => go.GetComponent<CSEnemy_Blade>().myCollider = OwnBox(go.GetComponent<CSEnemy_Blade>().myCollider) },
            { "CSEnemyInit.ObjGroundBamboo", go => go.GetComponent<CSBamboo>().myCollider = OwnBox(go.GetComponent<CSBamboo>().myCollider) },
            // The clear-screen circles the ninja's skills leave on the camera go a second after they show.
            { "CSNinja.ObjClearScreen", go => go.GetComponent<CSClearScreen>().isDestroy = true },
            { "CSNinja.ObjClearScreen_Fire", go => go.GetComponent<CSClearScreen>().isDestroy = true },
            { "CSNinja.ObjClearScreen_Fire_Blue", go => go.GetComponent<CSClearScreen>().isDestroy = true },
            { "CSNinja.ObjWaterBladeClear", go => go.GetComponent<CSClearScreen>().isDestroy = true },
            { "IceRing.ObjClearScreen", go => go.GetComponent<CSClearScreen>().isDestroy = true },
            { "CSEnemyInit.ObjEndObject", go => go.GetComponent<CSEnemy_bat>().enabled = false },
        };

        // The box on the prefab's own object, in place of the blank one wired as a child.
        static BoxCollider OwnBox(BoxCollider placeholder)
        {
            GameObject root = placeholder.transform.parent.gameObject;
            UnityEngine.Object.DestroyImmediate(placeholder.gameObject);
            return root.GetComponent<BoxCollider>();
        }

        /// <summary>
        /// Transform fields the editor points at one of the scene's own objects, whatever component
        /// holds them: field name -> the object's name.
        /// </summary>
        public static readonly Dictionary<string, string> PointsAt = new Dictionary<string, string>
        {
            { "TrNinja", "Ninja" },
        };

        /// <summary>
        /// Arrays and lists the editor fills with exactly one entry per thing the code counts them
        /// by (it loops to their length over a fixed table): they get that many blank entries, not
        /// PlaceholderCount. Keyed "Component.field".
        /// </summary>
        public static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
        {
            // One per SkillName.
            { "CSCharacterControl.STSkillTime", 6 },
            { "CSCharacterControl.TrSkillProgress", 6 },
            // One per NinjaName.
            { "CSCharacterControl.ObjItems", 9 },
            // One per dragon.
            { "CSDragonControl.ObjItems", 5 },
            // One per item a skin takes (two at most), and the amounts held and needed of each.
            { "CSCharacterLackMaterial.PSTreasures", 2 },
            { "CSCharacterLackMaterial.PSTreasureName", 2 },
            { "CSCharacterLackMaterial.PSLackHint", 2 },
            { "CSCharacterLackMaterial.STTreasureNum", 4 },
            // One per pre-run item (CSNinja's ListTreasureName).
            { "CSNinja.TrOpenState", 7 },
            // One per dragon that evolves (DragonName 1-5, read at iDragonIndex).
            { "CSNinja.dragonFollows", 5 },
            // One per rival in a real-time room (RealTimePVPController.ninjaNumber - 1).
            { "CSNinja.otherNinjas", 3 },
            // One per seat of the room.
            { "PvPUIController.playerInfo", 4 },
            { "CSNinja.CCOpenItems", 7 },
            // One per tier of the shop's pages (CSGlobalData's exchanges count six).
            { "CSBuyDialog.PSBuyOutLook", 6 },
            { "CSBuyDialog.STBuyNum", 6 },
            { "CSBuyDialog.STBuyCost", 6 },
            // One per day of the login reward's round (DailyRewardSystem's seven units).
            { "CS7DaysReward.PSRewards", 7 },
            { "CS7DaysReward.STRewards", 7 },
            { "CS7DaysReward.TrReceived", 7 },
            // The group editor's placed elements: none until the user places some.
            { "GroupEditor.allItems", 0 },
            // The element settings panel's fields: as many as the element with the most settings has (CSElementPar.Init).
            { "CSElementPar.dess", 8 },
            { "CSElementPar.values", 8 },
            // One per skill item type (CSEnemyInit.initSkillBall: a random type is 1-6).
            { "CSEnemyInit.ObjSkill", 6 },
        };

        /// <summary>
        /// The editor's layout and inspector numbers of a screen the code moves things on (its
        /// scroll list: where the items sit, how far apart, how they grow near the show point),
        /// applied once the screen's fields are wired.
        /// </summary>
        public static readonly Dictionary<Type, Action<Component>> Arranged = new Dictionary<Type, Action<Component>>
        {
            { typeof(CSCharacterControl), c => ArrangeList(((CSCharacterControl)c).ObjItems, ((CSCharacterControl)c).TrItemsContainer, (CSCharacterControl)c) },
            { typeof(CSDragonControl), c => ArrangeDragons((CSDragonControl)c) },
            // A weapon panel's scroll list is shown with it (not a screen waiting to open), through its UI camera.
            { typeof(BanWeaponSystemScroll), c => ArrangeScroll((ScrollSystem)c) },
            { typeof(BanWeaponUpgradeScroll), c => ArrangeScroll((ScrollSystem)c) },
            { typeof(BanWeaponEvoluteScroll), c => ArrangeScroll((ScrollSystem)c) },
            // The weapon list inside the character panel's weapon screen is wired from the list down (its rows are a prefab).
            { typeof(CSCharacterWeapon), c => ShownList(((CSCharacterWeapon)c).SLWeaponList) },
            // The material screen's row and result panel are prefabs saved with their own labels, images and buttons, wired in full.
            { typeof(ExchangeFishByMaterial), c => FillPlaceholders(((ExchangeFishByMaterial)c).childItem, ((ExchangeFishByMaterial)c).ObjExchangeResult) },
            // The school's rows (title exams, tutorials) are prefabs saved with their own labels and buttons, wired in full.
            { typeof(CSNinjaSchool), c => FillPlaceholders(((CSNinjaSchool)c).SLTitleMission.ItemPrefab, ((CSNinjaSchool)c).SLTutorial.ItemPrefab) },
            { typeof(CSBtnManager), c => ArrangeMenu((CSBtnManager)c) },
            { typeof(CSLottery), c => ArrangeLottery((CSLottery)c) },
            // The daily missions' activity list is shown with the screen; its two mission states and the limit gift's six notices are inspector words (not in this source: blank).
            { typeof(CSDailyMission), c => { ShownList(((CSDailyMission)c).SLActivityList); ((CSDailyMission)c).StrMission = new[] { "", "" }; } },
            // The limit gift's buy confirmation is saved hidden (a cash buy shows it), the shop's too (a buy shows it) with its sign-in prompt (a guest's jade-pack buy shows it),
            // its exchange's confirmation (an exchange shows it) and its "received" popup (a received buy shows it).
            { typeof(CSLimitGift), c => { ((CSLimitGift)c).StrWordsInLimitGift = new[] { "", "", "", "", "", "" }; ((CSLimitGift)c).TrConfirmToBuy.gameObject.SetActive(false); } },
            { typeof(CSBuyDialog), c =>
                {
                    CSBuyDialog shop = (CSBuyDialog)c;
                    shop.TrConfirmToBuy.gameObject.SetActive(false);
                    shop.TrChangeToYixin.gameObject.SetActive(false);
                    shop.TrConfirmChangeCoin.gameObject.SetActive(false);
                    shop.TrBuyReceived.gameObject.SetActive(false);
                } },
            // The purchase rewards' progress bar is saved with its bar.
            { typeof(CSPurchasedJadeReward), c => FillPlaceholders(((CSPurchasedJadeReward)c).purchaseProgress.gameObject) },
            // The inbox's list and the add-friend panel's invite list are shown with their screens (each list makes its mover child when it wakes).
            { typeof(CSMsgControl), c => ((CSMsgControl)c).SLMsg.gameObject.SetActive(true) },
            { typeof(CSAddFriend), c => ((CSAddFriend)c).SLYixinInvite.gameObject.SetActive(true) },
            // The inbox's row is a button that calls its own OnClicked when tapped.
            { typeof(CSMsgUnit), c => { ((CSMsgUnit)c).scriptWithMethodToInvoke = (CSMsgUnit)c; ((CSMsgUnit)c).methodToInvoke = "OnClicked"; } },
            { typeof(CSNinja), c => ArrangeNinja((CSNinja)c) },
            { typeof(CSTutorialHint), c => ArrangeTutorialHint((CSTutorialHint)c) },
            { typeof(CS7DaysReward), c => ArrangeSevenDays((CS7DaysReward)c) },
            // The lost-connection notice is hidden until the connection drops (the continue's countdown waits while it shows).
            { typeof(CSCallBackEvent), c => ((CSCallBackEvent)c).TrNetConnectedBoard.gameObject.SetActive(false) },
            { typeof(RealTimePVPController), c => ArrangeLobby((RealTimePVPController)c) },
            // The ninja wars' best-country list is part of its panel, shown with it.
            // The real-time modes' two help buttons (jade and coin races) are shown with it.
            { typeof(CSNinjaWarsInterface), c =>
                {
                    CSNinjaWarsInterface wars = (CSNinjaWarsInterface)c;
                    InPanel(wars.SLCountryBest, wars.TrCountryBest);
                    wars.Tip.SetActive(true);
                    wars.TipCoin.SetActive(true);
                } },
            // The share screen holds the black backdrop it finds by name (a p_black prefab dropped into it in the editor);
            // its download prompt is saved hidden (a share without the SDK shows it); its close button calls ClickCloseShareBtn.
            // Its picture is taken between its two corners: the shared board spans 300 x 210 around the screen's middle
            // (800 x 560 pixels at the menu camera's size 120).
            { typeof(CSShareLogic), c =>
                {
                    Part(c.gameObject, "p_black(Clone)");
                    ((CSShareLogic)c).TrLowerLeft.localPosition = new Vector3(-150f, -105f, 0f);
                    ((CSShareLogic)c).TrUpperRight.localPosition = new Vector3(150f, 105f, 0f);
                    ((CSShareLogic)c).TrDownloadYixin.gameObject.SetActive(false);
                    Button(((CSShareLogic)c).TrCloseBestShareBtn, c, "ClickCloseShareBtn");
                } },
            // The guest's prompt to sign in with the SDK: its confirm and cancel buttons.
            { typeof(ChangeToYixin), c =>
                {
                    Button(NewChild("BtnChangeToYixin", c.transform).transform, c, "ClickChangeToYixin");
                    Button(NewChild("BtnCancel", c.transform).transform, c, "ClickCanleChangeYixin");
                } },
            // The lottery result's share button.
            { typeof(CSLotteryResult), c => Button(((CSLotteryResult)c).TrShareBtn, c, "ClickShareBtn") },
            // The forced quit's four hints are inspector words (not in this source: blank).
            { typeof(CSForceQuit), c => ((CSForceQuit)c).StrForceHint = new[] { "", "", "", "" } },
            // The war result (its own next result) with its share and accept buttons.
            { typeof(NinjaWarResult), c =>
                {
                    ((NinjaWarResult)c).ObjNinjaWarResult = c.gameObject;
                    Button(((NinjaWarResult)c).TrShareBtn, c, "ClickShareBtn");
                    Button(((NinjaWarResult)c).TrAcceptBtn, c, "ClickAcceptBtn");
                } },
            // An evolved dragon flies in from 250 behind the ninja in a second (30 frames), then follows
            // 50 behind and 30 above it; it leaves as fast.
            { typeof(FollowDragon), c => { FollowDragon d = (FollowDragon)c; d.startPoint = new Vector3(250f, 0f, 0f); d.followDistanceX = 50f; d.followDistanceY = 30f; d.enterStep = 30; d.exitStep = 30; } },
            // A collected coin's trail flies to the ninja's coin counter at its inspector speed.
            { typeof(CSCoin_Trail), c => ((CSCoin_Trail)c).speed = 300 },
        };

        // The weapon skill's name banners hold their animated name (found by name when shown, its animation played).
        static void ArrangeNinja(CSNinja ninja)
        {
            foreach (GameObject banner in new[] { ninja.ObjSkillName, ninja.ObjSkillNameSkip })
                if (banner != null && banner.transform.Find("SkillNameAnim") == null)
                {
                    GameObject name = NewChild("SkillNameAnim", banner.transform);
                    name.AddComponent<Animation>();
                    FillPlaceholders(name.AddComponent<CSSkillNameControl>().gameObject);
                }
            // The ninja's body is the trigger that meets the run's things (the code sizes it as it runs).
            ninja.NinjaColider.isTrigger = true;
            ninja.NinjaColider.radius = 5f;
            ninja.NinjaColider.height = 60f;
            // The container of the ground's things is part of the world, not of the ninja's body.
            ninja.TrLinesContainer.parent = ninja.transform.parent;
            // The dragons wait in the world, hidden below it, where the code puts them back after each ride.
            foreach (Transform dragon in ninja.Transporter)
            {
                dragon.parent = ninja.transform.parent;
                dragon.localPosition = new Vector3(0f, -300f, 0f);
                dragon.gameObject.SetActive(false);
            }
            // The best-score mark sits on the results board in a holder of its own that the code
            // hides (scale 0) and animates.
            GameObject bestScore = NewChild("BestScore", ninja.TrFinalBoard);
            bestScore.AddComponent<Animation>();
            ninja.PSBestScore.transform.parent = bestScore.transform;
            // The score label is part of the run's UI, shown with it.
            ninja.STScore.transform.parent = ninja.TrGameUI;
            ninja.STScore.gameObject.SetActive(true);
            // The share button is the results board's (hidden with it during a run), and calls ClickShareBtn.
            ninja.TrShareBtn.parent = ninja.TrFinalBoard;
            Button(ninja.TrShareBtn, ninja, "ClickShareBtn");
            // The pre-run items' count badges are shown with their buttons (the count fills or hides each).
            foreach (CCTipsHint badge in ninja.CCOpenItems)
                badge.gameObject.SetActive(true);
        }

        // An EZGUI button on that object: a tap calls the method on the script, as the editor wires it.
        static void Button(Transform at, Component script, string method)
        {
            UIButton button = at.GetComponent<UIButton>();
            if (button == null) button = at.gameObject.AddComponent<UIButton>();
            button.scriptWithMethodToInvoke = (MonoBehaviour)script;
            button.methodToInvoke = method;
        }

        // The tutorial's result panels (failed, passed, first pass or not, the exam's failure note) are
        // saved hidden: the result shows its own. The passed panel holds the button that claims the bonus.
        static void ArrangeTutorialHint(CSTutorialHint hint)
        {
            foreach (Component panel in new Component[] { hint.TrFail, hint.TrSuccess, hint.TrFirstPass, hint.TrNoFirstPass, hint.STExamFail })
                panel.gameObject.SetActive(false);
            // The two pass conditions sit in a holder of their own that the code moves, shows and hides (scale 0).
            Transform conditions = NewChild("PassCondition", hint.transform).transform;
            hint.TrPassCondition1.parent = conditions;
            hint.TrPassCondition2.parent = conditions;
            Button(NewChild("BtnAcceptBonus", hint.TrSuccess).transform, hint, "ClickAcceptBonus");
        }

        // The login reward's day icons are shown; its take button calls ClickTakeReward.
        static void ArrangeSevenDays(CS7DaysReward reward)
        {
            foreach (CSReuseablePicture icon in reward.PSRewards)
                icon.gameObject.SetActive(true);
            Button(NewChild("BtnTake", reward.transform).transform, reward, "ClickTakeReward");
        }

        // The five-draw button is a shown Unity UI button on the lottery's canvas (where the code looks for it).
        static void ArrangeLottery(CSLottery lottery)
        {
            lottery.BtnLottery5.transform.parent = Part(lottery.gameObject, "Canvas").transform;
            lottery.BtnLottery5.SetActive(true);
            // The offered item's picture, tapped for its description, shows with the offer.
            lottery.ClickGO.transform.parent = lottery.LimitEnable.transform;
            lottery.ClickGO.SetActive(true);
            // The lottery's UI camera is live (the description hides it while it shows).
            lottery.objUICamera.SetActive(true);
        }

        // Menu 1's halves sit in the menu root (a new player's tutorial hides that root, not the buttons' manager).
        static void ArrangeMenu(CSBtnManager menu)
        {
            menu.TrMenu_1U.parent = menu.TrMenu;
            menu.TrMenu_1D.parent = menu.TrMenu;
            // The real-time lobby's controller is a live object of the scene.
            menu.ObjRealTimePVPController.SetActive(true);
            // The treasure box is saved hidden: opening one shows it.
            menu.TrTreasureBox.gameObject.SetActive(false);
        }

        static void InPanel(Component list, Transform panel)
        {
            list.transform.parent = panel;
            list.gameObject.SetActive(true);
        }

        // The real-time lobby's four places: each ninja drops from above to its stand in 10 frames,
        // jumps up off the screen one after another, then all drop back to the run.
        static void ArrangeLobby(RealTimePVPController lobby)
        {
            int n = lobby.ninjaNumber;
            lobby.originPoint = new Vector3[n];
            lobby.standPoint = new Vector3[n];
            lobby.jumpUpPoint = new Vector3[n];
            lobby.joiningSpeed = new float[n];
            lobby.originScale = new float[n];
            lobby.jumpUpSpeed = new float[n];
            lobby.upTimePoint = new float[n];
            lobby.downTimePoint = new float[n];
            for (int i = 0; i < n; i++)
            {
                lobby.originPoint[i] = new Vector3(-120f + 80f * i, 300f, 0f);
                lobby.standPoint[i] = new Vector3(-120f + 80f * i, 0f, 0f);
                lobby.jumpUpPoint[i] = new Vector3(-120f + 80f * i, 600f, 0f);
                lobby.joiningSpeed[i] = 10f;
                lobby.originScale[i] = i == 0 ? 1f : 0.7f;
                lobby.jumpUpSpeed[i] = 10f;
                lobby.upTimePoint[i] = 0.2f * i;
                lobby.downTimePoint[i] = 0.2f * i;
            }
            lobby.trailLength = 0.5f;
            lobby.jumpDownOriginPoint = new Vector3(0f, 300f, 0f);
        }

        // The one camera the editor wires into both the panel's scroll system and its list (the list hits
        // its icons through it), at the standard size, its borders framing the list's five columns.
        static void ArrangeScroll(ScrollSystem scroll)
        {
            scroll.scrollList.gameObject.SetActive(true);
            scroll.uiCamera = scroll.scrollList.uiCamera;
            scroll.uiCamera.transform.parent = scroll.transform;
            scroll.uiCamera.orthographicSize = ScrollSystem.F_StardardCameraSize;
            float toScene = ScrollSystem.F_StardardCameraSize * 2f / scroll.scrollList.f_HeightInWorld;
            scroll.rightBorder = scroll.scrollList.f_WidthInWorld / 2f * toScene;
            scroll.leftBorder = -scroll.rightBorder;
            scroll.upBorder = ScrollSystem.F_StardardCameraSize;
            scroll.downBorder = -ScrollSystem.F_StardardCameraSize;
        }

        // The box a finger drags a panel's list on (the code looks for the "scrollArea" tag under the
        // finger), in front of the panel.
        static void ScrollArea(Transform panel, Vector3 size)
        {
            GameObject area = NewChild("ScrollArea", panel);
            area.tag = "scrollArea";
            area.transform.localPosition = new Vector3(0f, 0f, 10f);
            area.AddComponent<BoxCollider>().size = size;
        }

        // The ninja list: the items scroll with their container past the show point, 60 apart.
        static void ArrangeList(GameObject[] items, Transform container, CSCharacterControl list)
        {
            ScrollArea(list.transform, new Vector3(120f, 240f, 1f));
            list.IitemSpace = 60;
            list.intShowDis = 60;
            list.flEnlargeFactor = 0.5f;
            list.factor = 5;
            foreach (GameObject item in items)
                item.transform.parent = container;
        }

        // The dragon list: the items scroll sideways with their container past the show point, 70 apart.
        static void ArrangeDragons(CSDragonControl list)
        {
            ScrollArea(list.transform, new Vector3(360f, 80f, 1f));
            list.IitemSpace = 70;
            list.intShowDis = 70;
            list.flEnlargeFactor = 0.5f;
            list.factor = 5;
            foreach (GameObject item in list.ObjItems)
                item.transform.parent = list.TrItemsContainer;
        }

        public string ServerIp;
        public int ServerPort;
        public string PayUrl;

        public Scenes(string serverIp, int serverPort, string payUrl)
        {
            ServerIp = serverIp;
            ServerPort = serverPort;
            PayUrl = payUrl;
        }

        public void Register()
        {
            Engine.RegisterScene("Loading", BuildLoading);
            Engine.RegisterScene("Game", BuildGame);
            Engine.RegisterScene(EditorScene, BuildEditor);
            // The weapon panels' owner is a prefab the code loads from Resources.
            Engine.RegisterPrefab("Ban/BanUIController", root =>
            {
                // Each weapon panel it copies is a prefab of its own, wired from the panel down.
                BanUIController ui = root.AddComponent<BanUIController>();
                ui.prefab_WeaponSystem = PanelPrefab(typeof(BanWeaponSystem), false);
                ui.prefab_WeaponUpgrade = PanelPrefab(typeof(BanWeaponUpgrade), false);
                ui.prefab_WeaponEvolute = PanelPrefab(typeof(BanWeaponEvolute), false);
                // The dialog is saved shown: its copies show at once.
                ui.prefab_DialogView = PanelPrefab(typeof(BanDialogView), true);
                // So is the evolve's success view, which the code only copies and fills.
                ui.prefab_EvoluteFXView = PanelPrefab(typeof(BanEvoluteFXView), true);
                FillPlaceholders(root);
            });
            // The real-time race's end screens: prefabs the code loads by name and reads its parts of by path.
            Engine.RegisterPrefab("RealPvp/NinjaPvpEnd", root =>
            {
                Part(root, "ExitBtn");
                Part(root, "ResultImage", typeof(UnityEngine.UI.Image));
                root.AddComponent<NinjaPvpEnd>();
            });
            Engine.RegisterPrefab("RealPvp/playerInfo", root =>
            {
                Part(root, "playerMeter", typeof(UnityEngine.UI.Text));
                Part(root, "inkCircle/PS_head", typeof(UnityEngine.UI.Image));
                Part(root, "playerName", typeof(UnityEngine.UI.Text));
                Part(root, "Title", typeof(UnityEngine.UI.Image));
                Part(root, "LvText", typeof(UnityEngine.UI.Text));
                Part(root, "NumberTextPanel", typeof(NumberTextPanel));
                root.AddComponent<RealPvpRoleInfo>();
            });
            Engine.RegisterPrefab("RealPvp/NumberImage", root => root.AddComponent<UnityEngine.UI.Image>());
            Engine.RegisterPrefab("RealPvp/NinjaPVPResult", root =>
            {
                Part(root, "RewardBtn");
                Part(root, "ShareBtn");
                foreach (string label in new[] { "ScoreText", "MynameText", "FishText", "cupText" })
                    Part(root, label, typeof(UnityEngine.UI.Text));
                Part(root, "Charactor", typeof(UnityEngine.UI.RawImage));
                Part(root, "Rank", typeof(UnityEngine.UI.Image));
                Part(root, "Title", typeof(UnityEngine.UI.Image));
                Part(root, "ScrollRect/Grid", typeof(UnityEngine.UI.GridLayoutGroup));
                Part(root, "Number", typeof(NumberText));
                Part(root, "WinLight");
                FillPlaceholders(root.AddComponent<NinjaPVPResult>().gameObject);
            });
            Engine.RegisterPrefab("RealPvp/PvpRankRenderer", root =>
            {
                Part(root, "inkCircle/PS_head", typeof(UnityEngine.UI.Image));
                Part(root, "playerName", typeof(UnityEngine.UI.Text));
                Part(root, "Rank", typeof(UnityEngine.UI.Image));
                Part(root, "Title", typeof(UnityEngine.UI.Image));
                Part(root, "LvText", typeof(UnityEngine.UI.Text));
                Part(root, "ScoreText", typeof(UnityEngine.UI.Text));
                root.AddComponent<PvpRankRenderer>();
            });
            // The ninja-war history and its rows (read by path).
            // Its close button is shown with it.
            Engine.RegisterPrefab("RealPvp/NinjaPVPHistory", root =>
            {
                FillPlaceholders(root.AddComponent<NinjaPVPHistory>().gameObject);
                root.GetComponent<NinjaPVPHistory>().Bt_close.SetActive(true);
            });
            Engine.RegisterPrefab("RealPvp/WarHistoryDetail", root =>
            {
                foreach (string image in new[] { "PS_head", "Title", "Copper", "Fish" })
                    Part(root, image, typeof(UnityEngine.UI.Image));
                foreach (string label in new[] { "CopperText", "CupText", "FishText", "NumberText", "STMyname" })
                    Part(root, label, typeof(UnityEngine.UI.Text));
                Part(root, "Cup", typeof(UnityEngine.UI.RawImage));
                root.AddComponent<WarHistoryDetail>();
            });
            // The real-time history's row of a race still on: three rivals' heads, names, seconds, number panels.
            Engine.RegisterPrefab("RealPvp/NinjaPVPHistoryDetail", root => FillPlaceholders(root.AddComponent<NinjaPVPHistoryDetail>().gameObject));
            // The real-time modes' help (jade race and coin race styles), the lottery offer's item
            // description (read by path) and the week card's reward, each on a canvas of its own.
            Engine.RegisterPrefab("RealPvp/RealPvpModeEntrance", root => FillPlaceholders(root.AddComponent<RealPvpPurgatoryMode>().gameObject));
            Engine.RegisterPrefab("RealPvp/ItemDesription", root =>
            {
                Part(root, "ExitBtn");
                Part(root, "ItemName", typeof(UnityEngine.UI.RawImage));
                Part(root, "ItemImage", typeof(UnityEngine.UI.RawImage));
                Part(root, "Desc", typeof(UnityEngine.UI.Text));
                root.AddComponent<ItemDescAlert>();
            });
            Engine.RegisterPrefab("RealPvp/WeeklyGotConfirm", root => FillPlaceholders(root.AddComponent<WeeklyGotConfirm>().gameObject));
            // The coin magnet's ring, loaded on first use: it follows the ninja.
            Engine.RegisterPrefab("12CoinFollow", root => root.AddComponent<CSFollowPos>());
        }

        // ---- Loading ----

        public void BuildLoading()
        {
            GameObject holderObj = NewInactive("PublicHolder", null);
            PublicHolder holder = holderObj.AddComponent<PublicHolder>();
            CSGlobalData globalData = holderObj.AddComponent<CSGlobalData>();
            CSNetWorkCallBack networkCallback = holderObj.AddComponent<CSNetWorkCallBack>();
            CSWordsInNinja words = holderObj.AddComponent<CSWordsInNinja>();
            holder.GlobalData = globalData;
            holder.NetworkCallback = networkCallback;
            holder.WordsInNinja = words;
            globalData.theServerType = ServerType.SpecialServer;
            globalData.mySpecialIp = ServerIp;
            globalData.mySpecialPort = ServerPort;
            globalData.mySpecialPayUrl = PayUrl;
            // The limit gift and the card offers are switched on in this build.
            globalData.isShowGiftBox = true;
            // The limit gifts are kept in four slots, one per gift tab.
            globalData.AllTimerGift.AllGiftData = new GiftData[(int)LIMIT_GIFT_BUTTON_TIMER.MAX];

            GameObject loadingObj = NewInactive("Loading", null);
            CSLoading loading = loadingObj.AddComponent<CSLoading>();

            // The policy screen waits inactive until CSLoading shows it.
            GameObject policyObj = NewInactive("CustomerPolicy", loadingObj.transform);
            policyObj.AddComponent<CSCustomerPolicy>();
            loading.ObjCustomerPolicy = policyObj;

            // The frozen notice holds the label that tells why and until when.
            GameObject frozenObj = NewInactive("ObjFrozenAccount", loadingObj.transform);
            loading.ObjFrozenAccount = frozenObj;
            GameObject frozenInfo = NewChild("STFrozenInfo", frozenObj.transform);
            loading.STFrozenInfo = frozenInfo.AddComponent<SpriteText>();

            FillPlaceholders(false, holderObj);
            FillPlaceholders(loadingObj);
            holderObj.SetActive(true);
            loadingObj.SetActive(true);
        }

        // ---- Game ----

        public void BuildGame()
        {
            // The world: the main camera (its parent is where the running things are put) and the ninja.
            GameObject world = NewInactive("World", null);
            GameObject cameraObj = NewChild("Main Camera", world.transform);
            cameraObj.tag = "MainCamera";
            // Saved at the game's resting size, 120 (a run zooms between 90 and 120, and ends at 120).
            cameraObj.AddComponent<Camera>().orthographicSize = 120f;
            CSMainCamera mainCamera = cameraObj.AddComponent<CSMainCamera>();

            GameObject ninjaObj = NewChild("Ninja", world.transform);
            // The ninja is a drawn, physical body.
            ninjaObj.AddComponent<MeshRenderer>();
            // Held kinematic, without gravity, until a death lets it fall.
            Rigidbody body = ninjaObj.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            CSNinja ninja = ninjaObj.AddComponent<CSNinja>();
            ninja.csCamera = mainCamera;
            // The two tracks the ninja runs on: the ground (-32) and, flipped, its underside (-78).
            ninja.flUpYvalue = -32f;
            ninja.flDownYvalue = -78f;
            // The ninja's after-images: two cameras that follow it and show what they see on their
            // display quads (three photos a second apart; four fading copies of one live picture).
            TakePhoto photo = NewChild("PhotoCamera", world.transform).AddComponent<Camera>().gameObject.AddComponent<TakePhoto>();
            photo.TrTarget = ninjaObj.transform;
            photo.TrShowObj = Quads("Photo", 3, world.transform);
            CSTakePhoto afterImage = NewChild("AfterImageCamera", world.transform).AddComponent<Camera>().gameObject.AddComponent<CSTakePhoto>();
            afterImage.TrTarget = ninjaObj.transform;
            afterImage.TrShowObj = Quads("AfterImage", 4, world.transform);

            GameObject enemyObj = NewChild("EnemyInit", world.transform);
            CSEnemyInit enemyInit = enemyObj.AddComponent<CSEnemyInit>();
            // The editors' build ticks isInitSingle: its run plays the group the group editor saved.
            enemyInit.isInitSingle = EditorBuild;
            // The run's things are placed from an anchor off the screen's right edge that moves with the camera.
            GameObject fixTarget = NewChild("TrFixTarget", cameraObj.transform);
            fixTarget.transform.localPosition = new Vector3(300f, 0f, 0f);
            enemyInit.TrFixTarget = fixTarget.transform;
            // The run's taps land on a box in front of the camera that covers the screen.
            GameObject screenArea = NewChild("screenArea", cameraObj.transform);
            screenArea.tag = "screenArea";
            // It lies on its own layer, which the run's touch ray (CSNinja.Update) leaves in its mask.
            screenArea.layer = LayerMask.NameToLayer("screenArea");
            screenArea.transform.localPosition = new Vector3(0f, 0f, 100f);
            screenArea.AddComponent<BoxCollider>().size = new Vector3(4000f, 4000f, 1f);
            // The project's layer collision matrix: the scroll lists' layer (CCScrollList puts its box
            // there) meets no layer, so a list's box serves only its touch rays, never the run's triggers
            // (the menu's rank and friend lists hang under the ninja's body).
            int listLayer = LayerMask.NameToLayer("CCScrollListContainerLayer");
            for (int layer = 0; layer < 32; layer++)
                Physics.IgnoreLayerCollision(listLayer, layer);

            // The menus and the scene's helpers.
            GameObject ui = NewInactive("UI", null);
            NewChild("BtnManager", ui.transform).AddComponent<CSBtnManager>();
            NewChild("CallBackEvent", ui.transform).AddComponent<CSCallBackEvent>();
            NewChild("ReceiveRewardDialog", ui.transform).AddComponent<CSReceiveRewardDialog>();
            // The scroll lists' input goes through the scene's one CCScrollInputMgr.
            NewChild("ScrollInputMgr", ui.transform).AddComponent<CCScrollInputMgr>();
            // The real-time race's rank bar and the rivals passing by: singletons of the game's UI.
            NewChild("PvPUI", ui.transform).AddComponent<PvPUIController>();
            NewChild("PassNinja", ui.transform).AddComponent<PassNinjaController>();
            // The ninja wars' schedule and rank rewards are kept by the scene's NinWarDataManager.
            NewChild("NinWarDataManager", ui.transform).AddComponent<NinWarDataManager>();

            GameObject audio = NewInactive("AudioControl", null);
            audio.AddComponent<CSAudioControl>();
            GameObject effects = NewInactive("EffectManager", null);
            effects.AddComponent<EffectManager>();

            FillPlaceholders(world, ui, audio, effects);
            foreach (GameObject root in new[] { world, ui, audio, effects })
                root.SetActive(true);
        }

        // ---- the editors ----

        /// <summary>The editors' scene (the build that opens in it tests what they save).</summary>
        public const string EditorScene = "NinjaEditor";
        public bool EditorBuild;

        /// <summary>
        /// NinjaEditorMain's menu over the three panels it switches between: the group editor (with
        /// its element settings panel), the level editor and the game editor.
        /// </summary>
        public void BuildEditor()
        {
            EditorBuild = true;
            GameObject canvas = NewInactive(EditorScene, null);
            NinjaEditorMain menu = canvas.AddComponent<NinjaEditorMain>();
            menu.main = NewChild("Main", canvas.transform);
            menu.grp = NewInactive("GroupEditor", canvas.transform);
            GroupEditor group = menu.grp.AddComponent<GroupEditor>();
            // The element prefabs are assets the group editor copies, not scene objects.
            foreach (FieldInfo f in typeof(GroupEditor).GetFields())
                if (f.Name.EndsWith("_p"))
                    f.SetValue(group, f.FieldType.IsArray ? (object)ElementPrefabs(f.Name) : ElementPrefab(f.Name));
            // The item panel: a Unity UI button per element kind, its click wired to AddElement with the kind's number.
            group.itemS = NewInactive("itemS", menu.grp.transform);
            foreach (ElementS kind in Enum.GetValues(typeof(ElementS)))
                if (kind != ElementS.Null)
                    NewChild(kind.ToString(), group.itemS.transform).AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => group.AddElement((int)kind));
            CSElementPar par = NewInactive("ElementPar", menu.grp.transform).AddComponent<CSElementPar>();
            menu.lev = NewInactive("LevelEditor", canvas.transform);
            menu.lev.AddComponent<LevelEditor>();
            menu.gam = NewInactive("GameEditor", canvas.transform);
            menu.gam.AddComponent<NinjaGameEditor>();
            FillPlaceholders(canvas);
            // The settings fields are saved hidden: Init shows as many as the element has.
            foreach (UnityEngine.UI.InputField field in par.values)
                field.gameObject.SetActive(false);
            canvas.SetActive(true);
        }

        /// <summary>
        /// What the group editor's Create* looks up on an element prefab: the enemy's script (set
        /// up and then switched off), or the drawn first child (a knife's sprite, a bamboo's mesh).
        /// </summary>
        static readonly Dictionary<string, Action<GameObject>> ElementParts = new Dictionary<string, Action<GameObject>>
        {
            { "knife_p", p => Part(p, "knife", typeof(PackedSprite)) },
            { "bamboo_p", p => Part(p, "bamboo", typeof(MeshRenderer)) },
            { "boomerang_p", p => p.AddComponent<Enemy_Boomerang>() },
            { "gear_p", p => p.AddComponent<Enemy_Gear>() },
            { "magma_p", p => p.AddComponent<Enemy_Magma>() },
            { "shackle_p", p => p.AddComponent<Enemy_Shackle>() },
            { "hammer_p", p => p.AddComponent<Enemy_Hammer>() },
            { "dog_p", p => p.AddComponent<Enemy_Dog>() },
        };

        // An element prefab of the group editor (an asset Resources builds), with what its Create* looks up, wired.
        static Transform ElementPrefab(string name)
        {
            Action<GameObject> parts;
            ElementParts.TryGetValue(name.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9'), out parts);
            Engine.RegisterPrefab("Prefabs/GroupEditor." + name, root =>
            {
                if (parts != null) parts(root);
                FillPlaceholders(root);
            });
            return Resources.Load<Transform>("Prefabs/GroupEditor." + name);
        }

        // One per kind the element's type number picks.
        static Transform[] ElementPrefabs(string name)
        {
            Transform[] prefabs = new Transform[PlaceholderCount];
            for (int i = 0; i < prefabs.Length; i++)
                prefabs[i] = ElementPrefab(name + i);
            return prefabs;
        }

        // ---- wiring ----

        static GameObject NewChild(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            return go;
        }

        // A named part of a prefab at a path under its root ("inkCircle/PS_head"), with its components.
        static GameObject Part(GameObject root, string path, params Type[] components)
        {
            Transform at = root.transform;
            foreach (string name in path.Split('/'))
            {
                Transform next = at.Find(name);
                at = next != null ? next : NewChild(name, at).transform;
            }
            foreach (Type c in components)
                at.gameObject.AddComponent(c);
            return at.gameObject;
        }

        // A list shown with its screen, wired from the list down.
        static void ShownList(CCScrollList list)
        {
            FillPlaceholders(list.gameObject);
            list.gameObject.SetActive(true);
        }

        // A prefab of one of the game's screens: an asset outside the scene with the screen, its fields wired.
        static GameObject PanelPrefab(Type screen, bool shown)
        {
            Engine.RegisterPrefab("Ban/" + screen.Name, go =>
            {
                go.SetActive(shown);
                go.AddComponent(screen);
                FillPlaceholders(go);
            });
            return Resources.Load<GameObject>("Ban/" + screen.Name);
        }

        // Drawn quads in the world, named name0, name1 ...
        static Transform[] Quads(string name, int count, Transform parent)
        {
            Transform[] quads = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                quads[i] = NewChild(name + i, parent).transform;
                quads[i].gameObject.AddComponent<MeshRenderer>();
            }
            return quads;
        }

        static GameObject NewInactive(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            if (parent != null) go.transform.parent = parent;
            return go;
        }

        /// <summary>
        /// What the editor wires into a component's object fields is scene data this machine does
        /// not have. A field of one of the game's own component types is wired to the scene's
        /// component of that type, if the scene has one (as the editor's drag would); every other
        /// public or [SerializeField] field of an engine-object type still null gets a blank one:
        /// a child named after the field with the field's component type (a GameObject inactive: a
        /// panel or prefab the code shows or copies). Assets (materials, textures, clips) come
        /// blank from Resources.
        /// </summary>
        public static void FillPlaceholders(params GameObject[] roots)
        {
            FillPlaceholders(true, roots);
        }

        /// <summary>
        /// As above; without gameTypes, a field of the game's own component type is only wired to
        /// the scene's component, never given a blank one (the hub's such fields are set by the
        /// screens themselves when they open).
        /// </summary>
        public static void FillPlaceholders(bool gameTypes, params GameObject[] roots)
        {
            List<GameObject> nodes = new List<GameObject>();
            foreach (GameObject root in roots)
                Collect(root.transform, nodes);
            List<Component> scene = new List<Component>();
            foreach (GameObject go in nodes)
                scene.AddRange(go.GetComponents<Component>());
            foreach (Component c in scene)
                if (c is MonoBehaviour) Fill(c, scene, gameTypes, 0);
        }

        static void Collect(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++)
                Collect(t.GetChild(i), into);
        }

        static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(GameObject).Assembly;
        }

        static void Fill(Component owner, List<Component> scene, bool gameTypes, int depth)
        {
            if (depth >= PlaceholderDepth || IsEngineType(owner.GetType())) return;
            foreach (FieldInfo f in SerializedFields(owner.GetType()))
            {
                Type ft = f.FieldType;
                if (typeof(UnityEngine.Object).IsAssignableFrom(ft))
                {
                    UnityEngine.Object current = f.GetValue(owner) as UnityEngine.Object;
                    if (current != null || Unwired.Contains(owner.GetType().Name + "." + f.Name)) continue;
                    if (ft == typeof(GameObject) && Prefabs.Contains(Key(owner, f)))
                    {
                        f.SetValue(owner, MakePrefab(Key(owner, f), "", CarriedBy(owner, f), scene, gameTypes, depth));
                        continue;
                    }
                    UnityEngine.Object made = Wire(owner.transform, f.Name, ft, CarriedBy(owner, f), scene, gameTypes, depth);
                    // A field of an abstract script type (MonoBehaviour) gets no blank Transform.
                    if (made != null && ft.IsInstanceOfType(made)) f.SetValue(owner, made);
                    continue;
                }
                Type element = ft.IsArray ? ft.GetElementType()
                    : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                if (element == null || !typeof(UnityEngine.Object).IsAssignableFrom(element)) continue;
                if (!gameTypes && !IsEngineType(element)) continue;
                IList list = f.GetValue(owner) as IList;
                if (list != null && list.Count > 0) continue;
                int count;
                if (!Sizes.TryGetValue(owner.GetType().Name + "." + f.Name, out count)) count = PlaceholderCount;
                if (ft.IsArray) list = Array.CreateInstance(element, count);
                else list = (IList)Activator.CreateInstance(ft);
                for (int i = 0; i < count; i++)
                {
                    // A list of prefabs (one per kind the code picks by number, the ground bamboos by kind): each entry a prefab of its own.
                    UnityEngine.Object item = element == typeof(GameObject) && Prefabs.Contains(Key(owner, f))
                        ? MakePrefab(Key(owner, f), i.ToString(), CarriedBy(owner, f), scene, gameTypes, depth)
                        : MakePlaceholder(owner.transform, f.Name + i, element, CarriedBy(owner, f), scene, gameTypes, depth);
                    if (item != null && !element.IsInstanceOfType(item)) item = null;
                    if (ft.IsArray) list[i] = item;
                    else list.Add(item);
                }
                f.SetValue(owner, list);
            }
            Action<Component> arrange;
            if (Arranged.TryGetValue(owner.GetType(), out arrange)) arrange(owner);
        }

        // The scene's own component of a game type, else a blank one.
        static Type[] CarriedBy(Component owner, FieldInfo f)
        {
            Type[] types;
            return Carries.TryGetValue(Key(owner, f), out types) ? types : Type.EmptyTypes;
        }

        // "Component.field"; or "object/field" where an entry names the scene object (the rows of one list: "SLFriendsList/ItemPrefab").
        static string Key(Component owner, FieldInfo f)
        {
            string byObject = owner.name + "/" + f.Name;
            return Carries.ContainsKey(byObject) || Prefabs.Contains(byObject) ? byObject : owner.GetType().Name + "." + f.Name;
        }

        static UnityEngine.Object Wire(Transform parent, string name, Type type, Type[] carries, List<Component> scene, bool gameTypes, int depth)
        {
            string target;
            if (type == typeof(Transform) && PointsAt.TryGetValue(name, out target))
            {
                Component named = scene.Find(c => c.gameObject.name == target);
                if (named != null) return named.transform;
            }
            if (!IsEngineType(type))
            {
                Component inScene = scene.Find(c => type.IsInstanceOfType(c));
                if (inScene != null) return inScene;
                if (!gameTypes) return null;
            }
            return MakePlaceholder(parent, name, type, carries, scene, gameTypes, depth);
        }

        static UnityEngine.Object MakePlaceholder(Transform parent, string name, Type type, Type[] carries, List<Component> scene, bool gameTypes, int depth)
        {
            if (type == typeof(GameObject))
            {
                // A panel or prefab the code shows or copies: inactive until it does.
                GameObject panel = NewInactive(name, parent);
                Dress(panel, carries, scene, gameTypes, depth);
                return panel;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) type = typeof(Transform);
                // A screen of the game's own is a panel not shown yet: its Awake and Start wait until it is.
                // The game's number label is drawn with its parent, as the engine's labels are.
                GameObject go = IsEngineType(type) || type == typeof(CCNumericSprite) ? NewChild(name, parent) : NewInactive(name, parent);
                Component c = go.AddComponent(type);
                if (c != null) Fill(c, scene, gameTypes, depth + 1);
                Dress(go, carries, scene, gameTypes, depth);
                return c;
            }
            if (type.IsAbstract) return null;
            if (type == typeof(Material))
            {
                Material material = new Material((Shader)null);
                material.name = name;
                return material;
            }
            try
            {
                return Resources.Load(name, type);
            }
            catch (MissingMethodException)
            {
                // A kind of asset the engine stand-in can not make blank stays unwired.
                return null;
            }
        }

        // A prefab is an asset outside the scene (Resources builds it): what it carries is added and wired there.
        static GameObject MakePrefab(string key, string index, Type[] carries, List<Component> scene, bool gameTypes, int depth)
        {
            // A prefab is an asset of its own: its wiring starts afresh, one level in (the rows of a
            // list inside a copied screen are wired like the screen).
            // An entry of a list of prefabs may carry, be tagged and dressed as its own ("Component.field" + index).
            Type[] own;
            if (Carries.TryGetValue(key + index, out own)) carries = own;
            Engine.RegisterPrefab("Prefabs/" + key + index, root =>
            {
                Dress(root, carries, scene, gameTypes, Math.Min(depth, 1));
                KeyValuePair<string, Vector3> tagged;
                if (Tagged.TryGetValue(key + index, out tagged) || Tagged.TryGetValue(key, out tagged))
                {
                    root.tag = tagged.Key;
                    BoxCollider box = root.GetComponent<BoxCollider>();
                    box.isTrigger = true;
                    box.size = tagged.Value;
                }
                Action<GameObject> dress;
                if (Dressed.TryGetValue(key + index, out dress) || Dressed.TryGetValue(key, out dress)) dress(root);
            });
            return Resources.Load<GameObject>("Prefabs/" + key + index);
        }

        // A blank scene object is a drawn, animated thing (sprite, trail, effect, panel), and carries
        // what the code asks of it.
        static void Dress(GameObject go, Type[] carries, List<Component> scene, bool gameTypes, int depth)
        {
            foreach (Type extra in carries)
                if (go.GetComponent(extra) == null)
                {
                    Component c = go.AddComponent(extra);
                    if (c != null) Fill(c, scene, gameTypes, depth + 1);
                }
            if (go.GetComponent<Renderer>() == null) go.AddComponent<MeshRenderer>();
            if (go.GetComponent<Animation>() == null) go.AddComponent<Animation>();
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    yield return f;
                }
        }
    }
}
