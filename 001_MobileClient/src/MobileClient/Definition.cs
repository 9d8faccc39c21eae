using System;

namespace MobileClient
{
	/// <summary>
	/// 数据表格接口
	/// </summary>
	public interface IBaseTable
	{
		bool Load(string strPath);
		bool Load(byte[] buf);
		bool ReLoad();
		bool ClearData();
		uint GetRecordsCount();
	}

	/// <summary>
	/// 管理器接口
	/// </summary>
	public interface IManager
	{
		string GetManagerName();
		bool Init();
	}

	/// <summary>
	/// 管理器类id列表
	/// </summary>
	public enum MGR_ID
	{
		MID_NONE			= 0,			//无管理器类或无效管理器类
		MID_RES_MGR			= 1,			//资源管理器ID
		MID_NET				= 2,			//网络类ID
		MID_SCENEMGR		= 3,			//场景管理器（跳转）
		MID_TABLEMGR		= 4,			//数据表格管理器
		MID_PLAYER_MGR		= 5,			//player管理器
	}

	/// <summary>
	/// 网络消息回调函数
	/// </summary>
	/// <param name="bytesBuf">字节数组.</param>
	public delegate void NetMsgHandlerFunc(byte[] bytesBuf);

	/// <summary>
	/// 数据交互的头协议结构
	/// </summary>
	public struct NetMsgHeader
	{
		/// <summary>
		/// The message ID is a 16-bit ushort, so the IDs in GameProtoID and PlatformLoginProtoId,
		/// up to 25004, all fit within 65535.
		/// </summary>
		public ushort wMsgID;
		/// <summary>
		/// Gives the length of the payload that follows the header.
		/// </summary>
		public int dwDataLen;

	};

	//游戏内网络传送协议
	public struct STNode2GSMsgHeader
	{
		public UInt32 uMark;
	}
}
