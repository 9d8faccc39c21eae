/*
 * Gives each server request a fixed numeric function id. Every member has an explicit value, so
 * reordering the members changes no number.
 */
namespace ClientProvider
{
	/// <summary>
	/// 服务器功能编号（ClientAssistant.GoodLuckAndRealPvp 的请求）
	/// </summary>
	/// <remarks>
	/// Each id is the one written in the request's comment and the FuncId case that
	/// CSNetWorkCallBack.CallbackFromServer dispatches its reply from.
	/// </remarks>
	public enum FunctionType
	{
		/// <summary>
		/// Values start at 111. The numbers 131 and 141 to 150 are unused. A new member needs a
		/// number that no other member holds, and existing numbers must stay as they are for
		/// requests to keep reaching the same function.
		/// </summary>
		GoodLuckMultiplyTenWithFish       = 111,  //使用赐福3体力：赐福之力10倍。
		GoodLuckWithCoin                  = 112,  //使用赐福3金币：赐福之力。
		GoodLuckWithJade                  = 113,  //使用赐福3玉：赐福之力。
		GoodLuckMultiplyTenWithJade       = 114,  //使用赐福3玉：赐福之力10倍。
		GetExchangableItemList            = 115,  //兑换赛马娘所需的材料。
		ExchangeItemByFish                = 116,  //使用这夏的秘传鱼种来兑换赛马娘的素材。
		BuyFish                           = 117,  //使用玉或金币购买鱼。
		GetBuyJadeBonus                   = 118,  //获取并计算玉的购买奖励。
		TakeBuyJadeBonus                  = 119,  //领取玉的购买奖励。
		GetGoodLuckStatus                 = 120,  //领取赐福之力的状态。
		BuyShopPackageByCash              = 121,  //用真钱购买商城内的商品。
		GetEnergyInfo                     = 122,  //获取体力信息。
		BuyShopPackageByCash_ForCheckOnly = 123,  //用真钱购买商城内的商品(只检查不扣款)。
		GetDomainRankRewardTable          = 124,  //获取领域排名获得礼物列表。
		GetDomainRankRewardInfo           = 125,  //获取领域排名获得礼物信息。
		GetDomainRankReward               = 126,  //获取领域排名获得礼物。
		GetJadePvpInfo                    = 127,  //获取每日玉对战的信息。
		GetMarsInfo                       = 128,  //获取每周炎之砂岩的信息。
		GetSurplusMaterial                = 129,  //获取用于兑换赛马娘的，剩余素材数量表。
		ExchangeFishByMaterial            = 130,  //使用赛马娘素材兑换秘传鱼种。
		GetDomainRankCurrentRewardInfo    = 132,  //获取领域排名当前领取信息。
		FinishGame5                       = 133,  //记载诸神加护相关统计。
		GetRealPvpWaitingInfo             = 134,  //殿堂对决里显示挑战者接口。
		GetAllRealPvpWaitingInfo          = 135,  //取得全部的等级上对决的挑战者（哭绑定）。
		RealPvpErrorToServer              = 136,  //殿堂对决时挑战者两人游戏内容有差异时调用。
		GetRealPvpResult                  = 137,  //取得殿堂对决的结果。
		GoodLuckWithFish5Info             = 138,  //使用鱼币的赐福之力信息。
		GoodLuckMultiplyFiveWithFish      = 139,  //使用鱼币的赐福之力。
		GetFameAndTitle                   = 140,  //声望和称号领取。
		/// <summary>
		/// After 140 the values jump to 151. Casting an int that no member holds, such as 131,
		/// gives an unnamed FunctionType value, not an error.
		/// </summary>
		EvolveDragon                      = 151,  //龙的进化。
	}
}
