// Stand-in for the game server (not rebuilt): the requests of the run and the menu jobs (settings, shop, characters, dragons, friends, messages).
using System;
using System.Collections.Generic;
using System.Linq;
using DataFormat;

namespace GameServer
{
    public partial class RequestHandlers
    {
        /// <summary>Jade -> coins per tier (1-6), the same table the client shows (CSGlobalData jade2Coin).</summary>
        public static readonly int[,] JadeToCoin = { { 50, 5000 }, { 100, 11000 }, { 200, 23000 }, { 500, 60000 }, { 1500, 188000 }, { 3000, 388000 } };

        /// <summary>Ninja unlock price by NinjaName: currency (2 coin, 1 jade, 0 not for sale) and amount, as the client's NinjaProperty lists them.</summary>
        public static readonly int[,] NinjaPrice = { { 2, 0 }, { 2, 8000 }, { 2, 30000 }, { 1, 980 }, { 2, 128888 }, { 1, 1580 }, { 2, 880000 }, { 0, 0 }, { 0, 0 } };

        public const int FillEnergyJade = 20;
        public const int EnergyCap = 99;
        public const int DragonFeedsPerDay = 3;
        /// <summary>Runs drop meat and milk (InitSystem column 89) while the player holds fewer than this of both.</summary>
        public const int MeatAndMilkForDrops = 20;
        /// <summary>The game's MsgType numbers.</summary>
        public const int EnergyMessage = 4;
        public const int AddFriendBonusMessage = 6;
        public const int AddFriendConfirmMessage = 11;
        public const int ContinueBonusMessage = 12;
        /// <summary>The stand-in's coins for a friend-bonus message and for a continue-bonus message.</summary>
        public const int FriendBonusCoins = 100;
        public const int ContinueBonusCoins = 100;

        private static readonly Random sRandom = new Random();

        private void AddMenuHandlers()
        {
            Add(22, SetNickname);
            Add(8, HintWhenEnergyFull);
            Add(42, SetRejectEnergyStatus);
            Add(15, AddCoinByJade);
            Add(62, FillEnergy4Running);
            Add(102, StartGame2);
            Add(90, FinishRun);
            Add(17, SelectNinja);
            Add(89, UnlockNinja);
            Add(19, SelectDragon);
            Add(76, GetDragonFeedInfo);
            Add(20, UnlockDragon);
            Add(77, FeedDragon);
            Add(96, OperateDragon);
            Add(151, EvolveDragon);
            Add(78, GetDragonFeedReward);
            Add(94, GetShopPackage);
            Add(58, BuySkillBalls);
            Add(68, OperateNinja2);
            Add(92, UnlockNinjaSkin);
            Add(93, PutOnNinjaSkin);
            Add(23, GetCompetitorInfo);
            Add(45, GetStrangerToContinue);
            Add(48, RefreshAddFriendBonus);
            Add(13, UnlockTutorial);
            Add(31, ExecSystemActivity);
            Add(95, BuyShopPackageByJade);
            Add(121, BuyShopPackageByCash);
            Add(119, TakeBuyJadeBonus);
            Add(5, AddFriendWithID);
            Add(6, DelFriend);
            Add(46, ConfirmToMakeFriend);
            Add(109, GetPlayerDetailInfo);
            Add(32, IniviteFriendToOurGame);
            Add(4, AddFriendWithSocialNetwork);
            Add(33, GetInvitedFriendId);
            Add(47, CancelToMakeFriend);
            Add(7, GiveEnergy);
            Add(10, ExecMessage);
            Add(11, ExecAllMessages);
            Add(21, GetEverydayTaskInfo);
            Add(54, TakeEverydayTaskReward);
            Add(69, GetAssetCardInfo);
            Add(97, TakeUpgradeBenifit);
            Add(66, UnlockArchimedes);
            Add(108, SelectWeapon);
            Add(16, GetBankInfo);
            Add(50, GetTitleMissionInfo);
            Add(51, InitTitleMission);
            Add(52, UnlockTitleMission);
            Add(53, PassTitleMission);
            Add(57, OpenMiracleEgg);
            Add(122, GetEnergyInfo);
        }

        /// <summary>Jade a naming costs from the third on (two made already), as CSSetting checks it.</summary>
        public const int RenameJade = 300;

        /// <summary>
        /// [id, nickname] -> ["0", nickname, jade]: from the third naming on it costs RenameJade;
        /// an empty name, or too little jade for a naming that costs, is refused.
        /// </summary>
        private static Table SetNickname(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            string name = ctx.Cell(1).Trim();
            if (p == null || name.Length == 0)
            {
                return ctx.Fail(p == null ? "no such player" : "empty nickname");
            }
            if (p.NickNameChanges >= 2)
            {
                if (p.Jade < RenameJade)
                {
                    return ctx.Fail("not enough jade");
                }
                p.Jade -= RenameJade;
            }
            p.NickName = name;
            p.NickNameChanges++;
            return ctx.Ok("0", p.NickName, p.Jade.ToString());
        }

        /// <summary>[id, hint (0/1)] -> ["0"].</summary>
        private static Table HintWhenEnergyFull(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            p.EnergyFullHint = ctx.Int(1) > 0;
            return ctx.Ok("0");
        }

        /// <summary>[id, reject (0/1)] -> ["0"].</summary>
        private static Table SetRejectEnergyStatus(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            p.RejectEnergy = ctx.Int(1) > 0;
            return ctx.Ok("0");
        }

        /// <summary>
        /// [id, tier 1-6] -> [result, jade, coins]: 0 exchanged (the first exchange at tiers 1 and
        /// 2 gives double coins), -1 no such tier, -2 not enough jade.
        /// </summary>
        private static Table AddCoinByJade(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int tier = ctx.Int(1) - 1;
            string result;
            if (tier < 0 || tier >= JadeToCoin.GetLength(0))
            {
                result = "-1";
            }
            else if (p.Jade < (ulong)JadeToCoin[tier, 0])
            {
                result = "-2";
            }
            else
            {
                int coins = JadeToCoin[tier, 1];
                if (tier < p.CoinChangeUsed.Length && !p.CoinChangeUsed[tier])
                {
                    p.CoinChangeUsed[tier] = true;
                    coins *= 2;
                }
                p.Jade -= (ulong)JadeToCoin[tier, 0];
                p.Coins += (ulong)coins;
                result = "0";
            }
            return ctx.Ok(result, p.Jade.ToString(), p.Coins.ToString());
        }

        /// <summary>
        /// [id] -> [result, energy, seconds since recovery began, jade, coins]: 0 filled (a full
        /// set of energy for FillEnergyJade jade), -1 energy already at the cap, -2 not enough jade.
        /// </summary>
        private static Table FillEnergy4Running(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            p.SettleEnergy(ctx.Now);
            string result;
            if (p.Energy >= EnergyCap)
            {
                result = "-1";
            }
            else if (p.Jade < FillEnergyJade)
            {
                result = "-2";
            }
            else
            {
                p.Jade -= FillEnergyJade;
                p.Energy = Math.Min(EnergyCap, p.Energy + PlayerRecord.MaxEnergy);
                result = "0";
            }
            return ctx.Ok(result, p.Energy.ToString(), EnergySeconds(p, ctx.Now), p.Jade.ToString(), p.Coins.ToString());
        }

        private static string EnergySeconds(PlayerRecord p, DateTime now)
        {
            return ((long)(now - p.EnergyRecoveryStart).TotalSeconds).ToString();
        }

        /// <summary>
        /// [id, udid, use energy, weapon item, bonus item, mode, purgatory] -> on success [0, run
        /// token, energy, seconds since recovery began, jade, coins, fame, title, server time, skip
        /// (0)]; [-5, energy, seconds] when a run needs energy and none is left; a real-time race
        /// (mode 2, the jade entry) pays the entry's jade at the game's PvpCostTable price, [-6]
        /// when the jade is short.
        /// </summary>
        private static Table StartGame2(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            p.SettleEnergy(ctx.Now);
            // Cell 6 is 1 for a purgatory run: -7 once today's are used up.
            if (ctx.Int(6) == 1 && p.PurgatoryLeft <= 0)
            {
                return ctx.Ok("-7");
            }
            ulong entry = ctx.Int(5) == 2 ? (ulong)Math.Max(0, PvpCostOf(2).con_num) : 0;
            if (p.Jade < entry)
            {
                return ctx.Ok("-6");
            }
            if (ctx.Int(2) == 1)
            {
                if (p.Energy <= 0)
                {
                    return ctx.Ok("-5", p.Energy.ToString(), EnergySeconds(p, ctx.Now));
                }
                // At or above the maximum SettleEnergy has just restarted the recovery clock.
                p.Energy--;
            }
            if (ctx.Int(6) == 1)
            {
                p.PurgatoryLeft--;
            }
            p.Jade -= entry;
            lock (sRandom)
            {
                p.GameToken = (uint)sRandom.Next(1, int.MaxValue);
            }
            return ctx.Ok("0", p.GameToken.ToString(), p.Energy.ToString(), EnergySeconds(p, ctx.Now), p.Jade.ToString(),
                p.Coins.ToString(), p.Fame.ToString(), p.Title.ToString(), Reply.Time(ctx.Now), "0");
        }

