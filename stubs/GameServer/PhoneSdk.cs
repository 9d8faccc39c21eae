// Stand-in for the channel SDK's native side on the phone (not rebuilt): its sign-in at the sign-in platform over loopback, answered as by a user who signs in, its sign-out and its payment screen (left unpaid), reached through the Android bridge.
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace GameServer
{
    /// <summary>
    /// The sign-in SDK's Android plugin as the game calls it (AndroidJavaObject.Call), running on the
    /// phone (the Launcher's process): "Login" shows the platform's sign-in; the user signs in to the
    /// account the phone holds (a new account of the sign-in platform when it holds none) at the
    /// platform's web side (SignInWeb, /sdk/login) and the plugin hands the app the one-time auth
    /// code it got, UnitySendMessage("PublishChannelHandler", "OnGetAuthCode", code), which the
    /// session login (20001) then takes for that account; when the platform cannot be reached it
    /// says so, "HandleFailedOauthCode" "-1". "LogOut" signs the phone out. "StartTrading" (or the
    /// other channel's "DoCheckOrder") shows the payment screen, which no money passes through here:
    /// the user leaves it unpaid and the plugin says so, UnitySendMessage("PublishChannelHandler",
    /// "NativePayCallBack", "1"); the game then asks the pay server, which decides. Other calls do nothing.
    /// </summary>
    public class PhoneSdk
    {
        private static readonly HttpClient sClient = new HttpClient();
        private readonly string mSignInUrl;

        /// <param name="signInUrl">The sign-in platform's web address on this machine (null: none to reach).</param>
        public PhoneSdk(string signInUrl)
        {
            mSignInUrl = signInUrl;
        }

        /// <summary>The account of the sign-in platform the phone is signed in to (null: none).</summary>
        public string AccountId;

        public void Call(string method, object[] args)
        {
            if (method == "Login")
            {
                Task.Run(() => SignIn());
            }
            else if (method == "StartTrading" || method == "DoCheckOrder")
            {
                AndroidJavaObject.UnitySendMessage("PublishChannelHandler", "NativePayCallBack", "1");
            }
            else if (method == "LogOut")
            {
                AccountId = null;
            }
        }

        private void SignIn()
        {
            try
            {
                string url = mSignInUrl + "/sdk/login?account=" + Uri.EscapeDataString(AccountId ?? string.Empty);
                JsonElement answer = JsonDocument.Parse(sClient.GetStringAsync(url).Result).RootElement;
                AccountId = answer.GetProperty("account").GetString();
                AndroidJavaObject.UnitySendMessage("PublishChannelHandler", "OnGetAuthCode", answer.GetProperty("code").GetString());
            }
            catch (Exception)
            {
                AndroidJavaObject.UnitySendMessage("PublishChannelHandler", "HandleFailedOauthCode", "-1");
            }
        }
    }
}
