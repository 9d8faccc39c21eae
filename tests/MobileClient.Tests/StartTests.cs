using System;
using System.IO;
using GameServer;
using Launcher;
using UnityEngine;
using Xunit;

namespace MobileClient.Tests
{
    /// <summary>
    /// The start (job 1) as the Launcher runs it: scene "Loading" with CSLoading, the customer
    /// policy, PublicHolder.InitHolder, the guest login chain against the game-server stand-in,
    /// then scene "Game" and CSNinja.Start; a new player's first login with its pop-ups; and the
    /// frozen account the server refuses.
    /// </summary>
    public class StartTests : IDisposable
    {
        // Request ids as the client sends them (ClientAssistant): the login, the first reply of the
        // chain, its last request, and the login log CSNinja.Start sends.
        private const int PlayerLogin = (int)ClientProvider.AssistFunc.ID.Player_Login;
        private const int InitSystem = (int)ClientProvider.AssistFunc.ID.System_Init;
        private const int GetGameItemList = 104;
        private const int SetLogLogin = 36;

        private readonly string mPrefs = Path.Combine(Path.GetTempPath(), "start-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        private readonly Host mHost;
        private readonly string mDevice;

        public StartTests()
        {
            Engine.Reset();
            Engine.PlayerPrefsPath = mPrefs;
            mHost = Host.WithStandIn();
            mDevice = SystemInfo.deviceUniqueIdentifier.Trim();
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

        /// <summary>Loads "Loading", waits for the policy screen and agrees to it.</summary>
        private void StartAndAgree()
        {
            mHost.Start();
            Assert.True(mHost.FramesUntil(Host.LoadingWaits, 300));
            string error;
            Assert.True(mHost.Tap("CSCustomerPolicy.ClickAgreePolicy", out error), error);
        }

        [Fact]
        public void GuestLoginReachesTheGameSceneWithThePlayersData()
        {
            PlayerRecord player;
            lock (mHost.Server.Players.SyncRoot)
            {
                player = mHost.Server.Players.Create(0, mDevice, mDevice);
                player.NickName = "Kage";
                player.Coins = 4321;
                player.Weapons.Add(new WeaponRecord { InstId = 7, EquipRole = 0, WeaponId = 502, Level = 3, Exp = 15 });
            }

            StartAndAgree();
            Assert.True(mHost.FramesUntil(() => Engine.LoadedLevel == "Game", 900));
            // CSNinja.Start runs on the next frame and logs the login.
            mHost.Frames(2);
            Assert.NotNull(mHost.Server.WaitForRequest(SetLogLogin, 2000));

            Assert.Equal("1", PlayerPrefs.GetString("isCustomerAgree", "0"));
            CSGlobalData global = PublicHolder.Instance.GlobalData;
            Assert.Equal((byte)0, global.mySnType);
            Assert.Equal(player.Id, global.myId);
            Assert.Equal("Kage", global.myNickName);
            Assert.Equal(4321UL, global.Bank.Coins);
            BanWeaponTemp weapon = global.list_BanWeaponTemp.Find(w => w.instID == 7);
            Assert.NotNull(weapon);
            Assert.Equal(502, weapon.id);
            Assert.Equal(3, weapon.curLevel);
            Assert.NotNull(CSNinja.singleNinja);
            Assert.NotNull(mHost.Server.WaitForRequest(GetGameItemList, 0));
        }

        /// <summary>
        /// A new player's first login: the tutorial run starts at once; leaving it for the menu
        /// opens the nickname dialog; an empty name is not sent, a typed one is (SetNickname 22)
        /// and becomes the player's; then the seven-day reward of the login record (43) shows.
        /// </summary>
        [Fact]
        public void ANewPlayerNamesTheNinjaThenSeesTheLoginReward()
        {
            StartAndAgree();
            Assert.True(mHost.FramesUntil(() => Engine.LoadedLevel == "Game" && PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming, 900));
            mHost.Frames(30);
            Tap("CSBtnManager.ClickPauseBtn");
            mHost.Frames(10);
            Tap("CSBtnManager.ClickResumeSceneToMenu");
            CSNameNinja naming = null;
            Assert.True(mHost.FramesUntil(() => (naming = (CSNameNinja)Host.FindLive("CSNameNinja")) != null, 120), "no nickname dialog");
            string field = Host.PathOf(naming.IFNickName.transform);
            string error;

            Assert.True(mHost.Type(field, string.Empty, out error), error);
            Tap("CSNameNinja.ClickConfirmName");
            mHost.Frames(10);
            Assert.Null(mHost.Server.WaitForRequest(22, 0));
            Assert.True(mHost.Type(field, "Raiden", out error), error);
            Tap("CSNameNinja.ClickConfirmName");
            Assert.True(mHost.FramesUntil(() => GameObject.Find("CSNinja.Obj7DaysReward(Clone)") != null, 120), "no login reward");

            Assert.Equal("Raiden", PublicHolder.Instance.GlobalData.myNickName);
            Assert.Equal("Raiden", mHost.Server.Players.Get(PublicHolder.Instance.GlobalData.myId).NickName);
            Assert.True(naming == null);
        }

        /// <summary>
        /// A named player's login the day after the first reward: the seven-day dialog shows the
        /// round with day 1 taken and day 2 as today's; take sends TakeLoginReward 44, the coins
        /// reach both sides, the dialog closes and the login pop-ups go on (GetDomainRankRewardInfo 125).
        /// </summary>
        [Fact]
        public void TheNextDaysLoginRewardIsTakenAndThePopUpsGoOn()
        {
            PlayerRecord player;
            lock (mHost.Server.Players.SyncRoot)
            {
                player = mHost.Server.Players.Create(0, mDevice, mDevice);
                player.NickName = "Kage";
                player.PassedTutorials.Add(0);
                player.LastLoginReward = DateTime.Now.AddDays(-1);
                player.LoginRewardCount = 1;
            }

            StartAndAgree();
            CS7DaysReward dialog = null;
            Assert.True(mHost.FramesUntil(() => (dialog = (CS7DaysReward)Host.FindLive("CS7DaysReward")) != null && dialog.gameObject.activeInHierarchy, 900), "no login reward");
            mHost.Frames(2);
            for (int i = 0; i < 7; i++)
            {
                Assert.EndsWith("x" + RequestHandlers.LoginRewards[i, 1], dialog.STRewards[i].Text);
            }
            Assert.True(dialog.TrReceived[0].gameObject.activeSelf);
            Assert.False(dialog.TrReceived[1].gameObject.activeSelf);
            Assert.Equal(dialog.STRewards[1].transform, dialog.TrToday.parent);
            Assert.Null(mHost.Server.WaitForRequest(125, 0));
            ulong coins = PublicHolder.Instance.GlobalData.Bank.Coins;

            string error;
            Assert.True(mHost.Press(Host.PathOf(dialog.transform) + "/BtnTake", out error), error);
            Assert.True(mHost.FramesUntil(() => dialog == null, 120), "the dialog stays");

            Assert.NotNull(mHost.Server.WaitForRequest(44, 0));
            ulong expected = coins + (ulong)RequestHandlers.LoginRewards[1, 1];
            Assert.Equal(expected, PublicHolder.Instance.GlobalData.Bank.Coins);
            Assert.Equal(expected, mHost.Server.Players.Get(player.Id).Coins);
            Assert.False(PublicHolder.Instance.GlobalData.DailyRewardSingleton.HasDailyReward);
            Assert.NotNull(mHost.Server.WaitForRequest(125, 2000));
        }

        private void Tap(string target)
        {
            string error;
            Assert.True(mHost.Tap(target, out error), error);
            mHost.Frames(1);
        }

        [Fact]
        public void FrozenAccountStopsTheLoadingWithTheNotice()
        {
            mHost.Server.FreezeAccount(0, mDevice, "2027-01-01 00:00:00", "cheating");

            StartAndAgree();
            Assert.True(mHost.FramesUntil(() => CSLoading.Instance.ObjFrozenAccount.activeInHierarchy, 900));
            mHost.Frames(30);

            Assert.Equal("Loading", Engine.LoadedLevel);
            Assert.Contains("cheating", CSLoading.Instance.STFrozenInfo.Text);
            Assert.Contains("2027-01-01", CSLoading.Instance.STFrozenInfo.Text);
            Assert.NotNull(mHost.Server.WaitForRequest(PlayerLogin, 0));
            Assert.Null(mHost.Server.WaitForRequest(InitSystem, 0));
        }
    }
}
