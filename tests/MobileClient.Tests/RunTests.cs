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
        private const int PayContinueFee = 65;

        private readonly string mPrefs = Path.Combine(Path.GetTempPath(), "run-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        private readonly Host mHost;
        private readonly PlayerRecord mPlayer;

        public RunTests()
        {
            Engine.Reset();
            Engine.PlayerPrefsPath = mPrefs;
            // The run's flags are statics the game sets as it plays; a fresh launch starts with them clear.
            CSNinja.isChangingBG = false;
            CSNinja.isOpenRush = false;
            CSNinja.isTutorialNotControl = false;
            CSNinja.isFreeMove = false;
            CSNinja.iTryTutorialNum = 0;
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
        /// The developers' build plays one group again and again, the one the group editor left in
        /// the player's prefs (CSEnemyInit.isInitSingle): the run meets what that group places.
        /// </summary>
        private void PlayingTheGroup(string group)
        {
            mHost.Scenes.EditorBuild = true;
            PlayerPrefs.SetString("TestScriptEnemy", group);
        }

        /// <summary>Coins on the ground line, where the running ninja picks them up.</summary>
        private const string GroundCoins = "coins@JB,30,-32,1;JB,20,-32,1;JB,20,-32,1;?40";

        /// <summary>A blade standing on the ground (direction 1, height 2): the running ninja runs into it.</summary>
        private const string GroundBlade = "blade@DC,40,1,2,1,0;?300";

        /// <summary>
        /// What a user watching the way ahead does: a blade or bamboo coming on the side the ninja
        /// runs on (direction 1 stands on the ground, 2 hangs under it) is dodged with a flip to the
        /// other side (a touch on the left half on the ground, on the right half under it).
        /// </summary>
        private void Dodge()
        {
            CSNinja ninja = CSNinja.singleNinja;
            float x = ninja.transform.position.x, y = ninja.transform.position.y;
            if (y != ninja.flUpYvalue && y != ninja.flDownYvalue) return;
            bool onGround = y == ninja.flUpYvalue;
            // The nearest one on this side is coming and the other side is clear further on.
            float here = Nearest(x, onGround), there = Nearest(x, !onGround);
            if (here < 150f && there > here + 60f)
            {
                mHost.Touch(Screen.width * (onGround ? 0.25f : 0.75f), Screen.height * 0.5f);
            }
        }

        /// <summary>As a user plays on: dodges, and takes the continue the board offers after a hit that kills.</summary>
        private void PlayOn()
        {
            if (CSNinja.singleNinja.theContinueBoard != null && CSNinja.singleNinja.isContinuePause)
            {
                Tap("CSContinueNinjaLogic.ClickCtuCharacter0");
                return;
            }
            Dodge();
        }

        // How far ahead the nearest blade or bamboo on that side is (direction 1 stands on the ground).
        private static float Nearest(float x, bool ground)
        {
            float nearest = float.MaxValue;
            foreach (CSEnemy_Blade blade in UnityEngine.Object.FindObjectsOfType<CSEnemy_Blade>())
                if ((blade.Direction == 1) == ground && blade.transform.position.x > x - 10f)
                    nearest = Math.Min(nearest, blade.transform.position.x - x);
            foreach (CSBamboo bamboo in UnityEngine.Object.FindObjectsOfType<CSBamboo>())
                if ((bamboo.Direction == 1) == ground && bamboo.transform.position.x > x - 10f)
                    nearest = Math.Min(nearest, bamboo.transform.position.x - x);
            return nearest;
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
            PlayingTheGroup(GroundBlade);
            // Level 160 (fame from 301100 to 304700).
            mPlayer.Fame = 302000;
            StartAtMenu();
            // Two scrolls bought on the menu; the run uses one (it takes the first blade's hit).
            BuyScroll(1);
            BuyScroll(2);
            Tap("CSBtnManager.ClickPlayBtn");
            Assert.True(mHost.FramesUntil(() => Global.theGameState == GameState.Gaming, 600));
            uint token = mPlayer.GameToken;
            ulong coinsBefore = mPlayer.Coins;

            // The ninja runs into the next blade.
            Assert.True(mHost.FramesUntil(() => CSNinja.singleNinja.isDying, 600));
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
            Assert.Equal(1, mPlayer.ItemAmount((int)TreasureName.Scroll));
            Assert.Equal(1, Global.Treasure.TreasureAmount(TreasureName.Scroll));
            Assert.True(CSNinja.singleNinja.TrFinalBoard.gameObject.activeSelf);

            Tap("CSNinja.ClickScoreDetail");
            CSScoreDetail detail = UnityEngine.Object.FindObjectOfType<CSScoreDetail>();
            Assert.NotNull(detail);
            Assert.Equal(score.ToString(), detail.STTotal.Text);
            // The level bar: 900 of the level's 3600.
            Assert.Equal("160", detail.STNinjaLve.Text);
            Assert.Equal("900/3600", detail.TrNinjaLevel.GetComponent<CSProgress>().STProgress.Text);

            // Back to the menu, which shows the coins with the run's added.
            Tap("CSBtnManager.ClickEndSceneToMenu");
            mHost.Frames(30);
            Assert.Equal(GameState.GameMenu, Global.theGameState);
            Assert.Equal(mPlayer.Coins.ToString(), CSNinja.singleNinja.STCoin.Text);
            // The one left and the one bought now.
            BuyScroll(2);
            Assert.Equal(2, mPlayer.ItemAmount((int)TreasureName.Scroll));
        }

        /// <summary>A blade hanging under the ground (direction 2), on the other side from the running ninja.</summary>
        private const string UnderBlade = "blade@DC,40,2,2,1,0;?300";

        [Fact]
        public void TheNinjaRunningOnTheGroundPassesTheBladesHangingUnderIt()
        {
            // Only the ninja's own body meets the run's things, not the menu's lists it carries
            // (the week's rank list, shown on the menu before the run, has a scroll box spanning both sides).
            PlayingTheGroup(UnderBlade);
            StartAtMenu();
            CSNinja ninja = CSNinja.singleNinja;
            Tap("CSBtnManager.UpdateRankCompetition");
            Assert.True(mHost.FramesUntil(() => ninja.SLRankList.gameObject.activeInHierarchy, 60));
            Tap("CSBtnManager.ClickPlayBtn");
            Assert.True(mHost.FramesUntil(() => Global.theGameState == GameState.Gaming, 600));
            int passed = 0;
            bool over = false;

            Assert.True(mHost.FramesUntil(() =>
            {
                bool now = Array.Exists(UnityEngine.Object.FindObjectsOfType<CSEnemy_Blade>(),
                    b => b.gameObject.activeInHierarchy && Math.Abs(b.transform.position.x - ninja.transform.position.x) < 10f);
                if (over && !now) passed++;
                over = now;
                return ninja.isDying || passed == 3;
            }, 1500));
            Assert.False(ninja.isDying);
            Assert.Equal(3, passed);
            Assert.Equal(ninja.flUpYvalue, ninja.transform.position.y);
            Assert.Equal(GameState.Gaming, Global.theGameState);
        }

        /// <summary>Buys a scroll on the menu; the game then holds the amount given.</summary>
        private void BuyScroll(int held)
        {
            Tap("CSNinja.ClickOpenItem1");
            Assert.True(mHost.FramesUntil(() => Global.Treasure.TreasureAmount(TreasureName.Scroll) == held, 60));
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
            PlayingTheGroup(GroundBlade);
            PlayFromMenu();
            mHost.Frames(60);
            Assert.Single(Global.ListOfContinueNinja);

            Assert.True(mHost.FramesUntil(() => CSNinja.singleNinja.isDying, 300));
            // The continue board opens a second after the death and the game waits on it.
            Assert.True(mHost.FramesUntil(() => CSNinja.singleNinja.theContinueBoard != null, 120));
            Assert.Equal(0f, Time.timeScale);
            Assert.True(CSNinja.singleNinja.isContinuePause);
            Assert.Equal("Tobi", UnityEngine.Object.FindObjectOfType<CSContinueNinjaLogic>().STContinueFnName[0].Text);

            ulong coinsBefore = mPlayer.Coins;
            Tap("CSContinueNinjaLogic.ClickCtuCharacter0");
            Assert.True(mHost.FramesUntil(() => CSNinja.singleNinja.iContinueNum == 1, 60));
            mHost.Frames(30);
            Assert.Equal(coinsBefore - RequestHandlers.ContinueCoins, Global.Bank.Coins);

            Assert.False(CSNinja.singleNinja.isDying);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(GameState.Gaming, Global.theGameState);
            Assert.Null(mHost.Server.WaitForRequest(FinishGame4, 0));

            // The next blade ends the run (the stranger's ninja was the one continue): the results
            // board names who carried the run on.
            Assert.True(mHost.FramesUntil(() => mHost.Server.WaitForRequest(FinishGame4, 0) != null, 900));
            mHost.Frames(30);
            Assert.True(CSNinja.singleNinja.TrFinalBoard.gameObject.activeSelf);
            Assert.Equal("Tobi", UnityEngine.Object.FindObjectOfType<CSContinueInfo>().STContinueName.Text);
            // The stranger's continue is charged on both sides.
            ulong runCoins = ulong.Parse(mHost.Server.WaitForRequest(FinishGame4, 0).Records[0][5]);
            Assert.Equal(coinsBefore + runCoins - RequestHandlers.ContinueCoins, mPlayer.Coins);
            Assert.Equal(mPlayer.Coins, Global.Bank.Coins);
        }

        [Fact]
        public void AnOwnNinjasContinueAfterAStrangersCostsTheSameJadeOnBothSidesAfterTheRun()
        {
            lock (mHost.Server.Players.SyncRoot)
            {
                mHost.Server.Players.Create(0, "stranger", "stranger");
                // The title (ZhongRen) that offers a continue by the second ninja the player holds.
                mPlayer.Title = (int)TitleName.ZhongRen;
                mPlayer.Ninjas[1].Level = 1;
            }
            ulong jade = mPlayer.Jade;
            PlayingTheGroup(GroundBlade);
            PlayFromMenu();
            for (int i = 1; i <= 2; i++)
            {
                Assert.True(mHost.FramesUntil(() => CSNinja.singleNinja.theContinueBoard != null && CSNinja.singleNinja.isContinuePause, 900));
                Tap("CSContinueNinjaLogic.ClickCtuCharacter0");
                Assert.True(mHost.FramesUntil(() => CSNinja.singleNinja.iContinueNum == i, 60));
            }
            // The client took the own ninja's continue itself, at its first price.
            Assert.Equal(jade - (ulong)RequestHandlers.ContinueJade[0], Global.Bank.Jades);
            Assert.True(mHost.FramesUntil(() => mHost.Server.WaitForRequest(FinishGame4, 0) != null, 1500));
            mHost.Frames(30);
            Assert.Equal(jade - (ulong)RequestHandlers.ContinueJade[0], mPlayer.Jade);
            Assert.Equal(mPlayer.Jade, Global.Bank.Jades);
        }

        [Fact]
        public void AContinueBoardLeftAloneCountsDownAndTheResultsAreBooked()
        {
            lock (mHost.Server.Players.SyncRoot)
            {
                mHost.Server.Players.Create(0, "stranger", "stranger");
            }
            PlayingTheGroup(GroundBlade);
            PlayFromMenu();

            Assert.True(mHost.FramesUntil(() => CSNinja.singleNinja.theContinueBoard != null, 420));
            // Ten seconds on the board, then the run ends.
            Assert.True(mHost.FramesUntil(() => mHost.Server.WaitForRequest(FinishGame4, 0) != null, 420));
            Assert.Equal(0, CSNinja.singleNinja.iContinueNum);
        }

        [Fact]
        public void TheCoinsOnTheNinjasWayAreCollectedWhileTheRunGainsDistanceAndScore()
        {
            PlayingTheGroup(GroundCoins);
            PlayFromMenu();
            mHost.Frames(30);
            CSNinja ninja = CSNinja.singleNinja;
            int picked = ninja.CoinCount;
            float coins = ninja.CoinNum;
            float distance = ninja.flDistance;
            float score = ninja.Score_Total;

            // A coin near the ninja flies to it, and its trail pays it in.
            Assert.True(mHost.FramesUntil(() => ninja.CoinNum > coins, 300));

            Assert.True(ninja.CoinCount > picked);
            Assert.True(ninja.CoinNum > coins);
            Assert.True(ninja.flDistance > distance);
            Assert.True(ninja.Score_Total > score);
        }

        [Fact]
        public void TheAutoCoinBallOnTheNinjasWayDrawsInTheCoinsAboveIt()
        {
            // A skill item of type 6 floating on the ground line, and coins hung out of the running ninja's reach.
            PlayingTheGroup("autoCoin@SK,30,-32,6,2,10,1;JB,40,100,1;JB,20,100,1;JB,20,100,1;?60");
            PlayFromMenu();
            CSNinja ninja = CSNinja.singleNinja;
            int picked = ninja.CoinCount;

            // The ninja runs into the ball: its magnet is on, and the coins above fly to the ninja.
            Assert.True(mHost.FramesUntil(() => Global.isAutoGetCoin, 300));
            Assert.True(mHost.FramesUntil(() => ninja.CoinCount > picked, 300));
        }

        [Fact]
        public void ACoinPaysAQuarterAndThirtyPointsLessDuringTheSceneChangeAndTheRunKeepsItMasked()
        {
            PlayFromMenu();
            CSNinja ninja = CSNinja.singleNinja;
            float coins = ninja.CoinNum;
            int score = (int)ninja.Score_Total;

            // What a coin trail does when it reaches the ninja.
            ninja.CoinSupplySkill(3);
            Assert.Equal(coins + 0.75f, ninja.CoinNum, 2);
            Assert.InRange((int)ninja.Score_Total - score, 89, 90);

            CSNinja.isChangingBG = true;
            try
            {
                ninja.CoinSupplySkill(1);
            }
            finally
            {
                CSNinja.isChangingBG = false;
            }
            Assert.Equal(coins + 0.83f, ninja.CoinNum, 2);

            // The run's values are held masked: floats offset by the session's float secretor, ints XORed with its int secretor.
            const System.Reflection.BindingFlags field = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            float rawCoins = (float)typeof(CSNinja).GetField("mCoinNum", field).GetValue(ninja);
            int rawCount = (int)typeof(CSNinja).GetField("mCoinTotalNum", field).GetValue(ninja);
            Assert.NotEqual(0f, Global.myfloatSecretor);
            Assert.Equal(ninja.CoinNum - Global.myfloatSecretor, rawCoins, 2);
            Assert.Equal(ninja.CoinTotalNum ^ Global.myintSecretor, rawCount);
            Assert.NotEqual(ninja.CoinTotalNum, rawCount);
        }

        [Fact]
        public void ATouchOnTheRightHalfJumpsAndOnTheLeftHalfFlipsToTheOtherSide()
        {
            PlayingTheGroup(GroundCoins);
            PlayFromMenu();
            mHost.Frames(60);
            Transform ninja = CSNinja.singleNinja.transform;
            float ground = ninja.position.y;

            Assert.Equal(CSNinja.singleNinja.flUpYvalue, ground);

            mHost.Touch(Screen.width * 0.75f, Screen.height * 0.5f);
            mHost.Frames(5);
            Assert.True(ninja.position.y > ground);
            Assert.True(mHost.FramesUntil(() => ninja.position.y == ground, 120));

            mHost.Touch(Screen.width * 0.25f, Screen.height * 0.5f);
            mHost.Frames(30);
            Assert.True(ninja.position.y < ground);
        }

        [Fact]
        public void AFullGaugeFiresTheWeaponSkillOfTheHeldSword()
        {
            PlayingTheGroup(GroundCoins);
            PlayFromMenu();
            mHost.Frames(30);
            CSNinja ninja = CSNinja.singleNinja;
            // Each collected coin charges the gauge.
            for (int i = 0; i < 100 && !Global.isSkillReady; i++)
            {
                ninja.CoinSupplySkill(1);
            }
            Assert.True(Global.isSkillReady);

            Tap("CSBtnManager.ClickWeaponAttack");
            Assert.False(Global.isSkillReady);
            Assert.True(ninja.inWeaponTime);
            // The skill intro slows the game; the default sword's skill (the blade ring) follows.
            Assert.Equal(0.1f, Time.timeScale);
            Assert.True(mHost.FramesUntil(() => UnityEngine.Object.FindObjectOfType<CSBlade_WuMingDao>() != null, 120));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void APreRunItemBoughtOnTheMenuIsUsedAtTheStartOfTheRun()
        {
            StartAtMenu();
            ulong coins = mPlayer.Coins;

            Tap("CSNinja.ClickOpenItem0");
            Assert.True(mHost.FramesUntil(() => Global.Treasure.TreasureAmount(TreasureName.OpenRush) == 1, 60));
            Assert.Equal(coins - (ulong)RequestHandlers.OpenItemPrices[0], mPlayer.Coins);
            Assert.Equal(mPlayer.Coins, Global.Bank.Coins);

            Tap("CSBtnManager.ClickPlayBtn");
            Assert.True(mHost.FramesUntil(() => Global.theGameState == GameState.Gaming, 600));
            Assert.True(CSNinja.isOpenRush);
            Assert.Equal(0, Global.Treasure.TreasureAmount(TreasureName.OpenRush));

            // The rush carries the ninja its distance and ends.
            Assert.True(mHost.FramesUntil(() => !CSNinja.isOpenRush, 1800));
            Assert.Equal(GameState.Gaming, Global.theGameState);

            // The level's horn, passed on the way, reaches the ninja once the rush's dragon has left
            // it; its countdown calls that dragon, which carries the ninja to the next scene from
            // near the track (it fell far below the run while the dragon flew in from the world's start).
            Transform ninja = CSNinja.singleNinja.transform;
            float lowest = ninja.position.y;
            Assert.True(mHost.FramesUntil(() => CSNinja.isChangingBG, 1200));
            Assert.True(mHost.FramesUntil(() => { lowest = Math.Min(lowest, ninja.position.y); return !CSNinja.isChangingBG; }, 900));
            Assert.True(lowest > CSNinja.singleNinja.flDownYvalue, "the ninja fell to " + lowest);
            Assert.Equal(GameState.Gaming, Global.theGameState);
        }

        [Fact]
        public void TheHornsCountdownRunOutCarriesTheNinjaOnItsDragonToTheNextScene()
        {
            // Another player of the stand-in, whose ninja the continue board offers.
            lock (mHost.Server.Players.SyncRoot)
            {
                mHost.Server.Players.Create(0, "stranger", "stranger");
            }
            PlayFromMenu();
            CSNinja ninja = CSNinja.singleNinja;
            // The level's horn (its "-2@300" segment), shortened to 5 of distance as a level may set it.
            CSI_horn horn = null;
            Assert.True(mHost.FramesUntil(() => (horn = UnityEngine.Object.FindObjectOfType<CSI_horn>()) != null, 300));
            horn.Distance = 5;

            // It flies into the ninja, the dragon's countdown runs out and the dragon carries the ninja off
            // (the blades and bamboos on the way are dodged, a hit that kills is continued).
            Assert.True(mHost.FramesUntil(() => { PlayOn(); return ninja.theHornCD != null; }, 600));
            Assert.True(mHost.FramesUntil(() => { PlayOn(); return CSNinja.isChangingBG; }, 600));
            Assert.True(ninja.TrDragon.gameObject.activeSelf);
            Assert.Equal(ninja.transform, ninja.TrDragon.parent);
            Assert.True(mHost.FramesUntil(() => !CSNinja.isChangingBG, 1800));
            Assert.Equal(GameState.Gaming, Global.theGameState);

            // On the new scene the run goes on at the rate it had.
            Assert.Equal(1.5f, Global.flmoveRate);
            float distance = ninja.flDistance;
            mHost.Frames(10);
            Assert.True(ninja.flDistance > distance);
        }

        /// <summary>
        /// A title exam from the school (the exam's continues are paid through the server): the
        /// player holds a second ninja and the title (ZhongRen) that offers a continue by it.
        /// </summary>
        private void DieInATitleExam(ulong jade)
        {
            mPlayer.Title = (int)TitleName.ZhongRen;
            mPlayer.Ninjas[1].Level = 1;
            mPlayer.Jade = jade;
            PlayingTheGroup(GroundBlade);
            StartAtMenu();
            Tap("CSBtnManager.ClickTutorialOnMenu");
            Assert.True(mHost.FramesUntil(() => UnityEngine.Object.FindObjectOfType<CSTitleMission>() != null, 120));
            mHost.Frames(45);
            CSGlobalData.TutorialProperty exam = Global.Tutorial.ListOfTitleMission[0];
            Array.Find(UnityEngine.Object.FindObjectsOfType<CSTitleMission>(), r => r.STTitleMissionName.Text == exam.Name).Btn_startTitleMission.Tap();
            Assert.True(mHost.FramesUntil(() => Global.theGameState == GameState.Gaming, 300));
            Assert.False(Global.Tutorial.CheckIfTutorial());

            Assert.True(mHost.FramesUntil(() => CSNinja.singleNinja.isDying, 300));
            Assert.True(mHost.FramesUntil(() => CSNinja.singleNinja.theContinueBoard != null, 120));
            Tap("CSContinueNinjaLogic.ClickCtuCharacter0");
            Assert.True(mHost.FramesUntil(() => mHost.Server.WaitForRequest(PayContinueFee, 0) != null, 60));
            mHost.Frames(10);
        }

        [Fact]
        public void AnExamContinueThatTheServerChargesGoesOn()
        {
            DieInATitleExam(20);

            Assert.Equal(GameState.Gaming, Global.theGameState);
            Assert.False(CSNinja.singleNinja.isDying);
            // The first paid continue of an exam is the second of the run, at the first jade price.
            Assert.Equal((ulong)(20 - RequestHandlers.ContinueJade[0]), mPlayer.Jade);
            Assert.Equal(mPlayer.Jade, Global.Bank.Jades);
        }

        [Fact]
        public void AnExamContinueThatTheServerRefusesKeepsTheBoardOpen()
        {
            DieInATitleExam(1);

            Assert.Equal(1UL, mPlayer.Jade);
            Assert.True(CSNinja.singleNinja.isDying);
            Assert.NotNull(CSNinja.singleNinja.theContinueBoard);
            Assert.False(CSNinja.singleNinja.isContinueForCoin);
        }

        [Fact]
        public void ASpeedRunPlaysTheSpeedLevelsAtTheirRateAndShowsHalfTheScore()
        {
            // Speed mode opens at a total best score of 500000.
            mPlayer.TotalBestScore = 600000;
            StartAtMenu();
            // The first visit shows the mode's opening screen; its button enters the mode.
            Tap("CSBtnManager.ClickWindNextBtn");
            mHost.Frames(20);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<CSUnlockSpeedMode>());
            Tap("CSUnlockSpeedMode.ClickOpenSpeedMode");
            Assert.Equal(PlayGameMode.Speed, Global.playGameMode);
            // The mode buttons hold the menu for half a second.
            mHost.Frames(20);
            Tap("CSBtnManager.ClickPlayBtn");
            Assert.True(mHost.FramesUntil(() => Global.theGameState == GameState.Gaming, 600));
            mHost.Frames(60);

            // Either speed game's first level (5 or 6) starts by setting its move rate ("-1@2.5", "-1@3").
            Assert.Contains(Global.flmoveRate, new[] { 2.5f, 3f });
            CSNinja ninja = CSNinja.singleNinja;
            Assert.True(mHost.FramesUntil(() => Time.frameCount % 5 == 1, 5));
            int shown = int.Parse(ninja.STScore.Text);
            Assert.True(shown > 0);
            // The label is set every fifth frame; the score has run on since (a pick-up adds at once).
            Assert.InRange(shown, (int)(ninja.Score_Total * 0.45f), (int)(ninja.Score_Total * 0.5f));
        }

        [Fact]
        public void APurgatoryRunCountsDownTodaysRunsOnBothSides()
        {
            mPlayer.PurgatoryLeft = 1;
            StartAtMenu();
            Assert.Equal(1, Global.purgatoryCount);
            // The first visit of the day shows the mode's entrance; its button enters the mode.
            Tap("CSBtnManager.ClickPurgatoryModeBtn");
            mHost.Frames(20);
            Tap("FristEnterPurgatoryMode.ClickSure");
            Assert.Equal(PlayGameMode.Purgatory, Global.playGameMode);
            mHost.Frames(20);
            Tap("CSBtnManager.ClickPlayBtn");
            Assert.True(mHost.FramesUntil(() => Global.theGameState == GameState.Gaming, 600));
            Assert.Equal(0, mPlayer.PurgatoryLeft);
            Assert.Equal(0, Global.purgatoryCount);
        }

        [Fact]
        public void InSwipeModeAnUpwardDragJumpsAndADoubleTapFiresTheSkill()
        {
            // The swipe control chosen in the settings.
            PlayerPrefs.SetInt("iOperationMode", 1);
            PlayingTheGroup(GroundCoins);
            PlayFromMenu();
            mHost.Frames(60);
            Transform ninja = CSNinja.singleNinja.transform;
            float ground = ninja.position.y;
            Vector2 at = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);

            mHost.Drag(at, at + new Vector2(0f, 40f));
            Assert.True(ninja.position.y > ground);

            Assert.True(mHost.FramesUntil(() => ninja.position.y == ground, 120));
            for (int i = 0; i < 100 && !Global.isSkillReady; i++)
            {
                CSNinja.singleNinja.CoinSupplySkill(1);
            }
            Assert.True(Global.isSkillReady);
            // Two touches in a row: the second, within 0.3 s of the first, is the double tap.
            mHost.Touch(at.x, at.y);
            Assert.True(Global.isSkillReady);
            mHost.Touch(at.x, at.y);
            Assert.False(Global.isSkillReady);
            Assert.True(CSNinja.singleNinja.inWeaponTime);
        }
    }
}
