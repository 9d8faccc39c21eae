// Stand-in for the UniWebView web view plugin (not served by any registry): UniWebView, a web view with no browser behind it.
using UnityEngine;

// There is no browser here: Load takes the address as the current page and Show/Hide set whether the
// view is shown, but no page is ever fetched, so OnLoadComplete and the other events are never
// raised; what a page sends back comes from the host (ReceiveMessage).
public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);
    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

    public event LoadCompleteDelegate OnLoadComplete;
    public event ReceivedMessageDelegate OnReceivedMessage;
    public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
    public event WebViewShouldCloseDelegate OnWebViewShouldClose;

    public string url;
    public bool loadOnStart;
    public bool autoShowWhenLoadComplete;
    public bool backButtonEnable = true;
    public bool bouncesEnable;
    public bool zoomEnable;
    public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);

    private string mCurrentUrl = string.Empty;
    private bool mShown;

    public string currentUrl
    {
        get { return mCurrentUrl; }
    }

    void Start()
    {
        if (loadOnStart)
            Load();
    }

    public void Load()
    {
        mCurrentUrl = url ?? string.Empty;
    }

    // A message the page sends (the host plays the page's part).
    public void ReceiveMessage(string rawMessage)
    {
        if (OnReceivedMessage != null)
            OnReceivedMessage(this, new UniWebViewMessage(rawMessage));
    }

    public void Show()
    {
        mShown = true;
    }

    public void Hide()
    {
        mShown = false;
    }

    // The tool bar and the loading spinner belong to the browser window, which is not here.
    public void ShowToolBar(bool animate)
    {
    }

    public void HideToolBar(bool animate)
    {
    }

    public void SetShowSpinnerWhenLoading(bool show)
    {
    }

    // No browser keeps cookies, so there are none to remove.
    public void CleanCookie(string key)
    {
    }
}
