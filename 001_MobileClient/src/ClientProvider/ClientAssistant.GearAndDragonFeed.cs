/*
 * Builds the requests for function ids 57 to 81 and hands them to the connection. Each public
 * method turns its arguments into strings and puts them in one record of a new DataFormat.Table
 * whose column count matches that record. It then sets the function id and reply signal and passes
 * the table to BeginSend. If any of those steps throws, the method logs the message, builds a
 * one-column BadRequest table with the same function id and feeds it to CallbackEntry, which
 * forwards it to PublicHolder.Instance.NetworkCallback.CallbackFromServer just as it forwards
 * server replies. No method here returns data; the caller learns the outcome only through that
 * callback.
 */
using System;

namespace ClientProvider
{
    /// <summary>
    /// 请求不同功能的数据类
    /// </summary>
    public partial class ClientAssistant
    {
        /// <summary>
        /// 服务器伙伴功能编号-开启神奇海螺
        /// </summary>
        public void OpenMiracleEgg(uint _id, bool  isReturnRequired = true)
        {
            // The try covers BeginSend as well as building the table, so a throw from the send
            // path also ends in the error table below and is never passed up to the caller of
            // OpenMiracleEgg.
            try
            {
                // A new table is made on every call, so two calls in a row never share a record or
                // a signal setting.
                DataFormat.Table DataToSend = new DataFormat.Table();
                // The column count passed to InitTable must equal the number of values in the
                // record added below. Here that is one value, the id.
                DataToSend.InitTable(1, false);

                // Function ids in this file run 57 to 81, one per method. The id selects the
                // server handler, so it must stay unique and must match the server's numbering;
                // the error table in the catch block repeats it so the caller can tell which
                // request failed.
                DataToSend.FuncId = 57;
                // With RequestAndDiscardReturn the request still goes out, but whatever the server
                // sends back is meant to be ignored. Pass false only when the caller does not wait
                // for a reply.
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                // Values travel as strings. A uint is written in decimal, so an id of 1024 goes
                // out as "1024".
                DataToSend.AddRecord(new String[]{	_id.ToString()});
                
                // BeginSend is the last statement in the try. When it returns normally,
                // OpenMiracleEgg returns with no result, and the server's answer, if any, comes
                // later through CallbackEntry under function id 57.
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                // The message is written to the log here and sent on to the caller below.
                this.Logger("OpenMiracleEgg_Exception:"+err.Message);
                
                // The error reply is always a one-column table. The column is named "error_info"
                // and holds the method name followed by the exception message.
                DataFormat.Table DataToSend = new DataFormat.Table();
                // Only this error table is initialised with the second argument true and then
                // given a column name, so callers read it by that name and not by position.
                DataToSend.InitTable(1, true);
                // CallbackEntry compares this id with mSendingFuncId. If 57 is the request still
                // waiting for an answer, this local error table also clears mSendingFuncId to -1,
                // sets mHasBack and signals mSendEvent, just as a real reply would.
                DataToSend.FuncId = 57;
                // BadRequest is how CallbackEntry tells a locally failed request apart from a real
                // server reply.
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                // Column 0 is named before the record goes in. Every catch block in
                // ClientAssistant uses this same order, so the handler can look the text up as
                // error_info.
                DataToSend.SetFieldName(0, "error_info");
                // The text starts with the same prefix as the log line above; for a message of
                // "timeout" the field holds "OpenMiracleEgg_Exception:timeout". The
                // GetOtherPlayerData failure path uses a prefix without _Exception, so a handler
                // that parses this text has to allow both forms.
                DataToSend.AddRecord(new String[]{ "OpenMiracleEgg_Exception:"+err.Message});
                // The error goes back through the same entry point as server replies, so one
                // handler per function id covers both success and failure.
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-购买技能球
        /// </summary>
        public void BuySkillBalls(uint _id, byte _type, byte _amount, bool  isReturnRequired = true)
        {
            // As in OpenMiracleEgg, a throw from any line of this try, the send included, becomes
            // a function-58 error table and does not escape to the caller.
            try
            {
                // For a call BuySkillBalls(7, 2, 12) the record built below is {"7", "2", "12"},
                // one string per column in parameter order.
                DataFormat.Table DataToSend = new DataFormat.Table();
                // Three columns, matching the three values in the record: id, type, amount.
                DataToSend.InitTable(3, false);

                // The error table in the catch block carries 58 as well, so a reply and a local
                // failure both reach the same CallbackFromServer case.
                DataToSend.FuncId = 58;
                // Callers that leave out the last argument get RequestAndRequiredReturn; only an
                // explicit false switches to RequestAndDiscardReturn.
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                // Field order is positional: id, then _type, then _amount. Swapping any two
                // changes what the server reads. A byte prints as 0 to 255, so an amount of 12
                // goes out as "12".
                DataToSend.AddRecord(new String[]{	_id.ToString(),_type.ToString(),_amount.ToString()});
                
                // Byte arguments arrive already limited to 0 to 255. A caller that writes
                // (byte)300 sends "44", because the cast keeps only the low eight bits before this
                // method ever sees the value.
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                // The log line is written before the error table is built, so the message reaches
                // the log even if building or delivering that table fails in turn.
                this.Logger("BuySkillBalls_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 58;
                // BadRequest is not HeartAck, so CallbackEntry never takes its early heartbeat
                // return for this table and always forwards it to the game callback.
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "BuySkillBalls_Exception:"+err.Message});
                // CallbackEntry runs here on the calling thread, before BuySkillBalls returns. On
                // failure the game's handler therefore sees the error table during this call,
                // while a success reply arrives only later.
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-刷新称号
        /// </summary>
        public void RefreshTitleByFame(uint _id, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // One column, the id.
                DataToSend.InitTable(1, false);

                // The request carries nothing but the player id, so two calls for the same id
                // build identical tables.
                DataToSend.FuncId = 59;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                // An id of 0 is sent as "0" and is not rejected here; any check on the id is left
                // to the receiving side.
                DataToSend.AddRecord(new String[]{	_id.ToString()});
                
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("RefreshTitleByFame_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                // The error table keeps 59 even though it never leaves the client. The
                // CallbackFromServer case for 59 therefore gets either the server's layout or this
                // single error_info column, and the BadRequest signal tells them apart.
                DataToSend.FuncId = 59;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "RefreshTitleByFame_Exception:"+err.Message});
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-晋升等级考试
        /// </summary>
        public void TakeTitleExam(uint _id, byte _titleExamIndex, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // Two columns: id, then exam index.
                DataToSend.InitTable(2, false);

                // Function 60 carries the exam index as its second field, which is why the column
                // count here is 2.
                DataToSend.FuncId = 60;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                // The exam index is a byte, so only 0 to 255 can be sent.
                DataToSend.AddRecord(new String[]{	_id.ToString(),_titleExamIndex.ToString()});
                
                // A call TakeTitleExam(3001, 4) goes out as the record {"3001", "4"}.
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("TakeTitleExam_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                // Same id as the request above, so a failed exam request is handled where the exam
                // reply is handled.
                DataToSend.FuncId = 60;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "TakeTitleExam_Exception:"+err.Message});
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-秘银剑升级
        /// </summary>
        public void FillHammer4SwordLevelUp(uint _id, byte _swordIndex, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // Two columns: id, then sword index.
                DataToSend.InitTable(2, false);

                // Function 61 pairs the player id with one sword index; OperateSword sends eleven
                // sword bytes at once under 64.
                DataToSend.FuncId = 61;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                // The record has the same two-column shape as TakeTitleExam, so only the function
                // id tells the server which of the two requests this is.
                DataToSend.AddRecord(new String[]{	_id.ToString(),_swordIndex.ToString()});
                
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("FillHammer4SwordLevelUp_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                // The error table is always one named column, whatever the width of the request it
                // stands in for; here the request had two.
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 61;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "FillHammer4SwordLevelUp_Exception:"+err.Message});
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-恢复体力
        /// </summary>
        public void FillEnergy4Running(uint _id, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // One column, the id.
                DataToSend.InitTable(1, false);

                // Function 62 with the player id alone. Nothing here remembers an earlier request,
                // so calling again sends the same table again.
                DataToSend.FuncId = 62;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                DataToSend.AddRecord(new String[]{	_id.ToString()});
                
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("FillEnergy4Running_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 62;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "FillEnergy4Running_Exception:"+err.Message});
                // On failure the function-62 error is handled by the game before
                // FillEnergy4Running returns, so code that runs after the call may find it already
                // processed.
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-忍者持有
        /// </summary>
        public void OperateNinja(uint _id, byte _ninja0, byte _ninja1, byte _ninja2, byte _ninja3, byte _ninja4, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // Six columns: the id followed by five ninja slots.
                DataToSend.InitTable(6, false);

                // A call OperateNinja(9, 1, 0, 1, 1, 0) sends {"9", "1", "0", "1", "1", "0"}; each
                // slot byte is passed through as given.
                DataToSend.FuncId = 63;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                // Slots are sent in order 0 to 4, and the server tells them apart only by
                // position.
                DataToSend.AddRecord(new String[]{	_id.ToString(),_ninja0.ToString(),_ninja1.ToString(),_ninja2.ToString(),_ninja3.ToString(),_ninja4.ToString()});
                
                // The five slots always go out together; there is no way through this method to
                // send fewer than five.
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("OperateNinja_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 63;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "OperateNinja_Exception:"+err.Message});
                // The failure reply for 63 is delivered synchronously, like every catch block in
                // ClientAssistant.
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-武器持有
        /// </summary>
        public void OperateSword(uint _id, byte _sword0, byte _sword1, byte _sword2, byte _sword3, byte _sword4, byte _sword5, byte _sword6, byte _sword7, byte _sword8, byte _sword9, byte _sword10, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // Twelve columns: the id followed by eleven sword slots, 0 to 10.
                DataToSend.InitTable(12, false);

                // The record holds _id at index 0 and _swordN at index N + 1, so _sword10 sits at
                // index 11, the last of the twelve columns.
                DataToSend.FuncId = 64;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                // The sword slots go out in index order after the id. Adding a slot means raising
                // the column count above by one as well.
                DataToSend.AddRecord(new String[]{	_id.ToString(),_sword0.ToString(),_sword1.ToString(),_sword2.ToString(),_sword3.ToString(),_sword4.ToString(),_sword5.ToString(),_sword6.ToString(),_sword7.ToString(),_sword8.ToString(),_sword9.ToString(),_sword10.ToString()});
                
                // A successful send leaves the outcome to the later reply under function id 64.
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("OperateSword_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                // Even for the twelve-column request the failure table has one column, so a
                // handler must not read the error table with the request's layout.
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 64;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "OperateSword_Exception:"+err.Message});
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-付费续关务
        /// </summary>
        public void PayContinueFee(uint _id, byte _ctnPoint, byte _ctnType, uint _zeroCtnId = 0, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // Four columns: id, continue point, continue type, _zeroCtnId.
                DataToSend.InitTable(4, false);

                // Leaving out _zeroCtnId still sends four columns, the last one "0", so the server
                // always receives the same shape for function 65.
                DataToSend.FuncId = 65;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                // _zeroCtnId is a uint, not a byte like the two fields before it, so it may exceed
                // 255.
                DataToSend.AddRecord(new String[]{	_id.ToString(),_ctnPoint.ToString(),_ctnType.ToString(),_zeroCtnId.ToString()});
                
                // PayContinueFee(12, 2, 1) sends {"12", "2", "1", "0"}. To pass isReturnRequired
                // by position, a caller must also pass _zeroCtnId, because it comes first in the
                // parameter list.
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("PayContinueFee_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 65;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "PayContinueFee_Exception:"+err.Message});
                // The error table for 65 reaches the game through the same path as a continue-fee
                // reply.
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-开启阿基米德版块
        /// </summary>
        public void UnlockArchimedes(uint _id, byte _type, string _yxAccount, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // Three columns: id, type, account string.
                DataToSend.InitTable(3, false);

                // Function 66 takes an id, a type byte and an account string, with the string
                // last.
                DataToSend.FuncId = 66;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                // _yxAccount is added as given, with no conversion and no check.
                DataToSend.AddRecord(new String[]{	_id.ToString(),_type.ToString(),_yxAccount});
                
                // UnlockArchimedes(5, 1, "abc") sends {"5", "1", "abc"}.
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("UnlockArchimedes_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 66;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "UnlockArchimedes_Exception:"+err.Message});
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-设置UDID
        /// </summary>
        public void SetUDIDInfo(uint _id, string _udid, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // Two columns: id, then the UDID string.
                DataToSend.InitTable(2, false);

                // Function 67 sends the device id string after the player id. FinishGame2 and
                // FinishGame3 also send a udid string, at index 1 of their records.
                DataToSend.FuncId = 67;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                // _udid is added as given, with no conversion.
                DataToSend.AddRecord(new String[]{	_id.ToString(),_udid});
                
                // When this send returns, the method is done; the reply for 67 is read in the
                // callback.
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("SetUDIDInfo_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 67;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "SetUDIDInfo_Exception:"+err.Message});
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-忍者持有2
        /// </summary>
        public void OperateNinja2(uint _id, byte _ninja0, byte _ninja1, byte _ninja2, byte _ninja3, byte _ninja4, byte _ninja5, byte _ninja6, byte _ninja7, byte _ninja8, byte _ninja9, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // Eleven columns: the id followed by ten ninja slots, 0 to 9. This is separate
                // from OperateNinja, which has five slots and function id 63.
                DataToSend.InitTable(11, false);

                // With ten slots the record has _ninjaN at index N + 1, so _ninja9 is the last
                // value, at index 10.
                DataToSend.FuncId = 68;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                // OperateNinja2(4, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0) sends "4" followed by five "1"
                // values and five "0" values.
                DataToSend.AddRecord(new String[]{	_id.ToString(),_ninja0.ToString(),_ninja1.ToString(),_ninja2.ToString(),_ninja3.ToString(),_ninja4.ToString(),_ninja5.ToString(),_ninja6.ToString(),_ninja7.ToString(),_ninja8.ToString(),_ninja9.ToString()});
                
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("OperateNinja2_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                // One named column again, the shape shared by every failure table here.
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 68;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "OperateNinja2_Exception:"+err.Message});
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-好友通话卡片信息
        /// </summary>
        public void GetAssetCardInfo(uint _id, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // One column, the id.
                DataToSend.InitTable(1, false);

                // Functions 69 and 70 send identical one-column records and differ only in id, so
                // using the wrong id here would send the other request.
                DataToSend.FuncId = 69;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                DataToSend.AddRecord(new String[]{	_id.ToString()});
                
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("GetAssetCardInfo_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 69;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "GetAssetCardInfo_Exception:"+err.Message});
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-取好友通话卡片奖励
        /// </summary>
        public void TakeAssetCardBonus(uint _id, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // One column, the id.
                DataToSend.InitTable(1, false);

                // Same single player-id record as GetAssetCardInfo; only 70 separates the two.
                DataToSend.FuncId = 70;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                DataToSend.AddRecord(new String[]{	_id.ToString()});
                
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("TakeAssetCardBonus_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 70;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "TakeAssetCardBonus_Exception:"+err.Message});
                // A failed 70 request is reported under 70, not under 69, though the two requests
                // look the same otherwise.
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-获取LINK服务器地址
        /// </summary>
        public void GetLinkInfo(byte _channelType, byte _sysType, int _majorVersion, int _minorVersion, int _fixedVersion, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // Five columns, and unlike most requests here there is no player id. Channel,
                // system type and three version parts are sent instead.
                DataToSend.InitTable(5, false);

                // This request needs no player id, so a caller can build it without one; only the
                // channel, system type and version identify the client.
                DataToSend.FuncId = 71;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                // The version is sent as three separate decimal fields, not one joined string.
                // Version 2.10.3 goes out as "2", "10", "3". These are ints, so a negative value
                // is sent with its minus sign.
                DataToSend.AddRecord(new String[]{	_channelType.ToString(),_sysType.ToString(),_majorVersion.ToString(),_minorVersion.ToString(),_fixedVersion.ToString()});
                
                // GetLinkInfo(2, 1, 1, 4, 0) sends {"2", "1", "1", "4", "0"}. The version parts
                // are not padded, so 4 goes out as "4" and not as "04".
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("GetLinkInfo_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                // The error table for 71 has the same id as the request, even though the request
                // itself carried no player id.
                DataToSend.FuncId = 71;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "GetLinkInfo_Exception:"+err.Message});
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-分享到AppStore
        /// </summary>
        public void Share2AppStoreAndReward(uint _id, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // One column, the id.
                DataToSend.InitTable(1, false);

                // Function 72 takes one column; for player 77 the record is {"77"}.
                DataToSend.FuncId = 72;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                DataToSend.AddRecord(new String[]{	_id.ToString()});
                
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("Share2AppStoreAndReward_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 72;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "Share2AppStoreAndReward_Exception:"+err.Message});
                // A failed 72 request reaches the game before Share2AppStoreAndReward returns.
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-完成游戏2
        /// </summary>
        public void FinishGame2(uint _id, string _udid, uint _gameToken, uint _taskAmount, uint _score, uint _coin, uint _distance, uint _timeUsed, byte _performance, byte _riceType, byte _specialSword, byte _paperCount, byte _openRushCount, int _openRushTime, byte _windCount, int _windTime, byte _fireCount, int _fireTime, byte _thunderCount, int _thunderTime, byte _magnetCount, int _magnetTime, byte _sw0Count, int _sw0Time, byte _sw1Count, int _sw1Time, byte _sw2Count, int _sw2Time, byte _sw3Count, int _sw3Time, byte _sw4Count, int _sw4Time, byte _sw5Count, int _sw5Time, byte _sw6Count, int _sw6Time, byte _sw7Count, int _sw7Time, byte _sw8Count, int _sw8Time, byte _sw9Count, int _sw9Time, byte _sw10Count, int _sw10Time, byte _uPaper, byte _uOpenRush, byte _uWind, byte _uFire, byte _uThunder, byte _gPaper, byte _gWind, byte _gFire, byte _gThunder, byte _gMagnet, byte _gFeather, byte _gHammer, uint _pauseCount, uint _pauseTime, uint _jumpUp, uint _jumpDown, byte _flyCount, uint _flyTime, byte _continueType, uint _zeroCtnId, uint _zeroDistance, byte _firstCtnNjId, byte _firstCtnNjLv, byte _firstCtnSwId, byte _firstCtnSwLv, uint _firstDistance, byte _secondCtnNjId, byte _secondCtnNjLv, byte _secondCtnSwId, byte _secondCtnSwLv, uint _secondDistance, byte _thirdCtnNjId, byte _thirdCtnNjLv, byte _thirdCtnSwId, byte _thirdCtnSwLv, uint _thirdDistance, byte _lvType, uint _scoreBare, uint _moneyBare, uint _killNinja, uint _monsterCount, uint _monsterScore, uint _obstacleCount, uint _obstacleScore, uint _coinScore, uint _coinCount, uint _coinAll, bool  isReturnRequired = true)
        {
            // Among the time fields, _pauseTime and _flyTime are uint while the power-up and sword
            // times are int, so only the latter can go out with a minus sign.
            try
            {
                // With 91 positional columns, a field's index is its place in the parameter list
                // minus one: _udid is at 1, _continueType at 62, _lvType at 80 and _coinAll at 90.
                DataFormat.Table DataToSend = new DataFormat.Table();
                // 91 columns, one for each value in the record below. Adding, removing or
                // reordering a parameter means keeping this count and the order the server reads
                // in step.
                DataToSend.InitTable(91, false);

                // FinishGame2 and FinishGame3 send the same 91 fields in the same order and differ
                // only in function id, 73 here and 81 there. A field change in one is not applied
                // to the other.
                DataToSend.FuncId = 73;
                // The reply flag is the 92nd parameter and the only one with a default, so all 91
                // game values must be passed on every call.
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                // Order: id, udid, token, run totals, then count and time pairs for each power-up
                // and for swords 0 to 10, then the u* and g* bytes, pause, jump and fly stats,
                // then continue data for the zero, first, second and third continue, then level
                // type and score breakdown. The *Time fields are int and may be negative;
                // everything else is unsigned.
                DataToSend.AddRecord(new String[]{	_id.ToString(),_udid,_gameToken.ToString(),_taskAmount.ToString(),_score.ToString(),_coin.ToString(),_distance.ToString(),_timeUsed.ToString(),_performance.ToString(),_riceType.ToString(),_specialSword.ToString(),_paperCount.ToString(),_openRushCount.ToString(),_openRushTime.ToString(),_windCount.ToString(),_windTime.ToString(),_fireCount.ToString(),_fireTime.ToString(),_thunderCount.ToString(),_thunderTime.ToString(),_magnetCount.ToString(),_magnetTime.ToString(),_sw0Count.ToString(),_sw0Time.ToString(),_sw1Count.ToString(),_sw1Time.ToString(),_sw2Count.ToString(),_sw2Time.ToString(),_sw3Count.ToString(),_sw3Time.ToString(),_sw4Count.ToString(),_sw4Time.ToString(),_sw5Count.ToString(),_sw5Time.ToString(),_sw6Count.ToString(),_sw6Time.ToString(),_sw7Count.ToString(),_sw7Time.ToString(),_sw8Count.ToString(),_sw8Time.ToString(),_sw9Count.ToString(),_sw9Time.ToString(),_sw10Count.ToString(),_sw10Time.ToString(),_uPaper.ToString(),_uOpenRush.ToString(),_uWind.ToString(),_uFire.ToString(),_uThunder.ToString(),_gPaper.ToString(),_gWind.ToString(),_gFire.ToString(),_gThunder.ToString(),_gMagnet.ToString(),_gFeather.ToString(),_gHammer.ToString(),_pauseCount.ToString(),_pauseTime.ToString(),_jumpUp.ToString(),_jumpDown.ToString(),_flyCount.ToString(),_flyTime.ToString(),_continueType.ToString(),_zeroCtnId.ToString(),_zeroDistance.ToString(),_firstCtnNjId.ToString(),_firstCtnNjLv.ToString(),_firstCtnSwId.ToString(),_firstCtnSwLv.ToString(),_firstDistance.ToString(),_secondCtnNjId.ToString(),_secondCtnNjLv.ToString(),_secondCtnSwId.ToString(),_secondCtnSwLv.ToString(),_secondDistance.ToString(),_thirdCtnNjId.ToString(),_thirdCtnNjLv.ToString(),_thirdCtnSwId.ToString(),_thirdCtnSwLv.ToString(),_thirdDistance.ToString(),_lvType.ToString(),_scoreBare.ToString(),_moneyBare.ToString(),_killNinja.ToString(),_monsterCount.ToString(),_monsterScore.ToString(),_obstacleCount.ToString(),_obstacleScore.ToString(),_coinScore.ToString(),_coinCount.ToString(),_coinAll.ToString()});
                
                // The method returns once BeginSend returns. Any reply arrives later through the
                // callback path.
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                // A throw while the 91 strings are formatted or sent is reported the same way as
                // for the one-column requests: one error_info field under id 73.
                this.Logger("FinishGame2_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 73;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                // The method name in this text is the only place where the log line tells a
                // FinishGame2 failure apart from a FinishGame3 one.
                DataToSend.AddRecord(new String[]{ "FinishGame2_Exception:"+err.Message});
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-读取系统活动信息
        /// </summary>
        public void ReadSystemActivity(uint _id, byte _mode, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // Two columns: id, then mode.
                DataToSend.InitTable(2, false);

                // ReadSystemActivity(8, 0) sends {"8", "0"}; a mode of 0 is sent like any other
                // value and is not left out.
                DataToSend.FuncId = 74;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                DataToSend.AddRecord(new String[]{	_id.ToString(),_mode.ToString()});
                
                // The reply for 74 is handled in the callback, not here.
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("ReadSystemActivity_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 74;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "ReadSystemActivity_Exception:"+err.Message});
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-拿取系统活动的奖励
        /// </summary>
        public void TakeSystemActivityReward(uint _id, uint _activityId, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // Two columns: id, then activity id, which is a uint.
                DataToSend.InitTable(2, false);

                // The activity id is a uint, so it can reach 4294967295 and go out as up to ten
                // decimal digits, while ReadSystemActivity's mode is limited to a byte.
                DataToSend.FuncId = 75;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                DataToSend.AddRecord(new String[]{	_id.ToString(),_activityId.ToString()});
                
                // A successful send ends the method; the reward outcome for 75 arrives later.
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("TakeSystemActivityReward_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 75;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "TakeSystemActivityReward_Exception:"+err.Message});
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-获得宠物系统信息
        /// </summary>
        public void GetDragonFeedInfo(uint _id, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // One column, the id.
                DataToSend.InitTable(1, false);

                // Functions 76 to 78 form a group. This one sends only the player id, while 77 and
                // 78 add a dragon index byte.
                DataToSend.FuncId = 76;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                DataToSend.AddRecord(new String[]{	_id.ToString()});
                
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("GetDragonFeedInfo_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 76;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "GetDragonFeedInfo_Exception:"+err.Message});
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-喂食宠物
        /// </summary>
        public void FeedDragon(uint _id, byte _dragonIndex, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // Two columns: id, then dragon index.
                DataToSend.InitTable(2, false);

                // FeedDragon(3, 2) sends {"3", "2"}, the same record that GetDragonFeedReward(3,
                // 2) would send under 78.
                DataToSend.FuncId = 77;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                DataToSend.AddRecord(new String[]{	_id.ToString(),_dragonIndex.ToString()});
                
                // The dragon index is passed through as given; no range check happens before the
                // send.
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("FeedDragon_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 77;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "FeedDragon_Exception:"+err.Message});
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-领取宠物喂食奖励
        /// </summary>
        public void GetDragonFeedReward(uint _id, byte _dragonIndex, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // Two columns: id, then dragon index. The layout matches FeedDragon; only the
                // function id differs, 78 here.
                DataToSend.InitTable(2, false);

                DataToSend.FuncId = 78;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                DataToSend.AddRecord(new String[]{	_id.ToString(),_dragonIndex.ToString()});
                
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("GetDragonFeedReward_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                // The error table for 78 matches the one for 77 except for the id and the method
                // name in its text.
                DataToSend.FuncId = 78;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "GetDragonFeedReward_Exception:"+err.Message});
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-获得徽章领取信息
        /// </summary>
        public void GetMedalInfo(uint _id, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // One column, the id.
                DataToSend.InitTable(1, false);

                // Function 79 takes one column; like 57, 59, 62, 69, 70, 72 and 76, it sends
                // nothing but the player id.
                DataToSend.FuncId = 79;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                DataToSend.AddRecord(new String[]{	_id.ToString()});
                
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("GetMedalInfo_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 79;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "GetMedalInfo_Exception:"+err.Message});
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-登录前取服务器信息
        /// </summary>
        public void GetServerInfo(byte _platformId, byte _sysType, string _deviceId, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // Three columns and no player id. This request comes before login, so the
                // platform, system type and device id identify the client instead.
                DataToSend.InitTable(3, false);

                // Function 80 has three columns, like BuySkillBalls and UnlockArchimedes, but its
                // first column is a platform byte, not a player id.
                DataToSend.FuncId = 80;
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                // _deviceId is added as given, with no conversion.
                DataToSend.AddRecord(new String[]{	_platformId.ToString(),_sysType.ToString(),_deviceId});
                
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("GetServerInfo_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 80;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                DataToSend.AddRecord(new String[]{ "GetServerInfo_Exception:"+err.Message});
                // A failure in this request also goes through CallbackEntry to
                // PublicHolder.Instance.NetworkCallback, so that callback must already be in place
                // the first time GetServerInfo is called.
                this.CallbackEntry(DataToSend);
            }
        }
        /// <summary>
        /// 服务器伙伴功能编号-完成游戏3
        /// </summary>
        public void FinishGame3(uint _id, string _udid, uint _gameToken, uint _taskAmount, uint _score, uint _coin, uint _distance, uint _timeUsed, byte _performance, byte _riceType, byte _specialSword, byte _paperCount, byte _openRushCount, int _openRushTime, byte _windCount, int _windTime, byte _fireCount, int _fireTime, byte _thunderCount, int _thunderTime, byte _magnetCount, int _magnetTime, byte _sw0Count, int _sw0Time, byte _sw1Count, int _sw1Time, byte _sw2Count, int _sw2Time, byte _sw3Count, int _sw3Time, byte _sw4Count, int _sw4Time, byte _sw5Count, int _sw5Time, byte _sw6Count, int _sw6Time, byte _sw7Count, int _sw7Time, byte _sw8Count, int _sw8Time, byte _sw9Count, int _sw9Time, byte _sw10Count, int _sw10Time, byte _uPaper, byte _uOpenRush, byte _uWind, byte _uFire, byte _uThunder, byte _gPaper, byte _gWind, byte _gFire, byte _gThunder, byte _gMagnet, byte _gFeather, byte _gHammer, uint _pauseCount, uint _pauseTime, uint _jumpUp, uint _jumpDown, byte _flyCount, uint _flyTime, byte _continueType, uint _zeroCtnId, uint _zeroDistance, byte _firstCtnNjId, byte _firstCtnNjLv, byte _firstCtnSwId, byte _firstCtnSwLv, uint _firstDistance, byte _secondCtnNjId, byte _secondCtnNjLv, byte _secondCtnSwId, byte _secondCtnSwLv, uint _secondDistance, byte _thirdCtnNjId, byte _thirdCtnNjLv, byte _thirdCtnSwId, byte _thirdCtnSwLv, uint _thirdDistance, byte _lvType, uint _scoreBare, uint _moneyBare, uint _killNinja, uint _monsterCount, uint _monsterScore, uint _obstacleCount, uint _obstacleScore, uint _coinScore, uint _coinCount, uint _coinAll, bool  isReturnRequired = true)
        {
            try
            {
                DataFormat.Table DataToSend = new DataFormat.Table();
                // Same 91-column layout as FinishGame2. Keep the two counts and the two field
                // lists identical, or the server will read this request out of order.
                DataToSend.InitTable(91, false);

                // 81 is the only difference from FinishGame2, which uses 73.
                DataToSend.FuncId = 81;
                // As in FinishGame2, only the reply flag has a default; the other 91 parameters
                // have the same names, types and order there.
                DataToSend.Signal = isReturnRequired
                    ? DataFormat.DataSignal.RequestAndRequiredReturn
                    : DataFormat.DataSignal.RequestAndDiscardReturn;
                
                // The field order must match FinishGame2 exactly: id, udid, token, totals,
                // power-up and sword pairs, u* and g* bytes, movement stats, continue data, then
                // the score breakdown.
                DataToSend.AddRecord(new String[]{	_id.ToString(),_udid,_gameToken.ToString(),_taskAmount.ToString(),_score.ToString(),_coin.ToString(),_distance.ToString(),_timeUsed.ToString(),_performance.ToString(),_riceType.ToString(),_specialSword.ToString(),_paperCount.ToString(),_openRushCount.ToString(),_openRushTime.ToString(),_windCount.ToString(),_windTime.ToString(),_fireCount.ToString(),_fireTime.ToString(),_thunderCount.ToString(),_thunderTime.ToString(),_magnetCount.ToString(),_magnetTime.ToString(),_sw0Count.ToString(),_sw0Time.ToString(),_sw1Count.ToString(),_sw1Time.ToString(),_sw2Count.ToString(),_sw2Time.ToString(),_sw3Count.ToString(),_sw3Time.ToString(),_sw4Count.ToString(),_sw4Time.ToString(),_sw5Count.ToString(),_sw5Time.ToString(),_sw6Count.ToString(),_sw6Time.ToString(),_sw7Count.ToString(),_sw7Time.ToString(),_sw8Count.ToString(),_sw8Time.ToString(),_sw9Count.ToString(),_sw9Time.ToString(),_sw10Count.ToString(),_sw10Time.ToString(),_uPaper.ToString(),_uOpenRush.ToString(),_uWind.ToString(),_uFire.ToString(),_uThunder.ToString(),_gPaper.ToString(),_gWind.ToString(),_gFire.ToString(),_gThunder.ToString(),_gMagnet.ToString(),_gFeather.ToString(),_gHammer.ToString(),_pauseCount.ToString(),_pauseTime.ToString(),_jumpUp.ToString(),_jumpDown.ToString(),_flyCount.ToString(),_flyTime.ToString(),_continueType.ToString(),_zeroCtnId.ToString(),_zeroDistance.ToString(),_firstCtnNjId.ToString(),_firstCtnNjLv.ToString(),_firstCtnSwId.ToString(),_firstCtnSwLv.ToString(),_firstDistance.ToString(),_secondCtnNjId.ToString(),_secondCtnNjLv.ToString(),_secondCtnSwId.ToString(),_secondCtnSwLv.ToString(),_secondDistance.ToString(),_thirdCtnNjId.ToString(),_thirdCtnNjLv.ToString(),_thirdCtnSwId.ToString(),_thirdCtnSwLv.ToString(),_thirdDistance.ToString(),_lvType.ToString(),_scoreBare.ToString(),_moneyBare.ToString(),_killNinja.ToString(),_monsterCount.ToString(),_monsterScore.ToString(),_obstacleCount.ToString(),_obstacleScore.ToString(),_coinScore.ToString(),_coinCount.ToString(),_coinAll.ToString()});
                
                // The request is complete once BeginSend returns; nothing in the method waits for
                // the reply to 81.
                this.BeginSend(DataToSend);
            }
            catch (System.Exception err)
            {
                this.Logger("FinishGame3_Exception:"+err.Message);
                
                DataFormat.Table DataToSend = new DataFormat.Table();
                DataToSend.InitTable(1, true);
                DataToSend.FuncId = 81;
                DataToSend.Signal = DataFormat.DataSignal.BadRequest;
                DataToSend.SetFieldName(0, "error_info");
                // The text starts with FinishGame3_Exception:, which keeps this failure apart from
                // a FinishGame2 failure in both the log and the callback.
                DataToSend.AddRecord(new String[]{ "FinishGame3_Exception:"+err.Message});
                this.CallbackEntry(DataToSend);
            }
        }
    }
}
