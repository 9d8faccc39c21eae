using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;

public class IChannel : MonoBehaviour
{
    #region Attributes

    protected const string mSMS_TAG_MM_10086 = "mm_10086";
    protected const string mSMS_TAG_Play_Telecom = "play_telecom";
    protected const string mSMS_TAG_Wo_App = "wo_app";

    protected string mAppID;
    protected string mAppKey;
    protected string mAppSecret;

    //for login
    protected string mAccessToken;
    protected string mRefreshToken;
    protected string mOauthCode;

    protected string mSN; //device id for GAS

    protected string mAID; //actually channel id

    protected string mGasUserName; //gateway account server user name.

    public bool isInit;
    protected bool mIsInLoginProgress;

    protected PublishChannelTypes mChannelType;

    protected CSSocialGuyInfo mPlayerInfo; //cache current player's information

    protected ChannelOrderInfo mCurrentOrder;

    protected Dictionary<string, ChannelOrderInfo> mGoodsFromServer;
    protected string mDefaultIapContent;
    private Dictionary<string, Dictionary<string, string>> mSMSProductId;
    private string persistDataPath;

    #endregion

    public IChannel()
    {
        mAppID = string.Empty;
        mAppKey = string.Empty;
        mAppSecret = string.Empty;
        mAccessToken = string.Empty;
        mRefreshToken = string.Empty;
        mOauthCode = string.Empty;
        mSN = string.Empty;
        mAID = string.Empty;
        mGasUserName = "0";
        mChannelType = PublishChannelTypes.Channel_360;
        mPlayerInfo = new CSSocialGuyInfo();
        mGoodsFromServer = new Dictionary<string, ChannelOrderInfo>();
        mDefaultIapContent = string.Empty;

        mSMSProductId = new Dictionary<string, Dictionary<string, string>> {
            {"sms_energy5", new Dictionary<string, string> {
                    {"mm_10086", "30000869578101"},
                    {"wo_app", "001,1"},
                    {"play_telecom", "sms_energy5"}}},
            {"sms_resurrection", new Dictionary<string, string> {
                    {"mm_10086", "30000869578102"},
                    {"wo_app", "002,1"},
                    {"play_telecom", "sms_resurrection"}}},
            {"sms_giftpackage2", new Dictionary<string, string> {
                    {"mm_10086", "30000869578103"},
                    {"wo_app", "003,1"},
                    {"play_telecom", "sms_giftpackage2"}}},
            {"sms_giftpackage6", new Dictionary<string, string> {
                    {"mm_10086", "30000869578104"},
                    {"wo_app", "004,1"},
                    {"play_telecom", "sms_giftpackage6"}}},
            {"sms_gouyu60", new Dictionary<string, string> {
                    {"mm_10086", "30000869578105"},
                    {"wo_app", "005,1"},
                    {"play_telecom", "sms_gouyu60"}}},
            {"sms_yue30", new Dictionary<string, string> {
                    {"mm_10086", "30000869578106"},
                    {"wo_app", "006,1"},
                    {"play_telecom", "sms_yue30"}}}};

        mLastTradeProductName = string.Empty;
        mLastTradeOrderId = string.Empty;
        mLastTradeQuerryCountLimit = 1;
    }

    //keys to get local data
    public static string AccessTokenKey = @"AcessToken_Editor";
    public static string RefreshTokenKey = @"RefreshToken_Editor";
    public static string AIDKey = @"AID_Editor";
    public static string SNKey = @"SN_Editor";
    public static string GasUserNameKey = @"GasUserName_Editor";

    //load from server
    #region channels' goods
    public virtual void Init()
    {
    }

    public virtual void SetFloatBtn(bool show)
    {
#if UNITY_ANDROID
      using (AndroidJavaClass jc = new AndroidJavaClass("com.netease.ntunisdk.base.SdkU3d"))
      {
          using (AndroidJavaObject activity = jc.CallStatic<AndroidJavaObject>("getInst"))
          {
              activity.Call("ntSetFloatBtnVisible", show);
          }
      }
#endif
    }

