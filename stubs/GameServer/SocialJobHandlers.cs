// Stand-in for the game server (not rebuilt): the requests of the friends, messages and ninja-wars jobs not served elsewhere.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataFormat;
using MobileClient;

namespace GameServer
{
    public partial class RequestHandlers
    {
        /// <summary>How many players the week's rank list shows.</summary>
        public const int RankListSize = 50;

        private void AddSocialJobHandlers()
        {
            // The week's rank list: the competition is open (GetCompetitionStatus says so), so this
            // takes the place of the closed-competition answer.
            Add(23, GetWeekRankList);
            Add(127, GetJadePvpInfo);
            Add(10000, ApplyForPvp);
            Add(10001, TryCancelPvp);
            Add(100, GetReadyPvpInfo);
            Add(98, GetAllPvpWaitingInfo);
            Add(99, GetOnePvpWaitingInfo);
            Add(101, MakeBillOfPvp);
            Add(124, GetDomainRankRewardTable);
            Add(132, GetDomainRankCurrentRewardInfo);
            Add(125, GetDomainRankRewardInfo);
            Add(126, GetDomainRankReward);
        }

        /// <summary>One side's 13-column block of a history row, from column at.</summary>
        private static void HistoryBlock(string[] c, int at, PlayerRecord s, int costMode, DateTime end, uint score, uint distance)
        {
            NinjaRecord n = s.Ninjas[s.NinjaInUse];
            WeaponRecord w = s.FindWeapon(n.WeaponInstId);
            c[at + 3] = s.Id.ToString();
            c[at + 4] = costMode.ToString();
            c[at + 5] = end == DateTime.MinValue ? "0" : UnixSeconds(end).ToString();
            c[at + 6] = score.ToString();
            c[at + 7] = distance.ToString();
            c[at + 8] = s.NinjaInUse.ToString();
            c[at + 9] = n.Skin.ToString();
            c[at + 10] = w != null ? w.WeaponId.ToString() : "501";
            c[at + 11] = w != null ? w.Level.ToString() : "1";
            c[at + 12] = s.Title.ToString();
            c[at + 13] = s.Cups.ToString();
            c[at + 14] = "0";
            c[at + 15] = s.NickName;
        }

        /// <summary>
        /// [id] -> one row of 30 columns per match of the player handed out and not billed yet (the
        /// client bills a finished one, waits for the others), as
        /// CSNinjaWarsInterface.OnGetAllPvpWaitingInfo reads them: match id, expiry and server time
        /// (Unix seconds), then the player's block from column 3 and the opponent's from 16 (id,
        /// cost mode, when the run ended (0 not yet), score, distance, ninja, skin, weapon, its level,
        /// title, cups, -, nickname), and 0.
        /// </summary>
        private Table GetAllPvpWaitingInfo(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            List<string[]> rows = new List<string[]>();
            foreach (NinjaWarMatch m in NinjaWarMatches.Where(m => m.Player == p.Id && m.HandedOut && !m.Billed))
            {
                string[] c = WaitingRow(ctx, p, m);
                if (c != null)
                {
                    rows.Add(c);
                }
            }
            return ctx.Rows(30, rows);
        }

        /// <summary>A match's 30-column row (GetAllPvpWaitingInfo); null when its opponent is gone.</summary>
        private static string[] WaitingRow(RequestContext ctx, PlayerRecord p, NinjaWarMatch m)
        {
            PlayerRecord o = ctx.Players.Get(m.Opponent);
            if (o == null)
            {
                return null;
            }
            string[] c = Enumerable.Repeat("0", 30).ToArray();
            c[0] = m.Id.ToString();
            c[1] = UnixSeconds(m.Start.AddHours(MatchHours)).ToString();
            c[2] = UnixSeconds(ctx.Now).ToString();
            HistoryBlock(c, 0, p, m.CostMode, m.PlayerEnd, m.PlayerScore, m.PlayerDistance);
            HistoryBlock(c, 13, o, m.CostMode, m.OpponentEnd, m.OpponentScore, m.OpponentDistance);
            return c;
        }

        /// <summary>
        /// [id, match id] -> the match's row as in GetAllPvpWaitingInfo (CSNinjaWarEnd reads it);
        /// with no such match of the player, [1, 0, seconds until the domain week closes and until
        /// it opens again] (as GetPlayerDomainRankStatus's first row).
        /// </summary>
        private Table GetOnePvpWaitingInfo(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            NinjaWarMatch m = NinjaWarMatches.Find(x => x.Id.ToString() == ctx.Cell(1) && x.Player == p.Id && x.HandedOut);
            string[] c = m != null ? WaitingRow(ctx, p, m) : null;
            string week = SecondsUntil(ctx.Now, NextMonday(ctx.Now));
            return c != null ? ctx.Ok(c) : ctx.Ok("1", "0", week, week);
        }

