// Stand-in for the game server (not rebuilt): the gate and router listeners on loopback, and the public handle on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DataFormat;

namespace GameServer
{
    /// <summary>
    /// The game server as the client's ClientAssistant sees it: a gate that hands out the
    /// router's address, and a router that asks the handshake question and then answers
    /// DataFormat.Table requests from the per-player state. Loopback only.
    /// Start() returns the gate port; the client reaches it through CSGlobalData's
    /// ServerType.SpecialServer with mySpecialIp = "127.0.0.1" and mySpecialPort = that port.
    /// </summary>
    public class StandInServer : IDisposable
    {
        private TcpListener mGate;
        private TcpListener mRouter;
        private readonly List<RouterSession> mSessions = new List<RouterSession>();
        private readonly List<ReceivedRequest> mReceived = new List<ReceivedRequest>();
        private readonly object mSyncRoot = new object();
        private volatile bool mRunning;

        public StandInServer()
        {
            Players = new PlayerStore();
            Handlers = new RequestHandlers();
            SignInWeb = new SignInWeb(this);
        }

        public PlayerStore Players { get; private set; }

        /// <summary>Activities running on this server (ReadSystemActivity); none unless added.</summary>
        public readonly List<ActivityRecord> Activities = new List<ActivityRecord>();

        /// <summary>
        /// Limit gifts on sale (GetShopPackage): a timer gift of pre-run items until the end of the day,
        /// for jade or (unpaid) money.
        /// </summary>
        public readonly List<ShopPackageRecord> ShopPackages = new List<ShopPackageRecord>
        {
            new ShopPackageRecord
            {
                Slot = 1, EndValid = DateTime.Today.AddDays(1), OldPrice = 60, Jade = 30, CashPayType = 1, Cash = 18,
                PayKey = "giftpackage18", Items = new[] { 101, 2, 102, 2, 103, 2 }
            }
        };

        /// <summary>Accounts of the sign-in platform (SDK logins 20000/20001).</summary>
        public readonly List<SignInAccount> SignIns = new List<SignInAccount>();

        /// <summary>The sign-in platform's web side (the phone SDK's sign-in, contacts, invites), started with the server.</summary>
        public SignInWeb SignInWeb { get; private set; }

        /// <summary>The notice board (GetCurrentOnlineNoticeInfo): each entry is [notice, title].</summary>
        public readonly List<string[]> Notices = new List<string[]>();

        public RequestHandlers Handlers { get; private set; }

        /// <summary>The file the players are kept in between starts (UsePlayersFile); null keeps them in memory only.</summary>
        public string PlayersPath { get; private set; }
        public int GatePort { get; private set; }
        public int RouterPort { get; private set; }

        /// <summary>Lines about connections and requests, for a console or a test log.</summary>
        public event Action<string> Log;

        /// <summary>
        /// Starts on free loopback ports and returns the gate port.
        /// </summary>
        public int Start()
        {
            return Start(0);
        }

        /// <summary>
        /// Starts the gate on the given loopback port (0 picks a free one) and the router on a
        /// free one; returns the gate port.
        /// </summary>
        public int Start(int gatePort)
        {
            if (mRunning)
            {
                return GatePort;
            }
            mRouter = new TcpListener(IPAddress.Loopback, 0);
            mRouter.Start();
            RouterPort = ((IPEndPoint)mRouter.LocalEndpoint).Port;
            mGate = new TcpListener(IPAddress.Loopback, gatePort);
            mGate.Start();
            GatePort = ((IPEndPoint)mGate.LocalEndpoint).Port;
            mRunning = true;
            SignInWeb.Start();
            StartThread("gate", GateLoop);
            StartThread("router", RouterLoop);
            Write("gate 127.0.0.1:" + GatePort + ", router 127.0.0.1:" + RouterPort + ", sign-in platform " + SignInWeb.Url);
            return GatePort;
        }

