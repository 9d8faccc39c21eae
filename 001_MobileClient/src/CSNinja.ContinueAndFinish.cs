/*
 * Handles what follows the ninja's death: choosing a character to continue with, paying for it,
 * reviving, giving up, clearing the scene and reporting the finished run to the server.
 * ContinueCharacter checks and charges coins or jades and then calls ContinueGame, which resets
 * physics, flags and camera and schedules NinjaShowAfterDie half a second later; that method
 * records per-continue distance and ninja, advances iContinueNum and grants revive buffs.
 * FinalScoreBoardShow waits for the network in Amuse or Battle mode before OnFinalScoreBoardShow
 * sends FinishGame4, and OnFinishGame applies the reply table. iContinueNum, iContinueIndex,
 * isNetFriend, RunDistance and ControlID are written during continues and read back when the final
 * report is built.
 */
using UnityEngine;
using System;
using DataFormat;
using ClientProvider;
public partial class CSNinja : MonoBehaviour
{
	/// <summary>
	/// 在游戏结束时点击继续
	/// </summary>
	public void ContinueCharacter(int iChar)
    {
        // iContinueNum is incremented only in NinjaShowAfterDie, so zero means no continue has
        // happened yet this run; the first continue picks a friend, later ones pick one of the
        // player's own characters and pay in jades.
        if (iContinueNum == 0)
        {

            // One index covers two lists: values below listOfContinueNinja.Count pick a local
            // friend, larger values pick from GlobalData.ListOfContinueNinja after subtracting
            // that count. For example, with Count 3, iChar 4 selects network entry 1.
            if (iChar < listOfContinueNinja.Count)
            {
                // listOfContinueNinja maps the button index to a position in
                // AllFriends.ListAllFriend; iContinueIndex and isNetFriend are read back by
                // OnFinalScoreBoardShow to name the helper in the report.
                iContinueIndex = listOfContinueNinja[iChar];
                isNetFriend = false;
                CSGlobalData.FriendProperty mfriend = PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[iContinueIndex];


                // The friend's ninja, level, weapon, sword level and skin become the active ninja;
                // the dragon enum value is iDragonIndex + 1, with level 0.
                PublicHolder.Instance.GlobalData.ninjaInUse.HandleNinja(new CSGlobalData.NinjaProperty(mfriend.ninja, mfriend.NinjaLevel, mfriend.weaponID, mfriend.SwordLevel, mfriend.SkinIndex), new CSGlobalData.DragonProperty((DragonName)(iDragonIndex + 1), 0));

                // Appearance is refreshed from ninjaInUse after HandleNinja, so the model matches
                // the ninja just applied.
                ChangeNinjaOutLook((int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName, true, PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex, false);

                ContinueGame();
                // The local-friend branch charges nothing here; it only stamps the friend's
                // RecoveryTime with the device's local time after the continue has started.
                mfriend.RecoveryTime = System.DateTime.Now;


            }
            else
            {
                // A network friend needs at least 100 coins to proceed, but the coins are deducted
                // only in Amuse mode; in other modes the balance check still gates the continue.
                if (PublicHolder.Instance.GlobalData.Bank.Coins >= 100)
                {
                    // 继续网络好友－> （开始的继续位置的角色）
                    iContinueIndex = iChar - listOfContinueNinja.Count;
                    isNetFriend = true;

                    // Uses the same offset as iContinueIndex, so the entry read here is the one
                    // the final report looks up again.
                    CSGlobalData.ContinueNinjaProperty mfriend = PublicHolder.Instance.GlobalData.ListOfContinueNinja[iChar - listOfContinueNinja.Count];

                    if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Amuse)
                    {
                        PublicHolder.Instance.GlobalData.Bank.UseCoin2(100, "9");
                    }
                    PublicHolder.Instance.GlobalData.ninjaInUse.HandleNinja(new CSGlobalData.NinjaProperty(mfriend.Ninja, mfriend.NinjaLv, mfriend.weaponID, mfriend.SwordLv, mfriend.SkinIndex), new CSGlobalData.DragonProperty((DragonName)(iDragonIndex + 1), 0));
                    ChangeNinjaOutLook((int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName, true, PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex, false);

                    ContinueGame();

                }
                else
                {
                    // Not enough coins: the chosen index is kept in global data, the buy dialog
                    // opens (argument 1 here, 0 in the jade branch), and isContinueForCoin records
                    // that the continue is waiting on a purchase.
                    PublicHolder.Instance.GlobalData.iContinueNinja = iChar;
                    csBtnManager.ShowBuyCoin(1);

                    isContinueForCoin = true;
                    return;
                }

            }
        }
        else
        {
            // Every later continue is priced by GetContinuePrice and paid in jades; as with coins,
            // the deduction happens only in Amuse mode.
            ulong curCost = GetContinuePrice();

            if (PublicHolder.Instance.GlobalData.Bank.Jades >= curCost)
            {
                // listOfOurCharacter holds ninja enum values; the entry is read before the list is
                // modified.
                int otherNinja = listOfOurCharacter[iChar];
                //消费点券
                if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Amuse)
                {
                    PublicHolder.Instance.GlobalData.Bank.UseJade2(curCost, "6");
                }

                PublicHolder.Instance.GlobalData.ninjaInUse.HandleNinja((NinjaName)otherNinja);
                ChangeNinjaOutLook((int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName, true, PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex, false);

                ContinueGame();


                // The used character is removed after ContinueGame, so it cannot be picked in a
                // later continue; entries after iChar shift down by one, so button indices must be
                // rebuilt from the list.
                listOfOurCharacter.RemoveAt(iChar);
            }
            else
            {
                PublicHolder.Instance.GlobalData.iContinueNinja = iChar;
                // Argument 0 opens the jade purchase, in contrast to 1 for coins above.
                csBtnManager.ShowBuyCoin(0);

                isContinueForCoin = true;
            }
        }
    }
    /// <summary>
    /// Revives with whatever ninjaInUse already holds; no selection or payment happens in this
    /// method.
    /// </summary>
    public void MoneyContinueCharacter()
    {
        ChangeNinjaOutLook((int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName, true, PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex, false);
        ContinueGame();
    }


	/// <summary>
	/// continue the game when die !!!
	/// </summary>
	public void ContinueGame()
    {
        // Cancels a pending ContinueBtnShow so the continue button cannot reappear after the
        // revive.
        CancelInvoke("ContinueBtnShow");

        NinjaUnattck(2, false);

        // The revive sound is skipped only in Tutorial mode when the run is not a title exam.
        if (PublicHolder.Instance.GlobalData.theGameMode != GameMode.Tutorial || PublicHolder.Instance.GlobalData.isTitleExam)
        {
            CSAudioControl.singleAudio.PlayAu_ContinueGame();
        }

		// Kinematic with no gravity, the body stays where it is placed below (y = 200) until
		// NinjaShowAfterDie lets it fall.
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
        
        //Destroy Continue Board!!!!!
        if (theContinueBoard != null)
         {
             Destroy(theContinueBoard);
         }
        // Clears the continue-pause and purchase flags and the line-chasing state so the chaser
        // starts over from a position out of view.
        isContinuePause = false;
        isContinueForCoin = false;
        PublicHolder.Instance.GlobalData.isLineChasing = false;
		isLineStateChasing = false;
		isLineReachNinjaFoot = false;
		isLineFallOver = false;
		isLineToNotSeenPos = true;


        isDying = false;
        isDisableNinjaAction = true;
		// Re-parents to the camera's parent, undoing CountDownGameOver's parenting to the camera
		// itself, and straightens rotation.
		myTrans.parent = Camera.mainCamera.transform.parent;
		myTrans.localEulerAngles = Vector3.zero;
        isNinjaShowAfterDie = true;
        // Lifts the ninja to y = 200 at the same x and z = 0, where it waits for the delayed drop.
        myTrans.position = new Vector3(myTrans.position.x, 200, 0);

        // NinjaShowAfterDie runs after 0.5 seconds of game time; timeScale is set to 1 later in
        // this method, in the same frame, so that is half a real second.
        Invoke("NinjaShowAfterDie", 0.5f);

		NinjaAnim.animation.Play("fall");
		
        if (theBlack.activeSelf)
        {
            // If the black overlay is showing, it fades to alpha 0 over 0.1 seconds and then calls
            // BlackATo0 on this object.
            iTween.ColorTo(theBlack, iTween.Hash("a", 0, "time", 0.1f, "oncomplete", "BlackATo0", "oncompletetarget", gameObject));
        }

        // Restores normal time and the camera script, both needed before play resumes.
        Time.timeScale = 1;
        flmoveFactor = 2;
        csCamera.enabled = true;
        if (TrBambooInsideNinja != null)
        {
            Destroy(TrBambooInsideNinja.gameObject);
        }
        // Restores the global move rate from flPreMoveRate.
        PublicHolder.Instance.GlobalData.flmoveRate = flPreMoveRate;
        if (isBambooDie)
        {
            // A bamboo or blade death leaves a white smoke puff at the revive position; each flag
            // is cleared so the puff appears once.
            GameObject obj = Instantiate(ObjSmokeWhite, myTrans.position, Quaternion.identity) as GameObject;
            isBambooDie = false;
        }
        if (isBladeDie)
        {
            GameObject obj = Instantiate(ObjSmokeWhite, myTrans.position, Quaternion.identity) as GameObject;
            isBladeDie = false;
        }

        CSAudioControl.singleAudio.PlayBGWhenContinue();

        isUnUsingDragon = true;
	}

	private void NinjaShowAfterDie()
	{
		// Stores the distance at the moment of revival in the slot of the current continue count,
		// before incrementing. Example: death at 500 gives RunDistance[0] = 500 and iContinueNum
		// 1; a second death at 900 gives RunDistance[1] = 900; the final distance 1200 is written
		// by OnFinalScoreBoardShow to RunDistance[2].
		RunDistance[iContinueNum] = (int)flDistance;

        iContinueNum++;
        
        #region 每日任务 使用对象 续命次数
        // Each revive adds one to the continue-count daily mission.
        PublicHolder.Instance.GlobalData.CurrentDailyMission.AddCurAmount(DMType.UseContinueCount, 1);
        #endregion
        SetWeaponIndexToDefault();
        ShowSkillLogoAndScore(false);

        NinjaDataInGame();

        // ControlID[k] records the ninja used for continue k+1; only the first six continues are
        // recorded, and OnFinalScoreBoardShow reads the first four.
        if (iContinueNum >= 1 && iContinueNum <= 6)
        {
            ControlID[iContinueNum - 1] = (byte)(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName);
        }

        ClearScreen(false, false);
        Shader.SetGlobalFloat("_NotColor_GreyFactor", -1);
        CircleChangeToColor();
        EnableTrailRender();
        // Resets the jump count and motion flags so the revived ninja starts in the falling state,
        // not flying or rotating.
        jumpCount.Value = 0;
        isDisableNinjaAction = true;
        isBambooDie = false;
        PublicHolder.Instance.GlobalData.isLineChasing = false;
        isDown = true;
        isFly = false;
        isDying = false;
        isRotate = false;
        myTrans.position = new Vector3(myTrans.position.x, myTrans.position.y, 0);

        PlayNinjaHeadAnim(0, 0.5f);

        // Marks that a money continue was used; OnFinalScoreBoardShow adds 9 to UserType when this
        // is set.
        if (isMoneyContinueNinja)
        {
            isClickMoneyContinue = true;
        }
        //titile buff
        NinjaSkillType curSkillLevel;

        // Revive buffs are skipped only in Tutorial mode when the run is not a title exam and the
        // tutorial check returns true.
        if (PublicHolder.Instance.GlobalData.theGameMode != GameMode.Tutorial || PublicHolder.Instance.GlobalData.isTitleExam || !PublicHolder.Instance.GlobalData.Tutorial.CheckIfTutorial())
        {
            // The higher title threshold is tested first. At LevelC or above, or on a money
            // continue, a thunder shield lasts 10 seconds for a money continue and 8 otherwise; at
            // LevelD it lasts 5 seconds; below both, WuMingDao is granted with a 4-second unattack
            // warning.
            if (PublicHolder.Instance.GlobalData.Title.Title >= TitleName.LevelC || isMoneyContinueNinja)
            {
                AddGetAmount(DictionarySkillTime.Thunder);
                AddSkillAmount(DictionarySkillTime.Thunder);
                if (isMoneyContinueNinja)
                {
                    CheckProtectShieldLv(DictionarySkillTime.Thunder, 10f, false, false);      //10秒
                }
                else
                {
                    CheckProtectShieldLv(DictionarySkillTime.Thunder, 8f, false, false);      //8秒
                }
            }
            else if (PublicHolder.Instance.GlobalData.Title.Title >= TitleName.LevelD)
            {
                AddGetAmount(DictionarySkillTime.Thunder);
                AddSkillAmount(DictionarySkillTime.Thunder);
                CheckProtectShieldLv(DictionarySkillTime.Thunder, 5f, false, false);      //5秒
            }
            else
            {
                AddSkillAmount(DictionarySkillTime.WuMingDao);
                StartUnattackWarning(4f);             //4秒
            }

            //续命之后 斯瑰技能在删除砖块之后会形成一个橙色的火柱 

            if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.Sigui)
            {
                // Sigui with skill level index 1 or higher also starts the fire skill on revive.
                if ((int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex) >= 1)
                {
                    AddGetAmount(DictionarySkillTime.Fire);
                    AddSkillAmount(DictionarySkillTime.Fire);
                    CheckFire(false, false);
                }
            }

            //续命之后 百法的技能
            if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.Baifa)
            {
                // For Baifa the SecondSkill test comes first and gives a boost of 100; any other
                // level index of 2 or more resets and restarts the god skill for
                // BaifaGodSkillTime.
                if (PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex) == NinjaSkillType.SecondSkill)
                {
                    AddGetAmount(DictionarySkillTime.Boost);
                    AddSkillAmount(DictionarySkillTime.Boost);
                    CheckBoostLevel(false, 100, false);
                }
                else if ((int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex) >= 2)
                {
                    AddGetAmount(DictionarySkillTime.Boost);
                    AddSkillAmount(DictionarySkillTime.Boost);
                    ResetBaifaGodSkill();
                    initBaifaGodSkill(BaifaGodSkillTime, false, false);
                }
            }


            // Ninja enum value 0 gets a scroll: level index 2 or more calls GenerateScroll(true),
            // and SecondSkill calls GenerateScroll(false).
            if ((int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == 0)
            {
                curSkillLevel = PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex);
                if ((int)curSkillLevel >= 2)
                {
                    AddGetAmount(DictionarySkillTime.Scroll);
                    GenerateScroll(true);
                }
                else if (curSkillLevel == NinjaSkillType.SecondSkill)
                {
                    AddGetAmount(DictionarySkillTime.Scroll);
                    GenerateScroll(false);
                }
            }

            if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.Sigui)
            {
                curSkillLevel = PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex);
                if ((int)curSkillLevel >= 2)
                {
                    // At skill level index 2 or more, Sigui's skill and dying flags are cleared so
                    // the new life starts without that state.
                    siguiSkillValid = false;
                    siguiDying = false;
                }
            }

        }
    }

    /// <summary>
    /// 重设武器
    /// </summary>
    private void SetWeaponIndexToDefault()
    {
        // The weapon index reset here is sent later as a byte in FinishGame4.
        PublicHolder.Instance.GlobalData.iWeaponIndex = 0;
    }

    /// <summary>
    /// 重设风滚雷
    /// </summary>
    private void SetFanTuanIndexToDefault()
    {
        PublicHolder.Instance.GlobalData.iFanTuanIndex = 0;
        // Besides the in-memory value, the reset is persisted through CSDataTool under the
        // "iFanTuanIndex" key.
        CSDataTool.Instance.SetInt("iFanTuanIndex", 0, true);
    }

	/// <summary>
	/// 跳过继续游戏，在选角色界面中选择放弃
	/// </summary>
	public void SkipContinueGame()
	{
        // Clears the continue flags before ending the run so nothing treats the game as waiting on
        // a continue or a purchase.
        isContinuePause = false;
        isContinueForCoin = false;
        CountDownGameOver();
	}

    public void ClearWhenOver(bool isOnlyEnemy=false)
    {
        // Each list is walked from the end, which keeps the remaining indices valid if a
        // RemoveFromList receiver takes its own entry out; null or inactive entries get no
        // message, but Clear empties every list anyway.
        if (PublicHolder.Instance.GlobalData.AllEnemys.Count > 0)
        {
            for (int i = PublicHolder.Instance.GlobalData.AllEnemys.Count - 1; i >= 0; i--)
            {
                if ((PublicHolder.Instance.GlobalData.AllEnemys[i]!=null)&&(PublicHolder.Instance.GlobalData.AllEnemys[i].activeSelf))
                {
                    PublicHolder.Instance.GlobalData.AllEnemys[i].SendMessage("RemoveFromList", SendMessageOptions.DontRequireReceiver);
                }
            }
            PublicHolder.Instance.GlobalData.AllEnemys.Clear();
        }

        if (PublicHolder.Instance.GlobalData.AllSmallEnemys.Count > 0)
        {
            for (int i = PublicHolder.Instance.GlobalData.AllSmallEnemys.Count - 1; i >= 0; --i)
            {
                if ((PublicHolder.Instance.GlobalData.AllSmallEnemys[i]!=null)&& (PublicHolder.Instance.GlobalData.AllSmallEnemys[i].activeSelf))
                {
                    PublicHolder.Instance.GlobalData.AllSmallEnemys[i].SendMessage("RemoveFromList", SendMessageOptions.DontRequireReceiver);
                }
            }
            PublicHolder.Instance.GlobalData.AllSmallEnemys.Clear();
        }
        // With isOnlyEnemy true, coins, benefits and the horn cooldown object are left in place.
        if (isOnlyEnemy)
        {
            return;
        }
        if (PublicHolder.Instance.GlobalData.AllCoins.Count > 0)
        {
            for (int i = PublicHolder.Instance.GlobalData.AllCoins.Count - 1; i >= 0; i--)
            {
                 if ((PublicHolder.Instance.GlobalData.AllCoins[i]!=null)&&(PublicHolder.Instance.GlobalData.AllCoins[i].activeSelf))
                {
                    PublicHolder.Instance.GlobalData.AllCoins[i].SendMessage("RemoveFromList", SendMessageOptions.DontRequireReceiver);
                }
            }
            PublicHolder.Instance.GlobalData.AllCoins.Clear();
        }
        if (PublicHolder.Instance.GlobalData.AllBenefit.Count > 0) 
        {
            for (int i = PublicHolder.Instance.GlobalData.AllBenefit.Count - 1; i >= 0; i--) 
            {
                if(PublicHolder.Instance.GlobalData.AllBenefit[i] != null&&PublicHolder.Instance.GlobalData.AllBenefit[i].activeSelf)
                {
                    // Benefits are destroyed directly instead of receiving a message.
                    Destroy(PublicHolder.Instance.GlobalData.AllBenefit[i]);
                }
            }
            PublicHolder.Instance.GlobalData.AllBenefit.Clear();
        }
        if (theHornCD != null)
        {
            Destroy(theHornCD);
        }
    }

	/// <summary>
	/// When game over, count down
	/// </summary>
	public void CountDownGameOver()
	{
		// Hides the in-game UI and movement buttons if they are active, then stops the skip-level
		// tween and moves it to x = 150.
		if (TrGameUI.gameObject.activeSelf)
		{
			HideMovtionBtns();
			TrGameUI.GetComponent<CSOnEnable>().Hide();
		}
		if (TrSkipLevel != null)
		{
			iTween.Stop(TrSkipLevel);
			TrSkipLevel.gameObject.transform.localPosition = new Vector3(150, TrSkipLevel.gameObject.transform.localPosition.y, TrSkipLevel.gameObject.transform.localPosition.z);
		}
		// Parents the ninja to the camera itself; ContinueGame moves it back to the camera's
		// parent.
		myTrans.parent = Camera.mainCamera.transform;
		if (theHornCD != null)
		{
			Destroy(theHornCD);
		}
        isContinueForCoin = false;
        isContinuePause = false;
        // Sets the GameOver state and restores normal time, since the continue screen may have
        // changed the time scale.
        PublicHolder.Instance.GlobalData.theGameState = GameState.GameOver;
        Time.timeScale = 1;
        
        //Destroy Continue Board!!!!!
        if (theContinueBoard != null)
        {
            Destroy(theContinueBoard);
        }
        // If any open buttons exist, their container is pushed to z = 80; CheckListOpenBtnsCount
        // follows 0.5 seconds later.
        if (ListOpenBtns.Count > 0)
        {
            ObjOpenBtnContainer.transform.localPosition = new Vector3(ObjOpenBtnContainer.transform.localPosition.x, ObjOpenBtnContainer.transform.localPosition.y, 80f);
        }

		Invoke("CheckListOpenBtnsCount", 0.5f);
	}


	public void FinalScoreBoardShow()
	{
		// Restores the ninja that was active before continuing, so helper characters do not stay
		// selected after the run.
		PublicHolder.Instance.GlobalData.ninjaInUse.HandleNinja((NinjaName)iPreContinueNinja);
        
		if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Amuse || PublicHolder.Instance.GlobalData.theGameMode == GameMode.Battle)
		{   
			// If the heartbeat fails, the handler is removed and re-added, so it is never
			// subscribed twice, then a wait circle is shown and EnableServer(false) is called; the
			// report is sent once OnNetStatusChanged receives success. In RealTimePVP a failed
			// heartbeat does nothing, and other modes skip the server report entirely.
			if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
			{
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnNetStatusChanged;
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnNetStatusChanged;
				CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
				PublicHolder.Instance.GlobalData.EnableServer(false);
			}
			else
			{
				OnNetStatusChanged(true);
			}
		}
        else if(PublicHolder.Instance.GlobalData.theGameMode == GameMode.RealTimePVP)
        {
            if(!PublicHolder.Instance.GlobalData.client.HeartBeat())
            {
            }
            else
            {
                OnNetStatusChanged(true);
            }
        }
		else
		{
			AfterFinalScoreBoardShow();
		}
	}

	/// <summary>
	/// The wait circle is hidden on every call, but the handler unsubscribes only on success, so
	/// after a failure it stays attached and a later success still sends the report.
	/// </summary>
	private void OnNetStatusChanged(bool isSuccess)
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		if (isSuccess)
		{
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnNetStatusChanged;
			OnFinalScoreBoardShow();
		}
	}

	private void OnFinalScoreBoardShow()
	{
		//计算一些数据，主要是想办法减少DATAFORMAT的访问次数
		//获得一个变量，省的反复访问数据格式。

		CSGlobalData theGlobalData = PublicHolder.Instance.GlobalData;

		// Local copies of score, coins and game time, cast to uint for the report.
		uint iScore = (uint)Score_Total;

        uint amount4 = (uint)CoinTotal;

        //每日任务 事件 游戏金币 + 航海奖励倍率
        int coinadd = PublicHolder.Instance.GlobalData.ActSystem.GetCoinAdd();
        // Applies the activity coin bonus as a percentage, truncated by the cast: 200 coins with
        // coinadd 50 gives 200 × 1.5 = 300.
        if(coinadd > 0)
            amount4 = (uint)(amount4 * (1 + coinadd * 0.01f));
		
		uint amount5 = (uint)gameTime;
		
		uint userID = 0;

		uint userAssistID = 0;
		byte UserType = 0;
		Curpn = PublicHolder.Instance.GlobalData.GetPerformByScore(iScore);

		

        int weaponid = 0;
        int weaponlv = 0;
        // Looks up the helper's id, weapon and sword level for the report; ids and weapon fields
        // stay 0 when no continue happened or the index is out of range, and any exception is only
        // logged.
        try
        {
            if (iContinueNum >= 1)
            {
                if (isNetFriend)
                {
                    if (iContinueIndex >= 0 && iContinueIndex < PublicHolder.Instance.GlobalData.ListOfContinueNinja.Count)
                    {
                        CSGlobalData.ContinueNinjaProperty nfriend = PublicHolder.Instance.GlobalData.ListOfContinueNinja[iContinueIndex];
                        if (nfriend != null)
                        {
                            userAssistID = nfriend.Id;
                            weaponid = nfriend.weaponID;
                            weaponlv = nfriend.SwordLv;
                        }

                    }
                }
                else
                {
                    if (iContinueIndex >= 0 && iContinueIndex < PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend.Count)
                    {
                        CSGlobalData.FriendProperty ffriend = PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[iContinueIndex];
                        if (ffriend != null)
                        {
                            userID = ffriend.id;
                            weaponid = ffriend.weaponID;
                            weaponlv = ffriend.SwordLevel;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            PublicHolder.Instance.GlobalData.Logger(" exception on final score board show :" + e.Message, false);
        }

		// UserType encodes how the run continued: 0 for none, iContinueNum for a local friend and
		// 4 + iContinueNum for a network friend, plus 9 after a money continue. One network-friend
		// continue gives 5, or 14 with a money continue. isNetFriend is set only on the first
		// continue, so it describes that choice.
		if(iContinueNum == 0)
		{
			UserType = 0;
		}
		else
		{
			UserType = isNetFriend?(byte)(4 + iContinueNum):(byte)(iContinueNum);

            if(isClickMoneyContinue)
            {
                UserType += 9;
            }
		}
		
		//每日任务计时
		PublicHolder.Instance.GlobalData.CurrentDailyMission.AddCurAmount(DMType.Distance, (uint)flDistance);
		PublicHolder.Instance.GlobalData.CurrentDailyMission.AddCurAmount(DMType.Score, (uint)Score_Total);
		PublicHolder.Instance.GlobalData.CurrentDailyMission.AddCurAmount(DMType.Coin, amount4);
		PublicHolder.Instance.GlobalData.CurrentDailyMission.AddCurAmount(DMType.DeathTime, 1);		
		PublicHolder.Instance.GlobalData.CurrentDailyMission.UpdateCurrent();


		// Writes the final distance into the slot after the last revive, which closes the last
		// segment.
		RunDistance[iContinueNum] = (int)flDistance;

        // mode is the stored amount for the current daily mission's type.
        uint mode = theGlobalData.SingleDailyAmout[(int)theGlobalData.CurrentDailyMission.Type];
        uint mode1;
		if (ControlID[0] >= 0)
		{
			// mode1 is the first continuer's distance: with RunDistance 500, 900, 1200, it is 900
			// − 500 = 400.
			mode1 = (uint)(RunDistance[1] - RunDistance[0]);
		}
		else
		{
			mode1 = 0;
		}

        ContinueNinjaInfo modeinfo;
		if (ControlID[1] >= 0)
		{
            // Second continuer: segment RunDistance[2] − RunDistance[1] (1200 − 900 = 300 in the
            // example), plus that ninja's id, level, weapon and weapon level from NinjaList; the
            // third continuer below uses the next pair of slots.
            modeinfo = new ContinueNinjaInfo((uint)(RunDistance[2] - RunDistance[1]), (byte)(ControlID[1]), (byte)(theGlobalData.NinjaList[ControlID[1]].Level), (byte)(theGlobalData.NinjaList[ControlID[1]].Weapon.weaponID), (byte)theGlobalData.NinjaList[ControlID[1]].Weapon.curLevel);
		}
		else
		{
            modeinfo = new ContinueNinjaInfo(0, 0, 0, 0, 0);
		}

        ContinueNinjaInfo modeinfo2;
		if (ControlID[2] >= 0)
		{
            modeinfo2 = new ContinueNinjaInfo((uint)(RunDistance[3] - RunDistance[2]), (byte)(ControlID[2]), (byte)(theGlobalData.NinjaList[ControlID[2]].Level), (byte)(theGlobalData.NinjaList[ControlID[2]].Weapon.weaponID), (byte)theGlobalData.NinjaList[ControlID[2]].Weapon.curLevel);

		}
		else
		{
            modeinfo2 = new ContinueNinjaInfo(0, 0, 0, 0, 0);
		}

        ContinueNinjaInfo modeinfo3;
		if (ControlID[3] >= 0)
		{
            modeinfo3 = new ContinueNinjaInfo((uint)(RunDistance[4] - RunDistance[3]), (byte)(ControlID[3]), (byte)(theGlobalData.NinjaList[ControlID[3]].Level), (byte)(theGlobalData.NinjaList[ControlID[3]].Weapon.weaponID), (byte)theGlobalData.NinjaList[ControlID[3]].Weapon.curLevel);

		}
		else
		{
            modeinfo3 = new ContinueNinjaInfo(0, 0, 0, 0, 0);
		}

        // Remove-then-add keeps exactly one OnFinishGame subscription; pending send packages are
        // cleared and a wait circle is shown until the reply arrives.
        PublicHolder.Instance.NetworkCallback.Callback_FinishGame4_Event -= OnFinishGame;
        PublicHolder.Instance.NetworkCallback.Callback_FinishGame4_Event += OnFinishGame;
		theGlobalData.client.ClearAllSendPackages();
		CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
		
		// Logs item times for indices 18, 6 and 8 before the report is sent.
		PublicHolder.Instance.GlobalData.Logger("R        _swWaterTime  "+(int)itemTime[18],true);
		PublicHolder.Instance.GlobalData.Logger("R       WaterTime "+(int)itemTime[6],true);
		PublicHolder.Instance.GlobalData.Logger("R       Bingjian "+itemTime[8],true);
        ulong pvpid = 0;
        // The match id is sent only in Battle mode; otherwise it is 0.
        if (theGlobalData.theGameMode == GameMode.Battle)
        {
            pvpid = theGlobalData.PvpMathchId;
        }
        int gameModeBack = (int)PublicHolder.Instance.GlobalData.playGameMode;
        // Arguments are positional and must match FinishGame4's parameter order exactly. Item
        // indices are not sequential (1 before 0, 4, 3, 2), pause time is sent together with game
        // time, and the helper id is userAssistID for a network friend and userID otherwise.
        theGlobalData.client.FinishGame4(theGlobalData.myId, theGlobalData.DeviceInfo, theGlobalData.GameToken, mode, (uint)Score_Total, amount4, (uint)flDistance, amount5, (byte)Curpn, (byte)theGlobalData.iFanTuanIndex, (byte)theGlobalData.iWeaponIndex,
            itemAmount[1], itemAmount[0], (int)itemTime[0], itemAmount[4], (int)itemTime[4], itemAmount[3], (int)itemTime[3], itemAmount[2], (int)itemTime[2], itemAmount[5], (int)itemTime[5],
            itemAmount[7], (int)itemTime[7], itemAmount[8], (int)itemTime[8], itemAmount[9], (int)itemTime[9], itemAmount[10], (int)itemTime[10], itemAmount[11], (int)itemTime[11], itemAmount[12], (int)itemTime[12],
            itemAmount[13], (int)itemTime[13], itemAmount[14], (int)itemTime[14], itemAmount[15], (int)itemTime[15], itemAmount[16], (int)itemTime[16], itemAmount[17], (int)itemTime[17],
            buyAmount[1], buyAmount[0], buyAmount[4], buyAmount[3], buyAmount[2], getAmount[1], getAmount[4], getAmount[3], getAmount[2], getAmount[5], iUpgradeToolTag2, (byte)(iUpgradeToolTag1 == 1 ? 1 : 0), (uint)PauseCount, (int)(PauseTime + (float)amount5), (uint)TotalJumpCount, (uint)TotalRollDownCount, (byte)theGlobalData.SingleDailyAmout[(int)DMType.FlyTime], (uint)TotalFlyTime, UserType, isNetFriend ? userAssistID : userID, mode1,
            modeinfo.NinjaID, modeinfo.NInjaLv, modeinfo.NinjaSword, modeinfo.NinjaSwordLv, modeinfo.Distance,
            modeinfo2.NinjaID, modeinfo2.NInjaLv, modeinfo2.NinjaSword, modeinfo2.NinjaSwordLv, modeinfo2.Distance,
            modeinfo3.NinjaID, modeinfo3.NInjaLv, modeinfo3.NinjaSword, modeinfo3.NinjaSwordLv, modeinfo3.Distance, (byte)gameModeBack
                    , (uint)Score_Base, (uint)CoinNum,
                 (uint)theGlobalData.SingleDailyAmout[(int)DMType.Distance], (uint)KillEnemy, (uint)KillEnemyScore,
                    (uint)Obstacle, (uint)ObstacleScore,(uint)CoinScore,(uint)CoinCount,(uint)CoinTotalNum,
            //item 18
            itemAmount[18],(int)itemTime[18],
            //battle
            pvpid,
            //death
            DeathKind[0],DeathKind[1],DeathKind[2],DeathKind[3],DeathKind[4],DeathKind[5],
            //3 attributes
            (uint)iClearScreenNum,(uint)iInjuredNum,
            //item 6
            itemAmount[6],(int)itemTime[6],buyAmount[6],getAmount[6],
            //weapon
            (uint)theGlobalData.ninjaInUse.Weapon.weaponID ,(uint)theGlobalData.ninjaInUse.Weapon.curLevel,(uint)weaponid,(uint)weaponlv,
            //treasure
            (uint)specialtreasureType,(uint)specialtreasureNum,true);
    }

    /// <summary>
    /// 完成游戏之后的数据处理。
    /// </summary>
    private void OnFinishGame(bool isSuccess, Table tab)
    {
        // Runs once per report: it unsubscribes itself, hides the wait circle, and reads only row
        // 0 of the reply table by column index.
        PublicHolder.Instance.GlobalData.Logger(" on finsh game 4 "+isSuccess+tab,false);

        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_FinishGame4_Event -= OnFinishGame;

        uint iScore = (uint)Score_Total;
        if (isSuccess && tab != null && tab.Value.Count > 0)
        {

            int reValue = 0;
            // A result code that cannot be parsed becomes −10, which no case matches, so it falls
            // into default.
            if (!int.TryParse(tab.Value[0][0], out reValue))
            {
                reValue = -10;
            }
			uint gradeOtherScore = 0;
            uint iMax = 0;
			uint curExperience = 0;
			byte curLevel = 0;

            CSGlobalData theData = PublicHolder.Instance.GlobalData;

            switch (reValue)
            {
                // Codes −3, 0 and 1 are accepted results; 1 also shows message 16. The columns
                // read are 1 server best score, 2 and 3 bank values, 6 grade score, 7 level, 8–18
                // daily-mission data and 19 the time-gift flag.
                case -3:
                case 0:
                case 1:
                    {
                        if (reValue == 1)
                        {
                            CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinja[16], 2f);
                        }

                        if (!uint.TryParse(tab.Value[0][1], out iMax))
                        {
                            iMax = 0;
                        }

                        // isBestScore is decided against the stored best before it is updated
                        // below, so this order matters.
                        if (iScore > theData.myBestScore)
                        {
                            isBestScore = true;
                        }
                        // Keeps the larger of the local best and the server's value.
                        theData.myBestScore = (uint)Mathf.Max(theData.myBestScore, iMax);

                        theData.Bank.Reset(tab.Value[0][3], tab.Value[0][2], true);

                        if (!uint.TryParse(tab.Value[0][6], out gradeOtherScore))
                        {
                            gradeOtherScore = 0;
                        }
						if (!byte.TryParse(tab.Value[0][7], out curLevel))
						{
							curLevel = 0;
						}
						PublicHolder.Instance.GlobalData.Title.CoverTitleSystem(gradeOtherScore, curLevel);

                        theData.isNeedLoadDailyMissionFromServer = false;
                        // Daily-mission data now comes from the server reply, so the flag to
                        // reload it from the server is cleared first.
                        theData.CurrentDailyMission.ResetMissionDataFromServer(tab.Value[0][8], tab.Value[0][9], tab.Value[0][10], tab.Value[0][11], tab.Value[0][12], tab.Value[0][13], tab.Value[0][14], tab.Value[0][15], tab.Value[0][16], tab.Value[0][17], tab.Value[0][18]);

                        AfterFinalScoreBoardShow();
                        PublicHolder.Instance.GlobalData.MsgSystem.AddAmount(4,(uint)flDistance);
                        PublicHolder.Instance.GlobalData.MsgSystem.AddAmount(7,(uint)flDistance);

                        // Any value in column 19 other than "0" after trimming sets the time-gift
                        // flag.
                        if (!tab.Value[0][19].Trim().Equals("0"))
                        {
                            isSyncTimeGift = true;
                        }
                        break;

                    }
                // Codes −1 and −2 reset the game-over state and force a quit with types 0 and 1;
                // −4 to −6 use type 2 and −100 uses type 3, without that reset.
                case -1:
                    GameOverInitial();
                    csBtnManager.GenForceQuit(0, -1);
                    break;
                case -2:
                    GameOverInitial();
                    csBtnManager.GenForceQuit(1, -2);
                    break;
                case -6:
                case -5:
                case -4:
                    csBtnManager.GenForceQuit(2, reValue);
                    break;
                case -100:
                    csBtnManager.GenForceQuit(3, reValue);
                    break;
                default:
                    // Default, including the −10 parse failure, still updates best score, bank,
                    // the Feather and Hammer_Iron treasures from columns 4 and 5, and the title,
                    // but ends with a forced quit instead of AfterFinalScoreBoardShow.
                    if (!uint.TryParse(tab.Value[0][1], out iMax))
                    {
                        iMax = 0;
                    }

                    if (iScore > theData.myBestScore)
                    {
                        isBestScore = true;
                    }
                    theData.myBestScore = (uint)Mathf.Max(theData.myBestScore, iMax);

                    theData.Bank.Reset(tab.Value[0][3], tab.Value[0][2], true);

                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Feather, tab.Value[0][4]);
                    theData.Treasure.Reset(TreasureName.Hammer_Iron, tab.Value[0][5]);

                    if (!uint.TryParse(tab.Value[0][6], out gradeOtherScore))
                    {
                        gradeOtherScore = 0;
                    }
                    if (!byte.TryParse(tab.Value[0][7], out curLevel))
                    {
                        curLevel = 0;
                    }
                    PublicHolder.Instance.GlobalData.Title.CoverTitleSystem(gradeOtherScore, curLevel);

                    csBtnManager.GenForceQuit(2, reValue);
                    break;
            }
        }
        else
        {
            // A failed call, a null table or an empty table shows message 17 for 5 seconds and
            // returns to the menu.
            PublicHolder.Instance.GlobalData.Logger(" check data efficient fail>>>>>>>>>>>>>>>", false);
            //弹出错误，回到主界面，弹出错误提示
            CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinja[17], 5);

            csBtnManager.ClickResumeSceneToMenu();
        }
    }

    /// <summary>
    /// 显示分数面板不同的图标
    /// </summary>
    void showFinalScoreBoardMode()
    {
        // All mode images are hidden first, then one is enabled: index 1 for Speed, 2 for
        // Purgatory and 0 otherwise, so the array needs at least three entries; the double-score
        // marker shows only in Speed and Purgatory.
        for (int i = 0; i < finalScoreModeImage.Length; ++i)
        {
            finalScoreModeImage[i].SetActive(false);
        }
        switch (PublicHolder.Instance.GlobalData.playGameMode)
        {
            case PlayGameMode.Speed:
                finalScoreModeImage[1].SetActive(true);
                TrDoubleScore.gameObject.SetActive(true);
                break;
            case PlayGameMode.Purgatory:
                finalScoreModeImage[2].SetActive(true);
                TrDoubleScore.gameObject.SetActive(true);
                break;
            default:
                finalScoreModeImage[0].SetActive(true);
                TrDoubleScore.gameObject.SetActive(false);
                break;
        }
    }
}
