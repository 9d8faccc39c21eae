using UnityEngine;

/// <summary>
/// Shows a web page over the game: at login the online notices one after another (each read
/// moves the notice cursor on), or from the menu one page (UrlOnGame), with a title for the
/// customer service page. Closing the last login notice goes on with the login pop-ups.
/// </summary>
public class CSOnlineNotice : MonoBehaviour
{
    public bool isCustomerService;
    public string title = string.Empty;
    public bool isSystemLoading = true;
    public string UrlOnGame = string.Empty;
    public SpriteText STTitle;

    UniWebView mWebView;

    void Start()
    {
        if (STTitle != null)
        {
            STTitle.Text = isCustomerService ? title : string.Empty;
        }
        string url = isSystemLoading ? PublicHolder.Instance.GlobalData.NoticeSystem.GetLoadingOnlineNoticeAddress() : UrlOnGame;
        if (string.IsNullOrEmpty(url))
        {
            CloseNotice();
            return;
        }
        mWebView = gameObject.AddComponent<UniWebView>();
        mWebView.OnLoadComplete += OnLoadComplete;
        mWebView.OnWebViewShouldClose += OnWebViewShouldClose;
        LoadUrl(url);
    }

    void LoadUrl(string _url)
    {
        mWebView.url = _url;
        mWebView.Load();
    }

    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        if (success)
        {
            webView.Show();
        }
        else
        {
            PublicHolder.Instance.GlobalData.Logger("online notice not loaded: " + errorMessage, false);
            ClickCloseBtn();
        }
    }

    bool OnWebViewShouldClose(UniWebView webView)
    {
        ClickCloseBtn();
        return false;
    }

    /// <summary>
    /// At login the next notice is shown while there is one; otherwise the page closes.
    /// </summary>
    void ClickCloseBtn()
    {
        if (isSystemLoading && mWebView != null && PublicHolder.Instance.GlobalData.NoticeSystem.HasOnlineNotice)
        {
            LoadUrl(PublicHolder.Instance.GlobalData.NoticeSystem.GetLoadingOnlineNoticeAddress());
            return;
        }
        CloseNotice();
    }

    void CloseNotice()
    {
        if (mWebView != null)
        {
            mWebView.Hide();
            mWebView.OnLoadComplete -= OnLoadComplete;
            mWebView.OnWebViewShouldClose -= OnWebViewShouldClose;
            Destroy(mWebView);
            mWebView = null;
        }
        if (isSystemLoading && CSNinja.singleNinja != null)
        {
            if (PublicHolder.Instance.GlobalData.IsNewSystemLoading)
            {
                CSNinja.singleNinja.NewLoadingPopUp();
            }
            else
            {
                CSNinja.singleNinja.ShowLoadingPopUp();
            }
        }
        Destroy(gameObject);
    }
}
