using System;
using System.IO;
using System.Linq;
using GameServer;
using Launcher;
using UnityEngine;
using Xunit;

namespace MobileClient.Tests
{
    /// <summary>
    /// The tutorial and the title exams (the school, PassTutorial, PassTitleMission) and the
    /// real-time PvP match (room, the partner's state every 6 s, the result both scores decide).
    /// </summary>
    public class PvpTests : IDisposable
    {
        private const int PassTutorial = 14;
        private const int GetTitleMissionInfo = 50;
        private const int PassTitleMission = 53;
        private const int GetPvpRoomInfo = 10003;
        private const int GetOtherPlayerData = 1000;
        private const int FinishGame5 = 133;
        private const int GetRealPvpWaitingInfo = 134;
        private const int GetRealPvpResult = 137;

        private readonly string mPrefs = Path.Combine(Path.GetTempPath(), "pvp-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        private readonly Host mHost;
        private readonly PlayerRecord mPlayer;
        private int[,] mJadeWarSessions;

        public PvpTests()
        {
            Engine.Reset();
            Engine.PlayerPrefsPath = mPrefs;
            mHost = Host.WithStandIn();
            string device = SystemInfo.deviceUniqueIdentifier.Trim();
            mPlayer = mHost.Server.Players.Create(0, device, device);
        }

        public void Dispose()
        {
            if (PublicHolder.Instance != null && PublicHolder.Instance.GlobalData != null)
            {
                PublicHolder.Instance.GlobalData.DisableServer();
            }
            mHost.Dispose();
            if (mJadeWarSessions != null)
            {
                Array.Copy(mJadeWarSessions, RequestHandlers.JadeWarSessions, mJadeWarSessions.Length);
            }
            Engine.Reset();
            File.Delete(mPrefs);
        }

        private static CSGlobalData Global
        {
            get { return PublicHolder.Instance.GlobalData; }
        }

        private void StartGame()
        {
            mHost.Start();
            Assert.True(mHost.FramesUntil(Host.LoadingWaits, 300));
            Tap("CSCustomerPolicy.ClickAgreePolicy");
            Assert.True(mHost.FramesUntil(() => Engine.LoadedLevel == "Game", 600));
            mHost.Frames(2);
        }

        private void Tap(string target)
        {
            string error;
            Assert.True(mHost.Tap(target, out error), error);
            mHost.Frames(1);
        }

        /// <summary>
        /// Plays the run as a user watching it until the result shows passed: once the game shows
        /// the touch buttons, a blade or bamboo standing on the ground is jumped (a touch on the right
        /// half) as it comes within a jump's reach, and jumped again in the air (the second jump) when
        /// the ninja comes down towards one (a tall bamboo grown right behind a blade).
        /// </summary>
        private bool PlayUntilPassed(int maxFrames)
        {
            CSNinja ninja = CSNinja.singleNinja;
            bool jumpedAgain = false;
            return mHost.FramesUntil(() =>
            {
                bool onTrack = ninja.transform.position.y == ninja.flUpYvalue;
                if (onTrack) jumpedAgain = false;
                if (ninja.ObjPressRight.activeInHierarchy && (onTrack || (ninja.isDown && !jumpedAgain)) && GroundObstacleAhead(ninja) < 45f)
                {
                    jumpedAgain = !onTrack;
                    mHost.Touch(Screen.width * 0.75f, Screen.height * 0.5f);
                }
                return ninja.csTutorialHint.TrSuccess.gameObject.activeInHierarchy;
            }, maxFrames);
        }

        // How far ahead of the ninja's box the nearest blade or bamboo on its track begins (those
        // hanging under the ground stay below its feet on the track).
        private static float GroundObstacleAhead(CSNinja ninja)
        {
            Bounds me = ninja.GetComponentInChildren<Collider>().bounds;
            float front = me.center.x + me.size.x / 2f, feet = me.center.y - me.size.y / 2f - (ninja.transform.position.y - ninja.flUpYvalue), ahead = float.MaxValue;
            foreach (Collider it in UnityEngine.Object.FindObjectsOfType<Collider>())
            {
                Bounds b = it.bounds;
                if (it.enabled && it.gameObject.activeInHierarchy && (it.tag.Contains("blade") || it.tag.Contains("grandBam"))
                    && b.center.y + b.size.y / 2f > feet && b.center.x + b.size.x / 2f >= front)
                    ahead = Math.Min(ahead, b.center.x - b.size.x / 2f - front);
            }
            return ahead;
        }

        /// <summary>A finger on that object's button, found by its path as the Launcher's `press` does.</summary>
        private void Press(Component button)
        {
            string error;
            Assert.True(mHost.Press(Host.PathOf(button.transform), out error), error);
            mHost.Frames(1);
        }

        [Fact]
        public void ANewPlayerRunsTheFirstTutorialAndItsPassIsBooked()
        {
            StartGame();
            // No tutorial passed: the game goes straight into the first tutorial's run.
            Assert.True(mHost.FramesUntil(() => Global.theGameState == GameState.Gaming, 300));
            Assert.Equal(GameMode.Tutorial, Global.theGameMode);
            CSNinja ninja = CSNinja.singleNinja;
            Assert.Equal(0, ninja.SelectedTP.Index);
            Assert.True(ninja.isFirstPlayGame);

            // The ninja runs into the level's last hint mark (CSNinja.CheckTutorialHint, case 9), which shows the result: passed.
            Assert.True(mHost.FramesUntil(() => UnityEngine.Object.FindObjectOfType<CSFirstPassTutorial>() != null, 1800));
            Tap("CSFirstPassTutorial.ClickFinishFirstTutorial");
            Assert.True(mHost.FramesUntil(() => Global.theGameState == GameState.GameMenu, 300));

            ReceivedRequest pass = mHost.Server.Received.FindLast(r => r.FuncId == PassTutorial && r.Signal == DataFormat.DataSignal.NeedAck);
            Assert.NotNull(pass);
            Assert.Equal("0", pass.Cells[1]);
            Assert.Contains(0, mPlayer.PassedTutorials);
            Assert.Equal(TutorialState.Passed, Global.Tutorial.ListOfTutorials[0].State);
            Assert.Null(UnityEngine.Object.FindObjectOfType<CSFirstPassTutorial>());
            // The pass booked the tutorial's jade and fame (the level data's first tutorial) and made a ninja student.
            Assert.Equal(20u, mPlayer.Fame);
            Assert.Equal((int)TitleName.RenSheng, mPlayer.Title);
        }

        /// <summary>
        /// A returning player who passed the first tutorial (a ninja student with its fame) opens
        /// the school and starts the second tutorial from its row; the ninja meets the level's
        /// last hint mark, the bonus is claimed (PassTutorial) and the stand-in books the
        /// tutorial's fame and jade: level 5 reached, the student is a XiaRen.
        /// </summary>
        [Fact]
        public void TheSecondTutorialFromTheSchoolMakesTheStudentAXiaRen()
        {
            mPlayer.PassedTutorials.Add(0);
            mPlayer.UnlockedTutorials.Add(1);
            mPlayer.Fame = 20;
            mPlayer.Title = (int)TitleName.RenSheng;
            ulong jade = mPlayer.Jade;
            StartGame();
            mHost.Frames(30);
            Tap("CSBtnManager.ClickTutorialOnMenu");
            Assert.True(mHost.FramesUntil(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<CSTutorialUnit>(), r => r.iTutorialIndex == 1), 120));
            mHost.Frames(45);
            Press(Array.Find(UnityEngine.Object.FindObjectsOfType<CSTutorialUnit>(), r => r.iTutorialIndex == 1).btnStartTutorial);
            Assert.True(mHost.FramesUntil(() => Global.theGameState == GameState.Gaming, 300));
            Assert.Equal(1, CSNinja.singleNinja.SelectedTP.Index);

            // The level's hint gives the ninja to the player (both touch buttons show); the ninja
            // jumps the blade, meets the last hint mark and the result shows passed; the bonus is claimed.
            Assert.False(CSNinja.singleNinja.csTutorialHint.TrSuccess.gameObject.activeInHierarchy);
            Assert.True(PlayUntilPassed(1800));
            Press(CSNinja.singleNinja.csTutorialHint.TrSuccess.GetComponentInChildren<UIButton>());
            Assert.True(mHost.FramesUntil(() => Global.Tutorial.ListOfTutorials[1].State == TutorialState.Passed, 300));

            Assert.Equal("1", mHost.Server.WaitForRequest(PassTutorial, 0).Cells[1]);
            Assert.Equal(60u, mPlayer.Fame);
            Assert.Equal(jade + 10, mPlayer.Jade);
            Assert.Equal((int)TitleName.XiaRen, mPlayer.Title);
        }

