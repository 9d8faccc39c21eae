// Stand-in for the game server (not rebuilt): the requests of the friends, messages and ninja-wars jobs not served elsewhere.
using System;
using System.Collections.Generic;
using System.Linq;
using DataFormat;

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
