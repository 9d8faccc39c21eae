/*
 * Turns each call into one request table for the server. A method builds a fresh DataFormat.Table,
 * sets the FunctionType code as FuncId, and picks Request or NoReturnRequest from
 * isReturnRequired. It then adds a single record whose first value is the client request id and
 * whose later values are the call's arguments as text, and hands the table to BeginSend. If any of
 * those steps throws, the method logs through Logger and gives CallbackEntry a one-column
 * BadRequest table with an error_info field, so failures arrive on the same path as results. The
 * methods share no fields and work only on their own local tables.
 */
using UnityEngine;
using System;
using ClientProvider;

namespace ClientProvider
{
    public partial class ClientAssistant
    {
        #region GoodLuckMultiplyTenWithFish
        /// <summary>
        /// 使用赐福3体力：赐福之力10倍。
        /// id			client request id.
        /// 111			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GoodLuckMultiplyTenWithFish(uint _id, bool isReturnRequired = true)
        {
            // Everything from building the table to BeginSend sits inside the try. An exception
            // thrown at any of those steps becomes a local failure table handed to CallbackEntry
            // instead of reaching the caller.
            try
            {
                // A new table is made on every call, so no record, FuncId or signal carries over
                // from an earlier request into this one.
                DataFormat.Table requestTable = new DataFormat.Table();
                // The first argument is the number of values each record carries, and here it
                // matches the single value added below. The second argument is false on request
                // tables and true on the locally built failure tables.
                requestTable.InitTable(1, false);
                // FuncId tells the receiver which request this table is. The error table built in
                // the catch block sets the same FunctionType, so a handler can match a failure to
                // the request that caused it.
                requestTable.FuncId = (int)FunctionType.GoodLuckMultiplyTenWithFish;
                // With NoReturnRequest the server sends no result back. A caller that passes false
                // must not wait for a reply to this request.
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                // The client request id is sent as the first value of the record, as in every
                // method of this class. It travels as text, because every value is converted with
                // ToString before it is added.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                // The failure path logs first and then builds its own one-column table. It runs
                // even when isReturnRequired is false, so a caller that asked for no reply can
                // still get a BadRequest table through CallbackEntry.
                Logger("GoodLuckMultiplyTenWithFish_Exception:" + ex.Message);
                // The table declared in the try is out of scope here, so this is a second,
                // separate table. Whatever the try had built up is not used again on the failure
                // path. If Logger or any call in this block throws, nothing catches it, and that
                // exception reaches the caller.
                DataFormat.Table requestTable = new DataFormat.Table();
                // The failure table always has exactly one column, whatever the request's own
                // column count was.
                requestTable.InitTable(1, true);
                // The failure table carries the request's FuncId but not the client request id.
                // Its one record holds only the message, so a handler can match a failure by
                // FunctionType, not by which call with that FunctionType failed.
                requestTable.FuncId = (int)FunctionType.GoodLuckMultiplyTenWithFish;
                // BadRequest is the signal that tells CallbackEntry consumers this table was made
                // on the client and never came from the server.
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                // Column 0 is named "error_info" before the record is added. Code that reads the
                // failure table looks up this field name, so it must stay the same in every
                // method.
                requestTable.SetFieldName(0, "error_info");
                // The message starts with a label and then the exception text. The label is only
                // for reading and is not used to route the failure; FuncId does that.
                requestTable.AddRecord("GoodLuckMultiplyTenWithFish_Exception:" + ex.Message);
                // CallbackEntry is the same entry point used for results, so a failed request
                // reaches the caller's result handling with a BadRequest signal.
                CallbackEntry(requestTable);
                // The return is the last statement of the method either way. It is kept to match
                // the other methods.
                return;
            }
        }
        #endregion

