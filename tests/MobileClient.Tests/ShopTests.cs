/*
 * Plays the lottery, treasure box, shop, limit gift and daily mission flows end to end.
 * StartAtMenu seeds one record for this machine's device on the server, starts the game, agrees to
 * the policy and waits for the menu. Each test then taps named handlers, waits for the request id
 * it expects (or checks that none arrives) and compares the client's Global state with the
 * server's record. Server reads go through Server under the players' SyncRoot, and Live finds open
 * screens by type name. Menu taps are preceded by UntilButtonsWork, which waits out the DisableBtn
 * lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using Launcher;
using UnityEngine;
using Xunit;

namespace MobileClient.Tests
{
    /// <summary>
    /// Jobs 16-19 from the start: the fish lottery and exchange, the treasure box, the shop paid in
    /// game currency, and the daily missions with the activities. Each test starts the game as the Launcher
    /// does, for a returning player (tutorial passed) the stand-in already holds, taps the menu
    /// button and checks the game's state against the stand-in's.
    /// </summary>
    public class ShopTests : IDisposable
    {
        private Host mHost;
        private PlayerRecord mPlayer;
        /// <summary>
        /// One prefs file per test instance; Dispose deletes it only if the game wrote it.
        /// </summary>
        private readonly string mPrefs = Path.Combine(Path.GetTempPath(), "shop-prefs-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Both null checks let Dispose run even when StartAtMenu stopped before the game came
            // up.
            if (PublicHolder.Instance != null && PublicHolder.Instance.GlobalData != null)
            {
                PublicHolder.Instance.GlobalData.DisableServer();
            }
            if (mHost != null) mHost.Dispose();
            Engine.Reset();
            if (File.Exists(mPrefs)) File.Delete(mPrefs);
        }

        private static CSGlobalData Global
        {
            // No null check: only valid once StartAtMenu has brought the game up.
            get { return PublicHolder.Instance.GlobalData; }
        }

        /// <summary>
        /// Starts the game for this machine's guest account, arranged first on the stand-in, and
        /// runs frames until the menu of the Game scene is up.
        /// </summary>
        /// <param name="group">With a group, the developers' build plays that group again and again (CSEnemyInit.isInitSingle).</param>
        private void StartAtMenu(Action<PlayerRecord> arrange, string group = null)
        {
            // The engine is reset and pointed at this test's prefs before the host exists, so the
            // game starts with none of another test's saved settings.
            Engine.Reset();
            Engine.PlayerPrefsPath = mPrefs;
            mHost = Host.WithStandIn();
            if (group != null)
            {
                // With EditorBuild on, the game picks up the group saved under TestScriptEnemy.
                mHost.Scenes.EditorBuild = true;
                PlayerPrefs.SetString("TestScriptEnemy", group);
            }
            // The device id fills both string fields of the record, so the game started on this
            // machine logs in as it.
            string device = SystemInfo.deviceUniqueIdentifier;
            mPlayer = mHost.Server.Players.Create(0, device, device);
            lock (mHost.Server.Players.SyncRoot)
            {
                mPlayer.PassedTutorials.Add(0);
                // arrange runs under the lock and before Start, so the login already reads the
                // seeded fish, jade, coins or distance.
                if (arrange != null) arrange(mPlayer);
            }
            mHost.Start();
            // The loading screen holds until the policy is agreed; the tap below lets it go on to
            // the Game scene.
            Assert.True(mHost.FramesUntil(Host.LoadingWaits, 300), "the loading screen did not wait for the policy");
            Tap("CSCustomerPolicy.ClickAgreePolicy");
            Assert.True(mHost.FramesUntil(() => Engine.LoadedLevel == "Game" && CSBtnManager.singleBtnManager != null, 900), "the menu was not reached");
            // Thirty frames let the menu finish its start-up replies before the test taps.
            mHost.Frames(30);
        }

        private void Tap(string target)
        {
            string error;
            // Unlike RestartTests' Tap, this runs no frame, so a check right after it sees only
            // what the handler did at once; tests add Frames or FramesUntil where replies matter.
            Assert.True(mHost.Tap(target, out error), error);
        }

        /// <summary>The prizes the draw's result panel shows, one item each.</summary>
        private static int Prizes()
        {
            // Counts active CS10LotterRewardItem components under every root; the false argument
            // leaves inactive ones out.
            int shown = 0;
            foreach (GameObject root in Engine.Roots)
                foreach (CS10LotterRewardItem item in root.GetComponentsInChildren<CS10LotterRewardItem>(false))
                    shown++;
            return shown;
        }

        private T Live<T>() where T : MonoBehaviour
        {
            // Looks the screen up by its type's name; the callers compare the result with null to
            // tell whether the screen is open.
            return (T)Host.FindLive(typeof(T).Name);
        }

        private T Server<T>(Func<PlayerRecord, T> read)
        {
            // The server's thread changes records while frames run, so every read of mPlayer takes
            // SyncRoot.
            lock (mHost.Server.Players.SyncRoot)
            {
                return read(mPlayer);
            }
        }

        /// <summary>Runs frames until the menu's button lock (DisableBtn) has run out.</summary>
        private void UntilButtonsWork()
        {
            Assert.True(mHost.FramesUntil(() => !CSBtnManager.singleBtnManager.isBtnNotWork, 200), "the buttons stayed locked");
        }

        /// <summary>Opens the lottery from the menu and waits until its exchange list is in.</summary>
        private CSLottery OpenLottery()
        {
            // Wait out the lock, tap, see the screen, then see request 115 at the server. Five
            // frames let its reply fill the exchange list, and the lock is waited out once more
            // before the caller's first tap.
            UntilButtonsWork();
            Tap("CSBtnManager.ClickLotteryOnMenu");
            Assert.True(mHost.FramesUntil(() => Live<CSLottery>() != null, 120), "the lottery screen did not open");
            Assert.NotNull(mHost.Server.WaitForRequest(115, 1000));
            mHost.Frames(5);
            UntilButtonsWork();
            return Live<CSLottery>();
        }

        // ---- job 16: fish lottery and exchange ----

        [Fact]
        public void LotteryDrawFromTheMenuPaysFishAndShowsAndSharesThePrize()
        {
            // A single draw from 100 fish leaves 70, so it costs 30; the next test's 29 is one
            // fish short.
            StartAtMenu(p => p.Fish = 100);
            OpenLottery();
            Tap("CSLottery.ClickLotteryBtn");
            Assert.True(mHost.FramesUntil(() => Live<CSLotteryResult>() != null, 200), "no draw result was shown");
            // Request 110 must reach the server, and both sides must agree on the new fish count.
            Assert.NotNull(mHost.Server.WaitForRequest(110, 1000));
            Assert.Equal(70UL, Server(p => p.Fish));
            Assert.Equal(70UL, Global.Bank.Fishs);

            // The result shares a picture of the board's size (800 x 560) with a WeChat friend.
            byte[] png = null;
            // Native sees the Android Java calls; only ShareImageToWx is caught, and its second
            // argument is the PNG bytes.
            AndroidJavaObject.Native += (method, args) => { if (method == "ShareImageToWx") png = (byte[])args[1]; };
            Tap("CSLotteryResult.ClickShareBtn");
            Assert.True(mHost.FramesUntil(() => Live<CSShareLogic>() != null, 60), "the share screen did not open");
            Tap("CSShareLogic.ClickSentToWXFriend");
            // IHDR starts at byte 16 with big-endian width then height: 0,0,3,32 is 3 × 256 + 32 =
            // 800 and 0,0,2,48 is 2 × 256 + 48 = 560.
            Assert.True(mHost.FramesUntil(() => png != null, 30), "the screen was not captured");
            // PNG's IHDR width and height.
            Assert.Equal(new byte[] { 0, 0, 3, 32, 0, 0, 2, 48 }, new ArraySegment<byte>(png, 16, 8));
        }

        [Fact]
        public void DrawWithTooFewFishSendsNothing()
        {
            // 29 fish, one short of the 30 a draw costs: the client must not ask, so no request
            // 110 arrives within 200 ms and neither side's fish change.
            StartAtMenu(p => p.Fish = 29);
            OpenLottery();
            Tap("CSLottery.ClickLotteryBtn");
            mHost.Frames(30);
            Assert.Null(mHost.Server.WaitForRequest(110, 200));
            Assert.Equal(29UL, Server(p => p.Fish));
            Assert.Equal(29UL, Global.Bank.Fishs);
        }

        [Fact]
        public void ExchangeForFishBooksTheItemAndCountsDownTodaysExchanges()
        {
            // From 25 fish the exchange leaves 15, so it costs 10; the prize is booked as item 101
            // on the server and counted as OpenRush in the client.
            StartAtMenu(p => p.Fish = 25);
            CSLottery lottery = OpenLottery();
            Tap("CSLottery.ClickExchangeItemBtn1");
            Assert.NotNull(mHost.Server.WaitForRequest(116, 2000));
            Assert.True(mHost.FramesUntil(() => Global.Bank.Fishs == 15, 100), "the fish were not paid");
            Assert.Equal(1, Server(p => p.ItemAmount(101)));
            Assert.Equal(1, Global.Treasure.TreasureAmount(TreasureName.OpenRush));
            // Five exchanges a day: one used leaves "4", as the later test with five used shows
            // "0".
            Assert.Equal("4", lottery.STLeftTimes[0].Text);
        }

        [Fact]
        public void FishPackBoughtWithJadeAddsItsFish()
        {
            // A pack bought from 15 jade leaves 5, so it costs 10 jade, and the client's fish
            // reach 100.
            StartAtMenu(p => p.Jade = 15);
            OpenLottery();
            Tap("CSLottery.ClickBuyFishGift1");
            Assert.NotNull(mHost.Server.WaitForRequest(117, 2000));
            Assert.True(mHost.FramesUntil(() => Global.Bank.Fishs == 100, 100), "the fish were not booked");
            Assert.Equal(5UL, Global.Bank.Jades);
            Assert.Equal(5UL, Server(p => p.Jade));
        }

        [Fact]
        public void MaterialsTradedForFishAreTakenFromTheList()
        {
            // Three of material 202 held, so the trade list has one row for it.
            StartAtMenu(p => p.AddItem(202, 3));
            OpenLottery();
            Tap("CSLottery.ClickExchangeMaterialBtn");
            Assert.True(mHost.FramesUntil(() => Live<LotteryList>() != null, 100), "the materials were not listed");
            Assert.NotNull(mHost.Server.WaitForRequest(129, 1000));
            LotteryList row = Live<LotteryList>();
            Assert.Equal("202", row.id);
            UntilButtonsWork();
            // The row is a list entry rather than a named handler, so its button's onClick is
            // invoked directly.
            row.exchangeBt.onClick.Invoke();
            // The row's "all" toggle starts on: the three held go for 30 fish each, and the row goes.
            Assert.True(mHost.FramesUntil(() => Global.Bank.Fishs == 90, 100), "the fish were not booked");
            Assert.NotNull(mHost.Server.WaitForRequest(130, 1000));
            Assert.Equal(0, Server(p => p.ItemAmount(202)));
            // The traded row leaves the list and a result screen shows, both within 30 frames.
            Assert.True(mHost.FramesUntil(() => Live<LotteryList>() == null && Live<CSLotteryResult>() != null, 30), "the row stayed or no result was shown");
        }

        [Fact]
        public void FiveDrawOnTodaysOfferGivesTheOfferedWeaponFirst()
        {
            // 1700 fish end at 20 after the five-draw, so it costs 1680.
            StartAtMenu(p => p.Fish = 1700);
            CSLottery lottery = OpenLottery();
            // The offer (138) is asked for when the screen shows; its button turns on inside the offer's day.
            Assert.True(mHost.FramesUntil(() => lottery.BtnLottery5.GetComponent<UnityEngine.UI.Button>().interactable, 60), "the five-draw offer was not opened");
            // The button is pressed by its scene path, and this check pins that path to start
            // under the Canvas.
            Assert.Equal("Canvas", lottery.BtnLottery5.transform.parent.name);
            string error;
            Assert.True(mHost.Press(Host.PathOf(lottery.BtnLottery5.transform), out error), error);
            Assert.True(mHost.FramesUntil(() => Live<CSLotteryResult>() != null, 200), "no draw result was shown");
            Assert.NotNull(mHost.Server.WaitForRequest(139, 1000));
            Assert.True(mHost.FramesUntil(() => Prizes() == 5, 30), "the five prizes were not shown");
            // The server's instance of FiveDrawWeapon must be among the client's weapons by
            // instID, so the offered weapon was booked on both sides.
            ulong weapon = Server(p => p.Weapons.Find(w => w.WeaponId == RequestHandlers.FiveDrawWeapon).InstId);
            Assert.Contains(Global.list_BanWeaponTemp, w => w.instID == weapon);
            Assert.Equal(20UL, Server(p => p.Fish));
            Assert.Equal(20UL, Global.Bank.Fishs);
        }

        [Fact]
        public void TenDrawBooksEveryWeaponPrizeOnBothSides()
        {
            // 300 fish end at 2, so a ten-draw costs 298; the 297 in a later test is one short.
            StartAtMenu(p => p.Fish = 300);
            OpenLottery();
            Tap("CSLottery.Click10LotteryBtn");
            Assert.True(mHost.FramesUntil(() => Live<CSLotteryResult>() != null, 200), "no draw result was shown");
            Assert.NotNull(mHost.Server.WaitForRequest(111, 1000));
            Assert.True(mHost.FramesUntil(() => Prizes() == 10, 30), "the ten prizes were not shown");
            Assert.Equal(2UL, Server(p => p.Fish));
            Assert.Equal(2UL, Global.Bank.Fishs);
            // The client keeps the materials (201-206) among its weapons; the stand-in books them as items.
            Assert.Equal(Server(p => p.Weapons.Count), Global.list_BanWeaponWithoutMaterial.Count);
        }

        [Fact]
        public void TenDrawRefusedByTheServerLeavesTheLotteryScreenUncovered()
        {
            // 300 fish at login, so the client believes it can pay for the ten-draw.
            StartAtMenu(p => p.Fish = 300);
            CSLottery lottery = OpenLottery();
            // The fish were spent elsewhere since the login: the server refuses the draw.
            lock (mHost.Server.Players.SyncRoot) mPlayer.Fish = 100;
            // The client still sends the draw on its own count of 300; the server's refusal
            // carries the real 100, which the bank picks up.
            Tap("CSLottery.Click10LotteryBtn");
            Assert.NotNull(mHost.Server.WaitForRequest(111, 1000));
            Assert.True(mHost.FramesUntil(() => Global.Bank.Fishs == 100, 30), "the refusal was not read");
            mHost.Frames(30);
            // After 30 more frames the lottery's cover must be off again, so the screen stays
            // usable after a refusal.
            Assert.False(lottery.TrCover.gameObject.activeSelf);
        }

        [Fact]
        public void TenDrawWithTooFewFishShowsTheBuyFishDialog()
        {
            // 297 fish, one short of the 298 a ten-draw costs: the buy-fish dialog opens and no
            // request 111 arrives.
            StartAtMenu(p => p.Fish = 297);
            OpenLottery();
            Tap("CSLottery.Click10LotteryBtn");
            Assert.True(mHost.FramesUntil(() => Live<CSBuyCoin>() != null, 30), "the buy-fish dialog was not shown");
            Assert.Null(mHost.Server.WaitForRequest(111, 200));
            Assert.Equal(297UL, Server(p => p.Fish));
        }

        [Fact]
        public void ExchangeWithNoneLeftTodayIsRefusedAndNothingIsBooked()
        {
            // All five of today's exchanges of item 101 are used, dated today so they count, so
            // the list shows "0".
            StartAtMenu(p => { p.Fish = 25; p.ExchangeDay = DateTime.Today; p.ExchangesToday[101] = 5; });
            CSLottery lottery = OpenLottery();
            Assert.Equal("0", lottery.STLeftTimes[0].Text);
            Tap("CSLottery.ClickExchangeItemBtn1");
            mHost.Frames(30);
            // The client still sends request 116; the server refuses it and nothing is booked on
            // either side.
            Assert.NotNull(mHost.Server.WaitForRequest(116, 1000));
            Assert.Equal(25UL, Server(p => p.Fish));
            Assert.Equal(0, Server(p => p.ItemAmount(101)));
            Assert.Equal(25UL, Global.Bank.Fishs);
            Assert.Equal(0, Global.Treasure.TreasureAmount(TreasureName.OpenRush));
        }

        // ---- job 17: treasure box ----

        [Fact]
        public void TreasureBoxOnMenuOpensTodaysFreeBoxAndBooksItsPrize()
        {
            // Default record: the free box leaves the coins at the starting 1000 that other tests
            // also see, and EggsOpened becomes 1.
            StartAtMenu(null);
            UntilButtonsWork();
            Tap("CSBtnManager.ClickTreasureOnMenu2");
            Assert.NotNull(mHost.Server.WaitForRequest(57, 2000));
            Assert.True(mHost.FramesUntil(() => CSBtnManager.singleBtnManager.TrTreasureBox.gameObject.activeInHierarchy, 100), "the box was not shown");
            Assert.Equal(1, Server(p => p.EggsOpened));
            Assert.Equal(1000UL, Global.Bank.Coins);

            // Opening and closing the box books the prize as the server holds it, and the next box has its price.
            Tap("CSBtnManager.ClickOpenBox2");
            mHost.Frames(15);
            Tap("CSBtnManager.ClickCloseTreasureBox2");
            mHost.Frames(5);
            // After one box opened, the next box's price index is 1.
            Assert.Equal(1, (int)Global.BuyOpenItemIndex);
            Assert.Equal(Server(p => p.Jade), Global.Bank.Jades);
            // The items are copied inside the lock, so the loop reads a snapshot outside it.
            foreach (KeyValuePair<int, int> item in Server(p => new Dictionary<int, int>(p.Items)))
            {
                Assert.Equal(item.Value, Global.Treasure.TreasureAmount((TreasureName)item.Key));
            }
        }

        [Fact]
        public void TreasureBoxDearerThanTheCoinsHeldIsNotAskedFor()
        {
            // 50 coins and one box already opened: the next box costs more than 50, so the coin
            // offer opens and no request 57 is sent.
            StartAtMenu(p => { p.Coins = 50; p.EggsOpened = 1; });
            UntilButtonsWork();
            Tap("CSBtnManager.ClickTreasureOnMenu2");
            Assert.True(mHost.FramesUntil(() => Live<CSBuyCoin>() != null, 60), "the coin offer was not shown");
            Assert.Null(mHost.Server.WaitForRequest(57, 200));
            Assert.Equal(50UL, Global.Bank.Coins);
            Assert.Equal(1, Server(p => p.EggsOpened));
        }

        // ---- job 18: shop (game currency) ----

        [Fact]
        public void CoinsBoughtWithJadeInTheShopLowerJadeAndRaiseCoins()
        {
            // 120 jade: the first coin tier costs 50 (see the prices test), leaving 70.
            StartAtMenu(p => p.Jade = 120);
            UntilButtonsWork();
            Tap("CSBtnManager.ClickShowCoins");
            mHost.Frames(2);
            // Neither the exchange's confirmation nor the "received" popup shows before a buy.
            CSBuyDialog shop = Live<CSBuyDialog>();
            Assert.False(shop.TrConfirmChangeCoin.gameObject.activeSelf);
            Assert.False(shop.TrBuyReceived.gameObject.activeSelf);
            Tap("CSBuyDialog.ClickBuyView0");
            // No frame runs between the tap and this check, so the handler itself shows the
            // confirmation.
            Assert.True(shop.TrConfirmChangeCoin.gameObject.activeSelf);
            Tap("CSBuyDialog.ClickConfirmChangeCoin");
            Assert.NotNull(mHost.Server.WaitForRequest(15, 2000));
            Assert.True(mHost.FramesUntil(() => Global.Bank.Jades == 70, 100), "the bank did not take the jade");
            Assert.Equal(70UL, Server(p => p.Jade));
            // The first exchange at the first tier gives double coins.
            Assert.Equal(1000UL + 10000, Server(p => p.Coins));
            Assert.Equal(1000UL + 10000, Global.Bank.Coins);
        }

        [Fact]
        public void EnergyFilledWithJadeRaisesEnergyOnBothSides()
        {
            // From 30 jade the fill leaves 10, and energy goes from 2 to 7: 20 jade buys 5 energy
            // here.
            StartAtMenu(p => { p.Energy = 2; p.Jade = 30; });
            UntilButtonsWork();
            Tap("CSBtnManager.ClickShowSoul");
            Assert.True(mHost.FramesUntil(() => Live<CSEnergyControl>() != null, 30), "the energy dialog did not open");
            mHost.Frames(2);
            Tap("CSEnergyControl.ClickFunTuanBtn");
            Assert.True(mHost.FramesUntil(() => Global.Bank.Jades == 10, 100), "the jade was not taken");
            Assert.NotNull(mHost.Server.WaitForRequest(62, 1000));
            Assert.Equal(7, Server(p => p.Energy));
            Assert.Equal(7, (int)Global.Energy.Energy);
            Assert.Equal(10UL, Server(p => p.Jade));
        }

        [Fact]
        public void CoinsForMoreJadeThanHeldAreRefusedAndNothingChanges()
        {
            // 40 jade is under the 50 the first tier costs; the client still sends request 15, the
            // server refuses, and the buy-jade offer opens with nothing changed.
            StartAtMenu(p => p.Jade = 40);
            UntilButtonsWork();
            Tap("CSBtnManager.ClickShowCoins");
            mHost.Frames(2);
            Tap("CSBuyDialog.ClickBuyView0");
            Tap("CSBuyDialog.ClickConfirmChangeCoin");
            Assert.True(mHost.FramesUntil(() => Live<CSBuyCoin>() != null, 100), "the buy-jade offer was not shown");
            Assert.NotNull(mHost.Server.WaitForRequest(15, 1000));
            Assert.Equal(40UL, Server(p => p.Jade));
            Assert.Equal(1000UL, Server(p => p.Coins));
            Assert.Equal(40UL, Global.Bank.Jades);
            Assert.Equal(1000UL, Global.Bank.Coins);
        }

        [Fact]
        public void EnergyFillWithTooLittleJadeSendsNothing()
        {
            // 19 jade, one short of the 20 the fill costs: the buy-jade offer opens and request 62
            // is never sent.
            StartAtMenu(p => { p.Energy = 2; p.Jade = 19; });
            UntilButtonsWork();
            Tap("CSBtnManager.ClickShowSoul");
            Assert.True(mHost.FramesUntil(() => Live<CSEnergyControl>() != null, 30), "the energy dialog did not open");
            mHost.Frames(2);
            Tap("CSEnergyControl.ClickFunTuanBtn");
            Assert.True(mHost.FramesUntil(() => Live<CSBuyCoin>() != null, 60), "the buy-jade offer was not shown");
            Assert.Null(mHost.Server.WaitForRequest(62, 200));
            Assert.Equal(2, (int)Global.Energy.Energy);
            Assert.Equal(19UL, Global.Bank.Jades);
        }

        [Fact]
        public void ShopPagesShowThePricesOfTheirSixTiers()
        {
            StartAtMenu(null);
            UntilButtonsWork();
            Tap("CSBtnManager.ClickShowCoins");
            mHost.Frames(2);
            CSBuyDialog shop = Live<CSBuyDialog>();
            // The coin page lists jade costs, with 5000 coins at the first tier; the jade page
            // lists jade amounts, the first costing 6.
            Assert.Equal(new[] { "50", "100", "200", "500", "1500", "3000" }, Array.ConvertAll(shop.STBuyCost, l => l.Text));
            Assert.Equal("5000", shop.STBuyNum[0].Text);
            Tap("CSBuyDialog.ClickShowJade");
            mHost.Frames(2);
            Assert.Equal(new[] { "60", "320", "750", "1890", "3800", "7800" }, Array.ConvertAll(shop.STBuyNum, l => l.Text));
            Assert.Equal("6", shop.STBuyCost[0].Text);
        }

        [Fact]
        public void PurchaseRewardWithNothingBoughtIsRefusedByTheServer()
        {
            // The default record has bought nothing, so its reward is refused: AcceptTag stays 0
            // and the jade stays at the starting 20.
            StartAtMenu(null);
            UntilButtonsWork();
            Tap("CSBtnManager.ClickShowJade");
            Assert.True(mHost.FramesUntil(() => Live<CSPurchasedJadeReward>() != null, 30), "the purchase rewards were not shown");
            Tap("CSPurchasedJadeReward.ClickAcceptBtn");
            Assert.NotNull(mHost.Server.WaitForRequest(119, 1000));
            mHost.Frames(10);
            Assert.Equal(0, (int)Global.PurchasedJadeRewards.AcceptTag);
            Assert.Equal(20UL, Global.Bank.Jades);
        }

        /// <summary>
        /// A finished daily mission's reward raises the player's fame; back at the menu the game asks
        /// for the limit gifts (94) and shows their button; a tap on it opens the limit gift.
        /// </summary>
        private CSLimitGift OpenLimitGift()
        {
            UntilButtonsWork();
            Tap("CSBtnManager.ClickMission");
            Assert.True(mHost.FramesUntil(() => Live<CSDailyMission>() != null && Global.CurrentDailyMission.MissionIndex > 0, 200), "the mission was not shown");
            UntilButtonsWork();
            Tap("CSDailyMission.ClickNormalReward");
            // The claim only pays with enough distance, so callers seed DailyDistance 1200 before
            // using this helper.
            Assert.True(mHost.FramesUntil(() => Global.Title.Fame == RequestHandlers.DailyRewardFame, 100), "the reward's fame was not booked");
            UntilButtonsWork();
            Tap("CSDailyMission.ClickCloseDailyMission");
            Assert.NotNull(mHost.Server.WaitForRequest(94, 2000));
            Assert.True(mHost.FramesUntil(() => Live<CSTimeLimitGift>() != null, 60), "the limit gift's button was not shown");
            Tap("CSTimeLimitGift.ClickTimeLimitGift");
            Assert.True(mHost.FramesUntil(() => Live<CSLimitGift>() != null && Live<CSLimitGift>().BtnTabindex == (int)LIMIT_GIFT_BUTTON_TIMER.TIMER_GIFT, 30), "the limit gift did not open");
            return Live<CSLimitGift>();
        }

        [Fact]
        public void LimitGiftBoughtWithJadeBooksItsItemsOnBothSides()
        {
            // 50 jade and a 30-jade gift leave 20; the gift's item 101 is booked twice on each
            // side.
            StartAtMenu(p => { p.DailyDistance = 1200; p.Jade = 50; });
            Assert.Equal(30, OpenLimitGift().gfd.jade);
            Tap("CSLimitGift.ClickTimerGiftBtnJadeBuy");
            Assert.NotNull(mHost.Server.WaitForRequest(95, 1000));
            Assert.True(mHost.FramesUntil(() => Global.Bank.Jades == 20, 60), "the jade was not taken");
            Assert.Equal(20UL, Server(p => p.Jade));
            Assert.Equal(2, Server(p => p.ItemAmount(101)));
            Assert.Equal(2, Global.Treasure.TreasureAmount(TreasureName.OpenRush));
            Assert.True(mHost.FramesUntil(() => Live<CSLimitGift>() == null, 30), "the sold gift stayed open");
        }

        [Fact]
        public void LimitGiftDearerThanTheJadeHeldIsRefused()
        {
            // 29 jade, one under the 30 price: the client still sends request 95, the server
            // refuses, and the gift stays open with nothing booked.
            StartAtMenu(p => { p.DailyDistance = 1200; p.Jade = 29; });
            OpenLimitGift();
            Tap("CSLimitGift.ClickTimerGiftBtnJadeBuy");
            Assert.NotNull(mHost.Server.WaitForRequest(95, 1000));
            mHost.Frames(10);
            Assert.Equal(29UL, Server(p => p.Jade));
            Assert.Equal(29UL, Global.Bank.Jades);
            Assert.Equal(0, Server(p => p.ItemAmount(101)));
            Assert.NotNull(Live<CSLimitGift>());
        }

        [Fact]
        public void LimitGiftAsksToConfirmOnlyOnACashBuy()
        {
            StartAtMenu(p => p.DailyDistance = 1200);
            CSLimitGift gift = OpenLimitGift();
            // The confirm panel is hidden on opening and shows only after the cash buy; the jade
            // buy in the tests above goes straight to request 95.
            Assert.False(gift.TrConfirmToBuy.gameObject.activeSelf);
            Tap("CSLimitGift.ClickTimerGiftMSMBuy");
            Assert.True(gift.TrConfirmToBuy.gameObject.activeSelf);
        }

        [Fact]
        public void AGuestsJadePackBuyIsConfirmedThenAsksToSignIn()
        {
            StartAtMenu(null);
            UntilButtonsWork();
            Tap("CSBtnManager.ClickShowJade");
            mHost.Frames(2);
            CSBuyDialog shop = Live<CSBuyDialog>();
            // Neither panel shows before a buy; after the confirm, a guest gets the sign-in prompt
            // in place of a purchase.
            Assert.False(shop.TrConfirmToBuy.gameObject.activeSelf || shop.TrChangeToYixin.gameObject.activeSelf);
            Tap("CSBuyDialog.ClickBuyView0");
            Assert.True(shop.TrConfirmToBuy.gameObject.activeSelf);
            Tap("CSBuyDialog.ClickConfirmBuyJade");
            Assert.True(mHost.FramesUntil(() => shop.TrChangeToYixin.gameObject.activeSelf, 30), "the sign-in prompt was not shown");
        }

        // ---- job 19: daily missions ----

        [Fact]
        public void MissionButtonShowsTodaysMissionFromTheServer()
        {
            // Distance 300 from the server comes back as the mission's current amount after
            // request 21.
            StartAtMenu(p => p.DailyDistance = 300);
            UntilButtonsWork();
            Tap("CSBtnManager.ClickMission");
            Assert.True(mHost.FramesUntil(() => Live<CSDailyMission>() != null && Global.CurrentDailyMission.MissionIndex > 0, 200), "the mission screen did not show the mission");
            Assert.NotNull(mHost.Server.WaitForRequest(21, 2000));
            Assert.Equal(300, (int)Global.CurrentDailyMission.CurrentAmount);
        }

        [Fact]
        public void DailyMissionRewardIsPaidOnceOnly()
        {
            // 1200 reaches the mission and 300 does not, so its target lies between them; the
            // reward is 500 coins, taking 1000 to 1500.
            StartAtMenu(p => p.DailyDistance = 1200);
            UntilButtonsWork();
            Tap("CSBtnManager.ClickMission");
            Assert.True(mHost.FramesUntil(() => Live<CSDailyMission>() != null && Global.CurrentDailyMission.MissionIndex > 0, 200), "the mission was not shown");
            // A reached mission is a normal one, not an emergency: its claim shows the reward popup, then the mission completed.
            Assert.False(Global.CurrentDailyMission.IsEmergency);
            UntilButtonsWork();
            // Two taps with no frames between: the mission is chosen on the screen, then its
            // reward is claimed.
            Tap("CSDailyMission.ClickMission");
            Tap("CSDailyMission.ClickNormalReward");
            Assert.True(mHost.FramesUntil(() => Global.Bank.Coins == 1500, 100), "the reward was not paid");
            Assert.True(Server(p => p.DailyRewardTaken));
            Assert.Equal("+500", Live<CSDailyMission>().STRewardInGet.Text);
            Assert.Equal(DMState.Completed, Global.CurrentDailyMission.State);
            UntilButtonsWork();
            Tap("CSDailyMission.ClickNormalReward");
            // The second claim still goes out; the refusal makes the client mark the mission to be
            // read from the server again.
            Assert.True(mHost.FramesUntil(() => Global.isNeedLoadDailyMissionFromServer, 100), "the second claim was not refused");
            // Two requests 54 in all, one per claim, while the coins stay at 1500 on both sides.
            Assert.Equal(2, mHost.Server.Received.FindAll(r => r.FuncId == 54).Count);
            Assert.Equal(1500UL, Server(p => p.Coins));
            Assert.Equal(1500UL, Global.Bank.Coins);
        }

        [Fact]
        public void UnfinishedMissionRewardIsRefused()
        {
            // 300 is short of the target, so the claim is refused and the coins stay at 1000.
            StartAtMenu(p => p.DailyDistance = 300);
            UntilButtonsWork();
            Tap("CSBtnManager.ClickMission");
            Assert.True(mHost.FramesUntil(() => Live<CSDailyMission>() != null && Global.CurrentDailyMission.MissionIndex > 0, 200), "the mission was not shown");
            UntilButtonsWork();
            Tap("CSDailyMission.ClickNormalReward");
            Assert.NotNull(mHost.Server.WaitForRequest(54, 1000));
            mHost.Frames(10);
            Assert.False(Server(p => p.DailyRewardTaken));
            Assert.Equal(1000UL, Global.Bank.Coins);
        }

        [Fact]
        public void ARunsDistanceFinishesTheMissionAndItsRewardIsPaid()
        {
            // A blade on the ground ends the run soon.
            StartAtMenu(p => p.DailyDistance = 990, "blade@DC,40,1,2,1,0;?300");
            UntilButtonsWork();
            // The run plays the group passed to StartAtMenu, so it ends the same way each time.
            Tap("CSBtnManager.ClickPlayBtn");
            // Request 90 arrives when the run ends; cell 6 of its first record is read as the
            // run's distance.
            Assert.True(mHost.FramesUntil(() => mHost.Server.WaitForRequest(90, 0) != null, 1200), "the run did not end");
            uint distance = uint.Parse(mHost.Server.WaitForRequest(90, 0).Records[0][6]);
            // The server adds the run to the stored 990, and the client's mission must show the
            // same sum.
            Assert.Equal(990 + distance, Server(p => p.DailyDistance));
            Assert.True(mHost.FramesUntil(() => Global.CurrentDailyMission.CurrentAmount == 990 + distance, 60), "the results did not book the mission");
            // Coins are read after the run, so the later check counts only the mission's reward.
            ulong coins = Server(p => p.Coins);
            UntilButtonsWork();
            Tap("CSBtnManager.ClickEndSceneToMenu");
            // Sixty frames for the way back to the menu before its buttons are waited on.
            mHost.Frames(60);
            UntilButtonsWork();
            Tap("CSBtnManager.ClickMission");
            Assert.True(mHost.FramesUntil(() => Live<CSDailyMission>() != null && Global.CurrentDailyMission.MissionIndex > 0, 200), "the mission was not shown");
            UntilButtonsWork();
            Tap("CSDailyMission.ClickNormalReward");
            Assert.True(mHost.FramesUntil(() => Global.Bank.Coins == coins + RequestHandlers.DailyRewardCoins, 100), "the reward was not paid");
            Assert.True(Server(p => p.DailyRewardTaken));
        }

        [Fact]
        public void ActivityTabListsTheMonthlyCardOffer()
        {
            // Default record: the card state from the login is enough here, so no extra card
            // request is checked.
            StartAtMenu(null);
            UntilButtonsWork();
            Tap("CSBtnManager.ClickMission");
            Assert.True(mHost.FramesUntil(() => Live<CSDailyMission>() != null && Global.CurrentDailyMission.MissionIndex > 0, 200), "the mission was not shown");
            UntilButtonsWork();
            Tap("CSDailyMission.ClickActivity");
            mHost.Frames(10);
            // The card's state came with the login; the list shows the card offer as its one row.
            Assert.Contains(Global.ActSystem.ListOfActivity, a => a.IsMonthlyCard);
            Assert.Single(Live<CSDailyMission>().SLActivityList.Items);
        }

        [Fact]
        public void ActivityTabWithTheCardNotOwnedListsTheOfferAfterTheCardSync()
        {
            StartAtMenu(null);
            // As a day's end (or a paid 320-jade pack) leaves it: the card is read again before the list is built.
            Global.TheMonthlyCard.isGetMonthlyCard = false;
            UntilButtonsWork();
            Tap("CSBtnManager.ClickMission");
            Assert.True(mHost.FramesUntil(() => Live<CSDailyMission>() != null && Global.CurrentDailyMission.MissionIndex > 0, 200), "the mission was not shown");
            UntilButtonsWork();
            Tap("CSDailyMission.ClickActivity");
            Assert.NotNull(mHost.Server.WaitForRequest(69, 1000));
            mHost.Frames(10);
            Assert.Single(Live<CSDailyMission>().SLActivityList.Items);
        }

        [Fact]
        public void AfterADrawTheMissionButtonReadsTheActivitiesAgain()
        {
            // 30 fish pay for exactly one draw.
            StartAtMenu(p => p.Fish = 30);
            OpenLottery();
            Tap("CSLottery.ClickLotteryBtn");
            Assert.True(mHost.FramesUntil(() => Live<CSLotteryResult>() != null, 200), "no draw result was shown");
            UntilButtonsWork();
            Tap("CSLottery.ClickCloseLotteryInterface");
            UntilButtonsWork();
            Tap("CSBtnManager.ClickMission");
            Assert.True(mHost.FramesUntil(() => Live<CSDailyMission>() != null && Global.CurrentDailyMission.MissionIndex > 0, 200), "the mission screen did not open");
            // Request 74 twice: the mission screen opened after the draw asked again rather than
            // reusing the earlier answer.
            Assert.Equal(2, mHost.Server.Received.FindAll(r => r.FuncId == 74).Count);
        }
    }
}
