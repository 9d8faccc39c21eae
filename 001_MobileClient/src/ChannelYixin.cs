/*
 * Connects the game to the Yixin social and payment services through a native plugin, web requests
 * and an in-app web view. Login works either through the plugin or through an OAuth page in
 * UniWebView that hands the returned code to the plugin; the plugin's Base64 login messages then
 * fill the tokens and player profile and start a friend-list download. That download rebuilds
 * three shared dictionaries keyed by account ID, and SyncFriendFromYixin uses the in-game one to
 * queue server-side friend additions and deletions. Those run one request at a time through
 * callbacks that re-subscribe themselves. Payments create a single order per Pay call and pass the
 * trade serial and pay URL to the plugin.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JsonFx.Json;
using SimpleJSON;
using System.Text;
using System.Security.Cryptography;

public class ChannelYixin : IChannel {

	  /// <summary>
	  /// Only exposed through OauthSuccess; no method in this class assigns it.
	  /// </summary>
	  protected   bool mOauthSuccess;

    /// <summary>
    /// All three maps are keyed by accountId and rebuilt together by getFriendListImp; each entry
    /// of mAllYixinFriends is also placed in exactly one of the in-game or not-in-game maps, chosen
    /// by its ingame flag.
    /// </summary>
    protected Dictionary <string,CSSocialGuyInfo> mAllYixinFriends = new Dictionary<string,CSSocialGuyInfo>();
    protected Dictionary <string,CSSocialGuyInfo> mInGameFriends = new Dictionary<string,CSSocialGuyInfo>();
    protected Dictionary <string,CSSocialGuyInfo> mNotInGameFriends = new Dictionary<string,CSSocialGuyInfo>();

	
	  protected   string mLastErrorMsg = string.Empty;
	  protected   bool mAccessTokenExpired = true;

    protected string _errorMessage = string.Empty;

    protected IAPPersistData mIAPdata = new IAPPersistData();

    /// <summary>
    /// Work queues for the sync chain: both are consumed from index 0, one request per callback, so
    /// only one add or delete is ever in flight.
    /// </summary>
    List<string> mYixinFriendIDsToAdd;
    List<uint> mYixinFriendIDsToSub;
    protected UniWebView _webView;
    protected bool mIsFirstRequestedProductList = false;
    /// <summary>
    /// Reset at the start of each sync and set by any add or delete whose reply's first cell is
    /// "0"; when both queues are empty it decides whether the friend list is reloaded from the
    /// server.
    /// </summary>
    private bool isFriendInfoChanged=false;
    public bool isGetMyYixinInfo = false;
    public bool isGetAccessToken=false;

#region Yixin SDK

    /// <summary>
    /// "__Internal" binds these to functions linked into the app binary itself rather than to a
    /// separate library.
    /// </summary>
    [DllImport("__Internal")]
    public static extern int isYXSupport();

    [DllImport("__Internal")]
    public static extern int isYXInstalled();

    [DllImport("__Internal")]
    public static extern void initYX();

    [DllImport("__Internal")]
    public static extern void initWX();
		
    [DllImport("__Internal")]
    public static extern void sendYXQauthTokenRequest();
  
    [DllImport("__Internal")]
    public static extern void openUrlFromUnity(string url);

#endregion

      public ChannelYixin(){
            
      }

      public static string UserAccessToken = "YOUR_USER_ACCESS_TOKEN";

       /// <summary>
       /// The stored-setting key names are assigned only outside the editor. IAP persist data is
       /// deserialized last, after the app identifiers are set.
       /// </summary>
       public override void Init()
       {
            mAppID = "YOUR_APP_ID";
		        mAppKey = string.Empty;
		        mAppSecret = "YOUR_APP_SECRET";



            if (Application.isEditor == false)
            {
                AccessTokenKey = "AcessTokenYixin";
                RefreshTokenKey = "RefreshTokenYixin";
                AIDKey = "AIDYixin";
                SNKey = "SNYixin";
                GasUserNameKey = "GASUserNameYixin";
            }

           
            InitYX();
            InitWX();
     
            mIAPdata.DeserializeData();
       }
       private void OnDestroy()
	     {
	     }

       /// <summary>
       /// Both tokens must be non-empty; a stored access token without a refresh token counts as
       /// not logged in.
       /// </summary>
       public override bool CheckLocalTokens ()
       {
           if (mAccessToken == string.Empty || mRefreshToken == string.Empty)
           {
               return false;
           }
           return true;
       }
       public override void onSuccessRetrieveGoods()
       {
       }
       /// <summary>
       /// In the editor this is always true; on device it is true only when the Android plugin's
       /// IsYxAppInstalledEx returns exactly 1.
       /// </summary>
       public override bool IsSDKSupport()
       {
            PublicHolder.Instance.GlobalData.Logger("Check sdk support",false);
            if(Application.isEditor) return true;

            int result = PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call<int>("IsYxAppInstalledEx");

            return result == 1;
       }

		public  void InitYX ()
		{
		}
		public  void InitWX ()
		{
		}
		/// <summary>
		/// The payload is Base64-decoded. Each nested section ("token", "user", then "userinfo") is
		/// re-serialized with ToString and parsed again before its fields are read. Tokens and
		/// profile are written before SerializeLocalSettings so the saved state includes them. The
		/// friend list is requested last because it needs the new access token. The icon download
		/// starts only when the icon URL is non-empty.
		/// </summary>
		public override void ParseSauthMessage (string message)
    {
        message = IChannel.DecodeBase64(message);

        PublicHolder.Instance.GlobalData.Logger("Sauth message received",false);

        JSONNode json = JSON.Parse(message);

        string tokenStr = json["token"].ToString();
        
        JSONNode node1 = JSON.Parse (tokenStr);
        mAccessToken = node1["access_token"].Value;
        mRefreshToken = node1["refresh_token"].Value;

        string userStr = json["user"].ToString();
        JSONNode node2 = JSON.Parse(userStr);

        string userInfoStr = node2["userinfo"].ToString();

        JSONNode node3 = JSON.Parse(userInfoStr);
        string accountId = node3["accountId"].Value;
        string nick = node3["nick"].Value;
        string icon = node3["icon"].Value;//User icon

        mPlayerInfo.Name = nick;
        mPlayerInfo.ID = accountId;
        mPlayerInfo.IconUrl = icon;
        mPlayerInfo.Retrived = true;

        //Retrieve user's profile icon
        if(mPlayerInfo.IconUrl != string.Empty)
        {
            StartRetriveGuyProfileIcon(mPlayerInfo);
        }

        SerializeLocalSettings();

        GetYixinFriendList();
    }

    /// <summary>
    /// Same decode-and-parse sequence as ParseSauthMessage, used for the OAuth result: set tokens,
    /// fill mPlayerInfo, fetch the icon when present, save settings, then load friends.
    /// </summary>
    public override void ParseOauthMessage(string message)
    {
        message = IChannel.DecodeBase64(message);
        PublicHolder.Instance.GlobalData.Logger("Oauth message received",false);
        JSONNode json = JSON.Parse(message);


        string tokenStr = json["token"].ToString();
        JSONNode node1 = JSON.Parse(tokenStr);
        mAccessToken = node1["access_token"].Value;
        mRefreshToken = node1["refresh_token"].Value;

        string userStr = json["user"].ToString();
        JSONNode node2 = JSON.Parse(userStr);

        string userInfoStr = node2["userinfo"].ToString();

        JSONNode node3 = JSON.Parse(userInfoStr);
        string accountId = node3["accountId"].Value;
        string nick = node3["nick"].Value;
        string icon = node3["icon"].Value;//User icon

        mPlayerInfo.Name = nick;
        mPlayerInfo.ID = accountId;
        mPlayerInfo.IconUrl = icon;
        mPlayerInfo.Retrived = true;

        //Retrieve user's profile icon
        if (mPlayerInfo.IconUrl != string.Empty)
        {
            StartRetriveGuyProfileIcon(mPlayerInfo);
        }
        SerializeLocalSettings();
        GetYixinFriendList();
    }
		public override void OpenURLFromUnity (string url)
		{
				openUrlFromUnity(url);
		}
		/// <summary>
		/// Computes which in-game friends to add on the server and which stored friends to delete,
		/// then starts the request chain. It runs only when at least one in-game friend is known
		/// and the player's mySnType is 1 or 2. Stored friends are matched to channel friends by
		/// SnType plus SnID.
		/// </summary>
		public void SyncFriendFromYixin(){

		  if(mInGameFriends.Keys.Count<=0)return;
		  byte myST = PublicHolder.Instance.GlobalData.mySnType;
		  if(myST != 1 && myST != 2){
				return;
			}
			mYixinFriendIDsToAdd = new List<string>(mInGameFriends.Keys );
		  mYixinFriendIDsToSub = new List<uint>();

			isFriendInfoChanged= false;
			// Iterating backwards keeps RemoveAt from shifting entries that have not been checked
			// yet. An ID stays queued when no stored friend matches it, or when the match is the
			// player's own record.
			for (int i = mYixinFriendIDsToAdd.Count - 1; i >= 0; --i) {
				CSGlobalData.FriendProperty friend = PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend.Find (obj => {
					return obj.SnType == myST && obj.SnID.Equals (mYixinFriendIDsToAdd [i]);
				});
				if (friend != null && friend.id != PublicHolder.Instance.GlobalData.myId) {
					//需要添加的好友SN是服务器DB中已经存储的好友
					mYixinFriendIDsToAdd.RemoveAt (i);
				}
			}
		  // Caps a single sync at 50 additions by dropping random entries; with 53 queued, three
		  // random removals leave 50. Random.Range with int arguments excludes the upper bound, so
		  // the index is always valid.
		  while(mYixinFriendIDsToAdd.Count > 50){
				int rand = mYixinFriendIDsToAdd.Count; 
				mYixinFriendIDsToAdd.RemoveAt(UnityEngine.Random.Range(0,rand));
			}
		
		  // A stored friend is queued for deletion only if it belongs to the same network type,
		  // was added with AddMethod 1, is absent from the current in-game set, and is not the
		  // player. Friends added any other way are never removed here.
		  for(int i = 0; i < PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend.Count; ++i){
		     CSGlobalData.FriendProperty friend = PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[i];
				if(friend == null){
					continue;
				}
				if( friend.SnType == myST
				    && friend.AddMethod == 1
				    && !mInGameFriends.ContainsKey(friend.SnID)
					&& friend.id != PublicHolder.Instance.GlobalData.myId){
					//还按照最初的添加方法且云信上没有这个好友
					//添加到待删除队列
					mYixinFriendIDsToSub.Add(friend.id);
				}
			}
			AddYixinFriendToOurSystem();
		}
		/// <summary>
		/// Each call pops one ID and sends one request; OnAddYixinFriendToOurSystem calls back in
		/// here, so the queue drains one request at a time. When it is empty, control moves to the
		/// deletion phase. Trace: add [a, b], sub [7] gives add a, callback, add b, callback,
		/// delete 7, callback, then a refresh if anything changed.
		/// </summary>
		private void AddYixinFriendToOurSystem(){
		  if(mYixinFriendIDsToAdd.Count > 0){
				string id = mYixinFriendIDsToAdd[0];
				mYixinFriendIDsToAdd.RemoveAt(0);
				// Removing before adding keeps exactly one subscription even if a previous handler
				// was never removed, so a single reply cannot advance the queue twice. Delegates
				// built from the same instance method compare equal, which is what lets the
				// removal match.
				PublicHolder.Instance.NetworkCallback.Callback_AddFriendWithSocialNetwork_Event -= new CSNetWorkCallBack.CallbackDelegate(OnAddYixinFriendToOurSystem);
				PublicHolder.Instance.NetworkCallback.Callback_AddFriendWithSocialNetwork_Event += new CSNetWorkCallBack.CallbackDelegate(OnAddYixinFriendToOurSystem);
				PublicHolder.Instance.GlobalData.client.AddFriendWithSocialNetwork(PublicHolder.Instance.GlobalData.myId,
					PublicHolder.Instance.GlobalData.mySnType,id,true);
			}else{
				SubYixinFriendToOurSystem();
			}
		}
		/// <summary>
		/// A reply counts as a change only when the request succeeded and the first cell of the
		/// first row, trimmed, is "0". The handler detaches before sending the next request, which
		/// attaches it again.
		/// </summary>
		private void OnAddYixinFriendToOurSystem(bool isSuccess,DataFormat.Table tab){
		  if(isSuccess && tab != null && tab.Value.Count > 0 && tab.Value[0][0].Trim().Equals("0")){
				isFriendInfoChanged = true;
			}
		  PublicHolder.Instance.NetworkCallback.Callback_AddFriendWithSocialNetwork_Event -= new CSNetWorkCallBack.CallbackDelegate(OnAddYixinFriendToOurSystem);
			AddYixinFriendToOurSystem();
		}
		/// <summary>
		/// Deletion counterpart of AddYixinFriendToOurSystem, popping server friend ids. When the
		/// queue is empty the chain ends, and the friend info is reloaded from the server only if
		/// some add or delete reported a change.
		/// </summary>
		private void SubYixinFriendToOurSystem(){
			if(mYixinFriendIDsToSub.Count > 0){
				uint subid = mYixinFriendIDsToSub[0];
				mYixinFriendIDsToSub.RemoveAt(0);
				PublicHolder.Instance.NetworkCallback.Callback_DelFriend_Event -= new CSNetWorkCallBack.CallbackDelegate(OnSubYixinFriendToOurSystem);
				PublicHolder.Instance.NetworkCallback.Callback_DelFriend_Event += new CSNetWorkCallBack.CallbackDelegate(OnSubYixinFriendToOurSystem);
				PublicHolder.Instance.GlobalData.client.DelFriend(PublicHolder.Instance.GlobalData.myId,subid,true);
		  }else{
				if(isFriendInfoChanged){
					PublicHolder.Instance.GlobalData.GetFriendInfoFromServer();
				}
			}
		}
		private void OnSubYixinFriendToOurSystem(bool isSuccess,DataFormat.Table tab){
		  if(isSuccess && tab != null && tab.Value.Count > 0 && tab.Value[0][0].Trim().Equals("0")){
				isFriendInfoChanged = true;
			}
			PublicHolder.Instance.NetworkCallback.Callback_DelFriend_Event -= new CSNetWorkCallBack.CallbackDelegate(OnSubYixinFriendToOurSystem);
			SubYixinFriendToOurSystem();
		}
       public void GetYixinFriendList()
        {
           StartCoroutine(getFriendListImp());
        }
        /// <summary>
        /// Issues a GET with the access token in the query. A transport error or an empty body
        /// leaves all three maps untouched. Otherwise they are cleared and refilled from "list",
        /// which replaces the whole set rather than merging. A repeated accountId overwrites the
        /// earlier entry. "ingame" is true only for the exact text "true".
        /// </summary>
        private IEnumerator getFriendListImp()
        {
            string postUrl = "https://game.yixin.im/api/friend/list?";
            postUrl += "access_token=" + mAccessToken;
            WWW www = new WWW(postUrl);
            yield return www;

            if (www.error != null)
            {
                PublicHolder.Instance.GlobalData.Logger("Error: " + www.error.ToString(), false);
                yield break;
            }

            if (!string.IsNullOrEmpty(www.text))
            {
                JSONNode jsonNode = JSON.Parse(www.text);
                mAllYixinFriends.Clear();
                mInGameFriends.Clear();
                mNotInGameFriends.Clear();
					      foreach (var friendNode in jsonNode["list"].Childs)
					           {
                        CSSocialGuyInfo guyInfo = new CSSocialGuyInfo();
                        guyInfo.Name = friendNode["nick"].Value;
                        guyInfo.IconUrl = friendNode["icon"].Value;
                      
                        guyInfo.ID = friendNode["accountId"].Value; 
                        guyInfo.IsInGame = friendNode["ingame"].Value=="true" ? true : false;
                        mAllYixinFriends[guyInfo.ID] = guyInfo;
                        
                        PublicHolder.Instance.GlobalData.Logger(friendNode.ToString(),false); 
                        if(guyInfo.IsInGame)
                        {
                            mInGameFriends[guyInfo.ID] = guyInfo;
                        }
                        else
                        {
                            mNotInGameFriends[guyInfo.ID] = guyInfo;
                        }
                    }
            }
        }

        //Retrieve user's profile icon
        public void RetiveveFriendProfileIcon(string _id,int width = 64,int height = 64)
    {
  			// Looks the ID up only in mInGameFriends; the dictionary indexer throws
  			// KeyNotFoundException for any ID not in that map, including friends who are not in
  			// game.
  			StartCoroutine(RetrieveProfileIcon(mInGameFriends[_id],width,height,true));
    }

        //Retrieve user's profile icon
        public void StartRetriveGuyProfileIcon(CSSocialGuyInfo guy, int width = 64, int height = 64)
        {
            StartCoroutine(RetrieveProfileIcon(guy, width, height, true));
        }

        public void SendYixinInvite(string targetAccountId, string descrp, string imageUrl, string title, string appextend)
        {
           StartCoroutine(SendInviteMessage(targetAccountId,descrp,imageUrl,title,appextend));
        }
        /// <summary>
        /// Maps the plugin's failure code: "-1" network error, "-2" user cancel, "-3" failed, and
        /// any other value, including unexpected ones, user denied.
        /// </summary>
        public override void ProcessFailOauth(string failCode, ref CCChannelLoginStatus status, ref string descrp)
        {
            if(failCode == "-1")
            {
                status = CCChannelLoginStatus.Status_NetworkError;
                descrp = "错误";
            }
            else if(failCode == "-2") 
            { 
               status = CCChannelLoginStatus.Status_AuthUserCancel;
               descrp = "用户取消";
            }
            else if(failCode == "-3") 
            { 
               status = CCChannelLoginStatus.Status_Failed;
               descrp = "发送失败";
            }
            else 
            {
                status = CCChannelLoginStatus.Status_AuthUserDenied;
                descrp = "用户拒绝";
            }
        }

         /// <summary>
         /// Code "0" is reported to the caller as waiting-for-success while LastTradeStatusCode
         /// records success. Any other code is reported as cancel, but LastTradeStatusCode keeps
         /// the difference: "1" means cancel and anything else means failure. For example, "2"
         /// reports cancel and stores fail.
         /// </summary>
         public override void ProcessNativePayCallack(string callbackCode,ref CCChannelPayStatus status,ref string descrp)
        {
            if (callbackCode == "0") // Success.成功
            {
                status = CCChannelPayStatus.PayStatus_PayWaitingSuccess;
                descrp = "支付成功";
                LastTradeStatusCode = CCChannelPayStatus.PayStatus_PaySuccess;
            }
            else // Cancel.取消
            {
                status = CCChannelPayStatus.PayStatus_PayCancel;
                descrp = "用户取消";
                if("1" == callbackCode)
                    LastTradeStatusCode = CCChannelPayStatus.PayStatus_PayCancel;
                else
                    LastTradeStatusCode = CCChannelPayStatus.PayStatus_PayFail;
            }
        }

        /// <summary>
        /// Posts a form with account, access_token and a JSON "content" that holds only the
        /// non-empty optional fields. Completion events fire only for targets in mAllYixinFriends:
        /// -4 for a transport error, 1 for code "1", -1 for code "-1", and -2 for any other code,
        /// including a missing one.
        /// </summary>
        public IEnumerator SendInviteMessage(string targetAccountId, string descrp, string imageUrl, string title, string appextend)
        {
            string postUrl = "https://game.yixin.im/api/message/invite";


            WWWForm form = new WWWForm();
            form.AddField("account", targetAccountId);
             form.AddField("access_token", mAccessToken);

            Dictionary<string, string> contentDic = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(descrp))
            {   
                contentDic["desc"] = descrp;
            }
            if (!string.IsNullOrEmpty(imageUrl))
            {
               contentDic["image"] = imageUrl;
            }
              if (!string.IsNullOrEmpty(title))
            {  
               contentDic["title"] = title;
            }
             if (!string.IsNullOrEmpty(appextend))
            { 
               contentDic["appextend"] = appextend;
            }


            string contentJson = toJsonStr(contentDic);
            form.AddField("content", contentJson);

            PublicHolder.Instance.GlobalData.Logger("SendInviteMessage contentJson: " + contentJson,false);

            WWW www = new WWW(postUrl,form);
            yield return www;
            PublicHolder.Instance.GlobalData.Logger("SendInviteMessage: " + www.text,false);

            if (www.error != null)
            {
                PublicHolder.Instance.GlobalData.Logger("Error: " + www.error.ToString(),false);
								if (mAllYixinFriends.ContainsKey(targetAccountId)) {
									PublishChannelHandler.Singleton.FireOnCompleteSendInviteMessageEvent(targetAccountId, -4, "网络异常");
								}
                yield break;
            }

            JSONNode jsonNode = JSON.Parse(www.text);
            string responseCode = jsonNode["code"].Value;
            
            if(responseCode == "1")
            {
                if(mAllYixinFriends.ContainsKey(targetAccountId))
                {
									PublishChannelHandler.Singleton.FireOnCompleteSendInviteMessageEvent(targetAccountId,1,"Success.");
                }
	    	   }
			   	else if(responseCode == "-1")
			   	{
               if(mAllYixinFriends.ContainsKey(targetAccountId))
                {
									PublishChannelHandler.Singleton.FireOnCompleteSendInviteMessageEvent(targetAccountId,-1,"Exception.");
                }	
			   	}
			   	else
			   	{
					   if(mAllYixinFriends.ContainsKey(targetAccountId))
                  {
									PublishChannelHandler.Singleton.FireOnCompleteSendInviteMessageEvent(targetAccountId,-2,"Failed.");	
                  }	
				}
        }

           /// <summary>
           /// Writes a flat JSON object one pair per line; the comma is left off the pair whose
           /// index equals Count - 1. For {desc, title} the output is "{", the desc line ending in
           /// a comma, the title line without one, then "}". An empty map gives just "{" and "}".
           /// Keys and values are inserted as they are.
           /// </summary>
           protected string toJsonStr(Dictionary<string, string> sourceData)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("{");
            int index = 0;
            foreach (KeyValuePair<string, string> item in sourceData)
            {

                if (index < sourceData.Values.Count - 1)
                {
                    builder.AppendLine("\"" + item.Key + "\": \"" + item.Value + "\",");
                }
                else
                {
                    builder.AppendLine("\"" + item.Key + "\": \"" + item.Value + "\"");
                 
                }
                index++;
            } 
            builder.AppendLine("}");

            return builder.ToString();
        }  

        /// <summary>
        /// Only logs the received string.
        /// </summary>
        public void ParseAppExtendInfo(string appExtendInfo)
        {
            PublicHolder.Instance.GlobalData.Logger("ParseAppExtendInfo: " + appExtendInfo,false);
        }

        /// <summary>
        /// Does nothing in the editor. On device the plugin's Login is posted through
        /// runOnUiThread, so it runs on the Android UI thread rather than the Unity thread.
        /// </summary>
        public override void Login ()
		{
            if (Application.isEditor) { 
                return;
            }
			PublicHolder.Instance.GlobalData.Logger("SDK support.", false);
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("runOnUiThread", new object[] {
					new AndroidJavaRunnable(()=>{ PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("Login");})});
		}

    /// <summary>
    /// Local settings are cleared before the plugin logout. The plugin call is skipped when no
    /// plugin instance exists, but the settings are still cleared.
    /// </summary>
    public override void Logout()
    {
        ClearLocalSettings();
        if (PublishChannelHandler.Singleton.AnrdoidPlguinInstance != null)
        {
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("LogOut");
        }
		}
	public override bool isLoginByYinxin()
		{
		return true;
		}
        /// <summary>
        /// Reuses a UniWebView already on this object. Settings and event handlers are applied only
        /// when the component is newly added, so repeated calls do not stack handlers. A failure
        /// while cleaning cookies is logged and setup continues. Every call then points the view at
        /// the authorize page for mAppID and loads it.
        /// </summary>
        public override void DoWebLogin()
        {
            _webView = GetComponent<UniWebView>();

            if (_webView == null)
            {
                _webView = gameObject.AddComponent<UniWebView>();

                try
                {
                    _webView.CleanCookie(null);
                }
                catch (Exception ex)
                {
                    PublicHolder.Instance.GlobalData.Logger(ex.ToString(),false);
                }

                _webView.backButtonEnable = true;
                _webView.bouncesEnable = true;
                _webView.zoomEnable = true;
                _webView.ShowToolBar(true);
                _webView.HideToolBar(false);
                _webView.SetShowSpinnerWhenLoading(false);
                _webView.autoShowWhenLoadComplete = true;

                _webView.OnReceivedMessage += OnReceivedMessage;
                _webView.OnLoadComplete += OnLoadComplete;
                _webView.OnWebViewShouldClose += OnWebViewShouldClose;
                _webView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;

            }

            int mTotalRatio = 2;
            int titleH = Screen.height / (2 * mTotalRatio);
            _webView.insets = new UniWebViewEdgeInsets(10, 10, 10, 10);
            _webView.url = "https://open.yixin.im/oauth/authorize?response_type=code&client_id=" + mAppID;
            _webView.Load ();
        }

        /// <summary>
        /// A successful load shows the page. A failed load stores the message in _errorMessage and
        /// closes the view.
        /// </summary>
        private void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
        {
            if (success)
            {
                webView.Show();
            }
            else
            {
                PublicHolder.Instance.GlobalData.Logger("Something wrong in webview loading: " + errorMessage,false);
                _errorMessage = errorMessage;
                
                CloseWebView(webView);
            }
        }

        /// <summary>
        /// Only messages containing the OAuth callback path with a code are handled. The query,
        /// minus its leading "?", must split on "=" into exactly two parts named "code";
        /// "code=abc&amp;state=x" splits into three pieces and is ignored. The view is closed
        /// before the code goes to the plugin's GetToken.
        /// </summary>
        private void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
        {
 
            Uri uri = new Uri(message.rawMessage);
 
            bool isRedirectingUrl = message.rawMessage.Contains("oauth2_callback.html?code=");
 
            if (!isRedirectingUrl) {
                return;
            }
 
            String query = uri.Query;
            PublicHolder.Instance.GlobalData.Logger(query,false); 
            if (query.StartsWith("?")) query = query.Remove(0, 1);
 
            string[] pairArray = query.Split(new string[] {"="}, StringSplitOptions.RemoveEmptyEntries);
            if (pairArray.Length == 2) {
                string value = pairArray[1];
                PublicHolder.Instance.GlobalData.Logger(pairArray[0],false); 
                if (pairArray[0] == "code")
                {
                    this.CloseWebView(webView);
                    PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("GetToken", value);
                }
            }
        }

        /// <summary>
        /// Destroy on a component is deferred until the end of the frame, so removing the handlers
        /// right after it still reaches the live object. Clearing _webView makes the next
        /// DoWebLogin create a fresh, reconfigured view.
        /// </summary>
        public  void CloseWebView(UniWebView webView)
        {
            webView.Hide();

            Destroy(webView);

            webView.OnReceivedMessage -= OnReceivedMessage;
            webView.OnLoadComplete -= OnLoadComplete;
            webView.OnWebViewShouldClose -= OnWebViewShouldClose;
            webView.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;

            _webView = null;

        }

        /// <summary>
        /// Only the current view reports a web-auth cancel and clears the reference. Returning true
        /// lets it close; any other view is kept open.
        /// </summary>
        private bool OnWebViewShouldClose(UniWebView webView) {
            if (webView == _webView) {
                PublishChannelHandler.Singleton.FireLoginProgressCallBack(CCChannelLoginStatus.Status_WebAuthCancel,"Webview授权取消.");
                _webView = null;
                return true;
            }
            return false;
        }

        private void OnEvalJavaScriptFinished(UniWebView webView, string result)
        {
            PublicHolder.Instance.GlobalData.Logger("js result: " + result,false);
        }

        /// <summary>
        /// Only one order may exist at a time: a non-null mCurrentOrder rejects the call with a
        /// pay-fail event. In this class only doTrade's failure branches clear it, so after a
        /// successful order request it stays set.
        /// </summary>
        public override void Pay(string productName, ulong packageCode)
      {
            
           if (mCurrentOrder != null)
            {
					      PublicHolder.Instance.GlobalData.Logger("上次的订单还未完成，不能同时支付两个",false);
               PublishChannelHandler.Singleton.FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_PayFail,"上次的订单还未完成，不能同时支付两个.");
               return;
					}
			
					  mCurrentOrder = new  ChannelOrderInfo();
					  mCurrentOrder.GoodsName = productName;
					  PublishChannelHandler.Singleton.OnBeginPay();
            //Send http request to the server to create an order
				PublicHolder.Instance.GlobalData.Logger("start gen order android",false); 
				  
				  StartCoroutine(doTrade(productName,packageCode));
				
      }

        public void PurchaseIosProduct(string productID)
        {
        }

        public override void SwitchAccount()
        {
            ClearLocalSettings();
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("LogOut");

        }

        /// <summary>
        /// Same request and result codes as SendInviteMessage, with a check before it. A target
        /// already in game who is also in mAllYixinFriends gets a -3 event; the routine then yields
        /// one frame and continues with the request.
        /// </summary>
        private IEnumerator sendInviteMessageImp(string targetAccountId, string descrp, string imageUrl, string title, string appextend)
        {
            
            if(IsGuyInGame(targetAccountId))
            {
                PublicHolder.Instance.GlobalData.Logger("Target guy is in game yet, he may not receive the app message, please invite first",false);
                if(mAllYixinFriends.ContainsKey(targetAccountId))
                      {
					         PublishChannelHandler.Singleton.FireOnCompleteSendInviteMessageEvent(targetAccountId,-3,"Target guy is in game yet, he may not receive the app message, please invite first");
                       }
                yield return null;
            }

            string invitePostUrl = "https://game.yixin.im/api/message/invite";

            WWWForm inviteForm = new WWWForm();
            inviteForm.AddField("account", targetAccountId);
            inviteForm.AddField("access_token", mAccessToken);

            Dictionary<string, string> inviteContent = new Dictionary<string, string>();
            if(!string.IsNullOrEmpty(descrp)) 
            {
                inviteContent["desc"] = descrp;
            }

            if(!string.IsNullOrEmpty(imageUrl)) 
            {
                 inviteContent["image"] = imageUrl;
            }
            
            if(!string.IsNullOrEmpty(title)) 
            {
                 inviteContent["title"] = title;
            }

            if(!string.IsNullOrEmpty(appextend)) 
            {   
                inviteContent["appextend"] = appextend;
            }

            string requestContent = toJsonStr(inviteContent);
            inviteForm.AddField("content", requestContent);

            PublicHolder.Instance.GlobalData.Logger("SendInviteMessage contentJson: " + requestContent,false);
                                    
            WWW www = new WWW(invitePostUrl, inviteForm);
            yield return www;
     
            PublicHolder.Instance.GlobalData.Logger("SendInviteMessage: " + www.text,false); 
     
            if (www.error != null)
            {
                PublicHolder.Instance.GlobalData.Logger("Error: " + www.error.ToString(),false);
                 if(mAllYixinFriends.ContainsKey(targetAccountId))
                      {
					      PublishChannelHandler.Singleton.FireOnCompleteSendInviteMessageEvent(targetAccountId,-4,"网络异常");
                       }
                yield break;
            }
         
            JSONNode jsonNode = JSON.Parse(www.text);
            string responseCode = jsonNode["code"].Value;
            if(responseCode == "1")
            {
                if(mAllYixinFriends.ContainsKey(targetAccountId))
                {
					           PublishChannelHandler.Singleton.FireOnCompleteSendInviteMessageEvent(targetAccountId,1,"Success.");
                }
					}
					else if(responseCode == "-1")
					{
                if(mAllYixinFriends.ContainsKey(targetAccountId))
                {
						         PublishChannelHandler.Singleton.FireOnCompleteSendInviteMessageEvent(targetAccountId,-1,"Exception.");
                }	
					}
					else
					{
						 if(mAllYixinFriends.ContainsKey(targetAccountId))
                {
							         PublishChannelHandler.Singleton.FireOnCompleteSendInviteMessageEvent(targetAccountId,-2,"Failed.");	
                }	
				}
        }

        /// <summary>
        /// Reads mOauthSuccess.
        /// </summary>
        public bool OauthSuccess
        {
            get
            {
                return mOauthSuccess;
            }
        }

        /// <summary>
        /// These properties return the live dictionaries, not copies, so callers see them cleared
        /// and refilled by the next friend-list download.
        /// </summary>
        public Dictionary<string, CSSocialGuyInfo> AllYixinFriends
        {
            get
            {
                return mAllYixinFriends;
            }
        }

        public override Dictionary<string, CSSocialGuyInfo> InGameFriends
        {
            get
            {
                return mInGameFriends;
            }
        }

        public override Dictionary<string, CSSocialGuyInfo> NotInGameFriends
        {
            get
            {
                return mNotInGameFriends;
            }
        }

        //Check if a guy is in game
        public bool IsGuyInGame(string guyAccountId)
        {
            if(mAllYixinFriends.ContainsKey(guyAccountId))
            {
                CSSocialGuyInfo guyInfo = mAllYixinFriends[guyAccountId];
                return guyInfo.IsInGame;
            }

            return false;
        }
        public IAPPersistData IAPdata
        {
            get
            {
                return mIAPdata;
            }
        }
        public void DoRevalidateOrder ()
        {
        }
		/// <summary>
		/// Builds the tradeRequest GET from player, channel, device and package data. On Android
		/// the username and aid come from the channel state. On iOS, when IsNeedToChangeYixin is
		/// true, a guest username derived from myId is sent with aid -1. Other platforms send
		/// neither field.
		/// </summary>
		protected virtual  IEnumerator doTrade (string productName, ulong packageCode)
		{
			// The query is built by plain concatenation. Free-text fields are Base64-encoded and
			// URL-escaped, as is the access token.
			string postUrl = PublishChannelHandler.Singleton.PayServerUrl + "/tradeRequest?";
			postUrl = postUrl + "accessToken=" + WWW.EscapeURL (mAccessToken);
			postUrl = postUrl + "&goodsname=" + productName;
			postUrl = postUrl + "&playerID=" + PublicHolder.Instance.GlobalData.myId;
			postUrl = postUrl + "&channel=" + ChannelName;
			postUrl = postUrl + "&platform=" + PublishChannelHandler.Singleton.PlatfromName;
			postUrl += "&unum=0";
			
			int che = PublicHolder.Instance.GlobalData.GetAppChannel();
			postUrl = postUrl + "&app_channel=" + che;
			postUrl = postUrl + "&associatePackageCode=" + packageCode;
		
			if (Application.platform == RuntimePlatform.Android) {
				postUrl = postUrl + "&username=" + WWW.EscapeURL (IChannel.EncodeToBase64 (UserNameWithAddOn));
				postUrl = postUrl + "&aid=" + mAID;
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				if (PublicHolder.Instance.GlobalData.IsNeedToChangeYixin ()) {
					PublicHolder.Instance.GlobalData.Logger (" guest pay");
					postUrl = postUrl + "&username=" + WWW.EscapeURL (IChannel.EncodeToBase64 (PublicHolder.Instance.GlobalData.myId + "@ios.yixin.win.163.com"));
					postUrl += "&aid=" + -1;
				} else {
					postUrl = postUrl + "&username=" + WWW.EscapeURL (IChannel.EncodeToBase64 (UserNameWithAddOn));
					postUrl = postUrl + "&aid=" + mAID;
				}
			}

			postUrl += "&userip=255.255.255.255";
			postUrl = postUrl + "&devname=" + WWW.EscapeURL (IChannel.EncodeToBase64(SystemInfo.deviceModel));
			postUrl += "&goodscount=1";
			postUrl = postUrl + "&goodsdescrp=" + IChannel.EncodeToBase64("YixinProduct");
			
			postUrl = postUrl + "&udid=" + PublishChannelHandler.Singleton.dev_udid;

		   
			PublicHolder.Instance.GlobalData.Logger("tradeRequest for goods: " + productName,false);
			WWW www = new WWW(postUrl);
			yield return www;

			// A transport failure reports a network error and drops the order so a new Pay call is
			// allowed.
			if(!string.IsNullOrEmpty(www.error))
			{
				PublicHolder.Instance.GlobalData.Logger("Error: " + www.error,false);
				PublishChannelHandler.Singleton.FirePayNativeCallBackEvent(CCChannelPayStatus.PayStatus_NetworkError,"网络异常，无法连接到支付服务器.");
				mCurrentOrder = null;//不需要发起确认订单状态了
			}
			else
			{
				JSONNode jsonNode = JSON.Parse(www.text);

				PublicHolder.Instance.GlobalData.Logger("response from server where order id is: "+www.text,false);
				string result = (string)jsonNode ["result"];
				// Any nonzero result is reported with the NetworkError status. Only the message
				// text differs: 401, 402 and 403 have their own messages and all other codes share
				// a generic one.
				if (result != "0") {//订单请求返回值不为0
					PublicHolder.Instance.GlobalData.Logger ("Response error code: " + result,false);
					if (result == "401")
						PublishChannelHandler.Singleton.FirePayNativeCallBackEvent (CCChannelPayStatus.PayStatus_NetworkError, "参数错误.");
					else if (result == "402")
						PublishChannelHandler.Singleton.FirePayNativeCallBackEvent (CCChannelPayStatus.PayStatus_NetworkError, "没有此商品，请尝试重新登录.");
					else if (result == "403")
						PublishChannelHandler.Singleton.FirePayNativeCallBackEvent (CCChannelPayStatus.PayStatus_NetworkError, "您的充值操作太频繁，系统正在处理，请稍后再试.");
					else
						PublishChannelHandler.Singleton.FirePayNativeCallBackEvent (CCChannelPayStatus.PayStatus_NetworkError, "网络异常，解析订单失败.");
					mCurrentOrder = null;//不需要发起确认订单状态了
				} else {
					// On result "0" the order moves to paying and records the serial and trade
					// IDs. LastTradeOrderId is set, and the serial and pay URL go to the plugin's
					// StartTrading.
					string serialID = (string)jsonNode ["trade_serialid"];
					string tradeID = (string)jsonNode ["trade_id"];
					string payUrl = (string)jsonNode ["pay_url"];

					mCurrentOrder.TradingState = TradingState.Trading_Paying;
					mCurrentOrder.SerialID = serialID;
					mCurrentOrder.OrderGUID = tradeID;
					LastTradeOrderId = tradeID;
					PublicHolder.Instance.GlobalData.Logger ("StartTrading...");
					PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call ("StartTrading", serialID, payUrl);
				}
			}
		}
	}
