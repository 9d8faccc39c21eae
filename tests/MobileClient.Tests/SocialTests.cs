using System;
using System.Linq;
using DataFormat;
using GameServer;
using Launcher;
using UnityEngine;
using Xunit;

namespace MobileClient.Tests
{
    /// <summary>
    /// Jobs 20-22 (friends, messages, ninja wars) from the start: the Launcher's scenes against the
    /// game-server stand-in, a player who has played before (tutorial passed) in the main menu,
    /// and a second player in the stand-in's store.
    /// </summary>
    public class SocialTests : IDisposable
    {
        private readonly Host mHost;
        private PlayerRecord mMe;
        private PlayerRecord mOther;
        private readonly string mPrefsPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "social-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        private readonly string mOldPrefsPath = Engine.PlayerPrefsPath;

        public SocialTests()
        {
            Engine.Reset();
            // A device that has not run the game yet: the customer policy is asked for.
            Engine.PlayerPrefsPath = mPrefsPath;
            mHost = Host.WithStandIn();
            // A returning player of this device (guest account) who has passed the first tutorial,
            // so the game opens on the main menu; and another player to befriend.
            lock (mHost.Server.Players.SyncRoot)
            {
                mMe = mHost.Server.Players.Create(0, SystemInfo.deviceUniqueIdentifier, SystemInfo.deviceUniqueIdentifier);
                mMe.NickName = "Me";
                mMe.PassedTutorials.Add(0);
                mMe.UnlockedTutorials.Add(1);
                mOther = mHost.Server.Players.Create(0, "other-device", "other-device");
                mOther.NickName = "Other";
                mOther.PassedTutorials.Add(0);
                mOther.Friends.Add(mMe.Id);
                mMe.Friends.Add(mOther.Id);
            }
            mHost.Start();
            string error;
            Assert.True(mHost.FramesUntil(() => Host.LoadingWaits(), 300), "the policy screen did not show");
            Assert.True(mHost.Tap("CSCustomerPolicy.ClickAgreePolicy", out error), error);
            Assert.True(mHost.FramesUntil(() => Engine.LoadedLevel == "Game" && Gd.theGameState == GameState.GameMenu, 900),
                "the main menu was not reached: " + Engine.LoadedLevel + " " + Gd.theGameState);
            // The scene's Start calls run on the next frame; a second lets their first replies in.
            mHost.Frames(30);
            Assert.Equal(mMe.Id, Gd.myId);
        }

        public void Dispose()
        {
            mHost.Dispose();
            Engine.Reset();
            Engine.PlayerPrefsPath = mOldPrefsPath;
            System.IO.File.Delete(mPrefsPath);
        }

        private static CSGlobalData Gd
        {
            get { return PublicHolder.Instance == null ? null : PublicHolder.Instance.GlobalData; }
        }

        private void Tap(string target)
        {
            string error;
            Assert.True(mHost.Tap(target, out error), error);
            mHost.Frames(1);
        }

        private bool Until(Func<bool> condition)
        {
            return mHost.FramesUntil(condition, 300);
        }

        /// <summary>A request of another player's client, answered by the stand-in: the reply's first row.</summary>
        private string[] ServerCall(int funcId, params string[] cells)
        {
            Table request = new Table();
            request.InitTable(cells.Length, false);
            request.FuncId = funcId;
            request.Signal = DataSignal.NeedAck;
            request.AddRecord(cells);
            Table reply = mHost.Server.Handlers.Handle(mHost.Server, request);
            return reply.Value[0];
        }

        private string Dump()
        {
            return "\nstate " + Gd.theGameState + ", msgs " + Gd.MsgSystem.ListOfFanTuan.Count + ", requests " + string.Join(" ", mHost.Server.Received.Select(r => r.FuncId)) + "\n" + Host.Screen();
        }

        private T Live<T>() where T : MonoBehaviour
        {
            return Host.FindLive(typeof(T).Name) as T;
        }

        /// <summary>A finger on that button, found by its path as the Launcher's "press" finds it.</summary>
        private void Press(Component button)
        {
            string error;
            Assert.True(mHost.Press(Host.PathOf(button.transform), out error), error);
            mHost.Frames(1);
        }

        // ---- job 20: friends ----

        /// <summary>The friend list's row showing that player (the list is on screen).</summary>
        private static CSFriend FriendRow(uint id)
        {
            foreach (CSFriend row in UnityEngine.Object.FindObjectsOfType<CSFriend>())
                if (row.gameObject.activeInHierarchy && row.FriendProperty != null && row.FriendProperty.id == id)
                    return row;
            return null;
        }

        /// <summary>A run started and left from its pause for the menu: the friend list is read again after it.</summary>
        private void RunLeftForTheMenu()
        {
            Tap("CSBtnManager.ClickPlayBtn");
            Assert.True(Until(() => Gd.theGameState == GameState.Gaming), "the run did not start" + Dump());
            mHost.Frames(30);
            Tap("CSBtnManager.ClickPauseBtn");
            Tap("CSBtnManager.ClickResumeSceneToMenu");
            Assert.True(Until(() => Gd.theGameState == GameState.GameMenu), "the menu did not come back" + Dump());
            mHost.Frames(60);
        }

