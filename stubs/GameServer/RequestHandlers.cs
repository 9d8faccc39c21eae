// Stand-in for the game server (not rebuilt): the FuncId -> handler map and the reply helpers.
using System;
using System.Collections.Generic;
using System.Globalization;
using DataFormat;

namespace GameServer
{
    /// <summary>
    /// Computes a reply for one request. It returns a table with signal Normal (success) or
    /// BadRequest (failure); the caller sends it only when the client asked for an answer.
    /// </summary>
    public delegate Table RequestHandler(RequestContext ctx);

    /// <summary>
    /// One request being handled: the table, its first record, the player named by cell 0 (most
    /// requests start with the player id) and the server's state.
    /// </summary>
    public class RequestContext
    {
        public RequestContext(StandInServer server, Table request)
        {
            Server = server;
            Request = request;
            Cells = request.Value.Count > 0 ? request.Value[0] : new string[0];
            Now = DateTime.Now;
        }

        public StandInServer Server { get; private set; }
        public PlayerStore Players { get { return Server.Players; } }
        public Table Request { get; private set; }
        public int FuncId { get { return Request.FuncId; } }
        public string[] Cells { get; private set; }
        public DateTime Now { get; private set; }

        public string Cell(int i)
        {
            return i < Cells.Length && Cells[i] != null ? Cells[i] : string.Empty;
        }

        public int Int(int i)
        {
            int v;
            return int.TryParse(Cell(i), out v) ? v : -1;
        }

        public ulong ULong(int i)
        {
            ulong v;
            return ulong.TryParse(Cell(i), out v) ? v : 0;
        }

        /// <summary>
        /// The player whose id is in cell 0, or null.
        /// </summary>
        public PlayerRecord Player
        {
            get
            {
                uint id;
                return uint.TryParse(Cell(0), out id) ? Players.Get(id) : null;
            }
        }

        public Table Ok(params string[] cells)
        {
            return Reply.Rows(FuncId, cells.Length, new[] { cells });
        }

        public Table Rows(int fieldCount, IEnumerable<string[]> rows)
        {
            return Reply.Rows(FuncId, fieldCount, rows);
        }

        public Table Fail(string error)
        {
            return Reply.Fail(FuncId, error);
        }
    }

    public static class Reply
    {
        public static Table Rows(int funcId, int fieldCount, IEnumerable<string[]> rows)
        {
            Table t = new Table();
            t.InitTable(fieldCount, false);
            t.FuncId = funcId;
            t.Signal = DataSignal.Normal;
            foreach (string[] row in rows)
            {
                t.AddRecord(row);
            }
            return t;
        }

        /// <summary>
        /// The same shape the client builds for its own failures: one named field, error_info.
        /// </summary>
        public static Table Fail(int funcId, string error)
        {
            Table t = new Table();
            t.InitTable(1, true);
            t.FuncId = funcId;
            t.Signal = DataSignal.BadRequest;
            t.SetFieldName(0, "error_info");
            t.AddRecord(new[] { error });
            return t;
        }

        /// <summary>The server's time format, yyyyMMddHHmmss.</summary>
        public static string Time(DateTime t)
        {
            return t.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        public static string Flag(bool b)
        {
            return b ? "1" : "0";
        }
    }

    /// <summary>
    /// The FuncId -> handler map. Each group of handlers lives in its own file and adds itself in
    /// the constructor; a new FuncId is one more Add.
    /// </summary>
    public partial class RequestHandlers
    {
        private readonly Dictionary<int, RequestHandler> mMap = new Dictionary<int, RequestHandler>();

        public RequestHandlers()
        {
            AddStartHandlers();
            AddMenuHandlers();
            AddSignInHandlers();
            AddLotteryHandlers();
            AddNinjaWarsHandlers();
            AddWeaponHandlers();
            AddRunJobHandlers();
            AddShopJobHandlers();
            AddSocialJobHandlers();
            AddPvpJobHandlers();
        }

        public void Add(int funcId, RequestHandler handler)
        {
            mMap[funcId] = handler;
        }

        public bool Handles(int funcId)
        {
            return mMap.ContainsKey(funcId);
        }

        /// <summary>
        /// Runs the handler under the store's lock, then writes the players file. An unknown FuncId, a missing player or a
        /// handler error becomes a BadRequest reply, so a waiting client is always released.
        /// </summary>
        public Table Handle(StandInServer server, Table request)
        {
            RequestHandler handler;
            if (!mMap.TryGetValue(request.FuncId, out handler))
            {
                return Reply.Fail(request.FuncId, "FuncId " + request.FuncId + " is not served by the stand-in");
            }
            RequestContext ctx = new RequestContext(server, request);
            try
            {
                lock (server.Players.SyncRoot)
                {
                    Table reply = handler(ctx) ?? ctx.Fail("no reply");
                    server.SavePlayers();
                    return reply;
                }
            }
            catch (Exception e)
            {
                return ctx.Fail(e.GetType().Name + ": " + e.Message);
            }
        }
    }
}
