/*
 * Shows one row of a domain leaderboard and, on tap, opens that player's domain info. If the
 * player's character details are not cached yet, it fetches them from the server first. UpdateView
 * fills the row from the DomainProperty held in mDataHold. When the row's ID equals myId, it uses
 * the local player's own title, head and ninja level instead. A tap goes to ClickDomainInfo, which
 * either reconnects and waits for the network-status event or calls ClickFriendBtnEntry at once.
 * ClickFriendBtnEntry requests the detail table, and OnClickFriendBtn parses it into CharDetails
 * and passes the property to CSNinja.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSFriend_CountryBest : CCListItem
{
	public Transform TrMeHint;
	public CSReuseablePicture PSHead;
	public SpriteText STName;
	public SpriteText STNextDistirct;
	public Transform TrYourTitle;
	public CCNumericSprite STCup;
	public SpriteText STNinjaLv  ;
	
	uint FriendNinjaLv = 1;
	uint FriendWeaponId = 501;
	uint FriendWeaponLv = 1;
	int FriendWeaponRank = 1;
	 uint FriendNinjaIndex = 0;
	 int FriendWeaponPlus = 0;
	MobileClient.Weapon weaponTableItem;
	List<CSGlobalData.FriendDetail> FriendDetail=new List<CSGlobalData.FriendDetail>();
	
	public UIButton btnFriend;
	
	/// <summary>
	/// Last DomainProperty drawn. UpdateView compares it by reference and skips the redraw when the
	/// same object is bound again, so later edits to that object are not shown.
	/// </summary>
	protected CSGlobalData.DomainProperty mLastData = null;
	
	
	public override void RefeshItemContent ()
	{
		UpdateView();
	}
	
	public void UpdateView()
	{
		CSGlobalData.DomainProperty data = mDataHold as CSGlobalData.DomainProperty;
		if (data==null)
		{
			return;
		}
		
		if (mLastData!=null && mLastData == data)
		{
			return;
		}
		
		mLastData = data;
		
		// For the local player, global data is used rather than the row's copy, so the head and
		// level follow the ninja currently in use.
		if(data.ID == PublicHolder.Instance.GlobalData.myId)
		{
			TrYourTitle.GetComponent<CSTitleControl>().ShowTitle(PublicHolder.Instance.GlobalData.Title.Title,PublicHolder.Instance.GlobalData.bSpecialTitle,true);
			PSHead.DoAnim(PublicHolder.Instance.GlobalData.ninjaInUse.Suffix, false);
			// A scale of one shows the marker. Other rows hide it with a scale of zero rather than
			// by deactivating the object.
			TrMeHint.transform.localScale= Vector3.one;
			STNinjaLv.Text = PublicHolder.Instance.GlobalData.ninjaInUse.NinjaLevel.ToString();
		}
		else
		{
			TrMeHint.transform.localScale=Vector3.zero;
			TrYourTitle.GetComponent<CSTitleControl>().ShowTitle(data.Title,data.bSpecialTitleTag,true);
			PSHead.DoAnim(data.Suffix, false);
			STNinjaLv.Text = data.NinjaLevel.ToString();
		}
		STCup.Text = data.Cup.ToString();
		
		// The button is rebound on each full redraw. The tap handler reads the current mDataHold
		// through DomainProperty, not mLastData.
		btnFriend.SetInputDelegate(ClickDomainInfo);
		STName.Text = data.Name;
		STNextDistirct.Text = data.GetBestDistrictName();
	}
	
	void ClickDomainInfo(ref POINTER_INFO ptr)
	{
		if (ptr.evt== POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (this.DomainProperty==null)
				return;
			// Details are fetched once per DomainProperty object. After OnClickFriendBtn stores
			// them, later taps go straight to CSNinja.
			if(this.DomainProperty.CharDetails==null)
			{
				if(!PublicHolder.Instance.GlobalData.client.HeartBeat())
				{
					// Removing before adding keeps a single subscription even if the row is tapped
					// again while reconnecting.
					PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=  ClickFriendBtnEntry;
					PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent +=  ClickFriendBtnEntry;
					
					CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
	
					// Queued packets are dropped before EnableServer(false). The status event
					// later calls ClickFriendBtnEntry with the outcome.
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
				CSNinja.singleNinja.ClickDomainInfo(this.DomainProperty);
			}
		}
		
	}
	
	
	void ClickFriendBtnEntry(bool isSuccess)
	{
		
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		// Unsubscribing makes this a one-shot handler. On failure, only the wait circle is hidden.
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=  ClickFriendBtnEntry;
		
		if(isSuccess)
		{
		
			PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDetailInfo_Event -= OnClickFriendBtn;
			PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDetailInfo_Event += OnClickFriendBtn;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.client.GetPlayerDetailInfo(this.DomainProperty.ID,true);
		}
	}
	
	
	void OnClickFriendBtn(bool isSuccess,DataFormat.Table tab)
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDetailInfo_Event -= OnClickFriendBtn;
		
		if (isSuccess && tab!=null)
		{
			MobileClient.TableManager tableManager = MobileClient.SystemEnv.GetInstance().GetManager<MobileClient.TableManager>();
			MobileClient.WeaponTable weaponTable = tableManager.GetTable<MobileClient.WeaponTable>();
			MobileClient.Weapon weaponTableItem;
			
			List<CSGlobalData.FriendDetail> FriendDetail=new List<CSGlobalData.FriendDetail>();
			List<GameProto.ViewDragonInfoData> DragonDetail = new List<GameProto.ViewDragonInfoData>();
			
			CSGlobalData.CharacterDetails details = null;
			uint ninjaIndex = 0;
			int ninjaLv = 0;
			uint weaponId = 0;
			uint weaponLv = 0;
			uint dragonLv = 0;
			int rank = 0;

			// The first table row holds four columns per ninja kind: index, level, weapon id and
			// weapon level. Kind 1 reads columns 4 to 7. Kinds whose index is 0 or does not parse
			// are skipped.
			for(int i = 0; i < PublicHolder.Instance.GlobalData.NinjaKind; i++)
			{				
				if(!uint.TryParse(tab.Value[0][i*4],out ninjaIndex))
				{
					ninjaIndex = 0;
				}
				if(ninjaIndex > 0)
				{
					if(!int.TryParse(tab.Value[0][i*4+1],out ninjaLv))
					{
						ninjaLv = 0;
					}
					if(!uint.TryParse(tab.Value[0][i*4+2],out weaponId))
					{
						// An unparsable weapon id falls back to the default weapon template. An
						// unparsable weapon level becomes 1 and an unparsable ninja level becomes
						// 0.
						weaponId = (uint)PublicHolder.Instance.GlobalData.weaponTemp_Default.id;
					}
					if(!uint.TryParse(tab.Value[0][i*4+3],out weaponLv))
					{
						weaponLv = 1;
					}
					weaponTableItem = weaponTable.GetRecordByKey(weaponId);
					// The rank is taken from the weapon table's Star for that id, not from the
					// server row.
					rank = weaponTableItem.Star;
					FriendDetail.Add(new CSGlobalData.FriendDetail((uint)i, ninjaIndex, ninjaLv, weaponId, weaponLv, rank));
				}
			}
			
			// Dragon levels start at column 36, one per kind, for DragonKind-1 kinds. Entries with
			// level 0 are left out, and the index stored is the loop position.
			for(int i =0; i<PublicHolder.Instance.GlobalData.DragonKind-1; i++)
			{
				if(!uint.TryParse(tab.Value[0][36+i],out dragonLv))
				{
					dragonLv = 0;
				}
				if(dragonLv > 0)
				{
					GameProto.ViewDragonInfoData dragonInfo = new GameProto.ViewDragonInfoData();
					dragonInfo.DragonIndex = (uint)i;
					dragonInfo.DragonLevel = dragonLv;
					DragonDetail.Add(dragonInfo);
				}
			}
			uint EquipDragon = 0;
			// Column 41 holds the equipped dragon, and a value that does not parse becomes 0.
			if(!uint.TryParse(tab.Value[0][41],out EquipDragon))
			{
				EquipDragon = 0;
			}
			details = new CSGlobalData.CharacterDetails(FriendDetail,DragonDetail,EquipDragon);

			DomainProperty.CharDetails = details;
			CSNinja.singleNinja.ClickDomainInfo(this.DomainProperty);
		}
		
	}
	public CSGlobalData.DomainProperty DomainProperty
	{
		get{ return mDataHold as CSGlobalData.DomainProperty;}
	}
}