        public void Stop()
        {
            mRunning = false;
            SignInWeb.Stop();
            try { if (mGate != null) mGate.Stop(); } catch (SocketException) { }
            try { if (mRouter != null) mRouter.Stop(); } catch (SocketException) { }
            List<RouterSession> sessions;
            lock (mSyncRoot)
            {
                sessions = new List<RouterSession>(mSessions);
                mSessions.Clear();
            }
            foreach (RouterSession s in sessions)
            {
                s.Close();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>Every table the router has read, in arrival order (heartbeats included).</summary>
        public List<ReceivedRequest> Received
        {
            get
            {
                lock (mSyncRoot)
                {
                    return new List<ReceivedRequest>(mReceived);
                }
            }
        }

        /// <summary>
        /// Waits until a request with this FuncId (other than a heartbeat) has arrived; returns the
        /// latest such request, or null on timeout.
        /// </summary>
        public ReceivedRequest WaitForRequest(int funcId, int timeoutMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            lock (mSyncRoot)
            {
                while (true)
                {
                    ReceivedRequest found = mReceived.FindLast(r => r.FuncId == funcId && r.Signal != DataSignal.HeartBeat);
                    int left = (int)(end - DateTime.Now).TotalMilliseconds;
                    if (found != null || left <= 0)
                    {
                        return found;
                    }
                    Monitor.Wait(mSyncRoot, left);
                }
            }
        }

        /// <summary>
        /// Marks the account of this sign-in type and id (created if new) as frozen: its
        /// PlayerLogin reply carries a non-zero status with the unfreeze time and the reason.
        /// </summary>
        public PlayerRecord FreezeAccount(int snType, string snId, string unfreezeTime, string reason)
        {
            lock (Players.SyncRoot)
            {
                PlayerRecord p = Players.GetOrCreate(snType, snId);
                p.IsFrozen = true;
                p.UnfreezeTime = unfreezeTime ?? string.Empty;
                p.FreezeReason = reason ?? string.Empty;
                SavePlayers();
                return p;
            }
        }

        /// <summary>
        /// Keeps the players and sign-in accounts in this file: reads it now if it is there, and
        /// writes it after every request (SavePlayers).
        /// </summary>
        public void UsePlayersFile(string path)
        {
            lock (Players.SyncRoot)
            {
                PlayersFile.Read(this, path);
                PlayersPath = path;
            }
        }

        /// <summary>Writes the players file, if there is one; the caller holds Players.SyncRoot.</summary>
        internal void SavePlayers()
        {
            if (PlayersPath == null)
            {
                return;
            }
            try
            {
                PlayersFile.Write(this, PlayersPath);
            }
            catch (IOException e)
            {
                Write("players file: " + e.Message);
            }
        }

        internal void Record(Table request)
        {
            ReceivedRequest r = new ReceivedRequest(request);
            lock (mSyncRoot)
            {
                mReceived.Add(r);
                Monitor.PulseAll(mSyncRoot);
            }
            if (r.Signal != DataSignal.HeartBeat)
            {
                Write("<- " + r);
            }
        }

        internal void Write(string line)
        {
            Action<string> log = Log;
            if (log != null)
            {
                log(line);
            }
        }

        internal void Forget(RouterSession session)
        {
            lock (mSyncRoot)
            {
                mSessions.Remove(session);
            }
        }

        private static void StartThread(string name, ThreadStart body)
        {
            Thread t = new Thread(body);
            t.IsBackground = true;
            t.Name = "GameServer." + name;
            t.Start();
        }

        /// <summary>
        /// Each gate connection gets 8 bytes: the router's IPv4 octets, then its port as a
        /// little-endian int32 (never 0, which the client takes as a stop notice); then it is closed.
        /// </summary>
        private void GateLoop()
        {
            while (mRunning)
            {
                Socket s;
                try
                {
                    s = mGate.AcceptSocket();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    byte[] info = new byte[8];
                    IPAddress.Loopback.GetAddressBytes().CopyTo(info, 0);
                    byte[] port = BitConverter.GetBytes(RouterPort);
                    if (!BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(port);
                    }
                    port.CopyTo(info, 4);
                    s.Send(info);
                    s.Shutdown(SocketShutdown.Both);
                }
                catch (SocketException e)
                {
                    Write("gate: " + e.Message);
                }
                finally
                {
                    s.Close();
                }
            }
        }

        private void RouterLoop()
        {
            while (mRunning)
            {
                Socket s;
                try
                {
                    s = mRouter.AcceptSocket();
                }
                catch (Exception)
                {
                    return;
                }
                RouterSession session = new RouterSession(this, s);
                lock (mSyncRoot)
                {
                    mSessions.Add(session);
                }
                StartThread("session", session.Run);
            }
        }
    }
}
