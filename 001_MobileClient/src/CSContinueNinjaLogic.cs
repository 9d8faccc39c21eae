/*
 * Drives the continue screen shown when the ninja dies: it lists friends, extra ninjas or the
 * player's own characters as paid continue options, counts down from ten in real time, and ends
 * the run when the count runs out. A slot click records its index in iContinueIndex and goes to
 * OnContinueCharacter. That either continues at once or asks the server to charge a fee, with
 * OnPayContinueFee deciding the result. A separate money continue goes through the platform's
 * native payment. Its callback is stored by HanlePayCallback and handled on the next Update. Event
 * handlers are removed and re-added before each request so that each stays subscribed at most
 * once, and OnDestroy removes them all.
 */
using UnityEngine;
using ClientProvider;
using System;
using System.Linq;
using DataFormat;


public class CSContinueNinjaLogic : MonoBehaviour  
{
	/// <summary>
	/// Local offset from the main camera at which Start places this panel after parenting it to the
	/// camera.
	/// </summary>
	public Vector3 vPosOnCamera;

    public CCNumericSprite STTime;
    /// <summary>
    /// Remaining ticks of the countdown; the label shows one less than this value.
    /// </summary>
    public int iFixTime;
    /// <summary>
    /// Realtime timestamp of the last tick, so a tick fires once more than one real second has
    /// passed.
    /// </summary>
    public float fCurTime;

    public PackedSprite PSTitle;
    /// <summary>
    /// The slot arrays below are parallel: element i of each belongs to the continue option shown
    /// in slot i.
    /// </summary>
    public Transform[] TrAllCharacters;
    public Transform[] TrFriends;
    public Transform[] TrFreeHints;
    public Transform[] TrContinueHeadIcon;
    public SpriteText[] STContinueFnName;
    public CCNumericSprite[] STContinueLv;
    public CSReuseablePicture[] PSContinueHead;
    public CSReuseablePicture[] PSWeapon;
    public PackedSprite[] PSMoneyLogo;

    public CCNumericSprite[] STContinuePrice;

    public SpriteText STCoin;
    public SpriteText STJade;
    /// <summary>
    /// Gates the countdown in Update; ClickMoneyContinue and the wait-tips pay status clear it, and
    /// StartCountDown sets it again.
    /// </summary>
    private bool isCountDown;
	
	public SpriteText STDeathHint;
    public CCNumericSprite STDistance;

    public Transform TrConfirmToBuy;


    private int[] ninjaPrice = new int[] { 3, 10, 20, 40 };
    /// <summary>
    /// Slot chosen by the last ClickCtuCharacter handler; AfterContinueCharacter passes it to
    /// CSNinja.ContinueCharacter.
    /// </summary>
    private int iContinueIndex;
	
	void Start () 
    {
		// Parenting to the camera keeps the panel fixed on screen while the camera moves.
		transform.parent = Camera.mainCamera.transform;
		transform.localPosition = vPosOnCamera;
        STCoin.Text = PublicHolder.Instance.GlobalData.Bank.Coins.ToString();
        STJade.Text = PublicHolder.Instance.GlobalData.Bank.Jades.ToString();
		
		STDeathHint.Text = GetDeathHint();
        // The distance is truncated to whole metres, so 123.9 shows as "123m".
        int distance = (int)CSNinja.singleNinja.flDistance;
        STDistance.Text = distance.ToString()+"m" ;
	}
    /// <summary>
    /// Both update methods match the Bank.valueChange signature and only refresh their label from
    /// the bank.
    /// </summary>
    public void UpdateCoinNum()
    {
        STCoin.Text = PublicHolder.Instance.GlobalData.Bank.Coins.ToString();
    }

    public void UpdateJadeNum()
    {
        STJade.Text = PublicHolder.Instance.GlobalData.Bank.Jades.ToString();
    }

    public Transform TrMoneyContinue;

    public  SpriteText STJadeSend;
    public SpriteText STMoneyCost;
    public CSReuseablePicture PSMoneyContinueHead;
    public CSReuseablePicture PSMoneyContinueWeapon;

