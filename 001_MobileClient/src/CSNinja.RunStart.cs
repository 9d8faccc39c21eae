/*
 * Starts each run of the ninja game and resets all per-round state. PlayTheGame picks a level
 * string by game mode: in order while testing, at random otherwise. It gives the part before '@'
 * to csEnemy.SetGame and the rest to ChangeStringToInt, then calls InitialGameData to reset
 * scores, scene, camera, lines and start items, and finally schedules ReStartGame and fades out
 * the black cover. A skipped intro runs PlayTheGame twice: MoveOutScreen sends the ninja off
 * screen, and MoveOutScreenFinish sets isSkipFinish and calls it again. That second pass drops the
 * first four level values, spends a Skip item and only then triggers start items and the game UI.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
public partial class CSNinja : MonoBehaviour
{
    /// <summary>
    /// Returns the position of the occurence-th match, or -1 if there are fewer matches or
    /// occurence is below 1. Each search starts one past the last hit, and the first starts at 1,
    /// so a match at position 0 is never counted. Example: s="a,b,c,d,e", match=",", occurence=4
    /// finds 1, 3, 5, then 7 and returns 7.
    /// </summary>
    private int IndexOfOccurence(string s, string match, int occurence)
    {
        int i = 1;
        int index = 0;

        // The assignment inside the condition advances index to the next hit. The loop ends as
        // soon as no further match exists.
        while (i <= occurence && (index = s.IndexOf(match, index + 1)) != -1)
        {
            if (i == occurence)
                return index;

            i++;
        }
        return -1;
    }

    /// <summary>
    /// Called for a fresh run and again by MoveOutScreenFinish after a skipped intro. Each call
    /// rebuilds the level from scratch.
    /// </summary>
    public void PlayTheGame()
    {
        int index = 0;
        // The trail is set to widen from 2 at its start to 25 at its end.
        theSelectedTrailRender.GetComponent<TrailRenderer>().startWidth = 2f;
        theSelectedTrailRender.GetComponent<TrailRenderer>().endWidth = 25f;
        string stringGame = string.Empty;
        int strSplit = 0;
        int count = 0;
        switch (PublicHolder.Instance.GlobalData.theGameMode)
        {
            case GameMode.Normal:
                {
                    // Only Normal mode starts the upgrade tool; the Battle branch below is
                    // otherwise the same level pick.
                    csEnemy.StartInitUpgradeTool();
                    if(PublicHolder.Instance.GlobalData.playGameMode==PlayGameMode.Classic)
                    {
                        // While testing, levels are played in order and wrap around. With
                        // NormalGameCount=3, iClassicMode gives levels 0, 1, 2, 0, and so on.
                        // Otherwise the int overload of Random.Range excludes its upper bound, so
                        // count stays in 0..NormalGameCount-1.
                        if(isTesting)
                        {
                            if(iClassicMode>=CSLevelData.Instance.NormalGameCount)
                            {
                                iClassicMode=0;
                            }
                            stringGame=CSLevelData.Instance.GetNormalGame(iClassicMode);
                            iClassicMode++;
                        }
                        else
                        {
                            count=UnityEngine.Random.Range(0,CSLevelData.Instance.NormalGameCount);
                            stringGame=CSLevelData.Instance.GetNormalGame(count);
                        }
                    }
                    else if(PublicHolder.Instance.GlobalData.playGameMode==PlayGameMode.Speed)
                    {
                        if(isTesting)
                        {
                            if(iSpeedMode>=CSLevelData.Instance.SpeedGameCount)
                            {
                                iSpeedMode=0;
                            }
                            stringGame=CSLevelData.Instance.GetSpeedGame(iSpeedMode);
                            iSpeedMode++;
                        }
                        else
                        {
                            count=UnityEngine.Random.Range(0,CSLevelData.Instance.SpeedGameCount);
                            stringGame=CSLevelData.Instance.GetSpeedGame(count);
                        }
                    }
                    else
                    {
                        // Any play mode other than Classic or Speed always uses purgatory level 0.
                        stringGame=CSLevelData.Instance.GetPurgatoryGame(0);
                    }
                    // A game the game editor tested is played in the editors' build, as CSEnemyInit plays a tested group.
                    string strTestGame = csEnemy.isInitSingle ? PlayerPrefs.GetString("TestGame", string.Empty) : string.Empty;
                    if(!string.IsNullOrEmpty(strTestGame)) stringGame = strTestGame;

                    // The level string must contain '@'. Otherwise strSplit is -1 and Substring
                    // gets a negative length and throws.
                    strSplit=stringGame.IndexOf('@');
                    index=0;
                    // index is still 0 here, so the enemy part is everything before '@'.
                    csEnemy.SetGame(stringGame.Substring(index,strSplit-index));
                    // On the pass after a skipped intro, index is moved past the fourth comma of
                    // the tail. With fewer than four commas IndexOfOccurence returns -1, index
                    // becomes 0, and the whole tail is kept.
                    if(iskip==1&&isSkipFinish)
                    {
                        index=IndexOfOccurence(stringGame.Substring(strSplit+1,stringGame.Length-strSplit-1),",",4)+1;
                    }
                    // Example: "G@a,b,c,d,e,f" has strSplit=1. Without skip this gives
                    // Substring(2,11)="a,b,c,d,e,f". With skip, index=8 and this gives
                    // Substring(10,3)="e,f", so the first four values are dropped.
                    stringGame=stringGame.Substring(strSplit+index+1,stringGame.Length-index-strSplit-1);
                    ChangeStringToInt(stringGame,new char[]{','});
                }
                break;
            case GameMode.Tutorial:
                {
                    // The tutorial hint object is created only once and then reused in later runs.
                    if(csTutorialHint==null)
                    {
                        GameObject objClone=(GameObject)Instantiate(ObjTutorial);
                        csTutorialHint=objClone.GetComponent<CSTutorialHint>();
                    }
                    // Inside a tutorial lesson that is not an exam, the control scheme is forced
                    // to mode 0. isChangeOperationModeWhenTutorial records that the player's mode
                    // was overridden.
                    if(PublicHolder.Instance.GlobalData.iOperationMode!=0&&PublicHolder.Instance.GlobalData.Tutorial.CheckIfTutorial()&&!PublicHolder.Instance.GlobalData.isTitleExam&&!SelectedTP.Name.Contains("考试\u0095"))
                    {
                        isChangeOperationModeWhenTutorial=true;
                        PublicHolder.Instance.GlobalData.iOperationMode=0;
                    }
                    // Tutorial lessons pass their whole Game string to SetGame, without the '@'
                    // split and without ChangeStringToInt.
                    csEnemy.SetGame(SelectedTP.Game);
                }
                break;
            // Same level pick and skip handling as Normal. There is no upgrade tool here and no
            // saved test game.
            case GameMode.Battle:
                {
                    if(PublicHolder.Instance.GlobalData.playGameMode==PlayGameMode.Classic)
                    {
                        if(isTesting)
                        {
                            if(iClassicMode>=CSLevelData.Instance.NormalGameCount)
                            {
                                iClassicMode=0;
                            }
                            stringGame=CSLevelData.Instance.GetNormalGame(iClassicMode);
                            iClassicMode++;
                        }
                        else
                        {
                            count=UnityEngine.Random.Range(0,CSLevelData.Instance.NormalGameCount);
                            stringGame=CSLevelData.Instance.GetNormalGame(count);
                        }
                    }
                    else if(PublicHolder.Instance.GlobalData.playGameMode==PlayGameMode.Speed)
                    {
                        if(isTesting)
                        {
                            if(iSpeedMode>=CSLevelData.Instance.SpeedGameCount)
                            {
                                iSpeedMode=0;
                            }
                            stringGame=CSLevelData.Instance.GetSpeedGame(iSpeedMode);
                            iSpeedMode++;
                        }
                        else
                        {
                            count=UnityEngine.Random.Range(0,CSLevelData.Instance.SpeedGameCount);
                            stringGame=CSLevelData.Instance.GetSpeedGame(count);
                        }
                    }
                    else
                    {
                        stringGame=CSLevelData.Instance.GetPurgatoryGame(0);
                    }
                    strSplit=stringGame.IndexOf('@');
                    index=0;
                    csEnemy.SetGame(stringGame.Substring(index,strSplit-index));
                    if(iskip==1&&isSkipFinish)
                    {
                        index=IndexOfOccurence(stringGame.Substring(strSplit+1,stringGame.Length-strSplit-1),",",4)+1;
                    }
                    stringGame=stringGame.Substring(strSplit+index+1,stringGame.Length-index-strSplit-1);
                    ChangeStringToInt(stringGame,new char[]{','});
                }
                break;
            case GameMode.RealTimePVP:
                {
                    // Both players' levels come from the shared gameLevel of the real-time PVP
                    // controller. This branch never applies the skip offset.
                    Debug.Log("RandomGameLevel:------------------>>>>  "+csBtnManager.realTimePVPController.gameLevel);
                    stringGame=CSLevelData.Instance.GetRealPvpGame(csBtnManager.realTimePVPController.gameLevel);
                    strSplit=stringGame.IndexOf('@');
                    csEnemy.SetGame(stringGame.Substring(0,strSplit));
                    stringGame=stringGame.Substring(strSplit+1,stringGame.Length-strSplit-1);
                    ChangeStringToInt(stringGame,new char[]{','});
                } 
                break;
        }


        // Must run after the level is parsed, because it resets the scene, the ninja and the start
        // items for the new run.
        InitialGameData();

        // Only the first run makes the black cover opaque and schedules DarkenTheBlack 0.01 s
        // later.
        if(!isInitFriendNinja)
        {
            theBlack.renderer.material.color=new Color (0,0,0,1);
            isInitFriendNinja=true;
            Invoke("DarkenTheBlack",0.01f);
        }
        TrMenuBat.gameObject.SetActive(false);
        // ReStartGame runs 0.6 s later, after the 0.5 s fade of the black cover below has
        // finished.
        Invoke("ReStartGame",0.6f);

        // Fades theBlack's alpha to 0 over 0.5 s, then calls DisableTheBlack on this object.
        iTween.ColorTo(theBlack,iTween.Hash("a",0,"time",0.5f,"oncomplete","DisableTheBlack","oncompletetarget",gameObject));

        PublicHolder.Instance.GlobalData.GetAllCharacterList();
        
    }

    /// <summary>
    /// Skip intro: after landing, the ninja runs off the right of the screen.
    /// </summary>
    private void MoveOutScreen()
    {
        isMoveOut = true;
        isDisableNinjaAction = true;
        // Sends the ninja 400 units right of the camera's current x at a steady speed over 1.4 s.
        iTween.MoveTo(gameObject, iTween.Hash("x", Camera.mainCamera.transform.position.x + 400f, "time", 1.4f, "easetype", iTween.EaseType.linear));
    }

    /// <summary>
    /// Skip intro over: the run starts again past the skipped part, which also uses up the skip
    /// item (see InitialGameData).
    /// </summary>
    private void MoveOutScreenFinish()
    {
        isMoveOut = false;
        isSkipFinish = true;
        // Stops the run-off tween before the restart puts the ninja back at its start position.
        iTween.Stop(gameObject);
        // The cover is shown opaque again so that the fade in PlayTheGame hides the restart.
        theBlack.SetActive(true);
        theBlack.renderer.material.color = new Color(0, 0, 0, 1);
        PlayTheGame();
    }

    private void DarkenTheBlack()
    {
        // Turns TrFriendNinja on and back off within the same call, so it ends inactive.
        TrFriendNinja.gameObject.SetActive(true);
        TrFriendNinja.gameObject.SetActive(false);
    }

    //isHaveFireRoll是否是火卷轴
    void GenerateScroll(bool _isfireRoll)
    {
        // Scroll start item: PSToiletPaper is shown at full scale and plays animation 1 for a fire
        // scroll, 0 otherwise.
        isHaveRoll=true;
        isHaveFireRoll=_isfireRoll;
        PSToiletPaper.transform.localScale=Vector3.one;
        PSToiletPaper.DoAnim(!_isfireRoll?0:1);
    }

    /// <summary>
    /// The fire-scroll effect is shown only when index is 0 and _skin is at least 1. In every other
    /// case it is hidden by a zero scale.
    /// </summary>
    void ChangeXiaoHeiFireScoll(int index,int _skin)
    {
        if(index==0)
        {
            if(_skin>=1)
            {
                PSToiletPaper.transform.localScale=Vector3.one;
                PSToiletPaper.DoAnim(1);
            }
            else
            {
                PSToiletPaper.transform.localScale=Vector3.zero;
            }
        }
        else
        {
            PSToiletPaper.transform.localScale=Vector3.zero;
        }
    }

    /// <summary>
    /// Spends the start items owned as treasure, one each. Slot i uses ListTreasureName[i]. Slot 0
    /// starts the open rush, slot 1 gives a scroll, and slots 2-5 each enable one open button.
    /// </summary>
    void TriggerOpenItems()
    {
        // The list is rebuilt each run, so buttons from an earlier run are not kept.
        ListOpenBtns.Clear();

        for(int i=0;i<TrOpenState.Length;i++)
        {
            // For XiaoHei, slot 1 (the scroll) depends on the skill level instead of the item. If
            // an item is owned, one is spent and counted as bought. If not, the scroll is still
            // given and counted as gotten.
            if(i==1)
            {
                if(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName==NinjaName.XiaoHei)
                {
                    NinjaSkillType nst=PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex);
                    // This level check comes before the SecondSkill check, so a level passing it
                    // always gets the fire scroll.
                    if(nst>=NinjaSkillType.CirleScroll)
                    {
                        if(PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(ListTreasureName[i])>0)
                        {
                            AddBuyAmount(DictionarySkillTime.Scroll);
						PublicHolder.Instance.GlobalData.Treasure.UseTreasure(ListTreasureName[i],1);
                        }
                        else
                        {
                            AddGetAmount(DictionarySkillTime.Scroll);
                        }
                        GenerateScroll(true);
                        continue;
                    }
                    
                    if(nst==NinjaSkillType.SecondSkill)
                    {
                        if(PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(ListTreasureName[i])>0)
                        {
                            AddBuyAmount(DictionarySkillTime.Scroll);
						PublicHolder.Instance.GlobalData.Treasure.UseTreasure(ListTreasureName[i],1);
                        }
                        else
                        {
                            AddGetAmount(DictionarySkillTime.Scroll);
                        }
                        GenerateScroll(false);
                        continue;
                    }
                }
            }
            if(PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(ListTreasureName[i])>0)
            {
                // Slot 6 is skipped before UseTreasure, so its item is never spent here.
                if(i==6)
                {
                    continue;
                }
			PublicHolder.Instance.GlobalData.Treasure.UseTreasure(ListTreasureName[i],1);
   
                switch(i)
                {
                    case 0:
                        AddSkillAmount(DictionarySkillTime.OpenRush);
                        AddBuyAmount(DictionarySkillTime.OpenRush);
                        // isOpenRush makes OpenSkillTrigger ignore the open buttons while it is
                        // set.
                        isOpenRush=true;
                        break;
                    case 1:
                        AddBuyAmount(DictionarySkillTime.Scroll);
                        GenerateScroll(false);
                        PSToiletPaper.transform.localScale=Vector3.one;
                        break;
                    case 2:
                        AddBuyAmount(DictionarySkillTime.Thunder);
                        // Open buttons are indexed by skill as OpenSkillTrigger reads them: 0
                        // boost, 1 fire, 2 thunder, 3 water. That is why treasure slots 2-5 map to
                        // buttons 2, 1, 0, 3.
                        ObjOpenBtns[2].transform.localScale=Vector3.one;
                        ListOpenBtns.Add(ObjOpenBtns[2]);
                        break;
                    case 3:
                        AddBuyAmount(DictionarySkillTime.Fire);
                        ObjOpenBtns[1].transform.localScale=Vector3.one;
                        ListOpenBtns.Add(ObjOpenBtns[1]);
                        break;
                    case 4:
                        AddBuyAmount(DictionarySkillTime.Boost);
                        ObjOpenBtns[0].transform.localScale=Vector3.one;
                        ListOpenBtns.Add(ObjOpenBtns[0]);
                        break;
                    case 5:
                        AddBuyAmount(DictionarySkillTime.Water);
                        ObjOpenBtns[3].transform.localScale=Vector3.one;
                        ListOpenBtns.Add(ObjOpenBtns[3]);
                        break;
                }
            }
        }

        if(ListOpenBtns.Count>0)
        {
            ObjOpenBtnContainer.SetActive(true);
            ObjOpenBtnContainer.GetComponent<CSOnEnable>().Show();
            // The container's z is set to 180; x and y are kept.
            ObjOpenBtnContainer.transform.localPosition=new Vector3(ObjOpenBtnContainer.transform.localPosition.x,
                                                                    ObjOpenBtnContainer.transform.localPosition.y,
                                                                    180);
            for(int i=0;i<ListOpenBtns.Count;i++)
            {
                // Centers the buttons 40 apart around x=0. With 3 buttons, x is -40, 0 and 40.
                ListOpenBtns[i].transform.localPosition=new Vector3(i*40-(ListOpenBtns.Count-1)*20,
                                                                    ListOpenBtns[i].transform.localPosition.y,
                                                                    ListOpenBtns[i].transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Fires one open-button skill: 0 boost, 1 fire, 2 thunder, 3 water. Taps are ignored while
    /// dying, changing background, during open rush or while Baifa's god skill runs.
    /// </summary>
    public void OpenSkillTrigger(int iSkill)
    {
       
        if(isDying||isChangingBG || isOpenRush)
        {
            return;
        }

        if(isBaifaGodSkill)
        {
            return;
        }

        // Any index outside 0..3 falls back to boost, so the ObjOpenBtns lookup at the end stays
        // within 0..3.
        if(iSkill>3|| iSkill<0)
        {
            iSkill=0;
        }
        switch(iSkill)
        {
            case 0:
                AddGetAmount(DictionarySkillTime.Boost);
                AddSkillAmount(DictionarySkillTime.Boost);
                if(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName!=NinjaName.Baifa)
                {
					CheckBoostLevel(false,0f,true);
                }
                else
                {
                    // A Baifa at JetBaifa level or above gets the god skill for BaifaGodSkillTime
                    // instead of a boost. A lower Baifa boosts with 4f where other ninjas pass 0f.
                    if(PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex)>=NinjaSkillType.JetBaifa)
                    {
                        ResetBaifaGodSkill();
                        initBaifaGodSkill(BaifaGodSkillTime,false,true);
                    }
                    else
                    {
						CheckBoostLevel(false,4f,false);
                    }
                }
                break;
            case 1:
				AddGetAmount(DictionarySkillTime.Fire);
                AddSkillAmount(DictionarySkillTime.Fire);
                CheckFire(false,false);
                break;
            case 2:
                AddGetAmount(DictionarySkillTime.Thunder);
                AddSkillAmount(DictionarySkillTime.Thunder);
                CheckProtectShieldLv(DictionarySkillTime.Thunder,PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillTime(SkillName.Thunder),false,false);
                break;
            case 3:
                // A XiaoShimei at JetShimei level or above gets the water blade, counted under
                // ShuiJian. Every other case gets the ice sword, counted under Water.
                if(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName==NinjaName.XiaoShimei&&PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex)>=NinjaSkillType.JetShimei)
                {
                    AddSkillAmount(DictionarySkillTime.ShuiJian);
                    CheckWaterBlade(false,PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillTime(SkillName.Water));
                }
                else
                {
                    AddGetAmount(DictionarySkillTime.Water);
                    AddSkillAmount(DictionarySkillTime.Water);
                    CheckIceSword(false);
                }
                break;
        }

        // The used button is hidden by a zero scale and dropped from the list. The remaining
        // buttons keep their positions.
        ObjOpenBtns[iSkill].transform.localScale=Vector3.zero;
        if(ListOpenBtns.Contains(ObjOpenBtns[iSkill]))
        {
            ListOpenBtns.Remove(ObjOpenBtns[iSkill]);
        }
    }
    
    public void EnableTrailRender()
    {
        // A trail time of 1 keeps one second of trail; 0 in DisableTrailRender keeps none.
        theSelectedTrailRender.GetComponent<TrailRenderer>().time=1;
    }
    public void DisableTrailRender()
    {
        theSelectedTrailRender.GetComponent<TrailRenderer>().time=0f;
    }
    

    /// <summary>
    /// Loads texture "bg"+_idx and puts an instantiated copy on GameBG. The loaded asset is
    /// unloaded and the copy kept. The previous copy is destroyed first so each call holds just
    /// one.
    /// </summary>
    public void InitGameBG(int _idx,bool isJiazi=false)
    {
        if(theGameBG!=null)
            Destroy(theGameBG);
        if (picGameBG != null)
            Resources.UnloadAsset(picGameBG);
        picGameBG =Resources.Load("bg"+_idx.ToString(),typeof(Texture2D));
        theGameBG=(Texture2D)Instantiate(picGameBG);
        Resources.UnloadAsset(picGameBG);
        GameBG.renderer.material.mainTexture=theGameBG;
        GameBG.renderer.material.mainTextureOffset=Vector2.zero;
        // With isJiazi, a fresh ObjJiaZi is parented to GameBG at a fixed local position. Without
        // it, any existing one is removed.
        if(isJiazi)
        {
            if(TheJiaZi!=null)
                Destroy(TheJiaZi);
            TheJiaZi=(GameObject)Instantiate(ObjJiaZi);
            TheJiaZi.transform.parent=GameBG.transform;
            TheJiaZi.transform.localPosition=new Vector3(47f,10f,31.6f);
        }
        else
        {
            if(TheJiaZi!=null)
                Destroy(TheJiaZi);
        }
    }

    void InitSamllBG(int _idx)
    {
        // The bound is InnerScene.Length, and the same _idx also indexes matSmallBG.
        if(_idx>=InnerScene.Length)
        {
            return;
        }

        if(theSmallBG!=null)
            Destroy(theSmallBG);
        if(picSmallBG!=null)
            Resources.UnloadAsset(picSmallBG);
        // Texture "m_BG_S"+_idx is copied onto that scene's small background material. The loaded
        // asset stays loaded until the next call or DestroyScene.
        picSmallBG=Resources.Load("m_BG_S"+_idx.ToString(),typeof(Texture2D));
        theSmallBG=(Texture2D)Instantiate(picSmallBG);
        matSmallBG[_idx].mainTexture=theSmallBG;
    }

    /// <summary>
    /// Frees the current scene objects, texture copies and loaded background assets. InitScene
    /// calls it before building a new scene.
    /// </summary>
    void DestroyScene()
    {
        if(ObjCurInnerScene!=null)
            Destroy(ObjCurInnerScene);
        if(ObjCurOuterScene!=null)
            Destroy(ObjCurOuterScene);
        if(theSmallBG!=null)
            Destroy(theSmallBG);
        if(picSmallBG!=null)
            Resources.UnloadAsset(picSmallBG);
        if(theGameBG!=null)
            Destroy(theGameBG);
        if(picGameBG!=null)
            Resources.UnloadAsset(picGameBG);
    }

    void InitScene(int _idx)
    {
        int[] Filsame ={13 ,15, 16};
        
        int r=UnityEngine.Random.Range(0,3);

            // The old scene is always torn down first, even when the new index reuses the same
            // prefabs.
            DestroyScene();
            // Each scene prefab is created only when _idx is in range of its array. The inner
            // scene follows theBG, and the outer one is parented to the main camera so it moves
            // with the view.
            if(_idx<InnerScene.Length)
            {
                ObjCurInnerScene=(GameObject)Instantiate(InnerScene[_idx]);
                ObjCurInnerScene.transform.parent=theBG.transform;
                ObjCurInnerScene.transform.localPosition=Vector3.zero;
            }
            if(_idx<OuterScene.Length)
            {
                ObjCurOuterScene=(GameObject)Instantiate(OuterScene[_idx]);
                ObjCurOuterScene.transform.parent=Camera.mainCamera.transform;
                ObjCurOuterScene.transform.localPosition=Vector3.zero;
            }
            InitGameBG(_idx);
            InitSamllBG(_idx);
    }

    public bool isSyncTimeGift
    {
        get{ return mIsSyncTimeGift;}
        // Turning this on while the TrMenu_1D menu is active opens the time-limited gift at once.
        // Turning it off only stores the value.
        set
        {
            mIsSyncTimeGift=value;
            if(value)
            {
                if(CSBtnManager.singleBtnManager!=null&&CSBtnManager.singleBtnManager.TrMenu_1D.gameObject.activeInHierarchy==true)
                    ClickTimeLimitGift();
            }
        }

    }

    /// <summary>
    /// Resets all per-round state.
    /// </summary>
    private void InitialGameData()
    {
        PublicHolder.Instance.GlobalData.isNeedReadSystemActivity=true;
        PublicHolder.Instance.GlobalData.isTimeLimitGift = true;
        InitScoreAndCoin();

        // A Skip item is spent only on the restarted pass after a skipped intro, and only while
        // GetWeeklyCardState() is below 1.
        if(PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Skip)>0&&PublicHolder.Instance.GlobalData.TheWeeklyCard.GetWeeklyCardState()<1)
        {
            if(isSkipFinish)
                PublicHolder.Instance.GlobalData.Treasure.UseTreasure(TreasureName.Skip,1);
        }

        
        if(qSmokeFoot == null)
            qSmokeFoot = new Queue<GameObject>();

        PublicHolder.Instance.GlobalData.SetGlobalDataToDefault();
        
        Shader.SetGlobalFloat("_NotColor_GreyFactor",0f);

        int sceneIndex=0;

        iTween.Stop(TrCoinBonus.gameObject);
        TrCoinBonus.localPosition=new Vector3(150f,TrCoinBonus.localPosition.y,TrCoinBonus.localPosition.z);
        iUpgradeToolTag1=0;
        iUpgradeToolTag2=0;
        iUpgradeToolTag3=0;
        specialtreasureType=0;
        specialtreasureNum=0;
        if(PublicHolder.Instance.GlobalData.theGameMode==GameMode.Normal)
        {
            intSceneChoice=1;
        }
        else if(PublicHolder.Instance.GlobalData.theGameMode==GameMode.Tutorial)
        {
            // A tutorial lesson whose name lacks StrWordsInNinja[18] sets the lesson's ninja,
            // sword and look. A name containing it instead frees the ninja's movement.
            if(PublicHolder.Instance.GlobalData.Tutorial.CheckIfTutorial())
            {
                if(PublicHolder.Instance.GlobalData.isTitleExam==false&&SelectedTP.Name.Contains(PublicHolder.Instance.WordsInNinja.StrWordsInNinja[18])==false)
                {
                    sceneIndex=SelectedTP.UseScene;
                    PublicHolder.Instance.GlobalData.ninjaInUse.HandleNinja(new CSGlobalData.NinjaProperty(SelectedTP.UseNinja,0,(int)SelectedTP.UseSword,0,0),
                                                                                                              new CSGlobalData.DragonProperty((DragonName)(iDragonIndex+1),0));
                    ChangeNinjaOutLook((int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName,true,PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex,false);
                }
                else if(SelectedTP.Name.Contains(PublicHolder.Instance.WordsInNinja.StrWordsInNinja[18]))
                {
                    isTutorialNotControl=false;
                    isFreeMove=true;
                }
            }
            // Whatever scene was chosen above, the tutorial's sceneIndex ends as 0 on the first
            // play and as iSceneNum+1 otherwise.
            if(isFirstPlayGame)
            {
                sceneIndex=0;
            }
            else
            {
                sceneIndex=iSceneNum+1;
            }
        }
        else
        {
            intSceneChoice=1;
            sceneIndex=0;
        }

        // Normal, Purgatory battle and real-time PVP take the first entry of iSceneIdx. Any value
        // outside 0..OuterScene.Length-1 falls back to 0. Example: with 5 outer scenes, {3} gives
        // 3 and {7} gives 0.
        if(PublicHolder.Instance.GlobalData.theGameMode==GameMode.Normal)
        {
            if(iSceneIdx.Length>0)
            {
                sceneIndex=iSceneIdx[0];
            }
            else
            {
                sceneIndex=0;
            }
            if(sceneIndex<0||sceneIndex>=OuterScene.Length)
            {
                sceneIndex=0;
            }
        }
        else if((PublicHolder.Instance.GlobalData.theGameMode==GameMode.Battle && PublicHolder.Instance.GlobalData.playGameMode==PlayGameMode.Purgatory)||PublicHolder.Instance.GlobalData.theGameMode==GameMode.RealTimePVP)
        {
            if(iSceneIdx.Length>0)
            {
                sceneIndex=iSceneIdx[0];
            }
            else
            {
                sceneIndex=0;
            }
            if(sceneIndex<0||sceneIndex>=OuterScene.Length)
            {
                sceneIndex=0;
            }
        }
        InitScene(sceneIndex);
        // Fireflies are enabled only for scene 0.
        if(sceneIndex == 0)
        {
            PublicHolder.Instance.GlobalData.isFireFly = true;
        }
        else
        {
            PublicHolder.Instance.GlobalData.isFireFly = false;
        }
        Shader.SetGlobalFloat("_NotColor_Radius",0f);

        
        NinjaAnim.animation.Stop();
        
        // The ninja is held still and out of physics while it waits at its start position for the
        // run to begin.
        gameObject.rigidbody.useGravity=false;
        gameObject.rigidbody.isKinematic=true;
        
        
        Camera.mainCamera.transform.position=new Vector3(0f,0f,Camera.mainCamera.transform.position.z);
        flmoveFactor=2f;
        csCamera.offsetX=400f;
        theBG.transform.position=new Vector3(0f,0f,0f);
        // Reparents the ninja next to the camera, so camera moves no longer carry it.
        myTrans.parent=Camera.mainCamera.transform.parent;
        
        myTrans.position=new Vector3(-150f,200f,0f);
        myTrans.localEulerAngles=new Vector3(0f,0f,0f);
        prePosX=myTrans.position.x;
        
        // With a skip pending, the UI and start items below wait for the pass that
        // MoveOutScreenFinish restarts.
        if(isSkipFinish||iskip==0)
            Invoke("ActiveGameUI",0.3f);
        
        // Lines are re-enabled and restored each run, since a previous run can leave them
        // disabled.
        for(int i=0;i<TrLines.Length;i++)
        {
            TrLines[i].gameObject.SetActive(true);
            TrLines[i].GetComponent<CSLineMove>().ActiveAllLines();
        }
        if(!TrLineChasePoint.gameObject.activeInHierarchy)
        {
            TrLineChasePoint.gameObject.SetActive(true);
        }
        
        TrLineChasePoint.position=TrLineNotSeen.position;
        
        // Puts the two lines back at x=-540 and x=-60, matching Reset.
        TrLines[0].transform.position=new Vector3(-540f,TrLines[0].transform.position.y,TrLines[0].transform.position.z);
        TrLines[1].transform.position=new Vector3(-60f,TrLines[1].transform.position.y,TrLines[1].transform.position.z);
        
        TrLinesContainer.position=new Vector3(TrLinesContainer.position.x,0,TrLinesContainer.position.z);
        
        CheckUnlockNinjaNum();
        ResetSkillAmount();

        // Tutorials never spend start items.
        if(PublicHolder.Instance.GlobalData.theGameMode!=GameMode.Tutorial)
        {
            if(isSkipFinish || iskip == 0)
            {
                TriggerOpenItems();
            }
        }
        iLastRank=PublicHolder.Instance.GlobalData.iCurRank;
        
        for(int i=0;i<PublicHolder.Instance.GlobalData.SingleDailyAmout.Length;i++)
        {
            PublicHolder.Instance.GlobalData.SingleDailyAmout[i]=0;
        }
        isNetFriend=false;

        // -1 here marks that no continue has been used in this run.
        iContinueIndex=-1;
        ResetEnemyAmount();
        
        iChangeBGCount=0;
        isBestScore=false;
        isMoneyContinueNinja=false;
        isClickMoneyContinue=false;
        siguiSkillValid=false;
        siguiDying=false;
        isUnUsingDragon=false;
    }
    


    
    /// <summary>
    /// Moves the camera, background, ninja and lines back to their start positions and restores the
    /// ninja's look and run animation. Unlike InitialGameData, it reloads no scene and clears no
    /// scores.
    /// </summary>
    public void Reset()
    {
        Camera.main.transform.position=new Vector3(0f,0f,Camera.main.transform.position.z);
        flmoveFactor=2f;
        csCamera.offsetX=400f;
        theBG.transform.position=new Vector3(0f,0f,0f);
        myTrans.parent=Camera.main.transform.parent;
        
        myTrans.position=new Vector3(-150f,200f,0f);
        
        myTrans.localEulerAngles=new Vector3(0f,0f,0f);
        
        ChangeNinjaOutLook((int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName,true,PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex,false);
        PublicHolder.Instance.GlobalData.SetGlobalDataToDefault();
        PlayRunAnim();
        
        DisableNinjaSkill();
        
        for(int i=0;i<TrLines.Length;i++)
        {
            TrLines[i].gameObject.SetActive(true);
            TrLines[i].GetComponent<CSLineMove>().ActiveAllLines();
        }
        if(!TrLineChasePoint.gameObject.activeInHierarchy)
        {
            TrLineChasePoint.gameObject.SetActive(true);
        }
        
        TrLineChasePoint.position=TrLineNotSeen.position;
        
        TrLines[0].transform.position=new Vector3(-540f,TrLines[0].transform.position.y,TrLines[0].transform.position.z);
        TrLines[1].transform.position=new Vector3(-60f,TrLines[1].transform.position.y,TrLines[1].transform.position.z);
        
        TrLinesContainer.position=new Vector3(TrLinesContainer.position.x,0,TrLinesContainer.position.z);
    }

    /// <summary>
    /// Clears all score, coin, timer and counter values before a new run. It is called at the start
    /// of InitialGameData.
    /// </summary>
    void InitScoreAndCoin()
    {
        Score_Before=0f;
        Score_Base=0f;
        Score_LevelAdd=0f;
        Score_Character=0f;
        Score_Weapon=0f;
        Score_Other=0f;
        
        CoinNum=0f;
        CoinTotal=0f;
        Add_Level=0;
        Add_Character=0;
        Add_Weapon=0;
        Add_Other=0;
        Add_Coin=0;
        
        gameTime=0f;
        
        PauseCount=0;
        PauseTime=0f;
        
        KillEnemy=0;
        KillEnemyScore=0;
        Obstacle=0;
        ObstacleScore=0;
        
        CoinScore=0;
        CoinCount=0;
        CoinTotalNum=0;
        
        TotalFlyTime=0;
        TotalJumpCount=0;
        TotalRollDownCount=0;
        
        jumpCount.Value=0;
        
        flHaveAutoCoinTime=0f;
        flDistance=0f;
        jumpCount.Value=0;
        flUnattackTime=0f;
        flHaveBoostTime=0f;
        flHaveAutoCoinTime=0f;
        fSpecialKillRate=0f;
        
        iDeathKind=0;
        iInjuredNum=0;
        iClearScreenNum=0;
    }
    

    /// <summary>
    /// Runs 0.3 s after InitialGameData, once any skipped intro is finished.
    /// </summary>
    void ActiveGameUI()
    {
        STScore.Text=string.Empty;
        ShowSkillLogoAndScore(true);
        NinjaDataInGame();
        if(isFirstPlayGame)
        {
            // The pause button is hidden by a zero scale on the first play.
            csBtnManager.Btn_pause.transform.localScale=Vector3.zero;
        }
        else
        {
            csBtnManager.Btn_pause.transform.localScale=Vector3.one;
        }


        // Only control mode 0 shows the on-screen move buttons. CancelInvoke drops a fade still
        // pending from an earlier run, so only one fade starts, 10 s later.
        if(PublicHolder.Instance.GlobalData.iOperationMode==0)
        {
            ShowMovtionBtns();
            CancelInvoke("ActiveMovtionBtns");
            Invoke("ActiveMovtionBtns",10f);
        }
        else if(PublicHolder.Instance.GlobalData.iOperationMode!=0)
        {
            HideMovtionBtns();
        }

        CheckWeponAndSkill();

        if(theBroadCast!=null)
        {
            theBroadCast.SetActive(false);
        }
    }

    void ShowMovtionBtns()
    {
        bool isActiveBtns=true;
        // During a tutorial lesson, the buttons stay hidden unless the lesson's name contains the
        // given word.
        if(PublicHolder.Instance.GlobalData.theGameMode==GameMode.Tutorial)
        {
            if(PublicHolder.Instance.GlobalData.Tutorial.CheckIfTutorial() && !SelectedTP.Name.Contains("考试"))
                isActiveBtns=false;
        }
        if(isActiveBtns)
            EnlargeMovtionBtns();
        else
            HideMovtionBtns();
        
        
        // Sets a mid-grey color with full alpha, which undoes the half-alpha fade from
        // ActiveMovtionBtns.
        ObjPressLeft.renderer.material.color=new Color(0.5f,0.5f,0.5f,1);
        ObjPressRight.renderer.material.color=new Color(0.5f ,0.5f ,0.5f ,1);
    }

    public void EnlargeMovtionBtns()
    {
        ObjPressLeft.gameObject.SetActive(true);
        ObjPressRight.gameObject.SetActive(true);
        ObjPressLeft.transform.localScale=Vector3.one;
        ObjPressRight.transform.localScale=Vector3.one;
    }

    public void HideMovtionBtns()
    {
        // Tweens are stopped first so a running tween cannot change the buttons after they are
        // hidden.
        iTween.Stop(ObjPressLeft);
        iTween.Stop(ObjPressRight);
        ObjPressLeft.transform.localScale=Vector3.zero;
        ObjPressRight.transform.localScale=Vector3.zero;
    }

    void ActiveMovtionBtns()
    {
        iTween.Stop(ObjPressLeft);
        iTween.Stop(ObjPressRight);
        
        // Fades both buttons to half alpha over 10 s. The fade is skipped in a tutorial unless
        // isTitleExam is set.
        if(PublicHolder.Instance.GlobalData.theGameMode!=GameMode.Tutorial || PublicHolder.Instance.GlobalData.isTitleExam==true)
        {
            iTween.ColorTo(ObjPressLeft,iTween.Hash("a",0.5f,"time",10f));
            iTween.ColorTo(ObjPressRight,iTween.Hash("a",0.5f,"time",10f));
        }
    }
    
    /// <summary>
    /// Actives the left button.
    /// </summary>
    void ActiveLeftBtn()
    {
        // Shrinks the left button to 0.7 over 0.1 s as pressed feedback, then releases the right
        // button. ignoretimescale lets the animation play even when time is paused.
        if(PublicHolder.Instance.GlobalData.iOperationMode==0)
        {
            iTween.Stop(ObjPressLeft,"ScaleTo");
            iTween.ScaleTo(ObjPressLeft,iTween.Hash(
                "scale",Vector3.one*0.7f,
                "time",0.1f,
                "ignoretimescale",true,
                "easetype",iTween.EaseType.spring
                ));
            DeactiveRightBtn();
        }
    }
}
