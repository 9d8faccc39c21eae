/*
 * Shows a friend's profile in a window fixed to the main camera. The profile comes from one of
 * three sources: a friend-list entry, a ranking entry, or a domain entry. The window also runs the
 * add-friend and delete-friend requests and polls a friend's continue cooldown. Each server
 * request first checks the connection with HeartBeat. If that fails, it waits for
 * NetStatusChangedEvent before sending. Each response handler unsubscribes itself and hides the
 * wait circle. The fields `cp` and `iFriendIndex` are set by ShowFriendWindow and read by the
 * later click and response handlers, so a window must be shown before its buttons are used.
 */
using UnityEngine;
using System.Collections.Generic;

using ClientProvider;
using GameProto;

public class CSFriendWindow : MonoBehaviour
{
	/// <summary>
	/// Local offset applied after the window is parented to the main camera in Start.
	/// </summary>
	public Vector3 vPosOnCamera;

	// Top Part
	public SpriteText STFriName,
		STFriendID;
	public CCNumericSprite STFriNinjaLv;

	// Weapon Part
	public CSReuseablePicture PSWeapon;
	public SpriteText STFriWepLv;

	// Button Part
	public Transform TrBtnDelFriend,
		TrBtnAddFriend;

	// Continue Button part
	public Transform TrNextContinueTime;
	public SpriteText STNextContineTime;
	/// <summary>
	/// True while a friend's continue cooldown is being counted down by Update; coolDownFP is the
	/// friend being polled.
	/// </summary>
	private bool isCoolDown = false;
	private CSGlobalData.FriendProperty coolDownFP = null;

	// Del Friend part
	public Transform TrDelFriend;
	public SpriteText STDelFriendDes;

	// Character Part
	public CCScrollList FriendCharList;
	public Transform[] CharListBtn,
		DragonListBtn;
	public Transform TrCharList,
		TrDragonList;

	// PvP Win
	public SpriteText PvPWin;

	// Dragon List
	public CSReuseablePicture[] PSDragonHeads,
		PSDragonNames;

	// Use for delete friend
	private int iFriendIndex = 0;
	/// <summary>
	/// Ranking entry chosen by the last rank-list ShowFriendWindow call; the add-friend flow and
	/// AddFriendSuccess read it.
	/// </summary>
	private CSGlobalData.CompetitionProperty cp;

	/// <summary>
	/// Reparents the window under the main camera so it stays at vPosOnCamera in camera space.
	/// </summary>
	void Start()
	{
		transform.parent = Camera.main.transform;
		transform.localPosition = vPosOnCamera;
	}

	/// <summary>
	/// Refreshes the cooldown text only every 30th frame rather than every frame. When
	/// GetCoolDownTime reports "CoolDown", it hides the timer and stops polling.
	/// </summary>
	void Update()
	{
		if (isCoolDown)
		{
			if (Time.frameCount % 30 == 0)
			{
				string remainTime = coolDownFP.GetCoolDownTime();
				if (remainTime == "CoolDown")
				{
					TrNextContinueTime.localScale = Vector3.zero;
					isCoolDown = false;
				}
				else
				{
					STNextContineTime.Text = remainTime;
				}
			}
		}
	}


