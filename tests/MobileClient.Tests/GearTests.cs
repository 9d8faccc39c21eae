using System;
using System.IO;
using GameServer;
using Launcher;
using UnityEngine;
using Xunit;

namespace MobileClient.Tests
{
    /// <summary>
    /// The gear menus from the main menu: characters (CSCharacterControl), dragons
    /// (CSDragonControl) and weapons (BanWeaponSystem), each through its button, the request the
    /// game sends, the stand-in's reply and the state the game keeps.
    /// </summary>
    public class GearTests : IDisposable
    {
        // Request ids as the client sends them (ClientAssistant).
        private const int SelectNinja = 17;
        private const int UnlockNinja = 89;
        private const int GetDragonFeedInfo = 76;
        private const int FeedDragon = 77;

        private readonly string mPrefs = Path.Combine(Path.GetTempPath(), "gear-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        private readonly Host mHost;
        private readonly PlayerRecord mPlayer;

        public GearTests()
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

        private CSGlobalData Global
        {
            get { return PublicHolder.Instance.GlobalData; }
        }

        /// <summary>Starts the game, agrees to the customer policy and runs until the menu is up.</summary>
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

        private bool FramesUntil(Func<bool> condition)
        {
            return mHost.FramesUntil(condition, 300);
        }

        /// <summary>Opens the character panel, brings ninja 3 (TieJia) to the show point and chooses it.</summary>
        private void ChooseTieJia()
        {
            Tap("CSBtnManager.ClickCharacter");
            mHost.Frames(5);
            Tap("CSCharacterControl.ClickCharacter3");
            CSCharacterControl panel = (CSCharacterControl)Host.FindLive("CSCharacterControl");
            Assert.True(FramesUntil(() => !panel.isTreasureMove));
            Tap("CSCharacterControl.ClickChooseNinja");
        }

        [Fact]
        public void UnlockingANinjaSpendsTheServersCoinsAndClosingSelectsIt()
        {
            mPlayer.Coins = 40000;
            StartAtMenu();

            ChooseTieJia();
            Assert.NotNull(mHost.Server.WaitForRequest(UnlockNinja, 2000));
            Assert.True(FramesUntil(() => !Global.NinjaList[(int)NinjaName.TieJia].IsLocked));
            // TieJia costs 30000 coins: the stand-in took them and the game shows what it holds.
            Assert.Equal(10000UL, mPlayer.Coins);
            Assert.Equal(1, mPlayer.Ninjas[(int)NinjaName.TieJia].Level);
            Assert.Equal(10000UL, Global.Bank.Coins);
            Assert.Equal(NinjaName.TieJia, Global.ninjaInUse.NinjaName);
            // The ninja came with its weapon, now in the game's list and in its hand.
            ulong weapon = mPlayer.Ninjas[(int)NinjaName.TieJia].WeaponInstId;
            Assert.Equal(weapon, Global.ninjaInUse.WeaponInstID);
            Assert.Contains(Global.list_BanWeaponTemp, w => w.instID == weapon);

            // Leaving with another ninja than the one the panel opened with tells the server.
            Tap("CSCharacterControl.ClickCloseCharacter");
            ReceivedRequest select = mHost.Server.WaitForRequest(SelectNinja, 2000);
            Assert.NotNull(select);
            Assert.Equal(((int)NinjaName.TieJia).ToString(), select.Cells[1]);
            Assert.True(FramesUntil(() => mPlayer.NinjaInUse == (int)NinjaName.TieJia));
        }

        [Fact]
        public void FeedingADragonTakesEnergyOnBothSidesAndStartsItsFeed()
        {
            StartAtMenu();
            Tap("CSBtnManager.ClickDragon");
            Assert.NotNull(mHost.Server.WaitForRequest(GetDragonFeedInfo, 2000));
            Assert.True(FramesUntil(() => Host.FindLive("CSDragonControl") != null && Host.FindLive("CSDragonControl").gameObject.activeInHierarchy));
            CSGlobalData.DragonProperty black = Global.DragonList[(int)DragonName.BlackDragon];
            Assert.False(black.HasFeed);
            Assert.Equal(RequestHandlers.DragonFeedsPerDay, black.FeedNum);

            Tap("CSDragonControl.ClickFeedDragon");
            ReceivedRequest feed = mHost.Server.WaitForRequest(FeedDragon, 2000);
            Assert.NotNull(feed);
            // The server numbers dragons from 0: the black dragon, the one a new player owns.
            Assert.Equal("0", feed.Cells[1]);
            Assert.True(FramesUntil(() => black.HasFeed));
            int energy = PlayerRecord.MaxEnergy - RequestHandlers.FeedEnergy;
            Assert.Equal(energy, mPlayer.Energy);
            Assert.Equal(energy, Global.Energy.Energy);
            Assert.Equal(RequestHandlers.DragonFeedsPerDay - 1, black.FeedNum);
            Assert.True(mPlayer.Dragons[0].HasFeed);
            Assert.True(black.TimeToGetReward > DateTime.Now);
        }
    }
}
