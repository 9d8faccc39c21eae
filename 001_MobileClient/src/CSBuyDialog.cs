/*
 * A purchase dialog parented to the main camera that switches between tabs, fills price and amount
 * labels from GlobalData exchange tables, and runs purchases. A money purchase goes from BuyJade
 * through a heartbeat or reconnect to HandleOnClickBuyView and OnHandleBuyViewClick, then the
 * channel DoPay. The pay result is stored by HanlePayCallback and replayed in Update, and on
 * success HandleBuyViewClick credits the player and shows the received panel. A jade-to-coin
 * exchange goes from ClickConfirmChangeCoin through OnHandleJade2Coin to the server call
 * AddCoinByJade, answered in OnAddCoinByJade. iShowIndex (current tab) and iBuyView (chosen item)
 * are shared state that must be set before any confirm click, and each network or pay handler
 * unsubscribes itself when it runs.
 */
using UnityEngine;
using System;

public class CSBuyDialog : MonoBehaviour {
	
	/// <summary>
	/// Local offset applied in Start after the dialog is parented to the main camera.
	/// </summary>
	public Vector3 vPosOnCamera;
	
	/// <summary>
	/// Current tab as set by ShowPurchaseView: 0 jade, 1 coins, 2 monthly card, 3 the jade2Energy
	/// table, 4 weekly card; the purchase handlers read it to pick the exchange table and the flow.
	/// </summary>
	private int iShowIndex;
	
	/// <summary>
	/// Written only by HandleBuyViewClick.
	/// </summary>
	private int iBuyIndex;
	
	/// <summary>
	/// One button per tab; the selected one plays animation 0 and the others animation 1.
	/// </summary>
	public PackedSprite[] PSBuyBtnState;
	
	/// <summary>
	/// Indexed in parallel with STBuyNum and STBuyCost; the fill loop runs over
	/// PSBuyOutLook.Length, so the two label arrays must be at least as long.
	/// </summary>
	public PackedSprite[] PSBuyOutLook;

	public SpriteText[] STBuyNum;
	
	public SpriteText[] STBuyCost;	
	
	public Transform TrBuyReceived;
	
	public PackedSprite PSReceivedLogo;
	
	public SpriteText STReceivedNum;
	
	public string StrNoToBuyJade;
	
	public GameObject  ObjPurchasedJadeReward;
	
	/// <summary>
	/// Created once from ObjPurchasedJadeReward and afterwards only shown or hidden.
	/// </summary>
	private GameObject thePurchasedJadeReward;
	
	public GameObject ObjFirstChangeCoin;
	
	/// <summary>
	/// Created once from ObjFirstChangeCoin on the coin tab and afterwards only shown or hidden.
	/// </summary>
	private GameObject theFirstChangeCoin;
	
	public Transform TrChangeToYixin;
	
	public Transform TrConfirmToBuy;
	
	public SpriteText STBuyJadeNum;
	
	public SpriteText STBuyJadeCost;
	
	public GameObject ObjUnlockGuangJian;
	
	public Transform TrConfirmChangeCoin;
	
	public SpriteText STJadeNum;
	
	public SpriteText StJadeButtonNum;
	
	public SpriteText STCoinNum;
	
	public GameObject Obj_BtnMessagePay;
	
	public Transform TrMessagePayContainer;
	
	public Transform TrNormalPayContainer;
	
	public bool is12MessagePay;
	
	/// <summary>
	/// Guards the one-time creation of the twelve message-pay buttons.
	/// </summary>
	private bool isInit12MessagePay = false;
	
	public GameObject ObjBuyFirstJade;
	
	/// <summary>
	/// Badge slots indexed by the FirstBuyJadeTag positions, so that array must have at most 7
	/// entries.
	/// </summary>
	private GameObject[] theBuyFirstJades = new GameObject[7];
	
	public SpriteText STMonlyCardInfo;
	
	public Transform TrJadeBuy;	
	
	public Transform TrSMSBuy;
	
	public SpriteText STSMSCash;
	
	public GameObject yueParent;
	public GameObject weekParent;
	
	public GameObject confrimBuyCard;
	
	public GameObject confrimBuyWeekCard;
	
	public TimeCount timeCount;
	
	private bool isStartCount;
	
	/// <summary>
	/// Chosen item, used as an index into productID and the exchange tables: 0–5 come from
	/// ClickBuyView0..5, 6 from the monthly card and 7 from the weekly card.
	/// </summary>
	private int iBuyView;
	
	/// <summary>
	/// Paycodes indexed by iBuyView; entries 6 and 7 are reached only through ClickBuyYueCard and
	/// ClickBuyWeekCard.
	/// </summary>
	private string[] productID = {"gouyu60", "gouyu320", "gouyu750", "gouyu1890", "gouyu3800", "gouyu7800", "yue30", "zhou18"};
	
	/// <summary>
	/// Set by BuyJade; it only changes the paycode for items 0 and 1.
	/// </summary>
	private bool isSMSBuy = false;
	
	// Use this for initialization
	private void Start () {
	
		transform.parent = Camera.mainCamera.transform;
		transform.localPosition = vPosOnCamera;
		
		
		isInit12MessagePay = false;
		
	}

