/*
 * Sets up the ninja scene's main menu, player avatar and competition rank and friend lists, and
 * holds the server callbacks that fill those lists. Start attaches props to animation bones, picks
 * the dragon and outfit, wires bank, coin bonus and message events, and either starts the tutorial
 * run or shows the loading pop-up before reporting login data. The rank tab calls
 * GetRankListFromServer, which waits for a live connection and then requests competitor info.
 * OnGetCompetitorInfo fills AllCompetitions and calls InitialRankList. ReadCompetitionReward fills
 * AllCompetitionsRewards the same way. Each request shows the wait circle, and its handler hides
 * it and unsubscribes itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using JsonFx.Json;

public partial class CSNinja : MonoBehaviour
{
	void Start ()
	{
		// Fixed-length per-run arrays; the code that indexes them relies on these sizes (19 item
		// slots, 6 control ids, 7 run distances, and so on).
		itemAmount = new byte[19];
		itemTime = new float[19];
		ControlID = new int[6];
		RunDistance = new int[7];
		DeathKind = new byte[6];
		buyAmount = new byte[7];
		getAmount = new byte[7];
		ListTreasureName = new List<TreasureName>();
		ListTreasureName.Add(TreasureName.OpenRush);
		ListTreasureName.Add(TreasureName.Scroll);
		ListTreasureName.Add(TreasureName.Thunder);
		ListTreasureName.Add(TreasureName.Fire);
		ListTreasureName.Add(TreasureName.Wind);
		ListTreasureName.Add(TreasureName.Water);
		ListTreasureName.Add(TreasureName.Skip);
		jumpCount = new MySecret.MyInt();
		isUnattackable = new MySecret.MyBool();

		#region adjust the mylinenotseen pos
		TrLineNotSeen.localPosition = new Vector3(
			PublicHolder.Instance.GlobalData.iLeftLimit - 46 ,
			TrLineNotSeen.localPosition.y ,
			TrLineNotSeen.localPosition.z);

		#endregion

		myTrans = transform;
		preYValue = myTrans.position.y;
		prePosX = myTrans.position.x;
		
		// Props are parented to named animation bones so they follow the rig; the local offsets
		// below are set after parenting, so they are relative to each bone.
		ObjHead.transform.parent = NinjaAnim.GetBoneTransform("head");
		
		TrMonkeyCloud.parent = NinjaAnim.GetBoneTransform("point");
		// The offset is added in world space after parenting, and the resulting local pose is then
		// saved in oldPos and oldRotation.
		TrMonkeyCloud.position += new Vector3(8, 0, 0);
		oldPos = TrMonkeyCloud.localPosition;
		oldRotation = TrMonkeyCloud.localEulerAngles;
		
		PSWeapon.transform.parent = NinjaAnim.GetBoneTransform("sword");
		PSWeapon.transform.localPosition = new Vector3(-8 - 4, -18, 2);
		PSWeapon.transform.localEulerAngles = new Vector3(0, 0, 350);
		ObjHead.transform.localPosition = new Vector3(0, 10, 0);
		
		PSToiletPaper.transform.parent = NinjaAnim.GetBoneTransform("body");
		PSToiletPaper.transform.localPosition = new Vector3(-18, 0, 2);	
		
		NinjaAnim.animation.Play("stand");
		
		// The dragon index is the enum value minus one, clamped at 0; for example, an enum value
		// of 0 gives -1, which is clamped to 0, so Transporter[0] is used.
		iDragonIndex = (int)PublicHolder.Instance.GlobalData.ninjaInUse.DragonName - 1;
		if (iDragonIndex < 0)
		{
			iDragonIndex = 0;
		}
		TrDragon = Transporter[iDragonIndex];
		DragonAnim = AnimTransporter[iDragonIndex];
		
		// Applies the ninja and skin currently in use, then remembers that ninja in
		// iPreContinueNinja.
		ChangeNinjaOutLook((int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName, true,
			PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex, false);
		iPreContinueNinja = (int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName;
		PublicHolder.Instance.GlobalData.ninjaInUse.HandleNinja((NinjaName)iPreContinueNinja);
		
		intSceneChoice = 1;
		iSceneNum = 10;
		
		// Both handlers are added to the same bank valueChange event, so any bank change refreshes
		// both the coin and jade displays.
		PublicHolder.Instance.GlobalData.Bank.valueChange += UpdateCoinNum;
		PublicHolder.Instance.GlobalData.Bank.valueChange += UpdateJadeNum;
		PublicHolder.Instance.GlobalData.CoinBonus.RegisterBonusOccurEvent(CoinBonusReward);
		
		Shader.SetGlobalFloat("_NotColor_Radius", 1);
		Shader.SetGlobalFloat("_NotColor_GreyFactor", 1);
		
		// With iSceneNum fixed at 10, this loads the resource "bg12". An instantiated copy is put
		// on the material, and the loaded asset is unloaded.
		picGameBG = (Texture2D)Resources.Load("bg" + (iSceneNum + 2), typeof(Texture2D));
		theGameBG = (Texture2D)Instantiate(picGameBG);
		Resources.UnloadAsset(picGameBG);
		GameBG.renderer.material.mainTexture = theGameBG;

		#region initial ranklist index
		// The rank positions 1, 5 and 10 pair by index with the rewards 10, 5 and 3.
		listRankSpot = new List<int> {1, 5, 10};
		listRankReward = new List<int> { 10, 5, 3 };
		#endregion
		
		CSAudioControl.singleAudio.PlayMenuMusic();
		
		listOfContinueNinja = new List<int>();
		listOfOurCharacter = new List<int>();

		PublicHolder.Instance.GlobalData.Tutorial.InitTutorialSystem();
		// Only the first tutorial entry decides whether this is a first play; in that case its
		// pass is reported to the server and the tutorial run starts at once, skipping the loading
		// pop-up.
		SelectedTP = PublicHolder.Instance.GlobalData.Tutorial.ListOfTutorials[0];
		isFirstPlayGame = SelectedTP.State != TutorialState.Passed;
		
		if (isFirstPlayGame)
		{
			PublicHolder.Instance.GlobalData.client.PassTutorial(
				PublicHolder.Instance.GlobalData.myId , 0 , false);

			PublicHolder.Instance.GlobalData.client.SetLogActivation
				(
				PublicHolder.Instance.GlobalData.myId , false
				);
			AutoStartTutorialMode();


		}
		else
		{
			if (SelectedTP.State == TutorialState.NotPassed)
			{
				SelectedTP.State = TutorialState.Passed;
				PublicHolder.Instance.GlobalData.client.PassTutorial(
					PublicHolder.Instance.GlobalData.myId , 0 , false);
			}

			CSAudioControl.singleAudio.PlayMenuMusic();
			ShowLoadingPopUp();
		}

		PublicHolder.Instance.GlobalData.dragonHandler.HandleDragon
			(DragonName.Phenix);

		UpdateMenu1View();

		CSGlobalData theGlobalData = PublicHolder.Instance.GlobalData;
		PublishChannelHandler.Singleton.CheckIOSLocalIAPHistory();
		// The device model and OS strings are cut to at most 20 characters before they go into the
		// log info; for example, a 25-character model keeps only its first 20 characters.
		string deviceModel = theGlobalData.DeviceModel.Length <= 20
			? theGlobalData.DeviceModel : theGlobalData.DeviceModel.Substring(0, 20);
		string operatingSystem = theGlobalData.OperatingSystem.Length <= 20
			? theGlobalData.OperatingSystem : theGlobalData.OperatingSystem.Substring(0, 20);
		theGlobalData.client.UpdateLogInfo(theGlobalData.myId, "203.0.113.1", deviceModel,
			theGlobalData.ScreenHeight, theGlobalData.ScreenWeight, 1, operatingSystem, "00:00:00",
			theGlobalData.DeviceInfo, 86, theGlobalData.GetAppChannel(), theGlobalData.Version,
			string.Empty, 0u, false);
		theGlobalData.client.SetLogLogin(theGlobalData.myId, false);

		// For sn types 1 and 2, friends are synced only when the channel has that one specific
		// channel type. Every other sn type syncs through any channel that is a ChannelSocial.
		if(theGlobalData.mySnType == 1 || theGlobalData.mySnType == 2)
		{
			if (PublishChannelHandler.Singleton.Channel.ChannelType == PublishChannelTypes.Channel_Yixin)
			{
				ChannelYixin channel = PublishChannelHandler.Singleton.Channel as ChannelYixin;
				if(channel != null)
				{
					channel.SyncFriendFromYixin();
				}
			}
		}
		else
		{
			ChannelSocial channel = PublishChannelHandler.Singleton.Channel as ChannelSocial;
			if(channel != null)
			{
				channel.SyncFriendFromChannel();
			}
		}
		#region register update Message Hint number 
		
		// Sets the message badge now and again each time MsgReadyEvent fires.
		CCMsgNum.HintBadgeNum = PublicHolder.Instance.GlobalData.MsgSystem.Count;
		TrShareBtn.gameObject.SetActive(true);
		PublicHolder.Instance.GlobalData.MsgReadyEvent += OnMsgReady;
		#endregion

		PublicHolder.Instance.GlobalData.Logger(" R    my id is " + PublicHolder.Instance.GlobalData.myId.ToString(), true);

		// Normalizing (50, 30, 10) gives about (0.845, 0.507, 0.169). Normalized returns a new
		// vector, so _vv3 keeps 50 and 30 in the second log line.
		Vector3 _vv3 = new Vector3(50, 30, 10);
		Vector3 nnv3 = Vector3.zero;
		nnv3 = _vv3.normalized;
		PublicHolder.Instance.GlobalData.Logger(" nor x " + nnv3.x.ToString() + " nor y is " + nnv3.y.ToString(),	true);
		PublicHolder.Instance.GlobalData.Logger("1 nor x " + _vv3.x.ToString() + " nor y is " + _vv3.y.ToString(),
			true);
	}

	/// <summary>
	/// Vector3 is a struct, so Normalize changes only this method's local copy, not the caller's
	/// vector.
	/// </summary>
	private void nor(Vector3 _v3)
	{
		_v3.Normalize();
		PublicHolder.Instance.GlobalData.Logger(" nor x " + _v3.x.ToString() + " nor y is " + _v3.y.ToString(),
			true);
	}

	private void Nor(Vector3 _v3)
	{
		PublicHolder.Instance.GlobalData.Logger("before Nor x " + _v3.x.ToString() + " Nor y is " + _v3.y.ToString(),
			true);
		_v3.Normalize();
		PublicHolder.Instance.GlobalData.Logger(" Nor x " + _v3.x.ToString() + " Nor y is " + _v3.y.ToString(), true);
	}

	private void OnMsgReady()
	{
		CCMsgNum.HintBadgeNum = PublicHolder.Instance.GlobalData.MsgSystem.Count;
	}

	/// <summary>
	/// When the broadcast flag is set, it is cleared and any previous broadcast object is destroyed
	/// before a new one is made, so at most one broadcast object exists at a time. The badge count
	/// is then refreshed.
	/// </summary>
	public void UpdateMsgNum()
	{
		if (PublicHolder.Instance.GlobalData.MsgSystem.IsBroadCast)
		{
			PublicHolder.Instance.GlobalData.MsgSystem.IsBroadCast = false;
			if (theBroadCast != null)
			{
				Destroy(theBroadCast);
			}
			theBroadCast = (GameObject)Instantiate(ObjBroadCast);
		}
		CCMsgNum.HintBadgeNum = PublicHolder.Instance.GlobalData.MsgSystem.Count;
	}

	/// <summary>
	/// Does nothing for a null or empty URL. The title is only applied in customer-service mode.
	/// </summary>
	public void ShowOnlineNotice(string _url, bool isCustomerService = false, string _title = "")
	{
		if(string.IsNullOrEmpty(_url) == false)
		{
			GameObject theOnlineNoticeObj
				= (GameObject)GameObject.Instantiate(ObjOnlineNotice);
			if(isCustomerService == true)
			{
				theOnlineNoticeObj.GetComponent<CSOnlineNotice>().isCustomerService = true;
				theOnlineNoticeObj.GetComponent<CSOnlineNotice>().title = _title;
			}
			theOnlineNoticeObj.GetComponent<CSOnlineNotice>().isSystemLoading = false;
			theOnlineNoticeObj.GetComponent<CSOnlineNotice>().UrlOnGame = _url;
		}
	}

	#region virtual group btn event
	/// <summary>
	/// Hides the menu group, switches the global mode to Tutorial with free movement off and the
	/// try counter at zero, then starts play through the button manager.
	/// </summary>
	private void AutoStartTutorialMode()
	{
		csBtnManager.TrMenu_1D.parent.gameObject.SetActive(false);
		PublicHolder.Instance.GlobalData.theGameMode = GameMode.Tutorial;
		isTutorialNotControl = true;
		isFreeMove = false;
		iTryTutorialNum = 0;
		csBtnManager.GamePlay();
	}
	#endregion
	
	#region friend and rank initial
	/// <summary>
	/// Only acts while the friend list is visible. The friends are sorted and rearranged, bound as
	/// the data source and marked dirty, and the list is force-updated 0.1 s later through Invoke.
	/// </summary>
	public void InitialFriendRankView()
	{
		if(SLFriendsList.gameObject.activeInHierarchy == true)
		{
			PublicHolder.Instance.GlobalData.AllFriends.Sort(false);
			PublicHolder.Instance.GlobalData.AllFriends.Rerange();
			SLFriendsList.SetDataSource(
				PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend);
			SLFriendsList.MakeDirty();
			Invoke("ForceUpdateFriendList", 0.1f);
		}
	}
	
	private void ForceUpdateFriendList()
	{
		SLFriendsList.ForceUpdate();
	}

	/// <summary>
	/// Setting isBonus makes UpdateRankCompetition return at once while the bonus board is showing.
	/// </summary>
	private void ShowRankRewardBoard(bool _isWithBoard = true)
	{
		isBonus = true;

		GameObject theRankBonus
			= (GameObject)GameObject.Instantiate(ObjRankBonus);

		theRankBonus.GetComponent<CSRankBonus>().ShowRankBonus
			(PublicHolder.Instance.GlobalData.iCurRank, _isWithBoard);
	}

	public void ReadCompetitionReward()
	{
		// Removing the handler before adding it keeps at most one subscription when this method
		// runs more than once.
		PublicHolder.Instance.NetworkCallback.Callback_ReadCompetitionReward_Event -= OnReadCompetitionReward;
		PublicHolder.Instance.NetworkCallback.Callback_ReadCompetitionReward_Event += OnReadCompetitionReward;
		CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
		PublicHolder.Instance.GlobalData.client.ReadCompetitionReward(PublicHolder.Instance.GlobalData.myId, true);
	}

	/// <summary>
	/// An empty table only sets isStartGetRankList and returns, before the old rewards are cleared.
	/// A table with one field holds just the player's rank. A wider table holds one row per player,
	/// and row 0 is the local player.
	/// </summary>
	private void OnReadCompetitionReward(bool isSuccess, DataFormat.Table tab)
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_ReadCompetitionReward_Event -= OnReadCompetitionReward;
		PublicHolder.Instance.GlobalData.GetCompetitionStatusFromServer();
		if (isSuccess && tab != null)
		{
			if (tab.Value.Count <= 0)
			{
				isStartGetRankList = true;
				return;
			}

			PublicHolder.Instance.GlobalData.AllCompetitionsRewards.Clear();

			if (tab.FieldCount <= 1)
			{
				int _iCurRank = PublicHolder.Instance.GlobalData.iMaxRankListCount;
				// A failed TryParse sets its out value to 0, so the fallback to iMaxRankListCount
				// is assigned again. A parsed rank is made zero-based; for example, "1" becomes 0.
				if (int.TryParse(tab.Value[0][0], out _iCurRank) == false)
				{
					_iCurRank = PublicHolder.Instance.GlobalData.iMaxRankListCount;
				}
				else
				{
					_iCurRank--;
				}
				// The rank is stored XORed with myintSecretor in mCurRank, not as a plain number.
				PublicHolder.Instance.GlobalData.mCurRank = _iCurRank ^ PublicHolder.Instance.GlobalData.myintSecretor;
				PublicHolder.Instance.GlobalData.isShowRankRewardWithoutBoard = true;
			}
			else
			{
				for (int i = 0; i < tab.Value.Count; i++)
				{
					uint _userId;
					if (uint.TryParse(tab.Value[i][0], out _userId) == false)
					{
						continue;
					}
					string _userName;
					// For row 0, the local nickname and fame are used instead of the server's
					// columns 1 and 2.
					if (i == 0)
					{
						_userName = PublicHolder.Instance.GlobalData.myNickName;
					}
					else
					{
						_userName = tab.Value[i][1].Trim();
						if (string.IsNullOrEmpty(_userName))
						{
							_userName = "Player";
						}
					}

					uint _fame = 0;
					if (i == 0)
					{
						_fame = PublicHolder.Instance.GlobalData.Title.Fame;
					}
					else
					{
						if (uint.TryParse(tab.Value[i][2], out _fame) == false)
						{
							_fame = 0;
						}
					}

					// Current win streak is not in this table and stays 0; column 3 is the best
					// streak.
					uint _continueWinTimes = 0;
					uint _bestContinueWinTimes = 0;
					if (uint.TryParse(tab.Value[i][3], out _bestContinueWinTimes) == false)
					{ _bestContinueWinTimes = 0; }

					NinjaName _ninjaName = NinjaName.XiaoHei;

					int _ninjaIndex = -1;
					// Ninja indexes outside 0..NinjaKind-1 fall back to XiaoHei, and so does any
					// row whose skin index (column 5) is 0 or fails to parse.
					if (int.TryParse(tab.Value[i][4], out _ninjaIndex) && _ninjaIndex >= 0
						&& _ninjaIndex < PublicHolder.Instance.GlobalData.NinjaKind)
					{
						_ninjaName = (NinjaName)_ninjaIndex;
					} //end if

					byte _ninjaSkinIndex = 0;
					if (byte.TryParse(tab.Value[i][5], out _ninjaSkinIndex) == false)
					{
						_ninjaSkinIndex = 0;
					} //end if
					if (_ninjaSkinIndex <= 0)
					{
						_ninjaName = NinjaName.XiaoHei;
					} //end if

					int _weaponID = PublicHolder.Instance.GlobalData.weaponTemp_Default.id;
					int _weaponIndex = -1;

					// A weapon id is kept only if IsWeaponIDCorrect accepts it. A weapon skin id
					// of 0 or less (column 7) resets it to the default weapon.
					if (int.TryParse(tab.Value[i][6], out _weaponIndex)
						&& PublicHolder.Instance.GlobalData.IsWeaponIDCorrect(_weaponIndex))
					{
						_weaponID = _weaponIndex;
					} //end if

					int _weaponSkinID = 0;
					if (int.TryParse(tab.Value[i][7], out _weaponSkinID) == false)
					{
						_weaponSkinID = 0;
					} //end if
					if (_weaponSkinID <= 0)
					{
						_weaponID = PublicHolder.Instance.GlobalData.weaponTemp_Default.id;
					} //end if
					DragonName _dragonName = DragonName.Nothing;
					int _dragonIndex = -1;

					if (int.TryParse(tab.Value[i][8], out _dragonIndex) == false)
					{
						_dragonIndex = 0;
					} //end if
					// Server dragon indexes 0..DragonKind-2 map to enum value index+1. A skin byte
					// of 0 means no dragon; otherwise the skin is made zero-based. For example,
					// index 2 with skin 3 gives DragonName value 3 with skin 2.
					if (_dragonIndex >= 0 && _dragonIndex < PublicHolder.Instance.GlobalData.DragonKind - 1)
					{
						_dragonName = (DragonName)(_dragonIndex + 1);
					}
					else
					{
						_dragonName = DragonName.Nothing;
					} //end if
					byte _dragonSkinIndex = 0;
					if (byte.TryParse(tab.Value[i][9], out _dragonSkinIndex) == false)
					{
						_dragonSkinIndex = 0;
					} //end if
					if (_dragonSkinIndex <= 0)
					{
						_dragonName = DragonName.Nothing;
					} //end if
					else
					{
						_dragonSkinIndex--;
					} //end else if
					// Column 10 is passed on as the TitleName. Columns 11 and 12 are not read, and
					// level and VIP come from columns 13 and 14.
					byte _iPool = 0;
					if (byte.TryParse(tab.Value[i][10], out _iPool) == false)
					{
						_iPool = 0;
					}
					byte _level = 0;
					if (byte.TryParse(tab.Value[i][13], out _level) == false)
					{
						_level = 0;
					}
					byte _vipLevel = 0;
					if (byte.TryParse(tab.Value[i][14], out _vipLevel) == false)
					{
						_vipLevel = 0;
					}
					PublicHolder.Instance.GlobalData.AllCompetitionsRewards.AddCompetitionProperty
					(_userId, _userName, _continueWinTimes, _bestContinueWinTimes, _ninjaName,
					_ninjaSkinIndex, _weaponID, _weaponSkinID, _fame, (TitleName)_iPool, _dragonName, _dragonSkinIndex, _level, _vipLevel);
				} //end for
				// After all rows are added, ranks are recomputed and the reward board is flagged
				// to show with its board.
				PublicHolder.Instance.GlobalData.AllCompetitionsRewards.ResetAllRank(true);
				PublicHolder.Instance.GlobalData.isShowRankRewardWithBoard = true;
				isReadCompetitionReward = true;
			}
		}
	}

	/// <summary>
	/// If the heartbeat fails, the wait circle is shown, the server is re-enabled, and the request
	/// waits for NetStatusChangedEvent. Otherwise it goes straight on as if the connection had
	/// succeeded.
	/// </summary>
	private void GetRankListFromServer()
	{
		if (PublicHolder.Instance.GlobalData.client.HeartBeat() == false)
		{
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnGetRankListFromServer;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnGetRankListFromServer;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer(false);
		}
		else
		{
			OnGetRankListFromServer(true);
		}
	}

	/// <summary>
	/// Unsubscribes first, so a single status change triggers at most one competitor-info request;
	/// on failure nothing more is requested.
	/// </summary>
	private void OnGetRankListFromServer(bool isSuccess)
	{
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnGetRankListFromServer;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		if (isSuccess)
		{
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.NetworkCallback.Callback_GetCompetitorInfo_Event -= OnGetCompetitorInfo;
			PublicHolder.Instance.NetworkCallback.Callback_GetCompetitorInfo_Event += OnGetCompetitorInfo;
			PublicHolder.Instance.GlobalData.client.GetCompetitorInfo(PublicHolder.Instance.GlobalData.myId, true);
		}
	}
	
	private void OnGetCompetitorInfo(bool isSuccess, DataFormat.Table tab)
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_GetCompetitorInfo_Event -= OnGetCompetitorInfo;
		if (isSuccess && tab != null)
		{
			PublicHolder.Instance.GlobalData.AllCompetitions.Clear();
			// A table of two fields or fewer is a status row (state, countdown seconds) with no
			// players. Any larger table is one player per row, with every column one place further
			// right than in the reward table.
			if (tab.FieldCount <= 2)
			{
				try
				{
					int _iState = 0;
					if (!int.TryParse(tab.Value[0][0], out _iState))
					{
						_iState = 0;
					}

					// Only states 2 and 3 set a new opening time, now plus the countdown, with
					// negative or unparseable seconds treated as 0. Any other state only logs it.
					if (_iState == 2 || _iState == 3)
					{
						int _iCDSeconds = 0;
						if (!int.TryParse(tab.Value[0][1], out _iCDSeconds))
						{
							_iCDSeconds = 0;
						}
						if (_iCDSeconds < 0)
						{
							_iCDSeconds = 0;
						}
						PublicHolder.Instance.GlobalData.NextOpenCompetitionTime = DateTime.Now.AddSeconds(_iCDSeconds);
					}
					else
					{
						PublicHolder.Instance.GlobalData.Logger("istate is " + _iState.ToString(), false);
					}
					InitialRankList();

					if (PublicHolder.Instance.GlobalData.NextOpenCompetitionTime > DateTime.Now)
					{
						TrRankBonusCD.gameObject.SetActive(true);
					}
				}
				catch (Exception _e)
				{
					PublicHolder.Instance.GlobalData.Logger("OnGetCompetitorInfo except here:" + _e.Message, false);
				}
			}
			else
			{
				for (int i = 0; i < tab.Value.Count; i++)
				{
					uint _userId;
					if (uint.TryParse(tab.Value[i][0], out _userId) == false)
					{
						continue;
					} //end if
					// The pool type is read from column 12 only in the local player's row and only
					// when the table is wide enough; otherwise _iPool stays 0. Values outside
					// 1..PoolKind become 1, so the stored zero-based pool type is 0.
					if (_userId == PublicHolder.Instance.GlobalData.myId)
					{
						byte _iPool = 0;
						if (tab.FieldCount > 12 && byte.TryParse
							(tab.Value[i][12], out _iPool) == false)
						{
							_iPool = 0;
						} //end if
						if (_iPool <= 0 || _iPool > PublicHolder.Instance.GlobalData.PoolKind)
						{
							_iPool = 1;
						} //end if
						PublicHolder.Instance.GlobalData.thePoolType = (PoolType)(_iPool - 1);
					} //end if
					string _userName = tab.Value[i][1].Trim();
					if (string.IsNullOrEmpty(_userName))
					{
						_userName = "Player";
					} //end if

					uint _fame = 0;
					if (uint.TryParse(tab.Value[i][2], out _fame) == false)
					{
						_fame = 0;
					}
					uint _continueWinTimes = 0;
					if (uint.TryParse(tab.Value[i][3], out _continueWinTimes) == false)
					{
						_continueWinTimes = 0;
					}
					uint _bestContinueWinTimes = 0;
					if (uint.TryParse(tab.Value[i][4], out _bestContinueWinTimes) == false)
					{
						_bestContinueWinTimes = 0;
					} //end if

					NinjaName _ninjaName = NinjaName.XiaoHei;
					int _ninjaIndex = -1;
					if (int.TryParse(tab.Value[i][5], out _ninjaIndex)
						&& _ninjaIndex >= 0 && _ninjaIndex < PublicHolder.Instance.GlobalData.NinjaKind)
					{
						_ninjaName = (NinjaName)_ninjaIndex;
					} //end if

					byte _ninjaSkinIndex = 0;
					if (byte.TryParse(tab.Value[i][6], out _ninjaSkinIndex) == false)
					{
						_ninjaSkinIndex = 0;
					} //end if
					if (_ninjaSkinIndex <= 0)
					{
						_ninjaName = NinjaName.XiaoHei;
					} //end if

					int _weaponID = PublicHolder.Instance.GlobalData.weaponTemp_Default.id;
					int _weaponIndex = -1;
					if (int.TryParse(tab.Value[i][7], out _weaponIndex)
						&& PublicHolder.Instance.GlobalData.IsWeaponIDCorrect(_weaponIndex))
					{
						_weaponID = _weaponIndex;
					} //end if

					int _weaponSkinID = 0;
					if (int.TryParse(tab.Value[i][8], out _weaponSkinID) == false)
					{
						_weaponSkinID = 0;
					} //end if
					if (_weaponSkinID <= 0)
					{
						_weaponID = PublicHolder.Instance.GlobalData.weaponTemp_Default.id;
					} //end if
					DragonName _dragonName = DragonName.Nothing;
					int _dragonIndex = -1;
					if (int.TryParse(tab.Value[i][9], out _dragonIndex) == false)
					{
						_dragonIndex = 0;
					} //end if
					if (_dragonIndex >= 0 && _dragonIndex < PublicHolder.Instance.GlobalData.DragonKind - 1)
					{
						_dragonName = (DragonName)(_dragonIndex + 1);
					}
					else
					{
						_dragonName = DragonName.Nothing;
					} //end if
					byte _dragonSkinIndex = 0;
					if (byte.TryParse(tab.Value[i][10], out _dragonSkinIndex) == false)
					{
						_dragonSkinIndex = 0;
					} //end if
					if (_dragonSkinIndex <= 0)
					{
						_dragonName = DragonName.Nothing;
					} //end if
					else
					{
						_dragonSkinIndex--;
					} //end else if
					byte _title = 0;
					if (byte.TryParse(tab.Value[i][11], out _title) == false)
					{
						_title = 0;
					}
					// Level and VIP are in columns 14 and 15; column 13 is not read here.
					byte _level = 0;
					if (byte.TryParse(tab.Value[i][14], out _level) == false)
					{
						_level = 0;
					}
					byte _vipLevel = 0;
					if (byte.TryParse(tab.Value[i][15], out _vipLevel) == false)
					{
						_vipLevel = 0;
					}
					PublicHolder.Instance.GlobalData.AllCompetitions.AddCompetitionProperty
						(_userId, _userName, _continueWinTimes, _bestContinueWinTimes, _ninjaName, 
						_ninjaSkinIndex, _weaponID, _weaponSkinID, _fame, (TitleName)_title, _dragonName,
						_dragonSkinIndex, _level, _vipLevel);
				} //end for
				// Ranks are recomputed, then the rank view is rebuilt. The cooldown panel is shown
				// if the next competition has not opened yet.
				PublicHolder.Instance.GlobalData.AllCompetitions.ResetAllRank(false);
				InitialRankList();
				if (PublicHolder.Instance.GlobalData.NextOpenCompetitionTime > DateTime.Now)
				{
					TrRankBonusCD.gameObject.SetActive(true);
				}
			}
		}
		else
		{
			PublicHolder.Instance.GlobalData.Logger(" on get competition info fail", true);
		}
	}

	#region rank list
	/// <summary>
	/// The pool logo and name update even when the list is hidden. If it is hidden, the method
	/// stops there, so the new-rank, exam and gift steps below are skipped too.
	/// </summary>
	public void InitialRankList()
	{
		PSPoolLogo.DoAnim((int)PublicHolder.Instance.GlobalData.thePoolType);

		STPoolName.Text = PublicHolder.Instance.GlobalData.PoolName[
			(int)PublicHolder.Instance.GlobalData.thePoolType]
				+ PublicHolder.Instance.WordsInNinja.StrWordsInNinja[0];

		if (SLRankList.gameObject.activeInHierarchy == false)
		{
			return;
		}

		// While the competition is closed, the list is hidden; otherwise it is sorted, bound and
		// refreshed. In both cases an active black overlay fades to alpha 0 over 0.2 s and then
		// calls BlackATo0 on this object.
		if (PublicHolder.Instance.GlobalData.NextOpenCompetitionTime > DateTime.Now)
		{
			SLRankList.gameObject.SetActive(false);

			if (theBlack.activeInHierarchy == true)
			{
				iTween.Stop(theBlack);
				iTween.ColorTo(theBlack, iTween.Hash(
					"a", 0,
					"time", 0.2f,
					"oncomplete", "BlackATo0",
					"oncompletetarget", gameObject
					));
			}
		}
		else
		{
			PublicHolder.Instance.GlobalData.AllCompetitions.Sort(true, true);

			SLRankList.SetDataSource(
				PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition);

			SLRankList.ForceUpdate();

			if (theBlack.activeInHierarchy == true)
			{
				iTween.Stop(theBlack);
				iTween.ColorTo(theBlack, iTween.Hash(
					"a", 0,
					"time", 0.2f,
					"oncomplete", "BlackATo0",
					"oncompletetarget", gameObject
				));
			}
		}
		// Scrolls to the player's rank 0.1 s later, once the list has laid out.
		Invoke("ShowRankList", 0.1f);

		if (isShowNewRank)
		{
			isShowNewRank = false;
			// If reward rows exist and this is not a new week, the title menu may open and the
			// method returns, skipping the gift check. On a new week, buttons are blocked until
			// ShowNewRank runs 1 s later.
			if (PublicHolder.Instance.GlobalData.AllCompetitionsRewards.ListAllCompetition.Count > 0
				&& isWeekNewRank == false)
			{
				if (PublicHolder.Instance.GlobalData.isLevelUnlockExam)
				{
					csBtnManager.ClickOpenMenuTitle();
				}
				return;
			}
			else
			{
				if (isWeekNewRank)
				{
					csBtnManager.isBtnNotWork = true;
					Invoke("ShowNewRank", 1f);
					isWeekNewRank = false;
				}
			} //end else if
		} //end if
		if (PublicHolder.Instance.GlobalData.isLevelUnlockExam)
		{
			csBtnManager.ClickOpenMenuTitle();
		} //end if
		if (isSyncTimeGift)
		{
			ClickTimeLimitGift();
		} //end if
	}

	private void ShowRankList()
	{
		if (SLRankList.gameObject.activeInHierarchy == true)
		{
			SLRankList.ScrollTo(PublicHolder.Instance.GlobalData.iCurRank, false);
		}
	}
	
	public void InitLevelUnlockExam() {
		GameObject.Instantiate(ObjLevelUnlockExam);
	}
	
	private void ShowNewRank()
	{
		GameObject.Instantiate(ObjNewRankStart);
		csBtnManager.isBtnNotWork = false;
	}
	#endregion
	#endregion

	#region menu up btns event
	/// <summary>
	/// Ignored while buttons are blocked. The first call fetches friends from the server and sets
	/// hasInitFriendList, which EnableFriendList clears after 20 s; calls in that window just
	/// rebuild the view from the data already loaded.
	/// </summary>
	public void UpdateFriendList()
	{
		if (csBtnManager.isBtnNotWork)
		{
			return;
		}

		ShowMenuUpBtns(1);
		
		SLRankList.gameObject.SetActive(false);
		myRankGroupBtn.gameObject.SetActive(false);
		
		SLFriendsList.gameObject.SetActive(true);
		addFriendBtn.SetActive(true);

		if (hasInitFriendList == false)
		{
			hasInitFriendList = true;
			Invoke("EnableFriendList", 20f);
			GetFriendInfo();
		}
		else
		{
			InitialFriendRankView();
		}
		TrRankBonusCD.gameObject.SetActive(false);
	}
	
	private void EnableFriendList()
	{
		hasInitFriendList = false;
	}
	
	private void GetFriendInfo()
	{
		PublicHolder.Instance.GlobalData.GetFriendInfoFromServer();
	}
	
	/// <summary>
	/// Highlights one of the two top buttons. An index above 1 highlights button 0; for example,
	/// _idx 2 highlights button 0 and then hides both states of button 1. Active labels turn black
	/// and the others grey.
	/// </summary>
	private void ShowMenuUpBtns(int _idx)
	{
		int size = _idx;
		if (size > 1)
		{
			size = 0;
		}
		for (int i = 0;i < BtnEnables.Length;++i)
		{
			BtnEnables[i].localScale = Vector3.one * (i != size ? 0 : 1);

			BtnDisables[i].localScale = Vector3.one * (i == size ? 0 : 1);

			if (i == size)
			{
				STBtnStates[i].Scolor = Color.black;
			}
			else
			{
				STBtnStates[i].Scolor = new Color(0.72f, 0.72f, 0.72f, 1);
			}
		} //end for
		if (_idx == 2)
		{
			BtnEnables[1].localScale = Vector3.zero;
			BtnDisables[1].localScale = Vector3.zero;
		} //end if
	}

	//new weapon

	// Step numbers of CSWeaponGuide.ShowNewWeaponGuideWithStep: the dragon tip after menu 2 and the last step at the run's start.
	public enum NewWeaponGuideIndex
	{
		DragonDefenceAttack = 10,
		Ending = 12
	}

	/// <summary>
	/// Passes the step to the guide only if GenerateNewWeaponGuide has already created the guide
	/// object.
	/// </summary>
	public void ShowNewWeaponGuide(Transform _Trans, int _step)
	{
		if (theNewWeaponGuide != null)
		{
			theNewWeaponGuide.GetComponent<CSWeaponGuide>().
				ShowNewWeaponGuideWithStep(_Trans, _step);
		}
	}

	public void GenerateNewWeaponGuide()
	{
		if (PublicHolder.Instance.GlobalData.isNewWeaponGuide &&
			theNewWeaponGuide == null)
		{
			theNewWeaponGuide = (GameObject)Instantiate(ObjNewWeaponGuide);
		}
	}

	#region rank group btn event
	/// <summary>
	/// Returns at once while the rank bonus board is up. In the new-weapon guide, one reward object
	/// is reused and placed 50 units in front of the main camera. The finish object is created only
	/// once.
	/// </summary>
	public void UpdateRankCompetition()
	{
		if (isBonus)
		{
			return;
		}

		if (PublicHolder.Instance.GlobalData.isNewWeaponGuide)
		{
			if (theNewWeaponReward == null)
			{
				theNewWeaponReward = (GameObject)Instantiate(ObjNewWeaponReward);
			}
			theNewWeaponReward.transform.parent = Camera.main.transform;
			theNewWeaponReward.transform.localPosition = new Vector3(0, 0, 50);
		}
		else if (PublicHolder.Instance.GlobalData.isNewWeaponFinish && theNewWeaponFinish == null)
		{
			theNewWeaponFinish = (GameObject)Instantiate(ObjNewWeaponFinish);
			theNewWeaponFinish.transform.parent = Camera.main.transform;
			theNewWeaponFinish.transform.localPosition = new Vector3(0, 0, 50);
		}
		
		addFriendBtn.SetActive(false);
		SLFriendsList.gameObject.SetActive(false);
		
		myRankGroupBtn.SetActive(true);
		SLRankList.gameObject.SetActive(true);
		
		ShowMenuUpBtns(0);

		// While the competition is closed, only the cooldown panel shows. Otherwise an empty list
		// forces a server fetch, and a fetch is allowed again once EnableUpdateRankCompetition
		// clears the flag after 20 s.
		if (PublicHolder.Instance.GlobalData.NextOpenCompetitionTime > DateTime.Now)
		{
			TrRankBonusCD.gameObject.SetActive(true);
			TrRankNextBonus.gameObject.SetActive(false);
			SLRankList.gameObject.SetActive(false);
		}
		else
		{
			TrRankBonusCD.gameObject.SetActive(false);
			TrRankNextBonus.gameObject.SetActive(true);

			csBtnManager.isBtnNotWork = false;

			if (PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition.Count <= 0)
			{
				hasInitRankList = false;
			}

			if (hasInitRankList == false)
			{
				hasInitRankList = true;
				STFriend.renderer.enabled = true;
				GetRankListFromServer();

				Invoke("EnableUpdateRankCompetition", 20f);
			}
			else
			{
				InitialRankList();
			}
		}
	}
	
	private void EnableUpdateRankCompetition()
	{
		hasInitRankList = false;
	}
	#endregion
	#endregion
} //end class
