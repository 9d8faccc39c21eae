/*
 * Shows the end-of-match screen for a two-player run and settles the match with the server. Start
 * attaches the object under the main camera, loads a background copy, and shows both players'
 * titles, animations and names plus the local total score. It then begins polling. NinjaWarEnd
 * checks the heartbeat, NinjaWarEndEntry requests the match record, and OnGetOnePvpWaitingInfo
 * parses it into MyData and CoData and decides a winner locally. Settlement then runs through
 * TryMakeBillOfPvp, OnTryMakeBillOfPvp and OnMakeBillOfPvp, whose server result can overwrite the
 * local decision before a result or overtime object is created. Each step that fails reschedules
 * NinjaWarEnd through LaterInvokeNinjaWarEndAgain, with a growing delay.
 */
using System.Text;
using GameProto;
using ClientProvider;
using UnityEngine;
using DataFormat;
using SmoothMoves;
using Random = UnityEngine.Random;

public class CSNinjaWarEnd : MonoBehaviour
{
    /// <summary>
    /// Local position the object takes after Start parents it to the main camera.
    /// </summary>
    public Vector3 vPosOnCamera;
    public GameObject ObjNinjaWarResult;
    /// <summary>
    /// Live instance of ObjNinjaWarResult. Any earlier instance is destroyed before a new one is
    /// made, so at most one exists.
    /// </summary>
    GameObject TheNinjaWarResult;

    public Transform TrMyTitle;
    public Transform TrCoTitle;
    TitleName myTitle;
    TitleName coTitle;
    uint coID;

    /// <summary>
    /// Character pictures; Start sets their material shader to WithColor before playing the
    /// animations.
    /// </summary>
    public CSReuseablePicture Ps_MyChar;
    public CSReuseablePicture Ps_CoChar;

    /// <summary>
    /// Created in Start and filled by OnGetOnePvpWaitingInfo. OnMakeBillOfPvp may then overwrite
    /// Result, score and distance before both are handed to the result screen.
    /// </summary>
    PvpCompleteData MyData;
    PvpCompleteData CoData;

    public SpriteText MyName;
    public SpriteText CoName;
    public CCNumericSprite MyScore;

    public GameObject myChar;
    public GameObject coChar;

    /// <summary>
    /// UTF-8 bytes of the opponent's name taken from the match record, passed to the result screen.
    /// </summary>
    byte[] CoNickName;
    public GameObject GameEnd;
    /// <summary>
    /// Retry delay in seconds. Start sets it to 15, and each retry moves it halfway to
    /// finalWaitTime: 15, then 37.5, then 48.75, approaching 60 but never reaching it.
    /// </summary>
    public float WaitTime;

    public Transform BackGround;
    public Material CoMat;
    public Material MyMat;
    public Shader NotColor;
    public Shader WithColor;

    /// <summary>
    /// Instantiated copy of the loaded background texture, owned by this object and destroyed in
    /// Start and OnDestroy.
    /// </summary>
    private Texture2D theGameBG;
    private Object picGameBG;

    public Transform TrVsLogo;
    public GameObject VsFireEnd;
    GameObject TheVsFireEnd;
    public GameObject TrAll;

    public GameObject theBlack;

    public GameObject ObjOvertime;
    /// <summary>
    /// Set by OnGetOnePvpWaitingInfo; OnMakeBillOfPvp reads it to choose the overtime path over the
    /// result screen.
    /// </summary>
    bool isExpire = false;
    float finalWaitTime = 60.0f;

