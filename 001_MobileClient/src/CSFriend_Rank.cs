/*
 * Shows one row of a ranked score list and opens that player's detail view when tapped. UpdateView
 * draws from the CompetitionProperty in mDataHold. When the row's id equals myId, it uses the
 * local player's own name, score, title and head instead. It sets the rank from the zero-based
 * Idx, with a medal sprite for places 1 to 3 and a number for the rest. Taps go through a
 * heartbeat check, an optional reconnect, a detail fetch and a parse step, which stores
 * CharDetails on the property and passes its Idx to CSNinja. The popup overrides also fade the
 * marker's material alpha through iTween.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSFriend_Rank : CCListItem
{
	public SpriteText STRank;
	public CSReuseablePicture PSHead;
	public SpriteText STName;
	public Transform TrYourTitle;
	public CCNumericSprite STScore;
	
	public PackedSprite TrMeHint;
	public PackedSprite PSGoodRank;
	
	public UIButton btnFriend;
	public SpriteText STNinjaLv;

	uint FriendNinjaLv = 1;
	uint FriendWeaponId = 501;
	uint FriendWeaponLv = 1;
	int FriendWeaponRank = 1;
	int iMark;

	/// <summary>
	/// Last CompetitionProperty drawn, compared by reference in UpdateView.
	/// </summary>
	protected CSGlobalData.CompetitionProperty mLastData=null;

	public int Rank;
	
	uint FriendNinjaIndex = 0 ;
	int FriendWeaponPlus = 0;
	public override void RefeshItemContent ()
	{		
		UpdateView();
	}	
	
	
	
	
	
	public void UpdateView()
	{
		CSGlobalData.CompetitionProperty data = mDataHold as CSGlobalData.CompetitionProperty;
		
		if (data==null)
		{
			return;
		}
		// On a rebind to the same object, only the local player's level and head are refreshed. A
		// change of ninja therefore shows without a full redraw.
		if( mLastData !=null && mLastData == data)
		{
			if (data.id == PublicHolder.Instance.GlobalData.myId)
			{
				STNinjaLv.Text = PublicHolder.Instance.GlobalData.ninjaInUse.NinjaLevel.ToString();
				PSHead.DoAnim(PublicHolder.Instance.GlobalData.ninjaInUse.Suffix, false);
			}
			return ;
		}
		
		
		
		mLastData = data;		
		
		if (data.id == PublicHolder.Instance.GlobalData.myId)
		{
			STNinjaLv.Text = PublicHolder.Instance.GlobalData.ninjaInUse.NinjaLevel.ToString();
			TrMeHint.transform.localScale = Vector3.one;
			STRank.color = Color.white;			
			STRank.characterSize = 25;
			// Names longer than eight characters are cut to eight plus "...". For example, a
			// ten-character name shows its first eight characters followed by the dots.
			if(PublicHolder.Instance.GlobalData.myNickName.Length <= 8)
			{
				STName.Text = PublicHolder.Instance.GlobalData.myNickName;
			}
			else
			{
				STName.Text = PublicHolder.Instance.GlobalData.myNickName.Substring(0,8) + "...";
			}
			// When isHideRankReward is set, the row shows the weekly high score. Otherwise it
			// shows the stored best score.
			if(PublicHolder.Instance.GlobalData.isHideRankReward == true)
			{
				STScore.Text = data.thisWeekHighScore.ToString();
			}
			else
			{
				STScore.Text = PublicHolder.Instance.GlobalData.myBestScore.ToString();
			}
			
			TrYourTitle.GetComponent<CSTitleControl>().ShowTitle(PublicHolder.Instance.GlobalData.Title.Title,PublicHolder.Instance.GlobalData.bSpecialTitle,true);
			PSHead.DoAnim(PublicHolder.Instance.GlobalData.ninjaInUse.Suffix, false);			
		}
		else
		{
			STNinjaLv.Text = data.NinjaLevel.ToString();
			TrMeHint.transform.localScale = Vector3.zero;
			STRank.color = Color.black;
			STRank.characterSize = 20;
			if(data.nickname.Length <= 8)
			{
				STName.Text = data.nickname;
			}
			else
			{
				STName.Text = data.nickname.Substring(0,8) + "...";
			}
			
			// The cast to int drops any fraction before display.
			STScore.Text = ((int)data.thisWeekHighScore).ToString();
			TrYourTitle.GetComponent<CSTitleControl>().ShowTitle(data.title,data.bSpecialTitleTag,true);
			PSHead.DoAnim(data.Suffix, false);			
		}
		
		btnFriend.SetInputDelegate(ClickFriendBtn);
		
		// Idx is zero-based. Idx 0 gives place 1 and medal frame 0, while Idx 3 gives place 4
		// shown as text with the medal hidden.
		int i = data.Idx + 1;
		if(i <= 3)
		{
			PSGoodRank.transform.localScale = Vector3.one;
			PSGoodRank.DoAnim(i-1);
			STRank.Text = string.Empty;
		}
		else
		{
			PSGoodRank.transform.localScale = Vector3.zero;
			STRank.Text = (data.Idx + 1).ToString();
		}
		Rank = data.Idx + 1;
	}	
	
	void ClickFriendBtn(ref POINTER_INFO ptr)
	{
		if (ptr.evt== POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (this.CompetitionProperty==null)
				return;
			// Once CharDetails is stored by OnClickFriendBtn, later taps skip the network steps.
			if(this.CompetitionProperty.CharDetails==null)
			{
				if(!PublicHolder.Instance.GlobalData.client.HeartBeat())
				{
					PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=  ClickFriendBtnEntry;
					PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent +=  ClickFriendBtnEntry;
					
					CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
					
					// Queued packets are dropped before EnableServer(false). NetStatusChangedEvent
					// later reports whether the reconnect succeeded.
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
				CSNinja.singleNinja.ClickFriendBtn(this.CompetitionProperty.Idx, true);
			}
		}
		
	}
	
	
	void ClickFriendBtnEntry(bool isSuccess)
	{
		// One-shot handler: it detaches first, and on failure it only hides the wait circle.
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=  ClickFriendBtnEntry;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		if(isSuccess)
		{
			
			PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDetailInfo_Event -= OnClickFriendBtn;
			PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDetailInfo_Event += OnClickFriendBtn;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.client.GetPlayerDetailInfo(this.CompetitionProperty.id,true);
		}
	}
	
	
	void OnClickFriendBtn(bool isSuccess, DataFormat.Table tab)
	{
		PublicHolder.Instance.NetworkCallback.Callback_GetPlayerDetailInfo_Event -= OnClickFriendBtn;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		
		PublicHolder.Instance.GlobalData.Logger( " on click friend btn back " + isSuccess + " tab is " + tab, false);

		if (isSuccess && tab!=null)
		{
			MobileClient.TableManager tableManager = MobileClient.SystemEnv.GetInstance().GetManager<MobileClient.TableManager>();
			MobileClient.WeaponTable weaponTable = tableManager.GetTable<MobileClient.WeaponTable>();
			MobileClient.Weapon weaponTableItem;
			
			List<CSGlobalData.FriendDetail> FriendDetail=new List<CSGlobalData.FriendDetail>();
			List<GameProto.ViewDragonInfoData> DragonDetail = new List<GameProto.ViewDragonInfoData>();
			
			uint ninjaIndex = 0;
			int ninjaLv = 0;
			uint weaponId = 0;
			uint weaponLv = 0;
			uint dragonLv = 0;
			int rank = 0;
			// Parses the first table row using the same layout as the other list rows: four
			// columns per ninja kind, dragon levels from column 36, and the equipped dragon in
			// column 41.
			for(int i = 0; i < PublicHolder.Instance.GlobalData.NinjaKind; i++)
			{
				
				if(!uint.TryParse(tab.Value[0][i*4],out ninjaIndex))
				{
					ninjaIndex = 0;
				}
				if(ninjaIndex > 0)
				{
					UnityEngine.Debug.Log(ninjaIndex);
					if(!int.TryParse(tab.Value[0][i*4+1],out ninjaLv))
					{
						ninjaLv = 0;
					}
					if(!uint.TryParse(tab.Value[0][i*4+2],out weaponId))
					{
						// An unparsable weapon id falls back to the default weapon template, and
						// an unparsable weapon level becomes 1.
						weaponId = (uint)PublicHolder.Instance.GlobalData.weaponTemp_Default.id;
					}
					if(!uint.TryParse(tab.Value[0][i*4+3],out weaponLv))
					{
						weaponLv = 1;
					}
					UnityEngine.Debug.Log(weaponId);
					weaponTableItem = weaponTable.GetRecordByKey(weaponId);
					// The weapon rank comes from the weapon table's Star for that id.
					rank = weaponTableItem.Star;
					FriendDetail.Add(new CSGlobalData.FriendDetail((uint)i, ninjaIndex, ninjaLv, weaponId, weaponLv, rank));
				}
			}
			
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
			if(!uint.TryParse(tab.Value[0][41],out EquipDragon))
			{
				EquipDragon = 0;
			}
			
			// Storing the details on the property lets later taps open the view directly.
			CompetitionProperty.CharDetails = new CSGlobalData.CharacterDetails(FriendDetail,DragonDetail,EquipDragon);			
			
			PublicHolder.Instance.GlobalData.Logger(" friend detail count is " +
			                                        CompetitionProperty.CharDetails.ListFriendDetail.Count +
			                                        " dragon count is " +
			                                        CompetitionProperty.CharDetails.ListDragon.Count, false);
			
			
			CSNinja.singleNinja.ClickFriendBtn(CompetitionProperty.Idx, true);
			
		}
		
	}
	
	
	public override void StartPopupping(float scaleupTime)
	{			
		base.StartPopupping(scaleupTime);	
		
		// The marker is removed from mUiObjs and unclipped only while it is still in the list, so
		// repeated popups skip this step.
		SpriteRoot sp = TrMeHint;
		if (mUiObjs.Contains(sp))
		{
			mUiObjs.Remove(sp);
			sp.Unclip();
		}
		
		
		TrMeHint.gameObject.SetActive(true);
		// Fades from 0 to 1 over scaleupTime. iTween calls updateBgPopupColor on this row's object
		// with each value.
		iTween.ValueTo (TrMeHint.gameObject,
		                iTween.Hash( "from", 0, "to", 1,
		            	"time", scaleupTime, 
		            	"easetype", iTween.EaseType.linear, 
		            	"onupdate", "updateBgPopupColor", 
		            	"onupdatetarget", base.gameObject));						
	}
	
	public override void StartPopuppingBack(float scalebackTime)
	{	
		base.StartPopuppingBack(scalebackTime);  
		// Reverse fade, from 1 to 0 over scalebackTime.
		iTween.ValueTo (TrMeHint.gameObject,
		                iTween.Hash( "from", 1, "to", 0, 
		            	"time", scalebackTime, 
		            	"easetype", iTween.EaseType.linear, 
		            	"onupdate", "updateBgPopupColor", 
		            	"onupdatetarget", base.gameObject));						
	}
	
	void updateBgPopupColor(float updateVale)
	{
		// sharedMaterial is changed, so the alpha applies to every renderer using that material,
		// not only this row's marker.
		TrMeHint.renderer.sharedMaterial.color = new Color (TrMeHint.renderer.sharedMaterial.color.r
                                                        , TrMeHint.renderer.sharedMaterial.color.g
                                                        , TrMeHint.renderer.sharedMaterial.color.b
                                                        , updateVale);		
	}
	
	public CSGlobalData.CompetitionProperty CompetitionProperty
	{
		get{ return mDataHold as CSGlobalData.CompetitionProperty;}
	}
	
	public override void ResetLayer ()
	{
		// Moves only the head to the Default layer. SetLayer moves it to the layer named myMask.
		PSHead.gameObject.layer = LayerMask.NameToLayer("Default");
	}
	
	public override void SetLayer (){
		
		PSHead.gameObject.layer = LayerMask.NameToLayer("myMask");
		
	}
}
