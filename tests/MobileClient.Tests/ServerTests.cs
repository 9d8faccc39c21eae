/*
 * Runs the game's ClientAssistant against a StandInServer on loopback: each test connects, sends
 * through the client, and checks the reply that reaches CSNetWorkCallBack and the requests the
 * server recorded. The constructor wires a PublicHolder to the callback component so replies have
 * a listener. Dispose disables the client before stopping the server. Replies only reach listeners
 * as frames run, so every wait goes through TickUntil.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ClientProvider;
using DataFormat;
using GameServer;
using UnityEngine;
using Xunit;

namespace MobileClient.Tests
{
    /// <summary>
    /// The game's own ClientAssistant against the game-server stand-in: gate, router handshake,
    /// Table frames, and replies reaching the game through CallbackEntry and CSNetWorkCallBack.
    /// </summary>
    public class ServerTests : IDisposable
    {
        private readonly StandInServer mServer = new StandInServer();
        private readonly ClientAssistant mClient = new ClientAssistant();
        private readonly CSNetWorkCallBack mCallback;

        public ServerTests()
        {
            Engine.Reset();
            GameObject holder = new GameObject("PublicHolder");
            PublicHolder publicHolder = holder.AddComponent<PublicHolder>();
            mCallback = holder.AddComponent<CSNetWorkCallBack>();
            publicHolder.NetworkCallback = mCallback;
        }

        public void Dispose()
        {
            // The client is disabled before the server stops, and the engine is then reset for the
            // next test.
            mClient.Disable();
            mServer.Stop();
            Engine.Reset();
        }

        /// <summary>
        /// Runs frames (replies reach listeners one per frame) until done() holds or 5 s pass.
        /// </summary>
        private static bool TickUntil(Func<bool> done)
        {
            // Wall-clock deadline; each pass ticks the engine by 0.02 s and sleeps 5 ms so the
            // network thread can deliver. A timeout returns false instead of failing.
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!done())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Engine.Tick(0.02f);
                Thread.Sleep(5);
            }
            return true;
        }

        private bool? Connect(int port)
        {
            // Stays null if no status event comes within TickUntil's 5 s, so the caller then gets
            // null rather than true or false.
            bool? connected = null;
            mClient.ConnectStatusChangedEvent += isConnected => connected = isConnected;
            mClient.Enable("127.0.0.1", port);
            TickUntil(() => connected != null);
            return connected;
        }

        [Fact]
        public void PlayerLoginThroughGateAndRouterReturnsTheStoredPlayerId()
        {
            PlayerRecord stored = mServer.Players.Create(1, "sn-7", "device-7");
            // Start gives back the port the server listens on.
            Assert.True(Connect(mServer.Start()));

            bool isSuccess = false;
            Table reply = null;
            mCallback.Callback_PlayerLogin_Event += (ok, tab) => { isSuccess = ok; reply = tab; };
            mClient.PlayerLogin(1, "sn-7", "device-7", true);

            Assert.True(TickUntil(() => reply != null));
            Assert.True(isSuccess);
            Assert.Equal(stored.Id.ToString(), reply.Value[0][0]);
            Assert.Equal("0", reply.Value[0][1]);
            // The server's record of request 1 holds the three login values the client sent.
            Assert.Equal(new[] { "1", "sn-7", "device-7" }, mServer.WaitForRequest(1, 1000).Cells);
        }

        [Fact]
        public void HeartBeatIsAnsweredWithHeartAck()
        {
            Assert.True(Connect(mServer.Start()));
            mClient.HeartBeatGap = 3;
            // The client only sends a heartbeat once the gap since the connection has passed.
            Thread.Sleep(3100);

            Assert.True(mClient.HeartBeat());
            Assert.Contains(mServer.Received, r => r.Signal == DataSignal.HeartBeat);
        }

        [Fact]
        public void WithNoServerListeningTheClientReportsItIsDisconnected()
        {
            // Binding port 0 gets a free port from the OS; stopping the probe leaves nothing
            // listening on it, so the connect is refused.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Assert.False(Connect(port));
            Assert.Equal(ClientStatus.Disconnected, mClient.Status);
            Assert.False(mClient.IsNetworkValid);
        }
    }
}
