/*
 * Drives a four-tab message panel and sends the chosen message's action to the server. iType (1–4)
 * picks which MsgSystem list is bound to the scroll list. It also picks the badge, the empty
 * marker and the tab button that ShowEnableBtn and ShowTipsNum update. ClickReadMsg stores the
 * chosen unit and its index, then either opens the add-friend confirmation, spawns the online
 * notice, or goes through a heartbeat check to client.ExecMessage, whose reply OnExecMessage turns
 * into toasts, reward dialogs and a reloaded tab. The agree, reject and read-all paths follow the
 * same request-then-callback pattern, and every handler removes itself from its event when it
 * runs. Two replies only set a flag, and Update performs their follow-up work on its next run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using DataFormat;

public class CSMsgControl : MonoBehaviour
{
    public GameObject ObjMsgUnit;
    public CCScrollList SLMsg;
    private bool isLateShowMsg = false;

    /// <summary>
    /// TrBtnEnable, TrBtnDisable and STBtnName are indexed in parallel with the same loop index in
    /// ShowEnableBtn, so the other two arrays must be at least as long as TrBtnEnable; index i
    /// belongs to tab i + 1.
    /// </summary>
    public Transform[] TrBtnEnable;
    public Transform[] TrBtnDisable;
    public SpriteText[] STBtnName;
    /// <summary>
    /// Current tab, 1 to 4; it selects the list shown, the badge and marker touched, and is passed
    /// to GetUnit and ExeMsg. It is 0 only until Start reaches LateShowAllMsg.
    /// </summary>
    private int iType = 0;

    /// <summary>
    /// One badge per tab: element 0 for tab 1 through element 3 for tab 4, filled by ShowTipsNum.
    /// </summary>
    public CCTipsHint[] STTips;
    /// <summary>
    /// Empty-list markers; element iType - 1 is shown only while the current tab's list has no
    /// entries.
    /// </summary>
    public Transform[] TrNoMsg;
    /// <summary>
    /// Shown with scale 1 and hidden with scale 0; only tab 1 can show it, and only when that list
    /// holds an energy unit.
    /// </summary>
    public Transform TrReceivedAllBtn;
    /// <summary>
    /// Local position applied after Start parents the panel to the main camera.
    /// </summary>
    public Vector3 vPosOnCamera;

    public Transform TrAddFriendConfirm;
    public SpriteText STAddFriendDes;

    public GameObject ObjReward;
    /// <summary>
    /// Index of the chosen message inside the current tab's list; later passed to ExeMsg and
    /// SLMsg.RemoveData, so it must still match that list when the reply arrives.
    /// </summary>
    private int iMsg = 0;
    /// <summary>
    /// Set by ClickReadMsg and read by every later request and callback for the sender id, name,
    /// type, validity range and gift code.
    /// </summary>
    private CSGlobalData.MsgUnit currentUsingMsgUnit;
    /// <summary>
    /// Reward type to amount, handed to CSRewardDialog.ShowReward; keys 1, 2 and 201 are written by
    /// OnExecMessage, and it is cleared at the start of each reply.
    /// </summary>
    private Dictionary<int, int> DicReward = new Dictionary<int, int>();

    /// <summary>
    /// Registers this panel in the global data and parents it to the main camera before loading the
    /// first tab.
    /// </summary>
    void Start()
    {
        PublicHolder.Instance.GlobalData.MsgControl = this;
        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = vPosOnCamera;

        LateShowAllMsg();
    }

    /// <summary>
    /// Both flags are set inside network callbacks and consumed by Update, so the follow-up UI work
    /// runs on the next Update call rather than inside the callback.
    /// </summary>
    private bool isExeMsgSuccess = false;
    private bool isOnSyncExecAllMsg = false;
    void Update()
    {
        if (isExeMsgSuccess)
        {
            ExeMsgSuccess();
            // Cleared after the call, so each set of the flag triggers one ExeMsgSuccess.
            isExeMsgSuccess = false;
        }

        if (isOnSyncExecAllMsg)
        {
            isOnSyncExecAllMsg = false;
            OnSyncExecAllMsg();
        }
    }


    /// <summary>
    /// ShowTipsNum(0) takes its default branch and fills all four badges before tab 1 is opened.
    /// </summary>
    void LateShowAllMsg()
    {
        ShowTipsNum(0);
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        iType = 1;
        ClickFanTuan();
    }

    /// <summary>
    /// _idx is a position in the current tab's list. A null unit returns before iMsg changes; tabs
    /// 1 and 2 always go to the server path, while tabs 3 and 4 branch on the message type.
    /// </summary>
    public void ClickReadMsg(int _idx)
    {
        currentUsingMsgUnit = PublicHolder.Instance.GlobalData.MsgSystem.GetUnit(iType, _idx);
        if (currentUsingMsgUnit == null)
        {
            print(" read msg is null");
            return;
        }
        iMsg = _idx;
        switch (iType)
        {
            case 1:
                ExecPlayerMessage();
                break;
            case 2:
                ExecPlayerMessage();
                break;
            case 3:
            case 4:
                {
                    print("current msg  has gift is " + currentUsingMsgUnit.HasGift);
                    switch (currentUsingMsgUnit.MsgType)
                    {
                        // Only opens the confirmation panel; the server call is made later by
                        // ClickAgreeAddFriend or ClickRejectAddFriend using currentUsingMsgUnit.
                        case MsgType.AddFriendConfirm:
                            {
                                TrAddFriendConfirm.gameObject.SetActive(true);
                                STAddFriendDes.Text = PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[0] + currentUsingMsgUnit.SenderName + PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[1];
                            }
                            break;
                        // Plain system notices start no request here.
                        case MsgType.SystemNotBroadcast:
                        case MsgType.SystemBroadcast:
                            break;
                        // Resets NoticeSystem.OnlineIndex to 0 before instantiating the
                        // online-notice prefab; the new instance is not kept in a field.
                        case MsgType.AdBoard:
                            {
                                PublicHolder.Instance.GlobalData.NoticeSystem.OnlineIndex = 0;
                                GameObject obj = Instantiate(CSNinja.singleNinja.ObjOnlineNotice) as GameObject;
                            }
                            break;
                        default:
                            ExecPlayerMessage();
                            break;
                    }
                }
                break;
        }
        print(" msg type is " + iType + " idx is " + _idx);
    }

    /// <summary>
    /// When HeartBeat reports false, it waits for NetStatusChangedEvent after EnableServer(false)
    /// and shows the wait circle; otherwise it continues at once as if the status event reported
    /// success. The -= before += keeps repeated clicks from adding the handler twice.
    /// </summary>
    void ExecPlayerMessage()
    {
        if (! PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnExecPlayerMessage;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnExecPlayerMessage;

            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            OnExecPlayerMessage(true);
        }
    }

    /// <summary>
    /// Clears the wait circle and the status subscription, then on success subscribes to the exec
    /// reply and sends the request. A failed status change ends here, leaving the message unread.
    /// </summary>
    void OnExecPlayerMessage(bool isSuccess)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnExecPlayerMessage;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_ExecMessage_Event -= OnExecMessage;
            PublicHolder.Instance.NetworkCallback.Callback_ExecMessage_Event += OnExecMessage;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            // The gift code depends on type: system-for-you and activity rewards send the unit's
            // GiftCode, AddFriendBonus sends its Flag cast to uint, and every other type,
            // TitleBonus included, sends 0.
            uint giftCode = 0;
            switch (currentUsingMsgUnit.MsgType)
            {
                case MsgType.SystemForYouNotPopUp:
                case MsgType.SystemForYouPopUp:
                case MsgType.ActivityReward:
                    giftCode = currentUsingMsgUnit.GiftCode;
                    break;
                case MsgType.TitleBonus:
                    break;
                case MsgType.AddFriendBonus:
                    giftCode = (uint)currentUsingMsgUnit.Flag;
                    break;
            }
            PublicHolder.Instance.GlobalData.client.ExecMessage(PublicHolder.Instance.GlobalData.myId, (byte)currentUsingMsgUnit.MsgType, currentUsingMsgUnit.BeginValid, currentUsingMsgUnit.EndValid, giftCode, true);
        }
    }

    /// <summary>
    /// Keeps the first amount stored for a type and ignores later ones instead of summing; for
    /// example AddRewardToDic(2, 5) then AddRewardToDic(2, 3) leaves 2 → 5.
    /// </summary>
    void AddRewardToDic(int _type, int _num)
    {
        if (! DicReward.ContainsKey(_type))
        {
            DicReward.Add(_type, _num);
        }
    }

    /// <summary>
    /// Handles the reply to client.ExecMessage. Anything other than success with a non-null table
    /// holding at least one row only prints a line, so the message stays unmarked and the list is
    /// not reloaded.
    /// </summary>
    void OnExecMessage(bool isSuccess, Table tab)
    {
        DicReward.Clear();
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_ExecMessage_Event -= OnExecMessage;
        if (isSuccess && tab != null && tab.Value != null && tab.Value.Count > 0)
        {
            // State stays 0 unless the table has exactly one field: a parsable field becomes the
            // state, otherwise it is -3. For example one field "-2" gives -2, one field "x" gives
            // -3, and a three-field row gives 0 without reading cell 0.
            int state = 0;
            if (tab.FieldCount == 1 && ! int.TryParse(tab.Value[0][0], out state))
            {
                state = - 3;
            }
            string toastStr = string.Empty;
            string hintStr = string.Empty;
            string delHint = string.Empty;
            string deliverWord = string.Empty;
            if (currentUsingMsgUnit != null)
            {
                deliverWord = currentUsingMsgUnit.MsgContent;
            }
            GameObject _rewardObj = null;
            // States -1, -2 and -3 map to toast texts 2, 3 and 4; any other value falls through to
            // the handling chosen by message type.
            switch (state)
            {
                case -1:
                    toastStr = PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[2];
                    break;
                case -2:
                    toastStr = PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[3];
                    break;
                case -3:
                    toastStr = PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[4];
                    break;
                default:
                    {
                        switch (currentUsingMsgUnit.MsgType)
                        {
                            case MsgType.Energy:
                                // A nonzero state can reach this branch only from a one-field
                                // reply, since wider replies always leave state at 0.
                                if (state == 0)
                                {
                                    toastStr = PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[5];
                                    // Cells 2 and 3 are read only when there are more than three
                                    // fields, so a two-field success still shows the toast without
                                    // changing energy.
                                    if (tab.FieldCount > 3)
                                    {
                                        PublicHolder.Instance.GlobalData.Energy.Reset(tab.Value[0][2], tab.Value[0][3]);
                                    }
                                }
                                else
                                {
                                    toastStr = PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[6];
                                }
                                break;
                            case MsgType.ContinueBonus:
                                if (state == 0)
                                {
                                    toastStr = PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[7];
                                    // Cell 1 holds the amount and cell 2 the new coin balance; an
                                    // unparsable or zero amount adds no reward entry but the coin
                                    // balance is still reset.
                                    uint _num = 0;
                                    if (! uint.TryParse(tab.Value[0][1], out _num))
                                    {
                                        _num = 0;
                                    }
                                    if (_num > 0)
                                    {
                                        AddRewardToDic(2, (int) _num);
                                    }
                                    PublicHolder.Instance.GlobalData.Bank.ResetCoin(tab.Value[0][2], false);
                                }
                                else
                                {
                                    toastStr = PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[8];
                                }
                                break;
                            case MsgType.SystemForYouNotPopUp:
                            case MsgType.SystemForYouPopUp:
                            case MsgType.ActivityReward:
                                {
                                    _rewardObj = Instantiate(ObjReward) as GameObject;
                                    _rewardObj.GetComponent<CSRewardDialog>().ShowRewardFromTab(tab, deliverWord);
                                }
                                break;
                            case MsgType.TitleBonus:
                                break;
                            case MsgType.AddFriendBonus:
                                {
                                    // Cell 0 is the reward kind, cell 1 the amount (parsed only
                                    // when kind > 0) and cell 2 the new balance. For example row
                                    // "2", "10", "150" stores 1 → 10 and passes "150" to
                                    // ResetJade; kind 0 or amount 0 shows text 9.
                                    byte type = 0;
                                    if (! byte.TryParse(tab.Value[0][0], out type))
                                    {
                                        type = 0;
                                    }
                                    int num = 0;
                                    if (type > 0 && ! int.TryParse(tab.Value[0][1], out num))
                                    {
                                        num = 0;
                                    }
                                    if (num == 0)
                                    {
                                        CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[9], 2.0f);
                                    }
                                    else
                                    {
                                        switch (type)
                                        {
                                            case 1:
                                                AddRewardToDic(2, num);
                                                PublicHolder.Instance.GlobalData.Bank.ResetCoin(tab.Value[0][2], false);
                                                break;
                                            case 2:
                                                AddRewardToDic(1, num);
                                                PublicHolder.Instance.GlobalData.Bank.ResetJade(tab.Value[0][2], false);
                                                break;
                                            case 3:
                                                AddRewardToDic(201, num);
                                                PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Hammer_Iron, tab.Value[0][2]);
                                                break;
                                            default:
                                                CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[9], 2.0f);
                                                break;
                                        }
                                    }
                                }
                                break;
                            case MsgType.PaidInfo:
                                // Bank data is always re-synced; materials are synced too only
                                // when the message text contains word 22.
                                PublicHolder.Instance.GlobalData.SyncBankInfoFromServer();
                                if (currentUsingMsgUnit.MsgContent.Contains(PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[22]))
                                {
                                    PublicHolder.Instance.GlobalData.SyncMaterial();
                                }
                                break;
                        }
                    }
                    break;
            }
            
            // Every type except Energy, ContinueBonus and PaidInfo gets the generic dialog when
            // none was built above, including replies with state -1 to -3, so DicReward may be
            // empty here.
            if (_rewardObj == null && currentUsingMsgUnit.MsgType != MsgType.Energy && currentUsingMsgUnit.MsgType != MsgType.ContinueBonus && currentUsingMsgUnit.MsgType != MsgType.PaidInfo)
            {
                _rewardObj = Instantiate(ObjReward) as GameObject;
                _rewardObj.GetComponent<CSRewardDialog>().ShowReward(DicReward, hintStr, delHint, deliverWord);
            }

            // Only branches that set a toast text produce one.
            if (! string.IsNullOrEmpty(toastStr))
            {
                CSReceiveRewardDialog.Instance.ShowReceivedWord(toastStr, 2.0f);
            }
            // Runs for every successful reply, negative states included; the matching tab is then
            // reloaded so the list and its badge reflect the change.
            PublicHolder.Instance.GlobalData.MsgSystem.ExeMsg(iType, iMsg);
            switch (iType)
            {
                case 1:
                    ClickFanTuan();
                    break;
                case 2:
                    ClickContinueInfo();
                    break;
                case 3:
                    ClickFriendInfo();
                    break;
                case 4:
                    ClickShowSystem();
                    break;
            }
        }
        else
        {
            print("on exec message failed!");
        }
    }

    /// <summary>
    /// Same heartbeat-then-request pattern as ExecPlayerMessage, leading to ConfirmToMakeFriend for
    /// the confirmation panel's sender.
    /// </summary>
    void ClickAgreeAddFriend()
    {
        if (! PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickAgreeAddFriend;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnClickAgreeAddFriend;
            
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            OnClickAgreeAddFriend(true);
        }
    }

    /// <summary>
    /// A failed status change only clears the wait circle and leaves the confirmation panel open.
    /// </summary>
    void OnClickAgreeAddFriend(bool isSuccess)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickAgreeAddFriend;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_ConfirmToMakeFriend_Event -= OnAgreeAddFriend;
            PublicHolder.Instance.NetworkCallback.Callback_ConfirmToMakeFriend_Event += OnAgreeAddFriend;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.ConfirmToMakeFriend(PublicHolder.Instance.GlobalData.myId, currentUsingMsgUnit.SenderId, true);
        }
    }

    /// <summary>
    /// State comes from cell 0; an empty table or a non-integer cell becomes 10, which falls to the
    /// default text 15.
    /// </summary>
    void OnAgreeAddFriend(bool isSuccess, Table tab)
    {
        print(" on agree add friend");
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_ConfirmToMakeFriend_Event -= OnAgreeAddFriend;
        if (isSuccess)
        {
            int state = 0;
            if (tab.Value.Count > 0)
            {
                if (! int.TryParse(tab.Value[0][0], out state))
                {
                    state = 10;
                }
            }
            else
            {
                state = 10;
            }
            print(" state is  " + state);
            string toastStr = string.Empty;
            switch (state)
            {
                case 0:
                    // On success the friend list is forced to rebuild by clearing
                    // hasInitFriendList before calling UpdateFriendList.
                    toastStr = PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[10] + currentUsingMsgUnit.SenderName + PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[11];
                    CSNinja.singleNinja.hasInitFriendList = false;
                    CSNinja.singleNinja.UpdateFriendList();
                    print(" need to refresh friend list ");
                    break;
                // -5 and -2 share text 12.
                case -5:
                case -2:
                    toastStr = PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[12];
                    break;
                case -3:
                    toastStr = PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[13];
                    break;
                case -4:
                    toastStr = PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[14];
                    break;
                default:
                    toastStr = PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[15];
                    break;
            }
            // Whatever the state, a successful reply closes the panel, marks the message executed
            // and reloads tab 3; that tab is fixed here, not taken from iType.
            CSReceiveRewardDialog.Instance.ShowReceivedWord(toastStr, 2.0f);
            TrAddFriendConfirm.gameObject.SetActive(false);
            PublicHolder.Instance.GlobalData.MsgSystem.ExeMsg(iType, iMsg);
            ClickFriendInfo();
        }
        else
        {
            TrAddFriendConfirm.gameObject.SetActive(false);
            print(" on agree add friend fail ~~~~~");
        }
    }

    /// <summary>
    /// Same heartbeat pattern leading to CancelToMakeFriend. ExecSystemMessages runs right after
    /// without waiting for that path, and it sends a request only for the three system reward
    /// types.
    /// </summary>
    void ClickRejectAddFriend()
    {
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickRejectAddFriend;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnClickRejectAddFriend;

            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            OnClickRejectAddFriend(true);
        }
        ExecSystemMessages();
    }

    void OnClickRejectAddFriend(bool isSuccess)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickRejectAddFriend;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_CancelToMakeFriend_Event -= OnCancelToMakeFriend;
            PublicHolder.Instance.NetworkCallback.Callback_CancelToMakeFriend_Event += OnCancelToMakeFriend;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.CancelToMakeFriend(PublicHolder.Instance.GlobalData.myId, currentUsingMsgUnit.SenderId, true);
        }
    }

    /// <summary>
    /// The reply table is not read; success alone decides between the toast with the sender's name
    /// plus a tab 3 reload, and just closing the panel.
    /// </summary>
    void OnCancelToMakeFriend(bool isSuccess, Table tab)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_CancelToMakeFriend_Event -= OnCancelToMakeFriend;
        if (isSuccess)
        {
            CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[16] + currentUsingMsgUnit.SenderName + PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[17], 2.0f);
            TrAddFriendConfirm.gameObject.SetActive(false);
            PublicHolder.Instance.GlobalData.MsgSystem.ExeMsg(iType, iMsg);
            ClickFriendInfo();
        }
        else
        {
            TrAddFriendConfirm.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sends ExecMessage with gift code 0 and routes the reply to OnExecSysMessage instead of
    /// OnExecMessage; other types send nothing.
    /// </summary>
    void ExecSystemMessages()
    {
        switch (currentUsingMsgUnit.MsgType)
        {
            case MsgType.SystemForYouNotPopUp:
            case MsgType.SystemForYouPopUp:
            case MsgType.ActivityReward:
                {
                    CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                    PublicHolder.Instance.NetworkCallback.Callback_ExecMessage_Event -= OnExecSysMessage;
                    PublicHolder.Instance.NetworkCallback.Callback_ExecMessage_Event += OnExecSysMessage;
                    PublicHolder.Instance.GlobalData.client.ExecMessage(PublicHolder.Instance.GlobalData.myId, (byte)currentUsingMsgUnit.MsgType, currentUsingMsgUnit.BeginValid, currentUsingMsgUnit.EndValid, 0, true);
                }
                break;
            case MsgType.SystemNotBroadcast:
            case MsgType.SystemBroadcast:
                break;
        }
    }

    /// <summary>
    /// Success needs isSuccess, at least one row, and cell 0 equal to "0" after trimming; hasCell
    /// guards both the debug print and that check.
    /// </summary>
    void OnExecSysMessage(bool isSuccess, Table tab)
    {
        print("on exec message");
        bool hasCell = tab != null && tab.Value != null && tab.Value.Count > 0;
        if (hasCell)
        {
            print(tab.Value[0][0]);
        }
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_ExecMessage_Event -= OnExecSysMessage;
        if (isSuccess && hasCell && tab.Value[0][0].Trim().Equals("0"))
        {
            // The follow-up runs from Update through ExeMsgSuccess rather than in this callback.
            isExeMsgSuccess = true;
        }
    }

    /// <summary>
    /// On tab 1, an Energy message adds one energy locally and a TitleBonus message shows text 19.
    /// It then marks the message executed, drops row iMsg from the scroll list and refreshes all
    /// badges, reloading tab 1 only when it is current.
    /// </summary>
    void ExeMsgSuccess()
    {
        print("exe msg success");
        switch (iType)
        {
            case 1:
                switch (currentUsingMsgUnit.MsgType)
                {
                    case MsgType.Energy:
                        {
                            CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[18], 2.0f);
                            PublicHolder.Instance.GlobalData.Energy.AddEnergy(1, false);
                        }
                        break;
                    case MsgType.AddFriendBonus:
                        break;
                    case MsgType.TitleBonus:
                        CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[19], 2.0f);
                        break;
                }
                break;
            case 2:
                break;
            case 3:
                break;
        }
        PublicHolder.Instance.GlobalData.MsgSystem.ExeMsg(iType, iMsg);
        SLMsg.RemoveData(iMsg);
        ShowTipsNum(0);
        if (iType == 1)
            ClickFanTuan();
        CSNinja.singleNinja.isReadMsg = true;
    }

    /// <summary>
    /// Energy before a read-all request, used by OnSyncExecAllMsg to compute the gain.
    /// </summary>
    int iPreEnergyCount = 0;
    void ClickReadAllMsg()
    {
        iPreEnergyCount = PublicHolder.Instance.GlobalData.Energy.Energy;
        CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
        // Subscribes with += only; OnExecAllMsg removes the handler when the reply arrives.
        PublicHolder.Instance.NetworkCallback.Callback_ExecAllMessages_Event += OnExecAllMsg;
        PublicHolder.Instance.GlobalData.client.ExecAllMessages(PublicHolder.Instance.GlobalData.myId, true);
    }

    /// <summary>
    /// Cells 0 and 1 of the first row go to Energy.Reset; the list and toast update are deferred to
    /// Update through isOnSyncExecAllMsg.
    /// </summary>
    void OnExecAllMsg(bool isSuccess, Table tab)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_ExecAllMessages_Event -= OnExecAllMsg;
        if (isSuccess)
        {
            if (tab != null && tab.Value.Count > 0)
            {
                PublicHolder.Instance.GlobalData.Energy.Reset(tab.Value[0][0], tab.Value[0][1]);
            }
            isOnSyncExecAllMsg = true;
        }
    }

    void OnSyncExecAllMsg()
    {
        // Gain is current energy minus the snapshot; for example 5 before and 8 after shows a
        // toast built around 3, while zero or less shows none.
        int _num = PublicHolder.Instance.GlobalData.Energy.Energy - iPreEnergyCount;
        if (_num > 0)
        {
            CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[20] + _num + PublicHolder.Instance.WordsInNinja.StrWordsInMsgControl[21], 2.0f);
        }

        // Hides the read-all button and removes energy units before the list is rebound;
        // ClickFanTuan then recomputes the button's visibility from the updated list.
        TrReceivedAllBtn.localScale = Vector3.zero;
        PublicHolder.Instance.GlobalData.MsgSystem.RemoveAllEnergyUnit();

        SLMsg.SetDataSource(PublicHolder.Instance.GlobalData.MsgSystem.ListOfFanTuan);
        ShowTipsNum(1);
        CSNinja.singleNinja.isReadMsg = true;

        ClickFanTuan();
    }

    /// <summary>
    /// Refreshes coin, jade and message counters on the main screen before the panel is destroyed,
    /// after which OnDestroy detaches handlers.
    /// </summary>
    void ClickCloseMsg()
    {
        CSNinja.singleNinja.UpdateCoinNum();
        CSNinja.singleNinja.UpdateJadeNum();
        CSNinja.singleNinja.UpdateMsgNum();
        Destroy(this.gameObject);
    }

    void ClickFanTuan()
    {
        // iType must be set before ShowEnableBtn and ShowTipsNum, which both read it. The read-all
        // button shows only when the list is nonempty and holds an energy unit.
        iType = 1;
        if (PublicHolder.Instance.GlobalData.MsgSystem.ListOfFanTuan.Count <= 0 || !PublicHolder.Instance.GlobalData.MsgSystem.CheckContainEnergyUnit())
        {
            TrReceivedAllBtn.localScale = Vector3.zero;
        }
        else
        {
            TrReceivedAllBtn.localScale = Vector3.one;
        }
        ShowEnableBtn();
        SLMsg.SetDataSource(PublicHolder.Instance.GlobalData.MsgSystem.ListOfFanTuan);
        ShowTipsNum(1);
    }

    void ClickContinueInfo()
    {
        // Tabs 2 to 4 follow the same order as ClickFanTuan but always hide the read-all button.
        iType = 2;
        TrReceivedAllBtn.localScale = Vector3.zero;
        ShowEnableBtn();
        SLMsg.SetDataSource(PublicHolder.Instance.GlobalData.MsgSystem.ListOfContinueInfo);
        ShowTipsNum(2);
    }

    void ClickFriendInfo()
    {
        iType = 3;
        TrReceivedAllBtn.localScale = Vector3.zero;
        ShowEnableBtn();
        SLMsg.SetDataSource(PublicHolder.Instance.GlobalData.MsgSystem.ListOfFriendInfo);
        ShowTipsNum(3);
    }

    void ClickShowSystem()
    {
        iType = 4;
        TrReceivedAllBtn.localScale = Vector3.zero;
        ShowEnableBtn();
        SLMsg.SetDataSource(PublicHolder.Instance.GlobalData.MsgSystem.ListOfSystem);
        ShowTipsNum(4);
    }

    /// <summary>
    /// _isnomsg ends true when the current list has entries and false when it is empty; the default
    /// branch covers tab 4 and any other iType value.
    /// </summary>
    void ShowNoMsg()
    {
        bool _isnomsg = true;
        switch (iType)
        {
            case 1:
                if (PublicHolder.Instance.GlobalData.MsgSystem.ListOfFanTuan.Count <= 0)
                {
                    _isnomsg = false;
                }
                break;
            case 2:
                if (PublicHolder.Instance.GlobalData.MsgSystem.ListOfContinueInfo.Count <= 0)
                {
                    _isnomsg = false;
                }
                break;
            case 3:
                if (PublicHolder.Instance.GlobalData.MsgSystem.ListOfFriendInfo.Count <= 0)
                {
                    _isnomsg = false;
                }
                break;
            default:
                if (PublicHolder.Instance.GlobalData.MsgSystem.ListOfSystem.Count <= 0)
                {
                    _isnomsg = false;
                }
                break;
        }

        // A nonempty list hides every marker; an empty list shows only marker iType - 1, setting
        // both its renderer and its active state.
        for (int i = 0; i < TrNoMsg.Length; i ++)
        {
            if (_isnomsg)
            {
                TrNoMsg[i].renderer.enabled = false;
                TrNoMsg[i].gameObject.SetActive(false);
            }
            else
            {
                TrNoMsg[i].renderer.enabled = (i == iType - 1);
                TrNoMsg[i].gameObject.SetActive(i == iType - 1);
            }
        }
    }

    /// <summary>
    /// The selected tab shows its enabled sprite at scale 1, hides the disabled one, and gets a
    /// black label; other tabs get the reverse and a grey label of 0.72. For example iType 3
    /// selects index 2.
    /// </summary>
    void ShowEnableBtn()
    {
        ShowNoMsg();
        for (int i = 0; i < TrBtnEnable.Length; i ++)
        {
            TrBtnEnable[i].localScale = Vector3.one * (i == iType - 1 ?  1 : 0);
            TrBtnDisable[i].localScale = Vector3.one * (i == iType - 1 ? 0 : 1);

            if (i == iType - 1)
            {
                STBtnName[i].Scolor = Color.black;
            }
            else
            {
                STBtnName[i].Scolor = new Color(0.72f, 0.72f, 0.72f);
            }
        }
    }

    /// <summary>
    /// Detaches the status and reply handlers of the exec, agree and reject paths, so a reply
    /// arriving after the panel closes does not reach this destroyed component.
    /// </summary>
    void OnDestroy()
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickAgreeAddFriend;
        PublicHolder.Instance.NetworkCallback.Callback_ConfirmToMakeFriend_Event -= OnAgreeAddFriend;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnExecPlayerMessage;
        PublicHolder.Instance.NetworkCallback.Callback_ExecMessage_Event -= OnExecMessage;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickRejectAddFriend;
        PublicHolder.Instance.NetworkCallback.Callback_CancelToMakeFriend_Event -= OnCancelToMakeFriend;
    }

    /// <summary>
    /// Indexes 1 to 4 refresh one badge; any other value, such as the 0 passed by LateShowAllMsg
    /// and ExeMsgSuccess, refreshes all four.
    /// </summary>
    void ShowTipsNum(int _index)
    {
        switch (_index)
        {
            case 1:
                STTips[0].HintBadgeNum = PublicHolder.Instance.GlobalData.MsgSystem.ListOfFanTuan.Count;
                break;
            case 2:
                STTips[1].HintBadgeNum = PublicHolder.Instance.GlobalData.MsgSystem.ListOfContinueInfo.Count;
                break;
            case 3:
                STTips[2].HintBadgeNum = PublicHolder.Instance.GlobalData.MsgSystem.ListOfFriendInfo.Count;
                break;
            case 4:
                // When the system list holds an ad board, the badge counts one entry fewer; for
                // example 5 entries with an ad board show 4.
                if (PublicHolder.Instance.GlobalData.MsgSystem.isHaveAdBoard())
                {
                    STTips[3].HintBadgeNum = PublicHolder.Instance.GlobalData.MsgSystem.ListOfSystem.Count - 1;
                }
                else
                {
                    STTips[3].HintBadgeNum = PublicHolder.Instance.GlobalData.MsgSystem.ListOfSystem.Count;
                }
                break;
            default:
                STTips[0].HintBadgeNum = PublicHolder.Instance.GlobalData.MsgSystem.ListOfFanTuan.Count;
                STTips[1].HintBadgeNum = PublicHolder.Instance.GlobalData.MsgSystem.ListOfContinueInfo.Count;
                STTips[2].HintBadgeNum = PublicHolder.Instance.GlobalData.MsgSystem.ListOfFriendInfo.Count;
                if (PublicHolder.Instance.GlobalData.MsgSystem.isHaveAdBoard())
                {
                    STTips[3].HintBadgeNum = PublicHolder.Instance.GlobalData.MsgSystem.ListOfSystem.Count - 1;
                }
                else
                {
                    STTips[3].HintBadgeNum = PublicHolder.Instance.GlobalData.MsgSystem.ListOfSystem.Count;
                }
                break;
        }
    }
}
