/*
 * Builds outgoing requests as one-record Tables and hands them to BeginSend, and routes every
 * incoming Table through CallbackEntry. Each request method sizes the table to its argument list
 * and marks it NeedAck or Normal from isReturnRequired. If building or sending throws, the method
 * logs the error and passes CallbackEntry a BadRequest table with one error_info field and the
 * same FuncId. The network callback therefore receives local failures the same way it receives
 * server replies.
 */
using System;
using System.Globalization;
using DataFormat;
using MobileClient;

namespace ClientProvider
{
    public partial class ClientAssistant
    {

        public delegate void LoggerDelegate(string _log);

        public delegate void OnConnectStatusChanged(bool isConnected);

        public delegate void StopSever(string message);

        public void GetOtherPlayerData(uint _id, int roomId, float data, bool isReturnRequired=true)
        {
            try
            {

                Table mTable = new Table();
                // The count of 3 must equal the length of the record array below, because
                // Table.AddRecord returns false and adds nothing when they differ.
                mTable.InitTable(3, false);
                mTable.FuncId = 1000;
                mTable.Signal = isReturnRequired?DataSignal.NeedAck: DataSignal.Normal;
                // Formats the float with the invariant culture so the decimal mark is always a
                // dot, e.g. 1.5 is sent as 1.5 and not 1,5 on a device set to a comma locale.
                mTable.AddRecord(new string[] { _id.ToString(), roomId.ToString(), data.ToString(CultureInfo.InvariantCulture) });
                BeginSend(mTable);
            }
            catch (Exception te)
            {
                Logger("GetOtherPlayerData:" + te.Message);
                Table mTable1 = new Table();
                mTable1.InitTable(1, true);
                mTable1.FuncId = 1000;
                mTable1.Signal = DataSignal.BadRequest;
                mTable1.SetFieldName(0, "error_info");
                mTable1.AddRecord(new string[] { "GetOtherPlayerData:" + te.Message });
                CallbackEntry(mTable1);
            }
        }

        public void TakeWeekCardJade(uint _id, bool isReturnRequired = true)
        {
            try
            {

                Table mTable = new Table();
                mTable.InitTable(1, false);
                mTable.FuncId = 153;
                mTable.Signal = isReturnRequired?DataSignal.NeedAck:DataSignal.Normal;
                mTable.AddRecord(new string[] { _id.ToString() });
                BeginSend(mTable);
            }
            catch (Exception te)
            {
                Logger("TakeWeekCardJade:" + te.Message);
                Table mTable1 = new Table();
                mTable1.InitTable(1, true);
                mTable1.FuncId = 153;
                mTable1.Signal = DataSignal.BadRequest;
                mTable1.SetFieldName(0, "error_info");
                mTable1.AddRecord(new string[] { "TakeWeekCardJade:" + te.Message });
                CallbackEntry(mTable1);
            }
        }

        public void GetPVPRoomInfo(uint _id, byte _type, byte _mode, uint _random, bool isReturnRequired = true)
        {
            try
            {

                Table mTable = new Table();
                mTable.InitTable(4, false);
                mTable.FuncId = 10003;
                mTable.Signal = isReturnRequired?DataSignal.NeedAck:DataSignal.Normal;
                mTable.AddRecord(new string[] { _id.ToString(), _type.ToString(), _mode.ToString(), _random.ToString() });
                BeginSend(mTable);
            }
            catch (Exception te)
            {
                Logger("GetPVPRoomInfo:" + te.Message);
                Table mTable1 = new Table();
                mTable1.InitTable(1, true);
                mTable1.FuncId = 10003;
                mTable1.Signal = DataSignal.BadRequest;
                mTable1.SetFieldName(0,"error_info");
                mTable1.AddRecord(new string[] { "GetPVPRoomInfo:" + te.Message });
                CallbackEntry(mTable1);
            }

        }

        /// <summary>
        /// Handles one Table from the server or from a local error path. A heartbeat
        /// acknowledgement only releases the pending-send wait and marks the link alive. Any other
        /// table releases the send wait if it answers the pending request, and is then passed on to
        /// the network callback.
        /// </summary>
        private void CallbackEntry(Table _tabResult)
        {
            // Returns early, so heartbeat acknowledgements never reach the network callback.
            if (_tabResult.Signal == DataSignal.HeartAck)
            {
                mSendingFuncId = -1;
                mHasBack = true;
                mSendEvent.Set();
                isAlive = true;        //更新心跳计数
                mHeartBeatTimerEvent.Set();
                return;
            }

            // mSendingFuncId is reset to -1 once answered. FuncIds read from the wire are built
            // from two bytes and are never negative, so -1 matches no later table.
            if (_tabResult.FuncId == mSendingFuncId)
            {
                mSendingFuncId = -1;
                mHasBack = true;
                mSendEvent.Set();
            }
            // A table with FuncId 37 disables the server here and is still forwarded below.
            if (_tabResult.FuncId == 37)
            {
                DisableServer();
            }
            PublicHolder.Instance.NetworkCallback.CallbackFromServer(_tabResult);

        }
    }


}
