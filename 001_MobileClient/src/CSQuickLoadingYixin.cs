/*
 * Hosts a UniWebView inside a frame marked by two transforms. Start parents this object to the
 * main camera, turns the screen positions of TrLeft and TrRight into edge insets, and calls
 * SetupUrl. SetupUrl creates the view if needed and loads the page chosen by iCustomerTag: 0 is
 * the authorization page, 1 is support and 2 is the forum. On the authorization flow, a finished
 * load or a web view message whose URL holds "oauth2_callback.html?code=" yields the code. The
 * code goes to the channel handler and the view closes.
 */
using UnityEngine;


public class CSQuickLoadingYixin : MonoBehaviour {
	public Vector3 vPosOnCamera;
	public Transform TrLeft;
	public Transform TrRight;
	private int left ;
	private int right;
	private int top;
	private int bottom;
	
	protected string mUrl = string.Empty;	// current url
	protected UniWebView _webView;	// object the script attached to
	protected string _errorMessage = string.Empty;	// store error message
	public int iCustomerTag=0;//该界面的作用


	public SpriteText STTitle;
	
	
	void Start () {
		transform.parent =Camera.mainCamera.transform ;	
		transform.localPosition =vPosOnCamera;
		int iDPI=1;
	float width=Screen.width ;
	float height=Screen.height ;
		// Insets are measured in screen pixels, and iDPI is 1, so no scaling is applied. Left is
		// TrLeft's x and right is the width minus TrRight's x. Top is the height minus TrLeft's y
		// because screen y grows upward, and bottom is TrRight's y. On 1024x768 with TrLeft at
		// (100,700), left is 100 and top is 68.
		Vector3 p_UpLeft=Camera .mainCamera.WorldToScreenPoint ( new Vector3(TrLeft .position .x ,TrLeft .position .y,0f));
		Vector3 p_DownRight =Camera .mainCamera.WorldToScreenPoint (new Vector3(TrRight .position .x,TrRight .position .y,0f));
		left=(int)p_UpLeft .x/iDPI;
		right =(int)(width-p_DownRight .x )/iDPI;
		top =(int)(height-p_UpLeft.y )/iDPI;
		bottom=(int)p_DownRight .y/iDPI;
		SetupUrl();

		
		
	}	
	public void SetupUrl() {
		// create a UniWebView to display the URL
		_webView = GetComponent<UniWebView>();
		// The title, options and event handlers are set only when the component is newly added, so
		// a reused view keeps its earlier subscriptions.
		if (_webView == null) {
			_webView = gameObject.AddComponent<UniWebView>();
			switch(iCustomerTag)
			{
			case 1:
				STTitle.Text =" 客服中心";
				break;
			case 2:
				STTitle.Text =" 游戏论坛";
				break;

			}
			_webView.backButtonEnable = true;
			_webView.bouncesEnable=true;
			_webView.zoomEnable =true;
			_webView.loadOnStart = true;
			_webView.SetShowSpinnerWhenLoading(false);
			_webView.autoShowWhenLoadComplete = true; 
			_webView.OnReceivedMessage += OnReceivedMessage;
			_webView.OnLoadComplete += OnLoadComplete;
			_webView.OnWebViewShouldClose += OnWebViewShouldClose;
		}
		
		
		_webView.insets = new UniWebViewEdgeInsets (top,left,bottom,right);
		
		switch(iCustomerTag)
		{
		case 0://授权页面
		_webView.url="https://open.yixin.im/oauth/authorize?response_type=code&client_id="+PublishChannelHandler.Singleton.Channel .AppID;
			break;
		case 1:
			_webView.url="http://support.game.example/";
			break;
        case 2:
			_webView.url="http://forum.game.example/forumdisplay.php?fid=63";
			break;
		}
		_webView.Load();
		

		
	}
	/// <summary>
	/// Pages other than the callback are simply shown. Here the whole current URL is split on "=".
	/// "...oauth2_callback.html?code=abc" splits into two parts, and the first part contains
	/// "code", so "abc" is passed on. A URL with another "=" yields more parts and is ignored.
	/// </summary>
	private void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
		// update internal state
		if (success){
			string sUrl= webView.currentUrl;
			if(!sUrl.Contains ("oauth2_callback.html?code="))
			{
			webView .Show ();
				return ;
			}
			print (sUrl);
			if (sUrl.StartsWith("?"))
			{
				sUrl=sUrl.Remove(0,1);
			}
			string[] kv=	sUrl.Split (new string[]{"="},System.StringSplitOptions .RemoveEmptyEntries);
			if (kv.Length ==2)
			{
				string ss=kv[1];
				print (kv[0]);
				if(kv[0].Contains ( "code"))
				{//获取了授权码，关闭页面
					PublishChannelHandler.Singleton.OnGetAuthCode(ss);
					CloseWebView(webView);
				}
			}
			
		}

	}
	/// <summary>
	/// Unlike the load path, this path splits only the URI query, requires the key to be exactly
	/// "code", and sends the code to the Android plugin's GetToken.
	/// </summary>
	private void OnReceivedMessage(UniWebView webView, UniWebViewMessage message) {
	
		
		
		System.Uri uri = new System.Uri(message.rawMessage);

		if(!message.rawMessage .Contains ("oauth2_callback.html?code="))
		{
			return;
		}
	string sUrl=uri.Query;

		print (sUrl);
		if (sUrl.StartsWith("?"))
		{
		sUrl=sUrl.Remove(0,1);
		}
		string[] kv=	sUrl.Split (new string[]{"="},System.StringSplitOptions .RemoveEmptyEntries);
		if (kv .Length ==2){
			string ss=kv[1];
        print (kv[0]);
			if(kv[0]=="code")
			{
				//获取授权码
				PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("GetToken",ss);
				CloseWebView(webView);
			}
		}
		
	}

	/// <summary>
	/// Closing hides the view, destroys the component, removes all three handlers and then destroys
	/// this object. _webView is cleared so ClickCloseWebView cannot close it twice.
	/// </summary>
	public  void CloseWebView(UniWebView webView) {
		// ensure the webview is hidden
		webView.Hide();
		// destroy the webview component
		Destroy(webView);
		// release its event handler
		webView.OnReceivedMessage -= OnReceivedMessage;
		webView.OnLoadComplete -= OnLoadComplete;
		webView.OnWebViewShouldClose -= OnWebViewShouldClose;
		_webView = null;
		Destroy (gameObject);
	}
	
	void ClickCloseWebView() {

		if(_webView!=null)
		{
			CloseWebView(_webView);
			
		} 
	
	}
	
	/// <summary>
	/// A user close of this component's own view reports an authorization cancel to the channel
	/// handler before closing, and returns true to allow it. Any other view is kept open.
	/// </summary>
	private bool OnWebViewShouldClose(UniWebView webView) {
		// update internal state if this web view closed by the user
		if (webView == _webView) {
			PublishChannelHandler.Singleton .FireLoginProgressCallBack (CCChannelLoginStatus.Status_WebAuthCancel,"Webview授权取消.");
			CloseWebView(webView);
			return true; // allow the webview to close
		}
		
		return false;
	}
	
	void OnApplicationPause() {

	}

}