	/// <summary>
	/// Fills the window from ListAllCompetition[_idx] when isRankList is true, or from
	/// ListAllFriend[_idx] otherwise. The timer is hidden first and is reshown only by the friend
	/// path.
	/// </summary>
	public void ShowFriendWindow(int _idx, bool isRankList = false)
	{
		var GD = PublicHolder.Instance.GlobalData;

		TrNextContinueTime.localScale = Vector3.zero;

		// In the ranking view there is no delete button. The add button appears only for another
		// player who is neither already a friend nor already requested (isClickAddFriend).
		if (isRankList)
		{
			TrBtnDelFriend.localScale = Vector3.zero;

			cp = PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition[_idx];
			// For the player's own entry, stored fields are overwritten with the current ninja,
			// dragon and weapon so the window shows live data. The level comes from the title
			// rather than from fame.
			if (cp.id == PublicHolder.Instance.GlobalData.myId)
			{
				cp.nickname = GD.myNickName;
				cp.dragon = GD.ninjaInUse.DragonName;
				cp.weaponID = GD.ninjaInUse.Weapon.weaponID;
				cp.SwordLevel = GD.ninjaInUse.Weapon.curLevel;
				cp.NinjaLevel = GD.ninjaInUse.NinjaLevel;

				TrBtnAddFriend.localScale = Vector3.zero;
				STFriNinjaLv.Text = PublicHolder.Instance.GlobalData.Title.CurrentLevelIndex.ToString();
			}
			else
			{
				var friend = PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend.Find(obj => obj.id == cp.id);
				if (cp.isClickAddFriend == false && friend == null)
				{
					TrBtnAddFriend.localScale = Vector3.one;
				}
				else
				{
					TrBtnAddFriend.localScale = Vector3.zero;
				}
                
				STFriNinjaLv.Text = PublicHolder.Instance.GlobalData.GetLevelByFame(cp.fame).ToString();
			}

			STFriName.Text = cp.nickname;
			STFriendID.Text = "ID:" + PublicHolder.Instance.GlobalData.Encrypt(cp.id).ToString();

			PSWeapon.DoAnim(cp.weaponPic);
			// Mathf.Max clamps a sword level of 0 to 1, so a ranking entry never displays level 0.
			STFriWepLv.Text = PublicHolder.Instance.WordsInNinja.StrWordsInFriendWindow[0] + Mathf.Max(1, cp.SwordLevel).ToString();

			int dark = (int)cp.dragon - 1;
			if (dark < 0 || dark >= PublicHolder.Instance.GlobalData.DragonKind - 1)
			{
				dark = 0;
			}
		}
		else
		{
			// The friend view never offers "add". The delete button is hidden for self, and also
			// for friends added by Invitation when the player's sn type is UC or UCBT. Every other
			// case shows it.
			var fp = PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[_idx];

			TrBtnAddFriend.localScale = Vector3.zero;
			if (fp.id == PublicHolder.Instance.GlobalData.myId)
			{
				TrBtnDelFriend.localScale = Vector3.zero;
				fp.nickname = GD.myNickName;
				fp.dragon = GD.ninjaInUse.DragonName;
				fp.weaponID = GD.ninjaInUse.Weapon.weaponID;
				fp.SwordLevel = GD.ninjaInUse.Weapon.curLevel;
				fp.NinjaLevel = GD.ninjaInUse.NinjaLevel;

				STFriNinjaLv.Text = PublicHolder.Instance.GlobalData.Title.CurrentLevelIndex.ToString();
			}
			else
			{
				byte mySnType = PublicHolder.Instance.GlobalData.mySnType;
				if ((mySnType != (byte)PublicHolder.SnType.UC && mySnType != (byte)PublicHolder.SnType.UCBT) ||
					fp.AddMethod != (int)CSGlobalData.FriendAddMethod.Invitation)
				{
					TrBtnDelFriend.localScale = Vector3.one;
					// iFriendIndex is recorded only when the delete button is shown, since the
					// delete flow is the only reader.
					iFriendIndex = _idx;
				}
				else
				{
					TrBtnDelFriend.localScale = Vector3.zero;
				}
                
				Debug.Log("myST:" + mySnType + " fp.AddMethod" + fp.AddMethod);
				STFriNinjaLv.Text = PublicHolder.Instance.GlobalData.GetLevelByFame(fp.fame).ToString();
			}

			MonoBehaviour.print(" idx is " + _idx + "friend sn type is " + fp.SnType);
			STFriName.Text = fp.nickname;
			STFriendID.Text = "ID:" + PublicHolder.Instance.GlobalData.Encrypt(fp.id).ToString();

			PSWeapon.DoAnim(fp.weaponPic);
			// Unlike the ranking and domain views, the sword level is shown unclamped here.
			STFriWepLv.Text = PublicHolder.Instance.WordsInNinja.StrWordsInFriendWindow[0] + fp.SwordLevel.ToString();

			int dark = (int)fp.dragon - 1;
			if (dark < 0 || dark >= PublicHolder.Instance.GlobalData.DragonKind - 1)
			{
				dark = 0;
			}

			// A friend who is not yet usable for continue starts the countdown that Update polls.
			if (fp.isCanBeUseForContinue == false && fp.id != PublicHolder.Instance.GlobalData.myId)
			{
				TrNextContinueTime.localScale = Vector3.one;
				isCoolDown = true;
				coolDownFP = fp;
			}
		}
	}