	void Update () {
        // The clock only ticks while the ninja waits in continue pause, no coin payment is
        // pending, the game is not paused and the network board is hidden. Realtime is used, so a
        // zero time scale does not stop it.
        if (isCountDown && CSNinja.singleNinja.isContinuePause && !CSNinja.singleNinja.isContinueForCoin && !CSBtnManager.singleBtnManager.isGamePause && !CSCallBackEvent.singleCallBack.TrNetConnectedBoard.gameObject.activeInHierarchy)
        {
            if (Time.realtimeSinceStartup > fCurTime + 1.0f)
            {
                CSAudioControl.singleAudio.PlayAu_ClockCick();
                iFixTime--;
                // With StartCountDown(10) the label first reads 9, and iFixTime reaches 0 on the
                // tenth tick, about ten seconds later.
                STTime.Text = (iFixTime - 1).ToString();
                fCurTime = Time.realtimeSinceStartup;
                // On expiry the pause flags are cleared before CountDownGameOver runs, and the
                // panel removes itself.
                if (iFixTime <= 0)
                {
                    CSNinja.singleNinja.isContinuePause = false;
                    CSNinja.singleNinja.isContinueForCoin = false;
                    CSNinja.singleNinja.CountDownGameOver();
					
					Destroy(gameObject);
					
					PublicHolder.Instance.GlobalData.Bank.valueChange+= UpdateCoinNum;
					PublicHolder.Instance.GlobalData.Bank.valueChange += UpdateJadeNum;
                }
            }
        }
        else if (Time.frameCount % 60 == 0)
        {
            PublicHolder.Instance.GlobalData.Logger(" is continue pause " + CSNinja.singleNinja.isContinuePause.ToString() +
                " is continue for coin" + CSNinja.singleNinja.isContinueForCoin.ToString() +
                " is game pause " + CSBtnManager.singleBtnManager.isGamePause.ToString());
        }
        // The pay callback only stores its arguments; the work runs here, inside the frame loop,
        // on the next Update.
        if (isHandlePayCallBack)
        {
            isHandlePayCallBack = false;
            LadeHanlePayCallback(PayStatus, PayDescription);
        }
	}

    public  void StartCountDown(int time) 
    {
        isCountDown = true;
        iFixTime = time ;
        fCurTime = Time.realtimeSinceStartup;
        STTime.Text = (iFixTime-1).ToString();
    }

    public  void PauseCountDown()
    {
        // isCountDown is left unchanged; ticking stops because Update also requires
        // isContinuePause, which is cleared here.
        STTime.Text = string.Empty;
        CSNinja.singleNinja.isContinuePause = false;
        CSNinja.singleNinja.isContinueForCoin = false;
    }