        /// <summary>
        /// The friend tab lists the friend the server holds; the row's send button gives that
        /// friend energy: the stand-in books an energy message for them and the row cools down
        /// for 90 minutes, read again as the stand-in keeps it: a gift before then is refused, one
        /// after is taken.
        /// </summary>
        [Fact]
        public void SendingEnergyToAFriendLeavesThemAnEnergyMessage()
        {
            Assert.Contains(Gd.AllFriends.ListAllFriend, f => f.id == mOther.Id);
            Tap("CSNinja.UpdateFriendList");
            Assert.True(Until(() => FriendRow(mOther.Id) != null), "the friend list shows no row for the friend" + Dump());

            Press(FriendRow(mOther.Id).btnSend);
            Assert.NotNull(mHost.Server.WaitForRequest(7, 3000));
            Assert.True(Until(() => mOther.Messages.Count == 1));
            Assert.Equal(RequestHandlers.EnergyMessage, mOther.Messages[0].Type);
            Assert.Equal(mMe.Id, mOther.Messages[0].SenderId);
            CSGlobalData.FriendProperty friend = Gd.AllFriends.ListAllFriend.Find(f => f.id == mOther.Id);
            Assert.True(friend.nextGiveEnergy > Gd.ServerTime, "the friend's send button did not cool down");

            // 89 minutes later: the list read again still waits, a minute more; the stand-in refuses.
            DateTime given = DateTime.Now.AddMinutes(-89);
            lock (mHost.Server.Players.SyncRoot)
            {
                mMe.EnergyGivenAt[mOther.Id] = given;
            }
            RunLeftForTheMenu();
            Tap("CSNinja.UpdateFriendList");
            Assert.True(Until(() => FriendRow(mOther.Id) != null && FriendRow(mOther.Id).FriendProperty.nextGiveEnergy > Gd.ServerTime
                && FriendRow(mOther.Id).FriendProperty.nextGiveEnergy < Gd.ServerTime.AddMinutes(2)), "the row does not wait the rest of the 90 minutes" + Dump());
            string[] refused = ServerCall(7, mMe.Id.ToString(), mOther.Id.ToString());
            Assert.Equal(new[] { "-2", Reply.Time(given.AddMinutes(90)) }, refused);

            // 91 minutes later the row's send button gives again.
            lock (mHost.Server.Players.SyncRoot)
            {
                mMe.EnergyGivenAt[mOther.Id] = DateTime.Now.AddMinutes(-91);
            }
            RunLeftForTheMenu();
            Tap("CSNinja.UpdateFriendList");
            Assert.True(Until(() => FriendRow(mOther.Id) != null && FriendRow(mOther.Id).FriendProperty.nextGiveEnergy <= Gd.ServerTime),
                "the row still waits after 90 minutes" + Dump());
            Press(FriendRow(mOther.Id).btnSend);
            Assert.True(Until(() => mOther.Messages.Count == 2), "the second gift was not taken" + Dump());
        }

        /// <summary>
        /// The player's own row in the friend list (there once the list is read again, here after
        /// agreeing to a friend request) opens the accept-energy dialog, which turns friends'
        /// energy off (SetRejectEnergyStatus 1): a friend's gift is then refused (-3). The own row
        /// turns it back on (0).
        /// </summary>
        [Fact]
        public void RefusingEnergyFromTheOwnRowStopsFriendsGifts()
        {
            PlayerRecord stranger;
            lock (mHost.Server.Players.SyncRoot)
            {
                stranger = mHost.Server.Players.Create(0, "stranger-device", "stranger-device");
            }
            Assert.Equal("0", ServerCall(5, stranger.Id.ToString(), mMe.Id.ToString())[0]);
            Tap("CSBtnManager.ClickMessage");
            Assert.True(Until(() => Inbox != null), "the inbox did not open" + Dump());
            Tap("CSMsgControl.ClickFriendInfo");
            PressMsgRow(0);
            Tap("CSMsgControl.ClickAgreeAddFriend");
            Tap("CSNinja.UpdateFriendList");
            Assert.True(Until(() => FriendRow(mMe.Id) != null), "the friend list shows no row for the player" + Dump());
            Press(FriendRow(mMe.Id).btnSend);
            Assert.True(Until(() => Live<CSAcceptEnergy>() != null && Live<CSAcceptEnergy>().gameObject.activeInHierarchy), "the accept-energy dialog did not open" + Dump());

            Tap("CSAcceptEnergy.ClickRejectEnergy");
            Assert.True(Until(() => mMe.RejectEnergy), "the stand-in still takes energy for the player" + Dump());
            Assert.True(Gd.isRejectReceiveEnergy);
            Assert.Equal("-3", ServerCall(7, mOther.Id.ToString(), mMe.Id.ToString())[0]);

            Press(FriendRow(mMe.Id).btnSend);
            Assert.True(Until(() => !mMe.RejectEnergy), "receiving energy was not turned back on" + Dump());
            Assert.False(Gd.isRejectReceiveEnergy);
        }