        /// <summary>Leaving the school shows the menu again with the player's title.</summary>
        [Fact]
        public void LeavingTheSchoolShowsTheMenuWithTheTitle()
        {
            mPlayer.PassedTutorials.Add(0);
            mPlayer.Title = (int)TitleName.RenSheng;
            StartGame();
            mHost.Frames(30);
            Tap("CSBtnManager.ClickTutorialOnMenu");
            Assert.True(mHost.FramesUntil(() => CSBtnManager.singleBtnManager.theSchool != null, 120));
            mHost.Frames(45);
            Tap("CSBtnManager.ClickSchoolBackToMenu");

            Assert.Equal(GameMode.Normal, Global.theGameMode);
            Assert.True(CSBtnManager.singleBtnManager.TrMenu_1D.parent.gameObject.activeSelf);
            Assert.Equal("1", CSNinja.singleNinja.TrMenuTitle.GetComponent<UnityEngine.UI.Image>().sprite.name);
        }

        /// <summary>
        /// A returning player who passed the first two tutorials, as the stand-in keeps him (their
        /// fame, the title XiaRen they gave, which opens the first title exam); the exams are not
        /// set up yet (the login tells the client so).
        /// </summary>
        private void GiveFirstTitleExam()
        {
            mPlayer.PassedTutorials.Add(0);
            mPlayer.PassedTutorials.Add(1);
            mPlayer.Fame = 60;
            mPlayer.Title = (int)TitleName.XiaRen;
        }

