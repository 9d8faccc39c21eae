namespace ClientProvider
{
	/// <summary>
	/// 收发句柄：记录一个数据包的收发进度
	/// </summary>
	public class UserToken
	{
		/// <summary>
		/// A new or reset token waits for the 3-byte packet head; Offset counts the bytes moved
		/// so far and Length is the size of the whole packet body (or of the buffer being sent).
		/// </summary>
		private bool mIsHead = true;				//是否在接收包头
		private bool mIsReturnRequired = false;		//是否需要返回
		private int mOffset = 0;					//已收发字节数
		private int mLength = 0;					//数据包长度

		public bool IsHead
		{
			get { return mIsHead; }
			set { mIsHead = value; }
		}

		public bool IsReturnRequired
		{
			get { return mIsReturnRequired; }
			set { mIsReturnRequired = value; }
		}

		public int Offset
		{
			get { return mOffset; }
		}

		public int Length
		{
			get { return mLength; }
			set { mLength = value; }
		}

		/// <summary>
		/// 收发了_bytes个字节
		/// </summary>
		public void OffsetBytes(int _bytes)
		{
			mOffset += _bytes;
		}

		/// <summary>
		/// 进度清零，其他不变
		/// </summary>
		public void ResetOffset()
		{
			mOffset = 0;
		}

		/// <summary>
		/// 回到初始状态，准备下一个数据包
		/// </summary>
		public void Reset()
		{
			mIsHead = true;
			mIsReturnRequired = false;
			mOffset = 0;
			mLength = 0;
		}
	}
}
