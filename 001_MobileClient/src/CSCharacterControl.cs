using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CSCharacterControl : MonoBehaviour
{
	/// <summary>
	/// Local position the menu takes after ShowSelf parents it to the main camera.
	/// </summary>
	public Vector3 vPosOnCamera;
	/// <summary>
	/// Icon objects indexed by character number; icons not in the current tab's list are hidden by
	/// scaling them to zero.
	/// </summary>
	public GameObject[] ObjItems;
	/// <summary>
	/// Icons of the current tab in display order; entry i is always ObjItems[ListIntItems[i]]
	/// because ChaneViewState builds both lists from the same source.
	/// </summary>
	public List<GameObject> ListSelectItems;
	/// <summary>
	/// Character numbers of the current tab in display order; the iListPos setter checks its range
	/// against this list.
	/// </summary>
	public List<int> ListIntItems;

	public List<int> ListUpDressItems;

	/// <summary>
	/// World-space point the selected icon is snapped to; icons closer to it than intShowDis are
	/// enlarged and shifted sideways.
	/// </summary>
	public Transform TrShowPos;
	/// <summary>
	/// Distance from TrShowPos within which an icon grows; at that distance or beyond, an icon is
	/// at scale 1 with no sideways shift.
	/// </summary>
	public int intShowDis;
	/// <summary>
	/// Largest sideways (x) shift, reached by an icon exactly at TrShowPos.
	/// </summary>
	public int intYoffset;
	/// <summary>
	/// Parent of all list icons; scrolling moves only this transform's local y, kept between
	/// IDownValue and IUpValue.
	/// </summary>
	public Transform TrItemsContainer;

	Ray ray;
	/// <summary>
	/// Container position recorded when a drag starts.
	/// </summary>
	public Vector3 preContainerPos;
	[HideInInspector]
	public float preMousePos;
	[HideInInspector]
	public float curMousePos;
	/// <summary>
	/// True only while a drag that began on a collider tagged "scrollArea" is in progress.
	/// </summary>
	bool isTouchArea=false;
	
	/// <summary>
	/// Finger speed at release in pixels per second, measured over the last frame only.
	/// </summary>
	public float speed;
	/// <summary>
	/// Remaining glide speed after a fling, capped at 600 and eased toward zero each frame; the
	/// glide ends once it drops to 80 or below.
	/// </summary>
	public float flStopDis;
	/// <summary>
	/// Glide that moves the container up (+y), set when the finger was moving up at release.
	/// </summary>
	public bool isSpeedDown;
	/// <summary>
	/// Glide that moves the container down (-y), set when the finger was moving down at release.
	/// </summary>
	public bool isSpeedUp;
	
	/// <summary>
	/// Lowest allowed container y.
	/// </summary>
	public int IDownValue;
	/// <summary>
	/// Highest allowed container y, recomputed in ChaneViewState from IDownValue and the item
	/// count.
	/// </summary>
	public int IUpValue;
	/// <summary>
	/// Vertical spacing between icons, applied as y = -i * IitemSpace when a tab's list is laid
	/// out.
	/// </summary>
	public int IitemSpace;
	/// <summary>
	/// True while Update eases the container so the icon at iListPos reaches TrShowPos; clicks that
	/// change tabs are ignored while it is set.
	/// </summary>
	public bool isTreasureMove;
	/// <summary>
	/// Backing field of iListPos; write through the property so out-of-range values fall back to 0.
	/// </summary>
	public int mListPos;

	/// <summary>
	/// Speed multiplier of the snap movement in Update.
	/// </summary>
	public int factor;
	
	/// <summary>
	/// Extra scale an icon gets at TrShowPos; an icon there is drawn at 1 + flEnlargeFactor.
	/// </summary>
	public float flEnlargeFactor;
	
	public CSReuseablePicture PS_CharacterName;
	public CSReuseablePicture PS_Character;
	
	public Transform TrCharSelected;
	
	public Transform TrNewLogo;
	
	public Object ObjUpEffect_Ninja;
	
	public Transform[] TrCharLockLogo;

	public Transform[] TrCharUseLogo;

	public CSReuseablePicture[] PSWepInMuNinja;

	public CSReuseablePicture[] PSNinjaHead;
	
	public SpriteText STCharSkill;
	public CCNumericSprite STCharLvOut;
	
	public PackedSprite PSCharState;
	
	public Transform TrCharUpgrade;
	
	public Transform TrCharNextLv;

	
	public Transform TrCharBuyBtn;
	public Transform TrCharBought;
	
	public SpriteText STCharIsSelected;

	public Transform TrCharByMoney;
	public PackedSprite PSCharMoneyLogo;
	public CCNumericSprite STCharCost;

	public Transform TrCharByPiece;
	public Transform TrCharByOtherPiece;

	public Text CurNumByGoods;
	public Text NeedNumByGoods;
	public Text desByGoods;
	public CSReuseablePicture treasureByGoods;

	public BanResourceTexture matPic;
	
	public SpriteText STNinjaNextLvDes;
	
	public SpriteText STNinjaNextLvHint;
	
	public SpriteText STNinjaNextSkillTime;
	
	public SpriteText[] STNinjaUpgrade;
	
	public SpriteText[] STNinjaUpgrade_Next;
	
	public SpriteText[] STSkillTime;
	
	public Transform[] TrSkillProgress;
	
	public SpriteText STMaxLv;
	
	public PackedSprite PSNinjaLvState;

	public Transform TrNinjaMaxHide;
	
	public Transform TrNinjaUpBtn;
	private GameObject TrNinjaUpgardeSuccess;
	
	public Transform TrOnlyCoin;
	public CCNumericSprite STNinjaLvCost;
	
	public Transform TrCoinJade;
	public CCNumericSprite STNinjaUpCoin;
	public CCNumericSprite STNinjaUpJade;

	public SpriteText STMaxLevel;

	public Transform[] TrNinjaStars;
	public Transform PSSpeicalSkill;
	public Transform TrNinjaProperty;

	/// <summary>
	/// Per-character count of level upgrades done locally and not yet sent; the ten slots map to
	/// the ten counters OperateNinja2 takes, and a byte wraps from 255 back to 0.
	/// </summary>
	byte[] mNinjaOperation;
	public GameObject ObjQuickLooking;
	GameObject theQuickLoading;

	public SpriteText STUnlockArchimedes;

	public PackedSprite PSWeaponLogo;

	public CSReuseablePicture PSWeaponInUse;

	public GameObject ObjCharacterWeapon;
	GameObject theCharacterWeapon;

	public Transform TrWeaponInUse;

	public Transform[] TrBtnEn;
	public Transform[] TrBtnDis;
	public Transform[] TrItems;
	public SpriteText[] STDescribe;

	public PackedSprite PSNinjaProperty;

	public Transform TrAcceptUpgradeNinjaFeedBack;
	public SpriteText STCoinFeedBack;
	public SpriteText STJadeFeedBack;

	string sCoin;
	string sJade;

	/// <summary>
	/// Character in use when ShowSelf ran; CheckIfSameNinjaOut compares it with the current one to
	/// decide whether SelectNinja must be sent.
	/// </summary>
	byte preCharacter;

	/// <summary>
	/// Character numbers listed in the character tab and the skin tab, filled in ShowSelf.
	/// </summary>
	List<int> iCharacterNormal;
	List<int> iCharacterUpDress;

	/// <summary>
	/// Set by ShowBtn so the next ShowCharacter redraws even when the same character is still
	/// handled; cleared once a view is drawn.
	/// </summary>
	bool isChangeView;
	/// <summary>
	/// Remembers that the skin tab was requested, so OnOperateNinja opens it after a pending
	/// upgrade sync.
	/// </summary>
	bool isClickUpDressView;

	/// <summary>
	/// Character shown in the detail area; -1 until the first ShowCharacterView or ShowUpDressView,
	/// which OnEnable checks before redrawing.
	/// </summary>
	int iCurrentNinjaShow=-1;
	/// <summary>
	/// Skin currently shown; skin unlock and equip requests send this index.
	/// </summary>
	int iCurrentNinjaSkin;
	/// <summary>
	/// Set by ClickCloseCharacter so later server replies finish closing the menu.
	/// </summary>
	bool isClose=false;

	/// <summary>
	/// Pending buy prompt: -1 none, 0 not enough jade, 1 not enough coins; ShowBuyMoneyDialog uses
	/// it and resets it to -1.
	/// </summary>
	int iLackMoneyHint=-1;

	/// <summary>
	/// Per-skin slot widgets, indexed from 0 to SkinCount - 1 in ShowUpDressWithSkinIndex, so each
	/// array needs at least SkinCount entries.
	/// </summary>
	public CSReuseablePicture[] PSCharacters;
	public Transform[] TrFree;
	public Transform[] TrSelect;
	public Transform[] TrCurrentSelect;
	public PackedSprite[] PSPropertys;

	/// <summary>
	/// Treasure requirement widgets for a locked skin; STTreasureNum holds the owned counts at 0
	/// and 1 and the "/needed" labels at 2 and 3.
	/// </summary>
	public CSReuseablePicture[] PSTreasures;
	public SpriteText[] STTreasureNum;
	public Transform[] TrSkinStates;
	public Transform TrTreasures;
	public SpriteText STUnlockLv;
	public Transform TrBlackBtn;
	public Transform TrNinjaSkinBtn;

	public CCNumericSprite STNinjaLvInUpDress;

	public GameObject ObjCharacterDetail;
	public CCTipsHint STDetailNum;

	public GameObject ObjLackMaterial;
	public GameObject ObjLackMaterial2;

	/// <summary>
	/// State of the previewed skin, set by ShowSkinState and read by ClickNinjaSkin to choose the
	/// action.
	/// </summary>
	SkinState theSkinState;

	/// <summary>
	/// Skin whose treasure counts were last drawn, so OnEnable can refresh them.
	/// </summary>
	int iLastSkinIndex;

	GameObject upEffect;
	public GameObject ObjRolleryEffect;

	/// <summary>
	/// The numeric order matters: ShowSkinState turns on TrSkinStates[(int)state], so reordering
	/// the members changes which child is shown.
	/// </summary>
	public  enum SkinState{
		Lock,
		WaitForUnlock,
		LessLvToEquip,
		WaitEquip,
		EquipAlready
	}

	/// <summary>
	/// Set by SyncNinjaInfoFromServer; when true, OnOperateNinja runs mShowDialogAction instead of
	/// this menu's own follow-up.
	/// </summary>
	bool mIsShowBuyDialogByOthers;
	/// <summary>
	/// Caller-supplied follow-up for a sync started by another component; exceptions from it are
	/// logged in OnOperateNinja.
	/// </summary>
	System.Action mShowDialogAction;

	/// <summary>
	/// Index into the current tab's list; any value below 0 or at or beyond ListIntItems.Count
	/// becomes 0, so with 5 items both 7 and -1 give 0.
	/// </summary>
	public int iListPos
	{
		get { return mListPos; }
		set 
		{ 
			if( value < 0 || value >= ListIntItems.Count ) 
			{
				mListPos = 0;
			}
			else
			{
				mListPos = value;
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		// Ten slots, one per counter argument of OperateNinja2.
		mNinjaOperation = new byte[10];
		
		iLackMoneyHint = -1;
		
		// The upgrade-benefit request runs only while it has not been accepted before and no
		// new-weapon guide is running.
		if ( !PublicHolder.Instance.GlobalData.isAcceptedUpgradeNinjaFeedBack && !PublicHolder.Instance.GlobalData.isNewWeaponGuide)
		{
			// Reconnection pattern used throughout: removing before adding keeps at most one
			// subscription even if this runs twice, and the handler later removes itself.
			if ( !PublicHolder.Instance.GlobalData.client.HeartBeat() )
			{
				PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= BeforeTakeUpgradeBenefit;
				PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += BeforeTakeUpgradeBenefit;
				CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
				PublicHolder.Instance.GlobalData.EnableServer(false);   
			}else
			{
				BeforeTakeUpgradeBenefit(true);
			}
		}

		
		if ( PublicHolder.Instance.GlobalData.isNewWeaponGuide )
		{
			// The weapon guide points at the in-use weapon widget as its first step.
			CSNinja.singleNinja.ShowNewWeaponGuide(TrWeaponInUse,1);
		}
	}
	
	
	/// <summary>
	/// Runs once the connection check ends; it removes itself first so a later status change does
	/// not send the request again.
	/// </summary>
	void BeforeTakeUpgradeBenefit( bool isSuccess )
	{
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= BeforeTakeUpgradeBenefit;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		
		if ( isSuccess )
		{
			// Re-subscribes the result handler with the same remove-then-add step to avoid a
			// double subscription.
			PublicHolder.Instance.NetworkCallback.Callback_TakeUpgradeBenifit_Event -= OnTakeUpgradeBenefit;
			PublicHolder.Instance.NetworkCallback.Callback_TakeUpgradeBenifit_Event += OnTakeUpgradeBenefit;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.client.TakeUpgradeBenifit( PublicHolder.Instance.GlobalData.myId,1,true);
		}
	}

	
	/// <summary>
	/// Row 0 of the reply holds the jade bonus in column 1, the coin bonus in column 2 and the new
	/// jade and coin balances in columns 3 and 4; an unparsable bonus counts as 0.
	/// </summary>
	void OnTakeUpgradeBenefit( bool isSuccess, DataFormat.Table tab )
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_TakeUpgradeBenifit_Event -= OnTakeUpgradeBenefit;
		if ( isSuccess && tab != null )
		{
			uint otherCoin = 0, otherJade = 0;
			
			if ( !uint.TryParse(tab.Value[0][1],out otherJade) )
			{
				otherJade = 0;
			}
			
			if ( !uint.TryParse(tab.Value[0][2],out otherCoin) )
			{
				otherCoin = 0;
			}
			
			// With any bonus, the balances are held back until the player accepts the dialog; with
			// none, they are applied at once.
			if ( otherCoin > 0 || otherJade >0 )
			{
				TrAcceptUpgradeNinjaFeedBack.gameObject.SetActive(true);
				
				STCoinFeedBack.Text = otherCoin.ToString();
				STJadeFeedBack.Text = otherJade.ToString();
				
				sJade = tab.Value[0][3];
				sCoin = tab.Value[0][4];
			}else
			{
				// Column 4 goes in as the coin balance and column 3 as the jade balance, the same
				// order ClickAcceptUpgradeBenefit uses.
				PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][4],tab.Value[0][3],true);
			}
			
			// Marked as accepted as soon as a valid reply arrives, even before the dialog is
			// dismissed, so Start will not ask again.
			PublicHolder.Instance.GlobalData.isAcceptedUpgradeNinjaFeedBack = true;
		}
	}
	
	
	/// <summary>
	/// Applies the balances stored by OnTakeUpgradeBenefit when the bonus dialog is closed.
	/// </summary>
	void ClickAcceptUpgradeBenefit()
	{
		TrAcceptUpgradeNinjaFeedBack.gameObject.SetActive(false);
		PublicHolder.Instance.GlobalData.Bank.Reset(sCoin,sJade,true);
	}

	/// <summary>
	/// Handles list scrolling in four phases per frame: press, drag, release with optional fling,
	/// then glide and snap.
	/// </summary>
	void Update()
	{
		RaycastHit hit;
		
		// A press starts a drag only when the ray from the cursor hits a collider tagged
		// "scrollArea"; it cancels pending position checks and stops any glide or snap.
		if(Input.GetMouseButtonDown(0))
		{
            ray =Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray,out hit,Mathf.Infinity) && hit.collider.tag == "scrollArea")
			{
				CancelInvoke("CheckCharacterPos");
				CancelInvoke("CheckWeaponPos");
				isSpeedUp = false;
				isSpeedDown = false;
				isTreasureMove = false;
				
				preContainerPos = TrItemsContainer.transform.localPosition;
				preMousePos = Input.mousePosition.y;
				curMousePos = Input.mousePosition.y;
				isTouchArea = true;
			}
		}
		
		// Holding the button always stops a glide, even outside the scroll area.
		if(Input.GetMouseButton(0))
		{
			isSpeedUp = false;
			isSpeedDown = false;
			if(isTouchArea)
			{
				CheckListPos();
				{
					// The container follows 40% of the finger's newest movement; a 50 pixel move
					// raises it by 20 units, and it is then clamped between IDownValue and
					// IUpValue.
					float distance = ( Input.mousePosition.y - curMousePos ) * 0.4f;
					
					curMousePos = Input.mousePosition.y;
					TrItemsContainer.transform.localPosition = TrItemsContainer.transform.localPosition + new Vector3(0,distance,0);
					if(TrItemsContainer.localPosition.y > IUpValue)
					{
						TrItemsContainer.localPosition = new Vector3(TrItemsContainer.localPosition.x,IUpValue , TrItemsContainer.localPosition.z);
					}
					if(TrItemsContainer.localPosition.y < IDownValue)
					{
						TrItemsContainer.localPosition = new Vector3(TrItemsContainer.localPosition.x,IDownValue , TrItemsContainer.localPosition.z);
					}
				}	
			}
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			if(isTouchArea)
			{
				// Speed comes from the last frame only: 10 pixels in 0.02 s gives 500 pixels per
				// second.
				speed = ( Input.mousePosition.y - curMousePos ) / Time.deltaTime;
				isSpeedUp = false;
				isSpeedDown = false;
				// A short drag of 30 pixels or less starts no glide; CheckCharacterPos still snaps
				// to the nearest icon.
				if( Mathf.Abs( Input.mousePosition.y - preMousePos ) >30)
				{
					if(speed >= 0)
					{
						isSpeedDown = true;
					}else{
						isSpeedUp = true;
					}
				}
				// The glide starts at half the release speed, capped at 600: 500 gives 250, and
				// 2000 gives 600.
				flStopDis = Mathf.Abs(speed)*0.5f;
				if(flStopDis > 600.0f)
				{
					flStopDis = 600.0f;
				}
				
				isTouchArea = false;
				// CheckCharacterPos keeps rescheduling itself every 0.1 s until all motion has
				// ended, then picks and shows a character.
				Invoke ("CheckCharacterPos",0.1f);
			}
		}
		
		// Each glide frame eases flStopDis toward 0 with iTween.FloatUpdate and moves the
		// container by flStopDis * deltaTime; once at 80 or below, the first enlarged icon becomes
		// the snap target.
		if(isSpeedUp)
		{
			CheckListPos();
			flStopDis = iTween.FloatUpdate(flStopDis,0.0f,3.0f);
			if(flStopDis > 80)
			{
				TrItemsContainer.localPosition = TrItemsContainer.localPosition - new Vector3(0,flStopDis,0)* Time.deltaTime;
			}else{
				for(int i=0;i<ListSelectItems.Count;i++)
				{
					if(ListSelectItems[i].transform.localScale.x > 1.0f)
					{
						iListPos=i;
						isTreasureMove = true;
						break;
					}
				}
				isSpeedUp = false;
			}
		}
		
		// Same glide in the other direction; the target search runs from the end of the list.
		if(isSpeedDown )
		{
			CheckListPos();
			flStopDis = iTween.FloatUpdate(flStopDis,0.0f,3.0f);
			if(flStopDis > 80)
			{
				TrItemsContainer.localPosition = TrItemsContainer.localPosition + new Vector3(0,flStopDis,0)* Time.deltaTime;
			}else{
				for(int i=ListSelectItems.Count-1;i>0;i--)
				{
					if(ListSelectItems[i].transform.localScale.x > 1.0f)
					{
						iListPos=i;
						isTreasureMove = true;
						break;
					}
				}
				isSpeedDown = false;
			}
		}
		
		// Snapping moves the container by the distance between the icon and TrShowPos times
		// deltaTime * factor; with a 40 unit gap, factor 5 and 0.02 s frames it moves 4 units, so
		// steps shrink as the gap closes. Within 5 units the snap stops.
		if(isTreasureMove)
		{
			if(IsListPosValue())
			{
				if(ListSelectItems[iListPos].transform.position.y - TrShowPos.position.y > 5.0f)
				{
					TrItemsContainer.localPosition = TrItemsContainer.localPosition-new Vector3(0,(ListSelectItems[iListPos].transform.position - TrShowPos.position).magnitude,0) * Time.deltaTime * factor;
				}else{
					if(ListSelectItems[iListPos].transform.position.y - TrShowPos.position.y < -5.0f)
					{
						TrItemsContainer.localPosition = TrItemsContainer.localPosition + new Vector3(0,(ListSelectItems[iListPos].transform.position - TrShowPos.position).magnitude,0) * Time.deltaTime * factor;
					}else
					{
						isTreasureMove = false;
					}	
				}
			}else
			{
				isTreasureMove = false;
			}
			CheckListPos();
		}
	}
	
	/// <summary>
	/// True when iListPos can index ListSelectItems.
	/// </summary>
	bool IsListPosValue()
	{
		return iListPos < ListSelectItems.Count && iListPos >= 0;
	}
	
	/// <summary>
	/// Within the scroll bounds, each icon's scale and x offset grow linearly with closeness to
	/// TrShowPos, then the container is clamped and a glide heading past a bound is stopped.
	/// </summary>
	void CheckListPos()
	{
		if(TrItemsContainer.localPosition.y <= IUpValue && TrItemsContainer.localPosition.y >= IDownValue)
		{
			for(int i=0;i<ListSelectItems.Count;i++)
			{
				if(Mathf.Abs(ListSelectItems[i].transform.position.y - TrShowPos.position.y) > intShowDis)
				{
					ListSelectItems[i].transform.localScale = Vector3.one;
					ListSelectItems[i].transform.localPosition = new Vector3(0,ListSelectItems[i].transform.localPosition.y,ListSelectItems[i].transform.localPosition.z);
				}else
				{
					// With intShowDis 100 and flEnlargeFactor 0.5, an icon 40 units away gets
					// scale 1 + (60 / 100) * 0.5 = 1.3; with intYoffset 20 it moves to x = 12.
					ListSelectItems[i].transform.localScale = Vector3.one * (1+ (intShowDis - Mathf.Abs(ListSelectItems[i].transform.position.y - TrShowPos.position.y) ) / intShowDis * flEnlargeFactor);
					ListSelectItems[i].transform.localPosition = new Vector3((intShowDis-Mathf.Abs(ListSelectItems[i].transform.position.y - TrShowPos.position.y) )/ intShowDis * intYoffset,ListSelectItems[i].transform.localPosition.y ,ListSelectItems[i].transform.localPosition.z);
				}
				
			}
		}
		
		if(TrItemsContainer.localPosition.y > IUpValue)
		{
			isSpeedDown = false;
			TrItemsContainer.localPosition = new Vector3(TrItemsContainer.localPosition.x,IUpValue , TrItemsContainer.localPosition.z);
		}
		if(TrItemsContainer.localPosition.y < IDownValue)
		{
			isSpeedUp = false;
			TrItemsContainer.localPosition = new Vector3(TrItemsContainer.localPosition.x,IDownValue , TrItemsContainer.localPosition.z);
		}
	}
	
	/// <summary>
	/// Waits for glide and snap to finish by re-invoking itself, then snaps to the first icon
	/// magnified by at least half of flEnlargeFactor, meaning within half of intShowDis.
	/// </summary>
	void CheckCharacterPos()
	{
		if(isTreasureMove || isSpeedUp || isSpeedDown)
		{
			Invoke("CheckCharacterPos",0.1f);
			return;
		}else{
			bool isSelect = false;
			for(int i=0;i<ListSelectItems.Count;i++)
			{
				if(ListSelectItems[i].transform.localScale.x >= 1+flEnlargeFactor*0.5f)
				{
					isSelect = true;
					iListPos = i;
					isTreasureMove = true;
					break;
				}
			}
			// When no icon is close enough, the snap goes to the first item if the container is in
			// the lower half of its range, otherwise to the last; with bounds 0 and 540, a y of
			// 200 picks index 0.
			if(!isSelect)
			{
				if(TrItemsContainer.localPosition.y < (IDownValue+IUpValue)*0.5f)
				{
					iListPos = 0;
				}else{
					iListPos = ListSelectItems.Count-1;
				}
				isTreasureMove = true;
			}
			// iListPos is a list index; ShowCharacter takes the character number stored at that
			// index.
			ShowCharacter(ListIntItems[iListPos]);
		}
	}
	
	/// <summary>
	/// Shows a character's icon only if the player holds at least one piece for it, and appends it
	/// to ListIntItems in that case.
	/// </summary>
	void CheckNinjaUnlockState( int iNinja)
	{
		PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja((NinjaName)iNinja);
		if ( PublicHolder.Instance.GlobalData.ninjaHandler.HavePiece > 0)
		{
			ObjItems[iNinja].transform.localScale = Vector3.one;
			ListIntItems.Add(iNinja);
		}else{
			ObjItems[iNinja].transform.localScale = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Returns the list index of a character number, or 0 when it is not in the current tab; with
	/// {0,3,4,5,6}, 4 gives 2 and 1 gives 0.
	/// </summary>
	int FindTreasurePos( int iValue)
	{
		for(int i=0; i< ListIntItems.Count;i++)
		{
			if(ListIntItems[i] == iValue)
			{
				return i;
			}else
			{
				continue;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Entry point when the menu opens; it must run before the tabs are used because it fills the
	/// character lists and records preCharacter.
	/// </summary>
	public void ShowSelf()
	{
		// The detail badge shows 1 until ClickNinjaDetail has been used, which stores 0.
		STDetailNum.HintBadgeNum = PlayerPrefs.GetInt("IsFirstClickDetail",1);
		transform.parent =Camera.mainCamera.transform;
		
		transform.localPosition = vPosOnCamera;

		CSNinja.singleNinja.csCamera.TrLeftUp.localScale = Vector3.zero;
		
		preCharacter = (byte)(int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName;
		
		iCharacterNormal = new List<int>{0,1,2,3,4,5,6,7,8};
		iCharacterUpDress = new List<int>{0,3,4,5,6};
		
		// Draws weapon icons, heads and lock or in-use marks for every character before the
		// character tab opens.
		CheckNinjaLockState(true);

		ClickCharacterView();

		{
			// The "new" marker stays visible until the skin tab has been opened once, which stores
			// "1" under "isUpDress".
			if(PlayerPrefs.GetString("isUpDress","0") == "0")
			{
				TrNewLogo.localScale = Vector3.one;
			}else{
				TrNewLogo.localScale = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// Rebuilds the list for a tab: copies the character numbers, sets the scroll range, snaps to
	/// the in-use character and lays out the icons.
	/// </summary>
	void ChaneViewState(List<int> _items)
	{
		// The first visit to the skin tab hides the "new" markers here and in the main menu and
		// stores that it was seen.
		if(isClickUpDressView && PlayerPrefs.GetString("isUpDress","0") == "0")
		{
			iTween.ScaleTo(TrNewLogo.gameObject,iTween.Hash("scale",Vector3.zero,"time",0.5f,"easetype",iTween.EaseType.spring));
			PlayerPrefs.SetString("isUpDress","1");
			CSBtnManager.singleBtnManager.TrMenuNewLogo[0].localScale = Vector3.zero;
		}
		
		ListSelectItems.Clear();
		ListIntItems.Clear();
		
		for(int i = 0; i < _items.Count; i ++)
		{
			ListIntItems.Add(_items[i]);
		}

		for(int i=0;i<ListIntItems.Count;i++)
		{
			ListSelectItems.Add(ObjItems[ListIntItems[i]]);
		}
		
		isSpeedUp = false;
		isSpeedDown = false;
		
		// Each item adds 60 units of scroll range: with IDownValue -100 and 9 items, IUpValue is
		// 440.
		IUpValue = IDownValue + 60 * ListIntItems.Count ;
		
		// Starts at the in-use character; if it is not in this tab's list, FindTreasurePos returns
		// 0 and the first item is used.
		iListPos = FindTreasurePos((int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName);
		print(" change view state"+iListPos);
		PublicHolder.Instance.GlobalData.ninjaInUse.HandleNinja(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName);
		PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName);
        // isRequireChange forces a redraw even though the in-use character was just handled;
        // isTreasureMove then lets Update snap the container to it.
        ShowCharacter(ListIntItems[iListPos],true);
        isTreasureMove = true;
		
		for(int i=0;i<ListSelectItems.Count;i++)
		{
			ListSelectItems[i].transform.localScale = Vector3.one;
			// Icons are stacked downward by IitemSpace and reset to scale 1; CheckListPos enlarges
			// them again while the list moves.
			ListSelectItems[i].transform.localPosition = new Vector3(0,0-i * IitemSpace,0);
		}

		for (int i = 0; i < ObjItems.Length; i ++ )
		{
			if(!ListIntItems.Contains(i))
			{
				ObjItems[i].transform.localScale = Vector3.zero;
			}
		}
		
		// Sets only the sideways offset here; scale waits for the next CheckListPos.
		for(int i=0;i<ListSelectItems.Count;i++)
		{
			if(Mathf.Abs(ListSelectItems[i].transform.position.y - TrShowPos.position.y) > intShowDis)
			{
				ListSelectItems[i].transform.localPosition = new Vector3(0,ListSelectItems[i].transform.localPosition.y,ListSelectItems[i].transform.localPosition.z);
			}else
			{
				ListSelectItems[i].transform.localPosition = new Vector3(Mathf.Abs(intShowDis-Mathf.Abs(ListSelectItems[i].transform.position.y - TrShowPos.position.y) )/ intShowDis * intYoffset,ListSelectItems[i].transform.localPosition.y ,ListSelectItems[i].transform.localPosition.z);
			}
		}
	}
	
	/// <summary>
	/// Highlights tab _idx and shows only its panel; TrBtnEn, TrBtnDis, STDescribe and TrItems are
	/// parallel arrays walked by TrBtnEn.Length.
	/// </summary>
	void ShowBtn(int _idx)
	{
		isChangeView = true;

		PublicHolder.Instance.GlobalData.Logger(" show btn " + _idx.ToString(),false);
		
		for(int i = 0; i < TrBtnEn.Length; i ++)
		{
			TrBtnEn[i].localScale = Vector3.one * (i==_idx ? 1 : 0);
			TrBtnDis[i].localScale = Vector3.one * (i==_idx ? 0 : 1);
			STDescribe[i].Scolor = i == _idx ? Color.black : new Color(0.72f,0.72f,0.72f,1.0f);
			// ShowCharacter picks the view from whether TrItems[0] is active, so ShowBtn has to
			// run before ChaneViewState.
			TrItems[i].gameObject.SetActive( i == _idx );
		}
	}
	
	/// <summary>
	/// Tab changes are ignored while a snap is in progress.
	/// </summary>
	void ClickCharacterView()
	{
		if ( isTreasureMove )
			return;
		
		isClickUpDressView = false;
		ShowBtn(0);

		ChaneViewState( iCharacterNormal );
	}

	/// <summary>
	/// If upgrades are still pending, they are sent first and OnOperateNinja opens the skin tab
	/// because isClickUpDressView is set; DisableBtn(5) blocks other buttons until the reply clears
	/// isBtnNotWork.
	/// </summary>
	void ClickUpDressView()
	{
		if ( isTreasureMove )
			return;
		
		isClickUpDressView = true;
		if ( IsNinjaOperated() )
		{
			if( CSBtnManager.singleBtnManager.isBtnNotWork ) return;
			CSBtnManager.singleBtnManager.DisableBtn(5);
			SyncNinjaInfoFromServer(false,null);
		}
		else
		{
			ShowBtn(1);

			ChaneViewState( iCharacterUpDress );
		}
	}
	
	/// <summary>
	/// Runs the action that fits the state ShowSkinState last set; LessLvToEquip and EquipAlready
	/// do nothing.
	/// </summary>
	void ClickNinjaSkin()
	{
		PublicHolder.Instance.GlobalData.Logger(" click ninja skin " + theSkinState.ToString(),false);
		switch(theSkinState)
		{
		case SkinState.Lock:
		{
			PublicHolder.Instance.GlobalData.Logger(" less treasure unlock ninja skin",false);
			// The missing-materials dialog is placed in front of this menu at z -40 and told which
			// skin was previewed.
			GameObject lackMaterialDia = (GameObject)Instantiate( ObjLackMaterial );
			lackMaterialDia.transform.parent = transform;
			lackMaterialDia.transform.localPosition = new Vector3(0f,0f,-40f);
			lackMaterialDia.GetComponent<CSCharacterLackMaterial>().ShowTreasure( iCurrentNinjaSkin );
		}
			break;
			
		case SkinState.WaitForUnlock:
		{
			UnlockNinjaSkin();
		}
			break;
			
		case SkinState.WaitEquip:
		{
			PutOnNinjaSkin();
		}
			break;
			
		case SkinState.LessLvToEquip:
		case SkinState.EquipAlready:
			break;
			
		}
	}

	/// <summary>
	/// Unlocks the previewed skin on the server, reconnecting first when the heartbeat fails.
	/// </summary>
	void UnlockNinjaSkin()
	{
		if ( !PublicHolder.Instance.GlobalData.client.HeartBeat() )
		{
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= UnlockNinjaSkinBool;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += UnlockNinjaSkinBool;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer(false);   
		}else{
			UnlockNinjaSkinBool( true );
		}
	}
	
	void UnlockNinjaSkinBool( bool isSuccess )
	{
		PublicHolder.Instance.GlobalData.Logger(" unlock ninja skin bool " + isSuccess.ToString(),false);
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= UnlockNinjaSkinBool;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		if ( isSuccess )
		{
			PublicHolder.Instance.NetworkCallback.Callback_UnlockNinjaSkin_Event -= OnUnlockNinjaSkin;
			PublicHolder.Instance.NetworkCallback.Callback_UnlockNinjaSkin_Event += OnUnlockNinjaSkin;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			// The character and skin indices are cast to byte when the request is sent, so they
			// must stay within 0 to 255.
			PublicHolder.Instance.GlobalData.Logger(" unlockninja skin ninja" + iCurrentNinjaShow.ToString() + "skin is " + iCurrentNinjaSkin.ToString(),false);
			PublicHolder.Instance.GlobalData.client.UnlockNinjaSkin( PublicHolder.Instance.GlobalData.myId, (byte)iCurrentNinjaShow, (byte)iCurrentNinjaSkin, true );
		}
	}
	
	/// <summary>
	/// Column 0 of row 0 is the result code; an unparsable code becomes -100 and falls through to
	/// the generic message.
	/// </summary>
	void OnUnlockNinjaSkin(bool isSuccess, DataFormat.Table tab)
	{
		PublicHolder.Instance.GlobalData.Logger(" OnUnlockNinjaSkin " + isSuccess.ToString() + "tab is " + tab.ToString(),false);
		PublicHolder.Instance.NetworkCallback.Callback_UnlockNinjaSkin_Event -= OnUnlockNinjaSkin;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		string sContent = string.Empty;
		if ( isSuccess )
		{
			int result = -100;
			if ( !int.TryParse( tab.Value[0][0],out result) )
			{
				result = -100;
			}
			switch( result )
			{
				case 0:
					// On success the skin is recorded locally for the shown character before the
					// view is redrawn.
					PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja( (NinjaName)iCurrentNinjaShow);
					PublicHolder.Instance.GlobalData.ninjaHandler.AddSkinToNina( (byte)iCurrentNinjaSkin );
					// With at least five fields, columns 1 and 2 and columns 3 and 4 are (treasure
					// id, new amount) pairs for the treasures spent.
					if ( tab.FieldCount >= 5 )
					{
						int _result = 0;
						if(int.TryParse( tab.Value[0][1],out _result ))
						{
							PublicHolder.Instance.GlobalData.Treasure.Reset( (TreasureName)_result, tab.Value[0][2]);
						}
						
						if(int.TryParse( tab.Value[0][3],out _result ))
						{
							PublicHolder.Instance.GlobalData.Treasure.Reset( (TreasureName)_result, tab.Value[0][4]);
						}	
					}
					ShowUpDressWithSkinIndex(iCurrentNinjaShow,(byte)iCurrentNinjaSkin);
					CSBtnManager.singleBtnManager.InitPurchaseHint(10);
					break;
				// Codes -1, -2 and -3 each map to their own message at indexes 0, 1 and 2; any
				// other failure code uses index 3.
				case -1:
					//error skin
					sContent = PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[0];
					break;
				case -2:
					//not unlock ninja
					sContent = PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[1];
					break;
				case -3:
					//less treasure
					sContent = PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[2];
					break;
				default:
					sContent = PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[3];
					break;
			}
		}
		
		// No message appears when the request itself failed, because sContent stays empty.
		if ( !string.IsNullOrEmpty(sContent) )
		{
			CSReceiveRewardDialog.Instance.ShowReceivedWord( sContent ,2 );
		}
	}
	
	/// <summary>
	/// Equips the previewed skin on the server, reconnecting first when the heartbeat fails.
	/// </summary>
	void PutOnNinjaSkin()
	{
		if ( !PublicHolder.Instance.GlobalData.client.HeartBeat() )
		{
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= PutOnNinjaSkinBool;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += PutOnNinjaSkinBool;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer(false);   
		}else{
			PutOnNinjaSkinBool( true );
		}
	}
	
	void PutOnNinjaSkinBool( bool isSuccess )
	{
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= PutOnNinjaSkinBool;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		if ( isSuccess )
		{
			PublicHolder.Instance.NetworkCallback.Callback_PutOnNinjaSkin_Event -= OnPutOnNinjaSkin;
			PublicHolder.Instance.NetworkCallback.Callback_PutOnNinjaSkin_Event += OnPutOnNinjaSkin;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.Logger(" put on skin ninja" + iCurrentNinjaShow.ToString() + "skin is " + iCurrentNinjaSkin.ToString(),false);
			PublicHolder.Instance.GlobalData.client.PutOnNinjaSkin( PublicHolder.Instance.GlobalData.myId, (byte)iCurrentNinjaShow, (byte)iCurrentNinjaSkin, true );
		}
	}
	
	/// <summary>
	/// Result codes: 0 equips locally, -1 and -2 show messages at indexes 0 and 4, -3 reports a
	/// level that is too low; an unparsable code shows nothing.
	/// </summary>
	void OnPutOnNinjaSkin( bool isSuccess , DataFormat.Table tab )
	{
		PublicHolder.Instance.GlobalData.Logger(" on put on ninja skin " + isSuccess.ToString() + (tab != null ? tab.ToString() : "null"),false);
		PublicHolder.Instance.NetworkCallback.Callback_PutOnNinjaSkin_Event -= OnPutOnNinjaSkin;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		if ( isSuccess )
		{
			string sContent = string.Empty;
			if ( tab != null )
			{
				int result = -100;
				if ( int.TryParse( tab.Value[0][0],out result))
				{
					int idNinja= -1,idLevel=1;
					switch(result)
					{
						case 0:
							PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja( (NinjaName)iCurrentNinjaShow);
							// The new skin index is stored before redrawing, so
							// ShowUpDressWithSkinIndex marks it as equipped.
							PublicHolder.Instance.GlobalData.ninjaHandler.SkinIndex = (byte)iCurrentNinjaSkin;
							ShowUpDressWithSkinIndex(iCurrentNinjaShow,(byte)iCurrentNinjaSkin);
							PSNinjaHead[iCurrentNinjaShow].DoAnim(PublicHolder.Instance.GlobalData.ninjaHandler.Suffix,false);
							break;
						case -1:
							sContent = PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[0];
							break;
						case -2:
							sContent = PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[4];
							break;
						case -3:
							// For -3, columns 1 and 2 carry a character index and its level, used
							// to correct the local level when the index is valid.
							if ( tab.FieldCount > 2 )
							{
								idNinja = -1;
								int.TryParse( tab.Value[0][1],out idNinja);
								if ( PublicHolder.Instance.GlobalData.IsNinjaIndexCorrect( idNinja ) )
								{
									idLevel = 1;
									int.TryParse( tab.Value[0][2],out idLevel);
									PublicHolder.Instance.GlobalData.NinjaList[idNinja].Level = idLevel;
								}
							}
							sContent = PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[19];
							break;
					}
				}
				
				if ( !string.IsNullOrEmpty(sContent) )
				{
					CSReceiveRewardDialog.Instance.ShowReceivedWord( sContent,2 );
				}
			}
		}

		
	}
	
	/// <summary>
	/// Character buttons 1 to 9 map to character numbers 0 to 8 and snap to that character's list
	/// index, or to index 0 if it is not in the current tab.
	/// </summary>
	void ClickCharacter1()
	{
		TreasureToShowPos( FindTreasurePos( 0 ));
	}
	
	void ClickCharacter2()
	{
		TreasureToShowPos( FindTreasurePos( 1 ));
	}
	void ClickCharacter3()
	{
		TreasureToShowPos( FindTreasurePos( 2 ));
	}
	void ClickCharacter4()
	{
		TreasureToShowPos( FindTreasurePos( 3 ));
	}
	void ClickCharacter5()
	{
		TreasureToShowPos( FindTreasurePos( 4 ));
	}
	void ClickCharacter6()
	{
		TreasureToShowPos( FindTreasurePos( 5 ));
	}
	
	void ClickCharacter7()
	{
		TreasureToShowPos( FindTreasurePos( 6 ));
	}
	
	void ClickCharacter8()
	{
		TreasureToShowPos( FindTreasurePos( 7 ));
	}
	void ClickCharacter9()
	{
		TreasureToShowPos( FindTreasurePos( 8 ));
	}
	
	/// <summary>
	/// Coin and jade buttons hand off to the shared button manager.
	/// </summary>
	void ClickShowCoins()
	{
		CSBtnManager.singleBtnManager.ClickShowCoins();
	}
	
	void ClickShowJade()
	{
		CSBtnManager.singleBtnManager.ClickShowJade();
	}
	
	/// <summary>
	/// Update moves the container toward iListPos; out-of-range values become 0 through the setter.
	/// </summary>
	void TreasureToShowPos(int pos)
	{
		isTreasureMove = true;
		iListPos = pos;
	}

	/// <summary>
	/// Waits for motion to stop by re-invoking itself, then acts on the magnified icon; if none is
	/// magnified, iListPos keeps its previous value.
	/// </summary>
	void ClickChooseNinja()
	{
		if(isTreasureMove || isSpeedUp || isSpeedDown)
		{
			Invoke("ClickChooseNinja",0.1f);
			return;
		}else{
			for(int i=0;i<ListSelectItems.Count;i++)
			{
				if(ListSelectItems[i].transform.localScale.x >= 1+flEnlargeFactor*0.5f)
				{
					iListPos = i;
					break;
				}
			}
			
			PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja((NinjaName)ListIntItems[iListPos]);

			if ( PublicHolder.Instance.GlobalData.ninjaHandler.IsLocked)
			{
				// Characters unlocked by pieces cannot be bought here; a "have/needed" hint such
				// as "3/10" is shown instead.
				if ( PublicHolder.Instance.GlobalData.ninjaHandler.TypeOfUnlock == UnlockType.ByPiece)
				{
					int itype = 0;
					string sContent=PublicHolder.Instance.GlobalData.ninjaHandler.HavePiece.ToString()+"/"+ PublicHolder.Instance.GlobalData.ninjaHandler.UnlockCost.ToString();
					CSBtnManager.singleBtnManager.ShowNotEnoughLv(sContent,true,itype,false);
				}else{
					// Every other case, locked or not, goes through ChangeCharacter, which buys or
					// selects.
					ChangeCharacter();
				}
			}else{
				ChangeCharacter();
			}
		}
	}
	
	/// <summary>
	/// Picks the view by which tab panel is active.
	/// </summary>
	public void ShowCharacter(int pos,bool isRequireChange=false)
	{
		if ( TrItems[0].gameObject.activeInHierarchy )
		{
			ShowCharacterView(pos,isRequireChange);
		}else{
			ShowUpDressView(pos,isRequireChange);
		}
	}
	
	/// <summary>
	/// Returns early when the handler already points at this character and no redraw is forced, so
	/// ShowBtn's isChangeView or isRequireChange is needed to redraw the same character.
	/// </summary>
	void ShowCharacterView(int pos, bool isRequireChange = false)
	{
		if ( (int)PublicHolder.Instance.GlobalData.ninjaHandler.NinjaName == pos && !isRequireChange && !isChangeView)
		{
			return ;
		}
		
		PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja((NinjaName)pos);
		isChangeView = false;
		iCurrentNinjaShow = pos;
		// Shows the character's equipped skin.
		iCurrentNinjaSkin = PublicHolder.Instance.GlobalData.ninjaHandler.SkinIndex;
		
		PS_Character.DoAnim( PublicHolder.Instance.GlobalData.ninjaHandler.Suffix,false);
		PS_CharacterName.DoAnim( PublicHolder.Instance.GlobalData.ninjaHandler.Suffix,false);

		if ( PublicHolder.Instance.GlobalData.ninjaHandler.NinjaName == NinjaName.Baifa  )
		{
			CSNinja.singleNinja.CheckBaifaOnMenu();
			CSNinja.singleNinja.ChangeNinjaOutLook( pos,false,PublicHolder.Instance.GlobalData.ninjaHandler.SkinIndex ,true);
		}else
		{
			CSNinja.singleNinja.BandageDisappearOnMenu();
			CSNinja.singleNinja.ChangeNinjaOutLook( pos,false,PublicHolder.Instance.GlobalData.ninjaHandler.SkinIndex);
		}
		
		// The menu animation plays unless ShowBaifaWing returns true for this character and skin.
		if ( !CSNinja.singleNinja.ShowBaifaWing( pos,PublicHolder.Instance.GlobalData.ninjaHandler.SkinIndex) )
		{
			CSBtnManager.singleBtnManager.PlayMenuCharacterAnim(iCurrentNinjaSkin);
		}
		

		string sSpeicalSkill = PublicHolder.Instance.GlobalData.ninjaHandler.GetSkillDescribeOnMenu(PublicHolder.Instance.GlobalData.ninjaHandler.SkinIndex ,false,true);
		
		if ( string.IsNullOrEmpty(sSpeicalSkill) )
		{
			PSSpeicalSkill.renderer.enabled = false;
		}else{
			PSSpeicalSkill.renderer.enabled = true;
		}
		
		STCharSkill.Text = sSpeicalSkill;
		
		PSNinjaProperty.DoAnim((int)PublicHolder.Instance.GlobalData.ninjaHandler.Property);
		
		int starNum = PublicHolder.Instance.GlobalData.ninjaHandler.NinjaStar( PublicHolder.Instance.GlobalData.ninjaHandler.SkinIndex);
		
		for(int i=0;i<TrNinjaStars.Length;i++)
		{
			TrNinjaStars[i].gameObject.SetActive( i < starNum);
		}
		
		if(PublicHolder.Instance.GlobalData.ninjaHandler.NinjaName==NinjaName.monkey)
		{
			CSNinja.singleNinja.ShowCloud();
		}else{
			CSNinja.singleNinja.HideCloud();
		}
		
		// Locked characters hide the weapon, property and upgrade widgets and show the buy panel
		// that fits their unlock type.
		if(PublicHolder.Instance.GlobalData.ninjaHandler.IsLocked)
		{
			ShowSelectedWeapon(0,true);
			
			TrNinjaProperty.localScale = Vector3.zero;
			
			TrCharUpgrade.localScale = Vector3.zero;
			TrCharNextLv.localScale = Vector3.zero;
			TrCharBought.localScale = Vector3.zero;

			TrCharSelected.gameObject.SetActive(false);
			TrCharBuyBtn.localScale = Vector3.one;
			
			if(PublicHolder.Instance.GlobalData.ninjaHandler.TypeOfUnlock == UnlockType.ByCoin || PublicHolder.Instance.GlobalData.ninjaHandler.TypeOfUnlock == UnlockType.ByJade)
			{
				
				// For the AJMD character on the publish channel checked here, when
				// IsNeedToChangeYixin is true, the coin or jade price is replaced by a text panel
				// and the buy button's renderer is hidden.
				bool isYiXinSame = false;
				
				if(PublicHolder.Instance.GlobalData.ninjaHandler.NinjaName == NinjaName.AJMD && PublishChannelHandler.Singleton.ChannelType == PublishChannelTypes.Channel_Yixin && PublicHolder.Instance.GlobalData.IsNeedToChangeYixin() )
				{
					isYiXinSame = true;
				}
				
				if(isYiXinSame)
				{
					PSCharState.DoAnim(0);
					TrCharByMoney.localScale = Vector3.zero;
					TrCharByPiece.localScale = Vector3.one;
					TrCharByOtherPiece.localScale = Vector3.zero;
					if(PublicHolder.Instance.GlobalData.mySnType == 0)
					{
						STUnlockArchimedes.Text = PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[5];
					}
					
					TrCharBuyBtn.renderer.enabled = false;
				}else
				{
					PSCharState.DoAnim(1);
					TrCharByMoney.localScale = Vector3.one;
					TrCharBuyBtn.renderer.enabled = true;
					TrCharByPiece.localScale = Vector3.zero;
					TrCharByOtherPiece.localScale = Vector3.zero;
					
					// Frame 0 of the money logo is coins and frame 1 is jade.
					if(PublicHolder.Instance.GlobalData.ninjaHandler.TypeOfUnlock == UnlockType.ByCoin)
					{
						PSCharMoneyLogo.DoAnim(0);
					}else if(PublicHolder.Instance.GlobalData.ninjaHandler.TypeOfUnlock == UnlockType.ByJade)
					{
						PSCharMoneyLogo.DoAnim(1);
					}
					
					STCharCost.Text =  PublicHolder.Instance.GlobalData.ninjaHandler.UnlockCost.ToString();
				}
			}else if(PublicHolder.Instance.GlobalData.ninjaHandler.TypeOfUnlock == UnlockType.ByOther)
			{
				PSCharState.DoAnim(0);
				TrCharByMoney.localScale = Vector3.zero;
				TrCharByPiece.localScale = Vector3.one;
				TrCharByOtherPiece.localScale = Vector3.zero;
				if(PublicHolder.Instance.GlobalData.mySnType == 0)
				{
					STUnlockArchimedes.Text = PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[6];
				}
				
				TrCharBuyBtn.renderer.enabled = false;
			}else if(PublicHolder.Instance.GlobalData.ninjaHandler.TypeOfUnlock == UnlockType.ByGoods)
			{
				PSCharState.DoAnim(0);
				TrCharByMoney.localScale = Vector3.zero;
				TrCharByPiece.localScale = Vector3.zero;
				TrCharByOtherPiece.localScale = Vector3.one;
				
				// Only the first requirement is shown; the owned count is green when it reaches
				// UnlockCost and red otherwise.
				List<CSGlobalData.NinjaUnlockSkinTreasure> goods = PublicHolder.Instance.GlobalData.ninjaHandler.GetUnlockSkinTreasue(pos);
				CurNumByGoods.text = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(goods[0].Treasure).ToString();
				NeedNumByGoods.text = "/" + goods[0].TreasureNum;

				desByGoods.text = "需要收集材料" + goods[0].TreasureNum + "个";
				treasureByGoods.DoAnim(((int)goods[0].Treasure).ToString(), false);

				if(PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(goods[0].Treasure) >= PublicHolder.Instance.GlobalData.ninjaHandler.UnlockCost)
				{
					CurNumByGoods.color = Color.green;
				}else
				{
					CurNumByGoods.color = Color.red;
				}
			}
		}else{
			
			// Unlocked characters show their weapon and property; the in-use one shows the upgrade
			// panel, any other shows the button that selects it.
			ShowSelectedWeapon(PublicHolder.Instance.GlobalData.ninjaHandler.WeaponInstID,false);
			TrNinjaProperty.localScale = Vector3.one;
			
			TrCharBought.localScale = Vector3.one;
			TrCharByMoney.localScale = Vector3.zero;
			TrCharByPiece.localScale = Vector3.zero;
			TrCharByOtherPiece.localScale = Vector3.zero;

			if(  (int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == pos)
			{
				TrCharSelected.gameObject.SetActive(true);
				TrCharUpgrade.localScale = Vector3.one;
				TrCharNextLv.localScale = Vector3.one;
				TrCharNextLv.localScale = Vector3.one;
				TrCharBuyBtn.localScale = Vector3.zero;
				
				TrCharUpgrade.localScale = Vector3.one;
				STCharIsSelected.Text = PublicHolder.Instance.WordsInNinja.StrChinese[0];
				STCharIsSelected.gameObject.SetActive(false);
				PSCharState.DoAnim(0);
				
				CSAudioControl.singleAudio.PlayAU_Selected();
			}else{
				TrCharSelected.gameObject.SetActive(false);
				TrCharUpgrade.localScale = Vector3.zero;
				TrCharNextLv.localScale = Vector3.zero;
				TrCharNextLv.localScale = Vector3.zero;
				TrCharBuyBtn.localScale = Vector3.one;
				TrCharBuyBtn.renderer.enabled = true;
				TrCharUpgrade.localScale = Vector3.zero;
				
				STCharIsSelected.Text = PublicHolder.Instance.WordsInNinja.StrChinese[1];
				STCharIsSelected.gameObject.SetActive(true);
				PSCharState.DoAnim(1);
			}
		}
		// The level panel is drawn for the character the handler points at, which is the shown
		// one.
		UpdateNinjaLvView(PublicHolder.Instance.GlobalData.ninjaHandler.NinjaName);
	}
	
	/// <summary>
	/// Draws the skin tab for a character and previews its next skin.
	/// </summary>
	void ShowUpDressView( int pos, bool isRequireChange = false )
	{
		if ( (int)PublicHolder.Instance.GlobalData.ninjaHandler.NinjaName == pos && !isRequireChange && !isChangeView)
		{
			return ;
		}
		
		if((int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == pos)
		{
			TrCharSelected.gameObject.SetActive(true);
			TrCharSelected.animation.Play();
		}else
		{
			TrCharSelected.gameObject.SetActive(false);
		}

		isChangeView = false;
		
		iCurrentNinjaShow = pos;
		PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja( (NinjaName)pos );
		
		// Previews the skin after the equipped one when there is one: with SkinCount 2, equipped
		// skin 0 previews 1, and equipped skin 1 previews 1 again.
		if(PublicHolder.Instance.GlobalData.ninjaHandler.SkinIndex < PublicHolder.Instance.GlobalData.SkinCount-1)
		{
			ShowUpDressWithSkinIndex(pos,(byte)(PublicHolder.Instance.GlobalData.ninjaHandler.SkinIndex+1));
		}else
		{
			ShowUpDressWithSkinIndex(pos,PublicHolder.Instance.GlobalData.ninjaHandler.SkinIndex);
		}

		// SetCloud is skipped for character number 4.
		if(pos != 4)
		{
			CSNinja.singleNinja.SetCloud(pos,0);
		}
	}
	
	/// <summary>
	/// Builds the animation key for a character and skin, e.g. (3, 1) gives "3_1".
	/// </summary>
	string GetSkinSuffix( int _pos, byte _skinIndex)
	{
		return _pos.ToString() + "_" + _skinIndex.ToString();
	}
	
	/// <summary>
	/// Fills the skill text for the given skin; the stars use the equipped skin, and
	/// ShowUpDressWithSkinIndex draws them again for the previewed skin right after.
	/// </summary>
	void ShowNinjaShareInfo(int _pos,byte _skinIndex)
	{
		string sSpeicalSkill = PublicHolder.Instance.GlobalData.ninjaHandler.GetSkillDescribeOnMenu(_skinIndex, false, false);
		if ( string.IsNullOrEmpty(sSpeicalSkill) )
		{
			PSSpeicalSkill.renderer.enabled = false;
		}else{
			PSSpeicalSkill.renderer.enabled = true;
		}
		STCharSkill.Text = sSpeicalSkill;
		
		int starNum = PublicHolder.Instance.GlobalData.ninjaHandler.NinjaStar( PublicHolder.Instance.GlobalData.ninjaHandler.SkinIndex);
		
		for(int i=0;i<TrNinjaStars.Length;i++)
		{
			TrNinjaStars[i].gameObject.SetActive( i < starNum);
		}
	}
	
	/// <summary>
	/// Opens the detail popup in front of the menu at z -50, using the skin text for skins above 0
	/// and the base text otherwise, and clears the first-time badge for later sessions.
	/// </summary>
	void ClickNinjaDetail()
	{
		GameObject characterDetail = (GameObject)Instantiate( ObjCharacterDetail );
		characterDetail.transform.parent = transform;
		characterDetail.transform.localPosition = new Vector3(0f,0f,-50f);
		string sCharacterDetailContent = string.Empty;
		if( iCurrentNinjaSkin > 0)
		{
			sCharacterDetailContent = PublicHolder.Instance.WordsInNinja.StrChinese_CharUp[iCurrentNinjaShow];
		}else
		{
			sCharacterDetailContent = PublicHolder.Instance.WordsInNinja.StrChinese_CharDes[iCurrentNinjaShow];
		}
		characterDetail.GetComponent<CSCharacterDetail>().ShowNinjaDetails(iCurrentNinjaShow,iCurrentNinjaSkin,sCharacterDetailContent);

		STDetailNum.HintBadgeNum = 0;
		PlayerPrefs.SetInt("IsFirstClickDetail",0);
	}
	
	/// <summary>
	/// Redraws the skin tab for one skin of one character and decides which of the five SkinState
	/// values the action button gets.
	/// </summary>
	void ShowUpDressWithSkinIndex(int pos , byte _skinIndex)
	{
		PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja((NinjaName)pos);
		
		string sSuffix= GetSkinSuffix(pos,_skinIndex);
		
		// Stored so ClickNinjaSkin sends this previewed skin, not the equipped one.
		iCurrentNinjaSkin = _skinIndex;

		STMaxLevel.Text = "[" +  PublicHolder.Instance.GlobalData.ninjaHandler.GetNinjaMaxLevelByIndex(iCurrentNinjaSkin) + "级]";
		
		PS_CharacterName.DoAnim(sSuffix, false);
		PS_Character.DoAnim(sSuffix, false);

		STNinjaLvInUpDress.Text = PublicHolder.Instance.GlobalData.ninjaHandler.NinjaLevel.ToString();

		
		if ( PublicHolder.Instance.GlobalData.ninjaHandler.NinjaName == NinjaName.Baifa  )
		{
			CSNinja.singleNinja.CheckBaifaOnMenu();
			CSNinja.singleNinja.ChangeNinjaOutLook( pos,false,_skinIndex,true );
		}else
		{
			CSNinja.singleNinja.BandageDisappearOnMenu();
			CSNinja.singleNinja.ChangeNinjaOutLook( pos,false,_skinIndex );
		}

		
		if ( !CSNinja.singleNinja.ShowBaifaWing( pos,_skinIndex) )
		{
			CSBtnManager.singleBtnManager.PlayMenuCharacterAnim(_skinIndex);
		}
		
		ShowNinjaShareInfo(pos,_skinIndex);
		
		if(PublicHolder.Instance.GlobalData.ninjaHandler.NinjaName==NinjaName.monkey)
		{
			CSNinja.singleNinja.ShowCloud();
		}else{
			CSNinja.singleNinja.HideCloud();
		}
		
		// Each slot shows its skin picture; TrSelect marks the previewed slot and TrCurrentSelect
		// the equipped one.
		for(int i=0;i<PublicHolder.Instance.GlobalData.SkinCount;i++)
		{
			PSCharacters[i].DoAnim(GetSkinSuffix(pos,(byte)i),false);
			TrFree[i].gameObject.SetActive( i!= _skinIndex);
			TrSelect[i].gameObject.SetActive(i==_skinIndex);
			TrCurrentSelect[i].gameObject.SetActive(i==PublicHolder.Instance.GlobalData.ninjaHandler.SkinIndex);
			PSPropertys[i].DoAnim((int)PublicHolder.Instance.GlobalData.ninjaHandler.Property );
		}

		int starNum = PublicHolder.Instance.GlobalData.ninjaHandler.NinjaStar(_skinIndex);
		
		for(int i=0;i<TrNinjaStars.Length;i++)
		{
			TrNinjaStars[i].gameObject.SetActive( i< starNum );
		}
		
		
		// Equipped gives EquipAlready; unlocked gives WaitEquip or LessLvToEquip by level; locked
		// gives WaitForUnlock or Lock by treasure.
		if( PublicHolder.Instance.GlobalData.ninjaHandler.SkinIndex == _skinIndex)
		{
			TrTreasures.gameObject.SetActive(false);
			ShowSkinState( SkinState.EquipAlready);
		}else{
			
			STUnlockLv.Text = PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[6] +PublicHolder.Instance.GlobalData.ninjaHandler.PutOnSkinLevel(_skinIndex) + PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[7];
			if(PublicHolder.Instance.GlobalData.ninjaHandler.IsSkinUnlock(_skinIndex) )
			{
				TrTreasures.gameObject.SetActive(false);
				if (PublicHolder.Instance.GlobalData.ninjaHandler.IsSkinLevelEnoughToPutOn(_skinIndex) )
				{
					ShowSkinState( SkinState.WaitEquip );
				}else{
					ShowSkinState( SkinState.LessLvToEquip );
				}
			}else
			{
				// The treasure panel is activated before ShowTreasure, which draws nothing while
				// the panel is inactive.
				TrTreasures.gameObject.SetActive(true);
				ShowTreasure( _skinIndex);
				if( PublicHolder.Instance.GlobalData.ninjaHandler.IsSkinTreasureEnough(_skinIndex) )
				{
					ShowSkinState( SkinState.WaitForUnlock );
				}else{
					ShowSkinState( SkinState.Lock );
				}
			}
		}
	}
	
	/// <summary>
	/// Draws each treasure needed for a skin; the layout has room for two requirements, owned
	/// counts at label i and "/needed" at label i + 2.
	/// </summary>
	void ShowTreasure(int _skinIndex)
	{
		if(TrTreasures.gameObject.activeInHierarchy)
		{
			iLastSkinIndex = _skinIndex;
			
			List<CSGlobalData.NinjaUnlockSkinTreasure> unlockTreasureList = PublicHolder.Instance.GlobalData.ninjaHandler.GetUnlockSkinTreasue(_skinIndex);
			
			for(int i=0;i<unlockTreasureList.Count;i++)
			{
				PSTreasures[i].DoAnim(((int)unlockTreasureList[i].Treasure).ToString() ,false);
				// Counts are green when the owned amount reaches the need, red otherwise.
				if(PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(unlockTreasureList[i].Treasure) >= unlockTreasureList[i].TreasureNum)
				{
					STTreasureNum[i].color = Color.green;
					STTreasureNum[i].Scolor = Color.green;
				}else
				{
					STTreasureNum[i].color = Color.red;
					STTreasureNum[i].Scolor = Color.red;
				}
				
				STTreasureNum[i].Text = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(unlockTreasureList[i].Treasure).ToString(); 
				STTreasureNum[i+2].Text ="/"+ unlockTreasureList[i].TreasureNum.ToString(); 
			}
		}
	}
	
	/// <summary>
	/// Records the state, greys out the action for the two states that allow no action, shows the
	/// level hint for Lock, WaitForUnlock and LessLvToEquip, and shows the state child.
	/// </summary>
	void ShowSkinState( SkinState _state)
	{
		theSkinState = _state;
		
		switch(_state)
		{
		case SkinState.LessLvToEquip:
		case SkinState.EquipAlready:
			TrBlackBtn.gameObject.SetActive(true);
			TrNinjaSkinBtn.gameObject.renderer.enabled = false;
			break;
		default:
			TrBlackBtn.gameObject.SetActive(false);
			TrNinjaSkinBtn.gameObject.renderer.enabled = true;
			break;
		}
		
		if ( _state == SkinState.Lock
			|| _state == SkinState.WaitForUnlock
			|| _state == SkinState.LessLvToEquip )
		{
			STUnlockLv.renderer.enabled = true;
			STUnlockLv.gameObject.SetActive(true);
		}else{
			STUnlockLv.renderer.enabled = false;
			STUnlockLv.gameObject.SetActive(false);
		}
		
		for(int i=0;i<TrSkinStates.Length;i++)
		{
			TrSkinStates[i].gameObject.SetActive( i== (int)_state );
		}
	}
	
	/// <summary>
	/// Skin slot buttons preview skin 0 or 1 of the shown character.
	/// </summary>
	void ClickUpDressSkin0()
	{
		ShowUpDressWithSkinIndex(iCurrentNinjaShow,0);
	}
	
	void ClickUpDressSkin1()
	{
		ShowUpDressWithSkinIndex(iCurrentNinjaShow,1);
	}
	
	/// <summary>
	/// Hides the weapon widget, or pops it in with a spring and draws the weapon with the given
	/// instance id, falling back to the default picture and logo frame 0 when no weapon has that
	/// id.
	/// </summary>
	void ShowSelectedWeapon(ulong _instID,bool isHide=false)
	{
		if ( isHide )
		{
			TrWeaponInUse.localScale = Vector3.zero;
			TrWeaponInUse.gameObject.SetActive(false);
		}else
		{
			TrWeaponInUse.gameObject.SetActive(true);
			
			// Stopping the running tween first keeps repeated calls from stacking scale
			// animations.
			iTween.Stop(TrWeaponInUse.gameObject);
			iTween.ScaleTo(TrWeaponInUse.gameObject,iTween.Hash("scale",Vector3.one,"time",0.5f,"easetype",iTween.EaseType.spring));
			
			BanWeaponTemp _weapon=PublicHolder.Instance.GlobalData.GetBanWeaponTempByInstID(_instID);
			
			if ( _weapon != null )
			{
				PSWeaponLogo.DoAnim( _weapon.ToBanWeapon().skillType - 1 );
				PSWeaponInUse.DoAnim( _weapon.ToBanWeapon().weaponPictureID,false );
			}else{
				PSWeaponLogo.DoAnim( 0 );
				PSWeaponInUse.DoAnim( PublicHolder.Instance.GlobalData.weaponTemp_Default.weaponPictureID,false );
			}
		}
	}
	
	/// <summary>
	/// Called after the channel sign-in page closes; success continues with the AJMD unlock
	/// request.
	/// </summary>
	public void OnYixinAuthBack( bool isSuccess )
	{
		if ( isSuccess )
		{
			UnlockArchimedes();
		}else
		{
			CSReceiveRewardDialog.Instance.ShowReceivedWord( PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[8],3.0f);
		}
	}


	void UnlockArchimedes()
	{
		if ( !PublicHolder.Instance.GlobalData.client.HeartBeat() )
		{
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnUnlockArchimedes;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnUnlockArchimedes;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer(false);
		}else
		{
			OnUnlockArchimedes( true );
		}
	}
	
	/// <summary>
	/// After the connection check, sends the unlock request with the player's sign-in type and a
	/// "0" argument.
	/// </summary>
	void OnUnlockArchimedes( bool isSuccess )
	{
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnUnlockArchimedes;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;

		if ( isSuccess )
		{
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.NetworkCallback.Callback_UnlockArchimedes_Event -= OnUnlockArchimedesBack;
			PublicHolder.Instance.NetworkCallback.Callback_UnlockArchimedes_Event += OnUnlockArchimedesBack;
			PublicHolder.Instance.GlobalData.client.UnlockArchimedes(PublicHolder.Instance.GlobalData.myId, PublicHolder.Instance.GlobalData.mySnType, "0",true);
		}
	}
	
	/// <summary>
	/// An unparsable result becomes -2. On 0, NinjaList[1] is unlocked locally and ChangeCharacter
	/// then finds AJMD unlocked and selects it.
	/// </summary>
	void OnUnlockArchimedesBack(bool isSuccess, DataFormat.Table tab)
	{	
		PublicHolder.Instance.NetworkCallback.Callback_UnlockArchimedes_Event -= OnUnlockArchimedesBack;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		if ( isSuccess && tab != null)
		{
			int result = 0;
			if ( !int.TryParse(tab.Value[0][0], out result) )
			{
				result = -2;
			}
			
			switch(result)
			{
				case 0:
					PublicHolder.Instance.GlobalData.NinjaList[1].Unlock();
					PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja(NinjaName.AJMD);
					ChangeCharacter();
					break;
				case -1:
					CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[9],3.0f);
					break;
				case -2:
					CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[10],3.0f);
					break;
				default:
					CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[11],3.0f);
					break;
			}
		}
	}
	
	/// <summary>
	/// Buys the handled character if it is locked, otherwise makes it the one in use; nothing
	/// happens while buttons are blocked.
	/// </summary>
	public void ChangeCharacter()
	{
		if(CSBtnManager.singleBtnManager.isBtnNotWork)
		{
			return;
		}
		
		if( PublicHolder.Instance.GlobalData.ninjaHandler.IsLocked)
		{
			
			// On this channel, a guest must sign in on the channel's page (ObjQuickLooking, a
			// CSUnlockArchimedes) before AJMD can be unlocked. OnYixinAuthBack continues the unlock afterwards.
			if(PublicHolder.Instance.GlobalData.ninjaHandler.NinjaName == NinjaName.AJMD && PublishChannelHandler.Singleton.ChannelType == PublishChannelTypes.Channel_Yixin && PublicHolder.Instance.GlobalData.IsNeedToChangeYixin() )
			{
				theQuickLoading = (GameObject)Instantiate( ObjQuickLooking );
				return;
			}
			
			// When UnlockNinja returns true, the server is asked to unlock; when it returns false
			// for jade or coin, the matching buy prompt is queued and SyncNinjaInfo sends pending
			// upgrades before showing it.
			if ( PublicHolder.Instance.GlobalData.ninjaHandler.UnlockNinja() )
			{
				BeforeUnLockNinja();
				return;
			}else
			{
				//less money
				if(PublicHolder.Instance.GlobalData.ninjaHandler.TypeOfUnlock == UnlockType.ByJade)
				{
					iLackMoneyHint = 0;
					SyncNinjaInfo();
					return;
				}else if(PublicHolder.Instance.GlobalData.ninjaHandler.TypeOfUnlock == UnlockType.ByCoin)
				{
					iLackMoneyHint = 1;
					SyncNinjaInfo();
					return;
				}
			}
		}
		else
		{
			
			// An unlocked character becomes the one in use at once; the server only hears about it
			// when the menu closes.
			PublicHolder.Instance.GlobalData.ninjaInUse.ChangeNinja(PublicHolder.Instance.GlobalData.ninjaHandler.NinjaName);
			CSNinja.singleNinja.iPreContinueNinja = (int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName;
			TrCharUpgrade.localScale = Vector3.one;
			TrCharBuyBtn.localScale = Vector3.zero;
			
			// The next-level panel starts flat and springs to full height.
			TrCharNextLv.localScale = new Vector3(1,0,1);
			iTween.ScaleTo(TrCharNextLv.gameObject, iTween.Hash("y",1,"time",0.3f,"easetype",iTween.EaseType.spring));
			
			STCharIsSelected.Text = PublicHolder.Instance.WordsInNinja.StrChinese[0];
			STCharIsSelected.gameObject.SetActive(false);
			PSCharState.DoAnim(0);
			TrCharSelected.gameObject.SetActive(true);
			
			TrCharSelected.animation.Play();
			
			CSAudioControl.singleAudio.PlayAU_Selected();
			ShowSelectedNinja();
		}
	}
	/// <summary>
	/// Unlike the other requests, this one drops queued outgoing packages before reconnecting.
	/// </summary>
	void BeforeUnLockNinja()
	{
		if ( !PublicHolder.Instance.GlobalData.client.HeartBeat() )
		{
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnBeforeUnlockNinja;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnBeforeUnlockNinja;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
			PublicHolder.Instance.GlobalData.EnableServer(false);   
		}else{
			OnBeforeUnlockNinja(true);
		}
	}
	
	void OnBeforeUnlockNinja( bool isSuccess )
	{
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnBeforeUnlockNinja;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		if ( isSuccess )
		{
			
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.NetworkCallback.Callback_UnlockNinja_Event -= OnUnlockNinja;
			PublicHolder.Instance.NetworkCallback.Callback_UnlockNinja_Event += OnUnlockNinja;
			PublicHolder.Instance.GlobalData.client.UnlockNinja(PublicHolder.Instance.GlobalData.myId, (byte)PublicHolder.Instance.GlobalData.ninjaHandler.NinjaName, true);
		}
	}
	/// <summary>
	/// Balances in columns 2 and 1 are applied before the result code is checked, so they update on
	/// failure codes too.
	/// </summary>
	void OnUnlockNinja(bool isSuccess, DataFormat.Table tab)
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_UnlockNinja_Event -= OnUnlockNinja;
		
		if(isSuccess && tab != null && tab.Value.Count > 0)
		{			
			int result = -2;
			if(!int.TryParse(tab.Value[0][0], out result))
			{
				result = -2;
			}
			
			PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][2],tab.Value[0][1],true);
			
			switch(result)
			{
				case 0:
					// unlock successfully
					CSNinja.singleNinja.isSyncTimeGift = true;
					
					// On success the character is unlocked locally, made the one in use, and the
					// UI switches from the buy panel to the upgrade panel.
					PublicHolder.Instance.GlobalData.ninjaHandler.RealUnlockNinja();
					
					TrCharBuyBtn.localScale = Vector3.zero;
					PublicHolder.Instance.GlobalData.ninjaInUse.ChangeNinja(PublicHolder.Instance.GlobalData.ninjaHandler.NinjaName);
					
					TrCharUpgrade.localScale = Vector3.one;
					TrCharNextLv.localScale = new Vector3(1,0,1);
					iTween.ScaleTo(TrCharNextLv.gameObject, iTween.Hash("scale",Vector3.one,"time",0.5f,"easetype",iTween.EaseType.spring));
					
					TrCharBought.localScale = Vector3.one;
					TrCharByMoney.localScale = Vector3.zero;
					TrCharByPiece.localScale = Vector3.zero;
					TrCharByOtherPiece.localScale = Vector3.zero;
					PSCharState.DoAnim(0);
					STCharIsSelected.gameObject.SetActive(false);
					TrCharSelected.gameObject.SetActive(true);
					TrCharSelected.animation.Play();
					
					TrNinjaProperty.localScale = Vector3.one;
					PSNinjaProperty.DoAnim((int)PublicHolder.Instance.GlobalData.ninjaHandler.Property);
					
					CSAudioControl.singleAudio.PlayAU_Selected();
					
					{
						// Columns 3 to 7 describe the starting weapon: instance id, weapon id,
						// skills, star and experience; unparsable values fall back to 0, 0, 127, 1
						// and 0.
						uint instID = 0;
						if ( !uint.TryParse(tab.Value[0][3],out instID) )
						{
							instID = 0;
						}
						
						int weaponID = 0;
						if ( !int.TryParse(tab.Value[0][4],out weaponID) )
						{
							weaponID = 0;
						}
						
						uint skills =0;
						if ( !uint.TryParse(tab.Value[0][5],out skills) )
						{
							skills = 127;
						}
						
						int star = 1;
						if ( !int.TryParse(tab.Value[0][6],out star) )
						{
							star = 1;
						}
						
						int curExp = 0;
						if ( !int.TryParse(tab.Value[0][7],out curExp) )
						{
							curExp = 0;
						}
						
						// The new weapon joins the weapon list, owned by and equipped on the
						// character just unlocked.
						BanWeaponTemp _newWeapon = new BanWeaponTemp(weaponID,star, instID);
						_newWeapon.curExp = curExp;
						_newWeapon.owner = (int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName;
						
						PublicHolder.Instance.GlobalData.list_BanWeaponTemp.Add(_newWeapon);
						
						PublicHolder.Instance.GlobalData.ninjaInUse.WeaponInstID = instID;
						
						ShowSelectedNinja();
						ShowSelectedWeapon(instID,false);
					}
					break;
					
				case -1:
					// For Yaoji and JueYing, -1 opens a missing-materials dialog with owned and
					// needed counts of the first treasure; other characters get a text message.
					if(PublicHolder.Instance.GlobalData.ninjaHandler.NinjaName== NinjaName.Yaoji ||PublicHolder.Instance.GlobalData.ninjaHandler.NinjaName== NinjaName.JueYing)
					{
                        if (ObjLackMaterial2 == null)
                            return;
						GameObject lackMaterialCom = (GameObject)Instantiate( ObjLackMaterial2 );
						lackMaterialCom.transform.parent = transform;
						lackMaterialCom.transform.localPosition = new Vector3(0f,0f,-40f);
						List<CSGlobalData.NinjaUnlockSkinTreasure> _unlockTre = PublicHolder.Instance.GlobalData.ninjaHandler.GetUnlockSkinTreasue( (int)PublicHolder.Instance.GlobalData.ninjaHandler.NinjaName );
						lackMaterialCom.GetComponent<CSlackMaterial>().ShowTreasure( PublicHolder.Instance.GlobalData.Treasure.TreasureAmount( _unlockTre[0].Treasure ) , _unlockTre[0].TreasureNum , ((int)_unlockTre[0].Treasure).ToString() );
					}
					else
					{
						CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[12],2.0f);
					}
					
					break;

				default:
					CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[13],2.0f);
					break;
			}
		}
	}
	
	/// <summary>
	/// Redraws lock and in-use marks, the level panel, the name and the model for the character in
	/// use.
	/// </summary>
	void ShowSelectedNinja()
	{
		CheckNinjaLockState();
		UpdateNinjaLvView( PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName );

		PS_CharacterName.DoAnim( PublicHolder.Instance.GlobalData.ninjaInUse.Suffix,false);

		CSNinja.singleNinja.ChangeNinjaOutLook( (int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName,true,PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex ,false);
	}
	
	/// <summary>
	/// Checks the ninja lock state.
	/// 
	/// Using for show locked ninja and the using ninja
	/// </summary>
	public void CheckNinjaLockState(bool isDoAnim=false )
	{
		// Character numbers 0 to NinjaKind - 1 index PSWepInMuNinja, PSNinjaHead, TrCharLockLogo
		// and TrCharUseLogo, so each array needs NinjaKind entries.
		for(int i=0;i<PublicHolder.Instance.GlobalData.NinjaKind;i++)
		{
			PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja( (NinjaName)i );
			BanWeaponTemp _weapon = PublicHolder.Instance.GlobalData.GetBanWeaponTempByInstID(PublicHolder.Instance.GlobalData.ninjaHandler.WeaponInstID);

			if ( _weapon != null)
			{
				PSWepInMuNinja[i].DoAnim( _weapon.ToBanWeapon().weaponPictureID,false);
			}else{
				PSWepInMuNinja[i].DoAnim( PublicHolder.Instance.GlobalData.weaponTemp_Default.weaponPictureID,false);
			}

			PSNinjaHead[i].DoAnim( PublicHolder.Instance.GlobalData.ninjaHandler.Suffix,false );
			
			if(PublicHolder.Instance.GlobalData.ninjaHandler.IsLocked)
			{
				
				// For AJMD, sign-in types 1 and 2 call UnlockNinja during this check; the
				// character still gets the lock mark on this pass.
				if ( PublicHolder.Instance.GlobalData.ninjaHandler.NinjaName == NinjaName.AJMD )
				{
					if ( PublicHolder.Instance.GlobalData.mySnType == 1 || PublicHolder.Instance.GlobalData.mySnType == 2 )
					{
						PublicHolder.Instance.GlobalData.ninjaHandler.UnlockNinja();
					}
				}
				
				TrCharLockLogo[i].transform.localScale = Vector3.one;
				TrCharUseLogo[i].transform.localScale = Vector3.zero;	
				continue;
			}else{
				TrCharLockLogo[i].transform.localScale = Vector3.zero;
				
				if((int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName  == i)
				{
					TrCharUseLogo[i].transform.localScale = Vector3.one;
				}else
				{
					TrCharUseLogo[i].transform.localScale = Vector3.zero;	
				}
			}
		}

    }
	
	/// <summary>
	/// Updates the sword info.
	/// </summary>
	public void UpdateSwordInfo(int _preninja, ulong _swordInstId,int _unNinja,ulong _unSwordInstId)
	{
		ChangeNinjaSword( _preninja ,true);
		if ( PublicHolder.Instance.GlobalData.IsNinjaIndexCorrect(_unNinja) )
		{
			ChangeNinjaSword( _unNinja ,false);
		}
		
		PlayEquipWeaponAnim();
	}
	
	void PlayEquipWeaponAnim()
	{
		CSNinja.singleNinja.NinjaAnim.CrossFade("attack1");
		CSAudioControl.singleAudio.PlayAu_ChangeWeapon();
	}

	/// <summary>
	/// Changes the ninja sword.
	/// </summary>
	/// <param name="_idx">_idx.</param>
	void ChangeNinjaSword( int _idx ,bool isChangeNinja=false)
	{
		// Returns without changes when the character's weapon instance id matches no weapon.
		PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja( (NinjaName)_idx );
		BanWeaponTemp _weapon = PublicHolder.Instance.GlobalData.GetBanWeaponTempByInstID(PublicHolder.Instance.GlobalData.ninjaHandler.WeaponInstID);
		
        if (_weapon == null )
            return;

		
		BanWeapon _theOwner = _weapon.ToBanWeapon();
		if ( _theOwner != null )
		{
			PSWepInMuNinja[_idx].DoAnim( _theOwner.weaponPictureID,false );
			
			// Only the owning character's update changes the in-use weapon widget, the model's
			// weapon and the five-star effect.
			if ( isChangeNinja )
			{
				PSWeaponInUse.DoAnim( _theOwner.weaponPictureID,false );
				PSWeaponLogo.DoAnim(_theOwner.skillType-1);

				CSNinja.singleNinja.PSWeapon.DoAnim( _theOwner.weaponPictureID,false );
				
				CSNinja.singleNinja.Show5StarWeaponEffect(_theOwner.star,_theOwner.skillType);
			}
		}
	}
	
	/// <summary>
	/// Updates the ninja lv view by ninja index
	/// </summary>
	/// <param name="iNinja">I ninja.</param>
	public void UpdateNinjaLvView( NinjaName iNinja )
	{
		PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja(iNinja);
		
		STCharLvOut.Text = PublicHolder.Instance.GlobalData.ninjaHandler.NinjaLevel.ToString();
		STMaxLevel.Text =  "[" + PublicHolder.Instance.GlobalData.ninjaHandler.NinjaMaxLevel.ToString() + "级]";
		
		STNinjaUpgrade[0].Text = "+" + PublicHolder.Instance.GlobalData.ninjaHandler.GetLevelScoreAdd().ToString();
		STNinjaUpgrade[1].Text = "+" + PublicHolder.Instance.GlobalData.ninjaHandler.GetLevelCoinAdd().ToString();
		STNinjaUpgrade[2].Text = "+" + (PublicHolder.Instance.GlobalData.ninjaHandler.GetLevelScoreAdd()).ToString() + "%";
		STNinjaUpgrade[3].Text = "+" + (PublicHolder.Instance.GlobalData.ninjaHandler.GetLevelCoinAdd()).ToString() + "%";
		
		STNinjaUpgrade_Next[0].Text = ((PublicHolder.Instance.GlobalData.ninjaHandler.GetNextLevelScoreAdd() )).ToString()+"%";
		STNinjaUpgrade_Next[1].Text = ((PublicHolder.Instance.GlobalData.ninjaHandler.GetNextLevelCoinAdd() )).ToString()+"%";
		
		for(int i=0;i<STSkillTime.Length;i++)
		{
			string sSkillTime= "+" + PublicHolder.Instance.GlobalData.ninjaHandler.GetSkillTime((SkillName)i).ToString("n1");
			
			// Skill 4 is shown as a percentage, the others in seconds, each with one decimal.
			if(i != 4)
			{
				sSkillTime +="s";
			}else{
				sSkillTime+="%";
			}
			
			STSkillTime[i].Text = sSkillTime;
		}
		
		for(int i=0;i<TrSkillProgress.Length;i++)
		{
			TrSkillProgress[i].GetComponent<CSSkillProgress>().ShowProgress( Mathf.Clamp( PublicHolder.Instance.GlobalData.ninjaHandler.GetSkillTimePercent((SkillName)i),0.0f,1.0f));
		}
		// The next skill bonus is a percentage when (level - 1) % 6 is 4, e.g. at level 5 or 11,
		// and seconds otherwise.
		if( (PublicHolder.Instance.GlobalData.ninjaHandler.NinjaLevel-1) % 6 == 4)
		{
			STNinjaNextSkillTime.Text = "+" + PublicHolder.Instance.GlobalData.ninjaHandler.GetNextSkillTime().ToString("n1")+"%";
		}else
		{
			STNinjaNextSkillTime.Text = "+" + PublicHolder.Instance.GlobalData.ninjaHandler.GetNextSkillTime().ToString("n1")+"s";
		}
		
		if ( PublicHolder.Instance.GlobalData.ninjaHandler.IsMaxLevel )
		{
			STNinjaUpgrade[0].Text = "+" + PublicHolder.Instance.GlobalData.ninjaHandler.GetLevelScoreAdd().ToString() + "%";
			STNinjaUpgrade[1].Text = "+" + PublicHolder.Instance.GlobalData.ninjaHandler.GetLevelCoinAdd().ToString() + "%";
			
			TrNinjaUpBtn.localScale = Vector3.zero;
			TrNinjaMaxHide.localScale = Vector3.zero;
			
			PSNinjaLvState.DoAnim(1);
			
			STMaxLv.renderer.enabled = true;
			STMaxLv.gameObject.SetActive(true);
			
			STNinjaNextLvHint.Text=PublicHolder.Instance.WordsInNinja.StrChinese[9];
		}else
		{
			PSNinjaLvState.DoAnim(0);
			
			TrNinjaMaxHide.localScale = Vector3.one;
			TrNinjaUpBtn.localScale = Vector3.one;
			STMaxLv.renderer.enabled = false;
			STMaxLv.gameObject.SetActive(false);
			STNinjaNextLvHint.Text=PublicHolder.Instance.WordsInNinja.StrChinese[8];
			
			// The next-level text cycles through StrChinese[2] to [7] every six levels.
			STNinjaNextLvDes.Text = PublicHolder.Instance.WordsInNinja.StrChinese[2+ ( PublicHolder.Instance.GlobalData.ninjaHandler.NinjaLevel -1 ) % 6];
			
			CSGlobalData.NinjaUpgradeCost ninjaCost = PublicHolder.Instance.GlobalData.ninjaHandler.GetNextLevelCost();
			// A jade cost of 0 shows the coin-only panel; otherwise coins and jade are both shown.
			if(ninjaCost.Jade==0)
			{
				TrOnlyCoin.transform.localScale = Vector3.one;
				TrCoinJade.transform.localScale = Vector3.zero;
				
				STNinjaLvCost.Text = ninjaCost.Coin.ToString();
			}else
			{
				TrOnlyCoin.transform.localScale = Vector3.zero;
				TrCoinJade.transform.localScale = Vector3.one;
				
				STNinjaUpCoin.Text = ninjaCost.Coin.ToString();
				STNinjaUpJade.Text = ninjaCost.Jade.ToString();
			}
		}		
	}
	
	/// <summary>
	/// Clicks the upgrade ninja.
	/// Upgrade the ninja, and show the effects 
	/// </summary>
	public void ClickUpgradeNinja()
	{
		if ( PublicHolder.Instance.GlobalData.ninjaInUse.IsMaxLevel 
			|| PublicHolder.Instance.GlobalData.ninjaInUse.IsLocked || CSBtnManager.singleBtnManager.isBtnNotWork )
			return;
		
		if(PublicHolder.Instance.GlobalData.ninjaInUse.UpgradeNinja())
		{
			PublicHolder.Instance.GlobalData.isNeedReadSystemActivity = true;
			AddNinjaOperation( (int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName );
			
			CSAudioControl.singleAudio.PlayAu_UpgradeNinja();
			CSReceiveRewardDialog.Instance.ShowReceivedWord( PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[14] + PublicHolder.Instance.WordsInNinja.StrCharacterName[(int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName] + PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[15] + PublicHolder.Instance.GlobalData.ninjaInUse.NinjaLevel.ToString() + PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[16] ,2 );
			
			// Cancelling the pending effect and animation calls keeps rapid taps from stacking
			// them; the effect comes at 0.5 s and the menu animation at 1.2 s, after "lvlup".
			CancelInvoke("PlayNinjaAtCharacter");
			CancelInvoke("ShowUpgradeNinjaEffect");
			Invoke( "ShowUpgradeNinjaEffect",0.5f);
			ReflashNinjaLvView();
			
			CSNinja.singleNinja.NinjaAnim.animation.Stop();
			
			CSNinja.singleNinja.NinjaAnim.animation.Play("lvlup");
			Invoke("PlayNinjaAtCharacter",1.2f);
		}else
		{
			
			
			CSGlobalData.NinjaUpgradeCost ninjaCost = PublicHolder.Instance.GlobalData.ninjaInUse.GetNextLevelCost();
			
			if(PublicHolder.Instance.GlobalData.Bank.Jades < ninjaCost.Jade)
			{
				iLackMoneyHint = 0;
				SyncNinjaInfo();
				return;
			}
			
			if(PublicHolder.Instance.GlobalData.Bank.Coins < ninjaCost.Coin)
			{
				iLackMoneyHint = 1;
				SyncNinjaInfo();
				return;
			}
		}
	}
	
	/// <summary>
	/// _index is a character number and must be below 10; the counter wraps to 0 after 255
	/// upgrades.
	/// </summary>
	void AddNinjaOperation( int _index )
	{
		mNinjaOperation[_index] = (byte)(mNinjaOperation[_index] +1);
	}
	
	void ClearNinjaOperation()
	{
		for(int i=0;i<mNinjaOperation.Length;i++)
		{
			mNinjaOperation[i] = 0;
		}
	}
	
	/// <summary>
	/// True while at least one counter is non-zero, meaning upgrades still have to be sent.
	/// </summary>
	public bool IsNinjaOperated()
	{
		for(int i=0;i<mNinjaOperation.Length;i++)
		{
			if ( mNinjaOperation[i] > 0 )
			{
				return true;
			}
		}
		
		return false;
	}

	
	/// <summary>
	/// Replaces any earlier effect with a new one under the camera at (-96, 0, 200); exceptions are
	/// logged and the menu stays open.
	/// </summary>
	void ShowUpgradeNinjaEffect()
	{
		try{
		if ( upEffect != null )
		{
			Destroy( upEffect );
		}
		
		upEffect = (GameObject)Instantiate(ObjUpEffect_Ninja);
		upEffect.transform.parent =Camera.mainCamera.transform;
		upEffect.transform.localPosition = new Vector3(-96f,0f,200f);
		}catch(System.Exception e){
			PublicHolder.Instance.GlobalData.Logger( "On show upgrade ninja effect " + e.Message, true );
		}
	}
	
	void PlayNinjaAtCharacter()
	{
		if ( !CSNinja.singleNinja.ShowBaifaWing( (int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName,PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex ) )
		{
			CSBtnManager.singleBtnManager.PlayMenuCharacterAnim( iCurrentNinjaSkin );
		}
	}
	
	void ReflashNinjaLvView()
	{
		UpdateNinjaLvView( PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName );
	}
	
	/// <summary>
	/// Pending upgrades are sent first; OnOperateNinja then calls CheckIfSameNinjaOut(false) to
	/// finish closing.
	/// </summary>
	void ClickCloseCharacter()
	{
		isClose = true;
		if ( IsNinjaOperated() )
		{
			SyncNinjaInfo();
		}
		else
		{
			CheckIfSameNinjaOut();
		}
	}
	
	/// <summary>
	/// Blocks buttons for 0.1 s, then closes at once if the in-use character is unchanged,
	/// otherwise tells the server about the change first.
	/// </summary>
	void CheckIfSameNinjaOut(bool isHeartBeatRequired=true)
	{
		if ( CSBtnManager.singleBtnManager.isBtnNotWork )
		{
			return ;
		}
		CSBtnManager.singleBtnManager.DisableBtn( 0.1f );
		
		
		if (preCharacter != (byte)(int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName )
		{
			// Callers that just got a server reply pass false to skip the heartbeat check.
			if ( isHeartBeatRequired && !PublicHolder.Instance.GlobalData.client.HeartBeat() )
			{   
				PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnCheckIfSameNinjaOut;
				PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnCheckIfSameNinjaOut;
				CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
				PublicHolder.Instance.GlobalData.EnableServer(false);   
			}else{
				OnCheckIfSameNinjaOut( true );
			}
		}else
		{
			CloseAndExit();
		}
	}

	
	void OnCheckIfSameNinjaOut( bool isSuccess )
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnCheckIfSameNinjaOut;
		if ( isSuccess )
		{
			PublicHolder.Instance.NetworkCallback.Callback_SelectNinja_Event -= OnSelectNinja;
			PublicHolder.Instance.NetworkCallback.Callback_SelectNinja_Event += OnSelectNinja;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.client.SelectNinja(PublicHolder.Instance.GlobalData.myId, (byte)(int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName,true);
		}
	}

	
	/// <summary>
	/// Column 1 of the reply is the character the server accepted and is applied locally before
	/// closing; after a failed reply while closing, only the menu is hidden.
	/// </summary>
	void OnSelectNinja( bool isSuccess, DataFormat.Table tab )
	{
		PublicHolder.Instance.GlobalData.Logger(" on check if same ninja out " + isSuccess.ToString() + "tab is " + (tab != null ? tab.ToString() : "null"),false);
		CSBtnManager.singleBtnManager.isBtnNotWork = false;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_SelectNinja_Event -= OnSelectNinja;
		if ( isSuccess && tab != null && tab.Value.Count > 0)
		{
			byte _valid = 0;
			if(byte.TryParse( tab.Value[0][1], out _valid) )
			{
				PublicHolder.Instance.GlobalData.ninjaInUse.ChangeNinja(( NinjaName ) _valid );
			}
			CloseAndExit();
		}else if(isClose){
			CSBtnManager.singleBtnManager.HideInNinjaWars(true);
		}
	}
	
	/// <summary>
	/// Copies the in-use character, weapon, skin and levels into the player's own competition and
	/// friend entries, re-enables the menu and destroys this object.
	/// </summary>
	void CloseAndExit()
	{
		if ( isClose )
		{
			CSBtnManager.singleBtnManager.HideInNinjaWars(true);
		}
		
		CSBtnManager.singleBtnManager.isBtnNotWork = false;
		
		// The entry is found by player id and written back through its Idx, so Idx has to equal
		// its position in the list.
		CSGlobalData.CompetitionProperty _proper = PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition.Find((CSGlobalData.CompetitionProperty obj ) => {
			if (obj == null)
				return false;
			else
				return PublicHolder.Instance.GlobalData.myId == obj.id;
		});
		
		
		if ( _proper != null )
		{
			PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition[_proper.Idx].ninja = PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName;
			PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition[_proper.Idx].weaponID = PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponID;
			PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition[_proper.Idx].SkinIndex = PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex;
			PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition[_proper.Idx].NinjaLevel = PublicHolder.Instance.GlobalData.ninjaInUse.NinjaLevel;
			PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition[_proper.Idx].SwordLevel = PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.curLevel ;
			PublicHolder.Instance.GlobalData.Logger(" close and exit and update competition property",false);
		}
		
		
		CSGlobalData.FriendProperty _friendProperty = PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend.Find((CSGlobalData.FriendProperty obj ) => {
			if (obj == null)
				return false;
			else
				return PublicHolder.Instance.GlobalData.myId == obj.id;
		});
		
		if ( _friendProperty != null )
		{
			PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[_friendProperty.Idx].ninja = PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName;
			PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[_friendProperty.Idx].weaponID = PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponID;
			PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[_friendProperty.Idx].SkinIndex = PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex;
			PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[_friendProperty.Idx].NinjaLevel = PublicHolder.Instance.GlobalData.ninjaInUse.NinjaLevel;
			PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[_friendProperty.Idx].SwordLevel = PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.curLevel ;
			PublicHolder.Instance.GlobalData.Logger(" close and exit and update friend property",false);
		}
		
		CSBtnManager.singleBtnManager.ChangeAllMenuItemsState(true);
		Destroy(gameObject);
	}

	/// <summary>
	/// Sends pending upgrades first, and OnOperateNinja shows the buy prompt; with nothing pending,
	/// the prompt is shown at once.
	/// </summary>
	void SyncNinjaInfo()
	{
		if ( IsNinjaOperated() )
		{
			if( CSBtnManager.singleBtnManager.isBtnNotWork ) return;
			CSBtnManager.singleBtnManager.DisableBtn(5);
			SyncNinjaInfoFromServer(false,null);
		}
		else
		{
			if(isClose)
			{
				CSBtnManager.singleBtnManager.HideInNinjaWars(true);
			}
			ShowBuyMoneyDialog();
		}
	}
	
	/// <summary>
	/// Also used by other components: with isShowBuyDialogByOthers true, mCallback runs after a
	/// successful sync instead of this menu's own follow-up.
	/// </summary>
	public void SyncNinjaInfoFromServer(bool isShowBuyDialogByOthers,System.Action mCallback)
	{
		mIsShowBuyDialogByOthers = isShowBuyDialogByOthers;
		
		mShowDialogAction = mCallback;

		if(!PublicHolder.Instance.GlobalData.client.HeartBeat())
		{
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnSyncNinjaInfoFromServer;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnSyncNinjaInfoFromServer;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer(false);  
		}else
		{
			OnSyncNinjaInfoFromServer( true );
		}
	}
	
	/// <summary>
	/// Sends the ten pending counters; if the connection fails, the queued buy prompt is dropped.
	/// </summary>
	void OnSyncNinjaInfoFromServer(bool isSuccess)
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnSyncNinjaInfoFromServer;
		if ( isSuccess )
		{
			PublicHolder.Instance.NetworkCallback.Callback_OperateNinja2_Event -= OnOperateNinja;
			PublicHolder.Instance.NetworkCallback.Callback_OperateNinja2_Event += OnOperateNinja;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.client.OperateNinja2( PublicHolder.Instance.GlobalData.myId,
			                                                 mNinjaOperation[0],mNinjaOperation[1],mNinjaOperation[2],mNinjaOperation[3],mNinjaOperation[4]
			                                                 ,mNinjaOperation[5],mNinjaOperation[6],mNinjaOperation[7],mNinjaOperation[8],mNinjaOperation[9], true );   
        }
		else
		{
			iLackMoneyHint = -1;
		}
	}

	/// <summary>
	/// A valid reply clears the counters, sets balances from columns 2 and 1, and sets each
	/// character's level from column 4 + i, e.g. columns 4 to 12 when NinjaKind is 9.
	/// </summary>
	void OnOperateNinja( bool isSuccess, DataFormat.Table tab)
	{
		if ( isClose )
		{
			CSBtnManager.singleBtnManager.HideInNinjaWars(true);
		}
		
		CSBtnManager.singleBtnManager.isBtnNotWork = false;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_OperateNinja2_Event -= OnOperateNinja;

		if ( isSuccess && tab != null && tab.Value.Count > 0)
		{
			ClearNinjaOperation();
			int result = -3;
			if(!int.TryParse( tab.Value[0][0] , out result)  )
			{
				result = -3;
			}

			CSGlobalData mData = PublicHolder.Instance.GlobalData;
			mData.Bank.Reset(tab.Value[0][2],tab.Value[0][1],true);
			for(int i=0;i<mData.NinjaKind;i++)
			{
				int _level = 0;
				if ( int.TryParse( tab.Value[0][i + 4] , out _level ) )
				{
					mData.NinjaList[i].Reset( (byte)_level );
				}
			}
			
			// Code -1 shows a message and returns, which skips the reset of isClickUpDressView
			// below.
			if(result == -1)
			{
				CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[17],2);
				iLackMoneyHint = -1;
				return;
			}else
			{
				CSNinja.singleNinja.isSyncTimeGift = true;
				if(mIsShowBuyDialogByOthers)
				{
					if(mShowDialogAction!= null)
					{
						try
						{
							mShowDialogAction();
						}catch(System.Exception e)
						{
							PublicHolder.Instance.GlobalData.Logger("[OnOperateNinja]:" + e.Message,true);
						}
					}
				}else
				{
					// Follow-up order: a queued buy prompt, then a requested skin tab, otherwise
					// the close path.
					if (iLackMoneyHint >=0 )
					{
						ShowBuyMoneyDialog();
					}
					else
					{
						if ( isClickUpDressView )
						{
							ShowBtn(1);
							
							ChaneViewState( iCharacterUpDress );
						}else{
							CheckIfSameNinjaOut(false);
						}
					}
				}
			}
		}else
		{
			iLackMoneyHint = -1;
		}

		isClickUpDressView = false;
	}
	
	/// <summary>
	/// Turns the queued lack hint into a buy prompt, 0 for jade and 1 for coins, then clears it.
	/// </summary>
	void ShowBuyMoneyDialog()
	{
		CSBtnManager.singleBtnManager.isBtnNotWork = false;
		switch(iLackMoneyHint)
		{
		case 0:
			CSBtnManager.singleBtnManager.ShowBuyCoin(0);
			break;
			
		case 1:
			CSBtnManager.singleBtnManager.ShowBuyCoin(1);
			break;
		}
		iLackMoneyHint = -1;
	}
	
	/// <summary>
	/// Opens the weapon list for the shown character only when the player owns at least one weapon.
	/// </summary>
	void ClickChangeWeapon()
	{
		if ( PublicHolder.Instance.GlobalData.list_BanWeaponTemp.Count > 0 )
		{
			theCharacterWeapon = (GameObject)Instantiate( ObjCharacterWeapon);
			theCharacterWeapon.GetComponent<CSCharacterWeapon>().ShowWeaponList( (NinjaName)iCurrentNinjaShow);
		}else{
			CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInCharacterControl[18],2);			
		}
	}
	/// <summary>
	/// Passes a newly obtained weapon to an open weapon list, adding the guide step when the weapon
	/// guide runs.
	/// </summary>
	public void ShowNewWeaponInfo( BanWeapon _weapon)
	{
		if ( theCharacterWeapon != null )
		{
			
			if ( PublicHolder.Instance.GlobalData.isNewWeaponGuide)
			{
				CSNinja.singleNinja.ShowNewWeaponGuide( theCharacterWeapon.GetComponent<CSCharacterWeapon>().TrHeader ,2);
			}
			
			theCharacterWeapon.GetComponent<CSCharacterWeapon>().ShowWeaponInfo(_weapon);
		}
	}
	/// <summary>
	/// On re-enable, redraws treasure counts and the shown character with a forced redraw; the
	/// redraw is skipped before anything has been shown.
	/// </summary>
	void OnEnable()
	{
		ShowTreasure(iLastSkinIndex);
		if ( iCurrentNinjaShow != -1 )
		{
			ShowCharacter( iCurrentNinjaShow ,true);
		}
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// Deletes the upgrade effect and removes the network callbacks.
	/// </summary>
	void OnDestroy()
	{
		CSNinja.singleNinja.csCamera.TrLeftUp.localScale = Vector3.one;
		CSNinja.singleNinja.BandageDisappearOnMenu();
		
		CSNinja.singleNinja.PlayAtMenuAnim();
		CSNinja.singleNinja.UpdateMenu1View();
		CSNinja.singleNinja.ShowBaifaWing(0,0);
		
		if ( upEffect != null )
		{
			Destroy( upEffect );
		}
		
		CSNinja.singleNinja.ChangeNinjaOutLook( (int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName,true,PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex );

		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= BeforeTakeUpgradeBenefit;
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= UnlockNinjaSkinBool;
		PublicHolder.Instance.NetworkCallback.Callback_UnlockNinjaSkin_Event -= OnUnlockNinjaSkin;
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= PutOnNinjaSkinBool;
		PublicHolder.Instance.NetworkCallback.Callback_PutOnNinjaSkin_Event -= OnPutOnNinjaSkin;
		PublicHolder.Instance.NetworkCallback.Callback_TakeUpgradeBenifit_Event -= OnTakeUpgradeBenefit;
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnSyncNinjaInfoFromServer;
		PublicHolder.Instance.NetworkCallback.Callback_OperateNinja2_Event -= OnOperateNinja;
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnCheckIfSameNinjaOut;
		PublicHolder.Instance.NetworkCallback.Callback_SelectNinja_Event -= OnSelectNinja;
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnUnlockArchimedes;
		PublicHolder.Instance.NetworkCallback.Callback_UnlockArchimedes_Event -= OnUnlockArchimedesBack;
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnBeforeUnlockNinja;
		PublicHolder.Instance.NetworkCallback.Callback_UnlockNinja_Event -= OnUnlockNinja;
	}
}