	/// <summary>
	/// On the jade tab, each tag equal to "0" gets a badge placed under that item's parent at
	/// (-10,18,-2), and any other tag destroys the badge. On every other tab, badges are only
	/// hidden, so coming back to the jade tab reuses them.
	/// </summary>
	private void UpdateBuyFirstJadeState(bool isJadeView){
		if(isJadeView){
			for(int i = 0;i < PublicHolder.Instance.GlobalData.FirstBuyJadeTag.Length;i++){
				if(PublicHolder.Instance.GlobalData.FirstBuyJadeTag[i] == "0"){
					if(theBuyFirstJades[i] == null){                                                       
						theBuyFirstJades[i] = GameObject.Instantiate(ObjBuyFirstJade) as GameObject;
						theBuyFirstJades[i].transform.parent = PSBuyOutLook[i].transform.parent;
						theBuyFirstJades[i].transform.localPosition = new Vector3(-10,18,-2);
					}
				}else {
					if(theBuyFirstJades[i] != null){
						Destroy(theBuyFirstJades[i]);
					}
				}
				if(theBuyFirstJades[i] != null){
					theBuyFirstJades[i].renderer.enabled = true;
				}
			}
		}else {
			for(int i = 0;i < theBuyFirstJades.Length;i++){
				if(theBuyFirstJades[i] != null){
					theBuyFirstJades[i].renderer.enabled = false;
				}
			}
		}
	}
	
	
	
	// Update is called once per frame
	void Update () {
		
		// Pay results are stored by HanlePayCallback and handled here on the next frame, so the UI
		// work runs inside Unity's Update loop.
		if(isHandlePayCallBack){
			isHandlePayCallBack = false;
			LadeHanlePayCallback(PayStatus, PayDescription);
		}
	}
	
	private  bool isHandlePayCallBack = false; 
	private CCChannelPayStatus PayStatus;
	private string PayDescription;
		
	/// <summary>
	/// Re-enables buttons that BuyJade disabled and unsubscribes, so one DoPay produces one handled
	/// result. The flag is set last, after status and description are stored, because Update acts
	/// on the flag.
	/// </summary>
	public void HanlePayCallback(CCChannelPayStatus payStatus,string descrp){
		
		CSBtnManager.singleBtnManager.isBtnNotWork = false;
		
		PublishChannelHandler.Singleton.EventPayNativeCallback -= HanlePayCallback;
		PayStatus = payStatus;
		PayDescription = descrp;
		isHandlePayCallBack = true;
	}
	
	/// <summary>
	/// Every non-success status shows descrp in the reward dialog. Only PaySuccess credits the
	/// purchase, through HandleBuyViewClick with the stored iBuyView; PayWaitingSuccess also
	/// requests a bank sync.
	/// </summary>
	private void LadeHanlePayCallback(CCChannelPayStatus payStatus,string descrp){
		
		Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx1xxxxxxxxxxxxxxxxxxxxxxxxxxxxxx:" + payStatus);
		
		
		CSCallBackEvent.singleCallBack.HideWaitBuy();
		switch(payStatus){
			case CCChannelPayStatus.PayStatus_GenTradeFail:{
				CSReceiveRewardDialog.Instance.ShowReceivedWord(descrp, 2);
			}break;
			case CCChannelPayStatus.PayStatus_NetworkError:{
				CSReceiveRewardDialog.Instance.ShowReceivedWord(descrp, 2);
			}break;
			case CCChannelPayStatus.PayStatus_PayCancel:{
				CSReceiveRewardDialog.Instance.ShowReceivedWord(descrp, 2);
			}break;
			case CCChannelPayStatus.PayStatus_PayFail:{
				CSReceiveRewardDialog.Instance.ShowReceivedWord(descrp, 2);
			}break;
			case CCChannelPayStatus.PayStatus_PaySuccess:{
				HandleBuyViewClick(iBuyView);
			}break;
			case CCChannelPayStatus.PayStatus_PayWaitingSuccess:{
				CSReceiveRewardDialog.Instance.ShowReceivedWord(descrp, 2);	
				CSNinja.singleNinja.SyncBankInfo();
			}break;
			case CCChannelPayStatus.PayStatus_Unknow:{
				CSReceiveRewardDialog.Instance.ShowReceivedWord(descrp, 2);
			}break;
			case CCChannelPayStatus.PayStatus_Unsupport:{
				CSReceiveRewardDialog.Instance.ShowReceivedWord(descrp, 2);
			}break;
			default :{
				break;
			}
			
		}
		
	}
	
	
	
