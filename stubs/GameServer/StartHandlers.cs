// Stand-in for the game server (not rebuilt): the requests of the start (account, login, InitSystem and the loading chain).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DataFormat;

namespace GameServer
{
    public partial class RequestHandlers
    {
        /// <summary>Login reward per consecutive day (item number as the game's TreasureName, amount).</summary>
        public static readonly int[,] LoginRewards = { { 2, 200 }, { 2, 300 }, { 2, 400 }, { 2, 500 }, { 1, 5 }, { 2, 800 }, { 1, 10 } };

        private void AddStartHandlers()
        {
            Add(38, CheckAccount);
            Add(39, SwitchAccount);
            Add(1, PlayerLogin);
            Add(2, InitSystem);
            Add(3, GetFriendInfo);
            Add(9, ReadMessage);
            Add(43, GetLoginRecord);
            Add(44, TakeLoginReward);
            Add(74, ReadSystemActivity);
            Add(29, ReadCompetitionReward);
            Add(24, GetCompetitionStatus);
            Add(25, GetCurrentOnlineNoticeInfo);
            Add(105, GetWeaponList);
            Add(104, GetGameItemList);
            Add(91, GetNinjaSkinInfo);
            Add(14, PassTutorial);
            Add(34, UpdateLogInfo);
            Add(35, SetLogActivation);
            Add(36, SetLogLogin);
            Add(37, SetLogLogout);
        }

        /// <summary>
        /// [snType, snId] -> ["0"] when that account exists, ["1"] when it does not (the client
        /// logs in on "0" and otherwise looks for this device's guest account).
        /// </summary>
        private static Table CheckAccount(RequestContext ctx)
        {
            int snType = ctx.Int(0);
            if (snType < 0 || string.IsNullOrEmpty(ctx.Cell(1)))
            {
                return ctx.Fail("bad account");
            }
            return ctx.Ok(ctx.Players.Find(snType, ctx.Cell(1)) != null ? "0" : "1");
        }

        /// <summary>
        /// [guest device id, snType, snId] -> ["0"]: the guest account of that device becomes the
        /// account of that sign-in (its data goes with it). Fails when the device has no guest or
        /// the sign-in already has an account.
        /// </summary>
        private static Table SwitchAccount(RequestContext ctx)
        {
            PlayerRecord guest = ctx.Players.Find(0, ctx.Cell(0));
            int snType = ctx.Int(1);
            string snId = ctx.Cell(2);
            if (guest == null || snType <= 0 || snId.Length == 0 || ctx.Players.Find(snType, snId) != null)
            {
                return ctx.Fail("no guest account to move");
            }
            guest.SnType = snType;
            guest.SnId = snId;
            return ctx.Ok("0");
        }

        /// <summary>
        /// [snType, snId, deviceId] -> [id, status, unfreezeTime, freezeReason]. The account is
        /// created on its first login. Status "0" is a normal login; a frozen account gets "1"
        /// with its unfreeze time and reason (CSGlobalData.OnPlayerLogin).
        /// </summary>
        private static Table PlayerLogin(RequestContext ctx)
        {
            int snType = ctx.Int(0);
            string snId = ctx.Cell(1);
            if (snType < 0 || string.IsNullOrEmpty(snId))
            {
                return ctx.Fail("bad account");
            }
            PlayerRecord p = ctx.Players.Find(snType, snId) ?? ctx.Players.Create(snType, snId, ctx.Cell(2));
            if (p.IsFrozen)
            {
                return ctx.Ok(p.Id.ToString(), "1", p.UnfreezeTime, p.FreezeReason);
            }
            p.DeviceId = ctx.Cell(2);
            p.Logins.Add(ctx.Now);
            return ctx.Ok(p.Id.ToString(), "0", string.Empty, string.Empty);
        }