        /// <summary>Opens the school from the menu and starts the first title exam from its row.</summary>
        private CSGlobalData.TutorialProperty StartFirstTitleExam()
        {
            StartGame();
            mHost.Frames(30);
            Tap("CSBtnManager.ClickTutorialOnMenu");
            Assert.True(mHost.FramesUntil(() => UnityEngine.Object.FindObjectOfType<CSTitleMission>() != null, 120));
            Assert.NotNull(mHost.Server.WaitForRequest(GetTitleMissionInfo, 0));
            Assert.True(Global.Tutorial.IsTitleMissionInit);
            // No exams on the server yet: the client sets them up, one variant of the first exam given (odd tag).
            Assert.Equal(1, mPlayer.TitleMissions[0] % 2);
            Assert.Equal(0, mPlayer.TitleMissions[1]);
            CSGlobalData.TutorialProperty exam = Global.Tutorial.ListOfTitleMission[0];
            Assert.Equal(TutorialState.NotPassed, exam.State);
            Assert.Equal(GameMode.Tutorial, Global.theGameMode);

            // The menu's buttons wait a second after the school opens; the exam's row shows its name.
            mHost.Frames(45);
            CSTitleMission row = Array.Find(UnityEngine.Object.FindObjectsOfType<CSTitleMission>(), r => r.STTitleMissionName.Text == exam.Name);
            Press(row.Btn_startTitleMission);
            Assert.True(mHost.FramesUntil(() => Global.theGameState == GameState.Gaming, 300));
            Assert.Same(exam, CSNinja.singleNinja.SelectedTP);
            mHost.Frames(30);
            return exam;
        }

        [Fact]
        public void APassedTitleExamIsBookedByTheServerAndShownPassed()
        {
            GiveFirstTitleExam();
            CSGlobalData.TutorialProperty exam = StartFirstTitleExam();

            // The ninja, jumping what stands on its way, runs into the level's last hint mark, which
            // shows the result: passed; the bonus is claimed.
            Assert.False(CSNinja.singleNinja.csTutorialHint.TrSuccess.gameObject.activeInHierarchy);
            Assert.True(PlayUntilPassed(2400));
            // The pass panel shows the exam's fish and iron hammers.
            CSTutorialHint hint = CSNinja.singleNinja.csTutorialHint;
            int fish = int.Parse(hint.STBonusOfFame.Text.Substring(1)), hammers = int.Parse(hint.STBonusOfJade.Text.Substring(1));
            uint fame = mPlayer.Fame;
            Press(hint.TrSuccess.GetComponentInChildren<UIButton>());
            Assert.True(mHost.FramesUntil(() => exam.State == TutorialState.Passed, 300));

            ReceivedRequest pass = mHost.Server.WaitForRequest(PassTitleMission, 0);
            Assert.Equal("1", pass.Cells[1]);
            Assert.Equal(0, mPlayer.TitleMissions[0] % 2);
            // Booked on both sides: the fame of the exam's row, and what the panel showed.
            Assert.Equal(fame + (uint)exam.BonusOfFame, mPlayer.Fame);
            Assert.Equal(mPlayer.Fame, Global.Title.Fame);
            Assert.Equal(hammers, mPlayer.ItemAmount((int)TreasureName.Hammer_Iron));
            Assert.Equal(hammers, Global.Treasure.TreasureAmount(TreasureName.Hammer_Iron));
            Assert.Equal((ulong)fish, mPlayer.Fish);
            Assert.Equal(fish, Global.Treasure.TreasureAmount(TreasureName.Fish));
            // Back in the school.
            mHost.Frames(30);
            Assert.NotNull(CSBtnManager.singleBtnManager.theSchool);
            Assert.True(CSBtnManager.singleBtnManager.theSchool.activeInHierarchy);
        }

        [Fact]
        public void AnExamAlreadyPassedElsewhereIsReadAgainFromTheServer()
        {
            GiveFirstTitleExam();
            CSGlobalData.TutorialProperty exam = StartFirstTitleExam();
            Assert.True(PlayUntilPassed(2400));
            // Meanwhile the exam was passed on another device: the server's tag is even.
            byte passed = (byte)(mPlayer.TitleMissions[0] + 1);
            mPlayer.TitleMissions[0] = passed;
            int asked = mHost.Server.Received.FindAll(r => r.FuncId == GetTitleMissionInfo).Count;

            Press(CSNinja.singleNinja.csTutorialHint.TrSuccess.GetComponentInChildren<UIButton>());
            Assert.True(mHost.FramesUntil(() => exam.State == TutorialState.Passed, 300));

            // The claim is refused (-2): the exams are read again from the server and show it passed.
            Assert.Equal(passed, mPlayer.TitleMissions[0]);
            Assert.Equal(asked + 1, mHost.Server.Received.FindAll(r => r.FuncId == GetTitleMissionInfo).Count);
        }

        [Fact]
        public void AFailedTitleExamBooksNothing()
        {
            GiveFirstTitleExam();
            CSGlobalData.TutorialProperty exam = StartFirstTitleExam();

            // The ninja takes the side of the track of the first obstacle (flipped under the ground for
            // one hanging there), runs into it and dies. The level's end mark keeps coming at the dead
            // ninja (set here just ahead of it, where the level brings it when its last blade kills the
            // ninja) and gives it no pass.
            CSNinja ninja = CSNinja.singleNinja;
            CSTutorialHint hint = ninja.csTutorialHint;
            bool flipped = false;
            Assert.True(mHost.FramesUntil(() =>
            {
                Collider next = UnityEngine.Object.FindObjectsOfType<Collider>().Where(c => c.enabled && c.tag != null && (c.tag.Contains("blade") || c.tag.Contains("grandBam")) && c.bounds.center.x > ninja.transform.position.x).OrderBy(c => c.bounds.center.x).FirstOrDefault();
                if (!flipped && next != null && next.bounds.center.y < -55f && ninja.transform.position.y == ninja.flUpYvalue) { flipped = true; mHost.Touch(Screen.width * 0.25f, Screen.height * 0.5f); }
                return ninja.isDying;
            }, 600));
            Transform end = Array.Find(UnityEngine.Object.FindObjectsOfType<CSEndObject>(), e => e.CompareTag("tutorialHint")).transform;
            end.position = new Vector3(ninja.transform.position.x + 30f, end.position.y, end.position.z);
            bool passShown = false;
            Assert.True(mHost.FramesUntil(() => (passShown |= hint.TrSuccess.gameObject.activeInHierarchy) || hint.TrFail.gameObject.activeInHierarchy, 300));
            mHost.Frames(30);

            Assert.False(passShown);
            Assert.True(hint.TrFail.gameObject.activeInHierarchy);
            Assert.Equal(TutorialState.NotPassed, exam.State);
            Assert.Null(mHost.Server.WaitForRequest(PassTitleMission, 0));
            Assert.Equal(1, mPlayer.TitleMissions[0] % 2);
        }

