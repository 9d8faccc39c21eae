/*
 * Holds shared client constants: an assets folder name, a packet length cap, network header sizes
 * and a text box update interval.
 */
using System.Runtime.InteropServices;

namespace MobileClient
{
    public class GlobalDefine
    {
        public static readonly string ASSET_BUNDLE_LOCAL_DIR_NAME = "StreamingAssets";

        /// <summary>
        /// 1024 * 10 * 8 = 81,920.
        /// </summary>
        public static readonly uint MAX_PACKET_LEN = unchecked(1024 * 10 * 8);

        /// <summary>
        /// Marshal.SizeOf measures the unmanaged layout of the header structs, so these sizes
        /// follow any change to those structs.
        /// </summary>
        public static readonly int NET_MSG_HEADER_LEN = Marshal.SizeOf(typeof(NetMsgHeader)) + Marshal.SizeOf(typeof(STNode2GSMsgHeader));
        public static readonly int NET_NET_MSG_HEADER_LEN = Marshal.SizeOf(typeof(NetMsgHeader));

        //************************** 系统相关 ******************************
        public static readonly float TEXT_BOX_POS_UPDATE_INTERVAL = 0.25f;
    }
}
