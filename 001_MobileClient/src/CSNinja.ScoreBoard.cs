/*
 * Runs the end-of-run result screen and resets the runner for the next run.
 * AfterFinalScoreBoardShow pays out pending items, fills in score, distance and coins, and starts
 * a timed chain. That chain runs AddScoreToTotalScore (or ClickSkipScoreAdd), then
 * ShowPerformAnim, LateShowPerformAnim, CheckIfNewRecore, PlayBestScoreAnim and CheckIfPassFriend,
 * and each path ends in ShowBackMenuBtn. The steps are linked through iTween oncomplete callbacks
 * and Invoke by method name, so renaming any step breaks the chain without a compile error.
 * Per-run counters are stored in masked backing fields through properties keyed by shared secrets
 * in the global data. GameOverInitial and ReStartGame tear down and restart the run state.
 */
using UnityEngine;
using System;
using JsonFx.Json;
using System.Linq;
using SmoothMoves;

public partial class CSNinja : MonoBehaviour {

	// 结算板显示后的处理
	private void AfterFinalScoreBoardShow()
	{
		// Only Normal and Battle runs get the full board. Other modes show the tutorial result
		// panel instead, and only when this is a title exam or the tutorial check reports false.
		if(PublicHolder.Instance.GlobalData.theGameMode == GameMode.Normal || PublicHolder.Instance.GlobalData.theGameMode == GameMode.Battle)
		{
			// Each upgrade tag set during the run turns one pending global count into one
			// treasure. Tag 1 moves one iron hammer from the pending total into the treasure
			// store.
			if(iUpgradeToolTag1 == 1)
			{
				PublicHolder.Instance.GlobalData.TotalHammerAdd				-= 1;
				PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.Hammer_Iron, 1);
			}

			// Tag 2 values 1 to 7 each take one from a matching pending counter. Any other value
			// pays out nothing. Case 1 also notifies the dragon handler before granting the
			// feather.
			switch (iUpgradeToolTag2) {
				case 1:
					PublicHolder.Instance.GlobalData.GetFeatherNum			-= 1;
					PublicHolder.Instance.GlobalData.dragonHandler.HandleDragon(DragonName.Phenix);
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.Feather, 1);
					break;
				case 2:
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.Meat, 1);
					PublicHolder.Instance.GlobalData.MeatAndMilkNum			-= 1;
					break;
				case 3:
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.Milk, 1);
					PublicHolder.Instance.GlobalData.MeatAndMilkNum			-= 1;
					break;
				case 4:
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.Hammer_Wind, 1);
					PublicHolder.Instance.GlobalData.WeaponHammerNum		-= 1;
					break;
				case 5:
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.Hammer_Thunder, 1);
					PublicHolder.Instance.GlobalData.WeaponHammerNum		-= 1;
					break;
				case 6:
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.Hammer_Fire, 1);
					PublicHolder.Instance.GlobalData.WeaponHammerNum		-= 1;
					break;
				case 7:
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.Hammer_Water, 1);
					PublicHolder.Instance.GlobalData.WeaponHammerNum		-= 1;
					break;
			}

			// Tag 3 values 8 to 19 grant one treasure each and decrement no pending counter.
			// Values outside that range grant nothing.
			switch (iUpgradeToolTag3) {
				case 8:
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.Jade, 1);
					break;
				case 9:
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.Fish, 1);
					break;
				case 10:
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.ZhiHunShi, 1);
					break;
				case 11:
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.HuoWenShi, 1);
					break;
				case 12:
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.ShuiZhiLin, 1);
					break;
				case 13:
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.FengZhiYu, 1);
					break;
				case 14:
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.JinGuBang, 1);
					break;
				case 15:
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.LingSheZhang, 1);
					break;
				case 16:
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.GuiHuo, 1);
					break;
				case 17:
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.Key_Gold, 1);
					break;
				case 18:
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.Key_Silver, 1);
					break;
				case 19:
					PublicHolder.Instance.GlobalData.Treasure.AddTreasure(TreasureName.LeiWenShi, 1);
					break;
			}

			// The board must be active before the mode display and the character preview are
			// placed on it.
			TrFinalBoard.gameObject.SetActive(true);
			TrFinalBoard.GetComponent<CSOnEnable>().Show();
			showFinalScoreBoardMode();
			ShowMission();

			// The left and right halves slide in from their hidden x positions, -300 and 300,
			// which FinalScoreBoardHide restores.
			iTween.MoveTo(TrFinalBoardLeft.gameObject, iTween.Hash("x", -80, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
			iTween.MoveTo(TrfinalBoardRight.gameObject, iTween.Hash("x", 90, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));

			TrShareBtn.gameObject.SetActive(true);

			// 显示接力忍者信息
			if (iContinueNum > 0) {
				// Continue info is rebuilt only when continues were used and either the local or
				// the global list of continue ninjas has entries. Any earlier instance is
				// destroyed first, so at most one is shown.
				if (listOfContinueNinja.Count > 0 || PublicHolder.Instance.GlobalData.ListOfContinueNinja.Count > 0) {
					if (theContineInfo != null)
						Destroy(theContineInfo);

					theContineInfo									= Instantiate(ObjContinueInfo) as GameObject;
					theContineInfo.transform.parent					= TrFinalBoardLeft;
					theContineInfo.transform.localPosition			= new Vector3(-60f, -125f, 0f);
					theContineInfo.GetComponent<CSContinueInfo>().ShowFriendInfo(isNetFriend, iContinueIndex);
				}
			}

			// The grade badge stays hidden until LateShowPerformAnim scales it back to one.
			TrPerform.localScale									= Vector3.zero;

			switch (PublicHolder.Instance.GlobalData.playGameMode) {
				case PlayGameMode.Speed:
				case PlayGameMode.Purgatory:
					// In Speed and Purgatory, AddScoreBase already doubles every base gain, so
					// Score_Base is shown as is and matches the starting figure of the tween.
					STFinalScore.Text								= ((int)Score_Base).ToString();
					break;
				default:
					STFinalScore.Text								= ((int)Score_Base).ToString();
					break;
			}

			// The bonus label shows the part of the total not earned as base score, truncated to
			// an int.
			STScoreAdd.Text											= ((int)(Score_Total - Score_Base)).ToString();
			STFinalDistance.Text									= ((int)flDistance).ToString();
			PublicHolder.Instance.GlobalData.CheckIfNeedReadSystemActivity(ActivityType.Distance_Single, (int)flDistance);

			// 金币结算，单局上限8500
			uint iCoinGet											= (uint)CoinTotal;
			// The coin total for a single run is capped at 8500. Hitting the cap switches the
			// labels to show the capped figure only.
			bool isCoinFull											= false;
			if (iCoinGet >= 8500u) {
				iCoinGet											= 8500u;
				isCoinFull											= true;
			}

			// The activity bonus percentage scales both figures. For example, with CoinTotal 1000,
			// CoinNum 800 and 20 percent, the rate is 1.2, the normal figure is 960, the total
			// becomes 1200 and the add label reads +240. At 0 percent the total stays at
			// CoinTotal.
			int iCoinAddPercent										= PublicHolder.Instance.GlobalData.ActSystem.GetCoinAdd();
			float fCoinRate											= 1f + iCoinAddPercent * 0.01f;
			uint iCoinNormal										= (uint)(CoinNum * fCoinRate);
			if (iCoinAddPercent > 0)
				iCoinGet											= (uint)((float)iCoinGet * (1f + iCoinAddPercent * 0.01f));

			// When capped, the get label shows the capped total scaled by the bonus with a full
			// marker appended, and the add label is cleared.
			if (isCoinFull) {
				STFinalCoinGet.Text									= iCoinGet.ToString() + "(满)";
				STFinalCoinAdd.Text									= string.Empty;
			} else {
				STFinalCoinGet.Text									= iCoinNormal.ToString();
				STFinalCoinAdd.Text									= "+" + (iCoinGet - iCoinNormal).ToString();
			}

			// The bonus label starts collapsed on y. It opens only for a bonus above 10. Otherwise
			// the count-up is skipped and the final total is written at once.
			TrScoreAdd.localScale									= new Vector3(1f, 0f, 1f);

			if (Score_Total - Score_Base > 10f)
				iTween.ScaleTo(TrScoreAdd.gameObject, iTween.Hash("y", 1, "time", 0.3f, "delay", 0.5f, "oncomplete", "AddScoreToTotalScore", "oncompletetarget", gameObject));
			else
				ClickSkipScoreAdd();
		}
		else if (PublicHolder.Instance.GlobalData.isTitleExam || !PublicHolder.Instance.GlobalData.Tutorial.CheckIfTutorial())
		{
			csTutorialHint.ShowResult(true);
		}
	}

	/// <summary>
	/// Adds to the base score. Only in Normal game mode are Speed and Purgatory gains doubled; for
	/// example, 50 becomes 100. Every other mode adds the raw amount.
	/// </summary>
	private void AddScoreBase(float _score)
	{
		if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Normal)
		{
			switch (PublicHolder.Instance.GlobalData.playGameMode) {
				case PlayGameMode.Speed:
				case PlayGameMode.Purgatory:
					Score_Base										+= _score * 2f;
					break;
				default:
					Score_Base										+= _score;
					break;
			}
		}
		else
		{
			Score_Base												+= _score;
		}
	}

	private void AddScoreToTotalScore()
	{
		// Two parallel two-second tweens count the score label up from base to total and the bonus
		// label down to zero. The second tween's completion starts ShowPerformAnim.
		iTween.ValueTo(gameObject, iTween.Hash("from", Score_Base, "to", Score_Total, "time", 2f, "delay", 0.5f, "onupdate", "UpdateScore"));
		iTween.ValueTo(gameObject, iTween.Hash("from", Score_Total - Score_Base, "to", 0, "time", 2f, "delay", 0.5f, "onupdate", "UpdateAddScore", "oncomplete", "ShowPerformAnim", "oncompletetarget", gameObject));
		// The score sound starts together with the delayed count-up. ClickSkipScoreAdd cancels it
		// and ShowPerformAnim stops it.
		Invoke("PlayResultGetScore", 0.5f);
	}

	private void UpdateScore(int iNewScore)
	{
		STFinalScore.Text							 = iNewScore.ToString();
	}

	private void UpdateAddScore(int iNewScore)
	{
		STScoreAdd.Text								 = iNewScore.ToString();
	}

	/// <summary>
	/// Ends the count-up early. It stops every tween on this object, cancels the pending sound,
	/// writes the final total, then continues to the grade display.
	/// </summary>
	private void ClickSkipScoreAdd()
	{
		iTween.Stop(gameObject);
		CancelInvoke("PlayResultGetScore");
		STFinalScore.Text							 = ((int)Score_Total).ToString();
		ShowPerformAnim();
	}

	// 显示分数详解
	private void ClickScoreDetail()
	{
		// Creates the detail panel only once while the instance exists, and passes each score
		// component truncated to int.
		if(theScoreDetail == null)
		{
			theScoreDetail = Instantiate(ObjScoreDetail) as GameObject;

			theScoreDetail.GetComponent<CSScoreDetail>().ShowDetailScore((int)Score_Base, (int)Score_LevelAdd, (int)Score_Character, (int)Score_Weapon, (int)Score_Other, (int)Score_Total);
		}
	}
	/// <summary>
	/// Returns the runner, camera, dragon, UI and enemies to their menu state after a run. Callers
	/// should expect every pending Invoke on this component to be cancelled partway through.
	/// </summary>
	public void GameOverInitial()
	{
		//回收实例化的忍者
		if(theGameCharacter != null)
			Destroy(theGameCharacter);

		//回收跳关
		if (TrSkipLevel != null) {
			iTween.Stop(TrSkipLevel);
			TrSkipLevel.gameObject.transform.localPosition = new Vector3(150, TrSkipLevel.gameObject.transform.localPosition.y, TrSkipLevel.gameObject.transform.localPosition.z);
		}

		// 初始化角色状态
		HidePressHint();
		SetWeaponIndexToDefault();
		SetFanTuanIndexToDefault();
		
		PublicHolder.Instance.GlobalData.theGameState				= GameState.GameMenu;

		isTutorialNotControl										= false;
		DisableTrailRender();

		// The runner is parented to the main camera and moved to a fixed off-screen position.
		myTrans.parent 												= Camera.mainCamera.transform;
		myTrans.position 											= new Vector3(-150f, 200, 0);

		// Cancels all pending Invoke calls, including any result-screen steps still queued.
		CancelInvoke();

		//初始化敌人
		csEnemy.EndInitAllStuff();
		
		//初始化相机
		csCamera.enabled											= true;
		theBlack_noTrans.renderer.enabled							= false;
		Camera.mainCamera.orthographicSize							= 120f;
		
		DisableNinjaSkill();
		EndIniting();
		
		//取消忍者游戏中动作
		CancelNinjaAction();
		
		ClearWhenOver(false);
		SetBoolToFalse();

		//取消死亡动作
		isDying														= false;

		// Physics is frozen by making the rigidbody kinematic without gravity, so the parked
		// runner stays still.
		TrLineChasePoint.position 									= TrLineNotSeen.position;
		rigidbody.useGravity										= false;
		rigidbody.isKinematic										= true;

		for(int i = 0; i < TrLines.Length; i++)
		{
			TrLines[i].gameObject.SetActive(false);
		}

		TrailRender.localPosition 									= new Vector3(0, 0, 2);
		ChangeHeadZDeath(true);

		//初始化龙 并清除Load过的龙小人
		TrDragon.parent 											= Camera.mainCamera.transform.parent;
		TrDragon.localPosition 										= new Vector3(0, -300, 0);
		
		DestroyDragonTexture();
		TrDragon.gameObject.SetActive(false);

		//初始化特效tips
		PublicHolder.Instance.GlobalData.isSkillReady				= false;
		PSHintInHand.animation.Stop();
		PSHintInHand.transform.localScale							= Vector3.zero;

		//回收GameUI
		if (TrGameUI.gameObject.activeSelf) {
			HideMovtionBtns();
			TrGameUI.GetComponent<CSOnEnable>().Hide();
		}
		
		// 忍者小伙伴回复初始化状态
		TrFriendNinja.GetComponent<CSNinjaCustomer>().WaitForNextShow();

		//遍历并回收OpenBtnsCount
		if(ListOpenBtns.Count > 0) {
			// Opened buttons are hidden by scaling them to zero rather than being destroyed, and
			// the list is then emptied.
			for(int i = 0; i < ListOpenBtns.Count; i ++) {
				ListOpenBtns[i].transform.localScale = Vector3.zero;
			}
			ListOpenBtns.Clear();
		}

		//使用结束后，从ContinuousList里删除
		if (iContinueNum > 0) {
			// A used continue from a network friend is removed from the global list. The index is
			// range-checked because the list may have changed since it was chosen.
			if (isNetFriend) {
				if (iContinueIndex >= 0 && iContinueIndex < PublicHolder.Instance.GlobalData.ListOfContinueNinja.Count)
					PublicHolder.Instance.GlobalData.ListOfContinueNinja.RemoveAt(iContinueIndex);
			}
		}

		if (theContinueBoard != null) {
			Destroy(theContinueBoard);
		}

		if (theSkillName != null) {
			Destroy(theSkillName);
		}

		// 释放内存
		GC.Collect();

		// Cleared after all teardown steps, at the very end of the reset.
		isUnUsingDragon 											= false;
	}

	/// <summary>
	/// Hides the black overlay. It is not referenced anywhere in this file.
	/// </summary>
	void BlackATo0()
	{
		theBlack.active												= false;
	}

	// 结算板上显示当前使用的忍者
	private void ShowMission()
	{
		// Replaces any earlier preview, so at most one character instance sits on the right half
		// of the board.
		if(theGameCharacter != null)
			Destroy(theGameCharacter);

		theGameCharacter											= Instantiate(ObjGameCharacter) as GameObject;
		theGameCharacter.transform.parent							= TrfinalBoardRight;
		theGameCharacter.transform.localPosition					= new Vector3(11f, 10f, 0f);
		theGameCharacter.GetComponent<CSReuseablePicture>().DoAnim(PublicHolder.Instance.GlobalData.ninjaInUse.Suffix, false);
	}

	/// <summary>
	/// Collapses the best-score badge, the board buttons and the share button to zero scale.
	/// ShowBackMenuBtn and PlayBestScoreAnim bring them back later.
	/// </summary>
	public void SetFinalBoardToInitState()
	{
		PSBestScore.transform.parent.localScale						= Vector3.zero;
		TrfinalBoardBtn.localScale									= Vector3.zero;
		TrShareBtn.localScale										= Vector3.zero;
	}