        /// <summary>Another stored player, with the title given (each title step adds health).</summary>
        private PlayerRecord AddRival(int title)
        {
            lock (mHost.Server.Players.SyncRoot)
            {
                PlayerRecord rival = mHost.Server.Players.Create(0, "rival-device", "rival-device");
                rival.NickName = "Kage";
                rival.Title = title;
                return rival;
            }
        }

        /// <summary>The stand-in's jade war is open all day for this test (put back in Dispose).</summary>
        private void OpenJadeWarAllDay()
        {
            mJadeWarSessions = (int[,])RequestHandlers.JadeWarSessions.Clone();
            RequestHandlers.JadeWarSessions[0, 0] = 0;
            RequestHandlers.JadeWarSessions[0, 1] = 24;
        }

        /// <summary>The stand-in's jade war is closed all day for this test, so the coin entry costs coins at any hour (put back in Dispose).</summary>
        private void CloseJadeWarAllDay()
        {
            mJadeWarSessions = (int[,])RequestHandlers.JadeWarSessions.Clone();
            Array.Clear(RequestHandlers.JadeWarSessions, 0, RequestHandlers.JadeWarSessions.Length);
        }

        /// <summary>From the menu: the ninja wars, the jade entry, play; runs until the race is on.</summary>
        private void EnterJadeMatch()
        {
            // The developers' build plays one group, coins on the ground: nothing on the way hits,
            // so the race lasts the ninja's health.
            mHost.Scenes.EditorBuild = true;
            PlayerPrefs.SetString("TestScriptEnemy", "coins@JB,30,-32,1;JB,20,-32,1;JB,20,-32,1;?40");
            StartGame();
            mHost.Frames(30);
            Tap("CSBtnManager.ClickNinjaWars");
            Assert.True(mHost.FramesUntil(() => UnityEngine.Object.FindObjectOfType<CSNinjaWarsInterface>() != null, 300));
            mHost.Frames(30);
            Tap("CSNinjaWarsInterface.ClickJadeEntry");
            Assert.Equal(GameMode.RealTimePVP, Global.theGameMode);
            mHost.Frames(30);
            Tap("CSBtnManager.ClickPlayBtn");
            // The lobby's match panel shows while the room is made.
            Assert.True(mHost.FramesUntil(() => UnityEngine.Object.FindObjectOfType<MatchUI>() != null, 300));
            Assert.True(mHost.FramesUntil(() => Global.theGameState == GameState.Gaming, 600));
        }

        /// <summary>Runs until the ninja's health is out, lets him fall, and waits for the end screen's first ask.</summary>
        private void RunOutAndFall()
        {
            // Health runs out at 1 a second.
            Assert.True(mHost.FramesUntil(() => CSNinja.singleNinja.isDying, 1200));
            // The dead ninja falls (gravity) below the screen: the race is over for him.
            Assert.True(mHost.FramesUntil(() => mHost.Server.WaitForRequest(FinishGame5, 0) != null, 600));
            Assert.True(mHost.FramesUntil(() => mHost.Server.WaitForRequest(GetRealPvpWaitingInfo, 0) != null, 300));
            mHost.Frames(30);
        }

        private static string EndScreenResult()
        {
            NinjaPvpEnd end = UnityEngine.Object.FindObjectOfType<NinjaPvpEnd>();
            return end.transform.Find("ResultImage").GetComponent<UnityEngine.UI.Image>().sprite.name;
        }

