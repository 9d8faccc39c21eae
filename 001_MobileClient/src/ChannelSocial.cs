/// <summary>
/// A channel whose SDK also has a friend list: friend requests and the friend-list query go to
/// the native plugin, and its answers come back through OnApplyFriendFinished and
/// OnQueryFriendListFinished.
/// </summary>
public class ChannelSocial : ChannelOther
{
    public virtual void ntApplyFriend(string targetAccountId)
    {
        PublicHolder.Instance.GlobalData.Logger("ntApplyFriend: " + targetAccountId, false);
        if (PublishChannelHandler.Singleton.AnrdoidPlguinInstance != null)
        {
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoApplyFriend", targetAccountId);
        }
    }

    /// <summary>
    /// Asks the SDK for the player's friends, to sync them with the game's friend list.
    /// </summary>
    public virtual void SyncFriendFromChannel()
    {
        PublicHolder.Instance.GlobalData.Logger("SyncFriendFromChannel", false);
        if (PublishChannelHandler.Singleton.AnrdoidPlguinInstance != null)
        {
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoQueryFriendList");
        }
    }
}
