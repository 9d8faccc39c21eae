/*
 * Shows one invitable contact from a social channel and sends a game invite when its button is
 * tapped. SetContent rebinds the row and shows the contact's picture, either from a texture
 * already fetched or by subscribing to the contact's icon event and starting a download. mIconData
 * tracks that pending download so a later rebind can detach it. UpdateView sets the name and shows
 * either the invite button or the invited marker. A tap checks the heartbeat and reconnects if
 * needed, then OnSendFriendInvite sends the request, and OnIniviteFriendToOurGame applies the
 * result code.
 */
using UnityEngine;

public class CSFriend_Invite : CCListItem
{
	public SpriteText STName;
	public Transform TrInvited;
	public UIButton btnSendInvite;
	public Transform TrYixinHead;
	protected CSSocialGuyInfo mLastData = null;
	/// <summary>
	/// Contact whose icon event this row is subscribed to. It is null when no download is pending
	/// for this row.
	/// </summary>
	private CSSocialGuyInfo mIconData;
	
	public override void SetContent (object content, int dataIdx)
	{
		base.SetContent(content, dataIdx);
		// List items are reused for different data, so the previous binding's handler is removed
		// first. Otherwise a late icon for the old contact would replace this row's picture.
		if (mIconData != null)
		{
			mIconData.OnIconRetrived -= OnYixinIconRetrievedOver;
			mIconData = null;
		}
		CSSocialGuyInfo data = mDataHold as CSSocialGuyInfo;
		if (data == null)
		{
			return;
		}
		
		// IsGetIcon means a fetch has already finished. A null ProfileTex then means there is no
		// picture, so the head is hidden rather than fetched again.
		if (data.IsGetIcon)
		{
			if (data.ProfileTex != null)
			{
				TrYixinHead.renderer.enabled = true;
				TrYixinHead.renderer.material.mainTexture = data.ProfileTex;
			}
			else
			{
				TrYixinHead.renderer.enabled = false;
			}
		}
		else
		{
			if (!string.IsNullOrEmpty(data.IconUrl))
			{
				// The handler is removed again when the row is rebound or the icon arrives.
				mIconData = data;
				data.OnIconRetrived += OnYixinIconRetrievedOver;
				// Requests a 64 by 64 picture, which arrives through OnIconRetrived.
				PublishChannelHandler.Singleton.StartRetriveGuyProfileIcon(data, 64, 64);
			}
			else
			{
				TrYixinHead.renderer.enabled = false;
			}
		}
	}

    private void OnYixinIconRetrievedOver(Texture2D icon)
    {
        // Setting ProfileTex has marked the asking entry's icon as received.
        if (mIconData == null)
        {
            // A null mIconData means the row was rebound or the icon was already handled, so the
            // call does nothing.
            return;
        }
        mIconData.OnIconRetrived -= OnYixinIconRetrievedOver;
        mIconData = null;
        if (icon != null)
        {
            TrYixinHead.renderer.enabled = true;
            TrYixinHead.renderer.material.mainTexture = icon;
        }
        else
        {
            TrYixinHead.renderer.enabled = false;
        }
    }
	
	public override void RefeshItemContent ()
	{
		UpdateView();
	}
	
		
	public void UpdateView()
	{
		CSSocialGuyInfo data = mDataHold as CSSocialGuyInfo;
		if (data == null)
		{
			return;
		}
		
		if (mLastData!=null && mLastData == data)
		{
			return;
		}
		
		mLastData = data;
		
		btnSendInvite.SetInputDelegate(ClickSendInviteBtn);
		STName.Text = data.Name;
		
		
		// IsInvited is set by the result handlers below, so a later redraw keeps the button
		// hidden.
		if (data.IsInvited)
		{
			TrInvited.localScale = Vector3.one;
			btnSendInvite.transform.localScale = Vector3.zero;
		}
		else
		{
			TrInvited.localScale = Vector3.zero;
			btnSendInvite.transform.localScale = Vector3.one;
		}
		
		
		
		
	}
	
	void ClickSendInviteBtn(ref POINTER_INFO ptr)
	{
		if (ptr.evt== POINTER_INFO.INPUT_EVENT.TAP)
		{
			
			
			// If the heartbeat fails, the invite waits for the network-status event after
			// reconnecting. Otherwise it is sent at once.
			if(!PublicHolder.Instance.GlobalData.client.HeartBeat())
			{
				PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=  OnSendFriendInvite;
				PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent +=  OnSendFriendInvite;  
				
				CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
				
				PublicHolder.Instance.GlobalData.EnableServer(false);	
			}
			else
			{
				OnSendFriendInvite(true);	
			}
			
		}
	}
	