        /// <summary>
        /// A friend's row opens the friend window with the details the server gives
        /// (GetPlayerDetailInfo); deleting the friend there ends the friendship on both sides and
        /// drops them from CSGlobalData's friend list.
        /// </summary>
        [Fact]
        public void DeletingAFriendInTheFriendWindowEndsTheFriendship()
        {
            // The friend window opens only once the week's rank list is in (CSNinja.ClickFriendBtn).
            Tap("CSBtnManager.UpdateRankCompetition");
            Assert.True(Until(() => Gd.AllCompetitions.Count > 0), "the rank list did not come" + Dump());
            Tap("CSNinja.UpdateFriendList");
            Assert.True(Until(() => FriendRow(mOther.Id) != null), "the friend list shows no row for the friend" + Dump());

            Press(FriendRow(mOther.Id).btnFriend);
            Assert.True(Until(() => Live<CSFriendWindow>() != null && Live<CSFriendWindow>().gameObject.activeInHierarchy), "the friend window did not open" + Dump());
            Assert.NotNull(mHost.Server.WaitForRequest(109, 0));
            Assert.Equal("Other", Live<CSFriendWindow>().STFriName.Text);

            Tap("CSFriendWindow.ClickShowDelFriend");
            Tap("CSFriendWindow.ClickDelFriend");
            Assert.True(Until(() => !Gd.AllFriends.ListAllFriend.Exists(f => f.id == mOther.Id)), "the friend is still listed" + Dump());
            Assert.DoesNotContain(mOther.Id, mMe.Friends);
            Assert.DoesNotContain(mMe.Id, mOther.Friends);
        }

        /// <summary>
        /// The add-friend button first asks which contacts were invited already
        /// (GetInvitedFriendId), then opens the add-friend panel; a second tap opens it at once.
        /// </summary>
        [Fact]
        public void TheAddFriendButtonAsksForTheInvitedThenOpensThePanel()
        {
            Tap("CSBtnManager.ClickAddFriendWithID");
            Assert.True(Until(() => Live<CSAddFriend>() != null && Live<CSAddFriend>().gameObject.activeInHierarchy), "the add-friend panel did not open" + Dump());
            Assert.Equal(mMe.Id.ToString(), mHost.Server.WaitForRequest(33, 0).Cells[0]);
            // Its invite list woke with the panel and scrolls its rows on its mover.
            Assert.NotNull(Live<CSAddFriend>().SLYixinInvite.transform.Find("Mover"));
            UnityEngine.Object.Destroy(Live<CSAddFriend>().gameObject);
            mHost.Frames(2);
            Tap("CSBtnManager.ClickAddFriendWithID");
            Assert.True(Live<CSAddFriend>() != null && Live<CSAddFriend>().gameObject.activeInHierarchy, "the second tap did not open the panel");
            Assert.Single(mHost.Server.Received, r => r.FuncId == 33);
        }

        /// <summary>The week's rank list row showing that player (the rank tab is on screen).</summary>
        private static CSFriend_Rank RankRow(uint id)
        {
            foreach (CSFriend_Rank row in UnityEngine.Object.FindObjectsOfType<CSFriend_Rank>())
                if (row.gameObject.activeInHierarchy && row.CompetitionProperty != null && row.CompetitionProperty.id == id)
                    return row;
            return null;
        }

        /// <summary>Opens the friend window of a player on the week's rank list.</summary>
        private CSFriendWindow OpenRankWindow(uint id)
        {
            Tap("CSBtnManager.UpdateRankCompetition");
            Assert.True(Until(() => RankRow(id) != null), "the rank list shows no row for " + id + Dump());
            // A finger on the row's button, found by its path as the Launcher's "press" finds it.
            string error;
            Assert.True(mHost.Press(Host.PathOf(RankRow(id).btnFriend.transform), out error), error);
            Assert.True(Until(() => Live<CSFriendWindow>() != null && Live<CSFriendWindow>().gameObject.activeInHierarchy), "the friend window did not open" + Dump());
            return Live<CSFriendWindow>();
        }

        /// <summary>
        /// A stranger on the rank list: their window offers "add friend"; the request reaches the
        /// stand-in, which leaves them a friend request to confirm, and the button goes away.
        /// </summary>
        [Fact]
        public void AddingAPlayerFromTheRankListSendsThemAFriendRequest()
        {
            PlayerRecord stranger;
            lock (mHost.Server.Players.SyncRoot)
            {
                stranger = mHost.Server.Players.Create(0, "stranger-device", "stranger-device");
                stranger.NickName = "Stranger";
            }
            CSFriendWindow window = OpenRankWindow(stranger.Id);
            Assert.Equal(Vector3.one, window.TrBtnAddFriend.localScale);

            Tap("CSFriendWindow.ClickAddFriend");
            Assert.True(Until(() => window.TrBtnAddFriend.localScale == Vector3.zero), "the add button stayed" + Dump());
            ReceivedRequest sent = mHost.Server.WaitForRequest(5, 0);
            Assert.Equal(stranger.Id.ToString(), sent.Cells[1]);
            Assert.Single(stranger.Messages);
            Assert.Equal(RequestHandlers.AddFriendConfirmMessage, stranger.Messages[0].Type);
            Assert.Equal(mMe.Id, stranger.Messages[0].SenderId);
            Assert.DoesNotContain(stranger.Id, mMe.Friends);
        }

