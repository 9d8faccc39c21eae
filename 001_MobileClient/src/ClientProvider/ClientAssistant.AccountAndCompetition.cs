/*
 * Builds account, competition, friend, logging, mission and game-session requests as
 * DataFormat.Table messages and hands each one to BeginSend. Each public method gets its own
 * function id, running 22 through 56 in file order. Its signal comes from isReturnRequired, and
 * its arguments are turned into strings in parameter order as the values of one record; the three
 * methods without arguments use QuickSet instead. No state is shared between calls, since every
 * call builds a fresh table. If building or sending throws, the exception does not reach the
 * caller. It is logged, and a one-column BadRequest table with the same function id and an
 * error_info message goes to CallbackEntry.
 */
using System;
using ClientProvider;
using System.Net.Sockets;
using System.Diagnostics.CodeAnalysis;
using System.Timers;
using System.Security.Cryptography;

namespace ClientProvider
{
    public partial class ClientAssistant
    {
        /// <summary>
        /// Sends function 22 with a two-column record of id then nickname; for example
        /// SetNickname(1001, "Kai") builds the record ("1001", "Kai"). The nickname string is
        /// passed on as given, with no trimming or length check here.
        /// </summary>
        public void SetNickname(uint _id, string _nickname, bool isReturnRequired = true)
        {
            // The try covers both building the table and the BeginSend call, so a throw from
            // sending is also turned into the error callback instead of propagating to the caller.
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                // The first argument is the column count and equals the two values added below.
                // Every request in this file keeps that count equal to the number of values given
                // to AddRecord, so adding or removing an argument means changing both.
                tbOut.InitTable(2, false);
                tbOut.FuncId = 22;
                // QuestWithAnswer is chosen when isReturnRequired is true, which is its default,
                // and QuestNoAnswer when it is false; nothing else about the request changes
                // between the two.
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                // Columns are positional, so the id must stay first and the nickname second.
                // uint.ToString() writes plain decimal digits: 1001 becomes "1001", and 0 becomes
                // "0".
                tbOut.AddRecord(_id.ToString(), _nickname);
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                // The log text and the error record start with the same method-name prefix, so
                // both the log and the callback show which request failed and what the exception
                // said.
                Logger("SetNickname_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                // Unlike request tables, the error table is initialised with true as its second
                // argument and then names its single column error_info before adding the message.
                tbOut.InitTable(1, true);
                tbOut.FuncId = 22;
                // BadRequest replaces the question signal regardless of isReturnRequired, so
                // CallbackEntry receives this table even when the caller asked for no answer.
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("SetNickname_Exception:" + ex.Message);
                // The error table keeps the failed request's FuncId (22 here), so code that looks
                // at FuncId can tell which request the failure belongs to.
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 23 with a one-column record holding only the id; an id of 7 produces the record
        /// ("7").
        /// </summary>
        public void GetCompetitorInfo(uint _id, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, false);
                tbOut.FuncId = 23;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                // This catch follows the same form as every other: log, then a one-column
                // BadRequest table with FuncId 23 passed to CallbackEntry.
                Logger("GetCompetitorInfo_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 23;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("GetCompetitorInfo_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Takes no id. QuickSet receives only the chosen signal and function 24, and no InitTable
        /// or AddRecord call is made, unlike the requests that carry arguments.
        /// </summary>
        public void GetCompetitionStatus(bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                // BeginSend is given QuickSet's return value directly, so the signal and function
                // id set by QuickSet are all this request supplies.
                BeginSend(tbOut.QuickSet(isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer, 24));
            }
            catch (Exception ex)
            {
                // The catch builds its error table by hand rather than with QuickSet, since it
                // needs the named error_info column and a message record, which the QuickSet call
                // above does not supply.
                Logger("GetCompetitionStatus_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 24;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("GetCompetitionStatus_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Same argument-free shape as GetCompetitionStatus, with function 25; only the signal and
        /// the id 25 are supplied to the request.
        /// </summary>
        public void GetCurrentOnlineNoticeInfo(bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                BeginSend(tbOut.QuickSet(isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer, 25));
            }
            catch (Exception ex)
            {
                Logger("GetCurrentOnlineNoticeInfo_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 25;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("GetCurrentOnlineNoticeInfo_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 26 with the id as its only column. Functions 27 and 28 also put the same uint
        /// id in the first column.
        /// </summary>
        public void GetVirtualRankInfo(uint _id, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, false);
                tbOut.FuncId = 26;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("GetVirtualRankInfo_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 26;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("GetVirtualRankInfo_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 27 sends id then score; SetVirtualRankScore(42, 3500) builds ("42", "3500").
        /// Both are uint, so neither can be negative, and each is written as plain digits with no
        /// grouping separators.
        /// </summary>
        public void SetVirtualRankScore(uint _id, uint _score, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(2, false);
                tbOut.FuncId = 27;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString(), _score.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                // A failure here reports FuncId 27, so the score that was meant to be sent does
                // not appear in the error table, only the exception message.
                Logger("SetVirtualRankScore_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 27;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("SetVirtualRankScore_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 28, one column with the id. Its record has the same shape as function 26, so
        /// only FuncId distinguishes the two requests.
        /// </summary>
        public void PassVirtualRank(uint _id, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, false);
                tbOut.FuncId = 28;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("PassVirtualRank_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 28;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("PassVirtualRank_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 29 with the id as its single column; reading and getting the competition reward
        /// use the same one-id layout.
        /// </summary>
        public void ReadCompetitionReward(uint _id, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, false);
                tbOut.FuncId = 29;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("ReadCompetitionReward_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 29;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("ReadCompetitionReward_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Laid out exactly like ReadCompetitionReward; the only difference in what is built is
        /// function 30 instead of 29, so calling one in place of the other raises no error locally.
        /// </summary>
        public void GetCompetitionReward(uint _id, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, false);
                tbOut.FuncId = 30;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("GetCompetitionReward_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 30;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("GetCompetitionReward_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 31 with three columns: id, activity id, amount. ExecSystemActivity(5, 12, 3)
        /// builds ("5", "12", "3"). An amount of 0 is sent as "0", since no range is checked before
        /// sending.
        /// </summary>
        public void ExecSystemActivity(uint _id, uint _activityId, uint _amount, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(3, false);
                tbOut.FuncId = 31;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                // The three uint values keep parameter order; swapping _activityId and _amount in
                // this call would send them in each other's columns with nothing here to notice.
                tbOut.AddRecord(_id.ToString(), _activityId.ToString(), _amount.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("ExecSystemActivity_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 31;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("ExecSystemActivity_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 32 sends the caller's id, the friend's type byte and the friend's id string, in
        /// that order. The byte is written in decimal, so a type of 2 becomes "2", and the string
        /// id is passed unchanged.
        /// </summary>
        public void IniviteFriendToOurGame(uint _myId, byte _friendSnType, string _friendSnId, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(3, false);
                tbOut.FuncId = 32;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_myId.ToString(), _friendSnType.ToString(), _friendSnId);
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("IniviteFriendToOurGame_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 32;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("IniviteFriendToOurGame_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 33 with the caller's id as the only column.
        /// </summary>
        public void GetInvitedFriendId(uint _myId, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, false);
                tbOut.FuncId = 33;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_myId.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("GetInvitedFriendId_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 33;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("GetInvitedFriendId_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 34 carries fourteen columns whose order follows the parameter list exactly, _id
        /// first and _role_level last. _nation is the only signed value, and int.ToString() writes
        /// a negative one with the current culture's negative sign.
        /// </summary>
        public void UpdateLogInfo(uint _id, string _ip, string _device_model, uint _device_height, uint _device_width, byte _os_name, string _os_ver, string _mac_addr, string _udid, int _nation, byte _app_channel, string _app_ver, string _isp, uint _role_level, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                // Fourteen is the number of values in the AddRecord call below; a parameter added
                // to the signature needs both a slot in that call and a higher count here.
                tbOut.InitTable(14, false);
                tbOut.FuncId = 34;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                // String values such as _ip, _mac_addr and _udid go in as passed. Height, width
                // and role level are uint, and the OS and channel values are bytes in 0..255; all
                // of these become decimal text.
                tbOut.AddRecord(_id.ToString(), _ip, _device_model, _device_height.ToString(), _device_width.ToString(), _os_name.ToString(), _os_ver, _mac_addr, _udid, _nation.ToString(), _app_channel.ToString(), _app_ver, _isp, _role_level.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("UpdateLogInfo_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 34;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("UpdateLogInfo_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 35 with the id alone; functions 35, 36 and 37 share the id as their first
        /// column.
        /// </summary>
        public void SetLogActivation(uint _id, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, false);
                tbOut.FuncId = 35;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("SetLogActivation_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 35;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("SetLogActivation_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 36, the same one-id layout as 35; only FuncId tells them apart.
        /// </summary>
        public void SetLogLogin(uint _id, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, false);
                tbOut.FuncId = 36;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("SetLogLogin_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 36;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("SetLogLogin_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 37 with four columns: id, scene, last operation, money sum. Scene and last
        /// operation are bytes, so they range 0..255. SetLogLogout(9, 3, 1, 250) builds ("9", "3",
        /// "1", "250").
        /// </summary>
        public void SetLogLogout(uint _id, byte _scene, byte _last_operation, uint _money_sum, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(4, false);
                tbOut.FuncId = 37;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString(), _scene.ToString(), _last_operation.ToString(), _money_sum.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                // On failure the four logout values are not kept; only the exception message goes
                // into the error_info record under FuncId 37.
                Logger("SetLogLogout_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 37;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("SetLogLogout_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 38 takes no numeric player id. The key is a type byte plus an id string, and
        /// the type goes in the first column.
        /// </summary>
        public void CheckAccount(byte _snType, string _snId, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(2, false);
                tbOut.FuncId = 38;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_snType.ToString(), _snId);
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("CheckAccount_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 38;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("CheckAccount_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 39 puts the guest account string first, then the type byte and id string in the
        /// same order CheckAccount uses. Columns two and three of this request therefore match
        /// columns one and two of function 38.
        /// </summary>
        public void SwitchAccount(string _guestAccount, byte _snType, string _snId, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(3, false);
                tbOut.FuncId = 39;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_guestAccount, _snType.ToString(), _snId);
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                // SwitchAccount failures come back as BadRequest with FuncId 39, which separates
                // them from a CheckAccount failure on 38.
                Logger("SwitchAccount_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 39;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("SwitchAccount_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// The third argument-free request: like functions 24 and 25, it goes through QuickSet with
        /// function 40 and makes no AddRecord call.
        /// </summary>
        public void CheckMaintenance(bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                BeginSend(tbOut.QuickSet(isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer, 40));
            }
            catch (Exception ex)
            {
                // As in the other QuickSet requests, the error path still uses InitTable(1, true)
                // and a named error_info column.
                Logger("CheckMaintenance_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 40;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("CheckMaintenance_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 41 with three uint columns: id, activation id, code. Because _code is a uint it
        /// cannot hold leading zeros, so a code of 42 is sent as "42".
        /// </summary>
        public void GetActivationReward(uint _id, uint _activationId, uint _code, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(3, false);
                tbOut.FuncId = 41;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString(), _activationId.ToString(), _code.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("GetActivationReward_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 41;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("GetActivationReward_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 42 sends the id, then the new state byte; a state of 1 goes out as "1". The
        /// state is not limited to particular values before sending.
        /// </summary>
        public void SetRejectEnergyStatus(uint _id, byte _newState, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(2, false);
                tbOut.FuncId = 42;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString(), _newState.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("SetRejectEnergyStatus_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 42;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("SetRejectEnergyStatus_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 43 with the id as its single column.
        /// </summary>
        public void GetLoginRecord(uint _id, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, false);
                tbOut.FuncId = 43;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("GetLoginRecord_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 43;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("GetLoginRecord_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 44, the same one-id record as 43 under a different function id.
        /// </summary>
        public void TakeLoginReward(uint _id, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, false);
                tbOut.FuncId = 44;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("TakeLoginReward_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 44;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("TakeLoginReward_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 45, again only the id in one column.
        /// </summary>
        public void GetStrangerToContinue(uint _id, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, false);
                tbOut.FuncId = 45;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("GetStrangerToContinue_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 45;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("GetStrangerToContinue_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 46 with two uint columns: the caller's id first, then the friend's id.
        /// ConfirmToMakeFriend(10, 20) builds ("10", "20"). Passing the ids in reverse order swaps
        /// the columns without any local check.
        /// </summary>
        public void ConfirmToMakeFriend(uint _myId, uint _friendId, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(2, false);
                tbOut.FuncId = 46;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_myId.ToString(), _friendId.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("ConfirmToMakeFriend_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 46;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("ConfirmToMakeFriend_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 47, the same two-column order as ConfirmToMakeFriend, so the caller's id is
        /// first in both.
        /// </summary>
        public void CancelToMakeFriend(uint _myId, uint _friendId, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(2, false);
                tbOut.FuncId = 47;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_myId.ToString(), _friendId.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                // A failure is reported under FuncId 47, which keeps it apart from a failed
                // confirm on 46 even though the records have the same layout.
                Logger("CancelToMakeFriend_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 47;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("CancelToMakeFriend_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 48 with the id as its only column.
        /// </summary>
        public void RefreshAddFriendBonus(uint _id, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, false);
                tbOut.FuncId = 48;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("RefreshAddFriendBonus_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 48;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("RefreshAddFriendBonus_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 49 is keyed by a byte platform id rather than a player id; a platform byte of 3
        /// is sent as "3".
        /// </summary>
        public void GetVersionInfo(byte _platformId, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, false);
                tbOut.FuncId = 49;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_platformId.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("GetVersionInfo_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 49;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("GetVersionInfo_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 50 with the id alone. Functions 51 to 53 also start their records with this id.
        /// </summary>
        public void GetTitleMissionInfo(uint _id, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, false);
                tbOut.FuncId = 50;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("GetTitleMissionInfo_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 50;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("GetTitleMissionInfo_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 51 with five columns: id, then four bytes in the order first, second, third,
        /// fourth. InitTitleMission(8, 1, 2, 3, 4) builds ("8", "1", "2", "3", "4").
        /// </summary>
        public void InitTitleMission(uint _id, byte _first, byte _second, byte _third, byte _fourth, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(5, false);
                tbOut.FuncId = 51;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString(), _first.ToString(), _second.ToString(), _third.ToString(), _fourth.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("InitTitleMission_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 51;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("InitTitleMission_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 52 uses exactly the five-column layout of function 51; only the function id
        /// differs, so the byte order must match InitTitleMission.
        /// </summary>
        public void UnlockTitleMission(uint _id, byte _first, byte _second, byte _third, byte _fourth, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(5, false);
                tbOut.FuncId = 52;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString(), _first.ToString(), _second.ToString(), _third.ToString(), _fourth.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("UnlockTitleMission_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 52;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("UnlockTitleMission_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 53 sends the id and one byte index; being a byte, the index ranges over 0..255,
        /// and no narrower range is checked here.
        /// </summary>
        public void PassTitleMission(uint _id, byte _index, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(2, false);
                tbOut.FuncId = 53;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString(), _index.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("PassTitleMission_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 53;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("PassTitleMission_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 54 with the id as its single column.
        /// </summary>
        public void TakeEverydayTaskReward(uint _id, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, false);
                tbOut.FuncId = 54;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                tbOut.AddRecord(_id.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("TakeEverydayTaskReward_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 54;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("TakeEverydayTaskReward_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 55 sends id, the device string, then three bytes in the order energy, temporary
        /// sword, special rice. Bytes become decimal text, so 0 and 1 go out as "0" and "1".
        /// </summary>
        public void StartGame(uint _id, string _udid, byte _useEnergy, byte _useTmpSword, byte _useSpecialRice, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(5, false);
                tbOut.FuncId = 55;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                // _udid sits in the second column between the numeric id and the three byte
                // values; FinishGame uses the same first two columns.
                tbOut.AddRecord(_id.ToString(), _udid, _useEnergy.ToString(), _useTmpSword.ToString(), _useSpecialRice.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                Logger("StartGame_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 55;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("StartGame_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }
        /// <summary>
        /// Function 56 is the largest request, with 28 columns in parameter order that mix uint,
        /// byte and Int32. Only the four Int32 values (_openRushTime, _windTime, _fireTime,
        /// _thunerTime) can be negative.
        /// </summary>
        public void FinishGame(uint _id, string _udid, uint _gameToken, uint _taskAmount, uint _score, uint _coin, uint _distance, uint _timeUsed, byte _performance, byte _riceType, byte _specialSword, byte _itemGot, byte _paperCount, byte _openRushCount, Int32 _openRushTime, byte _windCount, Int32 _windTime, byte _fireCount, Int32 _fireTime, byte _thunderCount, Int32 _thunerTime, uint _killNinja, uint _killEnemy, byte _continueType, uint _zeroCtnId, byte _firstCtnId, byte _secondCtnId, byte _thirdCtnId, bool isReturnRequired = true)
        {
            try
            {
                DataFormat.Table tbOut = new DataFormat.Table();
                // 28 equals the number of values in the AddRecord call below, so count them again
                // after any edit to the parameter list.
                tbOut.InitTable(28, false);
                tbOut.FuncId = 56;
                tbOut.Signal = isReturnRequired ? DataFormat.DataSignal.QuestWithAnswer : DataFormat.DataSignal.QuestNoAnswer;
                // Position carries the meaning: _id and _udid first, _gameToken third, and the run
                // of count and time pairs from _openRushCount through _thunerTime. _continueType
                // comes before the four trailing continue ids.
                tbOut.AddRecord(_id.ToString(), _udid, _gameToken.ToString(), _taskAmount.ToString(), _score.ToString(), _coin.ToString(), _distance.ToString(), _timeUsed.ToString(), _performance.ToString(), _riceType.ToString(), _specialSword.ToString(), _itemGot.ToString(), _paperCount.ToString(), _openRushCount.ToString(), _openRushTime.ToString(), _windCount.ToString(), _windTime.ToString(), _fireCount.ToString(), _fireTime.ToString(), _thunderCount.ToString(), _thunerTime.ToString(), _killNinja.ToString(), _killEnemy.ToString(), _continueType.ToString(), _zeroCtnId.ToString(), _firstCtnId.ToString(), _secondCtnId.ToString(), _thirdCtnId.ToString());
                BeginSend(tbOut);
            }
            catch (Exception ex)
            {
                // Even for this 28-column request, the error table is the one-column error_info
                // form, so none of the game results reach CallbackEntry when the request fails.
                Logger("FinishGame_Exception:" + ex.Message);
                DataFormat.Table tbOut = new DataFormat.Table();
                tbOut.InitTable(1, true);
                tbOut.FuncId = 56;
                tbOut.Signal = DataFormat.DataSignal.BadRequest;
                tbOut.SetFieldName(0, "error_info");
                tbOut.AddRecord("FinishGame_Exception:" + ex.Message);
                CallbackEntry(tbOut);
            }
        }     
    }
}
