using System.Collections;

/// <summary>
/// The telecom game channel. Its invitation goes through the native plugin; the plugin's answer
/// comes back through OnApplyFriendFinished.
/// </summary>
public class ChannelEgame : ChannelOther
{
    public IEnumerator SendInviteMessage(string targetAccountId, string descrp, string imageUrl, string title, string appextend)
    {
        PublicHolder.Instance.GlobalData.Logger("SendInviteMessage to " + targetAccountId, false);
        if (PublishChannelHandler.Singleton.AnrdoidPlguinInstance != null)
        {
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoSendInvite", targetAccountId, descrp, imageUrl, title, appextend);
        }
        yield break;
    }
}
