/*
 * Connection-status changes and server response tables come in from outside and are handed to game
 * code from Unity's frame loop. CallbackFromServer queues each response table under a lock and
 * sets a flag. On each frame Update first raises any pending connection-status change, then takes
 * at most one queued table. That table's Signal decides the success flag, and its FuncId picks
 * which of the per-request events gets the table. InitAllMembers must run before status changes
 * are seen, because it is what subscribes to the client's connection event.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DataFormat;
using ClientProvider;

/// <summary>
/// A MonoBehaviour, so Update only runs once this component is on an active GameObject. Handlers
/// attached to any event below run on the thread that calls Update, however the table or status
/// change reached this object.
/// </summary>
public class CSNetWorkCallBack : MonoBehaviour
{
    /// <summary>
    /// A single lock object that guards both mEventQueue and isCheckingMyCallBack. Those two are
    /// always changed together inside it, so a table can never be in the queue while the flag is
    /// being cleared.
    /// </summary>
    object mSyncRootBackQueue = new object();
    /// <summary>
    /// Set to true by every enqueue and set back to false only when CheckCallback finds the queue
    /// empty while holding the lock. CheckCallback reads it without the lock as a quick test, so
    /// idle frames skip locking.
    /// </summary>
    private bool isCheckingMyCallBack = false;
    /// <summary>
    /// First-in, first-out buffer of response tables waiting for dispatch. It drains at one table
    /// per frame, so five tables that arrive together are handed out over five consecutive Updates.
    /// </summary>
    Queue<DataFormat.Table> mEventQueue = new Queue<DataFormat.Table>();

    /// <summary>
    /// Set by OnStatusChanged and cleared by CheckNetChange. If the connection flips several times
    /// between two frames, only one notification goes out, and it carries the last value stored in
    /// mIsConnected.
    /// </summary>
    private bool isNetStatusChanged = false;
    /// <summary>
    /// Latest connection state reported by the client. It starts as true, so before any report the
    /// component treats the connection as up.
    /// </summary>
    private bool mIsConnected = true;
    /// <summary>
    /// Raised from CheckNetChange during Update, not from inside the client's own status callback.
    /// </summary>
    public event ClientAssistant.OnConnectStatusChanged NetStatusChangedEvent;

    /// <summary>
    /// Shared signature for every response event. isSuccess is true when the table's Signal is
    /// Normal and false when it is BadRequest, and tab is the whole response table as dequeued.
    /// </summary>
    public delegate void CallbackDelegate(bool isSuccess, Table tab);
    /// <summary>
    /// Fired for FuncId 10000. The numbers tied to each event live only in the switch inside
    /// CheckCallback, so adding an event here does nothing until a case is added there too.
    /// </summary>
    public event CallbackDelegate Callback_ApplyForPvp_Event;
    /// <summary>
    /// Fired for both FuncId 20000 and FuncId 20001, so its handlers must use the table itself to
    /// tell the two responses apart.
    /// </summary>
    public event CallbackDelegate Callback_SDKLogin_Event;
    /// <summary>
    /// Fired for FuncId 20002.
    /// </summary>
    public event CallbackDelegate Callback_SDKSever_Event;
    /// <summary>
    /// Fired for FuncId 1, the first of the mostly consecutive ids from 1 to 130 that map in
    /// declaration order.
    /// </summary>
    public event CallbackDelegate Callback_PlayerLogin_Event;
    public event CallbackDelegate Callback_InitSystem_Event;
    public event CallbackDelegate Callback_GetFriendInfo_Event;
    public event CallbackDelegate Callback_AddFriendWithSocialNetwork_Event;
    public event CallbackDelegate Callback_AddFriendWithID_Event;
    public event CallbackDelegate Callback_DelFriend_Event;
    public event CallbackDelegate Callback_GiveEnergy_Event;
    public event CallbackDelegate Callback_HintWhenEnergyFull_Event;
    public event CallbackDelegate Callback_ReadMessage_Event;
    public event CallbackDelegate Callback_ExecMessage_Event;
    public event CallbackDelegate Callback_ExecAllMessages_Event;
    public event CallbackDelegate Callback_GetTutorialInfo_Event;
    public event CallbackDelegate Callback_UnlockTutorial_Event;
    public event CallbackDelegate Callback_PassTutorial_Event;
    public event CallbackDelegate Callback_AddCoinByJade_Event;
    public event CallbackDelegate Callback_GetBankInfo_Event;
    public event CallbackDelegate Callback_SelectNinja_Event;
    public event CallbackDelegate Callback_ChangeSword_Event;
    public event CallbackDelegate Callback_SelectDragon_Event;
    public event CallbackDelegate Callback_UnlockDragon_Event;
    public event CallbackDelegate Callback_GetEverydayTaskInfo_Event;
    public event CallbackDelegate Callback_SetNickname_Event;
    public event CallbackDelegate Callback_GetCompetitorInfo_Event;
    public event CallbackDelegate Callback_GetCompetitionStatus_Event;
    public event CallbackDelegate Callback_GetCurrentOnlineNoticeInfo_Event;
    public event CallbackDelegate Callback_GetVirtualRankInfo_Event;
    public event CallbackDelegate Callback_SetVirtualRankScore_Event;
    public event CallbackDelegate Callback_PassVirtualRank_Event;
    public event CallbackDelegate Callback_ReadCompetitionReward_Event;
    public event CallbackDelegate Callback_GetCompetitionReward_Event;
    public event CallbackDelegate Callback_ExecSystemActivity_Event;
    public event CallbackDelegate Callback_IniviteFriendToOurGame_Event;
    public event CallbackDelegate Callback_GetInvitedFriendId_Event;
    public event CallbackDelegate Callback_UpdateLogInfo_Event;
    public event CallbackDelegate Callback_SetLogActivation_Event;
    public event CallbackDelegate Callback_SetLogLogin_Event;
    public event CallbackDelegate Callback_SetLogLogout_Event;
    public event CallbackDelegate Callback_CheckAccount_Event;
    public event CallbackDelegate Callback_SwitchAccount_Event;
    public event CallbackDelegate Callback_CheckMaintenance_Event;
    public event CallbackDelegate Callback_GetActivationReward_Event;
    public event CallbackDelegate Callback_SetRejectEnergyStatus_Event;
    public event CallbackDelegate Callback_GetLoginRecord_Event;
    public event CallbackDelegate Callback_TakeLoginReward_Event;
    public event CallbackDelegate Callback_GetStrangerToContinue_Event;
    public event CallbackDelegate Callback_ConfirmToMakeFriend_Event;
    public event CallbackDelegate Callback_CancelToMakeFriend_Event;
    public event CallbackDelegate Callback_RefreshAddFriendBonus_Event;
    public event CallbackDelegate Callback_GetVersionInfo_Event;
    public event CallbackDelegate Callback_GetTitleMissionInfo_Event;
    public event CallbackDelegate Callback_InitTitleMission_Event;
    public event CallbackDelegate Callback_UnlockTitleMission_Event;
    public event CallbackDelegate Callback_PassTitleMission_Event;
    public event CallbackDelegate Callback_TakeEverydayTaskReward_Event;
    public event CallbackDelegate Callback_StartGame_Event;
    public event CallbackDelegate Callback_FinishGame_Event;
    public event CallbackDelegate Callback_OpenMiracleEgg_Event;
    public event CallbackDelegate Callback_BuySkillBalls_Event;
    public event CallbackDelegate Callback_RefreshTitleByFame_Event;
    public event CallbackDelegate Callback_TakeTitleExam_Event;
    public event CallbackDelegate Callback_FillHammer4SwordLevelUp_Event;
    public event CallbackDelegate Callback_FillEnergy4Running_Event;
    public event CallbackDelegate Callback_OperateNinja_Event;
    public event CallbackDelegate Callback_OperateSword_Event;
    public event CallbackDelegate Callback_PayContinueFee_Event;
    public event CallbackDelegate Callback_UnlockArchimedes_Event;
    public event CallbackDelegate Callback_SetUDIDInfo_Event;
    public event CallbackDelegate Callback_OperateNinja2_Event;
    public event CallbackDelegate Callback_GetAssetCardInfo_Event;
    public event CallbackDelegate Callback_TakeAssetCardBonus_Event;
    public event CallbackDelegate Callback_GetLinkInfo_Event;
    public event CallbackDelegate Callback_Share2AppStoreAndReward_Event;
    public event CallbackDelegate Callback_FinishGame2_Event;
    public event CallbackDelegate Callback_ReadSystemActivity_Event;
    public event CallbackDelegate Callback_TakeSystemActivityReward_Event;
    public event CallbackDelegate Callback_GetDragonFeedInfo_Event;
    public event CallbackDelegate Callback_FeedDragon_Event;
    public event CallbackDelegate Callback_GetDragonFeedReward_Event;
    public event CallbackDelegate Callback_GetMedalInfo_Event;
    public event CallbackDelegate Callback_GetServerInfo_Event;
    public event CallbackDelegate Callback_FinishGame3_Event;
    public event CallbackDelegate Callback_GetPlayerDomainInfo_Event;
    public event CallbackDelegate Callback_SetPlayerDomainInfo_Event;
    public event CallbackDelegate Callback_GetPlayerDomainRankList_Event;
    public event CallbackDelegate Callback_GetPlayerDomainRank_Event;
    public event CallbackDelegate Callback_GetBestPlayers_Event;
    public event CallbackDelegate Callback_GetPlayerDomainRankStatus_Event;
    public event CallbackDelegate Callback_Share2SocialPlatform_Event;
    public event CallbackDelegate Callback_UnlockNinja_Event;
    public event CallbackDelegate Callback_FinishGame4_Event;
    public event CallbackDelegate Callback_GetNinjaSkinInfo_Event;
    public event CallbackDelegate Callback_UnlockNinjaSkin_Event;
    public event CallbackDelegate Callback_PutOnNinjaSkin_Event;
    public event CallbackDelegate Callback_GetShopPackage_Event;
    public event CallbackDelegate Callback_BuyShopPackageByJade_Event;
    public event CallbackDelegate Callback_OperateDragon_Event;
    public event CallbackDelegate Callback_TakeUpgradeBenifit_Event;
    public event CallbackDelegate Callback_GetAllPvpWaitingInfo_Event;
    public event CallbackDelegate Callback_GetOnePvpWaitingInfo_Event;
    public event CallbackDelegate Callback_GetReadyPvpInfo_Event;
    public event CallbackDelegate Callback_MakeBillOfPvp_Event;
    public event CallbackDelegate Callback_StartGame2_Event;
    public event CallbackDelegate Callback_PatchedDealMsg_Event;
    public event CallbackDelegate Callback_GetGameItemList_Event;
    public event CallbackDelegate Callback_GetWeaponList_Event;
    public event CallbackDelegate Callback_StrengthenWeapon_Event;
    public event CallbackDelegate Callback_EvolveWeapon_Event;
    public event CallbackDelegate Callback_SelectWeapon_Event;
    public event CallbackDelegate Callback_GetPlayerDetailInfo_Event;
    public event CallbackDelegate Callback_GoodLuckWithFish_Event;
    public event CallbackDelegate Callback_GoodLuckMultiplyTenWithFish_Event;
    public event CallbackDelegate Callback_GoodLuckWithCoin_Event;
    public event CallbackDelegate Callback_GoodLuckWithJade_Event;
    public event CallbackDelegate Callback_GoodLuckMultiplyTenWithJade_Event;
    public event CallbackDelegate Callback_GetExchangableItemList_Event;
    public event CallbackDelegate Callback_ExchangeItemByFish_Event;
    public event CallbackDelegate Callback_BuyFish_Event;
    public event CallbackDelegate Callback_GetBuyJadeBonus_Event;
    public event CallbackDelegate Callback_TakeBuyJadeBonus_Event;
    public event CallbackDelegate Callback_GetGoodLuckStatus_Event;
    public event CallbackDelegate Callback_BuyShopPackageByCash_Event;
    public event CallbackDelegate Callback_GetEnergyInfo_Event;
    public event CallbackDelegate Callback_BuyShopPackageByCash_ForCheckOnly_Event;
    /// <summary>
    /// Fired for FuncId 124. Unlike the events around it, its name has no _Event suffix, so look
    /// for it by exactly this name when subscribing.
    /// </summary>
    public event CallbackDelegate CallBack_WarRewardTable;
    public event CallbackDelegate CallBack_MyReward_Event;
    public event CallbackDelegate CallBack_AcceptReward_Event;
    public event CallbackDelegate CallBack_PvpLimit_Event;
    public event CallbackDelegate CallBack_Marsinfo_Event;
    public event CallbackDelegate Callback_GetSurplusMaterial_Event;
    public event CallbackDelegate Callback_ExchangeFishByMaterial_Event;
    /// <summary>
    /// Fired for FuncId 132. There is no case for 131, so a table with that id is dequeued and
    /// dropped without raising anything.
    /// </summary>
    public event CallbackDelegate CallBack_CurrentRrewardinfo_Event;
    public event CallbackDelegate Callback_FinishGame5_Event;
    /// <summary>
    /// Fired for FuncId 134, and the next event for 135. The following one jumps to 137, and 136
    /// has no case.
    /// </summary>
    public event CallbackDelegate Callback_GetOneRealPvpWaitingInfo_Event;
    public event CallbackDelegate Callback_GetAllRealPvpWaitingInfo_Event;
    public event CallbackDelegate Callback_GetRealPvpRewardInfo_Event;
    public event CallbackDelegate Callback_GetLotter5Info_Event;
    public event CallbackDelegate Callback_GoodLuckMultiplyFiveWithFish_Event;
    public event CallbackDelegate Callback_GetFameAndTitle_Event;
    /// <summary>
    /// Fired for FuncId 151. The ids from 141 to 150 and 152 have no case in the dispatch switch.
    /// </summary>
    public event CallbackDelegate Callback_EvolveDragon_Event;
    /// <summary>
    /// Fired for FuncId 153.
    /// </summary>
    public event CallbackDelegate Callback_TakeWeekCardJade_Event;
    /// <summary>
    /// Fired for FuncId 10003.
    /// </summary>
    public event CallbackDelegate CallBack_PVPRoomInfo_Event;
    /// <summary>
    /// Fired for FuncId 1000, which is a different id from the 10000 used by
    /// Callback_ApplyForPvp_Event.
    /// </summary>
    public event CallbackDelegate CallBack_PVPOtherPlayerData_Event;

    /// <summary>
    /// Must be called once the shared client in PublicHolder.Instance.GlobalData exists, because it
    /// dereferences that client directly. Until this runs, connection changes never reach
    /// NetStatusChangedEvent. Queued server responses still dispatch, since CallbackFromServer does
    /// not depend on this setup.
    /// </summary>
    public void InitAllMembers()
    {
        // Keeps this GameObject alive across scene loads, so its subscriptions and any tables
        // still queued survive a scene change.
        DontDestroyOnLoad(this.gameObject);
        // Removing the handler before adding it makes repeated calls leave exactly one
        // subscription. Calling InitAllMembers twice therefore does not deliver each status change
        // twice.
        PublicHolder.Instance.GlobalData.client.ConnectStatusChangedEvent -= OnStatusChanged;
        PublicHolder.Instance.GlobalData.client.ConnectStatusChangedEvent += OnStatusChanged;
    }

    /// <summary>
    /// Only records the new state and raises the flag. The event itself is raised later from
    /// Update, so subscribers always run inside the frame loop.
    /// </summary>
    private void OnStatusChanged(bool isConnected)
    {
        mIsConnected = isConnected;
        isNetStatusChanged = true;
    }

    /// <summary>
    /// Handles the status change before the response in the same frame. If both are pending,
    /// NetStatusChangedEvent handlers run before that frame's response event.
    /// </summary>
    void Update()
    {
        CheckNetChange();
        CheckCallback();
    }

    /// <summary>
    /// Raises NetStatusChangedEvent at most once per frame, using whatever connection state was
    /// stored last.
    /// </summary>
    private void CheckNetChange()
    {
        if (isNetStatusChanged)
        {
            // The flag is cleared before the handlers run, so a handler that throws does not cause
            // the same change to be raised again next frame. A change reported while the handlers
            // are running sets the flag again and is delivered next frame.
            isNetStatusChanged = false;
            // With no subscribers the flag is still cleared, so that change is dropped rather than
            // kept for a subscriber that attaches later.
            if (NetStatusChangedEvent != null)
            {
                // A multicast delegate stops at the first handler that throws. The catch keeps
                // Update alive, but handlers after the failing one miss this notification.
                try
                {
                    NetStatusChangedEvent(mIsConnected);
                }
                catch (Exception e)
                {
                    // Uses MonoBehaviour.print, which writes to the Unity log just like Debug.Log
                    // does.
                    print("[Error] NetStatusChanged: " + e.Message + " [Trace]" + e.StackTrace);
                }
            }
        }
    }

    /// <summary>
    /// Dispatches at most one queued table per call. With three tables queued, three frames each
    /// dispatch one, and the fourth frame finds the queue empty and clears isCheckingMyCallBack.
    /// </summary>
    private void CheckCallback()
    {
        if (isCheckingMyCallBack)
        {
            // Stays null if the queue was empty. Also stays null when a null table was queued,
            // because the Dequeue then returns null.
            Table tab = null;
            // Dequeue and the empty check share the lock with CallbackFromServer. A table queued
            // at the same moment either gets dequeued here or sets the flag back to true after it
            // is cleared, so it is never left waiting unseen.
            lock (mSyncRootBackQueue)
            {
                if (mEventQueue.Count > 0)
                {
                    tab = mEventQueue.Dequeue();
                }
                else
                {
                    // The flag is cleared only after a check under the lock finds the queue empty.
                    // Until then, every frame keeps taking the lock.
                    isCheckingMyCallBack = false;
                }
            }
            // Covers both an empty queue and a null table that was queued. Either way nothing is
            // dispatched this frame, and a null table has already been removed for good.
            if (tab == null)
            {
                return;
            }

            bool IsSuccess;
            // Only Normal and BadRequest tables reach a handler. Any other Signal value makes the
            // method return here, and that table is gone from the queue without any event or log
            // entry.
            switch (tab.Signal)
            {
                case DataSignal.Normal: IsSuccess = true; break;
                case DataSignal.BadRequest: IsSuccess = false; break;
                default: return;
            }
            // Read once, so the error log below can report which request id's handler failed.
            int FuncId = tab.FuncId;
            // The table is already out of the queue, so if a handler throws it is logged and not
            // retried. The next queued table is dispatched on the following frame as usual.
            try
            {
                // Ids not listed here, such as 131, 136 or 141, fall through without a default and
                // are discarded quietly. The order of the cases does not matter, so the late case
                // for 1000 works the same as one placed in numeric order.
                switch (FuncId)
                {
                    // Every case first checks for subscribers. If nobody is subscribed when the
                    // table is dequeued, the response is lost, even if a handler subscribes on a
                    // later frame.
                    case 1: if (Callback_PlayerLogin_Event != null) Callback_PlayerLogin_Event(IsSuccess, tab); break;
                    case 2: if (Callback_InitSystem_Event != null) Callback_InitSystem_Event(IsSuccess, tab); break;
                    case 3: if (Callback_GetFriendInfo_Event != null) Callback_GetFriendInfo_Event(IsSuccess, tab); break;
                    case 4: if (Callback_AddFriendWithSocialNetwork_Event != null) Callback_AddFriendWithSocialNetwork_Event(IsSuccess, tab); break;
                    case 5: if (Callback_AddFriendWithID_Event != null) Callback_AddFriendWithID_Event(IsSuccess, tab); break;
                    case 6: if (Callback_DelFriend_Event != null) Callback_DelFriend_Event(IsSuccess, tab); break;
                    case 7: if (Callback_GiveEnergy_Event != null) Callback_GiveEnergy_Event(IsSuccess, tab); break;
                    case 8: if (Callback_HintWhenEnergyFull_Event != null) Callback_HintWhenEnergyFull_Event(IsSuccess, tab); break;
                    case 9: if (Callback_ReadMessage_Event != null) Callback_ReadMessage_Event(IsSuccess, tab); break;
                    case 10: if (Callback_ExecMessage_Event != null) Callback_ExecMessage_Event(IsSuccess, tab); break;
                    case 11: if (Callback_ExecAllMessages_Event != null) Callback_ExecAllMessages_Event(IsSuccess, tab); break;
                    case 12: if (Callback_GetTutorialInfo_Event != null) Callback_GetTutorialInfo_Event(IsSuccess, tab); break;
                    case 13: if (Callback_UnlockTutorial_Event != null) Callback_UnlockTutorial_Event(IsSuccess, tab); break;
                    case 14: if (Callback_PassTutorial_Event != null) Callback_PassTutorial_Event(IsSuccess, tab); break;
                    case 15: if (Callback_AddCoinByJade_Event != null) Callback_AddCoinByJade_Event(IsSuccess, tab); break;
                    case 16: if (Callback_GetBankInfo_Event != null) Callback_GetBankInfo_Event(IsSuccess, tab); break;
                    case 17: if (Callback_SelectNinja_Event != null) Callback_SelectNinja_Event(IsSuccess, tab); break;
                    case 18: if (Callback_ChangeSword_Event != null) Callback_ChangeSword_Event(IsSuccess, tab); break;
                    case 19: if (Callback_SelectDragon_Event != null) Callback_SelectDragon_Event(IsSuccess, tab); break;
                    case 20: if (Callback_UnlockDragon_Event != null) Callback_UnlockDragon_Event(IsSuccess, tab); break;
                    case 21: if (Callback_GetEverydayTaskInfo_Event != null) Callback_GetEverydayTaskInfo_Event(IsSuccess, tab); break;
                    case 22: if (Callback_SetNickname_Event != null) Callback_SetNickname_Event(IsSuccess, tab); break;
                    case 23: if (Callback_GetCompetitorInfo_Event != null) Callback_GetCompetitorInfo_Event(IsSuccess, tab); break;
                    case 24: if (Callback_GetCompetitionStatus_Event != null) Callback_GetCompetitionStatus_Event(IsSuccess, tab); break;
                    case 25: if (Callback_GetCurrentOnlineNoticeInfo_Event != null) Callback_GetCurrentOnlineNoticeInfo_Event(IsSuccess, tab); break;
                    case 26: if (Callback_GetVirtualRankInfo_Event != null) Callback_GetVirtualRankInfo_Event(IsSuccess, tab); break;
                    case 27: if (Callback_SetVirtualRankScore_Event != null) Callback_SetVirtualRankScore_Event(IsSuccess, tab); break;
                    case 28: if (Callback_PassVirtualRank_Event != null) Callback_PassVirtualRank_Event(IsSuccess, tab); break;
                    case 29: if (Callback_ReadCompetitionReward_Event != null) Callback_ReadCompetitionReward_Event(IsSuccess, tab); break;
                    case 30: if (Callback_GetCompetitionReward_Event != null) Callback_GetCompetitionReward_Event(IsSuccess, tab); break;
                    case 31: if (Callback_ExecSystemActivity_Event != null) Callback_ExecSystemActivity_Event(IsSuccess, tab); break;
                    case 32: if (Callback_IniviteFriendToOurGame_Event != null) Callback_IniviteFriendToOurGame_Event(IsSuccess, tab); break;
                    case 33: if (Callback_GetInvitedFriendId_Event != null) Callback_GetInvitedFriendId_Event(IsSuccess, tab); break;
                    case 34: if (Callback_UpdateLogInfo_Event != null) Callback_UpdateLogInfo_Event(IsSuccess, tab); break;
                    case 35: if (Callback_SetLogActivation_Event != null) Callback_SetLogActivation_Event(IsSuccess, tab); break;
                    case 36: if (Callback_SetLogLogin_Event != null) Callback_SetLogLogin_Event(IsSuccess, tab); break;
                    case 37: if (Callback_SetLogLogout_Event != null) Callback_SetLogLogout_Event(IsSuccess, tab); break;
                    case 38: if (Callback_CheckAccount_Event != null) Callback_CheckAccount_Event(IsSuccess, tab); break;
                    case 39: if (Callback_SwitchAccount_Event != null) Callback_SwitchAccount_Event(IsSuccess, tab); break;
                    case 40: if (Callback_CheckMaintenance_Event != null) Callback_CheckMaintenance_Event(IsSuccess, tab); break;
                    case 41: if (Callback_GetActivationReward_Event != null) Callback_GetActivationReward_Event(IsSuccess, tab); break;
                    case 42: if (Callback_SetRejectEnergyStatus_Event != null) Callback_SetRejectEnergyStatus_Event(IsSuccess, tab); break;
                    case 43: if (Callback_GetLoginRecord_Event != null) Callback_GetLoginRecord_Event(IsSuccess, tab); break;
                    case 44: if (Callback_TakeLoginReward_Event != null) Callback_TakeLoginReward_Event(IsSuccess, tab); break;
                    case 45: if (Callback_GetStrangerToContinue_Event != null) Callback_GetStrangerToContinue_Event(IsSuccess, tab); break;
                    case 46: if (Callback_ConfirmToMakeFriend_Event != null) Callback_ConfirmToMakeFriend_Event(IsSuccess, tab); break;
                    case 47: if (Callback_CancelToMakeFriend_Event != null) Callback_CancelToMakeFriend_Event(IsSuccess, tab); break;
                    case 48: if (Callback_RefreshAddFriendBonus_Event != null) Callback_RefreshAddFriendBonus_Event(IsSuccess, tab); break;
                    case 49: if (Callback_GetVersionInfo_Event != null) Callback_GetVersionInfo_Event(IsSuccess, tab); break;
                    case 50: if (Callback_GetTitleMissionInfo_Event != null) Callback_GetTitleMissionInfo_Event(IsSuccess, tab); break;
                    case 51: if (Callback_InitTitleMission_Event != null) Callback_InitTitleMission_Event(IsSuccess, tab); break;
                    case 52: if (Callback_UnlockTitleMission_Event != null) Callback_UnlockTitleMission_Event(IsSuccess, tab); break;
                    case 53: if (Callback_PassTitleMission_Event != null) Callback_PassTitleMission_Event(IsSuccess, tab); break;
                    case 54: if (Callback_TakeEverydayTaskReward_Event != null) Callback_TakeEverydayTaskReward_Event(IsSuccess, tab); break;
                    case 55: if (Callback_StartGame_Event != null) Callback_StartGame_Event(IsSuccess, tab); break;
                    case 56: if (Callback_FinishGame_Event != null) Callback_FinishGame_Event(IsSuccess, tab); break;
                    case 57: if (Callback_OpenMiracleEgg_Event != null) Callback_OpenMiracleEgg_Event(IsSuccess, tab); break;
                    case 58: if (Callback_BuySkillBalls_Event != null) Callback_BuySkillBalls_Event(IsSuccess, tab); break;
                    case 59: if (Callback_RefreshTitleByFame_Event != null) Callback_RefreshTitleByFame_Event(IsSuccess, tab); break;
                    case 60: if (Callback_TakeTitleExam_Event != null) Callback_TakeTitleExam_Event(IsSuccess, tab); break;
                    case 61: if (Callback_FillHammer4SwordLevelUp_Event != null) Callback_FillHammer4SwordLevelUp_Event(IsSuccess, tab); break;
                    case 62: if (Callback_FillEnergy4Running_Event != null) Callback_FillEnergy4Running_Event(IsSuccess, tab); break;
                    case 63: if (Callback_OperateNinja_Event != null) Callback_OperateNinja_Event(IsSuccess, tab); break;
                    case 64: if (Callback_OperateSword_Event != null) Callback_OperateSword_Event(IsSuccess, tab); break;
                    case 65: if (Callback_PayContinueFee_Event != null) Callback_PayContinueFee_Event(IsSuccess, tab); break;
                    case 66: if (Callback_UnlockArchimedes_Event != null) Callback_UnlockArchimedes_Event(IsSuccess, tab); break;
                    case 67: if (Callback_SetUDIDInfo_Event != null) Callback_SetUDIDInfo_Event(IsSuccess, tab); break;
                    case 68: if (Callback_OperateNinja2_Event != null) Callback_OperateNinja2_Event(IsSuccess, tab); break;
                    case 69: if (Callback_GetAssetCardInfo_Event != null) Callback_GetAssetCardInfo_Event(IsSuccess, tab); break;
                    case 70: if (Callback_TakeAssetCardBonus_Event != null) Callback_TakeAssetCardBonus_Event(IsSuccess, tab); break;
                    case 71: if (Callback_GetLinkInfo_Event != null) Callback_GetLinkInfo_Event(IsSuccess, tab); break;
                    case 72: if (Callback_Share2AppStoreAndReward_Event != null) Callback_Share2AppStoreAndReward_Event(IsSuccess, tab); break;
                    case 73: if (Callback_FinishGame2_Event != null) Callback_FinishGame2_Event(IsSuccess, tab); break;
                    case 74: if (Callback_ReadSystemActivity_Event != null) Callback_ReadSystemActivity_Event(IsSuccess, tab); break;
                    case 75: if (Callback_TakeSystemActivityReward_Event != null) Callback_TakeSystemActivityReward_Event(IsSuccess, tab); break;
                    case 76: if (Callback_GetDragonFeedInfo_Event != null) Callback_GetDragonFeedInfo_Event(IsSuccess, tab); break;
                    case 77: if (Callback_FeedDragon_Event != null) Callback_FeedDragon_Event(IsSuccess, tab); break;
                    case 78: if (Callback_GetDragonFeedReward_Event != null) Callback_GetDragonFeedReward_Event(IsSuccess, tab); break;
                    case 79: if (Callback_GetMedalInfo_Event != null) Callback_GetMedalInfo_Event(IsSuccess, tab); break;
                    case 80: if (Callback_GetServerInfo_Event != null) Callback_GetServerInfo_Event(IsSuccess, tab); break;
                    case 81: if (Callback_FinishGame3_Event != null) Callback_FinishGame3_Event(IsSuccess, tab); break;
                    case 82: if (Callback_GetPlayerDomainInfo_Event != null) Callback_GetPlayerDomainInfo_Event(IsSuccess, tab); break;
                    case 83: if (Callback_SetPlayerDomainInfo_Event != null) Callback_SetPlayerDomainInfo_Event(IsSuccess, tab); break;
                    case 84: if (Callback_GetPlayerDomainRankList_Event != null) Callback_GetPlayerDomainRankList_Event(IsSuccess, tab); break;
                    case 85: if (Callback_GetPlayerDomainRank_Event != null) Callback_GetPlayerDomainRank_Event(IsSuccess, tab); break;
                    case 86: if (Callback_GetBestPlayers_Event != null) Callback_GetBestPlayers_Event(IsSuccess, tab); break;
                    case 87: if (Callback_GetPlayerDomainRankStatus_Event != null) Callback_GetPlayerDomainRankStatus_Event(IsSuccess, tab); break;
                    case 88: if (Callback_Share2SocialPlatform_Event != null) Callback_Share2SocialPlatform_Event(IsSuccess, tab); break;
                    case 89: if (Callback_UnlockNinja_Event != null) Callback_UnlockNinja_Event(IsSuccess, tab); break;
                    case 90: if (Callback_FinishGame4_Event != null) Callback_FinishGame4_Event(IsSuccess, tab); break;
                    case 91: if (Callback_GetNinjaSkinInfo_Event != null) Callback_GetNinjaSkinInfo_Event(IsSuccess, tab); break;
                    case 92: if (Callback_UnlockNinjaSkin_Event != null) Callback_UnlockNinjaSkin_Event(IsSuccess, tab); break;
                    case 93: if (Callback_PutOnNinjaSkin_Event != null) Callback_PutOnNinjaSkin_Event(IsSuccess, tab); break;
                    case 94: if (Callback_GetShopPackage_Event != null) Callback_GetShopPackage_Event(IsSuccess, tab); break;
                    case 95: if (Callback_BuyShopPackageByJade_Event != null) Callback_BuyShopPackageByJade_Event(IsSuccess, tab); break;
                    case 96: if (Callback_OperateDragon_Event != null) Callback_OperateDragon_Event(IsSuccess, tab); break;
                    case 97: if (Callback_TakeUpgradeBenifit_Event != null) Callback_TakeUpgradeBenifit_Event(IsSuccess, tab); break;
                    case 98: if (Callback_GetAllPvpWaitingInfo_Event != null) Callback_GetAllPvpWaitingInfo_Event(IsSuccess, tab); break;
                    case 99: if (Callback_GetOnePvpWaitingInfo_Event != null) Callback_GetOnePvpWaitingInfo_Event(IsSuccess, tab); break;
                    case 100: if (Callback_GetReadyPvpInfo_Event != null) Callback_GetReadyPvpInfo_Event(IsSuccess, tab); break;
                    case 101: if (Callback_MakeBillOfPvp_Event != null) Callback_MakeBillOfPvp_Event(IsSuccess, tab); break;
                    case 102: if (Callback_StartGame2_Event != null) Callback_StartGame2_Event(IsSuccess, tab); break;
                    case 103: if (Callback_PatchedDealMsg_Event != null) Callback_PatchedDealMsg_Event(IsSuccess, tab); break;
                    case 104: if (Callback_GetGameItemList_Event != null) Callback_GetGameItemList_Event(IsSuccess, tab); break;
                    case 105: if (Callback_GetWeaponList_Event != null) Callback_GetWeaponList_Event(IsSuccess, tab); break;
                    case 106: if (Callback_StrengthenWeapon_Event != null) Callback_StrengthenWeapon_Event(IsSuccess, tab); break;
                    case 107: if (Callback_EvolveWeapon_Event != null) Callback_EvolveWeapon_Event(IsSuccess, tab); break;
                    case 108: if (Callback_SelectWeapon_Event != null) Callback_SelectWeapon_Event(IsSuccess, tab); break;
                    case 109: if (Callback_GetPlayerDetailInfo_Event != null) Callback_GetPlayerDetailInfo_Event(IsSuccess, tab); break;
                    case 110: if (Callback_GoodLuckWithFish_Event != null) Callback_GoodLuckWithFish_Event(IsSuccess, tab); break;
                    case 111: if (Callback_GoodLuckMultiplyTenWithFish_Event != null) Callback_GoodLuckMultiplyTenWithFish_Event(IsSuccess, tab); break;
                    case 112: if (Callback_GoodLuckWithCoin_Event != null) Callback_GoodLuckWithCoin_Event(IsSuccess, tab); break;
                    case 113: if (Callback_GoodLuckWithJade_Event != null) Callback_GoodLuckWithJade_Event(IsSuccess, tab); break;
                    case 114: if (Callback_GoodLuckMultiplyTenWithJade_Event != null) Callback_GoodLuckMultiplyTenWithJade_Event(IsSuccess, tab); break;
                    case 115: if (Callback_GetExchangableItemList_Event != null) Callback_GetExchangableItemList_Event(IsSuccess, tab); break;
                    case 116: if (Callback_ExchangeItemByFish_Event != null) Callback_ExchangeItemByFish_Event(IsSuccess, tab); break;
                    case 117: if (Callback_BuyFish_Event != null) Callback_BuyFish_Event(IsSuccess, tab); break;
                    case 118: if (Callback_GetBuyJadeBonus_Event != null) Callback_GetBuyJadeBonus_Event(IsSuccess, tab); break;
                    case 119: if (Callback_TakeBuyJadeBonus_Event != null) Callback_TakeBuyJadeBonus_Event(IsSuccess, tab); break;
                    case 120: if (Callback_GetGoodLuckStatus_Event != null) Callback_GetGoodLuckStatus_Event(IsSuccess, tab); break;
                    case 121: if (Callback_BuyShopPackageByCash_Event != null) Callback_BuyShopPackageByCash_Event(IsSuccess, tab); break;
                    case 122: if (Callback_GetEnergyInfo_Event != null) Callback_GetEnergyInfo_Event(IsSuccess, tab); break;
                    case 123: if (Callback_BuyShopPackageByCash_ForCheckOnly_Event != null) Callback_BuyShopPackageByCash_ForCheckOnly_Event(IsSuccess, tab); break;
                    // The one case that calls an event without the _Event suffix.
                    case 124: if (CallBack_WarRewardTable != null) CallBack_WarRewardTable(IsSuccess, tab); break;
                    case 125: if (CallBack_MyReward_Event != null) CallBack_MyReward_Event(IsSuccess, tab); break;
                    case 126: if (CallBack_AcceptReward_Event != null) CallBack_AcceptReward_Event(IsSuccess, tab); break;
                    case 127: if (CallBack_PvpLimit_Event != null) CallBack_PvpLimit_Event(IsSuccess, tab); break;
                    case 128: if (CallBack_Marsinfo_Event != null) CallBack_Marsinfo_Event(IsSuccess, tab); break;
                    case 129: if (Callback_GetSurplusMaterial_Event != null) Callback_GetSurplusMaterial_Event(IsSuccess, tab); break;
                    case 130: if (Callback_ExchangeFishByMaterial_Event != null) Callback_ExchangeFishByMaterial_Event(IsSuccess, tab); break;
                    // Ids jump from 130 to 132 here, and again from 135 to 137 two cases below.
                    case 132: if (CallBack_CurrentRrewardinfo_Event != null) CallBack_CurrentRrewardinfo_Event(IsSuccess, tab); break;
                    case 133: if (Callback_FinishGame5_Event != null) Callback_FinishGame5_Event(IsSuccess, tab); break;
                    case 134: if (Callback_GetOneRealPvpWaitingInfo_Event != null) Callback_GetOneRealPvpWaitingInfo_Event(IsSuccess, tab); break;
                    case 135: if (Callback_GetAllRealPvpWaitingInfo_Event != null) Callback_GetAllRealPvpWaitingInfo_Event(IsSuccess, tab); break;
                    case 137: if (Callback_GetRealPvpRewardInfo_Event != null) Callback_GetRealPvpRewardInfo_Event(IsSuccess, tab); break;
                    case 138: if (Callback_GetLotter5Info_Event != null) Callback_GetLotter5Info_Event(IsSuccess, tab); break;
                    case 139: if (Callback_GoodLuckMultiplyFiveWithFish_Event != null) Callback_GoodLuckMultiplyFiveWithFish_Event(IsSuccess, tab); break;
                    case 140: if (Callback_GetFameAndTitle_Event != null) Callback_GetFameAndTitle_Event(IsSuccess, tab); break;
                    // Ids jump from 140 to 151 here and then to 153.
                    case 151: if (Callback_EvolveDragon_Event != null) Callback_EvolveDragon_Event(IsSuccess, tab); break;
                    case 153: if ( Callback_TakeWeekCardJade_Event != null) Callback_TakeWeekCardJade_Event(IsSuccess, tab); break;
                    case 10000: if (Callback_ApplyForPvp_Event != null) Callback_ApplyForPvp_Event(IsSuccess, tab); break;
                    case 10003: if (CallBack_PVPRoomInfo_Event != null) CallBack_PVPRoomInfo_Event(IsSuccess, tab); break;
                    // Ids 20000 and 20001 both go to the same SDK login event, and 20002 goes to
                    // the separate Callback_SDKSever_Event.
                    case 20000: if (Callback_SDKLogin_Event != null) Callback_SDKLogin_Event(IsSuccess, tab); break;
                    case 20001: if (Callback_SDKLogin_Event != null) Callback_SDKLogin_Event(IsSuccess, tab); break;
                    case 20002: if (Callback_SDKSever_Event != null) Callback_SDKSever_Event(IsSuccess, tab); break;
                    // FuncId 1000 is matched separately from 10000. Both are ordinary int cases,
                    // so writing one for the other would send the table to the wrong event.
                    case 1000: if (CallBack_PVPOtherPlayerData_Event != null) CallBack_PVPOtherPlayerData_Event(IsSuccess, tab); break;
                }
            }
            catch (Exception e)
            {
                // Logs the request id together with the exception's message and stack trace. The
                // exception is swallowed, so the caller of Update never sees it.
                UnityEngine.Debug.Log("CallbackEntry_Exception:" + FuncId.ToString() + "_" + e.Message + "_" + e.StackTrace);
            }
        }
    }
    /// <summary>
    /// 回调我
    /// </summary>
    /// <param name="tab">消息包</param>
    public void CallbackFromServer(Table tab)
    {
        // Both the enqueue and the flag update happen inside the lock that CheckCallback uses, so
        // a table queued while the flag is being cleared is not skipped. The queue has no size
        // limit. If tables arrive faster than one per frame, they pile up and are each dispatched
        // later.
        lock (mSyncRootBackQueue)
        {
            // Null is accepted here, but CheckCallback later discards it without raising any
            // event.
            mEventQueue.Enqueue(tab);
            // Setting the flag here, while still holding the lock, is what makes the next Update
            // look in the queue.
            isCheckingMyCallBack = true;
        }
    }
}
