/*
 * Weapon panel for one ninja. ShowWeaponList picks the weapon to highlight, binds the scroll list
 * and fills the detail area through ShowWeaponInfo. preInstID holds the ninja's equipped weapon,
 * and GlobalData.iCurrentWeaponInstID holds the one being viewed. When the two match, the panel
 * offers upgrade or evolve instead of Equip. Equipping checks the connection first, then sends
 * SelectWeapon and applies the reply to both weapons in the swap. OnDestroy drops the network
 * handlers.
 */
using UnityEngine;

public class CSCharacterWeapon : MonoBehaviour 
{
	public Vector3 vPosOnCamera;

	public CCScrollList SLWeaponList;

	public CSReuseablePicture PSWeaponSelected;
	public CSReuseablePicture PSWeaponName;
	
	public PackedSprite PSWeaponLogo;
	public SpriteText STWeaponSkill;
	public PackedSprite PSWeaponProperty;
	
	public SpriteText STScoreAdd;
	public SpriteText STCoinAdd;
	public SpriteText STSpecialKillAdd;
	public SpriteText STNUm;
	public SpriteText ST5StarsSkill;

	public Transform TrBtnEquip;
	public Transform TrBtnSelected;
	public SpriteText STWeaponState;
	public Transform TrStars;
	public SpriteText STWeaponLv;

	public CSReuseablePicture PSHead;

	public NinjaName CurrentNinja;

	/// <summary>
	/// Instance ID of the equipped weapon, set by ShowWeaponList and by a successful equip reply;
	/// it is 0 until then.
	/// </summary>
	ulong preInstID = 0;

    public string sAoyi;

	void Start () 
	{
		transform.parent = Camera.mainCamera.transform;
		transform.localPosition = vPosOnCamera;
	}
	
	public void ShowWeaponList(NinjaName _ninja)
	{
		CurrentNinja = _ninja;

		PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja(_ninja);

		// Starts from the weapon the handler reports as equipped, and drops it if its weapon ID
		// fails the global check.
		BanWeaponTemp _currentWeapon = PublicHolder.Instance.GlobalData.list_BanWeaponTemp.Find(obj => obj.instID == PublicHolder.Instance.GlobalData.ninjaHandler.WeaponInstID);

		if(_currentWeapon != null && !PublicHolder.Instance.GlobalData.IsWeaponIDCorrect(_currentWeapon.ToBanWeapon().weaponID))
		{
			_currentWeapon = null;
		}

		// Fallback order is the first entry in list_BanWeaponTemp with a valid ID, then
		// weaponTemp_Default. If even that is null, nothing is bound and only the log line runs.
		if(_currentWeapon == null)
		{
			for(int i=0;i<PublicHolder.Instance.GlobalData.list_BanWeaponTemp.Count;i++)
			{
				if(PublicHolder.Instance.GlobalData.IsWeaponIDCorrect(PublicHolder.Instance.GlobalData.list_BanWeaponTemp[i].ToBanWeapon().weaponID))
				{
					_currentWeapon = PublicHolder.Instance.GlobalData.list_BanWeaponTemp[i];
					break;
				}
			}

			if(_currentWeapon == null)
			{
				_currentWeapon = PublicHolder.Instance.GlobalData.weaponTemp_Default;
			}
		}

		if(_currentWeapon != null)
		{
            // The equipped weapon becomes both the viewed and the equipped one, so ShowWeaponInfo
            // shows the Selected state rather than Equip.
            preInstID = PublicHolder.Instance.GlobalData.iCurrentWeaponInstID = _currentWeapon.instID;
			
            SLWeaponList.SetDataSource(PublicHolder.Instance.GlobalData.list_BanWeaponWithoutMaterial);

            ShowWeaponInfo(_currentWeapon.ToBanWeapon());
			
			if(PublicHolder.Instance.GlobalData.isNewWeaponGuide)
			{
				CSNinja.singleNinja.ShowNewWeaponGuide(SLWeaponList.Items[0].transform,2);
			}

			Invoke("ForceWeaponListUpdate",0.1f);
		}

		PublicHolder.Instance.GlobalData.Logger(" show weapon list " + PublicHolder.Instance.GlobalData.list_BanWeaponWithoutMaterial.Count);
	}

