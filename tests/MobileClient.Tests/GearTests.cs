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
        private const int SelectDragon = 19;
        private const int UnlockDragon = 20;
        private const int GetDragonFeedInfo = 76;
        private const int FeedDragon = 77;
        private const int GetDragonFeedReward = 78;
        private const int OperateDragon = 96;
        private const int StrengthenWeapon = 106;
        private const int EvolveWeapon = 107;
        private const int SelectWeapon = 108;
        private const int OperateNinja2 = 68;
        private const int FinishGame4 = 90;
        private const int UnlockNinjaSkin = 92;
        private const int PutOnNinjaSkin = 93;
        private const int UnlockArchimedes = 66;
        private const int EvolveDragon = 151;

        private readonly string mPrefs = Path.Combine(Path.GetTempPath(), "gear-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        private readonly Host mHost;
        private readonly PlayerRecord mPlayer;

        public GearTests()
        {
            Engine.Reset();
            Engine.PlayerPrefsPath = mPrefs;
            // The run's flags are statics the game sets as it plays; a fresh launch starts with them clear.
            CSNinja.isChangingBG = false;
            CSNinja.isOpenRush = false;
            CSNinja.isTutorialNotControl = false;
            CSNinja.isFreeMove = false;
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

        /// <summary>A finger pressing the button of that object, found by its path as `press` finds it.</summary>
        private void Press(GameObject button)
        {
            string path = button.name;
            for (Transform t = button.transform.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            string error;
            Assert.True(mHost.Press(path, out error), error);
            mHost.Frames(1);
        }

        /// <summary>The live copy of a panel's prefab (named after the field it was copied from).</summary>
        private static GameObject Live(string name)
        {
            GameObject go = GameObject.Find(name + "(Clone)");
            return go != null && go.activeInHierarchy ? go : null;
        }

        /// <summary>Opens the character panel, brings a ninja to the show point with its row's button and chooses it.</summary>
        private void ChooseNinja(string rowButton)
        {
            Tap("CSBtnManager.ClickCharacter");
            mHost.Frames(5);
            Tap(rowButton);
            CSCharacterControl panel = (CSCharacterControl)Host.FindLive("CSCharacterControl");
            Assert.True(FramesUntil(() => !panel.isTreasureMove));
            Tap("CSCharacterControl.ClickChooseNinja");
        }

        [Fact]
        public void UnlockingANinjaSpendsTheServersCoinsAndClosingSelectsIt()
        {
            mPlayer.Coins = 40000;
            StartAtMenu();

            ChooseNinja("CSCharacterControl.ClickCharacter3");
            Assert.NotNull(mHost.Server.WaitForRequest(UnlockNinja, 2000));
            Assert.True(FramesUntil(() => !Global.NinjaList[(int)NinjaName.TieJia].IsLocked));
            // TieJia costs 30000 coins: the stand-in took them and the game shows what it holds.
            Assert.Equal(10000UL, mPlayer.Coins);
            Assert.Equal(1, mPlayer.Ninjas[(int)NinjaName.TieJia].Level);
            Assert.Equal(1, Global.NinjaList[(int)NinjaName.TieJia].RealLevel);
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

        /// <summary>Where a weapon panel's first icon shows on the 960x640 screen (Scenes.ArrangeScroll).</summary>
        private const float FirstIconX = 288f, FirstIconY = 560f;

        [Fact]
        public void StrengtheningAWeaponEatsTheChosenOneAndRaisesItsExpOnBothSides()
        {
            WeaponRecord held = mPlayer.Weapons[0];
            // A spare one-star weapon no ninja holds, to be eaten.
            WeaponRecord spare = new WeaponRecord { InstId = 2, EquipRole = RequestHandlers.NoHolder, WeaponId = 501, Level = 1 };
            mPlayer.Weapons.Add(spare);
            StartAtMenu();

            Tap("CSBtnManager.ClickNewWeapon");
            Assert.True(FramesUntil(() => Host.FindLive("BanWeaponSystem") != null && ((BanWeaponSystem)Host.FindLive("BanWeaponSystem")).list_Weapon.Count == 2));
            Tap("BanWeaponSystem.BtnUpgrade");
            BanWeaponUpgrade upgrade = null;
            Assert.True(FramesUntil(() => (upgrade = (BanWeaponUpgrade)Host.FindLive("BanWeaponUpgrade")) != null && upgrade.list_Weapon.Count == 1));
            // The upgrade panel's scroll lists the spare weapon; a finger on its icon (the list's
            // first cell, seen through the panel's UI camera) chooses it.
            mHost.Frames(5);
            mHost.Touch(FirstIconX, FirstIconY);
            Assert.Single(upgrade.list_Material);
            // Too few coins on the server: it refuses (-2), and the next strengthening still goes out.
            lock (mHost.Server.Players.SyncRoot) { mPlayer.Coins = 50; }
            Tap("BanWeaponUpgrade.BtnUpgrade");
            Assert.NotNull(mHost.Server.WaitForRequest(StrengthenWeapon, 2000));
            mHost.Frames(10);
            lock (mHost.Server.Players.SyncRoot) { mPlayer.Coins = 1000; }
            Tap("BanWeaponUpgrade.BtnUpgrade");
            Assert.True(FramesUntil(() => mHost.Server.Received.FindAll(r => r.FuncId == StrengthenWeapon).Count == 2));

            ReceivedRequest strengthen = mHost.Server.WaitForRequest(StrengthenWeapon, 2000);
            Assert.NotNull(strengthen);
            Assert.Equal(new[] { held.InstId.ToString(), "1", spare.InstId.ToString() }, new[] { strengthen.Cells[1], strengthen.Cells[2], strengthen.Cells[3] });
            BanWeaponTemp weapon = Global.list_BanWeaponTemp.Find(w => w.instID == held.InstId);
            Assert.True(FramesUntil(() => weapon.curExp > 0));
            Assert.True(held.Exp > 0);
            Assert.Equal(held.Exp, weapon.curExp);
            Assert.Equal(held.Level, weapon.curLevel);
            // The eaten weapon is gone on both sides and the strengthening cost 100 coins.
            Assert.Null(mPlayer.FindWeapon(spare.InstId));
            Assert.DoesNotContain(Global.list_BanWeaponTemp, w => w.instID == spare.InstId);
            Assert.Equal(900UL, mPlayer.Coins);
            Assert.Equal(900UL, Global.Bank.Coins);
        }

        [Fact]
        public void AStrengtheningThatReachesTheTopLevelStopsThereOnBothSides()
        {
            WeaponRecord held = mPlayer.Weapons[0];
            held.WeaponId = 502;
            held.Level = 17;
            held.Exp = 1750;
            // One strengthening material (201: 100 exp), more than the last 50 the top level (18) needs.
            mPlayer.AddItem(201, 1);
            StartAtMenu();

            Tap("CSBtnManager.ClickNewWeapon");
            Assert.True(FramesUntil(() => Host.FindLive("BanWeaponSystem") != null && ((BanWeaponSystem)Host.FindLive("BanWeaponSystem")).list_Weapon.Count > 0));
            Tap("BanWeaponSystem.BtnUpgrade");
            BanWeaponUpgrade upgrade = null;
            Assert.True(FramesUntil(() => (upgrade = (BanWeaponUpgrade)Host.FindLive("BanWeaponUpgrade")) != null && upgrade.list_Weapon.Count == 1));
            mHost.Frames(5);
            mHost.Touch(FirstIconX, FirstIconY);
            Tap("BanWeaponUpgrade.BtnUpgrade");

            ReceivedRequest strengthen = mHost.Server.WaitForRequest(StrengthenWeapon, 2000);
            Assert.NotNull(strengthen);
            Assert.Equal(new[] { "2", "201" }, new[] { strengthen.Cells[2], strengthen.Cells[3] });
            BanWeaponTemp weapon = Global.list_BanWeaponTemp.Find(w => w.instID == held.InstId);
            // What is left over the top level is lost, on both sides, and the panel offers no more strengthening.
            Assert.True(FramesUntil(() => weapon.curLevel == 18 && !upgrade.go_BtnUpgrade.activeSelf));
            Assert.Equal(0, weapon.curExp);
            Assert.True(upgrade.go_BtnAlreadyMax.activeSelf);
            Assert.Equal(18, held.Level);
            Assert.Equal(0, held.Exp);
            Assert.Equal(0, mPlayer.ItemAmount(201));
            Assert.Equal(900UL, mPlayer.Coins);
        }

        [Fact]
        public void EquippingAWeaponFromTheCharacterPanelPutsItInTheNinjasHandOnBothSides()
        {
            WeaponRecord held = mPlayer.Weapons[0];
            WeaponRecord spare = new WeaponRecord { InstId = 2, EquipRole = RequestHandlers.NoHolder, WeaponId = 502, Level = 3, Exp = 10 };
            mPlayer.Weapons.Add(spare);
            StartAtMenu();

            Tap("CSBtnManager.ClickCharacter");
            mHost.Frames(10);
            Tap("CSCharacterControl.ClickChangeWeapon");
            Assert.NotNull(Host.FindLive("CSCharacterWeapon"));
            // A press on the spare weapon's row in the list shows it; the equip button puts it on.
            mHost.Frames(5);
            CSCharacterWeaponCell row = Array.Find(UnityEngine.Object.FindObjectsOfType<CSCharacterWeaponCell>(), c => c.Weapon != null && c.Weapon.instID == spare.InstId);
            Assert.NotNull(row);
            Press(row.Btn_Click.gameObject);
            Tap("CSCharacterWeapon.ClickEquipWeapon");

            ReceivedRequest select = mHost.Server.WaitForRequest(SelectWeapon, 2000);
            Assert.NotNull(select);
            Assert.Equal(new[] { "0", held.InstId.ToString(), spare.InstId.ToString() }, new[] { select.Cells[1], select.Cells[2], select.Cells[3] });
            BanWeaponTemp spareInGame = Global.GetBanWeaponTempByInstID(spare.InstId);
            Assert.True(FramesUntil(() => spareInGame.owner == 0));
            Assert.Equal(spare.InstId, mPlayer.Ninjas[0].WeaponInstId);
            Assert.Equal(0, spare.EquipRole);
            Assert.Equal(RequestHandlers.NoHolder, held.EquipRole);
            Assert.Equal(spare.InstId, Global.NinjaList[0].WeaponInstID);
            Assert.Equal(127, Global.GetBanWeaponTempByInstID(held.InstId).owner);
        }

        [Fact]
        public void NinjaLevelUpsArePaidAtOnceAndSentWhenThePanelCloses()
        {
            StartAtMenu();
            Tap("CSBtnManager.ClickCharacter");
            mHost.Frames(10);
            CSGlobalData.NinjaProperty xiaoHei = Global.NinjaList[(int)NinjaName.XiaoHei];
            Assert.Equal(1, xiaoHei.Level);

            // Each level-up is paid from the coins the game shows and counted, not sent yet.
            Tap("CSCharacterControl.ClickUpgradeNinja");
            Tap("CSCharacterControl.ClickUpgradeNinja");
            Assert.Equal(3, xiaoHei.Level);
            ulong coins = Global.Bank.Coins;
            Assert.True(coins < 1000UL);
            Assert.Null(mHost.Server.WaitForRequest(OperateNinja2, 0));

            // Closing the panel sends both level-ups of ninja 0; the server books the same price.
            Tap("CSCharacterControl.ClickCloseCharacter");
            ReceivedRequest sync = mHost.Server.WaitForRequest(OperateNinja2, 2000);
            Assert.NotNull(sync);
            Assert.Equal("2", sync.Cells[1]);
            Assert.True(FramesUntil(() => mPlayer.Ninjas[0].Level == 3));
            mHost.Frames(10);
            Assert.Equal(coins, mPlayer.Coins);
            Assert.Equal(coins, Global.Bank.Coins);
            Assert.Equal(3, xiaoHei.Level);
        }

        [Fact]
        public void AnUnlockThePlayerCannotAffordIsNotSentAndOffersTheShop()
        {
            mPlayer.Coins = 20000;
            StartAtMenu();

            ChooseNinja("CSCharacterControl.ClickCharacter3");
            // The game checks the price itself: with no level-ups to sync first, it offers coins
            // at once and asks the server for nothing.
            Assert.True(FramesUntil(() => Host.FindLive("CSBuyCoin") != null && Host.FindLive("CSBuyCoin").gameObject.activeInHierarchy));
            Assert.Null(mHost.Server.WaitForRequest(UnlockNinja, 200));
            Assert.Equal(20000UL, mPlayer.Coins);
            Assert.Equal(0, mPlayer.Ninjas[(int)NinjaName.TieJia].Level);
            Assert.Equal(20000UL, Global.Bank.Coins);
            Assert.True(Global.NinjaList[(int)NinjaName.TieJia].IsLocked);
            Assert.Equal(NinjaName.XiaoHei, Global.ninjaInUse.NinjaName);
        }

        /// <summary>Brings a row of the open panel to its show point with its button and lifts a finger on the list.</summary>
        private void ChooseRow(string rowButton, Func<bool> moving)
        {
            Tap(rowButton);
            Assert.True(FramesUntil(() => !moving()));
            mHost.Touch(480f, 320f);
            mHost.Frames(10);
        }

        [Fact]
        public void ARowOfTheCharacterPanelIsShownAfterAReleaseOnTheListAndUnlockedSelectedAndLevelled()
        {
            mPlayer.Coins = 40000;
            StartAtMenu();
            Tap("CSBtnManager.ClickCharacter");
            mHost.Frames(5);
            CSCharacterControl panel = (CSCharacterControl)Host.FindLive("CSCharacterControl");

            ChooseRow("CSCharacterControl.ClickCharacter3", () => panel.isTreasureMove);
            // The panel now shows TieJia (its cap is 80), before anything is bought.
            Assert.Equal(NinjaName.TieJia, Global.ninjaHandler.NinjaName);
            Assert.Equal("[80级]", panel.STMaxLevel.Text);

            Tap("CSCharacterControl.ClickChooseNinja");
            Assert.NotNull(mHost.Server.WaitForRequest(UnlockNinja, 2000));
            Assert.True(FramesUntil(() => !Global.NinjaList[(int)NinjaName.TieJia].IsLocked));
            // Each step costs what the panel shows for it (TieJia's own price list: 160, then 240).
            ulong shown = ulong.Parse(panel.STNinjaLvCost.Text);
            Tap("CSCharacterControl.ClickUpgradeNinja");
            shown += ulong.Parse(panel.STNinjaLvCost.Text);
            Tap("CSCharacterControl.ClickUpgradeNinja");
            // Closing sends the level-ups (68), then the choice (17).
            Tap("CSCharacterControl.ClickCloseCharacter");
            Assert.True(FramesUntil(() => mPlayer.NinjaInUse == (int)NinjaName.TieJia && mPlayer.Ninjas[(int)NinjaName.TieJia].Level == 3));
            Assert.NotNull(mHost.Server.WaitForRequest(OperateNinja2, 0));
            Assert.Equal(3, Global.NinjaList[(int)NinjaName.TieJia].Level);
            mHost.Frames(10);
            Assert.Equal(10000UL - shown, mPlayer.Coins);
            Assert.Equal(10000UL - shown, Global.Bank.Coins);
            // The panel is gone and the menu shows the new ninja.
            Assert.True(FramesUntil(() => panel == null));
            Assert.Equal(NinjaName.TieJia, Global.ninjaInUse.NinjaName);
        }

        [Fact]
        public void ASkinWithoutItsItemsShowsWhatIsLacking()
        {
            StartAtMenu();
            Tap("CSBtnManager.ClickCharacter");
            mHost.Frames(5);
            Tap("CSCharacterControl.ClickUpDressView");
            mHost.Frames(30);
            Tap("CSCharacterControl.ClickNinjaSkin");

            // XiaoHei's second skin takes 5 HuoWenShi and 10 ZhiHunShi: none held, both in red.
            GameObject lack = Live("CSCharacterControl.ObjLackMaterial");
            Assert.NotNull(lack);
            CSCharacterLackMaterial hint = lack.GetComponent<CSCharacterLackMaterial>();
            Assert.Equal(new[] { "0", "0", "/5", "/10" }, new[] { hint.STTreasureNum[0].text, hint.STTreasureNum[1].text, hint.STTreasureNum[2].text, hint.STTreasureNum[3].text });
            Assert.Equal(Color.red, hint.STTreasureNum[0].color);
            Assert.Null(mHost.Server.WaitForRequest(UnlockNinjaSkin, 0));
        }

        [Fact]
        public void ASkinIsUnlockedWithItsItemsAndPutOnOnBothSides()
        {
            lock (mHost.Server.Players.SyncRoot)
            {
                mPlayer.Ninjas[0].Level = 60;
                mPlayer.AddItem((int)TreasureName.HuoWenShi, 5);
                mPlayer.AddItem((int)TreasureName.ZhiHunShi, 10);
            }
            StartAtMenu();
            Tap("CSBtnManager.ClickCharacter");
            mHost.Frames(5);
            Tap("CSCharacterControl.ClickUpDressView");
            mHost.Frames(30);

            Tap("CSCharacterControl.ClickNinjaSkin");
            Assert.NotNull(mHost.Server.WaitForRequest(UnlockNinjaSkin, 2000));
            Assert.True(FramesUntil(() => mPlayer.Ninjas[0].OwnedSkins.Contains(1) && Global.NinjaList[0].IsSkinUnlock(1)));
            Assert.Equal(0, mPlayer.ItemAmount((int)TreasureName.HuoWenShi));
            Assert.Equal(0, Global.Treasure.TreasureAmount(TreasureName.HuoWenShi));

            Tap("CSCharacterControl.ClickNinjaSkin");
            Assert.NotNull(mHost.Server.WaitForRequest(PutOnNinjaSkin, 2000));
            Assert.True(FramesUntil(() => mPlayer.Ninjas[0].Skin == 1 && Global.NinjaList[0].SkinIndex == 1));
        }

        [Fact]
        public void AnOwnedSkinRaisesTheCapAtTheLoginAndStepsFromSixtyCostJadeOnBothSides()
        {
            lock (mHost.Server.Players.SyncRoot)
            {
                mPlayer.Ninjas[0].Level = 60;
                mPlayer.Ninjas[0].OwnedSkins.Add(1);
                mPlayer.Ninjas[0].Skin = 1;
                mPlayer.Coins = 30000;
                mPlayer.Jade = 25;
            }
            StartAtMenu();
            CSGlobalData.NinjaProperty xiaoHei = Global.NinjaList[(int)NinjaName.XiaoHei];
            Assert.True(xiaoHei.IsSkinUnlock(1));
            Assert.Equal(100, xiaoHei.MaxLevel);

            // Steps 60 and 61 cost 10 jade each; the third, 10 more, is refused and the two are sent.
            Tap("CSBtnManager.ClickCharacter");
            mHost.Frames(10);
            Tap("CSCharacterControl.ClickUpgradeNinja");
            Tap("CSCharacterControl.ClickUpgradeNinja");
            Tap("CSCharacterControl.ClickUpgradeNinja");
            ReceivedRequest sync = mHost.Server.WaitForRequest(OperateNinja2, 2000);
            Assert.NotNull(sync);
            Assert.Equal("2", sync.Cells[1]);
            Assert.True(FramesUntil(() => mPlayer.Ninjas[0].Level == 62));
            mHost.Frames(10);
            Assert.Equal(62, xiaoHei.Level);
            Assert.Equal(5UL, mPlayer.Jade);
            Assert.Equal(5UL, Global.Bank.Jades);
            Assert.Equal(30000UL - 11000 - 11500, mPlayer.Coins);
            Assert.Equal(mPlayer.Coins, Global.Bank.Coins);
        }

        [Fact]
        public void ArchimedesIsGivenOnceTheGuestHasSignedInOnTheChannelsPage()
        {
            StartAtMenu();
            ChooseNinja("CSCharacterControl.ClickCharacter2");

            // A guest on the messaging channel is sent to the channel's sign-in page first.
            GameObject page = Live("CSCharacterControl.ObjQuickLooking");
            Assert.NotNull(page);
            mHost.Frames(2);
            UniWebView view = page.GetComponent<UniWebView>();
            Assert.NotNull(view);
            // The page answers its sign-in button (what the channel's page sends back).
            view.ReceiveMessage("uniwebview://login?fromLogin=true&client_id=YOUR_CLIENT_ID");

            ReceivedRequest unlock = mHost.Server.WaitForRequest(UnlockArchimedes, 2000);
            Assert.NotNull(unlock);
            Assert.True(FramesUntil(() => !Global.NinjaList[(int)NinjaName.AJMD].IsLocked));
            Assert.Equal(1, mPlayer.Ninjas[(int)NinjaName.AJMD].Level);
            Assert.Equal(NinjaName.AJMD, Global.ninjaInUse.NinjaName);
            Assert.Null(Live("CSCharacterControl.ObjQuickLooking"));
        }

        [Fact]
        public void TheChannelsPageCallingBackWithoutACodeIsRefusedAndGivesNothing()
        {
            StartAtMenu();
            ChooseNinja("CSCharacterControl.ClickCharacter2");
            mHost.Frames(2);

            // The page sends the user back to the callback with an empty code.
            StringWriter output = new StringWriter();
            mHost.Command("page uniwebview://back?url=http://127.0.0.1/oauth2_callback.html?code=", output);
            Assert.Contains(" sends ", output.ToString());
            SpriteText word = CSReceiveRewardDialog.Instance.STWords;
            Assert.True(word.gameObject.activeInHierarchy);
            Assert.Equal(PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[8], word.Text);
            Assert.NotNull(Live("CSCharacterControl.ObjQuickLooking"));
            Assert.Null(mHost.Server.WaitForRequest(UnlockArchimedes, 200));
            Assert.True(Global.NinjaList[(int)NinjaName.AJMD].IsLocked);
            Assert.Equal(0, mPlayer.Ninjas[(int)NinjaName.AJMD].Level);
        }

        /// <summary>Opens the dragon panel and waits until it shows.</summary>
        private void OpenDragons()
        {
            Tap("CSBtnManager.ClickDragon");
            Assert.NotNull(mHost.Server.WaitForRequest(GetDragonFeedInfo, 2000));
            Assert.True(FramesUntil(() => Host.FindLive("CSDragonControl") != null && Host.FindLive("CSDragonControl").gameObject.activeInHierarchy));
            // Its Start lays out the list on the next frame.
            mHost.Frames(2);
        }

        [Fact]
        public void ADueFeedRewardIsPaidOnBothSidesAndEndsTheFeed()
        {
            mPlayer.Dragons[0].HasFeed = true;
            mPlayer.Dragons[0].RewardAt = DateTime.Now.AddMinutes(-1);
            StartAtMenu();
            OpenDragons();
            CSGlobalData.DragonProperty black = Global.DragonList[(int)DragonName.BlackDragon];
            Assert.True(black.CheckIfFeedReward());

            // The feed button claims a pending feed's reward once it is due.
            Tap("CSDragonControl.ClickFeedDragon");
            Assert.NotNull(mHost.Server.WaitForRequest(GetDragonFeedReward, 2000));
            Assert.True(FramesUntil(() => !black.HasFeed));
            Assert.False(mPlayer.Dragons[0].HasFeed);
            // At least the black dragon's level in coins (100 a level), held alike on both sides.
            Assert.True(mPlayer.Coins >= 1100UL);
            Assert.Equal(mPlayer.Coins, Global.Bank.Coins);
        }

        [Fact]
        public void ADragonLevelsUpOnItsFoodUpToLevelTenAndNoFurtherUnevolved()
        {
            lock (mHost.Server.Players.SyncRoot)
            {
                mPlayer.Dragons[0].Level = 9;
                mPlayer.AddItem((int)TreasureName.Meat, 500);
                mPlayer.AddItem((int)TreasureName.Milk, 500);
            }
            StartAtMenu();
            OpenDragons();
            CSGlobalData.DragonProperty black = Global.DragonList[(int)DragonName.BlackDragon];
            Assert.Equal(9, black.Level);

            Tap("CSDragonControl.ClickBeastLevelUp");
            Assert.NotNull(mHost.Server.WaitForRequest(OperateDragon, 2000));
            Assert.True(FramesUntil(() => black.Level == 10));
            Assert.Equal(10, mPlayer.Dragons[0].Level);
            Assert.True(mPlayer.ItemAmount((int)TreasureName.Meat) < 500);
            Assert.Equal(mPlayer.ItemAmount((int)TreasureName.Meat), Global.Treasure.TreasureAmount(TreasureName.Meat));
            Assert.Equal(mPlayer.ItemAmount((int)TreasureName.Milk), Global.Treasure.TreasureAmount(TreasureName.Milk));

            // Level 10 is as far as an unevolved dragon goes: the server refuses and the food stays.
            Assert.Equal(10, black.currentMaxLevel);
            Assert.False(black.isEvolve);
            int meat = mPlayer.ItemAmount((int)TreasureName.Meat);
            int asked = mHost.Server.Received.FindAll(r => r.FuncId == OperateDragon).Count;
            Tap("CSDragonControl.ClickBeastLevelUp");
            Assert.True(FramesUntil(() => mHost.Server.Received.FindAll(r => r.FuncId == OperateDragon).Count > asked));
            mHost.Frames(10);
            Assert.Equal(10, mPlayer.Dragons[0].Level);
            Assert.Equal(10, black.Level);
            Assert.Equal(meat, mPlayer.ItemAmount((int)TreasureName.Meat));
        }

        [Fact]
        public void AnEvolvedDragonLevelsUpFromElevenOnItsTablesFoodAndShowsItsScore()
        {
            lock (mHost.Server.Players.SyncRoot)
            {
                mPlayer.Dragons[0].Level = 11;
                mPlayer.Dragons[0].Evolved = true;
                mPlayer.AddItem((int)TreasureName.Meat, 100);
                mPlayer.AddItem((int)TreasureName.Milk, 100);
            }
            StartAtMenu();
            OpenDragons();
            CSGlobalData.DragonProperty black = Global.DragonList[(int)DragonName.BlackDragon];
            CSDragonControl panel = (CSDragonControl)Host.FindLive("CSDragonControl");
            Assert.Equal("22%", panel.STDragonScore.Text);

            // Level 11's row of DragonUsedTable: 60 meat and 60 milk; level 12 scores 24%.
            Tap("CSDragonControl.ClickBeastLevelUp");
            Assert.NotNull(mHost.Server.WaitForRequest(OperateDragon, 2000));
            Assert.True(FramesUntil(() => black.Level == 12));
            Assert.Equal(12, mPlayer.Dragons[0].Level);
            Assert.Equal(40, mPlayer.ItemAmount((int)TreasureName.Meat));
            Assert.Equal(40, Global.Treasure.TreasureAmount(TreasureName.Meat));
            Assert.Equal(40, Global.Treasure.TreasureAmount(TreasureName.Milk));
            mHost.Frames(5);
            Assert.Equal("24%", panel.txFlyBonusValue.Text);
            Assert.Equal(24, black.DragonScoreAdd(false));
        }

        [Fact]
        public void ChoosingTheLockedPhoenixShowsTheFeathersItLacks()
        {
            StartAtMenu();
            OpenDragons();
            CSDragonControl panel = (CSDragonControl)Host.FindLive("CSDragonControl");
            ChooseRow("CSDragonControl.ClickDragon4", () => panel.isTreasureMove);
            Assert.Equal(DragonName.Phenix, Global.dragonHandler.Name);

            Tap("CSDragonControl.ClickChooseDragon");
            GameObject dialog = Live("CSBtnManager.ObjDialog");
            Assert.NotNull(dialog);
            Assert.Equal("0/100", dialog.GetComponent<CSDialog>().STDescription.Text);
            Assert.Null(mHost.Server.WaitForRequest(UnlockDragon, 0));
        }

        [Fact]
        public void TheDragonOnShowIsFedAndALevelUpWithoutFoodShowsWhatIsLacking()
        {
            mPlayer.Dragons[1].Level = 1;
            StartAtMenu();
            OpenDragons();
            CSDragonControl panel = (CSDragonControl)Host.FindLive("CSDragonControl");
            ChooseRow("CSDragonControl.ClickDragon2", () => panel.isTreasureMove);

            // Feeding acts on the dragon on show: the gold dragon (1 on the server).
            Tap("CSDragonControl.ClickFeedDragon");
            ReceivedRequest feed = mHost.Server.WaitForRequest(FeedDragon, 2000);
            Assert.NotNull(feed);
            Assert.Equal("1", feed.Cells[1]);
            Assert.True(FramesUntil(() => Global.DragonList[(int)DragonName.GreenDragon].HasFeed));

            Tap("CSDragonControl.ClickBeastLevelUp");
            GameObject tip = Live("CSDragonControl.TipDlg");
            Assert.NotNull(tip);
            Assert.Equal("0", tip.GetComponent<BeastLackMaterialProcess>().curNum1.Text);
            Assert.Null(mHost.Server.WaitForRequest(OperateDragon, 0));
        }

        [Fact]
        public void AnEvolveBelowLevelTenIsRefusedWithTheLowLevelNotice()
        {
            StartAtMenu();
            OpenDragons();
            Tap("CSDragonControl.ClickEvolveView");
            Tap("CSDragonControl.ClickEvolve");
            Assert.NotNull(mHost.Server.WaitForRequest(EvolveDragon, 2000));
            Assert.True(FramesUntil(() => Live("CSDragonControl.ObjLowLevel") != null));
            Assert.False(mPlayer.Dragons[0].Evolved);
        }

        /// <summary>What a collision does: the ninja's trigger meets a collider with that tag (as RunTests).</summary>
        private static void Meet(string tag, int toolTag)
        {
            GameObject thing = new GameObject(tag);
            thing.tag = tag;
            BoxCollider box = thing.AddComponent<BoxCollider>();
            if (toolTag >= 0)
            {
                thing.AddComponent<CSItem_useful>().iToolTag = toolTag;
            }
            thing.transform.position = CSNinja.singleNinja.transform.position;
            CSNinja.singleNinja.SendMessage("OnTriggerEnter", box);
        }

        [Fact]
        public void MeatPickedUpInARunIsBookedOnBothSidesWithTheResults()
        {
            StartAtMenu();
            // A player without dragon food: runs may drop it (InitSystem column 89).
            Assert.Equal(RequestHandlers.MeatAndMilkForDrops, Global.MeatAndMilkNum);
            Tap("CSBtnManager.ClickPlayBtn");
            Assert.True(FramesUntil(() => Global.theGameState == GameState.Gaming));
            mHost.Frames(60);

            Meet("item_upgradeTool", 2);
            Meet("enemy_saw", -1);
            Assert.True(mHost.FramesUntil(() => mHost.Server.WaitForRequest(FinishGame4, 0) != null, 600));
            ReceivedRequest finish = mHost.Server.WaitForRequest(FinishGame4, 0);
            Assert.Equal(new[] { "1001", "1" }, new[] { finish.Cells[110], finish.Cells[111] });
            Assert.True(FramesUntil(() => Global.Treasure.TreasureAmount(TreasureName.Meat) == 1));
            Assert.Equal(1, mPlayer.ItemAmount((int)TreasureName.Meat));
        }

        /// <summary>Opens the weapon system on the held weapon and goes on to its evolve panel.</summary>
        private BanWeaponEvolute OpenEvolve()
        {
            Tap("CSBtnManager.ClickNewWeapon");
            Assert.True(FramesUntil(() => Host.FindLive("BanWeaponSystem") != null && ((BanWeaponSystem)Host.FindLive("BanWeaponSystem")).list_Weapon.Count > 0));
            Tap("BanWeaponSystem.BtnEvolute");
            BanWeaponEvolute evolve = null;
            Assert.True(FramesUntil(() => (evolve = (BanWeaponEvolute)Host.FindLive("BanWeaponEvolute")) != null && evolve.list_Weapon.Count > 0));
            mHost.Frames(5);
            return evolve;
        }

        [Fact]
        public void EvolvingAWeaponAtItsTopLevelEatsItsTwinAndTurnsItIntoTheNextWeapon()
        {
            WeaponRecord held = mPlayer.Weapons[0];
            held.WeaponId = 502;
            held.Level = 18;
            WeaponRecord twin = new WeaponRecord { InstId = 2, EquipRole = RequestHandlers.NoHolder, WeaponId = 502, Level = 1 };
            mPlayer.Weapons.Add(twin);
            mPlayer.Coins = 5000;
            StartAtMenu();

            OpenEvolve();
            Tap("BanWeaponEvolute.BtnEvolute");
            ReceivedRequest evolve = mHost.Server.WaitForRequest(EvolveWeapon, 2000);
            Assert.NotNull(evolve);
            Assert.Equal(new[] { held.InstId.ToString(), twin.InstId.ToString() }, new[] { evolve.Cells[1], evolve.Cells[2] });
            BanWeaponTemp weapon = Global.list_BanWeaponTemp.Find(w => w.instID == held.InstId);
            // 502 evolves into 503 for 4000 coins and one 502.
            Assert.True(FramesUntil(() => weapon.id == 503));
            Assert.Equal(503, held.WeaponId);
            // It keeps its level on both sides (the next start's list reads the server's).
            Assert.Equal(18, weapon.curLevel);
            Assert.Equal(18, held.Level);
            Assert.Null(mPlayer.FindWeapon(twin.InstId));
            Assert.DoesNotContain(Global.list_BanWeaponTemp, w => w.instID == twin.InstId);
            Assert.Equal(1000UL, mPlayer.Coins);
            Assert.Equal(1000UL, Global.Bank.Coins);

            // The success view shows the new weapon; its yes button closes it and the panel stays (503 evolves further).
            Assert.True(FramesUntil(() => Host.FindLive("BanEvoluteFXView") != null && Host.FindLive("BanEvoluteFXView").gameObject.activeInHierarchy));
            Tap("BanEvoluteFXView.BtnYes");
            Assert.True(FramesUntil(() => Host.FindLive("BanEvoluteFXView") == null));
            Assert.NotNull(Host.FindLive("BanWeaponEvolute"));
        }

        [Fact]
        public void AWeaponBelowItsTopLevelCanNotEvolve()
        {
            WeaponRecord held = mPlayer.Weapons[0];
            held.WeaponId = 502;
            held.Level = 17;
            mPlayer.Weapons.Add(new WeaponRecord { InstId = 2, EquipRole = RequestHandlers.NoHolder, WeaponId = 502, Level = 1 });
            mPlayer.Coins = 5000;
            StartAtMenu();

            OpenEvolve();
            Tap("BanWeaponEvolute.BtnEvolute");
            // The panel says why (a dialog) and the server is not asked.
            Assert.True(FramesUntil(() => Host.FindLive("BanDialogView") != null && Host.FindLive("BanDialogView").gameObject.activeInHierarchy));
            Assert.Null(mHost.Server.WaitForRequest(EvolveWeapon, 200));
            Assert.Equal(502, held.WeaponId);
            Assert.Equal(2, mPlayer.Weapons.Count);
            Assert.Equal(5000UL, mPlayer.Coins);

            // Its yes button closes the dialog shown (the prefab it was copied from is not in the scene).
            Tap("BanDialogView.BtnYes");
            Assert.True(FramesUntil(() => Host.FindLive("BanDialogView") == null));
        }

        [Fact]
        public void UnlockingADragonSpendsTheServersCoinsAndUnlocksItInTheGame()
        {
            mPlayer.Coins = 40000;
            StartAtMenu();
            OpenDragons();

            Tap("CSDragonControl.ClickDragon2");
            CSDragonControl panel = (CSDragonControl)Host.FindLive("CSDragonControl");
            Assert.True(FramesUntil(() => !panel.isTreasureMove));
            Tap("CSDragonControl.ClickChooseDragon");
            ReceivedRequest unlock = mHost.Server.WaitForRequest(UnlockDragon, 2000);
            Assert.NotNull(unlock);
            Assert.Equal("1", unlock.Cells[1]);
            CSGlobalData.DragonProperty green = Global.DragonList[(int)DragonName.GreenDragon];
            // The gold dragon costs 30000 coins.
            Assert.True(FramesUntil(() => !green.IsLocked));
            Assert.Equal(1, mPlayer.Dragons[1].Level);
            Assert.Equal(10000UL, mPlayer.Coins);
            Assert.Equal(10000UL, Global.Bank.Coins);
        }

        [Fact]
        public void ChoosingAnOwnedDragonIsSentWhenThePanelCloses()
        {
            mPlayer.Dragons[1].Level = 1;
            StartAtMenu();
            OpenDragons();

            Tap("CSDragonControl.ClickDragon2");
            CSDragonControl panel = (CSDragonControl)Host.FindLive("CSDragonControl");
            Assert.True(FramesUntil(() => !panel.isTreasureMove));
            Tap("CSDragonControl.ClickChooseDragon");
            Assert.Equal(DragonName.GreenDragon, Global.ninjaInUse.DragonName);
            Assert.Null(mHost.Server.WaitForRequest(SelectDragon, 0));

            Tap("CSDragonControl.ClickDragonBackToShop");
            ReceivedRequest select = mHost.Server.WaitForRequest(SelectDragon, 2000);
            Assert.NotNull(select);
            // The server numbers dragons from 0: the gold dragon is 1.
            Assert.Equal("1", select.Cells[1]);
            Assert.True(FramesUntil(() => mPlayer.DragonInUse == 1));
            // The reply's levels land in the game's list and the panel goes back to the menu.
            Assert.True(FramesUntil(() => !panel.gameObject.activeInHierarchy));
            Assert.Equal(1, Global.DragonList[(int)DragonName.BlackDragon].Level);
            Assert.Equal(1, Global.DragonList[(int)DragonName.GreenDragon].Level);
            Assert.True(Global.DragonList[(int)DragonName.Satan].IsLocked);
        }
    }
}