        /// <summary>
        /// A player on the rank list who became a friend meanwhile (on another device): the server
        /// refuses the request (-3, already friends), the failure toast shows instead of the
        /// success one (which names the player), the add button stays and no request is left.
        /// </summary>
        [Fact]
        public void AddingAPlayerWhoIsAlreadyAFriendShowsTheFailure()
        {
            PlayerRecord stranger;
            lock (mHost.Server.Players.SyncRoot)
            {
                stranger = mHost.Server.Players.Create(0, "stranger-device", "stranger-device");
                stranger.NickName = "Stranger";
            }
            CSFriendWindow window = OpenRankWindow(stranger.Id);
            lock (mHost.Server.Players.SyncRoot)
            {
                stranger.Friends.Add(mMe.Id);
                mMe.Friends.Add(stranger.Id);
            }

            Tap("CSFriendWindow.ClickAddFriend");
            Assert.NotNull(mHost.Server.WaitForRequest(5, 3000));
            SpriteText toast = CSReceiveRewardDialog.Instance.STWords;
            Assert.True(Until(() => toast.gameObject.activeSelf), "no toast" + Dump());
            Assert.DoesNotContain("Stranger", toast.Text);
            Assert.Equal(Vector3.one, window.TrBtnAddFriend.localScale);
            Assert.Empty(stranger.Messages);
        }

        // ---- job 21: messages ----

        /// <summary>The inbox on screen (it registers itself with CSGlobalData when it starts).</summary>
        private static CSMsgControl Inbox
        {
            get { return Gd.MsgControl != null && Gd.MsgControl.gameObject.activeInHierarchy ? Gd.MsgControl : null; }
        }

        /// <summary>A finger on the inbox's row showing the open tab's message at that index.</summary>
        private void PressMsgRow(int idx)
        {
            CSMsgUnit row = Array.Find(UnityEngine.Object.FindObjectsOfType<CSMsgUnit>(), r => r.gameObject.activeInHierarchy && r.MsgUnit != null && r.Idx == idx);
            Assert.True(row != null, "the inbox shows no row " + idx + Dump());
            Press(row);
        }

        /// <summary>
        /// Another player's gift of energy waits as a message; the inbox reads it from the server,
        /// executing it books one energy on the server and in CSGlobalData, and the message is gone.
        /// </summary>
        [Fact]
        public void ExecutingAnEnergyMessageAddsTheEnergy()
        {
            lock (mHost.Server.Players.SyncRoot)
            {
                mMe.Energy = 3;
                mMe.EnergyRecoveryStart = DateTime.Now;
            }
            // The other player sends energy through the server, as its own client would.
            Assert.Equal("0", ServerCall(7, mOther.Id.ToString(), mMe.Id.ToString())[0]);

            Tap("CSBtnManager.ClickMessage");
            Assert.True(Until(() => Inbox != null && Gd.MsgSystem.ListOfFanTuan.Count == 1), "the inbox did not open with the message" + Dump());
            Assert.Equal(MsgType.Energy, Gd.MsgSystem.ListOfFanTuan[0].MsgType);

            PressMsgRow(0);
            Assert.True(Until(() => Gd.Energy.Energy == 4), "energy in CSGlobalData: " + Gd.Energy.Energy);
            Assert.Equal(4, mMe.Energy);
            Assert.Empty(mMe.Messages);
            Assert.Empty(Gd.MsgSystem.ListOfFanTuan);
        }

        /// <summary>
        /// A player's friend request waits on the friend tab; agreeing (ConfirmToMakeFriend)
        /// makes both friends on the stand-in and the friend list, reloaded, shows them.
        /// </summary>
        [Fact]
        public void AgreeingToAFriendRequestMakesBothFriends()
        {
            PlayerRecord stranger;
            lock (mHost.Server.Players.SyncRoot)
            {
                stranger = mHost.Server.Players.Create(0, "stranger-device", "stranger-device");
                stranger.NickName = "Stranger";
            }
            Assert.Equal("0", ServerCall(5, stranger.Id.ToString(), mMe.Id.ToString())[0]);

            Tap("CSBtnManager.ClickMessage");
            Assert.True(Until(() => Inbox != null), "the inbox did not open" + Dump());
            Tap("CSMsgControl.ClickFriendInfo");
            Assert.Single(Gd.MsgSystem.ListOfFriendInfo);
            PressMsgRow(0);
            Assert.True(Inbox.TrAddFriendConfirm.gameObject.activeSelf, "no confirm dialog");

            Tap("CSMsgControl.ClickAgreeAddFriend");
            Assert.True(Until(() => Gd.AllFriends.ListAllFriend.Exists(f => f.id == stranger.Id)), "the friend list does not show the new friend" + Dump());
            Assert.Contains(stranger.Id, mMe.Friends);
            Assert.Contains(mMe.Id, stranger.Friends);
            Assert.Empty(mMe.Messages);
            Assert.Empty(Gd.MsgSystem.ListOfFriendInfo);
            // The one who asked is told with a friend bonus that counts their friends.
            MessageRecord bonus = Assert.Single(stranger.Messages);
            Assert.Equal(RequestHandlers.AddFriendBonusMessage, bonus.Type);
            Assert.Equal("1", bonus.Content);
        }