        /// <summary>
        /// A run's end (FinishGame4, as MenuHandlers books it): a run that raises the player's
        /// best keeps its distance (cell 6) as its recorded run's; a ninja-war run (the match id in
        /// cell 93) also ends the player's side of its match with the run's score and distance; the
        /// opponent, who is not playing, is given its recorded run (its best), so the match is over.
        /// </summary>
        private Table FinishRun(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            uint best = p == null ? 0 : p.TotalBestScore, distance;
            uint.TryParse(ctx.Cell(6), out distance);
            Table reply = FinishGame4(ctx);
            if (p != null && p.TotalBestScore > best)
            {
                p.BestRunDistance = distance;
            }
            NinjaWarMatch m = p == null ? null : NinjaWarMatches.Find(x => x.Id.ToString() == ctx.Cell(93) && x.Player == p.Id && x.HandedOut);
            if (m != null && m.PlayerEnd == DateTime.MinValue && reply.Signal == DataSignal.Normal && reply.Value[0][0] == "0")
            {
                uint score;
                uint.TryParse(ctx.Cell(4), out score);
                m.PlayerEnd = ctx.Now;
                m.PlayerScore = score;
                m.PlayerDistance = distance;
                PlayerRecord o = ctx.Players.Get(m.Opponent);
                if (m.OpponentEnd == DateTime.MinValue && o != null)
                {
                    m.OpponentEnd = ctx.Now;
                    m.OpponentScore = o.TotalBestScore;
                    m.OpponentDistance = o.BestRunDistance;
                }
            }
            return reply;
        }

        /// <summary>Cups a ninja-war win brings.</summary>
        public const int WinCups = 3;

        /// <summary>
        /// [id, match id] -> the bill of a finished match (both runs ended, or a day has passed),
        /// 12 columns as CSNinjaWarsInterface.OnMakeBillOfPvpOneByOne reads them: result (1 won, 0
        /// lost), coins won, coins, jade won, jade, fish won, fish, cups won, cups, match id, item
        /// won (0 none), its amount. The winner gets the entry's PvpCostTable reward (coins for a
        /// coin entry, jade otherwise), its fish and WinCups. [-1] when there is no such finished
        /// match of the player or it was billed already.
        /// </summary>
        private Table MakeBillOfPvp(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            NinjaWarMatch m = NinjaWarMatches.Find(x => x.Id.ToString() == ctx.Cell(1) && x.Player == p.Id && x.HandedOut);
            bool finished = m != null && ((m.PlayerEnd != DateTime.MinValue && m.OpponentEnd != DateTime.MinValue)
                || m.Start.AddHours(MatchHours) <= ctx.Now);
            if (!finished || m.Billed)
            {
                return ctx.Ok("-1");
            }
            m.Billed = true;
            SettleWeeks(ctx);
            bool won = m.PlayerEnd != DateTime.MinValue && m.PlayerScore > m.OpponentScore;
            PvpCost cost = PvpCostOf(m.CostMode);
            int coins = 0, jade = 0, fish = 0, cups = 0;
            if (won)
            {
                if (m.CostMode == 1)
                {
                    coins = cost.reward_num;
                }
                else
                {
                    jade = cost.reward_num;
                }
                fish = cost.reward_fish;
                cups = WinCups;
                p.Coins += (ulong)coins;
                p.Jade += (ulong)jade;
                p.Fish += (ulong)fish;
                p.Cups += (ulong)cups;
            }
            return ctx.Ok(Reply.Flag(won), coins.ToString(), p.Coins.ToString(), jade.ToString(), p.Jade.ToString(),
                fish.ToString(), p.Fish.ToString(), cups.ToString(), p.Cups.ToString(), m.Id.ToString(), "0", "0");
        }

        // ---- ninja wars: the week's domain rank rewards ----

        /// <summary>
        /// The week's rewards by rank in the player's first domain: first rank, last rank, then up
        /// to five (item, amount) pairs by the game's item numbers (1 jade, 2 coins, 4 fish).
        /// </summary>
        public static readonly int[][] DomainRankRewards =
        {
            new[] { 1, 1, 1, 100, 2, 50000, 4, 20 },
            new[] { 2, 3, 1, 50, 2, 20000, 4, 10 },
            new[] { 4, 10, 1, 20, 2, 10000, 4, 5 },
            new[] { 11, 100, 2, 5000 },
            new[] { 101, 99999, 2, 1000 },
        };

