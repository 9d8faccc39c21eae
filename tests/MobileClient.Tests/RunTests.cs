using System;
using System.IO;
using GameServer;
using Launcher;
using UnityEngine;
using Xunit;

namespace MobileClient.Tests
{
    /// <summary>
    /// A run from the main menu: the play button, StartGame2 and the level the game plays
    /// (CSNinja.PlayTheGame, CSEnemyInit), what the ninja meets on the way, the score it keeps,
    /// dying and the continue, and the results FinishGame4 books.
    /// </summary>
    public class RunTests : IDisposable
    {
        private const int StartGame2 = 102;
        private const int FinishGame4 = 90;

        private readonly string mPrefs = Path.Combine(Path.GetTempPath(), "run-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        private readonly Host mHost;
        private readonly PlayerRecord mPlayer;

        public RunTests()
        {
            Engine.Reset();
            Engine.PlayerPrefsPath = mPrefs;
            mHost = Host.WithStandIn();
            // A returning guest of this device who has passed the first tutorial: the game opens on the menu.
            string device = SystemInfo.deviceUniqueIdentifier.Trim();
            mPlayer = mHost.Server.Players.Create(0, device, device);
            mPlayer.PassedTutorials.Add(0);
        }

        public void Dispose()
        {
            if (PublicHolder.Instance != null && PublicHolder.Instance.GlobalData != null)
            {
                PublicHolder.Instance.GlobalData.DisableServer();
            }
            mHost.Dispose();
            Engine.Reset();
            File.Delete(mPrefs);
        }

        private static CSGlobalData Global
        {
            get { return PublicHolder.Instance.GlobalData; }
        }

        private void StartAtMenu()
        {
            mHost.Start();
            Assert.True(mHost.FramesUntil(Host.LoadingWaits, 300));
            Tap("CSCustomerPolicy.ClickAgreePolicy");
            Assert.True(mHost.FramesUntil(() => Engine.LoadedLevel == "Game", 600));
            mHost.Frames(30);
        }

        private void Tap(string target)
        {
            string error;
            Assert.True(mHost.Tap(target, out error), error);
            mHost.Frames(1);
        }

        /// <summary>Taps play on the menu and runs until the ninja is running.</summary>
        private void PlayFromMenu()
        {
            StartAtMenu();
            Tap("CSBtnManager.ClickPlayBtn");
            Assert.True(mHost.FramesUntil(() => Global.theGameState == GameState.Gaming, 600));
        }

        /// <summary>
        /// What a collision does: the ninja's trigger meets a collider with that tag (there is no
        /// physics engine; the engine's trigger message is sent as a collision would send it).
        /// </summary>
        private static void Meet(string tag)
        {
            GameObject thing = new GameObject(tag);
            thing.tag = tag;
            BoxCollider box = thing.AddComponent<BoxCollider>();
            thing.transform.position = CSNinja.singleNinja.transform.position;
            CSNinja.singleNinja.SendMessage("OnTriggerEnter", box);
        }

        [Fact]
        public void PlayButtonStartsANormalRunWithTheServersTokenAndSpawnsTheLevel()
        {
            int energy = mPlayer.Energy;

            PlayFromMenu();
            mHost.Frames(30);

            ReceivedRequest start = mHost.Server.WaitForRequest(StartGame2, 0);
            Assert.NotNull(start);
            Assert.Equal("1", start.Records[0][2]);
            Assert.Equal(energy - 1, mPlayer.Energy);
            Assert.NotEqual(0u, mPlayer.GameToken);
            Assert.Equal(mPlayer.GameToken, Global.GameToken);
            Assert.Equal(GameMode.Normal, Global.theGameMode);
            // The level's coins (JB entries of the groups CSEnemyInit picked) are counted as they spawn.
            Assert.True(CSNinja.singleNinja.CoinTotalNum > 0);
            Assert.True(CSNinja.singleNinja.flDistance > 0);
        }

        [Fact]
        public void DeathWithNoContinueEndsTheRunAndFinishGame4BooksTheScore()
        {
            PlayFromMenu();
            mHost.Frames(60);
            uint token = mPlayer.GameToken;
            ulong coinsBefore = mPlayer.Coins;

            Meet("enemy_saw");
            Assert.True(CSNinja.singleNinja.isDying);
            // No stranger to continue with and no rank for a paid continue: the board is skipped.
            Assert.True(mHost.FramesUntil(() => mHost.Server.WaitForRequest(FinishGame4, 0) != null, 300));
            // The reply reaches OnFinishGame a frame or so later.
            mHost.Frames(30);

            ReceivedRequest finish = mHost.Server.WaitForRequest(FinishGame4, 0);
            Assert.Equal(token.ToString(), finish.Records[0][2]);
            uint score = uint.Parse(finish.Records[0][4]);
            uint coins = uint.Parse(finish.Records[0][5]);
            Assert.Equal((uint)CSNinja.singleNinja.Score_Total, score);
            Assert.True(score > 0);
            Assert.Equal(0u, mPlayer.GameToken);
            Assert.Equal(score, mPlayer.BestScore);
            Assert.Equal(coinsBefore + coins, mPlayer.Coins);
            Assert.Equal(score, Global.myBestScore);
            Assert.Equal(mPlayer.Coins, Global.Bank.Coins);

            Tap("CSNinja.ClickScoreDetail");
            CSScoreDetail detail = UnityEngine.Object.FindObjectOfType<CSScoreDetail>();
            Assert.NotNull(detail);
            Assert.Equal(score.ToString(), detail.STTotal.Text);
        }

        [Fact]
        public void DeathOffersAStrangersNinjaAndTheContinueResumesTheRun()
        {
            PlayerRecord stranger;
            lock (mHost.Server.Players.SyncRoot)
            {
                stranger = mHost.Server.Players.Create(0, "stranger", "stranger");
                stranger.NickName = "Tobi";
            }
            PlayFromMenu();
            mHost.Frames(60);
            Assert.Single(Global.ListOfContinueNinja);

            Meet("enemy_saw");
            // The continue board opens a second after the death and the game waits on it.
            Assert.True(mHost.FramesUntil(() => CSNinja.singleNinja.theContinueBoard != null, 120));
            Assert.Equal(0f, Time.timeScale);
            Assert.True(CSNinja.singleNinja.isContinuePause);
            Assert.Equal("Tobi", UnityEngine.Object.FindObjectOfType<CSContinueNinjaLogic>().STContinueFnName[0].Text);

            Tap("CSContinueNinjaLogic.ClickCtuCharacter0");
            Assert.True(mHost.FramesUntil(() => CSNinja.singleNinja.iContinueNum == 1, 60));
            mHost.Frames(30);

            Assert.False(CSNinja.singleNinja.isDying);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(GameState.Gaming, Global.theGameState);
            Assert.Null(mHost.Server.WaitForRequest(FinishGame4, 0));
        }
    }
}
