using UnityEngine;

namespace DataFormat
{
	/// <summary>
	/// 中继消息协议信号，扩展的消息协议类型
	/// </summary>
	public enum DataSignal
	{
		//没有请求的时候返回BadRequest
		BadRequest		= 0,	//bad request
		/// <summary>
		/// Heartbeat requests and their acknowledgements use separate signals, 1 and 2.
		/// </summary>
		HeartBeat		= 1,	//请求心跳
		HeartAck		= 2,	//心跳回应
		Ask				= 3,	//请求服务
		Ans				= 4,	//请求回应
		Normal			= 5,	//一般的游戏包
		NormalWithReturn= 6,	//一般的游戏请求包，自带请求代码
		IAmClosing		= 7,	//客户端关闭
		Log				= 8,	//log采集包 埋点包
		IpQry			= 9,	//ip查询
		IpAck			= 10,	//ip返回
		/// <summary>
		/// The request code names the same two signals several ways: each "with a reply" name is
		/// NormalWithReturn and each "no reply" name is Normal.
		/// </summary>
		Request						= NormalWithReturn,
		ClientCall					= Normal,
		QuestWithAnswer				= NormalWithReturn,
		QuestNoAnswer				= Normal,
		RequestAndRequiredReturn	= NormalWithReturn,
		RequestAndDiscardReturn		= Normal,
		NeedAck						= NormalWithReturn,
		NoReturnRequest				= Normal,
	}
}