    public void ShowContinueFriend()
    {
     

        PSTitle.DoAnim(0);
        // The slot count is the friend continues plus the extra ninjas, clamped to between 1 and
        // iContinueNinjaNum.
        ArrangeContinueNinja(Mathf.Clamp(CSNinja.singleNinja.listOfContinueNinja.Count
            + PublicHolder.Instance.GlobalData.ListOfContinueNinja.Count, 1, PublicHolder.Instance.GlobalData.iContinueNinjaNum));

        int i;
        for (i = 0; i < CSNinja.singleNinja.listOfContinueNinja.Count; i++)
        {
            // Friend continues hold indexes into AllFriends.ListAllFriend.
            CSGlobalData.FriendProperty fp = PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[CSNinja.singleNinja.listOfContinueNinja[i]];
            TrContinueHeadIcon[i].gameObject.SetActive(true);

            string snId = fp.SnID;
            // A profile picture appears only if the friend is a known in-game friend with a loaded
            // texture; otherwise the icon renderer is hidden.
            if (PublishChannelHandler.Singleton.InGameFriends != null && PublishChannelHandler.Singleton.InGameFriends.ContainsKey(snId))
            {
                if (PublishChannelHandler.Singleton.InGameFriends[snId].ProfileTex != null)
                {
                    TrContinueHeadIcon[i].renderer.material.mainTexture = PublishChannelHandler.Singleton.InGameFriends[snId].ProfileTex;
                }
                else
                {
                    TrContinueHeadIcon[i].renderer.enabled = false;
                }
            }
            else
            {
                TrContinueHeadIcon[i].renderer.enabled = false;
            }

            // Names over five characters are cut, so "Shadowfox" becomes "Shado...".
            if (fp.nickname.Length <= 5)
            {
                STContinueFnName[i].Text = fp.nickname;
            }
            else
            {
                STContinueFnName[i].Text = fp.nickname.Substring(0, 5) + "...";
            }
            STContinueLv[i].Text = fp.NinjaLevel.ToString();
            PSContinueHead[i].DoAnim(fp.Suffix);
            PSWeapon[i].DoAnim(fp.weaponPic);
            // Friend slots show the free hint and hide the money logo.
            TrFreeHints[i].localScale = Vector3.one;
           
            PSMoneyLogo[i].transform.localScale = Vector3.zero;
        }

        int start = CSNinja.singleNinja.listOfContinueNinja.Count;
        // Extra ninjas fill only the slots left after the friends. For example, with 2 friends,
        // iContinueNinjaNum 4 and 5 extra entries, count is 2, and slots 2 and 3 take entries 0
        // and 1.
        int count = Mathf.Clamp(PublicHolder.Instance.GlobalData.ListOfContinueNinja.Count, 0, (PublicHolder.Instance.GlobalData.iContinueNinjaNum - start));


        for (i = start; i < start + count; i++)
        {
            CSGlobalData.ContinueNinjaProperty cnp = PublicHolder.Instance.GlobalData.ListOfContinueNinja[i - start];
            TrContinueHeadIcon[i].gameObject.SetActive(false);

            if (cnp.Name.Length <= 5)
                STContinueFnName[i].Text = cnp.Name;
            else
                STContinueFnName[i].Text = cnp.Name.Substring(0, 5) + "...";

            STContinueLv[i].Text = cnp.NinjaLv.ToString();
            PSContinueHead[i].DoAnim(cnp.Suffix);
            PSWeapon[i].DoAnim(cnp.weaponPic);
            TrFreeHints[i].localScale = Vector3.zero;
            
            // Extra-ninja slots swap this around: the free hint is hidden and a money logo with a
            // fixed price is shown.
            PSMoneyLogo[i].transform.localScale = Vector3.one;
            STContinuePrice[i].Text = "100";
        }


        StartCountDown(10);
    }

    public void ShowOurCharacter()
    {
        PSTitle.DoAnim(1);
        int count = CSNinja.singleNinja.listOfOurCharacter.Count;
        // The count is clamped to the number of slot transforms so the arrays below are not
        // overrun.
        count = Mathf.Clamp(count, 0, TrAllCharacters.Length);
        ArrangeContinueNinja(count, true);
        for (int i = 0; i < count; i++)
        {
            TrFriends[i].localScale = Vector3.zero;
            // HandleNinja loads the given character into ninjaHandler, and its level, suffix and
            // weapon are read back from the handler right after.
            PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja((NinjaName)CSNinja.singleNinja.listOfOurCharacter[i]);
            STContinueLv[i].Text = PublicHolder.Instance.GlobalData.ninjaHandler.NinjaLevel.ToString();
            PSContinueHead[i].DoAnim(PublicHolder.Instance.GlobalData.ninjaHandler.Suffix);
            PSMoneyLogo[i].DoAnim(1);
            // Every slot shows the same price, the one GetContinuePrice returns at this moment.
            STContinuePrice[i].Text = CSNinja.singleNinja.GetContinuePrice().ToString();
            PublicHolder.Instance.GlobalData.Logger(" ninja handler sword is " + PublicHolder.Instance.GlobalData.ninjaHandler.SwordName);
            PSWeapon[i].DoAnim(PublicHolder.Instance.GlobalData.ninjaHandler.Weapon.weaponPictureID);
        }
        StartCountDown(10);
    }

