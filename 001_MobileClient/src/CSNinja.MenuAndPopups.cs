/*
 * Handles the ninja's state around a run and on the menu. It tweens the on-screen press buttons,
 * resets action, skill and run flags, picks friend ninjas for continue and credits coins and skill
 * energy from skills. It also parents the ninja under the main camera for the menu view and fills
 * the menu labels. Most state is read from and written to the shared
 * PublicHolder.Instance.GlobalData. The two pop-up chains keep an index field that each call
 * advances: a step that shows something returns, and a step with nothing to show calls the method
 * again for the next step. Network handlers are removed and then added, so each is subscribed
 * once, and many remove themselves when they fire.
 */
using DataFormat;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CSNinja : MonoBehaviour
{
    /// <summary>
    /// Only in operation mode 0, returns the left press object to full scale. The running ScaleTo
    /// is stopped first so two scale tweens don't fight over the object, and ignoretimescale lets
    /// the tween run while the time scale is zero.
    /// </summary>
    private void DeactiveLeftBtn()
    {
        if (PublicHolder.Instance.GlobalData.iOperationMode == 0)
        {
            iTween.Stop(this.ObjPressLeft, "ScaleTo");
            iTween.ScaleTo(this.ObjPressLeft, iTween.Hash("scale", Vector3.one, "time", 0.1f, "ignoretimescale", true, "easetype", iTween.EaseType.spring));
        }
    }

    /// <summary>
    /// Shrinks the right press object to 0.7 scale and resets the left one in the same call, so
    /// only one button looks pressed at a time.
    /// </summary>
    private void ActiveRightBtn()
    {
        if (PublicHolder.Instance.GlobalData.iOperationMode == 0)
        {
            iTween.Stop(this.ObjPressRight, "ScaleTo");
            iTween.ScaleTo(this.ObjPressRight, iTween.Hash("scale", Vector3.one * 0.7f, "time", 0.1f, "ignoretimescale", true, "easetype", iTween.EaseType.spring));
            this.DeactiveLeftBtn();
        }
    }

    /// <summary>
    /// Mirror of DeactiveLeftBtn for the right press object, again only in operation mode 0.
    /// </summary>
    private void DeactiveRightBtn()
    {
        if (PublicHolder.Instance.GlobalData.iOperationMode == 0)
        {
            iTween.Stop(this.ObjPressRight, "ScaleTo");
            iTween.ScaleTo(this.ObjPressRight, iTween.Hash("scale", Vector3.one, "time", 0.1f, "ignoretimescale", true, "easetype", iTween.EaseType.spring));
        }
    }

    /// <summary>
    /// Sets up the in-game HUD for the ninja in use. CheckSkillBaseData must run before the
    /// UpgradeSkill calls because it writes intBaseSkill, which they scale. For example, with
    /// intBaseSkill 100, TieJia at skill level index 1 or more gets UpgradeSkill(30), and JueYing
    /// at that level gets UpgradeSkill(100).
    /// </summary>
    private void NinjaDataInGame()
    {
        this.CheckEnergyLv();
        this.CheckChaseLv(false);
        ((AutoSpriteBase)this.PSSkillLogo).DoAnim((int)PublicHolder.Instance.GlobalData.ninjaInUse.SwordName);
        this.CheckSkillBaseData();
        this.ShowCharacterStatus();
        if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.TieJia && (int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex) >= 1)
            this.csSkillUp.UpgradeSkill(PublicHolder.Instance.GlobalData.intBaseSkill * 0.3f);
        // Inverted guard: returns unless the ninja is JueYing with skill level index of at least
        // 1.
        if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName != NinjaName.JueYing || (int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex) < 1)
            return;
        this.csSkillUp.UpgradeSkill(PublicHolder.Instance.GlobalData.intBaseSkill);
    }

    /// <summary>
    /// Maps iWeaponIndex 1, 2 or 3 to one animation index that is shown on both the weapon and the
    /// skill logo, so they stay in step (for example 2 gives index 5). Index 0 and any other value
    /// leave both untouched.
    /// </summary>
    public void CheckWeponAndSkill()
    {
        if (PublicHolder.Instance.GlobalData.iWeaponIndex == 0)
            return;
        switch (PublicHolder.Instance.GlobalData.iWeaponIndex)
        {
            case 1:
                this.PSWeapon.DoAnim(4);
                ((AutoSpriteBase)this.PSSkillLogo).DoAnim(4);
                break;
            case 2:
                this.PSWeapon.DoAnim(5);
                ((AutoSpriteBase)this.PSSkillLogo).DoAnim(5);
                break;
            case 3:
                this.PSWeapon.DoAnim(8);
                ((AutoSpriteBase)this.PSSkillLogo).DoAnim(8);
                break;
        }
    }

    /// <summary>
    /// Rebuilds two lists of indexes: friends chosen as continue helpers (indexes into
    /// ListAllFriend) and unlocked ninja kinds other than the one in use. iContinueNum is reset to
    /// 0 alongside them.
    /// </summary>
    private void CheckUnlockNinjaNum()
    {
        this.iContinueNum = 0;
        this.listOfContinueNinja.Clear();
        this.listOfOurCharacter.Clear();
        // The candidates are friends flagged as usable for continue, with the player's own id left
        // out.
        List<int> intList = new List<int>();
        for (int index = 0; index < PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend.Count; ++index)
        {
            if (PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[index].isCanBeUseForContinue && PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[index].id != PublicHolder.Instance.GlobalData.myId)
                intList.Add(index);
        }
        // When the candidates fit the iContinueNinjaNum quota, all of them are taken. A server
        // fetch is started if the global ListOfContinueNinja holds fewer than the shortfall. For
        // example, a quota of 3 with 1 candidate leaves a shortfall of 2, so a global list of 0 or
        // 1 triggers GetContinueNinjaFromServer.
        if (intList.Count <= PublicHolder.Instance.GlobalData.iContinueNinjaNum)
        {
            for (int index = 0; index < intList.Count; ++index)
                this.listOfContinueNinja.Add(intList[index]);
            if (PublicHolder.Instance.GlobalData.ListOfContinueNinja.Count < PublicHolder.Instance.GlobalData.iContinueNinjaNum - intList.Count)
                PublicHolder.Instance.GlobalData.GetContinueNinjaFromServer();
        }
        else
        {
            // Random draw without replacement: removing each picked index keeps duplicates out,
            // and the loop ends because there are more candidates than the quota. For example, 5
            // candidates and a quota of 3 give three picks and leave two unused.
            while (this.listOfContinueNinja.Count < PublicHolder.Instance.GlobalData.iContinueNinjaNum)
            {
                int index = UnityEngine.Random.Range(0, intList.Count);
                this.listOfContinueNinja.Add(intList[index]);
                intList.RemoveAt(index);
            }
        }
        // For each chosen friend found in InGameFriends by SnID whose icon has not been fetched,
        // starts a 64x64 profile icon download.
        if (PublishChannelHandler.Singleton.InGameFriends != null)
        {
            for (int index = 0; index < this.listOfContinueNinja.Count; ++index)
            {
                CSGlobalData.FriendProperty friendProperty = PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[this.listOfContinueNinja[index]];
                if (PublishChannelHandler.Singleton.InGameFriends != null && PublishChannelHandler.Singleton.InGameFriends.ContainsKey(friendProperty.SnID) && !PublishChannelHandler.Singleton.InGameFriends[friendProperty.SnID].IsGetIcon)
                    PublishChannelHandler.Singleton.StartRetriveGuyProfileIcon(PublishChannelHandler.Singleton.InGameFriends[friendProperty.SnID], 64, 64);
            }
        }
        // HandleNinja loads each kind into the shared ninjaHandler, so IsLocked and NinjaName
        // describe that kind right after the call. When the loop ends, the handler holds the last
        // kind.
        for (int index = 0; index < PublicHolder.Instance.GlobalData.NinjaKind; ++index)
        {
            PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja((NinjaName)index);
            if (!PublicHolder.Instance.GlobalData.ninjaHandler.IsLocked && PublicHolder.Instance.GlobalData.ninjaHandler.NinjaName != PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName)
                this.listOfOurCharacter.Add(index);
        }
    }

    /// <summary>
    /// Sets intBaseSkill from the in-use ninja's weapon, then sets the bonus hint by title value.
    /// Titles of 4 to 8 show frame 0, 9 and above show frame 1, and below 4 the hint is hidden by
    /// zero scale rather than deactivated.
    /// </summary>
    private void CheckSkillBaseData()
    {
        PublicHolder.Instance.GlobalData.intBaseSkill = PublicHolder.Instance.GlobalData.ninjaInUse.GetWeponBaseSkill();
        if ((int)PublicHolder.Instance.GlobalData.Title.Title >= 4)
        {
            this.PSBonusHint.transform.localScale = Vector3.one;
            if ((int)PublicHolder.Instance.GlobalData.Title.Title >= 9)
                ((AutoSpriteBase)this.PSBonusHint).DoAnim(1);
            else
                ((AutoSpriteBase)this.PSBonusHint).DoAnim(0);
        }
        else
            this.PSBonusHint.transform.localScale = Vector3.zero;
        // For AJMD, moves the coin counter to x = -12 and shows the coin hint. Otherwise x goes
        // back to 0 and the hint is hidden, so switching ninja undoes the change. Y and z are
        // kept.
        if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.AJMD)
        {
            this.TrCoinInGame.localPosition = new Vector3(-12f, this.TrCoinInGame.localPosition.y, this.TrCoinInGame.localPosition.z);
            this.PSCoinHint.transform.localScale = Vector3.one;
        }
        else
        {
            this.TrCoinInGame.localPosition = new Vector3(0.0f, this.TrCoinInGame.localPosition.y, this.TrCoinInGame.localPosition.z);
            this.PSCoinHint.transform.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Clears only the movement state (jump, fall, fly, rotation and sky transitions), hides the
    /// cloud and resets jumpCount. Rush, dragon and death flags are left for SetBoolToFalse.
    /// </summary>
    private void CancelNinjaAction()
    {
        this.isDown = false;
        this.isFly = false;
        this.HideCloud();
        this.isJump = false;
        this.is0Degree = false;
        this.is180Degree = false;
        this.isSkyToOtherSide = false;
        this.isSkyToNormal = false;
        this.isRotate = false;
        this.jumpCount.Value = 0;
    }

    /// <summary>
    /// Ends every skill and boost state and removes the objects each skill spawned. Each reference
    /// is null-checked, so skills that spawned nothing are skipped.
    /// </summary>
    public void DisableNinjaSkill()
    {
        this.isSkillTrigger = false;
        this.isOnBoosting = false;
        this.isWaitBoosting = false;
        this.isToBoostPlace = false;
        this.isBoosting = false;
        this.isBoostWillEnd = false;
        if (this.ParLine != null)
            UnityEngine.Object.Destroy(this.ParLine.gameObject);
        this.ObjCameraShadow.SetActive(false);
        // Shadows are told to stop following instead of being destroyed.
        for (int index = 0; index < this.theShadow.Length; ++index)
        {
            if (this.theShadow[index] != null)
                this.theShadow[index].GetComponent<CSNinjaShadowBehaviour>().ShadowNotFollow();
        }
        if (this.FireBuff != null)
            UnityEngine.Object.Destroy(this.FireBuff);
        // Sets the ninja collider radius back to 5.
        this.NinjaColider.radius = 5f;
        if (this.theProShield != null)
            UnityEngine.Object.Destroy(this.theProShield);
        if (this.theZhenYuan != null)
            UnityEngine.Object.Destroy(this.theZhenYuan);
        this.isCoinFollowWarning = false;
        // The global auto-collect flag is cleared together with the coin-follow object that goes
        // with it.
        PublicHolder.Instance.GlobalData.isAutoGetCoin = false;
        if (this.theCoinFollow != null)
            UnityEngine.Object.Destroy(this.theCoinFollow);
        if (this.theFireRain != null)
            UnityEngine.Object.Destroy(this.theFireRain);
        this.isHaveRoll = false;
        this.isHaveFireRoll = false;
        this.PSToiletPaper.transform.localScale = Vector3.zero;
        this.siguiSkillValid = false;
        this.siguiDying = false;
        if (this.theDragon != null)
            UnityEngine.Object.Destroy(this.theDragon);
        if (this.theDragon2 != null)
            UnityEngine.Object.Destroy(this.theDragon2);
        if (this.theTianLun != null)
            UnityEngine.Object.Destroy(this.theTianLun);
        if (this.theThuShield != null)
            UnityEngine.Object.Destroy(this.theThuShield);
        if (this.TheBaiFaAttack != null)
            this.TheBaiFaAttack.GetComponent<CSBaiFaAttack>().DestroyAll();
        if (this.theIceSword != null)
            UnityEngine.Object.Destroy(this.theIceSword);
        if (this.theWindBlade != null)
            UnityEngine.Object.Destroy(this.theWindBlade);
        if (this.TheWaterBlade != null)
            UnityEngine.Object.Destroy(this.TheWaterBlade);
        this.ResetBaifaGodSkill();
        // The follow dragon is disabled and its reference cleared, so a later call skips it.
        if (!(this.csFollowDragon != null))
            return;
        this.csFollowDragon.disableFollow();
        this.csFollowDragon = null;
    }

    /// <summary>
    /// Sets the run-state flags for rush, dragon, scene change, death, line chase, continue and
    /// display to false, including the isUnattackable wrapper value.
    /// </summary>
    public void SetBoolToFalse()
    {
        this.isDisableNinjaAction = false;
        this.isNinjaShowAfterDie = false;
        isOpenRush = false;
        this.isRushPrepare = false;
        this.isRushForward = false;
        this.isRushBackward = false;
        this.isRushing = false;
        this.isRushEnding = false;
        this.isRushInputCtl = false;
        this.isInDragon = false;
        this.isScreenAction = false;
        this.isJump = false;
        this.isDown = false;
        this.isFly = false;
        this.isToLineDown = false;
        this.is0Degree = false;
        this.isSkyToOtherSide = false;
        this.isSkyToNormal = false;
        this.isBambooDie = false;
        this.isBladeDie = false;
        this.is180Degree = false;
        this.isRotate = false;
        this.isShowNinja = false;
        isChangingBG = false;
        this.isDragonNinjaDown = false;
        this.isDragonToNinja = false;
        this.isDragonBGMoveDown = false;
        this.isDragonNinjaToPos1 = false;
        this.isDragonNinjaToPos2 = false;
        this.isShowOnNewScene = false;
        this.isDragonOut = false;
        this.isSceneJump = false;
        this.isSceneDown = false;
        this.isScenePlace = false;
        this.isDying = false;
        this.isUnattackable.Value = false;
        this.isThundering = false;
        this.isiPhone20 = false;
        this.isLineStateChasing = false;
        this.isLineReachNinjaFoot = false;
        this.isLineToNotSeenPos = false;
        this.isLineFallOver = false;
        this.isContinuePause = false;
        this.isContinueForCoin = false;
        this.isHaoJiaoAnim = false;
        this.isMoneyContinueNinja = false;
        this.isClickMoneyContinue = false;
    }

    private void DisableTheBlack()
    {
        this.theBlack.gameObject.SetActive(false);
    }

    /// <summary>
    /// Credits coins from a skill pickup. In the tutorial, 1 coin is added whatever coinValue is.
    /// While isChangingBG, 8% goes to CoinNum, and CoinTotal also gets the Add_Coin percent.
    /// Otherwise the rate is 25%: for coinValue 40 and Add_Coin 20, CoinNum gains 10 and CoinTotal
    /// gains 12. Score gains coinValue × 30 in every mode.
    /// </summary>
    public void CoinSupplySkill(int coinValue)
    {
        if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Tutorial)
        {
            this.CoinNum += 1f;
            this.CoinTotal += 1f;
            this.csTutorialHint.UpdateCurruntCoin();
        }
        else if (isChangingBG)
        {
            this.CoinNum += coinValue * 0.08f;
            this.CoinTotal += coinValue * 0.08f * (1f + this.Add_Coin * 0.01f);
        }
        else
        {
            this.CoinNum += coinValue * 0.25f;
            this.CoinTotal += coinValue * 0.25f * (1f + this.Add_Coin * 0.01f);
        }
        this.AddScoreBase(coinValue * 30);
        this.CoinScore += coinValue * 30;
        // While skill collection is paused, energy goes only to extraCurSkill, and only in weapon
        // time with weapon 589: 5 × (1 + flEnergyAdd). Otherwise the skill bar gets 10 × (1 +
        // flEnergyAdd), for example 12 at 0.2, and the hand hint plays once the skill is ready,
        // unless it is already playing.
        if (PublicHolder.Instance.GlobalData.isPauseCollectSkill)
        {
            if (!singleNinja.inWeaponTime || PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponID != 589)
                return;
            PublicHolder.Instance.GlobalData.extraCurSkill += 5f * (1f + this.flEnergyAdd);
        }
        else
        {
            this.csSkillUp.UpgradeSkill(10f * (1f + this.flEnergyAdd));
            if (!PublicHolder.Instance.GlobalData.isSkillReady || this.PSHintInHand.animation.isPlaying)
                return;
            this.PSHintInHand.animation.Play();
        }
    }

    /// <summary>
    /// Widens the selected trail to 18 at the start and 100 at the end.
    /// </summary>
    public void EnlargeTrailRender()
    {
        TrailRenderer trail = this.theSelectedTrailRender.GetComponent<TrailRenderer>();
        trail.startWidth = 18f;
        trail.endWidth = 100f;
    }

    /// <summary>
    /// Rebuilds the scene for the menu, with background argument 20 in Battle mode and 12
    /// otherwise. It resets the global grey factor to 1 and swaps the music.
    /// </summary>
    public void NinjaAtMenu()
    {
        this.DestroyScene();
        if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Battle)
            this.InitGameBG(20, false);
        else
            this.InitGameBG(12, false);
        Shader.SetGlobalFloat("_NotColor_GreyFactor", 1f);
        CSAudioControl.singleAudio.PlayMenuMusic();
        CSAudioControl.singleAudio.StopBGMusic(true);
        this.NinjaAnim.animation.Stop();
        this.NinjaAnim.animation.Play("stand");
        // Invoke looks the method up by name, so renaming EnableTrailRender stops this call
        // without an error.
        this.Invoke("EnableTrailRender", 0.1f);
        PublicHolder.Instance.GlobalData.isUICameraMove = true;
        // Parents the ninja under the main camera at a fixed local position and 0.3 scale, so it
        // stays in the menu view while the camera moves.
        this.myTrans.parent = Camera.mainCamera.transform;
        this.myTrans.transform.localPosition = new Vector3(-95f, 40f, 200f);
        this.myTrans.transform.localEulerAngles = Vector3.zero;
        this.myTrans.localScale = Vector3.one * 0.3f;
        this.UpdateOpenItemView();
        this.UpdateCoinNum();
        this.UpdateJadeNum();
        // Reloads ninjaInUse from iPreContinueNinja before the dragon index and outlook are
        // derived from it. iDragonIndex is DragonName minus one, and UpdateMenu1View adds the one
        // back.
        PublicHolder.Instance.GlobalData.ninjaInUse.HandleNinja((NinjaName)this.iPreContinueNinja);
        this.iDragonIndex = (int)PublicHolder.Instance.GlobalData.ninjaInUse.DragonName - 1;
        if (this.csTutorialHint != null)
            UnityEngine.Object.Destroy(this.csTutorialHint.gameObject);
        this.ChangeNinjaOutLook((int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName, true, PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex, false);
        this.ChangeNinjaMaterialToNormal();
        this.PlayNinjaHeadAnim(0, 0.5f);
        // Switches back to operation mode 1 once, after the tutorial changed it.
        if (this.isChangeOperationModeWhenTutorial)
        {
            PublicHolder.Instance.GlobalData.iOperationMode = 1;
            this.isChangeOperationModeWhenTutorial = false;
        }
        // On the first menu visit, starts the loading pop-up chain at the current bPopUpIdx and
        // checks the two tutorials.
        if (this.isFirstPlayGame)
        {
            this.isFirstPlayGame = false;
            this.ShowLoadingPopUp();
            PublicHolder.Instance.GlobalData.Tutorial.CheckIfNewTeaching(TutorialKind.BaseSkill);
            PublicHolder.Instance.GlobalData.Tutorial.CheckIfNewTeaching(TutorialKind.BatTeaching);
        }
        if (this.theBroadCast != null)
            this.theBroadCast.SetActive(true);
        this.TrMenuBat.gameObject.SetActive(true);
        this.CheckIfNewDayPopUp();
    }

    /// <summary>
    /// Runs only when isUpdateMessage is set. The handler is removed before it is added so it is
    /// never subscribed twice, and the flag is cleared before the request so later menu visits
    /// don't ask again.
    /// </summary>
    public void CheckIfNewDayPopUp()
    {
        if (!PublicHolder.Instance.GlobalData.isUpdateMessage)
            return;
        PublicHolder.Instance.GlobalData.MsgReadyEvent -= new Action(this.NewDayPopUp);
        PublicHolder.Instance.GlobalData.MsgReadyEvent += new Action(this.NewDayPopUp);
        PublicHolder.Instance.GlobalData.isUpdateMessage = false;
        PublicHolder.Instance.GlobalData.ReadMessageFromServer(false);
    }

    /// <summary>
    /// Unsubscribes itself first, so it handles only one message-ready event per request. Nothing
    /// resets unless IsNeedInitAgain is set. It then sets the daily counters to fixed values,
    /// disables buttons for 2 seconds and restarts the NewLoadingPopUp index at 0.
    /// </summary>
    private void NewDayPopUp()
    {
        PublicHolder.Instance.GlobalData.MsgReadyEvent -= new Action(this.NewDayPopUp);
        if (!PublicHolder.Instance.GlobalData.IsNeedInitAgain)
            return;
        PublicHolder.Instance.GlobalData.IsNeedInitAgain = false;
        this.csBtnManager.DisableBtn(2f);
        PublicHolder.Instance.GlobalData.isFirstChangeCoin1 = true;
        PublicHolder.Instance.GlobalData.isFirstChangeCoin2 = true;
        PublicHolder.Instance.GlobalData.isNeedLoadDailyMissionFromServer = true;
        PublicHolder.Instance.GlobalData.isGetDragonFeedInfo = false;
        PublicHolder.Instance.GlobalData.Tutorial.IsTitleMissionInit = false;
        PublicHolder.Instance.GlobalData.BuyOpenItemIndex = 0;
        this.LoadingNewPopUp = 0;
        PublicHolder.Instance.GlobalData.TheMonthlyCard.isGetMonthlyCard = false;
        PublicHolder.Instance.GlobalData.TotalHammerAdd = 30;
        PublicHolder.Instance.GlobalData.GetFeatherNum = 5;
        PublicHolder.Instance.GlobalData.MeatAndMilkNum = 4;
        PublicHolder.Instance.GlobalData.WeaponHammerNum = 4;
        PublicHolder.Instance.GlobalData.PvPCount = 0;
        PublicHolder.Instance.GlobalData.IsNewSystemLoading = true;
        PublicHolder.Instance.GlobalData.UpdateNewSystemLoading();
    }

    /// <summary>
    /// Step machine over LoadingNewPopUp: 0 is the daily reward, 1 rank rewards, 2 rank competition
    /// (which always moves on), 3 the weekly confirm, and 4 or higher the system activity check.
    /// The index rises before any recursion, so every call moves forward. For example, with no
    /// daily or rank reward, a call at 0 runs 0, 1, 2 and 3 and stops at 3 if weekly jades are
    /// above 0.
    /// </summary>
    public void NewLoadingPopUp()
    {
        bool flag = false;
        switch (this.LoadingNewPopUp)
        {
            case 0:
                if (PublicHolder.Instance.GlobalData.DailyRewardSingleton.HasDailyReward)
                {
                    flag = true;
                    UnityEngine.Object.Instantiate((UnityEngine.Object)this.Obj7DaysReward);
                    break;
                }
                break;
            case 1:
                // Both rank flags can be set, and then the board is shown twice, first with true
                // and then with false.
                if (PublicHolder.Instance.GlobalData.isShowRankRewardWithBoard)
                {
                    flag = true;
                    this.ShowRankRewardBoard(true);
                }
                if (PublicHolder.Instance.GlobalData.isShowRankRewardWithoutBoard)
                {
                    flag = true;
                    this.ShowRankRewardBoard(false);
                    break;
                }
                break;
            case 2:
                this.UpdateRankCompetition();
                break;
            case 3:
                if (PublicHolder.Instance.GlobalData.TheWeeklyCard.iWeeklyJades > 0)
                {
                    flag = true;
                    // This chain only shows the weekly confirm prefab under the main camera.
                    // ShowLoadingPopUp claims the card through FirstGetTheWeeklyCard instead.
                    GameObject original = Resources.Load("RealPvp/WeeklyGotConfirm", typeof(GameObject)) as GameObject;
                    GameObject confirm = UnityEngine.Object.Instantiate((UnityEngine.Object)original) as GameObject;
                    confirm.transform.SetParent(Camera.main.transform, false);
                    break;
                }
                break;
            default:
                PublicHolder.Instance.GlobalData.CheckIfNeedReadSystemActivity(ActivityType.Loading, 1);
                flag = true;
                break;
        }
        ++this.LoadingNewPopUp;
        if (flag)
            return;
        this.NewLoadingPopUp();
    }

    /// <summary>
    /// Same step pattern over bPopUpIdx: the name prompt when the nickname is empty, the daily
    /// reward, the online notice when one exists with a non-empty address, rank rewards, the rank
    /// reward request, the friend reward refresh, the weekly card and the final refresh. Steps that
    /// show nothing recurse straight into the next one.
    /// </summary>
    public void ShowLoadingPopUp()
    {
        bool flag = false;
        switch (this.bPopUpIdx)
        {
            case 0:
                if (string.IsNullOrEmpty(PublicHolder.Instance.GlobalData.myNickName))
                {
                    flag = true;
                    UnityEngine.Object.Instantiate((UnityEngine.Object)this.ObjNameNinja);
                    break;
                }
                break;
            case 1:
                if (PublicHolder.Instance.GlobalData.DailyRewardSingleton.HasDailyReward)
                {
                    flag = true;
                    UnityEngine.Object.Instantiate((UnityEngine.Object)this.Obj7DaysReward);
                    break;
                }
                break;
            case 2:
                if (PublicHolder.Instance.GlobalData.NoticeSystem.HasOnlineNotice && !string.IsNullOrEmpty(PublicHolder.Instance.GlobalData.NoticeSystem.GetCurrentOnlineNoticeAddress(0)))
                {
                    flag = true;
                    UnityEngine.Object.Instantiate((UnityEngine.Object)this.ObjOnlineNotice);
                    break;
                }
                break;
            case 3:
                if (PublicHolder.Instance.GlobalData.isShowRankRewardWithBoard)
                {
                    flag = true;
                    this.ShowRankRewardBoard(true);
                }
                if (PublicHolder.Instance.GlobalData.isShowRankRewardWithoutBoard)
                {
                    flag = true;
                    this.ShowRankRewardBoard(false);
                    break;
                }
                break;
            case 4:
                flag = true;
                // Stops the chain at this step. The reward handler is subscribed after the request
                // is sent, with remove-then-add keeping it to one subscription.
                PublicHolder.Instance.GlobalData.client.GetDomainRankRewardInfo(PublicHolder.Instance.GlobalData.myId, true);
                PublicHolder.Instance.NetworkCallback.CallBack_MyReward_Event -= new CSNetWorkCallBack.CallbackDelegate(NinWarDataManager.Instance.GetMyRankReward);
                PublicHolder.Instance.NetworkCallback.CallBack_MyReward_Event += new CSNetWorkCallBack.CallbackDelegate(NinWarDataManager.Instance.GetMyRankReward);
                break;
            case 5:
                // Sets isSyncTimeGift and refreshes the friend reward, then falls through to the
                // weekly card step without stopping.
                this.isSyncTimeGift = true;
                PublicHolder.Instance.GlobalData.RefreshAddFriendReward();
                break;
            case 6:
                if (PublicHolder.Instance.GlobalData.TheWeeklyCard.iWeeklyJades > 0)
                {
                    flag = true;
                    this.FirstGetTheWeeklyCard();
                    break;
                }
                break;
            default:
                this.UpdateMsgNum();
                this.UpdateRankCompetition();
                flag = true;
                PublicHolder.Instance.GlobalData.CheckIfNeedReadSystemActivity(ActivityType.Loading, 1);
                break;
        }
        ++this.bPopUpIdx;
        if (flag)
            return;
        this.ShowLoadingPopUp();
    }

    /// <summary>
    /// If the heartbeat fails, waits for a connection change with the wait circle shown and
    /// reconnects through EnableServer(false). If it succeeds, claims the card at once by calling
    /// the handler with true.
    /// </summary>
    public void FirstGetTheWeeklyCard()
    {
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= new ClientProvider.ClientAssistant.OnConnectStatusChanged(this.OnNetStatusChangedTemp);
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += new ClientProvider.ClientAssistant.OnConnectStatusChanged(this.OnNetStatusChangedTemp);
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
            this.OnNetStatusChangedTemp(true);
    }

    /// <summary>
    /// Hides the wait circle for both outcomes. On failure the handler stays subscribed, so a later
    /// successful status change still claims the card.
    /// </summary>
    private void OnNetStatusChangedTemp(bool isSuccess)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (!isSuccess)
            return;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= new ClientProvider.ClientAssistant.OnConnectStatusChanged(this.OnNetStatusChangedTemp);
        this.GetTheWeeklyCard();
    }

    /// <summary>
    /// Sends the claim and then subscribes its callback once, using remove-then-add.
    /// </summary>
    public void GetTheWeeklyCard()
    {
        PublicHolder.Instance.GlobalData.client.TakeWeekCardJade(PublicHolder.Instance.GlobalData.myId, true);
        PublicHolder.Instance.NetworkCallback.Callback_TakeWeekCardJade_Event -= new CSNetWorkCallBack.CallbackDelegate(this.GetTheWeeklyCardCallback);
        PublicHolder.Instance.NetworkCallback.Callback_TakeWeekCardJade_Event += new CSNetWorkCallBack.CallbackDelegate(this.GetTheWeeklyCardCallback);
    }

    /// <summary>
    /// Unsubscribes first, then reads row 0 of the table. An unreadable type column counts as 2 and
    /// an unreadable amount as 0. Type 1 adds jade, 2 adds coins, 4 resets fish from column 6, and
    /// other types grant nothing, though the confirm dialog still appears.
    /// </summary>
    public void GetTheWeeklyCardCallback(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_TakeWeekCardJade_Event -= new CSNetWorkCallBack.CallbackDelegate(this.GetTheWeeklyCardCallback);
        if (!isSuccess)
            return;
        int rewardType;
        if (!int.TryParse(tab.Value[0][0], out rewardType))
            rewardType = 2;
        int amount;
        if (!int.TryParse(tab.Value[0][1], out amount))
            amount = 0;
        switch (rewardType)
        {
            case 1:
                PublicHolder.Instance.GlobalData.Bank.AddJade((ulong)amount, "9");
                break;
            case 2:
                PublicHolder.Instance.GlobalData.Bank.AddCoin((ulong)amount, "0");
                break;
            case 4:
                PublicHolder.Instance.GlobalData.Bank.ResetFish(tab.Value[0][6]);
                break;
        }
        GameObject original = Resources.Load("RealPvp/WeeklyGotConfirm", typeof(GameObject)) as GameObject;
        GameObject confirm = UnityEngine.Object.Instantiate((UnityEngine.Object)original) as GameObject;
        confirm.transform.SetParent(Camera.main.transform, false);
        confirm.GetComponent<WeeklyGotConfirm>().ChangeContent(2, amount);
    }

    /// <summary>
    /// Loads the in-use ninja into ninjaHandler and fills the level, head and weapon views. The
    /// dragon animation name is iDragonIndex + 1, with "_1" added when that dragon is evolved:
    /// index 2, evolved, gives "3_1". The menu-2 labels refresh only while their panel is active in
    /// the hierarchy.
    /// </summary>
    public void UpdateMenu1View()
    {
        PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName);
        this.STNinjaLv.Text = PublicHolder.Instance.GlobalData.ninjaHandler.NinjaLevel.ToString();
        this.STWepLv.Text = PublicHolder.Instance.GlobalData.ninjaHandler.Weapon.curLevel.ToString();
        this.PSMuNinjaHead.DoAnim(PublicHolder.Instance.GlobalData.ninjaHandler.Suffix, false);
        this.PSMuNinjaWeapon.DoAnim(PublicHolder.Instance.GlobalData.ninjaHandler.Weapon.weaponPictureID, false);
        PublicHolder.Instance.GlobalData.dragonHandler.HandleDragon(PublicHolder.Instance.GlobalData.ninjaInUse.DragonName);
        string anim = (this.iDragonIndex + 1).ToString();
        if (PublicHolder.Instance.GlobalData.DragonList[this.iDragonIndex + 1].isEvolve)
            anim += "_1";
        this.PSMuDragonHead.DoAnim(anim, false);
        this.UpdateCoinNum();
        this.UpdateJadeNum();
        if (!this.csBtnManager.TrAllMenu2Up.gameObject.activeInHierarchy)
            return;
        this.UpdateMenu2View();
    }

    /// <summary>
    /// The fan group bonus depends on iFanTuanIndex: 1 gives +5 score, 2 gives +10 score and 3
    /// gives +20 crit. Score is the level score bonus plus the title bonus plus the in-use weapon's
    /// scoreAdd plus the fan bonus, so 10 + 3 + 5 + 5 shows "+23%". The title bonus also counts in
    /// gold. Crit is the handler weapon's critOdds truncated to an int, plus the fan bonus.
    /// </summary>
    public void UpdateMenu2View()
    {
        int fanScoreBonus = 0;
        int fanCritBonus = 0;
        if (PublicHolder.Instance.GlobalData.iFanTuanIndex == 1)
            fanScoreBonus = 5;
        else if (PublicHolder.Instance.GlobalData.iFanTuanIndex == 2)
            fanScoreBonus = 10;
        else if (PublicHolder.Instance.GlobalData.iFanTuanIndex == 3)
            fanCritBonus += 20;
        PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName);
        this.STNinjaScoreAdd.Text = "+" + (PublicHolder.Instance.GlobalData.ninjaHandler.GetLevelScoreAdd() + PublicHolder.Instance.GlobalData.Title.GetLevelAdd() + PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.scoreAdd + fanScoreBonus).ToString() + "%";
        this.STNinjaGoldAdd.Text = "+" + (PublicHolder.Instance.GlobalData.ninjaHandler.GetLevelCoinAdd() + PublicHolder.Instance.GlobalData.Title.GetLevelAdd()).ToString() + "%";
        this.STWepKillRate.Text = "+" + ((int)PublicHolder.Instance.GlobalData.ninjaHandler.Weapon.critOdds + fanCritBonus).ToString() + "%";
    }

    /// <summary>
    /// The label update is delayed 0.1 seconds through Invoke by name, and each call schedules its
    /// own update.
    /// </summary>
    public void UpdateCoinNum()
    {
        this.Invoke("RealUpdateCoinNum", 0.1f);
    }

    private void RealUpdateCoinNum()
    {
        this.STCoin.Text = PublicHolder.Instance.GlobalData.Bank.Coins.ToString();
    }

    /// <summary>
    /// Same 0.1 second delayed update as UpdateCoinNum, but for the jade label.
    /// </summary>
    public void UpdateJadeNum()
    {
        this.Invoke("RealUpdateJadeNum", 0.1f);
    }

    private void RealUpdateJadeNum()
    {
        this.STJade.Text = PublicHolder.Instance.GlobalData.Bank.Jades.ToString();
    }

    /// <summary>
    /// Maps the current title to a score bonus percent: the first five listed titles give 3, then
    /// 5, 6, 7 and 8 for each following pair, and TianRenZhen gives 9. Any title not listed gives
    /// 0. For example, ChaoRen returns 5.
    /// </summary>
    private int BonusScorePercent()
    {
        TitleName title = PublicHolder.Instance.GlobalData.Title.Title;
        int num = 0;
        switch (title)
        {
            case TitleName.YingRen:
            case TitleName.KuangRen:
            case TitleName.ShangRen:
            case TitleName.ZhongRenZhen:
            case TitleName.ShangeRenZhen:
                num = 3;
                break;
            case TitleName.RenLong:
            case TitleName.ChaoRen:
                num = 5;
                break;
            case TitleName.ChaoRenZhen:
            case TitleName.JiRen:
                num = 6;
                break;
            case TitleName.JiRenZhen:
            case TitleName.JinRen:
                num = 7;
                break;
            case TitleName.JinRenZhen:
            case TitleName.TianRen:
                num = 8;
                break;
            case TitleName.TianRenZhen:
                num = 9;
                break;
        }
        return num;
    }
}
