/*
 * Connects the game to Android publishing SDKs. It forwards login, logout, product registration,
 * order checks, exit and property calls to a Java plugin object held by PublishChannelHandler, and
 * turns the plugin's callbacks back into player state and events. Init must run first: it names
 * the saved-token keys after the channel and creates the SdkU3dCallbackMessage object that is
 * registered as the plugin's callback module. After a native login, onLoginDone reads UIN and
 * SESSION back from the plugin and routes them to the handler or to SetLoginInfo. SDK login
 * messages are decoded by ParseSauthMessage or ParseOauthMessage, and both branch on mChannelType.
 * Payment runs from Pay through the doTrade coroutine and a native order check to onOrderCheck and
 * CheckPayStatus, with mCurrentOrder carrying the order between these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SimpleJSON;

using System.Xml;
using Util;


/// <summary>
/// One class serves every channel type named in its switches, and mChannelType picks the behaviour
/// at run time rather than a subclass. It calls StartCoroutine and uses transform, so through
/// IChannel it is a Unity component and must live on a GameObject.
/// </summary>
public class ChannelOther : IChannel ,IChannelAndroidCallbackPlugin
{

    public ChannelOther() : base()
    {      
    }

    #region method

    // called by SdkU3dCallbackMessage
    protected SdkU3dCallbackMessage mCallbacker;
    #region Method implement of IChannel class

    /// <summary>
    /// Init environment this channel SDK needed.
    /// like afdev channel, system needed some java API calls.
    /// </summary>
    public override void Init()
    {
        //critical data
        mAppID      = "YOUR_APP_ID";
        mAppKey     = "YOUR_APP_KEY";
        mAppSecret  = "YOUR_APP_SECRET";

        // Outside the editor, each static key name gets the enum name of mChannelType appended.
        // For example, with Channel_Oppo the access token key becomes AcessTokenChannel_Oppo. In
        // the editor the IChannel values are kept. mChannelType must therefore be set before Init
        // runs.
        if (!Application.isEditor) {
            IChannel.AccessTokenKey = "AcessToken" + NamePostFix;
            IChannel.RefreshTokenKey = "RefreshToken" + NamePostFix;
            IChannel.AIDKey = "AID" + NamePostFix;
            IChannel.SNKey = "SN" + NamePostFix;
            IChannel.GasUserNameKey = "GASUserName" + NamePostFix;
        }
        // The implicit bool test on a Unity object also treats a destroyed callbacker as missing,
        // so it is recreated. The new GameObject is parented under this channel and is named with
        // the same string passed to setCallbackModule below.
        if (!mCallbacker) {
            GameObject msg = new GameObject("SdkU3dCallbackMessage");
            mCallbacker = msg.AddComponent<SdkU3dCallbackMessage>();
            msg.transform.parent = this.transform;
        }

        // This needs PublishChannelHandler.Singleton.AnrdoidPlguinInstance to exist already, as
        // every native wrapper in this class does. The back-reference on the callbacker is set
        // before isInit marks the channel ready.
        setCallbackModule("SdkU3dCallbackMessage");
        mCallbacker.channel = this;
        isInit = true;
        
    }
    
    /// <summary>
    /// Registers each goods entry from the server with the native SDK through regProduct, in the
    /// dictionary's enumeration order. Most channels register under the dictionary key, with the
    /// goods description as the name. Channel_Oppo prefixes that name with "x ". Channel_Lenovo
    /// instead registers under the id mapped in pidLenovomaps. Example for Channel_Lenovo with
    /// entries gouyu60, an unmapped name and gouyu320: the OrderIDs become 1, 2 and 3, and only the
    /// first and third are registered.
    /// </summary>
    public override void onSuccessRetrieveGoods()
    {
        int index = 1;
        foreach (KeyValuePair<string, ChannelOrderInfo> product in mGoodsFromServer)
        {
            string pName = product.Value.GoodsDescrp;
            if (mChannelType == PublishChannelTypes.Channel_Oppo)
            {
                pName = "x " + pName;
            }
            
            if (mChannelType == PublishChannelTypes.Channel_Lenovo)
            {
                // OrderID is written before the id lookup, so an unmapped entry still receives its
                // index. doTrade later copies this OrderID into mCurrentOrder.
                product.Value.OrderID = index.ToString();
                string productId = string.Empty;
                if (pidLenovomaps.TryGetValue(product.Value.GoodsName, out productId))
                {
                    regProduct(productId, product.Value.GoodsName, product.Value.GoodsPriceValue,product.Value.RatioValue);
                }
                else
                {
                    // A goods name with no Lenovo product id is skipped. Later items are still
                    // registered, and the index still advances.
                    index++;
                    continue;
                }
            }
            else
            {
                regProduct(product.Key, pName, product.Value.GoodsPriceValue,product.Value.RatioValue);
            }
            index++;
        }
    }
    /// <summary>
    /// Returns the enum member name of mChannelType, for example Channel_Vivo. Enum.GetName gives
    /// null for a value that is not a defined member, and string concatenation in Init then adds
    /// nothing.
    /// </summary>
    public string NamePostFix
    {
        get
        {
            return Enum.GetName(typeof(PublishChannelTypes), mChannelType);
        }
    }
    /// <summary>
    /// Start recharge progress of this SDK based on p_product name.
    /// </summary>
    /// <param name="productName"> product name is negotitate with server </param>
    /// <param name="packageCode">package code is negotitate with server </param>
    public override void Pay(string productName, ulong packageCode)
    {
        #region checkGoodsStaff
        // An unknown name fires PayStatus_PayFail and clears mCurrentOrder, so doTrade can index
        // the dictionary directly. The name must be a key of mGoodsFromServer, not a mapped native
        // product id.
        if (!mGoodsFromServer.ContainsKey(productName))
        {
            PublishChannelHandler.Singleton.FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_PayFail, "没有此道具.");
            mCurrentOrder = null;
            return;
        }

        #endregion

        // Pay returns before any network result, because the outcome is reported later through the
        // pay callback events fired by doTrade and onOrderCheck.
        StartCoroutine(doTrade(productName, packageCode));
    }

    /// <summary>
    /// Asks the pay server to create a trade. On success it builds mCurrentOrder and starts the
    /// native checkout. Success means the JSON field result equals the string 0, and trade_serialid
    /// and trade_id are then taken from the reply.
    /// </summary>
    protected virtual IEnumerator doTrade(string productName,ulong packageCode)
    {
        // Pay has just checked that this key exists, so the indexer is expected to find it.
        ChannelOrderInfo srcOrder = mGoodsFromServer[productName];

        // The base URL already ends with a question mark, so the first parameter needs no
        // ampersand before it.
        string postUrl = PublishChannelHandler.Singleton.PayServerUrl + "/tradeRequest?";
        postUrl = postUrl + "accessToken=" + WWW.EscapeURL(mAccessToken);
        // goodsname carries the same name the caller passed to Pay, even for Channel_Lenovo, whose
        // native id is only used later in the checkout call.
        postUrl = postUrl + "&goodsname=" + productName;
        postUrl = postUrl + "&playerID=" + PublicHolder.Instance.GlobalData.myId.ToString();
        postUrl = postUrl + "&channel=" + ChannelName;
        postUrl = postUrl + "&platform=" + PublishChannelHandler.Singleton.PlatfromName;
        postUrl = postUrl + "&unum=0";
        // Username, device model and goods description are Base64 encoded and URL-escaped, as is
        // the access token. All other values are appended as they are.
        postUrl = postUrl + "&username=" + WWW.EscapeURL(IChannel.EncodeToBase64(UserNameWithAddOn));
        postUrl = postUrl + "&aid=" + mAID;
        // userip, unum and goodscount are fixed constants sent with every trade request.
        postUrl = postUrl + "&userip=255.255.255.255";
        postUrl = postUrl + "&devname=" + WWW.EscapeURL(IChannel.EncodeToBase64(SystemInfo.deviceModel));
        postUrl = postUrl + "&goodscount=1";
        // The query uses the GoodsPrice field as stored, while regProduct sends GoodsPriceValue.
        // Both come from the same server entry.
        postUrl = postUrl + "&goodsprice=" + srcOrder.GoodsPrice;
        postUrl = postUrl + "&goodsdescrp=" + WWW.EscapeURL(IChannel.EncodeToBase64(srcOrder.GoodsDescrp));
        postUrl = postUrl + "&app_channel=" + PublicHolder.Instance.GlobalData.GetAppChannel();
        postUrl = postUrl + "&associatePackageCode=" + packageCode;
        postUrl = postUrl + "&udid=" + PublishChannelHandler.Singleton.dev_udid;

        // A WWW built from a URL alone issues a GET. Yielding it suspends the coroutine until the
        // response or an error arrives.
        WWW www = new WWW(postUrl);
        yield return www;
        // A transport error fires PayStatus_NetworkError and clears mCurrentOrder. No retry
        // follows.
        if (!string.IsNullOrEmpty(www.error))
        {
            PublicHolder.Instance.GlobalData.Logger("Error: " + www.error);
            PublishChannelHandler.Singleton.FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_NetworkError, "网络异常，无法连接到支付服务器.");
            mCurrentOrder = null;              
        }
        else
        {
            #region analyse url result
            // The full reply is logged before its result code is examined.
            JSONNode orderResult = JSON.Parse(www.text);
            PublicHolder.Instance.GlobalData.Logger("response from server where order id is: " + www.text);
            // The result is compared as a string. The value 0 means the trade was created, while
            // 401, 402 and 403 each get their own message. Any other value, including an absent
            // field, gets the generic parse-failure message. Every failure path reports
            // PayStatus_NetworkError and clears mCurrentOrder.
            string resultCode = (string)orderResult["result"];
            if (resultCode != "0")//交易申请失败
            {
                PublicHolder.Instance.GlobalData.Logger("Response error code: " + resultCode);
                if (resultCode == "401")
                {
                    PublishChannelHandler.Singleton.FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_NetworkError, "参数错误.");
                }
                else if (resultCode == "402")
                {
                    PublishChannelHandler.Singleton.FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_NetworkError, "没有此商品，请尝试重新登录.");
                }
                else if (resultCode == "403")
                {
                    PublishChannelHandler.Singleton.FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_NetworkError, "您的充值操作太频繁，系统正在处理，请稍后再试.");
                }
                else
                {
                    PublishChannelHandler.Singleton.FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_NetworkError, "网络异常，解析订单失败.");
                }
                mCurrentOrder = null;
            }
            else
            {
                string serialID = (string)orderResult["trade_serialid"];
                string tradeID = (string)orderResult["trade_id"];
                string payUrl = (string)orderResult["pay_url"];
                // The new order replaces any earlier mCurrentOrder. It keeps state Trading_Paying,
                // the server serial id, the trade id as OrderGUID and the OrderID assigned at
                // registration. CheckPayStatus and order validation later rely on this object, and
                // LastTradeOrderId also keeps the trade id.
                mCurrentOrder = new ChannelOrderInfo();
                mCurrentOrder.TradingState = TradingState.Trading_Paying;
                mCurrentOrder.SerialID = serialID;
                mCurrentOrder.OrderGUID = tradeID;
                mCurrentOrder.OrderID = srcOrder.OrderID;
                LastTradeOrderId = tradeID;                
                PublicHolder.Instance.GlobalData.Logger("StartTrading...");
                #region initate
                // The native checkout differs by channel. Channel_Lenovo passes the mapped product
                // id, the trade id and the goods name as the extra value, and sends nothing if the
                // name is unmapped. Channel_Vivo needs the server's trade_etc and passes the goods
                // name as both pid and description. All other channels pass the goods name with an
                // empty extra value.
                if (mChannelType == PublishChannelTypes.Channel_Lenovo)
                {
                    string productId = string.Empty;
                    if (pidLenovomaps.TryGetValue(productName, out productId))
                    {
                        ntCheckOrder(productId, mCurrentOrder.OrderGUID, productName);
                    }
                }
                else if (mChannelType == PublishChannelTypes.Channel_Vivo)            {
                    string tradeEtc = (string)orderResult["trade_etc"];
                    // Without trade_etc, a Channel_Vivo order is dropped with
                    // PayStatus_GenTradeFail before any native call.
                    if (string.IsNullOrEmpty(tradeEtc))
                    {
                        PublishChannelHandler.Singleton.FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_GenTradeFail, "订单异常.");
                        mCurrentOrder = null;
                    } else {

                        ntCheckOrderVivo(productName, mCurrentOrder.OrderGUID, tradeEtc, productName);
                    }
                } else {
                        
                    ntCheckOrder(productName, mCurrentOrder.OrderGUID, string.Empty);              
                }
                #endregion

            }
            #endregion

        }

    }
    
    /// <summary>
    /// Set login infomation from sub platform retrieved account.
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="session"></param>
    public virtual bool SetLoginInfo(string uid, string session)
    {
        
        
        // An empty session or the literal not_login counts as a failed native login. The failure
        // is reported and no player fields change. Because only == is used here, a null session
        // does not take this branch.
        if (session == string.Empty || session == "not_login")
        {
            PublishChannelHandler.Singleton.FireLoginProgressCallBack(CCChannelLoginStatus.Status_Failed, "登录失败.");
            return false;
        }

        // uid becomes the ID, the display name and mGasUserName, and session becomes mAccessToken.
        // Token validation starts only after these assignments, and mIsLoggin is set to true
        // without waiting for its result.
        mPlayerInfo.ID      = uid;
        mPlayerInfo.Name    = uid;
        mGasUserName        = uid;
        mAccessToken        = session;

        PublishChannelHandler.Singleton.StartValidateAccessTokenUsingOauthCodeGAS();
        PublicHolder.Instance.mIsLoggin = true;
        return true;

    }
    /// <summary>
    /// On this login path, Retrived is set only when GAS authentication succeeds. The two parse
    /// methods set it themselves.
    /// </summary>
    public override void OnGASAuthSuccess()
    {
        mPlayerInfo.Retrived = true;
    }

    /// <summary>
    /// Check whether or not the tokens saved is in fit with this sdk.
    /// </summary>
    public override bool CheckLocalTokens()
    {
        // Returns true only when no access token is held and the global login flag is already set.
        // Any stored token, or a state that is not logged in, gives false. A null mAccessToken
        // also gives false, since it is compared to empty with ==.
        if (mAccessToken == string.Empty && PublicHolder.Instance.mIsLoggin)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Check whether or not the paying operation is successful.
    /// argument payStatus is result read from target SDK(native).
    /// </summary>
    /// <param name="payStatus">Paying status.</param>
    public void CheckPayStatus(string payStatus,string orderId)
    {
        // An empty or null order id fires PayStatus_PayFail and returns without touching
        // mCurrentOrder.
        if (string.IsNullOrEmpty(orderId))
        {
            PublishChannelHandler.Singleton.FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_PayFail, "订单游戏服支付失败");
            return;
        }

        // mCurrentOrder must be non-null here, which means doTrade must have created the order
        // first. The id reported by the native check replaces the server serial id before order
        // validation starts.
        mCurrentOrder.SerialID = orderId;
        PublishChannelHandler.Singleton.StartValidateOrder();
    }
    #endregion

    #region old code

    /// <summary>
    /// Is this Current platform support SDK ?
    /// Do not confuse with IsLoginSdkSupport/IsPaySdkSupport
    /// </summary>
    public override bool IsSDKSupport()
    {
        // Reports SDK support for every channel type handled by this class.
        return true;
    }

    /// <summary>
    /// Parse a authorized message lead to get access token/refresh token/etc..., which provided by this actual sdk platform(afdev/35/uc...).
    /// This API will call platform's native API based on derived class's judgement.
    /// </summary>
    /// <param name="message">A message of platform access to login authentication from this actual platform, will called when Authorization succeed.</param>
    public override void ParseSauthMessage(string message)
    {
        // The message arrives as Base64 text. Once decoded, it is JSON for most channels and XML
        // for Channel_Lenovo. Each branch fills mAccessToken, mRefreshToken and mPlayerInfo from
        // that channel's own field names. A channel type without a case leaves these unchanged,
        // yet Retrived is still set and the settings are still saved after the switch.
        message = IChannel.DecodeBase64(message);
        PublicHolder.Instance.GlobalData.Logger("ParseSauthMessage received.");
 
        // Every branch is chosen by mChannelType, so the channel type must be set before any login
        // message is parsed.
        switch (mChannelType)
        {
        case PublishChannelTypes.Channel_360:
            {

                #region 360 token
                // The 360 token and user values are nested objects. Each is serialized with
                // ToString and parsed again before fields are read. The id and access token are
                // also pushed to the plugin as UIN and SESSION, which onLoginDone reads back
                // through getPropStr.
                JSONNode n360 = JSON.Parse(message);
                string msgToken = n360["token"].ToString();
                JSONNode nToken = JSON.Parse(msgToken);
                mAccessToken = nToken["access_token"].Value;
                mRefreshToken = nToken["refresh_token"].Value;
                string userMsg = n360["user"].ToString();
                JSONNode nUser = JSON.Parse(userMsg);
                string id = nUser["id"].Value;
                string name = nUser["name"].Value;
                string iconUrl = nUser["avatar"].Value;
                mPlayerInfo.Name = name;
                mPlayerInfo.ID = id;
                mPlayerInfo.IconUrl = iconUrl;
                setPropStr("UIN", id);
                setPropStr("SESSION", mAccessToken);
                // 可选，设置充值结果通知中心回调地址。
                setPropStr("PAY_CB_URL", "http://pay-notify.example/pay360_notify");
                #endregion

            }
                break;
        // Channel_91 has an empty case, so its tokens and player fields keep their earlier values.
        case PublishChannelTypes.Channel_91:
            {
            }
            break;
        case PublishChannelTypes.Channel_Oppo:
            {
                #region oppo
                // Both tokens are cleared. The name falls back from username to name to the
                // literal Unknow, so this branch never stores an empty name.
                JSONNode ARootoppo = JSON.Parse(message);
                mAccessToken = string.Empty;
                mRefreshToken = string.Empty;
                string ssoid = ARootoppo["ssoid"].Value;
                string name = ARootoppo["username"].Value;
                if (string.IsNullOrEmpty(name))
                {
                    name = ARootoppo["name"].Value;
                }
                if (string.IsNullOrEmpty(name))
                {
                    name = "Unknow";
                }
                mPlayerInfo.Name = name;
                mPlayerInfo.ID = ssoid;
                #endregion
            }
            break;
        case PublishChannelTypes.Channel_Dangle:
            {
                #region dangle
                JSONNode ARootdangle = JSON.Parse(message);
                mAccessToken = ARootdangle["token"].Value;
                mRefreshToken = string.Empty;
                string ssoid = ARootdangle["memberId"].Value;
                string name = ARootdangle["nickname"].Value;
                string iconUrl = ARootdangle["avatar_url"].Value;             
                if (string.IsNullOrEmpty(name))
                {
                    name = ARootdangle["username"].Value;
                }
                if (string.IsNullOrEmpty(name))
                {
                    name = "Unknow";
                }
                // The SDK token is kept as mAccessToken. The player ID is overwritten only when
                // memberId is non-empty, so an earlier ID survives a reply that lacks it.
                if (!string.IsNullOrEmpty(ssoid))
                {
                    mPlayerInfo.ID = ssoid;
                }
                mPlayerInfo.Name = name;
                mPlayerInfo.IconUrl = iconUrl;
                #endregion
            }
            break;
        case PublishChannelTypes.Channel_UC:
            {
                #region uc
                JSONNode ARootUC = JSON.Parse(message);
                mAccessToken = string.Empty;
                mRefreshToken = string.Empty;
                // The account id is read from accountId in the nested data object. The Channel_UC
                // branch of ParseOauthMessage reads ucid instead.
                string ucdata = ARootUC["data"].ToString();
                JSONNode UCNode = JSON.Parse(ucdata);
                string ucid = UCNode["accountId"].Value;
                string name = UCNode["nickName"].Value;
                mPlayerInfo.Name = name;
                mPlayerInfo.ID = ucid;
                #endregion
            }
            break;
        case PublishChannelTypes.Channel_Lenovo:
            {
                #region lenovo
                // Setting XmlResolver to null keeps the loader from fetching external resources
                // named in the document. The paths are absolute, so the root element must be
                // IdentityInfo. A missing AccountID, Username or DeviceID node makes
                // SelectSingleNode return null, and reading InnerText then throws.
                XmlDocument docXML = new XmlDocument();
                docXML.XmlResolver = null;
                docXML.LoadXml(message);
                XmlElement root = docXML.DocumentElement;
                XmlNode eIdentityInfo = root.SelectSingleNode("/IdentityInfo");
                string accountId = root.SelectSingleNode("/IdentityInfo/AccountID").InnerText;
                string username = root.SelectSingleNode("/IdentityInfo/Username").InnerText;
                string DeviceId = root.SelectSingleNode("/IdentityInfo/DeviceID").InnerText;
                mAccessToken = string.Empty;
                mRefreshToken = string.Empty;
                mPlayerInfo.Name = username;
                mPlayerInfo.ID = accountId;
                #endregion
            }
            break;
        case PublishChannelTypes.Channel_Vivo:
            {
                #region vivo oauthcode 即 accesstoken
                // Both tokens are cleared. uid becomes the ID and the email field becomes the
                // display name.
                mAccessToken = string.Empty;
                mRefreshToken = string.Empty;
                JSONNode ARoot = JSON.Parse(message);
                string userId = ARoot["uid"].Value;
                string userName = ARoot["email"].Value;
                mPlayerInfo.Name = userName;
                mPlayerInfo.ID = userId;
                #endregion
            }
            break;
        case PublishChannelTypes.Channel_Huawei:
            {
                #region 华为登陆结果
                mAccessToken = string.Empty;
                mRefreshToken = string.Empty;
                JSONNode ARoot = JSON.Parse(message);
                string userId = ARoot["userID"].Value;
                string userName = ARoot["userName"].Value;
                mPlayerInfo.Name = userName;

                mPlayerInfo.ID = userId;
                #endregion
            }
            break;
        // Channel_Meizu_sdk and Channel_Meizu_self share this branch, which reads userid and
        // username from the nested data object. Channel_Meizu_37 reads uid and disname instead.
        case PublishChannelTypes.Channel_Meizu_sdk:
        case PublishChannelTypes.Channel_Meizu_self:
            {
                #region 魅族token

                mAccessToken = string.Empty;
                mRefreshToken = string.Empty;
                JSONNode ARoot = JSON.Parse(message);
                string nUser = ARoot["data"].ToString();
                JSONNode nUserEdit = JSON.Parse(nUser);
                string userId = nUserEdit["userid"].Value;
                string userName         = nUserEdit["username"].Value;
                mPlayerInfo.Name = userName;
                mPlayerInfo.ID = userId;
                #endregion
            }
            break;
            case PublishChannelTypes.Channel_Meizu_37:
            {
                #region 新魅族token
                mAccessToken = string.Empty;
                mRefreshToken = string.Empty;
                JSONNode ARoot = JSON.Parse(message);
                string nUser = ARoot["data"].ToString();
                JSONNode nUserEdit = JSON.Parse(nUser);
                string userId = nUserEdit["uid"].Value;
                string userName = nUserEdit["disname"].Value;
                mPlayerInfo.Name = userName;
                mPlayerInfo.ID = userId;
                #endregion
            }
            break;
        }
        // This is reached for every channel type, including those with no case, and
        // SerializeLocalSettings then saves the resulting state.
        mPlayerInfo.Retrived = true;

        SerializeLocalSettings();
    }

    /// <summary>
    /// Parse oauth token get from sub platform login interface.
    /// </summary>
    /// <param name="message">mesage from subplatform OAuth when logined success(Like UC donghai and so on)</param>
	public override void ParseOauthMessage(string message)
	{
        // Uses the same decode-and-branch scheme as ParseSauthMessage, but the decoded text is
        // parsed as JSON once up front into ARoot, which the JSON branches share. The
        // Channel_Lenovo branch parses the same text again as XML.
        message = IChannel.DecodeBase64(message);
        PublicHolder.Instance.GlobalData.Logger("ParseOauthMessage received.");

        #region parse json
        //Construct a temp JSON parsed object 
        JSONNode ARoot = JSON.Parse(message);
        
        #endregion

        switch (mChannelType)
        {
        case PublishChannelTypes.Channel_360:
            {
                #region 360 token
                JSONNode n360 = ARoot;
                string msgToken = n360["token"].ToString();
                JSONNode nToken = JSON.Parse(msgToken);
                mAccessToken = nToken["access_token"].Value;
                mRefreshToken = nToken["refresh_token"].Value;
                string userMsg = n360["user"].ToString();
                JSONNode nUser = JSON.Parse(userMsg);
                string id = nUser["id"].Value;
                string name = nUser["name"].Value;
                string iconUrl = nUser["avatar"].Value;
                mPlayerInfo.Name = name;
                mPlayerInfo.ID = id;
                mPlayerInfo.IconUrl = iconUrl;
                setPropStr("UIN", id);
                setPropStr("SESSION", mAccessToken);
                // 可选，设置充值结果通知中心回调地址。
                setPropStr("PAY_CB_URL", "http://pay-notify.example/pay360_notify");
                #endregion
            }
                break;
            // Channel_Duoku, Channel_Wandoujia, Channel_Xiaomi, Channel_91, Channel_Yixin,
            // Channel_Egame and Channel_Meizu have empty cases. They leave tokens and player
            // fields untouched but still reach Retrived and SerializeLocalSettings below.
            case PublishChannelTypes.Channel_Duoku:
            {
                break;
             
            }
        case PublishChannelTypes.Channel_Wandoujia:
            {
            }
            break;
        case PublishChannelTypes.Channel_Xiaomi:
            {
  
            }
            break;
        case PublishChannelTypes.Channel_91:
            {
            }
            break;
        case PublishChannelTypes.Channel_Yixin:
            {
  
            }
            break;
        case PublishChannelTypes.Channel_Oppo:
            {
                #region oppo
                JSONNode ARootoppo = ARoot;
                // Here the user object is nested under BriefUser and supplies id and
                // profilePictureUrl, while ParseSauthMessage reads ssoid for the same channel. The
                // same username, name, Unknow fallback applies.
                string  oppodata = ARootoppo["BriefUser"].ToString();
                JSONNode  OppoNode = JSON.Parse(oppodata);
                mAccessToken = string.Empty;
                mRefreshToken = string.Empty;
                string oppoid = OppoNode["id"].Value;
                string name = OppoNode["username"].Value;
                string iconUrl = OppoNode["profilePictureUrl"].Value;
                if (string.IsNullOrEmpty(name))
                {
                    name = OppoNode["name"].Value;
                }
                if (string.IsNullOrEmpty(name))
                {
                    name = "Unknow";
                }
                mPlayerInfo.Name = name;
                mPlayerInfo.ID = oppoid;
                mPlayerInfo.IconUrl = iconUrl;
                #endregion
            }
            break;
        case PublishChannelTypes.Channel_Dangle:
            {
                #region dangle
                // Follows the same rules as the Channel_Dangle branch of ParseSauthMessage,
                // reading straight from ARoot: the token is kept and the ID is only replaced when
                // memberId is non-empty.
                mAccessToken = ARoot["token"].Value;
                mRefreshToken = string.Empty;
                string ssoid = ARoot["memberId"].Value;
                string name = ARoot["nickname"].Value;
                string iconUrl = ARoot["avatar_url"].Value;
                if (string.IsNullOrEmpty(name))
                {
                    name = ARoot["username"].Value;
                }
                if (string.IsNullOrEmpty(name))
                {
                    name = "Unknow";
                }
                if (!string.IsNullOrEmpty(ssoid))
                {
                    mPlayerInfo.ID = ssoid;
                }
                mPlayerInfo.Name = name;
                mPlayerInfo.IconUrl = iconUrl;
                #endregion
            }
            break;
        case PublishChannelTypes.Channel_Egame:
            {
            }
            break;
        case PublishChannelTypes.Channel_Lenovo:
            {
                #region lenovo
                XmlDocument docXML = new XmlDocument();
                docXML.XmlResolver = null;
                docXML.LoadXml(message);
                XmlElement root = docXML.DocumentElement;
                XmlNode eIdentityInfo = root.SelectSingleNode("/IdentityInfo");
                string accountId = root.SelectSingleNode("/IdentityInfo/AccountID").InnerText;
                string username = root.SelectSingleNode("/IdentityInfo/Username").InnerText;
                string DeviceId = root.SelectSingleNode("/IdentityInfo/DeviceID").InnerText;
                mAccessToken = string.Empty;
                mRefreshToken = string.Empty;
                mPlayerInfo.Name = username;
                mPlayerInfo.ID = accountId;
                #endregion
            }
            break;
        case PublishChannelTypes.Channel_Meizu:
            {
                
            }
            break;
        case PublishChannelTypes.Channel_Vivo:
            {
                #region vivo oauthcode 即 accesstoken
                mAccessToken = string.Empty;
                mRefreshToken = string.Empty;
                string userId = ARoot["uid"].Value  ;
                string userName = ARoot["email"].Value;

                mPlayerInfo.Name = userName;
                mPlayerInfo.ID = userId;
                #endregion
            }
            break;
        case PublishChannelTypes.Channel_Huawei:
            {
                #region 华为登陆结果
                mAccessToken = string.Empty;
                mRefreshToken = string.Empty;

                string userId = ARoot["userID"].Value;
                string userName = ARoot["userName"].Value;
                mPlayerInfo.Name = userName;
                mPlayerInfo.ID = userId;
                #endregion
            }
            break;
        case PublishChannelTypes.Channel_UC:
            {
                #region uc
                mAccessToken = string.Empty;
                mRefreshToken = string.Empty;
                string ucdata = ARoot["data"].ToString();
                JSONNode UCNode = JSON.Parse(ucdata);
                // The ID comes from ucid inside the nested data object, and both tokens were
                // cleared above.
                string ucid = UCNode["ucid"].Value;
                string name = UCNode["nickName"].Value;
                mPlayerInfo.Name = name;
                mPlayerInfo.ID = ucid;
                #endregion
            }
            break;
        }
        // Set whichever branch ran, before the local settings are saved.
        mPlayerInfo.Retrived = true;
        SerializeLocalSettings();
	}
	
    /// <summary>
    /// Support login directly without begin from launch scene.
    /// </summary>
    public override bool WillLoginDirectly()
	{
        return true;
	}

    /// <summary>
    /// Start login progress using actually SDK.
    /// </summary>
	public override void Login()
	{
        // VivoReloggin is a PlayerPrefs integer that defaults to 0. For Channel_Vivo with the flag
        // at 1, Login calls ntLogout instead of ntLogin, and onLoginDone later resets the flag to
        // 0. Every other channel, or the flag at 0, starts the native login directly.
        bool isReloggin = PlayerPrefs.GetInt("VivoReloggin", 0) == 1;
        PublicHolder.Instance.GlobalData.Logger("IsReLoggin:::::::::::" + isReloggin);
        if (mChannelType == PublishChannelTypes.Channel_Vivo && isReloggin != false)
        {
            ntLogout();
        }
        else
        {
            ntLogin();
        }
        
    }
    
    /// <summary>
    /// Logout this account in the actually SDK, and clear the locally saved account details.
    /// </summary>
	public override void Logout()
	{
        // The native logout is requested before the local settings are cleared.
        ntLogout();
        ClearLocalSettings();
	}
    #endregion



    #region native api support(java call)

    /// <summary>
    /// This and the following wrappers each call one named method on
    /// PublishChannelHandler.Singleton.AnrdoidPlguinInstance and do nothing else, so each method
    /// name and argument list must match the plugin's.
    /// </summary>
    public virtual void ntLogin()
    {
        PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoLogin");
    }
    /// <summary>
    /// Regist a product to target channelzz
    /// </summary>
    /// <param name="pId">id</param>
    /// <param name="pName">name</param>
    /// <param name="pPrice">price</param>
    public virtual void regProduct(string pId, string pName, float pPrice,int eRatio)
    {
        // Arguments go in the order id, name, price and ratio, with the price as a float and the
        // ratio as an int.
        PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("RegistProduct", new object[] { pId, pName, pPrice, eRatio });
    }
    public virtual void ntCheckOrder(string pid, string orderId,string orderEtc)
    {
        // ntCheckOrder sends three values to DoCheckOrder, and ntCheckOrderVivo sends four to the
        // same method name. The plugin therefore has to accept both argument counts.
        PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoCheckOrder", new object[]{ pid, orderId, orderEtc});
    }

    public virtual void ntCheckOrderVivo(string pid, string orderId, string orderEtc, string orderDesc)
    {
        PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoCheckOrder", new object[]{ pid, orderId, orderEtc, orderDesc});
    }

    public virtual void setDebugMode(bool v)
    {
        PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("SetDebugMode", v);
    }

    public virtual void ntLogout()
    {
        PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoLogout");
    }

    /// <summary>
    /// Channel_360, Channel_Oppo, Channel_Lenovo and Channel_UC open the SDK's own exit view
    /// through a static getInst on a Java class. Channel_Vivo calls DoExit on the plugin, and every
    /// other channel quits the application at once. The using blocks dispose the Java references
    /// after the call.
    /// </summary>
    public override void exit()
    {
        switch (ChannelType)
        {
            case PublishChannelTypes.Channel_360:
            case PublishChannelTypes.Channel_Oppo:
            case PublishChannelTypes.Channel_Lenovo:
            case PublishChannelTypes.Channel_UC:
                {
                    using (AndroidJavaClass unity = new AndroidJavaClass("com.zenvalor.ntunisdk.base.SdkU3d"))
                    {
                        using (AndroidJavaObject current = unity.CallStatic<AndroidJavaObject>("getInst"))
                        {
                            current.Call("ntOpenExitView");
                        }
                    }
                }
                break;
            case PublishChannelTypes.Channel_Vivo:
                {
                    PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoExit");
                }
                break;
            default:
                {
                    Application.Quit();
                }
                break;
        }
    }
    public virtual void ntOpenManager()
    {
        PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoOpenManager");
    }

    public virtual void ntOpenPauseView()
    {
        PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoOpenPauseView");
    }

    public virtual string getPropStr(string prop)
    {
        return PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call<string>("GetPropStr", prop);
    }

    public override void HideFloatBtn()
    {
        PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("HideFloatBtn");
    }
    public override void GetAnnouncementInfo ()
    {
        // Only Channel_91 and Channel_Duoku request announcements; every other channel does
        // nothing here.
        if(mChannelType == PublishChannelTypes.Channel_91 || mChannelType == PublishChannelTypes.Channel_Duoku) {
            using (AndroidJavaClass unity = new AndroidJavaClass("com.zenvalor.ntunisdk.base.SdkU3d"))
            {
                using (AndroidJavaObject current = unity.CallStatic<AndroidJavaObject>("getInst"))
                {
                    current.Call("ntGetAnnouncementInfo");
                }
            }
        }
    }
    
    /// <summary>
    /// The 360 parse branches use this to store UIN and SESSION, which onLoginDone reads back
    /// through getPropStr.
    /// </summary>
    public virtual void setPropStr(string prop, string val)
    {
        PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("SetPropStr", prop, val);
    }
    public virtual void setCallbackModule(string module)
    {
        PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("SetCallbackModule", module);
    }
    public virtual int getPropInt(string prop, int defaultVal)
    {
        return PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call<int>("GetPropInt", prop, defaultVal);
    }

    public virtual void setPropInt(string prop, int val)
    {
        PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("SetPropInt", prop, val);
    }

    public virtual void resetCommonProp()
    {
        PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("ResetCommonProp");
    }
    public virtual bool hasLogin()
    {
        return PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call<bool>("HasLogin");
    }
    public virtual string getChannel()
    {
        return PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call<string>("GetChannel");
    }
    public virtual string getPlatform()
    {
        return PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call<string>("GetPlatform");
    }

    /// <summary>
    /// Role and zone details are sent only for Channel_UC. Any exception from the Java call is
    /// logged and swallowed, so callers never see a failure.
    /// </summary>
    public virtual void SetUserInfo(string roleId, string roleName, string roleLv, string zoneId, string zoneName)
    {
        try
        {
            if (mChannelType == PublishChannelTypes.Channel_UC)
            {
                PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("SetUserInfo", roleId, roleName, roleLv, zoneId, zoneName);
            }
        }
        catch (Exception e) {
            PublicHolder.Instance.GlobalData.Logger("Exception Setuserinfo: " + e.ToString());
        }
    }

    /// <summary>
    /// Native callback after login. It reads UIN and SESSION from the plugin, clears the
    /// VivoReloggin flag so the next Login goes to ntLogin, and then routes the result. Only
    /// whether the session is empty gets logged, never its value.
    /// </summary>
    public virtual void onLoginDone(int code, string msg)
    {
        PublicHolder.Instance.GlobalData.Logger(string.Format("ChannelOther - OnLoginDone: code={0}, msg={1}", code, msg), false);
        LoggerHelper.Info(string.Format("ChannelOther - OnLoginDone: code={0}, msg={1}", code, msg), true);

        // Each getPropStr is a blocking Java call, and the values come from the native login or
        // from setPropStr in a 360 parse branch.
        string uid = getPropStr("UIN");
        string session = getPropStr("SESSION");
        PublicHolder.Instance.GlobalData.Logger(string.Format("uid={0}, session={1}", uid, string.IsNullOrEmpty(session) ? "<empty>" : "***"), false);
        bool isReloggin = PlayerPrefs.GetInt("VivoReloggin", 0) == 1;
        if (isReloggin) 
        {
            PlayerPrefs.SetInt("VivoReloggin", 0);
        }
        // For the Meizu channels, Channel_91 and Channel_Duoku, a login callback that arrives
        // while the Game scene is loaded is handled as a logout. onLogoutDone fires the SDK logout
        // event and nothing is stored.
        if (ChannelType == PublishChannelTypes.Channel_Meizu_sdk || ChannelType == PublishChannelTypes.Channel_Meizu_37 ||
        ChannelType == PublishChannelTypes.Channel_Meizu_self || ChannelType == PublishChannelTypes.Channel_91 || 
        ChannelType == PublishChannelTypes.Channel_Duoku)
        {
            if (Application.loadedLevelName.Equals("Game"))
            {
                onLogoutDone(code, msg);
                return;
            }
        }
        
        // Channel_360 bypasses SetLoginInfo. An empty or not_login session goes to
        // HandleFailedOauthCode with -1, and any other session goes to OnGetAuthCode. Every other
        // channel lets SetLoginInfo judge the uid and session read above.
        if (ChannelType == PublishChannelTypes.Channel_360)
        {
            if (string.IsNullOrEmpty(session) || session == "not_login")
            {
                PublishChannelHandler.Singleton.HandleFailedOauthCode("-1");
            }
            else
            {
                PublishChannelHandler.Singleton.OnGetAuthCode(session);
            }
        } 
        else
        {
            SetLoginInfo(uid, session);
        }
    }

    /// <summary>
    /// 登出结果
    /// </summary>
    /// <param name="code"></param>
    public void onLogoutDone(int code)
    {
        // This one-argument overload acts only for Channel_Huawei with code 3. It hides the float
        // button and starts a fresh native login, and any other call does nothing.
        if (ChannelType == PublishChannelTypes.Channel_Huawei && code == 3)
        {
            SetFloatBtn(false);
            ntLogin();
        }

    }
    /// <summary>
    /// 登出结果
    /// </summary>
    /// <param name="code">登出结果码 0:成功</param>
    /// <param name="msg">登出结果信息</param>
    public virtual void onLogoutDone(int code, string msg)
    {
        // Logs code and msg, then fires FireSdkLogoutOver whatever the code is. onLoginDone also
        // calls this for the Game-scene case.
        PublicHolder.Instance.GlobalData.Logger(string.Format("ChannelOther - OnLogoutDone: code={0}, msg={1}", code, msg), false);
        PublishChannelHandler.Singleton.FireSdkLogoutOver();

    }

    /// <summary>
    /// 订单校验结果
    /// </summary>
    /// <param name="code">0:成功，其他：失败</param>
    /// <param name="jsonOrder">订单信息，包含 orderId 与 orderStatus</param>
    public virtual void onOrderCheck(int code, string jsonOrder)
    {
        // The native result code is stored first, whatever its value. orderId and orderStatus are
        // then read from the JSON and handed to CheckPayStatus, which fails the payment only when
        // orderId is empty.
        setLastTradeStatusCode(code);
        PublicHolder.Instance.GlobalData.Logger(string.Format("ChannelOther - OnOrderCheck: code={0} jsonOrder={1} ", code, jsonOrder));

        JSONNode ARoot = JSON.Parse(jsonOrder);
        string orderIdVal = ARoot["orderId"].Value;
        string orderStatus = ARoot["orderStatus"].Value;
        PublicHolder.Instance.GlobalData.Logger(string.Format("ChannelOther - OnOrderCheck: code={0} order={1} status={2}", code, orderIdVal, orderStatus));
        
        PublicHolder.Instance.GlobalData.Logger("orderIdVal: " + orderIdVal);
        PublicHolder.Instance.GlobalData.Logger("orderStatus: " + orderStatus);
        CheckPayStatus(orderStatus, orderIdVal);
    }

    /// <summary>
    /// These social query callbacks only log the JSON they receive.
    /// </summary>
    public virtual void OnQueryMyAccountFinished(string json_msg)
    {
        PublicHolder.Instance.GlobalData.Logger("OnQueryMyAccountFinished json: " + json_msg);
    }
    public virtual void OnQueryFriendListFinished(string json_msg)
    {
        PublicHolder.Instance.GlobalData.Logger("OnQueryFriendListFinished json: " + json_msg);
    }
    public virtual void OnQueryAvailablesInviteesFinished(string json_msg)
    {
        PublicHolder.Instance.GlobalData.Logger("OnQueryAvailablesInviteesFinished json: " + json_msg);
    }
    public virtual void OnApplyFriendFinished(string json_msg)
    {
        PublicHolder.Instance.GlobalData.Logger("OnApplyFriendFinished json: " + json_msg);
    }
    #endregion
    #endregion
    #region member

    /// <summary>
    /// Maps server goods names to numeric product ids, stored as strings, for Channel_Lenovo.
    /// onSuccessRetrieveGoods uses it to register products and doTrade uses it to pick the id for
    /// the native order check. Names not listed are skipped at registration and start no native
    /// checkout on payment. Being static, the map is shared by every instance.
    /// </summary>
    private static Dictionary<string, string> pidLenovomaps = new Dictionary<string, string>()
    {
        {"gouyu60","21016"},
        {"gouyu320","21017"},
        {"gouyu750","21018"},
        {"gouyu1890","21019"},
        {"gouyu3800","21020"},
        {"gouyu7800","21021"},
        {"yue30","21022"},
        {"sms_resurrection","21023"},
        {"sms_energy5","21024"},
        {"sms_giftpackage2","21025"},
        {"sms_giftpackage6","21026"},
        {"giftpackage18","21027"},
        {"giftpackage30","21028"},
        {"giftpackage68","21029"},
        {"giftpackage168","21030"}
    };
    #endregion    



}
