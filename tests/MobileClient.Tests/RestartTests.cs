/*
 * Drives the client through a Host against a server that keeps its players in a temporary file, so
 * a stop and a new start show what the server keeps. Each test instance gets its own prefs and
 * players files. The constructor resets the engine and points PlayerPrefs at the prefs file, and
 * Dispose stops everything and puts the old path back. One test plays into the tutorial, stops,
 * then starts again to land on the menu as the same player. The other seeds a record with the hint
 * on and reads it back through the settings screen.
 */
using System;
using System.IO;
using GameServer;
using Launcher;
using UnityEngine;
using Xunit;

namespace MobileClient.Tests
{
    /// <summary>
    /// The start (job 1) again later: the stand-in keeps its players in a file, so a
    /// new start of the stand-in knows the player of this device; and InitSystem gives back the
    /// energy-full hint the settings sent (8) in column 53.
    /// </summary>
    public class RestartTests : IDisposable
    {
        /// <summary>
        /// Guid-named paths keep each test instance's files apart; Dispose deletes both.
        /// </summary>
        private readonly string mPrefs = Path.Combine(Path.GetTempPath(), "restart-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        private readonly string mPlayers = Path.Combine(Path.GetTempPath(), "restart-players-" + Guid.NewGuid().ToString("N") + ".json");
        /// <summary>
        /// Field initializers run before the constructor body changes Engine.PlayerPrefsPath, so
        /// this holds the path in force before the test, for Dispose to put back.
        /// </summary>
        private readonly string mOldPrefs = Engine.PlayerPrefsPath;
        private Host mHost;

        public RestartTests()
        {
            Engine.Reset();
            Engine.PlayerPrefsPath = mPrefs;
        }

        public void Dispose()
        {
            Stop();
            Engine.PlayerPrefsPath = mOldPrefs;
            File.Delete(mPrefs);
            File.Delete(mPlayers);
        }

        private static CSGlobalData Gd
        {
            // Null until the game has made its PublicHolder, which lets Stop run from Dispose even
            // when a test ended before the game came up.
            get { return PublicHolder.Instance == null ? null : PublicHolder.Instance.GlobalData; }
        }

        /// <summary>The stand-in with its players file, as the Launcher starts it.</summary>
        private void StartStandIn()
        {
            mHost = Host.WithStandIn();
            // Both starts in a test use the same mPlayers path, so the second server reads the
            // records the first one wrote.
            mHost.Server.UsePlayersFile(mPlayers);
        }

        /// <summary>The player quits: the client closes, the stand-in stops.</summary>
        private void Stop()
        {
            // The client's connection is closed before the host is disposed, and the engine reset
            // then lets the next StartStandIn begin a fresh game.
            if (Gd != null)
            {
                Gd.DisableServer();
            }
            if (mHost != null)
            {
                mHost.Dispose();
            }
            Engine.Reset();
        }

        private void Tap(string target)
        {
            string error;
            Assert.True(mHost.Tap(target, out error), error);
            // One frame lets the tapped handler's effects run before the next check.
            mHost.Frames(1);
        }

        private bool AtTheMenu()
        {
            return Engine.LoadedLevel == "Game" && Gd.theGameState == GameState.GameMenu;
        }

        [Fact]
        public void ARestartedStandInKnowsThePlayerWhoPlayedTheTutorial()
        {
            StartStandIn();
            mHost.Start();
            Assert.True(mHost.FramesUntil(Host.LoadingWaits, 300), "the policy screen did not show");
            Tap("CSCustomerPolicy.ClickAgreePolicy");
            // A new player is sent into the tutorial, which CSNinja.Start books as passed (14).
            Assert.True(mHost.FramesUntil(() => Engine.LoadedLevel == "Game", 900), "the game scene was not reached");
            // The login made this the only record, so index 0 is this device's player.
            PlayerRecord first = mHost.Server.Players.All()[0];
            // The server's records are read under SyncRoot, since the server's own thread writes
            // them.
            Assert.True(mHost.FramesUntil(() => { lock (mHost.Server.Players.SyncRoot) return first.PassedTutorials.Contains(0); }, 300));
            uint id = Gd.myId;
            Assert.True(CSNinja.singleNinja.isFirstPlayGame);
            Stop();

            StartStandIn();
            mHost.Start();
            Assert.True(mHost.FramesUntil(AtTheMenu, 900), "the menu was not reached: " + Engine.LoadedLevel);
            // Thirty more frames let the client settle after the menu shows, before
            // isFirstPlayGame is read.
            mHost.Frames(30);
            Assert.False(CSNinja.singleNinja.isFirstPlayGame);
            Assert.Equal(GameState.GameMenu, Gd.theGameState);
            Assert.Equal(id, Gd.myId);
            // Still one record: the second login found the stored player instead of creating
            // another.
            Assert.Single(mHost.Server.Players.All());
        }

        [Fact]
        public void TheStoredEnergyHintComesBackInTheSettings()
        {
            StartStandIn();
            // The trimmed device id fills both string arguments of Create, and the record is set
            // up before Start so the login already finds the hint on.
            string device = SystemInfo.deviceUniqueIdentifier.Trim();
            lock (mHost.Server.Players.SyncRoot)
            {
                PlayerRecord player = mHost.Server.Players.Create(0, device, device);
                player.PassedTutorials.Add(0);
                player.EnergyFullHint = true;
            }
            mHost.Start();
            Assert.True(mHost.FramesUntil(Host.LoadingWaits, 300), "the policy screen did not show");
            Tap("CSCustomerPolicy.ClickAgreePolicy");
            Assert.True(mHost.FramesUntil(AtTheMenu, 900), "the menu was not reached: " + Engine.LoadedLevel);

            Tap("CSBtnManager.ClickSetting");
            CSSetting setting = null;
            Assert.True(mHost.FramesUntil(() => (setting = Host.FindLive("CSSetting") as CSSetting) != null, 60), "the settings did not open");
            mHost.Frames(2);
            Assert.Equal(1, Gd.isFanTuanRemindOn);
            Assert.True(setting.TrBtnFanTuanOff.gameObject.activeSelf);
            Assert.False(setting.TrBtnFanTuanOn.gameObject.activeSelf);
        }
    }
}
