using System;
using System.Net.Sockets;
using UnityEngine;

namespace MobileClient
{
    /// <summary>
    /// Client of the login platform (NetMsgHeader + protobuf GetPlayTokenAck frames).
    /// </summary>
    public class NetMgr
    {
        /// <summary>
        /// Where the login platform really is; when set, it takes the place of the address the
        /// caller names (the host points it at its own machine).
        /// </summary>
        public static string PlatformHost;
        public static int PlatformPort;

        private TcpClient mClient;

        public bool Init()
        {
            mClient = new TcpClient();
            return true;
        }

        public bool Connect(string ip, int port)
        {
            if (!string.IsNullOrEmpty(PlatformHost))
            {
                ip = PlatformHost;
                port = PlatformPort;
            }
            try
            {
                mClient.Connect(ip, port);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogWarning("login platform unreachable: " + e.Message);
                return false;
            }
        }
    }
}