	/// <summary>
	/// Selects a tab and redraws it. Tabs 2 and 4 only toggle card objects and return early, and an
	/// unknown index returns after the tab buttons are updated. Tabs 0, 1 and 3 fill the item
	/// labels from their exchange table and pick a pay container.
	/// </summary>
	public void ShowPurchaseView(int pos){
		
		UpdateBuyFirstJadeState(pos == 0);
		
		iShowIndex = pos;		

		for(int i = 0; i < PSBuyBtnState.Length;i++){
			if(pos == i){
				PSBuyBtnState[i].DoAnim(0);
			}else {
				PSBuyBtnState[i].DoAnim(1);
			}
		}
		
		isStartCount = false;
		
		// CEY is assigned only in cases 0, 1 and 3; every other path returns, so the fill loop
		// below always has a table.
		CSGlobalData.CurrencyExchange CEY;
		switch(iShowIndex){
		case 0:{			
				
				// The reward banner is created or re-shown only while some purchase rewards remain
				// unclaimed.
				if(!PublicHolder.Instance.GlobalData.PurchasedJadeRewards.isReceivedAllJadeRewards()){
					if(thePurchasedJadeReward == null){
						thePurchasedJadeReward = GameObject.Instantiate(ObjPurchasedJadeReward) as GameObject;
						thePurchasedJadeReward.transform.parent = transform;
						thePurchasedJadeReward.transform.localPosition = new Vector3(0,-80,-2);
					}else {
						thePurchasedJadeReward.gameObject.SetActive(true);
					}				
				}				
				
				if(theFirstChangeCoin != null){
					theFirstChangeCoin.gameObject.SetActive(false);
				}
				
				if(yueParent != null){
					yueParent.SetActive(false);	
				}
				
				if(weekParent != null){
					weekParent.SetActive(false);
				}
					
				CEY = PublicHolder.Instance.GlobalData.dollar2Jade;
			}break;
		case 1:{
				
				if(thePurchasedJadeReward != null){
					thePurchasedJadeReward.gameObject.SetActive(false);
				}
				
				// The first-exchange banner appears if either first-exchange flag is set.
				// ShowFirstChangeCoin is called on reuse as well, so the banner reflects flags
				// cleared since it was made.
				if( (PublicHolder.Instance.GlobalData.isFirstChangeCoin1)
					||(PublicHolder.Instance.GlobalData.isFirstChangeCoin2)){
					if(theFirstChangeCoin == null){
						theFirstChangeCoin = GameObject.Instantiate(ObjFirstChangeCoin) as GameObject;
						theFirstChangeCoin.transform.parent = transform;
						theFirstChangeCoin.transform.localPosition = new Vector3(0,-78,0);		
					
						theFirstChangeCoin.GetComponent<CSFirstChangeCoin>().ShowFirstChangeCoin(PublicHolder.Instance.GlobalData.isFirstChangeCoin1,
										PublicHolder.Instance.GlobalData.isFirstChangeCoin2);
					}else{
						theFirstChangeCoin.gameObject.SetActive(true);
						theFirstChangeCoin.GetComponent<CSFirstChangeCoin>().ShowFirstChangeCoin(PublicHolder.Instance.GlobalData.isFirstChangeCoin1,
										PublicHolder.Instance.GlobalData.isFirstChangeCoin2);
					}
				}
							
				CEY = PublicHolder.Instance.GlobalData.jade2Coin;
				if(yueParent != null){
					yueParent.SetActive(false);	
				}
				
				if(weekParent != null){
					weekParent.SetActive(false);
				}
			}break;
		case 2:{
				if(thePurchasedJadeReward != null){
					thePurchasedJadeReward.gameObject.SetActive(false);
				}
				
				if(theFirstChangeCoin != null){
					theFirstChangeCoin.gameObject.SetActive(false);
				}
				
				if(yueParent != null){
					yueParent.SetActive(true);	
				}
				if(weekParent != null){
					weekParent.SetActive(false);
				}
				
				// Card tabs hide both pay containers, because the card panels replace the item
				// grid.
				TrNormalPayContainer.gameObject.SetActive(false);
				TrMessagePayContainer.gameObject.SetActive(false);
				SetYueBtn();
				return ;
			}
		case 3:{				
				// Tab 3 only swaps the table; it does not hide the objects of the other tabs.
				CEY = PublicHolder.Instance.GlobalData.jade2Energy;
			}break;
		case 4:{
			if(thePurchasedJadeReward != null){
					thePurchasedJadeReward.gameObject.SetActive(false);
				}
				
				if(theFirstChangeCoin != null){
					theFirstChangeCoin.gameObject.SetActive(false);
				}
				
				if(yueParent != null){
					yueParent.SetActive(false);	
				}
				
				if(weekParent != null){
					weekParent.SetActive(true);
				}
				
				TrNormalPayContainer.gameObject.SetActive(false);
				TrMessagePayContainer.gameObject.SetActive(false);
				
				SetWeekBtn();
				// The weekly countdown starts from the card's LeaveTime each time this tab is
				// shown.
				timeCount.SetTime(PublicHolder.Instance.GlobalData.TheWeeklyCard.LeaveTime());
			return;	
			}
			
		default:
			return ;
		}	
		
		
		for(int i = 0;i < PSBuyOutLook.Length;i++){
			PSBuyOutLook[i].DoAnim(pos);
			STBuyNum[i].Text = CEY.GetTo(i);
			STBuyCost[i].Text = CEY.GetFrom(i);
		}
		
		// The twelve SMS-style buttons replace the normal grid only on the jade tab when
		// is12MessagePay is set.
		if(is12MessagePay && pos == 0){
			if(!isInit12MessagePay){
				GameObject theObj = null;
				// Lays out two rows of six: for j=7, x=(7%6)*47-112=-65 and y=-4+(7/6)*-50=-54.
				// The name j+1 is parsed back as the cost in ClickMessagePayBtn, and the label
				// shows (j+1)*10, e.g. j=2 gives "x30".
				for(int j = 0;j < 12;j++){
					theObj = GameObject.Instantiate(Obj_BtnMessagePay) as GameObject;
					theObj.name = (j+1).ToString();
					theObj.transform.parent = TrMessagePayContainer;
					theObj.GetComponent<UIButton>().SetInputDelegate(ClickMessagePayBtn);
					theObj.GetComponent<CSMessagePayUnit>().ShowMessagePayUnit("x" + ((j+1)*10).ToString(), (j+1).ToString());
					theObj.transform.localPosition = new Vector3((j%6)*47 - 112,-4 + (j/6) * (-50),-2);
				}
				isInit12MessagePay = true;
			}
			
			ChangePayContainerState(false);
				
		}else {
			ChangePayContainerState(true);
		}
		
	}