        /// <summary>
        /// [id] -> one row of 108 columns in the order CSGlobalData.OnInitSystem reads them.
        /// </summary>
        private static Table InitSystem(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            p.SettleEnergy(ctx.Now);
            string[] c = new string[108];
            for (int i = 0; i < c.Length; i++)
            {
                c[i] = "0";
            }
            c[0] = Reply.Time(ctx.Now);
            c[1] = p.NickName;
            c[2] = p.Friends.Count.ToString();
            c[3] = p.Fame.ToString();
            c[4] = p.TotalBestScore.ToString();
            c[5] = p.LastWeekScore.ToString();
            c[6] = p.BestScore.ToString();
            c[7] = p.NinjaInUse.ToString();
            c[8] = p.DragonInUse.ToString();
            for (int i = 0; i < PlayerRecord.NinjaSlots; i++)
            {
                c[9 + i] = p.Ninjas[i].Level.ToString();
                c[19 + i] = p.Ninjas[i].WeaponInstId.ToString();
                c[29 + i] = p.Ninjas[i].Skin.ToString();
            }
            for (int i = 0; i < PlayerRecord.DragonSlots; i++)
            {
                c[39 + i] = p.Dragons[i].Level.ToString();
                string[] feed = p.Dragons[i].FeedState(ctx.Now, RequestHandlers.DragonFeedsPerDay);
                c[75 + 2 * i] = feed[0];
                c[76 + 2 * i] = feed[1];
            }
            c[44] = string.Empty;
            c[45] = p.Coins.ToString();
            c[46] = p.Jade.ToString();
            c[47] = p.Energy.ToString();
            c[48] = ((long)(ctx.Now - p.EnergyRecoveryStart).TotalSeconds).ToString();
            c[49] = string.Join(",", p.PassedTutorials);
            c[50] = string.Join(",", p.UnlockedTutorials.Where(t => !p.PassedTutorials.Contains(t)));
            c[53] = Reply.Flag(p.EnergyFullHint);
            c[54] = Reply.Flag(p.RejectEnergy);
            c[55] = string.Empty;
            c[56] = p.Title.ToString();
            // Until the client sets the title exams a negative counter tells it they are not started.
            for (int i = 0; i < 4; i++)
            {
                c[57 + i] = p.TitleMissions != null ? p.TitleMissions[i].ToString() : "-1";
            }
            c[61] = RequestHandlers.EggPriceIndex(p, ctx.Now).ToString();
            // "0" means the first coin exchange at that tier is still open.
            c[66] = Reply.Flag(p.CoinChangeUsed[0]);
            c[67] = Reply.Flag(p.CoinChangeUsed[1]);
            c[70] = p.ItemAmount(106).ToString();
            c[71] = p.NickNameChanges.ToString();
            c[85] = "30";
            c[87] = p.UpgradeBenefitTaken ? "0" : "1";
            c[88] = string.Empty;
            // Meat and milk a run may still drop (CSEnemyInit): while fewer than MeatAndMilkForDrops are held.
            c[89] = Math.Max(0, RequestHandlers.MeatAndMilkForDrops - p.ItemAmount(1001) - p.ItemAmount(1002)).ToString();
            c[90] = Enumerable.Range(201, 6).Sum(h => p.ItemAmount(h)).ToString();
            // "0": that jade pack's first purchase (doubled) is still open.
            for (int i = 0; i < p.JadePackBought.Length; i++)
            {
                c[93 + i] = Reply.Flag(p.JadePackBought[i]);
            }
            c[99] = p.PvpCount.ToString();
            c[100] = "1";
            c[101] = p.Cups.ToString();
            c[102] = p.PurgatoryLeft.ToString();
            // Weekly card: no days left; the limit is "now" on both sides.
            long unixNow = (long)(ctx.Now.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds;
            c[106] = unixNow.ToString();
            c[107] = unixNow.ToString();
            return ctx.Ok(c);
        }

        /// <summary>
        /// [id] -> one row of 22 columns for the player and each friend, as CSGlobalData.OnGetFriendInfo hands them to
        /// Friend.AddFriend: 0 id, 1 next time energy may be given (yyyyMMddHHmmss), 2 nickname,
        /// 3 fame, 4 last week's best, 5 this week's best, 6 ninja, 7 ninja level, 8 weapon id,
        /// 9 weapon level, 10 dragon (zero-based), 11 dragon level (0 = none), 12 energy
        /// recovery time, 13 sn type, 14 sn id, 15 rejects energy, 17 title, 18 add method (1 through the contacts),
        /// 20 special title, 21 skin.
        /// </summary>
        private static Table GetFriendInfo(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            // Friends only: the client adds the player's own row itself (Friend.AddMyRecordAndRerange,
            // which also numbers the rows; a row of its own from here would stay unnumbered, Idx -1).
            List<string[]> rows = new List<string[]>();
            foreach (uint fid in p.Friends)
            {
                PlayerRecord f = ctx.Players.Get(fid);
                if (f != null)
                {
                    rows.Add(FriendRow(p, f, ctx.Now));
                }
            }
            return ctx.Rows(22, rows);
        }

        internal static string[] FriendRow(PlayerRecord me, PlayerRecord f, DateTime now)
        {
            DateTime given;
            // Never given: the time is long past, so energy may be given now.
            DateTime nextGive = me.EnergyGivenAt.TryGetValue(f.Id, out given) ? given.AddMinutes(EnergyGiftMinutes) : DateTime.MinValue;
            NinjaRecord ninja = f.Ninjas[f.NinjaInUse];
            WeaponRecord weapon = f.FindWeapon(ninja.WeaponInstId);
            DragonRecord dragon = f.Dragons[f.DragonInUse];
            return new[]
            {
                f.Id.ToString(), Reply.Time(nextGive), f.NickName, f.Fame.ToString(),
                f.LastWeekScore.ToString(), f.BestScore.ToString(), f.NinjaInUse.ToString(),
                ninja.Level.ToString(), weapon != null ? weapon.WeaponId.ToString() : "501",
                weapon != null ? weapon.Level.ToString() : "1", f.DragonInUse.ToString(), dragon.Level.ToString(),
                Reply.Time(f.EnergyRecoveryStart), f.SnType.ToString(), f.SnId, Reply.Flag(f.RejectEnergy), string.Empty,
                f.Title.ToString(), me.NetworkFriends.Contains(f.Id) ? "1" : "0", string.Empty, "0", ninja.Skin.ToString()
            };
        }

        /// <summary>
        /// [id, mode] -> one row of 11 columns per message still valid, as
        /// CSGlobalData.OnReadMessage reads them: type, sender, begin, end (yyyyMMddHHmmss),
        /// content, gift id (empty = no gift), gift look, message id, 0, total, current. A full
        /// read (mode 0) sends every message; a partial read (4), after which the client keeps
        /// the players' messages it holds, only those not sent before.
        /// </summary>
        private static Table ReadMessage(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            p.Messages.RemoveAll(m => m.EndValid < ctx.Now);
            List<string[]> rows = new List<string[]>();
            bool partial = ctx.Int(1) != 0;
            foreach (MessageRecord m in p.Messages)
            {
                if (partial && m.Sent)
                {
                    continue;
                }
                m.Sent = true;
                rows.Add(new[]
                {
                    m.Type.ToString(), m.SenderId.ToString(), Reply.Time(m.BeginValid), Reply.Time(m.EndValid), m.Content,
                    m.GiftId != 0 ? m.GiftId.ToString() : string.Empty, m.GiftId != 0 ? m.GiftLooking.ToString() : string.Empty,
                    m.MsgId.ToString(), "0", m.Total.ToString(), m.Current.ToString()
                });
            }
            return ctx.Rows(11, rows);
        }

        /// <summary>
        /// [id] -> while today's login reward is open, one row of 17 columns: days already taken in
        /// this seven-day round, the number of days the server supplies (7), today's day in the
        /// round (1-7), then item and amount for each of the seven days
        /// (DailyRewardSingleton.LoadNormalDailyReward); no row once it was taken today.
        /// </summary>
        private static Table GetLoginRecord(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            List<string[]> rows = new List<string[]>();
            if (p.LastLoginReward.Date != ctx.Now.Date)
            {
                int day = NextLoginRewardDay(p, ctx.Now);
                List<string> c = new List<string> { (day - 1).ToString(), LoginRewards.GetLength(0).ToString(), day.ToString() };
                for (int i = 0; i < LoginRewards.GetLength(0); i++)
                {
                    c.Add(LoginRewards[i, 0].ToString());
                    c.Add(LoginRewards[i, 1].ToString());
                }
                rows.Add(c.ToArray());
            }
            return ctx.Rows(3 + 2 * LoginRewards.GetLength(0), rows);
        }

        /// <summary>
        /// The day (1-7) of the next login reward: the round goes on after yesterday's reward and
        /// starts again after a gap.
        /// </summary>
        private static int NextLoginRewardDay(PlayerRecord p, DateTime now)
        {
            bool consecutive = p.LastLoginReward.Date == now.Date.AddDays(-1);
            return consecutive ? p.LoginRewardCount % LoginRewards.GetLength(0) + 1 : 1;
        }

        /// <summary>
        /// [id] -> [item, amount, coins, jade] after giving today's login reward; BadRequest when
        /// it was already taken today.
        /// </summary>
        private static Table TakeLoginReward(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            if (p.LastLoginReward.Date == ctx.Now.Date)
            {
                return ctx.Fail("login reward already taken today");
            }
            p.LoginRewardCount = NextLoginRewardDay(p, ctx.Now);
            p.LastLoginReward = ctx.Now;
            int item = LoginRewards[p.LoginRewardCount - 1, 0];
            int amount = LoginRewards[p.LoginRewardCount - 1, 1];
            Give(p, item, amount);
            return ctx.Ok(item.ToString(), amount.ToString(), p.Coins.ToString(), p.Jade.ToString());
        }

        /// <summary>
        /// Adds (or, with a negative amount, takes) an item the way the game books it: jade and
        /// coins in the bank, fame, fish, the rest as items. Callers check a take is covered.
        /// </summary>
        internal static void Give(PlayerRecord p, int item, int amount)
        {
            switch (item)
            {
                case 1: p.Jade = (ulong)((long)p.Jade + amount); break;
                case 2: p.Coins = (ulong)((long)p.Coins + amount); break;
                case 3: p.Fame = (uint)((long)p.Fame + amount); break;
                case 4: p.Fish = (ulong)((long)p.Fish + amount); break;
                default: p.AddItem(item, amount); break;
            }
        }

        /// <summary>How much of a treasure (Give's numbering) the player holds.</summary>
        internal static ulong Held(PlayerRecord p, int item)
        {
            switch (item)
            {
                case 1: return p.Jade;
                case 2: return p.Coins;
                case 3: return p.Fame;
                case 4: return p.Fish;
                default: return (ulong)p.ItemAmount(item);
            }
        }

        /// <summary>
        /// [id, mode] -> one row of 12 columns per running activity, as
        /// CSGlobalData.OnReadSystemActivity hands them to ActivitySystem.AddNewActivityUnit.
        /// </summary>
        private static Table ReadSystemActivity(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            List<string[]> rows = new List<string[]>();
            foreach (ActivityRecord a in ctx.Server.Activities)
            {
                if (a.EndValid < ctx.Now)
                {
                    continue;
                }
                int current;
                p.ActivityProgress.TryGetValue(a.Id, out current);
                int status = p.ActivityRewarded.Contains(a.Id) ? 4 : current >= a.TotalAmount ? 3 : 1;
                rows.Add(new[]
                {
                    a.Id.ToString(), Reply.Time(a.EndValid), a.Title, a.Content, a.GiftLooking.ToString(), a.Type.ToString(),
                    a.TotalAmount.ToString(), current.ToString(), status.ToString(), "1", a.Priority.ToString(), Reply.Flag(a.GiftId != 0)
                });
            }
            return ctx.Rows(12, rows);
        }

        /// <summary>
        /// [id] -> one field and no rows: this stand-in runs no ranked competition, so no reward is
        /// waiting (CSNinja.OnReadCompetitionReward then only starts the rank list).
        /// </summary>
        private static Table ReadCompetitionReward(RequestContext ctx)
        {
            if (ctx.Player == null)
            {
                return ctx.Fail("no such player");
            }
            return ctx.Rows(1, new string[0][]);
        }

        /// <summary>
        /// [] -> [competition open (1), seconds to the next week, seconds to the weekly bonus]: the
        /// week turns on Monday 00:00 server time.
        /// </summary>
        private static Table GetCompetitionStatus(RequestContext ctx)
        {
            int daysToMonday = ((int)DayOfWeek.Monday - (int)ctx.Now.DayOfWeek + 7) % 7;
            DateTime nextWeek = ctx.Now.Date.AddDays(daysToMonday == 0 ? 7 : daysToMonday);
            string seconds = ((long)(nextWeek - ctx.Now).TotalSeconds).ToString();
            return ctx.Ok("1", seconds, seconds);
        }

        /// <summary>
        /// [] -> one row per notice: [notice, begin, end, title], the server's notice board.
        /// </summary>
        private static Table GetCurrentOnlineNoticeInfo(RequestContext ctx)
        {
            List<string[]> rows = new List<string[]>();
            foreach (string[] n in ctx.Server.Notices)
            {
                rows.Add(new[] { n[0], Reply.Time(ctx.Now.Date), Reply.Time(ctx.Now.Date.AddDays(1)), n[1] });
            }
            return ctx.Rows(4, rows);
        }

        /// <summary>
        /// [id] -> one row per weapon: [instance id, holder ninja, weapon id, level, exp].
        /// </summary>
        private static Table GetWeaponList(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            return ctx.Rows(5, p.Weapons.Select(w => new[]
            {
                w.InstId.ToString(), w.EquipRole.ToString(), w.WeaponId.ToString(), w.Level.ToString(), w.Exp.ToString()
            }));
        }

        /// <summary>
        /// [id] -> one row per item held: [item number (the game's TreasureName), amount], the
        /// shape TreasureBox.Reset(string, string) takes.
        /// </summary>
        private static Table GetGameItemList(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            List<string[]> rows = new List<string[]> { new[] { "4", p.Fish.ToString() } };
            foreach (KeyValuePair<int, int> item in p.Items)
            {
                if (item.Value > 0)
                {
                    rows.Add(new[] { item.Key.ToString(), item.Value.ToString() });
                }
            }
            return ctx.Rows(2, rows);
        }

        /// <summary>
        /// [id] -> one row per skin each ninja owns: [ninja (the game's NinjaName), skin], the
        /// pair NinjaProperty.AddSkinToNinja takes.
        /// </summary>
        private static Table GetNinjaSkinInfo(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            return ctx.Rows(2, p.Ninjas.SelectMany((n, i) => n.OwnedSkins.Select(skin => new[] { i.ToString(), skin.ToString() })));
        }

        /// <summary>
        /// [id, tutorial] -> [result, fame, title, jade, coins]: result 0 on the first pass (which
        /// books the tutorial's jade and fame from the game's level data and raises the title,
        /// RaiseTitle), 1 when it was passed before, -1 for an index outside the six tutorials and
        /// four exams.
        /// </summary>
        private static Table PassTutorial(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int index = ctx.Int(1);
            string result;
            if (index < 0 || index >= 10)
            {
                result = "-1";
            }
            else if (p.PassedTutorials.Add(index))
            {
                result = "0";
                // Passing a tutorial opens the next one.
                if (index + 1 < 6)
                {
                    p.UnlockedTutorials.Add(index + 1);
                }
                int[] bonus = TutorialBonus(index);
                p.Jade += (ulong)bonus[0];
                p.Fame += (uint)bonus[1];
                RaiseTitle(p, index);
            }
            else
            {
                result = "1";
            }
            return ctx.Ok(result, p.Fame.ToString(), p.Title.ToString(), p.Jade.ToString(), p.Coins.ToString());
        }

        /// <summary>Fame from which a ninja student is a XiaRen (level 5 in CSGlobalData's listOfLevelWithFame).</summary>
        public const uint XiaRenFame = 40;

        /// <summary>The title each title exam (tutorials 6-9) gives: XiaRen, ZhongRen, ShangRen, KuangRen.</summary>
        private static readonly int[] ExamTitles = { 2, 3, 5, 7 };

        /// <summary>
        /// The title a pass leaves: a passed tutorial makes a ninja student (RenSheng); a student
        /// whose fame reaches level 5 is a XiaRen (the rule CSGlobalData's TitleSystem applies to a
        /// title that lags its level); a passed title exam gives its title.
        /// </summary>
        private static void RaiseTitle(PlayerRecord p, int index)
        {
            if (p.Title < 1)
            {
                p.Title = 1;
            }
            if (p.Title == 1 && p.Fame >= XiaRenFame)
            {
                p.Title = 2;
            }
            if (index >= 6 && index < 10)
            {
                p.Title = Math.Max(p.Title, ExamTitles[index - 6]);
            }
        }

        private static List<int[]> sTutorialBonus;

        /// <summary>
        /// [jade, fame] of a tutorial or exam: its line of the [TutorialGame] section of the game's
        /// level data (Resources/LevelData.txt beside the assembly: name,jade,fame,...).
        /// </summary>
        private static int[] TutorialBonus(int index)
        {
            lock (typeof(RequestHandlers))
            {
                if (sTutorialBonus == null)
                {
                    sTutorialBonus = new List<int[]>();
                    bool inSection = false;
                    foreach (string raw in System.IO.File.ReadAllLines(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "LevelData.txt")))
                    {
                        string line = raw.Trim();
                        if (line.StartsWith("["))
                        {
                            inSection = line == "[TutorialGame]";
                        }
                        else if (inSection && line.Length > 0 && !line.StartsWith("#"))
                        {
                            string[] f = line.Split('@')[0].Split(',');
                            sTutorialBonus.Add(new[] { int.Parse(f[1], CultureInfo.InvariantCulture), int.Parse(f[2], CultureInfo.InvariantCulture) });
                        }
                    }
                }
                return index < sTutorialBonus.Count ? sTutorialBonus[index] : new[] { 0, 0 };
            }
        }

        /// <summary>[id, ip, device model, ...] -> ["0"]; keeps the device model.</summary>
        private static Table UpdateLogInfo(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            p.DeviceModel = ctx.Cell(2);
            return ctx.Ok("0");
        }

        /// <summary>[id] -> ["0"]; the first call marks the account activated.</summary>
        private static Table SetLogActivation(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            if (p.ActivatedAt == DateTime.MinValue)
            {
                p.ActivatedAt = ctx.Now;
            }
            return ctx.Ok("0");
        }

        /// <summary>[id] -> [number of logins].</summary>
        private static Table SetLogLogin(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            return ctx.Ok(p.Logins.Count.ToString());
        }

        /// <summary>[id, scene, last operation, money] -> ["0"].</summary>
        private static Table SetLogLogout(RequestContext ctx)
        {
            return ctx.Player == null ? ctx.Fail("no such player") : ctx.Ok("0");
        }
    }
}
