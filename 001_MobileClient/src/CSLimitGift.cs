/*
 * Shows a panel of timed gift packs attached to the main camera, with one tab per valid gift, and
 * lets the player buy the selected pack with jade or with cash through the publishing channel.
 * ShowTimeGift decides which tabs appear and selects the first valid one. ShowGiftHeadButton,
 * InitUI, InitUidata and the button helpers then fill the panel from the GiftData held in gfd.
 * Each purchase first checks the connection with HeartBeat, reconnecting and waiting on
 * NetStatusChangedEvent if needed. It then sends a server request whose callback parses a result
 * table. Cash payments continue in a native pay callback, whose result is stored and handled later
 * in Update through a flag; GiftData and CSTimerLimitGift_Data hold the gifts themselves, indexed
 * by tab position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TITLE_KIND = TitleName;
public class CSLimitGift : MonoBehaviour {
    /// <summary>
    /// Item picture slots; InitUidata uses the first four, one per gift item, at the same index as
    /// ItemNum.
    /// </summary>
    public CSReuseablePicture[] ItemAnima;
    public SpriteText[] ItemNum;
    public SpriteText BuyTimes;
    /// <summary>
    /// Countdown text, refreshed every frame by SetDispearRemTime as hours:minutes:seconds.
    /// </summary>
    public SpriteText DispearRemTime;
    /// <summary>
    /// Gift currently shown, set by InitUI from the selected tab index and read by the countdown,
    /// the buy buttons and both purchase paths; null when the selected tab has no gift data.
    /// </summary>
    public GiftData gfd;
    public SpriteText SMBuy;
    public SpriteText Jadebuy;
    public SpriteText NewJadebuy;

    /// <summary>
    /// Player messages by index: 0 and 1 for jade result codes -1 and -2, 2 and 3 for cash codes -1
    /// and -2, 4 for other cash failures and unparsable order ids, 5 for an expired gift; it must
    /// hold at least six entries.
    /// </summary>
    public string[] StrWordsInLimitGift = new string[]{};
    /// <summary>
    /// Indexed by tab: ShowGiftHeadButton scales the selected entry here to one and the others to
    /// zero, and does the opposite for BtnGiftDispear, so both arrays need matching lengths.
    /// </summary>
    public Transform[] BtnGiftEnables;
    public Transform[] BtnGiftDispear;
    /// <summary>
    /// Tab buttons indexed like LIMIT_GIFT_BUTTON_TIMER; only tabs holding a valid gift are
    /// activated and laid out left to right.
    /// </summary>
    public Transform[] TrAllGiftUnitBtns;
    public GameObject MainFrame;
    public GameObject JadeBuyBtn;
    public GameObject SMSBuyBtn;
    public int BtnTabindex; //当前显示的礼包类型
    private Dictionary<int, int> DicReward = new Dictionary<int, int>();
    /// <summary>
    /// Also recoloured when the selection changes, and the MARK_GIFT entry's text is rebuilt from
    /// the player's current title.
    /// </summary>
    public SpriteText[] STDescribe; //0 活动礼包 1 限时礼包 2 徽章礼包
    /// <summary>
    /// Local position under the main camera, applied in Start after reparenting.
    /// </summary>
    public Vector3 vPosOnCamera;
    public SpriteText STTimeOver;
    public GameObject ObjReward;
    public SpriteText STSMSPay;
    public SpriteText STCashAmount;
    /// <summary>
    /// Set when the cash request returns code 0 and cleared when the deferred pay result is
    /// handled; while it is true, an expired countdown does not rebuild the panel.
    /// </summary>
    private bool isPayingProgress = false;
    /// <summary>
    /// Confirmation dialog shown before a cash purchase and hidden on confirm or cancel.
    /// </summary>
    public Transform TrConfirmToBuy;
    public GameObject ObjChangeToYixin;

    /// <summary>
    /// Hand-off from HanlePayCallback to Update: the pay status and description are stored in the
    /// next two fields, and this flag tells the next Update to process them.
    /// </summary>
    private bool isHandlePayCallBack = false;
    private CCChannelPayStatus PayStatus;
    private string PayDescription;

    // Use this for initialization
    void Start () {
        // Parents the panel to the main camera so that vPosOnCamera is read in camera-local space.
        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = vPosOnCamera;

		// May destroy this panel right away if no gift is currently valid.
		ShowTimeGift();
	}
	
    //判断显示哪个礼包, 至少能显示一个
    void ShowTimeGift()
    {
        //先看现在有哪几个礼包开放
        List<int> isShownIdxs = new List<int>();
        // Scans indexes 0 through PRESTIGE_GIFT inclusive and keeps those whose gift exists, has
        // not reached its end time and has at least one item.
        for (int i=0;i<=(int)LIMIT_GIFT_BUTTON_TIMER.PRESTIGE_GIFT;++i)
        {
            GiftData gdata = PublicHolder.Instance.GlobalData.AllTimerGift.GetGiftDataByIndex(i);
            if (gdata != null)
            {
                if (gdata.IsValidGift())
                {
                    isShownIdxs.Add(i);
                }
            }
        }

        // With at least one valid gift, the tabs are laid out and the lowest valid index is
        // selected, so re-running this after an expiry or a purchase resets the selection to the
        // first remaining gift.
        if (isShownIdxs.Count > 0)
        {
            //显示所有可用的按钮界面
            int nCount = 0;
            for (int i = 0; i < TrAllGiftUnitBtns.Length; ++i)
            {
                if (isShownIdxs.Contains(i))
                {
                    TrAllGiftUnitBtns[i].gameObject.SetActive(true);
                    // Visible buttons are packed from x = -73 in steps of 62.2, so the third
                    // visible button lands at -73 + 2 × 62.2 = 51.4 whatever its index; y and z
                    // are kept.
                    TrAllGiftUnitBtns[i].localPosition = new Vector3(-73f + nCount * 62.2f, TrAllGiftUnitBtns[i].localPosition.y, TrAllGiftUnitBtns[i].localPosition.z);
                    if ((int)LIMIT_GIFT_BUTTON_TIMER.MARK_GIFT == i)
                    {
                        // The badge tab label is the player's current title name followed by a
                        // fixed suffix.
                        STDescribe[(int)LIMIT_GIFT_BUTTON_TIMER.MARK_GIFT].Text = PublicHolder.Instance.GlobalData.Title.GetTitleNameByTitle((TITLE_KIND)PublicHolder.Instance.GlobalData.Title.Title) + "超值礼包";
                    }
                    nCount += 1;
                }
                else
                {
                    TrAllGiftUnitBtns[i].gameObject.SetActive(false);
                }
            }
    
            //按钮界面确定了,调用显示哪一个活动礼包吧
            ShowGiftHeadButton(isShownIdxs[0]);
            return;
        }

        // With no valid gift left, both the launcher button kept on CSNinja and this panel are
        // destroyed.
        if (CSNinja.singleNinja.theObjLimitBtn != null)
        {
            GameObject.Destroy(CSNinja.singleNinja.theObjLimitBtn);
        }
        GameObject.Destroy(gameObject);
        PublicHolder.Instance.GlobalData.Logger(" there is not time gift anymore and will destroy game object immediately ");
    }

	private void ShowGiftHeadButton(int idx)
	{
        PublicHolder.Instance.GlobalData.Logger(" show gift head button with idx " + idx);
		for(int i = 0; i< BtnGiftEnables.Length; ++i ){
			// Tabs are hidden by scaling to zero rather than by deactivation; the selected label
			// turns black and the others turn grey at 0.72.
			BtnGiftEnables[i].localScale = Vector3.one * (i == idx ? 1 : 0 );
			BtnGiftDispear[i].localScale = Vector3.one * (i == idx ? 0 : 1 );
			if(i == idx)
				STDescribe[i].Scolor = Color.black;
			else
				STDescribe[i].Scolor = new Color(0.72f, 0.72f, 0.72f, 1f);
		}
		
		InitUI(idx);
		// BtnTabindex is the value both purchase requests send as the package type byte.
		BtnTabindex = idx;
	}
	
	void Update ()
    {
        // Runs every frame, so an expired gift leads to ShowTimeGift from here.
        SetDispearRemTime();

        if (isHandlePayCallBack)
        {
            // The flag is cleared before handling, so each stored pay result is processed once.
            isHandlePayCallBack = false;
            LadeHanlePayCallback(PayStatus, PayDescription);
        }
	}

    public void SetDispearRemTime()
    {
        if (null == gfd)
            return;
        // Only Hours, Minutes and Seconds are shown, so a remaining 1 day 2 h 3 min 4 s displays
        // as 02:03:04.
        TimeSpan ts = gfd.EndDateTime - DateTime.Now;
        if (ts.TotalSeconds > 0)
        {
            //显示时间
            DispearRemTime.Text = ts.Hours.ToString().PadLeft(2, '0') + ":" + ts.Minutes.ToString().PadLeft(2, '0') + ":" + ts.Seconds.ToString().PadLeft(2, '0');
        }
        else
        {
            //正在付钱,等完毕后才可以显示下一个倒计时
            if (false == isPayingProgress)
            {
                // Rebuilding selects another valid gift or, if none is left, destroys the panel.
                ShowTimeGift();
            }
        }
    }

	/// <summary>
	/// Fills the prices and item slots from the gift; the buy area is shown only while the gift has
	/// time left and at least one item.
	/// </summary>
	private void InitUidata(GiftData _cp)
	{
		if(null == _cp)
			return;

		Jadebuy.Text = "原价:" + _cp.oldvalue + "勾玉";
		BuyTimes.Text = "1";
        NewJadebuy.Text = _cp.jade.ToString();

        TimeSpan ts = _cp.EndDateTime - DateTime.Now;

        // All four slots are hidden first, so slots past the item count, or with a zero id or
        // count, stay hidden.
        for (int i = 0; i < 4; ++i)
        {
            ItemAnima[i].gameObject.SetActive(false);
            ItemNum[i].gameObject.SetActive(false);
        }
        if (ts.TotalSeconds > 0 && _cp.giftitem_list.Count > 0)
        {
            int num = _cp.giftitem_list.Count;
            // At most four items are shown, matching the four slots.
            if (num > 4) num = 4;
            for( int i = 0; i < num; ++i ){
                if (_cp.giftitem_list[i].itemid > 0 && _cp.giftitem_list[i].itemcount > 0)
                {
                    ItemAnima[i].DoAnim(_cp.giftitem_list[i].itemid);
                    ItemNum[i].Text = "×" + _cp.giftitem_list[i].itemcount;
                    ItemAnima[i].gameObject.SetActive(true);
                    ItemNum[i].gameObject.SetActive(true);
                }
            }

            InitMainBuyBtn(true);
        }
        else
        {
            InitMainBuyBtn(false);
        }
	}

    /// <summary>
    /// With act false, the main frame and both buy buttons are hidden and the time-over text shows;
    /// with true, the frame shows and ShowBtnState decides the buttons.
    /// </summary>
    void InitMainBuyBtn(bool act = true)
    {
        MainFrame.SetActive(act);
        //时间界面下,倒计时的初始显示
        STTimeOver.gameObject.SetActive(!act);
        if (act)
        {
            ShowBtnState();
        }
        else
        {
            ShowBtnPosWithActive(false, false);
        }

    }

    void ShowBtnState()
    {
        // 短信购买
        if (null != gfd)
        {
            // The jade button appears only for a positive jade price.
            if (gfd.jade > 0)
            {
                JadeBuyBtn.SetActive(true);
            }
            else
            {
                JadeBuyBtn.SetActive(false);
            }

            // A cashPayType of 0 hides the cash button.
            if (0 == gfd.cashPayType)
            {
                SMSBuyBtn.SetActive(false);
            }
            else
            {
                SMSBuyBtn.SetActive(true);

                // The SMS note is visible only for cashPayType 2, and only when the channel allows
                // SMS payment. The cash amount sits at y 6 while the note is visible and at y 0
                // otherwise.
                STSMSPay.gameObject.SetActive((2 == gfd.cashPayType));

                // 显示钱数
                STCashAmount.Text = "￥" + gfd.cash.ToString();
                if (false == PublishChannelHandler.Singleton.isShowPayBySMSButton)
                {
                    STSMSPay.gameObject.SetActive(false);
                    STCashAmount.transform.localPosition = new Vector3(STCashAmount.transform.localPosition.x, 0, STCashAmount.transform.localPosition.z);
                }
                else
                {
                    STCashAmount.transform.localPosition = new Vector3(STCashAmount.transform.localPosition.x, (2 == gfd.cashPayType) ? 6 : 0, STCashAmount.transform.localPosition.z);
                }
            }
            // Passes the resulting active states on to re-centre the buttons.
            ShowBtnPosWithActive(JadeBuyBtn.activeSelf, SMSBuyBtn.activeSelf);
        }
        else
        {
            ShowBtnPosWithActive(false, false);
        }
    }


    /// <summary>
    /// Both visible puts jade at x -60 and cash at x 60. One visible centres both at 0, the hidden
    /// one included. With neither visible, the positions are left untouched.
    /// </summary>
    void ShowBtnPosWithActive(bool _isJadeBtn, bool _isSMSBuyBtn)
    {
        JadeBuyBtn.gameObject.SetActive(_isJadeBtn);
        SMSBuyBtn.gameObject.SetActive(_isSMSBuyBtn);
        //计算位置 两个都显示
        if (_isJadeBtn && _isSMSBuyBtn)
        {
            JadeBuyBtn.transform.localPosition = new Vector3(-60, JadeBuyBtn.transform.localPosition.y, JadeBuyBtn.transform.localPosition.z);
            SMSBuyBtn.transform.localPosition = new Vector3(60, SMSBuyBtn.transform.localPosition.y, SMSBuyBtn.transform.localPosition.z);
        }
        else if (_isJadeBtn || _isSMSBuyBtn)
        {
            JadeBuyBtn.transform.localPosition = new Vector3(0, JadeBuyBtn.transform.localPosition.y, JadeBuyBtn.transform.localPosition.z);
            SMSBuyBtn.transform.localPosition = new Vector3(0, SMSBuyBtn.transform.localPosition.y, SMSBuyBtn.transform.localPosition.z);
        }
    }


	private void InitUI(int gifttype)
	{
		// Reads the gift for the tab index; an index with no gift leaves gfd null.
		gfd = PublicHolder.Instance.GlobalData.AllTimerGift.GetGiftDataByIndex(gifttype);

		// Hides the buy area before loading, so a missing gift leaves it hidden.
		InitMainBuyBtn(false);
		if(null == gfd)
			return;

		InitUidata(gfd);
	}
	
	private void ClickCloseActivityCode()
	{
		// Destroying the panel triggers OnDestroy, which removes the network and pay handlers.
		GameObject.Destroy(this.gameObject);
	}
	
	//点击购买
	private void ClickTimerGiftBtnJadeBuy( )
    {
        // Stops without a message when no gift is selected or its endvalid is not positive. An
        // expired gift shows message 5 and rebuilds the tabs.
        if (null == gfd || gfd.endvalid <= 0)
        {
            Debug.Log("ClickTimerGiftBtnJadeBuy the gift timeout ,don't buy thanks");
            return;
        }

        if (false == gfd.IsValidGift())
        {
            CSReceiveRewardDialog.Instance.ShowReceivedWord(StrWordsInLimitGift[5], 2.0f);
            ShowTimeGift();
            return;
        }

        // When HeartBeat fails, the handler is subscribed, a wait circle is shown and
        // EnableServer(false) is called, and the purchase continues when NetStatusChangedEvent
        // fires. Removing the handler before adding it keeps a single subscription across repeated
        // clicks.
        if (false == PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= new ClientProvider.ClientAssistant.OnConnectStatusChanged(OnClickTimerGiftJade);
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += new ClientProvider.ClientAssistant.OnConnectStatusChanged(OnClickTimerGiftJade);
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            OnClickTimerGiftJade(true);
        }
    }

    void OnClickTimerGiftJade(bool isSuccess)
    {
        // Unsubscribes first so this runs once per connection attempt; a failed connection only
        // hides the wait circle.
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= new ClientProvider.ClientAssistant.OnConnectStatusChanged(OnClickTimerGiftJade);
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		
		if(isSuccess)
		{
			PublicHolder.Instance.NetworkCallback.Callback_BuyShopPackageByJade_Event -= new CSNetWorkCallBack.CallbackDelegate( OnBuyShopPackageByJade );
			PublicHolder.Instance.NetworkCallback.Callback_BuyShopPackageByJade_Event += new CSNetWorkCallBack.CallbackDelegate( OnBuyShopPackageByJade );
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            byte nDis = 2;
			// Sends the player id, the selected tab index and a fixed 2; the reply arrives in
			// OnBuyShopPackageByJade.
			PublicHolder.Instance.GlobalData.client.BuyShopPackageByJade(PublicHolder.Instance.GlobalData.myId,(byte)BtnTabindex, nDis, true);
		}
    }

	private void OnBuyShopPackageByJade( bool isSuccess , DataFormat.Table tab )
	{
		PublicHolder.Instance.NetworkCallback.Callback_BuyShopPackageByJade_Event -= new CSNetWorkCallBack.CallbackDelegate( OnBuyShopPackageByJade );
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		
		// Row 0 carries the result: column 0 is the return code, columns 1 and 2 go to Bank.Reset,
		// and groups of three columns follow from column 3.
		if(isSuccess && null != tab && null != tab.Value && tab.Value.Count > 0)
		{
            DicReward.Clear();
			string receiveWords = string.Empty;
            int nRetCode = -1;
            if(false == int.TryParse(tab.Value[0][0], out nRetCode))
            {
                nRetCode = -1;
            }
			switch(nRetCode)
			{
			case 0:
                PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][2], tab.Value[0][1], true);
                //构建更新实体
                int retTypeInner = 0, nRetValueInner = 0;
                bool isNeedReward = false;
                // Each group is a type, a value and a third column; a group is skipped when the
                // type or value does not parse or the value column is missing. With FieldCount 8,
                // groups start at 3 and 6, and the second enters DicReward but skips
                // Treasure.Reset because there is no column 8.
                for(int i = 3; i < tab.FieldCount; i += 3)
                {
                    if(false == int.TryParse(tab.Value[0][i], out retTypeInner))
                    {
                        continue;
                    }
                    if(tab.FieldCount > i + 1)
                    {
                        if(false == int.TryParse(tab.Value[0][i + 1], out nRetValueInner))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }

                    // Only pairs with a non-zero type and value are recorded; Dictionary.Add
                    // throws if the same type appears twice in one response.
                    if(0 != retTypeInner && 0 != nRetValueInner)
                    {
                        DicReward.Add(retTypeInner, nRetValueInner);
                    }

                    // Types other than 1 and 2 also update Treasure from the type and the third
                    // column.
                    if(2 != retTypeInner && 1 != retTypeInner && tab.FieldCount > i + 2)
                    {
                        PublicHolder.Instance.GlobalData.Treasure.Reset(tab.Value[0][i], tab.Value[0][i + 2]);
                    }


                    // A type 3 entry sends the result display through showFame, which fetches fame
                    // and title before showing the reward.
                    if(3 == retTypeInner)
                    {
                        isNeedReward = true;
                    }
                }

                if(DicReward.Count > 0) {
                    if(false == isNeedReward)
                    {
                        ///物品 奖励展示
                        GameObject goRwd = (GameObject)GameObject.Instantiate(ObjReward);
                        goRwd.GetComponent<CSRewardDialog>().ShowReward(DicReward, string.Empty, string.Empty, string.Empty);
                    }
                    else
                    {
                        ////马上显示斩魄套装获得界面
                        showFame();
                        // Leaves case 0 before the end time is reset; OnShowFame resets it and
                        // rebuilds the tabs after its own reply.
                        break;
                    }
                }
				// Marks the bought gift as ended so that ShowTimeGift drops its tab.
				gfd.EndDateTime = DateTime.Now;
                ShowTimeGift();
			break;
			// Codes -1 and -2 map to messages 0 and 1; any other unlisted code shows nothing.
			case -1:
				receiveWords = StrWordsInLimitGift[0];
			break;
			case -2:
				receiveWords = StrWordsInLimitGift[1];
			break;
			}
			if(false == string.IsNullOrEmpty(receiveWords))
			{
				CSReceiveRewardDialog.Instance.ShowReceivedWord(receiveWords, 2.0f);
			}
		}
	}

    /// <summary>
    /// Confirm button of the cash dialog; it runs the same checks as the jade path and then
    /// continues in OnClickTimerGiftMSMBuy.
    /// </summary>
    private void ClickConfirmBuyShopPackage()
    {
		if(null == gfd || gfd.endvalid <= 0){
			Debug.Log("ClickTimerGiftMSMBuy the gift timeout ,don't buy thanks");
			return;
		}

		if(false == gfd.IsValidGift()){
			CSReceiveRewardDialog.Instance.ShowReceivedWord(StrWordsInLimitGift[5],2.0f);
            ShowTimeGift();
			return;
		}

        if (false == PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= new ClientProvider.ClientAssistant.OnConnectStatusChanged(OnClickTimerGiftMSMBuy);
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += new ClientProvider.ClientAssistant.OnConnectStatusChanged(OnClickTimerGiftMSMBuy);
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            OnClickTimerGiftMSMBuy(true);
        }
    }
	
	//点击购买
	private void ClickTimerGiftMSMBuy()
    {
        ///显示对话框
        TrConfirmToBuy.gameObject.SetActive(true);
	}

	void OnClickTimerGiftMSMBuy(bool isSuccess)
	{
		//取消对话框	
        TrConfirmToBuy.gameObject.SetActive(false);
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= new ClientProvider.ClientAssistant.OnConnectStatusChanged(OnClickTimerGiftMSMBuy);
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		// When IsNeedToChangeYixin reports true, the ObjChangeToYixin prompt is spawned instead
		// and nothing is bought.
		if(PublicHolder.Instance.GlobalData.IsNeedToChangeYixin())
		{
			GameObject.Instantiate(ObjChangeToYixin);
			return;
		}

		//开始购买
		if(isSuccess)
		{
			PublicHolder.Instance.NetworkCallback.Callback_BuyShopPackageByCash_Event -= new CSNetWorkCallBack.CallbackDelegate( OnBuyShopPackageByCash );
			PublicHolder.Instance.NetworkCallback.Callback_BuyShopPackageByCash_Event += new CSNetWorkCallBack.CallbackDelegate( OnBuyShopPackageByCash );
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            byte nDis = 2;
            // The reply arrives in OnBuyShopPackageByCash.
            PublicHolder.Instance.GlobalData.client.BuyShopPackageByCash(PublicHolder.Instance.GlobalData.myId, (byte)BtnTabindex, nDis, true);
		}	

	}

	private void OnBuyShopPackageByCash(bool isSuccess , DataFormat.Table tab )
	{
        PublicHolder.Instance.NetworkCallback.Callback_BuyShopPackageByCash_Event -= new CSNetWorkCallBack.CallbackDelegate( OnBuyShopPackageByCash );
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		string receiveWords = string.Empty;
		if(isSuccess)
		{
            int nRetCode = 0;
            // Row 0 holds the return code in column 0, the order id in column 1 and the channel
            // pay key in column 2; an unparsable code becomes -3 and falls to the default message.
            if(false == int.TryParse(tab.Value[0][0], out nRetCode)) {
                nRetCode = -3;
            }

			switch(nRetCode)
			{
			case 0:
                
                //建立交易单
                ulong nOrderId = 0;
                // A parsable order id starts native payment, and the outcome comes back through
                // HanlePayCallback.
                if(ulong.TryParse(tab.Value[0][1], out nOrderId))
                {
                    PublishChannelHandler.Singleton.EventPayNativeCallback -= new OnEventPayNativeCallback(HanlePayCallback);
                    PublishChannelHandler.Singleton.EventPayNativeCallback += new OnEventPayNativeCallback(HanlePayCallback);
                    string strPayKey = tab.Value[0][2];
					CSCallBackEvent.singleCallBack.ShowWaitBuy();
                    PublishChannelHandler.Singleton.DoPay(strPayKey, nOrderId);
                }
                else
                {
                    receiveWords = StrWordsInLimitGift[4];
                }

                // Blocks the countdown from rebuilding the panel until LadeHanlePayCallback clears
                // it.
                isPayingProgress = true;
			break;
			case -1:
				receiveWords = StrWordsInLimitGift[2];
			break;
			case -2:
				receiveWords = StrWordsInLimitGift[3];
			break;
			default:
				receiveWords = StrWordsInLimitGift[4];
			break;
			}
			// Any successful reply, including one with an error code, ends the gift's countdown.
			gfd.EndDateTime = DateTime.Now;
		}

		if(false == string.IsNullOrEmpty(receiveWords))
		{
			CSReceiveRewardDialog.Instance.ShowReceivedWord(receiveWords, 2.0f);
		}
	}

    public void HanlePayCallback(CCChannelPayStatus payStatus, string descrp)
    {
        // Only stores the result and raises the flag; it also unsubscribes and sets CSBtnManager's
        // isBtnNotWork to false before Update does the actual handling.
        CSBtnManager.singleBtnManager.isBtnNotWork = false;
        
        PublishChannelHandler.Singleton.EventPayNativeCallback -= new OnEventPayNativeCallback(HanlePayCallback);
        // 处理ios报错问题
        // 当使用的支付平台(yilian) returnDelegate回调在主线程中执行
        this.PayStatus = payStatus;
        this.PayDescription = descrp;
        isHandlePayCallBack = true;
    }

    /// <summary>
    /// Every status except PaySuccess shows the channel's description text; PayWaitingSuccess also
    /// asks CSNinja to sync bank info.
    /// </summary>
    void LadeHanlePayCallback(CCChannelPayStatus payStatus, string descrp)
    {
        isPayingProgress = false;
        print(" pay status is " + descrp);

        CSCallBackEvent.singleCallBack.HideWaitBuy();
        switch (payStatus)
        {
            case CCChannelPayStatus.PayStatus_GenTradeFail:
                {
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(descrp,2.0f);
                }
                break;
            case CCChannelPayStatus.PayStatus_NetworkError:
                {
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(descrp, 2.0f);
                }
                break; 
            case CCChannelPayStatus.PayStatus_PayCancel:
                {
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(descrp, 2.0f);
                }
                break;
            case CCChannelPayStatus.PayStatus_PayFail:
                {
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(descrp, 2.0f);
                }
                break;
            case CCChannelPayStatus.PayStatus_PaySuccess:
                {
                    //支付成功刷新数据
                    PublicHolder.Instance.GlobalData.SyncBankInfoFromServer();
                    PublicHolder.Instance.GlobalData.SyncMaterial();

                    DicReward.Clear();
                    bool isNeedReward = false;
					// Unlike the jade path, the reward list here comes from the gift's own items
					// rather than server data, and an item id of 3 routes to showFame.
					gfd.EndDateTime = DateTime.Now;
                    for (int i = 0; i < gfd.giftitem_list.Count; ++i)
                    {
                        DicReward.Add(gfd.giftitem_list[i].itemid, gfd.giftitem_list[i].itemcount);
                        if (3 == gfd.giftitem_list[i].itemid)
                        {
                            isNeedReward = true;
                        }
                    }

                    if (DicReward.Count > 0)
                    {
                        if (false == isNeedReward)
                        {
                            ///物品 奖励展示
                            GameObject goRwd = (GameObject)GameObject.Instantiate(ObjReward);
                            goRwd.GetComponent<CSRewardDialog>().ShowReward(DicReward, string.Empty, string.Empty, string.Empty);
                        }
                        else
                        {
                            ////马上显示斩魄套装获得界面
                            showFame();
                            // Leaves before ShowTimeGift; OnShowFame rebuilds the tabs once its
                            // reply arrives.
                            break;
                        }
                    }	

                    ShowTimeGift();
                }
                break;
            case CCChannelPayStatus.PayStatus_PayWaitingSuccess:
                {
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(descrp, 2.0f);
                    CSNinja.singleNinja.SyncBankInfo();
                }
                break;
            case CCChannelPayStatus.PayStatus_Unknow:
                {
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(descrp, 2.0f);
                }
                break;
            case CCChannelPayStatus.PayStatus_Unsupport:
                {
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(descrp, 2.0f);
                }
                break;
        }
    }

	/// <summary>
	/// Each tab handler selects its fixed index through ShowGiftHeadButton; a tab with no gift
	/// leaves the buy area hidden.
	/// </summary>
	private void ClickActiveThanGiftBtn()
	{
		ShowGiftHeadButton((int)LIMIT_GIFT_BUTTON_TIMER.ACTIVITY_GIFT);
    }
	
	private void ClickTimeThanGiftBtn()
	{
		ShowGiftHeadButton((int)LIMIT_GIFT_BUTTON_TIMER.TIMER_GIFT);
    }
	
	private void ClickMarkThanGiftBtn()
	{
		ShowGiftHeadButton((int)LIMIT_GIFT_BUTTON_TIMER.MARK_GIFT);
    }
	
	private void ClickPrestigeGiftBtn()
	{
		ShowGiftHeadButton((int)LIMIT_GIFT_BUTTON_TIMER.PRESTIGE_GIFT);
    }
	
	
	private void ClickCancelBuyShopPackage()
	{
		// Closes the cash confirmation dialog without buying.
		TrConfirmToBuy.gameObject.SetActive(false);
    }
		
	
	
	private void showFame()
	{
        // Uses the same reconnect-then-continue pattern as the purchases and then requests fame
        // and title.
        if (false == PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= new ClientProvider.ClientAssistant.OnConnectStatusChanged(onClickShowFame);
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += new ClientProvider.ClientAssistant.OnConnectStatusChanged(onClickShowFame);
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            onClickShowFame(true);
        }
	}

    private void onClickShowFame(bool isSuccess)
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= new ClientProvider.ClientAssistant.OnConnectStatusChanged(onClickShowFame);
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		
		if(isSuccess)
		{
			PublicHolder.Instance.NetworkCallback.Callback_GetFameAndTitle_Event -= new CSNetWorkCallBack.CallbackDelegate( OnShowFame );
			PublicHolder.Instance.NetworkCallback.Callback_GetFameAndTitle_Event += new CSNetWorkCallBack.CallbackDelegate( OnShowFame );
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.client.GetFameAndTitle( PublicHolder.Instance.GlobalData.myId ,true);
		}

    }
	
	private void OnShowFame(bool isSuccess , DataFormat.Table tab )
	{
		// On code 0, shows the DicReward built by the purchase together with columns 1 and 2 of
		// this reply, then ends the gift and rebuilds the tabs; other codes do nothing.
		PublicHolder.Instance.NetworkCallback.Callback_GetFameAndTitle_Event -= new CSNetWorkCallBack.CallbackDelegate( OnShowFame );
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		
		if(isSuccess && null != tab && null != tab.Value && tab.Value.Count > 0)
		{	
            int nRetCode = -1;
            if(false == int.TryParse(tab.Value[0][0], out nRetCode))
            {
                nRetCode = -1;
            }
			switch(nRetCode)
			{
			case 0:
				///物品 奖励展示
				GameObject goRwd = (GameObject)GameObject.Instantiate(ObjReward);
				goRwd.GetComponent<CSRewardDialog>().ShowReward(DicReward, tab.Value[0][1], tab.Value[0][2], string.Empty); 
				gfd.EndDateTime = DateTime.Now;
				ShowTimeGift();
			break;
			}
		}
	}
	
	void OnDestroy()
	{
		// Removes the purchase, connection and pay handlers this panel may still have registered.
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= new ClientProvider.ClientAssistant.OnConnectStatusChanged(OnClickTimerGiftJade);
        PublicHolder.Instance.NetworkCallback.Callback_BuyShopPackageByJade_Event -= new CSNetWorkCallBack.CallbackDelegate(OnBuyShopPackageByJade);
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= new ClientProvider.ClientAssistant.OnConnectStatusChanged(OnClickTimerGiftMSMBuy);
		PublicHolder.Instance.NetworkCallback.Callback_BuyShopPackageByCash_Event -= new CSNetWorkCallBack.CallbackDelegate(OnBuyShopPackageByCash);
		
		PublishChannelHandler.Singleton.EventPayNativeCallback -= new OnEventPayNativeCallback(HanlePayCallback);
	}
}

/// <summary>
/// One item in a gift, as an id and a count; GiftData keeps only entries where both are positive.
/// </summary>
[Serializable]
public class GiftItemData
{
    public int itemid;
    public int itemcount;
    public GiftItemData()
    {
        itemid = 0;
        itemcount = 0;
    }
    public GiftItemData(int id, int count)
    {
        itemid = id;
        itemcount = count;
    }
}


/// <summary>
/// One timed gift; EndDateTime is derived from endvalid seconds when the object is built, so the
/// countdown starts at construction.
/// </summary>
[Serializable]
public class GiftData
{
    public int gifttype;
    public OSTYPE ostype; //物品来源类型
    public int endvalid;
    public int oldvalue;
    public int jade;
    public int cashPayType; //现金购买显示方式 0 不显示 1 显示点击购买 2 显示点击-》拨打电话-》成功后显示购买
    public int cash;
    public DateTime EndDateTime;
    DateTime RefreshTime;

    //4个物品
    public List<GiftItemData> giftitem_list;
    public GiftData(int atype, int btype, int _endvalid, int _oldvalue, int _jade, int _cashPayType, int _cash, int item1, int item1count, int item2, int item2count, int item3, int item3count, int item4, int item4count)
    {
        PublicHolder.Instance.GlobalData.Logger(" end time is " + _endvalid);
        // Example: endvalid 3600 built at 10:00:00 ends at 11:00:00 local time, while zero or a
        // negative value gives a gift that is already invalid.
        EndDateTime = DateTime.Now.AddSeconds(_endvalid);
        gifttype = atype;
        ostype = (OSTYPE)btype;
        endvalid = _endvalid;
        oldvalue = _oldvalue;
        jade = _jade;
        cashPayType = _cashPayType;
        cash = _cash;
        giftitem_list = new List<GiftItemData>();
        // Items with a zero or negative id or count are dropped, so giftitem_list holds zero to
        // four entries in argument order.
        if (item1 > 0 && item1count > 0)
            giftitem_list.Add(new GiftItemData(item1, item1count));
        if (item2 > 0 && item2count > 0)
            giftitem_list.Add(new GiftItemData(item2, item2count));
        if (item3 > 0 && item3count > 0)
            giftitem_list.Add(new GiftItemData(item3, item3count));
        if (item4 > 0 && item4count > 0)
            giftitem_list.Add(new GiftItemData(item4, item4count));
    }

    public bool IsValidGift()
    {
        // Valid only while the end time is in the future and at least one item exists.
        if (EndDateTime > DateTime.Now && giftitem_list.Count > 0)
            return true;

        return false;
    }
}

/// <summary>
/// Gift slots indexed by gift type, filled through Add_TimerGift and emptied by ClearGiftData.
/// </summary>
[Serializable]
public class CSTimerLimitGift_Data
{
    public GiftData[] AllGiftData;
    public DateTime LastRefreshTime;

    public CSTimerLimitGift_Data()
    {
        LastRefreshTime = PublicHolder.Instance.GlobalData.ServerTime;
        AllGiftData = new GiftData[4];
        ClearGiftData();
    }

    public GiftData GetGiftDataByIndex(int _index)
    {
        // Indexes outside 0 to 3 return null.
        if (_index < 0 || _index >= 4 )
            return null;

        if (null == AllGiftData[_index])
            return null;

        return AllGiftData[_index];
    }

    /// <summary>
    /// Returns the earliest end time that is still in the future, or now if there is none. With
    /// gifts ending at now+50s, now-10s and now+20s, the first sets the result to now+50s, the
    /// second is skipped, and the third lowers it to now+20s.
    /// </summary>
    public DateTime GetEndTimeGiftTime()
    {
        DateTime MaxTime = DateTime.Now;
        bool isFind = false;
        for (int i = 0; i < AllGiftData.Length; ++i)
        {
            if (null == AllGiftData[i])
                continue;

            if (!isFind)
            {
                if (AllGiftData[i].EndDateTime >= MaxTime)
                {
                    isFind = true;
                    MaxTime = AllGiftData[i].EndDateTime;
                }
            }
            else
            {
                if (AllGiftData[i].EndDateTime < MaxTime && AllGiftData[i].EndDateTime > DateTime.Now)
                {
                    MaxTime = AllGiftData[i].EndDateTime;
                }
            }

        }
        return MaxTime;
    }

    public void ClearGiftData()
    {
        for (int i = 0; i < AllGiftData.Length; ++i)
        {
            AllGiftData[i] = null;
        }
    }

    public void Add_TimerGift(int atype, int btype, int endvalid, int oldvalue, int jade, int cashPayType, int cash, int item1, int item1count, int item2, int item2count, int item3, int item3count, int item4, int item4count)
    {
        // Out-of-range types and already filled slots are ignored, so the first gift per type
        // stays until ClearGiftData; only the TIMER_GIFT and PRESTIGE_GIFT source types create a
        // gift.
        if (atype < 0 || atype >= (int)LIMIT_GIFT_BUTTON_TIMER.MAX)
            return;
        GiftData nGift = AllGiftData[atype];
        if (null != nGift)
            return;

        if (btype == (int)OSTYPE.TIMER_GIFT)
        {
            AllGiftData[atype] = new GiftData(atype, btype, endvalid, oldvalue, jade, cashPayType, cash, item1, item1count, item2, item2count, item3, item3count, item4, item4count);
        }
        else if (btype == (int)OSTYPE.PRESTIGE_GIFT)
        {
            AllGiftData[atype] = new GiftData(atype, btype, endvalid, oldvalue, jade, cashPayType, cash, item1, item1count, item2, item2count, item3, item3count, item4, item4count);
        }
    }
}