        /// <summary>
        /// [id, udid, token, task amount, score, coins, distance, ..., the pre-run items used
        /// (UsedItemCells), the gathered ones (49-55, 105), ..., continue type, helper id (62, 63),
        /// ..., match id (93), ...] -> [result, best score, jade, coins, feathers, iron hammers,
        /// fame, title, the daily mission (index, missions a day, type, current, target, status,
        /// emergency time, fame, reward type, reward, accepted), a limit gift still on sale (1) or
        /// none (0)]. Result 0 books the run's coins and score, takes the pre-run items it used,
        /// gives what it gathered and kept (the iron hammer, cell 55, and the tool's treasure,
        /// cell 54: meat, milk, a skin item ...), charges a stranger's continue (and leaves the
        /// player whose ninja the run continued with a continue-bonus message) and the jade of its
        /// own-ninja continues; -100 when the token is not the one StartGame2 gave out.
        /// </summary>
        private static Table FinishGame4(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            string result = "-100";
            uint token;
            if (uint.TryParse(ctx.Cell(2), out token) && token != 0 && token == p.GameToken)
            {
                p.GameToken = 0;
                p.RunsPlayed++;
                uint score, coins, distance;
                uint.TryParse(ctx.Cell(4), out score);
                uint.TryParse(ctx.Cell(5), out coins);
                uint.TryParse(ctx.Cell(6), out distance);
                p.Coins += coins;
                for (int i = 0; i < UsedItemCells.GetLength(0); i++)
                {
                    int item = UsedItemCells[i, 1];
                    p.AddItem(item, -Math.Min(Math.Max(0, ctx.Int(UsedItemCells[i, 0])), p.ItemAmount(item)));
                }
                // The skill balls gathered (cells 49-53, 105) were spent in the run; the client keeps
                // the iron hammer and the tool's treasure (CSNinja.AfterFinalScoreBoardShow), which
                // cells 110/111 repeat for the last of them.
                if (ctx.Int(55) == 1)
                {
                    Give(p, 201, 1);
                }
                if (ctx.Int(54) > 0 && ctx.Int(54) < ToolTagItems.Length)
                {
                    Give(p, ToolTagItems[ctx.Int(54)], 1);
                }
                p.BestScore = Math.Max(p.BestScore, score);
                p.TotalBestScore = Math.Max(p.TotalBestScore, score);
                NewDailyDay(p, ctx.Now);
                p.DailyDistance += distance;
                // A run continued with another player's ninja (continue type, that player's id)
                // leaves them a continue-bonus message. A stranger's (not a friend: the ones
                // GetStrangerToContinue offers) costs the coins the client took for it in a plain
                // run (CSNinja.ContinueCharacter), not in a ninja-war match (cell 93) or the race (133).
                uint helperId;
                PlayerRecord helper = ctx.Int(62) > 0 && uint.TryParse(ctx.Cell(63), out helperId) ? ctx.Players.Get(helperId) : null;
                if (helper != null && helper != p)
                {
                    AddMessage(helper, ContinueBonusMessage, p.Id, p.NickName, ctx.Now);
                    if (!p.Friends.Contains(helper.Id) && ctx.FuncId == 90 && ctx.Cell(93) == "0")
                    {
                        p.Coins -= Math.Min(p.Coins, ContinueCoins);
                    }
                }
                // The client took the jade of the run's own-ninja continues itself in a plain run
                // (CSNinja.ContinueCharacter), each at GetContinuePrice: they came at its continue
                // counts 1 to n - 1, n told by the continue type (cell 62: n, 4 + n after a
                // stranger's, 9 more when the last one was paid with money, not jade).
                if (ctx.FuncId == 90 && ctx.Cell(93) == "0")
                {
                    int type = ctx.Int(62), paid = type > 9 ? 1 : 0;
                    int n = type - (type > 14 ? 13 : type > 9 ? 9 : type > 4 ? 4 : 0);
                    for (int k = 1; k < n - paid; k++)
                    {
                        p.Jade -= Math.Min(p.Jade, (ulong)ContinueJade[Math.Min(k - 1, ContinueJade.Length - 1)]);
                    }
                }
                result = "0";
            }
            List<string> c = new List<string>
            {
                result, p.BestScore.ToString(), p.Jade.ToString(), p.Coins.ToString(), p.ItemAmount(106).ToString(),
                p.ItemAmount(201).ToString(), p.Fame.ToString(), p.Title.ToString()
            };
            c.AddRange(DailyMission(p, ctx.Now));
            // A limit gift still on sale for the player is shown after the run.
            c.Add(Reply.Flag(ctx.Server.ShopPackages.Exists(g => PackageOnSale(ctx, p, g.Slot) == g)));
            return ctx.Ok(c.ToArray());
        }

        /// <summary>The cells of the pre-run items a run used (CSNinja.TriggerOpenItems) and their TreasureName: scroll, rush, wind, fire, thunder, water.</summary>
        private static readonly int[,] UsedItemCells = { { 44, 102 }, { 45, 101 }, { 46, 105 }, { 47, 104 }, { 48, 103 }, { 104, 107 } };

        /// <summary>The treasure a picked-up tool leaves, by its tag (CSNinja.GetTreasureInGame; tag 0, the iron hammer, has its own cell).</summary>
        private static readonly int[] ToolTagItems = { 201, 106, 1001, 1002, 202, 203, 204, 205, 1, 4, 1101, 1102, 1103, 1104, 1105, 1106, 1107, 109, 108, 1108 };

        public const int DailyRewardCoins = 500;
        public const int DailyRewardFame = 10;

        private static void NewDailyDay(PlayerRecord p, DateTime now)
        {
            if (p.DailyDay != now.Date)
            {
                p.DailyDay = now.Date;
                p.DailyDistance = 0;
                p.DailyRewardTaken = false;
            }
        }

        /// <summary>
        /// The eleven daily-mission columns DailyUnit.ResetMissionDataFromServer takes: index,
        /// missions a day (5), type (0 = distance), current, target, status (0, no emergency; 3 once
        /// the reward is taken: the client works out "reached" itself), emergency
        /// time, fame, reward type (2 = coins), reward, accepted.
        /// </summary>
        private static string[] DailyMission(PlayerRecord p, DateTime now)
        {
            NewDailyDay(p, now);
            return new[]
            {
                p.DailyMissionIndex.ToString(), "5", "0", p.DailyDistance.ToString(), p.DailyTarget.ToString(),
                p.DailyRewardTaken ? "3" : "0", "0", DailyRewardFame.ToString(), "2", DailyRewardCoins.ToString(), Reply.Flag(p.DailyRewardTaken)
            };
        }

        /// <summary>[id] -> today's daily mission (the eleven columns of DailyMission).</summary>
        private static Table GetEverydayTaskInfo(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            return p == null ? ctx.Fail("no such player") : ctx.Ok(DailyMission(p, ctx.Now));
        }

        /// <summary>
        /// [id] -> [result, fame, title, jade, coins, feathers, iron hammers, the daily mission
        /// (eleven columns), silver keys]: 0 pays the reward, -1 the mission is not reached yet,
        /// -2 the reward was taken today.
        /// </summary>
        private static Table TakeEverydayTaskReward(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            NewDailyDay(p, ctx.Now);
            string result;
            if (p.DailyRewardTaken)
            {
                result = "-2";
            }
            else if (p.DailyDistance < p.DailyTarget)
            {
                result = "-1";
            }
            else
            {
                p.DailyRewardTaken = true;
                p.Coins += DailyRewardCoins;
                p.Fame += DailyRewardFame;
                result = "0";
            }
            List<string> c = new List<string>
            {
                result, p.Fame.ToString(), p.Title.ToString(), p.Jade.ToString(), p.Coins.ToString(),
                p.ItemAmount(106).ToString(), p.ItemAmount(201).ToString()
            };
            c.AddRange(DailyMission(p, ctx.Now));
            c.Add(p.ItemAmount(108).ToString());
            return ctx.Ok(c.ToArray());
        }

