// Stand-in for the game server (not rebuilt): materials traded for fish, and the card rewards (jobs 16 and 19).
using System;
using System.Collections.Generic;
using DataFormat;
using MobileClient;

namespace GameServer
{
    public partial class RequestHandlers
    {
        /// <summary>Fish a material fetches per ten exp it gives a weapon (StrengthenMaterialTable).</summary>
        public const int MaterialExpPerFish = 10;

        private void AddShopJobHandlers()
        {
            Add(129, GetSurplusMaterial);
            Add(130, ExchangeFishByMaterial);
            Add(70, TakeAssetCardBonus);
            Add(153, TakeWeekCardJade);
        }

        /// <summary>Fish one of this strengthening material fetches, 0 for an item that is none.</summary>
        private static int FishPerMaterial(int item)
        {
            StrengthenMaterial m = item > 0 ? GameTables.Materials.GetRecordByKey((uint)item) : null;
            return m == null ? 0 : (int)Math.Max(1, m.Exp / MaterialExpPerFish);
        }

        /// <summary>
        /// [id] -> one row per strengthening material the player holds: item, amount held, fish
        /// each (ExchangeFishByMaterial reads them); no rows when none is held.
        /// </summary>
        private static Table GetSurplusMaterial(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            List<string[]> rows = new List<string[]>();
            foreach (KeyValuePair<int, int> item in p.Items)
            {
                int fish = FishPerMaterial(item.Key);
                if (fish > 0 && item.Value > 0)
                {
                    rows.Add(new[] { item.Key.ToString(), item.Value.ToString(), fish.ToString() });
                }
            }
            return ctx.Rows(3, rows);
        }

        /// <summary>
        /// [id, item, amount] -> [result, fish got, fish now, item, amount of it left]: 0 traded,
        /// -1 not a material or fewer held than asked, -2 no amount asked.
        /// </summary>
        private static Table ExchangeFishByMaterial(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int item = ctx.Int(1);
            int amount = ctx.Int(2);
            int fishEach = FishPerMaterial(item);
            string result;
            int got = 0;
            if (amount <= 0)
            {
                result = "-2";
            }
            else if (fishEach == 0 || p.ItemAmount(item) < amount)
            {
                result = "-1";
            }
            else
            {
                got = fishEach * amount;
                p.AddItem(item, -amount);
                p.Fish += (ulong)got;
                result = "0";
            }
            return ctx.Ok(result, got.ToString(), p.Fish.ToString(), item.ToString(), p.ItemAmount(item).ToString());
        }

        /// <summary>
        /// [id] -> the month card's daily jade: cards are bought with real money, which stays unpaid
        /// here, so no player holds one and the claim is refused.
        /// </summary>
        private static Table TakeAssetCardBonus(RequestContext ctx)
        {
            return ctx.Fail(ctx.Player == null ? "no such player" : "no month card held");
        }

        /// <summary>[id] -> the week card's daily jade: refused, as no week card is held (see TakeAssetCardBonus).</summary>
        private static Table TakeWeekCardJade(RequestContext ctx)
        {
            return ctx.Fail(ctx.Player == null ? "no such player" : "no week card held");
        }
    }
}