        /// <summary>The player's rank (1-based) by cups among those players of its first domain.</summary>
        private static int DomainRank(IEnumerable<PlayerRecord> players, PlayerRecord p)
        {
            string domain = p.DomainNames[0];
            return players.Where(s => s.DomainNames[0] == domain)
                .Count(s => s.Cups > p.Cups || (s.Cups == p.Cups && s.Id < p.Id)) + 1;
        }

        /// <summary>Whether the player has set a domain (its first name is the game's country word, blank when the scene holds none).</summary>
        private static bool HasDomain(PlayerRecord p)
        {
            return p.DomainNames.Any(n => n.Length > 0);
        }

        /// <summary>The Monday (local midnight) starting the week of now.</summary>
        private static DateTime WeekStart(DateTime now)
        {
            return NextMonday(now).AddDays(-7);
        }

        /// <summary>
        /// Settles the weeks ended by the local clock: each player whose domain rank belongs to an
        /// earlier week gets the rank it held then (among the players of that week) as a reward to
        /// take, replacing one not taken, and its rank belongs to this week from then on. A player
        /// with a domain and no week yet (an older players file) is in this week.
        /// </summary>
        private static void SettleWeeks(RequestContext ctx)
        {
            DateTime week = WeekStart(ctx.Now);
            List<PlayerRecord> ranked = ctx.Players.All().Where(HasDomain).ToList();
            ranked.Where(s => s.RankWeek == DateTime.MinValue).ToList().ForEach(s => s.RankWeek = week);
            List<PlayerRecord> ended = ranked.Where(s => s.RankWeek < week).ToList();
            foreach (PlayerRecord s in ended)
            {
                s.RankRewardRank = DomainRank(ended.Where(o => o.RankWeek == s.RankWeek), s);
            }
            ended.ForEach(s => s.RankWeek = week);
        }

        /// <summary>The reward tier of a rank (DomainRankRewards' row), null when none.</summary>
        private static int[] RewardTier(int rank)
        {
            return DomainRankRewards.FirstOrDefault(t => rank >= t[0] && rank <= t[1]);
        }

        /// <summary>The reward row of a rank: rank, then pairs (item, amount) up to count, "0" "0" after.</summary>
        private static List<string> RewardPairs(int rank, int count)
        {
            int[] tier = RewardTier(rank);
            List<string> c = new List<string>();
            for (int i = 0; i < count; i++)
            {
                bool has = tier != null && 2 + 2 * i + 1 < tier.Length;
                c.Add(has ? tier[2 + 2 * i].ToString() : "0");
                c.Add(has ? tier[3 + 2 * i].ToString() : "0");
            }
            return c;
        }

        /// <summary>[id] -> one row of 12 columns per reward tier: first rank, last rank, five (item, amount) pairs.</summary>
        private static Table GetDomainRankRewardTable(RequestContext ctx)
        {
            List<string[]> rows = new List<string[]>();
            foreach (int[] tier in DomainRankRewards)
            {
                List<string> c = new List<string> { tier[0].ToString(), tier[1].ToString() };
                c.AddRange(RewardPairs(tier[0], 5));
                rows.Add(c.ToArray());
            }
            return ctx.Rows(12, rows);
        }

        /// <summary>
        /// [id] -> [0, the player's rank now, four (item, amount) pairs of that rank's reward];
        /// [1] when the player has no domain yet.
        /// </summary>
        private static Table GetDomainRankCurrentRewardInfo(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            if (!HasDomain(p))
            {
                return ctx.Ok("1");
            }
            SettleWeeks(ctx);
            int rank = DomainRank(ctx.Players.All(), p);
            List<string> c = new List<string> { "0", rank.ToString() };
            c.AddRange(RewardPairs(rank, 4));
            return ctx.Ok(c.ToArray());
        }

        /// <summary>
        /// [id] -> the reward of a finished week (SettleWeeks first) as NinWarDataManager.GetMyRankReward
        /// reads it: [0, 1 (a reward waits), the rank held, seven (item, amount) pairs]; [1] when none waits.
        /// </summary>
        private static Table GetDomainRankRewardInfo(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            SettleWeeks(ctx);
            if (RewardTier(p.RankRewardRank) == null)
            {
                return ctx.Ok("1");
            }
            List<string> c = new List<string> { "0", "1", p.RankRewardRank.ToString() };
            c.AddRange(RewardPairs(p.RankRewardRank, 7));
            return ctx.Ok(c.ToArray());
        }

