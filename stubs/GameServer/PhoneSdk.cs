// Stand-in for the channel SDK's native side on the phone (not rebuilt): its sign-in at the sign-in platform over loopback, answered as by a user who signs in, its sign-out, its payment screen (left unpaid) and its WeChat picture share (printed by the Launcher), reached through the Android bridge.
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
    /// "NativePayCallBack", "1"); the game then asks the pay server, which decides. "ShareImageToWx"
    /// (WeChat's scene, 0 a friend's chat, 1 the moments; the picture's PNG bytes; the text) is said on Log.
    /// Other calls do nothing.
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

        /// <summary>What the phone is handed to share, one line each.</summary>
        public event Action<string> Log;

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
            else if (method == "ShareImageToWx" && Log != null)
            {
                // The PNG's IHDR holds its width and height, big-endian, at bytes 16 and 20.
                byte[] png = args[1] as byte[] ?? new byte[0];
                string size = png.Length >= 24 ? (png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]) + "x" + (png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]) : "none";
                Log("ShareImageToWx to " + ((int)args[0] == 0 ? "a friend" : "the moments") + ", picture " + size + ", text \"" + args[2] + "\"");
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