        [Fact]
        public void AJadeEntryMatchesARoomRacesTheStoredRivalAndFinishesFirst()
        {
            // A returning player with a title (more health than a fresh ninja) and another stored player.
            mPlayer.PassedTutorials.Add(0);
            mPlayer.Title = 1;
            PlayerRecord rival = AddRival(0);
            OpenJadeWarAllDay();
            ulong jade = mPlayer.Jade;
            EnterJadeMatch();

            // The entry was paid at the game's jade price (StartGame2 of a real-time race).
            Assert.Equal(jade - (ulong)SystemEnv.GetInstance().GetManager<TableManager>().GetTable<MobileClient.PvpCostTable>().GetRecordByIndex(1).con_num, mPlayer.Jade);
            Assert.Equal(mPlayer.Jade, Global.Bank.Jades);

            // The room: the player, the rival, two machines; the lobby has played and the race is on.
            ReceivedRequest ask = mHost.Server.WaitForRequest(GetPvpRoomInfo, 0);
            Assert.Equal(new[] { mPlayer.Id.ToString(), "1", "2", "0" }, ask.Cells);
            PvpRoom room = mHost.Server.Handlers.PvpRooms[0];
            Assert.Equal(room.Id, CSBtnManager.singleBtnManager.realTimePVPController.roomID);
            Assert.Equal(3, Global.playerMap.Count);
            Assert.False(Global.playerMap[rival.Id].isMachine);
            PvpSeat rivalSeat = room.Seats.Find(s => s.Id == rival.Id);
            PvpSeat mine = room.Seats.Find(s => s.Id == mPlayer.Id);

            // Every 6 s the player reports his health and the rival runs on to the report's time
            // (read once the stand-in has answered every report sent).
            Assert.True(mHost.FramesUntil(() => CSNinja.singleNinja.isDying, 1200));
            int reports = 0;
            float raceTime = 0f;
            Assert.True(mHost.FramesUntil(() =>
            {
                lock (mHost.Server.Players.SyncRoot)
                {
                    reports = mHost.Server.Received.FindAll(r => r.FuncId == GetOtherPlayerData).Count;
                    raceTime = rivalSeat.RaceTime;
                    return mine.Reports == reports;
                }
            }, 30));
            Assert.True(reports >= 4);
            Assert.Equal((reports - 1) * RequestHandlers.PvpReportSeconds, (int)raceTime);
            RunOutAndFall();

            // The rival ran out of health (he lasted its seconds); the player lasted longest (his
            // title's health): first of the four, and the end screen shows the race over.
            ReceivedRequest finish = mHost.Server.WaitForRequest(FinishGame5, 0);
            Assert.True(rivalSeat.Finished);
            Assert.Equal((int)rivalSeat.MaxHp, rivalSeat.Time);
            Assert.Equal(finish.Records[0][112], mine.Time.ToString());
            Assert.True(mine.Time > rivalSeat.Time);
            Assert.Equal(1, mine.Rank);
            Assert.Equal("End", EndScreenResult());
            NinjaPvpEnd end = UnityEngine.Object.FindObjectOfType<NinjaPvpEnd>();
            Assert.NotNull(Array.Find(end.GetComponentsInChildren<RealPvpRoleInfo>(true), r => r.PlayerId == mPlayer.Id));

            // Leaving the end screen opens the result, which collects the winner's cups, fish and hammer.
            Press(end.transform.Find("ExitBtn"));
            Assert.True(mHost.FramesUntil(() => mHost.Server.WaitForRequest(GetRealPvpResult, 0) != null, 300));
            mHost.Frames(30);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<NinjaPVPResult>());
            Assert.Equal((ulong)RequestHandlers.PvpRankCups[0], mPlayer.Cups);
            Assert.Equal((ulong)RequestHandlers.PvpRankFish[0], mPlayer.Fish);
            Assert.Equal(1, mPlayer.ItemAmount((int)TreasureName.Hammer_Iron));
            Assert.Equal(mPlayer.Cups, Global.Bank.Cups);
        }

        /// <summary>The ninja wars from the menu (their domain status and the player's domains asked).</summary>
        private CSNinjaWarsInterface OpenNinjaWars()
        {
            StartGame();
            mHost.Frames(30);
            Tap("CSBtnManager.ClickNinjaWars");
            Assert.True(mHost.FramesUntil(() => UnityEngine.Object.FindObjectOfType<CSNinjaWarsInterface>() != null, 300));
            mHost.Frames(30);
            return UnityEngine.Object.FindObjectOfType<CSNinjaWarsInterface>();
        }

        /// <summary>
        /// A player with no domain yet takes the one for the unlocated (GetMarsInfo 128), which the
        /// game sets (SetPlayerDomainInfo 83) and then shows its city's rank list (84).
        /// </summary>
        [Fact]
        public void AnUnlocatedPlayerTakesTheMarsDomainAndSeesItsRankList()
        {
            mPlayer.PassedTutorials.Add(0);
            OpenNinjaWars();
            Tap("CSNinjaWarsInterface.ClickToMars");
            Assert.True(mHost.FramesUntil(() => mHost.Server.WaitForRequest(84, 0) != null, 120));

            Assert.NotNull(mHost.Server.WaitForRequest(128, 0));
            Assert.Equal(RequestHandlers.MarsDomain, mPlayer.DomainNames);
            Assert.Equal("火星省", Global.DoSystem.SecondName);
            mHost.Frames(10);
            Assert.Equal(mPlayer.Id, Global.DoSystem.ListOfThirdDomain[0].ID);
        }

        /// <summary>
        /// A phone whose location service knows where it is: locating asks it, the game sets that
        /// place as the player's domain (SetPlayerDomainInfo 83) and shows its city's rank list (84).
        /// </summary>
        [Fact]
        public void ALocatedPlayerTakesThePlacesDomainAndSeesItsRankList()
        {
            mPlayer.PassedTutorials.Add(0);
            mHost.Location.Place = "Zhejiang|Hangzhou|Xihu";
            OpenNinjaWars();
            Tap("CSNinjaWarsInterface.ClickLocate");
            Assert.True(mHost.FramesUntil(() => mHost.Server.WaitForRequest(84, 0) != null, 120), "no rank list was asked");

            Assert.Equal(mHost.Location.Place, string.Join("|", mHost.Server.WaitForRequest(83, 0).Cells, 2, 3));
            Assert.Equal("Hangzhou", mPlayer.DomainNames[2]);
            mHost.Frames(10);
            Assert.Equal(mPlayer.Id, Global.DoSystem.ListOfThirdDomain[0].ID);
        }

