/*
 * Keeps the client's player messages and its regional ranking data. Each MsgUnit builds its title,
 * sender name and display text from its message type and raw content string when it is
 * constructed, and stores three counters masked by XOR with a shared global value. MessageSystem
 * files units into category lists by type and keeps each unit's idx equal to its list position
 * through ReRankAllUnit. It spots new broadcasts by comparing the broadcast list with a snapshot
 * taken whenever Clear or ClearAsWish runs. DomainProperty holds one ranked player,
 * DomainPropertySortByRankAndCup orders those entries, and DomainSystem keeps four named domains
 * with their player lists plus the deadlines that decide domain and PvP periods.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class CSGlobalData : MonoBehaviour {
    /// <summary>
    /// 消息单元
    /// </summary>
    public partial class MsgUnit {
        /// <summary>
        /// 初始化
        /// </summary>
        public MsgUnit(MsgType _msgType, uint _senderId, string _beginValid, string _endValid, string _msgContent, int _idx, bool _hasGift, uint _giftCode, GiftLooking _giftLooking, uint _msgId, uint _type, uint _total, uint _current) {
            // The plain fields are copied first. The switch below then fills mTitle, mSenderName
            // and mMsgContent, and in one case mFlag, from _msgContent. Which of those is set
            // depends on the type, so a case that skips one leaves it at its default.
            mMsgType = _msgType;
            mBeginValid = _beginValid;
            mEndValid = _endValid;
            mSenderId = _senderId;
            mHasGift = _hasGift;
            mGiftCode = _giftCode;
            mGiftLooking = _giftLooking;
            mMsgId = _msgId;
            // These three go through the property setters rather than the fields, so they are
            // stored XOR-masked like every later write.
            this.Type = _type;
            this.TotalAmount = _total;
            this.CurrentAmount = _current;

            // _msgContent means different things per type: a sender name, a numeric count, a
            // payment code, a "title@@body" pair, or plain text.
            switch(_msgType) {
            // For friend requests the raw content is the requester's name, so it becomes both
            // SenderName and the start of the text.
            case MsgType.AddFriendConfirm: {
                    mTitle = "好友确认";
                    mSenderName = _msgContent;
                    mMsgContent = _msgContent + "  向您发来好友邀请";
                }
                break;
            case MsgType.ContinueBonus: {
                    mTitle = "接力奖励";
                    mSenderName = _msgContent;
                    mMsgContent = _msgContent + "  使用你的角色接力,特来报恩！";
                }
                break;
            // An energy gift falls back to a name derived from the sender id when no name arrives.
            // A given name is trimmed before use.
            case MsgType.Energy: {
                    if(string.IsNullOrEmpty(_msgContent))
                        mSenderName = PublicHolder.Instance.GlobalData.Encrypt(_senderId).ToString();
                    else {
                        mSenderName = _msgContent.Trim();
                    }

                    mTitle = "赠送饭团";
                    mMsgContent = mSenderName + "  送来一个饭团，尽情跑吧！";
                }
                break;
            // Here the content is a friend count, not a name. For example, "3" gives mFlag 3 and a
            // text saying three friends were added. Empty or non-numeric content gives 0, and
            // SenderName is left empty.
            case MsgType.AddFriendBonus: {
                    mTitle = "添加好友奖励";

                    if(string.IsNullOrEmpty(_msgContent))
                        mFlag = 0;
                    else if(!int.TryParse(_msgContent,out mFlag))
                        mFlag = 0;
                    mSenderName = string.Empty;
                    mMsgContent = "你己成功添加" + mFlag.ToString() + " 位好友，领取奖励吧！";
                }
                break;
            // Name selection works like the Energy case: use the trimmed content, or a name
            // derived from the sender id when the content is empty.
            case MsgType.TitleBonus: {
                    mTitle = "好友忍阶升级奖励";

                    if(string.IsNullOrEmpty(_msgContent))
                        mSenderName = PublicHolder.Instance.GlobalData.Encrypt(_senderId).ToString();
                    else {
                        mSenderName = _msgContent.Trim();
                    }

                    mMsgContent = mSenderName + "忍阶升级了，一起来分享吧！";
                }
                break;
            // Pop-up activity text is shown as given, under a fixed title and a fixed sender
            // label.
            case MsgType.ActivityPopUp: {
                    mTitle = "活动";
                    mSenderName = "消息";
                    mMsgContent = _msgContent;
                }
                break;
            // Payment content is matched in order. First, a comma-separated pair is checked
            // against the fixed pairs that select the two card texts. Any other pair uses the part
            // before the first comma as the amount. Next come the trimmed codes "-1" and "-2".
            // Anything else is shown unchanged.
            case MsgType.PaidInfo: {
                    mTitle = "支付确认";
                    mSenderName = "系统";
                    if(_msgContent.Contains(",")) {
                        // These exact pairs are compared as whole strings without trimming, so a
                        // pair with spaces falls through to the amount branch.
                        if(_msgContent.Equals("320,30")||_msgContent.Equals("0,0"))
                            mMsgContent = "您已成功购买月卡!";
                        else if(_msgContent.Equals("190,18"))
                            mMsgContent = "您已成功购买周卡!";
                        else
                            mMsgContent = "您已成功购买 " + _msgContent.Substring(0, _msgContent.IndexOf(',')) + " 勾玉!";
                    }
                    else if(_msgContent.Trim().Equals("-1")) {
                        mMsgContent = "您已成功购买商城礼包!";
                    }
                    else if(_msgContent.Trim().Equals("-2")) {
                        mMsgContent = "复活奖励已发放！";
                    }
                    else {
                        mMsgContent = _msgContent;
                    }
                }
                break;
            // Text-only content may carry its own title, written as "title@@body". Without "@@" it
            // is treated like the default case.
            case MsgType.TextOnly: {
                    if(_msgContent.Contains("@@")) {
                        // The split point is the first '@' in the string. For "News@@Hello", idx
                        // is 4, the title becomes "News" and the body starts at index 6.
                        int idx = _msgContent.IndexOf('@');
                        mTitle = _msgContent.Substring(0, idx);
                        // The body is taken only when characters follow the two markers. "News@@"
                        // (length 6, not greater than 6) leaves the content and the sender name
                        // unset.
                        if(_msgContent.Length>(idx+2))
                            mMsgContent = _msgContent.Substring(idx + 2, _msgContent.Length - idx - 2);
                    }
                    else {
                        mTitle = "系统消息";
                        mSenderName = "系统消息";
                        mMsgContent = _msgContent;
                    }
                }
                break;
            // Every other type, including ones MessageSystem later routes elsewhere, gets the
            // generic system title and sender and shows the raw content.
            default: {
                    mTitle = "系统消息";
                    mSenderName = "系统消息";
                    mMsgContent = _msgContent;
                }
                break;
            }
        }

        /// <summary>
        /// 消息类型
        /// </summary>
        public MsgType MsgType {
            // Changing the type after construction does not rebuild the title or text. It does
            // change which list AddMsgUnit picks on a later add.
            set {
                mMsgType = value;
            }
            get {
                return mMsgType;
            }
        }

        public uint SenderId {
            get {
                return mSenderId;
            }
        }

        public string BeginValid {
            get {
                return mBeginValid;
            }
        }

        public string EndValid {
            get {
                return mEndValid;
            }
        }

        /// <summary>
        /// PostDeal overwrites this for ActivityReward units, replacing the id text with the
        /// matching activity's text.
        /// </summary>
        public string MsgContent {
            get {
                return mMsgContent;
            }
            set {
                mMsgContent = value;
            }
        }

        public bool HasGift {
            get {
                return mHasGift;
            }
        }

        public uint GiftCode {
            get {
                return mGiftCode;
            }
        }

        public GiftLooking GiftLooking {
            get {
                return mGiftLooking;
            }
        }

        public uint MsgId {
            get {
                return mMsgId;
            }
        }

        public string SenderName {
            get {
                return mSenderName;
            }
        }

        public string Title {
            get {
                return mTitle;
            }
        }

        public int Flag {
            get {
                return mFlag;
            }
        }

        /// <summary>
        /// The backing field holds the value XORed with the shared global mask. The getter applies
        /// the same XOR, and since XOR twice with one value restores the input, callers see the
        /// plain number. The field is only usable while that mask stays unchanged between write and
        /// read.
        /// </summary>
        public uint Type {
            get {
                return mType^PublicHolder.Instance.GlobalData.myuintSecretor;
            }
            set {
                mType = (value^PublicHolder.Instance.GlobalData.myuintSecretor);
            }
        }

        /// <summary>
        /// Uses the same XOR masking round trip as Type.
        /// </summary>
        public uint TotalAmount {
            get {
                return mTotalAmount^PublicHolder.Instance.GlobalData.myuintSecretor;
            }
            set {
                mTotalAmount = (value ^ PublicHolder.Instance.GlobalData.myuintSecretor);
            }
        }

        /// <summary>
        /// Uses the same XOR masking round trip as Type.
        /// </summary>
        public uint CurrentAmount {
            get {
                return mCurrentAmount^PublicHolder.Instance.GlobalData.myuintSecretor;
            }
            set {
                mCurrentAmount = (value ^ PublicHolder.Instance.GlobalData.myuintSecretor);
            }
        }
    }

    /// <summary>
    /// 消息系统，按类型分类存放消息
    /// </summary>
    public class MessageSystem {
        /// <summary>
        /// 饭团消息
        /// </summary>
        private List<MsgUnit> mListOfFanTuan;

        /// <summary>
        /// 接力消息
        /// </summary>
        private List<MsgUnit> mListOfContinueInfo;

        /// <summary>
        /// 好友消息
        /// </summary>
        private List<MsgUnit> mListOfFriendInfo;

        /// <summary>
        /// 系统消息
        /// </summary>
        private List<MsgUnit> mListOfSystem;

        /// <summary>
        /// 活动消息
        /// </summary>
        private List<MsgUnit> mListOfActivity;

        /// <summary>
        /// 广播类型
        /// </summary>
        private List<MsgUnit> mListOfBroadCast;

        /// <summary>
        /// 上一次的广播消息
        /// </summary>
        private List<MsgUnit> mListOfPreBroadCast;

        /// <summary>
        /// 是否有新广播
        /// </summary>
        private bool mIsBroadCast;

        /// <summary>
        /// Each list starts empty, so lookups, counts and clears never meet a null list.
        /// </summary>
        public MessageSystem() {
            mListOfFanTuan = new List<MsgUnit>();
            mListOfContinueInfo = new List<MsgUnit>();
            mListOfFriendInfo = new List<MsgUnit>();
            mListOfSystem = new List<MsgUnit>();

            mListOfBroadCast = new List<MsgUnit>();
            mListOfPreBroadCast = new List<MsgUnit>();

            mListOfContinueInfo = new List<MsgUnit>();
            mListOfActivity = new List<MsgUnit>();
        }

        /// <summary>
        /// The getters return the live lists. Callers that change them directly bypass the idx
        /// re-ranking done by ExeMsg.
        /// </summary>
        public List<MsgUnit> ListOfFanTuan {
            get {
                return mListOfFanTuan;
            }
        }

        public List<MsgUnit> ListOfContinueInfo {
            get {
                return mListOfContinueInfo;
            }
        }

        public List<MsgUnit> ListOfFriendInfo {
            get {
                return mListOfFriendInfo;
            }
        }

        public List<MsgUnit> ListOfSystem {
            get {
                return mListOfSystem;
            }
        }

        public List<MsgUnit> ListOfActivity {
            get {
                return mListOfActivity;
            }
        }

        public List<MsgUnit> ListOfBroadCast {
            get {
                return mListOfBroadCast;
            }
        }

        /// <summary>
        /// Returns true when the system list holds at least one AdBoard unit, and skips the search
        /// on an empty list.
        /// </summary>
        public bool isHaveAdBoard() {
            if(mListOfSystem.Count>0)
                return mListOfSystem.Find(delegate (MsgUnit obj) { return obj.MsgType==MsgType.AdBoard; })!=null;
            else
                return false;
        }

        /// <summary>
        /// Sums the four inbox lists. Broadcast and activity lists are not counted. When any
        /// AdBoard unit exists, exactly one is subtracted: 2 energy, 1 relay, 0 friend and 3 system
        /// entries including an AdBoard give 5.
        /// </summary>
        public int Count {
            get {
                if(isHaveAdBoard())
                    return mListOfFanTuan.Count+mListOfContinueInfo.Count+mListOfFriendInfo.Count+mListOfSystem.Count-1;
                return mListOfFanTuan.Count + mListOfContinueInfo.Count + mListOfFriendInfo.Count + mListOfSystem.Count;
            }
        }

        /// <summary>
        /// ReRankAllUnit only ever raises this flag. Lowering it is left to whoever uses the
        /// setter.
        /// </summary>
        public bool IsBroadCast {
            get {
                return mIsBroadCast;
            }
            set {
                mIsBroadCast = value;
            }
        }

        /// <summary>
        /// 获取消息单元
        /// </summary>
        /// <param name="_type">1:饭团 2:接力 3:好友 4:系统</param>
        /// <param name="_idx">索引</param>
        /// <returns></returns>
        public MsgUnit GetUnit(int _type, int _idx) {
            // _type uses the same 1 to 4 numbering as ExeMsg and ReRankAllUnit. A negative or
            // too-large index, or any other type, returns null instead of throwing.
            switch(_type) {
            case 1: {
                    if(_idx<0||_idx>=mListOfFanTuan.Count)
                        return null;
                    else
                        return mListOfFanTuan[_idx];
                }
            case 2: {
                    if(_idx<0||_idx>=mListOfContinueInfo.Count)
                        return null;
                    else
                        return mListOfContinueInfo[_idx];
                }
            case 3: {
                    if(_idx<0||_idx>=mListOfFriendInfo.Count)
                        return null;
                    else
                        return mListOfFriendInfo[_idx];
                }
            case 4: {
                    if(_idx<0||_idx>=mListOfSystem.Count)
                        return null;
                    else
                        return mListOfSystem[_idx];
                }
            default: return null;
            }
        }

        /// <summary>
        /// add a message
        /// </summary>
        public void AddMsgUnit(MsgUnit _mu) {
            // Routing is by MsgType alone, and the unit is appended, so duplicates are kept.
            // Nothing here adds to the activity list.
            switch(_mu.MsgType) {
            case MsgType.Energy: {
                    mListOfFanTuan.Add(_mu);
                    return;
                }
            case MsgType.ContinueBonus: {
                    mListOfContinueInfo.Add(_mu);
                    return;
                }
            // Both friend-related types share one list, so GetUnit(3, i) can return either kind.
            case MsgType.AddFriendBonus:
            case MsgType.AddFriendConfirm: {
                    mListOfFriendInfo.Add(_mu);
                    return;
                }
            case MsgType.SystemBroadcast: {
                    mListOfBroadCast.Add(_mu);
                    return;
                }
            // Units of this type are dropped and stored in no list.
            case MsgType.SystemNotBroadcast: {
                    return;
                }
            // Every remaining type, such as AdBoard, ActivityReward, PaidInfo and TextOnly, lands
            // in the system list.
            default: {
                    mListOfSystem.Add(_mu);
                    return;
                }
            }
        }

        /// <summary>
        /// 活动计数
        /// </summary>
        /// <param name="_activityType">活动类型</param>
        /// <param name="_addAmount">增加的数量</param>
        public void AddAmount(uint _activityType, uint _addAmount) {
            // Only activity type 2 triggers a request. It reports one unit for the current player
            // through the global client, and _addAmount is not read.
            if(_activityType==2)
                PublicHolder.Instance.GlobalData.client.ExecSystemActivity(PublicHolder.Instance.GlobalData.myId, 0, 1, false);
        }

        /// <summary>
        /// Runs two passes. The first reports activity progress for activity units whose decoded
        /// Type is 1. The second resolves ActivityReward entries in the system list against the
        /// activity list.
        /// </summary>
        public void PostDeal() {
            for(int i=0;i<mListOfActivity.Count;i++) {
                MsgUnit tempMsgUnit=mListOfActivity[i];
                // Null entries are skipped here. They are not removed from the activity list.
                if(tempMsgUnit==null)
                    continue;
                if(tempMsgUnit.MsgType==MsgType.ActivityNotPopUp||tempMsgUnit.MsgType==MsgType.ActivityPopUp) {
                    if(tempMsgUnit.Type==1) {
                        // The call goes through the global MsgSystem instance rather than this, so
                        // its result depends on which instance is registered there.
                        PublicHolder.Instance.GlobalData.MsgSystem.AddAmount(1, 1);
                    }
                }
            }

            // Walks backwards so RemoveAt does not shift unvisited entries. Null entries are
            // removed along the way.
            for(int i=mListOfSystem.Count-1;i>=0;i--) {
                MsgUnit _mu=mListOfSystem[i];
                if(_mu==null) {
                    mListOfSystem.RemoveAt(i);
                    continue;
                }
                // A reward unit's MsgContent holds the MsgId, as text, of the activity it belongs
                // to. For example, content "12" matches the activity whose MsgId is 12.
                if(_mu.MsgType==MsgType.ActivityReward) {
                    MsgUnit tempMsgUnit=mListOfActivity.Find(delegate (MsgUnit obj) { return obj.MsgId.ToString().Equals(_mu.MsgContent); });
                    // A reward with no matching activity is discarded. A matched one takes over
                    // the activity's text, so running PostDeal a second time would no longer find
                    // the id.
                    if(tempMsgUnit==null)
                        mListOfSystem.RemoveAt(i);
                    else
                        _mu.MsgContent = tempMsgUnit.MsgContent;
                }
            }
        }

        /// <summary>
        /// 重新排列索引
        /// </summary>
        public void ReRankAllUnit(int _type = 0) {
            // Sets each unit's idx to its current position in its list so UI indexes match GetUnit
            // and ExeMsg. Types 1 to 4 redo one list. Any other value, including the default 0,
            // redoes all four.
            switch(_type) {
            case 1: {
                    for(int i = 0; i<mListOfFanTuan.Count; i++) {
                        mListOfFanTuan[i].idx = i;
                    }
                    break;
                }
            case 2: {
                    for(int i = 0; i<mListOfContinueInfo.Count; i++) {
                        mListOfContinueInfo[i].idx = i;
                    }
                    break;
                }
            case 3: {
                    for(int i = 0; i<mListOfFriendInfo.Count; i++) {
                        mListOfFriendInfo[i].idx = i;
                    }
                    break;
                }
            case 4: {
                    for(int i = 0; i<mListOfSystem.Count; i++) {
                        mListOfSystem[i].idx = i;
                    }
                    break;
                }
            default: {
                    for(int i = 0; i<mListOfFanTuan.Count; i++) {
                        mListOfFanTuan[i].idx = i;
                    }
                    for(int i = 0; i<mListOfContinueInfo.Count; i++) {
                        mListOfContinueInfo[i].idx = i;
                    }
                    for(int i = 0; i<mListOfFriendInfo.Count; i++) {
                        mListOfFriendInfo[i].idx = i;
                    }
                    for(int i = 0; i<mListOfSystem.Count; i++) {
                        mListOfSystem[i].idx = i;
                    }
                    break;
                }
            }
            //判断是否有新的广播
            if(mListOfPreBroadCast.Count!=mListOfBroadCast.Count)
                mIsBroadCast = true;
            else {
                // The counts are equal at this point, so a new broadcast shows up as a current
                // MsgId missing from the snapshot. With snapshot ids {7, 9} and current ids {7,
                // 11}, id 11 is not found and the flag is set.
                for(int i=0;i<mListOfBroadCast.Count;i++) {
                    MsgUnit temp=mListOfPreBroadCast.Find(delegate (MsgUnit obj) { return obj.MsgId==mListOfBroadCast[i].MsgId; });
                    if(temp==null) {
                        mIsBroadCast = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 清空消息
        /// </summary>
        /// <param name="_type"></param>
        public void Clear(int _type = 0) {
            // The snapshot is taken before clearing so the broadcasts present now become the
            // baseline for the next new-broadcast check. Type 5 clears the broadcast list only
            // after it has been copied.
            mListOfPreBroadCast = new List<MsgUnit>(mListOfBroadCast);
            switch(_type) {
            case 1: {
                    mListOfFanTuan.Clear();
                    break;
                }
            case 2: {
                    mListOfContinueInfo.Clear();
                    break;
                }
            case 3: {
                    mListOfFriendInfo.Clear();
                    break;
                }
            case 4: {
                    mListOfSystem.Clear();
                    break;
                }
            case 5: {
                    mListOfBroadCast.Clear();
                    break;
                }
            // The default case, which includes 0, empties every list except the activity list and
            // the snapshot.
            default: {
                    mListOfFanTuan.Clear();
                    mListOfContinueInfo.Clear();
                    mListOfFriendInfo.Clear();
                    mListOfSystem.Clear();
                    mListOfBroadCast.Clear();
                    break;
                }
            }
        }

        /// <summary>
        /// Removes null entries and every unit whose type is one of the two activity types or the
        /// two broadcast types from all six lists. Energy, relay, friend and other system units
        /// stay. It takes the same broadcast snapshot as Clear first.
        /// </summary>
        public void ClearAsWish() {
            mListOfPreBroadCast = new List<MsgUnit>(mListOfBroadCast);
            mListOfFanTuan.RemoveAll(delegate (MsgUnit obj) { if(obj==null) return true; return obj.MsgType==MsgType.ActivityNotPopUp||obj.MsgType==MsgType.ActivityPopUp||obj.MsgType==MsgType.SystemBroadcast||obj.MsgType==MsgType.SystemNotBroadcast; });
            mListOfContinueInfo.RemoveAll(delegate (MsgUnit obj) { if(obj==null) return true; return obj.MsgType==MsgType.ActivityNotPopUp||obj.MsgType==MsgType.ActivityPopUp||obj.MsgType==MsgType.SystemBroadcast||obj.MsgType==MsgType.SystemNotBroadcast; });
            mListOfFriendInfo.RemoveAll(delegate (MsgUnit obj) { if(obj==null) return true; return obj.MsgType==MsgType.ActivityNotPopUp||obj.MsgType==MsgType.ActivityPopUp||obj.MsgType==MsgType.SystemBroadcast||obj.MsgType==MsgType.SystemNotBroadcast; });
            mListOfActivity.RemoveAll(delegate (MsgUnit obj) { if(obj==null) return true; return obj.MsgType==MsgType.ActivityNotPopUp||obj.MsgType==MsgType.ActivityPopUp||obj.MsgType==MsgType.SystemBroadcast||obj.MsgType==MsgType.SystemNotBroadcast; });
            mListOfSystem.RemoveAll(delegate (MsgUnit obj) { if(obj==null) return true; return obj.MsgType==MsgType.ActivityNotPopUp||obj.MsgType==MsgType.ActivityPopUp||obj.MsgType==MsgType.SystemBroadcast||obj.MsgType==MsgType.SystemNotBroadcast; });
            mListOfBroadCast.RemoveAll(delegate (MsgUnit obj) { if(obj==null) return true; return obj.MsgType==MsgType.ActivityNotPopUp||obj.MsgType==MsgType.ActivityPopUp||obj.MsgType==MsgType.SystemBroadcast||obj.MsgType==MsgType.SystemNotBroadcast; });
        }

        /// <summary>
        /// 是否存在 Energy 消息
        /// </summary>
        /// <returns></returns>
        public bool CheckContainEnergyUnit() {
            // Null entries are skipped. Returns on the first Energy unit found, and false for an
            // empty list.
            for(int i=0;i<mListOfFanTuan.Count;i++) {
                if(mListOfFanTuan[i]!=null&&mListOfFanTuan[i].MsgType==MsgType.Energy)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same search as CheckContainEnergyUnit, but over the relay list for ContinueBonus units.
        /// </summary>
        public bool CheckContainContinueInfoUnit() {
            for(int i=0;i<mListOfContinueInfo.Count;i++) {
                if(mListOfContinueInfo[i]!=null&&mListOfContinueInfo[i].MsgType==MsgType.ContinueBonus)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Walks backwards so removals do not skip entries. Null slots are removed together with
        /// Energy units.
        /// </summary>
        public void RemoveAllEnergyUnit() {
            for(int i=mListOfFanTuan.Count-1;i>=0;i--) {
                if(mListOfFanTuan[i]==null||mListOfFanTuan[i].MsgType==MsgType.Energy)
                    mListOfFanTuan.RemoveAt(i);
            }
        }

        /// <summary>
        /// Walks backwards like RemoveAllEnergyUnit, removing null slots and ContinueBonus units.
        /// </summary>
        public void RemoveAllContinueUnit() {
            for(int i=mListOfContinueInfo.Count-1;i>=0;i--) {
                if(mListOfContinueInfo[i]==null||mListOfContinueInfo[i].MsgType==MsgType.ContinueBonus)
                    mListOfContinueInfo.RemoveAt(i);
            }
        }

        /// <summary>
        /// Removes one handled message by category and index. An out-of-range index removes
        /// nothing. The re-rank still runs, so idx values stay equal to positions. A type outside 1
        /// to 4 removes nothing but re-ranks all four lists.
        /// </summary>
        public void ExeMsg(int _type, int _idx) {
            switch(_type) {
            case 1: {
                    if(_idx>=0&&_idx<mListOfFanTuan.Count)
                        mListOfFanTuan.RemoveAt(_idx);
                    break;
                }
            case 2: {
                    if(_idx>=0&&_idx<mListOfContinueInfo.Count)
                        mListOfContinueInfo.RemoveAt(_idx);
                    break;
                }
            case 3: {
                    if(_idx>=0&&_idx<mListOfFriendInfo.Count)
                        mListOfFriendInfo.RemoveAt(_idx);
                    break;
                }
            case 4: {
                    if(_idx>=0&&_idx<mListOfSystem.Count)
                        mListOfSystem.RemoveAt(_idx);
                    break;
                }
            }
            this.ReRankAllUnit(_type);
        }
    }

    public class RankData {

    }

    /// <summary>
    /// 区域排行中的玩家信息
    /// </summary>
    public class DomainProperty {
        /// <summary>
        /// mIdx and mRank are only changed from outside through Idx and Rank, or through the two
        /// Set methods.
        /// </summary>
        private int mIdx;
        private uint mId;
        private uint mRank;
        private TitleName mTitle;           //title
        private string mName;               //nickname
        private NinjaName mNinja;
        private byte mNinjaLevel;

        /// <summary>
        /// Written by Set and SetBestPlayer from the special title tag parameter.
        /// </summary>
        public byte bSpecialTitleTag;

        private int mweaponID;
        private int mSwordLevel;           //weaponlevel
        private DragonName mDragon;
        private byte mDragonLevel;
        private uint mCup;

        private string mNextDistrictName;
        private byte mSkinIndex;
        private uint mFame;

        /// <summary>
        /// Stays null until a caller assigns details.
        /// </summary>
        private CharacterDetails mCharDetails = null;

        public DomainProperty() {
        }

        public int Idx {
            get {
                return mIdx;
            }
            set {
                mIdx = value;
            }
        }

        public uint ID {
            get {
                return mId;
            }
            set {
                mId = value;
            }
        }

        public uint Rank {
            get {
                return mRank;
            }
            set {
                mRank = value;
            }
        }

        public TitleName Title {
            get {
                return mTitle;
            }
        }

        public string Name {
            get {
                return mName;
            }
            set {
                mName = value;
            }
        }

        public NinjaName Ninja {
            get {
                return mNinja;
            }
            set {
                mNinja = value;
            }
        }

        public byte NinjaLevel {
            get {
                return mNinjaLevel;
            }
            set {
                mNinjaLevel = value;
            }
        }

        /// <summary>
        /// Both picture names are looked up from weaponID on every read, so they follow changes to
        /// weaponID at once.
        /// </summary>
        public string weaponPic {
            get {
                return PublicHolder.Instance.GlobalData.GetWeaponPicByID(weaponID);
            }
        }

        public string namePic {
            get {
                return PublicHolder.Instance.GlobalData.GetWeaponNamePicByID(weaponID);
            }
        }

        public int weaponID {
            get {
                return mweaponID;
            }
            set {
                mweaponID = value;
            }
        }

        public int SwordLevel {
            get {
                return mSwordLevel;
            }
            set {
                mSwordLevel = value;
            }
        }

        public DragonName Dragon {
            get {
                return mDragon;
            }
            set {
                mDragon = value;
            }
        }

        public byte DragonLevel {
            get {
                return mDragonLevel;
            }
            set {
                mDragonLevel = value;
            }
        }

        public uint Cup {
            get {
                return mCup;
            }
            set {
                mCup = value;
            }
        }

        public string NextDistrictName {
            get {
                return mNextDistrictName;
            }
            set {
                mNextDistrictName = value;
            }
        }

        /// <summary>
        /// 范围 0-PublicHolder.Instance.GlobalData.SkinCount-1
        /// </summary>
        public byte SkinIndex {
            // Set stores mSkinIndex without clamping, so the getter checks the range again. It
            // also returns 0 when the current Ninja has no extra outfit, whatever index is stored.
            get {
                if(mSkinIndex>=PublicHolder.Instance.GlobalData.SkinCount||!PublicHolder.Instance.GlobalData.isNinjaHasUpDress(Ninja))
                    return 0;
                return mSkinIndex;
            }
            set {
                // The value is clamped into 0 to SkinCount-1 before being stored. For example,
                // with SkinCount 3, a value of 7 is stored as 2.
                mSkinIndex = (byte)Mathf.Clamp(value,0,PublicHolder.Instance.GlobalData.SkinCount-1);
            }
        }

        public string Suffix {
            get {
                // Joins the numeric Ninja value and the checked skin index. Ninja value 3 with
                // skin 1 gives "3_1".
                return ((int)Ninja).ToString()+"_"+SkinIndex.ToString();
            }
        }

        public uint Fame {
            get {
                return mFame;
            }
        }

        public CharacterDetails CharDetails {
            set {
                mCharDetails = value;
            }
            get {
                return mCharDetails;
            }
        }

        /// <summary>
        /// Fills every ranking field for a normal entry, resetting Rank to 0 so the caller can
        /// assign the real rank later. The raw title byte goes through AdjustTitle before it is
        /// cast.
        /// </summary>
        public void Set(uint id, uint cup, string name, NinjaName ninja, byte ninjaLevel, int sword, int swordLevel,
                       DragonName dragon, byte dragonLevel, string _nextDic, byte _title, byte _specialtag, byte _skinIndex, uint _fame) {
            mRank = 0;
            mId = id;
            mCup = cup;
            mName = name;
            mNinja = ninja;
            mNinjaLevel = ninjaLevel;
            mweaponID = sword;
            mSwordLevel = swordLevel;
            mDragon = dragon;
            mDragonLevel = dragonLevel;
            mNextDistrictName = _nextDic;
            mTitle = (TitleName)PublicHolder.Instance.GlobalData.AdjustTitle(_title);
            mFame = _fame;
            mSkinIndex = _skinIndex;
            bSpecialTitleTag = _specialtag;
        }

        /// <summary>
        /// Fills a best-player entry. The type parameter is stored as Rank. Fame, skin index,
        /// dragon level and character details are left as they were.
        /// </summary>
        public void SetBestPlayer(uint type, string _nextDic, uint _id, string _name, uint _cup, NinjaName _ninja, byte _ninjaLv, int _sword, int _swordLv,
                                  byte _title, DragonName _dragon, byte _bTitle) {
            mRank = type;
            mNextDistrictName = _nextDic;
            ID = _id;
            mName = _name;
            mCup = _cup;
            mNinja = _ninja;
            mNinjaLevel = _ninjaLv;
            weaponID = _sword;
            SwordLevel = _swordLv;
            mTitle = (TitleName)PublicHolder.Instance.GlobalData.AdjustTitle(_title);
            mDragon = _dragon;
            bSpecialTitleTag = _bTitle;
        }

        /// <summary>
        /// Returns an empty string when there is no district name. Otherwise it wraps at most the
        /// first two characters in the bracketed label: "ABCD" gives "[AB第一]" and "AB" gives
        /// "[AB第一]".
        /// </summary>
        public string GetBestDistrictName() {
            if(string.IsNullOrEmpty(mNextDistrictName))
                return string.Empty;
            if(mNextDistrictName.Length>2)
                return "["+mNextDistrictName.Substring(0, 2)+"第一]";
            else
                return "["+mNextDistrictName+"第一]";
        }
    }

    //按排名升序，排名相同按奖杯降序，自己排在同分者之后
    public class DomainPropertySortByRankAndCup:IComparer<DomainProperty> {
        public DomainPropertySortByRankAndCup() {
        }

        /// <summary>
        /// Example with equal ranks: cups 50 and 80 give -(50.CompareTo(80)) = 1, so the 80-cup
        /// entry comes first. A null on either side reports equality, leaving such pairs unordered.
        /// </summary>
        public int Compare(DomainProperty _left, DomainProperty _right) {
            if(_left==null||_right==null)
                return 0;
            if(_left.Rank.CompareTo(_right.Rank)==0) {
                // On a full tie, whichever side is the current player is reported as greater, so
                // that entry sorts after the other one.
                if(_left.Cup==_right.Cup) {
                    if(_left.ID==PublicHolder.Instance.GlobalData.myId) {
                        return 1;
                    }
                    if(_right.ID==PublicHolder.Instance.GlobalData.myId) {
                        return -1;
                    }
                }
                return -_left.Cup.CompareTo(_right.Cup);
            }
            return _left.Rank.CompareTo(_right.Rank);
        }
    }

    /// <summary>
    /// 区域系统
    /// </summary>
    public partial class DomainSystem {
        private bool mIsRequestName;
        private bool mIsDomainValid;
        private bool mIsSameCity;
        private uint[] mDomainRank;
        private string[] mDomainNames;
        /// <summary>
        /// The names, player lists and refresh times are parallel arrays of length four. Index 0 to
        /// 3 matches the First to Fourth properties.
        /// </summary>
        private List<DomainProperty>[] mListOfDomainProperty;
        public DateTime[] NextRefreshTime;

        private bool mIsGetRankStatusFromServer;
        private DateTime mNextDomainTime;
        public DateTime NextCalNewGodTime;

        public DateTime ClosePvpTime;
        public DateTime OpenPvpTime;

        private List<DomainProperty> mListOfCountryRank;
        private DomainProperty mNo1Player;

        private bool mIsGetBestCountry;

        /// <summary>
        /// Every deadline starts at the current time. Until reset, isDomainValidTime is false, and
        /// isPvpTime is true because the open time has already passed.
        /// </summary>
        public DomainSystem() {
            mIsRequestName = false;
            mIsDomainValid = false;
            mIsSameCity = false;

            mDomainNames = new string[4];
            for(int i = 0;i<mDomainNames.Length;i++)
                mDomainNames[i] = string.Empty;

            mListOfDomainProperty = new List<DomainProperty>[4];
            NextRefreshTime = new DateTime[4];

            for(int i=0;i<mListOfDomainProperty.Length;i++)
                mListOfDomainProperty[i] = new List<DomainProperty>();

            ClosePvpTime = System.DateTime.Now;
            OpenPvpTime = System.DateTime.Now;
            NextDomainTime = System.DateTime.Now;
            NextCalNewGodTime = System.DateTime.Now;
        }

        public bool IsRequestName {
            get {
                return mIsRequestName;
            }
            set {
                mIsRequestName = value;
            }
        }

        public bool IsDomainValid {
            get {
                return mIsDomainValid;
            }
        }

        public bool IsSameCity {
            get {
                return mIsSameCity;
            }
        }

        public string FirstName {
            get {
                return mDomainNames[0];
            }
        }

        public string SecondName {
            get {
                return mDomainNames[1];
            }
        }

        public string ThirdName {
            get {
                return mDomainNames[2];
            }
        }

        public string FourthName {
            get {
                return mDomainNames[3];
            }
        }

        public List<DomainProperty> ListOfFirstDomain {
            get {
                return mListOfDomainProperty[0];
            }
        }

        public List<DomainProperty> ListOfSecondDomain {
            get {
                return mListOfDomainProperty[1];
            }
        }

        public List<DomainProperty> ListOfThirdDomain {
            get {
                return mListOfDomainProperty[2];
            }
        }

        public List<DomainProperty> ListOfFourthDomain {
            get {
                return mListOfDomainProperty[3];
            }
        }

        public bool IsGetRankStatusFromServer {
            set {
                mIsGetRankStatusFromServer = value;
            }
            get {
                return mIsGetRankStatusFromServer;
            }
        }

        public DateTime NextDomainTime {
            get {
                return mNextDomainTime;
            }
            set {
                mNextDomainTime = value;
            }
        }

        public List<DomainProperty> ListOfCountryRank {
            set {
                mListOfCountryRank = value;
            }
            get {
                return mListOfCountryRank;
            }
        }

        public DomainProperty No1Player {
            set {
                mNo1Player = value;
            }
            get {
                return mNo1Player;
            }
        }

        public bool IsGetBestCountry {
            set {
                mIsGetBestCountry = value;
            }
            get {
                return mIsGetBestCountry;
            }
        }

        /// <summary>
        /// 设定区域状态的关闭和开启时间
        /// </summary>
        /// <param name="_nextClose">关闭时间（秒）</param>
        /// <param name="_nextOpen">开启时间（秒）</param>
        public void ResetDomainState(string _nextClose, string _nextOpen) {
            // Both arguments are second offsets from now as text. Unparsable input counts as 0,
            // which makes the deadline the current moment. For example, "3600" sets the domain
            // close to one hour from now.
            int _close;
            if(!int.TryParse(_nextClose, out _close))
                _close = 0;
            int _open;
            if(!int.TryParse(_nextOpen, out _open))
                _open = 0;
            NextDomainTime = DateTime.Now.AddSeconds(_close);
            NextCalNewGodTime = DateTime.Now.AddSeconds(_open);
        }

        /// <summary>
        /// Parses its offsets the same way as ResetDomainState, but sets the PvP close and reopen
        /// times.
        /// </summary>
        public void ResetPvpState(string _nextClose, string _nextOpen) {
            int _close;
            if(!int.TryParse(_nextClose, out _close))
                _close = 0;
            int _open;
            if(!int.TryParse(_nextOpen, out _open))
                _open = 0;
            ClosePvpTime = DateTime.Now.AddSeconds(_close);
            OpenPvpTime = DateTime.Now.AddSeconds(_open);
        }

        /// <summary>
        /// Domain results count as valid only while the stored close time is still in the future.
        /// </summary>
        public bool isDomainValidTime() {
            return NextDomainTime>DateTime.Now;
        }

        /// <summary>
        /// 是否处于 Pvp 时间
        /// </summary>
        public bool isPvpTime() {
            // Once the reopen time has passed, this read also clears the rank-status flag as a
            // side effect.
            if(OpenPvpTime<=DateTime.Now)
                IsGetRankStatusFromServer = false;
            // True before the close time or from the reopen time on. With close at +600 and open
            // at +7200 seconds, PvP runs for ten minutes, stops, and runs again after two hours.
            return ClosePvpTime>DateTime.Now||OpenPvpTime<=DateTime.Now;
        }

        /// <summary>
        /// 设置区域名称
        /// </summary>
        public bool ResetName(string first, string second, string third, string fourth) {
            // Only the last three names are checked. When all of them are null or empty, nothing
            // changes and false is returned.
            if(string.IsNullOrEmpty(second)&&string.IsNullOrEmpty(third)&&string.IsNullOrEmpty(fourth))
                return false;
            first = first.Trim();
            second = second.Trim();
            third = third.Trim();
            fourth = fourth.Trim();
            // Clear(0) runs before the new names are stored.
            Clear(0);
            mDomainNames[0] = first;
            mDomainNames[1] = second;
            mDomainNames[2] = third;
            mDomainNames[3] = fourth;
            // Once names are stored, the domain counts as valid. The same-city flag compares the
            // trimmed second and third names, so "A " and "A" count as equal.
            mIsDomainValid = true;
            mIsSameCity = mDomainNames[1].Equals(mDomainNames[2]);
            return true;
        }
    }
}