        /// <summary>
        /// The inbox opened again reads only what came since (a partial read keeps the messages
        /// the client holds): a waiting friend request is listed once.
        /// </summary>
        [Fact]
        public void TheInboxOpenedAgainListsAWaitingMessageOnce()
        {
            PlayerRecord stranger;
            lock (mHost.Server.Players.SyncRoot)
            {
                stranger = mHost.Server.Players.Create(0, "stranger-device", "stranger-device");
            }
            Assert.Equal("0", ServerCall(5, stranger.Id.ToString(), mMe.Id.ToString())[0]);
            Tap("CSBtnManager.ClickMessage");
            Assert.True(Until(() => Inbox != null && Gd.MsgSystem.ListOfFriendInfo.Count == 1), "the inbox did not open with the request" + Dump());
            Tap("CSMsgControl.ClickCloseMsg");
            // The menu reads the messages again at most every 10 s.
            mHost.Frames(11 * 30);

            Tap("CSBtnManager.ClickMessage");
            Assert.True(Until(() => Inbox != null && mHost.Server.Received.Count(r => r.FuncId == 9) == 3), "the inbox did not read again" + Dump());
            mHost.Frames(30);
            Assert.Single(Gd.MsgSystem.ListOfFriendInfo);
        }

        /// <summary>
        /// Refusing a friend request (CancelToMakeFriend) drops it on the stand-in and in the
        /// inbox; nobody becomes a friend.
        /// </summary>
        [Fact]
        public void RefusingAFriendRequestDropsIt()
        {
            PlayerRecord stranger;
            lock (mHost.Server.Players.SyncRoot)
            {
                stranger = mHost.Server.Players.Create(0, "stranger-device", "stranger-device");
            }
            Assert.Equal("0", ServerCall(5, stranger.Id.ToString(), mMe.Id.ToString())[0]);
            Tap("CSBtnManager.ClickMessage");
            Assert.True(Until(() => Inbox != null), "the inbox did not open" + Dump());
            Tap("CSMsgControl.ClickFriendInfo");
            PressMsgRow(0);

            Tap("CSMsgControl.ClickRejectAddFriend");
            Assert.True(Until(() => Gd.MsgSystem.ListOfFriendInfo.Count == 0), "the request stayed in the inbox" + Dump());
            Assert.Equal(stranger.Id.ToString(), mHost.Server.WaitForRequest(47, 0).Cells[1]);
            Assert.Empty(mMe.Messages);
            Assert.DoesNotContain(stranger.Id, mMe.Friends);
            Assert.Empty(stranger.Friends);
        }

        /// <summary>
        /// The friend bonus a player gets when their request is agreed to pays coins when opened
        /// from the friend tab (the code sent is the number of friends it counts): the reward
        /// dialog shows and the coins rise on the stand-in and in CSGlobalData.
        /// </summary>
        [Fact]
        public void TheFriendBonusOfAnAgreedRequestPaysCoins()
        {
            PlayerRecord stranger;
            lock (mHost.Server.Players.SyncRoot)
            {
                stranger = mHost.Server.Players.Create(0, "stranger-device", "stranger-device");
            }
            Assert.Equal("0", ServerCall(5, mMe.Id.ToString(), stranger.Id.ToString())[0]);
            Assert.Equal("0", ServerCall(46, stranger.Id.ToString(), mMe.Id.ToString())[0]);
            ulong coins = mMe.Coins;

            Tap("CSBtnManager.ClickMessage");
            Assert.True(Until(() => Inbox != null), "the inbox did not open" + Dump());
            Tap("CSMsgControl.ClickFriendInfo");
            Assert.Equal(MsgType.AddFriendBonus, Assert.Single(Gd.MsgSystem.ListOfFriendInfo).MsgType);
            PressMsgRow(0);
            Assert.True(Until(() => Gd.MsgSystem.ListOfFriendInfo.Count == 0), "the bonus stayed in the inbox" + Dump());
            Assert.Equal("2", mHost.Server.WaitForRequest(10, 0).Cells[4]);
            Assert.Equal(coins + RequestHandlers.FriendBonusCoins, mMe.Coins);
            Assert.Equal(mMe.Coins, Gd.Bank.Coins);
            Assert.True(Live<CSRewardDialog>() != null && Live<CSRewardDialog>().gameObject.activeInHierarchy, "no reward dialog");
            Assert.Empty(mMe.Messages);
        }