	/// <summary>
	/// Leaves exactly one of the two pay containers active.
	/// </summary>
	private void ChangePayContainerState(bool isNormalPay)
	{
		if(isNormalPay){
			if(!TrNormalPayContainer.gameObject.activeInHierarchy){
				TrNormalPayContainer.gameObject.SetActive(true);
			}
			TrMessagePayContainer.gameObject.SetActive(false);
		}else {
			if(!TrMessagePayContainer.gameObject.activeInHierarchy){
				TrMessagePayContainer.gameObject.SetActive(true);
			}
			TrNormalPayContainer.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Reads the tapped button's name as the cost; int.TryParse writes 0 on failure, replacing the
	/// initial 1. For name "4" the confirm panel shows "￥4" and 40. iBuyView is not changed here.
	/// </summary>
	private void ClickMessagePayBtn(ref POINTER_INFO ptr){
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP){
			
			PublicHolder.Instance.GlobalData.Logger(" click message pay btn " + ptr.hitInfo.collider.name, false);
			
			int theCost = 1;
			int.TryParse(ptr.hitInfo.collider.name, out theCost);
		
			TrConfirmToBuy.gameObject.SetActive(true);
			STBuyJadeCost.Text = "￥" + theCost.ToString();
			STBuyJadeNum.Text = (theCost * 10).ToString();
		}
	}
	
	/// <summary>
	/// ClickBuyView0..5 record the chosen item and open the matching confirmation panel.
	/// </summary>
	private void ClickBuyView0()
	{
		iBuyView = 0;
		OnClickBuyView();
			
	}
	
	private void ClickBuyView1()
	{
		iBuyView = 1;
		OnClickBuyView();	
		
	}
	
	private void ClickBuyView2(){
		iBuyView = 2;
		OnClickBuyView();	
		
	}
	
	private void ClickBuyView3(){
		iBuyView = 3;
		OnClickBuyView();	
		
	}
	
	private void ClickBuyView4(){
		iBuyView = 4;
		OnClickBuyView();
	}
	
	private void ClickBuyView5(){
		iBuyView = 5;
		OnClickBuyView();
	}
	
	/// <summary>
	/// Tab 0 fills the money confirmation from dollar2Jade. Every other tab fills the exchange
	/// confirmation from jade2Coin.
	/// </summary>
	private void OnClickBuyView(){
		
		int i;
		
		if(iShowIndex == 0){		
			TrConfirmToBuy.gameObject.SetActive(true);
			CSGlobalData.CurrencyExchange CEY2 = PublicHolder.Instance.GlobalData.dollar2Jade;
			STBuyJadeCost.Text = "￥" + CEY2.GetFrom(iBuyView);
			// A first purchase of an item shows double the amount: GetTo "60" gives 120, and a
			// non-numeric value gives 0.
			if(PublicHolder.Instance.GlobalData.FirstBuyJadeTag[iBuyView] == "0"){
				i = 0;
				if(!int.TryParse(CEY2.GetTo(iBuyView), out i)){
					i = 0;
				}
				i = i * 2;
				STBuyJadeNum.Text = i.ToString();
			}else {
				STBuyJadeNum.Text = CEY2.GetTo(iBuyView);
			}
			
			// Hides the SMS option and centers the jade button horizontally.
			TrSMSBuy.gameObject.SetActive(false);
			TrJadeBuy.localPosition = new Vector3(0, TrJadeBuy.localPosition.y, TrJadeBuy.localPosition.z);
			
		}else {
			
			TrConfirmChangeCoin.gameObject.SetActive(true);
			CSGlobalData.CurrencyExchange CEY = PublicHolder.Instance.GlobalData.jade2Coin;			
			STJadeNum.Text = CEY.GetFrom(iBuyView);		
			StJadeButtonNum.Text = CEY.GetFrom(iBuyView);
			// Doubling applies only to items 0 and 1, each while its own first-exchange flag is
			// set.
			if( (PublicHolder.Instance.GlobalData.isFirstChangeCoin1 && iBuyView == 0) 
				|| (PublicHolder.Instance.GlobalData.isFirstChangeCoin2 && iBuyView == 1)){
				i = 0;
				if(!int.TryParse(CEY.GetTo(iBuyView), out i)){
					i = 0;
				}
				i = i * 2;
				STCoinNum.Text = i.ToString();
			}else {
				STCoinNum.Text = CEY.GetTo(iBuyView);
			}
		}
	}
	
	
	/// <summary>
	/// Runs after the connection check. On success it asks the server for the exchange, sending the
	/// item as a 1-based id (iBuyView 0 sends 1). On failure it only hides the wait circle.
	/// </summary>
	private void OnHandleJade2Coin(bool isSuccess){
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnHandleJade2Coin;
		if(isSuccess){
			PublicHolder.Instance.NetworkCallback.Callback_AddCoinByJade_Event -= OnAddCoinByJade;
			PublicHolder.Instance.NetworkCallback.Callback_AddCoinByJade_Event += OnAddCoinByJade;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.client.AddCoinByJade(PublicHolder.Instance.GlobalData.myId, (byte)(iBuyView + 1),true);
			
		}
		
		
	}
	
	/// <summary>
	/// Row 0 holds the result code in column 0 and bank values in columns 1 and 2, passed to
	/// Bank.Reset in the order 2, 1. The bank is reset before the result is checked, whatever the
	/// code is. Code 0 shows the received coins, doubled as in OnClickBuyView; -2 opens the coin
	/// purchase view; other codes show nothing.
	/// </summary>
	private void OnAddCoinByJade(bool isSuccess, DataFormat.Table tab){
		CSBtnManager.singleBtnManager.isBtnNotWork = false;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_AddCoinByJade_Event -= OnAddCoinByJade;		

		if(isSuccess){
			
			int theSrvResult = 0;
			if(!int.TryParse(tab.Value[0][0], out theSrvResult)){
				theSrvResult = 0;
			}
			
			PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][2], tab.Value[0][1], false);
			
			
			switch(theSrvResult){
			
			case 0:{
				
				CSGlobalData.CurrencyExchange CEY = PublicHolder.Instance.GlobalData.jade2Coin;
				string theStrDes = string.Empty;
				if( (PublicHolder.Instance.GlobalData.isFirstChangeCoin1 && iBuyView == 0) 
				|| (PublicHolder.Instance.GlobalData.isFirstChangeCoin2 && iBuyView == 1)){
					int doubledAmount = 0;
					if(!int.TryParse(CEY.GetTo(iBuyView), out doubledAmount)){
						doubledAmount = 0;
					}
					doubledAmount = doubledAmount * 2;
					theStrDes = doubledAmount.ToString();
				}else {
					theStrDes = CEY.GetTo(iBuyView);
				}
				CSAudioControl.singleAudio.PlayAu_UseCoinJade();
				ShowBuySuccess(0, theStrDes);
				}break;
			case -2:{
				CSBtnManager.singleBtnManager.ShowBuyCoin(0);
				}break;
			default:break;
			}
		}
	}
	
	/// <summary>
	/// Closes the confirmation and continues to payment only if the connection is up.
	/// </summary>
	private void HandleOnClickBuyView(bool isSuccess){
		TrConfirmToBuy.gameObject.SetActive(false);
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= HandleOnClickBuyView;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		if(isSuccess){
			OnHandleBuyViewClick();
		}
	}
	
	//do buy jade payment 
	private void OnHandleBuyViewClick(){
		// Only the money tabs (jade, monthly and weekly card) start a channel payment; tabs 1 and
		// 3 do nothing here.
		if(iShowIndex == 0 || iShowIndex == 2 || iShowIndex == 4){
			if(PublicHolder.Instance.GlobalData.IsNeedToChangeYixin()){
				TrChangeToYixin.gameObject.SetActive(true);
				return ;
			}
			
			// Removing before adding keeps the handler subscribed at most once if this runs again.
			PublishChannelHandler.Singleton.EventPayNativeCallback -= HanlePayCallback;
			PublishChannelHandler.Singleton.EventPayNativeCallback += HanlePayCallback;
			
			// Items 0 and 1 take an "sms_"-prefixed paycode when the SMS button was used; all
			// others use productID as is.
			string paycode = productID[iBuyView]; //默认对接的计费点
			if (iBuyView == 0)
			{
				paycode = (isSMSBuy) ? "sms_gouyu60" : "gouyu60"; 
			}
			
			if (iBuyView == 1)
			{
				paycode = (isSMSBuy) ? "sms_gouyu320" : "gouyu320";
			}
			
			CSCallBackEvent.singleCallBack.ShowWaitBuy();
			PublishChannelHandler.Singleton.DoPay(paycode, 0);
			
		}
	}
	
	/// <summary>
	/// Called only after PaySuccess, with iBuyView. Tab 3 is not in the first switch and returns
	/// there. Tabs 2 and 4 pick jade2Energy, but their amounts are fixed at 100 because only tabs
	/// below 2 parse the table.
	/// </summary>
	private void HandleBuyViewClick(int btnIndex){
		
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;		
		iBuyIndex = btnIndex;
		
		CSGlobalData.CurrencyExchange CEY;
		switch(iShowIndex){
		case 0:{CEY = PublicHolder.Instance.GlobalData.dollar2Jade;}break;
		case 1:{CEY = PublicHolder.Instance.GlobalData.jade2Coin;}break;
		case 2:{CEY = PublicHolder.Instance.GlobalData.jade2Energy;}break;		
		case 4:{CEY = PublicHolder.Instance.GlobalData.jade2Energy;}break;		
		default: {
			return ;
		}
		}
	        
		uint fromAmount;
	        int toAmount;
	        // Values that cannot be parsed fall back to 100 for both the cost and the amount.
	        if (iShowIndex < 2)
	        {
	            if (!uint.TryParse(CEY.GetFrom(btnIndex), out fromAmount))
	                fromAmount = 100U;
	            if (!int.TryParse(CEY.GetTo(btnIndex), out toAmount))
	                toAmount = 100;
	        }
	        else
	        {
	            fromAmount = 100U;
	            toAmount = 100;
	        }
		
		Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx2xxxxxxxxxxxxxxxxxxxxxxxxxxxxxx:" + iShowIndex);
	    switch (iShowIndex)
	    {
	        case 0:
	        	if(iBuyView == 1){
	        		PublicHolder.Instance.GlobalData.TheMonthlyCard.isGetMonthlyCard = false;
	        	}
	        	
	        	// The jade is credited locally only in the editor; elsewhere the bank is synced
	        	// from the server.
	        	if(Application.isEditor){
					PublicHolder.Instance.GlobalData.Bank.Dollar2Jade(btnIndex);
				}
				
				//计金豆次数
				PublicHolder.Instance.GlobalData.SyncBankInfoFromServer();
				PublicHolder.Instance.GlobalData.MsgSystem.AddAmount(3,(uint)toAmount);
	        	
	            //购买充值礼包
				if(PublicHolder.Instance.GlobalData.FirstBuyJadeTag[iBuyView] == "0")
				{
					int doubledAmount = 0;
					if(!int.TryParse(CEY.GetTo(iBuyView), out doubledAmount))
					{
						doubledAmount = 0;
					}
					doubledAmount = doubledAmount * 2;
					ShowBuySuccess(1, doubledAmount.ToString());	
					PublicHolder.Instance.GlobalData.FirstBuyJadeTag[iBuyView] = "1";
				}
				else
				{
					ShowBuySuccess(1,CEY.GetTo(btnIndex));				
				}
	            
	            PublicHolder.Instance.GlobalData.CheckIfNeedReadSystemActivity(ActivityType.PurchaseEvent, toAmount);
	            break;
	        case 1:
	            // Both sides are widened to long so the uint cost and the jade balance compare
	            // without sign issues.
	            if ((long) PublicHolder.Instance.GlobalData.Bank.Jades >= (long) fromAmount)
	            {
	                ShowBuySuccess(0, CEY.GetTo(btnIndex));
	                break;
	            }
	            else
	            {
	                CSBtnManager.singleBtnManager.ShowBuyCoin(0);
	                break;
	            }
	        case 2:
	        	
	            ShowBuySuccessYueKa();
	            break;
	        case 3:
	        	if( PublicHolder.Instance.GlobalData.Bank.Jades >= fromAmount)
	            {
	                ShowBuySuccess(2, CEY.GetTo(btnIndex));
	                break;
	            }
	            else
	            {
	                CSBtnManager.singleBtnManager.ShowBuyCoin(0);
	                break;
	            }
	        case 4:
	        	ShowBuySuccessWeekKa();
	        	break;
	        default:
	            break;
	    	}
		
		
		
	}
	
	public GameObject receiveKa;
	
	public GameObject receiveWeek;
	
	/// <summary>
	/// Opens the monthly card received panel if one is assigned.
	/// </summary>
	private void ShowBuySuccessYueKa(){
		if(receiveKa != null){
			receiveKa.SetActive(true);
		}
	}
	
	private void ShowBuySuccessWeekKa(){
		// Adds 190 to the local jade count before the weekly card panel is shown; the card data
		// itself is then refreshed from the server.
		PublicHolder.Instance.GlobalData.Bank.ResetJade((PublicHolder.Instance.GlobalData.Bank.Jades + 190).ToString(), true);
		if(receiveWeek != null) {
			receiveWeek.SetActive(true);
			SyncMonthlyCardInfo();
		}
	}
	
	/// <summary>
	/// Uses the same pattern as BuyJade: if the heartbeat fails, it reconnects and waits for the
	/// status event; otherwise it continues at once with success.
	/// </summary>
	private void SyncMonthlyCardInfo(){
		if(!PublicHolder.Instance.GlobalData.client.HeartBeat())
		{
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnSyncMonthlyCardInfo;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnSyncMonthlyCardInfo;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer(false);
		}
		else
		{		
			OnSyncMonthlyCardInfo(true);
		}
	}
	
	private void OnSyncMonthlyCardInfo(bool isSuccess){
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnSyncMonthlyCardInfo;
		
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		if(isSuccess){
			PublicHolder.Instance.NetworkCallback.Callback_GetAssetCardInfo_Event -= OnGetAssetCardInfo;
			
			PublicHolder.Instance.NetworkCallback.Callback_GetAssetCardInfo_Event += OnGetAssetCardInfo;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.client.GetAssetCardInfo(PublicHolder.Instance.GlobalData.myId, true);
		}
	}
	
	/// <summary>
	/// Columns 0–1 reset the monthly card and columns 2–5 the weekly card. Tab 4 is then shown
	/// again, so its button state and countdown reflect the new data.
	/// </summary>
	private void OnGetAssetCardInfo(bool isSuccess, DataFormat.Table tab){
		PublicHolder.Instance.NetworkCallback.Callback_GetAssetCardInfo_Event -= OnGetAssetCardInfo;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		
		if(isSuccess && tab != null){			
			
			PublicHolder.Instance.GlobalData.TheMonthlyCard.ResetMonthCard(tab.Value[0][0], tab.Value[0][1]);
			 Debug.LogWarning("ggggggggggggggaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa:" + tab.Value[0][4] + " " + tab.Value[0][5]);
			PublicHolder.Instance.GlobalData.TheWeeklyCard.ResetWeeklyCard(tab.Value[0][2], tab.Value[0][3], tab.Value[0][4], tab.Value[0][5]);
			ShowPurchaseView(4);
		}
	}
	
	/// <summary>
	/// Callers pass animation 0 after a coin exchange, 1 after a jade purchase and 2 from tab 3.
	/// </summary>
	private void ShowBuySuccess(int anim,string  strDes){
			TrBuyReceived.gameObject.SetActive(true);
			PSReceivedLogo.DoAnim(anim);
			STReceivedNum.Text = strDes;
	}
	
	
	/// <summary>
	/// Runs when the received panel is confirmed. It notifies bank listeners and, on tab 1, clears
	/// the first-exchange flag of item 0 or 1. If the purchase interrupted a continue prompt in
	/// game, it restarts that board's 10-second countdown at z=120. Tab 2 claims the card bonus and
	/// closes in OnTakeAssetCardBonus; other tabs close here. Exceptions are logged rather than
	/// thrown.
	/// </summary>
	private void ClickBuySuccess()
	{	
		
		PublicHolder.Instance.GlobalData.Bank.OnChange();
		//收到礼包之后	
		try
		{
			if(iShowIndex == 1){
				
				if(iBuyView == 0){
					PublicHolder.Instance.GlobalData.isFirstChangeCoin1 = false;
				}else if(iBuyView == 1){
					PublicHolder.Instance.GlobalData.isFirstChangeCoin2 = false;
				}
			}
		
			
			if(CSNinja.singleNinja.isContinueForCoin && PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming){
				CSNinja.singleNinja.isContinueForCoin = false;
				if(CSNinja.singleNinja.theContinueBoard != null){
					CSNinja.singleNinja.theContinueBoard.GetComponent<CSContinueNinjaLogic>().StartCountDown(10);
					CSNinja.singleNinja.theContinueBoard.transform.localPosition = new Vector3(CSNinja.singleNinja.theContinueBoard.transform.localPosition.x,
																	CSNinja.singleNinja.theContinueBoard.transform.localPosition.y,
																	120);
				}
			}
			
			if(iShowIndex == 2){
				PublicHolder.Instance.NetworkCallback.Callback_TakeAssetCardBonus_Event-= OnTakeAssetCardBonus;
				PublicHolder.Instance.NetworkCallback.Callback_TakeAssetCardBonus_Event+= OnTakeAssetCardBonus;
				CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
				PublicHolder.Instance.GlobalData.client.TakeAssetCardBonus(PublicHolder.Instance.GlobalData.myId, true);
			}else{
				if(gameObject)
				{
					Destroy(gameObject);
				}
			}
		}
		catch(Exception e)
		{
			PublicHolder.Instance.GlobalData.Logger("click buy success  " + e.Message, false);
		}
	}
	
	
	/// <summary>
	/// Columns 1 and 0 reset the bank, and columns 2 and 3 the monthly card; the card button is
	/// redrawn from the new state. The dialog closes only when the call succeeds with a table.
	/// </summary>
	private void OnTakeAssetCardBonus(bool isSuccess, DataFormat.Table tab){
		PublicHolder.Instance.NetworkCallback.Callback_TakeAssetCardBonus_Event -= OnTakeAssetCardBonus;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		
		if(isSuccess 
			&& tab != null){
				PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][1], tab.Value[0][0], true);
				
				//更改按钮状态
				
				PublicHolder.Instance.GlobalData.TheMonthlyCard.ResetMonthCard(tab.Value[0][2], tab.Value[0][3]);
				int theState = PublicHolder.Instance.GlobalData.TheMonthlyCard.GetMonlyCardState() ;
				showBtn(theState);
				
				Destroy(gameObject);
			}
		
		
	}
	
	public UnityEngine.UI.Text buyYueKa;
	
	public GameObject btnBuy;
	
	public UnityEngine.UI.Text buyWeekKa;
	
	public GameObject btnWeekBuy;
	/// <summary>
	/// States 0 and 1 show the button with their label, and state 2 hides it; any other value
	/// leaves the button unchanged.
	/// </summary>
	private void showBtn(int state){
		switch(state){
		case 0:
			btnBuy.renderer.enabled = true;
			buyYueKa.text = "购买";		
		break;
		case 1:
			btnBuy.renderer.enabled = true;
			buyYueKa.text = "领取";
		break;
		case 2:
			btnBuy.renderer.enabled = false;
			buyYueKa.text = "已领取";
		break;
		}
	}

	/// <summary>
	/// Only states 0 and 1 are handled; other values leave the weekly button unchanged.
	/// </summary>
	private void showWeekBtn(int state){
		switch(state){
		case 0:
			btnWeekBuy.renderer.enabled = true;
			buyWeekKa.text = "购买";
		break;
		case 1:
			btnWeekBuy.renderer.enabled = false;
			buyWeekKa.text = "已购买";
		break;
		}
	}

	
	/// <summary>
	/// Closing during a paused continue prompt restores the continue board at z=120, restarts its
	/// 10-second countdown and clears isContinueForCoin. The dialog is then destroyed, and
	/// exceptions are logged.
	/// </summary>
	private void ClickCloseBuyDialog(){
		
		PublicHolder.Instance.GlobalData.Bank.OnChange();
		
		//收到礼包之后	退出金币//金豆交易
		try
		{
			if(CSNinja.singleNinja.isContinuePause && PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming){						
				
				if(CSNinja.singleNinja.theContinueBoard != null){
					CSNinja.singleNinja.theContinueBoard.transform.localPosition = new Vector3(CSNinja.singleNinja.theContinueBoard.transform.localPosition.x,
																	CSNinja.singleNinja.theContinueBoard.transform.localPosition.y,
																	120);
					CSNinja.singleNinja.theContinueBoard.GetComponent<CSContinueNinjaLogic>().StartCountDown(10);
				}	
				CSNinja.singleNinja.isContinueForCoin = false;
			}
			if(gameObject)
			{
				Destroy(gameObject); 
			}
		}
		catch(Exception e)
		{
			PublicHolder.Instance.GlobalData.Logger(" On close buy dialog " + e.Message, false);
		}
	}
	
	private void ClickShowJade(){
		ShowPurchaseView(0);
	}
	
	private void ClickShowCoins(){
		ShowPurchaseView(1);
	}
	
	private void ClickShowYue(){
		ShowPurchaseView(2);
	}
	
	private void ClickShowWeek(){
		ShowPurchaseView(4);
	}
	
	/// <summary>
	/// In state 0 this opens the card confirmation and selects paycode index 6; ConfBuyCard then
	/// starts the payment. State 1 opens missions and closes the dialog; state 2 does nothing.
	/// </summary>
	private void ClickBuyYueCard(){
		Debug.Log("Buy Card???");
		
		int state = PublicHolder.Instance.GlobalData.TheMonthlyCard.GetMonlyCardState() ;
		switch(state){
		case 0:
			if(confrimBuyCard != null) {
				confrimBuyCard.SetActive(true);
			}
			iBuyView = 6;
		break;
		case 1:
			CSBtnManager.singleBtnManager.ClickMission();
			
			Destroy(gameObject);
		break;
		case 2:
		break;
		}
	} 
	/// <summary>
	/// Only state 0 acts: it opens the weekly confirmation and selects paycode index 7.
	/// </summary>
	private void ClickBuyWeekCard(){
		Debug.Log("Buy Card???");
		
		int state = PublicHolder.Instance.GlobalData.TheWeeklyCard.GetWeeklyCardState() ;
		switch(state){
		case 0:
			if(confrimBuyWeekCard != null) {
				confrimBuyWeekCard.SetActive(true);
			}
			iBuyView = 7;
		break;
		case 1:
		
		break;
		case 2:
		break;
		}
	} 
	private void CancelBuyCard(){
		Debug.Log("Cannel Buy Card???");
		if(confrimBuyCard != null) {
			confrimBuyCard.SetActive(false);
		}
	}
	
	private void CancelBuyWeekCard(){
		Debug.Log("Cannel Buy Card???");
		if(confrimBuyWeekCard != null) {
			confrimBuyWeekCard.SetActive(false);
		}
	}
	
	/// <summary>
	/// Serves both card confirmations, so it closes both panels after starting the purchase.
	/// </summary>
	private void ConfBuyCard(){
		Debug.Log("GO BUY!!!!");
		BuyJade(false);
		if(confrimBuyCard != null) {
			confrimBuyCard.SetActive(false);
		}
		if(confrimBuyWeekCard != null) {
			confrimBuyWeekCard.SetActive(false);
		}
	}
	
	private void SetYueBtn(){
		int theState = PublicHolder.Instance.GlobalData.TheMonthlyCard.GetMonlyCardState() ;  
		showBtn(theState);
	}
	
	private void SetWeekBtn(){
		int theState = PublicHolder.Instance.GlobalData.TheWeeklyCard.GetWeeklyCardState() ;  
		showWeekBtn(theState);
	}
	
	
	private void ClickChangeToYixin()
	{
		TrChangeToYixin.gameObject.SetActive(false);
		CSNinja.singleNinja.OnGuestToYixinLogin();
	}
	private void ClickCanleChangeYixin()
	{
		TrChangeToYixin.gameObject.SetActive(false);
	}
	
	private void ClickSMSBuy()
	{
		BuyJade(true);
	}
	
	private void ClickConfirmBuyJade()
	{
		BuyJade(false);
	}
	
	/// <summary>
	/// Does nothing while buttons are disabled, which blocks a second purchase until
	/// HanlePayCallback re-enables them. If the heartbeat fails, it reconnects with
	/// EnableServer(false) and resumes in HandleOnClickBuyView through NetStatusChangedEvent;
	/// otherwise it calls that handler directly.
	/// </summary>
	void BuyJade(bool _isSMSBuy)
	{
		if(CSBtnManager.singleBtnManager.isBtnNotWork){
			return ;
		}
		CSBtnManager.singleBtnManager.DisableBtn(5);
		isSMSBuy = _isSMSBuy;
		if(!PublicHolder.Instance.GlobalData.client.HeartBeat())
		{
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= HandleOnClickBuyView;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += HandleOnClickBuyView;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer(false);
		}
		else
		{		
			HandleOnClickBuyView(true);
		}
	}
	
	private void ClickCancelBuyJade()
	{
		TrConfirmToBuy.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Same guard and reconnect pattern as BuyJade, but it continues in OnHandleJade2Coin and
	/// closes the exchange confirmation first.
	/// </summary>
	private void ClickConfirmChangeCoin()
	{
		

		if(CSBtnManager.singleBtnManager.isBtnNotWork){
			return ;
		}

        CSBtnManager.singleBtnManager.DisableBtn(5);
		
		TrConfirmChangeCoin.gameObject.SetActive(false);
		if(!PublicHolder.Instance.GlobalData.client.HeartBeat())
		{
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnHandleJade2Coin;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnHandleJade2Coin;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer(false);
		}
		else
		{		
			OnHandleJade2Coin(true);
		}
		
	}
	
	private void ClickCancelChangeCoin()
	{
		TrConfirmChangeCoin.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Re-enables the UI camera and removes the purchase and exchange subscriptions that may still
	/// be pending, so late callbacks do not reach a destroyed dialog.
	/// </summary>
	private void OnDestroy(){
		RedUICamera.SetCameraEnable(true);
		
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= HandleOnClickBuyView;
		
		PublishChannelHandler.Singleton.EventPayNativeCallback -= HanlePayCallback;
		
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnHandleJade2Coin;
		
		PublicHolder.Instance.NetworkCallback.Callback_AddCoinByJade_Event -= OnAddCoinByJade;
		
	}
}
