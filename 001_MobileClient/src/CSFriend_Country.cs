/*
 * Draws one row of a domain ranking list from the DomainProperty held by the list item. Tapping
 * the row opens that player's detail through CSNinja.singleNinja.ClickDomainInfo. If the entry has
 * no CharDetails yet, the tap first fetches the player's detail table from the server, parses it
 * into per-ninja, per-dragon and PvP data, and caches it on the entry. Later taps on the same
 * entry skip the request.
 */
using UnityEngine;
using System.Collections.Generic;

using ClientProvider;
using GameProto;

public class CSFriend_Country : CCListItem
{
	public Transform TrMeHint;

	public SpriteText STRank;

	public CSReuseablePicture PSHead;
	public SpriteText STName,
		STNextDistirct;
	public Transform TrYourTitle;

	public PackedSprite PSGoodRank;
	public CCNumericSprite STCup;
	public SpriteText STNinjaLv;

		
	private uint FriendNinjaLv = 1,
		FriendNinjaIndex,
		FriendWeaponId = 501,
		FriendWeaponLv = 1;
		
	private int FriendWeaponPlus, 
		FriendWeaponRank = 1;

	private List<CSGlobalData.FriendDetail> FriendDetail = new List<CSGlobalData.FriendDetail>();
	private MobileClient.Weapon weaponTableItem;
	
	/// <summary>
	/// Head animation name last drawn, from the local ninja for the player's own row or from the
	/// entry otherwise.
	/// </summary>
	public string suffix = string.Empty;
		
	public UIButton btnFriend;

	/// <summary>
	/// Last entry drawn, used to skip redrawing when the list refreshes with the same data.
	/// </summary>
	protected CSGlobalData.DomainProperty mLastData;

	public override void RefeshItemContent()
	{
		UpdateView();
	}

	/// <summary>
	/// Returns early when the held data is not a DomainProperty or equals the last drawn entry. The
	/// player's own row uses the local title and ninja, shows the "me" hint, and uses white rank
	/// text at size 25; other rows use black text at size 20.
	/// </summary>
	public void UpdateView()
	{
		CSGlobalData.DomainProperty DomainProperty = mDataHold as CSGlobalData.DomainProperty;

		if (DomainProperty == null)
		{
			return;
		}
		if (mLastData != null && mLastData == DomainProperty)
		{
			return;
		}
		mLastData = DomainProperty;

		if (DomainProperty.ID == PublicHolder.Instance.GlobalData.myId)	
		{
				TrYourTitle.GetComponent<CSTitleControl>().ShowTitle(PublicHolder.Instance.GlobalData.Title.Title, 
			                                                     PublicHolder.Instance.GlobalData.bSpecialTitle, true);
				PSHead.DoAnim(PublicHolder.Instance.GlobalData.ninjaInUse.Suffix);
                TrMeHint.transform.localScale = Vector3.one;
                STRank.color = Color.white;
                STRank.characterSize = 25f;
				STNinjaLv.Text = PublicHolder.Instance.GlobalData.ninjaInUse.NinjaLevel.ToString();
				suffix = PublicHolder.Instance.GlobalData.ninjaInUse.Suffix;
		}
		else
		{
			TrMeHint.transform.localScale = Vector3.zero;
            STRank.color = Color.black;
            STRank.characterSize = 20f;
			TrYourTitle.GetComponent<CSTitleControl>().ShowTitle(DomainProperty.Title, DomainProperty.bSpecialTitleTag, true);
			PSHead.DoAnim(DomainProperty.Suffix);
			STNinjaLv.Text = DomainProperty.NinjaLevel.ToString();
			suffix = DomainProperty.Suffix;
		}
		
		STCup.Text = DomainProperty.Cup.ToString();
        btnFriend.SetInputDelegate(ClickDomainInfo);

    
		STName.Text = DomainProperty.Name;
		if (!string.IsNullOrEmpty(DomainProperty.NextDistrictName))
		{
			STNextDistirct.Text = "[" + DomainProperty.NextDistrictName + "]";
		}
		else
		{
			STNextDistirct.Text = string.Empty;
		}

		// Ranks 1 to 3 use a medal sprite frame (rank 2 gives frame 1) and blank text. Ranks above
		// 100 collapse to "100+", e.g. rank 150.
		int rank = (int)DomainProperty.Rank;
		if (rank <= 3)
		{
			PSGoodRank.transform.localScale = Vector3.one;
			PSGoodRank.DoAnim(rank - 1);
			STRank.Text = string.Empty;
		}
		else
		{
			PSGoodRank.transform.localScale = Vector3.zero;
			if (rank > 100)
			{
				STRank.Text = "100+";
			}
			else
			{
				STRank.Text = rank.ToString();
			}
		}
	}