	void ForceWeaponListUpdate()
	{
		SLWeaponList.ForceUpdate();
		
		// During the new-weapon guide, items go back to the Default layer; otherwise they move to
		// myMask (see the cell's ResetLayer and SetLayer).
		if(PublicHolder.Instance.GlobalData.isNewWeaponGuide)
		{
			SLWeaponList.ResetLayer();
		}
		else 
		{
			SLWeaponList.SetLayer();
		}
	}


	public void ShowWeaponInfo(BanWeapon _bw)
	{
		// List cells compare their weapon against this ID to draw the in-use mark, which is why
		// the list is force-updated at the end.
		PublicHolder.Instance.GlobalData.iCurrentWeaponInstID = _bw.weaponInstID;

		PSWeaponSelected.DoAnim(_bw.weaponPictureID);
		PSWeaponName.DoAnim(_bw.namePictureID);

		// Logo frames start at 0, so skill type 1 shows frame 0.
		PSWeaponLogo.DoAnim(_bw.skillType -1);

		PublicHolder.Instance.GlobalData.Logger(" show weapon info the skill type is " + _bw.skillType + " weapon id is " + _bw.weaponID);

		STWeaponSkill.Text = "[ "+sAoyi+"-" + _bw.skillName + " ]";

		// An index of 0 or less hides the property icon by scaling it to zero rather than
		// deactivating it.
		if(_bw.protertyIndex > 0)
		{
			PSWeaponProperty.transform.localScale = Vector3.one;
			PSWeaponProperty.DoAnim(_bw.protertyIndex);
		}
		else 
		{
			PSWeaponProperty.transform.localScale = Vector3.zero;
		}

		STScoreAdd.Text = PublicHolder.Instance.WordsInNinja.StrWordsInCharacterWeapon[0] + _bw.scoreAdd.ToString() + "%";
		STCoinAdd.Text = PublicHolder.Instance.WordsInNinja.StrWordsInCharacterWeapon[1] + _bw.lastTime.ToString() + "s";
		STSpecialKillAdd.Text = PublicHolder.Instance.WordsInNinja.StrWordsInCharacterWeapon[2] + _bw.critOdds.ToString() + "%";

		STWeaponLv.Text = _bw.curLevel.ToString();

		// A count of 2 or more shows as a whole number with separators, so 1234 becomes "1,234". A
		// count above 0 but below 2 keeps two decimals, so 1 becomes "1.00". Zero or less clears
		// the text.
		if(_bw.count >= 2)
		{
			STNUm.Text = _bw.countInfo +  ": " + _bw.count.ToString("n0");
		}
		else if(_bw.count > 0)
		{
			STNUm.Text = _bw.countInfo +  ": " + _bw.count.ToString("n2");
		}
		else 
		{
			STNUm.Text = string.Empty;
		}

		ST5StarsSkill.Text = string.Empty;

		if(_bw.weaponInstID == preInstID)
			ShowBtnEquip(false);
		else 
			ShowBtnEquip(true);

		// The head icon shows the owning ninja's suffix picture and is hidden when the owner index
		// fails the check.
		if(PublicHolder.Instance.GlobalData.IsNinjaIndexCorrect(_bw.owner))
		{
			PSHead.gameObject.SetActive(true);
			PSHead.DoAnim(PublicHolder.Instance.GlobalData.NinjaList[_bw.owner].Suffix);
		}
		else 
		{
			PSHead.gameObject.SetActive(false);
		}

		TrStars.GetComponent<CSWeaponStars>().ShowWeaponStars(_bw.star);

		SLWeaponList.ForceUpdate();
	}

