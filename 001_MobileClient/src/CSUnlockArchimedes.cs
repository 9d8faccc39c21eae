/*
 * Shows a web view for authorization inside a rectangle marked by two scene transforms, and
 * reports the outcome to the character control. Start attaches the pop-up to the camera, turns the
 * corner transforms into screen margins, then creates and loads the view. A failed load, a login
 * or code message, or a close request ends in CloseWebView, which unhooks the callbacks and
 * destroys both the view and this object.
 */
using UnityEngine;
using System;

public class CSUnlockArchimedes : MonoBehaviour
{
	
	public Vector3 vPosOnCamera;
	
	public Transform TrLeft;
	
	public Transform TrRight;
	
	protected UniWebView _webView;
	
	protected string _errorMessage = string.Empty;
	
	private int left;
	
	private int right;
	
	private int top;
	
	private int bottom;
	
	// Use this for initialization
	void Start ()
	{	
		transform.parent = Camera.mainCamera.transform;
		transform.localPosition = vPosOnCamera;
		
		int screenTimes = 2;
		// webview need smaller view size in retina screen,we can get to know the reason if breaking into googling,we must support iphone5
		if (Screen.width > 2000 && Screen.width > 1080 || Screen.width > 1080 && Screen.width > 2000) {
			screenTimes = 2;
		} else {
			screenTimes = 1;
		}
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		Vector3 vLeft = Camera.mainCamera.WorldToScreenPoint (new Vector3 (TrLeft.position.x, TrLeft.position.y, 0));
		Vector3 vRight = Camera.mainCamera.WorldToScreenPoint (new Vector3 (TrRight.position.x, TrRight.position.y, 0));
		// TrLeft marks the top-left corner and TrRight the bottom-right, and screen y grows
		// upward, so top is measured down from the screen height. For example, with screenTimes 1
		// on a 1136x640 screen, TrLeft at (100, 540) and TrRight at (1036, 100) give left 100,
		// right 100, top 100 and bottom 100.
		left = (int)(vLeft.x) / screenTimes;
		right = (int)(screenWidth - vRight.x) / screenTimes;
		top = (int)(screenHeight - vLeft.y) / screenTimes;
		bottom = (int)(vRight.y) / screenTimes;
		
		DoYixinWebActivation ();
	}
	
	public void DoYixinWebActivation ()
	{
		// Get a UniWebView component on current GameObject
		_webView = GetComponent<UniWebView> ();
		// If there is not one, we add one to it
		if (_webView == null) {
			// The view is set up and its callbacks hooked only when it is first added, so a later
			// call reuses the existing view and just reloads it.
			_webView = gameObject.AddComponent<UniWebView> ();
			try {
				_webView.CleanCookie (null);
			} catch (Exception e) {
				print (e.ToString ());
			}
			_webView.backButtonEnable = true;
			_webView.bouncesEnable = true;
			_webView.zoomEnable = true;
			_webView.ShowToolBar (true);
			_webView.HideToolBar (false);
			_webView.SetShowSpinnerWhenLoading (false);
			_webView.autoShowWhenLoadComplete = true;
			_webView.OnReceivedMessage += OnReceivedMessage;
			_webView.OnLoadComplete += OnLoadComplete;
			_webView.OnWebViewShouldClose += OnWebViewShouldClose;
			_webView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
		
		}
		
		// The left/right/top/bottom margins
		// computed in Start are applied here.
		_webView.insets = new UniWebViewEdgeInsets (top, left, bottom, right);
		_webView.url = "https://open.yixin.im/oauth/authorize?response_type=code&client_id=YOUR_CLIENT_ID";
		_webView.Load ();
	}
	
	void OnLoadComplete (UniWebView webView, bool success, string errorMessage)
	{
		if (success) {
			webView.Show ();
		} else {
			Debug.Log ("Something wrong in webview loading: " + errorMessage);
			_errorMessage = errorMessage;
			
			CloseWebView (webView);
		}
	}
	
	void OnReceivedMessage (UniWebView webView, UniWebViewMessage message)
	{
		Uri uri = new Uri (message.rawMessage);
		
		//获取点击登录（再次登录）按钮返回值
		if (message.rawMessage.Contains ("fromLogin=true") && message.rawMessage.Contains ("YOUR_CLIENT_ID")) {
			// A message carrying the login flag and the same client id as the loaded page counts
			// as success, and the pop-up closes before the character is told.
			CloseWebView (webView);
			if (CSBtnManager.singleBtnManager.theObjCharacter != null) {
				CSBtnManager.singleBtnManager.theObjCharacter.GetComponent<CSCharacterControl>().OnYixinAuthBack (true);
			}
			return;
		}
		//获取授权返回值
		if (message.rawMessage.Contains ("oauth2_callback.html?code=")) {
			string str = uri.Query;
			if (str.StartsWith ("?")) {
				str = str.Remove (0, 1);
			}
			// Only a query of exactly one key and one value is handled: '?code=abc' becomes 'code'
			// and 'abc' and succeeds, while a query with more parameters splits into more than two
			// parts and is ignored.
			string[] strs = str.Split (new string[]{"="}, StringSplitOptions.RemoveEmptyEntries);
			if (strs.Length == 2) {
				print (strs [0]);
				if (strs [0] == "code") {
					CloseWebView (webView);
					if (CSBtnManager.singleBtnManager.theObjCharacter != null) {
						CSBtnManager.singleBtnManager.theObjCharacter.GetComponent<CSCharacterControl>().OnYixinAuthBack (true);
					}
				}
				else {
					// A different single key reports failure but leaves the view open.
					if (CSBtnManager.singleBtnManager.theObjCharacter != null) {
						CSBtnManager.singleBtnManager.theObjCharacter.GetComponent<CSCharacterControl>().OnYixinAuthBack (false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Unhooks every callback before destroying the view, then destroys this pop-up too, so each
	/// close path ends the whole pop-up.
	/// </summary>
	public void CloseWebView (UniWebView webView)
	{
		webView.Hide ();
		webView.OnReceivedMessage -= OnReceivedMessage;
		webView.OnLoadComplete -= OnLoadComplete;
		webView.OnWebViewShouldClose -= OnWebViewShouldClose;
		webView.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;
		Destroy (webView);
		_webView = null;
		Destroy (gameObject);
	}
	
	bool OnWebViewShouldClose (UniWebView webView)
	{
		// Only the view this pop-up owns may close; the whole pop-up closes with it.
		if (webView == _webView) {
			CloseWebView (webView);
			return true;
		}
		return false;
	}
	
	void OnEvalJavaScriptFinished (UniWebView webView, string result)
	{
		Debug.Log ("js result: " + result);
	}
	
	private void ClickCloseWebView ()
	{
		if (_webView) {
			CloseWebView (_webView);
		}
	}
}
