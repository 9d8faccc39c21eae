/*
 * Nests an abstract login protocol type whose subclasses handle CSRelayFrame messages and expose
 * EnterServer.
 */
using UnityEngine;
using DataFormat;


public abstract partial class IGameServerProtocol
{
	/// <summary>
	/// 登录服务Protocol接口类
	/// </summary>
	public abstract class ILoginPlatformServerProtocol : IServerProtocol
	{
		public VoidDelegate EnterServer;//进入游戏回调
		public abstract void HandleMessage(CSRelayFrame csRelayFrame);
	}
}
