// Stand-in for the game server (not rebuilt): the ninja-wars domains and rank lists (job 22).
using System;
using System.Collections.Generic;
using System.Linq;
using DataFormat;

namespace GameServer
{
    public partial class RequestHandlers
    {
        private void AddNinjaWarsHandlers()
        {
            Add(87, GetPlayerDomainRankStatus);
            Add(82, GetPlayerDomainInfo);
            Add(83, SetPlayerDomainInfo);
            Add(84, GetPlayerDomainRankList);
            Add(86, GetBestPlayers);
            Add(128, GetMarsInfo);
        }

        /// <summary>The domain of a player the game could not locate: its second name is the game's "火星省".</summary>
        public static readonly string[] MarsDomain = { "火星", "火星省", "火星市", "火星区" };

        /// <summary>
        /// [id] -> the four names of the domain for a player the game could not locate (the client
        /// then sets them, SetPlayerDomainInfo): the Mars domain, the player's own first name kept
        /// when it has one.
        /// </summary>
        private static Table GetMarsInfo(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            string[] names = (string[])MarsDomain.Clone();
            if (p.DomainNames[0].Length > 0)
            {
                names[0] = p.DomainNames[0];
            }
            return ctx.Ok(names);
        }

        private static string SecondsUntil(DateTime now, DateTime then)
        {
            return ((long)(then - now).TotalSeconds).ToString();
        }

        private static DateTime NextMonday(DateTime now)
        {
            int days = ((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7;
            return now.Date.AddDays(days == 0 ? 7 : days);
        }

        /// <summary>
        /// [] -> two rows [kind, 0, seconds until it closes, seconds until it opens again]: kind 10
        /// the domains (a week, turning on Monday), kind 11 the PvP matches (a day, turning at
        /// midnight).
        /// </summary>
        private static Table GetPlayerDomainRankStatus(RequestContext ctx)
        {
            string week = SecondsUntil(ctx.Now, NextMonday(ctx.Now));
            string day = SecondsUntil(ctx.Now, ctx.Now.Date.AddDays(1));
            return ctx.Rows(4, new[] { new[] { "10", "0", week, week }, new[] { "11", "0", day, day } });
        }

        /// <summary>[id] -> the player's four domain names (empty until set).</summary>
        private static Table GetPlayerDomainInfo(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            return p == null ? ctx.Fail("no such player") : ctx.Ok((string[])p.DomainNames.Clone());
        }

        /// <summary>
        /// [id, four domain names] -> [result, jade, coins]: 0 set (a first domain's rank belongs to
        /// this week), 1 when the last three names are all empty.
        /// </summary>
        private static Table SetPlayerDomainInfo(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            if (ctx.Cell(2).Trim().Length == 0 && ctx.Cell(3).Trim().Length == 0 && ctx.Cell(4).Trim().Length == 0)
            {
                return ctx.Ok("1", p.Jade.ToString(), p.Coins.ToString());
            }
            SettleWeeks(ctx);
            for (int i = 0; i < 4; i++)
            {
                p.DomainNames[i] = ctx.Cell(1 + i).Trim();
            }
            if (p.RankWeek == DateTime.MinValue)
            {
                p.RankWeek = WeekStart(ctx.Now);
            }
            return ctx.Ok("0", p.Jade.ToString(), p.Coins.ToString());
        }

        /// <summary>
        /// [id, domain list 1-4] -> one row of 15 columns per player of the same domain at that
        /// level, most cups first: id, cups, nickname, ninja, ninja level, weapon id, weapon level,
        /// dragon, -, -, 0, -, 0, skin, title.
        /// </summary>
        private static Table GetPlayerDomainRankList(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            // The client asks for list 1 (its first, widest domain) to 4 (the fourth name).
            int level = Math.Max(0, Math.Min(3, ctx.Int(1) - 1));
            string domain = p.DomainNames[level];
            List<string[]> rows = new List<string[]>();
            foreach (PlayerRecord s in ctx.Players.All().Where(s => s.DomainNames[level] == domain).OrderByDescending(s => s.Cups))
            {
                NinjaRecord n = s.Ninjas[s.NinjaInUse];
                WeaponRecord w = s.FindWeapon(n.WeaponInstId);
                rows.Add(new[]
                {
                    s.Id.ToString(), s.Cups.ToString(), s.NickName, s.NinjaInUse.ToString(), n.Level.ToString(),
                    w != null ? w.WeaponId.ToString() : "501", w != null ? w.Level.ToString() : "1", s.DragonInUse.ToString(),
                    string.Empty, string.Empty, "0", string.Empty, "0", n.Skin.ToString(), s.Title.ToString()
                });
            }
            return ctx.Rows(15, rows);
        }

        /// <summary>
        /// [kind] -> the ten players with the most cups, one row of 14 columns each: rank (1 the
        /// most), -, first domain name, id, nickname, cups, ninja, ninja level, weapon id, 0, 0,
        /// dragon, -, skin (CSNinjaWarsInterface.OnGetBestPlayers hands columns 0 and 3 on as the
        /// rank and the id).
        /// </summary>
        private static Table GetBestPlayers(RequestContext ctx)
        {
            List<string[]> rows = new List<string[]>();
            foreach (PlayerRecord s in ctx.Players.All().OrderByDescending(s => s.Cups).Take(10))
            {
                NinjaRecord n = s.Ninjas[s.NinjaInUse];
                WeaponRecord w = s.FindWeapon(n.WeaponInstId);
                rows.Add(new[]
                {
                    (rows.Count + 1).ToString(), string.Empty, s.DomainNames[0], s.Id.ToString(), s.NickName, s.Cups.ToString(),
                    s.NinjaInUse.ToString(), n.Level.ToString(), w != null ? w.WeaponId.ToString() : "501", "0", "0",
                    s.DragonInUse.ToString(), string.Empty, n.Skin.ToString()
                });
            }
            return ctx.Rows(14, rows);
        }
    }
}