	/// <summary>
	/// The next step for a weapon: below max level it can be upgraded, at max level with a target
	/// weapon it can evolve, and otherwise it is full.
	/// </summary>
	enum WeaponState
	{
		CanUpgrade,
		CanEvolute,
		Full
	}

	/// <summary>
	/// In the Selected case the state text describes the equipped weapon (preInstID), and a full
	/// weapon hides the Selected button as well.
	/// </summary>
	void ShowBtnEquip(bool isEquipBtnShow)
	{
		TrBtnEquip.gameObject.SetActive(isEquipBtnShow);
		TrBtnSelected.gameObject.SetActive(!isEquipBtnShow);
		
		if(!isEquipBtnShow)
		{
			STWeaponState.renderer.enabled = true;
			STWeaponState.gameObject.SetActive(true);

			WeaponState _weaponState = GetWeaponStateByInstID(preInstID);

			switch(_weaponState)
			{
			case WeaponState.CanUpgrade:
				STWeaponState.Text = PublicHolder.Instance.WordsInNinja.StrWordsInCharacterWeapon[3];
				
				break;
			case WeaponState.CanEvolute :
				STWeaponState.Text = PublicHolder.Instance.WordsInNinja.StrWordsInCharacterWeapon[4];
				
				break;
			default :
				TrBtnSelected.gameObject.SetActive(false);
				STWeaponState.Text = PublicHolder.Instance.WordsInNinja.StrWordsInCharacterWeapon[5];
				break;
			}
		}
		else 
		{
			STWeaponState.renderer.enabled = false;
			
			STWeaponState.gameObject.SetActive(false);
			
			iTween.Stop(TrBtnEquip.gameObject);
			
			// The Equip button collapses to zero height and springs back over 0.3 s. Any running
			// tween is stopped first so the scale restarts from zero.
			TrBtnEquip.localScale = new Vector3(1,0,1);
			
			iTween.ScaleTo(TrBtnEquip.gameObject,iTween.Hash("y",1,"time",0.3f,"delay",0.01f,"easetype",iTween.EaseType.spring));
		}
		
	}

	WeaponState GetWeaponStateByInstID(ulong _instID)
	{
		BanWeaponTemp _bwTemp;
		
		_bwTemp = PublicHolder.Instance.GlobalData.GetBanWeaponTempByInstID(_instID);
		
		BanWeapon _bw = _bwTemp.ToBanWeapon();
		
		bool isUpgradable = false;
		bool isEvolutable =  false;
		// Example: level 10 of max 10 with targetWeaponID 0 gives Full, a nonzero target gives
		// CanEvolute, and level 9 gives CanUpgrade.
		if(_bw.curLevel >= _bw.maxLevel)
		{
			isUpgradable = false;
			if(_bw.targetWeaponID !=0)
				isEvolutable = true;
			else 
				isEvolutable = false;
		}
		else 
		{
			isUpgradable = true;
		}
		
		if(isUpgradable)
			return WeaponState.CanUpgrade;
		else if (isEvolutable)
			return WeaponState.CanEvolute;
		else 
			return WeaponState.Full;
	}
	
	void ClickGoToWeaponView()
	{
		if(CSNinja.singleNinja.csBtnManager.isBtnNotWork)
		{
			return ;
		}
		
		// Upgrade or evolve opens the matching view; a full weapon does nothing.
		WeaponState _weaponState = GetWeaponStateByInstID(preInstID);
		
		switch(_weaponState)
		{
		case WeaponState.CanUpgrade:
			ShowWeaponView(true);
			break;
		case WeaponState.CanEvolute :
			ShowWeaponView(false);
			break;
		default :
			
			break;
		}


	}
	