        /// <summary>The best ninjas of the whole country (GetBestPlayers 86) fill the country list, most cups first.</summary>
        [Fact]
        public void TheCountrysBestNinjasAreListed()
        {
            mPlayer.PassedTutorials.Add(0);
            mPlayer.Cups = 3;
            AddRival(0).Cups = 9;
            lock (mHost.Server.Players.SyncRoot)
            {
                mHost.Server.Players.Create(0, "third-device", "third-device").Cups = 1;
            }
            CSNinjaWarsInterface wars = OpenNinjaWars();
            Tap("CSNinjaWarsInterface.ClickGetLastNinjaKing");
            Assert.True(mHost.FramesUntil(() => wars.TrCountryBest.gameObject.activeInHierarchy && wars.SLCountryBest.GetComponentsInChildren<CSFriend_CountryBest>().Length > 0, 120));

            // The first (the rival, most cups) is the banner's ninja king; the list holds the rest.
            Assert.NotNull(mHost.Server.WaitForRequest(86, 0));
            Assert.Equal(9u, Global.DoSystem.No1Player.Cup);
            Assert.Equal(2, Global.DoSystem.ListOfCountryRank.Count);
            Assert.Equal(mPlayer.Id, Global.DoSystem.ListOfCountryRank[0].ID);
            // Another player's row shows his title and cups.
            Assert.Contains(wars.SLCountryBest.GetComponentsInChildren<CSFriend_CountryBest>(), r => r.STCup.Text == "1");
        }

        /// <summary>
        /// From the menu: the ninja wars, the coin entry, the classic mode, play. The developers'
        /// build plays one group, a blade standing on the ground: the run ends on it, whatever the
        /// level's random groups would have done.
        /// </summary>
        private void EnterCoinMatchOnTheBlade()
        {
            mHost.Scenes.EditorBuild = true;
            PlayerPrefs.SetString("TestScriptEnemy", "blade@DC,40,1,2,1,0;?300");
            OpenNinjaWars();
            Tap("CSNinjaWarsInterface.ClickCoinEntry");
            mHost.Frames(20);
            Tap("CSNinjaWarsChoose.ClickClassicMode");
            mHost.Frames(20);
            Tap("CSBtnManager.ClickPlayBtnEntry");
        }

        /// <summary>The ninja runs into the blade, the continue is skipped; returns the run's end (FinishGame4) as the stand-in read it.</summary>
        private ReceivedRequest RunIntoTheBladeAndEnd()
        {
            Assert.True(mHost.FramesUntil(() => UnityEngine.Object.FindObjectOfType<CSContinueNinjaLogic>() != null, 1800));
            Tap("CSContinueNinjaLogic.ClickSkipBtn");
            Assert.True(mHost.FramesUntil(() => mHost.Server.WaitForRequest(90, 0) != null, 300));
            return mHost.Server.WaitForRequest(90, 0);
        }

        /// <summary>
        /// A coin match against the other stored player, played to its end: the entry paid, the
        /// match screen shows him, the run (the ninja does not dodge: hit, the continue skipped)
        /// books its end with the match's id (FinishGame4), which ends the match against his
        /// recorded run; back at the menu the war's end screen asks for the match (GetOnePvpWaitingInfo),
        /// bills the win (MakeBillOfPvp) and the war result shows it with both runs' distances; its
        /// accept opens the ninja wars.
        /// </summary>
        [Fact]
        public void ACoinMatchIsPlayedToItsEndAndTheWinIsPaid()
        {
            mPlayer.PassedTutorials.Add(0);
            // His recorded run went 25 m.
            AddRival(0).BestRunDistance = 25;
            CloseJadeWarAllDay();
            EnterCoinMatchOnTheBlade();
            Assert.True(mHost.FramesUntil(() => UnityEngine.Object.FindObjectOfType<CSNinjaWars>() != null && UnityEngine.Object.FindObjectOfType<CSNinjaWars>().CoNickName.Text == "Kage", 300));
            RequestHandlers.NinjaWarMatch match = mHost.Server.Handlers.NinjaWarMatches[0];
            Assert.Equal(0UL, mPlayer.Coins);
            Tap("CSNinjaWars.ClickAcceptBtn");
            Assert.True(mHost.FramesUntil(() => Global.theGameState == GameState.Gaming, 600));

            ReceivedRequest finish = RunIntoTheBladeAndEnd();
            Assert.Equal(match.Id.ToString(), finish.Cells[93]);
            Assert.Equal(finish.Cells[4], match.PlayerScore.ToString());
            Assert.NotEqual(DateTime.MinValue, match.OpponentEnd);
            ulong coins = mPlayer.Coins;

            mHost.Frames(60);
            Tap("CSBtnManager.ClickEndSceneToMenu");
            Assert.True(mHost.FramesUntil(() => UnityEngine.Object.FindObjectOfType<CSNinjaWarEnd>() != null, 60));
            Assert.True(mHost.FramesUntil(() => UnityEngine.Object.FindObjectOfType<NinjaWarResult>() != null, 300));
            Assert.Equal(match.Id.ToString(), mHost.Server.WaitForRequest(99, 0).Cells[1]);
            Assert.Equal(match.Id.ToString(), mHost.Server.WaitForRequest(101, 0).Cells[1]);
            Assert.Equal(coins + 2000, mPlayer.Coins);
            Assert.Equal((ulong)RequestHandlers.WinCups, mPlayer.Cups);
            mHost.Frames(2);
            Assert.Null(UnityEngine.Object.FindObjectOfType<CSNinjaWarEnd>());
            NinjaWarResult result = UnityEngine.Object.FindObjectOfType<NinjaWarResult>();
            Assert.True(result.WinLight.gameObject.activeSelf);
            Assert.Equal(finish.Cells[6], result.myDistance.Text);
            Assert.Equal("25", result.coDistance.Text);
            // The run raised the player's best: its distance is his recorded run's from now on.
            Assert.Equal(finish.Cells[6], mPlayer.BestRunDistance.ToString());

            Tap("NinjaWarResult.ClickAcceptBtn");
            Assert.Null(UnityEngine.Object.FindObjectOfType<NinjaWarResult>());
            Assert.True(CSBtnManager.singleBtnManager.TheNinjaWarsInterface.activeInHierarchy);
        }

