namespace ClientProvider
{
	/// <summary>
	/// 客户端状态
	/// </summary>
	public enum ClientStatus
	{
		/// <summary>
		/// Values run from 0 to 2 in connection order.
		/// </summary>
		Disconnected	= 0,	//连接断开
		TryConnect		= 1,	//尝试连接
		Connected		= 2	//已经连接
	}

	
}
