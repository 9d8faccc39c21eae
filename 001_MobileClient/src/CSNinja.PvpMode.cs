/*
 * Computes max-HP bonuses from the ninja in use, applies real-time PVP hit damage, and reports a
 * finished PVP run to the server before applying the reply. A finished match runs
 * NinjaNewPvpComplete, then FinalPvpBoardShow. FinalPvpBoardShow continues straight away, or
 * through OnNetStatusChanged4PVP once the connection returns, into OnFinalPVPBoardShow. That
 * method gathers the run's counters and sends them with FinishGame5, and OnFinishGame5 handles the
 * reply. Each network handler is removed before it is added and removes itself when it runs, so
 * repeated runs never stack duplicate callbacks. NinjaNewPvpDie clears pvpBlood so HandleHp stops
 * draining blood. DestoryPVPEnd tears down the result panel that OnFinishGame5 creates.
 */
using System.Diagnostics;
using System;
using UnityEngine;
using SmoothMoves;
using Random = UnityEngine.Random;
using DataFormat;

public partial class CSNinja : MonoBehaviour
{
	#region 获取相关的属性值

	/// <summary>
	/// Bonus is a per-ninja base plus a per-level growth counted from level 1. For example, TieJia
	/// at level 10 gives 35 + 9 * 0.43 = 38.87. Any ninja not listed gets 0 at every level.
	/// </summary>
	private float CharLevelAddMaxHp()
	{
		float fCharLevelAddMaxHp = 0f;
		float fLvBase = 0f;											//每级的初始值
		float fLvAdd = 0f;											//每级的增长值
		switch (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName) {
		case NinjaName.AJMD:		fLvBase = 35f; fLvAdd = 0.4f; break;
		case NinjaName.XiaoHei:		fLvBase = 25f; fLvAdd = 0.4f; break;
		case NinjaName.TieJia:		fLvBase = 35f; fLvAdd = 0.43f;break;
		case NinjaName.XiaoShimei:	fLvBase = 40f; fLvAdd = 0.45f;break;
		case NinjaName.monkey:		fLvBase = 40f; fLvAdd = 0.45f;break;
		case NinjaName.Sigui:		fLvBase = 40f; fLvAdd = 0.48f;break;
		case NinjaName.Baifa:		fLvBase = 50f; fLvAdd = 0.50f;break;
		case NinjaName.Yaoji:		fLvBase = 45f; fLvAdd = 0.50f;break;
		case NinjaName.JueYing:		fLvBase = 50f; fLvAdd = 0.53f;break;
		default:                    fLvBase = 0f;  fLvAdd = 0f;   break;
		}
		// The byte level is promoted to int before subtracting 1, so level 0 gives base minus one
		// step rather than wrapping around.
		byte chNinjaLv = PublicHolder.Instance.GlobalData.ninjaInUse.NinjaLevel;								//获取忍者等级
		fCharLevelAddMaxHp = 0f;
		fCharLevelAddMaxHp = fLvBase + (chNinjaLv - 1) * fLvAdd;
		return fCharLevelAddMaxHp;
	}

	/// <summary>
	/// Title part: titles up to 4 give title * 2, and higher titles give title + 4. For example, 3
	/// gives 6, 4 gives 8, 5 gives 9 and 6 gives 10. The fame level adds 0.1 per level, so fame
	/// level 12 adds 1.2.
	/// </summary>
	private float LevelTitleAddMaxHp()
	{
		float fLevelTitleAddMaxHpFirst = 0f;
		int iLvName = (int)PublicHolder.Instance.GlobalData.Title.Title;										//获取称号
		if (iLvName <= 4) {
			fLevelTitleAddMaxHpFirst = iLvName * 2;
		} else if (iLvName > 4) {
			fLevelTitleAddMaxHpFirst = iLvName + 4;
		}
		float fLevelTitleAddMaxHp = 0f;
		uint uFame = PublicHolder.Instance.GlobalData.Title.Fame;												//获取名声 
		int btGetLevelByFame = PublicHolder.Instance.GlobalData.GetLevelByFame(uFame);
			fLevelTitleAddMaxHp = 0.1f * btGetLevelByFame; 
		float fLevelTitleAddMax = fLevelTitleAddMaxHpFirst + fLevelTitleAddMaxHp;
		return fLevelTitleAddMax;
	}

