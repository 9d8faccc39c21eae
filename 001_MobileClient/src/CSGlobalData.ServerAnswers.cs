/*
 * Parses the server's table replies into the player's global state and, while mIsSystemLoading is
 * set, chains the login requests one after another: init system, friends, all messages, login
 * record, activities, competition reward and status, online notices, weapons, ninja skins, game
 * items and bank info, whose handler clears the flag and calls OnBeginLoad. Each reply handler
 * unsubscribes itself, so one subscription serves one reply, and every subscription here uses -=
 * before += so a handler is never attached twice. Most public entry points check
 * client.HeartBeat() first and, when it fails, wait for NetStatusChangedEvent before sending.
 */
using System;
using UnityEngine;

using System.Text;
using ClientProvider;
using DataFormat;
using JsonFx.Json;

public partial class CSGlobalData : MonoBehaviour
{
    /// <summary>
    /// Handles the init-system reply, reading every value from row 0 by fixed column index, up to
    /// column 107. A column that fails to parse falls back to a default, mostly 0. Whether or not
    /// the reply succeeded, the login chain goes on to the friend list while mIsSystemLoading is
    /// set.
    /// </summary>
    private void OnInitSystem(bool isSuccess, Table tab)
    {
        // Unsubscribed before anything else, so this handler serves this one reply only.
        PublicHolder.Instance.NetworkCallback.Callback_InitSystem_Event -= OnInitSystem;
        if (isSuccess && tab != null)
        {
            // Column 0 is the server time; it is applied before anything else is parsed.
            UpdateSystemTimeFromServer(tab.Value[0][0], true);
            // myNickName keeps the trimmed name. When the raw column 1 differed from it and the
            // trimmed name is not empty, the trimmed form is sent back with SetNickname. Example:
            // " Ken " is stored as "Ken" and "Ken" is sent to the server.
            myNickName = tab.Value[0][1].Trim();
            if (!(tab.Value[0][1]).Equals(myNickName.Trim()) && string.IsNullOrEmpty(myNickName) == false)
            {//临时补丁，本不该发生
                PublicHolder.Instance.GlobalData.client.SetNickname(myId, myNickName.Trim(), false);
            }
            // Column 2 is the friend bonus total; OnRefreshAddFriendBonus later replaces it, but
            // only when its own reply parses.
            if (int.TryParse(tab.Value[0][2], out PublicHolder.Instance.GlobalData.iTotalFriendAdd) == false)
            {
                PublicHolder.Instance.GlobalData.iTotalFriendAdd = 0;
            }

            uint _tTitleSystem = 0;
            if (uint.TryParse(tab.Value[0][3], out _tTitleSystem) == false)
            {
                _tTitleSystem = 0;
            }
            byte _iSpecialTitle = 0;
            if (byte.TryParse(tab.Value[0][56], out _iSpecialTitle) == false)
            {
                _iSpecialTitle = 0;
            }
            Debug.Log("Title:::-------->>>>>>" + _iSpecialTitle);
            // Columns 3 and 56 feed the title system together. An existing Title is updated in
            // place with CoverTitleSystem, so the same object is kept instead of a new one being
            // made.
            if (Title == null)
            {
                Title = new TitleSystem(_tTitleSystem, _iSpecialTitle);
            }
            else
            {
                Title.CoverTitleSystem(_tTitleSystem, _iSpecialTitle);
            }

            // Column 4 is the total best, column 5 last week's score, column 6 the best score. A
            // failed TryParse writes 0, so bad columns leave 0 without extra checks.
            uint _totalBestScore = 0;
            uint.TryParse(tab.Value[0][4], out _totalBestScore);
            totalBestScore = _totalBestScore;
            uint.TryParse(tab.Value[0][5], out myLastWeekScore);
            uint _myBestScore = 0;
            uint.TryParse(tab.Value[0][6], out _myBestScore);
            myBestScore = _myBestScore;
            // Column 8 is a 0-based dragon index while DragonName is shifted by one, the same
            // shift the friend and ranking parsers use: a server 0 gives (DragonName)1.
            byte n = 0;
            byte.TryParse(tab.Value[0][8], out n);
            DragonInuse = (DragonName)(n + 1);
            int i = 0;
            // Each ninja i takes three columns spaced ten apart, 9+i, 19+i and 29+i. Example:
            // ninja 2 reads columns 11, 21 and 31.
            for (; i < NinjaKind; i++)
            {
                NinjaList[i] = new NinjaProperty(i, tab.Value[0][9 + i], tab.Value[0][19 + i], tab.Value[0][29 + i]);
            }
            // Slot 0 is an empty placeholder with no server data, and real dragons start at 1.
            // Dragon i reads its property from column 38+i and its feed state from 73+2i and
            // 74+2i, so dragon 1 uses 39, 75 and 76 and dragon 2 uses 40, 77 and 78.
            DragonList[0] = new DragonProperty(0, string.Empty);
            for (i = 1; i < DragonKind; i++)
            {
                DragonList[i] = new DragonProperty(i, tab.Value[0][38 + i]);
                DragonList[i].ResetFeedState(tab.Value[0][73 + 2 * i], tab.Value[0][74 + 2 * i], "3");
            }
            // Column 7 holds the ninja currently in use and is handed to NinjaInUse unparsed.
            ninjaInUse = new NinjaInUse(tab.Value[0][7]);
            // Bank is rebuilt on every init reply from columns 45 and 46 with myulongSecretor.
            // Fish and cup are then set from the locally held fishCount and cupCount. The cup is
            // set again from column 101 further down, so that value is the last one applied.
            Bank = new BankSystem(myulongSecretor, tab.Value[0][45], tab.Value[0][46]);
            Bank.ResetFish(fishCount.ToString());
            Bank.ResetCup(cupCount.ToString());
            // Energy is rebuilt from columns 47 and 48; the constants 5 and 10 are passed as they
            // stand.
            Energy = new EnergySystem(5, 10, tab.Value[0][47], tab.Value[0][48]);
            // Both lists are wrapped in commas so every entry, the first and last included, sits
            // between two commas: "3,7" becomes ",3,7,".
            mPassedFromServer = "," + tab.Value[0][49].Trim() + ",";
            mNotPassedFromServer = "," + tab.Value[0][50].Trim() + ",";
            // The rank index, rank score and fan reminder are parsed straight into their fields,
            // and a failed parse leaves 0. A nonzero column 54 sets isRejectReceiveEnergy.
            byte.TryParse(tab.Value[0][51], out iRankIndex);
            uint.TryParse(tab.Value[0][52], out iRankScore);
            int.TryParse(tab.Value[0][53], out isFanTuanRemindOn);
            byte isRejectReceiveEnergy_temp = 0;
            byte.TryParse(tab.Value[0][54], out isRejectReceiveEnergy_temp);
            isRejectReceiveEnergy = (isRejectReceiveEnergy_temp == 0) ? false : true;
            short _iTitleMissionCounter = 0;
            // -1 marks an unparsable column 57. In that case the tutorial's title mission is
            // flagged as not initialised. Otherwise columns 57 to 60 are synced into the tutorial
            // as a four-item array.
            if (short.TryParse(tab.Value[0][57], out _iTitleMissionCounter) == false) _iTitleMissionCounter = -1;
            if (_iTitleMissionCounter >= 0) PublicHolder.Instance.GlobalData.Tutorial.SyncTitleMissionWithLocalData(
                                                                                        new string[] { tab.Value[0][57], 
                                                                                                       tab.Value[0][58], 
                                                                                                       tab.Value[0][59], 
                                                                                                       tab.Value[0][60] });
            else PublicHolder.Instance.GlobalData.Tutorial.IsTitleMissionInit = false;
            // A missing buy-open index falls back to the last index of buyOpenItemCost, e.g. 4
            // when that array holds 5 costs.
            if (!byte.TryParse(tab.Value[0][61], out mBuyOpenItemIndex)) mBuyOpenItemIndex = (byte)(buyOpenItemCost.Length - 1);
            if (!int.TryParse(tab.Value[0][62], out iWeaponIndex)) iWeaponIndex = 0;
            if (!int.TryParse(tab.Value[0][63], out iFanTuanIndex)) iFanTuanIndex = 0;
            // The daily mission type in column 64 applies only when a daily mission already
            // exists; otherwise the column is ignored.
            if (CurrentDailyMission != null) CurrentDailyMission.ResetDailyMissionType(tab.Value[0][64]);
            int temp_atkaddcount = 0;
            if (!int.TryParse(tab.Value[0][65], out temp_atkaddcount)) temp_atkaddcount = 0;
            this.TotalHammerAdd = temp_atkaddcount;

            // Each of these is true only when its column is exactly "0" after trimming; any other
            // value, including an empty one, makes it false.
            isFirstChangeCoin1 = tab.Value[0][66].Trim().Equals("0");
            isFirstChangeCoin2 = tab.Value[0][67].Trim().Equals("0");

            TheMonthlyCard = new MonthlyCard(tab.Value[0][68], tab.Value[0][69]);
            int temp_getFeatherNum = 0;
            if (!int.TryParse(tab.Value[0][70], out temp_getFeatherNum)) temp_getFeatherNum = 0;
            GetFeatherNum = temp_getFeatherNum;

            int temp_iSetDisplayNameCount = 0;
            if (!int.TryParse(tab.Value[0][71], out temp_iSetDisplayNameCount)) temp_iSetDisplayNameCount = 0;
            iSetNickNameCount = temp_iSetDisplayNameCount;

            // Columns 72 to 74 use the opposite test: anything but "0", including an empty column,
            // turns the flag on.
            isIphone20Open = ! tab.Value[0][72].Trim().Equals("0");

            isRatingApp = !tab.Value[0][73].Trim().Equals("0");

            isMoyandaoOpen = !tab.Value[0][74].Trim().Equals("0");

            // An unparsable column 85 leaves 30 remaining instead of 0.
            if (!int.TryParse(tab.Value[0][85], out CurrentFantuanLeft)) CurrentFantuanLeft = 30;

            if (!byte.TryParse(tab.Value[0][86], out bSpecialTitle) ) bSpecialTitle = 0;

            // True when column 87 is "0", the same test as the first-change coin flags.
            isAcceptedUpgradeNinjaFeedBack = tab.Value[0][87].Trim().Equals("0");
            #region 服务器新手引导进度同步
            int temp_MeatAndMilk = 0;
            if (!int.TryParse(tab.Value[0][89], out temp_MeatAndMilk)) temp_MeatAndMilk = 0;
            this.MeatAndMilkNum = temp_MeatAndMilk;

            int temp_WeaponHammer = 0;
            if (!int.TryParse(tab.Value[0][90], out temp_WeaponHammer)) temp_WeaponHammer = 0;
            this.WeaponHammerNum = temp_WeaponHammer;

            // These guide flags need exactly "1"; any other value is false.
            isNewWeaponGuide = tab.Value[0][91].Trim().Equals("1");

            isNewWeaponFinish = tab.Value[0][92].Trim().Equals("1");

            // Columns 93 to 98 fill indices 0 to 5 of the tag array in order.
            FirstBuyJadeTag = new string[7];
            for (i = 0; i < 6; i++)
            {
                FirstBuyJadeTag[i] = tab.Value[0][93 + i];
            }

            int temp_PvPCount = 0;
            // Defaults differ here: an unparsable column 99 gives 20 PvP tries instead of 0.
            if (!int.TryParse(tab.Value[0][99], out temp_PvPCount)) temp_PvPCount = 20;
            this.PvPCount = temp_PvPCount;


            int temp_WeaponLotteryCount = 0;
            // An unparsable column 100 gives one lottery draw.
            if (!int.TryParse(tab.Value[0][100], out temp_WeaponLotteryCount)) temp_WeaponLotteryCount = 1;
            this.WeaponLotteryCount = temp_WeaponLotteryCount;


            // Column 101 resets the bank cup a second time, after the local cupCount was applied;
            // an unparsable value means 0.
            int cupnew = 0;
            if (!int.TryParse(tab.Value[0][101], out cupnew)) cupnew = 0;
            Bank.ResetCup(cupnew.ToString());


            // purgatoryCount is zeroed first and gets 0 again on a failed parse. A nonzero column
            // 103 sets isOpenPVP_Purgatory.
            purgatoryCount = 0;
            if (!int.TryParse(tab.Value[0][102], out purgatoryCount)) purgatoryCount = 0;

            int temp_purgatory_open = 0;
            if (!int.TryParse(tab.Value[0][103], out temp_purgatory_open)) temp_purgatory_open = 0;
            this.isOpenPVP_Purgatory = (temp_purgatory_open == 0) ? false : true;


            #region   周卡数据   同步
            // The weekly card is rebuilt from columns 104 to 107, the highest indexes this reply
            // reads.
            TheWeeklyCard = new WeeklyCard(tab.Value[0][104],
                                           tab.Value[0][105],
                                           tab.Value[0][106],
                                           tab.Value[0][107]);
            #endregion

            #endregion
        }

        // This runs even when the reply failed or was null, so the login chain always advances to
        // the friend list. Outside loading nothing further is requested.
        if (mIsSystemLoading)
        {
            PublicHolder.Instance.NetworkCallback.Callback_GetFriendInfo_Event -= OnGetFriendInfo;
            PublicHolder.Instance.NetworkCallback.Callback_GetFriendInfo_Event += OnGetFriendInfo;
            client.GetFriendInfo(myId, true);
        }
    }
    /// <summary>
    /// 是否需要改成易信渠道ID
    /// </summary>
    /// <returns></returns>
    public bool IsNeedToChangeYixin()
    {
        // Only sn type 0 needs the change; every other value returns false.
        if (mySnType == 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The friend request goes out at once when the heartbeat holds. Otherwise the wait circle is
    /// shown, EnableServer(false) is called, and the request waits for OnGetFriendInfoFromServer,
    /// which NetStatusChangedEvent calls with the connection result.
    /// </summary>
    public void GetFriendInfoFromServer()
    {
        if (client.HeartBeat() == false)
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnGetFriendInfoFromServer;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnGetFriendInfoFromServer;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            EnableServer(false);
            return;
        }
        OnGetFriendInfoFromServer(true);
    }

    private void OnGetFriendInfoFromServer(bool isConnected)
    {
        // Hides the circle shown while reconnecting, then shows it again for the friend request
        // itself. When the connection failed, nothing is sent and the circle stays hidden.
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnGetFriendInfoFromServer;
        if (isConnected)
        {
            PublicHolder.Instance.NetworkCallback.Callback_GetFriendInfo_Event -= OnGetFriendInfo;
            PublicHolder.Instance.NetworkCallback.Callback_GetFriendInfo_Event += OnGetFriendInfo;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            client.GetFriendInfo(myId, true);
        }
    }

    /// <summary>
    /// Rebuilds the friend list, one friend per row, skipping any row whose column 0 is not a uint.
    /// Values fall back to defaults: an invalid ninja or level 0 gives XiaoHei, an invalid weapon
    /// or level 0 gives the default weapon, and an out-of-range dragon or level 0 gives Nothing.
    /// </summary>
    private void OnGetFriendInfo(bool isSuccess, Table tab)
    {
        // During loading the circle is left alone; it is hidden only for requests made outside the
        // chain.
        if (!mIsSystemLoading)
        {
            CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        }
        PublicHolder.Instance.NetworkCallback.Callback_GetFriendInfo_Event -= OnGetFriendInfo;
        print(" on get friend info 0" + Time.realtimeSinceStartup);
        if (isSuccess && tab != null)
        {
            // Cleared only on success, so a failed reply keeps the previous friends.
            AllFriends.Clear();
            for (int i = 0; i < tab.Value.Count; i++)
            {
                uint _uid = 0;
                if (uint.TryParse(tab.Value[i][0], out _uid) == false)
                {
                    continue;
                }
                string _deviceGroup = tab.Value[i][1];
                string _nickName = tab.Value[i][2].Trim();
                if (string.IsNullOrEmpty(_nickName))
                {
                    // An empty name becomes "Player" followed by the encrypted id, so the number
                    // shown differs from the raw uid.
                    _nickName = "Player" + Encrypt(_uid).ToString();
                }
                uint _myCoin = 0;
                if (uint.TryParse(tab.Value[i][3], out _myCoin) == false)
                {
                    _myCoin = 0;
                }

                uint _totalScore = 0;
                if (uint.TryParse(tab.Value[i][4], out _totalScore) == false)
                {
                    _totalScore = 0;
                }

                uint _bestScore = 0;
                if (uint.TryParse(tab.Value[i][5], out _bestScore) == false)
                {
                    _bestScore = 0;
                }

                NinjaName _myNinja = NinjaName.XiaoHei;
                int _ninjaIndex = -1;
                // A valid index and a level above 0 are both needed. Example: index 3 with level 0
                // still shows XiaoHei.
                if (int.TryParse(tab.Value[i][6], out _ninjaIndex) && _ninjaIndex >= 0 && _ninjaIndex < NinjaKind)
                {
                    _myNinja = (NinjaName)_ninjaIndex;
                }
                byte _ninjaLv = 0;
                if (byte.TryParse(tab.Value[i][7], out _ninjaLv) == false)
                {
                    _ninjaLv = 0;
                }
                if (_ninjaLv <= 0)
                {
                    _myNinja = NinjaName.XiaoHei;
                }
                int _myWeapon = weaponTemp_Default.id;

                int _weaponID = 0;
                // The weapon follows the same rule as the ninja: a valid id from column 8 is kept
                // only when its level in column 9 is above 0.
                if (int.TryParse(tab.Value[i][8], out _weaponID) && IsWeaponIDCorrect(_weaponID))
                {
                    _myWeapon = _weaponID;
                }
                byte _bWeaponLevel = 0;
                if (byte.TryParse(tab.Value[i][9], out _bWeaponLevel) == false)
                {
                    _bWeaponLevel = 0;
                }

                if (_bWeaponLevel <= 0)
                {
                    _myWeapon = weaponTemp_Default.id;
                }

                DragonName _iFouse = DragonName.Nothing;
                int _dragonIndex = -1;
                // An unparsable dragon column is read as index 0, so the dragon then depends on
                // the level alone. Index d maps to DragonName d+1 when d is below DragonKind-1.
                if (int.TryParse(tab.Value[i][10], out _dragonIndex) == false)
                {
                    _dragonIndex = 0;
                }
                if (_dragonIndex >= 0 && _dragonIndex < DragonKind - 1)
                {
                    _iFouse = (DragonName)(_dragonIndex + 1);
                }
                else
                {
                    _iFouse = DragonName.Nothing;
                }
                byte _dragonLv = 0;
                if (byte.TryParse(tab.Value[i][11], out _dragonLv) == false)
                {
                    _dragonLv = 0;
                }
                // The level column is 1-based, and 0 means no dragon. Level 0 forces Nothing,
                // while a positive level is stored one lower. Example: index 2 with level 3 gives
                // DragonName 3 at level 2.
                if (_dragonLv <= 0)
                {
                    _iFouse = DragonName.Nothing;
                }
                else
                {
                    _dragonLv--;
                }
                string myCheckCode = tab.Value[i][12];
                byte _snSource = 0;
                // A missing source type falls back to the player's own mySnType.
                if (!byte.TryParse(tab.Value[i][13], out _snSource)) _snSource = mySnType;


                byte hideLocation = 0;
                if (!byte.TryParse(tab.Value[i][15], out hideLocation)) hideLocation = 0;

                byte bDisplayNameTimes = 0;
                if (!byte.TryParse(tab.Value[i][17], out bDisplayNameTimes)) bDisplayNameTimes = 0;

                byte bWrongNameTimes = 0;
                // Columns 18, 20 and 21 are read only when FieldCount shows the table has them, so
                // narrower replies still parse with 0 in those fields.
                if (tab.FieldCount > 18)
                {
                    if (!byte.TryParse(tab.Value[i][18], out bWrongNameTimes)) bWrongNameTimes = 0;
                }

                byte nLeague_Level = 0;
                if (tab.FieldCount > 20 && !byte.TryParse(tab.Value[i][20], out nLeague_Level)) nLeague_Level = 0;

                byte nSchool_Level = 0;
                if (tab.FieldCount > 21 && !byte.TryParse(tab.Value[i][21], out nSchool_Level)) nSchool_Level = 0;

                // Column 17, read as bDisplayNameTimes, is passed as the TitleName. Column 14 goes
                // in unparsed, and a nonzero column 15 sets the hidden-location flag.
                AllFriends.AddFriend(_uid, _nickName, _totalScore, _bestScore, _myNinja, _ninjaLv,
                                     _myWeapon, _bWeaponLevel, _myCoin, (TitleName)bDisplayNameTimes, _deviceGroup, _iFouse,
                                     _dragonLv, myCheckCode, _snSource, tab.Value[i][14], hideLocation == 0 ? false : true, bWrongNameTimes,nLeague_Level,nSchool_Level);
            }

            // During loading, success and failure both continue to reading every message (type 0).
            // Outside loading, a success adds the player's own record, reranks the list and
            // rebuilds the friend rank view.
            if (mIsSystemLoading)
            {
                isReadAllMessageMode = true;
                PublicHolder.Instance.NetworkCallback.Callback_ReadMessage_Event -= OnReadMessage;
                PublicHolder.Instance.NetworkCallback.Callback_ReadMessage_Event += OnReadMessage;
                client.ReadMessage(myId, 0, true);
            }
            else
            {
                AllFriends.AddMyRecordAndRerange();
                CSNinja.singleNinja.InitialFriendRankView();
            }
        }
        else
        {
            if (mIsSystemLoading)
            {
                isReadAllMessageMode = true;
                PublicHolder.Instance.NetworkCallback.Callback_ReadMessage_Event -= OnReadMessage;
                PublicHolder.Instance.NetworkCallback.Callback_ReadMessage_Event += OnReadMessage;
                client.ReadMessage(myId, 0, true);
            }
        }
    }

    public void ReadSystemActivity()
    {
        // Follows the same heartbeat pattern as GetFriendInfoFromServer: the request goes out at
        // once, or after NetStatusChangedEvent reports the connection.
        if (PublicHolder.Instance.GlobalData.client.HeartBeat() == false)
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= BeforeReadSystemActivity;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += BeforeReadSystemActivity;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
            return;
        }
        BeforeReadSystemActivity(true);
    }
    private void BeforeReadSystemActivity(bool isSuccess)
    {
        // Receives the connection result. On success it shows the circle and requests the
        // activities; on failure it only logs.
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= BeforeReadSystemActivity;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_ReadSystemActivity_Event -= OnReadSystemActivity;
            PublicHolder.Instance.NetworkCallback.Callback_ReadSystemActivity_Event += OnReadSystemActivity;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.ReadSystemActivity(PublicHolder.Instance.GlobalData.myId, 0, true);
        }
        else
        {
            Logger(" before read system activity failed ..", true);
        }
    }
    /// <summary>
    /// Rebuilds the activity list. The monthly card entry is looked up after Clear: if one is still
    /// there it is reset and reused, otherwise a new one is made and appended. Server rows follow,
    /// each skipped unless column 0 parses as a uint.
    /// </summary>
    private void OnReadSystemActivity(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_ReadSystemActivity_Event -= OnReadSystemActivity;
        if (!mIsSystemLoading)
        {
            CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        }
        if (isSuccess && tab != null)
        {
            // Cleared only on success, so after a failed read the flag still says another read is
            // needed.
            isNeedReadSystemActivity = false;
            ActSystem.Clear();
            ActivityUnit monthlyAct = ActSystem.ListOfActivity.Find(obj => obj.IsMonthlyCard);
            bool isNewMonthlyAct = false;
            if (monthlyAct == null)
            {
                monthlyAct = new ActivityUnit();
                isNewMonthlyAct = true;
            }
            // The card gets fixed field values; server rows pass false in the same last argument
            // position where the card passes true.
            monthlyAct.ResetActivityUnit("0", "0", string.Empty, string.Empty, "1", string.Empty, string.Empty, string.Empty, "3", string.Empty, string.Empty, true);
            if (isNewMonthlyAct)
            {
                ActSystem.ListOfActivity.Add(monthlyAct);
            }
            for (int i = 0; i < tab.Value.Count; i++)
            {
                uint _tempInt = 0;
                if (uint.TryParse(tab.Value[i][0], out _tempInt) == false)
                {
                    continue;
                }
                ActSystem.AddNewActivityUnit(tab.Value[i][0], tab.Value[i][1], tab.Value[i][2],
                                             tab.Value[i][3], tab.Value[i][4], tab.Value[i][5],
                                             tab.Value[i][6], tab.Value[i][7], tab.Value[i][8],
                                             tab.Value[i][9], tab.Value[i][10], tab.Value[i][11], false);
            }
            // Listeners are told the list changed only after a successful read.
            if (CoverActCallBack != null) CoverActCallBack();
        }
        else
        {
            Logger("Read System Activity Fail", true);
        }
        // The chain goes on to the competition reward in both loading modes, even after a failure;
        // in the new-day reload the circle is shown for that request.
        if (mIsSystemLoading)
        {
            PublicHolder.Instance.NetworkCallback.Callback_ReadCompetitionReward_Event -= OnReadCompetitionReward;
            PublicHolder.Instance.NetworkCallback.Callback_ReadCompetitionReward_Event += OnReadCompetitionReward;
            client.ReadCompetitionReward(myId, true);
        }
        if (IsNewSystemLoading)
        {
            PublicHolder.Instance.NetworkCallback.Callback_ReadCompetitionReward_Event -= OnReadCompetitionReward;
            PublicHolder.Instance.NetworkCallback.Callback_ReadCompetitionReward_Event += OnReadCompetitionReward;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            client.ReadCompetitionReward(myId, true);
        }
    }
    /// <summary>
    /// Sets the red-point and reread flags when adding num would complete an activity. For a
    /// distance type both distance kinds are checked: single-run ones compare num alone, total ones
    /// compare CurrentAmount + num. Other types must match exactly, and the loop stops at the first
    /// one reached. Example: total 1000, 800 done and num 250 gives 1050, which sets both flags.
    /// </summary>
    public void CheckIfNeedReadSystemActivity(ActivityType _type, int num)
    {

        for (int i = 0; i < ActSystem.ListOfActivity.Count; i++)
        {
            ActivityUnit _cur = ActSystem.ListOfActivity[i];//当前的活动

            if (_type == ActivityType.Distance_Single || _type == ActivityType.Distance_Total)
            {
                switch (_cur.Type)
                {
                    case ActivityType.Distance_Single:
                        if (num >= _cur.TotalAmount)
                        {
                            isForceShowMissionRedPoint = true;
                            isNeedReadSystemActivity = true;
                        }
                        break;
                    case ActivityType.Distance_Total:
                        if ((_cur.CurrentAmount + num) >= _cur.TotalAmount)
                        {
                            isForceShowMissionRedPoint = true;
                            isNeedReadSystemActivity = true;
                        }
                        break;
                }
            }
            else
            {
                if (_cur.Type == _type)
                {
                    if ((_cur.CurrentAmount + num) >= _cur.TotalAmount)
                    {
                        isForceShowMissionRedPoint = true;
                        isNeedReadSystemActivity = true;
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 获取活动提示总数
    /// </summary>
    public int GetMissionAndActivityNum()
    {
        // A forced red point reports exactly 1 instead of adding the real counts.
        if (isForceShowMissionRedPoint) return 1;
        return GetMissionNum() + GetActivityNum();
    }
    /// <summary>
    /// 获取任务数
    /// </summary>
    public int GetMissionNum()
    {
        // The mission counts as 1 only in the NormalReward state with no completed mission; every
        // other case counts 0.
        if (PublicHolder.Instance.GlobalData.CurrentDailyMission.State == DMState.NormalReward
            && !PublicHolder.Instance.GlobalData.CurrentDailyMission.HasCompleteMission) return 1;
        return 0;
    }

    /// <summary>
    /// 获取活动数
    /// </summary>
    /// <returns></returns>
    public int GetActivityNum()
    {
        // The monthly card counts whenever GetMonlyCardState is not 2; other activities count when
        // RewardStatus is 3.
        int num = 0;
        for (int i = 0; i < ActSystem.ListOfActivity.Count; i++)
        {
            ActivityUnit _cur = ActSystem.ListOfActivity[i];
            if (_cur.IsMonthlyCard)
            {
                int moncardState = PublicHolder.Instance.GlobalData.TheMonthlyCard.GetMonlyCardState();
                if (moncardState != 2)
                    num++;
                continue;
            }
            if (_cur.RewardStatus == 3) num++;//领取状态
        }
        return num;
    }

    public void ReadMessageFromServer(bool isReadAll = false)
    {
        // Stored before the heartbeat check, so the deferred OnReadMessageFromServer still knows
        // which mode to request.
        isReadAllMessageMode = isReadAll;
        if (PublicHolder.Instance.GlobalData.client.HeartBeat() == false)
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnReadMessageFromServer;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnReadMessageFromServer;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
            return;
        }
        OnReadMessageFromServer(true);
    }

    private void OnReadMessageFromServer(bool isSuccess)
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnReadMessageFromServer;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_ReadMessage_Event -= OnReadMessage;
            PublicHolder.Instance.NetworkCallback.Callback_ReadMessage_Event += OnReadMessage;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            // Read-all mode asks with 0, the same value the login chain uses; otherwise 4 is
            // passed.
            client.ReadMessage(myId, isReadAllMessageMode ? 0u : 4u, true);
        }
    }
    /// <summary>
    /// Fills MsgSystem from the reply. Rows with an unparsable type, or a type below 0 or at least
    /// MsgTypeKind, are skipped, and each unit receives its row index i.
    /// </summary>
    private void OnReadMessage(bool isSuccess, Table tab)
    {
        if (!mIsSystemLoading)
        {
            CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        }
        PublicHolder.Instance.NetworkCallback.Callback_ReadMessage_Event -= OnReadMessage;


        if (isSuccess && tab != null)
        {
            if (isReadAllMessageMode)
            {
                // Clearing happens only on success, so a failed read keeps the old messages.
                // Read-all clears everything with Clear(0); the other mode uses ClearAsWish.
                MsgSystem.Clear(0);
            }
            else
            {
                MsgSystem.ClearAsWish();
            }
            for (int i = 0; i < tab.Value.Count; i++)
            {
                int _msgType = 0;
                if (int.TryParse(tab.Value[i][0], out _msgType) == false)
                {
                    continue;
                }
                if (_msgType < 0 || _msgType >= MsgTypeKind)
                {
                    continue;
                }
                uint _tempUnitid = 0;
                if (uint.TryParse(tab.Value[i][1], out _tempUnitid) == false)
                {
                    _tempUnitid = 0;
                }

                // A message has a gift only when both the gift id (column 5) and its look (column
                // 6) parse; if either fails, its value becomes 0 and haveGift becomes false.
                bool haveGift = true;
                uint _giftId = 0;
                if (uint.TryParse(tab.Value[i][5], out _giftId) == false)
                {
                    haveGift = false;
                    _giftId = 0;
                }
                byte _giftLooking = 0;
                if (byte.TryParse(tab.Value[i][6], out _giftLooking) == false)
                {
                    _giftLooking = 0;
                    haveGift = false;
                }
                uint _needFeather = 0;
                if (uint.TryParse(tab.Value[i][7], out _needFeather) == false)
                {
                    _needFeather = 0;
                }

                uint _rank = 0;
                if (uint.TryParse(tab.Value[i][8], out _rank) == false)
                {
                    _rank = 0;
                }
                uint _bestScore = 0;
                if (uint.TryParse(tab.Value[i][9], out _bestScore) == false)
                {
                    _bestScore = 0;
                }
                uint _leftTimes = 0;
                if (uint.TryParse(tab.Value[i][10], out _leftTimes) == false)
                {
                    _leftTimes = 0;
                }

                MsgSystem.AddMsgUnit(new MsgUnit((MsgType)_msgType, _tempUnitid, tab.Value[i][2],
                                                  tab.Value[i][3], tab.Value[i][4], i, haveGift, _giftId,
                                                  (GiftLooking)_giftLooking, _needFeather, _rank, _bestScore, _leftTimes));
            }
            // Units are reranked and post-processed once, after all rows have been added.
            MsgSystem.ReRankAllUnit(0);
            MsgSystem.PostDeal();


        }
        else
        {
            Logger("Read Message Fail", true);
        }

        // In the chain the login record comes next, whatever the outcome. Outside it,
        // CoverMsgCallBack is raised, after failures as well.
        if (mIsSystemLoading)
        {
            PublicHolder.Instance.NetworkCallback.Callback_GetLoginRecord_Event -= OnGetLoginReward;
            PublicHolder.Instance.NetworkCallback.Callback_GetLoginRecord_Event += OnGetLoginReward;
            client.GetLoginRecord(myId, true);
        }
        else
        {
            if (CoverMsgCallBack != null)
            {
                CoverMsgCallBack();
            }
        }
    }
    /// <summary>
    /// 编码
    /// </summary>
    public uint Encrypt(uint _id)
    {
        // XORs with myEncryptor, then reverses the four bytes. Example with key 0x000000FF:
        // 0x01020304 becomes 0x010203FB, then 0xFB030201. The bytes are reversed in memory and
        // read back with the same byte order, so the result is a byte swap on any platform.
        _id = _id ^ myEncryptor;

        byte[] b4 = System.BitConverter.GetBytes(_id);
        byte[] b_4 = new byte[4];
        b_4[0] = b4[3];
        b_4[1] = b4[2];
        b_4[2] = b4[1];
        b_4[3] = b4[0];
        return System.BitConverter.ToUInt32(b_4, 0);
    }
    /// <summary>
    /// 解码
    /// </summary>
    public uint Decrypt(uint _id)
    {
        // Undoes Encrypt in reverse order: the bytes are swapped back first, then XORed with the
        // same myEncryptor. Example: 0xFB030201 swaps to 0x010203FB, and XOR with 0x000000FF gives
        // 0x01020304 again.
        byte[] b4 = System.BitConverter.GetBytes(_id);
        byte[] b_4 = new byte[4];
        b_4[0] = b4[3];
        b_4[1] = b4[2];
        b_4[2] = b4[1];
        b_4[3] = b4[0];
        _id = System.BitConverter.ToUInt32(b_4, 0);
        return _id ^ myEncryptor;
    }
    /// <summary>
    /// 获取活动赛的相关时间信息
    /// </summary>
    public void GetCompetitionStatusFromServer()
    {
        // Unlike the other entry points, this sends without a heartbeat check;
        // OnReadCompetitionReward calls it after every reply.
        PublicHolder.Instance.NetworkCallback.Callback_GetCompetitionStatus_Event -= OnGetCompetitionStatus;
        PublicHolder.Instance.NetworkCallback.Callback_GetCompetitionStatus_Event += OnGetCompetitionStatus;
        PublicHolder.Instance.GlobalData.client.GetCompetitionStatus(true);
    }
    /// <summary>
    /// Column 2 of row 0 is a number of seconds until the next competition bonus; an unparsable
    /// value means 43200 seconds, which is 12 hours. The try block turns a short or empty row into
    /// a logged failure.
    /// </summary>
    private void OnGetCompetitionStatus(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_GetCompetitionStatus_Event -= OnGetCompetitionStatus;
        bool reSucceed = false;
        if (isSuccess)
        {
            if (tab != null)
            {
                try
                {
                    int buff_time = 0;
                    if (!int.TryParse(tab.Value[0][2], out buff_time))
                    {
                        buff_time = 43200;
                    }
                    mNextCompetitionBonusTime = System.DateTime.Now.AddSeconds(buff_time);
                    reSucceed = true;
                }
                catch (System.Exception _exp)
                {
                    Logger("OnGetCompetitionStatus Fail: " + _exp.Message, true);
                    reSucceed = false;
                }
            }
        }

        // Any failure (no success, a null table or an exception) sets mNextOpenCompetitionTime one
        // day (86400 s) ahead; mNextCompetitionBonusTime is left as it was.
        if (reSucceed == false)
        {
            mNextOpenCompetitionTime = System.DateTime.Now.AddSeconds(86400);
        }

        // During loading the online notices come next, whatever the outcome.
        if (mIsSystemLoading)
        {
            PublicHolder.Instance.NetworkCallback.Callback_GetCurrentOnlineNoticeInfo_Event -= OnGetCurrentOnlineNoticeInfo;
            PublicHolder.Instance.NetworkCallback.Callback_GetCurrentOnlineNoticeInfo_Event += OnGetCurrentOnlineNoticeInfo;
            client.GetCurrentOnlineNoticeInfo(true);
        }
    }
    private void OnGetCurrentOnlineNoticeInfo(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_GetCurrentOnlineNoticeInfo_Event -= OnGetCurrentOnlineNoticeInfo;
        // Each notice is registered with columns 0 and 3 and its row index. When a notice exists
        // and its first address is not empty, an AdBoard message is added to the system list, but
        // only if none is there yet, so repeated replies add at most one board.
        if (isSuccess && tab != null)
        {
            for (int i = 0; i < tab.Value.Count; i++)
            {
                NoticeSystem.AddOnlineNotice(tab.Value[i][0], tab.Value[i][3], i);
            }
            if (NoticeSystem.HasOnlineNotice && !string.IsNullOrEmpty(NoticeSystem.GetCurrentOnlineNoticeAddress(0)))
            {//创建公告板在系统信息中
                MsgUnit adBoard = MsgSystem.ListOfSystem.Find(obj => obj.MsgType == MsgType.AdBoard);
                if (adBoard == null)
                {
                    MsgSystem.ListOfSystem.Add(new MsgUnit(MsgType.AdBoard, 0, string.Empty,
                                                          string.Empty, "忍界公告板", 0, false, 0,
                                                          GiftLooking.Default, 0, 0, 0, 0));
                }
            }
        }
        // During loading the weapon list is requested next, whether or not the notices loaded.
        if (mIsSystemLoading)
        {
            PublicHolder.Instance.NetworkCallback.Callback_GetWeaponList_Event -= WeaponSystemAnswer;
            PublicHolder.Instance.NetworkCallback.Callback_GetWeaponList_Event += WeaponSystemAnswer;
            client.GetWeaponList(myId, true);
        }
    }
    //得到武器的回调
    private void WeaponSystemAnswer(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_GetWeaponList_Event -= WeaponSystemAnswer;
        if (isSuccess && tab != null)
        {
            // Cleared only on success. Rows whose instance id (column 0) or weapon id (column 2)
            // does not parse are skipped; a parsed but unknown weapon id is replaced by 501 and
            // kept.
            list_BanWeaponTemp.Clear();
            for (int i = 0; i < tab.Value.Count; i++)
            {
                GameProto.PlayerWeaponData temp_p = new GameProto.PlayerWeaponData();
                ulong temp_p_int1 = 0;
                if (ulong.TryParse(tab.Value[i][0], out temp_p_int1) == false)
                {
                    Logger(" inst id is not correct  ", false);
                    continue;
                }
                temp_p.weaponInstId = temp_p_int1;

                

                // Column 1 is the ninja the weapon is equipped on; an unparsable value means 0.
                uint temp_p_int2 = 0;
                if (uint.TryParse(tab.Value[i][1], out temp_p_int2) == false)
                {
                    temp_p_int2 = 0;
                }
                temp_p.equipRole = temp_p_int2;

                uint temp_p_int3 = 0;
                if (uint.TryParse(tab.Value[i][2], out temp_p_int3) == false)
                {
                    Logger("weapon id is not correct ", false);
                    continue;
                }
                if (PublicHolder.Instance.GlobalData.IsWeaponIDCorrect((int)temp_p_int3) == false)
                {
                    Logger("weapon id is not correct " + temp_p_int3, false);
                    temp_p_int3 = 501;
                }
                temp_p.weaponId = temp_p_int3;

                uint temp_p_int4 = 0;
                if (uint.TryParse(tab.Value[i][3], out temp_p_int4) == false)
                {
                    temp_p_int4 = 0;
                }
                temp_p.weaponLv = temp_p_int4;

                uint temp_p_int5 = 0;
                if (uint.TryParse(tab.Value[i][4], out temp_p_int5) == false)
                {
                    temp_p_int5 = 0;
                }
                temp_p.weaponExp = temp_p_int5;

                list_BanWeaponTemp.Add(new BanWeaponTemp(temp_p));

                // The weapon instance is linked to its ninja only when equipRole is a valid ninja
                // index; other rows stay in the list without a link.
                if (IsNinjaIndexCorrect((int)temp_p_int2))
                {
                    NinjaList[temp_p_int2].WeaponInstID = temp_p_int1;
                }
            }
        }

        // During loading the chain continues with the skins each ninja owns.
        if (mIsSystemLoading)
        {
            PublicHolder.Instance.NetworkCallback.Callback_GetNinjaSkinInfo_Event -= NinjaSkinAnswer;
            PublicHolder.Instance.NetworkCallback.Callback_GetNinjaSkinInfo_Event += NinjaSkinAnswer;
            client.GetNinjaSkinInfo(myId, true);
        }

    }

    /// <summary>
    /// Each row is one skin a ninja owns: column 0 the NinjaName value, column 1 the skin index.
    /// The skins decide each ninja's level cap (MaxLevel).
    /// </summary>
    private void NinjaSkinAnswer(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_GetNinjaSkinInfo_Event -= NinjaSkinAnswer;
        if (isSuccess && tab != null)
        {
            for (int i = 0; i < tab.Value.Count; i++)
            {
                int _ninja = 0;
                byte _skin = 0;
                // A row is skipped when the ninja is not a number or not a valid index, or when
                // the skin is not a byte.
                if (int.TryParse(tab.Value[i][0], out _ninja) && IsNinjaIndexCorrect(_ninja) && byte.TryParse(tab.Value[i][1], out _skin))
                {
                    NinjaList[_ninja].AddSkinToNinja(_skin);
                }
            }
        }

        // Next in the chain is the item list, which MaterialAnswer handles.
        if (mIsSystemLoading)
        {
            PublicHolder.Instance.NetworkCallback.Callback_GetGameItemList_Event -= MaterialAnswer;
            PublicHolder.Instance.NetworkCallback.Callback_GetGameItemList_Event += MaterialAnswer;
            client.GetGameItemList(myId, true);
        }
    }

    #region 从服务器拿数据--我的材料数据
    public void SyncMaterial()
    {
        // Follows the same heartbeat pattern as the other entry points and ends in a
        // GetGameItemList request that MaterialAnswer answers.
        if (client.HeartBeat() == false)
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnSyncMaterial;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnSyncMaterial;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            EnableServer(false);
            return;
        }
        OnSyncMaterial(true);
    }

    private void OnSyncMaterial(bool isSuccess)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnSyncMaterial;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_GetGameItemList_Event -= MaterialAnswer;
            PublicHolder.Instance.NetworkCallback.Callback_GetGameItemList_Event += MaterialAnswer;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            client.GetGameItemList(myId, true);
        }
        else
        {
            Logger(" before sync material failed ..", true);
        }
    }

    /// <summary>
    /// Each row is one material: column 0 the TreasureName value, column 1 the amount held. It is
    /// the last step of the loading chain, which then raises the begin-load event so the game
    /// scene can be loaded.
    /// </summary>
    private void MaterialAnswer(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_GetGameItemList_Event -= MaterialAnswer;
        if (!mIsSystemLoading)
        {
            CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        }
        if (isSuccess && tab != null)
        {
            for (int i = 0; i < tab.Value.Count; i++)
            {
                // Rows with fewer than two columns are skipped; Treasure.Reset receives both
                // strings unparsed.
                if (tab.Value[i].Length < 2) continue;
                Treasure.Reset(tab.Value[i][0], tab.Value[i][1]);
            }
        }
        else
        {
            Logger("Get Game Item List Fail", true);
        }
        if (mIsSystemLoading)
        {
            // The chain ends with the bank: the menu's purchase rewards need its jade totals.
            PublicHolder.Instance.NetworkCallback.Callback_GetBankInfo_Event -= OnLoadBankInfo;
            PublicHolder.Instance.NetworkCallback.Callback_GetBankInfo_Event += OnLoadBankInfo;
            client.GetBankInfo(myId, true);
        }
    }

    private void OnLoadBankInfo(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_GetBankInfo_Event -= OnLoadBankInfo;
        // Needs at least four fields, since columns 2 and 3 of row 0 build PurchasedJadeRewards.
        // On failure the previous value is kept, and the chain still ends.
        if (isSuccess && tab != null && tab.Value.Count > 0 && tab.FieldCount > 3)
            PurchasedJadeRewards = new PurchasedJadeRewardSystem(tab.Value[0][2], tab.Value[0][3]);
        else
            Logger("Get Bank Info Failed!", true);
        // The login chain ends here: later reads (friends, messages ...) answer their own callers.
        mIsSystemLoading = false;
        // The flag is cleared before OnBeginLoad, so any handler here reached afterwards behaves
        // as outside loading: it hides its wait circle and starts no next request.
        OnBeginLoad();
    }
    #endregion

    #region 登录奖励
    /// <summary>
    /// The login record row holds the seven-day reward: claimed count, stage, today, then a type
    /// and amount for each of the seven days. A reply without that row means no reward today.
    /// The chain goes on with the system activities.
    /// </summary>
    private void OnGetLoginReward(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_GetLoginRecord_Event -= OnGetLoginReward;
        if (!mIsSystemLoading)
        {
            CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        }
        // Cleared first, so a failed or short reply leaves no daily reward; LoadNormalDailyReward
        // is called only after the three header values parse.
        DailyRewardSingleton.HasDailyReward = false;
        // Seventeen columns are needed: three header values, then a type and an amount for each of
        // the seven days.
        if (isSuccess && tab != null && tab.Value.Count > 0 && tab.Value[0].Length >= 17)
        {
            string[] row = tab.Value[0];
            byte _count = 0;
            byte _stage = 0;
            uint _today = 0;
            if (byte.TryParse(row[0], out _count) && byte.TryParse(row[1], out _stage) && uint.TryParse(row[2], out _today))
            {
                int[] _types = new int[7];
                uint[] _amounts = new uint[7];
                // Day d reads columns 3+2d and 4+2d, so day 0 uses 3 and 4 and day 6 uses 15 and
                // 16. A bad type or amount becomes 0, but a bad header skips the reward entirely.
                for (int i = 0; i < 7; i++)
                {
                    if (!int.TryParse(row[3 + 2 * i], out _types[i])) _types[i] = 0;
                    if (!uint.TryParse(row[4 + 2 * i], out _amounts[i])) _amounts[i] = 0;
                }
                DailyRewardSingleton.LoadNormalDailyReward(_count, _stage, _today,
                    _types[0], _amounts[0], _types[1], _amounts[1], _types[2], _amounts[2], _types[3], _amounts[3],
                    _types[4], _amounts[4], _types[5], _amounts[5], _types[6], _amounts[6]);
            }
        }
        // In the chain the activities are requested directly, without a heartbeat check; a new-day
        // reload goes through ReadSystemActivity, which checks the connection first.
        if (mIsSystemLoading)
        {
            PublicHolder.Instance.NetworkCallback.Callback_ReadSystemActivity_Event -= OnReadSystemActivity;
            PublicHolder.Instance.NetworkCallback.Callback_ReadSystemActivity_Event += OnReadSystemActivity;
            client.ReadSystemActivity(myId, 0, true);
        }
        else if (IsNewSystemLoading)
        {
            ReadSystemActivity();
        }
    }
    #endregion

    #region 排行奖励
    /// <summary>
    /// A one-column reply carries only the player's rank (1-based); a wider one carries the
    /// reward board, row 0 being the player. The competition times are read next.
    /// </summary>
    private void OnReadCompetitionReward(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_ReadCompetitionReward_Event -= OnReadCompetitionReward;
        if (!mIsSystemLoading)
        {
            CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        }
        if (isSuccess && tab != null && tab.Value.Count > 0)
        {
            AllCompetitionsRewards.Clear();
            // A reply of at most one field carries only the rank, e.g. "5" is stored as 4. A
            // failed parse stores iMaxRankListCount unchanged. The rank is kept XORed with
            // myintSecretor, and XORing again gives it back.
            if (tab.FieldCount <= 1)
            {
                int _iCurRank = iMaxRankListCount;
                if (int.TryParse(tab.Value[0][0], out _iCurRank)) _iCurRank--;
                else _iCurRank = iMaxRankListCount;
                mCurRank = _iCurRank ^ myintSecretor;
                isShowRankRewardWithoutBoard = true;
            }
            else
            {
                for (int i = 0; i < tab.Value.Count; i++)
                {
                    string[] row = tab.Value[i];
                    uint _userId;
                    // Rows with fewer than 15 columns or a bad user id are skipped. Row 0 is the
                    // player, so its name and fame come from myNickName and Title.Fame instead of
                    // columns 1 and 2.
                    if (row.Length < 15 || !uint.TryParse(row[0], out _userId)) continue;
                    string _userName = (i == 0) ? myNickName : row[1].Trim();
                    if (string.IsNullOrEmpty(_userName)) _userName = "Player";
                    uint _fame = 0;
                    if (i == 0) _fame = Title.Fame;
                    else if (!uint.TryParse(row[2], out _fame)) _fame = 0;
                    uint _bestContinueWinTimes = 0;
                    if (!uint.TryParse(row[3], out _bestContinueWinTimes)) _bestContinueWinTimes = 0;
                    NinjaName _ninjaName = NinjaName.XiaoHei;
                    int _ninjaIndex = -1;
                    if (int.TryParse(row[4], out _ninjaIndex) && _ninjaIndex >= 0 && _ninjaIndex < NinjaKind) _ninjaName = (NinjaName)_ninjaIndex;
                    byte _ninjaSkinIndex = 0;
                    if (!byte.TryParse(row[5], out _ninjaSkinIndex)) _ninjaSkinIndex = 0;
                    // Skin indexes decide the look. Ninja skin 0 gives XiaoHei and weapon skin 0
                    // the default weapon. Dragon skin 0 gives Nothing, while a positive dragon
                    // skin is stored one lower, as in the friend parser.
                    if (_ninjaSkinIndex <= 0) _ninjaName = NinjaName.XiaoHei;
                    int _weaponID = weaponTemp_Default.id;
                    int _weaponIndex = -1;
                    if (int.TryParse(row[6], out _weaponIndex) && IsWeaponIDCorrect(_weaponIndex)) _weaponID = _weaponIndex;
                    int _weaponSkinID = 0;
                    if (!int.TryParse(row[7], out _weaponSkinID)) _weaponSkinID = 0;
                    if (_weaponSkinID <= 0) _weaponID = weaponTemp_Default.id;
                    DragonName _dragonName = DragonName.Nothing;
                    int _dragonIndex = 0;
                    if (!int.TryParse(row[8], out _dragonIndex)) _dragonIndex = 0;
                    if (_dragonIndex >= 0 && _dragonIndex < DragonKind - 1) _dragonName = (DragonName)(_dragonIndex + 1);
                    byte _dragonSkinIndex = 0;
                    if (!byte.TryParse(row[9], out _dragonSkinIndex)) _dragonSkinIndex = 0;
                    if (_dragonSkinIndex <= 0) _dragonName = DragonName.Nothing;
                    else _dragonSkinIndex--;
                    byte _iPool = 0;
                    if (!byte.TryParse(row[10], out _iPool)) _iPool = 0;
                    byte _level = 0;
                    if (!byte.TryParse(row[13], out _level)) _level = 0;
                    byte _vipLevel = 0;
                    if (!byte.TryParse(row[14], out _vipLevel)) _vipLevel = 0;
                    // Column 10, read as _iPool, is passed as the TitleName, and the third
                    // argument is always 0.
                    AllCompetitionsRewards.AddCompetitionProperty(_userId, _userName, 0, _bestContinueWinTimes, _ninjaName,
                        _ninjaSkinIndex, _weaponID, _weaponSkinID, _fame, (TitleName)_iPool, _dragonName, _dragonSkinIndex, _level, _vipLevel);
                }
                // Ranks are recomputed once after all rows; isShowRankRewardWithBoard then marks
                // that the board reply arrived.
                AllCompetitionsRewards.ResetAllRank(true);
                isShowRankRewardWithBoard = true;
            }
        }
        // Called after every reply, success or not, so the competition times are always refreshed
        // and the loading chain moves on from there.
        GetCompetitionStatusFromServer();
        // After a new day's reload the pop-ups of the new day follow.
        if (IsNewSystemLoading && CSNinja.singleNinja != null)
        {
            CSNinja.singleNinja.NewLoadingPopUp();
        }
    }
    #endregion

    #region 续命的陌生人
    public void GetContinueNinjaFromServer()
    {
        // Follows the same heartbeat pattern, but no wait circle is shown.
        if (client.HeartBeat() == false)
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnGetContinueNinjaFromServer;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnGetContinueNinjaFromServer;
            EnableServer(false);
            return;
        }
        OnGetContinueNinjaFromServer(true);
    }

    private void OnGetContinueNinjaFromServer(bool isSuccess)
    {
        // Receives the connection result; nothing is sent when it failed.
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnGetContinueNinjaFromServer;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_GetStrangerToContinue_Event -= OnGetStrangerToContinue;
            PublicHolder.Instance.NetworkCallback.Callback_GetStrangerToContinue_Event += OnGetStrangerToContinue;
            client.GetStrangerToContinue(myId, true);
        }
    }

    /// <summary>
    /// Each row is one stranger: id, name, ninja, ninja level, weapon id, weapon level, dragon
    /// index (0-based), skin. The player, bad ids and strangers already listed are skipped, and
    /// the list stops at iContinueNinjaNum.
    /// </summary>
    private void OnGetStrangerToContinue(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_GetStrangerToContinue_Event -= OnGetStrangerToContinue;
        if (!isSuccess || tab == null)
        {
            // A failed reply is logged and leaves the list as it was.
            Logger("Get Stranger To Continue Fail", true);
            return;
        }
        // The list is not cleared here, so repeated calls append until iContinueNinjaNum entries
        // exist; once it is full the loop ends.
        for (int i = 0; i < tab.Value.Count && mListOfContinueNinja.Count < iContinueNinjaNum; i++)
        {
            string[] row = tab.Value[i];
            uint _id;
            if (row.Length < 8 || !uint.TryParse(row[0], out _id) || _id == myId) continue;
            if (mListOfContinueNinja.Exists(obj => obj.Id == _id)) continue;
            int _ninja = 0;
            if (!int.TryParse(row[2], out _ninja) || _ninja < 0 || _ninja >= NinjaKind) _ninja = 0;
            byte _ninjaLv = 0;
            if (!byte.TryParse(row[3], out _ninjaLv)) _ninjaLv = 0;
            int _weaponID = weaponTemp_Default.id;
            // A failed TryParse leaves 0 in _weaponID, so the default weapon id is set again. An
            // invalid dragon index falls back to 0, which becomes (DragonName)1 after the +1 shift
            // below, not Nothing.
            if (!int.TryParse(row[4], out _weaponID) || !IsWeaponIDCorrect(_weaponID)) _weaponID = weaponTemp_Default.id;
            int _weaponLv = 0;
            if (!int.TryParse(row[5], out _weaponLv)) _weaponLv = 0;
            int _dragon = 0;
            if (!int.TryParse(row[6], out _dragon) || _dragon < 0 || _dragon >= DragonKind - 1) _dragon = 0;
            byte _skin = 0;
            if (!byte.TryParse(row[7], out _skin)) _skin = 0;
            // Unlike the friend parser, levels are not checked here, so level 0 keeps the given
            // ninja and weapon.
            ContinueNinjaProperty cnp = new ContinueNinjaProperty(_id, row[1].Trim(), (NinjaName)_ninja, _ninjaLv, _weaponID, _weaponLv, (DragonName)(_dragon + 1));
            cnp.SkinIndex = _skin;
            mListOfContinueNinja.Add(cnp);
        }
    }
    #endregion

    #region 好友加成
    /// <summary>
    /// Asks the server for the friend bonus again; its reply holds the new total in column 0.
    /// </summary>
    public void RefreshAddFriendReward()
    {
        if (client.HeartBeat() == false)
        {
            // Follows the same heartbeat pattern; no wait circle is shown while reconnecting.
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnRefreshAddFriendReward;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnRefreshAddFriendReward;
            EnableServer(false);
            return;
        }
        OnRefreshAddFriendReward(true);
    }

    private void OnRefreshAddFriendReward(bool isSuccess)
    {
        // Receives the connection result; the bonus is requested only when the connection
        // succeeded.
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnRefreshAddFriendReward;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_RefreshAddFriendBonus_Event -= OnRefreshAddFriendBonus;
            PublicHolder.Instance.NetworkCallback.Callback_RefreshAddFriendBonus_Event += OnRefreshAddFriendBonus;
            client.RefreshAddFriendBonus(myId, true);
        }
    }

    private void OnRefreshAddFriendBonus(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_RefreshAddFriendBonus_Event -= OnRefreshAddFriendBonus;
        // The total is replaced only when column 0 parses; a failed or empty reply keeps the
        // previous iTotalFriendAdd.
        if (isSuccess && tab != null && tab.Value.Count > 0)
        {
            int _total = 0;
            if (int.TryParse(tab.Value[0][0], out _total))
            {
                iTotalFriendAdd = _total;
            }
        }
    }
    #endregion
}