    private void ArrangeContinueNinja(  int _count,bool isPosUp= false) 
    {
        for(int i = 0 ; i < _count ; i ++) 
        {
            if ( i < _count ) 
            {
                TrAllCharacters[i].gameObject.SetActive (true);

                if (!isPosUp)
                {
                    // Centres the row with 45-unit spacing; for 3 slots x is -45, 0 and 45.
                    TrAllCharacters[i].localPosition = new Vector3(45f * i - (_count - 1) * 22.5f, TrAllCharacters[i].transform.localPosition.y,
                    TrAllCharacters[i].transform.localPosition.z);
                }
                else
                {
                    // The own-character layout also pins every slot to y = 15.
                    TrAllCharacters[i].localPosition = new Vector3(45f * i - (_count - 1) * 22.5f, 15f,
                    TrAllCharacters[i].transform.localPosition.z);
                }
            }
            else
            {
                TrAllCharacters[i].gameObject.SetActive (false);
            }
        }
    }

    /// <summary>
    /// Each slot button handler ignores clicks while buttons are disabled, then locks buttons for
    /// one second before recording its slot and continuing.
    /// </summary>
    private void ClickCtuCharacter0 () 
    {
        if(CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }
        CSBtnManager.singleBtnManager.DisableBtn(1.0f);
        iContinueIndex = 0 ;
        OnContinueCharacter ();
    }

    private void ClickCtuCharacter1 () 
    {
        if(CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }
        CSBtnManager.singleBtnManager.DisableBtn(1.0f);
        iContinueIndex = 1 ;
        OnContinueCharacter ();
    }

    private void ClickCtuCharacter2 () 
    {
        if(CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }
        CSBtnManager.singleBtnManager.DisableBtn(1.0f);
        iContinueIndex = 2 ;
        OnContinueCharacter ();
    }

    private void ClickCtuCharacter3 () 
    {
        if(CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }
        CSBtnManager.singleBtnManager.DisableBtn(1.0f);
        iContinueIndex = 3 ;
        OnContinueCharacter ();
    }

    private void ClickCtuCharacter4 () 
    {
        if(CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }
        CSBtnManager.singleBtnManager.DisableBtn(1.0f);
        iContinueIndex = 4 ;
        OnContinueCharacter ();
    }

    private void ClickCtuCharacter5 () 
    {
        if(CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }
        CSBtnManager.singleBtnManager.DisableBtn(1.0f);
        iContinueIndex = 5 ;
        OnContinueCharacter ();
    }

    private void ClickCtuCharacter6 () 
    {
        if(CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }
        CSBtnManager.singleBtnManager.DisableBtn(1.0f);
        iContinueIndex = 6 ;
        OnContinueCharacter ();
    }

    private void ClickCtuCharacter7 () 
    {
        if(CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }
        CSBtnManager.singleBtnManager.DisableBtn(1.0f);
        iContinueIndex = 7 ;
        OnContinueCharacter ();
    }

