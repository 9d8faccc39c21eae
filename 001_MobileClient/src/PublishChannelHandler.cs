/*
 * Bridges the game to a publishing-channel SDK through one persistent MonoBehaviour. InitChannel
 * picks an IChannel component from mChannelType, sets it up and connects NetMgr; login, pay,
 * logout, share and invite calls are then forwarded to that channel. Login tokens are checked
 * through client.SDKLogin, and OnSDKLogin turns the reply code into EventOnLoginProgressCallBack.
 * Payments run channel Pay, then NativePayCallBack, StartValidateOrder and validateOrderID, which
 * asks the pay server for the order status and reports through FirePayNativeCallBackEvent;
 * resurrection purchases are re-queried on a timer driven by Update. Screenshot sharing records a
 * request type, captures after the frame ends and hands a PNG to ShareUtility.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using DataFormat;
using System;
using MobileClient;
using System.Collections.Generic;
using System.Runtime.InteropServices;




/// <summary>
/// Kept alive across scenes and reached through Singleton. InitChannel must run before any member
/// that uses mChannel, because mChannel stays null until then.
/// </summary>
public class PublishChannelHandler : MonoBehaviour
{
    /// <summary>
    /// Decides which channel component InitChannel adds, and which logout path ClearLocalSettings
    /// takes. Set it through ChannelType before InitChannel; changing it later does not replace the
    /// component that was already created.
    /// </summary>
    protected PublishChannelTypes mChannelType = PublishChannelTypes.Channel_Yixin;
    /// <summary>
    /// Null until InitChannel; almost every public method dereferences it.
    /// </summary>
    private IChannel mChannel;

    protected string mSessionNumber = string.Empty;

    /// <summary>
    /// Set to true by ClearLocalSettings on the SDK-logout path; nothing in this class sets it back
    /// to false.
    /// </summary>
    public bool IsFromLogout = false;

    /// <summary>
    /// Android current activity, captured in Awake outside the editor and passed to the bridge in
    /// OnSDKServerConnect. It stays null in the editor unless assigned through
    /// AnrdoidPlguinInstance.
    /// </summary>
    protected AndroidJavaObject mAnrdoidPlguinInstance;

    /// <summary>
    /// Set together with mCurrentCSRT by the StartSendImage methods. CaptureScreen reads both after
    /// the frame and then resets them, so a second capture started in the same frame overwrites the
    /// type, and the coroutine that runs later finds the flag cleared and sends nothing.
    /// </summary>
    protected bool mCaptureScreenRequest = false;
    protected CaptureScreenRequestType mCurrentCSRT = CaptureScreenRequestType.CSRT_None;

    //shareUtility
    protected ShareUtility mShareUtility;

    public float TimeToValidateUnfishedOrders = 25;
    protected float mTimeLastValidateOrders;
    protected int mCurrentIosRetryIdx;

    //---------------------------
    public MobileClient.NetMgr m_netMgr;
    /// <summary>
    /// Raised with a status and a description by OnSDKLogin, HandleFailedOauthCode and
    /// FireLoginProgressCallBack; it is null-checked at every call site.
    /// </summary>
    public event OnLoginProgressCallBack EventOnLoginProgressCallBack;
    public event OnCaptureScreenEvent EventOnStartCaptureScreenEvent;
    public event OnCaptureScreenEvent EventOnEndCaptureScreenEvent;
    /// <summary>
    /// Raised only through FirePayNativeCallBackEvent, which clears the current order before
    /// listeners run.
    /// </summary>
    public event OnEventPayNativeCallback EventPayNativeCallback;
    public event OnCompleteSendChannelMessage EventOnCompleteSendInviteMessage;
    public event OnLogoutOver EventOnLogoutOver;
    //---------------------------

    private bool mBIsLoginingWithSDK = false;
	public string dev_udid;

    /// <summary>
    /// Sets up the object: it survives scene loads, is renamed to a fixed name, and records the
    /// device id. Outside the editor it also captures the Android activity.
    /// </summary>
    void Awake()
    {
        mShareUtility = new ShareUtility();
        DontDestroyOnLoad(gameObject);
        gameObject.name = "PublishChannelHandler";

        dev_udid = SystemInfo.deviceUniqueIdentifier;

        if (!Application.isEditor )
		{
			// The using block disposes only the UnityPlayer class wrapper; the activity object it
			// returned is kept in the field.
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				mAnrdoidPlguinInstance = jc.GetStatic<AndroidJavaObject>("currentActivity");
                
			}
		}   
    }

    void Start()
    {
        
    }

    /// <summary>
    /// Builds the channel under a child "ChannelObject". The steps run in a fixed order: copy the
    /// type, Init, load saved settings, sync goods, then create and connect the network manager.
    /// </summary>
    public void InitChannel()
    {
        GameObject goPH = new GameObject("ChannelObject");
        goPH.transform.parent = this.transform;

        string txtName = Enum.GetName(typeof(PublishChannelTypes), mChannelType);
        switch (mChannelType)        
        {
            case PublishChannelTypes.Channel_Yixin:
                // On a device this channel type gets the SMS-capable component; in the editor it
                // gets the plain one.
                if (!Application.isEditor )
                {
                    mChannel = goPH.AddComponent<ChannelYixinWithSMS>();
                }
                else
                {
                    mChannel = goPH.AddComponent<ChannelYixin>();
                }
                break;
            case PublishChannelTypes.Channel_Egame:
                mChannel = goPH.AddComponent<ChannelEgame>();
                break;
            case PublishChannelTypes.Channel_SMS_play_telecom://中国大陆电信
            case PublishChannelTypes.Channel_SMS_Wo_app:    //中国大陆联通
            case PublishChannelTypes.Channel_SMS_MM_10086:  //中国大陆移动mm基地
                mChannel = goPH.AddComponent<ChannelSMS>();
                break;
            case PublishChannelTypes.Channel_IOS_JailBreak_25pp:
            case PublishChannelTypes.Channel_IOS_JailBreak_91:
            case PublishChannelTypes.Channel_IOS_JailBreak_kuaiyong:
            case PublishChannelTypes.Channel_IOS_JailBreak_tongbutui:
                mChannel = goPH.AddComponent<ChannelOther>();
                break;
            case PublishChannelTypes.Channel_Wandoujia:
                mChannel = goPH.AddComponent<ChannelSocial>();
                break;
            case PublishChannelTypes.Channel_360:
                mChannel = goPH.AddComponent<ChannelOther>();
                break;
            // Any type without its own case falls back to ChannelOther, the same component used
            // for the jailbreak and 360 cases.
            default:
                mChannel = goPH.AddComponent<ChannelOther>();
                break;
        }

        // The type is copied onto the component before Init, and settings are loaded only after
        // Init has run.
        mChannel.ChannelType = mChannelType;
        mChannel.Init();
        mChannel.DeserializeLocalSettings();
        RetriveAllGoods();

        // Reuses a NetMgr assigned from outside, and only creates one when none is set.
        if( m_netMgr == null )
        {
            m_netMgr = new NetMgr();
        }

        // The connection starts only if Init succeeds. A failed Init sets the field back to null,
        // so later null checks elsewhere see no manager.
        if( m_netMgr != null && m_netMgr.Init() )
        {
            StartCoroutine( Connect2LoginPlatform() );
        }
        else
        {
            m_netMgr = null;
        }
    }

    /// <summary>
    /// Calls Connect synchronously on the coroutine's first step and then yields once; this
    /// coroutine does not wait for or handle the connection result.
    /// </summary>
    protected IEnumerator Connect2LoginPlatform()
    {
        m_netMgr.Connect( "203.0.113.10", 40088 );
        yield return 0;
    }

    /// <summary>
    /// Base address for order-status queries, chosen by GlobalData.theServerType; validateOrderID
    /// appends the query path to it. SpecialServer uses a URL configured at runtime, and any type
    /// not listed falls back to the same address as AndroidCheck.
    /// </summary>
    public string PayServerUrl
    {
        get
        {
            switch (PublicHolder.Instance.GlobalData.theServerType)
            {
                case ServerType.TheirQA:
                    return "http://203.0.113.11:63333";
                case ServerType.Developer:
                    return "http://203.0.113.12:41000";
                case ServerType.Distribution:
                    return "http://pay.example:63333";
                case ServerType.OurServer:
                    return "http://203.0.113.10:41000";
                case ServerType.AppleCheck:
                    return "http://apptest.example:63333";
                case ServerType.AndroidCheck:
                    return "http://apptest.example:23333";
                case ServerType.SpecialServer:
                    return PublicHolder.Instance.GlobalData.mySpecialPayUrl;
                case ServerType.SimulateServer:
                    return "http://203.0.113.13:23333";
                default:
                    return "http://apptest.example:23333";
            }
        }
    }

    /// <summary>
    /// Asks the channel to refresh its goods list; InitChannel calls it once right after setup.
    /// </summary>
    public void RetriveAllGoods()
    {
        mChannel.SyncAllGoodsInfo();
    }

    //------------------------------------------------Internal

    //***************************************************************Yixin Login
    public void DoPreloading()
    {
        // Stops quietly when the channel reports its stored tokens are unusable; otherwise it goes
        // on to choose between token validation and interactive login.
        if (!mChannel.CheckLocalTokens())
            return;


        GoLoginProgress();
    }
   
    public void DoLogin()
    {
        mChannel.Login();
    }

    public void DoWebLogin()
    {
        mChannel.DoWebLogin();
    }


    //***************************************************************Pay
    public void DoPay(string productName, ulong packageCode = 0)
    {
        // packageCode defaults to 0 and is passed to the channel unchanged.
        PublicHolder.Instance.GlobalData.Logger("    public void DoPay(string productName): productname: " + productName);
        mChannel.Pay(productName, packageCode);
    }

    /// <summary>
    /// Records the fixed resurrection product as the channel's last traded product, then takes the
    /// normal pay path.
    /// </summary>
    public void DoResurrectionPay()
    {

        string productName = "sms_resurrection";
        mChannel.LastTradeProductName = productName;

        DoPay(productName);
    }

    /// <summary>
    /// Clears the channel's query counter, then re-queries the order at once instead of waiting for
    /// a timer gap.
    /// </summary>
    public void continueValidateResurrectionPay()
    {
        mChannel.clearQuerryCount();
        reValidateResurrectionPay();
    }

    /// <summary>
    /// Queries by LastTradeOrderId rather than CurrentOrder.OrderGUID.
    /// </summary>
    public void reValidateResurrectionPay()
    {
        PublicHolder.Instance.GlobalData.Logger("reValidateResurrectionPay: orderid: " + mChannel.LastTradeOrderId);
        StartCoroutine(validateOrderID(mChannel.LastTradeOrderId));
    }

    /// <summary>
    /// Decides what happens after an unconfirmed resurrection order. A positive gap from the
    /// channel arms the Update timer for another query. With no gap left, it either asks listeners
    /// to show the continue-wait tip, which keeps the current order, or reports payment failure.
    /// </summary>
    public void checkNeedNextValidateResurrectionPay()
    {
        PublicHolder.Instance.GlobalData.Logger("invoke: checkNeedNextValidateResurrectionPay");
        int gapTime = mChannel.getNextQuerryGap();
        if (gapTime > 0)
        {
            PublicHolder.Instance.GlobalData.Logger("go to next querry count, gap time: " + gapTime);
            // Disarms the timer, resets the elapsed time, sets the new wait and arms it again. For
            // example, a gap of 5 makes Update re-query once more than 5 real seconds have passed.
            mIsNeedSend = false;
            mHasWaited = 0;
            mNeedWaitTime = gapTime;
            mIsNeedSend = true;
        }
        else if (mChannel.needShowContinueWaitDialog())
        {
            PublicHolder.Instance.GlobalData.Logger("show continue dialog");
            FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_ShowContinueWaitTips, string.Empty);
        }
        else
        {
            PublicHolder.Instance.GlobalData.Logger("payfail flags");
            FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_PayFail, "支付失败");
        }
    }

    /// <summary>
    /// Timer state written by checkNeedNextValidateResurrectionPay and advanced by Update; only one
    /// scheduled re-query can be pending at a time.
    /// </summary>
    bool mIsNeedSend = false;
    float mLastTime = 0f;
    float mHasWaited = 0f;
    float mNeedWaitTime;

    /// <summary>
    /// Measures time with realtimeSinceStartup, so Time.timeScale does not affect the wait. While
    /// no re-query is armed, mLastTime is still kept current, so the first armed frame adds only
    /// one frame's delta rather than the time since startup.
    /// </summary>
    void Update()
    {
        if (mIsNeedSend)
        {
            mHasWaited += Time.realtimeSinceStartup - mLastTime;
            mLastTime = Time.realtimeSinceStartup;
            PublicHolder.Instance.GlobalData.Logger("mIsNeedSend: time: " + mHasWaited);
            // The comparison is strictly greater: with a wait of 5, an elapsed time of exactly 5.0
            // seconds waits one more frame.
            if (mHasWaited > mNeedWaitTime)
            {
                // Disarms before revalidating, so each scheduled gap produces exactly one query.
                mIsNeedSend = false;
                reValidateResurrectionPay();
            }
        }
        else
        {
            mLastTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Resets the retry index at the start of a purchase.
    /// </summary>
    public void OnBeginPay()
    {
        mCurrentIosRetryIdx = 0;
    }

    public void DoSwitchAccount()
    {
        mChannel.SwitchAccount();
    }

    /// <summary>
    /// For the listed SDK channels it does not call the channel's Logout. It marks a relogin in
    /// PlayerPrefs and PublicHolder, sets IsFromLogout, and goes straight to FireSdkLogoutOver.
    /// Every other type delegates to the channel's Logout.
    /// </summary>
    public void ClearLocalSettings()
    {
        switch (mChannelType)
        {
            case PublishChannelTypes.Channel_Duoku:
            case PublishChannelTypes.Channel_Xiaomi:
            case PublishChannelTypes.Channel_360:
            case PublishChannelTypes.Channel_Oppo:
            case PublishChannelTypes.Channel_Lenovo:
            case PublishChannelTypes.Channel_Vivo:
            case PublishChannelTypes.Channel_Huawei:
            case PublishChannelTypes.Channel_Meizu_sdk:
            case PublishChannelTypes.Channel_Meizu_self:
            case PublishChannelTypes.Channel_Meizu_37:
                // This PlayerPrefs key is written for every channel in the list, not only the one
                // its name suggests.
                PlayerPrefs.SetInt("VivoReloggin", 1);
                PublicHolder.Instance.IsReLoggin = true;
                IsFromLogout = true;
                FireSdkLogoutOver();
                break;
            default:
                mChannel.Logout();
                break;
        }
    }

    /// <summary>
    /// Starts a fresh login through CSNinja; it does nothing when CSNinja.singleNinja is null.
    /// </summary>
    public void FireSdkLogoutOver()
    {
        if (CSNinja.singleNinja != null)
        {
            CSNinja.singleNinja.DoYixinLogin();
        }
    }

    //***************************************************************Other
    public void OpenURLFromUnity(string url)
    {
        // Passes the URL to the channel, which decides how to open it.
        mChannel.OpenURLFromUnity(url);
    }

    //***************************************************************Callback
    //----------------------------Native callback

    //----------------------------Pay
    public void NativePayCallBack(string resultCode)
    {
        // The channel turns resultCode into a status and a description in local variables, but
        // listeners are told only what StartValidateOrder's server check finds, whatever the
        // native result was.
        PublicHolder.Instance.GlobalData.Logger("NativePayCallBack: " + resultCode);

        CCChannelPayStatus payStatus = CCChannelPayStatus.PayStatus_Unknow;
        string descrption = string.Empty;
        mChannel.ProcessNativePayCallack(resultCode, ref payStatus, ref descrption);

        StartValidateOrder();
    }

    //----------------------------Login

    public void HandleFailedOauthCode(string oauthCode)
    {
        // Handles an OAuth failure reported from native code.
        PublicHolder.Instance.GlobalData.Logger("-->>>>>>>>>>>Failed OnGetAuthCode :" + oauthCode);

        // Everything happens inside this check, so with no login listener the channel's local
        // settings are not cleared either.
        if (EventOnLoginProgressCallBack != null)
        {
            CCChannelLoginStatus loginStatus = CCChannelLoginStatus.Status_Failed;
            string descrption = string.Empty;
            mChannel.ClearLocalSettings();
            mChannel.ProcessFailOauth( oauthCode, ref loginStatus, ref descrption);
            EventOnLoginProgressCallBack(loginStatus, descrption);
        }
    }

    /// <summary>
    /// Stores the code first, because the validation coroutine reads OauthCode for refresh-token
    /// channels. StartCoroutine runs up to the first yield at once, so the SDKLogin request is
    /// already sent when mIsLoggin is set.
    /// </summary>
    public void OnGetAuthCode(string oauthCode)
    {
        mChannel.OauthCode = oauthCode;

        PublicHolder.Instance.GlobalData.Logger("-->>>>>>>>>>>OnGetAuthCode received");

        StartValidateAccessTokenUsingOauthCodeGAS();

        PublicHolder.Instance.mIsLoggin = true;
    }

    //----------------------------Login Previous

    // login and confirm isn't first login progress
    public void GoLoginProgress()
    {
        // In the editor it never falls back to interactive login; it always validates with
        // whatever tokens are stored.
        if( Application.isEditor )
        {
            if(mChannel.isLoginByYinxin())
            {
                PublicHolder.Instance.GlobalData.Logger("拿本地的Refresh Token去计费验证");
                StartValidateUsingRefreshToken();
            }
            else
            {
                PublicHolder.Instance.GlobalData.Logger("本地的Access Token去计费验证");
                StartValidateAccessTokenUsingOauthCodeGAS();
            }
        }
        else
        {
            if (mChannel.isLoginByYinxin())
            {
                PublicHolder.Instance.GlobalData.Logger("RefreshToken: " + (string.IsNullOrEmpty(mChannel.RefreshToken) ? "<empty>" : "<set>"));
                // Compares with string.Empty, so an empty token goes to interactive login while a
                // null token goes on to validation.
                if (mChannel.RefreshToken == string.Empty)
                {
                    PublicHolder.Instance.GlobalData.Logger("本地的Refresh Token是空的， 直接去登录授权");
                    DoLogin();
                }
                else
                {
                    PublicHolder.Instance.GlobalData.Logger("拿本地的Refresh Token去计费验证");
                    StartValidateUsingRefreshToken();
                }
            }
            else
            {
                PublicHolder.Instance.GlobalData.Logger("AccessToken: " + (string.IsNullOrEmpty(mChannel.AccessToken) ? "<empty>" : "<set>"));
                // WillLoginDirectly forces interactive login even when an access token is stored.
                if (mChannel.WillLoginDirectly() ||  mChannel.AccessToken == string.Empty)
                {
                    PublicHolder.Instance.GlobalData.Logger("本地的Access Token是空的， 直接去登录授权");
                    DoLogin();
                }
                else
                {
                    PublicHolder.Instance.GlobalData.Logger("本地的Access Token去计费验证");
                    StartValidateAccessTokenUsingOauthCodeGAS();
                }
            }
        }
    }

    /// <summary>
    /// Starts refresh-token validation only for Channel_360 or channels where isLoginByYinxin is
    /// true; for any other channel it does nothing.
    /// </summary>
    public void StartValidateUsingRefreshToken()
    {
		if(  mChannel.ChannelType == PublishChannelTypes.Channel_360
		   || mChannel.isLoginByYinxin() )
        {
            StartCoroutine(validateUsingRefreshToken());
        }
    }

    /// <summary>
    /// Runs the access-token or OAuth-code validation without checking the channel type first.
    /// </summary>
    public void StartValidateAccessTokenUsingOauthCodeGAS()
    {
        StartCoroutine(validateAccessTokenUsingOauthCodeGAS());
    }

    /// <summary>
    /// Starts the request whose reply opens the bridge site in OnSDKServerConnect.
    /// </summary>
    public void StartSDKServer()
    {
        StartCoroutine(SDKServerConnect());
    }

    /// <summary>
    /// Subscribes to the reply event, then sends the SDKServer request with the channel user name,
    /// player id and nickname. It logs the device info and user name first.
    /// </summary>
    protected IEnumerator SDKServerConnect()
    {
        PublicHolder.Instance.GlobalData.Logger("    protected IEnumerator StartSDKServer()");

        // Removing the handler before adding it keeps exactly one subscription even if this runs
        // repeatedly, because delegates with the same target and method compare equal.
        PublicHolder.Instance.NetworkCallback.Callback_SDKSever_Event -= new CSNetWorkCallBack.CallbackDelegate(OnSDKServerConnect);
        PublicHolder.Instance.NetworkCallback.Callback_SDKSever_Event += new CSNetWorkCallBack.CallbackDelegate(OnSDKServerConnect);

        PublicHolder.Instance.GlobalData.Logger(PublicHolder.Instance.GlobalData.DeviceInfo);

        Util.LoggerHelper.Debug( mChannel.UserNameWithAddOn );

        PublicHolder.Instance.GlobalData.client.SDKServer( "rz", mChannel.UserNameWithAddOn
                                                            , PublicHolder.Instance.GlobalData.myId.ToString()
                                                            , PublicHolder.Instance.GlobalData.myNickName
                                                            , 1);
       
      
        yield return 0;
    }

    /// <summary>
    /// Handles one reply only: it unsubscribes itself first. A failed reply is ignored without any
    /// event.
    /// </summary>
    private void OnSDKServerConnect(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_SDKSever_Event -= new CSNetWorkCallBack.CallbackDelegate(OnSDKServerConnect);
        string textJson = string.Empty;
        string descrp = string.Empty;
        if (!isSuccess)
        {
            return;
        }

        textJson = tab.Value[0][0];

        // The first cell is expected to look like "code:value". For example, "0:abc" gives code 0
        // and two parts, so the site opens with "abc". A value that contains another colon splits
        // into more parts, and nothing opens. A non-numeric code part makes int.Parse throw.
        string[] results = textJson.Split(':');
        int code = int.Parse(results[0]);

        if (code == 0 && results.Length == 2)
        {
            // A new bridge object is made for each reply. setDebugMode and the site call are
            // static Java calls; the site call gets the activity captured in Awake.
            AndroidJavaObject sdkBridge = new AndroidJavaObject("com.netease.unisdk.gmbridge.UnisdkNtGmBridge", new object[0]);

            sdkBridge.CallStatic("setDebugMode", new object[] { true });
            sdkBridge.CallStatic("ntOpenGMSite", new object[] { mAnrdoidPlguinInstance, "rz", results[1] });
        }
    }

    /// <summary>
    /// Single-shot reply handler for both SDKLogin requests. It unsubscribes itself and clears the
    /// logging-in flag before looking at the result, so IsLoginingWithSDK is false for both
    /// failures and successes.
    /// </summary>
    private void OnSDKLogin(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_SDKLogin_Event -= new CSNetWorkCallBack.CallbackDelegate(OnSDKLogin);

        mBIsLoginingWithSDK = false;

        string textJson = string.Empty;
        string descrp = string.Empty;
        if (!isSuccess)
        {
            // On failure the first cell is reported as the network error text.
            descrp = tab.Value[0][0];
            if (EventOnLoginProgressCallBack != null)
            {
                EventOnLoginProgressCallBack(CCChannelLoginStatus.Status_NetworkError, descrp);
            }
            return;
        }

        textJson = tab.Value[0][0];

        string codeStr = string.Empty;
        // Unparsable or missing JSON leaves codeStr empty, which lands in the "" case as a parse
        // error.
        SimpleJSON.JSONNode jsonData = SimpleJSON.JSON.Parse(textJson);
        if (null != jsonData)
        {
            codeStr = jsonData["code"].Value;
        }

        // Any code not listed here, such as "403", matches no case, so no login event is raised.
        switch (codeStr)
        {
            case "":
                if (EventOnLoginProgressCallBack != null)
                {
                    EventOnLoginProgressCallBack(CCChannelLoginStatus.Status_ValidateFailFromGAS, "parse code error");
                }
                break;

            case "200":
                // FuncId tells which request this reply answers. 20000 is an OAuth login whose
                // message is parsed by the channel. 20001 is a session login: AID, SN and user
                // name are stored and serialized, the message is parsed, and OnGASAuthSuccess
                // runs. An unknown FuncId returns without raising any event.
                if (tab.FuncId == 20000)
                {
                    // oauth登录
                    string message = jsonData["message"].Value;
                    mChannel.ParseOauthMessage(message);
                    descrp = "登录成功";
                    Debug.Log("20000");
                }
                else if (tab.FuncId == 20001)
                {
                    // session持久化认证
                    Debug.Log("20001");
                    mChannel.AID = jsonData["aid"].Value;
                    mChannel.SN = jsonData["SN"].Value;
                    mChannel.GasUserName = jsonData["username"].Value;
                    mChannel.SerializeSNAndAID();
                    string uidcount = jsonData["uidcount"].Value;
                    string newtm = jsonData["newtm"].Value;
                    string message = jsonData["message"].Value;
                    mChannel.ParseSauthMessage(message);

                    descrp = "登录成功";

                    mChannel.OnGASAuthSuccess();
                }
                else
                {
                    //error
                    PublicHolder.Instance.GlobalData.Logger("error auth type!!");
                    return;
                }

                // Both recognised FuncIds end here with Status_OK.
                if (EventOnLoginProgressCallBack != null)
                {
                    EventOnLoginProgressCallBack(CCChannelLoginStatus.Status_OK, descrp);
                }
                break;

            case "400":
                // Subcode "0" and "1" have their own descriptions; any other value, including an
                // empty one, is reported as the last case.
                string subcode = jsonData["subcode"].Value;
                if (subcode == "0")
                {
                    descrp = "validateUsingRefreshToken code 400: unknown cmd";
                }
                else if (subcode == "1")
                {
                    descrp = "validateUsingRefreshToken code 400: invalid param";
                }
                else
                {
                    descrp = "validateUsingRefreshToken code 400: bad gameid";
                }

                if (EventOnLoginProgressCallBack != null)
                {
                    EventOnLoginProgressCallBack(CCChannelLoginStatus.Status_ValidateFailFromGAS, descrp);
                }
                break;

            // Instead of reporting a failure, this code restarts interactive login.
            case "401"://refresh token not found
                DoLogin();
                break;

            case "501":
                descrp = "validateUsingRefreshToken code 501: internal error";
                if (EventOnLoginProgressCallBack != null)
                {
                    EventOnLoginProgressCallBack(CCChannelLoginStatus.Status_ValidateFailFromGAS, descrp);
                }
                break;

            case "502":
                descrp = "validateUsingRefreshToken code 502: external system error";//openapi错误
                if (EventOnLoginProgressCallBack != null)
                {
                    EventOnLoginProgressCallBack(CCChannelLoginStatus.Status_ValidateFailFromGAS, descrp);
                }
                break;
        }
    }

    /// <summary>
    /// Sends the stored refresh token to SDKLogin and marks a login as in progress; OnSDKLogin
    /// clears the flag when the reply arrives.
    /// </summary>
    protected IEnumerator validateUsingRefreshToken()
    {
        mBIsLoginingWithSDK = true;
        PublicHolder.Instance.GlobalData.Logger("    protected IEnumerator validateUsingRefreshToken()");

        PublicHolder.Instance.NetworkCallback.Callback_SDKLogin_Event -= new CSNetWorkCallBack.CallbackDelegate(OnSDKLogin);
        PublicHolder.Instance.NetworkCallback.Callback_SDKLogin_Event += new CSNetWorkCallBack.CallbackDelegate(OnSDKLogin);
     
        PublicHolder.Instance.GlobalData.client.SDKLogin( GASAppID, 0, mChannel.ChannelNameForLogin, PlatfromName, 
                                                        mChannel.RefreshToken, PublicHolder.Instance.GlobalData.GetAppChannel(),
                                                        PublicHolder.Instance.GlobalData.SdkVer);
        yield return 0;
    }

    //***************************************************************Login
    protected IEnumerator validateAccessTokenUsingOauthCodeGAS()//根据accesstoken和oauthcode验证
    {

        // Refresh-token channels, meaning isLoginByYinxin or Channel_360, send the OAuth code. All
        // others send the stored access token.
        string tempToken = string.Empty;
        if(mChannel.isLoginByYinxin() || mChannel.ChannelType == PublishChannelTypes.Channel_360)
            tempToken = mChannel.OauthCode;
        else
            tempToken = mChannel.AccessToken;

        mBIsLoginingWithSDK = true;
        PublicHolder.Instance.GlobalData.Logger("    protected IEnumerator validateAccessTokenUsingOauthCodeGAS()");
        // Same single-subscription pattern as the refresh-token path; both requests share the
        // OnSDKLogin handler.
        PublicHolder.Instance.NetworkCallback.Callback_SDKLogin_Event -= new CSNetWorkCallBack.CallbackDelegate(OnSDKLogin);
        PublicHolder.Instance.NetworkCallback.Callback_SDKLogin_Event += new CSNetWorkCallBack.CallbackDelegate(OnSDKLogin);

        PublicHolder.Instance.GlobalData.Logger(PublicHolder.Instance.GlobalData.DeviceInfo);

		PublicHolder.Instance.GlobalData.client.SDKLogin(GASAppID, 0, mChannel.ChannelNameForLogin, PlatfromName,
		                                "255.255.255.255", mChannel.UserNameWithAddOn, tempToken, (int)PublicHolder.Instance.GlobalData.GetAppChannel(),
		                                PublicHolder.Instance.GlobalData.SdkVer, PublicHolder.Instance.GlobalData.DeviceInfo);
        yield return 0;
    }

    //---------------------------Pay Http Request
    public void StartValidateOrder()
    {
        // A missing order is reported as a failure at once, and FirePayNativeCallBackEvent then
        // clears the order slot.
        if (mChannel.CurrentOrder == null)
        {
            FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_PayFail, "订单ID错误.");
        }
        else
        {

            // For resurrection pays the channel may allow skipping the server check, and then
            // success is reported without any request.
            if (mChannel.isResurrectionPay() && mChannel.canJeepOverValidatingOrder())
            {
                FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_PaySuccess, string.Empty);
                return;
            }

            // Queries by the current order's OrderGUID.
            StartCoroutine(validateOrderID(mChannel.CurrentOrder.OrderGUID));
            
        }
    }

    public void StartRevalidateOrderIOS()
    {
        
    }

    protected IEnumerator reValidateOrderID(string orderId, string receiptData, string price, string currency)
    {
        string postUrl = PayServerUrl + "/checkOrderStatus?orderId=" + orderId;
        PublicHolder.Instance.GlobalData.Logger("postUrl:" + postUrl);

        PublicHolder.Instance.GlobalData.Logger("validateOrderID:" + orderId);
        PublicHolder.Instance.GlobalData.Logger("transactionID:" + receiptData);

        WWW www = new WWW(postUrl);
        yield return www;

        string errorRet = string.Empty;
        if (!string.IsNullOrEmpty(www.error))
        {
            errorRet = "WWW error: " + www.error + "content: " + www.text;
            PublicHolder.Instance.GlobalData.Logger(errorRet);

        }
        else
        {
            SimpleJSON.JSONNode jsonNode = SimpleJSON.JSON.Parse(www.text);
            string code = jsonNode["code"].Value;
            string descp = jsonNode["descp"].Value;

        }
    }

    /// <summary>
    /// Asks the pay server for the order's status and turns the answer into an order TradingState
    /// and a listener event. It reads and writes mChannel.CurrentOrder throughout, so a current
    /// order must exist while it runs. WWW with only a URL sends a GET request, and orderId is
    /// appended without escaping.
    /// </summary>
    protected IEnumerator validateOrderID(string orderId)
    {
        string postUrl = PayServerUrl + "/checkOrderStatus?orderId=" + orderId;
        PublicHolder.Instance.GlobalData.Logger("postUrl:" + postUrl);

        PublicHolder.Instance.GlobalData.Logger("validateOrderID:" + orderId);
        PublicHolder.Instance.GlobalData.Logger("transactionID:" + mChannel.CurrentOrder.SerialID);

        // Waits until the request finishes before checking for an error.
        WWW www = new WWW(postUrl);
        yield return www;

        string errorRet = string.Empty;
        if (!string.IsNullOrEmpty(www.error))
        {
            errorRet = "WWW error: " + www.error + "content: " + www.text;
            PublicHolder.Instance.GlobalData.Logger(errorRet);
            // The state is written before any event, because FirePayNativeCallBackEvent clears
            // CurrentOrder for every status except the continue-wait tip.
            mChannel.CurrentOrder.TradingState = TradingState.Trading_NeedRetry;

            // Resurrection pays are never reported directly on a network error; they go through
            // the gap or continue-wait decision instead.
            if (mChannel.isResurrectionPay())
            {
                checkNeedNextValidateResurrectionPay();
            }
            else
            {
                FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_NetworkError, "支付请求已发送.");
            }
        }
        else
        {
            PublicHolder.Instance.GlobalData.Logger("validateOrderID: www return text: " + www.text);
            SimpleJSON.JSONNode jsonNode = SimpleJSON.JSON.Parse(www.text);
            // A missing "code" becomes an empty string, which is not "200", so the reply is
            // treated as not yet successful.
            string code = jsonNode["code"].Value;
            string descp = jsonNode["descp"].Value;
            if (code == "200")
            {
                PublicHolder.Instance.GlobalData.Logger("支付成功....");
                mChannel.CurrentOrder.TradingState = TradingState.Trading_Success;

                FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_PaySuccess, string.Empty);
            }
            else
            {

                string retry_later = jsonNode["retry_later"].Value;
                string retry_time = jsonNode["retry_time"].Value;
                // Only the exact string "true" counts as retry-later; any other value, including a
                // missing field, marks the order failed.
                if (retry_later == "true")
                {
                    mChannel.CurrentOrder.TradingState = TradingState.Trading_NeedRetry;
                    if (!mChannel.isResurrectionPay())
                    {
                        FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_PayWaitingSuccess, string.Empty);
                    }
                    else
                    {
                        checkNeedNextValidateResurrectionPay();
                    }

                }
                else
                {
                    mChannel.CurrentOrder.TradingState = TradingState.Trading_Failed;
                    if (!mChannel.isResurrectionPay())
                    {
                        FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_PayFail, "支付失败");
                    }
                    else
                    {
                        // Even a definite failure on a resurrection pay goes through
                        // checkNeedNextValidateResurrectionPay, so the order may be queried again
                        // if the channel still reports a gap.
                        checkNeedNextValidateResurrectionPay();
                    }
                }
            }
        }
    }

    public void CheckIOSLocalIAPHistory()
    {
     
    }

    //----------------------------Share&ProfileIcon
    public void StartRetriveGuyProfileIcon(CSSocialGuyInfo guy, int width = 64, int height = 64)
    {
        // The last argument is true only when the channel type is Channel_Yixin.
        StartCoroutine(mChannel.RetrieveProfileIcon(guy, width, height, mChannel.ChannelType == PublishChannelTypes.Channel_Yixin));
    }

    /// <summary>
    /// Turns two world-space pivots into a screen rectangle. The size is the absolute difference,
    /// truncated to int, and the origin is the lower-left pivot's screen point. For example,
    /// (100,200) and (400,350) give a 300 by 150 capture starting at (100,200); if the pivots are
    /// reversed, it still starts at the first pivot.
    /// </summary>
    public void StartSendImageToFriend(Transform lowerLeftPiviot, Transform upperRightPiviot, string shareDescrp)
    {
        Vector3 downLeft = Camera.main.WorldToScreenPoint(lowerLeftPiviot.position);
        Vector3 topRight = Camera.main.WorldToScreenPoint(upperRightPiviot.position);
        int width = (int)Mathf.Abs(downLeft.x - topRight.x);
        int height = (int)Mathf.Abs(downLeft.y - topRight.y);

        // Type and flag are set before the start event, so listeners (for example, ones hiding UI
        // for the capture) already see the pending request.
        mCurrentCSRT = CaptureScreenRequestType.CSRT_ShareToFriendSession;
        mCaptureScreenRequest = true;

        if (EventOnStartCaptureScreenEvent != null)
        {
            EventOnStartCaptureScreenEvent(mCurrentCSRT);
        }
        StartCoroutine(CaptureScreen(downLeft.x, downLeft.y, width, height, shareDescrp));



    }

    /// <summary>
    /// Same capture as StartSendImageToFriend, tagged for the circle share.
    /// </summary>
    public void StartSendImageToFriendCircle(Transform lowerLeftPiviot, Transform upperRightPiviot, string shareDescrp)
    {
        Vector3 downLeft = Camera.main.WorldToScreenPoint(lowerLeftPiviot.position);
        Vector3 topRight = Camera.main.WorldToScreenPoint(upperRightPiviot.position);
        int width = (int)Mathf.Abs(downLeft.x - topRight.x);
        int height = (int)Mathf.Abs(downLeft.y - topRight.y);

        mCurrentCSRT = CaptureScreenRequestType.CSRT_ShareToFrientCircleSession;
        mCaptureScreenRequest = true;

        if (EventOnStartCaptureScreenEvent != null)
        {
            EventOnStartCaptureScreenEvent(mCurrentCSRT);
        }
        StartCoroutine(CaptureScreen(downLeft.x, downLeft.y, width, height, shareDescrp));
    }

    /// <summary>
    /// Dispatches on the channel's runtime type. Two channel types send an invite message through a
    /// coroutine, social channels only send a friend request for the target id, and any other
    /// channel does nothing.
    /// </summary>
    public void SendYixinInvite(string targetAccountId, string descrp, string imageUrl, string title, string appextend)
    {
        if(mChannel is ChannelYixin)
        {
            
            ChannelYixin yixin = mChannel as ChannelYixin;
            StartCoroutine(yixin.SendInviteMessage(targetAccountId, descrp, imageUrl, title, appextend));
        }
        else if(mChannel is ChannelEgame)
        {
            ChannelEgame channelEgame = mChannel as ChannelEgame;
            StartCoroutine( channelEgame.SendInviteMessage(targetAccountId, descrp, imageUrl, title, appextend) );
        }
        else
        {
            ChannelSocial channelSocial = mChannel as ChannelSocial;
            if(null != channelSocial)
            {
                channelSocial.ntApplyFriend(targetAccountId);
            }
            
        }
    }

    /// <summary>
    /// Waits for WaitForEndOfFrame so that ReadPixels reads a completed frame. Nothing happens if
    /// the request flag was cleared in the meantime. ReadPixels takes screen coordinates with the
    /// origin at bottom-left, so "top" actually receives the lower-left pivot's y.
    /// </summary>
    private IEnumerator CaptureScreen(float left, float top, int width, int height, string shareDescrp)
    {
        PublicHolder.Instance.GlobalData.Logger("----->Start CaptureScreen:" + Time.realtimeSinceStartup);

        yield return new WaitForEndOfFrame();

        if (mCaptureScreenRequest)
        {
            PublicHolder.Instance.GlobalData.Logger("----->finish CaptureScreen:" + Time.realtimeSinceStartup);

            Texture2D tex = new Texture2D(width, height);

            Rect rect = new Rect(left, top, width, height);

            tex.ReadPixels(rect, 0, 0);

            PublicHolder.Instance.GlobalData.Logger("----->ReadPixels CaptureScreen:" + Time.realtimeSinceStartup);
            tex.Apply();
            PublicHolder.Instance.GlobalData.Logger("----->Apply CaptureScreen:" + Time.realtimeSinceStartup);
            byte[] screenImgData = tex.EncodeToPNG();
            PublicHolder.Instance.GlobalData.Logger("----->EncodeToPNG CaptureScreen:" + Time.realtimeSinceStartup);

            if (screenImgData != null)
            {
                PublicHolder.Instance.GlobalData.Logger("----->SendImageMessageWithData:" + Time.realtimeSinceStartup);
                // The first argument picks the target: for SendImageMessageWithData it is true for
                // the friend session, while for ShareImageMessageToWX it is true for the circle
                // session.
                switch (mCurrentCSRT)
                {
                    case CaptureScreenRequestType.CSRT_ShareToFrientCircleSession:
                        mShareUtility.SendImageMessageWithData(false, screenImgData, shareDescrp);
                        break;
                    case CaptureScreenRequestType.CSRT_ShareToFriendSession:
                        mShareUtility.SendImageMessageWithData(true, screenImgData, shareDescrp);
                        break;
                    case CaptureScreenRequestType.CSRT_ShareToFriendSessionWX:
                        mShareUtility.ShareImageMessageToWX(false, screenImgData, shareDescrp);
                        break;
                    case CaptureScreenRequestType.CSRT_ShareToFrientCircleSessionWX:
                        mShareUtility.ShareImageMessageToWX(true, screenImgData, shareDescrp);
                        break;
                    default:
                        
                            break;
                }
            }

            // The end event fires even when encoding returned null, and the shared state is reset
            // afterwards, so a new capture can then be requested.
            if (EventOnEndCaptureScreenEvent != null)
            {
                EventOnEndCaptureScreenEvent(mCurrentCSRT);
            }
            mCaptureScreenRequest = false;
            mCurrentCSRT = CaptureScreenRequestType.CSRT_None;
        }
    }

     public void LogOut() 
    {
        mChannel.Logout();
    }


    /// <summary>
    /// "__Internal" binds these to native functions linked into the player binary rather than to a
    /// separate library.
    /// </summary>
    [DllImport("__Internal")]
    protected static extern void  shareLocalImageWX( int isSession, int length, IntPtr byteArrPtr, string descrption);

    [DllImport("__Internal")]
    protected static extern void shareLocalImage(int isSession, int length, IntPtr byteArrPtr, string descrption);

    [DllImport("__Internal")]
    protected static extern void openSdkSever(string token);

    /// <summary>
    /// Pass-through to native code; the caller must keep the buffer behind byteArrPtr valid and
    /// unmoved, with at least length bytes, for the duration of the call.
    /// </summary>
    public void ShareLocalImage(int isSession, int length, IntPtr byteArrPtr, string descrption)
    {
        shareLocalImage(isSession, length, byteArrPtr, descrption);
    }

    public void ShareLocalImageWX(int isSession, int length, IntPtr byteArrPtr, string descrption)
    {
        shareLocalImageWX(isSession, length, byteArrPtr, descrption);
    }

    /// <summary>
    /// Same capture setup as the other share methods, but the WX variants always send an empty
    /// description.
    /// </summary>
    public void StartSendImageToFriendWX(Transform lowerLeftPiviot, Transform upperRightPiviot)
    {
        Vector3 downLeft = Camera.main.WorldToScreenPoint(lowerLeftPiviot.position);
        Vector3 topRight = Camera.main.WorldToScreenPoint(upperRightPiviot.position);
        int width = (int)Mathf.Abs(downLeft.x - topRight.x);
        int height = (int)Mathf.Abs(downLeft.y - topRight.y);

        mCurrentCSRT = CaptureScreenRequestType.CSRT_ShareToFriendSessionWX;
        mCaptureScreenRequest = true;

        if (EventOnStartCaptureScreenEvent != null)
        {
            EventOnStartCaptureScreenEvent(mCurrentCSRT);
        }
        StartCoroutine(CaptureScreen(downLeft.x, downLeft.y, width, height, String.Empty));
    }

    public void StartSendImageToFriendCircleWX(Transform lowerLeftPiviot, Transform upperRightPiviot)
    {
        Vector3 downLeft = Camera.main.WorldToScreenPoint(lowerLeftPiviot.position);
        Vector3 topRight = Camera.main.WorldToScreenPoint(upperRightPiviot.position);
        int width = (int)Mathf.Abs(downLeft.x - topRight.x);
        int height = (int)Mathf.Abs(downLeft.y - topRight.y);

        mCurrentCSRT = CaptureScreenRequestType.CSRT_ShareToFrientCircleSessionWX;
        mCaptureScreenRequest = true;

        if (EventOnStartCaptureScreenEvent != null)
        {
            EventOnStartCaptureScreenEvent(mCurrentCSRT);
        }
        StartCoroutine(CaptureScreen(downLeft.x, downLeft.y, width, height, String.Empty));
    }

    /// <summary>
    /// Fixed platform string passed to both SDKLogin requests.
    /// </summary>
    public string PlatfromName
    {
        get
        {
            return "ad";
        }
    }

    /// <summary>
    /// Forwards role data only when the type is Channel_UC and the component is a ChannelOther. It
    /// passes roleId before roleName, the reverse of this method's parameter order.
    /// </summary>
    public void SetUserInfo(string roleName, string roleId, string roleLv, string hostId, string hostName)
    {
        PublicHolder.Instance.GlobalData.Logger("SetUserInfo");

        if (mChannel.ChannelType == PublishChannelTypes.Channel_UC && mChannel is ChannelOther)
        {
            ChannelOther other = (mChannel as ChannelOther);
            other.SetUserInfo(roleId, roleName, roleLv, hostId, hostName);
        }
    }

    /// <summary>
    /// Lets channel components raise the login event without touching the event directly.
    /// </summary>
    public void FireLoginProgressCallBack(CCChannelLoginStatus loginStatus, string descrp)
    {
        if (EventOnLoginProgressCallBack != null)
        {
            EventOnLoginProgressCallBack(loginStatus, descrp);
        }
    }

    /// <summary>
    /// Except for the continue-wait tip, every status clears the current order before listeners
    /// run, so handlers see no current order. Keeping the order for the tip is what allows
    /// continueValidateResurrectionPay to go on querying it.
    /// </summary>
    public void FirePayNativeCallBackEvent(CCChannelPayStatus payStatus, string descrp)
    {
        PublicHolder.Instance.GlobalData.Logger("    public void FirePayNativeCallBackEvent(CCChannelPayStatus payStatus, string descrp)");
        if (payStatus != CCChannelPayStatus.PayStatus_ShowContinueWaitTips)
        {
            mChannel.CurrentOrder = null;
        }

        if (EventPayNativeCallback != null)
        {
            EventPayNativeCallback(payStatus, descrp);
        }


    }

    /// <summary>
    /// Lets channel components report the result of an invite sent from SendYixinInvite.
    /// </summary>
    public void FireOnCompleteSendInviteMessageEvent(string sourceGuyId, int code, string descrp)
    {
        if (EventOnCompleteSendInviteMessage != null)
        {
            EventOnCompleteSendInviteMessage(sourceGuyId, code, descrp);
        }
    }

    /// <summary>
    /// Constant app id sent as the first argument of both SDKLogin requests.
    /// </summary>
    public string GASAppID
    {
        get 
        {
            return "YOUR_GAS_APP_ID";
        }
    }
    /// <summary>
    /// These pass-throughs dereference mChannel, so they require InitChannel to have run.
    /// </summary>
    public CSSocialGuyInfo PlayerInfo { get { return mChannel.PlayerInfo; } }
    public IChannel Channel { get { return mChannel; } } 
    /// <summary>
    /// Returns the instance registered in PublicHolder rather than a static field of this class, so
    /// it is whatever PublicHolder holds.
    /// </summary>
    public static PublishChannelHandler Singleton
    {
        get { return PublicHolder.Instance.PublishChannelHanderer; }
    }
    public Dictionary<string, CSSocialGuyInfo> InGameFriends { get { return mChannel.InGameFriends; } }
    public Dictionary<string, CSSocialGuyInfo> NotInGameFriends { get { return mChannel.NotInGameFriends; } }
    public AndroidJavaObject AnrdoidPlguinInstance { get { return mAnrdoidPlguinInstance; } set { mAnrdoidPlguinInstance = value; } }
    /// <summary>
    /// The setter changes only the stored type: ClearLocalSettings and the properties below follow
    /// it right away, but an already-created channel component keeps its original type.
    /// </summary>
    public PublishChannelTypes ChannelType { get { return mChannelType; } set { mChannelType = value; } }
    /// <summary>
    /// True for the four jailbreak types, which all get ChannelOther in InitChannel.
    /// </summary>
    public bool IsJailBreak { get { return mChannelType == PublishChannelTypes.Channel_IOS_JailBreak_25pp ||
                                            mChannelType == PublishChannelTypes.Channel_IOS_JailBreak_91 ||
                                            mChannelType == PublishChannelTypes.Channel_IOS_JailBreak_kuaiyong ||
                                            mChannelType == PublishChannelTypes.Channel_IOS_JailBreak_tongbutui; } }
    
    //shareUtility
    public ShareUtility ShareUtility { get { return mShareUtility; } }
    /// <summary>
    /// True from sending an SDKLogin request until OnSDKLogin runs; if no reply arrives it stays
    /// true.
    /// </summary>
    public bool IsLoginingWithSDK{ get { return mBIsLoginingWithSDK; } }
    /// <summary>
    /// True exactly for the three SMS types that InitChannel maps to ChannelSMS.
    /// </summary>
    public bool isShowPayBySMSButton { get { return mChannelType == PublishChannelTypes.Channel_SMS_play_telecom ||
                                                     mChannelType == PublishChannelTypes.Channel_SMS_Wo_app ||
                                                     mChannelType == PublishChannelTypes.Channel_SMS_MM_10086; } }
}
