/*
 * Fills one entry of a friend list with a head picture, a weapon picture and a name cut to eight
 * characters plus "...". Entries from ListOfContinueNinja show the invite button; tapping it
 * subscribes OnAddFriendWithID, shows the wait circle and sends AddFriendWithID. The callback
 * unsubscribes, hides the circle and shows a text from StrWordsInContinueInfo chosen by the
 * server's result code. Entries from AllFriends show the friend mark instead, and the object
 * destroys itself when disabled.
 */
using UnityEngine;

public class CSContinueInfo : MonoBehaviour
{
    #region GameObject Define

    public Transform TrBtnIniviteFriend;

    public CSReuseablePicture PSHead;

    public CSReuseablePicture PSWeapon;

    public SpriteText STContinueName;

    public Transform TrFriendMark;
    #endregion

    /// <summary>
    /// Index into ListOfContinueNinja used by the request and its callback; it is only set on the
    /// invite path.
    /// </summary>
    private int iFriendIndex;

    /// <summary>
    /// isNetFriend picks the source list and whether the invite button or the friend mark is
    /// visible. An out-of-range index or null entry returns after that toggle, leaving the pictures
    /// and name unchanged.
    /// </summary>
    public void ShowFriendInfo(bool isNetFriend, int _idx)
    {
        TrBtnIniviteFriend.gameObject.SetActive(isNetFriend);
        TrFriendMark.gameObject.SetActive(!isNetFriend);

        if (isNetFriend)
        {
            if(_idx < 0 || _idx >= PublicHolder.Instance.GlobalData.ListOfContinueNinja.Count)
            {
                return;
            }
            CSGlobalData.ContinueNinjaProperty continueNinja = PublicHolder.Instance.GlobalData.ListOfContinueNinja[_idx];
            if (continueNinja == null)
            {
                return;
            }

            iFriendIndex = _idx;

            PSHead.DoAnim(continueNinja.Suffix, false);
            PSWeapon.DoAnim(continueNinja.weaponID);
            // Longer names are cut; a 10-character name shows its first 8 plus "...", 11
            // characters in all.
            if (continueNinja.Name.Length > 8)
            {
                STContinueName.Text = continueNinja.Name.Substring(0, 8) + "...";
            }
            else
            {
                STContinueName.Text = continueNinja.Name;
            }
        }
        else
        {
            if(_idx < 0 || _idx >= PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend.Count)
            {
                return;
            }
            CSGlobalData.FriendProperty Friend = PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[_idx];
            if (Friend == null)
            {
                return;
            }
            PSHead.DoAnim(Friend.Suffix, false);
            PSWeapon.DoAnim(Friend.weaponPic, false);
            if (Friend.nickname.Length > 8)
            {
                STContinueName.Text = Friend.nickname.Substring(0, 8) + "...";
            }
            else
            {
                STContinueName.Text = Friend.nickname;
            }
        }
    }

    /// <summary>
    /// Shrinks the invite button to zero with a spring tween before any check, then sends the
    /// request for the remembered entry.
    /// </summary>
    void ClickAddNetFriend()
    {
        //Add the friend with the selected ID.      
        iTween.ScaleTo(TrBtnIniviteFriend.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "easetype", iTween.EaseType.spring));

        if (iFriendIndex < 0 || iFriendIndex >= PublicHolder.Instance.GlobalData.ListOfContinueNinja.Count)
        {
            return;
        }
        CSGlobalData.ContinueNinjaProperty continueNinja = PublicHolder.Instance.GlobalData.ListOfContinueNinja[iFriendIndex];
        if (continueNinja == null)
        {
            return;
        }

        // Removing the handler first keeps a single subscription when the button is tapped more
        // than once.
        PublicHolder.Instance.NetworkCallback.Callback_AddFriendWithID_Event -= OnAddFriendWithID;
        PublicHolder.Instance.NetworkCallback.Callback_AddFriendWithID_Event += OnAddFriendWithID;
        CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
        PublicHolder.Instance.GlobalData.client.AddFriendWithID(PublicHolder.Instance.GlobalData.myId, continueNinja.Id, true);
        print(" my id is " + PublicHolder.Instance.GlobalData.myId + " friend id is " + continueNinja.Id);
    }
    void OnAddFriendWithID(bool isSuccess, DataFormat.Table tab)
    {
        if (tab != null)
        {
            print(" add friend success" + tab.Value[0][0]);
        }
        PublicHolder.Instance.NetworkCallback.Callback_AddFriendWithID_Event -= OnAddFriendWithID;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        // Reads the entry at iFriendIndex again, so the list must still hold that index when the
        // reply arrives.
        CSGlobalData.ContinueNinjaProperty continueNinja = PublicHolder.Instance.GlobalData.ListOfContinueNinja[iFriendIndex];

        if (isSuccess && tab != null)
        {
            int val = 0;
            // The first cell of the result table holds an integer code; a value that does not
            // parse is only logged.
            if (!int.TryParse(tab.Value[0][0], out val))
            {
                print("Add friend error " + tab.Value[0][0]);
            }
            else
            {
                // Codes 0 and -2 show texts 0 and 1 around the friend's name for 2 seconds. Codes
                // -6, -1, -3 and -5 map to texts 2 to 5, and any other code to text 6, each shown
                // for 3 seconds.
                if (val == 0 || val == -2)
                {
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInContinueInfo[0] + continueNinja.Name + PublicHolder.Instance.WordsInNinja.StrWordsInContinueInfo[1], 2f);
                }
                else
                {
                    string sTip = string.Empty;
                    switch (val)
                    {
                        case -6:
                            sTip = PublicHolder.Instance.WordsInNinja.StrWordsInContinueInfo[2];
                            break;
                        case -1:
                            sTip = PublicHolder.Instance.WordsInNinja.StrWordsInContinueInfo[3];
                            break;
                        case -3:
                            sTip = PublicHolder.Instance.WordsInNinja.StrWordsInContinueInfo[4];
                            break;
                        case -5:
                            sTip = PublicHolder.Instance.WordsInNinja.StrWordsInContinueInfo[5];
                            break;
                        default:
                            sTip = PublicHolder.Instance.WordsInNinja.StrWordsInContinueInfo[6];
                            break;
                    }
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(sTip, 3f);
                }
            }
        }
    }

    /// <summary>
    /// Any deactivation destroys the entry, so it is never shown again after being hidden.
    /// </summary>
    void OnDisable()
    {
        Destroy(gameObject);
    }
}
