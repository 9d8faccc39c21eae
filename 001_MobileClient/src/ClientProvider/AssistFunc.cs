namespace ClientProvider
{
	/// <summary>
	/// 服务器功能编号（ClientAssistant.IOAndLogin 的请求）
	/// </summary>
	public class AssistFunc
	{
		/// <summary>
		/// The ids match the FuncId cases of CSNetWorkCallBack.CallbackFromServer that handle the
		/// replies: 1-21 for login, friends, messages, tutorial, bank and selection, 10000 up for
		/// PvP matching and 20000 up for the SDK login.
		/// </summary>
		public enum ID
		{
			Player_Login			= 1,		//玩家登录
			System_Init				= 2,		//初始化系统
			Friend_GetList			= 3,		//好友列表
			Friend_AddWithSN		= 4,		//通过社交网络加好友
			Friend_AddWithID		= 5,		//通过ID加好友
			Friend_Del				= 6,		//删除好友
			Friend_GiveEnergy		= 7,		//赠送体力
			Setting_EnergyHint		= 8,		//体力满提示
			Message_Read			= 9,		//读取消息
			Message_Exec			= 10,		//处理消息
			Message_Exec_all		= 11,		//处理全部消息
			Tutorial_GetInfo		= 12,		//教程信息
			Tutorial_Unlock			= 13,		//解锁教程
			Tutorial_Pass			= 14,		//通过教程
			Bank_Jade2Coin			= 15,		//勾玉换金币
			Bank_Query				= 16,		//银行信息
			Change_Ninja			= 17,		//选择忍者
			Change_Sword			= 18,		//更换武器
			Change_Dragon			= 19,		//选择龙
			Change_Unlock_dragon	= 20,		//解锁龙
			TaskEveryDay_Info		= 21,		//每日任务信息

			Pvp_Apply				= 10000,	//申请匹配
			/// <summary>
			/// Sent without a reply, so no callback case names it; it follows Pvp_Apply.
			/// </summary>
			Pvp_Cancel				= 10001,	//取消匹配

			SDK_OAuthLogin			= 20000,	//oauth登录
			SDK_LogIn				= 20001,	//session认证登录
			SDK_Server				= 20002,	//SDK服务器
		}
	}
}
