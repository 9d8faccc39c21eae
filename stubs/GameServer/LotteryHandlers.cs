// Stand-in for the game server (not rebuilt): the fish lottery, the fish exchange and fish packs (job 16).
using System;
using System.Collections.Generic;
using System.Linq;
using DataFormat;

namespace GameServer
{
    public partial class RequestHandlers
    {
        /// <summary>Fish for one, ten and five draws (the prices the client checks before asking).</summary>
        public const int DrawOnePrice = 30;
        public const int DrawTenPrice = 298;
        public const int DrawFivePrice = 1680;
        /// <summary>The weapon the five-draw offer guarantees.</summary>
        public const int FiveDrawWeapon = 505;

        /// <summary>The draw pool: item (TreasureName, or a weapon id, 501-999) and amount.</summary>
        private static readonly int[,] DrawPool =
        {
            { 101, 1 }, { 102, 1 }, { 103, 1 }, { 104, 1 }, { 105, 1 }, { 106, 1 }, { 201, 1 }, { 2, 200 }, { 1, 5 }, { 501, 1 }, { 502, 1 }, { 505, 1 },
            // Dragon food, the skin items and the dragons' evolve materials (CSLotteryResult shows items above 1000).
            { 1001, 5 }, { 1002, 5 }, { 1101, 5 }, { 1102, 2 }, { 1103, 2 }, { 1104, 2 }, { 1105, 2 }, { 1106, 2 }, { 1107, 2 }, { 1108, 2 },
            { 1109, 5 }, { 1110, 5 }, { 1111, 5 }, { 1112, 5 }
        };

        /// <summary>The six items to exchange for fish: item, fish each, exchanges a day.</summary>
        private static readonly int[,] ExchangeItems = { { 101, 10, 5 }, { 102, 10, 5 }, { 103, 10, 5 }, { 104, 10, 5 }, { 105, 10, 5 }, { 201, 20, 5 } };

        /// <summary>Fish packs by type: jade paid, fish got.</summary>
        private static readonly int[,] FishPacks = { { 10, 100 }, { 50, 600 } };

        private void AddLotteryHandlers()
        {
            Add(110, ctx => Draw(ctx, 1, DrawOnePrice));
            Add(111, ctx => Draw(ctx, 10, DrawTenPrice));
            Add(139, ctx => Draw(ctx, 5, DrawFivePrice));
            Add(138, GetLottery5Info);
            Add(115, GetExchangableItemList);
            Add(116, ExchangeItemByFish);
            Add(117, BuyFish);
        }

        /// <summary>
        /// [id] -> [result, fish, then per draw: item, amount, weapon instance (0 for an item), amount
        /// now held]: 0 when the fish reach the price; [-1, fish] and empty draws when they do not.
        /// The five-draw's first prize is the offered weapon.
        /// </summary>
        private static Table Draw(RequestContext ctx, int draws, int price)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            List<string> c = new List<string>();
            if (p.Fish < (ulong)price)
            {
                c.Add("-1");
                c.Add(p.Fish.ToString());
                c.AddRange(Enumerable.Repeat(string.Empty, 4 * draws));
                return ctx.Ok(c.ToArray());
            }
            p.Fish -= (ulong)price;
            List<string> prizes = new List<string>();
            for (int i = 0; i < draws; i++)
            {
                int k;
                lock (sRandom)
                {
                    k = sRandom.Next(DrawPool.GetLength(0));
                }
                int item = draws == 5 && i == 0 ? FiveDrawWeapon : DrawPool[k, 0];
                int amount = draws == 5 && i == 0 ? 1 : DrawPool[k, 1];
                prizes.AddRange(Prize(p, item, amount));
            }
            c.Add("0");
            c.Add(p.Fish.ToString());
            c.AddRange(prizes);
            return ctx.Ok(c.ToArray());
        }