        /// <summary>
        /// Another player's run continued with this player's ninja (FinishGame4 names them): a
        /// continue bonus waits on the continue tab and opening it pays its coins.
        /// </summary>
        [Fact]
        public void AContinueWithThePlayersNinjaLeavesThemAContinueBonus()
        {
            string[] start = ServerCall(102, mOther.Id.ToString(), "other-device", "1", "0", "0", "0", "0");
            Assert.Equal("0", start[0]);
            string[] finish = new string[64];
            for (int i = 0; i < finish.Length; i++)
                finish[i] = "0";
            finish[0] = mOther.Id.ToString();
            finish[2] = start[1];
            // The first continue, with a friend's ninja: continue type 1 and that friend's id.
            finish[62] = "1";
            finish[63] = mMe.Id.ToString();
            Assert.Equal("0", ServerCall(90, finish)[0]);
            ulong coins = mMe.Coins;

            Tap("CSBtnManager.ClickMessage");
            Assert.True(Until(() => Inbox != null), "the inbox did not open" + Dump());
            Tap("CSMsgControl.ClickContinueInfo");
            Assert.Equal(MsgType.ContinueBonus, Assert.Single(Gd.MsgSystem.ListOfContinueInfo).MsgType);
            PressMsgRow(0);
            Assert.True(Until(() => Gd.MsgSystem.ListOfContinueInfo.Count == 0), "the bonus stayed in the inbox" + Dump());
            Assert.Equal(coins + RequestHandlers.ContinueBonusCoins, mMe.Coins);
            Assert.Equal(mMe.Coins, Gd.Bank.Coins);
        }

        /// <summary>
        /// "Receive all" takes every energy message at once (ExecAllMessages): the energy rises by
        /// their number on the stand-in and in CSGlobalData, and they leave the inbox.
        /// </summary>
        [Fact]
        public void ReceivingAllTakesEveryEnergyMessage()
        {
            PlayerRecord stranger;
            lock (mHost.Server.Players.SyncRoot)
            {
                mMe.Energy = 1;
                mMe.EnergyRecoveryStart = DateTime.Now;
                stranger = mHost.Server.Players.Create(0, "stranger-device", "stranger-device");
                stranger.Friends.Add(mMe.Id);
                mMe.Friends.Add(stranger.Id);
            }
            Assert.Equal("0", ServerCall(7, mOther.Id.ToString(), mMe.Id.ToString())[0]);
            Assert.Equal("0", ServerCall(7, stranger.Id.ToString(), mMe.Id.ToString())[0]);

            Tap("CSBtnManager.ClickMessage");
            Assert.True(Until(() => Inbox != null && Gd.MsgSystem.ListOfFanTuan.Count == 2), "the inbox did not open with two messages" + Dump());
            Tap("CSMsgControl.ClickReadAllMsg");
            Assert.True(Until(() => Gd.Energy.Energy == 3), "energy in CSGlobalData: " + Gd.Energy.Energy);
            Assert.Equal(3, mMe.Energy);
            Assert.Empty(mMe.Messages);
            Assert.Empty(Gd.MsgSystem.ListOfFanTuan);
        }

        /// <summary>
        /// A message already taken (here on another device) can not be executed again: the
        /// stand-in answers -1, the energy stays and the stale message leaves the inbox.
        /// </summary>
        [Fact]
        public void AMessageAlreadyTakenCannotBeExecutedAgain()
        {
            lock (mHost.Server.Players.SyncRoot)
            {
                mMe.Energy = 3;
                mMe.EnergyRecoveryStart = DateTime.Now;
            }
            Assert.Equal("0", ServerCall(7, mOther.Id.ToString(), mMe.Id.ToString())[0]);
            Tap("CSBtnManager.ClickMessage");
            Assert.True(Until(() => Inbox != null && Gd.MsgSystem.ListOfFanTuan.Count == 1), "the inbox did not open with the message" + Dump());
            ServerCall(11, mMe.Id.ToString());
            Assert.Equal(4, mMe.Energy);
            int energyShown = Gd.Energy.Energy;

            PressMsgRow(0);
            Assert.NotNull(mHost.Server.WaitForRequest(10, 3000));
            Assert.True(Until(() => Gd.MsgSystem.ListOfFanTuan.Count == 0), "the stale message stayed" + Dump());
            Assert.Equal(energyShown, Gd.Energy.Energy);
            Assert.Equal(4, mMe.Energy);
        }

        // ---- job 22: ninja wars ----

        private static CSNinjaWarsInterface NinjaWars
        {
            get
            {
                CSNinjaWarsInterface w = Host.FindLive("CSNinjaWarsInterface") as CSNinjaWarsInterface;
                return w != null && w.gameObject.activeInHierarchy ? w : null;
            }
        }