    protected void Start()
    {
        // Parenting to the camera keeps the screen fixed in view at vPosOnCamera.
        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = vPosOnCamera;
        // Overrides any value set in the inspector, so every run begins with a 15 second retry
        // delay.
        WaitTime = 15.0f;
        MyData = new PvpCompleteData();
        CoData = new PvpCompleteData();

        Ps_MyChar.renderer.material.shader = WithColor;
        Ps_CoChar.renderer.material.shader = WithColor;

        // Frees any texture held from an earlier run before loading a new one.
        if (theGameBG != null)
            Destroy(theGameBG);
        if (picGameBG != null)
            Resources.UnloadAsset(picGameBG);
        // The loaded asset is copied with Instantiate and then unloaded, so only the copy in
        // theGameBG stays in use.
        picGameBG = Resources.Load("bg13", typeof(Texture2D));
        theGameBG = (Texture2D)Instantiate(picGameBG);
        Resources.UnloadAsset(picGameBG);


        BackGround.renderer.material.mainTexture = theGameBG;
        BackGround.renderer.material.mainTextureOffset = Vector2.zero;

        myTitle = (TitleName)PublicHolder.Instance.GlobalData.MyData.title;
        coTitle = (TitleName)PublicHolder.Instance.GlobalData.CoData.title;
        // The player's title gets the global special-title flag; the opponent's always gets 0.
        TrMyTitle.GetComponent<CSTitleControl>().ShowTitle(myTitle, PublicHolder.Instance.GlobalData.bSpecialTitle, true);
        TrCoTitle.GetComponent<CSTitleControl>().ShowTitle(coTitle, 0, true);

        Ps_MyChar.DoAnim(PublicHolder.Instance.GlobalData.ninjaInUse.Suffix, false);
        // The opponent animation name joins the ninja index and skin index with an underscore; for
        // example, 3 and 2 give "3_2".
        Ps_CoChar.DoAnim(PublicHolder.Instance.GlobalData.CoData.ninjaIndex + "_"
                                  + PublicHolder.Instance.GlobalData.CoSkinIndex, false);

        MyName.Text = PublicHolder.Instance.GlobalData.myNickName;
        MyScore.Text = CSNinja.singleNinja.Score_Total.ToString();

        // The opponent's role name arrives as bytes and is decoded as UTF-8.
        CoName.Text = Encoding.UTF8.GetString(PublicHolder.Instance.GlobalData.CoData.roleName);

        if (TheVsFireEnd != null)
            GameObject.Destroy(TheVsFireEnd);
        // Polling only starts here. Without a VsFireEnd prefab, NinjaWarEnd is never called and no
        // request is made.
        if (VsFireEnd != null)
        {
            TheVsFireEnd = (GameObject)Instantiate(VsFireEnd);
            TheVsFireEnd.transform.parent = TrVsLogo.transform;
            TheVsFireEnd.transform.localPosition = new Vector3(0f, 0f, -15f);
            myChar.SetActive(true);
            coChar.SetActive(true);
            TrAll.transform.localScale = new Vector3(1f, 1f, 1f);
            this.NinjaWarEnd();
        }
    }

    /// <summary>
    /// Removes the record handler so that a reply arriving after destruction does not reach this
    /// component.
    /// </summary>
    protected void OnDestroy()
    {
        PublicHolder.Instance.NetworkCallback.Callback_GetOnePvpWaitingInfo_Event -=
            new CSNetWorkCallBack.CallbackDelegate(OnGetOnePvpWaitingInfo);

        if (theGameBG != null)
            Destroy(theGameBG);
        if (picGameBG != null)
            Resources.UnloadAsset(picGameBG);
    }

    /// <summary>
    /// Leaves the screen. It cancels any pending retry and drops the record handler, so no further
    /// request starts, then reopens the ninja war interface. Both reply handlers also call it when
    /// a reply is too short to be a match record.
    /// </summary>
    void ClickAcceptBtn()
    {
        CancelInvoke("NinjaWarEnd");
        PublicHolder.Instance.NetworkCallback.Callback_GetOnePvpWaitingInfo_Event -=
            new CSNetWorkCallBack.CallbackDelegate(OnGetOnePvpWaitingInfo);

        CSBtnManager.singleBtnManager.showNinjaWarInterface();
        Destroy(gameObject);
    }

    /// <summary>
    /// Cancelling first keeps at most one NinjaWarEnd pending. The Lerp runs after scheduling, so
    /// the current delay is used and the next one grows.
    /// </summary>
    private void LaterInvokeNinjaWarEndAgain()
    {
        CancelInvoke("NinjaWarEnd");
        Invoke("NinjaWarEnd", WaitTime);
        WaitTime = Mathf.Lerp(WaitTime, finalWaitTime, 0.5f);
    }

