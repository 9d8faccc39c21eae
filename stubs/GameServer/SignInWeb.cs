// Stand-in for the sign-in platform's web side (not rebuilt): the phone SDK's sign-in, the contacts list and invite messages, over HTTP on loopback.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Web;

namespace GameServer
{
    /// <summary>
    /// The sign-in platform as the phone's SDK and the channel's web calls reach it, on the
    /// game-server stand-in's accounts (StandInServer.SignIns):
    /// /sdk/login?account=ID signs the phone in to that account (a new one when the phone holds
    /// none) and issues a one-time auth code for the session login (20001);
    /// /api/friend/list?access_token=T lists the token's account's contacts (every other account,
    /// "ingame" when it has a game player); /api/message/invite (form: account, access_token,
    /// content) sends a contact the invite message. An unknown token is refused (HTTP 401).
    /// </summary>
    public class SignInWeb : LoopbackHttp
    {
        private readonly StandInServer mServer;

        public SignInWeb(StandInServer server)
        {
            mServer = server;
        }

        protected override void Handle(HttpListenerContext ctx)
        {
            NameValueCollection fields = new NameValueCollection(ctx.Request.QueryString);
            if (ctx.Request.HasEntityBody)
            {
                using (StreamReader body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    fields.Add(HttpUtility.ParseQueryString(body.ReadToEnd()));
            }
            string answer;
            lock (mServer.Players.SyncRoot)
            {
                answer = Answer(ctx.Request.Url.AbsolutePath, fields);
                mServer.SavePlayers();
            }
            mServer.Write("sign-in platform: " + ctx.Request.Url.AbsolutePath + " -> " + (answer ?? "401"));
            Reply(ctx, answer == null ? 401 : 200, answer ?? "{}");
        }

        // The JSON answer, or null to refuse (no such account or token).
        private string Answer(string path, NameValueCollection fields)
        {
            if (path == "/sdk/login")
            {
                string id = fields["account"];
                SignInAccount a = string.IsNullOrEmpty(id) ? null : mServer.SignIns.Find(s => s.AccountId == id);
                if (a == null)
                {
                    int n = mServer.SignIns.Count + 1;
                    a = new SignInAccount { UserName = "acc" + n, AccountId = "acc" + n, Aid = n.ToString(), SN = "sn" + n };
                    mServer.SignIns.Add(a);
                }
                a.AuthCode = RequestHandlers.NewToken();
                return JsonSerializer.Serialize(new Dictionary<string, string> { { "account", a.AccountId }, { "code", a.AuthCode } });
            }
            string token = fields["access_token"];
            SignInAccount me = string.IsNullOrEmpty(token) ? null : mServer.SignIns.Find(s => s.AccessToken == token);
            if (me == null)
            {
                return null;
            }
            if (path == "/api/friend/list")
            {
                List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
                foreach (SignInAccount c in mServer.SignIns)
                {
                    if (c == me) continue;
                    bool inGame = mServer.Players.Find(1, c.AccountId) != null;
                    list.Add(new Dictionary<string, string>
                    {
                        { "accountId", c.AccountId }, { "nick", c.UserName }, { "icon", string.Empty }, { "ingame", inGame ? "true" : "false" }
                    });
                }
                return JsonSerializer.Serialize(new Dictionary<string, object> { { "code", "200" }, { "list", list } });
            }
            if (path == "/api/message/invite")
            {
                bool contact = mServer.SignIns.Exists(s => s != me && s.AccountId == fields["account"]);
                return JsonSerializer.Serialize(new Dictionary<string, string> { { "code", contact ? "1" : "-2" } });
            }
            return null;
        }
    }
}
