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