        /// <summary>
        /// The ninja wars open on the domain status from the stand-in (GetPlayerDomainRankStatus):
        /// the battle screen shows in battle mode, the player's domains are read (GetPlayerDomainInfo)
        /// and the rank list of the nearest one shown first, the city (GetPlayerDomainRankList, list
        /// 3), holds the players of that city, most cups first.
        /// </summary>
        [Fact]
        public void OpeningNinjaWarsShowsTheDomainRankList()
        {
            lock (mHost.Server.Players.SyncRoot)
            {
                mMe.DomainNames = new[] { "East", "Hill", "River", "Town" };
                mOther.DomainNames = new[] { "East", "Hill", "River", "Port" };
                mOther.Cups = 7;
                mMe.Cups = 3;
            }
            Tap("CSBtnManager.ClickNinjaWars");
            Assert.True(Until(() => NinjaWars != null), "the battle screen did not open" + Dump());
            Assert.True(Gd.DoSystem.IsGetRankStatusFromServer);
            Assert.Equal(GameMode.Battle, Gd.theGameMode);
            Assert.True(Until(() => Gd.DoSystem.ListOfThirdDomain.Count == 2), "the city's rank list did not come" + Dump());
            Assert.Equal("East", Gd.DoSystem.FirstName);
            Assert.Equal("River", Gd.DoSystem.ThirdName);
            Assert.Equal("3", mHost.Server.WaitForRequest(84, 0).Cells[1]);
            Assert.Equal(mOther.Id, Gd.DoSystem.ListOfThirdDomain[0].ID);
            Assert.Equal(mMe.Id, Gd.DoSystem.ListOfThirdDomain[1].ID);
        }

        /// <summary>
        /// A coin (or, in a jade-war session, jade) match: the battle screen's entry, the classic
        /// mode and the play button open the match screen, which asks for a ready match
        /// (GetReadyPvpInfo), applies (ApplyForPvp) and asks again; the stand-in pairs the player
        /// with the other player, the screen shows that opponent and the entry is paid.
        /// </summary>
        [Fact]
        public void ANinjaWarMatchFindsTheOtherPlayerAndPaysTheEntry()
        {
            lock (mHost.Server.Players.SyncRoot)
            {
                mMe.Coins = 5000;
                mMe.Jade = 50;
                mOther.TotalBestScore = 100;
            }
            Tap("CSBtnManager.ClickNinjaWars");
            Assert.True(Until(() => NinjaWars != null), "the battle screen did not open" + Dump());
            // The menu's buttons wait half a second after each tap.
            mHost.Frames(20);
            Tap("CSNinjaWarsInterface.ClickCoinEntry");
            Assert.True(Until(() => Live<CSNinjaWarsChoose>() != null && Live<CSNinjaWarsChoose>().gameObject.activeInHierarchy), "no mode choice" + Dump());
            int costMode = Gd.pvpCostMode;
            Tap("CSNinjaWarsChoose.ClickClassicMode");
            mHost.Frames(20);
            Tap("CSBtnManager.ClickPlayBtnEntry");

            Assert.True(Until(() => Live<CSNinjaWars>() != null && Live<CSNinjaWars>().CoNickName.Text == "Other"), "the match screen shows no opponent" + Dump());
            Assert.Equal(new[] { 100, 10000, 100 }, mHost.Server.Received.Select(r => r.FuncId).Where(f => f == 100 || f == 10000).ToArray());
            RequestHandlers.NinjaWarMatch match = mHost.Server.Handlers.NinjaWarMatches.Single();
            Assert.Equal(mOther.Id, match.Opponent);
            Assert.Equal(match.Id, Gd.PvpMathchId);
            if (costMode == 1)
            {
                Assert.Equal(4000UL, mMe.Coins);
                Assert.Equal(4000UL, Gd.Bank.Coins);
            }
            else
            {
                Assert.Equal(40UL, mMe.Jade);
                Assert.Equal(40UL, Gd.Bank.Jades);
            }
        }

        /// <summary>
        /// The rank rewards of the battle screen: the stand-in's reward tiers
        /// (GetDomainRankRewardTable) and the player's rank now with its reward
        /// (GetDomainRankCurrentRewardInfo) reach NinWarDataManager and the reward table shows
        /// the rank.
        /// </summary>
        [Fact]
        public void TheRankRewardTableShowsThePlayersRankAndReward()
        {
            lock (mHost.Server.Players.SyncRoot)
            {
                mMe.DomainNames = new[] { "East", "Hill", "River", "Town" };
                mOther.DomainNames = new[] { "East", "Lake", "Bay", "Port" };
                mOther.Cups = 7;
                mMe.Cups = 3;
            }
            Tap("CSBtnManager.ClickNinjaWars");
            Assert.True(Until(() => NinjaWars != null), "the battle screen did not open" + Dump());
            Tap("CSNinjaWarsInterface.GetWarRewardrule");
            Assert.True(Until(() => Live<RankRewardTable>() != null && Live<RankRewardTable>().gameObject.activeInHierarchy), "the reward table did not open" + Dump());
            Assert.Equal(RequestHandlers.DomainRankRewards.Length, NinWarDataManager.Instance.totalInfo.Length);
            Assert.Equal("2", NinWarDataManager.Instance.totalInfo[1].rankStart);
            Assert.Equal(2, NinWarDataManager.Instance.canReward.rank);
            Assert.Equal("50", NinWarDataManager.Instance.canReward.itemlist[0].num);
            mHost.Frames(2);
            Assert.Equal("2", Live<RankRewardTable>().ranNum.text);
        }