	/// <summary>
	/// Weapon level adds 0.1 per level and each star above the first adds 1. For example, level 20
	/// with 3 stars gives 2 + 2 = 4.
	/// </summary>
	private float WeaponAddMaxHp()
	{
		float fWeaponAddMaxHpFirst = 0f;
		fWeaponAddMaxHpFirst = (PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.curLevel) * 0.1f;			//武器的等级*0.1 
		float fWeaponAddMaxHpLast = 0f;
		fWeaponAddMaxHpLast = (PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.star) - 1;
		float fAddMaxHp = fWeaponAddMaxHpFirst + fWeaponAddMaxHpLast;
		return fAddMaxHp;
	}
	#endregion

	#region Real pvp mode client code

	/// <summary>
	/// Hit feedback (sound, animation, blood effect, attached attack effect, brief unattackable
	/// time) plays for every collider. Blood is only taken when the tag matches one of the two
	/// lists below.
	/// </summary>
	private void HandleHp(Collider collider)
	{
		CSAudioControl.singleAudio.PlayAu_BloodHit();//受到攻击-声音
		NinjaAnim.CrossFade("hitted");
		this.BloodShow();
		GameObject spideratc= (GameObject)GameObject.Instantiate(spiderAttack, myTrans.position, Quaternion.identity);
		spideratc.transform.parent = myTrans;
		
		// TieJia additionally turns nearby enemies into energy whenever it is hit.
		if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.TieJia)
		{
			this.EnemyTurnToEnergy(this.myTrans.position, 30, false);
		}
		this.NinjaUnattck(0.25f);
		// Tags are matched by case-sensitive substring. The first list is tested first, so a tag
		// matching both lists takes only the smaller hurtValueless. pvpBlood is null after death,
		// which turns damage off.
		if (collider.tag.Contains("spider") || collider.tag.Contains("ball") || collider.tag.Contains("bat")
			|| collider.tag.Contains("dart") || collider.tag.Contains("boomerang") || collider.tag.Contains("gear")
			|| collider.tag.Contains("dogred") )
		{
			if (this.pvpBlood != null)
			{
				this.pvpBlood.HandleBlood(this.hurtValueless);
			}
		}
		else if (collider.tag.Contains("bamboo") || collider.tag.Contains("saw") || collider.tag.Contains("shackle")
			|| collider.tag.Contains("bomb") || collider.tag.Contains("Fireart") || collider.tag.Contains("firepider")
			|| collider.tag.Contains("fireBoomerang") || collider.tag.Contains("fireGear") || collider.tag.Contains("magma")
			|| collider.tag.Contains("hammer") || collider.tag.Contains("dogblue") || collider.tag.Contains("blade")
			|| collider.tag.Contains("grandBam" ))
		{
			if (this.pvpBlood != null)
			{
				this.pvpBlood.HandleBlood(this.hurtValuemore);
			}
		}
	}

	/// <summary>
	/// Restores ninjaInUse to the ninja saved in iPreContinueNinja, so the report and any later
	/// stats use the original character rather than a continue character.
	/// </summary>
	public void FinalPvpBoardShow()
	{
		
		PublicHolder.Instance.GlobalData.ninjaInUse.HandleNinja((NinjaName)this.iPreContinueNinja);
		// When HeartBeat fails, the report is deferred: the wait circle shows and the status event
		// later resumes through OnNetStatusChanged4PVP. The handler is removed before being added
		// so it is registered once.
		if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
		{
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= new ClientProvider.ClientAssistant.OnConnectStatusChanged(this.OnNetStatusChanged4PVP);
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += new ClientProvider.ClientAssistant.OnConnectStatusChanged(this.OnNetStatusChanged4PVP);
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer(false);
		}
		else
		{
			this.OnNetStatusChanged4PVP(true);
		}
	}

	/// <summary>
	/// Always hides the wait circle. On failure it stays subscribed, so a later successful status
	/// change still reaches OnFinalPVPBoardShow.
	/// </summary>
	private void OnNetStatusChanged4PVP(bool isSuccess)
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		if (isSuccess)
		{
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= new ClientProvider.ClientAssistant.OnConnectStatusChanged(this.OnNetStatusChanged4PVP);
			OnFinalPVPBoardShow();
		}
	}

	/// <summary>
	/// Builds the final-run report and sends it with FinishGame5, registering OnFinishGame5 for the
	/// reply.
	/// </summary>
	private void OnFinalPVPBoardShow()
	{
		#region 终局数据
        CSGlobalData _globalData = PublicHolder.Instance.GlobalData;
        uint _distance = (uint)this.Score_Total;
        uint _coinTotal = (uint)this.CoinTotal;
        int per = PublicHolder.Instance.GlobalData.ActSystem.GetCoinAdd();

        // Activity bonus is a percentage and the cast truncates. For example, 150 coins with per
        // 20 gives 150 * 1.2 = 180.
        if (per > 0)
            _coinTotal = (uint)((float)_coinTotal * (1 + per *0.01f));


        uint _runTime = (uint)this.gameTime;
        uint _friendID = 0;
        uint _roomFriendID = 0;

        byte _flmode = 0;
        Curpn = PublicHolder.Instance.GlobalData.GetPerformByScore(_distance);
        int ContinueWeaponID = 0;
        int ContinueWeaponLevel = 0;
        // Looks up the friend whose character was used for a continue, from the networked list or
        // the local friend list. Out-of-range indexes, null entries and any exception all leave
        // the friend IDs and weapon values at 0.
        try
        {
            if (this.iContinueNum >= 1)
            {
                if (this.isNetFriend)
                {
                    if (this.iContinueIndex >= 0 && this.iContinueIndex < PublicHolder.Instance.GlobalData.ListOfContinueNinja.Count)
                    {
                        CSGlobalData.ContinueNinjaProperty friend = PublicHolder.Instance.GlobalData.ListOfContinueNinja[this.iContinueIndex];
                        if (friend != null)
                        {
                            _roomFriendID = friend.Id;
                            ContinueWeaponID = friend.weaponID;
                            ContinueWeaponLevel = friend.SwordLv;
                        }
                    }
                }
                else
                {
                    if (this.iContinueIndex >= 0 && this.iContinueIndex < PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend.Count)
                    {
                        CSGlobalData.FriendProperty friend = PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[this.iContinueIndex];
                        if (friend != null)
                        {
                            _friendID = friend.id;
                            ContinueWeaponID = friend.weaponID;
                            ContinueWeaponLevel = friend.SwordLevel;
                        }
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            PublicHolder.Instance.GlobalData.Logger(" exception on final score board show :" + e.Message);
        }

        // Continue mode code: 0 for no continue, the continue count for local friends, 4 plus the
        // count for net friends, plus 9 if the continue was paid. For example, 2 paid net
        // continues give 4 + 2 + 9 = 15.
        if (this.iContinueNum == 0)
        {
            _flmode = 0;    //none continute
        }
        else
        {
            if (!this.isNetFriend)
            {
                _flmode = (byte)this.iContinueNum;      //local continue
            }
            else
            {                            
                _flmode = (byte)(4 + this.iContinueNum);    //net continue
            }
            if (this.isClickMoneyContinue)
            {
                _flmode += 9;
            }
        }

        #region Daily mission
		
		_globalData.CurrentDailyMission.AddCurAmount(DMType.Distance, (uint)this.flDistance);
		
		_globalData.CurrentDailyMission.AddCurAmount(DMType.Score, (uint)_distance);
		
		_globalData.CurrentDailyMission.AddCurAmount(DMType.Coin, _coinTotal);
		
		// Each reported run counts as one death for the daily mission.
		_globalData.CurrentDailyMission.AddCurAmount(DMType.DeathTime, 1);
		
		_globalData.CurrentDailyMission.UpdateCurrent();

        #endregion

        // RunDistance holds the cumulative distance at the end of each segment, indexed by
        // continue count. Each segment length below is the difference of neighbours; for example
        // {0, 500, 1200} gives 500 then 700.
        RunDistance[this.iContinueNum] = (int)this.flDistance;

        uint dmReportAmount = PublicHolder.Instance.GlobalData.SingleDailyAmout[(int)PublicHolder.Instance.GlobalData.CurrentDailyMission.Type];
        UnityEngine.Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx：" + dmReportAmount);
        uint RunDistance0;
        // A negative ControlID marks an unused segment slot, which is reported as zeros.
        if (this.ControlID[0] >= 0)
            RunDistance0 = (uint)(this.RunDistance[1] - this.RunDistance[0]);
        else
            RunDistance0 = 0;

        ContinueNinjaInfo CNinfo0;
        if (this.ControlID[1] >= 0) { CNinfo0 = new ContinueNinjaInfo((uint)(this.RunDistance[2] - this.RunDistance[1]), (byte)this.ControlID[1], (byte)_globalData.NinjaList[this.ControlID[1]].Level, (byte)_globalData.NinjaList[this.ControlID[1]].Weapon.weaponID, (byte)_globalData.NinjaList[this.ControlID[1]].Weapon.curLevel); }
        else { CNinfo0 = new ContinueNinjaInfo(0, 0, 0, 0, 0); }

        ContinueNinjaInfo CNinfo1;
        if (this.ControlID[2] >= 0) { CNinfo1 = new ContinueNinjaInfo((uint)(this.RunDistance[3] - this.RunDistance[2]), (byte)this.ControlID[2], (byte)_globalData.NinjaList[this.ControlID[2]].Level, (byte)_globalData.NinjaList[this.ControlID[2]].Weapon.weaponID, (byte)_globalData.NinjaList[this.ControlID[2]].Weapon.curLevel); }
        else { CNinfo1 = new ContinueNinjaInfo(0, 0, 0, 0, 0); }

        ContinueNinjaInfo CNinfo2;
        if (this.ControlID[3] >= 0) { CNinfo2 = new ContinueNinjaInfo((uint)(this.RunDistance[4] - this.RunDistance[3]), (byte)this.ControlID[3], (byte)_globalData.NinjaList[this.ControlID[3]].Level, (byte)_globalData.NinjaList[this.ControlID[3]].Weapon.weaponID, (byte)_globalData.NinjaList[this.ControlID[3]].Weapon.curLevel); }
        else { CNinfo2 = new ContinueNinjaInfo(0, 0, 0, 0, 0); }
        #endregion		

        PublicHolder.Instance.NetworkCallback.Callback_FinishGame5_Event -= new CSNetWorkCallBack.CallbackDelegate(this.OnFinishGame5);
        PublicHolder.Instance.NetworkCallback.Callback_FinishGame5_Event += new CSNetWorkCallBack.CallbackDelegate(this.OnFinishGame5);

        // Pending outgoing packages are cleared, and the wait circle stays up until OnFinishGame5
        // hides it.
        _globalData.client.ClearAllSendPackages();
        CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
        PublicHolder.Instance.GlobalData.Logger("R        _swWaterTime  " + (int)itemTime[18], true);
        PublicHolder.Instance.GlobalData.Logger("R       WaterTime " + (int)itemTime[6], true);
        PublicHolder.Instance.GlobalData.Logger("R       Bingjian " + itemTime[8], true);

        #region Real PVP
        
		
        int tempPlayMode = (int)PublicHolder.Instance.GlobalData.playGameMode;
        
        int rID = CSBtnManager.singleBtnManager.realTimePVPController.roomID;
        
		// Remaining PVP time is read after NinjaNewPvpComplete has called Finsh, truncated to
		// whole units.
		int remain = (int)PvpManagerInGame.Instance.RunningTime;
		// Arguments are positional. Item slots are not in index order (1, 0, 4, 3, 2, 5, 7 to 17,
		// later 18, then 6), and buy and get amounts are likewise reordered, so keep each value
		// aligned with its parameter when editing.
		_globalData.client.FinishGame5
			(
				_globalData.myId,
				_globalData.DeviceInfo,
				_globalData.GameToken,
				dmReportAmount,
				_distance,
				_coinTotal,
				(uint)this.flDistance,
				_runTime,
				(byte)this.Curpn,
				(byte)_globalData.iFanTuanIndex,
				(byte)_globalData.iWeaponIndex,
				itemAmount[1],
				itemAmount[0],
				(int)itemTime[0],
				itemAmount[4],
				(int)itemTime[4],
				itemAmount[3],
				(int)itemTime[3],
				itemAmount[2],
				(int)itemTime[2],
				itemAmount[5],
				(int)itemTime[5],
				itemAmount[7],
				(int)itemTime[7],
				itemAmount[8],
				(int)itemTime[8],
				itemAmount[9],
				(int)itemTime[9],
				itemAmount[10],
				(int)itemTime[10],
				itemAmount[11],
				(int)itemTime[11],
				itemAmount[12],
				(int)itemTime[12],
				itemAmount[13],
				(int)itemTime[13],
				itemAmount[14],
				(int)itemTime[14],
				itemAmount[15],
				(int)itemTime[15],
				itemAmount[16],
				(int)itemTime[16],
				itemAmount[17],
				(int)itemTime[17],
				buyAmount[1],   
				buyAmount[0],
				buyAmount[4],
				buyAmount[3],
				buyAmount[2],
				getAmount[1],
				getAmount[4],
				getAmount[3],
				getAmount[2],
				getAmount[5],
				this.iUpgradeToolTag2,
				(this.iUpgradeToolTag1 == 1 ? (byte)1 : (byte)0),	//'0' or '1'
				(uint)this.PauseCount,
				(uint)this.PauseTime,
				
                (uint)this.TotalJumpCount,
				(uint)this.TotalRollDownCount,
				(byte)_globalData.SingleDailyAmout[6],
				(uint)this.TotalFlyTime,

				_flmode,

				this.isNetFriend ? _roomFriendID : _friendID,
				RunDistance0,
				CNinfo0.NinjaID,
				CNinfo0.NInjaLv,
				CNinfo0.NinjaSword,
				CNinfo0.NinjaSwordLv,
				CNinfo0.Distance,
				CNinfo1.NinjaID,
				CNinfo1.NInjaLv,
				CNinfo1.NinjaSword,
				CNinfo1.NinjaSwordLv,
				CNinfo1.Distance,
				CNinfo2.NinjaID,
				CNinfo2.NInjaLv,
				CNinfo2.NinjaSword,
				CNinfo2.NinjaSwordLv,
				CNinfo2.Distance,
				(byte)tempPlayMode,
				(uint)this.Score_Base,
				(uint)this.CoinNum,
				(uint)_globalData.SingleDailyAmout[3],
				(uint)this.KillEnemy,
				(uint)this.KillEnemyScore,
				(uint)this.Obstacle,
				(uint)this.ObstacleScore,
				(uint)this.CoinScore,
				(uint)this.CoinCount,
				(uint)this.CoinTotalNum,
				itemAmount[18],
				(int)itemTime[18],
				rID,
				DeathKind[0],
				DeathKind[1],
				DeathKind[2],
				DeathKind[3],
				DeathKind[4],
				DeathKind[5],
				(uint)this.iClearScreenNum,
				(uint)this.iInjuredNum,
				itemAmount[6],
				(int)itemTime[6],

				buyAmount[6],
				getAmount[6],
				(uint)_globalData.ninjaInUse.Weapon.weaponID,
				(uint)_globalData.ninjaInUse.Weapon.curLevel,
				(uint)ContinueWeaponID,
				(uint)ContinueWeaponLevel,
				(uint)this.specialtreasureType,
				(uint)this.specialtreasureNum,
				true,
				remain
			);
        #endregion
    }

	/// <summary>
	/// Runs once per request because it unsubscribes itself. A reply counts as valid only when it
	/// succeeded and has at least one row. Otherwise the player gets message 17 and returns to the
	/// menu.
	/// </summary>
	private void OnFinishGame5(bool isSuccess, DataFormat.Table tab)
	{
		PublicHolder.Instance.GlobalData.Logger(" on finsh game 5 " + isSuccess.ToString() + (tab != null ? tab.ToString() : "null"));
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_FinishGame5_Event -= new CSNetWorkCallBack.CallbackDelegate(this.OnFinishGame5);
		uint _distance = (uint)this.Score_Total;
		if (isSuccess && tab != null && tab.Value.Count > 0)
		{
			// The result panel is loaded once and reused until DestoryPVPEnd destroys it.
			// Parenting with worldPositionStays false keeps its prefab layout relative to the
			// camera.
			if (this.ninjaPvpEnd == null)
			{
				UnityEngine.Object resourceObj = Resources.Load("RealPvp/NinjaPvpEnd", typeof(GameObject));
				this.ninjaPvpEnd = (UnityEngine.Object.Instantiate(resourceObj) as GameObject);
			}
			this.ninjaPvpEnd.transform.SetParent(UnityEngine.Camera.main.transform, false);

			int res = 0;
			// Cell 0 of row 0 is the result code. An unparsable code becomes -10, which matches no
			// case, so only the panel is shown.
			if (!int.TryParse(tab.Value[0][0], out res))
			{
				res = -10;
			}

			uint best = 0, fame = 0;
			byte lvname = 0;
			CSGlobalData global = PublicHolder.Instance.GlobalData;
			// Codes 0, 1 and -3 apply the server data, and code 1 also shows reward message 16.
			// Any other code leaves local data unchanged.
			switch (res)
			{
				case 0:
				case 1:
				case -3:

					if (res == 1)
					{
						CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinja[16], 2);
					}

					if (!uint.TryParse(tab.Value[0][1], out best))
					{
						best = 0;
					}
					// The new-best flag compares this run's score with the stored best before the
					// server's best (column 1) replaces it.
					if (_distance > global.myBestScore)
					{
						this.isBestScore = true;
					}
					global.myBestScore = (uint)Mathf.Max(global.myBestScore, best);
					// Columns 3 and 2 are passed to the bank in that order. Fame and title come
					// from columns 6 and 7, each falling back to 0 when unparsable.
					global.Bank.Reset(tab.Value[0][3], tab.Value[0][2], true);

					if (!uint.TryParse(tab.Value[0][6], out fame))
					{
						fame = 0;
					}

					if (!byte.TryParse(tab.Value[0][7], out lvname))
					{
						lvname = 0;
					}

					PublicHolder.Instance.GlobalData.Title.CoverTitleSystem(fame, lvname);
					// Daily mission state is taken from columns 8 to 18 of the reply, so the flag
					// is cleared to skip a separate load from the server.
					PublicHolder.Instance.GlobalData.isNeedLoadDailyMissionFromServer = false;
					PublicHolder.Instance.GlobalData.CurrentDailyMission.ResetMissionDataFromServer(
						tab.Value[0][8], tab.Value[0][9], tab.Value[0][10],
						tab.Value[0][11], tab.Value[0][12], tab.Value[0][13],
						tab.Value[0][14], tab.Value[0][15], tab.Value[0][16],
						tab.Value[0][17], tab.Value[0][18]
					);

					PublicHolder.Instance.GlobalData.MsgSystem.AddAmount(4, (uint)this.flDistance);
					PublicHolder.Instance.GlobalData.MsgSystem.AddAmount(7, (uint)this.flDistance);
					break;
			}
		}
		else
		{
			PublicHolder.Instance.GlobalData.Logger(" check data efficient fail>>>>>>>>>>>>>>>");
			CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinja[17], 5);
			this.csBtnManager.ClickResumeSceneToMenu();
		}
	}

	/// <summary>
	/// Destroys the result panel and clears the reference so the next reply loads a new one. It
	/// also hides the TrLines that NinjaNewPvpComplete shows.
	/// </summary>
	public void DestoryPVPEnd()
	{
		Destroy(this.ninjaPvpEnd);
		this.ninjaPvpEnd = null;
		for (int i = 0; i < this.TrLines.Length; i++)
		{
			this.TrLines[i].gameObject.SetActive(false);
		}
	}


    #region Pvp

    private void NinjaNewPvpDie()
	{
		// Clearing pvpBlood makes HandleHp skip blood loss for hits after death.
		this.pvpBlood = null;
		UnityEngine.Debug.Log("NinjaDie!!!");
		PvpLineChase lineChase = this.TrLineChasePoint.GetComponent<PvpLineChase>();
		lineChase.Reset();
		// Feign death only records the death kind; the ninja keeps its state. The real death path
		// turns physics on so the body falls, clears the movement and line-chase flags, and plays
		// the death head animation.
		if (this.isFeignDeath())
		{
			this.iDeathKind = 5;
		}
		else
		{
			this.isDying = true;
			this.gameObject.rigidbody.isKinematic = false;
			this.gameObject.rigidbody.useGravity = true;
			this.isLineReachNinjaFoot = false;
			this.isLineToNotSeenPos = false;
			this.isLineStateChasing = false;
			this.isDown = false;
			this.isFly = false;
			this.isJump = false;
			this.PlayNinjaHeadAnim(2, 0.5f);
			this.isLineFallOver = true;

			if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.monkey)
			{
				HideCloud();
			}

			this.iDeathKind = 5;
		}
	}

	/// <summary>
	/// Scene resume and PvpManagerInGame.Finsh run before FinalPvpBoardShow, which may send the
	/// report at once and read RunningTime.
	/// </summary>
	private void NinjaNewPvpComplete()
	{
		PublicHolder.Instance.GlobalData.IsMoveScene = true;
		this.csBtnManager.ResumeSceneRealPvp();	
		PvpManagerInGame.Instance.Finsh();
		this.FinalPvpBoardShow();
		PublicHolder.Instance.GlobalData.isUICameraMove = true;
		for (int i = 0; i < TrLines.Length; i++)
		{
			this.TrLines[i].gameObject.SetActive(true);
		}
	}

	#endregion

	/// <summary>
	/// One continue segment's distance, ninja, level, sword and sword level. All-zero instances
	/// stand for unused slots.
	/// </summary>
	public class ContinueNinjaInfo
	{
		public uint Distance;
		public byte NinjaID;
		public byte NInjaLv;
		public byte NinjaSword;
		public byte NinjaSwordLv;
		public ContinueNinjaInfo(uint _distance, byte _ninjaIndex, byte _ninjaLv, byte _swordIndex, byte _swordLv)
		{
			Distance = _distance;
			NinjaID = _ninjaIndex;
			NInjaLv = _ninjaLv;
			NinjaSword = _swordIndex;
			NinjaSwordLv = _swordLv;
		}
	}
	#endregion
}
