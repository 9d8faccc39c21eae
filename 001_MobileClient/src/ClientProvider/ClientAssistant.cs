/*
 * Keeps a TCP client session to a server in stages. It connects to a NetGate endpoint, reads an
 * 8-byte router address from it and closes that socket. It then connects to the router, answers a
 * 102-byte challenge with a 26-byte DES-derived reply, and starts ongoing packet exchange on the
 * router socket. Each stage is driven by SocketAsyncEventArgs callbacks that either start the next
 * stage or free the sockets and call ChangeConnectStatus(false), which retries from the NetGate
 * until AutoReconnectLimit is passed. Outgoing tables pass through a queue drained by a background
 * send thread, which holds further sends while a reply is awaited; received packets pass through a
 * second queue handled by a callback thread.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Threading;

namespace ClientProvider
{
    public partial class ClientAssistant
    {
        #region 常量
        /// <summary>
        /// Upper bound in bytes (1 MiB) for a packed outgoing table, and the size of the send and
        /// receive body buffers; SendLogic drops anything larger.
        /// </summary>
        private const int mMaxPackageLength = 1048576;             //最大接包长度
        /// <summary>
        /// The NetGate stage is complete once exactly this many bytes have arrived; Connect2Router
        /// hands them to GetPointByByte.
        /// </summary>
        private const int mRouterInfoLength = 8;                   //Router信息长度
        /// <summary>
        /// The constructor pads or cuts the key and IV strings to 8 ASCII bytes before they are
        /// used for DES.
        /// </summary>
        private const string mStrKey = "KEY_PLACEHOLDER";          //验证协议加密Key 
        private const string mStrIV = "IV_PLACEHOLDER";            //验证协议加密初始化参数
        private const int mQuestionIntLength = 20;                 //验证长度
        /// <summary>
        /// The answer sent to the router is one leading byte plus this many bytes of ciphertext, 26
        /// bytes in all.
        /// </summary>
        private const int mAnswerBytesLength = 25;                 //答复字节长度
        #endregion

        #region 私有字段
        /// <summary>
        /// Enable only proceeds when this is Disconnected; Disable sets it first so pending
        /// callbacks stop retrying.
        /// </summary>
        private ClientStatus mStatus;                              //当前状态

        private string mIP = String.Empty;                         //IP
        private int mPort;                                         //端口
        /// <summary>
        /// Kept at 10 unless TimeoutInSeconds is given a value of 1 or more.
        /// </summary>
        private int mTimeoutInSeconds = 10;                        //连接超时时间，单位为秒
        /// <summary>
        /// Compared with mCurrentTryForReconnect in ChangeConnectStatus; with 0 the first failure
        /// already ends the session.
        /// </summary>
        private int mAutoReconnectLimit;                           //最大自动重连次数
        /// <summary>
        /// Reset to 0 by Enable and by each successful connect, and incremented on each failed
        /// attempt.
        /// </summary>
        private int mCurrentTryForReconnect;                       //当前尝试次数

        /// <summary>
        /// Reused across the NetGate connect, router-info receive, router connect and challenge
        /// stages; each stage frees it and creates a fresh instance wired to its own completion
        /// handler.
        /// </summary>
        private SocketAsyncEventArgs mConnArgs = null;             //特定的连接IO回调器
        private SocketAsyncEventArgs mRecvArgs = null;             //当前接收IO回调器
        private SocketAsyncEventArgs mSendArgs = null;             //当前发送IO回调器

        /// <summary>
        /// Built from mIP and mPort by EnableServer on every attempt.
        /// </summary>
        private IPEndPoint mNetGateEndPoint = null;                //NetGate终端信息
        private Socket mNetGateSocket = null;                      //套接字
        /// <summary>
        /// Parsed from mRouterInfoBuffer and kept after the attempt ends, which
        /// StartRecvRouterInfoFromNetGate checks on later rounds.
        /// </summary>
        private IPEndPoint mRouterEndPoint = null;                 //Router终端信息
        private Socket mRouterSocket = null;                       //套接字

        /// <summary>
        /// Heartbeat and ack packets are packed once in the constructor, so their lengths stay
        /// fixed for the object's lifetime.
        /// </summary>
        private byte[] mHeartBeat = null;                          //心跳协议
        private int mHeartBeatLength = 0;                          //心跳协议长度
        private byte[] mHeartAck = null;                           //心跳回复协议
        private int mHeartAckLength = 0;                           //心跳回复协议长度
        private byte[] mHeartAckContainer = null;                  //心跳回复包接收容器

        private byte[] mKey = null;                                //DES加密Key
        private byte[] mIV = null;                                 //DES加密初始化参数

        /// <summary>
        /// Byte 1 chooses which positions are dropped; bytes 2 to 101 carry 100 bytes, of which 80
        /// are kept.
        /// </summary>
        private byte[] mQuestionBuffer = new byte[102];            //问题缓冲区
        private byte[] mRealQuestionBuffer = new byte[80];         //问题加密实数据区
        /// <summary>
        /// Byte 0 plus mAnswerBytesLength bytes of ciphertext.
        /// </summary>
        private byte[] mAnswerBuffer = new byte[mAnswerBytesLength + 1];        //答复缓冲区
        private bool mIsTransferNormal = false;                    //通讯状态
        private object mSyncRootTransfer = new object();           //通讯状态线程锁
        /// <summary>
        /// Bytes of router info received so far on the NetGate socket, which is also the write
        /// offset into mRouterInfoBuffer.
        /// </summary>
        private int mRouterInfoReceived = 0;                       //已收到RouterInfo数量

        private byte[] mRouterInfoBuffer = new byte[mRouterInfoLength];  //用于存储Router信息的缓冲区

        /// <summary>
        /// Set when the NetGate receive is pointed at StopBuf instead of the router-info buffer;
        /// getMessageFinsh and message are then filled from the received bytes.
        /// </summary>
        public bool getMessage = false;
        public bool getMessageFinsh = false;
        public string message = null;
        byte[] StopBuf = new byte[1024];

        private UserToken mRecvToken;                              //接收句柄
        private byte[] mRecvHeadBuffer = new byte[3];              //接收包头缓冲区
        private byte[] mRecvBodyBuffer = new byte[mMaxPackageLength];   //接收包体缓冲区
        /// <summary>
        /// Holds the packed bytes of the packet being sent; StartLocalWork can send it again after
        /// a reconnect because nothing clears it in between.
        /// </summary>
        private byte[] mSendBuffer = new byte[mMaxPackageLength];       //发送缓冲区
        /// <summary>
        /// Created once and reset for each packet, carrying the length and progress of the current
        /// send.
        /// </summary>
        private UserToken mSendToken = new UserToken();            //发送句柄
        private long mSecretor = BitConverter.ToInt64(new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 }, 0);
        #endregion

        #region 事件
        public event OnConnectStatusChanged ConnectStatusChangedEvent;
        public event StopSever StopSeverEvent;
        public event LoggerDelegate LoggerEvent;
        private LoggerDelegate nx { get { return LoggerEvent; } }    //Logger()所用的日志回调
        #endregion

        #region 构造函数
        /// <summary>
        /// Prepares the DES key and IV, packs the heartbeat packets and starts the send and
        /// callback threads, which therefore wait from construction on, before any connection
        /// exists.
        /// </summary>
        public ClientAssistant()
        {
            /* 初始化验证信息 */
            mKey = Encoding.ASCII.GetBytes(mStrKey.PadRight(8, '0').Substring(0, 8));
            mIV = Encoding.ASCII.GetBytes(mStrIV.PadRight(8, '9').Substring(0, 8));
            mQuestionBuffer = new byte[102];
            mRealQuestionBuffer = new byte[80];
            mAnswerBuffer = new byte[mAnswerBytesLength + 1];

            /* 初始化心跳信息 */
            mHeartBeat = new DataFormat.Table().QuickSet(DataFormat.DataSignal.HeartBeat, 0).Pack();
            mHeartBeatLength = mHeartBeat.Length;
            mHeartAck = new DataFormat.Table().QuickSet(DataFormat.DataSignal.HeartAck, 0).Pack();
            mHeartAckLength = mHeartAck.Length;
            mHeartAckContainer = new byte[mHeartAckLength];

            /* 初始化收发模块 */
            InitSendModule();
            InitBackModule();
        }
        #endregion

        #region 状态
        /// <summary>
        /// 获取当前状态
        /// </summary>
        public ClientStatus Status
        {
            get { return mStatus; }
        }

        /// <summary>
        /// 最大重连次数
        /// </summary>
        public int AutoReconnectLimit
        {
            get { return mAutoReconnectLimit; }
            set { mAutoReconnectLimit = value; }
        }

        /// <summary>
        /// 连接超时时间，单位为秒
        /// </summary>
        public int TimeoutInSeconds
        {
            get { return mTimeoutInSeconds; }
            // Values below 1 are ignored and the previous timeout is kept.
            set { if (value >= 1) mTimeoutInSeconds = value; }
        }
        #endregion

        #region 生命周期管理
        /// <summary>
        /// 启动客户端，开始连接
        /// </summary>
        /// <param name="_ip">服务器IP</param>
        /// <param name="_port">服务器端口</param>
        /// <returns>启动结果</returns>
        public bool Enable(string _ip, int _port)
        {
            // Only a fully stopped client may start; one still trying or connected must first be
            // stopped with Disable.
            if (mStatus != ClientStatus.Disconnected)
            {
                Logger("[Warning] Server is not disconnected. You can not enable the server now!");
                return false;
            }

            mStatus = ClientStatus.TryConnect;
            // A fresh Enable gets the full reconnect allowance.
            mCurrentTryForReconnect = 0;
            mIP = _ip;
            mPort = _port;

            // Returns false only when the endpoint cannot be built; the real connect outcome
            // arrives later through ConnectStatusChangedEvent.
            return EnableServer();
        }

        /// <summary>
        /// 启动服务
        /// </summary>
        /// <returns>启动结果</returns>
        private bool EnableServer()
        {
            // Frees sockets and args left from an earlier attempt, so every retry starts from a
            // clean set of fields.
            DisableServer();

            // A bad endpoint counts as a failed attempt, so ChangeConnectStatus may call
            // EnableServer again until the limit is reached.
            if (!GetIPEndPoint(mIP, mPort, out mNetGateEndPoint))
            {
                ChangeConnectStatus(false);
                return false;
            }

            mStatus = ClientStatus.TryConnect;
            Connect2NetGate();
            return true;
        }

        /// <summary>
        /// 关闭服务
        /// </summary>
        public void Disable()
        {
            // Status is set before teardown so that callbacks failing on the closed sockets reach
            // ChangeConnectStatus, see Disconnected and return without reconnecting.
            mStatus = ClientStatus.Disconnected;
            DisableServer();
        }

        /// <summary>
        /// 实际关闭服务
        /// </summary>
        private void DisableServer()
        {
            // Releases both sockets and all three args, whatever stage the connection had reached.
            FreeSocket(ref mNetGateSocket);
            FreeSocket(ref mRouterSocket);

            FreeArgs(ref mConnArgs);
            FreeArgs(ref mRecvArgs);
            FreeArgs(ref mSendArgs);
        }
        #endregion

        #region 收发通讯状态维护
        /// <summary>
        /// 获取网络是否可用
        /// </summary>
        public bool IsNetworkValid
        {
            // True only while connected and with no request in flight: mHasSent false means a
            // packet is still being sent, and mHasBack false means a reply is still awaited.
            get { return mHasBack && mHasSent && mStatus == ClientStatus.Connected; }
        }

        /// <summary>
        /// 获取通讯异常状态
        /// </summary>
        public bool IsTransferNormal
        {
            get { return mIsTransferNormal; }
        }

        /// <summary>
        /// 通讯出现问题
        /// </summary>
        private void TransferException()
        {
            // mIsTransferNormal is written under mSyncRootTransfer both here and in
            // ChangeConnectStatus.
            lock (mSyncRootTransfer)
            {
                mIsTransferNormal = false;
            }
        }
        #endregion

        #region 连接服务器
        /// <summary>
        /// 连接状态改变
        /// </summary>
        /// <param name="isConnected"></param>
        private void ChangeConnectStatus(bool isConnected)
        {
            // After Disable no status change is applied or reported, so late socket callbacks stop
            // here.
            if (mStatus == ClientStatus.Disconnected) return;

            if (isConnected) //同传输地址并连接成功
            {
                lock (mSyncRootTransfer)
                {
                    mIsTransferNormal = true;
                }
                mCurrentTryForReconnect = 0;
                // Restarting the heartbeat clock means HeartBeat sends nothing for mHeartBeatGap
                // seconds after connecting.
                mLastHeartBeat = DateTime.Now;
                mStatus = ClientStatus.Connected;
            }
            else //连接失败或断开
            {
                // Example with AutoReconnectLimit 2: failures one and two call EnableServer again,
                // and the third sets Disconnected and raises the event with false.
                mCurrentTryForReconnect++;
                if (mCurrentTryForReconnect > mAutoReconnectLimit) //超出限制级别
                {
                    mStatus = ClientStatus.Disconnected;
                }
                else //未超出限制等级，重进
                {
                    // A retry returns before the event is raised, so subscribers hear false only
                    // once all retries are used up.
                    if (!EnableServer())
                    {
                        Logger("[Error] Fail to enable your system! Check your IP and Port, and ensure they are valid!");
                    }
                    else
                    {
                        Logger("[Info] Reconnect " + mCurrentTryForReconnect);
                    }
                    return;
                }
            }

            if (ConnectStatusChangedEvent != null)
            {
                // Listener exceptions are caught and logged so they cannot break the socket
                // callback chain.
                try
                {
                    ConnectStatusChangedEvent(isConnected);
                }
                catch (Exception ex)
                {
                    Logger("[Error] ChangeConnectStatus:" + ex.Message);
                }
            }
        }

        /// <summary>
        /// 连接到NetGate
        /// </summary>
        private void Connect2NetGate()
        {
            // IPv4 TCP only, so the NetGate endpoint must be an IPv4 address.
            mNetGateSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            mConnArgs = new SocketAsyncEventArgs();
            mConnArgs.RemoteEndPoint = mNetGateEndPoint;
            mConnArgs.AcceptSocket = mNetGateSocket;
            mConnArgs.Completed += Connect2NetGate_Complete;

            bool willRaiseEvent = true;
            try
            {
                willRaiseEvent = mNetGateSocket.ConnectAsync(mConnArgs); //连接端口
            }
            catch (Exception ex)
            {
                Logger("[Error] Connect2NetGate:" + ex.Message);

                FreeSocket(ref mNetGateSocket);
                FreeArgs(ref mConnArgs);

                ChangeConnectStatus(false);
                return;
            }

            // ConnectAsync returns false when it completed synchronously; Completed is then not
            // raised, so the result is processed here. Every async call below follows the same
            // pattern.
            if (!willRaiseEvent) ProcessConnect2NetGate(mConnArgs);
        }

        private void Connect2NetGate_Complete(object _sender, SocketAsyncEventArgs _args)
        {
            ProcessConnect2NetGate(_args);
        }

        private void ProcessConnect2NetGate(SocketAsyncEventArgs _args)
        {
            string mess = String.Empty;
            try
            {
                mConnArgs = _args;
                // Detaching the handler keeps later completions on this args instance away from
                // the connect handler.
                mConnArgs.Completed -= Connect2NetGate_Complete;

                if (mConnArgs.SocketError == SocketError.Success)
                {
                    // Router info is read from scratch on each NetGate connection.
                    mRouterInfoReceived = 0;

                    mConnArgs.AcceptSocket = null;
                    mConnArgs.RemoteEndPoint = null;
                    FreeArgs(ref mConnArgs);
                    mConnArgs = new SocketAsyncEventArgs();
                    mConnArgs.Completed += RecvRouterInfoFromNetGate_Complete;
                   
                    StartRecvRouterInfoFromNetGate();
                    return;
                }
                else
                {
                    mess = ("[Warning] ProcessConnect2NetGate: " + mConnArgs.SocketError.ToString() + "! Try Reconnect...");
                }
               
                
            }
            catch (Exception ex)
            {
                mess = ("[Error] ProcessConnect2NetGateFailure:" + ex.Message);
            }
            Logger(mess);

            FreeSocket(ref mNetGateSocket);
            FreeArgs(ref mConnArgs);

            ChangeConnectStatus(false);
        }

        private void StartRecvRouterInfoFromNetGate()
        {
            // A negative count, or a missing socket or args, means the chain is broken, and it is
            // treated as a failed attempt.
            if (mConnArgs == null || mNetGateSocket == null || mRouterInfoReceived < 0)
            {
                FreeSocket(ref mNetGateSocket);
                FreeArgs(ref mConnArgs);

                ChangeConnectStatus(false);
                return;
            }

            // Partial receives accumulate; once all 8 bytes are in, the NetGate socket is no
            // longer needed.
            if (mRouterInfoReceived >= mRouterInfoLength) //完整的Router信息
            {
                FreeSocket(ref mNetGateSocket);
                FreeArgs(ref mConnArgs);
                Connect2Router();
                return;
            }
            else
            {
                if (mRouterEndPoint != null && mRouterEndPoint.ToString() == "127.0.0.1:0")
                {
                    mConnArgs.SetBuffer(StopBuf, 0, 1024);
                    getMessage = true;
                }
                else
                {
                    // Receives only the missing bytes: after 3 of 8 bytes, the buffer offset is 3
                    // and the count is 5.
                    mConnArgs.SetBuffer(mRouterInfoBuffer, mRouterInfoReceived, mRouterInfoLength - mRouterInfoReceived); //非完整Router信息
                }
                bool willRaiseEvent = true;
                try
                {
                    willRaiseEvent = mNetGateSocket.ReceiveAsync(mConnArgs);
                }
                catch (Exception ex)
                {
                    Logger("[Error] StartRecvRouterInfoFromNetGate:" + ex.Message);

                    FreeSocket(ref mNetGateSocket);
                    FreeArgs(ref mConnArgs);

                    ChangeConnectStatus(false);
                    return;
                }

                if (!willRaiseEvent) ProcessRecvRouterInfoFromNetGate(mConnArgs);
            }
        }

        private void RecvRouterInfoFromNetGate_Complete(object _sender, SocketAsyncEventArgs _args)
        {
            ProcessRecvRouterInfoFromNetGate(_args);
        }

        private void ProcessRecvRouterInfoFromNetGate(SocketAsyncEventArgs _args)
        {
            string mess = String.Empty;
            try
            {
                // In the message case, text is decoded from StopBuf bytes 8 to 1023 (8 + 8 * 126 =
                // 1016 bytes). The finish flag is then set and the sockets are torn down, with no
                // reconnect and no status event.
                if(getMessage)
                {
                    message = Encoding.UTF8.GetString(StopBuf,8,mRouterInfoLength +  mRouterInfoLength* 126);
                    if (message!=null&&message.Length > 0)
                    {
                        getMessageFinsh = true;
                        DisableServer();
                        return;
                    }
                }
                mConnArgs = _args;
                // Zero bytes transferred means the NetGate closed the connection before the router
                // info was complete, and it is handled like an error.
                if (mConnArgs.SocketError == SocketError.Success && mConnArgs.BytesTransferred > 0)
                {
                    mRouterInfoReceived += mConnArgs.BytesTransferred;
                    if (mRouterInfoReceived >= mRouterInfoLength)
                    {
                        FreeSocket(ref mNetGateSocket);
                        FreeArgs(ref mConnArgs);
                        Connect2Router();
                        return;
                    }
                    else
                    {
                        StartRecvRouterInfoFromNetGate();
                        return;
                    }
                }
                else
                {
                    mess = ("[Warning] ProcessRecvRouterInfoFromNetGate: " + mConnArgs.SocketError.ToString() + "! Try Reconnect...");
                }
            }
            catch (Exception ex)
            {
                mess = ("[Error] ProcessRecvRouterInfoFromNetGate: " + ex.Message);
            }
            Logger(mess);

            FreeSocket(ref mNetGateSocket);
            FreeArgs(ref mConnArgs);

            ChangeConnectStatus(false);
        }

        /// <summary>
        /// 连接到路由
        /// </summary>
        private void Connect2Router()
        {
            // The 8 buffered bytes are turned into the router endpoint; if they do not form one,
            // the attempt counts as failed and the NetGate stage restarts.
            if (!GetPointByByte(mRouterInfoBuffer, out mRouterEndPoint))
            {
                Logger("[Warning] Invalid Router Info?? Try Reconnect ...");
                ChangeConnectStatus(false);
                return;
            }

            Logger("Connect 2 Router : " + mRouterEndPoint.ToString());
            
            // Any router socket left from an earlier attempt is closed before the new one is
            // created.
            FreeSocket(ref mRouterSocket);
            mRouterSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            mConnArgs = new SocketAsyncEventArgs();
            mConnArgs.RemoteEndPoint = mRouterEndPoint;
            mConnArgs.AcceptSocket = mRouterSocket;
            mConnArgs.Completed += Connect2Router_Complete;

            bool willRaiseEvent = true;
            try
            {
                willRaiseEvent = mRouterSocket.ConnectAsync(mConnArgs);
            }
            catch (Exception ex)
            {
                Logger("[Error] Connect2Router:" + ex.Message);

                FreeSocket(ref mRouterSocket);
                FreeArgs(ref mConnArgs);

                ChangeConnectStatus(false);
                return;
            }

            if (!willRaiseEvent) ProcessConnect2Router(mConnArgs);
        }

        private void Connect2Router_Complete(object _sender, SocketAsyncEventArgs _args)
        {
            ProcessConnect2Router(_args);
        }

        private void ProcessConnect2Router(SocketAsyncEventArgs _args)
        {
            string mess = String.Empty;
            try
            {
                mConnArgs = _args;
                if (mConnArgs.SocketError == SocketError.Success)
                {
                    mConnArgs.RemoteEndPoint = null;
                    mConnArgs.AcceptSocket = null;
                    FreeArgs(ref mConnArgs);
                    mConnArgs = new SocketAsyncEventArgs();
                    // Validity_Complete is the single handler for both the challenge receive and
                    // the answer send, which share this args instance.
                    mConnArgs.Completed += Validity_Complete;

                    // The token tracks how far the current receive or send has progressed through
                    // its buffer.
                    UserToken mValidityToken = new UserToken();
                    mConnArgs.UserToken = mValidityToken;

                    StartRecvValidity(mConnArgs, mValidityToken);

                    return;
                }
                else
                {
                    mess = ("[Warning] ProcessConnect2Router: " + mConnArgs.SocketError.ToString() + " ! Try Reconnect...");
                }
            }
            catch (Exception ex)
            {
                mess = ("[Error] ProcessConnect2Router: " + ex.Message);
            }
            Logger(mess);

            FreeSocket(ref mRouterSocket);
            FreeArgs(ref mConnArgs);

            ChangeConnectStatus(false);
        }

        private void Validity_Complete(object _sender, SocketAsyncEventArgs _args)
        {
            // The shared args are told apart by the operation that just completed.
            switch (_args.LastOperation)
            {
                case SocketAsyncOperation.Receive:
                    ProcessRecvValidity(_args);
                    break;
                case SocketAsyncOperation.Send:
                    ProcessSendValidity(_args);
                    break;
                default:
                    break;
            }
        }

        private void StartRecvValidity(SocketAsyncEventArgs _args, UserToken _ut)
        {
            if (_args == null || _ut == null)
            {
                Logger("[逻辑异常] 验证接收器或UserToken丢失");
                FreeSocket(ref mRouterSocket);
                FreeArgs(ref mConnArgs);
                ChangeConnectStatus(false);
                return;
            }

            bool willRaiseEvent = true;
            try
            {
                // Receives into the rest of the 102-byte question buffer, continuing from the
                // offset reached so far.
                _args.SetBuffer(mQuestionBuffer, _ut.Offset, (102 - _ut.Offset));
                willRaiseEvent = mRouterSocket.ReceiveAsync(_args);
            }
            catch (Exception ex)
            {
                Logger("[Error] 接收异常:" + ex.Message);

                FreeSocket(ref mRouterSocket);
                FreeArgs(ref mConnArgs);

                ChangeConnectStatus(false);
                return;
            }

            if (!willRaiseEvent) ProcessRecvValidity(_args);
        }

        private void ProcessRecvValidity(SocketAsyncEventArgs _args)
        {
            try
            {
                // Zero bytes means the router closed the socket.
                if (_args == null || _args.SocketError != SocketError.Success || _args.BytesTransferred <= 0)
                {
                    Logger("[通讯异常] SAEA异常");
                    FreeSocket(ref mRouterSocket);
                    FreeArgs(ref mConnArgs);
                    ChangeConnectStatus(false);
                    return;
                }

                UserToken mValidityToken = _args.UserToken as UserToken;
                if (mValidityToken == null)
                {
                    Logger("[逻辑异常] 接收器 UserToken为空");
                    FreeSocket(ref mRouterSocket);
                    FreeArgs(ref mConnArgs);
                    ChangeConnectStatus(false);
                    return;
                }

                // Receiving continues until the offset is exactly 102; an equal offset starts
                // decoding and a larger one is treated as a logic error.
                mValidityToken.OffsetBytes(_args.BytesTransferred);
                if (mValidityToken.Offset == mQuestionBuffer.Length)
                {
                    // Example: if byte 1 is 13, the mod code is 3, so positions 3, 8, 13 … 98 of
                    // the 100 payload bytes are skipped. One in five is dropped, leaving exactly
                    // 80 bytes in mRealQuestionBuffer.
                    int mModCode = mQuestionBuffer[1] % 5;//计算加密扰动参数
                    int mCount = 0;
                    for (int index = 0; index < 100; index++)//解码：去掉扰动信息
                    {
                        if (index % 5 == mModCode)
                            continue;
                        mRealQuestionBuffer[mCount] = mQuestionBuffer[index + 2];
                        mCount++;
                    }

                    // Answer byte 0 is fixed to 4; bytes 1 to 25 come from the ciphertext.
                    Buffer.SetByte(mAnswerBuffer, 0, 4);
                    using (DESCryptoServiceProvider mDcsp = new DESCryptoServiceProvider())
                    {
                        using (MemoryStream mMStream = new MemoryStream())
                        {
                            // DESCryptoServiceProvider defaults apply here (CBC mode, PKCS7
                            // padding) under mKey and mIV.
                            using (CryptoStream mStream = new CryptoStream(mMStream, mDcsp.CreateEncryptor(mKey, mIV),
                                CryptoStreamMode.Write))
                            {
                                mStream.Write(mRealQuestionBuffer, 0, 80);
                                // The memory stream is read while the CryptoStream is still open,
                                // so only ciphertext written so far counts. Beyond 25 bytes it is
                                // cut to 25; below that the rest is zero-filled, and at exactly 25
                                // the fill loop does nothing.
                                if (mMStream.Length > (mAnswerBytesLength))
                                {
                                    Buffer.BlockCopy(mMStream.GetBuffer(), 0, mAnswerBuffer, 1, mAnswerBytesLength);//最多取mAnswerBytesLength
                                }
                                else
                                {
                                    Buffer.BlockCopy(mMStream.GetBuffer(), 0, mAnswerBuffer, 1, (int)mMStream.Length);
                                    for (int i = (int)mMStream.Length; i < mAnswerBytesLength; i++)//补位
                                    {
                                        Buffer.SetByte(mAnswerBuffer, 1 + i, 0);
                                    }
                                }
                            }
                        }
                    }

                    // The offset is reset so the same token now tracks the send of mAnswerBuffer
                    // from byte 0.
                    mValidityToken.ResetOffset();
                    StartSendValidity(_args, mValidityToken);
                    return;
                }
                else if (mValidityToken.Offset > mQuestionBuffer.Length)
                {
                    Logger("[逻辑异常] 接收器UserToken为空");
                    FreeSocket(ref mRouterSocket);
                    FreeArgs(ref mConnArgs);
                    ChangeConnectStatus(false);
                    return;
                }
                else
                {
                    StartRecvValidity(_args, mValidityToken);
                    return;
                }
            }
            catch(Exception ex)
            {
                Logger("[Error] ProcessRecvValidity: " + ex.Message); 

                FreeSocket(ref mRouterSocket);
                FreeArgs(ref mConnArgs);
                ChangeConnectStatus(false);
            }
        }

        private void StartSendValidity(SocketAsyncEventArgs _args, UserToken _ut)
        {
            if (_args == null || _ut == null)
            {
                Logger("[逻辑异常] 发送器丢失");
                FreeSocket(ref mRouterSocket);
                FreeArgs(ref mConnArgs);
                ChangeConnectStatus(false);
                return;
            }

            bool willRaiseEvent = true;
            try
            {
                // Sends the rest of the 26-byte answer from the current offset, so a partial send
                // resumes where it stopped.
                _args.SetBuffer(mAnswerBuffer, _ut.Offset, (mAnswerBuffer.Length - _ut.Offset));
                willRaiseEvent = mRouterSocket.SendAsync(_args);
            }
            catch (Exception ex)
            {
                Logger("[Error] 发送验证口令异常:" + ex.Message); ;

                FreeSocket(ref mRouterSocket);
                FreeArgs(ref mConnArgs);

                ChangeConnectStatus(false);
                return;
            }

            if (!willRaiseEvent) ProcessSendValidity(_args);
        }

        private void ProcessSendValidity(SocketAsyncEventArgs _args)
        {
            try
            {
                if (_args == null || _args.SocketError != SocketError.Success || _args.BytesTransferred <= 0)
                {
                    Logger("[通讯异常] SAEA异常");
                    FreeSocket(ref mRouterSocket);
                    FreeArgs(ref mConnArgs);
                    ChangeConnectStatus(false);
                    return;
                }

                UserToken mValidityToken = _args.UserToken as UserToken;
                if (mValidityToken == null)
                {
                    Logger("[逻辑异常] 发送器UserToken为空");
                    FreeSocket(ref mRouterSocket);
                    FreeArgs(ref mConnArgs);
                    ChangeConnectStatus(false);
                    return;
                }

                mValidityToken.OffsetBytes(_args.BytesTransferred);
                // Once all 26 bytes are out, the challenge args are freed. mRouterSocket is kept
                // and becomes the data socket; StartLocalWork's result is reported as the connect
                // outcome.
                if (mValidityToken.Offset == mAnswerBuffer.Length)
                {
                    FreeArgs(ref mConnArgs);

                    ChangeConnectStatus(StartLocalWork());

                    return;
                }
                else if (mValidityToken.Offset > mAnswerBuffer.Length)
                {
                    Logger("[逻辑异常] 发送验证口令超过发送集?");
                    FreeSocket(ref mRouterSocket);
                    FreeArgs(ref mConnArgs);
                    ChangeConnectStatus(false);
                    return;
                }
                else
                {
                    StartSendValidity(_args, mValidityToken);
                    return;
                }
            }
            catch(Exception ex)
            {
                Logger("[Error] ProcessSendValidity: " + ex.Message); ;

                FreeSocket(ref mRouterSocket);
                FreeArgs(ref mConnArgs);
                ChangeConnectStatus(false);
            }
        }
        #endregion

        #region 收发功能
        /// <summary>
        /// 获取当前待发送的数据包数量
        /// </summary>
        public int SendCount
        {
            // Count is read without taking mSyncRootSend.
            get { return mQSend.Count; }
        }

        /// <summary>
        /// 获取当前待回调的数据包数量
        /// </summary>
        public int RecvCount
        {
            get { return mQRecv.Count; }
        }
        #endregion

        #region 数据收发处理
        /// <summary>
        /// 消息发送锁
        /// </summary>
        private object mSyncRootSend;
        /// <summary>
        /// 数据包发送队列
        /// </summary>
        private Queue<DataFormat.Table> mQSend;

        /// <summary>
        /// 消息回调列锁
        /// </summary>
        private object mSyncRootRecv;
        /// <summary>
        /// 数据包回调队列
        /// </summary>
        private Queue<byte[]> mQRecv;

        /// <summary>
        /// 通知操作
        /// </summary>
        private AutoResetEvent mBackEvent;
        /// <summary>
        /// 回调线程
        /// </summary>
        private Thread mCallbackThread;

        /// <summary>
        /// 发送通知
        /// </summary>
        private AutoResetEvent mSendEvent;
        /// <summary>
        /// 发送线程
        /// </summary>
        private Thread mSendThread;
        /// <summary>
        /// 心跳通知
        /// </summary>
        private AutoResetEvent mHeartBeatEvent;

        /// <summary>
        /// 初始化发送模块
        /// </summary>
        private void InitSendModule()
        {
            mSyncRootSend = new object();
            mQSend = new Queue<DataFormat.Table>();
            mSendEvent = new AutoResetEvent(false);
            mHeartBeatEvent = new AutoResetEvent(false);
            // 启动发送线程
            mSendThread = new Thread(SendLogic);
            // Background threads do not keep the process alive; these run for the object's
            // lifetime, not per connection.
            mSendThread.IsBackground = true;
            mSendThread.Name = "Send";
            mSendThread.Start();
        }

        /// <summary>
        /// 初始化回调模块
        /// </summary>
        private void InitBackModule()
        {
            mSyncRootRecv = new object();
            mQRecv = new Queue<byte[]>();
            mBackEvent = new AutoResetEvent(false);
            // 启动回调线程
            mCallbackThread = new Thread(CallbackLogic);
            mCallbackThread.IsBackground = true;
            mCallbackThread.Name = "Back";
            mCallbackThread.Start();
        }
       
        /// <summary>
        /// 启动数据收发
        /// </summary>
        private bool StartLocalWork()
        {
            try
            {
                // Data args from a previous connection are freed and replaced; receive and send
                // both complete through IO_Complete.
                FreeArgs(ref mRecvArgs);
                mRecvArgs = new SocketAsyncEventArgs();
                mRecvArgs.Completed += IO_Complete;
                
                FreeArgs(ref mSendArgs);
                mSendArgs = new SocketAsyncEventArgs();
                mSendArgs.Completed += IO_Complete;

                ClearRecvHeadBuffer();
                mRecvToken = new UserToken();
                if (mSendToken != null)
                {
                    // If the last connection dropped while a packet was going out or a reply was
                    // awaited, the packet still in mSendBuffer is sent again from offset 0 on the
                    // new socket.
                    if (!mHasBack || !mHasSent)
                    {
                        mSendToken.ResetOffset();
                        mHasSent = false;
                        StartSend();
                    }
                }
                else
                {
                    mSendToken = new UserToken();
                }
                // Set after any resend, so a reply awaited on the old connection no longer blocks
                // new sends.
                mHasBack = true;
                StartRecv();
                return true;
            }
            catch(Exception ex)
            {
                Logger("[Error] StartLocalWork:" + ex.Message);
                return false;
            }
        }
        #endregion

        #region 回调处理
        /// <summary>
        /// 准备回调
        /// </summary>
        /// <param name="_data">回调数据</param>
        private void BeginCallback(byte[] _data)
        {
            try
            {
                // Null packets are ignored; every queued packet signals the callback thread.
                if (_data == null) { return; }
                lock (mSyncRootRecv)
                {
                    mQRecv.Enqueue(_data);
                }
                mBackEvent.Set();
            }
            catch(Exception ex)
            {
                Logger("[Error] BeginCallback : " + ex.Message);
            }
        }

        /// <summary>
        /// 回调处理
        /// </summary>
        private void CallbackLogic()
        {
            while (true)
            {
                try
                {
                    // One signal drains the whole queue, so several packets queued before the
                    // thread wakes are all handled.
                    mBackEvent.WaitOne();
                    while (true)
                    {
                        byte[] mPData = null;
                        lock (mSyncRootRecv)
                        {
                            if (mQRecv.Count > 0)
                            {
                                mPData = mQRecv.Dequeue();
                            }
                            else
                            {
                                break;
                            }
                        }
                        DataFormat.Table mTable = DataFormat.Table.CreateTable(mPData);
                        // Packets that CreateTable turns into null are skipped.
                        if (mTable == null) { continue; }

                        CallbackEntry(mTable);
                    }
                }
                catch (Exception ex)
                {
                    // An exception drops only the packet being handled; the loop then returns to
                    // waiting.
                    Logger("[Warning] CallbackLogic : " + ex.Message);
                    if (mBackEvent == null)
                    {
                        mBackEvent = new AutoResetEvent(false);
                    }
                }
            }
        }
        #endregion

        #region 发送处理
        /// <summary>
        /// 是否处于Hold状态
        /// </summary>
        private bool mHasBack = true;

        /// <summary>
        /// 是否可以断定已发送
        /// </summary>
        private bool mHasSent = true;

        /// <summary>
        /// 当前处于发送状态的功能号
        /// </summary>
        private int mSendingFuncId = -1;

        /// <summary>
        /// 获取Hold状态
        /// </summary>
        public bool HasBack
        {
            get { return mHasBack; }
        }

        /// <summary>
        /// 获取已发送状态
        /// </summary>
        public bool HasSent
        {
            get { return mHasSent; }
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="_tab">数据包</param>
        private void BeginSend(DataFormat.Table _tab)
        {
            if (_tab == null) { return; }
            lock (mSyncRootSend)
            {
                mQSend.Enqueue(_tab);
            }
            mSendEvent.Set();
        }

        /// <summary>
        /// 清除所有等待发送的消息包
        /// </summary>
        public void ClearAllSendPackages()
        {
            // Also releases both hold flags, so SendLogic can send again without waiting for an
            // outstanding reply.
            lock (mSyncRootSend)
            {
                if (mQSend != null)
                {
                    mQSend.Clear();
                }
                mHasBack = true;
                mHasSent = true;
            }
        }

        /// <summary>
        /// 发送处理
        /// </summary>
        private void SendLogic()
        {
            DataFormat.Table mPTable = null;
            
            while (true)
            {
                try
                {
                    mSendEvent.WaitOne();
                    // While a packet is still going out or a reply is awaited, nothing is
                    // dequeued; queued tables wait for a later signal.
                    if (!mHasSent || !mHasBack) { continue; }

                    // Takes at most one table per pass, breaking either on an empty queue or right
                    // after a dequeue.
                    while (true)
                    {
                        lock (mSyncRootSend)
                        {
                            if (mQSend.Count > 0)
                            {
                                mPTable = mQSend.Dequeue();
                            }
                            else
                            {
                                mPTable = null;
                                break;
                            }
                        }
                        if (mPTable != null)
                        {
                            break;
                        }
                    }
                    if (mPTable == null) { continue; }

                    byte[] mPData = mPTable.Pack();
                    // Oversized or unpackable tables are dropped and logged, and the thread waits
                    // for the next signal.
                    if (mPData == null || mPData.Length > mMaxPackageLength)
                    {
                        Logger("[丢包] 请求包过长，无法发送");
                        continue;
                    }

                    mHasSent = false;
                    // Only NormalWithReturn and HeartBeat require a reply. For them, mHasBack
                    // stays false and mSendingFuncId keeps the function id until mHasBack is set
                    // again.
                    if (mPTable.Signal == DataFormat.DataSignal.NormalWithReturn || mPTable.Signal == DataFormat.DataSignal.HeartBeat)
                    {
                        mSendingFuncId = mPTable.FuncId;
                        mHasBack = false;
                    }

                    // The packed bytes are copied into the fixed send buffer; the token's Length
                    // tells the send how many of its bytes are valid.
                    Buffer.BlockCopy(mPData, 0, mSendBuffer, 0, mPData.Length);

                    if (mSendToken == null)
                    {
                        mSendToken = new UserToken();
                    }
                    else
                    {
                        mSendToken.Reset();
                    }
                    mSendToken.Length = mPData.Length;
                    mSendToken.IsReturnRequired = (mPTable.Signal == DataFormat.DataSignal.NormalWithReturn || mPTable.Signal == DataFormat.DataSignal.HeartBeat);
                    mPTable = null;
                    mPData = null;

                    StartSend();
                    
                }
                catch(Exception ex)
                {
                    Logger("[Error] SendLogic:" + ex.Message); 
                    if (mSendEvent == null)
                    {
                        mSendEvent = new AutoResetEvent(false);
                    }
                }
            }
        }
        #endregion

        #region 心跳处理
        /// <summary>
        /// 上次发送心跳的时间
        /// </summary>
        private DateTime mLastHeartBeat = DateTime.Now;
        /// <summary>
        /// 心跳间隔
        /// </summary>
        private int mHeartBeatGap = 5;

        /// <summary>
        /// 获取/设置心跳间隔
        /// </summary>
        public int HeartBeatGap
        {
            get { return mHeartBeatGap; }
            // Values below 3 are raised to 3, so setting 1 gives 3.
            set { mHeartBeatGap = (value >= 3) ? value : 3; }
        }

        /// <summary>
        /// 发送心跳，成功返回true
        /// </summary>
        public bool HeartBeat()
        {
            // Within mHeartBeatGap seconds of the last heartbeat, true is returned without
            // sending; with a gap of 5, a call 3 s after the last one returns at once.
            if (mLastHeartBeat.AddSeconds(mHeartBeatGap) > DateTime.Now)
            {
                return true;
            }
            mLastHeartBeat = DateTime.Now;
            if (mHeartBeatTimerEvent == null)
            {
                mHeartBeatTimerEvent = new AutoResetEvent(false);
            }
            // isAlive is cleared before sending and read back after a wait of at most 1000 ms. The
            // caller blocks for up to one second and gets false unless isAlive is set to true
            // during the wait.
            isAlive = false;
            BeginSend(new DataFormat.Table().QuickSet(DataFormat.DataSignal.HeartBeat, 0));
            mHeartBeatTimerEvent.WaitOne(1000, false);
            // Stamped again after the wait, so the gap counts from the end of this attempt.
            mLastHeartBeat = DateTime.Now;
            return isAlive;
        }

        /// <summary>
        /// 心跳消息收发器
        /// </summary>
        private SocketAsyncEventArgs mHeartBeatArgs = null;

        /// <summary>
        /// 心跳数据包发送句柄
        /// </summary>
        private UserToken mHeartBeatToken = null;
        /// <summary>
        /// 定时操作
        /// </summary>
        private AutoResetEvent mHeartBeatTimerEvent;
        /// <summary>
        /// 是否评估为当机状态，确定时调整状态，供心跳定时使用
        /// </summary>
        private bool isAlive = false;

        /// <summary>
        /// 心跳发送完成
        /// </summary>
        private void HB_Send_Completed(object sender, SocketAsyncEventArgs args)
        {
            // Progress is read from mHeartBeatArgs and mHeartBeatToken rather than from the args
            // passed in.
            ProcessSendHeartBeat();
        }

        /// <summary>
        /// 发送心跳数据包
        /// </summary>
        private void StartSendHeartBeat()
        {
            bool willRaiseEvent = true;
            try
            {
                // Setting the timer event ends HeartBeat's wait early, leaving isAlive false.
                if (mHeartBeatToken == null || mHeartBeatArgs == null)
                {
                    mHeartBeatTimerEvent.Set();
                    return;
                }
                // Nothing is left to send once the whole heartbeat packet has gone out.
                if (mHeartBeatToken.Offset >= mHeartBeatLength) { return; }

                // Sends the rest of the prepacked heartbeat from the token's offset.
                mHeartBeatArgs.SetBuffer(mHeartBeat, mHeartBeatToken.Offset, mHeartBeatLength - mHeartBeatToken.Offset);
                willRaiseEvent = mRouterSocket.SendAsync(mHeartBeatArgs);
            }
            catch (Exception ex)
            {
                Logger("[Error] StartSendHeartBeat: " + ex.Message);
                mHeartBeatTimerEvent.Set();
                return;
            }
            if (!willRaiseEvent)
            {
                ProcessSendHeartBeat();
            }
        }

        /// <summary>
        /// 处理心跳数据包发送过程
        /// </summary>
        private void ProcessSendHeartBeat()
        {
            try
            {
                // Any failure or zero-byte send releases the waiting HeartBeat call at once.
                if (mHeartBeatArgs == null || mHeartBeatToken == null || mHeartBeatArgs.SocketError != SocketError.Success || mHeartBeatArgs.BytesTransferred <= 0)
                {
                    mHeartBeatTimerEvent.Set();
                    return;
                }

                mHeartBeatToken.OffsetBytes(mHeartBeatArgs.BytesTransferred);
                // A partial send continues until the offset reaches mHeartBeatLength; a complete
                // send does not set the timer event.
                if (mHeartBeatToken.Offset < mHeartBeatLength)
                {
                    StartSendHeartBeat();
                }
            }
            catch (Exception ex)
            {
                Logger("[Error] ProcessSendHeartBeat: " + ex.Message);
                mHeartBeatTimerEvent.Set();
            }
        }
        #endregion
    }
}
