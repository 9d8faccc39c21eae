// Stand-in for the pay server (not rebuilt): goods list, trade requests and order checks over HTTP on loopback; orders stay unpaid.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.Json;

namespace GameServer
{
    public class PayOrder
    {
        public string TradeId;
        public string SerialId;
        public string GoodsName;
        public uint PlayerId;
        public bool Paid;
    }

    /// <summary>
    /// The three calls the channels make on PublishChannelHandler.PayServerUrl:
    /// /retrieveAllGoods, /tradeRequest and /checkOrderStatus. No payment ever happens here, so
    /// every order checks as unpaid (not "200"), unless a test's own call to MarkPaid says
    /// otherwise; then the order's jade is booked to the player on the game-server stand-in.
    /// The client reaches it through CSGlobalData.mySpecialPayUrl = Start()'s address.
    /// </summary>
    public class PayServer : LoopbackHttp, IDisposable
    {
        /// <summary>
        /// The goods: name, price (yuan), description, jade given, and the jade pack's tier in
        /// CSBuyDialog (whose first purchase gives double), -1 for other goods.
        /// </summary>
        private static readonly string[,] Goods =
        {
            { "gouyu60", "6", "60 jade", "60", "0" }, { "gouyu320", "30", "320 jade", "320", "1" }, { "gouyu750", "68", "750 jade", "750", "2" },
            { "gouyu1890", "168", "1890 jade", "1890", "3" }, { "gouyu3800", "328", "3800 jade", "3800", "4" }, { "gouyu7800", "648", "7800 jade", "7800", "5" },
            { "yue30", "30", "month card", "0", "-1" }, { "zhou18", "18", "week card", "0", "-1" }, { "sms_resurrection", "2", "continue", "0", "-1" },
            { "sms_energy5", "2", "5 energy", "0", "-1" }, { "sms_yue30", "30", "month card", "0", "-1" }, { "sms_gouyu60", "6", "60 jade", "60", "0" },
            { "sms_gouyu320", "30", "320 jade", "320", "1" }, { "sms_giftpackage2", "2", "gift package", "0", "-1" },
            { "sms_giftpackage6", "6", "gift package", "0", "-1" }, { "giftpackage18", "18", "gift package", "0", "-1" },
            { "giftpackage30", "30", "gift package", "0", "-1" }, { "giftpackage68", "68", "gift package", "0", "-1" },
            { "giftpackage168", "168", "gift package", "0", "-1" }
        };

        private readonly StandInServer mGameServer;
        private readonly List<PayOrder> mOrders = new List<PayOrder>();
        private int mNextOrder = 1;

        /// <param name="gameServer">Where a paid order's jade goes; may be null.</param>
        public PayServer(StandInServer gameServer)
        {
            mGameServer = gameServer;
        }

        public void Dispose()
        {
            Stop();
        }

        public List<PayOrder> Orders
        {
            get
            {
                lock (mOrders)
                {
                    return new List<PayOrder>(mOrders);
                }
            }
        }

        /// <summary>
        /// For a test only: marks the order paid and books its jade to the player (double for a
        /// jade pack's first purchase, as the shop shows). False when no
        /// such order exists or it was paid already.
        /// </summary>
        public bool MarkPaid(string tradeId)
        {
            PayOrder order;
            lock (mOrders)
            {
                order = mOrders.Find(o => o.TradeId == tradeId);
                if (order == null || order.Paid)
                {
                    return false;
                }
                order.Paid = true;
            }
            if (mGameServer != null)
            {
                lock (mGameServer.Players.SyncRoot)
                {
                    PlayerRecord p = mGameServer.Players.Get(order.PlayerId);
                    if (p != null)
                    {
                        int goods = GoodsIndex(order.GoodsName);
                        ulong jade = ulong.Parse(Goods[goods, 3]);
                        int tier = int.Parse(Goods[goods, 4]);
                        if (tier >= 0 && !p.JadePackBought[tier])
                        {
                            p.JadePackBought[tier] = true;
                            jade *= 2;
                        }
                        p.Jade += jade;
                        p.PaidJade += jade;
                    }
                    mGameServer.SavePlayers();
                }
            }
            return true;
        }

        protected override void Handle(HttpListenerContext ctx)
        {
            string body;
            try
            {
                body = Answer(ctx.Request.Url.AbsolutePath, ctx.Request.QueryString);
            }
            catch (Exception e)
            {
                body = JsonSerializer.Serialize(new Dictionary<string, string> { { "result", "500" }, { "code", "500" }, { "descp", e.Message } });
            }
            Reply(ctx, 200, body);
        }

        private string Answer(string path, NameValueCollection query)
        {
            switch (path)
            {
                case "/retrieveAllGoods":
                    {
                        List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
                        for (int i = 0; i < Goods.GetLength(0); i++)
                        {
                            list.Add(new Dictionary<string, string>
                            {
                                { "Name", Goods[i, 0] }, { "Price", Goods[i, 1] }, { "Descrp", Goods[i, 2] }, { "Ratio", "1" }
                            });
                        }
                        return JsonSerializer.Serialize(new Dictionary<string, object> { { "list", list } });
                    }
                case "/tradeRequest":
                    {
                        uint player;
                        if (!uint.TryParse(query["playerID"], out player) || string.IsNullOrEmpty(query["goodsname"]))
                        {
                            return Result("401");
                        }
                        if (GoodsIndex(query["goodsname"]) < 0)
                        {
                            return Result("402");
                        }
                        PayOrder order;
                        lock (mOrders)
                        {
                            int n = mNextOrder++;
                            order = new PayOrder { TradeId = "T" + n, SerialId = "S" + n, GoodsName = query["goodsname"], PlayerId = player };
                            mOrders.Add(order);
                        }
                        return JsonSerializer.Serialize(new Dictionary<string, string>
                        {
                            { "result", "0" }, { "trade_serialid", order.SerialId }, { "trade_id", order.TradeId },
                            { "pay_url", Url + "/pay?trade_id=" + order.TradeId }
                        });
                    }
                case "/checkOrderStatus":
                    {
                        PayOrder order = Orders.Find(o => o.TradeId == query["orderId"]);
                        if (order == null)
                        {
                            return Status("404", "no such order");
                        }
                        return order.Paid ? Status("200", "paid") : Status("402", "unpaid");
                    }
                default:
                    return Result("404");
            }
        }

        private static int GoodsIndex(string name)
        {
            for (int i = 0; i < Goods.GetLength(0); i++)
            {
                if (Goods[i, 0] == name)
                {
                    return i;
                }
            }
            return -1;
        }

        private static string Result(string code)
        {
            return JsonSerializer.Serialize(new Dictionary<string, string> { { "result", code } });
        }

        private static string Status(string code, string text)
        {
            return JsonSerializer.Serialize(new Dictionary<string, string> { { "code", code }, { "descp", text }, { "retry_later", "false" } });
        }
    }
}
