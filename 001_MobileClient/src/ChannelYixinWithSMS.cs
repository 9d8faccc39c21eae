/*
 * Requests a trade from the pay server for one good, checks the server's result code, and on
 * success stores the returned order IDs on the current order and passes the serial ID, pay URL and
 * access token to the native Android layer. The class also registers goods that have SMS product
 * IDs with the native SDK, and it starts order validation when the order-check callback arrives.
 * It relies on state held by its base class: mGoodsFromServer, mCurrentOrder, mAccessToken, mAID
 * and SMSProductId. A failed request or a non-"0" result clears mCurrentOrder, so a failed order
 * never stays pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

/// <summary>
/// Adds SMS trade handling and Android callback entry points to ChannelYixin. The login, logout and
/// query callbacks are empty virtual methods, so subclasses can override them.
/// </summary>
public class ChannelYixinWithSMS : ChannelYixin, IChannelAndroidCallbackPlugin
{
    public ChannelYixinWithSMS()
    {
    }

    /// <summary>
    /// 以下填寫易信產品，的機器對應的短代計費SMS文案.
    /// </summary>
    static Dictionary<string, string> productServiceIdMapInWo_app = new Dictionary<string, string>()
    {
                //以下為各渠道的SMS商品ID，服務器需實現對應的SDK按鈕   
                {"sms_giftpackage2", "906361653220141128104236574200003"},          
                {"sms_giftpackage6", "906361653220141128104236574200004"},          
                {"sms_yue30", "906361653220141128104236574200006"},  
                {"sms_gouyu60", "906361653220141128104236574200005"},  
                {"sms_resurrection", "906361653220141128104236574200002"},   
                {"sms_energy5", "906361653220141128104236574200001"},          
    
    };

    /// <summary>
    /// 以下是触发短代支付成功时，发送到服务器的 商品名 参数.
    /// </summary>
    static Dictionary<string, string> productFeeNameMapInWo_app = new Dictionary<string, string>()
    {
             { "sms_giftpackage2","2元超值礼包"},       
	    { "sms_giftpackage6","6元超值礼包"},       
	    { "sms_yue30","月卡"},                      
	    { "sms_gouyu60","60勾玉"},                   
	    { "sms_resurrection","复活"},                
	    { "sms_energy5","5个饭团"}                 
    };

	//暂存发起支付的回调实体
	protected SdkU3dCallbackMessage mCallbacker;
    

	#region SDK主要流程
	/// <summary>
	/// SDK初始化; 按照2.5.0SDK的要求	
	/// </summary>
	public override void Init()
	{       
    // call base
    base.Init();    
	}




    /////--------------- 流程C: 订单发送后台服务器, 拿到支付参数: ExtraDataForDoTrade + IChannel.doTrade虚函数族( channelname, uid,  postUrl+dev_udid ) + 回调onOrderCheck ---------
    /// <summary>
    /// 以下填写向 移动基地 服务器请求支付时，额外附带的参数.
    /// </summary>
    protected override string ExtraDataForDoTrade(string productName)
    {
        // This channel adds no extra parameters to the trade request, so it always returns an
        // empty string.
        string extraPOSTQuery = string.Empty;

        return extraPOSTQuery;

    }
        
    /// <summary>
    /// 点击商品按钮后的交易请求处理
    /// 流程：C_2：开启后台线程，向服务器发起支付请求, 以获得保单号
    /// </summary>
    /// <param name="productName"></param>
    /// <param name="packageCode">礼包码，这个参数需要传给服务器.</param>
    /// <returns></returns>
    protected override IEnumerator doTrade(string productName, ulong packageCode)
    {
        // The price sent below as goodsprice is read from this entry.
        var srcOrder = mGoodsFromServer[productName];
        
        string postUrl = PublishChannelHandler.Singleton.PayServerUrl
            + "/tradeRequest?";
        
        // Only the access token and the Base64 fields are URL-escaped. Every other value goes into
        // the query as it stands, and packageCode is written as a decimal ulong.
        postUrl += "accessToken=" + WWW.EscapeURL(mAccessToken);
        postUrl += "&goodsname=" + productName;
        postUrl += "&playerID=" + PublicHolder.Instance.GlobalData.myId;
        postUrl += "&channel=" + ChannelName; 		
        postUrl += "&platform=" + PublishChannelHandler.Singleton.PlatfromName;
        postUrl += "&unum=" + "0";
        // Free-text fields (user name, device model, description) are Base64-encoded and
        // URL-escaped before they go into the query string. The other values are appended as they are.
        postUrl += "&username=" + WWW.EscapeURL(IChannel.EncodeToBase64(UserNameWithAddOn));
        postUrl += "&aid=" + mAID;	
        postUrl += "&userip=" + "255.255.255.255";		
        postUrl += "&devname=" + WWW.EscapeURL(IChannel.EncodeToBase64(SystemInfo.deviceModel));
        postUrl += "&goodscount=" + "1";							
        postUrl += "&goodsdescrp=" + IChannel.EncodeToBase64("YixinProduct");		
        postUrl += "&goodsprice=" + srcOrder.GoodsPrice;	
        postUrl += "&app_channel=" + PublicHolder.Instance.GlobalData.GetAppChannel();											
        postUrl += "&associatePackageCode=" + packageCode;
        postUrl += "&udid=" + PublishChannelHandler.Singleton.dev_udid;

        // string.Replace throws when the value to replace is empty, so the masking only runs when
        // there is a token. When it runs, every copy of the token in the logged URL becomes "***".
        PublicHolder.Instance.GlobalData.Logger(string.IsNullOrEmpty(mAccessToken) ? postUrl : postUrl.Replace(mAccessToken, "***"));
		
        WWW www = new WWW(postUrl);
		
        // Yielding the WWW suspends this coroutine until the HTTP request completes or fails.
        yield return www;
		
        if (!string.IsNullOrEmpty(www.error))
        {
            PublicHolder.Instance.GlobalData.Logger("Error: " + www.error);
            PublishChannelHandler.Singleton.FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_NetworkError, "网络异常，无法连接到支付服务器.");
            // Clearing the current order after a network failure leaves no order marked as in
            // progress.
            mCurrentOrder = null;
        }
        else
        {	
            var jsonObjOfTradeInfo = SimpleJSON.JSON.Parse(www.text);
			
            PublicHolder.Instance.GlobalData.Logger("response from server where order id is: " + www.text);
			
            string responseData = jsonObjOfTradeInfo["result"];
            // Any result value other than the string "0" counts as a failure, and it is logged as
            // the error code.
            if (responseData != "0")  // 返回0表示操作成功
            {
                // Response data IS the error code when not "0".
                PublicHolder.Instance.GlobalData.Logger("Response error code: " + responseData);
				
                // Every server error reports PayStatus_NetworkError, and only the message differs.
                // For example, "403" gives the message about recharging too often, while an
                // unknown code such as "500" falls through to the generic order-parse message.
                if(responseData == "401")
				{
					PublishChannelHandler.Singleton.FirePayNativeCallBackEvent( CCChannelPayStatus.PayStatus_NetworkError, "参数错误.");
				}
				else if(responseData == "402")
				{
					PublishChannelHandler.Singleton.FirePayNativeCallBackEvent( CCChannelPayStatus.PayStatus_NetworkError, "没有此商品，请尝试重新登录.");
				}
				else if(responseData == "403")
				{
					PublishChannelHandler.Singleton.FirePayNativeCallBackEvent( CCChannelPayStatus.PayStatus_NetworkError, "您的充值操作太频繁，系统正在处理，请稍后再试.");
				}
				else
				{
					PublishChannelHandler.Singleton.FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_NetworkError, "网络异常，解析订单失败.");
				}
				
                mCurrentOrder = null;
            }
            else
            {
                // 获得了 移动基地 后台生成的订单ID，标记更新状态到正在支付
                string serialID = jsonObjOfTradeInfo["trade_serialid"];	// 大订单号, 提交SMS支付用		
                string tradeID = jsonObjOfTradeInfo["trade_id"];        // 小订单号, 输销售报表用			
                string payUrl = jsonObjOfTradeInfo["pay_url"];			// 支付地址
				
                // mCurrentOrder is dereferenced here, so it must be set before this coroutine
                // starts. Its state moves to Trading_Paying before the native call.
                mCurrentOrder.TradingState = TradingState.Trading_Paying;				
                mCurrentOrder.SerialID = serialID;							
                mCurrentOrder.OrderGUID = tradeID;					
                // LastTradeOrderId keeps the small trade ID, not the serial ID.
                LastTradeOrderId = tradeID;
                PublicHolder.Instance.GlobalData.Logger("StartTrading...");

                // The native side receives the serial ID together with the pay URL and token. The
                // trade ID is only stored locally.
                PlatformInvoker.AndroidInvoker.ntCheckOrderNoUniSdk(serialID, payUrl, mAccessToken);	
				
            }  
        }
             
    }		
    
    
    /// <summary>
    /// Registers with the native SDK each server good whose key appears in SMSProductId, passing
    /// three per-operator SMS codes taken from that entry by tag. Goods without an SMS entry are
    /// skipped.
    /// </summary>
    public override void onSuccessRetrieveGoods()
    {
        int i=1;
        foreach (var good in mGoodsFromServer)
        {
            string description = good.Value.GoodsDescrp;
            // For the Channel_Oppo channel type, "x " is put before the description, so "60 gouyu"
            // becomes "x 60 gouyu".
            if (mChannelType == PublishChannelTypes.Channel_Oppo)
            {
                 description = "x " + description;
            }
            if( SMSProductId.ContainsKey(good.Key) )
            {    
                //regProduct接口是将商品id订单描述价格公示比传给SDK，
                //如果有些渠道不支持此功能请忽略此方法
                PlatformInvoker.AndroidInvoker.regProduct(good.Key, description, good.Value.GoodsPriceValue, good.Value.RatioValue,SMSProductId[good.Key][mSMS_TAG_MM_10086],SMSProductId[good.Key][mSMS_TAG_Play_Telecom],SMSProductId[good.Key][mSMS_TAG_Wo_App]);

            }   
            i++;
        }
    }

	#endregion
	
    
	
	/// <summary>
	/// These callbacks are empty, so login, logout and the account and friend queries have no
	/// effect in this class.
	/// </summary>
	public virtual void onLoginDone(int code, string msg)
	{
	}
	
	
	
	
	//登出回调onLogoutDone
	//一般是SDK将账号和关键数据保存在客户端，登出主要执行清除对应数据的工作，
	public virtual void onLogoutDone(int code, string msg)
	{
	}
	
	//订单查询回调：
	public virtual void onOrderCheck(int code, string jsonOrder)
	{
		// The code and JSON are only logged. Order validation starts whatever code arrives.
		PublicHolder.Instance.GlobalData.Logger(string.Format("ChannelYixinWithSMS - onOrderCheck message: jsonstr={0}, message={1}", jsonOrder, code));
		PublishChannelHandler.Singleton.StartValidateOrder();
	}
	
	
	
	//查询易信账户信息回调，如昵称、账号等
	public virtual void OnQueryMyAccountFinished(string json_msg)
	{
		
	}
	//查询感兴趣易信好友列表回调
	public virtual void OnQueryFriendListFinished(string json_msg)
	{
		
	}
	//查询可邀请成员列表回调
	public virtual void OnQueryAvailablesInviteesFinished(string json_msg)
	{
		
	}
	//申请与用户成为好友的回调
	public virtual void OnApplyFriendFinished(string json_msg)
	{
	}	
}
