// Stand-in for the game server (not rebuilt): the requests of a run that no other group answers (the paid continue).
using System;
using DataFormat;

namespace GameServer
{
    public partial class RequestHandlers
    {
        /// <summary>A continue by a stranger's ninja (the first of a run) costs coins, as CSNinja.ContinueCharacter checks.</summary>
        public const int ContinueCoins = 100;

        /// <summary>Jade for the own-ninja continues after the first, as CSNinja's ninjaPrice lists them.</summary>
        public static readonly int[] ContinueJade = { 3, 10, 20, 40 };

        private void AddRunJobHandlers()
        {
            Add(65, PayContinueFee);
        }

        /// <summary>
        /// [id, title exam, ordinal of the continue (1 = first), stranger id] -> [result, jade,
        /// coins]: 0 once paid; -2 when coins are short (the first continue), -3 when jade is
        /// short (later ones, at the price of CSNinja.GetContinuePrice for that continue).
        /// </summary>
        private static Table PayContinueFee(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            int ordinal = Math.Max(1, ctx.Int(2));
            string result = "0";
            if (ordinal == 1)
            {
                if (p.Coins < ContinueCoins)
                {
                    result = "-2";
                }
                else
                {
                    p.Coins -= ContinueCoins;
                }
            }
            else
            {
                // The client's price index is its continue count less one, clamped to the table.
                ulong price = (ulong)ContinueJade[Math.Min(Math.Max(ordinal - 2, 0), ContinueJade.Length - 1)];
                if (p.Jade < price)
                {
                    result = "-3";
                }
                else
                {
                    p.Jade -= price;
                }
            }
            return ctx.Ok(result, p.Jade.ToString(), p.Coins.ToString());
        }
    }
}
