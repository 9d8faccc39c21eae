// Stand-in for the UniWebView web view plugin (not served by any registry): UniWebViewMessage, a message a page sends.
public struct UniWebViewMessage
{
    private readonly string mRawMessage;

    public UniWebViewMessage(string rawMessage)
    {
        mRawMessage = rawMessage;
    }

    public string rawMessage
    {
        get { return mRawMessage; }
    }
}
