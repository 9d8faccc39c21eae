// Stand-in for the phone's location service (not rebuilt): its plugin's answer to the game's location request, reached through the Android bridge.
using UnityEngine;

namespace GameServer
{
    /// <summary>
    /// The location plugin on the phone as CSLocationService calls it: "DoGetLocation" (with the
    /// asking object's name) is answered with the place the phone is at, "province|city|district",
    /// UnitySendMessage(name, "OnGetLocation", place); a phone that cannot tell where it is (no
    /// place given) does not answer. Other calls do nothing.
    /// </summary>
    public class PhoneLocation
    {
        /// <summary>Where the phone is, "province|city|district"; null: unknown.</summary>
        public string Place;

        public void Call(string method, object[] args)
        {
            if (method == "DoGetLocation" && Place != null && args.Length > 0)
            {
                AndroidJavaObject.UnitySendMessage(args[0] as string, "OnGetLocation", Place);
            }
        }
    }
}