        #region GoodLuckWithCoin
        /// <summary>
        /// 使用赐福3金币：赐福之力。
        /// id			client request id.
        /// 112			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GoodLuckWithCoin(uint _id, bool isReturnRequired = true)
        {
            // Same one-value request as GoodLuckMultiplyTenWithFish, with only the FunctionType
            // code changed. For _id = 42 the table holds one record with the single value "42".
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.GoodLuckWithCoin;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                // When isReturnRequired is left at its default of true, the table goes out with
                // the Request signal, so a result for this call is expected back from the server.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                // Logger gets exactly the text that the failure record carries below. A log line
                // and the error_info value that CallbackEntry receives can therefore be matched
                // word for word.
                Logger("GoodLuckWithCoin_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                requestTable.FuncId = (int)FunctionType.GoodLuckWithCoin;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GoodLuckWithCoin_Exception:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region GoodLuckWithJade
        /// <summary>
        /// 使用赐福3玉：赐福之力。
        /// id			client request id.
        /// 113			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GoodLuckWithJade(uint _id, bool isReturnRequired = true)
        {
            // Sends only the request id. A uint turns into plain decimal digits, so _id = 0
            // becomes "0" and the largest value, 4294967295, becomes a ten-character string.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.GoodLuckWithJade;
                // When false is passed, the table is marked NoReturnRequest. The method itself
                // behaves the same either way, because it is void and returns as soon as BeginSend
                // does.
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("GoodLuckWithJade_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                requestTable.FuncId = (int)FunctionType.GoodLuckWithJade;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GoodLuckWithJade_Exception:" + ex.Message);
                // The BadRequest table reaches CallbackEntry with the GoodLuckWithJade FuncId, so
                // a handler that waits on that code sees this failure where it would otherwise see
                // a reply.
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region GoodLuckMultiplyTenWithJade
        /// <summary>
        /// 使用赐福3玉：赐福之力10倍。
        /// id			client request id.
        /// 114			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GoodLuckMultiplyTenWithJade(uint _id, bool isReturnRequired = true)
        {
            // Builds the same one-column request as GoodLuckWithJade. The two differ only in
            // FunctionType, so the receiver tells the single use from the tenfold use by FuncId
            // alone.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.GoodLuckMultiplyTenWithJade;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                // BeginSend is the last step inside the try. An exception it throws is caught
                // below in the same way as one thrown while the table was being filled.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("GoodLuckMultiplyTenWithJade_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                requestTable.FuncId = (int)FunctionType.GoodLuckMultiplyTenWithJade;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GoodLuckMultiplyTenWithJade_Exception:" + ex.Message);
                // The caller's handler gets this table in place of the exception.
                // GoodLuckMultiplyTenWithJade itself never throws from the try part to its caller.
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region GetExchangableItemList
        /// <summary>
        /// 兑换赛马娘所需的材料。
        /// id			client request id.
        /// 115			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GetExchangableItemList(uint _id, bool isReturnRequired = true)
        {
            // The request id is the only value sent, since this call takes no other argument. The
            // record for _id = 7 is just "7".
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.GetExchangableItemList;
                // When false is passed, the server returns nothing for this request, so no item
                // list arrives for this request id.
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("GetExchangableItemList_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                // Only this FuncId routes the failure. A consumer that reads item lists by
                // FunctionType sees a BadRequest table with one error_info column in place of list
                // rows.
                requestTable.FuncId = (int)FunctionType.GetExchangableItemList;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GetExchangableItemList_Exception:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region ExchangeItemByFish
        /// <summary>
        /// 使用这夏的秘传鱼种来兑换赛马娘的素材。
        /// id			client request id.
        /// 116			接口id
        /// _type		素材种类
        /// _itemId		素材的 mW_ItemMasterの id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void ExchangeItemByFish(uint _id, byte _type, uint _itemId, bool isReturnRequired = true)
        {
            // The record carries three values in a fixed order: request id, material type, item
            // id. For _id = 5, _type = 2 and _itemId = 1001, the record is "5", "2", "1001". _type
            // is a byte and goes out as "0" to "255".
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                // There are three columns because the record below carries the request id, the
                // material type and the item id, in that order. The receiver reads these values by
                // position.
                requestTable.InitTable(3, false);
                requestTable.FuncId = (int)FunctionType.ExchangeItemByFish;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString(),
                    _type.ToString(),
                    _itemId.ToString()
                );

                // The table is sent only after all three values are in the record. Their order in
                // AddRecord is the order the receiver reads them in.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("ExchangeItemByFish_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                // The request had three columns, but the failure table has one. It carries neither
                // _type nor _itemId, so a handler cannot tell from it which material was asked
                // for.
                requestTable.InitTable(1, true);
                requestTable.FuncId = (int)FunctionType.ExchangeItemByFish;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("ExchangeItemByFish_Exception:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region BuyFish
        /// <summary>
        /// 使用玉或金币购买鱼。
        /// id			client request id.
        /// 117			接口id
        /// _type		鱼ID
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void BuyFish(uint _id, byte _type, bool isReturnRequired = true)
        {
            // The second value is the byte _type, sent as text. For _id = 9 and _type = 3 the
            // record is "9", "3". No check on _type is made before it is sent.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                // There are two columns: the request id, then the fish type byte.
                requestTable.InitTable(2, false);
                requestTable.FuncId = (int)FunctionType.BuyFish;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString(),
                    _type.ToString()
                );

                // Only one record is ever added to this table, so one BuyFish call asks for one
                // purchase of one _type.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("BuyFish_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                // As in every catch block here, the failure table has one column. The fish type
                // from the request is not repeated in it.
                requestTable.InitTable(1, true);
                requestTable.FuncId = (int)FunctionType.BuyFish;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("BuyFish_Exception:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }
        }

        #endregion

        #region GetBuyJadeBonus
        /// <summary>
        /// 获取并计算玉的购买奖励。
        /// id			client request id.
        /// 118			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GetBuyJadeBonus(uint _id, bool isReturnRequired = true)
        {
            // A one-value request whose FunctionType is GetBuyJadeBonus. Its layout is the same as
            // TakeBuyJadeBonus below.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.GetBuyJadeBonus;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                // When isReturnRequired is true, the bonus data comes back as a server result tied
                // to the GetBuyJadeBonus FunctionType.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("GetBuyJadeBonus_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                requestTable.FuncId = (int)FunctionType.GetBuyJadeBonus;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GetBuyJadeBonus_Exception:" + ex.Message);
                // A handler for GetBuyJadeBonus results must accept this BadRequest table too,
                // since it arrives through the same CallbackEntry with the same FuncId.
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region TakeBuyJadeBonus
        /// <summary>
        /// 领取玉的购买奖励。
        /// id			client request id.
        /// 119			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void TakeBuyJadeBonus(uint _id, bool isReturnRequired = true)
        {
            // The request looks exactly like the one from GetBuyJadeBonus. Only the FunctionType
            // here, TakeBuyJadeBonus, makes the server treat it as a claim and not as a query.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.TakeBuyJadeBonus;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                // Each call sends its own request. Calling this twice sends two claim requests
                // with whatever ids the caller passes, and nothing here stops a duplicate.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("TakeBuyJadeBonus_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                requestTable.FuncId = (int)FunctionType.TakeBuyJadeBonus;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("TakeBuyJadeBonus_Exception:" + ex.Message);
                // A failure here means the claim request was not completed on the client side. The
                // BadRequest table lets the caller react without waiting for a server reply.
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region GetGoodLuckStatus
        /// <summary>
        /// 领取赐福之力的状态。
        /// id			client request id.
        /// 120			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GetGoodLuckStatus(uint _id, bool isReturnRequired = true)
        {
            // Sends only the request id, for _id = 15 the value "15". The status itself is
            // expected in the server's result, not in anything this method returns.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.GetGoodLuckStatus;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                // With the default of true, the Request signal asks the server for a status result
                // for this request.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("GetGoodLuckStatus_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                // The failure keeps the GetGoodLuckStatus code in FuncId, so a status handler can
                // tell it apart from failures of the GoodLuck use calls above.
                requestTable.FuncId = (int)FunctionType.GetGoodLuckStatus;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GetGoodLuckStatus_Exception:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region BuyShopPackageByCash
        /// <summary>
        /// 用真钱购买商城内的商品。
        /// id			client request id.
        /// 121			接口id
        /// _type       通货的类型
        /// _sysType    箱子的ID
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void BuyShopPackageByCash(uint _id, byte _type, byte _sysType, bool isReturnRequired = true)
        {
            // The record has three values. For _id = 12, _type = 1 and _sysType = 4 the values are
            // "12", "1", "4", in that order.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                // There are three columns: the request id, then the currency type, then the box
                // id. _type and _sysType are bytes, so each is sent as text from "0" to "255".
                requestTable.InitTable(3, false);
                requestTable.FuncId = (int)FunctionType.BuyShopPackageByCash;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString(),
                    _type.ToString(),
                    _sysType.ToString()
                );

                // The purchase request leaves here as soon as the record is complete. Any charge
                // or refusal comes from the server's result, not from this method.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("BuyShopPackageByCash_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                // The failure table does not echo the currency type or box id. Code that retries
                // from a failure must keep its own copy of _type and _sysType.
                requestTable.InitTable(1, true);
                requestTable.FuncId = (int)FunctionType.BuyShopPackageByCash;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("BuyShopPackageByCash_Exception:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region GetEnergyInfo
        /// <summary>
        /// 获取体力信息。
        /// id			client request id.
        /// 122			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GetEnergyInfo(uint _id, bool isReturnRequired = true)
        {
            // Sends only the request id. The energy figures are expected in the server result for
            // the GetEnergyInfo FunctionType.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.GetEnergyInfo;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                // Nothing but FuncId and the request id goes out, so the request for _id = 3 is
                // the FunctionType code together with the single value "3".
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("GetEnergyInfo_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                // A BadRequest table with this FuncId means the energy query never got past the
                // client, so no energy data should be read from it.
                requestTable.FuncId = (int)FunctionType.GetEnergyInfo;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GetEnergyInfo_Exception:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region BuyShopPackageByCash_ForCheckOnly
        /// <summary>
        /// 用真钱购买商城内的商品(只检查不扣款)。
        /// id			client request id.
        /// 123			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void BuyShopPackageByCash_ForCheckOnly(uint _id, byte _type, byte _sysType, bool isReturnRequired = true)
        {
            // The summary lists only id, but the method takes _type and _sysType and sends both,
            // in the same positions as BuyShopPackageByCash.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                // This uses the same three-column layout as BuyShopPackageByCash, so a check-only
                // request and a real purchase carry the same values. Only FuncId tells them apart.
                requestTable.InitTable(3, false);
                // The check-only variant differs only in this FunctionType value. Its record
                // layout must change together with BuyShopPackageByCash.
                requestTable.FuncId = (int)FunctionType.BuyShopPackageByCash_ForCheckOnly;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString(),
                    _type.ToString(),
                    _sysType.ToString()
                );

                // Sending this table asks the server only to check the purchase. Whether a later
                // real purchase follows is left to the caller.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("BuyShopPackageByCash_ForCheckOnly_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                // The failure keeps the check-only FuncId, so a check failure cannot be mistaken
                // for a failed real purchase from BuyShopPackageByCash.
                requestTable.FuncId = (int)FunctionType.BuyShopPackageByCash_ForCheckOnly;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("BuyShopPackageByCash_ForCheckOnly_Exception:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region GetDomainRankRewardTable
        /// <summary>
        /// 获取领域排名获得礼物列表。
        /// id			client request id.
        /// 124			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GetDomainRankRewardTable(uint _id, bool isReturnRequired = true)
        {
            // Sends only the request id. The reward list for the domain rank is expected in the
            // server result for this FunctionType.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.GetDomainRankRewardTable;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                // The request goes out once the one-value record is added.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                // The log and record labels here are the method name followed straight by a colon,
                // without the "_Exception" suffix that most other methods use.
                Logger("GetDomainRankRewardTable:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                requestTable.FuncId = (int)FunctionType.GetDomainRankRewardTable;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GetDomainRankRewardTable:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region GetDomainRankRewardInfo
        /// <summary>
        /// 获取领域排名获得礼物信息。
        /// id			client request id.
        /// 125			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GetDomainRankRewardInfo(uint _id, bool isReturnRequired = true)
        {
            // Same one-value layout as GetDomainRankRewardTable, sent under the
            // GetDomainRankRewardInfo FunctionType.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.GetDomainRankRewardInfo;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                // With true, the server is asked for the reward info as a result; with false it
                // returns nothing.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("GetDomainRankRewardTable:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                // The failure is routed by this FuncId, whatever text the record carries.
                requestTable.FuncId = (int)FunctionType.GetDomainRankRewardInfo;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GetDomainRankRewardTable:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region GetDomainRankReward
        /// <summary>
        /// 获取领域排名获得礼物。
        /// id			client request id.
        /// 126			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GetDomainRankReward(uint _id, bool isReturnRequired = true)
        {
            // Sends only the request id, under the GetDomainRankReward FunctionType. No rank or
            // reward id is passed, so what is claimed is left to the server.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.GetDomainRankReward;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                // The claim request goes out once the one-value record is added.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("GetDomainRankRewardTable:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                // The BadRequest table carries this method's own FunctionType, so the failure
                // reaches the handlers that wait for GetDomainRankReward results.
                requestTable.FuncId = (int)FunctionType.GetDomainRankReward;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GetDomainRankRewardTable:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region GetJadePvpInfo
        /// <summary>
        /// 获取每日玉对战的信息。
        /// id			client request id.
        /// 127			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GetJadePvpInfo(uint _id, bool isReturnRequired = true)
        {
            // Sends only the request id. The daily jade PvP info is expected in the server result
            // for GetJadePvpInfo.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.GetJadePvpInfo;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                // The query goes out once its one-value record is in place.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("GetJadePvpInfo:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                // The failure table is tagged with GetJadePvpInfo, so it reaches the same handler
                // as a normal GetJadePvpInfo result.
                requestTable.FuncId = (int)FunctionType.GetJadePvpInfo;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GetDomainRankRewardTable:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }

        }
        #endregion

        #region GetMarsInfo
        /// <summary>
        /// 获取每周炎之砂岩的信息。
        /// id			client request id.
        /// 128			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GetMarsInfo(uint _id, bool isReturnRequired = true)
        {
            // A one-value request under the GetMarsInfo FunctionType. For _id = 21 the record is
            // "21".
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.GetMarsInfo;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                // When isReturnRequired is true, the weekly info is expected back as a server
                // result. When it is false, no result is sent.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                // This label is the method name followed straight by a colon, as in
                // GetDomainRankRewardTable, not the "_Exception" form.
                Logger("GetMarsInfo:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                requestTable.FuncId = (int)FunctionType.GetMarsInfo;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GetMarsInfo:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }

        }
        #endregion

        #region GetSurplusMaterial
        /// <summary>
        /// 获取用于兑换赛马娘的，剩余素材数量表。
        /// id			client request id.
        /// 129			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GetSurplusMaterial(uint _id, bool isReturnRequired = true)
        {
            // Sends only the request id. The table of remaining materials is expected in the
            // server's result.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.GetSurplusMaterial;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                // The query goes out once the one-value record has been added.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("GetSurplusMaterial_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                requestTable.FuncId = (int)FunctionType.GetSurplusMaterial;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GetSurplusMaterial_Exception:" + ex.Message);
                // CallbackEntry gets a table with FuncId GetSurplusMaterial and one error_info
                // value, in place of a material count table.
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region ExchangeFishByMaterial
        /// <summary>
        /// 使用赛马娘素材兑换秘传鱼种。
        /// id			client request id.
        /// 130			接口id
        /// _itemId        素材的ID。
        /// _count         兑换的数量。
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void ExchangeFishByMaterial(uint _id, uint _itemId, uint _count, bool isReturnRequired = true)
        {
            // For _id = 3, _itemId = 2001 and _count = 10, the record is "3", "2001", "10". A
            // _count of 0 is sent as "0", since no check is made before sending.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                // There are three columns: request id, material item id, exchange count. All three
                // are uint values, so none of them is ever sent as a negative number.
                requestTable.InitTable(3, false);
                requestTable.FuncId = (int)FunctionType.ExchangeFishByMaterial;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString(),
                    _itemId.ToString(),
                    _count.ToString()
                );

                // Request id, item id and count travel together in one record, so one call asks
                // for one exchange of one material.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("ExchangeFishByMaterial_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                // The failure table keeps neither _itemId nor _count, so the amount that was asked
                // for has to be known from the caller's own state.
                requestTable.InitTable(1, true);
                requestTable.FuncId = (int)FunctionType.ExchangeFishByMaterial;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("ExchangeFishByMaterial_Exception:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region GetDomainRankCurrentRewardInfo
        /// <summary>
        /// 获取领域排名当前领取信息。
        /// id			client request id.
        /// 132			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GetDomainRankCurrentRewardInfo(uint _id, bool isReturnRequired = true)
        {
            // Sends only the request id, under the GetDomainRankCurrentRewardInfo FunctionType.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.GetDomainRankCurrentRewardInfo;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                // The current claim info comes back only when isReturnRequired is true.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                // The label is the method name followed straight by a colon, and the record below
                // uses the same text.
                Logger("GetDomainRankCurrentRewardInfo:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                requestTable.FuncId = (int)FunctionType.GetDomainRankCurrentRewardInfo;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GetDomainRankCurrentRewardInfo:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region 诸神加护统计
        /// <summary>
        /// 记载诸神加护相关统计。
        /// id			client request id.
        /// 133			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void FinishGame5(
            uint _id,
            string _udid,
            uint _gameToken,
            uint _taskAmount,
            uint _score,
            uint _coin,
            uint _distance,
            uint _timeUsed,
            byte _performance,
            byte _riceType,
            byte _specialSword,
            byte _paperCount,
            byte _openRushCount,
            int _openRushTime,
            byte _windCount,
            int _windTime,
            byte _fireCount,
            int _fireTime,
            byte _thunderCount,
            int _thunderTime,
            byte _magnetCount,
            int _magnetTime,
            byte _sw0Count,
            int _sw0Time,
            byte _sw1Count,
            int _sw1Time,
            byte _sw2Count,
            int _sw2Time,
            byte _sw3Count,
            int _sw3Time,
            byte _sw4Count,
            int _sw4Time,
            byte _sw5Count,
            int _sw5Time,
            byte _sw6Count,
            int _sw6Time,
            byte _sw7Count,
            int _sw7Time,
            byte _sw8Count,
            int _sw8Time,
            byte _sw9Count,
            int _sw9Time,
            byte _sw10Count,
            int _sw10Time,
            byte _uPaper,
            byte _uOpenRush,
            byte _uWind,
            byte _uFire,
            byte _uThunder,
            byte _gPaper,
            byte _gWind,
            byte _gFire,
            byte _gThunder,
            byte _gMagnet,
            byte _gFeather,
            byte _gHammer,
            uint _pauseCount,
            uint _pauseTime,
            uint _jumpUp,
            uint _jumpDown,
            byte _flyCount,
            uint _flyTime,
            byte _continueType,
            uint _zeroCtnId,
            uint _zeroDistance,
            byte _firstCtnNjId,
            byte _firstCtnNjLv,
            uint _firstCtnSwId,
            byte _firstCtnSwLv,
            uint _firstDistance,
            byte _secondCtnNjId,
            byte _secondCtnNjLv,
            uint _secondCtnSwId,
            byte _secondCtnSwLv,
            uint _secondDistance,
            byte _thirdCtnNjId,
            byte _thirdCtnNjLv,
            uint _thirdCtnSwId,
            byte _thirdCtnSwLv,
            uint _thirdDistance,
            byte _lvType,
            uint _scoreBare,
            uint _moneyBare,
            uint _killNinja,
            uint _monsterCount,
            uint _monsterScore,
            uint _obstacleCount,
            uint _obstacleScore,
            uint _coinScore,
            uint _coinCount,
            uint _coinAll,
            byte _swWaterCount,
            int _swWaterTime,
            int _roomId,
            byte _dieType,
            byte _zeroCtnDieType,
            byte _firstCtnDieType,
            byte _secondCtnDieType,
            byte _thirdCtnDieType,
            byte _msgCtnDieType,
            uint _clearScreen,
            uint _hurtTime,
            byte _waterCount,
            int _waterTime,
            byte _uWater,
            byte _gWater,
            uint _sword_id,
            uint _sword_lv,
            uint zeroCtnSwordId,
            uint zeroCtnSwordLevel,
            uint rewardType,
            uint rewardCount,
            bool isReturnRequired = true, int scoreTime = 0)
        {
            // Every value of the run report goes into one record of one table, so a report is sent
            // whole or not at all from this method.
            try
            {
                // _udid is the only value added as it is, without ToString; all the other values
                // are numbers turned into decimal text. The int timing values can be negative and
                // then keep their sign in the text.
                DataFormat.Table requestTable = new DataFormat.Table();
                // The column count must equal the number of values passed to AddRecord below. The
                // values are read by position, so inserting, removing or reordering one shifts
                // every field that follows it.
                requestTable.InitTable(113, false);
                // In the parameter list, isReturnRequired sits between rewardCount and scoreTime,
                // but it is not part of the record. scoreTime is the last value in the record, and
                // when the caller leaves it out it goes as "0". A caller that wants to pass
                // scoreTime by position must pass isReturnRequired first.
                requestTable.FuncId = (int)FunctionType.FinishGame5;
                // The statistics report follows the same reply rule as the other requests. With
                // false, the server sends no result for this run.
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(_id.ToString(),
                    _udid,
                    _gameToken.ToString(),
                    _taskAmount.ToString(),
                    _score.ToString(),
                    _coin.ToString(),
                    _distance.ToString(),
                    _timeUsed.ToString(),
                    _performance.ToString(),
                    _riceType.ToString(),
                    _specialSword.ToString(),
                    _paperCount.ToString(),
                    _openRushCount.ToString(),
                    _openRushTime.ToString(),
                    _windCount.ToString(),
                    _windTime.ToString(),
                    _fireCount.ToString(),
                    _fireTime.ToString(),
                    _thunderCount.ToString(),
                    _thunderTime.ToString(),
                    _magnetCount.ToString(),
                    _magnetTime.ToString(),
                    _sw0Count.ToString(),
                    _sw0Time.ToString(),
                    _sw1Count.ToString(),
                    _sw1Time.ToString(),
                    _sw2Count.ToString(),
                    _sw2Time.ToString(),
                    _sw3Count.ToString(),
                    _sw3Time.ToString(),
                    _sw4Count.ToString(),
                    _sw4Time.ToString(),
                    _sw5Count.ToString(),
                    _sw5Time.ToString(),
                    _sw6Count.ToString(),
                    _sw6Time.ToString(),
                    _sw7Count.ToString(),
                    _sw7Time.ToString(),
                    _sw8Count.ToString(),
                    _sw8Time.ToString(),
                    _sw9Count.ToString(),
                    _sw9Time.ToString(),
                    _sw10Count.ToString(),
                    _sw10Time.ToString(),
                    _uPaper.ToString(),
                    _uOpenRush.ToString(),
                    _uWind.ToString(),
                    _uFire.ToString(),
                    _uThunder.ToString(),
                    _gPaper.ToString(),
                    _gWind.ToString(),
                    _gFire.ToString(),
                    _gThunder.ToString(),
                    _gMagnet.ToString(),
                    _gFeather.ToString(),
                    _gHammer.ToString(),
                    _pauseCount.ToString(),
                    _pauseTime.ToString(),
                    _jumpUp.ToString(),
                    _jumpDown.ToString(),
                    _flyCount.ToString(),
                    _flyTime.ToString(),
                    _continueType.ToString(),
                    _zeroCtnId.ToString(),
                    _zeroDistance.ToString(),
                    _firstCtnNjId.ToString(),
                    _firstCtnNjLv.ToString(),
                    _firstCtnSwId.ToString(),
                    _firstCtnSwLv.ToString(),
                    _firstDistance.ToString(),
                    _secondCtnNjId.ToString(),
                    _secondCtnNjLv.ToString(),
                    _secondCtnSwId.ToString(),
                    _secondCtnSwLv.ToString(),
                    _secondDistance.ToString(),
                    _thirdCtnNjId.ToString(),
                    _thirdCtnNjLv.ToString(),
                    _thirdCtnSwId.ToString(),
                    _thirdCtnSwLv.ToString(),
                    _thirdDistance.ToString(),
                    _lvType.ToString(),
                    _scoreBare.ToString(),
                    _moneyBare.ToString(),
                    _killNinja.ToString(),
                    _monsterCount.ToString(),
                    _monsterScore.ToString(),
                    _obstacleCount.ToString(),
                    _obstacleScore.ToString(),
                    _coinScore.ToString(),
                    _coinCount.ToString(),
                    _coinAll.ToString(),
                    _swWaterCount.ToString(),
                    _swWaterTime.ToString(),
                    _roomId.ToString(),
                    _dieType.ToString(),
                    _zeroCtnDieType.ToString(),
                    _firstCtnDieType.ToString(),
                    _secondCtnDieType.ToString(),
                    _thirdCtnDieType.ToString(),
                    _msgCtnDieType.ToString(),
                    _clearScreen.ToString(),
                    _hurtTime.ToString(),
                    _waterCount.ToString(),
                    _waterTime.ToString(),
                    _uWater.ToString(),
                    _gWater.ToString(),
                    _sword_id.ToString(),
                    _sword_lv.ToString(),
                    zeroCtnSwordId.ToString(),
                    zeroCtnSwordLevel.ToString(),
                    rewardType.ToString(),
                    rewardCount.ToString(),
                    scoreTime.ToString()
                );

                // This runs only if every value above was converted and added without an
                // exception.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                // Unlike the other methods, this catch block ends without an explicit return.
                // Control still leaves the method after CallbackEntry.
                Logger("FinishGame5_Exception:" + ex.Message);
                // As in the other methods, a throw from Logger or from this block is not caught
                // and leaves FinishGame5 to its caller.
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                // The failure table carries none of the run statistics. A report that failed here
                // cannot be rebuilt from what CallbackEntry receives.
                requestTable.FuncId = (int)FunctionType.FinishGame5;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("FinishGame5_Exception:" + ex.Message);
                CallbackEntry(requestTable);
            }
        }
        #endregion

        #region GetRealPvpWaitingInfo
        /// <summary>
        /// 殿堂对决里显示挑战者接口。
        /// id			client request id.
        /// 134			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GetRealPvpWaitingInfo(uint _id, int _room, bool isReturnRequired = true)
        {
            // For _id = 4 and _room = 17 the record is "4", "17". This call sends one room, while
            // GetAllRealPvpWaitingInfo sends none.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                // There are two columns: the request id, then the room. _room is an int, so a
                // negative room is sent as text with a leading minus sign.
                requestTable.InitTable(2, false);
                requestTable.FuncId = (int)FunctionType.GetRealPvpWaitingInfo;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString(),
                    _room.ToString()
                );

                // The room value goes out as received, and no range check is made here.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {

                // The log text and the failure record below carry the same label,
                // "GetRealPvpWaitingInfo_Exception:", followed by the exception message.
                Logger("GetRealPvpWaitingInfo_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                requestTable.FuncId = (int)FunctionType.GetRealPvpWaitingInfo;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GetRealPvpWaitingInfo_Exception:" + ex.Message);
                // The room number is not in the failure table. A caller waiting on several rooms
                // cannot tell from it which room's query failed.
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region GetAllRealPvpWaitingInfo
        /// <summary>
        /// 取得全部的等级上对决的挑战者（哭绑定）。
        /// id			client request id.
        /// 135			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GetAllRealPvpWaitingInfo(uint _id, bool isReturnRequired = true)
        {
            // For _id = 8 the one value sent is "8".
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                // The request carries only the request id and no room. It asks about every level
                // at once, unlike GetRealPvpWaitingInfo.
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.GetAllRealPvpWaitingInfo;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                // With the default of true, the server is asked to return the challengers for all
                // levels in its result.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("GetAllRealPvpWaitingInfo_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                // The failure is tagged with GetAllRealPvpWaitingInfo and not with the single-room
                // FunctionType, so the two kinds of failure stay apart.
                requestTable.FuncId = (int)FunctionType.GetAllRealPvpWaitingInfo;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GetAllRealPvpWaitingInfo_Exception:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }

        }
        #endregion

        #region RealPvpErrorToServer
        /// <summary>
        /// 殿堂对决时挑战者两人游戏内容有差异时调用。
        /// id			client request id.
        /// 136			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void RealPvpErrorToServer(uint _id, int _room, bool isReturnRequired = false)
        {
            // Unlike every other method here, isReturnRequired defaults to false, so a call that
            // leaves it out sends NoReturnRequest and gets no reply.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                // There are two columns: the request id, then the room where the mismatch was
                // seen.
                requestTable.InitTable(2, false);
                requestTable.FuncId = (int)FunctionType.RealPvpErrorToServer;
                // For _id = 2 and _room = 30, the report of a mismatch goes out as "2", "30" and
                // marked NoReturnRequest, unless true was passed.
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString(),
                    _room.ToString()
                );

                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                // Even in the default no-reply mode, a failure here still reaches the caller as a
                // BadRequest table with the RealPvpErrorToServer FuncId.
                Logger("RealPvpErrorToServer_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                requestTable.FuncId = (int)FunctionType.RealPvpErrorToServer;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("RealPvpErrorToServer_Exception:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region GetRealPvpResult
        /// <summary>
        /// 取得殿堂对决的结果。
        /// id			client request id.
        /// 137			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GetRealPvpResult(uint _id, int _room, bool isReturnRequired = true)
        {
            // For _id = 6 and _room = 30 the record is "6", "30". The room must be the same one
            // the result is wanted for, since no other key is sent.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                // There are two columns: the request id, then the room whose result is wanted.
                requestTable.InitTable(2, false);
                requestTable.FuncId = (int)FunctionType.GetRealPvpResult;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString(),
                    _room.ToString()
                );

                // With true, the match result for that room is expected back from the server under
                // the GetRealPvpResult FunctionType.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("GetRealPvpWaitingInfo_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                // This FuncId is what routes the failure, so a result handler for GetRealPvpResult
                // receives it.
                requestTable.FuncId = (int)FunctionType.GetRealPvpResult;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GetRealPvpWaitingInfo_Exception:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region GoodLuckWithFish5Info
        /// <summary>
        /// 使用鱼币的赐福之力信息。
        /// id			client request id.
        /// 138			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GoodLuckWithFish5Info(uint _id, bool isReturnRequired = true)
        {
            // Sends only the request id, under the GoodLuckWithFish5Info FunctionType. This query
            // is kept separate from the use call GoodLuckMultiplyFiveWithFish below.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.GoodLuckWithFish5Info;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                // The info request goes out once the one-value record is added.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("GoodLuckWithFish5Info_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                // The failure keeps the info FunctionType, so it is not confused with a failed use
                // of GoodLuckMultiplyFiveWithFish.
                requestTable.FuncId = (int)FunctionType.GoodLuckWithFish5Info;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GoodLuckWithFish5_Exception:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region GoodLuckWithFish5
        /// <summary>
        /// 使用鱼币的赐福之力。
        /// id			client request id.
        /// 139			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GoodLuckMultiplyFiveWithFish(uint _id, bool isReturnRequired = true)
        {
            // For _id = 11 the one value sent is "11".
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                // There is one column, the request id. The method name differs from the region
                // title, but FuncId is what the receiver uses.
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.GoodLuckMultiplyFiveWithFish;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                // With the default of true, the result of the use is expected back under the
                // GoodLuckMultiplyFiveWithFish FunctionType.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                // The log label and the record label below match the method name, so the failure
                // text names GoodLuckMultiplyFiveWithFish.
                Logger("GoodLuckMultiplyFiveWithFish_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                requestTable.FuncId = (int)FunctionType.GoodLuckMultiplyFiveWithFish;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GoodLuckMultiplyFiveWithFish_Exception:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region GetFameAndTitle
        /// <summary>
        /// 声望和称号领取。
        /// id			client request id.
        /// 140			接口id
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void GetFameAndTitle(uint _id, bool isReturnRequired = true)
        {
            // Sends only the request id. Which fame and title are granted is left to the server,
            // since no other value goes out.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, false);
                requestTable.FuncId = (int)FunctionType.GetFameAndTitle;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString()
                );

                // The claim request goes out once its one-value record has been added.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                // The label is the method name followed straight by a colon, without "_Exception",
                // and the record below uses the same text.
                Logger("GetFameAndTitle:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                requestTable.FuncId = (int)FunctionType.GetFameAndTitle;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("GetFameAndTitle:" + ex.Message);
                CallbackEntry(requestTable);
                return;
            }
        }
        #endregion

        #region EvolveDragon
        /// <summary>
        /// 龙的进化。
        /// id			client request id.
        /// 151			接口id
        /// _dragonIndex	龙的索引
        /// isReturnRequired false的话，服务器将不会返回结果。
        /// </summary>
        public void EvolveDragon(uint _id, uint _dragonIndex, bool isReturnRequired = true)
        {
            // For _id = 1 and _dragonIndex = 0, the record is "1", "0". Index 0 is sent like any
            // other value.
            try
            {
                DataFormat.Table requestTable = new DataFormat.Table();
                // There are two columns: the request id, then the dragon index. The index is a
                // uint sent as decimal text, and no range check is made here.
                requestTable.InitTable(2, false);
                requestTable.FuncId = (int)FunctionType.EvolveDragon;
                requestTable.Signal = isReturnRequired ? DataFormat.DataSignal.Request : DataFormat.DataSignal.NoReturnRequest;

                //record1
                requestTable.AddRecord(
                    _id.ToString(),
                    _dragonIndex.ToString()
                );

                // The dragon index is sent as the second value, and the receiver reads it at that
                // position.
                BeginSend(requestTable);
            }
            catch (System.Exception ex)
            {
                Logger("EvolveDragon_Exception:" + ex.Message);
                DataFormat.Table requestTable = new DataFormat.Table();
                requestTable.InitTable(1, true);
                // The failure table is tagged with EvolveDragon but does not carry _dragonIndex. A
                // caller that evolves several dragons must track the index itself to know which
                // request failed.
                requestTable.FuncId = (int)FunctionType.EvolveDragon;
                requestTable.Signal = DataFormat.DataSignal.BadRequest;
                requestTable.SetFieldName(0, "error_info");
                requestTable.AddRecord("EvolveDragon_Exception:" + ex.Message);
                CallbackEntry(requestTable);
                // This is the last step on the failure path. Control goes back to the caller, and
                // no request for this dragon was completed by this method.
                return;
            }
        }
        #endregion
    }
}