    void OnContinueCharacter()
    {
        // In Tutorial mode, when the tutorial check is false or a title exam is running, the
        // continue must be paid on the server; every other case continues at once.
        if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Tutorial && (!PublicHolder.Instance.GlobalData.Tutorial.CheckIfTutorial() || PublicHolder.Instance.GlobalData.isTitleExam))
        { 
            // When the heartbeat fails, the fee request waits for the next network status change;
            // BeforeContinueCharacter runs on it and unsubscribes itself.
            if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
            {
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= BeforeContinueCharacter;
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += BeforeContinueCharacter;
                CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                PublicHolder.Instance.GlobalData.EnableServer(false);
            }
            else
            {
                BeforeContinueCharacter(true);
            }
        }
        else
        {
            AfterContinueCharacter();
        }
        // This is set after either branch, so it is true on return whichever path ran, and while
        // it is true Update's countdown does not tick.
        CSNinja.singleNinja.isContinueForCoin = true;
    }

    /// <summary>
    /// Called directly with true or by the network status event; either way the wait circle from
    /// the reconnect is hidden.
    /// </summary>
    void BeforeContinueCharacter(bool isSuccess)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= BeforeContinueCharacter;
        if (isSuccess)
        {
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.NetworkCallback.Callback_PayContinueFee_Event -= OnPayContinueFee;
            PublicHolder.Instance.NetworkCallback.Callback_PayContinueFee_Event += OnPayContinueFee;
            byte flag = 0;
            if (PublicHolder.Instance.GlobalData.isTitleExam)
                flag = 1;
            // The server gets the continue number counted from 1; the byte cast keeps only the low
            // 8 bits.
            int value = (CSNinja.singleNinja.iContinueNum + 1);
            PublicHolder.Instance.GlobalData.client.PayContinueFee(PublicHolder.Instance.GlobalData.myId, flag, (byte)value);
        }

    }

    void OnPayContinueFee(bool isSuccess,DataFormat.Table tab)
    {
        // The handler detaches itself first, so each fee request is handled once.
        PublicHolder.Instance.NetworkCallback.Callback_PayContinueFee_Event -= OnPayContinueFee;
        
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        // Without a successful reply holding at least one row, the code stays -4 with the default
        // message, and the bank is not refreshed.
        int result = -4;
        string strMsg = PublicHolder.Instance.WordsInNinja.StrWordsInContinueNinjaLogic[0];
        if(isSuccess && tab != null && tab.Value.Count > 0)
        {
            // Row 0 holds the result code in column 0; columns 2 and 1 are passed to Bank.Reset in
            // that order.
            if (!Int32.TryParse(tab.Value[0][0],out result))
                result = -4;


            switch (result)
            {
                case 0 :
                    strMsg = string.Empty;
                    PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][2], tab.Value[0][1] , true);
                    break;
                case -1:
                    strMsg = PublicHolder.Instance.WordsInNinja.StrWordsInContinueNinjaLogic[1];
                    PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][2], tab.Value[0][1] , true);
                    break;
                case -2:
                    strMsg = PublicHolder.Instance.WordsInNinja.StrWordsInContinueNinjaLogic[2];
                    // Code -2 opens the buy-coin view with 1 and code -3 with 0; codes -1 to -4
                    // also refresh the bank, while any other non-zero code does nothing here.
                    CSBtnManager.singleBtnManager.ShowBuyCoin(1);
                    PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][2], tab.Value[0][1] , true);
                    break;
                case -3:
                    strMsg = PublicHolder.Instance.WordsInNinja.StrWordsInContinueNinjaLogic[3];
                    CSBtnManager.singleBtnManager.ShowBuyCoin(0);
                    PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][2], tab.Value[0][1] , true);
                    break;
                case -4:
                    PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][2], tab.Value[0][1] , true);
                    break;
                default :
                    break;
            }
        }

        if (result == 0)
        {
            AfterContinueCharacter();
        }
        else
        {
            CSReceiveRewardDialog.Instance.ShowReceivedWord(strMsg, 2f);
            // On any failure the message shows for two seconds, and clearing the flag lets the
            // countdown resume.
            CSNinja.singleNinja.isContinueForCoin = false;
            
        }
    }


    void AfterContinueCharacter()
    {
        // The flag is cleared before continuing, so the countdown gate opens again.
        CSNinja.singleNinja.isContinueForCoin = false;
        CSNinja.singleNinja.ContinueCharacter(iContinueIndex);
    }

    void ClickShowCoins()
    {
        CSBtnManager.singleBtnManager.ClickShowCoins();
    }

    void ClickShowJade()
    {
        CSBtnManager.singleBtnManager.ClickShowJade();
    }

    void ClickSkipBtn()
    {
        CSNinja.singleNinja.SkipContinueGame();
    }
    
    private string GetDeathHint()
    {
        // Hints are tried in a fixed order: passing a competitor, nearing your own best, the horn
        // distance, then passing a friend. The first that applies wins, and any exception gives an
        // empty hint.
        try
        {
            if (PublicHolder.Instance.GlobalData.theGameMode == GameMode.Tutorial)
                return string.Empty;

            int score = (int)(CSNinja.singleNinja.Score_Total);
            var gd = PublicHolder.Instance.GlobalData;
            
            // The competition hint needs a new personal best that is still below the top entry's
            // weekly score, with more than one entry listed.
            if (score > gd.myBestScore
            && gd.AllCompetitions.ListAllCompetition != null
            && gd.AllCompetitions.ListAllCompetition.Count>1
            && score < gd.AllCompetitions.ListAllCompetition[0].thisWeekHighScore)
            {
                CSGlobalData.CompetitionProperty cp = gd.AllCompetitions.ListAllCompetition.Find(obj =>
                {
                    return obj != null && obj.id == gd.myId;
                });
                if(cp!=null)
                {   
                    // Walks from the player's own Idx toward index 0 and picks the first other
                    // entry within 10% above the score. For example, score 950 against 1000
                    // passes, since 950 >= 900, and the hint names 1000 - 950 + 1 = 51 points and
                    // rank i + 1.
                    for(int i=cp.Idx;i>=0;i--)
                    {   
                        if( score < gd.AllCompetitions.ListAllCompetition[i].thisWeekHighScore
                        && score >= gd.AllCompetitions.ListAllCompetition[i].thisWeekHighScore*0.9
                        && gd.myId!= gd.AllCompetitions.ListAllCompetition[i].id)
                        {   
                            CSGlobalData.CompetitionProperty _cp = gd.AllCompetitions.ListAllCompetition[i];
                            if(_cp == null)
                                continue;
                            return PublicHolder.Instance.WordsInNinja.StrWordsInContinueNinjaLogic[4] + 
                                (_cp.thisWeekHighScore - score + 1L).ToString() + 
                                PublicHolder.Instance.WordsInNinja.StrWordsInContinueNinjaLogic[5] +
                                _cp.nickname + 
                                PublicHolder.Instance.WordsInNinja.StrWordsInContinueNinjaLogic[6] + 
                                ( i + 1).ToString() + 
                                PublicHolder.Instance.WordsInNinja.StrWordsInContinueNinjaLogic[7];
                        }
                    }
                }
            }



            // Near your own best: with a best of 2000 and a score of 1850, 1850 >= 1800, so the
            // hint asks for 151 more.
            if(score < gd.myBestScore
            && score >= gd.myBestScore*0.9)
            {
                return PublicHolder.Instance.WordsInNinja.StrWordsInContinueNinjaLogic[4] + 
                    (gd.myBestScore - score + 1L).ToString() + 
                    PublicHolder.Instance.WordsInNinja.StrWordsInContinueNinjaLogic[8];
            }


            // Whenever a horn countdown exists, this step always returns, so the friend hint below
            // is reached only without one.
            if( CSNinja.singleNinja.theHornCD!= null )
            {
                CSChangeBGCD cchange =  CSNinja.singleNinja.theHornCD.GetComponent<CSChangeBGCD>();
                // Distance still to go is the horn's target minus the distance run since flFixDis;
                // zero or less gives message 10 instead.
                int diff = (int)(cchange.fDistance - (CSNinja.singleNinja.flDistance - cchange.flFixDis));
                if( diff > 0)
                {
                    return PublicHolder.Instance.WordsInNinja.StrWordsInContinueNinjaLogic[4] + 
                        diff.ToString() + 
                        PublicHolder.Instance.WordsInNinja.StrWordsInContinueNinjaLogic[9];
                }
                else
                {   
                    return  PublicHolder.Instance.WordsInNinja.StrWordsInContinueNinjaLogic[10];
                }
            }


            if(gd.AllFriends.ListAllFriend!=null 
                && gd.AllFriends.ListAllFriend.Count>1
                && score < gd.AllFriends.ListAllFriend[0].thisWeekHighScore)
            {
                CSGlobalData.FriendProperty fp = gd.AllFriends.ListAllFriend.Find(obj =>
                {
                    return obj!= null && obj.id == PublicHolder.Instance.GlobalData.myId;
                });
                if(fp!= null)
                {
                    // Stops at the first other friend scoring above the player: a hint appears
                    // only if that friend is within 10%, else the search ends.
                    for(int i=fp.Idx;i>=0;i--)
                    {
                        if( score < gd.AllFriends.ListAllFriend[i].thisWeekHighScore
                            && gd.myId != gd.AllFriends.ListAllFriend[i].id)
                        {
                            CSGlobalData.FriendProperty _fp = gd.AllFriends.ListAllFriend[i];
                            if(_fp == null) 
                                continue;

                            if(score >= _fp.thisWeekHighScore*0.9)
                            {
                                return (PublicHolder.Instance.WordsInNinja.StrWordsInContinueNinjaLogic[4] + 
                                    (_fp.thisWeekHighScore - score + 1L).ToString() + 
                                        PublicHolder.Instance.WordsInNinja.StrWordsInContinueNinjaLogic[11]+
                                        _fp.nickname + 
                                        " !");
                            }
                            else
                            {
                                break;
                            }                                
                        }
                    }
                }
            }

            return string.Empty;
            
         }
         catch (System.Exception )
         {
             return string.Empty;
         }
    }

    public void ShowLastContinueCharacter()
    {
        // Uses title frame 2 and the money panel, filled with fixed amounts and the look of the
        // ninja in use.
        PSTitle.DoAnim(2);
        TrMoneyContinue.gameObject.SetActive(true);
				
		STJadeSend.Text = "20";
		STMoneyCost.Text = "￥2.0";
		
		PSMoneyContinueHead.DoAnim(PublicHolder.Instance.GlobalData.ninjaInUse.Suffix);
		PSMoneyContinueWeapon.DoAnim(PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponPictureID);

        StartCountDown(10);
    }

    void ClickMoneyContinue()
    {
        // Remove-then-add keeps a single subscription even after repeated clicks.
        PublishChannelHandler.Singleton.EventPayNativeCallback -= HanlePayCallback;
        PublishChannelHandler.Singleton.EventPayNativeCallback += HanlePayCallback;
        CSCallBackEvent.singleCallBack.ShowWaitBuy();
        PublishChannelHandler.Singleton.DoResurrectionPay();
        // The countdown is stopped so it cannot expire while the native payment is in progress.
        isCountDown = false;
    }

    private bool isHandlePayCallBack = false;
    private CCChannelPayStatus PayStatus ;
    private string PayDescription;

    public void HanlePayCallback(CCChannelPayStatus payStatus, string descrp)
    {
        // Buttons are re-enabled and the handler detached before the result is stored for Update.
        CSBtnManager.singleBtnManager.isBtnNotWork = false;
        PublishChannelHandler.Singleton.EventPayNativeCallback -= HanlePayCallback;

        PayStatus = payStatus;
        PayDescription = descrp;
        isHandlePayCallBack = true;
    }

    void LadeHanlePayCallback(CCChannelPayStatus payStatus, string descrp)
    {
        CSCallBackEvent.singleCallBack.HideWaitBuy();
        // This restarts a fresh ten-second countdown, which the wait-tips case then stops again.
        StartCountDown(10);

	    switch (payStatus)
	    {
            case CCChannelPayStatus.PayStatus_PaySuccess:
		
                CSNinja.singleNinja.isContinueForCoin = false;
                CSNinja.singleNinja.MoneyContinueCharacter();
			
			    break;
            case CCChannelPayStatus.PayStatus_ShowContinueWaitTips:
                isCountDown = false;
                // For wait tips the countdown is halted and the confirm panel is shown; confirming
                // goes back through HanlePayCallback.
                TrConfirmToBuy.gameObject.SetActive(true);
                break;
		    default :
			    
			    CSReceiveRewardDialog.Instance.ShowReceivedWord(descrp, 2.0f);
			
			    break;
	    }
    }

    void ClickConfirmBuyContinue()
    {
        PublishChannelHandler.Singleton.EventPayNativeCallback -= HanlePayCallback;
        PublishChannelHandler.Singleton.EventPayNativeCallback += HanlePayCallback;
        PublishChannelHandler.Singleton.continueValidateResurrectionPay();
	}

    void ClickCancelBuyContinue()
    {
        // Cancelling the purchase is the same as skipping the continue.
        ClickSkipBtn();
    }

    /// <summary>
    /// Detaches every handler this component may have registered, so no event calls into it after
    /// it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        PublishChannelHandler.Singleton.EventPayNativeCallback -= HanlePayCallback;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= BeforeContinueCharacter;
        PublicHolder.Instance.NetworkCallback.Callback_PayContinueFee_Event -= OnPayContinueFee;
        PublicHolder.Instance.GlobalData.Bank.valueChange -= UpdateCoinNum;
        PublicHolder.Instance.GlobalData.Bank.valueChange -= UpdateJadeNum;
    }
}
