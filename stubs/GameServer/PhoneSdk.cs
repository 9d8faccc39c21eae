// Stand-in for the channel SDK's native side on the phone (not rebuilt): its sign-in, answered as by a user who signs in, its sign-out and its payment screen (left unpaid), reached through the Android bridge.
using UnityEngine;

namespace GameServer
{
    /// <summary>
    /// The sign-in SDK's Android plugin as the game calls it (AndroidJavaObject.Call): "Login" shows
    /// the platform's sign-in; the user signs in to the account the phone holds (a new account of
    /// the sign-in platform when it holds none) and the plugin hands the app a one-time auth code,
    /// UnitySendMessage("PublishChannelHandler", "OnGetAuthCode", code), which the session login
    /// (20001) then takes for that account. "LogOut" signs the phone out. "StartTrading" (or the other
    /// channel's "DoCheckOrder") shows the payment screen, which no money passes through here: the user leaves it unpaid and the plugin
    /// says so, UnitySendMessage("PublishChannelHandler", "NativePayCallBack", "1"); the game then
    /// asks the pay server, which decides. Other calls do nothing.
    /// </summary>
    public class PhoneSdk
    {
        private readonly StandInServer mServer;

        public PhoneSdk(StandInServer server)
        {
            mServer = server;
        }

        /// <summary>The account of the sign-in platform the phone is signed in to (null: none).</summary>
        public SignInAccount Account;

        public void Call(string method, object[] args)
        {
            if (method == "Login")
            {
                string code;
                lock (mServer.Players.SyncRoot)
                {
                    if (Account == null)
                    {
                        int n = mServer.SignIns.Count + 1;
                        Account = new SignInAccount { UserName = "acc" + n, AccountId = "acc" + n, Aid = n.ToString(), SN = "sn" + n };
                        mServer.SignIns.Add(Account);
                    }
                    code = RequestHandlers.NewToken();
                    Account.AuthCode = code;
                }
                AndroidJavaObject.UnitySendMessage("PublishChannelHandler", "OnGetAuthCode", code);
            }
            else if (method == "StartTrading" || method == "DoCheckOrder")
            {
                AndroidJavaObject.UnitySendMessage("PublishChannelHandler", "NativePayCallBack", "1");
            }
            else if (method == "LogOut")
            {
                Account = null;
            }
        }
    }
}
