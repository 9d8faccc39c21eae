/*
 * Frames and moves packets over one TCP socket with SocketAsyncEventArgs, and builds the request
 * tables that go out through it. Receiving loops between StartRecv and ProcessRecv: the 3-byte
 * length header is read first, then exactly that many body bytes. Each finished body is copied out
 * and handed to BeginCallback, then the token and head buffer are reset for the next packet.
 * Sending loops the same way between StartSend and ProcessSend until every byte of mSendBuffer is
 * out, then sets mHasSent and signals mSendEvent. Any socket error or bad length ends in
 * TransferException. The public request methods pack their arguments into a one-record Table with
 * a FuncId and Signal for BeginSend, and when that throws they deliver a BadRequest table with an
 * error_info field through CallbackEntry.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Net;
using DataFormat;
using System.Diagnostics;

namespace ClientProvider
{
    public partial class ClientAssistant
    {
        /// <summary>
        /// Every packet begins with this fixed 3-byte length prefix. Both the head buffer handling
        /// and the length decode depend on this value being 3.
        /// </summary>
        private const byte mPacketHeadLength = 3;

        // I/O
        private void IO_Complete(object _sender, SocketAsyncEventArgs _args)
        {
            // One handler serves both the send and receive event args. LastOperation decides which
            // state machine advances.
            switch (_args.LastOperation)
            {
                // Receive completions of mRecvArgs arrive here. ProcessRecv reads mRecvArgs
                // directly rather than the _args passed in, so it relies on those args being the
                // only ones used for receiving.
                case SocketAsyncOperation.Receive:
                    {
                        ProcessRecv();
                    }
                    break;
                case SocketAsyncOperation.Send:
                    {
                        // ProcessSend likewise reads the mSendArgs field, not _args.
                        ProcessSend();
                    }
                    break;
                default:
                    {
                        // Any other operation is only logged. Nothing is reposted and no state
                        // changes, so the loop for those args stops here.
                        Logger("[逻辑异常] 侦测到无法处理的完成信号:" + _args.LastOperation.ToString());
                    }
                    break;
            }
        }        

        /// <summary>
        /// Writes the three header slots one by one, matching mPacketHeadLength = 3. If the head
        /// length ever changed, these assignments would have to change with it.
        /// </summary>
        private void ClearRecvHeadBuffer()
        {
            // The head bytes are zeroed between packets, so a failed or partial header never
            // combines with bytes from the previous packet.
            mRecvHeadBuffer[0] = 0;
            mRecvHeadBuffer[1] = 0;
            mRecvHeadBuffer[2] = 0;
        }
        /// <summary>
        /// Posts the next receive on mRouterSocket and picks the target from mRecvToken. While
        /// IsHead is set it asks for the remaining header bytes in mRecvHeadBuffer; otherwise it
        /// asks for the remaining body bytes in mRecvBodyBuffer. In body mode with Offset 0 it
        /// first decodes and checks the length. After TransferException it returns without posting.
        /// A synchronous completion is handed to the thread pool, so ProcessRecv never runs on this
        /// call's stack.
        /// </summary>
        private void StartRecv()
        {
            // 尚未完成接收，接收是一个连续的过程，因此有时候虽然post了，但是却没有异步处理
            bool willRaiseEvent = true;
            // willRaiseEvent starts as true, so an exception before ReceiveAsync can never fall
            // into the manual ProcessRecv queueing below. Any failure while preparing or posting,
            // including a closed socket, is logged and becomes TransferException.
            try
            {
                #region .初始化接收对象

                // 如果尚无接收信号
                if (mRecvArgs == null)
                {
                    // The event args are created lazily and then reused for every read. FreeArgs
                    // nulls this field, so the next StartRecv builds a fresh instance and hooks
                    // IO_Complete again.
                    mRecvArgs = new SocketAsyncEventArgs();
                    mRecvArgs.Completed +=
                        new EventHandler<SocketAsyncEventArgs>(IO_Complete);
                }

                #endregion

                #region .设置接收数据片段

                // StartRecv is re-entered after every partial read. Head progress is kept in
                // mRecvToken.Offset, so a header split across several TCP segments resumes at the
                // right byte instead of restarting.
                if (mRecvToken.IsHead)
                {
                    // Example: the first read returns 2 header bytes, so Offset is 2, and only 1
                    // byte is requested, written at index 2 of mRecvHeadBuffer.
                    if (mRecvToken.Offset >= 0 && mRecvToken.Offset < mPacketHeadLength)
                    {
                        // 如果这个数据头并没有接受完毕，继续接受：可能因为线路阻塞一次没有传输完整整个包头
                        mRecvArgs.SetBuffer(mRecvHeadBuffer, mRecvToken.Offset, mPacketHeadLength - mRecvToken.Offset);
                    }
                    else if (mRecvToken.Offset == mPacketHeadLength)
                    {
                        // 已经完成数据头的传送，进入接收数据体的流程
                        mRecvToken.IsHead = false;
                    }
                    else
                    {
                        // In head mode an Offset outside 0..3 means the counters no longer
                        // describe the stream. The connection is abandoned rather than read on.
                        Logger("[通讯异常] 接收包头数据不合法: offset = " + mRecvToken.Offset);
                        TransferException();
                        return;
                    }
                }

                // This check follows the head block, so a call in which the head branch just
                // cleared IsHead falls straight through into body setup.
                if (!mRecvToken.IsHead)
                {
                    // 如果接收的长度为0，可以认定接收器未初始化，初始化接收器
                    if (mRecvToken.Offset == 0)
                    {
                        // head refers to the shared buffer and is not a copy. All three bytes must
                        // already be present, which ProcessRecv ensures by leaving head mode only
                        // at Offset 3.
                        byte[] head = mRecvHeadBuffer;
                        // Packet length is a 3-byte big-endian prefix: bytes {0x00, 0x01, 0x02}
                        // give 0*65536 + 1*256 + 2 = 258. The largest value that fits is 16777215.
                        // Zero or anything above mMaxPackageLength aborts the connection, so the
                        // body buffer is never overrun.
                        int length = head[0] * 65536 + head[1] * 256 + head[2];
                        // Example: head bytes {0x00, 0x00, 0x00} decode to 0 and are rejected.
                        // Bytes {0xFF, 0xFF, 0xFF} decode to 16777215 and pass only if
                        // mMaxPackageLength is at least that large.
                        if (length > mMaxPackageLength || length <= 0)
                        {
                            Logger("[通讯异常] 接收数据包长度非法: length = " + length);
                            TransferException();
                            return;
                        }
                        // Length is stored once per packet and stays fixed until Reset. From here
                        // on Offset counts body bytes toward it.
                        mRecvToken.Length = length;
                    }
                    else
                    {
                        // This path delivers a packet that completed without going through
                        // ProcessRecv. ProcessRecv delivers and returns on its own, so normally
                        // this is only reached on re-entry.
                        if (mRecvToken.Offset == mRecvToken.Length)
                        {
                            #region .传出数据包 + 清理环境
                            // The body is copied into a fresh array of exactly Length bytes.
                            // mRecvBodyBuffer is reused by the next receive, which would otherwise
                            // overwrite data the callback still holds.
                            byte[] buffer = new byte[mRecvToken.Length];
                            Buffer.BlockCopy(mRecvBodyBuffer, 0, buffer, 0, mRecvToken.Length);
                            // BeginCallback receives the private copy. Setting the local to null
                            // only drops this method's reference to it.
                            BeginCallback(buffer);
                            buffer = null;
                            #endregion

                            // 控制点
                            mRecvToken.Reset();
                            // Reset and ClearRecvHeadBuffer must both run before StartRecv, so the
                            // next read starts in head mode at index 0 with a zeroed header.
                            ClearRecvHeadBuffer();
                            // A recursive call is used here. A receive that completes
                            // synchronously is processed on the thread pool, so the stack does
                            // not grow with each packet.
                            StartRecv();

                            // Returning here keeps this call from going on to post a second
                            // receive, because the recursive StartRecv has already posted one.
                            return;
                        }
                        else
                        {
                            // An Offset past Length or below zero cannot produce a valid SetBuffer
                            // count, so the connection is dropped instead of resuming.
                            if (mRecvToken.Offset > mRecvToken.Length || mRecvToken.Offset < 0)
                            {
                                Logger("[通讯异常] 接收数据包不合法: offset = " + mRecvToken.Offset + ", length = " + mRecvToken.Length);
                                TransferException();
                                return;
                            }
                        }
                    }

                    // Only the bytes still missing are requested, so one receive never reads into
                    // the next packet's header.
                    mRecvArgs.SetBuffer(mRecvBodyBuffer, mRecvToken.Offset, mRecvToken.Length - mRecvToken.Offset);
                }

                #endregion

                // 异步投递接收信号
                willRaiseEvent = mRouterSocket.ReceiveAsync(mRecvArgs);
            }
            catch (Exception _e)
            {
                // Only the exception message is logged here, with no stack trace. The return skips
                // the synchronous-completion check, because no receive was posted.
                Logger("[Error] 接收异常 : " + _e.Message);
                TransferException();
                return;
            }

            // 如果传输已完成，需要手动处理回调
            if (!willRaiseEvent)
            {
                // ReceiveAsync returns false when it finished synchronously, and Completed will
                // not fire in that case. ProcessRecv must then be run by hand, and queuing it
                // keeps a burst of already-buffered data from nesting calls on one stack.
                System.Threading.ThreadPool.QueueUserWorkItem(delegate { ProcessRecv(); });
            }
        }
        /// <summary>
        /// Handles one completed read. It counts the transferred bytes, switches from head to body
        /// once 3 header bytes are in, and delivers the body once Length bytes are in. Every
        /// success path ends in exactly one StartRecv, so only one receive is ever pending on
        /// mRecvArgs.
        /// </summary>
        private void ProcessRecv()
        {
            try
            {
                #region .读取数据

                // 测试服务返回值:
                // mRecvArgs.BytesTransferred = 0 远端结束发送
                // mRecvArgs.SocketError 远端出错
                // 这里使用非阻塞式套节字
                if (mRecvArgs.SocketError != SocketError.Success || mRecvArgs.BytesTransferred <= 0)
                {
                    // A BytesTransferred of 0 with Success means the peer closed the connection
                    // gracefully. That case and any SocketError both go to TransferException.
                    Logger("[Warning] \t接收器或UserToken丢失");

                    TransferException();
                    return;
                }

                // 收到返回值，递增接收计数
                mRecvToken.OffsetBytes(mRecvArgs.BytesTransferred);

                #endregion

                #region .校验报文

                // Only a header that has reached exactly 3 bytes changes the mode. With fewer,
                // IsHead stays set and the StartRecv at the end asks for the rest.
                if (mRecvToken.IsHead)
                {
                    // 如果信息头接收完全，转向接收信息体
                    if (mRecvToken.Offset == mPacketHeadLength)
                    {
                        mRecvToken.IsHead = false;
                        // The offset is reset so it now counts body bytes. The next StartRecv then
                        // sees IsHead false with Offset 0 and decodes the length from the head
                        // buffer. Without this reset the body would be read at an offset of 3.
                        mRecvToken.ResetOffset();
                    }
                }
                else
                {
                    // 如果数据体接收完全，反出传输体流
                    if (mRecvToken.Offset == mRecvToken.Length)
                    {
                        #region .传出数据包
                        // The copy is exactly Length bytes, so leftover bytes from a longer
                        // earlier packet in mRecvBodyBuffer are never delivered.
                        byte[] buffer = new byte[mRecvToken.Length];
                        Buffer.BlockCopy(mRecvBodyBuffer, 0, buffer, 0, mRecvToken.Length);
                        BeginCallback(buffer);
                        buffer = null;
                        #endregion

                        // 控制点
                        mRecvToken.Reset();
                        ClearRecvHeadBuffer();
                        StartRecv();
                        // This return stops the StartRecv after the catch from posting a second
                        // receive on mRecvArgs while one is already pending. SocketAsyncEventArgs
                        // rejects a second operation that is started while one is still in flight.
                        return;
                    }
                }

                #endregion
            }
            catch (Exception _e)
            {
                // Delivery runs inside the try, so an exception thrown by BeginCallback also lands
                // here and drops the connection.
                Logger("[Error] ProcessRecv : " + _e.Message);
                TransferException();
                return;
            }

            // 投递一个新的读入任务
            StartRecv();
        }

        /// <summary>
        /// Sends the unsent tail of mSendBuffer, from mSendToken.Offset up to Length. Unlike
        /// StartRecv, a synchronous completion calls ProcessSend directly on this thread, so a run
        /// of synchronous partial sends recurses through StartSend and ProcessSend.
        /// </summary>
        private void StartSend()
        {
            // Starting as true means that an exception never falls into the manual ProcessSend
            // call below.
            bool willRaiseEvent = true;
            try
            {
                // A send with nothing left, or with Length 0, completes immediately. mHasSent and
                // mSendEvent are set so any waiter is released without touching the socket.
                if (mSendToken.Offset >= mSendToken.Length)
                {
                    mHasSent = true;
                    mSendEvent.Set();
                    return;
                }

                // 如果尚无发送信号
                if (mSendArgs == null)
                {
                    // Created once and then reused, like mRecvArgs. Both sets of args share
                    // IO_Complete, which tells them apart by LastOperation.
                    mSendArgs = new SocketAsyncEventArgs();
                    mSendArgs.Completed +=
                        new EventHandler<SocketAsyncEventArgs>(IO_Complete);
                }

                // Sending resumes from Offset because SendAsync can transfer part of the buffer.
                // The rest is sent by further calls until Offset reaches Length.
                mSendArgs.SetBuffer(mSendBuffer, mSendToken.Offset, mSendToken.Length - mSendToken.Offset);
                // If mRouterSocket is null or already closed, this call throws, and the catch
                // turns that into TransferException.
                willRaiseEvent = mRouterSocket.SendAsync(mSendArgs);
            }
            catch (Exception _e)
            {
                Logger("[Error] StartSend : " + _e.Message);
                TransferException();
                return;
            }

            // 如果传输已完成，需要手动处理回调
            if (!willRaiseEvent)
            {
                ProcessSend();
            }
        }
        /// <summary>
        /// Moves mSendToken on by the bytes the finished send wrote. Zero bytes or any SocketError
        /// counts as a broken link. Example: Length 100, the first send writes 60, so Offset
        /// becomes 60 and StartSend asks for the last 40. The second send brings Offset to 100,
        /// which sets mHasSent and signals mSendEvent.
        /// </summary>
        private void ProcessSend()
        {
            try
            {
                // 如果发生异常，关闭套节字资源等待下次握手
                if (mSendArgs.SocketError != SocketError.Success || mSendArgs.BytesTransferred <= 0)
                {
                    Logger("[通讯异常] 发送错误:" + mSendArgs.SocketError + "," + mSendArgs.BytesTransferred);

                    TransferException();
                    return;
                }

                mSendToken.OffsetBytes(mSendArgs.BytesTransferred);

                // The event is signalled only after every byte of mSendBuffer has gone out. A
                // partial send loops back into StartSend.
                if (mSendToken.Offset >= mSendToken.Length)
                {
                    mHasSent = true;
                    mSendEvent.Set();

                }
                else
                {
                    StartSend();
                }
            }
            catch (Exception _e)
            {
                Logger("[Error] ProcessSend : " + _e.Message);
                TransferException();
                return;
            }
        }
        /// <summary>
        /// Returns false only for a short byte array, so any long, including 0, decodes to some
        /// address and port. Example on little-endian: bytes 4..7 of {0x90, 0x1F, 0x00, 0x00} give
        /// port 0x1F90 = 8080. The port is not range-checked here; a negative value or one above
        /// 65535 makes the IPEndPoint constructor in GetIPEndPoint throw, and that path returns
        /// false.
        /// </summary>
        private bool NodeNum2Str(long _numNode, out string _ip, out int _port)
        {
            // The node number is split into 8 bytes in machine byte order. On a little-endian
            // device the low 4 bytes become the dotted IPv4 address, first byte first, and the
            // high 4 bytes become the port as an Int32.
            byte[] buffer = BitConverter.GetBytes(_numNode);

            // GetBytes on a long always yields 8 bytes, so this branch is not taken for that
            // input.
            if (buffer == null || buffer.Length < 8)
            {
                _ip = string.Empty;
                _port = 0;
                return false;
            }

            // Each byte prints as a number from 0 to 255, so the string always has exactly four
            // dot-separated parts.
            _ip = string.Format("{0}.{1}.{2}.{3}", buffer[0], buffer[1], buffer[2], buffer[3]);
            _port = BitConverter.ToInt32(buffer, 4);
            return true;
        }
        /// <summary>
        /// Turns a host string and a port into an endpoint. On any failure it returns false with a
        /// null endpoint instead of throwing, so callers only need to check the result.
        /// </summary>
        private bool GetIPEndPoint(string _ip, int _port, out  System.Net.IPEndPoint _endPoint)
        {
            try
            {
                // Every call logs the input host and then each resolved address through Logger.
                Logger(" ip is " + _ip);
                // A dotted IPv4 string is returned as a single address without a DNS query. A host
                // name is resolved by DNS, and resolution failure throws, which is caught below.
                System.Net.IPAddress[] ipaArray = System.Net.Dns.GetHostAddresses(_ip);
                if (ipaArray != null)
                {
                    foreach (var item in ipaArray)
                    {
                        Logger(item.ToString());
                    }
                    // Only the first resolved address is used; the others are only logged. An
                    // empty array would throw here and end in the catch, returning false.
                    _endPoint = new System.Net.IPEndPoint(ipaArray[0], _port);
                    return true;
                }
                else
                {
                    _endPoint = null;
                    Logger("IP Info Is Null!");
                    return false;
                }
            }
            catch (Exception _e)
            {
                // DNS failure, an empty address array and an out-of-range port all arrive here as
                // exceptions and become false.
                Logger("GetIPEndPointException:" + _e.Message);
                _endPoint = null;
                return false;
            }
        }
        /// <summary>
        /// Chains the decoding steps: read a long from the bytes, XOR it with mSecretor, split it
        /// into address and port with NodeNum2Str, then resolve it with GetIPEndPoint. Any failure
        /// along the way returns false.
        /// </summary>
        private bool GetPointByByte(byte[] _bytes, out System.Net.IPEndPoint _endPoint)
        {
            // The out value is assigned before the try, so it is null on every failure path,
            // including a throw from ToInt64.
            _endPoint = null;
            try
            {
                string i_ip = string.Empty;
                int i_port = 0;

                // The first 8 bytes of _bytes are read as a long and XORed with mSecretor before
                // being decoded. Fewer than 8 bytes throws and is reported through the catch as
                // false.
                if (!NodeNum2Str(BitConverter.ToInt64(_bytes, 0) ^ mSecretor, out i_ip, out i_port))
                {
                    return false;
                }
                return GetIPEndPoint(i_ip, i_port, out _endPoint);
            }
            catch (Exception _e)
            {
                Logger("GetPointByByteException:" + _e.Message);
                return false;
            }
        }

        // 套节字处理
        private void FreeSocket(ref Socket _socket)
        {
            // The reference is set to null in finally, so it is released even if Close throws. A
            // second call is then a no-op.
            if (_socket != null)
            {
                try
                {
                    // Close on a Socket also disposes it. Any error is logged with its stack trace
                    // and then ignored, so freeing can never fail the caller.
                    _socket.Close();
                }
                catch (Exception _e)
                {
                    Logger("[Error] " + _e.Message + "\n[Trace]" + _e.StackTrace);
                }
                finally
                {
                    _socket = null;
                }
            }
        }
        /// <summary>
        /// The field is taken by ref so that the finally block nulls the caller's own field and not
        /// a copy. FreeSocket relies on the same ref pattern.
        /// </summary>
        private void FreeArgs(ref SocketAsyncEventArgs _args)
        {
            // FreeArgs follows the same pattern as FreeSocket. Nulling the field lets StartRecv or
            // StartSend create fresh event args on the next use.
            if (_args != null)
            {
                try
                {
                    _args.Dispose();
                }
                catch (Exception _e)
                {
                    Logger("[Error] " + _e.Message + "\n[Trace] " + _e.StackTrace);
                }
                finally
                {
                    _args = null;
                }
            }
        }
        /// <summary>
        /// Every log line in this file goes through here. When nx is null, messages are silently
        /// dropped.
        /// </summary>
        private void Logger(string _log)
        {
            // Logging never throws to the caller. Exceptions from the nx delegate are swallowed,
            // because Logger is called from catch blocks and I/O callbacks.
            if (nx != null)
            {
                try
                {
                    nx(_log);
                }
                catch
                { }
            }
        }





        #region   提供方法

        /// <summary>
        /// This is a request helper. The arguments are turned into one record of string fields in
        /// the order the server expects, and the record is queued with BeginSend. The field count
        /// passed to InitTable must match the number of values in AddRecord.
        /// </summary>
        public void ApplyForPvp(uint _playerId, byte _costMode, byte _isSpeedMode, uint _historyScore)
        {
            try
            {
                Table table = new Table();
                // Four fields, filled in this order: player id, cost mode, speed flag, history
                // score. Each value is sent as its decimal string.
                table.InitTable(4);
                table.FuncId = (int)AssistFunc.ID.Pvp_Apply;
                // NormalWithReturn asks the server for a reply, and the caller receives it through
                // the callback.
                table.Signal = DataSignal.NormalWithReturn;

                table.AddRecord(_playerId.ToString(), _costMode.ToString(), _isSpeedMode.ToString(), _historyScore.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                // Logger swallows its own exceptions, so logging cannot throw out of this catch
                // before the error table is built.
                Logger("ApplyForPvp_Exception:" + _e.Message);
                Table table = new Table();
                // The fallback table declares a single field and names it error_info. The handler
                // therefore sees a BadRequest for Pvp_Apply that carries the exception text.
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Pvp_Apply;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("ApplyForPvp_Exception:" + _e.Message);
                // CallbackEntry delivers this error locally. Nothing is sent to the server on this
                // path.
                CallbackEntry(table);
            }
        }
        /// <summary>
        /// Three fields: player id, cost mode, run mode, each sent as a decimal string. The catch
        /// mirrors ApplyForPvp, with Pvp_Cancel as the FuncId.
        /// </summary>
        public void TryCancelPvp(uint _playerId, byte _costMode, byte _runMode)
        {
            try
            {
                Table table = new Table();
                table.InitTable(3);
                table.FuncId = (int)AssistFunc.ID.Pvp_Cancel;
                // Cancel uses Normal, so no reply is requested for it.
                table.Signal = DataSignal.Normal;

                table.AddRecord(_playerId.ToString(), _costMode.ToString(), _runMode.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("TryCancelPvp_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Pvp_Cancel;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("TryCancelPvp_Exception:" + _e.Message);
                // The request asks for no reply, yet a local failure still produces a callback, so
                // callers must handle a Pvp_Cancel BadRequest.
                CallbackEntry(table);
            }
        }

        #region .SDK

        /// <summary>
        /// Sends seven string fields under SDK_OAuthLogin. _hostId and _app_channel go through
        /// ToString, and the other values are passed unchanged.
        /// </summary>
        public void SDKLogin(string _gameId, int _hostId, string _channel, string _platform, string _refresh_token, byte _app_channel, string sdk_version)
        {
            // The server is enabled before the send is attempted. It stays enabled even if
            // building or sending the table fails.
            PublicHolder.Instance.GlobalData.EnableServer(true);
            try
            {
                Table table = new Table();
                table.InitTable(7);
                table.FuncId = (int)AssistFunc.ID.SDK_OAuthLogin;
                table.Signal = DataSignal.NormalWithReturn;

                // The order of the last two fields here, sdk_version then _app_channel, differs
                // from the parameter order. The server reads fields by position.
                table.AddRecord(_gameId, _hostId.ToString(), _channel, _platform, _refresh_token, sdk_version, _app_channel.ToString());
                BeginSend(table);
                // This log line runs only if BeginSend did not throw. It marks that the table was
                // handed over, not that it reached the server.
                PublicHolder.Instance.GlobalData.Logger("    protected SDKLogin() - oauth", false);
            }
            catch (Exception _e)
            {
                Logger("sdkLogin exception: " + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.SDK_OAuthLogin;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("sdkLogin exception: " + _e.Message);
                CallbackEntry(table);
            }
        }
        /// <summary>
        /// This overload takes ten values, including _ip, _username, _sessionId and udid, and sends
        /// them under SDK_LogIn. Here _app_channel is an int, while the seven-field overload takes
        /// a byte; both go out as decimal strings.
        /// </summary>
        public void SDKLogin(string _gameId, int _hostId, string _channel, string _platform, string _ip,
                                string _username, string _sessionId, int _app_channel, string sdk_version, string udid)
        {
            // As in the other overload, EnableServer(true) runs outside the try. An exception from
            // it therefore reaches the caller instead of becoming a BadRequest callback.
            PublicHolder.Instance.GlobalData.EnableServer(true);
            try
            {
                Table table = new Table();
                table.InitTable(10);
                table.FuncId = (int)AssistFunc.ID.SDK_LogIn;
                table.Signal = DataSignal.NormalWithReturn;

                // This overload sends ten fields in this order, with _app_channel last. It uses a
                // different FuncId from the oauth overload, and the server tells the two apart by
                // that ID.
                table.AddRecord(_gameId, _hostId.ToString(), _channel, _platform, _ip, _username, _sessionId, sdk_version,
                    udid,_app_channel.ToString());
                BeginSend(table);
                PublicHolder.Instance.GlobalData.Logger("    protected SDKLogin() - sauth", false);
            }
            catch (Exception _e)
            {
                Logger("sdkLogin exception: " + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.SDK_LogIn;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("sdkLogin exception: " + _e.Message);
                CallbackEntry(table);
            }
        }

        /// <summary>
        /// Unlike the other requests, the payload is one string field, and the success table is
        /// built with InitTable(1, true), the same form the error tables use.
        /// </summary>
        public void SDKServer(string pid, string uid, string game_uid, string nickname, int type)
        {
            PublicHolder.Instance.GlobalData.EnableServer(true);
            try
            {
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.SDK_Server;
                table.Signal = DataSignal.NormalWithReturn;

                // All values are packed into one field as semicolon-separated key=value pairs. A
                // value that itself contains ';' or '=' would split wrongly on the other end.
                table.AddRecord("pid=" + pid + ";uid=" + uid + ";type=" + type + ";game_uid=" + game_uid + ";nickname=" + nickname);
                // Example: pid "p1", uid "u2", type 3, game_uid "g4", nickname "n5" give
                // "pid=p1;uid=u2;type=3;game_uid=g4;nickname=n5". type goes third even though it
                // is the last parameter.
                BeginSend(table);
                PublicHolder.Instance.GlobalData.Logger("    protected SDKSever()", false);
            }
            catch (Exception _e)
            {
                Logger("sdkLogin exception: " + _e.Message);
                Table table = new Table();

                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.SDK_Server;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("SDKSever exception: " + _e.Message);
                CallbackEntry(table);
            }
        }
        #endregion

        /// <summary>
        /// Three fields: _snType as a decimal number, then _snId and _guid unchanged.
        /// isReturnRequired picks NormalWithReturn or Normal, and every request below repeats this
        /// optional-flag pattern.
        /// </summary>
        public void PlayerLogin(byte _snType, string _snId, string _guid,bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(3);
                table.FuncId = (int)AssistFunc.ID.Player_Login;
                // When isReturnRequired is false the request is fire-and-forget, and the server is
                // not asked for a reply table.
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_snType.ToString(), _snId,_guid);
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("PlayerLogin_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Player_Login;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("PlayerLogin_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }
        /// <summary>
        /// Sends one field, the id as a decimal string, under System_Init.
        /// </summary>
        public void InitSystem(uint _id, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(1);
                table.FuncId = (int)AssistFunc.ID.System_Init;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_id.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("InitSystem_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.System_Init;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("InitSystem_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }

        /// <summary>
        /// Sends only the player id, under Friend_GetList. Any reply arrives through the callback
        /// path, not as a return value.
        /// </summary>
        public void GetFriendInfo(uint _id, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(1);
                table.FuncId = (int)AssistFunc.ID.Friend_GetList;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_id.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("GetFriendInfo_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Friend_GetList;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("GetFriendInfo_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }
        /// <summary>
        /// Sends _myId and _snType as decimal strings and _friendSnId unchanged, under
        /// Friend_AddWithSN. AddFriendWithID, by contrast, sends two numeric ids.
        /// </summary>
        public void AddFriendWithSocialNetwork(uint _myId, byte _snType, string _friendSnId, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(3);
                table.FuncId = (int)AssistFunc.ID.Friend_AddWithSN;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_myId.ToString(), _snType.ToString(), _friendSnId);
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("AddFriendWithSocialNetwork_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Friend_AddWithSN;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("AddFriendWithSocialNetwork_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }
        /// <summary>
        /// Two numeric fields, own id first and the other id second. DelFriend and GiveEnergy send
        /// the same two fields in the same order and differ only in FuncId.
        /// </summary>
        public void AddFriendWithID(uint _myId, uint _friendId, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(2);
                table.FuncId = (int)AssistFunc.ID.Friend_AddWithID;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_myId.ToString(), _friendId.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("AddFriendWithID_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Friend_AddWithID;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("AddFriendWithID_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }
        /// <summary>
        /// Uses the same two-id layout as AddFriendWithID, under Friend_Del. Swapping the arguments
        /// would act on the wrong player, because the server reads fields by position.
        /// </summary>
        public void DelFriend(uint _myId, uint _friendId, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(2);
                table.FuncId = (int)AssistFunc.ID.Friend_Del;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_myId.ToString(), _friendId.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("DelFriend_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Friend_Del;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("DelFriend_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }
        /// <summary>
        /// Uses the same two-id layout, under Friend_GiveEnergy.
        /// </summary>
        public void GiveEnergy(uint _myId, uint _friendId, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(2);
                table.FuncId = (int)AssistFunc.ID.Friend_GiveEnergy;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_myId.ToString(), _friendId.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("GiveEnergy_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Friend_GiveEnergy;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("GiveEnergy_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }

        /// <summary>
        /// _hintOrNot is a byte sent as its decimal string, so 1 becomes "1". No check here limits
        /// it to 0 or 1.
        /// </summary>
        public void HintWhenEnergyFull(uint _id, byte _hintOrNot, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(2);
                table.FuncId = (int)AssistFunc.ID.Setting_EnergyHint;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_id.ToString(), _hintOrNot.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("HintWhenEnergyFull_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Setting_EnergyHint;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("HintWhenEnergyFull_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }
        /// <summary>
        /// _mode is a uint sent as a decimal string after the id, under Message_Read.
        /// </summary>
        public void ReadMessage(uint _id, uint _mode, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(2);
                table.FuncId = (int)AssistFunc.ID.Message_Read;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_id.ToString(), _mode.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("ReadMessage_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Message_Read;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("ReadMessage_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }
        /// <summary>
        /// Five fields in this order: id, message type, begin validity, end validity, _rnd. The
        /// numeric values become decimal strings.
        /// </summary>
        public void ExecMessage(uint _id, byte _msgType, string _str_beginValid, string _str_endValid, uint _rnd, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(5);
                table.FuncId = (int)AssistFunc.ID.Message_Exec;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                // The validity times are passed as raw strings. Their format is whatever the
                // caller supplies, and no check is made here.
                table.AddRecord(_id.ToString(), _msgType.ToString(), _str_beginValid, _str_endValid, _rnd.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("ExecMessage_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Message_Exec;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("ExecMessage_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }
        /// <summary>
        /// Sends only the id, under Message_Exec_all. ExecMessage, by contrast, names a single
        /// message by type, validity window and _rnd.
        /// </summary>
        public void ExecAllMessages(uint _id, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(1);
                table.FuncId = (int)AssistFunc.ID.Message_Exec_all;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_id.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("ExecAllMessages_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Message_Exec_all;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("ExecAllMessages_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }
        /// <summary>
        /// Sends a single id, under Tutorial_GetInfo.
        /// </summary>
        public void GetTutorialInfo(uint _myId, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(1);
                table.FuncId = (int)AssistFunc.ID.Tutorial_GetInfo;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_myId.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("GetTutorialInfo_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Tutorial_GetInfo;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("GetTutorialInfo_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }
        /// <summary>
        /// Sends the id plus _unlockItem, under Tutorial_Unlock. PassTutorial below uses the same
        /// layout with Tutorial_Pass, so the two differ only in FuncId.
        /// </summary>
        public void UnlockTutorial(uint _myId, byte _unlockItem, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(2);
                table.FuncId = (int)AssistFunc.ID.Tutorial_Unlock;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_myId.ToString(), _unlockItem.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("UnlockTutorial_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Tutorial_Unlock;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("UnlockTutorial_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }
        /// <summary>
        /// Sends the id plus _passItem as decimal strings, under Tutorial_Pass.
        /// </summary>
        public void PassTutorial(uint _myId, byte _passItem, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(2);
                table.FuncId = (int)AssistFunc.ID.Tutorial_Pass;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_myId.ToString(), _passItem.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("PassTutorial_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Tutorial_Pass;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("PassTutorial_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }

        /// <summary>
        /// Sends the id plus _type as decimal strings, under Bank_Jade2Coin.
        /// </summary>
        public void AddCoinByJade(uint _id, byte _type, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(2);
                // The same error-table shape is used by every request below. Only FuncId and the
                // message prefix change, so a handler can route failures by FuncId.
                table.FuncId = (int)AssistFunc.ID.Bank_Jade2Coin;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_id.ToString(), _type.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("AddCoinByJade_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Bank_Jade2Coin;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("AddCoinByJade_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }
        /// <summary>
        /// Sends a single id, under Bank_Query.
        /// </summary>
        public void GetBankInfo(uint _id, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(1);
                table.FuncId = (int)AssistFunc.ID.Bank_Query;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_id.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("GetBankInfo_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Bank_Query;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("GetBankInfo_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }

        /// <summary>
        /// Sends the id plus _ninjaIndex, under Change_Ninja. The index goes out as a decimal
        /// string, so 0 is sent as "0".
        /// </summary>
        public void SelectNinja(uint _id, byte _ninjaIndex, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(2);
                table.FuncId = (int)AssistFunc.ID.Change_Ninja;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_id.ToString(), _ninjaIndex.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("SelectNinja_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Change_Ninja;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("SelectNinja_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }
        /// <summary>
        /// Three fields: id, ninja index, sword index. Each byte is sent as its decimal string.
        /// </summary>
        public void ChangeSword(uint _id, byte _ninjaIndex, byte _swordIndex, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(3);
                table.FuncId = (int)AssistFunc.ID.Change_Sword;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                // The ninja index is sent along with the sword index, so the sword change applies
                // to the given character.
                table.AddRecord(_id.ToString(), _ninjaIndex.ToString(), _swordIndex.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("ChangeSword_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Change_Sword;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("ChangeSword_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }
        /// <summary>
        /// Uses the same id-plus-index layout as SelectNinja, under Change_Dragon.
        /// </summary>
        public void SelectDragon(uint _id, byte _dragonIndex, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(2);
                table.FuncId = (int)AssistFunc.ID.Change_Dragon;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_id.ToString(), _dragonIndex.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("SelectDragon_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Change_Dragon;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("SelectDragon_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }
        /// <summary>
        /// Uses the same layout as SelectDragon, under Change_Unlock_dragon. The two requests are
        /// told apart only by FuncId.
        /// </summary>
        public void UnlockDragon(uint _id, byte _dragonIndex, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(2);
                table.FuncId = (int)AssistFunc.ID.Change_Unlock_dragon;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_id.ToString(), _dragonIndex.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("UnlockDragon_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.Change_Unlock_dragon;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("UnlockDragon_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }

        /// <summary>
        /// Sends a single id, under TaskEveryDay_Info. As with every request here, a failure is
        /// delivered as a BadRequest table to CallbackEntry rather than thrown to the caller.
        /// </summary>
        public void GetEverydayTaskInfo(uint _id, bool isReturnRequired = true)
        {
            try
            {
                Table table = new Table();
                table.InitTable(1);
                table.FuncId = (int)AssistFunc.ID.TaskEveryDay_Info;
                table.Signal = isReturnRequired ? DataSignal.NormalWithReturn : DataSignal.Normal;

                table.AddRecord(_id.ToString());
                BeginSend(table);
            }
            catch (Exception _e)
            {
                Logger("GetEverydayTaskInfo_Exception:" + _e.Message);
                Table table = new Table();
                table.InitTable(1, true);
                table.FuncId = (int)AssistFunc.ID.TaskEveryDay_Info;
                table.Signal = DataSignal.BadRequest;
                table.SetFieldName(0, "error_info");
                table.AddRecord("GetEverydayTaskInfo_Exception:" + _e.Message);
                CallbackEntry(table);
            }
        }
        #endregion
    }
}