//===========================	
	float gameTime
	{
		// The backing field stores the value minus the shared float key, and the getter adds the
		// key back. Reads and writes must both go through this property to stay consistent.
		get { return mGameTime + PublicHolder.Instance.GlobalData.myfloatSecretor; }
		set { mGameTime = value - PublicHolder.Instance.GlobalData.myfloatSecretor; }
	}
	
	public int PauseCount
	{
		// The backing field holds the value XORed with the shared int key. XOR with the same key
		// restores it, so the raw field must not be read directly. The int properties below follow
		// the same pattern.
		get { return mPauseCount ^ PublicHolder.Instance.GlobalData.myintSecretor; }
		set { mPauseCount = value ^ PublicHolder.Instance.GlobalData.myintSecretor; }
	}
	
	public float PauseTime
	{
		get { return mPauseTime + PublicHolder.Instance.GlobalData.myfloatSecretor; }
		set { mPauseTime = value - PublicHolder.Instance.GlobalData.myfloatSecretor; }
	}
	
	int KillEnemy
	{
		get { return mKillEnemy ^ PublicHolder.Instance.GlobalData.myintSecretor; }
		set { mKillEnemy = value ^ PublicHolder.Instance.GlobalData.myintSecretor; }
	}
	
	int KillEnemyScore
	{
		get { return mKillEnemyScore ^ PublicHolder.Instance.GlobalData.myintSecretor; }
		set { mKillEnemyScore = value ^ PublicHolder.Instance.GlobalData.myintSecretor; }
	}
	
	int Obstacle
	{
		get { return mObstacle ^ PublicHolder.Instance.GlobalData.myintSecretor; }
		set { mObstacle = value ^ PublicHolder.Instance.GlobalData.myintSecretor; }
	}
	
	int ObstacleScore
	{
		get { return mObstacleScore ^ PublicHolder.Instance.GlobalData.myintSecretor; }
		set { mObstacleScore = value ^ PublicHolder.Instance.GlobalData.myintSecretor; }
	}
	
	int CoinScore
	{
		get { return mCoinScore ^ PublicHolder.Instance.GlobalData.myintSecretor; }
		set { mCoinScore = value ^ PublicHolder.Instance.GlobalData.myintSecretor; }
	}
	
	public int CoinCount
	{
		get { return mCoinCount ^ PublicHolder.Instance.GlobalData.myintSecretor; }
		set { mCoinCount = value ^ PublicHolder.Instance.GlobalData.myintSecretor; }
	}
	
	public int CoinTotalNum
	{
		get { return mCoinTotalNum ^ PublicHolder.Instance.GlobalData.myintSecretor; }
		set { mCoinTotalNum = value ^ PublicHolder.Instance.GlobalData.myintSecretor; }
	}
	
	int TotalJumpCount
	{
		get { return mTotalJumpCount ^ PublicHolder.Instance.GlobalData.myintSecretor; }
		set { mTotalJumpCount = value ^ PublicHolder.Instance.GlobalData.myintSecretor; }
	}
	
	int TotalRollDownCount
	{
		get { return mTotalRollDownCount ^ PublicHolder.Instance.GlobalData.myintSecretor; }
		set { mTotalRollDownCount = value ^ PublicHolder.Instance.GlobalData.myintSecretor; }
	}
	
	public float TotalFlyTime
	{
		get { return mTotalFlyTime + PublicHolder.Instance.GlobalData.myfloatSecretor; }
		set { mTotalFlyTime = value - PublicHolder.Instance.GlobalData.myfloatSecretor; }
	}
	

	//-----------------------------------------------------------------------------

	private void PlayResultGetScore()
	{
		CSAudioControl.singleAudio.PlayAu_ResultGetScore();
	}
	
	private void ShowPerformAnim()
	{
		iTween.ScaleTo(TrScoreAdd.gameObject, iTween.Hash("y", 0, "time", 0.3f, "delay", 0.2f, "islocal", true));
		CSAudioControl.singleAudio.StopAu_ResultGetScore();
		
		CancelInvoke("LateShowPerformAnim");
		Invoke("LateShowPerformAnim", 0.6f);
	}
	
	private void LateShowPerformAnim()
	{
		// The grade comes from the total score converted to uint.
		Curpn 									= PublicHolder.Instance.GlobalData.GetPerformByScore((uint)Score_Total);
		TrPerform.localScale					= Vector3.one;
		int iIdx								= (int)Curpn;
		// The sprite animation index is clamped to at most 6, so grades beyond that share the last
		// frame.
		PSPerfrom.DoAnim(iIdx<=6?iIdx:6);
		
		// Grades F and E show no base or light. D and C use light scale 1, B and A use 1.5, and S
		// and above use 2. SS and SSS play their own animations with longer delays before the
		// reward sound.
		switch (Curpn) {
			case PerformName.F:
			case PerformName.E:
				TrPerformBase.localScale		= Vector3.zero;
				TrPerform.animation.Play("Anim_Perform1");
				TrPerformLight.localScale		= Vector3.zero;
				
				break;
			case PerformName.D:
			case PerformName.C:
				TrPerformBase.localScale		= Vector3.one;
				TrPerform.animation.Play("Anim_Perform1");
				TrPerformLight.localScale		= Vector3.one;
				Invoke("PlayPerformRewardSound", 0.3f);
				
				break;
			case PerformName.B:
			case PerformName.A:
				TrPerformBase.localScale		= Vector3.one;
				TrPerform.animation.Play("Anim_Perform1");
				TrPerformLight.localScale		= Vector3.one * 1.5f;
				Invoke("PlayPerformRewardSound", 0.3f);
				
				break;
			case PerformName.S:
				TrPerformBase.localScale		= Vector3.one;
				TrPerform.animation.Play("Anim_Perform1");
				TrPerformLight.localScale		= Vector3.one * 2.0f;
				Invoke("PlayPerformRewardSound", 0.3f);
				
				break;
			case PerformName.SS:
				TrPerformBase.localScale		= Vector3.one;
				TrPerform.animation.Play("Anim_Perform2");
				TrPerformLight.localScale		= Vector3.one * 2.0f;
				Invoke("PlayPerformRewardSound", 0.6f);
				
				break;
			case PerformName.SSS:
				TrPerformBase.localScale		= Vector3.one;
				TrPerform.animation.Play("Anim_Perform3");
				TrPerformLight.localScale		= Vector3.one * 2.0f;
				Invoke("PlayPerformRewardSound", 0.8f);
				
				break;
			default:
				break;
		}
		
		// The record check runs 0.3 seconds after the grade appears, whatever the grade.
		Invoke("CheckIfNewRecore", 0.3f);
	}

	private void PlayPerformRewardSound()
	{
		CSAudioControl.singleAudio.PlayAu_PerformReward();
	}
	
	private void CheckIfNewRecore()
	{
		// A new best updates both stored bests and clears the rank and friend list init flags so
		// those lists are rebuilt.
		int ithisScore	 						= (int)Score_Total;
		if (ithisScore > PublicHolder.Instance.GlobalData.totalBestScore)
		{
			isBestScore							 = true;
			hasInitRankList						 = false;
			hasInitFriendList					 = false;
			PublicHolder.Instance.GlobalData.totalBestScore = (uint)ithisScore;
			PublicHolder.Instance.GlobalData.myBestScore = (uint)ithisScore;

			// 达成新纪录后可以开启连续跳和地面拍打
			if (PublicHolder.Instance.GlobalData.totalBestScore >= 30000) {
				PublicHolder.Instance.GlobalData.Tutorial.CheckIfNewTeaching(TutorialKind.SkyToGround);
			}
			// The thresholds are checked separately, so one new best of 80000 or more requests all
			// three teaching steps.
			if (PublicHolder.Instance.GlobalData.totalBestScore >= 60000) {
				PublicHolder.Instance.GlobalData.Tutorial.CheckIfNewTeaching(TutorialKind.GroundBam);
			}

			if (PublicHolder.Instance.GlobalData.totalBestScore >= 80000) {
				PublicHolder.Instance.GlobalData.Tutorial.CheckIfNewTeaching(TutorialKind.FlyBam);
			}

			// A fresh record plays badge frame 1. A run when isBestScore was already set plays
			// frame 0. Both paths continue to PlayBestScoreAnim and CheckIfPassFriend, and only
			// the third path goes straight to the buttons.
			PSBestScore.DoAnim(1);
			Invoke("PlayBestScoreAnim", 0.3f);
		}
		else if (isBestScore)
		{
			// 如果之前已经是最好成绩
			hasInitRankList						 = false;
			// The earlier best flag also resets the list flags and overwrites myBestScore with
			// this run's score.
			hasInitFriendList					 = false;
			PublicHolder.Instance.GlobalData.myBestScore = (uint)ithisScore;
			PSBestScore.DoAnim(0);
			Invoke("PlayBestScoreAnim", 0.3f);
		}
		else
		{
			ShowBackMenuBtn();
		}
	}
	
	public void ShowNewTitle()
	{
		if(theNewTitle == null)
		{
			theNewTitle										= Instantiate(ObjNewTitle) as GameObject;
		}
	}
	
	public void ShowBackMenuBtn()
	{
		// 进击里的小人也会来点开分享和返回按钮，所以要停止进击里的动画
		if (csBtnManager.theDailyMission != null) {
			// Closes out any open daily mission panel before the buttons appear.
			CSDailyMission cscript = csBtnManager.theDailyMission.GetComponent<CSDailyMission>();
			cscript.OnNormalReward();
		}

		// Stops running tweens first, so a second call restarts the scale-in rather than stacking
		// another on top.
		iTween.Stop(TrShareBtn.gameObject);
		iTween.Stop(TrfinalBoardBtn.gameObject);

		iTween.ScaleTo(TrShareBtn.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f));
		iTween.ScaleTo(TrfinalBoardBtn.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "delay", 0.2f, "islocal", true));
	}

	private void PlayBestScoreAnim()
	{
		PSBestScore.transform.parent.animation.Play();
		Invoke ("CheckIfPassFriend", 0.1f);
	}
	
	/// <summary>
	/// Counts how many entries directly above the player, in the competition list and the friend
	/// list, now have a weekly high below the player's best. The count stops at the first entry not
	/// beaten.
	/// </summary>
	public void CheckIfPassFriend()
	{
		int iCompeIdx								= 0;
		int iFriIdx									= 0;
		
		try
		{
			CSGlobalData.CompetitionProperty obj			= PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition.Find(
																item => item!=null && item.id == PublicHolder.Instance.GlobalData.myId);
			if (obj != null && obj.Idx > 0)
			{
				// For example, with Idx 3 and entries 2, 1 and 0 at 500, 900 and 2000, a best of
				// 1000 gives a count of 2 and a new position of 1.
				for (int i=obj.Idx-1; i>=0; i--)
				{
					if (PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition[i]!=null && PublicHolder.Instance.GlobalData.myBestScore > PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition[i].thisWeekHighScore 
						&& PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition[i].id != PublicHolder.Instance.GlobalData.myId)
					{
						iCompeIdx++;
					}
					else
						break;
				}
			}

			CSGlobalData.FriendProperty objFri				= PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend.Find(
																item => item!=null && item.id == PublicHolder.Instance.GlobalData.myId);

			if (objFri != null && objFri.Idx > 0)
			{
				for (int i=objFri.Idx-1; i>=0; i--)
				{
					if (PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[i]!=null && PublicHolder.Instance.GlobalData.myBestScore > PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[i].thisWeekHighScore 
						&& PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[i].id != PublicHolder.Instance.GlobalData.myId)
					{
						iFriIdx++;
					}
					else
						break;
				}
			}
			
			// The pass animation needs the player in both lists and at least one entry passed.
			// Otherwise, or on any exception, the buttons are shown directly so the chain always
			// finishes.
			if ((iCompeIdx > 0 || iFriIdx > 0) && obj != null && objFri != null)
			{
				GameObject passFriend							= Instantiate(ObjPassFriend) as GameObject;
				passFriend.GetComponent<CSPassFriendLogic>().ShowPassFriendAnim(obj.Idx, obj.Idx - iCompeIdx, objFri.Idx, objFri.Idx - iFriIdx);
			}
			else
			{
				ShowBackMenuBtn();
			}
		}
		catch(Exception e)
		{
			PublicHolder.Instance.GlobalData.Logger(e.Message, false);
			ShowBackMenuBtn();
		}
	}
	
	//===========================
	private void CheckListOpenBtnsCount()
	{
		// Consumes opened buttons one at a time from the front. Each one spawns a reward effect
		// and adds 10000 score, and its tween calls back here until the list is empty.
		if (ListOpenBtns.Count > 0 && ListOpenBtns[0] != null) {
			CSAudioControl.singleAudio.PlayAu_NinjaGetSkillball();
			GameObject reward						 = Instantiate(p_OpenReward, ListOpenBtns[0].transform.position, Quaternion.identity) as GameObject;
			ListOpenBtns[0].transform.localScale	 = Vector3.zero;
			ListOpenBtns.RemoveAt(0);

			OpenBtnsToScore ();
		}
		else
		{
			theBlack.active							 = true;

			iTween.Stop(theBlack);
			
			CSAudioControl.singleAudio.PlayBGOver();
			// Once no buttons remain, the overlay fades to half alpha and its completion calls
			// FinalScoreBoardShow.
			iTween.ColorTo(theBlack, iTween.Hash("a", 0.5f, "time", 0.3f, "oncomplete", "FinalScoreBoardShow", "oncompletetarget", gameObject));
		}
	}

	void OpenBtnsToScore()
	{
		// The display tween starts from the current Score_Total, while the 10000 is added to
		// Score_Other.
		int iAdd								 = 10000;
		int iscore								 = (int)Score_Total;
		iTween.ValueTo(gameObject, iTween.Hash("from", iscore, "to", iscore + iAdd, "time", 0.2f, "delay", 0.1f, "onupdate", "UpdateScoreDisplay", "oncomplete", "CheckListOpenBtnsCount", "oncompletetarget", gameObject));
		Score_Other							 	+= iAdd;
	}

	void UpdateScoreDisplay(int iNewScore)
	{
		STScore.Text							 = iNewScore.ToString();
	}
	
	//===========================

	public void FinalScoreBoardHide()
	{
		// Destroys any daily mission panel, then moves the board and its halves back to their
		// hidden positions.
		if(csBtnManager.theDailyMission!=null)
		{
			Destroy(csBtnManager.theDailyMission);
		}
		TrFinalBoard.localPosition						= new Vector3(TrFinalBoard.localPosition.x, 500, 0);
		TrFinalBoardLeft.localPosition					= new Vector3(-300, TrFinalBoardLeft.localPosition.y, TrFinalBoardLeft.localPosition.z);
		TrfinalBoardRight.localPosition					= new Vector3(300, TrfinalBoardRight.localPosition.y, TrfinalBoardRight.localPosition.z);
		TrfinalBoardBtn.localScale						= Vector3.zero;
		SetFinalBoardToInitState();

		TrFinalBoard.GetComponent<CSOnEnable>().Hide();
	}

	/// <summary>
	/// Splits the text on the given separators into iSceneIdx, one int per piece. For example,
	/// "1,0,2" gives [1,0,2].
	/// </summary>
	private void ChangeStringToInt(string _str, params char[] _seperator)
	{
		string[] sTmp						= _str.Split(_seperator);

		if(sTmp == null || sTmp.Length <= 0)
			iSceneIdx					= new int[20]{ 0,0, 1,0, 2,0, 3,0, 4,0, 5,0, 6,0, 7,0, 8,0, 9,0 };
		else
		{
			iSceneIdx = new int[sTmp.Length];

			for (int i=0; i<sTmp.Length; i++)
			{
				// A piece that fails to parse becomes 0, so "a,3" gives [0,3].
				if(!int.TryParse(sTmp[i], out iSceneIdx[i]))
				{
					iSceneIdx[i]	= 0;
				}
			}

		}
	}

	public void ReStartGame()
	{
		csEnemy.totalPosAdd			= 0f;

		// Enemy setup runs only when the skip has finished or no skip is set.
		if (isSkipFinish || iskip == 0)
			StartIniting();

		PublicHolder.Instance.GlobalData.theGameState	= GameState.GameWillStart;
		
		csSkillUp.RefreshMonkeyShieldTime();
		
		EnableTrailRender();
		
#region 教程控制
		// In Tutorial mode, free movement is granted when the selected entry's name contains the
		// marker text or the tutorial check reports false.
		if(PublicHolder.Instance.GlobalData.theGameMode == GameMode.Tutorial)
		{
			if(SelectedTP.Name.Contains("考试") || !PublicHolder.Instance.GlobalData.Tutorial.CheckIfTutorial())
			{
				isTutorialNotControl					= false;
				isFreeMove								= true;
			}
		}
#endregion
	}

	/// <summary>
	/// Brings the in-game UI back at full scale and resumes skill collection. The blade is reset
	/// when asked, or when a skill reduction is active.
	/// </summary>
	void ShowSkillLogoAndScore(bool isSetBladeToNor)
	{
		TrGameUI.gameObject.SetActive(true);
		TrGameUI.GetComponent<CSOnEnable>().Show();

		TrGameUI.localScale		 					= Vector3.one;
		TrGameUILeft.localScale		 				= Vector3.one;

		// The in-game treasure indicator has its tween stopped and its x reset to 150.
		iTween.Stop (PSTreasureInGame.transform.parent.gameObject);
		PSTreasureInGame.transform.parent.localPosition						= new Vector3(150, PSTreasureInGame.transform.parent.localPosition.y, PSTreasureInGame.transform.parent.localPosition.z);

		PublicHolder.Instance.GlobalData.isPauseCollectSkill 	= false;
		
		inWeaponTime											= false;
		
		if(isSetBladeToNor || csSkillUp.isSkillReduce)
			csSkillUp.SetBladeToNor(true);
	}

	/// <summary>
	/// Collapses only the left part of the game UI, resetting the blade first if a skill reduction
	/// is active.
	/// </summary>
	void HideSkillLogoLeft()
	{
		if(csSkillUp.isSkillReduce)
		{
			csSkillUp.SetBladeToNor(true);
		}

		TrGameUILeft.localScale		 				= Vector3.zero;
	}
	
	/// <summary>
	/// Wraps the enemy start call. ReStartGame pairs it with EndIniting, which GameOverInitial
	/// calls at game over.
	/// </summary>
	void StartIniting()
	{
#region 初始化敌人
		csEnemy.StartInitEnemy();
#endregion
	}
	
	void EndIniting()
	{
#region 初始化敌人
		csEnemy.EndInitEnemy();
#endregion
	}
}