	/// <summary>
	/// Destroys the character model and this panel before opening the next view. The weapon passed
	/// on comes from CurrentNinja's WeaponInstID in NinjaList.
	/// </summary>
	void ShowWeaponView(bool isUpgrade)
	{
		if(CSBtnManager.singleBtnManager.theObjCharacter != null)
		{
			Destroy(CSBtnManager.singleBtnManager.theObjCharacter);
		}
		
		Destroy(gameObject);
		
		if(isUpgrade)
		{
			BanUIController.Instance.ComeWeaponUpgrade(PublicHolder.Instance.GlobalData.GetBanWeaponTempByInstID(PublicHolder.Instance.GlobalData.NinjaList[(int)CurrentNinja].WeaponInstID));
		}
		else 
		{
			BanUIController.Instance.ComeWeaponEvolute(PublicHolder.Instance.GlobalData.GetBanWeaponTempByInstID(PublicHolder.Instance.GlobalData.NinjaList[(int)CurrentNinja].WeaponInstID));
		}
		
	}
	
	void ClickEquipWeapon()
	{
		if(CSBtnManager.singleBtnManager.isBtnNotWork)
		{
			return ;
		}

		// On a failed heartbeat, pending sends are cleared, the wait circle is shown,
		// EnableServer(false) is called, and OnClickEquipWeapon runs when NetStatusChangedEvent
		// fires. Removing the handler before adding it keeps a single subscription.
		if(!PublicHolder.Instance.GlobalData.client.HeartBeat())
		{
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickEquipWeapon;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnClickEquipWeapon;
			
			PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
			
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			
			PublicHolder.Instance.GlobalData.EnableServer(false);
		}
		else 
		{
			OnClickEquipWeapon(true);
		}
	}
	
	/// <summary>
	/// Serves both the direct call and the network event, and unsubscribes itself each time. On
	/// success it sends the old (preInstID) and new (viewed) instance IDs and waits for
	/// OnPutonEquip; on failure it only hides the wait circle.
	/// </summary>
	void OnClickEquipWeapon(bool isSuccess)
	{
		print(" OnClickEquipWeapon" + isSuccess + " current to change " +PublicHolder.Instance.GlobalData.iCurrentWeaponInstID);

		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickEquipWeapon;

		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		Debug.LogWarning("Wait For Complete..");

		if(isSuccess)
		{
			PublicHolder.Instance.NetworkCallback.Callback_SelectWeapon_Event -= OnPutonEquip;
			PublicHolder.Instance.NetworkCallback.Callback_SelectWeapon_Event += OnPutonEquip;
			
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			
			PublicHolder.Instance.GlobalData.client.SelectWeapon(PublicHolder.Instance.GlobalData.myId,(byte)CurrentNinja,preInstID,PublicHolder.Instance.GlobalData.iCurrentWeaponInstID,true);

		}
	}
	