    void NinjaWarEnd()
    {

        // A non-positive match id stops the flow here: nothing is requested and nothing is
        // rescheduled.
        if (PublicHolder.Instance.GlobalData.PvpMathchId <= 0)
        {
            Debug.LogWarning("Fail to get specific pvp waiting info: match id is not positive!");
            return;
        }

        //访问之前首先做心跳检测
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            // Remove-then-add keeps exactly one subscription, so the next network status change
            // calls NinjaWarEndEntry once. Pending sends are dropped before EnableServer(false) is
            // called.
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= NinjaWarEndEntry;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += NinjaWarEndEntry;
            PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            NinjaWarEndEntry(true);
        }
    }

    void NinjaWarEndEntry(bool isSuccess)
    {
        // Unsubscribes itself so that each status change triggers at most one request.
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= NinjaWarEndEntry;

        if (isSuccess)
        {
            // Remove-then-add ensures a single OnGetOnePvpWaitingInfo call per reply, even after
            // earlier retries.
            PublicHolder.Instance.NetworkCallback.Callback_GetOnePvpWaitingInfo_Event -=
                new CSNetWorkCallBack.CallbackDelegate(OnGetOnePvpWaitingInfo);
            PublicHolder.Instance.NetworkCallback.Callback_GetOnePvpWaitingInfo_Event +=
                new CSNetWorkCallBack.CallbackDelegate(OnGetOnePvpWaitingInfo);

            PublicHolder.Instance.GlobalData.client.GetOnePvpWaitingInfo(
                PublicHolder.Instance.GlobalData.myId,
                PublicHolder.Instance.GlobalData.PvpMathchId,
                true
            );
        }
        else
        {
            LaterInvokeNinjaWarEndAgain();
        }
    }

    /// <summary>
    /// Record layout as parsed below: column 0 is the match id, 1 the expiry time, 2 the server
    /// time. Columns 3 and 16 hold the two role ids. Each role id is followed by twelve per-player
    /// columns, read at 4 to 15 plus an offset of 0 or 13. Index 28 is the last one read, which the
    /// FieldCount check of 29 covers.
    /// </summary>
    void OnGetOnePvpWaitingInfo(bool isSuccess, Table tab)
    {
        // The handler removes itself first so that only one reply is processed per request.
        PublicHolder.Instance.NetworkCallback.Callback_GetOnePvpWaitingInfo_Event -=
            new CSNetWorkCallBack.CallbackDelegate(OnGetOnePvpWaitingInfo);

        if (isSuccess && tab != null && tab.Value != null && tab.Value.Count > 0)
        {
            if (tab.FieldCount >= 29)
            {
                ulong mid = 0;
                // A record for a different match id is treated as stale, and the request is
                // retried.
                if (!ulong.TryParse(tab.Value[0][0], out mid) || mid != PublicHolder.Instance.GlobalData.PvpMathchId)
                {
                    LaterInvokeNinjaWarEndAgain();
                    return;
                }

                uint rid1 = 0;
                if (!uint.TryParse(tab.Value[0][3], out rid1))
                    rid1 = 0;

                uint rid2 = 0;
                if (!uint.TryParse(tab.Value[0][16], out rid2))
                    rid2 = 0;

                //注意，参数索引会因为查询结果的“我或对手”导致不同
                int my = -1;
                int co = -1;
                // The offsets pick which block is the player's. If rid2 matches myId, then my is
                // 13, so the player's score comes from column 6 + 13 = 19 and the opponent's from
                // column 6.
                if (rid1 == PublicHolder.Instance.GlobalData.myId)
                {
                    my = 0;
                    co = 13;
                }
                else if (rid2 == PublicHolder.Instance.GlobalData.myId)
                {
                    my = 13;
                    co = 0;
                }

                // Neither role id matches the local player, so the record is ignored and the
                // request retried.
                if (my < 0)
                {
                    Debug.LogWarning("The PVP record is not about me?");
                    LaterInvokeNinjaWarEndAgain();
                    return;
                }

                int expireTime = 0;
                if (!int.TryParse(tab.Value[0][1], out expireTime) || expireTime <= 0)
                {
                    Debug.LogWarning("ExpireTime is not valid!");
                    return;
                }

                int serverTime = 0;
                if (!int.TryParse(tab.Value[0][2], out serverTime) || serverTime <= 0)
                {
                    Debug.LogWarning("ServerTime is not valid!");
                    return;
                }

                // Unparsable numeric columns fall back to 0. The mode columns fall back to 1.
                int myCostMode = 0;
                if (!int.TryParse(tab.Value[0][4 + my], out myCostMode))
                    myCostMode = 0;

                int myEndTime = 0;
                if (!int.TryParse(tab.Value[0][5 + my], out myEndTime))
                    myEndTime = 0;

                uint myPP = 0;
                if (!uint.TryParse(tab.Value[0][6 + my], out myPP))
                    myPP = 0;

                uint myPD = 0;
                if (!uint.TryParse(tab.Value[0][7 + my], out myPD))
                    myPD = 0;

                int myNI = 0;
                if (!int.TryParse(tab.Value[0][8 + my], out myNI))
                    myNI = 0;

                int myGD = 0;
                if (!int.TryParse(tab.Value[0][9 + my], out myGD))
                    myGD = 0;

                int myWeaponId = 0;
                if (!int.TryParse(tab.Value[0][10 + my], out myWeaponId))
                    myWeaponId = 0;

                int myWeaponLevel = 0;
                if (!int.TryParse(tab.Value[0][11 + my], out myWeaponLevel))
                    myWeaponLevel = 0;

                int myTitleId = 0;
                if (!int.TryParse(tab.Value[0][12 + my], out myTitleId))
                    myTitleId = 0;

                int myCups = 0;
                if (!int.TryParse(tab.Value[0][13 + my], out myCups))
                    myCups = 0;

                int MyMode = 1;
                if (!int.TryParse(tab.Value[0][14 + my], out MyMode))
                    MyMode = 1;

                string myNickName = tab.Value[0][15 + my];

                int enemyCostMode = 0;
                if (!int.TryParse(tab.Value[0][4 + co], out enemyCostMode))
                    enemyCostMode = 0;

                int enemyEndTime = 0;
                if (!int.TryParse(tab.Value[0][5 + co], out enemyEndTime))
                    enemyEndTime = 0;

                uint enemyPP = 0;
                if (!uint.TryParse(tab.Value[0][6 + co], out enemyPP))
                    enemyPP = 0;

                uint enemyPD = 0;
                if (!uint.TryParse(tab.Value[0][7 + co], out enemyPD))
                    enemyPD = 0;

                int enemyNI = 0;
                if (!int.TryParse(tab.Value[0][8 + co], out enemyNI))
                    enemyNI = 0;

                int enemyGD = 0;
                if (!int.TryParse(tab.Value[0][9 + co], out enemyGD))
                    enemyGD = 0;

                int enemyWeaponId = 0;
                if (!int.TryParse(tab.Value[0][10 + co], out enemyWeaponId))
                    enemyWeaponId = 0;

                int enemyWeaponLevel = 0;
                if (!int.TryParse(tab.Value[0][11 + co], out enemyWeaponLevel))
                    enemyWeaponLevel = 0;

                int enemyTitleId = 0;
                if (!int.TryParse(tab.Value[0][12 + co], out enemyTitleId))
                    enemyTitleId = 0;

                int enemyCups = 0;
                if (!int.TryParse(tab.Value[0][13 + co], out enemyCups))
                    enemyCups = 0;

                int enemyMode = 1;
                if (!int.TryParse(tab.Value[0][14 + co], out enemyMode))
                    enemyMode = 1;

                int enemyDomainMode = 1;
                // Column 29 is read only when the reply has more than 29 fields; the value is
                // parsed here but never used afterwards.
                if (tab.FieldCount <= 29 || !int.TryParse(tab.Value[0][29], out enemyDomainMode))
                    enemyDomainMode = 1;

                string EnemyName = tab.Value[0][15 + co];

                // Keep polling only while the opponent's end-time column is not positive and the
                // match window is still open. Once serverTime reaches expireTime the result is
                // settled with whatever has been reported so far.
                if (enemyEndTime <= 0 && serverTime < expireTime)
                {
                    Debug.LogWarning("your enemy not finish");
                    LaterInvokeNinjaWarEndAgain();
                    return;
                }
                // Expiry is strictly greater-than. With serverTime equal to expireTime and no
                // enemy end time, polling stops, yet isExpire stays false.
                if (serverTime > expireTime)
                {
                    isExpire = true;
                }
                else
                {
                    isExpire = false;
                }
                // A non-positive myEndTime means this player reported nothing, so their score and
                // distance count as zero and any reported enemy score wins.
                if (myEndTime <= 0)
                {
                    myPP = 0;
                    myPD = 0;
                }
                else if (myEndTime > expireTime)
                {
                    if (myPP > enemyPP)
                    {
                        enemyPP = 2 * myPP - enemyPP;
                    }
                    else if (myPP == enemyPP && myPP > 0)
                    {
                        enemyPP = enemyPP + (uint)(myEndTime - expireTime);
                    }
                }
                else if (myPP == enemyPP)
                {
                    enemyPP = enemyPP + (uint)(expireTime - enemyEndTime);
                }

                // The player wins only with a strictly higher score after the adjustments above,
                // and the opponent's result is always the complement.
                MyData.Result = (myPP > enemyPP) ? 1u : 0u;
                CoData.Result = 1u - MyData.Result;
                // If the player's block is the second one (my is 13), the player's role id is
                // rid2.
                MyData.roleId = my != 0 ? rid2 : rid1;
                MyData.pvpMode = (uint)PublicHolder.Instance.GlobalData.playGameMode;
                // A cost mode of 2 is kept as 2, and every other value becomes 1.
                MyData.costMode = myCostMode != 2 ? 1u : 2u;
                MyData.score = (int)myPP;
                MyData.pvpDistance = myPD;
                MyData.ninjaIndex = (uint)myNI;
                MyData.godDresses = (uint)myGD;
                MyData.pvpMode = (uint)MyMode;
                MyData.title = (uint)myTitleId;

                CoData.roleId = co != 0 ? rid2 : rid1;
                CoData.pvpMode = (uint)PublicHolder.Instance.GlobalData.playGameMode;
                CoData.costMode = enemyCostMode != 2 ? 1u : 2u;
                CoData.score = (int)enemyPP;
                CoData.pvpDistance = enemyPD;
                CoData.ninjaIndex = (uint)enemyNI;
                CoData.godDresses = (uint)enemyGD;
                CoData.pvpMode = (uint)MyMode;
                CoData.title = (uint)enemyTitleId;

                CoNickName = Encoding.UTF8.GetBytes(EnemyName);

                coID = CoData.roleId;

                // The local outcome is provisional; settlement with the server follows.
                TryMakeBillOfPvp();
            }
            else
            {
                // A reply too short for a match record updates the domain state from columns 2 and
                // 3 when at least four are present. It then shows a message and leaves the screen.
                if (tab.FieldCount >= 4)
                {
                    PublicHolder.Instance.GlobalData.DoSystem.ResetDomainState(tab.Value[0][2], tab.Value[0][3]);

                    CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[10], 2f);
                }
                ClickAcceptBtn();
                return;
            }
        }
        else
        {
            // A failed or empty reply is retried after WaitTime.
            LaterInvokeNinjaWarEndAgain();
        }
    }

    /// <summary>
    /// Uses the same heartbeat gate as NinjaWarEnd. Here a wait circle is shown while the
    /// connection recovers.
    /// </summary>
    void TryMakeBillOfPvp()
    {
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnTryMakeBillOfPvp;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnTryMakeBillOfPvp;
            PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            OnTryMakeBillOfPvp(true);
        }
    }

    void OnTryMakeBillOfPvp(bool isSuccess)
    {
        // Hides the reconnect wait circle; a new one is shown just before the settlement request
        // is sent.
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnTryMakeBillOfPvp;

        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_MakeBillOfPvp_Event -=
                new CSNetWorkCallBack.CallbackDelegate(OnMakeBillOfPvp);
            PublicHolder.Instance.NetworkCallback.Callback_MakeBillOfPvp_Event +=
                new CSNetWorkCallBack.CallbackDelegate(OnMakeBillOfPvp);

            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.MakeBillOfPvp(
                PublicHolder.Instance.GlobalData.myId,
                PublicHolder.Instance.GlobalData.PvpMathchId,
                true
            );
        }
        else
        {
            // A failed reconnect restarts from NinjaWarEnd, so the match record is fetched and
            // evaluated again before settling.
            LaterInvokeNinjaWarEndAgain();
        }
    }

    void OnMakeBillOfPvp(bool isSuccess, Table tab)
    {
        // Single-shot handler: it hides the wait circle and unsubscribes before reading the reply.
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_MakeBillOfPvp_Event -=
            new CSNetWorkCallBack.CallbackDelegate(OnMakeBillOfPvp);

        if (isSuccess && tab != null && tab.Value != null && tab.Value.Count > 0)
        {
            if (tab.FieldCount >= 10)
            {
                int res = 0;
                // Column 0 holds the server's outcome code. Case 0 is treated as a loss and case 1
                // as a win; any other value is only logged.
                if (!int.TryParse(tab.Value[0][0], out res))
                {
                    Debug.LogWarning("res is not a number?");
                    return;
                }
                PublicHolder.Instance.GlobalData.isNeedReadSystemActivity = true;
                // In an expired match, bank, fish and cup values from columns 2, 4, 6 and 8 are
                // applied only for codes 0 and 1. The overtime object is then shown instead of the
                // result screen, whatever the code.
                if (isExpire)
                {
                    if (res == 0 || res == 1)
                    {
                        PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][2], tab.Value[0][4], true);

                        //返回鱼数量
                        PublicHolder.Instance.GlobalData.Bank.ResetFish(tab.Value[0][6]);

                        //جام 
                        PublicHolder.Instance.GlobalData.Bank.ResetCup(tab.Value[0][8]);
                    }
                    Instantiate(ObjOvertime);
                    Destroy(gameObject);
                    return;
                }
                switch (res)
                {
                    // The server's loss overrides a local win. The opponent's shown score becomes
                    // the player's score plus 1000 to 9999, since Random.Range excludes its upper
                    // integer bound, so it always exceeds the player's.
                    case 0:
                        //增加PVP次数
                        PublicHolder.Instance.GlobalData.PvPCount += 1;
                        
                        if (MyData.Result != 0)
                        {
                            MyData.Result = 0;
                            CoData.Result = 1;
                            CoData.score = MyData.score + Random.Range(1000, 10000);
                        }

                        // Points come from column 5 and cups from column 7. Unparsable values
                        // count as 0, and the loss carries no reward.
                        uint points = 0;
                        int cups = 0;

                        if (!uint.TryParse(tab.Value[0][5], out points))
                            points = 0;

                        if (!int.TryParse(tab.Value[0][7], out cups))
                            cups = 0;

                        MyData.reward = 0;
                        MyData.pvpScore = points;
                        MyData.cupCount = cups;

                        PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][2], tab.Value[0][4], true);

                        //返回鱼数量
                        PublicHolder.Instance.GlobalData.Bank.ResetFish(tab.Value[0][6]);

                        //جام
                        PublicHolder.Instance.GlobalData.Bank.ResetCup(tab.Value[0][8]);

                        if (TheNinjaWarResult != null)
                        {
                            Destroy(TheNinjaWarResult);
                        }

                        TheNinjaWarResult = (GameObject)Instantiate(ObjNinjaWarResult);

                        TheNinjaWarResult.GetComponent<NinjaWarResult>().LoseResult(MyData, CoData, CoNickName);
                        break;
                    case 1:
                        PublicHolder.Instance.GlobalData.PvPCount += 1;

                        // The server's win overrides a local loss: the opponent's score and
                        // distance are zeroed on the result screen.
                        if (MyData.Result != 1)
                        {
                            MyData.Result = 1;
                            CoData.Result = 0;
                            CoData.score = 0;
                            CoData.pvpDistance = 0;
                        }
                        
                        uint coins = 0, powers = 0;
                        uint pointsWin1 = 0;
                        int cupsWin = 0;

                        if (!uint.TryParse(tab.Value[0][1], out coins))
                            coins = 0;

                        if (!uint.TryParse(tab.Value[0][3], out powers))
                            powers = 0;

                        //جام
                        if (!uint.TryParse(tab.Value[0][5], out pointsWin1))
                            pointsWin1 = 0;

                        if (!int.TryParse(tab.Value[0][7], out cupsWin))
                            cupsWin = 0;

                        // Coins take priority over powers as the shown reward; coins 0 and powers
                        // 5 give a reward of 5.
                        MyData.reward = coins > 0 ? coins : powers;
                        MyData.pvpScore = pointsWin1;
                        MyData.cupCount = cupsWin;


                        PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][2], tab.Value[0][4], true);

                        //返回鱼数量
                        PublicHolder.Instance.GlobalData.Bank.ResetFish(tab.Value[0][6]);

                        //جام
                        PublicHolder.Instance.GlobalData.Bank.ResetCup(tab.Value[0][8]);

                        if (TheNinjaWarResult != null)
                        {
                            Destroy(TheNinjaWarResult);
                        }

                        TheNinjaWarResult = (GameObject)Instantiate(ObjNinjaWarResult);

                        TheNinjaWarResult.GetComponent<NinjaWarResult>().WinResult(MyData, CoData, CoNickName);

                        // Columns 10 and 11 are read only when the reply carries them; a
                        // non-numeric value still throws before Destroy runs.
                        if (NinWarDataManager.Instance.jadeIn && tab.FieldCount >= 12)
                        {
                            NinWarDataManager.Instance.winData.win = true;
                            NinWarDataManager.Instance.winData.rewardItem = tab.Value[0][10];
                            NinWarDataManager.Instance.winData.rewardItemNum = tab.Value[0][11];

                            // Coin, Jade and Fish rewards are not added to Treasure here; every
                            // other kind is added with the count from column 11.
                            TreasureName reward = (TreasureName)int.Parse(tab.Value[0][10]);

                            switch(reward)
                            {
                                case TreasureName.Coin:
                                case TreasureName.Jade:
                                case TreasureName.Fish:
                                {
                                    break;
                                }
                                default:
                                {
                                    PublicHolder.Instance.GlobalData.Treasure.AddTreasure(
                                        (TreasureName)int.Parse(tab.Value[0][10]),
                                        int.Parse(tab.Value[0][11]));
                                    break;
                                }
                            }
                        }
                        break;
                    // For an unknown code, no bank values are applied and no result screen is
                    // made, but the object is still destroyed below.
                    default:
                        Debug.LogWarning("unexpected make bill of pvp error:" + res);
                        break;
                }

                Destroy(gameObject);
            }
            else
            {
                // Same short-reply handling as in OnGetOnePvpWaitingInfo: it updates the domain
                // state, shows a message and leaves the screen.
                if (tab.FieldCount >= 4)
                {
                    PublicHolder.Instance.GlobalData.DoSystem.ResetDomainState(tab.Value[0][2], tab.Value[0][3]);

                    CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinjaWarsInterface[10], 2f);
                }
                ClickAcceptBtn();
            }
        }
        else
        {
            // A failed settlement reply is only logged; nothing is retried and the object stays in
            // place.
            Debug.LogWarning("fail to get result");
        }
    }
}
