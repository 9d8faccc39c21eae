/*
 * Scores a defeated enemy or obstacle, parses tutorial hint rows, switches the left and right
 * press buttons, shows the in-game treasure banner and reacts to collected skill balls.
 * EnemyTurnToEnergy works out a kill score from title rank and active skill states, credits it
 * through AddScoreBase, spawns a floating score popup and launches coin trails taken from the
 * shared CSEnemyInit.qCoinTrail pool. CheckTutorialHint stores its parsed tags in fields.
 * ShowActiveBtns then reads iMovtionHint, which CheckTutorialHint and ContinueTutorial set just
 * before each call. Tutorial steps 4 and 5 schedule a line check one second later by name through
 * Invoke.
 */
using System;
using SmoothMoves;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class CSNinja : MonoBehaviour
{
	/// <summary>
	/// Only num 3 runs the scoring rules. Num 5 gives a flat 100 and any other value gives 0. Num
	/// also sets how many coin trails are launched, one per unit.
	/// </summary>
	public void EnemyTurnToEnergy(Vector3 pos, int num, bool isObstacle, bool isSiguiFire = false)
	{
		// In real-time PVP each call passes 0.08 to pvpBlood.HandleBlood before any scoring,
		// whatever num is.
		if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.RealTimePVP)
		{
			if (pvpBlood != null)
			{
				pvpBlood.HandleBlood(0.08f);
			}
		}

		int killScore = 100;
		int addScore = 0;

		switch (num)
		{
		case 3:
			int roll = Random.Range(0, 100);
			// The daily enemy mission counter is not advanced during rush or while the background
			// changes. Obstacles count toward it too, because isObstacle is not checked here.
			if (!isOpenRush && !isChangingBG)
			{
				PublicHolder.Instance.GlobalData.CurrentDailyMission.AddCurAmount(DMType.Enemy, 1u);
			}
			// roll is between 0 and 99 and the comparison is <=, so a fSpecialKillRate of 0 still
			// passes on a roll of 0, a 1 in 100 chance.
			if ((float)roll <= fSpecialKillRate * 100f)
			{
				// Title is cast to int, so the thresholds follow its numeric order. Rank 7 or more
				// gives 500, ranks 3 to 6 give 300, and anything lower gives 200.
				if ((int)PublicHolder.Instance.GlobalData.Title.Title >= 7)
				{
					killScore = 500;
				}
				else if ((int)PublicHolder.Instance.GlobalData.Title.Title >= 3)
				{
					killScore = 300;
				}
				else
				{
					killScore = 200;
				}
			}
			else
			{
				killScore = 100;
			}
			// Only the first matching multiplier in this chain applies. For example, a sigui fire
			// kill with a base of 300 scores 600 even when the Baifa or double skill is also
			// active.
			if (isSiguiFire)
			{
				killScore *= 2;
			}
			else if (singleNinja.inWeaponTime && PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.JueYing && PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.property == PropertyName.Thunder)
			{
				killScore *= 2;
			}
			else if (siguiDying && isOnBoosting && colliderPre != null)
			{
				killScore *= 2;
			}
			else if (CheckIfBaifaInSkill())
			{
				// addScore is taken before killScore is scaled, so it is twice the base value, for
				// example 2 * 300 = 600, while killScore becomes 450.
				addScore = 2 * killScore;
				killScore = (int)((float)killScore * 1.5f);
			}
			else if (CheckDoubleSkill())
			{
				killScore *= 2;
			}
			// Inside case 3 this always holds. It only routes the score into the enemy counters or
			// the obstacle counters, depending on isObstacle.
			if (num == 3)
			{
				if (!isObstacle)
				{
					KillEnemy++;
					KillEnemyScore += killScore;
				}
				else
				{
					Obstacle++;
					ObstacleScore += killScore;
				}
			}
			break;
		case 5:
			killScore = 100;
			break;
		default:
			killScore = 0;
			break;
		}

		// When CheckIfBaifaInSkill is true here, addScore is credited instead of killScore.
		// AddScore is set only in the Baifa branch of case 3, so num 5, other values, or an
		// earlier multiplier match credit 0 while Baifa is in skill.
		if (!CheckIfBaifaInSkill())
		{
			AddScoreBase(killScore);
		}
		else
		{
			AddScoreBase(addScore);
		}

		// The popup sits 15 units left of the hit point and is parented to the main camera, so it
		// moves with the view. It shows killScore even when addScore was the amount credited.
		GameObject obj = (GameObject)Instantiate(EnemyToScore, pos + new Vector3(-15f, 0f, 0f), Quaternion.identity);
		obj.transform.parent = Camera.mainCamera.transform;
		obj.GetComponent<CSEnemyToScore>().iScoreAdd = killScore;
		if (isSiguiFire)
		{
			obj.GetComponent<CSEnemyToScore>().isSiguiFire = true;
		}

		GameObject coinTrail = null;
		// Pooled trails are reused first, and a new one is instantiated only when the pool is
		// empty. A null dequeued entry is skipped with continue, so fewer than num trails can
		// appear.
		for (int i = 0; i < num; i++)
		{
			if (CSEnemyInit.qCoinTrail.Count <= 0)
			{
				coinTrail = (GameObject)Instantiate(p_coinTrail, pos, Quaternion.identity);
			}
			else
			{
				coinTrail = CSEnemyInit.qCoinTrail.Dequeue();
				if (coinTrail == null)
				{
					continue;
				}
				coinTrail.transform.position = pos;
				coinTrail.SetActive(true);
			}

			CSCoin_Trail trail = coinTrail.GetComponent<CSCoin_Trail>();
			// CoinValue 0 makes these trails a visual flight toward TrCoinDes that carries no
			// coins.
			trail.CoinValue = 0;
			trail.target = TrCoinDes;
			trail.ResetCoinTrail();
		}
	}

	/// <summary>
	/// _strHint needs at least four entries: finger tag, pause tag, pause time and word tag. A
	/// shorter array throws inside the try and is logged by the catch, leaving the fields partly
	/// updated.
	/// </summary>
	public void CheckTutorialHint(string[] _strHint)
	{
		try
		{
			if (csTutorialHint == null)
			{
				return;
			}
			iFingerTag = -1;
			string[] array = _strHint;
			if (!int.TryParse(array[0], out iFingerTag))
			{
				iFingerTag = 0;
			}
			if (!int.TryParse(array[1], out iPauseTag))
			{
				iPauseTag = 0;
			}
			// Pause tag 4 means focus mode. The third field is then split on '$': part 0 is
			// ignored, parts 1 to 3 give focus type, radius X and radius Y, and part 4 optionally
			// gives the pause time. For example, "a$1$40$20$5" yields type 1, radii 40 and 20, and
			// pause 5. With fewer than four parts the focus values keep their previous contents
			// and the pause stays 3.
			if (iPauseTag != 4)
			{
				if (!int.TryParse(array[2], out iPauseTime))
				{
					iPauseTime = 0;
				}
			}
			else
			{
				iPauseTime = 3;
				string[] array2 = array[2].Split('$');
				if (array2 != null && array2.Length >= 4)
				{
					if (!float.TryParse(array2[1], out flFocusType))
					{
						flFocusType = 0f;
					}
					if (!float.TryParse(array2[2], out flFocusRadiusX))
					{
						flFocusRadiusX = 0f;
					}
					if (!float.TryParse(array2[3], out flFocusRadiusY))
					{
						flFocusRadiusY = 0f;
					}
					// An unparsable fifth part resets the pause time to 3, the focus-mode default,
					// rather than 0.
					if (array2.Length >= 5 && !int.TryParse(array2[4], out iPauseTime))
					{
						iPauseTime = 3;
					}
				}
			}
			if (!int.TryParse(array[3], out iWordTag))
			{
				iWordTag = 0;
			}
			// Only the last two digits are kept as the word tag, so 1205 becomes 5.
			iWordTag %= 100;
			switch (iFingerTag)
			{
			case 0:
				iMovtionHint = 2;
				ShowActiveBtns();
				if (iPauseTag == 4)
				{
					// Only finger tag 0 fetches a fresh focus transform. Tags 1 to 3 reuse
					// TrTutorialFocus from an earlier call and show nothing if it is null.
					TrTutorialFocus = csEnemy.GetTutorialFocus();
					if (TrTutorialFocus != null && csTutorialHint != null)
					{
						csTutorialHint.ShowTutorialWordsWithFocus(flFocusType, TrTutorialFocus.position.x, TrTutorialFocus.position.y, flFocusRadiusX, flFocusRadiusY, 1f, iPauseTime, iWordTag);
					}
				}
				else
				{
					csTutorialHint.ShowTutorialWords(iPauseTag, iPauseTime, iWordTag);
				}
				break;
			case 1:
				// In operation mode 0 the right press button is reset to normal scale before the
				// hint plays.
				if (PublicHolder.Instance.GlobalData.iOperationMode == 0)
				{
					ObjPressRight.transform.localScale = Vector3.one;
				}
				iFingerTag = 1;
				if (iPauseTag == 4)
				{
					if (TrTutorialFocus != null && csTutorialHint != null)
					{
						csTutorialHint.ShowTutorialAnimationWithFocus(flFocusType, TrTutorialFocus.position.x, TrTutorialFocus.position.y, flFocusRadiusX, flFocusRadiusY, 1f, 1, iWordTag);
					}
				}
				else
				{
					iMovtionHint = 1;
					csTutorialHint.ShowTutorialAnimation(1, iWordTag);
				}
				break;
			case 2:
				if (PublicHolder.Instance.GlobalData.iOperationMode == 0)
				{
					ObjPressLeft.transform.localScale = Vector3.one;
				}
				iFingerTag = 2;
				if (iPauseTag == 4)
				{
					if (TrTutorialFocus != null && csTutorialHint != null)
					{
						csTutorialHint.ShowTutorialAnimationWithFocus(flFocusType, TrTutorialFocus.position.x, TrTutorialFocus.position.y, flFocusRadiusX, flFocusRadiusY, 1f, 2, iWordTag);
					}
				}
				else
				{
					iMovtionHint = 0;
					csTutorialHint.ShowTutorialAnimation(2, iWordTag);
				}
				break;
			case 3:
				iFingerTag = 3;
				if (iPauseTag == 4)
				{
					if (TrTutorialFocus != null && csTutorialHint != null)
					{
						csTutorialHint.ShowTutorialAnimationWithFocus(flFocusType, TrTutorialFocus.position.x, TrTutorialFocus.position.y, flFocusRadiusX, flFocusRadiusY, 1f, 3, iWordTag);
					}
				}
				else
				{
					iMovtionHint = 0;
					csTutorialHint.ShowTutorialAnimation(3, iWordTag);
				}
				break;
			case 4:
				iMovtionHint = 2;
				ShowActiveBtns();
				isTutorialNotControl = true;
				isFreeMove = false;
				// Invoke resolves the method by its name string, so renaming CheckIfNinjaAboveLine
				// stops this call without a compile error.
				Invoke("CheckIfNinjaAboveLine", 1f);
				break;
			case 5:
				iMovtionHint = 2;
				ShowActiveBtns();
				isTutorialNotControl = true;
				isFreeMove = false;
				Invoke("CheckIfNinjaDownLine", 1f);
				break;
			case 6:
				iMovtionHint = 3;
				ShowActiveBtns();
				isTutorialNotControl = false;
				isFreeMove = true;
				break;
			case 7:
				iMovtionHint = 2;
				ShowActiveBtns();
				isTutorialNotControl = true;
				isFreeMove = false;
				break;
			case 8:
				iMovtionHint = 3;
				ShowActiveBtns();
				// The coin counters are zeroed before the pass condition is shown, so the
				// condition counts only coins gathered from this step on.
				CoinNum = 0f;
				CoinTotal = 0f;
				csTutorialHint.ShowPassCondition(iPauseTime, iPauseTag, iWordTag);
				isTutorialNotControl = false;
				break;
			case 9:
				iMovtionHint = 2;
				ShowActiveBtns();
				csTutorialHint.ShowResult(false);
				break;
			}
		}
		catch (Exception)
		{
			PublicHolder.Instance.GlobalData.Logger(" check tutrorial hint fail ..", false);
		}
	}

	/// <summary>
	/// Resumes the hint, then restores the buttons: both stay hidden while the tutorial holds
	/// control, and both are shown otherwise.
	/// </summary>
	private void ContinueTutorial()
	{
		if (csTutorialHint == null)
		{
			return;
		}
		csTutorialHint.ContinueTutorial();
		if (isTutorialNotControl)
		{
			iMovtionHint = 2;
			ShowActiveBtns();
		}
		else
		{
			iMovtionHint = 3;
			ShowActiveBtns();
		}
	}

	/// <summary>
	/// An iMovtionHint of 0 shows only the left button, 1 only the right, 2 hides both, and any
	/// other value shows both. Each shown button has its iTween stopped and its scale reset, so an
	/// interrupted pulse does not leave it enlarged.
	/// </summary>
	public void ShowActiveBtns()
	{
		switch (iMovtionHint)
		{
		case 0:
			ObjPressLeft.gameObject.SetActive(true);
			iTween.Stop(ObjPressLeft.gameObject);
			ObjPressLeft.transform.localScale = Vector3.one;
			ObjPressRight.gameObject.SetActive(false);
			break;
		case 1:
			ObjPressLeft.gameObject.SetActive(false);
			ObjPressRight.gameObject.SetActive(true);
			iTween.Stop(ObjPressRight.gameObject);
			ObjPressRight.transform.localScale = Vector3.one;
			break;
		case 2:
			ObjPressLeft.gameObject.SetActive(false);
			ObjPressRight.gameObject.SetActive(false);
			break;
		default:
			ObjPressLeft.gameObject.SetActive(true);
			ObjPressRight.gameObject.SetActive(true);
			iTween.Stop(ObjPressRight.gameObject);
			ObjPressRight.transform.localScale = Vector3.one;
			iTween.Stop(ObjPressLeft.gameObject);
			ObjPressLeft.transform.localScale = Vector3.one;
			break;
		}
	}

	private void CheckIfNinjaAboveLine()
	{
		// If the ninja is still below flUpYvalue when the delayed check fires, a jump2 flip toward
		// 0 degrees is forced.
		if (myTrans.localPosition.y < flUpYvalue)
		{
			isRotate = true;
			NinjaAnim.animation.Play("jump2");
			is0Degree = true;
		}
	}

	private void CheckIfNinjaDownLine()
	{
		// Uses >=, so a ninja exactly on the line counts as above and is flipped toward 180
		// degrees.
		if (myTrans.localPosition.y >= flUpYvalue)
		{
			isRotate = true;
			NinjaAnim.animation.Play("jump2");
			is180Degree = true;
		}
	}

	private void GenGetTreasureEffect()
	{
		PlayNinjaHeadAnim(NinjaHeadVariousAnimName.quxiaoshougongji, 0.5f);
		CSAudioControl.singleAudio.PlayAu_NinjaGetSkillball();
		// The effect spawns at an offset of 10, 8 from the ninja and is parented to the camera, so
		// it follows the view.
		GameObject upToolExp = (GameObject)Instantiate(ObjUpToolExp, myTrans.position + new Vector3(10f, 8f, 0f), Quaternion.identity);
		upToolExp.transform.parent = Camera.mainCamera.transform;
	}

	/// <summary>
	/// Indexes 0 to 19 each set a type code, a text entry and a count of 1. Text entries run 8 to
	/// 15 and then 20 to 31. Any other index returns before the banner moves.
	/// </summary>
	private void GetTreasureInGame(int _idx)
	{
		switch (_idx)
		{
		case 0:
			PSTreasureInGame.DoAnim(201);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[8];
			specialtreasureType = 201;
			specialtreasureNum = 1;
			break;
		case 1:
			PSTreasureInGame.DoAnim(106);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[9];
			specialtreasureType = 106;
			specialtreasureNum = 1;
			break;
		case 2:
			PSTreasureInGame.DoAnim(1001);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[10];
			specialtreasureType = 1001;
			specialtreasureNum = 1;
			break;
		case 3:
			PSTreasureInGame.DoAnim(1002);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[11];
			specialtreasureType = 1002;
			specialtreasureNum = 1;
			break;
		case 4:
			PSTreasureInGame.DoAnim(202);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[12];
			specialtreasureType = 202;
			specialtreasureNum = 1;
			break;
		case 5:
			PSTreasureInGame.DoAnim(203);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[13];
			specialtreasureType = 203;
			specialtreasureNum = 1;
			break;
		case 6:
			PSTreasureInGame.DoAnim(204);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[14];
			specialtreasureType = 204;
			specialtreasureNum = 1;
			break;
		case 7:
			PSTreasureInGame.DoAnim(205);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[15];
			specialtreasureType = 205;
			specialtreasureNum = 1;
			break;
		case 8:
			PSTreasureInGame.DoAnim(1);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[20];
			specialtreasureType = 1;
			specialtreasureNum = 1;
			break;
		case 9:
			PSTreasureInGame.DoAnim(4);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[21];
			specialtreasureType = 4;
			specialtreasureNum = 1;
			break;
		case 10:
			PSTreasureInGame.DoAnim(1101);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[22];
			specialtreasureType = 1101;
			specialtreasureNum = 1;
			break;
		case 11:
			PSTreasureInGame.DoAnim(1102);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[23];
			specialtreasureType = 1102;
			specialtreasureNum = 1;
			break;
		case 12:
			PSTreasureInGame.DoAnim(1103);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[24];
			specialtreasureType = 1103;
			specialtreasureNum = 1;
			break;
		case 13:
			PSTreasureInGame.DoAnim(1104);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[25];
			specialtreasureType = 1104;
			specialtreasureNum = 1;
			break;
		case 14:
			PSTreasureInGame.DoAnim(1105);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[26];
			specialtreasureType = 1105;
			specialtreasureNum = 1;
			break;
		case 15:
			PSTreasureInGame.DoAnim(1106);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[27];
			specialtreasureType = 1106;
			specialtreasureNum = 1;
			break;
		case 16:
			PSTreasureInGame.DoAnim(1107);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[28];
			specialtreasureType = 1107;
			specialtreasureNum = 1;
			break;
		case 17:
			PSTreasureInGame.DoAnim(109);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[29];
			specialtreasureType = 109;
			specialtreasureNum = 1;
			break;
		case 18:
			PSTreasureInGame.DoAnim(108);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[30];
			specialtreasureType = 108;
			specialtreasureNum = 1;
			break;
		case 19:
			PSTreasureInGame.DoAnim(1108);
			STTreasureInGame.Text = PublicHolder.Instance.WordsInNinja.StrWordsInNinja[31];
			specialtreasureType = 1108;
			specialtreasureNum = 1;
			break;
		default:
			return;
		}
		// Existing tweens are stopped so a new pickup restarts the banner. Both moves start
		// together: it slides to x 0 over 0.5 s, and the 4 s delay makes the slide out to 150 over
		// 1 s follow it.
		iTween.Stop(PSTreasureInGame.transform.parent.gameObject);
		iTween.MoveTo(PSTreasureInGame.transform.parent.gameObject, iTween.Hash("x", 0, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInBack));
		iTween.MoveTo(PSTreasureInGame.transform.parent.gameObject, iTween.Hash("x", 150, "time", 1f, "delay", 4f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
	}

	private void BeforeContinueBtnShow(float _time = 1f)
	{
		// Cancelling first keeps only one ContinueBtnShow pending, timed from the latest call.
		CancelInvoke("ContinueBtnShow");
		Invoke("ContinueBtnShow", _time);
	}

	private void MeetBoostSkillBall()
	{
		AddGetAmount(DictionarySkillTime.Boost);
		AddSkillAmount(DictionarySkillTime.Boost);
		// Baifa at skill level index 3 or higher restarts its god skill instead of taking the
		// 4-second boost.
		if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.Baifa && (int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex) >= 3)
		{
			ResetBaifaGodSkill();
			initBaifaGodSkill(BaifaGodSkillTime, false, true);
		}
		else
		{
			CheckBoostLevel(false, 4f, false);
		}
		// A monkey that is flying is switched to falling when boost starts.
		if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.monkey && isFly)
		{
			isFly = false;
			isDown = true;
		}
	}

	private void MeetFireSkillBall()
	{
		AddGetAmount(DictionarySkillTime.Fire);
		AddSkillAmount(DictionarySkillTime.Fire);
		CheckFire(false, false);
	}

	private void MeetThunderSkillBall()
	{
		AddGetAmount(DictionarySkillTime.Thunder);
		AddSkillAmount(DictionarySkillTime.Thunder);
		CheckProtectShieldLv(DictionarySkillTime.Thunder, PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillTime(SkillName.Thunder), false, false);
	}

	private void MeetWaterSkillBall()
	{
		// XiaoShimei at skill level index 3 or higher, when not in the five-yuan-jian state, gets
		// the water blade. That path adds a skill amount but does not call AddGetAmount.
		if (!isFiveYuanJian && PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.XiaoShimei && (int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex) >= 3)
		{
			AddSkillAmount(DictionarySkillTime.ShuiJian);
			CheckWaterBlade(false, PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillTime(SkillName.Water));
		}
		else
		{
			AddGetAmount(DictionarySkillTime.Water);
			AddSkillAmount(DictionarySkillTime.Water);
			CheckIceSword(false);
		}
	}

	private void MeetMagnetSkillBall()
	{
		// The magnet flag is set before counting and before CheckAutoCoinLv runs.
		isGetMagnet = true;
		AddGetMagnetCount();
		CheckAutoCoinLv(false);
	}

	/// <summary>
	/// Kept public so the magnet pickup can be counted without starting the auto-coin effect.
	/// </summary>
	public void AddGetMagnetCount()
	{
		AddGetAmount(DictionarySkillTime.Magnet);
		AddSkillAmount(DictionarySkillTime.Magnet);
	}
}
