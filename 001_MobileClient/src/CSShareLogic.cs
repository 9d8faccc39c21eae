/*
 * Shows a share panel fixed in front of the main camera. On start it plays a shutter sound, fades
 * a white overlay in and back out through chained iTween callbacks (CaptureScreenShot, then
 * DeactiveTheWhite), and plays the current character's animation. The click handlers send the
 * screen area between TrLowerLeft and TrUpperRight through the publish channel. Most of them add a
 * caption built from the global share type, and all of them count the share and briefly shrink the
 * close button. Closing notifies TrParent with OnCloseShareBtn and then destroys the panel.
 */
using UnityEngine;
using System;
using helper;
using Object = UnityEngine.Object;

public class CSShareLogic : MonoBehaviour
{

    public Transform TrLowerLeft;
    public Transform TrUpperRight;
    public Transform TrWhite;
    public Transform TrCloseBestShareBtn;
    public SpriteText STPlayerName;
    public Transform TrParent;
    public Vector3 vPosOnCamera;
    public Transform TrDownloadYixin;
    private GameObject black_1;
    public GameObject black_2;
    public GameObject[] hideObj,MoveObj;
    public CSReuseablePicture PSCharacter;
    public string FriendName;

    public bool isShowBlack = true;

    void Start()
    {
        // Parenting to the main camera and then setting localPosition pins the panel at
        // vPosOnCamera in camera space, wherever the camera is.
        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = vPosOnCamera;

        CSAudioControl.singleAudio.PlayAu_Shutter();
        STPlayerName.Text = PublicHolder.Instance.GlobalData.myNickName;

        TrWhite.gameObject.SetActive(true);

        // Fades the overlay to alpha 0.6 over 0.2 seconds. iTween then calls CaptureScreenShot on
        // this object by its method name, so renaming that method silently breaks the fade chain.
        iTween.ColorTo(TrWhite.gameObject, iTween.Hash(
            "a", 0.6f,
            "time", 0.2f,
            "oncomplete", "CaptureScreenShot",
            "oncompletetarget", gameObject
            ));
        CSGlobalData gd = PublicHolder.Instance.GlobalData;
        // HandleNinja must run before Suffix is read on the next line, because the animation
        // suffix passed to DoAnim comes from the ninja it was just given.
        gd.ninjaHandler.HandleNinja( (NinjaName)CSNinja.singleNinja.iPreContinueNinja);
        PSCharacter.DoAnim(gd.ninjaHandler.Suffix, false);

		// For this one publish channel type, every hideObj is disabled and every MoveObj is
		// shifted 90 units left in local space. A null or empty array is skipped.
		if (PublicHolder.Instance.PublishChannelHanderer.ChannelType == PublishChannelTypes.Channel_Huawei)
		{
			if (hideObj!=null && hideObj.Length>0)
			{
				for (int i = 0; i < hideObj.Length; i++)
				{
					hideObj[i].SetActive(false);
				}
			}
			if (MoveObj!=null && MoveObj.Length>0)
			{
				for (int i = 0; i < MoveObj.Length; i++)
				{
					MoveObj[i].transform.localPosition+=new Vector3(-90,0,0);
				}
			}
		}
		// black_1 is looked up by child path under this panel, while black_2 is assigned in the
		// inspector. hideBlack disables both only when isShowBlack is false.
		black_1 = helper.Extensions.FindbyPath(this.transform, "p_black(Clone)");
		hideBlack ();
	}

	/// <summary>
	/// Relies on black_1 having been found in Start, so calling it before Start has run would use
	/// an unset field.
	/// </summary>
	public void hideBlack(){
		if(!isShowBlack){
			black_1.SetActive (false);
			black_2.SetActive (false);
		}
	}

    /// <summary>
    /// When the channel SDK is not supported, this shows the TrDownloadYixin prompt and returns
    /// without sharing, counting or touching the close button.
    /// </summary>
    void ClickSentToFriend()
    {
        if(!PublishChannelHandler.Singleton.Channel.IsSDKSupport())
        {
            TrDownloadYixin.gameObject.SetActive(true);
            return;
        }
        HideCloseBtnForAMoment();
         // The shared image region is given by the two corner transforms. After the send starts,
         // the ShareToSocialMedia counter is raised by 1.
         PublishChannelHandler.Singleton.StartSendImageToFriend(TrLowerLeft, TrUpperRight,GetYixinShareDes());
         PublicHolder.Instance.GlobalData.MsgSystem.AddAmount((uint)Utils.MessageDrivenType.ShareToSocialMedia, 1);
    }

    void ClickShareToFriendCircle()
    {
        if(!PublishChannelHandler.Singleton.Channel.IsSDKSupport())
        {
            TrDownloadYixin.gameObject.SetActive(true);
            return;
        }
        HideCloseBtnForAMoment();
        PublishChannelHandler.Singleton.StartSendImageToFriendCircle(TrLowerLeft, TrUpperRight, GetYixinShareDes());
        PublicHolder.Instance.GlobalData.MsgSystem.AddAmount((uint)Utils.MessageDrivenType.ShareToSocialMedia, 1);
    }