        /// <summary>
        /// [id] -> takes the waiting reward of a finished week: [0, then (item, amount held now) per
        /// item of it], as NinWarDataManager.GetAcceptRewardResult resets them; [-1] when none waits
        /// (taken already).
        /// </summary>
        private static Table GetDomainRankReward(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            SettleWeeks(ctx);
            int[] tier = RewardTier(p.RankRewardRank);
            if (tier == null)
            {
                return ctx.Ok("-1");
            }
            p.RankRewardRank = 0;
            List<string> c = new List<string> { "0" };
            for (int i = 2; i + 1 < tier.Length; i += 2)
            {
                Give(p, tier[i], tier[i + 1]);
                c.Add(tier[i].ToString());
                c.Add(Held(p, tier[i]).ToString());
            }
            return ctx.Ok(c.ToArray());
        }

        // ---- ninja wars: the asynchronous match ----

        /// <summary>
        /// One ninja-war match: the player who applied against another player's recorded run. The
        /// entry is paid when the match is handed out (GetReadyPvpInfo).
        /// </summary>
        public class NinjaWarMatch
        {
            public ulong Id;
            public uint Player;
            public uint Opponent;
            /// <summary>The client's cost mode: 1 coins, 0 or 2 jade (PvpCostTable rows 0 and 1).</summary>
            public int CostMode;
            public int RunMode;
            public bool HandedOut;
            /// <summary>When it was handed out; it runs for a day (MatchHours).</summary>
            public DateTime Start;
            /// <summary>When each side ended its run (MinValue until then), its score and distance.</summary>
            public DateTime PlayerEnd = DateTime.MinValue;
            public uint PlayerScore;
            public uint PlayerDistance;
            public DateTime OpponentEnd = DateTime.MinValue;
            public uint OpponentScore;
            public uint OpponentDistance;
            public bool Billed;
        }

        /// <summary>How long a ninja-war match waits for both runs.</summary>
        public const int MatchHours = 24;

        /// <summary>The ninja-war matches made, in order.</summary>
        public readonly List<NinjaWarMatch> NinjaWarMatches = new List<NinjaWarMatch>();

        private static PvpCostTable sPvpCosts;

