// Stand-in for the sign-in platform (not rebuilt): the SDK logins 20000 (refresh token) and 20001 (session), answered by the game-server stand-in.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using DataFormat;

namespace GameServer
{
    /// <summary>
    /// An account of the sign-in platform: made by its first session login, then reachable by the
    /// refresh token it was given.
    /// </summary>
    public class SignInAccount
    {
        public string UserName;
        public string AccountId;
        public string Aid;
        public string SN;
        public string AccessToken;
        public string RefreshToken;
        /// <summary>The one-time code the phone's sign-in handed the app (PhoneSdk), until a session login takes it.</summary>
        public string AuthCode;
    }

    public partial class RequestHandlers
    {
        private void AddSignInHandlers()
        {
            Add(20000, SdkOauthLogin);
            Add(20001, SdkSessionLogin);
        }

        /// <summary>
        /// [game, host, channel, platform, refresh token, sdk version, app channel] -> one cell of
        /// JSON, as PublishChannelHandler.OnSDKLogin reads it: code 200 with a new access token in
        /// "message" for a known refresh token, code 401 for an unknown one (the client then logs in
        /// again), 400 with subcode 1 when the token is missing.
        /// </summary>
        private static Table SdkOauthLogin(RequestContext ctx)
        {
            string refresh = ctx.Cell(4);
            if (refresh.Length == 0)
            {
                return ctx.Ok(Json(new Dictionary<string, string> { { "code", "400" }, { "subcode", "1" } }));
            }
            SignInAccount a = ctx.Server.SignIns.Find(s => s.RefreshToken == refresh);
            if (a == null)
            {
                return ctx.Ok(Json(new Dictionary<string, string> { { "code", "401" } }));
            }
            a.AccessToken = NewToken();
            return ctx.Ok(Json(new Dictionary<string, string> { { "code", "200" }, { "message", AuthMessage(a) } }));
        }

        /// <summary>
        /// [game, host, channel, platform, ip, user name, session, sdk version, udid, app channel]
        /// -> one cell of JSON: code 200 with the aid, SN, user name and, in "message", new tokens
        /// and the user info of the account the session (the auth code the phone's sign-in issued)
        /// was issued for; the code is then used up. 400 with subcode 1 when the user name or
        /// session is missing or the session is no code issued.
        /// </summary>
        private static Table SdkSessionLogin(RequestContext ctx)
        {
            string user = ctx.Cell(5);
            string code = ctx.Cell(6);
            SignInAccount a = code.Length == 0 ? null : ctx.Server.SignIns.Find(s => s.AuthCode == code);
            if (user.Length == 0 || a == null)
            {
                return ctx.Ok(Json(new Dictionary<string, string> { { "code", "400" }, { "subcode", "1" } }));
            }
            bool isNew = a.RefreshToken == null;
            a.AuthCode = null;
            a.AccessToken = NewToken();
            a.RefreshToken = NewToken();
            return ctx.Ok(Json(new Dictionary<string, string>
            {
                { "code", "200" }, { "aid", a.Aid }, { "SN", a.SN }, { "username", a.UserName }, { "uidcount", "1" },
                { "newtm", isNew ? "1" : "0" }, { "message", AuthMessage(a) }
            }));
        }

        /// <summary>
        /// Base64 of {"token":{"access_token","refresh_token"},"user":{"userinfo":{"accountId","nick","icon"}}},
        /// what the channel's ParseOauthMessage/ParseSauthMessage decode.
        /// </summary>
        private static string AuthMessage(SignInAccount a)
        {
            var message = new Dictionary<string, object>
            {
                { "token", new Dictionary<string, string> { { "access_token", a.AccessToken }, { "refresh_token", a.RefreshToken } } },
                { "user", new Dictionary<string, object>
                    {
                        { "userinfo", new Dictionary<string, string> { { "accountId", a.AccountId }, { "nick", a.UserName }, { "icon", string.Empty } } }
                    }
                }
            };
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(message)));
        }

        private static string Json(Dictionary<string, string> fields)
        {
            return JsonSerializer.Serialize(fields);
        }

        internal static string NewToken()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