	/// <summary>
	/// Row 0 of the reply holds the following. Column 0 is the result, where 0 means success and a
	/// missing or non-numeric value counts as -1. Columns 1-5 are the new weapon's instance ID,
	/// owner ninja index, id, level and exp. Columns 6-10 give the same for the other weapon in the
	/// swap.
	/// </summary>
	void OnPutonEquip(bool isSuccess, DataFormat.Table tab)
	{
		print(" OnPutonEquip" + isSuccess + " tab is " + tab);

		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;


		PublicHolder.Instance.NetworkCallback.Callback_SelectWeapon_Event -= OnPutonEquip;
		
		if(isSuccess && tab != null)
		{
			int _result = -1;

			if(!int.TryParse(tab.Value[0][0],out _result))
				_result = -1;

			if(_result == 0)
			{
				int _index1 = -1;
				if(!int.TryParse(tab.Value[0][2],out _index1))
					_index1 = -1;

				ulong _instID1 = 0;
				if(!ulong.TryParse(tab.Value[0][1],out _instID1))
					_instID1 = 0;

				BanWeaponTemp _btp = PublicHolder.Instance.GlobalData.GetBanWeaponTempByInstID(_instID1);
				int _id=0;
				int _curLevel=0;
				int _curExp = 0;
				if(_btp != null)
				{
					if(int.TryParse(tab.Value[0][3], out _id))
						 _btp.id = _id;
					if(int.TryParse(tab.Value[0][4], out _curLevel))
							_btp.curLevel = _curLevel;
					if(int.TryParse(tab.Value[0][5],out _curExp))
							_btp.curExp = _curExp;
				}

				// Any other failure shows localized message 6. Here the id, level and exp have
				// already been written to the weapon before the check.
				if(!PublicHolder.Instance.GlobalData.IsNinjaIndexCorrect(_index1) || _btp == null)
				{
					CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInCharacterWeapon[6],2f);
					return ;
				}

				PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja((NinjaName)_index1);

				// The first weapon becomes the equipped one in both the handler and preInstID, so
				// the redraw below shows Selected.
				PublicHolder.Instance.GlobalData.ninjaHandler.WeaponInstID = preInstID = _instID1;
				_btp.owner = _index1;

				int _index2 = -1;
				if(!int.TryParse(tab.Value[0][7],out _index2))
					_index2 = -1;
				
				ulong _instID2 = 0;
				if(!ulong.TryParse(tab.Value[0][6],out _instID2))
					_instID2 = 0;

				BanWeaponTemp _bwp = PublicHolder.Instance.GlobalData.GetBanWeaponTempByInstID(_instID2);

				if(_bwp != null)
				{
					if(int.TryParse(tab.Value[0][8], out _id))
						_bwp.id = _id;
					if(int.TryParse(tab.Value[0][9], out _curLevel))
						_bwp.curLevel = _curLevel;
					if(int.TryParse(tab.Value[0][10],out _curExp))
						_bwp.curExp = _curExp;
				}

				// If the second ninja index fails the check, the second weapon gets owner 127;
				// otherwise that ninja's handler now points at it.
				if(!PublicHolder.Instance.GlobalData.IsNinjaIndexCorrect(_index2))
				{
					if(_bwp != null)
					{
						_bwp.owner = 127;
					}
				}
				else
				{
					PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja((NinjaName)_index2);
					if(_bwp != null)
					{
						PublicHolder.Instance.GlobalData.ninjaHandler.WeaponInstID = _instID2;
						_bwp.owner = _index2;
					}
				}


				// Redraws the detail and the list, then passes both ownership changes to the
				// character model.
				ShowWeaponInfo(_btp.ToBanWeapon());

				if(CSBtnManager.singleBtnManager.theObjCharacter != null)
				{
					CSBtnManager.singleBtnManager.theObjCharacter.GetComponent<CSCharacterControl>().UpdateSwordInfo(_index1,_instID1,_index2,_instID2);
				}
				

				if(PublicHolder.Instance.GlobalData.isNewWeaponGuide)
				{
					CSNinja.singleNinja.ShowNewWeaponGuide(TrHeader,3);
				}
			}
			else 
			{
				CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInCharacterWeapon[6],2f);;
			}
		}
		else 
		{
			CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInCharacterWeapon[6],2f);;
		}
	}
	
	void ClickCloseWeapon()
	{
		if(CSBtnManager.singleBtnManager.theObjCharacter != null)
		{
			CSBtnManager.singleBtnManager.theObjCharacter.GetComponent<CSCharacterControl>().UpdateNinjaLvView(CurrentNinja);
		}
		
		Destroy(gameObject);
	}

	/// <summary>
	/// Unsubscribing here keeps a late reply or status event from reaching this destroyed panel.
	/// </summary>
	void OnDestroy()
	{
		PublicHolder.Instance.NetworkCallback.Callback_SelectWeapon_Event -= OnPutonEquip;

		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickEquipWeapon;

		CSNinja.singleNinja.HideBlack(0.5f);
	}

	bool isUpgrade = false;

	
	public Transform TrHeader;
	
}