        /// <summary>
        /// A match made earlier (through the stand-in, as the match screen does) waits for the
        /// runs: the battle screen's history (GetAllPvpWaitingInfo) lists it with the opponent and
        /// the history panel opens; a match played and billed before it is neither listed nor
        /// billed again.
        /// </summary>
        [Fact]
        public void TheNinjaWarHistoryListsAMatchWaitingForItsRuns()
        {
            lock (mHost.Server.Players.SyncRoot)
            {
                mMe.Coins = 5000;
            }
            Assert.Equal("0", ServerCall(10000, mMe.Id.ToString(), "1", "0", "0")[0]);
            Assert.Equal(30, ServerCall(100, mMe.Id.ToString(), "1").Length);
            RequestHandlers.NinjaWarMatch billed = mHost.Server.Handlers.NinjaWarMatches.Single();
            billed.PlayerEnd = billed.OpponentEnd = DateTime.Now;
            Assert.Equal(12, ServerCall(101, mMe.Id.ToString(), billed.Id.ToString()).Length);
            Assert.Equal("0", ServerCall(10000, mMe.Id.ToString(), "1", "0", "0")[0]);
            Assert.Equal(30, ServerCall(100, mMe.Id.ToString(), "1").Length);
            Tap("CSBtnManager.ClickNinjaWars");
            Assert.True(Until(() => NinjaWars != null), "the battle screen did not open" + Dump());
            mHost.Frames(20);
            Tap("CSNinjaWarsInterface.ClickNinjaWarHistoryBtn");
            Assert.True(Until(() => Live<NinjaPVPHistory>() != null && Live<NinjaPVPHistory>().gameObject.activeInHierarchy), "the history did not open" + Dump());
            Assert.NotNull(mHost.Server.WaitForRequest(98, 0));
            mHost.Frames(2);
            WarHistoryDetail row = Assert.Single(UnityEngine.Object.FindObjectsOfType<WarHistoryDetail>(), r => r.gameObject.activeInHierarchy);
            Assert.Equal("Other", row.transform.Find("STMyname").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Null(mHost.Server.WaitForRequest(101, 0));
        }

        /// <summary>
        /// A coin match whose two runs have ended (the player's score above the opponent's) is
        /// billed when the history is read (MakeBillOfPvp): the stand-in pays the win (the coin
        /// entry's reward, its fish and the cups) once, CSGlobalData's bank follows and the war
        /// result shows the win; billing the same match again is refused.
        /// </summary>
        [Fact]
        public void AFinishedMatchIsBilledOnceToTheWinner()
        {
            Assert.Equal("0", ServerCall(10000, mMe.Id.ToString(), "1", "0", "0")[0]);
            Assert.Equal(30, ServerCall(100, mMe.Id.ToString(), "1").Length);
            RequestHandlers.NinjaWarMatch match = mHost.Server.Handlers.NinjaWarMatches.Single();
            ulong coins;
            lock (mHost.Server.Players.SyncRoot)
            {
                // Both runs were played: the player's and the opponent's.
                match.PlayerEnd = DateTime.Now;
                match.PlayerScore = 5000;
                match.OpponentEnd = DateTime.Now;
                match.OpponentScore = 1000;
                coins = mMe.Coins;
            }
            Tap("CSBtnManager.ClickNinjaWars");
            Assert.True(Until(() => NinjaWars != null), "the battle screen did not open" + Dump());
            mHost.Frames(20);
            Tap("CSNinjaWarsInterface.ClickNinjaWarHistoryBtn");
            Assert.True(Until(() => Live<NinjaWarResult>() != null && Live<NinjaWarResult>().gameObject.activeInHierarchy), "no war result" + Dump());
            Assert.Equal(match.Id.ToString(), mHost.Server.WaitForRequest(101, 0).Cells[1]);
            Assert.Equal(coins + 2000, mMe.Coins);
            Assert.Equal(5UL, mMe.Fish);
            Assert.Equal((ulong)RequestHandlers.WinCups, mMe.Cups);
            Assert.Equal(mMe.Coins, Gd.Bank.Coins);
            Assert.True(Live<NinjaWarResult>().WinLight.gameObject.activeSelf);
            Assert.Equal("-1", ServerCall(101, mMe.Id.ToString(), match.Id.ToString())[0]);
            Assert.Equal(coins + 2000, mMe.Coins);
        }
    }
}
