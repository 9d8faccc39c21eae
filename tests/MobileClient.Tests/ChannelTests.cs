using System;
using System.IO;
using GameServer;
using Launcher;
using UnityEngine;
using Xunit;

namespace MobileClient.Tests
{
    /// <summary>
    /// The channel code on the sign-in and billing stand-ins (jobs 2, 3, 23 and the
    /// real-money part of 18): the Launcher's scenes, the channel the game picks on this desktop
    /// player (Yixin), the SDK logins answered by the game-server stand-in and the pay-server
    /// stand-in. The phone's SDK sign-in and payment screen are played by the stand-in (PhoneSdk)
    /// behind the Android bridge, as in the Launcher.
    /// </summary>
    public class ChannelTests : IDisposable
    {
        // Request ids as the client sends them.
        private const int SdkOauthLogin = 20000;
        private const int SdkSessionLogin = 20001;
        private const int GetBankInfo = (int)ClientProvider.AssistFunc.ID.Bank_Query;

        // PlayerPrefs keys the Yixin channel keeps its tokens under on a device (ChannelYixin.Init).
        private const string AccessTokenKey = "AcessTokenYixin";
        private const string RefreshTokenKey = "RefreshTokenYixin";

        private readonly string mPrefs = Path.Combine(Path.GetTempPath(), "channel-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        private readonly string mOldPrefs = Engine.PlayerPrefsPath;
        private readonly Host mHost;

        public ChannelTests()
        {
            Engine.Reset();
            Engine.PlayerPrefsPath = mPrefs;
            mHost = Host.WithStandIn();
        }

        public void Dispose()
        {
            if (PublicHolder.Instance != null && PublicHolder.Instance.GlobalData != null)
            {
                PublicHolder.Instance.GlobalData.DisableServer();
            }
            mHost.Dispose();
            Engine.Reset();
            Engine.Log = null;
            Engine.PlayerPrefsPath = mOldPrefs;
            File.Delete(mPrefs);
        }

        private static CSGlobalData Gd
        {
            get { return PublicHolder.Instance == null ? null : PublicHolder.Instance.GlobalData; }
        }

        private static IChannel Channel
        {
            get { return PublishChannelHandler.Singleton.Channel; }
        }

        /// <summary>
        /// An account of the sign-in platform whose tokens an earlier sign-in left on this device.
        /// </summary>
        private SignInAccount SignedInBefore(string accountId)
        {
            SignInAccount account = new SignInAccount
            {
                UserName = accountId + "@ad.yixin.win.gateway.example", AccountId = accountId, Aid = "7", SN = "sn7",
                AccessToken = "access-" + accountId, RefreshToken = "refresh-" + accountId
            };
            mHost.Server.SignIns.Add(account);
            PlayerPrefs.SetString(AccessTokenKey, account.AccessToken);
            PlayerPrefs.SetString(RefreshTokenKey, account.RefreshToken);
            return account;
        }

        /// <summary>
        /// The game's player of that signed-in account (snType 1), who has passed the first
        /// tutorial, so the game opens on the main menu.
        /// </summary>
        private PlayerRecord PlayedBefore(string accountId)
        {
            lock (mHost.Server.Players.SyncRoot)
            {
                PlayerRecord player = mHost.Server.Players.Create(1, accountId, SystemInfo.deviceUniqueIdentifier);
                player.PassedTutorials.Add(0);
                player.UnlockedTutorials.Add(1);
                return player;
            }
        }

        /// <summary>Loads "Loading", agrees to the customer policy and waits for the main menu.</summary>
        private void StartToTheMenu()
        {
            mHost.Start();
            Assert.True(mHost.FramesUntil(Host.LoadingWaits, 300), "the policy screen did not show");
            Tap("CSCustomerPolicy.ClickAgreePolicy");
            Assert.True(mHost.FramesUntil(() => Engine.LoadedLevel == "Game" && Gd.theGameState == GameState.GameMenu, 900),
                "the main menu was not reached: " + Engine.LoadedLevel);
            mHost.Frames(30);
        }

        private void Tap(string target)
        {
            string error;
            Assert.True(mHost.Tap(target, out error), error);
            mHost.Frames(1);
        }

        private void Tap(MonoBehaviour component, string method)
        {
            Tap(component.GetType().Name + "." + method);
        }

        private T Live<T>() where T : MonoBehaviour
        {
            return Host.FindLive(typeof(T).Name) as T;
        }

        // ---- job 2: sign in with the channel SDK ----

        /// <summary>
        /// A device holding the tokens of an earlier SDK sign-in: the loading validates the refresh
        /// token with the sign-in stand-in (20000), the channel takes the new access token and the
        /// account, login progress is OK and the game logs in as that account (snType 1).
        /// </summary>
        [Fact]
        public void SdkSignInWithTheSavedTokenReachesTheGameAsThatAccount()
        {
            SignInAccount account = SignedInBefore("yx1001");

            StartToTheMenu();

            ReceivedRequest oauth = mHost.Server.WaitForRequest(SdkOauthLogin, 0);
            Assert.NotNull(oauth);
            Assert.Equal("refresh-yx1001", oauth.Cells[4]);
            Assert.Equal("yx1001", Channel.PlayerInfo.ID);
            Assert.Equal(account.AccessToken, Channel.AccessToken);
            Assert.NotEqual("access-yx1001", PlayerPrefs.GetString(AccessTokenKey, string.Empty));
            Assert.Equal((byte)1, Gd.mySnType);
            Assert.Equal("yx1001", Gd.mySnId);
            PlayerRecord player = mHost.Server.Players.Find(1, "yx1001");
            Assert.NotNull(player);
            Assert.Equal(player.Id, Gd.myId);
        }
        /// <summary>
        /// A saved refresh token the sign-in platform no longer knows (401): the channel starts the
        /// SDK's own login; the phone's sign-in hands back an auth code, the session login (20001)
        /// takes it for the account the phone signed in to, the channel saves its tokens and the
        /// game logs in as that new account.
        /// </summary>
        [Fact]
        public void AnUnknownRefreshTokenSignsInAgainThroughTheSdkLogin()
        {
            PlayerPrefs.SetString(AccessTokenKey, "access-gone");
            PlayerPrefs.SetString(RefreshTokenKey, "refresh-gone");
            mHost.Start();
            Assert.True(mHost.FramesUntil(Host.LoadingWaits, 300), "the policy screen did not show");
            Tap("CSCustomerPolicy.ClickAgreePolicy");
            Assert.True(mHost.FramesUntil(() => Engine.LoadedLevel == "Game", 900), "the game scene was not reached");

            Assert.NotNull(mHost.Server.WaitForRequest(SdkOauthLogin, 0));
            ReceivedRequest session = mHost.Server.WaitForRequest(SdkSessionLogin, 0);
            Assert.NotNull(session);
            SignInAccount made = Assert.Single(mHost.Server.SignIns);
            Assert.Equal(made.AccountId, mHost.Phone.AccountId);
            Assert.NotEmpty(session.Cells[6]);
            Assert.Null(made.AuthCode);
            Assert.Equal(made.AccountId, Channel.PlayerInfo.ID);
            Assert.Equal(made.RefreshToken, PlayerPrefs.GetString(RefreshTokenKey, string.Empty));
            Assert.Equal((byte)1, Gd.mySnType);
            Assert.Equal(made.AccountId, Gd.mySnId);
            Assert.NotNull(mHost.Server.Players.Find(1, made.AccountId));
        }

        /// <summary>
        /// A guest signs in with the SDK from the settings: the phone's sign-in answers, the session
        /// login (20001) makes the account, the server does not know it (CheckAccount 38), the guest
        /// agrees to take the data along (SwitchAccount 39) and the game starts again as that
        /// account, on the menu, with the guest's player.
        /// </summary>
        [Fact]
        public void AGuestSignsInFromTheSettingsAndKeepsTheData()
        {
            PlayerRecord guest;
            lock (mHost.Server.Players.SyncRoot)
            {
                guest = mHost.Server.Players.Create(0, SystemInfo.deviceUniqueIdentifier.Trim(), string.Empty);
                guest.NickName = "Kage";
                guest.PassedTutorials.Add(0);
            }
            StartToTheMenu();
            Assert.Equal((byte)0, Gd.mySnType);

            Tap("CSBtnManager.ClickSetting");
            Assert.True(mHost.FramesUntil(() => Live<CSSetting>() != null, 60), "the settings did not open");
            // The menu's buttons rest for 0.2 s after a tap.
            mHost.Frames(10);
            Tap("CSSetting.ClickYixinLogin");
            CSTransferGuestToYixin transfer = null;
            Assert.True(mHost.FramesUntil(() => (transfer = Live<CSTransferGuestToYixin>()) != null, 300), "the transfer dialog did not show");
            SignInAccount made = Assert.Single(mHost.Server.SignIns);
            ReceivedRequest check = mHost.Server.WaitForRequest(38, 0);
            Assert.Equal(new[] { "1", made.AccountId }, new[] { check.Cells[0], check.Cells[1] });

            Tap(transfer, "ClickTransferSure");
            Assert.NotNull(mHost.Server.WaitForRequest(39, 2000));
            Assert.True(mHost.FramesUntil(() => Engine.LoadedLevel == "Loading", 300), "the loading did not start again");
            Assert.True(mHost.FramesUntil(() => Engine.LoadedLevel == "Game" && Gd != null && Gd.theGameState == GameState.GameMenu, 900),
                "the menu was not reached again");
            Assert.Equal((byte)1, Gd.mySnType);
            Assert.Equal(made.AccountId, Gd.mySnId);
            Assert.Equal(guest.Id, Gd.myId);
            Assert.Equal("Kage", Gd.myNickName);
            Assert.Equal(made.AccountId, guest.SnId);
        }

        /// <summary>
        /// An auth code the sign-in platform never issued is refused by the session login (400):
        /// the game's handler takes the failure and does nothing more; the guest stays on the menu
        /// and no account is checked (38).
        /// </summary>
        [Fact]
        public void AnAuthCodeThePlatformNeverIssuedIsRefused()
        {
            lock (mHost.Server.Players.SyncRoot)
            {
                mHost.Server.Players.Create(0, SystemInfo.deviceUniqueIdentifier.Trim(), string.Empty).PassedTutorials.Add(0);
            }
            StartToTheMenu();
            bool refused = false;
            PublishChannelHandler.Singleton.EventOnLoginProgressCallBack += (status, descrp) => refused = status == CCChannelLoginStatus.Status_ValidateFailFromGAS;
            // A native side whose code the platform does not know.
            AndroidJavaObject.Native = (method, args) => AndroidJavaObject.UnitySendMessage("PublishChannelHandler", "OnGetAuthCode", "not-issued");

            Tap("CSBtnManager.ClickSetting");
            Assert.True(mHost.FramesUntil(() => Live<CSSetting>() != null, 60), "the settings did not open");
            // The menu's buttons rest for 0.2 s after a tap.
            mHost.Frames(10);
            Tap("CSSetting.ClickYixinLogin");
            Assert.True(mHost.FramesUntil(() => refused, 300), "the refusal did not reach the game");
            mHost.Frames(30);

            Assert.Equal("not-issued", mHost.Server.WaitForRequest(SdkSessionLogin, 0).Cells[6]);
            Assert.Null(mHost.Server.WaitForRequest(38, 0));
            Assert.Empty(mHost.Server.SignIns);
            Assert.Equal((byte)0, Gd.mySnType);
            Assert.Equal(GameState.GameMenu, Gd.theGameState);
        }

        /// <summary>
        /// The sign-in platform's contacts of a player signed in with the SDK: the login's
        /// sync makes the contact who plays a friend on both sides (AddFriendWithSocialNetwork 4, then
        /// the friend list 3 lists him); the add-friend panel lists the contact who does not play,
        /// whose invite (InviteFriend 32) is rewarded and sent as the platform's invite message, and
        /// the row shows invited.
        /// </summary>
        [Fact]
        public void TheContactWhoPlaysBecomesAFriendAndTheOtherIsInvited()
        {
            mHost.Server.SignIns.Add(new SignInAccount { UserName = "Aoi", AccountId = "yx5001", Aid = "51", SN = "sn51" });
            mHost.Server.SignIns.Add(new SignInAccount { UserName = "Ren", AccountId = "yx5002", Aid = "52", SN = "sn52" });
            PlayerRecord playing = PlayedBefore("yx5001");
            SignedInBefore("yx5003");
            PlayerRecord me = PlayedBefore("yx5003");
            StartToTheMenu();

            ReceivedRequest add = mHost.Server.WaitForRequest(4, 2000);
            Assert.NotNull(add);
            Assert.Equal(new[] { me.Id.ToString(), "1", "yx5001" }, add.Cells);
            Assert.True(mHost.FramesUntil(() => Gd.AllFriends.ListAllFriend.Exists(f => f.id == playing.Id), 300), "the friend list did not list the contact");
            Assert.Contains(me.Id, playing.Friends);

            Tap("CSBtnManager.ClickAddFriendWithID");
            CSFriend_Invite row = null;
            Assert.True(mHost.FramesUntil(() => (row = Live<CSFriend_Invite>()) != null && row.gameObject.activeInHierarchy, 300), "the panel lists no contact");
            Assert.Equal("Ren", row.STName.Text);
            string error;
            Assert.True(mHost.Press(Host.PathOf(row.btnSendInvite.transform), out error), error);
            ReceivedRequest invite = mHost.Server.WaitForRequest(32, 2000);
            Assert.NotNull(invite);
            Assert.Equal("yx5002", invite.Cells[2]);
            Assert.True(mHost.FramesUntil(() => row.CSSocialGuyInfo.IsInvited, 120), "the row was not marked invited");
            // The platform's invite message has its answer by now (a failed one shows the button again).
            mHost.Frames(60);
            Assert.Equal(Vector3.one, row.TrInvited.localScale);
            Assert.Equal(Vector3.zero, row.btnSendInvite.transform.localScale);
            Assert.Equal(1500ul, me.Coins);
            Assert.Equal(me.Coins, Gd.Bank.Coins);
        }

        // ---- job 3: settings ----

        /// <summary>
        /// The settings screen: music, sound and the control mode are kept in PlayerPrefs, a new
        /// nickname goes to the server (SetNickname 22) and becomes the player's (a third naming
        /// costs 300 jade on both sides), and a changed energy-full hint is sent when the screen
        /// closes (8).
        /// </summary>
        [Fact]
        public void SettingsKeepTheChoicesAndSendTheNicknameAndTheEnergyHint()
        {
            SignedInBefore("yx3003");
            PlayerRecord player = PlayedBefore("yx3003");
            player.NickNameChanges = 2;
            player.Jade = 1010;
            StartToTheMenu();
            bool music = Gd.isMusicOn;
            bool hintBefore = player.EnergyFullHint;

            Tap("CSBtnManager.ClickSetting");
            Assert.True(mHost.FramesUntil(() => Live<CSSetting>() != null, 60), "the settings did not open");
            Tap("CSSetting.ClickChangeMusicOnOffState");
            Tap("CSSetting.ClickChangeSoundOnOffState");
            Tap("CSSetting.ClickChangeOperationModeToUpDown");
            Tap("CSSetting.ClickChangeFanTuanRemindState");

            Assert.Equal(!music, Gd.isMusicOn);
            Assert.Equal(music ? "1" : "0", PlayerPrefs.GetString("isMusicOn", string.Empty));
            Assert.Equal("1", PlayerPrefs.GetString("isSoundEffect", string.Empty));
            Assert.Equal(1, PlayerPrefs.GetInt("iOperationMode", 0));
            Assert.Equal(1, Gd.iOperationMode);

            Tap("CSSetting.ClickChangeNickName");
            CSNameNinja naming = null;
            Assert.True(mHost.FramesUntil(() => (naming = Live<CSNameNinja>()) != null, 60), "the nickname dialog did not open");
            // Typed into the field found by its path, as the Launcher's "type" does.
            string error;
            Assert.True(mHost.Type(Host.PathOf(naming.IFNickName.transform), "Raiden", out error), error);
            Tap("CSNameNinja.ClickConfirmName");
            Assert.True(mHost.FramesUntil(() => Gd.myNickName == "Raiden", 300), "nickname: " + Gd.myNickName);
            Assert.Equal("Raiden", player.NickName);
            Assert.Equal(710UL, player.Jade);
            Assert.Equal(710UL, Gd.Bank.Jades);

            Tap("CSSetting.ClickCloseSetting");
            Assert.NotNull(mHost.Server.WaitForRequest(8, 2000));
            Assert.True(mHost.FramesUntil(() => player.EnergyFullHint != hintBefore, 60));
        }

        /// <summary>
        /// Switching account from the settings logs the logout (37), drops the channel's saved
        /// tokens and starts the loading again; with no tokens the game comes back as the guest
        /// of this device.
        /// </summary>
        [Fact]
        public void SwitchingAccountDropsTheTokensAndStartsAgainAsTheGuest()
        {
            SignedInBefore("yx4004");
            PlayedBefore("yx4004");
            StartToTheMenu();
            uint signedIn = Gd.myId;

            Tap("CSBtnManager.ClickSetting");
            Assert.True(mHost.FramesUntil(() => Live<CSSetting>() != null, 60), "the settings did not open");
            // The menu's buttons rest for 0.2 s after a tap.
            mHost.Frames(10);
            Tap("CSSetting.ClickChangeYixinID");
            ReceivedRequest logout = mHost.Server.WaitForRequest(37, 2000);
            Assert.NotNull(logout);
            Assert.Equal(signedIn.ToString(), logout.Cells[0]);

            Assert.True(mHost.FramesUntil(() => Engine.LoadedLevel == "Loading", 300), "the loading did not start again");
            Assert.Equal(string.Empty, PlayerPrefs.GetString(RefreshTokenKey, string.Empty));
            Assert.True(mHost.FramesUntil(() => Engine.LoadedLevel == "Game" && Gd != null && Gd.myId != 0, 900), "the game scene was not reached again");
            Assert.Equal((byte)0, Gd.mySnType);
            Assert.NotEqual(signedIn, Gd.myId);
        }

        // ---- job 23: sharing ----

        /// <summary>
        /// The share button of the final board: the share screen flashes (the white fades in and
        /// out) and shows the player's name. Sharing to a Yixin friend needs the Yixin app, which
        /// this desktop player does not have: the download hint shows instead. Sharing to a WeChat
        /// friend captures the screen area and hands the image on; the share is counted on the
        /// server (ExecSystemActivity 31). Closing gives the final board back.
        /// </summary>
        [Fact]
        public void ShareCapturesTheScreenAndCountsTheShare()
        {
            SignedInBefore("yx5005");
            PlayedBefore("yx5005").NickName = "Kage";
            StartToTheMenu();
            CaptureScreenRequestType started = CaptureScreenRequestType.CSRT_None;
            CaptureScreenRequestType ended = CaptureScreenRequestType.CSRT_None;
            PublishChannelHandler.Singleton.EventOnStartCaptureScreenEvent += t => started = t;
            PublishChannelHandler.Singleton.EventOnEndCaptureScreenEvent += t => ended = t;
            StringWriter log = new StringWriter();
            Engine.Log = log;
            byte[] png = null;
            AndroidJavaObject.Native += (method, args) => { if (method == "ShareImageToWx") png = (byte[])args[1]; };

            Tap("CSNinja.ClickShareBtn");
            CSShareLogic share = null;
            Assert.True(mHost.FramesUntil(() => (share = Live<CSShareLogic>()) != null, 60), "the share screen did not open");
            mHost.Frames(2);
            Assert.Equal("Kage", share.STPlayerName.Text);
            Assert.True(share.TrWhite.gameObject.activeSelf);
            Assert.True(mHost.FramesUntil(() => !share.TrWhite.gameObject.activeSelf, 60), "the flash did not end");

            Tap("CSShareLogic.ClickSentToFriend");
            Assert.True(share.TrDownloadYixin.gameObject.activeSelf);
            Assert.Equal(CaptureScreenRequestType.CSRT_None, started);

            Tap("CSShareLogic.ClickSentToWXFriend");
            Assert.True(mHost.FramesUntil(() => ended != CaptureScreenRequestType.CSRT_None, 30), "the screen was not captured");
            Assert.Equal(CaptureScreenRequestType.CSRT_ShareToFriendSessionWX, started);
            Assert.Equal(CaptureScreenRequestType.CSRT_ShareToFriendSessionWX, ended);
            // The board (300 x 210) at the menu camera's size 120: an 800 x 560 picture (PNG's IHDR width and height).
            Assert.Equal(new byte[] { 0, 0, 3, 32, 0, 0, 2, 48 }, new ArraySegment<byte>(png, 16, 8));
            ReceivedRequest counted = mHost.Server.WaitForRequest(31, 2000);
            Assert.NotNull(counted);
            Assert.Equal(Gd.myId.ToString(), counted.Cells[0]);

            Tap("CSShareLogic.ClickCloseShareBtn");
            mHost.Frames(2);
            Assert.True(share == null);
            Assert.DoesNotContain("Exception", log.ToString());
        }

        /// <summary>
        /// The ninja's after-images: the photo camera of the Game scene moves onto the ninja and
        /// puts its picture (a render texture) on the next display quad, where the ninja stood;
        /// the after-image camera follows the ninja and renders live onto its fading quads.
        /// </summary>
        [Fact]
        public void ThePhotoCamerasFollowTheNinja()
        {
            SignedInBefore("yx7007");
            PlayedBefore("yx7007");
            StartToTheMenu();
            TakePhoto photo = Live<TakePhoto>();
            CSTakePhoto afterImage = Live<CSTakePhoto>();
            Vector3 ninja = CSNinja.singleNinja.transform.position;

            Assert.Equal(ninja.x, photo.transform.position.x);
            Assert.Equal(ninja.y, photo.transform.position.y);
            Assert.Equal(ninja.x, afterImage.transform.position.x);
            Assert.IsType<RenderTexture>(photo.TrShowObj[0].renderer.material.mainTexture);
            Assert.Equal(ninja.x, photo.TrShowObj[0].position.x);
            Assert.IsType<RenderTexture>(afterImage.TrShowObj[0].renderer.material.mainTexture);
        }

        // ---- job 18, real money: a jade pack in the shop ----

        /// <summary>
        /// Signs in with the SDK (a real-money purchase needs an account, not a guest), opens the
        /// shop's jade page and confirms the first pack (gouyu60): the channel asks the pay server
        /// for an order. Returns that order once the channel holds it.
        /// </summary>
        private PayOrder OrderAJadePack(Action<CCChannelPayStatus> onPayResult)
        {
            SignedInBefore("yx2002");
            PlayedBefore("yx2002");
            StartToTheMenu();
            PublishChannelHandler.Singleton.EventPayNativeCallback += (status, descrp) => onPayResult(status);

            Tap("CSBtnManager.ClickShowJade");
            Assert.True(mHost.FramesUntil(() => Live<CSBuyDialog>() != null, 60), "the shop did not open");
            Tap("CSBuyDialog.ClickBuyView0");
            Tap("CSBuyDialog.ClickConfirmBuyJade");
            Assert.True(mHost.FramesUntil(() => Channel.CurrentOrder != null && !string.IsNullOrEmpty(Channel.CurrentOrder.OrderGUID), 300),
                "no order was made");
            PayOrder order = mHost.Pay.Orders.Find(o => o.TradeId == Channel.CurrentOrder.OrderGUID);
            Assert.NotNull(order);
            Assert.Equal("gouyu60", order.GoodsName);
            Assert.Equal(Gd.myId, order.PlayerId);
            return order;
        }

        /// <summary>
        /// The phone's payment screen closes unpaid (the stand-in's native side answers); the game
        /// then asks the pay server, which has no payment for the order: PayFail, no jade. A month
        /// card, also bought with real money, ends the same way: no card is held.
        /// </summary>
        [Fact]
        public void AnUnpaidJadePackEndsInPayFailAndCreditsNothing()
        {
            CCChannelPayStatus result = CCChannelPayStatus.PayStatus_Unknow;
            OrderAJadePack(status => result = status);
            ulong jade = Gd.Bank.Jades;
            int bankQueries = mHost.Server.Received.FindAll(r => r.FuncId == GetBankInfo).Count;

            Assert.True(mHost.FramesUntil(() => result != CCChannelPayStatus.PayStatus_Unknow, 300), "no pay result");
            mHost.Frames(5);

            Assert.Equal(CCChannelPayStatus.PayStatus_PayFail, result);
            Assert.Null(Channel.CurrentOrder);
            Assert.Equal(jade, Gd.Bank.Jades);
            Assert.Equal(jade, mHost.Server.Players.Get(Gd.myId).Jade);
            Assert.Equal(bankQueries, mHost.Server.Received.FindAll(r => r.FuncId == GetBankInfo).Count);

            result = CCChannelPayStatus.PayStatus_Unknow;
            PublishChannelHandler.Singleton.EventPayNativeCallback += (status, descrp) => result = status;
            Tap("CSBuyDialog.ClickShowYue");
            Tap("CSBuyDialog.ClickBuyYueCard");
            Tap("CSBuyDialog.ConfBuyCard");
            Assert.True(mHost.FramesUntil(() => Channel.CurrentOrder != null && !string.IsNullOrEmpty(Channel.CurrentOrder.OrderGUID), 300),
                "no order was made for the card");
            Assert.Equal("yue30", mHost.Pay.Orders.Find(o => o.TradeId == Channel.CurrentOrder.OrderGUID).GoodsName);
            Assert.True(mHost.FramesUntil(() => result != CCChannelPayStatus.PayStatus_Unknow, 300), "no pay result for the card");
            Assert.Equal(CCChannelPayStatus.PayStatus_PayFail, result);
            Assert.Equal(0, Gd.TheMonthlyCard.GetMonlyCardState());
            Assert.Equal(jade, Gd.Bank.Jades);
        }

        /// <summary>
        /// The pay server can not be reached: the order is never made, the shop is told of the
        /// network error and no order is left pending, so the next purchase can start.
        /// </summary>
        [Fact]
        public void AnUnreachablePayServerEndsThePurchaseWithANetworkError()
        {
            SignedInBefore("yx6006");
            PlayedBefore("yx6006");
            StartToTheMenu();
            CCChannelPayStatus result = CCChannelPayStatus.PayStatus_Unknow;
            PublishChannelHandler.Singleton.EventPayNativeCallback += (status, descrp) => result = status;
            ulong jade = Gd.Bank.Jades;
            mHost.Pay.Stop();

            Tap("CSBtnManager.ClickShowJade");
            Assert.True(mHost.FramesUntil(() => Live<CSBuyDialog>() != null, 60), "the shop did not open");
            Tap("CSBuyDialog.ClickBuyView1");
            Tap("CSBuyDialog.ClickConfirmBuyJade");
            Assert.True(mHost.FramesUntil(() => result != CCChannelPayStatus.PayStatus_Unknow, 300), "no pay result");

            Assert.Equal(CCChannelPayStatus.PayStatus_NetworkError, result);
            Assert.Null(Channel.CurrentOrder);
            Assert.Empty(mHost.Pay.Orders);
            Assert.Equal(jade, Gd.Bank.Jades);
        }

        /// <summary>
        /// The same purchase with the order marked paid by the test (as a real payment would): the
        /// check says paid, the shop takes the purchase and re-reads the bank from the game server.
        /// A pack's first purchase gives double (as the shop shows it); the next one does not.
        /// </summary>
        [Fact]
        public void APaidJadePackIsCreditedByTheServersBank()
        {
            CCChannelPayStatus result = CCChannelPayStatus.PayStatus_Unknow;
            PayOrder order = OrderAJadePack(status => result = status);
            ulong jade = Gd.Bank.Jades;
            Assert.Equal("0", Gd.FirstBuyJadeTag[0]);
            Assert.True(mHost.Pay.MarkPaid(order.TradeId));

            Assert.True(mHost.FramesUntil(() => result != CCChannelPayStatus.PayStatus_Unknow, 300), "no pay result");
            Assert.True(mHost.FramesUntil(() => Gd.Bank.Jades == jade + 120, 300), "jade in CSGlobalData: " + Gd.Bank.Jades);
            Assert.Equal(CCChannelPayStatus.PayStatus_PaySuccess, result);
            Assert.NotNull(mHost.Server.WaitForRequest(GetBankInfo, 0));
            Assert.Equal(jade + 120, mHost.Server.Players.Get(Gd.myId).Jade);
            Assert.Equal("1", Gd.FirstBuyJadeTag[0]);

            result = CCChannelPayStatus.PayStatus_Unknow;
            PublishChannelHandler.Singleton.EventPayNativeCallback += (status, descrp) => result = status;
            Tap("CSBuyDialog.ClickBuyView0");
            Tap("CSBuyDialog.ClickConfirmBuyJade");
            Assert.True(mHost.FramesUntil(() => Channel.CurrentOrder != null && !string.IsNullOrEmpty(Channel.CurrentOrder.OrderGUID), 300),
                "no second order was made");
            Assert.True(mHost.Pay.MarkPaid(Channel.CurrentOrder.OrderGUID));
            Assert.True(mHost.FramesUntil(() => Gd.Bank.Jades == jade + 180, 300), "jade in CSGlobalData: " + Gd.Bank.Jades);
            Assert.Equal(CCChannelPayStatus.PayStatus_PaySuccess, result);
        }
    }
}
