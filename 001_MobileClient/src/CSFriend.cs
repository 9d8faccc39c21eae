/*
 * Shows one row of a friend leaderboard list, covering name, rank, score, title, ninja head, an
 * external profile picture and an energy-gift button whose state is refreshed every 30 frames. The
 * list calls SetContent when it binds data to the row. RefeshItemContent then calls UpdateView to
 * lay out the row. The row holds at most one pending profile-icon subscription at a time, tracked
 * in mIconFriend. Tapping the friend button loads the friend's character details from the server
 * once, caches them on the FriendProperty, and hands the row index to CSNinja. The player's own
 * row shows different values and turns the send button into an accept/reject switch.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ClientProvider;
using MobileClient;
using GameProto;
using DataFormat;

public class CSFriend : CCListItem
{
	public SpriteText STName;
	public SpriteText STRank;
	public CSReuseablePicture PSHead;
	public UIButton btnFriend;
	public UIButton btnSend;
	
	public Transform TrMeHint;
	public Transform TrYourTitle;
    public TitleName title;
	
	public SpriteText STTimeLeft;
	public Transform[] TrSendState;
	public PackedSprite PSGoodRank;
	
	public CCNumericSprite STScore;
	public Transform TrYixinHead;
	
	public Transform TrCoolDown;
	
	private uint FriendNinjaIndex;
	
	private uint FriendNinjaLv = 1;
	
	private uint FriendWeaponId = 501;
	private uint FriendWeaponLv = 1;
	private int FriendWeaponPlus;
	
	private int FriendWeaponRank = 1;
	
	public SpriteText STNinjaLv;
	
	/// <summary>
	/// The FriendProperty last laid out by UpdateView; when the same object comes back, UpdateView
	/// only refreshes the fields that can change.
	/// </summary>
	protected CSGlobalData.FriendProperty mLastData;
	
	/// <summary>
	/// The friend whose profile icon is still being fetched with OnYixinIconRetrievedOver
	/// subscribed, or null when no fetch is pending.
	/// </summary>
	private CSGlobalData.FriendProperty mIconFriend;
	
	
	
	/// <summary>
	/// Rows are reused, so any handler left over from earlier data is detached first; otherwise a
	/// late icon could land on the wrong friend. A cached icon is shown at once, and a missing one
	/// is requested at 64x64 with a callback.
	/// </summary>
	public override void SetContent(object content, int dataIdx)
	{
		base.SetContent(content, dataIdx);
		
		if(mIconFriend != null)
		{
			if(PublishChannelHandler.Singleton != null && PublishChannelHandler.Singleton.InGameFriends != null && PublishChannelHandler.Singleton.InGameFriends.ContainsKey(mIconFriend.SnID))
			{
				PublishChannelHandler.Singleton.InGameFriends[mIconFriend.SnID].OnIconRetrived -= OnYixinIconRetrievedOver;
			}
			mIconFriend = null;
		}
		
		CSGlobalData.FriendProperty fProperty = mDataHold as CSGlobalData.FriendProperty;
		
		if(fProperty == null)
		{
			return;
		}
		
		if(fProperty.id == PublicHolder.Instance.GlobalData.myId)
		{
			return;
		}
		
		if(PublishChannelHandler.Singleton != null)
		{
			if(PublishChannelHandler.Singleton.InGameFriends != null)
			{
				if(PublishChannelHandler.Singleton.InGameFriends.ContainsKey(fProperty.SnID))
				{
					if(PublishChannelHandler.Singleton.InGameFriends[fProperty.SnID].IsGetIcon)
					{
						if(PublishChannelHandler.Singleton.InGameFriends[fProperty.SnID].ProfileTex != null)
						{
							TrYixinHead.renderer.enabled = true;
							TrYixinHead.renderer.material.mainTexture = PublishChannelHandler.Singleton.InGameFriends[fProperty.SnID].ProfileTex;
						}
						else
						{
							TrYixinHead.renderer.enabled = false;
						}
					}
					else
					{
						TrYixinHead.renderer.enabled = false;
						
						
						mIconFriend = fProperty;
						PublishChannelHandler.Singleton.InGameFriends[fProperty.SnID].OnIconRetrived += OnYixinIconRetrievedOver;
						
						PublishChannelHandler.Singleton.StartRetriveGuyProfileIcon(PublishChannelHandler.Singleton.InGameFriends[fProperty.SnID],64,64);
					}
				}
				else
				{
					TrYixinHead.renderer.enabled = false;
				}
			}
			else
			{
				TrYixinHead.renderer.enabled = false;
			}
		}
		else
		{
			TrYixinHead.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Clears mIconFriend before anything else so a repeated callback does nothing. The texture is
	/// applied only if the row still shows that friend, but the entry is still marked IsGetIcon so
	/// later binds use the cached ProfileTex without fetching again.
	/// </summary>
	private void OnYixinIconRetrievedOver(Texture2D icon)
	{
		CSGlobalData.FriendProperty fProperty = mIconFriend;
		
		if(fProperty == null)
		{
			return;
		}
		
		mIconFriend = null;
		
		if(fProperty == (mDataHold as CSGlobalData.FriendProperty))
		{
			if(icon != null)
			{
				TrYixinHead.renderer.enabled = true;
				TrYixinHead.renderer.material.mainTexture = icon;
			}
			else
			{
				TrYixinHead.renderer.enabled = false;
			}
		}
		
		if(PublishChannelHandler.Singleton == null || PublishChannelHandler.Singleton.InGameFriends == null || !PublishChannelHandler.Singleton.InGameFriends.ContainsKey(fProperty.SnID))
		{
			return;
		}
		
		PublishChannelHandler.Singleton.InGameFriends[fProperty.SnID].OnIconRetrived -= OnYixinIconRetrievedOver;
		PublishChannelHandler.Singleton.InGameFriends[fProperty.SnID].IsGetIcon = true;
	}
	
	public override void RefeshItemContent ()
	{
		UpdateView();	
	}
	
	void Update ()
	{
		// Runs on frames 30, 60, 90 and so on, so the cooldown text changes about twice a second
		// at 60 fps rather than every frame.
		if(Time.frameCount % 30 == 0)
		{
			UpdateSendState();	
		}
	}
	
	/// <summary>
	/// Picks one TrSendState child: 0 can send, 1 cooling down, 2 friend refuses energy, 3 or 4 for
	/// the player's own row depending on isRejectReceiveEnergy.
	/// </summary>
	private void UpdateSendState()
	{
		if(FriendProperty != null)
		{
			if(FriendProperty.id == PublicHolder.Instance.GlobalData.myId)
			{
				if(PublicHolder.Instance.GlobalData.isRejectReceiveEnergy == false)
				{
					ShowSendState(3);	
				}
				else
				{
					ShowSendState(4);
				}
			}
			else
			{
                if (FriendProperty.IsRejectReceiveEnergy)
                {
                    STTimeLeft.Text = string.Empty;
                    ShowSendState(2);
                }
                else
                {
                    // Remaining cooldown is measured against server time, so a gap that is zero or
                    // negative means a gift can be sent now.
                    TimeSpan ts = FriendProperty.nextGiveEnergy - PublicHolder.Instance.GlobalData.ServerTime;
                    if (ts.Ticks > 0)
                    {
                        ShowSendState(1);

                        // For example 1h 5m 9s shows "01:05:09" and 4m 7s shows "04:07"; only the
                        // Hours component is printed, not whole days.
                        if (ts.Hours > 0)
                        {
                            STTimeLeft.Text = ts.Hours.ToString().PadLeft(2, '0') + ":" + ts.Minutes.ToString().PadLeft(2, '0') + ":" + ts.Seconds.ToString().PadLeft(2, '0');
                        }
                        else
                        {
                            STTimeLeft.Text = ts.Minutes.ToString().PadLeft(2, '0') + ":" + ts.Seconds.ToString().PadLeft(2, '0');
                        }
                    }
                    else
                    {
                        ShowSendState(0);
                        STTimeLeft.Text = string.Empty;
                    }
                }
			}
		}
	}
	
	public void UpdateView()
	{
		CSGlobalData.FriendProperty fProperty = mDataHold as CSGlobalData.FriendProperty;
		
		if(fProperty == null)
		{
			return;
		}
		
		// Same object as the last layout: only the player's own row is refreshed, since its ninja
		// level, head and energy switch can change while the data object stays the same.
		if(mLastData == fProperty && mLastData != null)
		{
			if(fProperty.id == PublicHolder.Instance.GlobalData.myId)
			{
				STNinjaLv.Text = PublicHolder.Instance.GlobalData.ninjaInUse.NinjaLevel.ToString();
				PSHead.DoAnim(PublicHolder.Instance.GlobalData.ninjaInUse.Suffix, false);
				
				UpdateSendState();
			}
			return;
		}
		
		if(fProperty.isCanBeUseForContinue || fProperty.id == PublicHolder.Instance.GlobalData.myId)
		{
			// A zero scale hides the cooldown overlay. Friends that can be used for continue, and
			// the player's own row, do not show it.
			TrCoolDown.localScale = Vector3.zero;
		}
		else
		{
			TrCoolDown.localScale = Vector3.one;
		}
		
		mLastData = fProperty;
		
		UpdateSendState();
		
		// The input delegates are set again on each full layout so the buttons act on whatever
		// data the row now holds.
		btnFriend.SetInputDelegate(ClickFriendBtn);
		btnSend.SetInputDelegate(ClickSendEnergyBtn);
		
		if(fProperty.id == PublicHolder.Instance.GlobalData.myId)
		{
			if(PublishChannelHandler.Singleton.PlayerInfo != null)
			{
				if(PublishChannelHandler.Singleton.PlayerInfo.ProfileTex != null)
				{
					TrYixinHead.renderer.enabled = true;
					TrYixinHead.renderer.material.mainTexture = PublishChannelHandler.Singleton.PlayerInfo.ProfileTex;
				}
				else
				{
					TrYixinHead.renderer.enabled = false;
				}
			}
			else
			{
				TrYixinHead.renderer.enabled = false;
			}
			
			// The player's own row takes its title, score, ninja and picture from global data, not
			// from fProperty, and is drawn with a larger white rank label.
			TrYourTitle.GetComponent<CSTitleControl>().ShowTitle(PublicHolder.Instance.GlobalData.Title.Title, PublicHolder.Instance.GlobalData.bSpecialTitle,true);
			TrMeHint.localScale = Vector3.one;
			
			STRank.color = Color.white;
			STRank.characterSize = 25;
			
			STScore.Text = PublicHolder.Instance.GlobalData.myBestScore.ToString();
			
			STTimeLeft.Text = string.Empty;
			
			STNinjaLv.Text = PublicHolder.Instance.GlobalData.ninjaInUse.NinjaLevel.ToString();
			
			PSHead.DoAnim(PublicHolder.Instance.GlobalData.ninjaInUse.Suffix, false);
		}
		else
		{
			TrYourTitle.GetComponent<CSTitleControl>().ShowTitle(fProperty.title, fProperty.bSpecialTitleTag,true);
			TrMeHint.localScale = Vector3.zero;
			
			STRank.color = Color.black;
			STRank.characterSize = 20;
			
			STScore.Text = fProperty.thisWeekHighScore.ToString();
			
			STNinjaLv.Text = fProperty.NinjaLevel.ToString();
			
			PSHead.DoAnim(fProperty.Suffix, false);
		}
		
		// Idx is zero-based. Idx 0 gives rank 1, which shows medal frame 0 and an empty text
		// label. Idx 5 shows the text "6".
		int rank = fProperty.Idx + 1;
		
		if(rank <=3)
		{
			PSGoodRank.transform.localScale = Vector3.one;
			PSGoodRank.DoAnim(rank - 1);	
			STRank.Text = string.Empty;
		}
		else
		{
			PSGoodRank.transform.localScale = Vector3.zero;
			STRank.Text = rank.ToString();
		}
		
		// A ten-character nickname becomes its first eight characters followed by "...".
		if(fProperty.nickname.Length <= 8)
		{
			STName.Text = fProperty.nickname;
		}
		else
		{
			STName.Text = fProperty.nickname.Substring(0,8) + "...";
		}
	}
	
	private void ClickFriendBtn(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			PublicHolder.Instance.GlobalData.Logger(" click friend btn ",false);
			
			if(FriendProperty != null)
			{
				// Details are fetched only once per FriendProperty, because OnClickFriendBtn
				// stores them in CharDetails.
				if(FriendProperty.CharDetails == null)
				{
					// If the heartbeat fails, the request waits for a network status change.
					// Unsubscribing before subscribing keeps repeated taps from adding the handler
					// twice.
					if(PublicHolder.Instance.GlobalData.client.HeartBeat() == false)
					{
						PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= ClickFriendBtnEntry;
						PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += ClickFriendBtnEntry;
	
						CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
	
						PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
						PublicHolder.Instance.GlobalData.EnableServer(false);
					}
					else
					{
						ClickFriendBtnEntry(true);	
					}
				}
				else
				{
					CSNinja.singleNinja.ClickFriendBtn(FriendProperty.Idx, false);
				}
			}
		}
	}
	
	/// <summary>
	/// Called directly, or by the network status event. It always hides the wait circle and
	/// detaches itself; on failure nothing else happens.
	/// </summary>
	private void ClickFriendBtnEntry(bool isSuccess)
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= ClickFriendBtnEntry;
			
		if(isSuccess)
		{
			PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDetailInfo_Event -= OnClickFriendBtn;
			PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDetailInfo_Event += OnClickFriendBtn;
			
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			
			PublicHolder.Instance.GlobalData.client.GetPlayerDetailInfo(FriendProperty.id, true);
		}
	}
	
	/// <summary>
	/// Decodes row 0 of the returned table into ninja and dragon lists, caches them on the friend,
	/// then opens the friend view just as the cached path in ClickFriendBtn does.
	/// </summary>
	private void OnClickFriendBtn(bool isSuccess, DataFormat.Table tab)
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDetailInfo_Event -= OnClickFriendBtn;
		
		if(isSuccess && tab != null)
		{
			TableManager tabManager = SystemEnv.GetInstance().GetManager<TableManager>();
			WeaponTable weaponTable = tabManager.GetTable<WeaponTable>();
			Weapon weapon;
			
			List<CSGlobalData.FriendDetail> ninjaList = new List<CSGlobalData.FriendDetail>();
			List<ViewDragonInfoData> dragonList = new List<ViewDragonInfoData>();
			CSGlobalData.CharacterDetails detail = null;
				
			uint unlocked = 0;
			int level = 0;
			uint weaponId = 0;
			uint weaponLv = 0;
			uint usedPos = 0;
			int star = 0;
			
			for(int i = 0; i < PublicHolder.Instance.GlobalData.NinjaKind; i ++)
			{
				// read ninja attrib
				// 0~3 unlock, level, weaponid, weaponlv
				
				if(uint.TryParse(tab.Value[0][i * 4 + 0], out unlocked) == false)
				{
					unlocked = 0;
				}
				
				// A cell that fails to parse counts as locked, so that ninja is left out of the
				// list.
				if(unlocked <= 0) continue;
				
				if(int.TryParse(tab.Value[0][i * 4 + 1], out level) == false)
				{
					level = 0;
				}
				
				// A weapon id that fails to parse falls back to the global default weapon, and a
				// weapon level that fails to parse falls back to 1.
				if(uint.TryParse(tab.Value[0][i * 4 + 2], out weaponId)== false)
				{
					weaponId = (uint)PublicHolder.Instance.GlobalData.weaponTemp_Default.id;
				}
				
				if(uint.TryParse(tab.Value[0][i * 4 + 3], out weaponLv)== false)
				{
					weaponLv = 1;
				}
				Debug.Log(weaponId);
				weapon = weaponTable.GetRecordByKey(weaponId);
				star = weapon.Star;
				
				// Each entry keeps its ninja slot index i, so slot gaps left by locked ninjas are
				// preserved.
				ninjaList.Add(new CSGlobalData.FriendDetail((uint)i, unlocked, level, weaponId, weaponLv, star));
			}
	
			// read dragon attrib
				uint dragonLevel = 0;
				
				// Dragon levels are read from consecutive cells starting at column 36, one for
				// each of DragonKind - 1 dragons. A level of zero or an unreadable level skips
				// that dragon.
				for(int i = 0; i < PublicHolder.Instance.GlobalData.DragonKind - 1; i ++)
				{
					if(uint.TryParse(tab.Value[0][36 + i], out dragonLevel) == false)
					{
						dragonLevel = 0;
					}
					
					if(dragonLevel <= 0) continue;
					
					ViewDragonInfoData data = new ViewDragonInfoData();
					data.DragonIndex = (uint)i;
					data.DragonLevel = dragonLevel;
					
					dragonList.Add(data);
				}
			
			
			// get main character index
			if(uint.TryParse(tab.Value[0][41], out usedPos) == false)
			{
				usedPos = 0;
			}
	
			detail = new CSGlobalData.CharacterDetails(ninjaList,dragonList, usedPos);
			FriendProperty.CharDetails = detail;
			
			CSNinja.singleNinja.ClickFriendBtn(FriendProperty.Idx, false);
		}
	}

	/// <summary>
	/// On the player's own row the button switches between refusing energy and the accept dialog.
	/// On a friend's row it sends energy only when the friend accepts it and the cooldown has run
	/// out.
	/// </summary>
	private void ClickSendEnergyBtn(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && FriendProperty != null)
		{
			if(FriendProperty.id == PublicHolder.Instance.GlobalData.myId)
			{
				if(PublicHolder.Instance.GlobalData.isRejectReceiveEnergy == true)
				{
					ShowSendState(3);
					
					// The button state, the server flag and the local flag are all set together,
					// so the row shows "accepting" at once.
					PublicHolder.Instance.GlobalData.client.SetRejectEnergyStatus(PublicHolder.Instance.GlobalData.myId,0,false);
					PublicHolder.Instance.GlobalData.isRejectReceiveEnergy = false;
				}
				else
				{
					UnityEngine.Object.Instantiate(CSNinja.singleNinja.ObjAcceptEnergy);
				}
			}
			else
			{
				// Taps that are blocked return before MakeDirty, so the list is not redrawn for
				// them.
				if(FriendProperty.IsRejectReceiveEnergy)
				{
					return;
				}
				
				
				if((FriendProperty.nextGiveEnergy - PublicHolder.Instance.GlobalData.ServerTime).Ticks > 0)
				{
					return;
				}
				
				// State 1 is shown right away, before the send request, so the row looks like it
				// is cooling down without waiting for new data.
				ShowSendState(1);
				
				CSNinja.singleNinja.ClickSendEnergy(FriendProperty.Idx);
			}
			
			mParentList.MakeDirty();
		}
	}
	
	private void ClickAddFriendBtn(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			CSBtnManager.singleBtnManager.ClickAddFriendWithID();
		}
	}
	
	/// <summary>
	/// Only child _idx keeps full scale and every other child is scaled to zero. An index outside
	/// the array hides them all.
	/// </summary>
	private void ShowSendState(int _idx)
	{
		for(int i = 0; i < TrSendState.Length; i ++)
		{
			TrSendState[i].localScale = Vector3.one * (_idx == i ? 1 : 0);	
		}
	}

    /// <summary>
    /// The row's bound data seen as a FriendProperty; it is null when the bound object is some
    /// other type.
    /// </summary>
    public CSGlobalData.FriendProperty FriendProperty
    {
        get
        {
            return mDataHold as CSGlobalData.FriendProperty;
        }
    }
}