	void OnSendFriendInvite(bool isSuccess)
	{		
		print (" on send friend invite");
		// Nothing is sent when the row no longer holds a CSSocialGuyInfo.
		if (this.CSSocialGuyInfo== null)
		{
			return;
		} 
		CSCallBackEvent.singleCallBack.isHideWaitCircle= true;
		
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=  OnSendFriendInvite;
		
		if(isSuccess)
		{
			print ("success  on send friend invite");
			CSCallBackEvent.singleCallBack.isShowWaitCircle= true;
			// The result handler is attached before the request goes out, so the reply cannot
			// arrive unheard.
			PublicHolder.Instance.NetworkCallback.Callback_IniviteFriendToOurGame_Event -= OnIniviteFriendToOurGame;
			PublicHolder.Instance.NetworkCallback.Callback_IniviteFriendToOurGame_Event += OnIniviteFriendToOurGame;          
			
			// For the first listed channel, the ID goes through a UTF-8 encode and decode, is
			// stored back, and is sent with that channel's code as a byte. Every other channel
			// sends the code 1.
			switch(PublishChannelHandler.Singleton.ChannelType)
			{
			case PublishChannelTypes.Channel_Wandoujia:
				PublicHolder.Instance.GlobalData.Logger("void OnSendFriendInvite(bool isSuccess): CSSocialGuyInfo.ID: " + System.Text.Encoding.UTF8.GetString(System.Text.Encoding.UTF8.GetBytes(this.CSSocialGuyInfo.ID)),false);
                this.CSSocialGuyInfo.ID = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.UTF8.GetBytes(this.CSSocialGuyInfo.ID));
				PublicHolder.Instance.GlobalData.client.IniviteFriendToOurGame(
					PublicHolder.Instance.GlobalData.myId, (byte)PublishChannelHandler.Singleton.Channel.ChannelCode,
					this.CSSocialGuyInfo.ID,
					true);
				PublicHolder.Instance.GlobalData.Logger("\tvoid OnSendFriendInvite(bool isSuccess): snid: " + PublishChannelHandler.Singleton.Channel.ChannelCode, false);
				PublicHolder.Instance.GlobalData.Logger("myid: " + PublicHolder.Instance.GlobalData.myId + ",CSSocialGuyInfo.ID: " + this.CSSocialGuyInfo.ID, false);
				break;
			default:
				PublicHolder.Instance.GlobalData.client.IniviteFriendToOurGame(
					PublicHolder.Instance.GlobalData.myId, 1,
					this.CSSocialGuyInfo.ID,
					true);	
				break;
				
			}
			
		}
		
	}
	
	void OnIniviteFriendToOurGame(bool isSuccess, DataFormat.Table tab)
	{
		print ("OnIniviteFriendToOurGame  on send friend invite");
		if (this.CSSocialGuyInfo== null)
		{
			return;
		} 
		CSCallBackEvent.singleCallBack.isHideWaitCircle= true;
		
		PublicHolder.Instance.NetworkCallback.Callback_IniviteFriendToOurGame_Event -= OnIniviteFriendToOurGame;
		
		// A success callback must carry a table here, since tab.Value is read without a null check
		// on tab.
		if(isSuccess &&tab.Value!=null && tab.Value.Count>0)
		{
			int res = 0;
			// A result code that does not parse is treated as 1.
			if(!int.TryParse(tab.Value[0][0],out res))
			{
				res = 1;
			}
			print (" res is " +res);
			// Codes 0, 1, 2 and 4 each show the invited marker and set IsInvited, and any other
			// code changes nothing. Only 0 and 4 hide the button. Only 0 resets the bank and
			// energy and sends the channel's own invite message.
			switch(res)
			{
			case 0:
				// Bank.Reset receives column 2 before column 1. Energy.Reset receives columns 3
				// and 4.
				PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][2],tab.Value[0][1],true);
				PublicHolder.Instance.GlobalData.Energy.Reset(tab.Value[0][3],tab.Value[0][4]);
				PublishChannelHandler.Singleton.EventOnCompleteSendInviteMessage -= OnYixinInviteOver;
				// The channel message's completion is handled once by OnYixinInviteOver, which
				// detaches itself.
				PublishChannelHandler.Singleton.EventOnCompleteSendInviteMessage += OnYixinInviteOver;
				PublishChannelHandler.Singleton.SendYixinInvite(this.CSSocialGuyInfo.ID, "来自新忍者必须死2 的邀请", string.Empty, "新忍者必须死2", string.Empty);
				btnSendInvite.transform.localScale = Vector3.zero;
				TrInvited.localScale= Vector3.one;
				this.CSSocialGuyInfo.IsInvited = true;
				// If the add-friend panel exists, its list is marked dirty and forced to update so
				// it redraws with the new IsInvited value.
				if(CSBtnManager.singleBtnManager.theAddFriend != null)
				{
					CSBtnManager.singleBtnManager.theAddFriend.GetComponent<CSAddFriend>().SLYixinInvite.MakeDirty();
					CSBtnManager.singleBtnManager.theAddFriend.GetComponent<CSAddFriend>().SLYixinInvite.ForceUpdate();
				}
				CSReceiveRewardDialog.Instance.ShowReceivedWord(" 成功邀请 [" + this.CSSocialGuyInfo.Name + "] ,获得500忍币 1个饭团",4f);
				break;
			case 1:
				CSReceiveRewardDialog.Instance.ShowReceivedWord(" 已经邀请过" + this.CSSocialGuyInfo.Name, 2);
				TrInvited.localScale= Vector3.one;
				this.CSSocialGuyInfo.IsInvited = true;
				if(CSBtnManager.singleBtnManager.theAddFriend != null)
				{
					CSBtnManager.singleBtnManager.theAddFriend.GetComponent<CSAddFriend>().SLYixinInvite.MakeDirty();
					CSBtnManager.singleBtnManager.theAddFriend.GetComponent<CSAddFriend>().SLYixinInvite.ForceUpdate();
				}
				break;
			case 2:
				CSReceiveRewardDialog.Instance.ShowReceivedWord(" 好友已经在系统中!", 2);
				TrInvited.localScale= Vector3.one;
				this.CSSocialGuyInfo.IsInvited = true;
				if(CSBtnManager.singleBtnManager.theAddFriend != null)
				{
					CSBtnManager.singleBtnManager.theAddFriend.GetComponent<CSAddFriend>().SLYixinInvite.MakeDirty();
					CSBtnManager.singleBtnManager.theAddFriend.GetComponent<CSAddFriend>().SLYixinInvite.ForceUpdate();
				}
				break;
			case 4:
				btnSendInvite.transform.localScale = Vector3.zero;
				TrInvited.localScale = Vector3.one;
				this.CSSocialGuyInfo.IsInvited = true;
				CSReceiveRewardDialog.Instance.ShowReceivedWord(" 邀请已满60次，继续邀请没有奖励！", 4);
				break;
			}
			
			
			
		}
		else
		{
			print ("oops... invite friend failed!");
		}
	}
	
	
	void OnYixinInviteOver(string sourceGuyId, int code, string descrp)
	{
		print (" on yixin invite over ~~~~~~");
		// The handler detaches on every completion, including one with a null id.
		PublishChannelHandler.Singleton.EventOnCompleteSendInviteMessage -= OnYixinInviteOver;
		
		if (sourceGuyId == null)
		{
			return;
		}
		
		print(" outside my id is " + sourceGuyId + " base id is " + sourceGuyId + " code is " + code + descrp);
		if(sourceGuyId.Equals(sourceGuyId))
		{
			// Code 1 marks the contact invited. Any other code shows the invite button again.
			if(code == 1)
			{
				// perform UI changing
				print (" on yixin invite over suppose to be ");


                TrInvited.localScale = Vector3.one;
                this.CSSocialGuyInfo.IsInvited = true;
                if (CSBtnManager.singleBtnManager.theAddFriend != null)
                {
                    CSBtnManager.singleBtnManager.theAddFriend.GetComponent<CSAddFriend>().SLYixinInvite.MakeDirty();
                    CSBtnManager.singleBtnManager.theAddFriend.GetComponent<CSAddFriend>().SLYixinInvite.ForceUpdate();
                }
				
			}
			else // fail
			{
				btnSendInvite.transform.localScale = Vector3.one;
			}
			print("OnYixinInviteOver " + code + "   " + descrp + "my id is " + sourceGuyId);
		}
	}
	
	
	public override void StartPopupping(float scaleupTime)
	{
		base.StartPopupping(scaleupTime);	
	}
	
	public override void StartPopuppingBack(float scalebackTime)
	{
		
		base.StartPopuppingBack(scalebackTime);
	}
	
	void updateBgPopupColor(float updateVale)
	{
	}
	
	public CSSocialGuyInfo CSSocialGuyInfo
	{
		get{ return mDataHold as CSSocialGuyInfo;}
	}
}