        /// <summary>
        /// [id] -> [month card days, its daily jade, week card days, its daily jade, week card limit,
        /// now]: cards are bought with real money, which stays unpaid here, so none is held.
        /// </summary>
        private static Table GetAssetCardInfo(RequestContext ctx)
        {
            if (ctx.Player == null)
            {
                return ctx.Fail("no such player");
            }
            string now = ((long)(ctx.Now.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
            return ctx.Ok("0", "0", "0", "0", now, now);
        }

        /// <summary>
        /// [id, ninja] -> [result, ninja in use]: 0 when the ninja is owned, -1 (and the old choice)
        /// when it is locked.
        /// </summary>
        private static Table SelectNinja(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int ninja = ctx.Int(1);
            bool owned = ninja >= 0 && ninja < PlayerRecord.NinjaSlots && p.Ninjas[ninja].Level > 0;
            if (owned)
            {
                p.NinjaInUse = ninja;
            }
            return ctx.Ok(owned ? "0" : "-1", p.NinjaInUse.ToString());
        }

        /// <summary>
        /// [id, ninja] -> [result, jade, coins, weapon instance, weapon id, skills, star, exp]: 0
        /// bought (the ninja comes with the default weapon, id 501), -1 already owned or not for
        /// sale, -2 not enough coins or jade.
        /// </summary>
        private static Table UnlockNinja(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int ninja = ctx.Int(1);
            string result;
            WeaponRecord weapon = null;
            if (ninja < 0 || ninja >= NinjaPrice.GetLength(0) || p.Ninjas[ninja].Level > 0 || NinjaPrice[ninja, 0] == 0)
            {
                result = "-1";
            }
            else if ((NinjaPrice[ninja, 0] == 2 ? p.Coins : p.Jade) < (ulong)NinjaPrice[ninja, 1])
            {
                result = "-2";
            }
            else
            {
                if (NinjaPrice[ninja, 0] == 2)
                {
                    p.Coins -= (ulong)NinjaPrice[ninja, 1];
                }
                else
                {
                    p.Jade -= (ulong)NinjaPrice[ninja, 1];
                }
                weapon = new WeaponRecord { InstId = p.NextWeaponInstId(), EquipRole = ninja, WeaponId = 501, Level = 1 };
                p.Weapons.Add(weapon);
                p.Ninjas[ninja].Level = 1;
                p.Ninjas[ninja].WeaponInstId = weapon.InstId;
                p.NinjaInUse = ninja;
                result = "0";
            }
            return ctx.Ok(result, p.Jade.ToString(), p.Coins.ToString(),
                weapon != null ? weapon.InstId.ToString() : "0", weapon != null ? weapon.WeaponId.ToString() : "0",
                "0", "1", weapon != null ? weapon.Exp.ToString() : "0");
        }

        /// <summary>[id] -> the four title exam tags, or no row before the client has set them.</summary>
        private static Table GetTitleMissionInfo(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            return p.TitleMissions == null ? ctx.Rows(4, new string[0][]) : TitleMissionTags(ctx, p);
        }

        private static Table TitleMissionTags(RequestContext ctx, PlayerRecord p)
        {
            return ctx.Ok(p.TitleMissions.Select(t => t.ToString()).ToArray());
        }

        /// <summary>[id, tag 0-3] -> the four tags as set (a tag is 0 or an odd "given" value).</summary>
        private static Table InitTitleMission(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            byte[] tags = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                int tag = ctx.Int(1 + i);
                tags[i] = (byte)(tag > 0 && tag < 256 && tag % 2 == 1 ? tag : 0);
            }
            p.TitleMissions = tags;
            return TitleMissionTags(ctx, p);
        }

        /// <summary>[id, tag 0-3] -> the four tags: each still locked exam takes the new odd tag; given and passed ones stay.</summary>
        private static Table UnlockTitleMission(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            if (p.TitleMissions == null)
            {
                p.TitleMissions = new byte[4];
            }
            for (int i = 0; i < 4; i++)
            {
                int tag = ctx.Int(1 + i);
                if (p.TitleMissions[i] == 0 && tag > 0 && tag < 256 && tag % 2 == 1)
                {
                    p.TitleMissions[i] = (byte)tag;
                }
            }
            return TitleMissionTags(ctx, p);
        }

        /// <summary>Fish for a passed title exam, as its pass panel shows them (CSTutorialHint.ShowTutorialResult).</summary>
        public const int TitleExamFish = 10;

        /// <summary>
        /// [id, exam (1-4, or the exam's tutorial index + 1, 7-10)] -> [result, fame, title, iron
        /// hammers, fish]: 0 marks the given exam passed (its tag becomes even) and books its fame
        /// (its row of the level data, the odd tag halved, as TutorialProperty reads it) and what
        /// its pass panel shows: TitleExamFish fish and the exam's index + 2 iron hammers; -1 the
        /// exam is not given, -2 it was passed already.
        /// </summary>
        private static Table PassTitleMission(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int exam = ctx.Int(1);
            int slot = exam >= 7 && exam <= 10 ? exam - 7 : exam - 1;
            string result;
            if (p.TitleMissions == null || slot < 0 || slot >= 4 || p.TitleMissions[slot] == 0)
            {
                result = "-1";
            }
            else if (p.TitleMissions[slot] % 2 == 0)
            {
                result = "-2";
            }
            else
            {
                p.Fame += (uint)TutorialBonus(p.TitleMissions[slot] / 2)[1];
                p.Fish += TitleExamFish;
                p.AddItem(201, slot + 2);
                p.TitleMissions[slot]++;
                result = "0";
            }
            return ctx.Ok(result, p.Fame.ToString(), p.Title.ToString(), p.ItemAmount(201).ToString(), p.Fish.ToString());
        }

        /// <summary>Coins for the n-th treasure box of the day (the client's buyOpenItemCost).</summary>
        public static readonly int[] EggPrice = { 0, 100, 300, 500 };

        /// <summary>The box prizes: the client's MiracleType and the item it books (1 = jade).</summary>
        private static readonly int[,] EggPrizes = { { 0, 101 }, { 1, 102 }, { 2, 105 }, { 3, 104 }, { 4, 103 }, { 10, 1 }, { 11, 106 }, { 13, 201 }, { 15, 107 } };

        internal static int EggPriceIndex(PlayerRecord p, DateTime now)
        {
            if (p.EggDay != now.Date)
            {
                p.EggDay = now.Date;
                p.EggsOpened = 0;
            }
            return Math.Min(p.EggsOpened, EggPrice.Length - 1);
        }

        /// <summary>
        /// [id] -> [result, next price index, coins, prize type, amount of that prize now held]: 0
        /// opens today's next box for its price (the first is free) and books one of the prize;
        /// -2 when the coins do not reach the price.
        /// </summary>
        private static Table OpenMiracleEgg(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int price = EggPrice[EggPriceIndex(p, ctx.Now)];
            if (p.Coins < (ulong)price)
            {
                return ctx.Ok("-2", EggPriceIndex(p, ctx.Now).ToString(), p.Coins.ToString(), "0", "0");
            }
            p.Coins -= (ulong)price;
            p.EggsOpened++;
            int prize;
            lock (sRandom)
            {
                prize = sRandom.Next(EggPrizes.GetLength(0));
            }
            int item = EggPrizes[prize, 1];
            Give(p, item, 1);
            string held = item == 1 ? p.Jade.ToString() : p.ItemAmount(item).ToString();
            return ctx.Ok("0", EggPriceIndex(p, ctx.Now).ToString(), p.Coins.ToString(), EggPrizes[prize, 0].ToString(), held);
        }

        /// <summary>[id] -> [coins, jade, jade bought with money, purchase reward tag (0)].</summary>
        private static Table GetBankInfo(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            return p == null ? ctx.Fail("no such player") : ctx.Ok(p.Coins.ToString(), p.Jade.ToString(), p.PaidJade.ToString(), "0");
        }

        /// <summary>[id] -> [energy, seconds since recovery began].</summary>
        private static Table GetEnergyInfo(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            p.SettleEnergy(ctx.Now);
            return ctx.Ok(p.Energy.ToString(), EnergySeconds(p, ctx.Now));
        }

        /// <summary>The pre-run items by slot (TreasureName) and their prices, as CSNinja lists them: slot 6 costs jade, the rest coins.</summary>
        public static readonly int[] OpenItems = { 101, 102, 103, 104, 105, 107, 111 };
        public static readonly int[] OpenItemPrices = { 500, 200, 800, 800, 1000, 800, 10 };

        /// <summary>
        /// [id, slot, amount] -> [0, item, amount now held, coins, price, jade, price] once bought;
        /// [-1, coins] when coins are short, [-3, jade] when jade is short (slot 6), [-2] for an
        /// unknown slot.
        /// </summary>
        private static Table BuySkillBalls(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int slot = ctx.Int(1);
            int amount = Math.Max(1, ctx.Int(2));
            if (slot < 0 || slot >= OpenItems.Length)
            {
                return ctx.Ok("-2");
            }
            int price = OpenItemPrices[slot] * amount;
            bool byJade = slot == OpenItems.Length - 1;
            if (byJade ? p.Jade < (ulong)price : p.Coins < (ulong)price)
            {
                return byJade ? ctx.Ok("-3", p.Jade.ToString()) : ctx.Ok("-1", p.Coins.ToString());
            }
            Give(p, byJade ? 1 : 2, -price);
            p.AddItem(OpenItems[slot], amount);
            return ctx.Ok("0", OpenItems[slot].ToString(), p.ItemAmount(OpenItems[slot]).ToString(), p.Coins.ToString(), price.ToString(),
                p.Jade.ToString(), price.ToString());
        }

        /// <summary>
        /// Coins for each ninja level step (entry i: level i+1 to i+2) as the client's NinjaProperty
        /// lists them (CSGlobalData NextLevelCoinCost): the first ninja's list; the second ninja's
        /// is its first 59 steps.
        /// </summary>
        private static readonly int[] FirstNinjaLevelPrices =
        {
            50, 100, 150, 200, 250, 300, 350, 400, 450, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1650, 1800, 1950,
            2100, 2250, 2400, 2550, 2700, 2850, 3000, 3200, 3400, 3600, 3800, 4000, 4200, 4400, 4600, 4800, 5000, 5250, 5500, 5750,
            6000, 6250, 6500, 6750, 7000, 7250, 7500, 7800, 8100, 8400, 8700, 9000, 9300, 9600, 9900, 10200, 11000, 11500, 12000,
            12500, 13000, 13500, 14000, 14500, 15000, 15500, 16300, 17100, 17900, 18700, 19500, 20300, 21100, 21900, 22700, 23500,
            24500, 25500, 26500, 27500, 28500, 29500, 30500, 31500, 32500, 33500, 34500, 35500, 36500, 37500, 38500, 39500, 40500,
            41500, 42500, 43500
        };

        /// <summary>TieJia's level steps (CSGlobalData NextLevelCoinCost).</summary>
        private static readonly int[] TieJiaLevelPrices =
        {
            160, 240, 320, 400, 480, 560, 640, 720, 800, 880, 1040, 1200, 1360, 1520, 1680, 1840, 2000, 2160, 2320, 2480, 2720,
            2960, 3200, 3440, 3680, 3920, 4160, 4400, 4640, 4880, 5200, 5520, 5840, 6160, 6480, 6800, 7120, 7440, 7760, 8080,
            8480, 8880, 9280, 9680, 10100, 10500, 10900, 11300, 11700, 12100, 12500, 12900, 13300, 13700, 14100, 14500, 14900,
            15300, 15700, 16100, 16500, 16900, 17300, 17700, 18100, 18500, 18900, 19300, 19700, 20100, 20500, 20900, 21300, 21700,
            22100, 22500, 22900, 23300, 23700
        };

        /// <summary>
        /// JueYing's level steps (CSGlobalData NextLevelCoinCost); XiaoShimei's and the monkey's
        /// are its first 119, Sigui's, Baifa's and Yaoji's its first 129.
        /// </summary>
        private static readonly int[] JueYingLevelPrices =
        {
            240, 360, 480, 600, 720, 840, 960, 1080, 1200, 1320, 1560, 1800, 2040, 2280, 2520, 2760, 3000, 3240, 3480, 3720, 4080,
            4440, 4800, 5160, 5520, 5880, 6240, 6600, 6960, 7320, 7700, 8100, 8500, 8900, 9300, 9700, 10100, 10500, 10900, 11300,
            11700, 12100, 12500, 13000, 13500, 14000, 14500, 15000, 15500, 16000, 16500, 17000, 17500, 18000, 18500, 19000, 19500,
            20000, 20500, 21200, 21700, 22200, 22700, 23200, 23700, 24200, 24700, 25200, 25700, 26200, 26700, 27100, 27500, 27900,
            28300, 28700, 29100, 29500, 29900, 30300, 30700, 31100, 31500, 31900, 32300, 32700, 33100, 33500, 33900, 35000, 36000,
            37000, 38000, 39000, 40000, 41000, 42000, 43000, 44000, 45000, 46000, 47000, 48000, 49000, 50000, 51000, 52000, 53000,
            54000, 55000, 56000, 57000, 58000, 59000, 60000, 61000, 62000, 63000, 64000, 65000, 66000, 67000, 68000, 69000, 70000,
            71000, 72000, 73000, 74000, 75000, 76000, 77000, 78000, 79000, 80000, 81000, 82000, 83000, 84000
        };

        /// <summary>Each ninja's level steps by NinjaName; a step beyond its list is past its top level.</summary>
        public static readonly int[][] NinjaLevelPrices =
        {
            FirstNinjaLevelPrices, FirstNinjaLevelPrices.Take(59).ToArray(), TieJiaLevelPrices, JueYingLevelPrices.Take(119).ToArray(),
            JueYingLevelPrices.Take(119).ToArray(), JueYingLevelPrices.Take(129).ToArray(), JueYingLevelPrices.Take(129).ToArray(),
            JueYingLevelPrices.Take(129).ToArray(), JueYingLevelPrices
        };

        /// <summary>
        /// JueYing's jade for each level step from 60 (entry i: level 60+i to 61+i; a step past the
        /// list costs its last entry), as the client's NinjaProperty lists it (CSGlobalData
        /// NextLevelJadeCost).
        /// </summary>
        private static readonly int[] JueYingLevelJades =
        {
            10, 10, 10, 10, 20, 20, 20, 20, 30, 30, 30, 30, 40, 40, 40, 40, 50, 50, 50, 50, 60, 60, 60, 60, 60, 70, 70, 70, 70, 70,
            80, 80, 80, 80, 80, 90, 90, 90, 90, 90, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 110, 110, 110, 110, 110, 110,
            110, 110, 110, 110, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 130, 130, 130, 130, 130, 130, 130, 130, 130, 130
        };

        /// <summary>Baifa's and Yaoji's jade steps: JueYing's first 50, then 100 each; XiaoShimei's and the monkey's are its first 60.</summary>
        private static readonly int[] BaifaLevelJades = JueYingLevelJades.Take(50).Concat(Enumerable.Repeat(100, 20)).ToArray();

        /// <summary>Each ninja's jade steps from level 60 by NinjaName (CSGlobalData NextLevelJadeCost).</summary>
        public static readonly int[][] NinjaLevelJades =
        {
            JueYingLevelJades.Take(40).ToArray(), new[] { 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150 },
            JueYingLevelJades.Take(20).ToArray(), BaifaLevelJades.Take(60).ToArray(), BaifaLevelJades.Take(60).ToArray(),
            JueYingLevelJades.Take(70).ToArray(), BaifaLevelJades, BaifaLevelJades, JueYingLevelJades
        };

        /// <summary>
        /// The second skin of each ninja (by NinjaName): the two items it costs (TreasureName and
        /// amount; 0 = none) and the ninja level needed to wear it, as the client's NinjaProperty
        /// lists them.
        /// </summary>
        private static readonly int[,] NinjaSkins =
        {
            { 1102, 5, 1101, 10, 60 }, { 1102, 10, 1101, 20, 60 }, { 1102, 10, 1101, 20, 60 }, { 1103, 10, 1101, 30, 70 },
            { 1105, 10, 1101, 30, 70 }, { 1107, 20, 1101, 50, 70 }, { 1104, 20, 1101, 50, 80 }, { 1106, 100, 0, 0, 70 },
            { 1108, 100, 0, 0, 140 }
        };

        /// <summary>
        /// [id, ninja, skin 1] -> [result, item, held, item, held]: 0 the skin is bought with its
        /// items, -1 the ninja is not owned or has no such skin, -2 the items are short, -3 the skin
        /// is owned already.
        /// </summary>
        private static Table UnlockNinjaSkin(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int ninja = ctx.Int(1);
            int skin = ctx.Int(2);
            if (ninja < 0 || ninja >= NinjaSkins.GetLength(0) || skin != 1 || p.Ninjas[ninja].Level <= 0)
            {
                return ctx.Ok("-1", "0", "0", "0", "0");
            }
            int item1 = NinjaSkins[ninja, 0], need1 = NinjaSkins[ninja, 1], item2 = NinjaSkins[ninja, 2], need2 = NinjaSkins[ninja, 3];
            string result;
            if (p.Ninjas[ninja].OwnedSkins.Contains(skin))
            {
                result = "-3";
            }
            else if (p.ItemAmount(item1) < need1 || (item2 != 0 && p.ItemAmount(item2) < need2))
            {
                result = "-2";
            }
            else
            {
                p.AddItem(item1, -need1);
                if (item2 != 0)
                {
                    p.AddItem(item2, -need2);
                }
                p.Ninjas[ninja].OwnedSkins.Add(skin);
                result = "0";
            }
            return ctx.Ok(result, item1.ToString(), p.ItemAmount(item1).ToString(), item2.ToString(), item2 != 0 ? p.ItemAmount(item2).ToString() : "0");
        }

        /// <summary>
        /// [id, ninja, skin] -> [result, ninja, its level]: 0 the ninja wears the skin, -1 the
        /// ninja or skin is not owned, -3 the ninja's level is below the skin's.
        /// </summary>
        private static Table PutOnNinjaSkin(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int ninja = ctx.Int(1);
            int skin = ctx.Int(2);
            if (ninja < 0 || ninja >= NinjaSkins.GetLength(0) || p.Ninjas[ninja].Level <= 0 || !p.Ninjas[ninja].OwnedSkins.Contains(skin))
            {
                return ctx.Ok("-1", Math.Max(0, ninja).ToString(), "0");
            }
            NinjaRecord n = p.Ninjas[ninja];
            if (skin > 0 && n.Level < NinjaSkins[ninja, 4])
            {
                return ctx.Ok("-3", ninja.ToString(), n.Level.ToString());
            }
            n.Skin = skin;
            return ctx.Ok("0", ninja.ToString(), n.Level.ToString());
        }

        /// <summary>
        /// [id, levels to add to ninja 0-9] -> [result, jade, coins, -, the ten ninja levels]: 0
        /// raises the owned ninjas and books the price of every step (each ninja's NinjaLevelPrices,
        /// up to its top level, and from level 60 its NinjaLevelJades); -1 when the coins or the
        /// jade do not reach it or a locked ninja is named (nothing changes).
        /// </summary>
        private static Table OperateNinja2(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            long price = 0, jade = 0;
            bool valid = true;
            for (int i = 0; i < PlayerRecord.NinjaSlots; i++)
            {
                int steps = Math.Max(0, ctx.Int(1 + i));
                if (steps > 0 && p.Ninjas[i].Level <= 0)
                {
                    valid = false;
                }
                int[] prices = i < NinjaLevelPrices.Length ? NinjaLevelPrices[i] : new int[0];
                for (int l = p.Ninjas[i].Level; l < p.Ninjas[i].Level + steps; l++)
                {
                    if (l - 1 >= prices.Length)
                    {
                        valid = false;
                        break;
                    }
                    price += prices[l - 1 < 0 ? 0 : l - 1];
                    if (l >= 60)
                    {
                        jade += NinjaLevelJades[i][Math.Min(l - 60, NinjaLevelJades[i].Length - 1)];
                    }
                }
            }
            string result = "-1";
            if (valid && (ulong)price <= p.Coins && (ulong)jade <= p.Jade)
            {
                p.Coins -= (ulong)price;
                p.Jade -= (ulong)jade;
                for (int i = 0; i < PlayerRecord.NinjaSlots; i++)
                {
                    p.Ninjas[i].Level += Math.Max(0, ctx.Int(1 + i));
                }
                result = "0";
            }
            List<string> c = new List<string> { result, p.Jade.ToString(), p.Coins.ToString(), string.Empty };
            c.AddRange(p.Ninjas.Select(n => n.Level.ToString()));
            return ctx.Ok(c.ToArray());
        }

        /// <summary>
        /// [id, type] -> [0, jade owed, coins owed, jade, coins]: the compensation for ninja
        /// upgrades made before a price change; a player of this stand-in is owed none, so the
        /// call only marks it taken.
        /// </summary>
        private static Table TakeUpgradeBenifit(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            p.UpgradeBenefitTaken = true;
            return ctx.Ok("0", "0", "0", p.Jade.ToString(), p.Coins.ToString());
        }

        /// <summary>
        /// [id, sign-in type, account] -> [result]: 0 gives the second ninja (AJMD), asked once the
        /// player has signed in on the channel's page (CSUnlockArchimedes); -1 it is owned already.
        /// </summary>
        private static Table UnlockArchimedes(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            if (p.Ninjas[1].Level > 0)
            {
                return ctx.Ok("-1");
            }
            WeaponRecord weapon = new WeaponRecord { InstId = p.NextWeaponInstId(), EquipRole = 1, WeaponId = 501, Level = 1 };
            p.Weapons.Add(weapon);
            p.Ninjas[1].Level = 1;
            p.Ninjas[1].WeaponInstId = weapon.InstId;
            return ctx.Ok("0");
        }

        /// <summary>
        /// [id] -> [state, seconds until it opens]: this stand-in runs no ranked competition, so it
        /// is closed (2) until the week turns (GetCompetitionStatus).
        /// </summary>
        private static Table GetCompetitorInfo(RequestContext ctx)
        {
            if (ctx.Player == null)
            {
                return ctx.Fail("no such player");
            }
            int daysToMonday = ((int)DayOfWeek.Monday - (int)ctx.Now.DayOfWeek + 7) % 7;
            DateTime nextWeek = ctx.Now.Date.AddDays(daysToMonday == 0 ? 7 : daysToMonday);
            return ctx.Ok("2", ((long)(nextWeek - ctx.Now).TotalSeconds).ToString());
        }

        /// <summary>
        /// [id] -> up to five other players who are not friends, one row each: id, nickname, ninja,
        /// ninja level, weapon id, weapon level, dragon (zero-based), skin.
        /// </summary>
        private static Table GetStrangerToContinue(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            List<string[]> rows = new List<string[]>();
            foreach (PlayerRecord s in ctx.Players.All())
            {
                if (s == p || p.Friends.Contains(s.Id) || rows.Count >= 5)
                {
                    continue;
                }
                NinjaRecord n = s.Ninjas[s.NinjaInUse];
                WeaponRecord w = s.FindWeapon(n.WeaponInstId);
                rows.Add(new[]
                {
                    s.Id.ToString(), s.NickName, s.NinjaInUse.ToString(), n.Level.ToString(), w != null ? w.WeaponId.ToString() : "501",
                    w != null ? w.Level.ToString() : "1", s.DragonInUse.ToString(), n.Skin.ToString()
                });
            }
            return ctx.Rows(8, rows);
        }

        /// <summary>[id] -> [number of friends] (the friend bonus counts them).</summary>
        private static Table RefreshAddFriendBonus(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            return p == null ? ctx.Fail("no such player") : ctx.Ok(p.Friends.Count.ToString());
        }

        /// <summary>[id, tutorial] -> [result]: 0 opens one of the six tutorials, -1 for another index.</summary>
        private static Table UnlockTutorial(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int index = ctx.Int(1);
            if (index < 0 || index >= 6)
            {
                return ctx.Ok("-1");
            }
            p.UnlockedTutorials.Add(index);
            return ctx.Ok("0");
        }

        /// <summary>[id, activity, amount] -> [result, progress]: adds to the player's progress on a running activity; -1 for an unknown one.</summary>
        private static Table ExecSystemActivity(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            uint activity;
            uint.TryParse(ctx.Cell(1), out activity);
            if (!ctx.Server.Activities.Exists(a => a.Id == activity && a.EndValid >= ctx.Now))
            {
                return ctx.Ok("-1", "0");
            }
            int current;
            p.ActivityProgress.TryGetValue(activity, out current);
            p.ActivityProgress[activity] = current + Math.Max(0, ctx.Int(2));
            return ctx.Ok("0", p.ActivityProgress[activity].ToString());
        }

        /// <summary>The limit gift of that tab the player can still buy, or null.</summary>
        private static ShopPackageRecord PackageOnSale(RequestContext ctx, PlayerRecord p, int slot)
        {
            return ctx.Server.ShopPackages.Find(g => g.Slot == slot && g.EndValid > ctx.Now && !p.PackagesBought.Contains(slot));
        }

        /// <summary>
        /// [id] -> one row per limit gift the player can still buy: [tab, kind, seconds left, old
        /// price, jade, cash pay type, cash, then four item and amount pairs].
        /// </summary>
        private static Table GetShopPackage(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            List<string[]> rows = new List<string[]>();
            foreach (ShopPackageRecord g in ctx.Server.ShopPackages)
            {
                if (PackageOnSale(ctx, p, g.Slot) != g)
                {
                    continue;
                }
                List<string> c = new List<string>
                {
                    g.Slot.ToString(), g.Kind.ToString(), ((long)(g.EndValid - ctx.Now).TotalSeconds).ToString(), g.OldPrice.ToString(),
                    g.Jade.ToString(), g.CashPayType.ToString(), g.Cash.ToString()
                };
                for (int i = 0; i < 8; i++)
                {
                    c.Add(i < g.Items.Length ? g.Items[i].ToString() : "0");
                }
                rows.Add(c.ToArray());
            }
            return ctx.Rows(15, rows);
        }

        /// <summary>
        /// [id, tab, system] -> [result, jade, coins, then per item: its number, the amount given,
        /// the amount now held]: 0 sells the gift (once), -1 no such gift on sale for jade, -2 not
        /// enough jade.
        /// </summary>
        private static Table BuyShopPackageByJade(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            ShopPackageRecord g = PackageOnSale(ctx, p, ctx.Int(1));
            if (g == null || g.Jade <= 0)
            {
                return ctx.Ok("-1", p.Jade.ToString(), p.Coins.ToString());
            }
            if (p.Jade < (ulong)g.Jade)
            {
                return ctx.Ok("-2", p.Jade.ToString(), p.Coins.ToString());
            }
            p.Jade -= (ulong)g.Jade;
            p.PackagesBought.Add(g.Slot);
            List<string> c = new List<string> { "0", p.Jade.ToString(), p.Coins.ToString() };
            for (int i = 0; i + 1 < g.Items.Length; i += 2)
            {
                p.AddItem(g.Items[i], g.Items[i + 1]);
                c.Add(g.Items[i].ToString());
                c.Add(g.Items[i + 1].ToString());
                c.Add(p.ItemAmount(g.Items[i]).ToString());
            }
            return ctx.Ok(c.ToArray());
        }

        private static int sNextPackageOrder = 1;

        /// <summary>
        /// [id, tab, system] -> [result, order, pay key]: 0 opens an order for the gift's goods on the
        /// pay server (which stays unpaid), -1 no such gift on sale for money.
        /// </summary>
        private static Table BuyShopPackageByCash(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            ShopPackageRecord g = PackageOnSale(ctx, p, ctx.Int(1));
            if (g == null || g.CashPayType == 0)
            {
                return ctx.Ok("-1", "0", string.Empty);
            }
            return ctx.Ok("0", (sNextPackageOrder++).ToString(), g.PayKey);
        }

        /// <summary>
        /// [id] -> [-3 (no purchase reward reached), jade bought with money, reward tag (0)]: the
        /// rewards follow real-money purchases, which stay unpaid here.
        /// </summary>
        private static Table TakeBuyJadeBonus(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            return p == null ? ctx.Fail("no such player") : ctx.Ok("-3", p.PaidJade.ToString(), "0");
        }

        /// <summary>The holder value of a weapon no ninja holds.</summary>
        public const int NoHolder = 127;

        /// <summary>
        /// [id, ninja, weapon it holds, weapon to hold] -> [result, new weapon, its holder, id,
        /// level, exp, old weapon, its holder, id, level, exp]: the ninja takes the new weapon and
        /// its old one goes to the new weapon's former holder (or to none, 127). -1 when the ninja
        /// is not owned or the new weapon is not the player's.
        /// </summary>
        private static Table SelectWeapon(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int ninja = ctx.Int(1);
            WeaponRecord to = p.FindWeapon(ctx.ULong(3));
            if (ninja < 0 || ninja >= PlayerRecord.NinjaSlots || p.Ninjas[ninja].Level <= 0 || to == null)
            {
                return ctx.Ok("-1", "0", "-1", "0", "0", "0", "0", "-1", "0", "0", "0");
            }
            WeaponRecord from = p.FindWeapon(p.Ninjas[ninja].WeaponInstId);
            int formerHolder = to.EquipRole;
            to.EquipRole = ninja;
            p.Ninjas[ninja].WeaponInstId = to.InstId;
            if (from != null && from != to)
            {
                from.EquipRole = formerHolder >= 0 && formerHolder < PlayerRecord.NinjaSlots && formerHolder != ninja ? formerHolder : NoHolder;
                if (from.EquipRole != NoHolder)
                {
                    p.Ninjas[from.EquipRole].WeaponInstId = from.InstId;
                }
            }
            else if (formerHolder >= 0 && formerHolder < PlayerRecord.NinjaSlots && formerHolder != ninja)
            {
                p.Ninjas[formerHolder].WeaponInstId = 0;
            }
            WeaponRecord other = from ?? to;
            return ctx.Ok("0", to.InstId.ToString(), to.EquipRole.ToString(), to.WeaponId.ToString(), to.Level.ToString(), to.Exp.ToString(),
                other.InstId.ToString(), other.EquipRole.ToString(), other.WeaponId.ToString(), other.Level.ToString(), other.Exp.ToString());
        }

        /// <summary>
        /// [id, dragon (zero-based)] -> [result, dragon in use, 0 for the empty slot, the five dragons' levels]: 0 when the
        /// dragon is owned, -2 (and the old choice) when it is locked.
        /// </summary>
        private static Table SelectDragon(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int dragon = ctx.Int(1);
            bool owned = dragon >= 0 && dragon < PlayerRecord.DragonSlots && p.Dragons[dragon].Level > 0;
            if (owned)
            {
                p.DragonInUse = dragon;
            }
            // Column 2 is the client's empty slot 0 (DragonName.Nothing), never owned.
            List<string> c = new List<string> { owned ? "0" : "-2", p.DragonInUse.ToString(), "0" };
            c.AddRange(p.Dragons.Select(d => d.Level.ToString()));
            return ctx.Ok(c.ToArray());
        }

        /// <summary>
        /// Dragon unlock price by zero-based dragon: what is paid (0 nothing, 1 jade, 2 coins, 106
        /// feathers, 4 fish) and how much, as the client's DragonProperty lists them.
        /// </summary>
        public static readonly int[,] DragonPrice = { { 0, 0 }, { 2, 30000 }, { 1, 300 }, { 106, 100 }, { 4, 888 } };

        /// <summary>
        /// [id, dragon (zero-based)] -> [0, dragon, its level, then jade and coins for dragons 1-2,
        /// feathers for 3, fish for 4] once bought; [-1] when it is owned already, free, or the
        /// price is not reached.
        /// </summary>
        private static Table UnlockDragon(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int dragon = ctx.Int(1);
            if (dragon <= 0 || dragon >= PlayerRecord.DragonSlots || p.Dragons[dragon].Level > 0)
            {
                return ctx.Ok("-1");
            }
            int currency = DragonPrice[dragon, 0];
            int price = DragonPrice[dragon, 1];
            ulong held = currency == 1 ? p.Jade : currency == 2 ? p.Coins : currency == 4 ? p.Fish : (ulong)Math.Max(0, p.ItemAmount(currency));
            if (held < (ulong)price)
            {
                return ctx.Ok("-1");
            }
            Give(p, currency, -price);
            p.Dragons[dragon].Level = 1;
            string left = currency == 106 ? p.ItemAmount(106).ToString() : currency == 4 ? p.Fish.ToString() : p.Jade.ToString();
            return ctx.Ok("0", dragon.ToString(), "1", left, p.Coins.ToString());
        }

        /// <summary>[id] -> three columns per dragon: fed (1/0), seconds until the feed's reward, feeds left today.</summary>
        private static Table GetDragonFeedInfo(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            List<string> c = new List<string>();
            foreach (DragonRecord d in p.Dragons)
            {
                c.AddRange(d.FeedState(ctx.Now, DragonFeedsPerDay));
            }
            return ctx.Ok(c.ToArray());
        }

        /// <summary>Dragon levels before and after evolving (DragonProperty EvolveLevel, maxDragonLevel).</summary>
        public const int DragonEvolveLevel = 10;
        public const int DragonMaxLevel = 30;

        /// <summary>Evolve material by dragon (TreasureName up1-up4) and how many; the last dragon does not evolve.</summary>
        private static readonly int[,] DragonEvolveMaterial = { { 1109, 10 }, { 1110, 15 }, { 1111, 20 }, { 1112, 25 }, { 0, 0 } };

        /// <summary>
        /// The two items a dragon's next level costs, by DragonUsedTable: meat (1001) and milk
        /// (1002), or feathers (106) alone for the fourth dragon.
        /// </summary>
        private static int[] DragonLevelCost(int dragon, int level)
        {
            MobileClient.DragonUsed row = GameTables.DragonUsed.GetRecordByKey((byte)Math.Min(255, level));
            if (row == null)
            {
                return null;
            }
            switch (dragon)
            {
                case 0: return new[] { 1001, row.Gigot_1, 1002, row.Milk_1 };
                case 1: return new[] { 1001, row.Gigot_2, 1002, row.Milk_2 };
                case 2: return new[] { 1001, row.Gigot_3, 1002, row.Milk_3 };
                case 3: return new[] { 106, row.Feather_4, 0, 0 };
                default: return new[] { 1001, row.Gigot_5, 1002, row.Milk_5 };
            }
        }

        /// <summary>
        /// [id, dragon] -> [result, dragon, level, item, held, item, held]: 0 raises the dragon one
        /// level for the DragonUsedTable price, -1 not owned, -2 the items are short, -3 at its cap
        /// (10, or 30 once evolved).
        /// </summary>
        private static Table OperateDragon(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int dragon = ctx.Int(1);
            if (dragon < 0 || dragon >= PlayerRecord.DragonSlots || p.Dragons[dragon].Level <= 0)
            {
                return ctx.Ok("-1", Math.Max(0, dragon).ToString(), "0", "0", "0", "0", "0");
            }
            DragonRecord d = p.Dragons[dragon];
            int[] cost = DragonLevelCost(dragon, d.Level);
            string result;
            if (d.Level >= (d.Evolved ? DragonMaxLevel : DragonEvolveLevel) || cost == null)
            {
                result = "-3";
            }
            else if (p.ItemAmount(cost[0]) < cost[1] || (cost[2] != 0 && p.ItemAmount(cost[2]) < cost[3]))
            {
                result = "-2";
            }
            else
            {
                p.AddItem(cost[0], -cost[1]);
                if (cost[2] != 0)
                {
                    p.AddItem(cost[2], -cost[3]);
                }
                d.Level++;
                result = "0";
            }
            int first = cost != null ? cost[0] : 1001;
            int second = cost != null && cost[2] != 0 ? cost[2] : 1002;
            return ctx.Ok(result, dragon.ToString(), d.Level.ToString(), first.ToString(), p.ItemAmount(first).ToString(),
                second.ToString(), p.ItemAmount(second).ToString());
        }

        /// <summary>
        /// [id, dragon] -> [result, dragon, level, material, -, material held]: 0 evolves a dragon at
        /// level 10 for its material (up1-up4) and takes it to level 11, -4 the material is short, -5 evolved already, -6
        /// below level 10 (or not owned), -7 this dragon does not evolve.
        /// </summary>
        private static Table EvolveDragon(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int dragon = ctx.Int(1);
            if (dragon < 0 || dragon >= PlayerRecord.DragonSlots)
            {
                return ctx.Ok("-7");
            }
            DragonRecord d = p.Dragons[dragon];
            int material = DragonEvolveMaterial[dragon, 0];
            int need = DragonEvolveMaterial[dragon, 1];
            string result;
            if (material == 0)
            {
                result = "-7";
            }
            else if (d.Evolved)
            {
                result = "-5";
            }
            else if (d.Level < DragonEvolveLevel)
            {
                result = "-6";
            }
            else if (p.ItemAmount(material) < need)
            {
                result = "-4";
            }
            else
            {
                p.AddItem(material, -need);
                // The client reads a level above 10 as evolved (DragonProperty.isEvolve).
                d.Evolved = true;
                d.Level++;
                result = "0";
            }
            return ctx.Ok(result, dragon.ToString(), d.Level.ToString(), material.ToString(), string.Empty, p.ItemAmount(material).ToString());
        }

        public const int FeedEnergy = 1;
        public const int FeedRewardHours = 2;

        /// <summary>
        /// [id, dragon] -> [result, dragon, fed, seconds until the reward, energy, seconds since
        /// energy recovery began, feeds left today]: 0 fed (one energy; the reward comes
        /// FeedRewardHours later), -1 no energy, -2 fed already and the reward not taken, or no
        /// feeds left today, -3 the dragon is not owned.
        /// </summary>
        private static Table FeedDragon(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int dragon = ctx.Int(1);
            if (dragon < 0 || dragon >= PlayerRecord.DragonSlots)
            {
                return ctx.Ok("-3");
            }
            DragonRecord d = p.Dragons[dragon];
            p.SettleEnergy(ctx.Now);
            string result;
            if (d.Level <= 0)
            {
                result = "-3";
            }
            else if (d.HasFeed || d.FeedState(ctx.Now, DragonFeedsPerDay)[2] == "0")
            {
                result = "-2";
            }
            else if (p.Energy < FeedEnergy)
            {
                result = "-1";
            }
            else
            {
                p.Energy -= FeedEnergy;
                d.HasFeed = true;
                d.RewardAt = ctx.Now.AddHours(FeedRewardHours);
                d.FeedsToday++;
                result = "0";
            }
            string[] feed = d.FeedState(ctx.Now, DragonFeedsPerDay);
            return ctx.Ok(result, dragon.ToString(), feed[0], feed[1], p.Energy.ToString(), EnergySeconds(p, ctx.Now), feed[2]);
        }

        /// <summary>The feed reward kinds (the client's reward type 0-7) and the item each books.</summary>
        private static readonly int[] FeedRewardItems = { 101, 102, 105, 104, 103, 2, 201, 1 };

        /// <summary>
        /// [id, dragon] -> [result, dragon, fed, seconds until the reward, reward kind, amount, that
        /// item now held, coins given, coins, jade, feeds left today]: 0 pays the feed's reward
        /// (100 coins a dragon level and one item), -1 nothing to take yet.
        /// </summary>
        private static Table GetDragonFeedReward(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int dragon = ctx.Int(1);
            DragonRecord d = dragon >= 0 && dragon < PlayerRecord.DragonSlots ? p.Dragons[dragon] : null;
            if (d == null || !d.HasFeed || d.RewardAt > ctx.Now)
            {
                return ctx.Ok("-1");
            }
            d.HasFeed = false;
            int kind;
            lock (sRandom)
            {
                kind = sRandom.Next(FeedRewardItems.Length);
            }
            int item = FeedRewardItems[kind];
            int amount = item == 2 ? 100 : 1;
            int coins = 100 * d.Level;
            p.Coins += (ulong)coins;
            Give(p, item, amount);
            string held = item == 1 ? p.Jade.ToString() : item == 2 ? p.Coins.ToString() : p.ItemAmount(item).ToString();
            string[] feed = d.FeedState(ctx.Now, DragonFeedsPerDay);
            return ctx.Ok("0", dragon.ToString(), feed[0], feed[1], kind.ToString(), amount.ToString(), held, coins.ToString(),
                p.Coins.ToString(), p.Jade.ToString(), feed[2]);
        }

        /// <summary>
        /// [id, friend id] -> [result]: 0 asked (the other player gets an add-friend message to
        /// confirm with ConfirmToMakeFriend), -1 no such player, -3 already a friend, -5 oneself.
        /// </summary>
        private static Table AddFriendWithID(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            uint fid;
            PlayerRecord f = uint.TryParse(ctx.Cell(1), out fid) ? ctx.Players.Get(fid) : null;
            string result;
            if (f == null)
            {
                result = "-1";
            }
            else if (f == p)
            {
                result = "-5";
            }
            else if (p.Friends.Contains(f.Id))
            {
                result = "-3";
            }
            else
            {
                f.Messages.RemoveAll(m => m.Type == AddFriendConfirmMessage && m.SenderId == p.Id);
                AddMessage(f, AddFriendConfirmMessage, p.Id, p.NickName, ctx.Now);
                result = "0";
            }
            return ctx.Ok(result);
        }

        /// <summary>
        /// [player id] -> that player's detail in one row of 42 columns: for each of nine ninjas
        /// owned (1/0), level, weapon id, weapon level; then the five dragons' levels; then the
        /// dragon in use.
        /// </summary>
        private static Table GetPlayerDetailInfo(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            List<string> c = new List<string>();
            for (int i = 0; i < 9; i++)
            {
                NinjaRecord n = p.Ninjas[i];
                WeaponRecord w = p.FindWeapon(n.WeaponInstId);
                c.Add(Reply.Flag(n.Level > 0));
                c.Add(n.Level.ToString());
                c.Add(w != null ? w.WeaponId.ToString() : "0");
                c.Add(w != null ? w.Level.ToString() : "0");
            }
            c.AddRange(p.Dragons.Select(d => d.Level.ToString()));
            c.Add(p.DragonInUse.ToString());
            return ctx.Ok(c.ToArray());
        }

        /// <summary>Invitations that are rewarded (the client's notice: no reward after 60).</summary>
        private const int RewardedInvites = 60;

        /// <summary>
        /// [id, sign-in type, sign-in id] -> [result, jade, coins, energy, seconds since recovery
        /// began]: 0 the invitation is recorded and rewarded (500 coins and one energy, as the
        /// client tells the player), 1 that person was invited already, 2 that person plays already,
        /// 4 recorded without reward (RewardedInvites reached).
        /// </summary>
        private static Table IniviteFriendToOurGame(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            string invited = ctx.Cell(2);
            string result = "1";
            p.SettleEnergy(ctx.Now);
            if (invited.Length > 0 && ctx.Players.Find(ctx.Int(1), invited) != null)
            {
                result = "2";
            }
            else if (invited.Length > 0 && !p.Invited.Contains(invited))
            {
                p.Invited.Add(invited);
                result = p.Invited.Count > RewardedInvites ? "4" : "0";
                if (result == "0")
                {
                    p.Coins += 500;
                    p.Energy++;
                }
            }
            return ctx.Ok(result, p.Jade.ToString(), p.Coins.ToString(), p.Energy.ToString(), EnergySeconds(p, ctx.Now));
        }

        /// <summary>
        /// [id, sign-in type, sign-in id of a contact] -> [result]: 0 the contact's player and this
        /// one are friends on both sides (added through the contacts: add method 1 in the friend
        /// list), -1 no player of that account, -3 already friends, -5 oneself.
        /// </summary>
        private static Table AddFriendWithSocialNetwork(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            PlayerRecord f = ctx.Players.Find(ctx.Int(1), ctx.Cell(2));
            string result = f == null ? "-1" : f == p ? "-5" : p.Friends.Contains(f.Id) ? "-3" : "0";
            if (result == "0")
            {
                p.Friends.Add(f.Id);
                f.Friends.Add(p.Id);
                p.NetworkFriends.Add(f.Id);
                f.NetworkFriends.Add(p.Id);
            }
            return ctx.Ok(result);
        }

        private static Table GetInvitedFriendId(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            return p == null ? ctx.Fail("no such player") : ctx.Rows(1, p.Invited.Select(i => new[] { i }));
        }

        /// <summary>A week-long message from sender to p.</summary>
        private static void AddMessage(PlayerRecord p, int type, uint sender, string content, DateTime now)
        {
            uint msgId = p.Messages.Count == 0 ? 1 : p.Messages.Max(m => m.MsgId) + 1;
            p.Messages.Add(new MessageRecord
            {
                MsgId = msgId, Type = type, SenderId = sender, BeginValid = now, EndValid = now.AddDays(7), Content = content, Total = 1
            });
        }

        /// <summary>
        /// [id, friend id] -> [result]: 0 when that player's add-friend message was there (both
        /// become friends, and the one who asked gets a friend-bonus message that counts their
        /// friends), -1 when it was not.
        /// </summary>
        private static Table ConfirmToMakeFriend(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            uint fid;
            uint.TryParse(ctx.Cell(1), out fid);
            PlayerRecord f = ctx.Players.Get(fid);
            if (f == null || p.Messages.RemoveAll(m => m.Type == AddFriendConfirmMessage && m.SenderId == fid) == 0)
            {
                return ctx.Ok("-1");
            }
            if (!p.Friends.Contains(fid))
            {
                p.Friends.Add(fid);
            }
            if (!f.Friends.Contains(p.Id))
            {
                f.Friends.Add(p.Id);
            }
            AddMessage(f, AddFriendBonusMessage, p.Id, f.Friends.Count.ToString(), ctx.Now);
            return ctx.Ok("0");
        }

        /// <summary>[id, friend id] -> [result]: 0 when that player's add-friend message was dropped, -1 when there was none.</summary>
        private static Table CancelToMakeFriend(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            uint fid;
            uint.TryParse(ctx.Cell(1), out fid);
            return ctx.Ok(p.Messages.RemoveAll(m => m.Type == AddFriendConfirmMessage && m.SenderId == fid) > 0 ? "0" : "-1");
        }

        /// <summary>[id, friend id] -> [result]: 0 removed (on both sides), -1 not a friend.</summary>
        private static Table DelFriend(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            uint fid;
            uint.TryParse(ctx.Cell(1), out fid);
            bool removed = p.Friends.Remove(fid);
            p.NetworkFriends.Remove(fid);
            PlayerRecord f = ctx.Players.Get(fid);
            if (f != null)
            {
                f.Friends.Remove(p.Id);
                f.NetworkFriends.Remove(p.Id);
            }
            return ctx.Ok(removed ? "0" : "-1");
        }

        /// <summary>Minutes between two gifts of energy to one friend (CSNinja.ClickSendEnergy's wait).</summary>
        public const int EnergyGiftMinutes = 90;

        /// <summary>
        /// [id, friend id] -> [result, next time energy may be given]: 0 given (the friend gets an
        /// energy message), -1 not a friend, -2 given less than EnergyGiftMinutes ago, -3 the
        /// friend rejects energy.
        /// </summary>
        private static Table GiveEnergy(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            uint fid;
            uint.TryParse(ctx.Cell(1), out fid);
            PlayerRecord f = p.Friends.Contains(fid) ? ctx.Players.Get(fid) : null;
            DateTime given;
            string result;
            if (f == null)
            {
                result = "-1";
            }
            else if (p.EnergyGivenAt.TryGetValue(fid, out given) && given.AddMinutes(EnergyGiftMinutes) > ctx.Now)
            {
                result = "-2";
            }
            else if (f.RejectEnergy)
            {
                result = "-3";
            }
            else
            {
                p.EnergyGivenAt[fid] = ctx.Now;
                AddMessage(f, EnergyMessage, p.Id, p.NickName, ctx.Now);
                result = "0";
            }
            DateTime next = p.EnergyGivenAt.TryGetValue(fid, out given) ? given.AddMinutes(EnergyGiftMinutes) : ctx.Now;
            return ctx.Ok(result, Reply.Time(next));
        }

        /// <summary>
        /// [id, message type, begin, end, gift code] -> takes the message with that type and
        /// validity: an energy message gives one energy, [0, 1, energy, seconds since recovery
        /// began]; a friend bonus (gift code: the friends it counts) gives coins, [1 (coins), coins
        /// given, coins]; a continue bonus gives coins, [0, coins given, coins, 0]; another kind is
        /// just removed, [0, 0, coins, 0]. A single column [-1] when there is no such message, [-2]
        /// when energy is at the cap.
        /// </summary>
        private static Table ExecMessage(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int type = ctx.Int(1);
            MessageRecord m = p.Messages.Find(x => x.Type == type && Reply.Time(x.BeginValid) == ctx.Cell(2)
                && Reply.Time(x.EndValid) == ctx.Cell(3) && x.EndValid >= ctx.Now);
            if (m == null)
            {
                return ctx.Ok("-1");
            }
            if (type == AddFriendBonusMessage)
            {
                if (m.Content != ctx.Cell(4))
                {
                    return ctx.Ok("-1");
                }
                p.Messages.Remove(m);
                p.Coins += FriendBonusCoins;
                return ctx.Ok("1", FriendBonusCoins.ToString(), p.Coins.ToString());
            }
            if (type == ContinueBonusMessage)
            {
                p.Messages.Remove(m);
                p.Coins += ContinueBonusCoins;
                return ctx.Ok("0", ContinueBonusCoins.ToString(), p.Coins.ToString(), "0");
            }
            if (type != EnergyMessage)
            {
                p.Messages.Remove(m);
                return ctx.Ok("0", "0", p.Coins.ToString(), "0");
            }
            p.SettleEnergy(ctx.Now);
            if (p.Energy >= EnergyCap)
            {
                return ctx.Ok("-2");
            }
            p.Energy++;
            p.Messages.Remove(m);
            return ctx.Ok("0", "1", p.Energy.ToString(), EnergySeconds(p, ctx.Now));
        }

        /// <summary>
        /// [id] -> [energy, seconds since recovery began] after taking every energy message (one
        /// energy each, up to the cap); the other messages stay.
        /// </summary>
        private static Table ExecAllMessages(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            p.SettleEnergy(ctx.Now);
            List<MessageRecord> energy = p.Messages.FindAll(m => m.Type == EnergyMessage && m.EndValid >= ctx.Now);
            foreach (MessageRecord m in energy)
            {
                if (p.Energy >= EnergyCap)
                {
                    break;
                }
                p.Energy++;
                p.Messages.Remove(m);
            }
            return ctx.Ok(p.Energy.ToString(), EnergySeconds(p, ctx.Now));
        }
    }
}