    private void Awake()
    {
        //this is not always working for some channels.
        DontDestroyOnLoad(this.gameObject);

        mDefaultIapContent = @"{
""list"":[
{
""Name"": ""gouyu60"",
""Descrp"": ""60个勾玉"",
""Price"": ""6"",
""Ratio"": ""1""
}
,
{
""Name"": ""gouyu320"",
""Descrp"": ""320个勾玉"",
""Price"": ""30"",
""Ratio"": ""1""
}
,
{
""Name"": ""gouyu750"",
""Descrp"": ""750个勾玉"",
""Price"": ""68"",
""Ratio"": ""1""
}
,
{
""Name"": ""gouyu1890"",
""Descrp"": ""1890个勾玉"",
""Price"": ""168"",
""Ratio"": ""1""
}
,
{
""Name"": ""gouyu3800"",
""Descrp"": ""3800个勾玉"",
""Price"": ""328"",
""Ratio"": ""1""
}
,
{
""Name"": ""gouyu7800"",
""Descrp"": ""7800个勾玉"",
""Price"": ""648"",
""Ratio"": ""1""
}
,
{
""Name"": ""yue30"",
""Descrp"": ""月卡"",
""Price"": ""30"",
""Ratio"": ""1""
}
,
{
""Name"": ""sms_resurrection"",
""Descrp"": ""复活"",
""Price"": ""2"",
""Ratio"": ""1""
}
,
{
""Name"": ""sms_energy5"",
""Descrp"": ""5个饭团"",
""Price"": ""2"",
""Ratio"": ""1""
}
,
{
""Name"": ""sms_yue30"",
""Descrp"": ""月卡"",
""Price"": ""30"",
""Ratio"": ""1""
}
,
{
""Name"": ""sms_gouyu60"",
""Descrp"": ""60勾玉"",
""Price"": ""6"",
""Ratio"": ""1""
}
,
{
""Name"": ""sms_giftpackage2"",
""Descrp"": ""2元超值礼包"",
""Price"": ""2"",
""Ratio"": ""1""
}
,
{
""Name"": ""sms_giftpackage6"",
""Descrp"": ""6元超值礼包"",
""Price"": ""6"",
""Ratio"": ""1""
}
,
{
""Name"": ""giftpackage18"",
""Descrp"": ""18元超值礼包"",
""Price"": ""18"",
""Ratio"": ""1""
}
,
{
""Name"": ""giftpackage30"",
""Descrp"": ""30元超值礼包"",
""Price"": ""30"",
""Ratio"": ""1""
}
,
{
""Name"": ""giftpackage68"",
""Descrp"": ""68元超值礼包"",
""Price"": ""68"",
""Ratio"": ""1""
}
,
{
""Name"": ""giftpackage168"",
""Descrp"": ""168元超值礼包"",
""Price"": ""168"",
""Ratio"": ""1""
}

]
}
";
    }

    public virtual bool WillLoginDirectly()
    {
        return false;
    }

    public virtual bool IsSDKSupport()
    {
        return false;
    }

    public virtual void exit()
    {
    }

    //every channel has its own way to validate tokens.
    public virtual bool CheckLocalTokens()
    {
        return false;
    }

    public void DeserializeLocalSettings()
    {
        mAccessToken = PlayerPrefs.GetString(AccessTokenKey, string.Empty);
        mRefreshToken = PlayerPrefs.GetString(RefreshTokenKey, string.Empty);
        mSN = PlayerPrefs.GetString(SNKey, string.Empty);
        mAID = PlayerPrefs.GetString(AIDKey, string.Empty);
        mGasUserName = PlayerPrefs.GetString(GasUserNameKey, "0");
    }

    public void SerializeLocalSettings()
    {
        PlayerPrefs.SetString(AccessTokenKey, mAccessToken);
        PlayerPrefs.SetString(RefreshTokenKey, mRefreshToken);
    }

    public void SerializeSNAndAID()
    {
        PlayerPrefs.SetString(AIDKey, mAID);
        PlayerPrefs.SetString(SNKey, mSN);
        PlayerPrefs.SetString(GasUserNameKey, mGasUserName);
    }

    public void ForceSerializeTokens(string accessToken, string refreshToken)
    {
        mAccessToken = accessToken;
        mRefreshToken = refreshToken;
        SerializeLocalSettings();

        //We set the retrieved = false when we re-authenticated since the changing account options
        mPlayerInfo.Retrived = false;
    }

    public void ClearLocalSettings()
    {
        PlayerPrefs.SetString(AccessTokenKey, string.Empty);
        PlayerPrefs.SetString(RefreshTokenKey, string.Empty);
        PlayerPrefs.SetString(AIDKey, string.Empty);
        PlayerPrefs.SetString(SNKey, string.Empty);
        PlayerPrefs.SetString(GasUserNameKey, "0");
        mAccessToken = string.Empty;
        mRefreshToken = string.Empty;
        mPlayerInfo = new CSSocialGuyInfo();
        mSN = string.Empty;
        mAID = string.Empty;
        mGasUserName = "0";
    }

    public virtual void OnGASAuthSuccess()
    {
    }

    public virtual void SyncAllGoodsInfo()
    {
        StartCoroutine(syncAllGoodsInfoImp());
    }

    protected IEnumerator syncAllGoodsInfoImp()
    {
        string postUrl = PublishChannelHandler.Singleton.PayServerUrl + "/retrieveAllGoods?platform=" + PublishChannelHandler.Singleton.PlatfromName;
        PublicHolder.Instance.GlobalData.Logger(postUrl);
        WWW www = new WWW(postUrl);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            parseGoodsInfo(mDefaultIapContent);
        }
        else
        {
            PublicHolder.Instance.GlobalData.Logger(@"Respose: Retrieve orders from server: " + www.text);
            parseGoodsInfo(www.text);
        }
    }

    //parse the json string into mGoodsFromServer
    protected void parseGoodsInfo(string content)
    {
        mGoodsFromServer.Clear();

        try
        {
            SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(content);
            foreach (SimpleJSON.JSONNode list_item in node["list"].Childs)
            {
                string name = (string)list_item["Name"];
                string price = (string)list_item["Price"];
                string descrp = (string)list_item["Descrp"];
                string ratio = (string)list_item["Ratio"];

                ChannelOrderInfo coi = new ChannelOrderInfo();
                coi.GoodsName = name;
                coi.GoodsPrice = price;
                coi.GoodsDescrp = descrp;
                coi.Ratio = ratio;
                mGoodsFromServer[name] = coi;
            }
            onSuccessRetrieveGoods();
        }
        catch (Exception e)
        {
            PublicHolder.Instance.GlobalData.Logger(e.Message, true);
        }
        finally
        {
        }
    }

    public virtual void onSuccessRetrieveGoods()
    {
    }

    #endregion

    #region login and logout status
    //virtual function
    //the code to get a new access token.
    public virtual void StartGetAccessToken()
    {
        StartCoroutine(getAccessTokenImp(mOauthCode));
    }

    protected virtual IEnumerator getAccessTokenImp(string oauthCode)
    {
        yield return null;
    }

    //virtual function
    public virtual void OpenURLFromUnity(string url)
    {
    }

    //virtual function
    public virtual bool isLoginByYinxin()
    {
        return false;
    }

    //virtual function
    public virtual void DoWebLogin()
    {
    }

    //virtual function
    public virtual void Login()
    {
    }

    //virtual function
    public virtual void Logout()
    {
    }

    //virtual function
    public virtual void Pay(string productName, ulong packageCode)
    {
    }

    //virtual function
    public virtual void SwitchAccount()
    {
    }

    //virtual function
    public virtual void ParseSauthMessage(string message)
    {
    }

    //virtual function
    public virtual void ParseOauthMessage(string message)
    {
    }

    //virtual function
    public virtual void ProcessFailOauth(string failCode, ref CCChannelLoginStatus status, ref string descrp)
    {
    }

    //virtual function
    public virtual void ProcessNativePayCallack(string callbackCode, ref CCChannelPayStatus status, ref string descrp)
    {
    }

	public virtual void HideFloatBtn()
    {
    }
    public virtual void GetAnnouncementInfo()
    {
    }

    #endregion
    #region func
    /// <param name="width"> thumbnail width</param>
    /// <param name="height"> thumbnail height</param>
    public IEnumerator RetrieveProfileIcon(CSSocialGuyInfo guy, int width = 64, int height = 64, bool withSize = true)
    {
        if (string.IsNullOrEmpty(guy.IconUrl))
            yield break;

        if (guy.IconUrl == @"null")
        {
            guy.ProfileTex = null;
            yield break;
        }

        string fileName = guy.ID + @".png";
        string path = getDocumentPath(fileName);
        WWW localImage = new WWW(@"file://" + path);
        yield return localImage;
        if (string.IsNullOrEmpty(localImage.error))
        {
            if (localImage.texture != null)
            {
                Texture2D tex = localImage.texture;
                guy.ProfileTex = tex;
            }
            else //an error has occured.
            {
                guy.ProfileTex = null;
            }
        }
        else
        {
            string urlWithSize = !withSize ? guy.IconUrl : guy.IconUrl + @"?imageView&thumbnail=" + width.ToString() + @"y" + height.ToString();
            WWW www = new WWW(urlWithSize);
            yield return www;

            if (www.error != null)
            {
                PublicHolder.Instance.GlobalData.Logger(@"Error: " + www.error.ToString());
                yield break;
            }

            if (www.texture != null)
            {
                Texture2D tex = www.texture;
                guy.ProfileTex = tex;
                if (tex != null)
                {
                    byte[] pngData = tex.EncodeToPNG();

                    try
                    {
                        System.IO.File.WriteAllBytes(path, pngData);
                    }
                    catch (IOException e)
                    {
                        PublicHolder.Instance.GlobalData.Logger(@" retrieve profile icon fail: " + e.Message, true);
                    }
                }
                else
                {
                    guy.ProfileTex = null;
                }
            }
            else
            {
                PublicHolder.Instance.GlobalData.Logger(@"No Texture from WWW.Texture");
                guy.ProfileTex = null;
            }
        }
    }

    private string getDocumentPath(string name)
    {
        string path = null;

        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
                string curPath = System.IO.Directory.GetCurrentDirectory();
                path = System.IO.Path.Combine(curPath, name);
                break;
            case RuntimePlatform.Android:
                if (!string.IsNullOrEmpty(persistDataPath))
                {
                    path = System.IO.Path.Combine(persistDataPath, name);
                }
                else
                {
                    path = System.IO.Path.Combine(Application.persistentDataPath, name);
                }
                break;
            case RuntimePlatform.IPhonePlayer:
                if (!string.IsNullOrEmpty(persistDataPath))
                {
                    path = System.IO.Path.Combine(persistDataPath, name);
                }
                else
                {
                    path = System.IO.Path.Combine(Application.persistentDataPath, name);
                }
                break;
            default:
                return string.Empty;
        }
        return path;
    }


    #endregion


    #region properties

    public string ChannelName
    {
        get
        {
            switch (mChannelType)
            {
                case PublishChannelTypes.Channel_Appstore:
                    return "app_store";
                case PublishChannelTypes.Channel_Netease:
                    return "netease";
                case PublishChannelTypes.Channel_91:
                case PublishChannelTypes.Channel_IOS_JailBreak_91:
                    return "91_assistant";
                case PublishChannelTypes.Channel_Tongbutui:
                    return "tongbutui";
                case PublishChannelTypes.Channel_PP:
                    return "25pp";
                case PublishChannelTypes.Channel_Kuaiyong:
                    return "kuaiyong";
                case PublishChannelTypes.Channel_UC:
                    return "uc_platform";
                case PublishChannelTypes.Channel_Dangle:
                    return "dangle";
                case PublishChannelTypes.Channel_Duoku:
                    return "duoku";
                case PublishChannelTypes.Channel_Wandoujia:
                    return "wandoujia";
                case PublishChannelTypes.Channel_Xiaomi:
                    return "xiaomi_app";
                case PublishChannelTypes.Channel_360:
                case PublishChannelTypes.Channel_duandai:
                    return "360_assistant";
                case PublishChannelTypes.Channel_Yixin:
                    return "yixin";
                case PublishChannelTypes.Channel_Oppo:
                    return "oppo";
                case PublishChannelTypes.Channel_Egame:
                    return "play";
                case PublishChannelTypes.Channel_Lenovo:
                    return "lenovo_open";
                case PublishChannelTypes.Channel_Vivo:
                    return "nearme_vivo";
                case PublishChannelTypes.Channel_Huawei:
                    return "huawei";
                case PublishChannelTypes.Channel_Meizu_sdk:
                    return "meizu_sdk";
                case PublishChannelTypes.Channel_Meizu_self:
                    return "meizu_self";
                case PublishChannelTypes.Channel_Meizu_37:
                    return "meizu_sdk";
                case PublishChannelTypes.Channel_SMS_Wo_app:
                    return mSMS_TAG_Wo_App;
                case PublishChannelTypes.Channel_SMS_MM_10086:
                    return mSMS_TAG_MM_10086;
                case PublishChannelTypes.Channel_SMS_play_telecom:
                    return mSMS_TAG_Play_Telecom;
                case PublishChannelTypes.Channel_IOS_JailBreak_25pp:
                    return "25pp";
                case PublishChannelTypes.Channel_IOS_JailBreak_tongbutui:
                    return "tongbutui";
                case PublishChannelTypes.Channel_IOS_JailBreak_kuaiyong:
                    return "kuaiyong";
                case PublishChannelTypes.Channel_Flyme:
                    return "flyme";
                default:
                    return string.Empty;
            }
        }
    }


    public string ChannelNameForLogin
    {
        get
        {            
            switch (mChannelType)
            {
                case PublishChannelTypes.Channel_SMS_play_telecom:
                case PublishChannelTypes.Channel_SMS_Wo_app:
                case PublishChannelTypes.Channel_SMS_MM_10086:
                    return "yixin";
                default:
                    return ChannelName;
            }
        }
    }

    public int ChannelCode
    {
        get
        {
            switch (mChannelType)
            {

                case PublishChannelTypes.Channel_Appstore:
                    return 2;
                case PublishChannelTypes.Channel_Netease:
                    return 100;
                case PublishChannelTypes.Channel_91:
                    return 5;
                case PublishChannelTypes.Channel_Tongbutui:
                    return 12;
                case PublishChannelTypes.Channel_PP:
                    return 13;
                case PublishChannelTypes.Channel_Kuaiyong:
                    return 14;
                case PublishChannelTypes.Channel_UC:
                    return 7;
                case PublishChannelTypes.Channel_Dangle:
                    return 11;
                case PublishChannelTypes.Channel_Duoku:
                    return 6;
                case PublishChannelTypes.Channel_Wandoujia:
                    return 9;
                case PublishChannelTypes.Channel_Xiaomi:
                    return 8;
                case PublishChannelTypes.Channel_360:
                case PublishChannelTypes.Channel_duandai:
                    return 4;
                case PublishChannelTypes.Channel_Yixin:
                    return 1;
                case PublishChannelTypes.Channel_Oppo:
                    return 10;
                case PublishChannelTypes.Channel_Egame:
                    return 3;
                case PublishChannelTypes.Channel_Lenovo:
                    return 19;
                case PublishChannelTypes.Channel_Huawei:
                    return 20;
                case PublishChannelTypes.Channel_Vivo:
                    return 21;
                case PublishChannelTypes.Channel_Meizu_sdk:
                case PublishChannelTypes.Channel_Meizu_self:
                case PublishChannelTypes.Channel_Meizu_37:
                    return 22;
                case PublishChannelTypes.Channel_SMS_MM_10086:
                    return 27;
                case PublishChannelTypes.Channel_SMS_Wo_app:
                    return 28;
                case PublishChannelTypes.Channel_SMS_play_telecom:
                    return 29;
                case PublishChannelTypes.Channel_IOS_JailBreak_25pp:
                    return 13;
                case PublishChannelTypes.Channel_IOS_JailBreak_91:
                    return 25;
                case PublishChannelTypes.Channel_IOS_JailBreak_tongbutui:
                    return 12;
                case PublishChannelTypes.Channel_IOS_JailBreak_kuaiyong:
                    return 14;
                case PublishChannelTypes.Channel_Flyme:
                    return 30;
                default:
                    return 100;
            }
        }
    }

    public string UserNameWithAddOn
    {
        get
        {
            if (string.IsNullOrEmpty(mGasUserName))
            {
                mGasUserName = "0";
            }

            bool hasStr = mGasUserName.Contains("@");

            switch (mChannelType)
            {
                case PublishChannelTypes.Channel_Appstore:
                    return mGasUserName;
                case PublishChannelTypes.Channel_Netease:
                    return hasStr ? mGasUserName : mGasUserName + "@ad.official.win.gateway.example";
                case PublishChannelTypes.Channel_91:
                case PublishChannelTypes.Channel_IOS_JailBreak_91:
                    return hasStr ? mGasUserName : mGasUserName + "@ad.91_assistant.win.gateway.example";
                case PublishChannelTypes.Channel_Tongbutui:
                    return hasStr ? mGasUserName : mGasUserName + "@pb.tongbutui.win.gateway.example";
                case PublishChannelTypes.Channel_PP:
                    return hasStr ? mGasUserName : mGasUserName + "@ad.official.win.gateway.example";
                case PublishChannelTypes.Channel_Kuaiyong:
                    return hasStr ? mGasUserName : mGasUserName + "@pb.kuaiyong.win.gateway.example";
                case PublishChannelTypes.Channel_UC:
                    return hasStr ? mGasUserName : mGasUserName + "@ad.uc_platform.win.gateway.example";
                case PublishChannelTypes.Channel_Dangle:
                    return hasStr ? mGasUserName : mGasUserName + "@ad.dangle.win.gateway.example";
                case PublishChannelTypes.Channel_Duoku:
                    return hasStr ? mGasUserName : mGasUserName + "@ad.duoku.win.gateway.example";
                case PublishChannelTypes.Channel_Wandoujia:
                    return hasStr ? mGasUserName : mGasUserName + "@ad.wandoujia.win.gateway.example";
                case PublishChannelTypes.Channel_Xiaomi:
                    return hasStr ? mGasUserName : mGasUserName + "@ad.xiaomi_app.win.gateway.example";
                case PublishChannelTypes.Channel_360:
                case PublishChannelTypes.Channel_duandai:
                    return hasStr ? mGasUserName : mGasUserName + "@ad.360_assistant.win.gateway.example";
                case PublishChannelTypes.Channel_Oppo:
                    return hasStr ? mGasUserName : mGasUserName + "@ad.oppo.win.gateway.example";
                case PublishChannelTypes.Channel_Egame:
                    return hasStr ? mGasUserName : mGasUserName + "@ad.play.win.gateway.example";
                case PublishChannelTypes.Channel_Vivo:
                    return hasStr ? mGasUserName : mGasUserName + "@ad.nearme_vivo.win.gateway.example";
                case PublishChannelTypes.Channel_Huawei:
                    return hasStr ? mGasUserName : mGasUserName + "@ad.huawei.win.gateway.example";
                case PublishChannelTypes.Channel_Lenovo:
                    return hasStr ? mGasUserName : mGasUserName + "@ad.lenovo_open.win.gateway.example";
                case PublishChannelTypes.Channel_Yixin:
                case PublishChannelTypes.Channel_SMS_play_telecom:
                case PublishChannelTypes.Channel_SMS_Wo_app:
                case PublishChannelTypes.Channel_SMS_MM_10086:
                    return hasStr ? mGasUserName : mGasUserName + "@ad.yixin.win.gateway.example";
                case PublishChannelTypes.Channel_Meizu_sdk:
                    return hasStr ? mGasUserName : mGasUserName + "@ad.meizu_sdk.win.gateway.example";
                case PublishChannelTypes.Channel_Meizu_self:
                    return hasStr ? mGasUserName : mGasUserName + "@ad.meizu_self.win.gateway.example";
                case PublishChannelTypes.Channel_Meizu_37:
                    return hasStr ? mGasUserName : mGasUserName + "@ad.meizu_sdk.win.gateway.example";
                case PublishChannelTypes.Channel_IOS_JailBreak_25pp:
                    return hasStr ? mGasUserName : mGasUserName + "@pb.25pp.win.gateway.example";
                case PublishChannelTypes.Channel_IOS_JailBreak_tongbutui:
                    return hasStr ? mGasUserName : mGasUserName + "@pb.tongbutui.win.gateway.example";
                case PublishChannelTypes.Channel_IOS_JailBreak_kuaiyong:
                    return hasStr ? mGasUserName : mGasUserName + "@pb.kuaiyong.win.gateway.example";
                default:
                    return mPlayerInfo.ID;
            }
        }
    }
    #endregion
    #region static utility
    public static string DecodeBase64(string code)
    {
        string decodedString = string.Empty;
        byte[] bytes = Convert.FromBase64String(code);
        try
        {
            decodedString = Encoding.UTF8.GetString(bytes);
        }
        catch
        {
            decodedString = code;
        }
        return cleanString(decodedString);
    }

    public static string EncodeToBase64(string src)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(src);
        return Convert.ToBase64String(bytes);
    }
    #endregion
    static string cleanString(string newStr)
    {
        string temp = newStr.Replace('\r', '\0');
        return temp.Replace('\n', '\0');
    }

    #region property getter&setter
    public CSSocialGuyInfo PlayerInfo
    {
        get { return mPlayerInfo; }
    }

    public string AppID
    {
        get { return mAppID; }
    }

    public string AppKey
    {
        get { return mAppKey; }
    }

    public string AppSecret
    {
        get { return mAppSecret; }
    }

    public string AccessToken
    {
        get { return mAccessToken; }
    }

    public string RefreshToken
    {
        get { return mRefreshToken; }

        set { mRefreshToken = value; }
    }

    public string OauthCode
    {
        get { return mOauthCode; }

        set { mOauthCode = value; }
    }

    public PublishChannelTypes ChannelType
    {
        get { return mChannelType; }

        set { mChannelType = value; }
    }

    public ChannelOrderInfo CurrentOrder
    {
        get { return mCurrentOrder; }

        set { mCurrentOrder = value; }
    }

    public string SN
    {
        get { return mSN; }
        set { mSN = value; }
    }

    public string AID
    {
        get { return mAID; }
        set { mAID = value; }
    }

    public string GasUserName
    {
        get { return mGasUserName; }
        set { mGasUserName = value; }
    }

    public bool IsInLoginProgress
    {
        get { return mIsInLoginProgress; }
        set { mIsInLoginProgress = value; }
    }


    //getter&setter
    public virtual Dictionary<string, CSSocialGuyInfo> InGameFriends
    {
        get { return null; }
    }

    public virtual Dictionary<string, CSSocialGuyInfo> NotInGameFriends
    {
        get { return null; }
    }

    protected virtual Dictionary<string, Dictionary<string, string>> SMSProductId
    {
        get { return mSMSProductId; }
    }

    protected virtual string ExtraDataForDoTrade(string productName)
    {
        return string.Empty;
    }

    //tag for pay function
    private string mLastTradeProductName;
    public string LastTradeProductName
    {
        get { return mLastTradeProductName; }
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                mLastTradeProductName = string.Empty;
            }
            else
            {
                mLastTradeProductName = value;
            }
            mLastTradeStatusCode = CCChannelPayStatus.PayStatus_Unknow;
            mLastTradeQuerryCount = 0;
        }
    }

    private string mLastTradeOrderId;

    public string LastTradeOrderId
    {
        get { return mLastTradeOrderId; }
        set { mLastTradeOrderId = value; }
    }

    private CCChannelPayStatus mLastTradeStatusCode;

    public CCChannelPayStatus LastTradeStatusCode
    {
        get { return mLastTradeStatusCode; }
        set
        {
            mLastTradeStatusCode = value;
            switch (mLastTradeStatusCode)
            {
                case CCChannelPayStatus.PayStatus_PayWaitingSuccess:
                    mLastTradeQuerryCountLimit = 6;
                    break;
                default:
                    mLastTradeQuerryCountLimit = 1;
                    break;
            }
        }
    }

    public void setLastTradeStatusCode(int code)
    {
        switch (code)
        {
            case 1:
                LastTradeStatusCode = CCChannelPayStatus.PayStatus_PayWaitingSuccess;
                break;
            case 2:
                LastTradeStatusCode = CCChannelPayStatus.PayStatus_PaySuccess;
                break;
            default:
                LastTradeStatusCode = CCChannelPayStatus.PayStatus_PayFail;
                break;
        }
    }

    private int mLastTradeQuerryCount;
    private int mLastTradeQuerryCountLimit;

    public int getNextQuerryGap()
    {
        mLastTradeQuerryCount++;
        if (mLastTradeQuerryCount == 1)
        {
            return 3;
        }
        else if (mLastTradeQuerryCount < mLastTradeQuerryCountLimit)
        {
            return 5;
        }
        else
        {
            return -1;
        }
    }

    public void clearQuerryCount()
    {
        mLastTradeQuerryCount = 0;
    }

    public bool needShowContinueWaitDialog()
    {
        if (LastTradeStatusCode == CCChannelPayStatus.PayStatus_PayWaitingSuccess)
        {
            return true;
        }
        return false;
    }

    public bool isResurrectionPay()
    {
        if (("sms_resurrection" == mLastTradeProductName) ||
            ("com.netease.rz.resurrection" == mLastTradeProductName))
        {
            return true;
        }
        return false;
    }

    public bool canJeepOverValidatingOrder()
    {
        if (("sms_resurrection" == mLastTradeProductName) ||
            ("com.netease.rz.resurrection" == mLastTradeProductName))
        {
            if (LastTradeStatusCode == CCChannelPayStatus.PayStatus_PaySuccess)
            {
                return true;
            }
        }
        return false;
    }
    #endregion


}