        /// <summary>Books a prize and gives its four columns: item, amount, weapon instance, held now.</summary>
        private static string[] Prize(PlayerRecord p, int item, int amount)
        {
            if (item > 500 && item < 1000)
            {
                WeaponRecord w = new WeaponRecord { InstId = p.NextWeaponInstId(), EquipRole = NoHolder, WeaponId = item, Level = 1 };
                p.Weapons.Add(w);
                return new[] { item.ToString(), "1", w.InstId.ToString(), "1" };
            }
            Give(p, item, amount);
            string held = item == 1 ? p.Jade.ToString() : item == 2 ? p.Coins.ToString() : p.ItemAmount(item).ToString();
            return new[] { item.ToString(), amount.ToString(), "0", held };
        }

        /// <summary>
        /// [id] -> [result, offered weapon, offer start, offer end, server time] (unix seconds): the
        /// five-draw offer runs for the current day.
        /// </summary>
        private static Table GetLottery5Info(RequestContext ctx)
        {
            long start = (long)(ctx.Now.Date.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds;
            long now = (long)(ctx.Now.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds;
            return ctx.Ok("0", FiveDrawWeapon.ToString(), start.ToString(), (start + 86400).ToString(), now.ToString());
        }

        private static int ExchangesLeft(PlayerRecord p, int slot, DateTime now)
        {
            if (p.ExchangeDay != now.Date)
            {
                p.ExchangeDay = now.Date;
                p.ExchangesToday.Clear();
            }
            int used;
            p.ExchangesToday.TryGetValue(ExchangeItems[slot, 0], out used);
            return ExchangeItems[slot, 2] - used;
        }

        private static IEnumerable<string> ExchangeList(PlayerRecord p, DateTime now)
        {
            for (int i = 0; i < ExchangeItems.GetLength(0); i++)
            {
                yield return ExchangeItems[i, 0].ToString();
                yield return ExchangeItems[i, 1].ToString();
                yield return ExchangesLeft(p, i, now).ToString();
            }
        }

        /// <summary>[id] -> ["0", then item, fish each, exchanges left today for each of the six items].</summary>
        private static Table GetExchangableItemList(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            List<string> c = new List<string> { "0" };
            c.AddRange(ExchangeList(p, ctx.Now));
            return ctx.Ok(c.ToArray());
        }

        /// <summary>
        /// [id, type, item] -> [result, fish, item, weapon instance (0), then the six items as in
        /// GetExchangableItemList]: 0 exchanged, -1 not on the list, -2 not enough fish, -3 none
        /// left today.
        /// </summary>
        private static Table ExchangeItemByFish(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int item = ctx.Int(2);
            int slot = -1;
            for (int i = 0; i < ExchangeItems.GetLength(0); i++)
            {
                if (ExchangeItems[i, 0] == item)
                {
                    slot = i;
                }
            }
            string result;
            if (slot < 0)
            {
                result = "-1";
            }
            else if (p.Fish < (ulong)ExchangeItems[slot, 1])
            {
                result = "-2";
            }
            else if (ExchangesLeft(p, slot, ctx.Now) <= 0)
            {
                result = "-3";
            }
            else
            {
                p.Fish -= (ulong)ExchangeItems[slot, 1];
                p.AddItem(item, 1);
                int used;
                p.ExchangesToday.TryGetValue(item, out used);
                p.ExchangesToday[item] = used + 1;
                result = "0";
            }
            List<string> c = new List<string> { result, p.Fish.ToString(), item.ToString(), "0" };
            c.AddRange(ExchangeList(p, ctx.Now));
            return ctx.Ok(c.ToArray());
        }

        /// <summary>
        /// [id, pack type 1-2] -> [result, jade, fish, fish got]: 0 bought, -1 no such pack, -2 not
        /// enough jade.
        /// </summary>
        private static Table BuyFish(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int pack = ctx.Int(1) - 1;
            string result;
            int got = 0;
            if (pack < 0 || pack >= FishPacks.GetLength(0))
            {
                result = "-1";
            }
            else if (p.Jade < (ulong)FishPacks[pack, 0])
            {
                result = "-2";
            }
            else
            {
                p.Jade -= (ulong)FishPacks[pack, 0];
                got = FishPacks[pack, 1];
                p.Fish += (ulong)got;
                result = "0";
            }
            return ctx.Ok(result, p.Jade.ToString(), p.Fish.ToString(), got.ToString());
        }
    }
}