    /// <summary>
    /// Builds the caption by interleaving fixed StrWordsInShareLogic fragments with names. For
    /// example, BestRecord gives fragment 5 + nickname + fragment 6. GetNewTitle names the title
    /// one step above the current one (Title + 1). FriendUp uses FriendName, which is only set from
    /// outside this class. Any other type yields an empty string.
    /// </summary>
    string GetYixinShareDes()
    {
        string nickName = PublicHolder.Instance.GlobalData.myNickName;
        switch(PublicHolder.Instance.GlobalData.theYixinShareType)
        {
            case YixinShareWordType.AcceptRankBonus:
                return PublicHolder.Instance.WordsInNinja.StrWordsInShareLogic[0] + nickName + PublicHolder.Instance.WordsInNinja.StrWordsInShareLogic[1];
            case YixinShareWordType.GetNewTitle:
                return PublicHolder.Instance.WordsInNinja.StrWordsInShareLogic[2] + nickName + PublicHolder.Instance.WordsInNinja.StrWordsInShareLogic[3] + PublicHolder.Instance.GlobalData.Title.GetTitleNameByTitle((TitleName)((int)PublicHolder.Instance.GlobalData.Title.Title + 1)) + PublicHolder.Instance.WordsInNinja.StrWordsInShareLogic[4];
            case YixinShareWordType.BestRecord:
                return PublicHolder.Instance.WordsInNinja.StrWordsInShareLogic[5] + nickName + PublicHolder.Instance.WordsInNinja.StrWordsInShareLogic[6];
            case YixinShareWordType.RankUp:
                return PublicHolder.Instance.WordsInNinja.StrWordsInShareLogic[7] + nickName + PublicHolder.Instance.WordsInNinja.StrWordsInShareLogic[8];
            case YixinShareWordType.FriendUp:
                return PublicHolder.Instance.WordsInNinja.StrWordsInShareLogic[9] + nickName + PublicHolder.Instance.WordsInNinja.StrWordsInShareLogic[10] + FriendName + PublicHolder.Instance.WordsInNinja.StrWordsInShareLogic[11];
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Unlike the two handlers above, the WX variants skip the SDK support check and pass no
    /// caption.
    /// </summary>
    void ClickSentToWXFriend()
    {
        HideCloseBtnForAMoment();
        PublishChannelHandler.Singleton.StartSendImageToFriendWX( TrLowerLeft,  TrUpperRight);
        PublicHolder.Instance.GlobalData.MsgSystem.AddAmount((uint)Utils.MessageDrivenType.ShareToSocialMedia, 1);
    }
    void ClickSentToWXCircle()
    {
        HideCloseBtnForAMoment();
        PublishChannelHandler.Singleton.StartSendImageToFriendCircleWX( TrLowerLeft,  TrUpperRight);
        PublicHolder.Instance.GlobalData.MsgSystem.AddAmount((uint)Utils.MessageDrivenType.ShareToSocialMedia, 1);
    }

    /// <summary>
    /// Also reports a ShareForYXWX activity, so every share path that calls this counts toward it.
    /// The close button's scale is set to zero and then grows back to one over 0.5 seconds.
    /// </summary>
    void HideCloseBtnForAMoment()
    {
        PublicHolder.Instance.GlobalData.CheckIfNeedReadSystemActivity(ActivityType.ShareForYXWX, 1);
        TrCloseBestShareBtn.localScale = Vector3.zero;
        iTween.ScaleTo(TrCloseBestShareBtn.gameObject, iTween.Hash(
            "scale", Vector3.one,
            "time", 0.5f
            ));
    }

    /// <summary>
    /// Second step of the chain started in Start. It only fades the overlay back to alpha 0 over
    /// 0.4 seconds and then hands off to DeactiveTheWhite by name.
    /// </summary>
    void CaptureScreenShot()
    {
        iTween.ColorTo(TrWhite.gameObject, iTween.Hash(
            "a", 0.0f,
            "time", 0.4f,
            "oncomplete", "DeactiveTheWhite",
            "oncompletetarget", gameObject
            ));
    }

    /// <summary>
    /// Last step of the chain. It disables the overlay and springs the close button to full scale.
    /// </summary>
    void DeactiveTheWhite()
    {
        TrWhite.gameObject.SetActive(false);
        iTween.ScaleTo(TrCloseBestShareBtn.gameObject, iTween.Hash(
            "scale", Vector3.one,
            "time", 0.5f,
            "easetype", iTween.EaseType.spring
            ));
    }

    /// <summary>
    /// TrParent is notified before this panel is destroyed, so the parent can react while the panel
    /// still exists.
    /// </summary>
    void ClickCloseShareBtn()
    {
        TrParent.SendMessage("OnCloseShareBtn");
        Object.Destroy(gameObject);
    }

    /// <summary>
    /// Hides the prompt and opens the download page in the system browser.
    /// </summary>
    void ClickDownloadYixin()
    {
        TrDownloadYixin.gameObject.SetActive(false);
        Application.OpenURL("http://www.yixin.im/");
    }

    void ClickCloseDownLoadYixin()
    {
        TrDownloadYixin.gameObject.SetActive(false);
    }

}
