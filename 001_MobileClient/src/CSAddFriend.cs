using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The add-friend panel: lists the player's channel contacts who do not play yet (each row a
/// CSFriend_Invite with its invite button). The rows refresh the list after an invite.
/// </summary>
public class CSAddFriend : MonoBehaviour
{
    public CCScrollList SLYixinInvite;

    void Start()
    {
        ShowInviteList();
    }

    void ShowInviteList()
    {
        if (SLYixinInvite == null)
        {
            return;
        }
        List<CSSocialGuyInfo> listInvite = new List<CSSocialGuyInfo>();
        Dictionary<string, CSSocialGuyInfo> notInGame = PublishChannelHandler.Singleton.NotInGameFriends;
        if (notInGame != null)
        {
            listInvite.AddRange(notInGame.Values);
        }
        SLYixinInvite.SetDataSource(listInvite);
    }

    void ClickCloseBtn()
    {
        Destroy(gameObject);
    }
}