	/// <summary>
	/// Shows a domain entry with all action buttons and the timer hidden. It uses the same
	/// self-versus-other rules as ShowFriendWindow: self data is refreshed from the current ninja,
	/// and others' level comes from fame.
	/// </summary>
	public void ShowDomainInfo(CSGlobalData.DomainProperty _Domain)
	{
		TrBtnAddFriend.localScale = Vector3.zero;
		TrBtnDelFriend.localScale = Vector3.zero;
		TrNextContinueTime.localScale = Vector3.zero;
		TrBtnDelFriend.localScale = Vector3.zero;

		var GD = PublicHolder.Instance.GlobalData;
		
		if (_Domain.ID == PublicHolder.Instance.GlobalData.myId){	
				_Domain.Name = GD.myNickName;
				_Domain.Dragon = GD.ninjaInUse.DragonName;
				_Domain.weaponID = GD.ninjaInUse.Weapon.weaponID;
				_Domain.SwordLevel = GD.ninjaInUse.Weapon.curLevel;
				_Domain.NinjaLevel = GD.ninjaInUse.NinjaLevel; 
 
				
				STFriNinjaLv.Text = PublicHolder.Instance.GlobalData.Title.CurrentLevelIndex.ToString(); 
		}
		else
		{
	    STFriNinjaLv.Text = PublicHolder.Instance.GlobalData.GetLevelByFame(_Domain.Fame).ToString();

		}

		STFriName.Text = _Domain.Name;
		STFriendID.Text = "ID:" + PublicHolder.Instance.GlobalData.Encrypt(_Domain.ID).ToString();
		PSWeapon.DoAnim(_Domain.weaponPic);
		STFriWepLv.Text = PublicHolder.Instance.WordsInNinja.StrWordsInFriendWindow[0] + Mathf.Max(1, _Domain.SwordLevel).ToString();

			int dark = (int)_Domain.Dragon - 1;
			if (dark < 0 || dark >= PublicHolder.Instance.GlobalData.DragonKind - 1)
			{
				dark = 0;
			}
	}
		

	void ClickCloseFriend()
	{
		CSNinja.singleNinja.CloseFriendWindow();
	}

	/// <summary>
	/// Opens the delete confirmation, building its text as prefix string, friend nickname, suffix
	/// string. It relies on iFriendIndex set by ShowFriendWindow.
	/// </summary>
	void ClickShowDelFriend()
	{
		TrDelFriend.gameObject.SetActive(true);
		STDelFriendDes.Text = PublicHolder.Instance.WordsInNinja.StrWordsInFriendWindow[1] +
		                      PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[iFriendIndex].nickname +
		                      PublicHolder.Instance.WordsInNinja.StrWordsInFriendWindow[2];
	}

	/// <summary>
	/// If the heartbeat fails, it subscribes OnClickDelFriend to the network status event and
	/// restarts the server connection. Otherwise it proceeds immediately. The remove-then-add keeps
	/// at most one subscription.
	/// </summary>
	void ClickDelFriend()
	{
		if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
		{
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickDelFriend;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnClickDelFriend;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer(false);
		}
		else
		{
			OnClickDelFriend(true);
		}
	}