        /// <summary>
        /// The history lists the matches still waiting for their runs (GetAllPvpWaitingInfo 98):
        /// one billed already is not listed again, so nothing is billed and the waiting one shows
        /// with its rival and prize.
        /// </summary>
        [Fact]
        public void TheHistoryListsTheWaitingMatchAndNotTheBilledOne()
        {
            mPlayer.PassedTutorials.Add(0);
            PlayerRecord rival = AddRival(0);
            DateTime now = DateTime.Now;
            mHost.Server.Handlers.NinjaWarMatches.Add(new RequestHandlers.NinjaWarMatch
            {
                Id = 1, Player = mPlayer.Id, Opponent = rival.Id, CostMode = 1, HandedOut = true, Start = now.AddHours(-1),
                PlayerEnd = now, PlayerScore = 500, OpponentEnd = now, OpponentScore = 300, Billed = true
            });
            mHost.Server.Handlers.NinjaWarMatches.Add(new RequestHandlers.NinjaWarMatch
            {
                Id = 2, Player = mPlayer.Id, Opponent = rival.Id, CostMode = 1, HandedOut = true, Start = now
            });
            OpenNinjaWars();
            Tap("CSNinjaWarsInterface.ClickNinjaWarHistoryBtn");
            Assert.True(mHost.FramesUntil(() => UnityEngine.Object.FindObjectOfType<WarHistoryDetail>() != null, 300));
            mHost.Frames(30);

            WarHistoryDetail[] rows = UnityEngine.Object.FindObjectsOfType<WarHistoryDetail>();
            Assert.Single(rows);
            Assert.Equal("Kage", rows[0].transform.Find("STMyname").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("+2000", rows[0].transform.Find("CopperText").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Null(mHost.Server.WaitForRequest(101, 0));
        }

        /// <summary>
        /// A domain rank held in a week that has ended (kept in the players' records) is settled at
        /// the next login: the login's pop-ups ask for the week's reward (GetDomainRankRewardInfo
        /// 125) and show it for the rank held then, each item in its own slot; its take
        /// (GetDomainRankReward 126) books that rank's reward, and a second take is refused.
        /// </summary>
        [Fact]
        public void ADomainRankOfAnEndedWeekBringsItsRewardAtTheNextLogin()
        {
            string[] domain = { "East", "Hill", "River", "Town" };
            PlayerRecord rival = AddRival(0);
            ulong jade, coins, fish;
            lock (mHost.Server.Players.SyncRoot)
            {
                mPlayer.PassedTutorials.Add(0);
                mPlayer.NickName = "Me";
                // The seven-day reward was taken today, so the login's pop-ups go on to the week's.
                mPlayer.LastLoginReward = DateTime.Now;
                mPlayer.DomainNames = (string[])domain.Clone();
                rival.DomainNames = (string[])domain.Clone();
                mPlayer.RankWeek = rival.RankWeek = DateTime.Today.AddDays(-7);
                mPlayer.Cups = 3;
                rival.Cups = 9;
                jade = mPlayer.Jade;
                coins = mPlayer.Coins;
                fish = mPlayer.Fish;
            }
            StartGame();
            Assert.True(mHost.FramesUntil(() => UnityEngine.Object.FindObjectOfType<NinwarShowMyReward>() != null, 300));
            mHost.Frames(1);
            NinwarShowMyReward shown = UnityEngine.Object.FindObjectOfType<NinwarShowMyReward>();
            Assert.Equal("2", shown.rank.text);
            Assert.Equal(1, rival.RankRewardRank);
            // Rank 2's jade, coins and fish each in a slot of their own.
            Assert.Equal(new[] { "50", "20000", "10" }, new[] { shown.Num[0].text, shown.Num[1].text, shown.Num[2].text });
            Assert.Equal(3, NinWarDataManager.Instance.realRewardInfo.Count);

            Tap("NinwarShowMyReward.AcceptReward");
            Assert.True(mHost.FramesUntil(() => mHost.Server.WaitForRequest(126, 0) != null, 120));
            mHost.Frames(5);
            Assert.Null(UnityEngine.Object.FindObjectOfType<NinwarShowMyReward>());
            // Rank 2 is in the second tier: 50 jade, 20000 coins, 10 fish.
            Assert.Equal(jade + 50, mPlayer.Jade);
            Assert.Equal(coins + 20000, mPlayer.Coins);
            Assert.Equal(fish + 10, mPlayer.Fish);

            Global.client.GetDomainRankReward(Global.myId, true);
            Assert.True(mHost.FramesUntil(() => mHost.Server.Received.Count(r => r.FuncId == 126) == 2, 120));
            mHost.Frames(5);
            Assert.Equal(jade + 50, mPlayer.Jade);
            Assert.Equal(coins + 20000, mPlayer.Coins);
        }

        /// <summary>
        /// Inside the jade war's hours the coin entry is paid in jade: the war's end screen bills
        /// the won match, the war result offers its reward screen (BattleWinReward), whose accept
        /// closes both and opens the ninja wars.
        /// </summary>
        [Fact]
        public void AJadePaidWarWinShowsItsRewardScreen()
        {
            mPlayer.PassedTutorials.Add(0);
            mPlayer.Jade = 30;
            AddRival(0);
            OpenJadeWarAllDay();
            EnterCoinMatchOnTheBlade();
            Assert.True(mHost.FramesUntil(() => Global.theGameState == GameState.Gaming, 600));
            RunIntoTheBladeAndEnd();
            mHost.Frames(60);
            Tap("CSBtnManager.ClickEndSceneToMenu");
            Assert.True(mHost.FramesUntil(() => UnityEngine.Object.FindObjectOfType<NinjaWarResult>() != null, 300));
            mHost.Frames(2);
            NinjaWarResult result = UnityEngine.Object.FindObjectOfType<NinjaWarResult>();
            Assert.True(result.btnGreen.activeSelf);
            Assert.Equal(mPlayer.Jade, Global.Bank.Jades);

            Tap("NinjaWarResult.ClickRewardBtn");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<BattleWinReward>());
            Tap("BattleWinReward.ClickAccept");
            Assert.Null(UnityEngine.Object.FindObjectOfType<BattleWinReward>());
            Assert.Null(UnityEngine.Object.FindObjectOfType<NinjaWarResult>());
            Assert.True(CSBtnManager.singleBtnManager.TheNinjaWarsInterface.activeInHierarchy);
        }

        /// <summary>Short of the entry's jade, the jade entry offers jade to buy and starts nothing.</summary>
        [Fact]
        public void WithoutTheJadeTheJadeEntryOffersThePurchase()
        {
            mPlayer.PassedTutorials.Add(0);
            mPlayer.Jade = 5;
            OpenJadeWarAllDay();
            OpenNinjaWars();
            Tap("CSNinjaWarsInterface.ClickJadeEntry");
            mHost.Frames(10);

            Assert.NotNull(UnityEngine.Object.FindObjectOfType<CSBuyCoin>());
            Assert.NotEqual(GameMode.RealTimePVP, Global.theGameMode);
            Assert.Equal(5UL, mPlayer.Jade);
        }

        /// <summary>
        /// The end screen left at once, before the answer to its first ask has come: the ninja wars
        /// come back with the ninja in the menu, and their close and a new open go on as usual.
        /// </summary>
        [Fact]
        public void LeavingTheEndScreenAtOnceKeepsTheNinja()
        {
            mPlayer.PassedTutorials.Add(0);
            OpenJadeWarAllDay();
            EnterJadeMatch();
            Assert.True(mHost.FramesUntil(() => UnityEngine.Object.FindObjectOfType<NinjaPvpEnd>() != null, 1800));
            Press(UnityEngine.Object.FindObjectOfType<NinjaPvpEnd>().transform.Find("ExitBtn"));
            mHost.Frames(30);

            Assert.True(CSBtnManager.singleBtnManager.TheNinjaWarsInterface.activeInHierarchy);
            Assert.True(CSNinja.singleNinja != null);
            Tap("CSNinjaWarsInterface.ClickCloseNinjaWars");
            mHost.Frames(30);
            Tap("CSBtnManager.ClickNinjaWars");
            Assert.True(mHost.FramesUntil(() => CSBtnManager.singleBtnManager.TheNinjaWarsInterface.activeInHierarchy, 300));
            Assert.Equal(GameState.GameMenu, Global.theGameState);
        }

        [Fact]
        public void ARivalWhoLastsLongerWinsAndTheEndScreenWaitsForHim()
        {
            mPlayer.PassedTutorials.Add(0);
            PlayerRecord rival = AddRival(3);
            OpenJadeWarAllDay();
            EnterJadeMatch();
            RunOutAndFall();

            // Still running when the player is out: the end screen shows the race going on and asks again.
            PvpRoom room = mHost.Server.Handlers.PvpRooms[0];
            PvpSeat rivalSeat = room.Seats.Find(s => s.Id == rival.Id);
            PvpSeat mine = room.Seats.Find(s => s.Id == mPlayer.Id);
            Assert.False(rivalSeat.Finished);
            Assert.Equal("NoEnd", EndScreenResult());
            // The stand-in loses the room for the next ask ("no such room"): the screen asks again.
            bool refused = false;
            mHost.Server.Log += line => refused |= line.StartsWith("-> " + GetRealPvpWaitingInfo + " BadRequest");
            lock (mHost.Server.Players.SyncRoot) mHost.Server.Handlers.PvpRooms.Remove(room);
            Assert.True(mHost.FramesUntil(() => refused, 400));
            lock (mHost.Server.Players.SyncRoot) mHost.Server.Handlers.PvpRooms.Add(room);
            Assert.False(rivalSeat.Finished);
            Assert.True(mHost.FramesUntil(() => rivalSeat.Finished, 400));
            mHost.Frames(30);

            Assert.True(rivalSeat.Time > mine.Time);
            Assert.Equal(1, rivalSeat.Rank);
            Assert.Equal(2, mine.Rank);
            Assert.Equal("End", EndScreenResult());
        }
    }
}
