/*
 * Runs an SMS-capable payment flow on top of ChannelOther. When goods arrive from the server, each
 * one is registered with the Android side, and products that have an SMSProductId entry also get
 * their per-operator SMS ids. A purchase runs doTrade as a coroutine: it builds a tradeRequest GET
 * URL from account, device and goods data, may append an encoded etc block from
 * ExtraDataForDoTrade, and then parses the server's JSON reply. A result of "0" stores the trade
 * id as the current paying order and passes it to the native ntCheckOrder. Any other outcome
 * clears mCurrentOrder and fires a pay callback with a message.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;

public class ChannelWithSMS : ChannelOther
{
    /// <summary>
    /// Keyed by product name. ExtraDataForDoTrade checks only productFeeNameMapInWo_app before
    /// indexing this map, so every key added there needs a matching key here, or a
    /// KeyNotFoundException is thrown.
    /// </summary>
    private static Dictionary<string, string> productServiceIdMapInWo_app=new Dictionary<string,string>(){
        {"sms_giftpackage2","906361653220141128104236574200003"},
        {"sms_giftpackage6","906361653220141128104236574200004"},
        {"sms_yue30","906361653220141128104236574200006"},
        {"sms_gouyu60","906361653220141128104236574200005"},
        {"sms_resurrection","906361653220141128104236574200002"},
        {"sms_energy5","906361653220141128104236574200001"},
    };

    /// <summary>
    /// Whether a product has a key here decides whether doTrade sends an etc parameter at all.
    /// </summary>
    private static Dictionary<string, string> productFeeNameMapInWo_app = new Dictionary<string, string>()
    {
        {"sms_giftpackage2","2元超值礼包"},
        {"sms_giftpackage6","6元超值礼包"},
        {"sms_yue30","月卡"},
        {"sms_gouyu60","60勾玉"},
        {"sms_resurrection","复活"},
        {"sms_energy5","5个饭团"},
    };

    public override void Init()
    {
        base.Init();

        PlatformInvoker.AndroidInvoker.setDebugMode(true);
        // Logs the IMSI type reported by the native side. doTrade sends the same value as
        // smsPayChannel for SMS products.
        PublicHolder.Instance.GlobalData.Logger("support imsi type: "+PlatformInvoker.AndroidInvoker.getIMsiType(), false);
    }

    protected override string ExtraDataForDoTrade(string productName)
    {
        // Stays empty for products not in the fee-name map, and doTrade then leaves out the etc
        // parameter.
        string ret=string.Empty;

        if (productFeeNameMapInWo_app.ContainsKey(productName))
        {
            // For "sms_yue30" the result starts "feename=月卡&serviceid=..." and is followed by the
            // fixed channelid and the device fields.
            ret += "feename=" + productFeeNameMapInWo_app[productName];
            ret += "&serviceid=" + productServiceIdMapInWo_app[productName];
            ret += "&channelid=00012243";
            // Values are appended unescaped because doTrade base64-encodes the whole string before
            // putting it in the URL.
            ret += "&macaddress=" + PlatformInvoker.AndroidInvoker.getDeviceMacAddress();
            ret += "&imei=" + PlatformInvoker.AndroidInvoker.getDeviceIMEI();
            ret += "&appversion=" + PlatformInvoker.AndroidInvoker.getAppVersionName();
        }

        return ret;
    }
	
	protected override IEnumerator doTrade (string productName, ulong packageCode)
	{
		// Throws KeyNotFoundException if the product was not among the retrieved goods, and in
		// that case no request is sent.
		ChannelOrderInfo srcOrder = mGoodsFromServer[productName];
		string postUrl = PublishChannelHandler.Singleton.PayServerUrl + "/tradeRequest?";
		postUrl += "accessToken=" + WWW.EscapeURL (mAccessToken);
		postUrl += "&goodsname=" + productName;
		postUrl += "&playerID=" + PublicHolder.Instance.GlobalData.myId.ToString ();
		postUrl += "&channel=" + ChannelName;
		postUrl += "&platform=" + PublishChannelHandler.Singleton.PlatfromName;
		postUrl += "&unum=0";
		// Free-text fields are base64-encoded and then URL-escaped. Names, ids and prices are
		// appended as they are.
		postUrl += "&username=" + WWW.EscapeURL (IChannel.EncodeToBase64 (UserNameWithAddOn));
		postUrl += "&aid=" + mAID;
		postUrl += "&userip=255.255.255.255";
		postUrl += "&devname=" + WWW.EscapeURL (IChannel.EncodeToBase64 (SystemInfo.deviceModel));
		postUrl += "&goodscount=1";
		postUrl += "&goodsdescrp=" + WWW.EscapeURL (IChannel.EncodeToBase64 (srcOrder.GoodsDescrp));
		postUrl += "&goodsprice=" + srcOrder.GoodsPrice;
		postUrl += "&app_channel=" + PublicHolder.Instance.GlobalData.GetAppChannel ().ToString ();
		// Uses the same SMSProductId test as onSuccessRetrieveGoods, so the operator type goes
		// only with products that were registered with SMS ids.
		if (SMSProductId.ContainsKey (productName)) {
			postUrl += "&smsPayChannel=" + PlatformInvoker.AndroidInvoker.getIMsiType ();
		}
		postUrl += "&associatePackageCode=" + packageCode.ToString ();
		postUrl += "&udid=" + PublishChannelHandler.Singleton.dev_udid;

        string etc=ExtraDataForDoTrade(productName);
        if (!string.IsNullOrEmpty(etc))
        {
            PublicHolder.Instance.GlobalData.Logger("wo_app etc: " + etc, false);
            // URL escaping after base64 is needed because base64 output can contain '+', '/' and
            // '=', which have meaning in a query string.
            etc = IChannel.EncodeToBase64(etc);
            PublicHolder.Instance.GlobalData.Logger("wo_app etc base64: " + etc, false);
            postUrl +="&etc="+WWW.EscapeURL(etc);
        }

		WWW www = new WWW (postUrl);
		// Suspends the coroutine until the request finishes or fails.
		yield return www;
		if (!string.IsNullOrEmpty (www.error)) {
			PublicHolder.Instance.GlobalData.Logger ("Error: " + www.error, false);
			PublishChannelHandler.Singleton.FirePayNativeCallBackEvent (CCChannelPayStatus.PayStatus_NetworkError,
			                                                            "网络异常，无法连接到支付服务器.");
			// Clearing the order leaves no pending trade.
			mCurrentOrder = null;
		} else {
			JSONNode N = JSON.Parse (www.text);
			PublicHolder.Instance.GlobalData.Logger ("response from server where order id is: " + www.text, false);
			
			// The result is compared as a string: "0" means success, 401, 402 and 403 have their
			// own messages, and anything else gets a generic one. Every failure uses
			// PayStatus_NetworkError, so listeners can tell failures apart only by the message
			// text.
			string resultCode = (string)N ["result"];
			if (resultCode != "0") {
				PublicHolder.Instance.GlobalData.Logger ("Response error code: " + resultCode, false);
				if (resultCode == "401") {
					PublishChannelHandler.Singleton.FirePayNativeCallBackEvent (CCChannelPayStatus.PayStatus_NetworkError,
					                                                            "支付请求失败，请联系客服.");
				} else if (resultCode == "402") {
					PublishChannelHandler.Singleton.FirePayNativeCallBackEvent (CCChannelPayStatus.PayStatus_NetworkError,
					                                                            "没有此商品，请尝试重新登录.");
				} else if (resultCode == "403") {
					PublishChannelHandler.Singleton.FirePayNativeCallBackEvent (CCChannelPayStatus.PayStatus_NetworkError,
					                                                       "您的充值操作太频繁，系统正在处理，请稍后再试.");
				} else {
					PublishChannelHandler.Singleton.FirePayNativeCallBackEvent (CCChannelPayStatus.PayStatus_NetworkError,
					                                                            "网络异常，解析订单失败.");
				}
				mCurrentOrder = null;
			} else {
				string tradeID = (string)N ["trade_id"];
				// Records the server-issued trade id both as LastTradeOrderId and as the GUID of
				// the new order.
				LastTradeOrderId = tradeID;
				//resolve order ID
				mCurrentOrder = new ChannelOrderInfo ();
				mCurrentOrder.TradingState = TradingState.Trading_Paying;
				mCurrentOrder.OrderGUID = tradeID;

				PublicHolder.Instance.GlobalData.Logger ("ChannelWithSMS StartTrading...", false);
				PublicHolder.Instance.GlobalData.Logger ("productName: " + productName + ", orderid: " + mCurrentOrder.OrderGUID, false);
				// Hands the product and the server trade id to the native side as the order to
				// pay. The third argument is always empty here.
				PlatformInvoker.AndroidInvoker.ntCheckOrder (productName, mCurrentOrder.OrderGUID, string.Empty);
				PublicHolder.Instance.GlobalData.Logger ("pay with sms operator: " + PlatformInvoker.AndroidInvoker.getIMsiType (), false);
			}
		}
	}

    public override void onSuccessRetrieveGoods()
    {
        int index = 1;
        foreach (var pair in mGoodsFromServer)
        {
            string descrp = pair.Value.GoodsDescrp;
			if(mChannelType==PublishChannelTypes.Channel_Oppo){
				// Oppo channels get an "x " prefix on the registered description only. The stored
				// goods data is left unchanged.
				descrp="x "+descrp;
			}
			// SMS products are registered with three extra ids, picked from their SMSProductId
			// entry by tag. Other products are registered with price and ratio only.
			if (SMSProductId.ContainsKey (pair.Key)) {
				PlatformInvoker.AndroidInvoker.regProduct (pair.Key, 
				                                           descrp,
				                                           pair.Value.GoodsPriceValue, 
				                                           pair.Value.RatioValue,
				                                           SMSProductId [pair.Key] [mSMS_TAG_MM_10086],
				                                           SMSProductId [pair.Key] [mSMS_TAG_Play_Telecom],
				                                           SMSProductId [pair.Key] [mSMS_TAG_Wo_App]);
			} else {
				PlatformInvoker.AndroidInvoker.regProduct (pair.Key, 
				                                           descrp,
				                                           pair.Value.GoodsPriceValue, 
				                                           pair.Value.RatioValue);
			}

            index++;
        }
    }
}