	/// <summary>
	/// Runs once per connection check: it unsubscribes itself, then sends DelFriend for the friend
	/// at iFriendIndex only if the connection succeeded.
	/// </summary>
	void OnClickDelFriend(bool isSuccess)
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickDelFriend;
		if (isSuccess)
		{
			PublicHolder.Instance.NetworkCallback.Callback_DelFriend_Event -= OnDeleteFriend;
			PublicHolder.Instance.NetworkCallback.Callback_DelFriend_Event += OnDeleteFriend;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.client.DelFriend(PublicHolder.Instance.GlobalData.myId,
			                                                  PublicHolder.Instance.GlobalData.AllFriends
			                                                  	.ListAllFriend[iFriendIndex].id, true);
		}
	}

	/// <summary>
	/// Same connection-check pattern as ClickDelFriend, leading to OnClickAddFriend.
	/// </summary>
	void ClickAddFriend()
	{
		if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
		{
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickAddFriend;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnClickAddFriend;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer(false);
		}
		else
		{
			OnClickAddFriend(true);
		}
	}

	/// <summary>
	/// Sends AddFriendWithID for the ranking entry `cp`, so it must follow a rank-list
	/// ShowFriendWindow.
	/// </summary>
	void OnClickAddFriend(bool isSuccess)
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickAddFriend;
		if (isSuccess)
		{
			PublicHolder.Instance.NetworkCallback.Callback_AddFriendWithID_Event -= OnAddFriendWithID;
			PublicHolder.Instance.NetworkCallback.Callback_AddFriendWithID_Event += OnAddFriendWithID;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.client.AddFriendWithID(PublicHolder.Instance.GlobalData.myId, cp.id, true);
		}
	}

	/// <summary>
	/// The server result code is in the first cell of the table. Codes 0 and -2 both count as
	/// success; any other integer goes to AddFriendFail. An unparseable cell is only logged and
	/// leaves isClickAddFriend unchanged.
	/// </summary>
	void OnAddFriendWithID(bool isSuccess, DataFormat.Table tab)
	{
		MonoBehaviour.print(" add friend success" + (tab != null ? tab.Value[0][0] : null));
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_AddFriendWithID_Event -= OnAddFriendWithID;
		if (isSuccess)
		{
			if (tab != null)
			{
				int iFailIndex = 0;
				if (!int.TryParse(tab.Value[0][0], out iFailIndex))
				{
					MonoBehaviour.print("Add friend error " + tab.Value[0][0]);
				}
				else
				{
					// Marks the entry as requested whether the add succeeded or failed, so
					// reopening the window hides the add button.
					cp.isClickAddFriend = true;
                   
					if (iFailIndex == 0 || iFailIndex == -2)
					{
						AddFriendSuccess();
					}
					else
					{
						AddFriendFail(iFailIndex);
					}
				}
			}
		}
	}

	/// <summary>
	/// Maps a failure code to a message, e.g. -5 gives StrWordsInAddFriend[3]. Codes not listed,
	/// such as -4, fall to StrWordsInAddFriend[5]. The message shows for 3 seconds.
	/// </summary>
	void AddFriendFail(int iFailIndex)
	{
		string result = string.Empty;
		switch (iFailIndex)
		{
			case -6:
				result = PublicHolder.Instance.WordsInNinja.StrWordsInAddFriend[0];
				break;
			case -1:
				result = PublicHolder.Instance.WordsInNinja.StrWordsInAddFriend[1];
				break;
			case -3:
				result = PublicHolder.Instance.WordsInNinja.StrWordsInAddFriend[2];
				break;
			case -5:
				result = PublicHolder.Instance.WordsInNinja.StrWordsInAddFriend[3];
				break;
			case -7:
				result = PublicHolder.Instance.WordsInNinja.StrWordsInAddFriend[4];
				break;
			default:
				result = PublicHolder.Instance.WordsInNinja.StrWordsInAddFriend[5];
				break;
		}

		CSReceiveRewardDialog.Instance.ShowReceivedWord(result, 3.0f);
	}

	void AddFriendSuccess()
	{
		CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInAddFriend[6] +
		                                                cp.nickname +
		                                                PublicHolder.Instance.WordsInNinja.StrWordsInAddFriend[7], 3.0f);
		TrBtnAddFriend.localScale = Vector3.zero;
	}

	/// <summary>
	/// On success it removes the friend at iFriendIndex locally and refreshes the list. The window
	/// closes whether or not the delete succeeded.
	/// </summary>
	void OnDeleteFriend(bool isSuccess, DataFormat.Table tab)
	{
		PublicHolder.Instance.NetworkCallback.Callback_DelFriend_Event -= OnDeleteFriend;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		if (isSuccess)
		{
			CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInFriendWindow[3],
			                                                2.0f);
			PublicHolder.Instance.GlobalData.AllFriends.DelFriend(iFriendIndex);
			CSNinja.singleNinja.UpdateFriendList();
		}
		ClickCloseFriend();
	}

	public void SetScrollList(List<CSGlobalData.FriendDetail> friendDetail)
	{
		FriendCharList.ClearAll();
		FriendCharList.SetDataSource(friendDetail);
	}

	/// <summary>
	/// Turns on one dragon head per entry, in list order. The animation tag is DragonIndex+1, with
	/// "_1" appended above level 10; for example, index 2 at level 12 gives "3_1".
	/// </summary>
	public void SetDragonInfo(List<ViewDragonInfoData> _DragonList)
	{
		if (_DragonList.Count > 0)
		{
			for (int i = 0; i < _DragonList.Count; ++i)
			{
				PSDragonHeads[i].gameObject.SetActive(true);

				string animationTag = (_DragonList[i].DragonIndex + 1).ToString();
				if (_DragonList[i].DragonLevel > 10)
				{
					animationTag += "_1";
				}
				PSDragonHeads[i].DoAnim(animationTag);
				PSDragonNames[i].DoAnim(animationTag);
			}
		}
	}

	public void SetPvPWin(int _PvPWin)
	{
		PvPWin.Text = _PvPWin.ToString();
	}

	/// <summary>
	/// Shows the character list and swaps the two tab-button states; ForceUpdate redraws the list
	/// now that it is visible.
	/// </summary>
	public void ClickRoleListBtn()
	{
		CharListBtn[0].localScale = Vector3.one;
		CharListBtn[1].localScale = Vector3.zero;
		DragonListBtn[0].localScale = Vector3.zero;
		DragonListBtn[1].localScale = Vector3.one;

		TrCharList.localScale = Vector3.one;
		TrDragonList.localScale = Vector3.zero;

		FriendCharList.ForceUpdate();
	}

	/// <summary>
	/// Mirror of ClickRoleListBtn for the dragon list; the character list is not refreshed.
	/// </summary>
	public void ClickDragonListBtn()
	{
		CharListBtn[0].localScale = Vector3.zero;
		CharListBtn[1].localScale = Vector3.one;
		DragonListBtn[0].localScale = Vector3.one;
		DragonListBtn[1].localScale = Vector3.zero;

		TrCharList.localScale = Vector3.zero;
		TrDragonList.localScale = Vector3.one;
	}

	void ClickCancelDelFriend()
	{
		TrDelFriend.gameObject.SetActive(false);
	}

	/// <summary>
	/// Detaches the delete-flow handlers so network events do not reach a destroyed window.
	/// </summary>
	void OnDestroy()
	{
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickDelFriend;
		PublicHolder.Instance.NetworkCallback.Callback_DelFriend_Event -= OnDeleteFriend;
	}
}
