/*
 * Handles every trigger the ninja enters while the game is running, then runs the death and
 * continue flow that follows. OnTriggerEnter sorts colliders by tag: pickups such as skill balls,
 * scrolls, coins and upgrade tools come first, then tags containing "enemy", which are checked
 * against the ninja's protective states before any damage or death branch runs. Death branches set
 * isDying and iDeathKind and call BeforeContinueBtnShow. ContinueBtnShow later stores iDeathKind
 * into DeathKind[iContinueNum] and uses iContinueNum, the title and the continue lists to offer a
 * friend, own-character or paid continue, or to skip. CompleteShowContinueBtn pauses time, and
 * GetContinuePrice reads the same iContinueNum.
 */
using System;
using UnityEngine;
public partial class CSNinja : MonoBehaviour
{
	private void OnTriggerEnter(Collider collider)
	{
		// This runs before the game-state check, so in testing mode any trigger makes the ninja
		// unattackable, even outside the Gaming state.
		if (this.isTesting)
		{
			this.isUnattackable.Value = true;
		}
		// Apart from the testing flag, nothing below runs unless the state is Gaming.
		if (PublicHolder.Instance.GlobalData.theGameState != GameState.Gaming)
		{
			return;
		}
		// The collider is disabled and marked as triggered, so each hint fires only once. This
		// check is not part of the else chain below.
		if (collider.CompareTag("tutorialHint") && !this.isDying)
		{
			this.CheckTutorialHint(collider.GetComponent<CSEndObject>().StrTutorialHint);
			collider.enabled = false;
			collider.GetComponent<CSEndObject>().TrTutorialHint.gameObject.SetActive(false);
			collider.GetComponent<CSEndObject>().isTutorialHintTrigger = true;
		}
		// While isChangingBG is set, the fire, boost and thunder tags skip their branches. They
		// match nothing later, because their tags do not contain "enemy", so the ball is not
		// destroyed or counted.
		if (collider.CompareTag("item_fire") && !CSNinja.isChangingBG)
		{
			CSAudioControl.singleAudio.PlayAu_NinjaGetSkillball();
			PublicHolder.Instance.GlobalData.CurrentDailyMission.AddCurAmount(DMType.SkillBall);
			this.GenGetTreasureEffect();
			UnityEngine.Object.Destroy(collider.gameObject);
			// The ball is counted and destroyed even while dying. Only the skill activation is
			// skipped.
			if (this.isDying)
			{
				return;
			}
			this.MeetFireSkillBall();
		}
		else if (collider.CompareTag("item_boost") && !CSNinja.isChangingBG)
		{
			PublicHolder.Instance.GlobalData.CurrentDailyMission.AddCurAmount(DMType.SkillBall);
			this.GenGetTreasureEffect();
			UnityEngine.Object.Destroy(collider.gameObject);
			// Boost is also not started during rush or while isBaifaGodSkill is set, but the
			// pickup is still counted.
			if (this.isDying || CSNinja.isOpenRush || this.isBaifaGodSkill)
			{
				return;
			}
			this.MeetBoostSkillBall();
		}
		else if (collider.CompareTag("item_thunder") && !CSNinja.isChangingBG)
		{
			PublicHolder.Instance.GlobalData.CurrentDailyMission.AddCurAmount(DMType.SkillBall);
			// The sky effects run before the dying check, so they play even when the thunder skill
			// itself does not start.
			this.SkyToBlack();
			this.BlackFladeOut();
			this.GenGetTreasureEffect();
			UnityEngine.Object.Destroy(collider.gameObject);
			if (this.isDying || CSNinja.isOpenRush)
			{
				return;
			}
			this.MeetThunderSkillBall();
		}
		else
		{
			if (collider.CompareTag("item_roll"))
			{
				UnityEngine.Object.Destroy(collider.gameObject);
				// A monkey whose current skin's skill level is UpgradeType3 or higher gets
				// GenerateScroll(true). Every other ninja gets GenerateScroll(false). The scroll
				// is granted even while dying.
				NinjaSkillType skillLevelIndex = PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex);
				if (skillLevelIndex >= NinjaSkillType.UpgradeType3 && PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.monkey)
				{
					this.GenerateScroll(true);
				}
				else
				{
					this.GenerateScroll(false);
				}
				this.AddGetAmount(DictionarySkillTime.Scroll);
				this.GenGetTreasureEffect();
				return;
			}
			if (collider.CompareTag("item_water"))
			{
				PublicHolder.Instance.GlobalData.CurrentDailyMission.AddCurAmount(DMType.SkillBall);
				this.GenGetTreasureEffect();
				UnityEngine.Object.Destroy(collider.gameObject);
				if (this.isDying || CSNinja.isOpenRush)
				{
					return;
				}
				this.MeetWaterSkillBall();
				return;
			}
			else if (collider.CompareTag("item_autoCoin"))
			{
				PublicHolder.Instance.GlobalData.CurrentDailyMission.AddCurAmount(DMType.SkillBall);
				this.GenGetTreasureEffect();
				UnityEngine.Object.Destroy(collider.gameObject);
				if (this.isDying)
				{
					return;
				}
				this.MeetMagnetSkillBall();
				return;
			}
			else
			{
				// Big coins and upgrade tools are not in the else-if chain with the enemy check.
				// After handling them, execution reaches the enemy check unless the ninja is
				// dying.
				if (collider.CompareTag("item_bigCoin"))
				{
					// In PVP the big coin adds 10 to the blood bar. The coin object is handed to
					// CoinChangeTrail instead of being destroyed here.
					if (this.pvpBlood != null)
					{
						this.pvpBlood.HandleBlood(10f);
					}
					CSCoin coin = collider.gameObject.GetComponent<CSCoin>();
					coin.CoinChangeTrail();
					this.GenGetTreasureEffect();
					if (this.isDying)
					{
						return;
					}
				}
				else if (collider.CompareTag("item_upgradeTool"))
				{
					CSItem_useful upgradeTool = collider.GetComponent<CSItem_useful>();
					// Tool tag 0 sets iUpgradeToolTag1 to 1. Any other tag is cast to byte, so
					// values above 255 wrap (for example, 300 becomes 44), and the result is
					// stored in both tag 2 and tag 3.
					switch (upgradeTool.iToolTag)
					{
					case 0:
						this.iUpgradeToolTag1 = 1;
						this.GetTreasureInGame(0);
						break;
					default:
						this.iUpgradeToolTag2 = (byte)upgradeTool.iToolTag;
						this.iUpgradeToolTag3 = (byte)upgradeTool.iToolTag;
						this.GetTreasureInGame((byte)upgradeTool.iToolTag);
						break;
					}
					this.GenGetTreasureEffect();
					UnityEngine.Object.Destroy(collider.gameObject);
					if (this.isDying)
					{
						return;
					}
				}
				// Enemy handling takes the first match in this order: friend ninja, theZhenYuan,
				// any protective state, water blade, roll, Sigui double skill, and finally damage
				// or death.
				if (collider.tag.Contains("enemy"))
				{
					if (collider.tag.Contains("ninja") && collider.gameObject.activeSelf)
					{
						// Disabling the collider stops the same friend from being counted twice.
						// CustomerExp then fires 0.08 s later and chains CustomerTurnToEnergy
						// after a further 0.15 s.
						collider.enabled = false;
						base.Invoke("CustomerExp", 0.08f);
						CSAudioControl.singleAudio.PlayAu_NinjaKillFriend();
						this.NinjaAnim.CrossFade("attack3");
						collider.gameObject.SendMessage("DismissOnScreen", SendMessageOptions.DontRequireReceiver);
						GameObject friendCoin = UnityEngine.Object.Instantiate(this.ObjFriendCoin, collider.transform.position + new Vector3(0f, 0f, -30f), Quaternion.identity) as GameObject;
						friendCoin.transform.parent = UnityEngine.Camera.mainCamera.transform;
						GameObject scorePopup = UnityEngine.Object.Instantiate(this.EnemyToScore, collider.transform.position + new Vector3(-15f, 10f, 0f), Quaternion.identity) as GameObject;
						scorePopup.transform.parent = UnityEngine.Camera.mainCamera.transform;
						scorePopup.GetComponent<CSEnemyToScore>().iScoreAdd = 10;
						// CoinTotal is scaled by Add_Coin as a percentage. For example, Add_Coin
						// 25 gives 10 * 1.25 = 12.5, while CoinNum always gains exactly 10.
						this.CoinNum += 10f;
						this.CoinTotal += 10f * (1f + (float)this.Add_Coin * 0.01f);
						PublicHolder.Instance.GlobalData.CurrentDailyMission.AddCurAmount(DMType.Friend);
						// The kill-count effect appears whenever SingleDailyAmout[3] is a multiple
						// of 5, which includes 0. The counter is read after AddCurAmount has run.
						if (PublicHolder.Instance.GlobalData.SingleDailyAmout[3] % 5u == 0u)
						{
							this.theKillFriendEffect = (UnityEngine.Object.Instantiate(this.ObjKillFriend) as GameObject);
							this.theKillFriendEffect.GetComponent<CSKillFriendAnim>().STKillNum.Text = PublicHolder.Instance.GlobalData.SingleDailyAmout[3].ToString();
						}
					}
					else if (this.theZhenYuan != null)
					{
						if (collider.gameObject.activeSelf)
						{
							// Enemies in AllSmallEnemys pass false as the third EnemyTurnToEnergy
							// argument, and all others pass true. Both give 3 energy.
							if (PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(collider.gameObject))
							{
								this.EnemyTurnToEnergy(collider.transform.position, 3, false, false);
							}
							else
							{
								this.EnemyTurnToEnergy(collider.transform.position, 3, true, false);
							}
							collider.gameObject.SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);
							this.theZhenYuan.GetComponent<CSBlade_WuMingDao>().ZhenYuanExp();
						}
					}
					else if (this.theProShield != null || this.isOnBoosting || CSNinja.isChangingBG || this.isThundering || CSNinja.isOpenRush || this.isUnattackable.Value || ((this.theDragon != null && this.inWeaponTime) || (this.theDragon2 != null && this.inWeaponTime) || (this.theTianLun != null && this.inWeaponTime) || this.isBaifaGodSkill))
					{
						if (collider.gameObject.activeSelf)
						{
							collider.enabled = false;
							if (PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(collider.gameObject))
							{
								this.EnemyTurnToEnergy(collider.transform.position, 3, false, false);
							}
							else
							{
								this.EnemyTurnToEnergy(collider.transform.position, 3, true, false);
							}
							collider.gameObject.SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);
						}
					}
					else if (this.isHaveWaterBlade)
					{
						if (collider.gameObject.activeSelf)
						{
							if (PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(collider.gameObject))
							{
								this.EnemyTurnToEnergy(collider.transform.position, 3, false, false);
							}
							else
							{
								this.EnemyTurnToEnergy(collider.transform.position, 3, true, false);
							}
							collider.gameObject.SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);
							// The water blade is notified only after the enemy has been destroyed.
							// The null check guards against isHaveWaterBlade being set without a
							// blade object.
							if (this.TheWaterBlade != null)
							{
								this.TheWaterBlade.GetComponent<IceRing>().ColliderWithEnemy();
							}
						}
					}
					else if (this.isHaveRoll && !collider.tag.Contains("bone"))
					{
						PublicHolder.Instance.GlobalData.CurrentDailyMission.AddCurAmount(DMType.UseToiletPaper);
						collider.enabled = false;
						GameObject smoke = UnityEngine.Object.Instantiate(this.ObjSmokeWhite, this.myTrans.position, Quaternion.identity) as GameObject;
						smoke.transform.parent = this.myTrans;
						CSAudioControl.singleAudio.PlayAu_NinjaUseToiletPaper();
						UnityEngine.Object.Instantiate(this.ObjToiletFall, this.myTrans.position, Quaternion.identity);
						PackedSprite toiletPaper = this.PSToiletPaper;
						// Scaling the sprite to zero hides the toilet paper, and isHaveRoll
						// becomes false, so the roll protects against one hit only.
						toiletPaper.transform.localScale = Vector3.zero;
						this.isHaveRoll = false;
						// A fire roll also clears the screen and counts a fire skill use before
						// the 2-second invulnerability starts.
						if (this.isHaveFireRoll)
						{
							this.isHaveFireRoll = false;
							this.ClearScreen(true, false);
							this.AddGetAmount(DictionarySkillTime.Fire);
							this.AddSkillAmount(DictionarySkillTime.Fire);
							this.CheckFire(false, false);
						}
						this.NinjaUnattck(2f, true);
						this.AddSkillAmount(DictionarySkillTime.Scroll);
					}
					else if (this.CheckDoubleSkill() && !collider.tag.Contains("bone") && this.isSiguiThirdSkill() && !this.siguiSkillValid)
					{
						// Setting siguiSkillValid first makes this save work only once, until
						// something else resets the flag.
						this.siguiSkillValid = true;
						this.ClearScreen(true, true);
						this.AddGetAmount(DictionarySkillTime.Fire);
						this.AddSkillAmount(DictionarySkillTime.Fire);
						this.CheckFire(false, false);
						this.NinjaUnattck(2f, true);
					}
					else
					{
						// While Sigui is in its dying state, further hits are ignored completely.
						if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.Sigui && this.siguiDying)
						{
							return;
						}
						// In RealTimePVP all damage goes through HandleHp, and none of the
						// tag-based death branches run.
						if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.RealTimePVP)
						{
							this.HandleHp(collider);
						}
						else
						{
							// These light enemies do not kill directly. FuncLineChase starts a
							// chase on the first hit and turns a hit during the chase into a
							// death.
							if (collider.tag.Contains("spider") || collider.tag.Contains("ball") || collider.tag.Contains("bat") || collider.tag.Contains("dart") || collider.tag.Contains("boomerang") || collider.tag.Contains("gear") || collider.tag.Contains("dogred"))
							{
								CSAudioControl.singleAudio.PlayAu_BloodHit();
								this.NinjaAnim.CrossFade("hitted");
								this.BloodShow();
								GameObject attackEffect = UnityEngine.Object.Instantiate(this.spiderAttack, this.myTrans.position, Quaternion.identity) as GameObject;
								attackEffect.transform.parent = this.myTrans;
								if (this.isDying)
								{
									return;
								}
								if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.TieJia)
								{
									// TieJia gains 30 energy at its own position on each light
									// hit, before the 0.25 s invulnerability.
									this.EnemyTurnToEnergy(this.myTrans.position, 30, false, false);
								}
								this.NinjaUnattck(0.25f, false);
								this.FuncLineChase();
							}
							else if (collider.tag.Contains("bamboo") && !this.isBambooDie)
							{
								// When isFeignDeath() returns true, only the death kind is
								// recorded, with no animation or state change. ContinueBtnShow
								// later stores this value into DeathKind.
								if (this.isFeignDeath())
								{
									this.iDeathKind = 1;
								}
								else
								{
									this.NinjaAnim.animation.Stop();
									this.NinjaAnim.animation.Play("die3");
									CSAudioControl.singleAudio.PlayAu_BloodStab();
									this.BloodShow();
									// A ninja that is already dying only schedules the continue
									// board again.
									if (this.isDying)
									{
										this.BeforeContinueBtnShow(1f);
										return;
									}
									collider.enabled = false;
									this.isDying = true;
									// The bamboo's flying script and box collider are disabled,
									// and the bamboo is pinned to the ninja at a fixed local
									// offset. The ninja is then moved under the camera with
									// movement stopped and the camera script disabled.
									collider.transform.GetComponent<CSEnemy_flyBamboo>().enabled = false;
									collider.GetComponent<BoxCollider>().enabled = false;
									collider.transform.parent = this.myTrans;
									collider.transform.localPosition = new Vector3(50f, -16f, 20f);
									this.TrBambooInsideNinja = collider.transform;
									this.myTrans.parent = UnityEngine.Camera.mainCamera.transform;
									this.flmoveFactor = 0f;
									this.flPreMoveRate = PublicHolder.Instance.GlobalData.flmoveRate;
									this.csCamera.enabled = false;
									// The ninja is placed 14 units right of the left limit. For
									// example, iLeftLimit -200 gives a local x of -186, with y and
									// z kept.
									this.myTrans.localPosition = new Vector3((float)(PublicHolder.Instance.GlobalData.iLeftLimit + 14), this.myTrans.localPosition.y, this.myTrans.localPosition.z);
									this.CancelNinjaAction();
									this.isBambooDie = true;
									this.PlayNinjaHeadAnim(2, 0.5f);
									this.BeforeContinueBtnShow(1f);
									this.iDeathKind = 1;
								}
							}
							else if (collider.tag.Contains("saw") || collider.tag.Contains("shackle"))
							{
								// Saw and shackle deaths do not check isDying or set iDeathKind,
								// so iDeathKind keeps its earlier value. After a continue,
								// ContinueBtnShow has reset it to 0.
								if (!this.isFeignDeath())
								{
									this.isDying = true;
									this.NinjaAnim.animation.Stop();
									this.NinjaAnim.animation.Play("die2");
									this.isDisableNinjaAction = true;
									this.CancelNinjaAction();
									// Turning off isKinematic and turning on gravity lets physics
									// drop the ninja off screen.
									base.gameObject.rigidbody.isKinematic = false;
									base.gameObject.rigidbody.useGravity = true;
									this.PlayNinjaHeadAnim(2, 0.5f);
									this.BeforeContinueBtnShow(1f);
								}
							}
							else if (collider.tag.Contains("bomb") || collider.tag.Contains("Fireart") || collider.tag.Contains("firepider") || collider.tag.Contains("fireBoomerang") || collider.tag.Contains("fireGear") || collider.tag.Contains("magma") || collider.tag.Contains("hammer") || collider.tag.Contains("dogblue"))
							{
								if (this.isFeignDeath())
								{
									this.iDeathKind = 2;
								}
								else if (this.isDying)
								{
									this.BeforeContinueBtnShow(1f);
								}
								else
								{
									this.isDying = true;
									this.NinjaAnim.animation.Stop();
									this.NinjaAnim.animation.Play("die2");
									this.isDisableNinjaAction = true;
									this.CancelNinjaAction();
									base.gameObject.rigidbody.isKinematic = false;
									base.gameObject.rigidbody.useGravity = true;
									// Only this death branch destroys the hazard that caused it.
									// The smoke effect is parented to the camera.
									UnityEngine.Object.Destroy(collider.gameObject);
									GameObject bombSmoke = UnityEngine.Object.Instantiate(this.ObjBombSmoke, this.myTrans.position, Quaternion.identity) as GameObject;
									bombSmoke.transform.parent = UnityEngine.Camera.mainCamera.transform;
									this.PlayNinjaHeadAnim(2, 0.5f);
									this.BeforeContinueBtnShow(1f);
									CSAudioControl.singleAudio.PlayAu_BombExp();
									this.iDeathKind = 2;
								}
							}
							else if (collider.tag.Contains("bone"))
							{
								// A bone only starts falling and plays a sound. The ninja takes no
								// damage.
								collider.transform.GetComponent<CSEnemy_RoadBone>().isFalling = true;
								CSAudioControl.singleAudio.PlayAu_MeetBone();
							}
							else if (collider.tag.Contains("blade"))
							{
								// Blades and grand bamboo are ignored during the first play.
								if (this.isFirstPlayGame)
								{
									return;
								}
								if (this.isFeignDeath())
								{
									this.iDeathKind = 3;
								}
								else
								{
									CSEnemy_Blade blade = collider.transform.GetComponent<CSEnemy_Blade>();
									blade.theBlade.GetComponent<PackedSprite>().DoAnim(1);
									CSAudioControl.singleAudio.PlayAu_BloodStab();
									if (this.isDying)
									{
										this.BeforeContinueBtnShow(1f);
										return;
									}
									collider.enabled = false;
									this.isDisableNinjaAction = true;
									this.CancelNinjaAction();
									this.flmoveFactor = 0f;
									this.isBladeDie = true;
									this.PlayNinjaHeadAnim(2, 0.5f);
									// The ninja's height decides the death: below -32 it falls
									// with physics, at exactly -32 it plays die1 in place, and
									// above -32 it is pinned to the blade. The exact float
									// comparison matches only when y is precisely -32.
									if (this.myTrans.position.y < -32f)
									{
										if (!this.isDying)
										{
											this.BeforeContinueBtnShow(1f);
										}
										this.NinjaAnim.animation.Play("hitted");
										base.gameObject.rigidbody.isKinematic = false;
										base.gameObject.rigidbody.useGravity = true;
									}
									else if (this.myTrans.position.y == -32f)
									{
										this.NinjaAnim.animation.Play("die1");
										if (!this.isDying)
										{
											this.BeforeContinueBtnShow(1f);
										}
									}
									else
									{
										this.myTrans.parent = collider.transform;
										// Blade heights 1 to 3 each give a fixed pin offset. Any
										// other height keeps the current local position, now
										// relative to the blade.
										switch (blade.Height)
										{
										case 1:
											this.myTrans.localPosition = new Vector3(-4f, 70f, 0f);
											break;
										case 2:
											this.myTrans.localPosition = new Vector3(0f, 40f, 0f);
											break;
										case 3:
											this.myTrans.localPosition = new Vector3(-2f, 20f, 0f);
											break;
										}
										// Time is slowed to 0.1, and die4 is set to speed 20, so
										// its effective playback rate is 0.1 * 20 = 2.
										Time.timeScale = 0.1f;
										if (!this.isDying)
										{
											this.BeforeContinueBtnShow(0.1f);
										}
										this.NinjaAnim.animation.Play("die4");
										this.NinjaAnim["die4"].speed = 20f;
									}
									// isDying is set after the height branches, so their !isDying
									// checks still see the old value.
									this.isDying = true;
									this.iDeathKind = 3;
								}
							}
							else if (collider.tag.Contains("grandBam"))
							{
								if (this.isFirstPlayGame)
								{
									return;
								}
								if (this.isFeignDeath())
								{
									this.iDeathKind = 4;
								}
								else
								{
									CSAudioControl.singleAudio.PlayAu_BloodStab();
									CSBamboo bamboo = collider.transform.GetComponent<CSBamboo>();
									if (collider.gameObject.activeSelf)
									{
										// The blood animation plays even when the ninja is already
										// dying. In that case the method returns without
										// scheduling the continue board, unlike the blade branch.
										collider.gameObject.SendMessage("PlayBloodAnim", SendMessageOptions.DontRequireReceiver);
									}
									if (this.isDying)
									{
										return;
									}
									collider.enabled = false;
									this.isDisableNinjaAction = true;
									this.CancelNinjaAction();
									this.flmoveFactor = 0f;
									this.isBladeDie = true;
									this.PlayNinjaHeadAnim(2, 0.5f);
									if (this.myTrans.position.y < -32f)
									{
										if (!this.isDying)
										{
											this.BeforeContinueBtnShow(1f);
										}
										this.NinjaAnim.animation.Play("hitted");
										base.gameObject.rigidbody.isKinematic = false;
										base.gameObject.rigidbody.useGravity = true;
									}
									else if (this.myTrans.position.y == -32f)
									{
										this.NinjaAnim.animation.Play("die1");
										if (!this.isDying)
										{
											this.BeforeContinueBtnShow(1f);
										}
									}
									else
									{
										Time.timeScale = 0.1f;
										this.myTrans.parent = collider.transform;
										// The pin height grows 6 units per bamboo Height step. For
										// example, Height 5 gives 5 * 6 - 48 = -18, and Height 8
										// gives 0.
										this.myTrans.localPosition = new Vector3(4.74f, (float)(bamboo.Height * 6 - 48), 0f);
										if (!this.isDying)
										{
											this.BeforeContinueBtnShow(0.1f);
										}
										this.NinjaAnim.animation.Play("die4");
										this.NinjaAnim["die4"].speed = 20f;
									}
									this.isDying = true;
									this.iDeathKind = 4;
								}
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// This is the second step of a friend kill. It plays the stab sound, places the attack effect
	/// 30 units in front of TrFriendNinja, and after 0.15 s turns that position into 5 energy.
	/// </summary>
	private void CustomerExp()
	{
		CSAudioControl.singleAudio.PlayAu_BloodStab();
		GameObject attackEffect = UnityEngine.Object.Instantiate(this.customerAttack, this.myTrans.position, Quaternion.identity) as GameObject;
		attackEffect.transform.parent = this.TrFriendNinja.transform;
		attackEffect.transform.localPosition = new Vector3(0f, 0f, -30f);
		base.Invoke("CustomerTurnToEnergy", 0.15f);
	}
	private void CustomerTurnToEnergy()
	{
		this.EnemyTurnToEnergy(this.TrFriendNinja.transform.position, 5, false, false);
	}
	private void BloodShow()
	{
		// The blood effect spawns 50 units left of the ninja. It is parented to the camera so it
		// scrolls with the view rather than following the ninja.
		GameObject blood = UnityEngine.Object.Instantiate(this.ObjBlood, this.myTrans.position + new Vector3(-50f, 0f, 0f), Quaternion.identity) as GameObject;
		blood.transform.parent = UnityEngine.Camera.mainCamera.transform;
	}
	private void HidePressHint()
	{
		this.TrPressSkillHint.gameObject.SetActive(false);
	}
	/// <summary>
	/// The first light hit starts the line chase and counts an injury. A hit while the chase is
	/// already running is fatal, with death kind 5, unless isFeignDeath() returns true.
	/// </summary>
	private void FuncLineChase()
	{
		if (!PublicHolder.Instance.GlobalData.isLineChasing)
		{
			// The press-skill hint is shown only when the skill is ready and the hint is not
			// already visible. It hides itself after 6 s.
			if (PublicHolder.Instance.GlobalData.isSkillReady && !this.TrPressSkillHint.gameObject.activeInHierarchy)
			{
				this.TrPressSkillHint.gameObject.SetActive(true);
				base.Invoke("HidePressHint", 6f);
			}
			this.CheckChaseLv(false);
			PublicHolder.Instance.GlobalData.isLineChasing = true;
			this.isLineStateChasing = true;
			this.isNinjaRetreat = true;
			this.isNinjaGoForward = false;
			this.isLineReachNinjaFoot = false;
			this.isLineToNotSeenPos = false;
			this.iInjuredNum++;
		}
		else
		{
			if (this.isFeignDeath())
			{
				this.iDeathKind = 5;
				return;
			}
			this.isDying = true;
			base.gameObject.rigidbody.isKinematic = false;
			base.gameObject.rigidbody.useGravity = true;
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
				// For the monkey, the cloud is hidden during this fall death.
				this.HideCloud();
			}
			this.iDeathKind = 5;
		}
	}
	private void NinjaDisappear()
	{
		this.isLineToNotSeenPos = true;
		// Moving y to 200 puts the ninja out of view while keeping x and z. isLineToNotSeenPos
		// marks this state for the line logic.
		this.myTrans.position = new Vector3(this.myTrans.position.x, 200f, this.myTrans.position.z);
	}
	private void ContinueBtnShow()
	{
		// In real-time PVP a death ends the match directly, and none of the continue bookkeeping
		// runs.
		if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.RealTimePVP)
		{
			this.NinjaNewPvpComplete();
			return;
		}
		// Each continue slot records how the ninja died, and then iDeathKind is cleared for the
		// next life. The index is iContinueNum before any increment below.
		this.DeathKind[this.iContinueNum] = this.iDeathKind;
		this.iDeathKind = 0;
		CSAudioControl.singleAudio.StopBGMusic(false);
		this.isSkillTrigger = true;
		// Setting the global grey factor to 1 affects every shader that reads
		// _NotColor_GreyFactor, not just the ninja.
		Shader.SetGlobalFloat("_NotColor_GreyFactor", 1f);
		this.HidePressHint();
		this.HideSkillLogoLeft();
		this.flPreMoveRate = PublicHolder.Instance.GlobalData.flmoveRate;
		// Cancelling any pending invoke of this method stops a second scheduled call from running
		// the continue flow twice.
		base.CancelInvoke("ContinueBtnShow");
		if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Tutorial && !PublicHolder.Instance.GlobalData.isTitleExam && PublicHolder.Instance.GlobalData.Tutorial.CheckIfTutorial())
		{
			this.myTrans.parent = UnityEngine.Camera.mainCamera.transform;
			this.isContinueForCoin = false;
			this.isContinuePause = false;
			PublicHolder.Instance.GlobalData.theGameState = GameState.GameOver;
			Time.timeScale = 1f;
			this.csTutorialHint.ShowResult(true);
			return;
		}
		// A finished tutorial or a title exam starts at continue 1, which skips the friend
		// continue.
		if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Tutorial && ((!PublicHolder.Instance.GlobalData.Tutorial.CheckIfTutorial() || PublicHolder.Instance.GlobalData.isTitleExam) && this.iContinueNum == 0))
		{
			this.iContinueNum = 1;
		}
		this.DisableTrailRender();
		bool flag = false;
		// The friend continue is offered only at continue 0, and only if either continue list has
		// entries. Otherwise the count moves on to 1.
		if (this.iContinueNum == 0)
		{
			if (this.listOfContinueNinja.Count > 0 || PublicHolder.Instance.GlobalData.ListOfContinueNinja.Count > 0)
			{
				flag = true;
			}
			else
			{
				this.iContinueNum++;
			}
		}
		if (flag)
		{
			this.CompleteShowContinueBtn(false);
		}
		else
		{
			if (this.listOfOurCharacter.Count > 0)
			{
				// Free own-character continues need rising titles: continue 1 needs Grade_3,
				// continue 2 needs Master and continue 3 needs Conqueror. Any other count gets no
				// free continue.
				switch (this.iContinueNum)
				{
				case 1:
					if (PublicHolder.Instance.GlobalData.Title.Title >= TitleKind.Grade_3)
					{
						flag = true;
					}
					break;
				case 2:
					if (PublicHolder.Instance.GlobalData.Title.Title >= TitleKind.Master)
					{
						flag = true;
					}
					break;
				case 3:
					if (PublicHolder.Instance.GlobalData.Title.Title >= TitleKind.Conqueror)
					{
						flag = true;
					}
					break;
				}
				if (flag)
				{
					this.CompleteShowContinueBtn(false);
				}
				else if (!this.isMoneyContinueNinja)
				{
					if (this.isConditionForMoneyContinue())
					{
						this.CompleteShowContinueBtn(true);
					}
					else
					{
						this.SkipContinueGame();
					}
				}
				else
				{
					this.SkipContinueGame();
				}
			}
			else if (!this.isMoneyContinueNinja)
			{
				// Without own characters, a paid continue needs iContinueNum to exceed the title's
				// threshold. At iContinueNum 1 no clause can be true, whatever the title.
				if ((PublicHolder.Instance.GlobalData.Title.Title >= TitleKind.Conqueror && this.iContinueNum > 3) || (PublicHolder.Instance.GlobalData.Title.Title >= TitleKind.Master && this.iContinueNum > 2) || (PublicHolder.Instance.GlobalData.Title.Title >= TitleKind.Grade_3 && this.iContinueNum > 1))
				{
					if (this.isConditionForMoneyContinue())
					{
						this.CompleteShowContinueBtn(true);
					}
					else
					{
						this.SkipContinueGame();
					}
				}
				else
				{
					this.SkipContinueGame();
				}
			}
			else
			{
				this.SkipContinueGame();
			}
		}
		// Any BaiFa attack is cleared on every path that reaches this point, whether a continue is
		// shown or skipped.
		if (this.TheBaiFaAttack != null)
		{
			this.TheBaiFaAttack.GetComponent<CSBaiFaAttack>().DestroyAll();
		}
	}
	/// <summary>
	/// A paid continue needs at least the Grade_3 title.
	/// </summary>
	private bool isConditionForMoneyContinue()
	{
		return PublicHolder.Instance.GlobalData.Title.Title >= TitleKind.Grade_3;
	}
	private void CompleteShowContinueBtn(bool isMoneyContinue = false)
	{
		this.CancelNinjaAction();
		this.DisableNinjaSkill();
		this.TrailRender.localPosition = new Vector3(0f, 0f, 2f);
		// Time is frozen here, so the fade below sets ignoretimescale to keep it running while
		// paused.
		Time.timeScale = 0f;
		this.theContinueBoard = (UnityEngine.Object.Instantiate(this.ObjContinueLogic) as GameObject);
		CSContinueNinjaLogic continueLogic = this.theContinueBoard.GetComponent<CSContinueNinjaLogic>();
		this.theBlack.active = true;
		if (!isMoneyContinue)
		{
			// A free continue shows the friend board at continue 0 and the own-character board at
			// later continues.
			if (this.iContinueNum == 0)
			{
				continueLogic.ShowContinueFriend();
			}
			else
			{
				continueLogic.ShowOurCharacter();
			}
		}
		else
		{
			// Setting isMoneyContinueNinja limits the game to one paid continue. The ninja in use
			// is switched back to the one stored in iPreContinueNinja.
			this.isMoneyContinueNinja = true;
			PublicHolder.Instance.GlobalData.ninjaInUse.HandleNinja((NinjaName)this.iPreContinueNinja);
			continueLogic.ShowLastContinueCharacter();
		}
		iTween.ColorTo(this.theBlack, iTween.Hash(new object[]
		{
			"a",
			0.6f,
			"time",
			0.1f,
			"ignoretimescale",
			true
		}));
		this.isContinuePause = true;
		this.isContinueForCoin = false;
	}
	public byte GetContinuePrice()
	{
		// The index is clamped into the price array. Continues 0 and 1 both use the first price,
		// and with 3 prices, continue 5 uses index 2.
		return this.ninjaPrice[Mathf.Clamp(this.iContinueNum - 1, 0, this.ninjaPrice.Length - 1)];
	}
}