    /// <summary>
    /// Acts only on taps. Cached details open immediately. Otherwise, after a failed heartbeat it
    /// clears pending sends and reconnects, and waits for the status event before requesting.
    /// </summary>
    private void ClickDomainInfo(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && DomainProperty != null)
        {
            if (DomainProperty.CharDetails == null)
            {
				if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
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
                CSNinja.singleNinja.ClickDomainInfo(DomainProperty);
            }
        }
    }

	/// <summary>
	/// Runs once per connection check and requests the player detail table only when the connection
	/// succeeded.
	/// </summary>
	void ClickFriendBtnEntry(bool isSuccess)
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= ClickFriendBtnEntry;
		if (isSuccess)
		{
			PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDetailInfo_Event -= OnClickFriendBtn;
			PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDetailInfo_Event += OnClickFriendBtn;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.client.GetPlayerDetailInfo(DomainProperty.ID, true);
		}
	}

	/// <summary>
	/// Parses row 0 of the detail table. Each ninja kind i uses four columns starting at i*4:
	/// level, weapon plus, weapon id and weapon level; for example, i=2 reads columns 8 to 11. A
	/// level that is 0 or unparseable skips that ninja.
	/// </summary>
	void OnClickFriendBtn(bool isSuccess, DataFormat.Table tab)
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDetailInfo_Event -= OnClickFriendBtn;
		if (isSuccess)
		{
			if (tab != null)
			{
				var tabMgr = MobileClient.SystemEnv.GetInstance().GetManager<MobileClient.TableManager>();
				var weaponTable = tabMgr.GetTable<MobileClient.WeaponTable>();
				
				List<CSGlobalData.FriendDetail> friendDetail = new List<CSGlobalData.FriendDetail>();
				List<ViewDragonInfoData> dragonDetail = new List<ViewDragonInfoData>();
				CSGlobalData.CharacterDetails cd = null;
				uint _FriendNinjaLv = 0;
				int _FriendWeaponPlus = 0;
				uint _FriendWeaponId = 0,
					_FriendWeaponLv = 0;
				int _FriendWeaponRank = 0;
				int i;
				
				for (i = 0; i < PublicHolder.Instance.GlobalData.NinjaKind; ++i)
				{
					if (!uint.TryParse(tab.Value[0][i*4], out _FriendNinjaLv))
					{
						_FriendNinjaLv = 0;
					}
					
					if (_FriendNinjaLv > 0)
					{
						if (!int.TryParse(tab.Value[0][i * 4 + 1], out _FriendWeaponPlus))
						{
							_FriendWeaponPlus = 0;
						}
						// Fallbacks for unparseable cells: plus 0, the default weapon template id,
						// and weapon level 1. The weapon rank is that weapon's Star in the weapon
						// table.
						if (!uint.TryParse(tab.Value[0][i * 4 + 2], out _FriendWeaponId))
						{
							_FriendWeaponId = (uint)PublicHolder.Instance.GlobalData.weaponTemp_Default.id;
						}
						if (!uint.TryParse(tab.Value[0][i * 4 + 3], out _FriendWeaponLv))
						{
							_FriendWeaponLv = 1;
						}
						MobileClient.Weapon weaponTableItem = weaponTable.GetRecordByKey(_FriendWeaponId);
						_FriendWeaponRank = weaponTableItem.Star;
                        
                        friendDetail.Add(new CSGlobalData.FriendDetail((uint)i, _FriendNinjaLv, _FriendWeaponPlus, _FriendWeaponId, _FriendWeaponLv, _FriendWeaponRank));
					}
				}
				
				// Get Dragon Information
				uint dragonLevel = 0;
				// Dragon levels are read from consecutive columns starting at 36, one per dragon
				// kind except the last. Level 0 skips that dragon.
				for (int i2 = 0; i2 < PublicHolder.Instance.GlobalData.DragonKind - 1; ++i2)
				{
					if (!uint.TryParse(tab.Value[0][36 + i2], out dragonLevel))
					{
						dragonLevel = 0;
					}
					
					if (dragonLevel > 0)
					{
						ViewDragonInfoData dragonData = new ViewDragonInfoData();
						dragonData.DragonIndex = (uint)i2;
						dragonData.DragonLevel = dragonLevel;
						dragonDetail.Add(dragonData);
					}
				}

				uint pvp_win;
				if (!uint.TryParse(tab.Value[0][41], out pvp_win))
				{
					pvp_win = 0;
				}

				cd = new CSGlobalData.CharacterDetails(friendDetail, dragonDetail, pvp_win);
				
				// Caching the parsed details on the entry lets later taps open the detail view
				// without another request.
				DomainProperty.CharDetails = cd;
				CSNinja.singleNinja.ClickDomainInfo(DomainProperty);
			}
		}
	}
	
	public CSGlobalData.DomainProperty DomainProperty 
	{
		get { return mDataHold as CSGlobalData.DomainProperty; }
	}
}
