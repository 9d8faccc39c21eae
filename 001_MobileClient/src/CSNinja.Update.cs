/*
 * Runs the player ninja's whole per-frame behaviour in a two-lane side-scroller: the opening
 * drop-in, screen colour transitions, coin pickup, boost and dragon-rush phases, the chasing line,
 * scoring, and touch or swipe input for jumping and flipping between the upper and lower lanes.
 * The work is a chain of boolean phase flags. Each active block eases a value (camera offset, move
 * rate, move factor, orthographic size, particle emission, position) toward a target at a fixed
 * rate times adjustDeltaTime. When the target is reached, the block snaps the value, clears its
 * own flag and sets the next one, so phases carry across frames. Shared state sits in
 * PublicHolder.Instance.GlobalData and in this instance's fields, and delayed follow-ups are
 * scheduled by name through Invoke.
 */
using System;
using UnityEngine;

public partial class CSNinja : MonoBehaviour
{
	private void Update()
	{
		// Real-time PvP is ticked from here only while a PvP match is running, the game is in the
		// Gaming state and this ninja is not dying.
		if (PvpManagerInGame.Instance.inPvp && PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming && !this.isDying)
		{
			PvpManagerInGame.Instance.Update();
		}
		// Everything below reads GlobalData, so the frame stops here when it is absent.
		if (PublicHolder.Instance.GlobalData == null)
		{
			return;
		}
		// While the Sigui dying state overlaps a boost, the screen is cleared at most once per 0.5
		// seconds of game time, and clearSceneTime holds the time of the last clear.
		if (this.siguiDying && this.isOnBoosting && this.colliderPre != null && Time.time - this.clearSceneTime >= 0.5f)
		{
			this.ClearScreen(true, true);
			this.clearSceneTime = Time.time;
		}
		// Without a boost, once SIGUIRUNTIME seconds have passed since siguiDieTime and the dragon
		// is not parented to this ninja, the Sigui death runs. colliderPre is nulled so the
		// condition cannot fire again, and the rest of the frame is skipped.
		if (this.siguiDying && !this.isOnBoosting && Time.time - this.siguiDieTime >= this.SIGUIRUNTIME && this.colliderPre != null && this.TrDragon.parent != this.myTrans)
		{
			this.doSiguiDie();
			this.colliderPre = null;
			return;
		}
		if (this.isSendBlade)
		{
			this.judgeSendBlade();
		}
		// adjustDeltaTime is the frame time capped at minDeltaTime, and every rate below is
		// multiplied by it. A hitch therefore cannot push a position, timer or ease far past its
		// target in one step. For example, if minDeltaTime were 0.05, a 0.2 second frame would
		// still advance by only 0.05.
		adjustDeltaTime = Mathf.Min(Time.deltaTime, this.minDeltaTime);
		// A pending competition reward is shown once, with the board, without it, or both,
		// depending on the two GlobalData flags. The request is then cleared so it does not repeat
		// next frame.
		if (this.isReadCompetitionReward)
		{
			if (PublicHolder.Instance.GlobalData.isShowRankRewardWithBoard)
			{
				this.ShowRankRewardBoard(true);
			}
			if (PublicHolder.Instance.GlobalData.isShowRankRewardWithoutBoard)
			{
				this.ShowRankRewardBoard(false);
			}
			this.isReadCompetitionReward = false;
		}
		// GameWillStart is the entry sequence before play begins. The setup block inside runs once
		// per entry, because it sets isGameWillStart at its end and that flag is cleared only when
		// the sequence hands over to Gaming.
		if (PublicHolder.Instance.GlobalData.theGameState == GameState.GameWillStart)
		{
			if (!PublicHolder.Instance.GlobalData.isGameWillStart)
			{
				int curLevel = PublicHolder.Instance.GlobalData.curLevel;
				// Showing the ninja, preparing the dragon and computing its score bonus happen
				// only when curLevel is 0. On any other level isShowNinja stays as it was, and the
				// animated entry below may not run.
				if (curLevel == 0)
				{
					this.isShowNinja = true;
					PublicHolder.Instance.GlobalData.dragonHandler.HandleDragon(PublicHolder.Instance.GlobalData.ninjaInUse.DragonName);
					this.fDragonScoreAdd = PublicHolder.Instance.GlobalData.dragonHandler.DragonScoreAdd(true);
					// The dragon opening is used only when isOpenRush is already set, either the
					// skip has finished or no skip was taken (iskip 0), and the ninja is not
					// already riding the dragon.
					if (isOpenRush)
					{
						if (this.isSkipFinish || this.iskip == 0)
						{
							if (!this.isInDragon)
							{
								this.PhenixFireTrigger();
								this.fDragonFlyDistance = 0f;
								// flPreMoveRate keeps the move rate from before the rush, so the
								// rush ending can ease GlobalData.flmoveRate back to exactly this
								// value.
								this.flPreMoveRate = PublicHolder.Instance.GlobalData.flmoveRate;
								// The particle line is created only when missing. The rush ending
								// destroys it, so a later rush builds a new one.
								if (this.ParLine == null)
								{
									GameObject parLine = (GameObject)UnityEngine.Object.Instantiate(this.ObjParLine);
									this.ParLine = parLine.GetComponent<ParticleSystem>();
								}
								// Extra flight distance applies only with iskip 1 and depends on
								// the play mode: Normal 2200, Speed 3700, Purgatory 5000, any
								// other mode 0. For example, Speed with a FlyDistance of 1000
								// gives fDragonFlyDistance 4700.
								int skipExtraDistance = 0;
								if (this.iskip == 1)
								{
									if (PublicHolder.Instance.GlobalData.playGameMode == PlayGameMode.Normal)
									{
										skipExtraDistance = 2200;
									}
									else if (PublicHolder.Instance.GlobalData.playGameMode == PlayGameMode.Speed)
									{
										skipExtraDistance = 3700;
									}
									else if (PublicHolder.Instance.GlobalData.playGameMode == PlayGameMode.Purgatory)
									{
										skipExtraDistance = 5000;
									}
								}
								this.fDragonFlyDistance = (float)(PublicHolder.Instance.GlobalData.dragonHandler.FlyDistance + skipExtraDistance);
								isOpenRush = true;
								// All rush phase flags start cleared and are set in turn once the
								// dragon reaches its seat during the entry below. isRushInputCtl
								// turns on enemy clearing, and player actions stay disabled until
								// the scene-down landing.
								this.isRushPrepare = false;
								this.isRushForward = false;
								this.isRushBackward = false;
								this.isRushing = false;
								this.isRushEnding = false;
								this.isRushInputCtl = true;
								this.isDisableNinjaAction = true;
								this.AdjustDragon();
								// The dragon score bonus raises Add_Other for the whole rush and
								// is subtracted again when the scene-down landing ends the rush.
								this.Add_Other += this.fDragonScoreAdd;
								this.isInDragon = true;
							}
						}
					}
					// Sigui with at least the first skill level starts the run with the fire skill
					// already granted and checked.
					if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.Sigui && PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex) >= NinjaSkillType.FirstSkill)
					{
						this.AddGetAmount(DictionarySkillTime.Fire);
						this.AddSkillAmount(DictionarySkillTime.Fire);
						this.CheckFire(false, false);
					}
					this.NinjaAnim.animation.Play("fall");
				}
				// Player input stays off during the entry, and the flag marks the one-time setup
				// as done for this entry.
				this.isDisableNinjaAction = true;
				PublicHolder.Instance.GlobalData.isGameWillStart = true;
			}
			// During the entry the ninja drifts right at 10 units per second, scaled by
			// flmoveFactor.
			this.myTrans.position += new Vector3(10f * adjustDeltaTime * this.flmoveFactor, 0f, 0f);
			if (this.isShowNinja)
			{
				// An unfinished skip: the camera slides toward its on-screen offset at 600 per
				// second while the ninja drops at 300 per second. Landing is detected 0.5 below
				// the upper lane, then y is snapped onto flUpYvalue.
				if (!this.isSkipFinish && this.iskip == 1)
				{
					if (this.csCamera.offsetX > this.flXoffsetOnScreen)
					{
						this.csCamera.offsetX -= 600f * adjustDeltaTime;
					}
					else
					{
						this.csCamera.offsetX = this.flXoffsetOnScreen;
					}
					this.myTrans.Translate(Vector3.up * -300f * adjustDeltaTime, Space.World);
					if (this.myTrans.position.y < this.flUpYvalue - 0.5f)
					{
						this.PlayRunAnim();
						this.myTrans.position = new Vector3(this.myTrans.position.x, this.flUpYvalue, this.myTrans.position.z);
						// Only the first landing after a skip plays smoke and the weapon attack
						// and schedules MoveOutScreen at 0.8 seconds and MoveOutScreenFinish at
						// 2.3 seconds. isFirstSkip stops them being scheduled again.
						if (this.isFirstSkip)
						{
							this.SmokeShow(this.p_smokedown, Quaternion.Euler(0f, 0f, 0f), -40f);
							this.isFirstSkip = false;
							this.isMoveOut = false;
							this.WeaponAttack(-100);
							base.Invoke("MoveOutScreen", 0.8f);
							base.Invoke("MoveOutScreenFinish", 2.3f);
						}
						this.isDisableNinjaAction = false;
					}
					// The equality test works because both the camera offset and the height are
					// snapped onto their targets. Vector3.left times -200 moves the ninja right at
					// 200 units per second.
					if (this.csCamera.offsetX == this.flXoffsetOnScreen && this.myTrans.position.y == this.flUpYvalue)
					{
						this.myTrans.Translate(Vector3.left * -200f * adjustDeltaTime, Space.World);
					}
				}
				else
				{
					// The regular entry. The camera slide and the drop behave as in the skip path,
					// but what ends the entry depends on whether the rush is open.
					if (this.csCamera.offsetX > this.flXoffsetOnScreen)
					{
						this.csCamera.offsetX -= 600f * adjustDeltaTime;
					}
					else
					{
						this.csCamera.offsetX = this.flXoffsetOnScreen;
					}
					this.myTrans.Translate(Vector3.up * -300f * adjustDeltaTime, Space.World);
					// With the rush open, the ninja's drop stops at y 80 while the dragon flies
					// toward v3DragonPos at 2000 units per second. It is treated as arrived within
					// 50 units; for example, from 300 away that takes about 0.15 seconds.
					if (isOpenRush)
					{
						if (this.myTrans.position.y < 80f)
						{
							this.myTrans.position = new Vector3(this.myTrans.position.x, 80f, this.myTrans.position.z);
						}
						if ((this.TrDragon.localPosition - this.v3DragonPos).magnitude > 50f)
						{
							this.TrDragon.localPosition += (this.v3DragonPos - this.TrDragon.localPosition).normalized * 2000f * adjustDeltaTime;
						}
						else
						{
							// On arrival the dragon's fly animation speeds up and the prepare and
							// forward rush phases start. fRushNinjaPos stores the base height for
							// the bobbing motion, and the state switches to Gaming, which ends the
							// entry.
							this.DragonAnim.animation["fly"].speed = 12f;
							this.isRushPrepare = true;
							this.isRushForward = true;
							this.NinjaAnim.animation.Play("drive");
							this.TrDragon.localPosition = this.v3DragonPos;
							this.fRushNinjaPos = (int)this.myTrans.position.y;
							this.isShowNinja = false;
							PublicHolder.Instance.GlobalData.isGameWillStart = false;
							PublicHolder.Instance.GlobalData.theGameState = GameState.Gaming;
							if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.RealTimePVP)
							{
								this.TrLineChasePoint.GetComponent<PvpLineChase>().Init();
							}
							// The friend ninja index starts at the last entry of ListAllCharacter,
							// and ShowFriendNinja is scheduled half a second later.
							this.iFriendIndex = PublicHolder.Instance.GlobalData.ListAllCharacter.Count - 1;
							base.Invoke("ShowFriendNinja", 0.5f);
							CSAudioControl.singleAudio.PlayBGMusic();
						}
					}
					else
					{
						// Without the rush, the ninja lands on the upper lane with smoke, and
						// player actions are enabled.
						if (this.myTrans.position.y < this.flUpYvalue - 0.5f)
						{
							this.PlayRunAnim();
							this.myTrans.position = new Vector3(this.myTrans.position.x, this.flUpYvalue, this.myTrans.position.z);
							this.SmokeShow(this.p_smokedown, Quaternion.Euler(0f, 0f, 0f), -40f);
							this.isDisableNinjaAction = false;
							if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.Baifa)
							{
								// Baifa at exactly SecondSkill starts with a boost. Because this
								// equality is tested first, the following >= branch only catches
								// higher levels, which start the god skill instead.
								if (PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex) == NinjaSkillType.SecondSkill)
								{
									this.AddGetAmount(DictionarySkillTime.Boost);
									this.AddSkillAmount(DictionarySkillTime.Boost);
									this.CheckBoostLevel(false, 100f, false);
								}
								else if (PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex) >= NinjaSkillType.SecondSkill)
								{
									this.AddGetAmount(DictionarySkillTime.Boost);
									this.AddSkillAmount(DictionarySkillTime.Boost);
									this.ResetBaifaGodSkill();
									this.initBaifaGodSkill(this.BaifaGodSkillTime, false, false);
								}
							}
						}
						// The entry ends once the camera offset and the ninja's height are both
						// snapped onto their targets. The state then becomes Gaming and the
						// friend, music, PvP line and dragon follow-up start.
						if (this.csCamera.offsetX == this.flXoffsetOnScreen && this.myTrans.position.y == this.flUpYvalue)
						{
							this.isShowNinja = false;
							PublicHolder.Instance.GlobalData.isGameWillStart = false;
							PublicHolder.Instance.GlobalData.theGameState = GameState.Gaming;
							this.iFriendIndex = PublicHolder.Instance.GlobalData.ListAllCharacter.Count - 1;
							base.Invoke("ShowFriendNinja", 0.5f);
							CSAudioControl.singleAudio.PlayBGMusic();
							if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.RealTimePVP)
							{
								this.TrLineChasePoint.GetComponent<PvpLineChase>().Init();
							}
							this.DragonFollowing();
						}
					}
				}
			}
		}
		// Colour reveal: the radius of the coloured circle grows at 780 per second until it
		// reaches 1000. It then jumps to 10000 so the circle covers the screen, and the grey
		// factor is zeroed. From 0 the growth takes about 1.3 seconds. The circle centre follows
		// TrCirclePos every frame.
		if (this.isCircleChangeToColor)
		{
			if (this.fRadius < 1000f)
			{
				this.fRadius += adjustDeltaTime * 780f;
			}
			else
			{
				this.fRadius = 10000f;
				this.isCircleChangeToColor = false;
				Shader.SetGlobalFloat("_NotColor_GreyFactor", 0f);
			}
			Shader.SetGlobalFloat("_NotColor_Radius", this.fRadius);
			Shader.SetGlobalFloat("_NotColor_Center_x", this.TrCirclePos.position.x);
			Shader.SetGlobalFloat("_NotColor_Center_y", this.TrCirclePos.position.y);
		}
		// The reverse transition shrinks the circle at 5000 per second and clamps it at 0. From
		// 10000 that takes 2 seconds.
		if (this.isCircleChangeToGrey)
		{
			if (this.fRadius > 0f)
			{
				this.fRadius -= adjustDeltaTime * 5000f;
			}
			else
			{
				this.fRadius = 0f;
				this.isCircleChangeToGrey = false;
			}
			Shader.SetGlobalFloat("_NotColor_Radius", this.fRadius);
			Shader.SetGlobalFloat("_NotColor_Center_x", this.TrCirclePos.position.x);
			Shader.SetGlobalFloat("_NotColor_Center_y", this.TrCirclePos.position.y);
		}
		// A whole-screen fade from grey at 2 units per second, clamped at 0. From a factor of 1 it
		// takes half a second.
		if (this.isNormalChangeToColor)
		{
			this.fGreyFactor -= adjustDeltaTime * 2f;
			if (this.fGreyFactor <= 0f)
			{
				this.fGreyFactor = 0f;
				this.isNormalChangeToColor = false;
			}
			Shader.SetGlobalFloat("_NotColor_GreyFactor", this.fGreyFactor);
		}
		if (PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming)
		{
			this.gameTime += adjustDeltaTime;
			// Invulnerability counts down in game time. When it runs out, the head scale and the
			// face's fixed scale are restored, each only if that object exists.
			if (this.isUnattackable.Value)
			{
				this.flUnattackTime -= adjustDeltaTime;
				if (this.flUnattackTime <= 0f)
				{
					this.isUnattackable.Value = false;
					if (this.theCurHead != null)
					{
						this.theCurHead.transform.localScale = Vector3.one;
					}
					if (this.face != null)
					{
						this.face.transform.localScale = new Vector3(0.12922f, 0.4132f, 0.1277f);
					}
				}
			}
			// Only the first coin found within 30 units is collected per frame. It is told to fly
			// to the ninja, moved under the camera's parent and removed from AllCoins. The break
			// also stops the loop from reading past an index shifted by RemoveAt.
			if (PublicHolder.Instance.GlobalData.AllCoins.Count > 0)
			{
				for (int i = 0; i < PublicHolder.Instance.GlobalData.AllCoins.Count; i++)
				{
					if ((this.myTrans.position - PublicHolder.Instance.GlobalData.AllCoins[i].transform.position).magnitude < 30f)
					{
						PublicHolder.Instance.GlobalData.AllCoins[i].transform.GetComponent<CSCoin>().TargetNinja = this.myTrans;
						PublicHolder.Instance.GlobalData.AllCoins[i].transform.GetComponent<CSCoin>().isToNinja = true;
						Transform transform = PublicHolder.Instance.GlobalData.AllCoins[i].transform;
						transform.parent = Camera.mainCamera.transform.parent;
						PublicHolder.Instance.GlobalData.AllCoins.RemoveAt(i);
						break;
					}
				}
			}
			// Coins are pulled in by the magnet, boost, thunder, the rush, Baifa's god skill, or
			// the monkey with at least the first skill while flying on its cloud (jumpCount 3 or
			// more).
			if (PublicHolder.Instance.GlobalData.isAutoGetCoin || this.isOnBoosting || this.isThundering || isOpenRush || this.isBaifaGodSkill || (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.monkey && PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex) >= NinjaSkillType.FirstSkill && this.jumpCount.Value >= 3))
			{
				if (PublicHolder.Instance.GlobalData.isAutoGetCoin && this.isGetMagnet)
				{
					this.AddSkillTime(DictionarySkillTime.Magnet, adjustDeltaTime);
				}
				this.AbsortCoin();
				// The magnet's remaining time counts down. Below 2 seconds a warning plays once,
				// guarded by isCoinFollowWarning. At 0 the magnet ends, its follow effect is
				// destroyed and the warning flag is reset for the next magnet.
				if (PublicHolder.Instance.GlobalData.isAutoGetCoin)
				{
					this.flHaveAutoCoinTime -= adjustDeltaTime;
					if (this.flHaveAutoCoinTime < 2f && !this.isCoinFollowWarning)
					{
						this.isCoinFollowWarning = true;
						if (this.theCoinFollow != null)
						{
							this.CoinFollowWarning();
						}
					}
					if (this.flHaveAutoCoinTime <= 0f)
					{
						this.isGetMagnet = false;
						this.isCoinFollowWarning = false;
						if (this.theCoinFollow != null)
						{
							UnityEngine.Object.Destroy(this.theCoinFollow);
						}
						PublicHolder.Instance.GlobalData.isAutoGetCoin = false;
					}
				}
			}
			// The boost runs as a chain of phases: waiting, moving into place, boosting, winding
			// down, then clean-up. Each frame can advance at most through the blocks that follow
			// in order.
			if (this.isOnBoosting)
			{
				// The boost starts only when the ninja stands exactly on a lane. Landings snap y,
				// so the exact comparison is met once the ninja is grounded.
				if (this.isWaitBoosting && (this.myTrans.position.y == this.flUpYvalue || this.myTrans.position.y == this.flDownYvalue))
				{
					this.ObjCameraShadow.SetActive(true);
					this.NinjaAnim.animation.Play("rush");
					this.isDisableNinjaAction = false;
					this.isWaitBoosting = false;
					this.isToBoostPlace = true;
					if (!this.isThundering)
					{
						for (int j = 0; j < this.theShadow.Length; j++)
						{
							if (this.theShadow[j] != null)
							{
								this.theShadow[j].GetComponent<CSNinjaShadowBehaviour>().ShadowToPlace();
							}
						}
					}
				}
				// Ramp-up: emission rises toward 50 at 50 per second, move rate to 5 at 30 per
				// second, move factor to 8 at 30 per second, and the camera zooms from its size to
				// 90 at 30 per second. Only the camera reaching 90 advances to the boost itself;
				// from 120 that takes 1 second.
				if (this.isToBoostPlace)
				{
					if (this.ParLine.emissionRate < 50f)
					{
						this.ParLine.emissionRate += adjustDeltaTime * 50f;
					}
					if (PublicHolder.Instance.GlobalData.flmoveRate < 5f)
					{
						PublicHolder.Instance.GlobalData.flmoveRate += adjustDeltaTime * 30f;
					}
					else
					{
						PublicHolder.Instance.GlobalData.flmoveRate = 5f;
					}
					if (this.flmoveFactor < 8f)
					{
						this.flmoveFactor += 30f * adjustDeltaTime;
					}
					else
					{
						this.flmoveFactor = 8f;
					}
					if (Camera.mainCamera.orthographicSize > 90f)
					{
						Camera.mainCamera.orthographicSize -= adjustDeltaTime * 30f;
					}
					else
					{
						Camera.mainCamera.orthographicSize = 90f;
						this.isToBoostPlace = false;
						this.isBoosting = true;
					}
				}
				// Skill time is credited to HeiFengJian when the boost comes from the weapon,
				// otherwise to Boost. When flHaveBoostTime reaches 0, the shadows are told to get
				// ready to hide and the wind-down begins.
				if (this.isBoosting)
				{
					if (!this.isBoostWeapon)
					{
						this.AddSkillTime(DictionarySkillTime.Boost, adjustDeltaTime);
					}
					else
					{
						this.AddSkillTime(DictionarySkillTime.HeiFengJian, adjustDeltaTime);
					}
					this.flHaveBoostTime -= adjustDeltaTime;
					if (this.flHaveBoostTime <= 0f)
					{
						this.isBoosting = false;
						this.isBoostWillEnd = true;
						for (int k = 0; k < this.theShadow.Length; k++)
						{
							if (this.theShadow[k] != null)
							{
								this.theShadow[k].GetComponent<CSNinjaShadowBehaviour>().ShadowReadyToHide();
							}
						}
					}
				}
				// Wind-down mirrors the ramp: emission falls to 0, move factor to 2, move rate to
				// flPreMoveRate, and the camera size returns to 120.
				if (this.isBoostWillEnd)
				{
					if (this.ParLine.emissionRate > 0f)
					{
						this.ParLine.emissionRate -= adjustDeltaTime * 50f;
					}
					if (this.flmoveFactor > 2f)
					{
						this.flmoveFactor -= 30f * adjustDeltaTime;
					}
					else
					{
						this.flmoveFactor = 2f;
					}
					if (PublicHolder.Instance.GlobalData.flmoveRate > this.flPreMoveRate)
					{
						PublicHolder.Instance.GlobalData.flmoveRate -= adjustDeltaTime * 30f;
					}
					else
					{
						PublicHolder.Instance.GlobalData.flmoveRate = this.flPreMoveRate;
					}
					if (Camera.mainCamera.orthographicSize < 120f)
					{
						Camera.mainCamera.orthographicSize += adjustDeltaTime * 30f;
					}
					else
					{
						Camera.mainCamera.orthographicSize = 120f;
					}
					// The boost finishes only when both the camera size and the move rate sit
					// exactly on their targets. The else branches above snap them, so both
					// conditions are eventually met.
					if (Camera.mainCamera.orthographicSize == 120f && PublicHolder.Instance.GlobalData.flmoveRate == this.flPreMoveRate)
					{
						this.isBoostWillEnd = false;
						this.NinjaColider.radius = 5f;
						this.isOnBoosting = false;
						// The clean-up resets the collider radius to 5, disables the shadow camera
						// after 1 second, destroys the particle line, grants 1 second of
						// invulnerability, clears the screen and starts the colour reveal.
						base.Invoke("DisableShadowCamera", 1f);
						if (this.ParLine != null)
						{
							UnityEngine.Object.Destroy(this.ParLine.gameObject);
						}
						this.NinjaUnattck(1f, false);
						this.ClearScreen(false, false);
						this.CircleChangeToColor();
						this.PlayRunAnim();
						// The ninja's height picks the landing: at or above -32 it falls to the
						// upper lane, below that it travels to the lower lane through
						// isToLineDown.
						if (this.myTrans.position.y >= -32f)
						{
							this.isDown = true;
						}
						else
						{
							this.isDown = false;
							this.isToLineDown = true;
						}
					}
				}
			}
			this.DealBaifaSkill();
			// While the rush is open, its skill time accrues every frame, whichever rush phase is
			// active.
			if (isOpenRush)
			{
				this.AddSkillTime(DictionarySkillTime.OpenRush, adjustDeltaTime);
				if (this.isRushInputCtl)
				{
					// Every active small enemy the ninja has passed (x less than the ninja's)
					// becomes energy and is told to destroy itself. The third argument of
					// EnemyTurnToEnergy is false here and true for regular enemies in the next
					// loop.
					for (int l = PublicHolder.Instance.GlobalData.AllSmallEnemys.Count - 1; l >= 0; l--)
					{
						if (PublicHolder.Instance.GlobalData.AllSmallEnemys[l] != null)
						{
							if (PublicHolder.Instance.GlobalData.AllSmallEnemys[l].activeSelf)
							{
								if (PublicHolder.Instance.GlobalData.AllSmallEnemys[l].transform.position.x < this.myTrans.position.x)
								{
									this.EnemyTurnToEnergy(PublicHolder.Instance.GlobalData.AllSmallEnemys[l].transform.position, 3, false, false);
									PublicHolder.Instance.GlobalData.AllSmallEnemys[l].SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);
								}
							}
						}
					}
					for (int m = PublicHolder.Instance.GlobalData.AllEnemys.Count - 1; m >= 0; m--)
					{
						if (PublicHolder.Instance.GlobalData.AllEnemys[m] != null)
						{
							if (PublicHolder.Instance.GlobalData.AllEnemys[m].activeSelf)
							{
								if (PublicHolder.Instance.GlobalData.AllEnemys[m].transform.position.x < this.myTrans.position.x)
								{
									this.EnemyTurnToEnergy(PublicHolder.Instance.GlobalData.AllEnemys[m].transform.position, 3, true, false);
									PublicHolder.Instance.GlobalData.AllEnemys[m].SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);
								}
							}
						}
					}
					// A friend ninja shown on screen and already passed is dismissed. A friend
					// coin spawns 30 units nearer the camera on z and is parented to the camera,
					// and CustomerExp runs 0.08 seconds later.
					if (this.TrFriendNinja.GetComponent<CSNinjaCustomer>().isShowOnScreen && this.TrFriendNinja.position.x < this.myTrans.position.x && this.TrFriendNinja.gameObject.activeSelf)
					{
						base.Invoke("CustomerExp", 0.08f);
						this.TrFriendNinja.gameObject.SendMessage("DismissOnScreen", SendMessageOptions.DontRequireReceiver);
						GameObject friendCoin = (GameObject)UnityEngine.Object.Instantiate(this.ObjFriendCoin, this.TrFriendNinja.transform.position + new Vector3(0f, 0f, -30f), Quaternion.identity);
						friendCoin.transform.parent = Camera.mainCamera.transform;
					}
				}
				// Rush preparation raises the move rate toward 5 at 60 per second and the move
				// factor toward 8 at 30 per second. The phase ends when the factor hits 8; from 2
				// that takes 0.2 seconds.
				if (this.isRushPrepare)
				{
					if (PublicHolder.Instance.GlobalData.flmoveRate < 5f)
					{
						PublicHolder.Instance.GlobalData.flmoveRate += 60f * adjustDeltaTime;
					}
					else
					{
						PublicHolder.Instance.GlobalData.flmoveRate = 5f;
					}
					if (this.flmoveFactor < 8f)
					{
						this.flmoveFactor += 30f * adjustDeltaTime;
					}
					else
					{
						this.isRushPrepare = false;
						this.flmoveFactor = 8f;
					}
					if (this.ParLine.emissionRate < 50f)
					{
						this.ParLine.emissionRate += adjustDeltaTime * 50f;
					}
				}
				if (this.isRushForward)
				{
					// The camera offset shrinks by 10 times adjustDeltaTime of its own value each
					// frame, an exponential approach. Below 20 it switches to the backward phase,
					// which eases the offset back at 100 per second to flXoffsetOnScreen and then
					// starts the rush proper.
					if (this.csCamera.offsetX > 20f)
					{
						this.csCamera.offsetX -= this.csCamera.offsetX * 10f * adjustDeltaTime;
					}
					else
					{
						this.isRushForward = false;
						this.isRushBackward = true;
					}
				}
				if (this.isRushBackward)
				{
					if (this.csCamera.offsetX < this.flXoffsetOnScreen)
					{
						this.csCamera.offsetX += adjustDeltaTime * 100f;
					}
					else
					{
						this.isRushBackward = false;
						this.isRushing = true;
						this.csCamera.offsetX = this.flXoffsetOnScreen;
					}
				}
				// During preparation and the rush the ninja bobs on a sine around fRushNinjaPos.
				// The angle advances 2π per second, so it makes one full cycle per second with an
				// amplitude of 5 units.
				if (this.isRushPrepare || this.isRushing)
				{
					this.fRushAngle += adjustDeltaTime * Mathf.PI * 2f;
					this.myTrans.position = new Vector3(this.myTrans.position.x, (float)this.fRushNinjaPos + Mathf.Sin(this.fRushAngle) * 5f, this.myTrans.position.z);
				}
				// The rush ends once the distance run exceeds fDragonFlyDistance. Enemy clearing
				// stops at the same moment.
				if (this.isRushing && this.flDistance > this.fDragonFlyDistance)
				{
					this.isRushing = false;
					this.isRushEnding = true;
					this.isRushInputCtl = false;
				}
				// The rush ending eases emission, move factor and move rate back as the boost
				// does. Only the move rate reaching flPreMoveRate sends the dragon out and
				// destroys the particle line. isOpenRush itself stays set until the scene-down
				// landing.
				if (this.isRushEnding)
				{
					if (this.ParLine.emissionRate > 0f)
					{
						this.ParLine.emissionRate -= adjustDeltaTime * 50f;
					}
					if (this.flmoveFactor > 2f)
					{
						this.flmoveFactor -= 30f * adjustDeltaTime;
					}
					else
					{
						this.flmoveFactor = 2f;
					}
					if (PublicHolder.Instance.GlobalData.flmoveRate > this.flPreMoveRate)
					{
						PublicHolder.Instance.GlobalData.flmoveRate -= 30f * adjustDeltaTime;
					}
					else
					{
						this.DragonAnim.animation["fly"].speed = 10f;
						this.DragonOut();
						PublicHolder.Instance.GlobalData.flmoveRate = this.flPreMoveRate;
						this.flmoveFactor = 2f;
						if (this.ParLine != null)
						{
							UnityEngine.Object.Destroy(this.ParLine.gameObject);
						}
						this.isRushEnding = false;
					}
				}
			}
			if (this.isLineStateChasing)
			{
				// Line chase camera motion: the offset retreats to 180 at 400 per second, then
				// returns to flXoffsetOnScreen at 40 per second.
				if (this.isNinjaRetreat)
				{
					if (this.csCamera.offsetX < 180f)
					{
						this.csCamera.offsetX += 400f * adjustDeltaTime;
					}
					else
					{
						this.isNinjaRetreat = false;
						this.isNinjaGoForward = true;
					}
				}
				if (this.isNinjaGoForward)
				{
					if (this.csCamera.offsetX > this.flXoffsetOnScreen)
					{
						this.csCamera.offsetX -= 40f * adjustDeltaTime;
					}
					else
					{
						this.csCamera.offsetX = this.flXoffsetOnScreen;
						this.isNinjaGoForward = false;
					}
				}
				if (!this.isLineReachNinjaFoot)
				{
					// The chase point closes in on the ninja's foot at a speed equal to its x gap
					// to the ninja, with a floor of 20 per second. A gap of 100 moves it at 100
					// units per second, and a small gap never stalls it.
					if (this.TrLineChasePoint.position.x < this.TrLineNinjaFoot.position.x)
					{
						float chaseSpeed = this.myTrans.position.x - this.TrLineChasePoint.position.x;
						if (chaseSpeed < 20f)
						{
							chaseSpeed = 20f;
						}
						this.TrLineChasePoint.position += new Vector3(chaseSpeed * adjustDeltaTime, 0f, 0f);
					}
					else
					{
						this.isLineReachNinjaFoot = true;
						this.TrLineChasePoint.position = this.TrLineNinjaFoot.position;
					}
				}
				else
				{
					// After reaching the foot, the point slides linearly back toward TrLineNotSeen
					// as flCurChaseTime runs down, with fFixChaseTime as the full span and at
					// least 4. For example, with a span of 4 and 1 second left, it sits a quarter
					// of the way from NotSeen to the foot.
					this.flCurChaseTime -= adjustDeltaTime;
					if (this.flCurChaseTime > 0f)
					{
						if (this.fFixChaseTime <= 4f)
						{
							this.fFixChaseTime = 4f;
						}
						this.TrLineChasePoint.position = new Vector3(this.TrLineNotSeen.position.x + this.flCurChaseTime / this.fFixChaseTime * (this.TrLineNinjaFoot.position.x - this.TrLineNotSeen.position.x), this.TrLineChasePoint.position.y, this.TrLineChasePoint.position.z);
					}
					else
					{
						this.TrLineChasePoint.position = this.TrLineNotSeen.position;
						this.isLineStateChasing = false;
						this.isLineReachNinjaFoot = false;
						PublicHolder.Instance.GlobalData.isLineChasing = false;
					}
				}
			}
			// When the line falls over, its point moves toward TrLineOverPos at twice the
			// remaining distance, at least 100 per second. Once the ninja has dropped below y
			// -400, the continue button appears, or the PvP run completes in real-time PvP.
			if (this.isLineFallOver)
			{
				if (this.TrLineChasePoint.position.x < this.TrLineOverPos.position.x)
				{
					float fallOverChaseSpeed = (this.TrLineOverPos.position - this.TrLineChasePoint.position).magnitude;
					if (fallOverChaseSpeed < 50f)
					{
						fallOverChaseSpeed = 50f;
					}
					this.TrLineChasePoint.position += new Vector3(fallOverChaseSpeed * adjustDeltaTime * 2f, 0f, 0f);
				}
				if (this.myTrans.position.y < -400f)
				{
					this.isLineFallOver = false;
					if (PublicHolder.Instance.GlobalData.theGameMode != GameMode.RealTimePVP)
					{
						this.ContinueBtnShow();
					}
					else
					{
						this.NinjaNewPvpComplete();
					}
				}
			}
			// The line pulls back at 150 units per second until it reaches TrLineNotSeen, where it
			// is snapped.
			if (this.isLineToNotSeenPos)
			{
				if (this.TrLineChasePoint.position.x > this.TrLineNotSeen.position.x)
				{
					this.TrLineChasePoint.position -= new Vector3(150f * adjustDeltaTime, 0f, 0f);
				}
				else
				{
					this.isLineToNotSeenPos = false;
					this.TrLineChasePoint.position = this.TrLineNotSeen.position;
				}
			}
			// Foot smoke shows only while y is exactly on a lane. This relies on landings snapping
			// y onto flUpYvalue or flDownYvalue.
			if (this.myTrans.position.y == this.flUpYvalue)
			{
				this.SmokeShow(this.p_smokefoot, Quaternion.Euler(0f, 180f, 0f), -47f);
			}
			else if (this.myTrans.position.y == this.flDownYvalue)
			{
				this.SmokeShow(this.p_smokefoot, Quaternion.Euler(0f, 0f, 180f), -62f);
			}
			// Forward speed is 50 units per second times flmoveFactor.
			this.myTrans.position += new Vector3(50f * adjustDeltaTime * this.flmoveFactor, 0f, 0f);
			// Distance gained is adjustDeltaTime × (flmoveFactor×50 − (100 −
			// flmoveRate×flBaseMoveRate)) × 0.05, and each unit of distance adds 40 base score.
			// For example, with factor 2, rate 1 and base 20: 100 − 80 = 20, times 0.05 gives 1
			// distance and 40 score per second.
			this.fDisAdd = adjustDeltaTime * (this.flmoveFactor * 50f - (100f - PublicHolder.Instance.GlobalData.flmoveRate * PublicHolder.Instance.GlobalData.flBaseMoveRate)) * 0.05f;
			this.flDistance += this.fDisAdd;
			this.AddScoreBase(this.fDisAdd * 40f);
			// Every fifth frame outside the tutorial, the score label refreshes, halved in Speed
			// and Purgatory. In real-time PvP the running time is shown instead.
			if (Time.frameCount % 5 == 0 && PublicHolder.Instance.GlobalData.theGameMode != GameMode.Tutorial)
			{
				if (PublicHolder.Instance.GlobalData.theGameMode != GameMode.RealTimePVP)
				{
					switch (PublicHolder.Instance.GlobalData.playGameMode)
					{
					case PlayGameMode.Speed:
						this.STScore.Text = ((int)(this.Score_Total * 0.5f)).ToString();
						break;
					case PlayGameMode.Purgatory:
						this.STScore.Text = ((int)(this.Score_Total * 0.5f)).ToString();
						break;
					default:
						this.STScore.Text = ((int)this.Score_Total).ToString();
						break;
					}
				}
				else if (this.timeShow != null)
				{
					this.timeShow.Show(PvpManagerInGame.Instance.RunningTime);
				}
				// The score gained since the last refresh is split into bonus pools by percentage.
				// A gain of 200 with Add_Level 10 adds 20 to Score_LevelAdd. Score_Before then
				// moves up so no gain is counted twice.
				float scoreGain = this.Score_Total - this.Score_Before;
				this.Score_LevelAdd += scoreGain * this.Add_Level * 0.01f;
				this.Score_Character += scoreGain * this.Add_Character * 0.01f;
				this.Score_Weapon += scoreGain * this.Add_Weapon * 0.01f;
				this.Score_Other += scoreGain * this.Add_Other * 0.01f;
				this.Score_Before = this.Score_Total;
			}
			// Button mode (iOperationMode 0). Only the first touch that began this frame is
			// handled, because the loop breaks right after it.
			if (Input.touchCount > 0 && !this.isDisableNinjaAction && !PublicHolder.Instance.GlobalData.isBtnClick && !this.isDying && PublicHolder.Instance.GlobalData.iOperationMode == 0 && !isTutorialNotControl)
			{
				for (int n = 0; n < Input.touchCount; n++)
				{
					if (Input.GetTouch(n).phase == TouchPhase.Began)
					{
						this.prePos = Input.GetTouch(n).position;
						// A new tap while the monkey is on its cloud ends the flight and starts a
						// fall.
						if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.monkey && this.jumpCount.Value >= 3)
						{
							this.HideCloud();
							this.NinjaAnim.animation.Play("fall");
							this.isFly = false;
							this.isDown = true;
						}
						bool tappedRight = false;
						bool tappedLeft = false;
						Ray ray = Camera.mainCamera.ScreenPointToRay(this.prePos);
						RaycastHit raycastHit;
						// A tap counts only when its ray hits a collider tagged screenArea. Taps
						// on the right half of the screen act as jump, and taps on the left half
						// act as flip down.
						if (Physics.Raycast(ray, out raycastHit, float.PositiveInfinity, ~LayerMask.NameToLayer("screenArea")) && raycastHit.collider.tag == "screenArea")
						{
							if (this.prePos.x > (float)(Screen.width / 2))
							{
								// In a guided tutorial only the expected side is accepted: finger
								// tag 1 for right, 2 for left. Any other tap ends the whole
								// frame's update at once.
								if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Tutorial && !isFreeMove)
								{
									if (this.iFingerTag != 1)
									{
										return;
									}
									this.ContinueTutorial();
								}
								this.ActiveRightBtn();
								tappedRight = true;
							}
							else
							{
								if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Tutorial && !isFreeMove)
								{
									if (this.iFingerTag != 2)
									{
										return;
									}
									this.ContinueTutorial();
								}
								tappedLeft = true;
								this.CheckJueYingJump();
								this.ActiveLeftBtn();
							}
						}
						if (tappedRight)
						{
							this.jumpCount.Value++;
							if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.monkey)
							{
								// For the monkey, the right button shows frame 0 on the first
								// press and frame 2 on later presses.
								if (this.jumpCount.Value <= 1)
								{
									this.ObjPressRight.GetComponent<PackedSprite>().DoAnim(0);
								}
								else
								{
									this.ObjPressRight.GetComponent<PackedSprite>().DoAnim(2);
								}
							}
							// On or above the upper lane: the first jump rises up to 70, the
							// second up to 50 with a spin. XiaoShimei and Baifa get a third
							// spinning jump, and the monkey's third press starts cloud flight
							// instead. None of these apply during boost, thunder or Baifa's god
							// skill.
							if (this.myTrans.position.y >= this.flUpYvalue)
							{
								if (!this.isOnBoosting && !this.isThundering && !this.isBaifaGodSkill)
								{
									if (this.jumpCount.Value <= 2)
									{
										this.TotalJumpCount++;
										this.preYValue = this.myTrans.position.y;
										if (this.jumpCount.Value == 1)
										{
											this.intYLimit = 70;
											this.NinjaAnim.animation.Play("jump");
											CSAudioControl.singleAudio.PlayAu_1jump();
											this.SmokeShow(this.p_smokejump, Quaternion.Euler(0f, 0f, 0f), -27f);
										}
										else
										{
											this.intYLimit = 50;
											this.NinjaAnim.animation.Play("jump2");
											CSAudioControl.singleAudio.PlayAu_2jump();
											this.isRotate = true;
											this.SmokeShow(this.p_smokejump2, Quaternion.Euler(0f, 180f, 0f), this.myTrans.position.y - 5f);
										}
										this.isJump = true;
										this.isDown = false;
									}
									if (this.jumpCount.Value == 3 && (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.XiaoShimei || PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.Baifa))
									{
										this.TotalJumpCount++;
										this.preYValue = this.myTrans.position.y;
										this.intYLimit = 50;
										this.NinjaAnim.animation.Play("jump2");
										CSAudioControl.singleAudio.PlayAu_2jump();
										this.isRotate = true;
										this.SmokeShow(this.p_smokejump2, Quaternion.Euler(0f, 180f, 0f), this.myTrans.position.y - 5f);
										this.isJump = true;
										this.isDown = false;
									}
									if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.monkey && this.jumpCount.Value == 3)
									{
										this.NinjaAnim.animation.Play("wukong");
										this.isRotate = false;
										this.isJump = false;
										this.isDown = false;
										this.ShowCloud();
										this.isFly = true;
									}
								}
							}
							else
							{
								// Below the upper lane, meaning on the lower side, a right tap
								// flips the ninja back up to the upper lane through is0Degree.
								this.TotalJumpCount++;
								CSAudioControl.singleAudio.PlayAu_Rotate0();
								this.NinjaAnim.animation.Play("jump2");
								this.isSkyToOtherSide = false;
								this.isRotate = true;
								this.is0Degree = true;
								this.is180Degree = false;
							}
						}
						if (tappedLeft)
						{
							// A left tap at or below the upper lane flips the ninja down to the
							// lower lane. In the air, outside boost, thunder or god skill, it
							// drops the ninja across to the lower lane through isSkyToOtherSide.
							if (this.myTrans.position.y <= this.flUpYvalue)
							{
								this.isJump = false;
								this.isDown = false;
								this.is180Degree = true;
								this.TotalRollDownCount++;
								this.is0Degree = false;
								this.isRotate = true;
								this.NinjaAnim.animation.Play("jump2");
								CSAudioControl.singleAudio.PlayAu_Rotate180();
							}
							else if (!this.isOnBoosting && !this.isThundering && !this.isBaifaGodSkill)
							{
								this.isJump = false;
								this.isDown = false;
								this.is180Degree = false;
								this.is0Degree = false;
								this.isSkyToOtherSide = true;
								this.TotalRollDownCount++;
								this.isRotate = true;
								this.NinjaAnim.animation.Play("jump2");
								if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.monkey && this.jumpCount.Value >= 3)
								{
									this.HideCloud();
								}
								CSAudioControl.singleAudio.PlayAu_RotateSky();
							}
						}
						break;
					}
					// Release is decided by prePos, the start of the last handled tap, not by
					// where the ending touch is. The matching button is deactivated.
					if (Input.GetTouch(n).phase == TouchPhase.Ended)
					{
						if (this.prePos.x > (float)(Screen.width / 2))
						{
							this.DeactiveRightBtn();
						}
						else
						{
							this.DeactiveLeftBtn();
						}
					}
				}
			}
			// Swipe mode (iOperationMode 1). A second press within 0.3 seconds of the first,
			// measured in real time, checks for a skill trigger.
			if (PublicHolder.Instance.GlobalData.iOperationMode == 1)
			{
				if (Input.GetMouseButtonDown(0) && !this.isDisableNinjaAction && !PublicHolder.Instance.GlobalData.isBtnClick && !this.isDying && !isTutorialNotControl)
				{
					this.prePos = Input.mousePosition;
					if (!this.isTouchForBlade)
					{
						this.isTouchForBlade = true;
						this.flTouchBladeTime = Time.realtimeSinceStartup;
					}
					else
					{
						this.CheckIfTiggerSkill();
					}
					if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.monkey && this.jumpCount.Value >= 3)
					{
						this.HideCloud();
						this.NinjaAnim.animation.Play("fall");
						this.isFly = false;
						this.isDown = true;
					}
				}
				if (this.isTouchForBlade && Time.realtimeSinceStartup - 0.3f >= this.flTouchBladeTime)
				{
					this.isTouchForBlade = false;
				}
				// While the button is held, a vertical drag of at least 10 pixels up jumps and at
				// least 10 down flips. isScreenAction allows one action per press until release.
				if (Input.GetMouseButton(0) && !this.isDisableNinjaAction && !this.isThundering && !PublicHolder.Instance.GlobalData.isBtnClick && !this.isDying && !isTutorialNotControl)
				{
					this.upPos = Input.mousePosition;
					this.movePos = this.upPos - this.prePos;
					if (this.movePos.y >= 10f && !this.isScreenAction)
					{
						if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Tutorial && !isFreeMove)
						{
							if (this.iFingerTag != 1)
							{
								return;
							}
							this.ContinueTutorial();
						}
						this.jumpCount.Value++;
						if (this.myTrans.position.y >= this.flUpYvalue)
						{
							if (!this.isOnBoosting && !this.isThundering && !this.isBaifaGodSkill)
							{
								if (this.jumpCount.Value <= 2)
								{
									this.TotalJumpCount++;
									this.preYValue = this.myTrans.position.y;
									if (this.jumpCount.Value == 1)
									{
										this.intYLimit = 70;
										this.NinjaAnim.animation.Play("jump");
										CSAudioControl.singleAudio.PlayAu_1jump();
										this.SmokeShow(this.p_smokejump, Quaternion.Euler(0f, 0f, 0f), -27f);
									}
									else
									{
										this.intYLimit = 50;
										this.NinjaAnim.animation.Play("jump2");
										CSAudioControl.singleAudio.PlayAu_2jump();
										this.isRotate = true;
										this.SmokeShow(this.p_smokejump2, Quaternion.Euler(0f, 180f, 0f), this.myTrans.position.y - 5f);
									}
									this.isJump = true;
									this.isDown = false;
								}
								if (this.jumpCount.Value == 3 && (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.XiaoShimei || PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.Baifa))
								{
									this.TotalJumpCount++;
									this.preYValue = this.myTrans.position.y;
									this.intYLimit = 50;
									this.NinjaAnim.animation.Play("jump2");
									CSAudioControl.singleAudio.PlayAu_2jump();
									this.isRotate = true;
									this.SmokeShow(this.p_smokejump2, Quaternion.Euler(0f, 180f, 0f), this.myTrans.position.y - 5f);
									this.isJump = true;
									this.isDown = false;
								}
								if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.monkey && this.jumpCount.Value == 3)
								{
									this.NinjaAnim.animation.Play("wukong");
									this.isRotate = false;
									this.isJump = false;
									this.isDown = false;
									this.ShowCloud();
									this.isFly = true;
								}
							}
						}
						else
						{
							this.TotalJumpCount++;
							CSAudioControl.singleAudio.PlayAu_Rotate0();
							this.NinjaAnim.animation.Play("jump2");
							this.isSkyToOtherSide = false;
							this.isRotate = true;
							this.is0Degree = true;
							this.is180Degree = false;
						}
						this.isScreenAction = true;
					}
					else if (this.movePos.y <= -10f && !this.isScreenAction)
					{
						if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Tutorial && !isFreeMove)
						{
							if (this.iFingerTag != 2)
							{
								return;
							}
							this.ContinueTutorial();
						}
						if (this.myTrans.position.y <= this.flUpYvalue)
						{
							this.isJump = false;
							this.isDown = false;
							this.is180Degree = true;
							this.TotalRollDownCount++;
							this.is0Degree = false;
							this.isRotate = true;
							this.NinjaAnim.animation.Play("jump2");
							CSAudioControl.singleAudio.PlayAu_Rotate180();
						}
						else if (!this.isOnBoosting && !this.isThundering && !this.isBaifaGodSkill)
						{
							this.isJump = false;
							this.isDown = false;
							this.is180Degree = false;
							this.is0Degree = false;
							this.isSkyToOtherSide = true;
							this.TotalRollDownCount++;
							this.isRotate = true;
							this.NinjaAnim.animation.Play("jump2");
							// In this swipe path, dropping the monkey off its cloud also resets
							// jumpCount. CheckJueYingJump runs only for the in-air drop, whereas
							// the tap path calls it on every left tap.
							if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.monkey && this.jumpCount.Value >= 3)
							{
								this.HideCloud();
								this.jumpCount.Value = 0;
							}
							CSAudioControl.singleAudio.PlayAu_RotateSky();
							this.CheckJueYingJump();
						}
						this.isScreenAction = true;
					}
				}
				// On release, a press that caused no action just records the final pointer
				// position. Otherwise the double-tap window and the action lock are cleared for
				// the next press.
				if (Input.GetMouseButtonUp(0) && !this.isDisableNinjaAction && !this.isThundering && !PublicHolder.Instance.GlobalData.isBtnClick && !this.isDying)
				{
					if (!this.isScreenAction)
					{
						this.upPos = Input.mousePosition;
						this.movePos = this.upPos - this.prePos;
					}
					else
					{
						this.isTouchForBlade = false;
						this.isScreenAction = false;
					}
				}
			}
			// While the dragon comes for the ninja, the ninja keeps falling with speed easing
			// toward -30.
			if (this.isDragonNinjaDown)
			{
				this.speed = iTween.FloatUpdate(this.speed, -30f, 8f);
				this.myTrans.Translate(Vector3.up * this.speed * adjustDeltaTime * 2f, Space.World);
			}
			if (this.isDragonToNinja)
			{
				// The dragon approaches at 1500 units per second and counts as arrived within 50
				// units.
				if ((this.TrDragon.localPosition - this.v3DragonPos).magnitude > 50f)
				{
					this.myTrans.localEulerAngles = Vector3.zero;
					this.NinjaAnim.animation.Play("fall");
					this.TrDragon.localPosition += (this.v3DragonPos - this.TrDragon.localPosition).normalized * 1500f * adjustDeltaTime;
				}
				else
				{
					this.myTrans.localEulerAngles = Vector3.zero;
					this.NinjaAnim.animation.Play("drive");
					// flDragonNinjaPos is the gap to height 70 used as a per-second rise, so the
					// ninja reaches 70 in about one second. From y 30 it climbs 40 per second.
					this.flDragonNinjaPos = 70f - this.myTrans.position.y;
					this.isDragonNinjaDown = false;
					this.isDragonNinjaToPos1 = true;
					this.TrDragon.localPosition = this.v3DragonPos;
					this.isDragonToNinja = false;
					this.csEnemy.EndInitEnemy();
					this.ClearScreen(false, false);
					this.PhenixFireTrigger();
					base.Invoke("ClearScreenWhenFlyToSky", 1f);
					// The explosion prefab is loaded from Resources once and cached in
					// thuExplosure for later uses.
					if (this.thuExplosure == null)
					{
						this.thuExplosure = (Resources.Load("10ThuExpPar", typeof(GameObject)) as GameObject);
					}
					UnityEngine.Object.Instantiate(this.thuExplosure, this.myTrans.position, Quaternion.identity);
					this.PlayCloudMoveAnim();
					this.isDragonBGMoveDown = true;
				}
			}
			// The line container sinks at 150 per second until y -150, and the chase point's y
			// follows it.
			if (this.isDragonBGMoveDown)
			{
				if (this.TrLinesContainer.position.y > -150f)
				{
					this.TrLinesContainer.position += new Vector3(0f, adjustDeltaTime * -150f, 0f);
					this.TrLineChasePoint.position = new Vector3(this.TrLineChasePoint.position.x, this.TrLinesContainer.position.y, this.TrLineChasePoint.position.z);
				}
				else
				{
					this.isDragonBGMoveDown = false;
				}
			}
			// First the camera offset moves to -60 at 200 per second while the ninja rises to 70.
			// Then the camera returns to its on-screen offset at 100 per second while the ninja
			// settles to 30 at 20 per second.
			if (this.isDragonNinjaToPos1)
			{
				if (this.csCamera.offsetX > -60f)
				{
					this.csCamera.offsetX -= adjustDeltaTime * 200f;
				}
				else
				{
					this.isDragonNinjaToPos1 = false;
					this.isDragonNinjaToPos2 = true;
				}
				if (this.myTrans.position.y < 70f)
				{
					this.myTrans.position += new Vector3(0f, adjustDeltaTime * this.flDragonNinjaPos, 0f);
				}
			}
			if (this.isDragonNinjaToPos2)
			{
				if (this.csCamera.offsetX < this.flXoffsetOnScreen)
				{
					this.csCamera.offsetX += adjustDeltaTime * 100f;
				}
				else
				{
					this.isDragonNinjaToPos2 = false;
					this.csCamera.offsetX = this.flXoffsetOnScreen;
				}
				if (this.myTrans.position.y > 30f)
				{
					this.myTrans.position -= new Vector3(0f, adjustDeltaTime * 20f, 0f);
				}
			}
			// On a new scene the ninja descends to 80 at 80 per second while the camera goes to
			// 120. DragonOut is then scheduled 1.5 seconds later.
			if (this.isShowOnNewScene)
			{
				if (this.myTrans.position.y > 80f)
				{
					this.myTrans.position -= new Vector3(0f, 80f * adjustDeltaTime, 0f);
				}
				if (this.csCamera.offsetX > 120f)
				{
					this.csCamera.offsetX -= 200f * adjustDeltaTime;
				}
				else
				{
					this.isShowOnNewScene = false;
					base.Invoke("DragonOut", 1.5f);
				}
			}
			// The scene jump rises with speed easing toward 35 until y 100, then switches to
			// falling and resets jumpCount.
			if (this.isSceneJump)
			{
				if (this.myTrans.position.y < 100f)
				{
					this.speed = iTween.FloatUpdate(this.speed, 35f, 20f);
					this.myTrans.Translate(Vector3.up * this.speed * adjustDeltaTime * 10f, Space.World);
				}
				else
				{
					this.isSceneJump = false;
					this.isSceneDown = true;
					this.jumpCount.Value = 0;
					if (!this.isDying)
					{
						this.NinjaAnim.animation.Play("fall");
					}
				}
			}
			if (this.isSceneDown)
			{
				this.speed = iTween.FloatUpdate(this.speed, -30f, 8f);
				this.myTrans.Translate(Vector3.up * this.speed * adjustDeltaTime * 10f, Space.World);
				if (this.myTrans.position.y < this.flUpYvalue - 0.5f)
				{
					// The landing after a scene change starts enemy initialisation for scene
					// choice 2 or more, or in Battle mode, unless the rush was open. An open rush
					// ends here, and its score bonus is taken back out of Add_Other.
					if (!isOpenRush && (intSceneChoice >= 2 || PublicHolder.Instance.GlobalData.theGameMode == GameMode.Battle))
					{
						this.StartIniting();
					}
					if (isOpenRush)
					{
						this.ClearScreen(false, false);
						isOpenRush = false;
						this.Add_Other -= this.fDragonScoreAdd;
					}
					// Each scene landing grants 1.8 seconds of invulnerability and snaps the ninja
					// onto the upper lane with speed reset.
					this.NinjaUnattck(1.8f, false);
					this.PlayRunAnim();
					this.isDisableNinjaAction = false;
					this.jumpCount.Value = 0;
					this.myTrans.position = new Vector3(this.myTrans.position.x, this.flUpYvalue, this.myTrans.position.z);
					this.SmokeShow(this.p_smokedown, Quaternion.Euler(0f, 0f, 0f), -40f);
					this.isSceneDown = false;
					this.isScenePlace = true;
					this.speed = 0f;
				}
			}
			// The camera then returns to its on-screen offset at 80 per second. After that, the
			// background change is marked finished, the line retreats, prePosX is recorded, and
			// Baifa's starting skill is granted again in scene choice 1.
			if (this.isScenePlace)
			{
				if (this.csCamera.offsetX < this.flXoffsetOnScreen)
				{
					this.csCamera.offsetX += 80f * adjustDeltaTime;
				}
				else
				{
					this.isScenePlace = false;
					this.csCamera.offsetX = this.flXoffsetOnScreen;
					this.isDisableNinjaAction = false;
					isChangingBG = false;
					this.isLineToNotSeenPos = true;
					this.prePosX = this.myTrans.position.x;
					if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.Baifa && intSceneChoice == 1)
					{
						if (PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex) == NinjaSkillType.SecondSkill)
						{
							this.AddGetAmount(DictionarySkillTime.Boost);
							this.AddSkillAmount(DictionarySkillTime.Boost);
							this.CheckBoostLevel(false, 100f, false);
						}
						else if (PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex) >= NinjaSkillType.SecondSkill)
						{
							this.AddGetAmount(DictionarySkillTime.Boost);
							this.AddSkillAmount(DictionarySkillTime.Boost);
							this.ResetBaifaGodSkill();
							this.initBaifaGodSkill(this.BaifaGodSkillTime, false, false);
						}
					}
				}
			}
			// The dragon leaves up and to the right until y 200. It is then reparented under the
			// main camera's parent, parked at (0, -300) and hidden.
			if (this.isDragonOut)
			{
				if (this.TrDragon.transform.localPosition.y < 200f)
				{
					this.TrDragon.localPosition += new Vector3(300f * adjustDeltaTime, 200f * adjustDeltaTime, 0f);
				}
				else
				{
					this.isDragonOut = false;
					this.TrDragon.parent = Camera.main.transform.parent;
					this.TrDragon.localPosition = new Vector3(0f, -300f, 0f);
					this.TrDragon.gameObject.SetActive(false);
					this.DragonFollowing();
				}
			}
			// A spin turns the ninja 3600 degrees per second, which is 10 turns. The collider
			// height drops to 5 while spinning and returns to 60 otherwise.
			if (this.isRotate)
			{
				this.TrailRender.localPosition = new Vector3(20f, 0f, 2f);
				this.myTrans.Rotate(Vector3.back * 3600f * adjustDeltaTime, Space.World);
				this.NinjaColider.height = 5f;
			}
			else
			{
				this.NinjaColider.height = 60f;
			}
			if (this.isJump)
			{
				// A jump rises until preYValue plus intYLimit, with speed easing toward 35. Each
				// jump count has its own height cap: 47 for the first, 108 for the second, 172 for
				// any later one. At the limit the ninja switches to falling upright.
				if (this.myTrans.position.y < this.preYValue + (float)this.intYLimit)
				{
					this.speed = iTween.FloatUpdate(this.speed, 35f, 20f);
					if (this.jumpCount.Value == 1)
					{
						this.myTrans.Translate(Vector3.up * this.speed * adjustDeltaTime * 12f, Space.World);
						if (this.myTrans.position.y > 47f)
						{
							this.myTrans.position = new Vector3(this.myTrans.position.x, 47f, this.myTrans.position.z);
						}
					}
					else if (this.jumpCount.Value == 2)
					{
						this.myTrans.Translate(Vector3.up * this.speed * adjustDeltaTime * 6f, Space.World);
						if (this.myTrans.position.y > 108f)
						{
							this.myTrans.position = new Vector3(this.myTrans.position.x, 108f, this.myTrans.position.z);
						}
					}
					else
					{
						this.myTrans.Translate(Vector3.up * this.speed * adjustDeltaTime * 6f, Space.World);
						if (this.myTrans.position.y > 172f)
						{
							this.myTrans.position = new Vector3(this.myTrans.position.x, 172f, this.myTrans.position.z);
						}
					}
				}
				else
				{
					this.isJump = false;
					this.isDown = true;
					this.isRotate = false;
					this.TrailRender.localPosition = new Vector3(0f, 0f, 2f);
					this.ChangeHeadZDeath(true);
					this.myTrans.localEulerAngles = new Vector3(0f, 0f, 0f);
					this.NinjaAnim.animation.Play("fall");
				}
			}
			// Falling resets the spin and rotation and eases the speed toward -30. The ninja lands
			// once it is 0.5 below the upper lane, then is snapped there with jumpCount and speed
			// reset.
			if (this.isDown)
			{
				this.isRotate = false;
				this.TrailRender.localPosition = new Vector3(0f, 0f, 2f);
				this.myTrans.localEulerAngles = new Vector3(0f, 0f, 0f);
				this.speed = iTween.FloatUpdate(this.speed, -30f, 8f);
				this.myTrans.Translate(Vector3.up * this.speed * adjustDeltaTime * 10f, Space.World);
				// Re-enabling actions here applies only to the first landing after a revive, which
				// isNinjaShowAfterDie marks.
				if (this.myTrans.position.y < this.flUpYvalue - 0.5f)
				{
					CSAudioControl.singleAudio.PlayAu_land();
					this.jumpCount.Value = 0;
					this.ChangeHeadZDeath(true);
					this.PlayRunAnim();
					this.myTrans.position = new Vector3(this.myTrans.position.x, this.flUpYvalue, this.myTrans.position.z);
					this.SmokeShow(this.p_smokedown, Quaternion.Euler(0f, 0f, 0f), -40f);
					this.isDown = false;
					this.speed = 0f;
					if (this.isNinjaShowAfterDie)
					{
						this.isDisableNinjaAction = false;
						this.isNinjaShowAfterDie = false;
					}
				}
			}
			// Cloud flight falls like a normal fall but scaled by 0.7 instead of 10, so the monkey
			// descends far more slowly and hides the cloud on landing.
			if (this.isFly)
			{
				this.isRotate = false;
				this.TrailRender.localPosition = new Vector3(0f, 0f, 2f);
				this.ChangeHeadZDeath(true);
				this.myTrans.localEulerAngles = new Vector3(0f, 0f, 0f);
				this.speed = iTween.FloatUpdate(this.speed, -30f, 8f);
				this.myTrans.Translate(Vector3.up * this.speed * adjustDeltaTime * 0.7f, Space.World);
				if (this.myTrans.position.y < this.flUpYvalue - 0.5f)
				{
					CSAudioControl.singleAudio.PlayAu_land();
					this.jumpCount.Value = 0;
					this.PlayRunAnim();
					this.myTrans.position = new Vector3(this.myTrans.position.x, this.flUpYvalue, this.myTrans.position.z);
					this.SmokeShow(this.p_smokedown, Quaternion.Euler(0f, 0f, 0f), -40f);
					this.HideCloud();
					this.isFly = false;
					this.speed = 0f;
				}
			}
			// The ninja turns upside down and moves upward with speed easing toward 35, landing
			// once it passes 0.5 above flDownYvalue.
			if (this.isToLineDown)
			{
				this.speed = iTween.FloatUpdate(this.speed, 35f, 20f);
				this.myTrans.localEulerAngles = new Vector3(180f, 0f, 0f);
				this.myTrans.Translate(Vector3.up * this.speed * adjustDeltaTime * 10f, Space.World);
				if (this.myTrans.position.y > this.flDownYvalue + 0.5f)
				{
					CSAudioControl.singleAudio.PlayAu_land();
					this.PlayRunAnim();
					this.myTrans.position = new Vector3(this.myTrans.position.x, this.flDownYvalue, this.myTrans.position.z);
					this.SmokeShow(this.p_smokedown, Quaternion.Euler(180f, 0f, 0f), -70f);
					this.isToLineDown = false;
					this.speed = 0f;
				}
			}
			// Flipping down eases speed toward -32 and stops on reaching flDownYvalue, where the
			// ninja is snapped and set running inverted.
			if (this.is180Degree)
			{
				this.speed = iTween.FloatUpdate(this.speed, -32f, 12f);
				this.myTrans.Translate(Vector3.up * this.speed * adjustDeltaTime * 8f, Space.World);
				if (this.myTrans.position.y < this.flDownYvalue)
				{
					this.jumpCount.Value = 0;
					this.is180Degree = false;
					this.myTrans.position = new Vector3(this.myTrans.position.x, this.flDownYvalue, this.myTrans.position.z);
					this.NinjaRunTo180();
					this.speed = 0f;
				}
			}
			// Flipping up eases speed toward 30 and stops on reaching flUpYvalue, where the ninja
			// is snapped and set running upright.
			if (this.is0Degree)
			{
				this.speed = iTween.FloatUpdate(this.speed, 30f, 12f);
				this.myTrans.Translate(Vector3.up * this.speed * adjustDeltaTime * 8f, Space.World);
				if (this.myTrans.position.y > this.flUpYvalue)
				{
					this.jumpCount.Value = 0;
					this.is0Degree = false;
					this.myTrans.position = new Vector3(this.myTrans.position.x, this.flUpYvalue, this.myTrans.position.z);
					this.NinjaRunTo0();
					this.speed = 0f;
				}
			}
			// The two drops from the sky move at 20 times speed, faster than the lane flips. They
			// end on the lower or the upper lane.
			if (this.isSkyToOtherSide)
			{
				this.speed = iTween.FloatUpdate(this.speed, -30f, 12f);
				this.myTrans.Translate(Vector3.up * this.speed * adjustDeltaTime * 20f, Space.World);
				if (this.myTrans.position.y < this.flDownYvalue)
				{
					this.jumpCount.Value = 0;
					this.isSkyToOtherSide = false;
					this.myTrans.position = new Vector3(this.myTrans.position.x, this.flDownYvalue, this.myTrans.position.z);
					this.NinjaRunTo180();
					this.speed = 0f;
				}
			}
			if (this.isSkyToNormal)
			{
				this.speed = iTween.FloatUpdate(this.speed, -30f, 12f);
				this.myTrans.Translate(Vector3.up * this.speed * adjustDeltaTime * 20f, Space.World);
				if (this.myTrans.position.y < this.flUpYvalue)
				{
					this.jumpCount.Value = 0;
					this.isSkyToNormal = false;
					this.myTrans.position = new Vector3(this.myTrans.position.x, this.flUpYvalue, this.myTrans.position.z);
					this.NinjaRunTo0();
					this.speed = 0f;
				}
			}
		}
		// In Gaming, SkipDisable is called with true in real-time PvP and false otherwise.
		// m_fCanThinkTime limits the call to at most once every 0.1 seconds.
		if (PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming && Time.time > this.m_fCanThinkTime)
		{
			if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.RealTimePVP)
			{
				singleNinja.SkipDisable(true);
			}
			else
			{
				singleNinja.SkipDisable(false);
			}
			this.m_fCanThinkTime = Time.time + 0.1f;
		}
	}
}