        /// <summary>The game's PvP prices (Resources/Tables/PvpCostTable.xml): row 0 coins, row 1 jade.</summary>
        private static PvpCost PvpCostOf(int costMode)
        {
            lock (typeof(RequestHandlers))
            {
                if (sPvpCosts == null)
                {
                    sPvpCosts = new PvpCostTable();
                    sPvpCosts.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "Tables", "PvpCostTable.xml"));
                }
            }
            return sPvpCosts.GetRecordByIndex(costMode == 1 ? 0u : 1u);
        }

        /// <summary>
        /// [id, cost mode, run mode, best score] -> [0] when matched: the opponent is the other
        /// player whose total best score is nearest; [-1] when there is no other player.
        /// </summary>
        private Table ApplyForPvp(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            PlayerRecord opponent = ctx.Players.All().Where(s => s != p)
                .OrderBy(s => Math.Abs((long)s.TotalBestScore - p.TotalBestScore)).ThenBy(s => s.Id).FirstOrDefault();
            if (opponent == null)
            {
                return ctx.Ok("-1");
            }
            NinjaWarMatches.RemoveAll(m => m.Player == p.Id && !m.HandedOut);
            NinjaWarMatches.Add(new NinjaWarMatch
            {
                Id = (ulong)NinjaWarMatches.Count + 1, Player = p.Id, Opponent = opponent.Id, CostMode = ctx.Int(1), RunMode = ctx.Int(2)
            });
            return ctx.Ok("0");
        }

        /// <summary>[id, cost mode, run mode] -> [0]: the match not handed out yet is dropped.</summary>
        private Table TryCancelPvp(RequestContext ctx)
        {
            uint id;
            uint.TryParse(ctx.Cell(0), out id);
            NinjaWarMatches.RemoveAll(m => m.Player == id && !m.HandedOut);
            return ctx.Ok("0");
        }

        /// <summary>One player's 13-column block of a ready match.</summary>
        private static void MatchBlock(string[] c, int at, PlayerRecord s)
        {
            NinjaRecord n = s.Ninjas[s.NinjaInUse];
            WeaponRecord w = s.FindWeapon(n.WeaponInstId);
            c[at + 2] = s.Id.ToString();
            c[at + 3] = s.TotalBestScore.ToString();
            c[at + 4] = s.Cups.ToString();
            c[at + 5] = w != null ? w.WeaponId.ToString() : "501";
            c[at + 6] = w != null ? w.Level.ToString() : "1";
            c[at + 7] = s.NinjaInUse.ToString();
            c[at + 8] = n.Skin.ToString();
            c[at + 9] = n.Level.ToString();
            c[at + 10] = s.DragonInUse.ToString();
            c[at + 11] = s.Title.ToString();
        }

        /// <summary>
        /// [id, match mode] -> the match made by ApplyForPvp, 30 columns as CSNinjaWars.OnGetReadyPvpInfo
        /// reads them: match id, -, then the player's block (id, best, cups, weapon, its level,
        /// ninja, skin, ninja level, dragon, title) from column 2, the opponent's from column 15,
        /// the nicknames in columns 14 and 27, coins and jade after paying the entry in 28 and 29.
        /// [-1] when no match is waiting, [-3] when the entry can not be paid.
        /// </summary>
        private Table GetReadyPvpInfo(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            NinjaWarMatch match = NinjaWarMatches.Find(m => m.Player == p.Id && !m.HandedOut);
            PlayerRecord opponent = match != null ? ctx.Players.Get(match.Opponent) : null;
            if (opponent == null)
            {
                return ctx.Ok("-1");
            }
            PvpCost cost = PvpCostOf(match.CostMode);
            ulong price = (ulong)Math.Max(0, cost.con_num);
            if (match.CostMode == 1 ? p.Coins < price : p.Jade < price)
            {
                return ctx.Ok("-3");
            }
            if (match.CostMode == 1)
            {
                p.Coins -= price;
            }
            else
            {
                p.Jade -= price;
            }
            match.HandedOut = true;
            match.Start = ctx.Now;
            string[] c = Enumerable.Repeat("0", 30).ToArray();
            c[0] = match.Id.ToString();
            MatchBlock(c, 0, p);
            MatchBlock(c, 13, opponent);
            c[14] = p.NickName;
            c[27] = opponent.NickName;
            c[28] = p.Coins.ToString();
            c[29] = p.Jade.ToString();
            return ctx.Ok(c);
        }

        /// <summary>The two daily jade-war sessions, local hours [start, end).</summary>
        public static readonly int[,] JadeWarSessions = { { 12, 14 }, { 20, 22 } };

        private static long UnixSeconds(DateTime local)
        {
            return (long)(local.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>
        /// [id] -> today's jade-war schedule as NinWarDataManager.GetJadeWarLitmit reads it: server
        /// time, then for the morning and the late session whether it is open (1), its start and its
        /// end (Unix seconds), then the free jade entries and the free coin entries left (none).
        /// </summary>
        private static Table GetJadePvpInfo(RequestContext ctx)
        {
            if (ctx.Player == null)
            {
                return ctx.Fail("no such player");
            }
            List<string> c = new List<string> { UnixSeconds(ctx.Now).ToString() };
            for (int i = 0; i < 2; i++)
            {
                DateTime start = ctx.Now.Date.AddHours(JadeWarSessions[i, 0]);
                DateTime end = ctx.Now.Date.AddHours(JadeWarSessions[i, 1]);
                c.Add(Reply.Flag(ctx.Now >= start && ctx.Now < end));
                c.Add(UnixSeconds(start).ToString());
                c.Add(UnixSeconds(end).ToString());
            }
            c.Add("0");
            c.Add("0");
            return ctx.Ok(c.ToArray());
        }

        /// <summary>
        /// [id] -> the week's rank list: every player, the best scores first, up to RankListSize,
        /// one row of 16 columns each as CSNinja.OnGetCompetitorInfo reads them: id, nickname,
        /// fame, wins in a row, best wins in a row, ninja, its skin (1-based), weapon id, weapon
        /// skin (1), dragon (zero-based), dragon skin (1 = owned), title, pool (1), -, ninja level,
        /// vip level (0).
        /// </summary>
        private static Table GetWeekRankList(RequestContext ctx)
        {
            if (ctx.Player == null)
            {
                return ctx.Fail("no such player");
            }
            List<string[]> rows = new List<string[]>();
            foreach (PlayerRecord s in ctx.Players.All().OrderByDescending(s => s.BestScore).ThenBy(s => s.Id).Take(RankListSize))
            {
                NinjaRecord n = s.Ninjas[s.NinjaInUse];
                WeaponRecord w = s.FindWeapon(n.WeaponInstId);
                rows.Add(new[]
                {
                    s.Id.ToString(), s.NickName, s.Fame.ToString(), "0", "0", s.NinjaInUse.ToString(), (n.Skin + 1).ToString(),
                    w != null ? w.WeaponId.ToString() : "501", "1", s.DragonInUse.ToString(), Reply.Flag(s.Dragons[s.DragonInUse].Level > 0),
                    s.Title.ToString(), "1", string.Empty, n.Level.ToString(), "0"
                });
            }
            return ctx.Rows(16, rows);
        }
    }
}
