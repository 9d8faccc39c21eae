/*
 * Runs the energy purchase dialog, attached to the main camera, with two refill routes. The jade
 * route checks the connection with HeartBeat and reconnects if needed, resuming in
 * OnClickFanTuanBtn. It then sends FillEnergy4Running and handles the reply in
 * OnFillEnergy4Running. The payment route stores the channel callback's result in fields and sets
 * a flag, and Update handles it on a later frame. Each handler unsubscribes itself, OnDestroy
 * unsubscribes all three, and the dialog destroys itself once the game enters Gaming.
 */
using UnityEngine;

/// <summary>
/// 购买精力界面控制
/// </summary>
public class CSEnergyControl : MonoBehaviour 
{
	public string sFullEnergy;
	public Transform TrJadeBuy;
	public Transform TrMoneyBuy;	
	//精力值不足时弹出的对话框已知道界面的元素
	public GameObject EnergySTSMSPay;//短代支付按钮
	public GameObject EnergyMoney; // 4条忍币按钮
	/// <summary>
	/// Set by HanlePayCallback and consumed by Update, so payment results are handled inside the
	/// frame loop instead of inside the callback.
	/// </summary>
	private bool isHandlePayCallBack;
	
	#region 初始化
	
	/// <summary>
	/// 初始化界面位置
	/// </summary>
	void Start ()
	{
		// Parenting to the camera at local z 100 keeps the dialog in front of the view.
		transform.parent = Camera.mainCamera.transform;
		transform.localPosition = new Vector3(0,0,100);					
		TrMoneyBuy.gameObject.SetActive(true);
		
		//使其处于较为美观的状态
		TrMoneyBuy.localPosition = new Vector3(50,TrMoneyBuy.localPosition.y,TrMoneyBuy.localPosition.z);
		TrJadeBuy.localPosition = new Vector3(-50,TrJadeBuy.localPosition.y,TrJadeBuy.localPosition.z);
		
		//画面调整
		if(!PublishChannelHandler.Singleton.isShowPayBySMSButton)
		{
			// With the SMS pay button disabled for this channel, that button is hidden and the
			// coin button gets a fixed local position instead.
			EnergyMoney.transform.localPosition = new Vector3(-2.43f,-0.05f,-1);
			EnergySTSMSPay.gameObject.SetActive(false);			
		}
	}
	
	#endregion
	
	#region 支付回调
	
	/// <summary>
	/// 逻辑帧
	/// </summary>
	void Update ()
	{
		if(isHandlePayCallBack)
		{
			// Cleared before handling, so each stored callback is processed once.
			isHandlePayCallBack = false;
			LadeHanlePayCallback(PayStatus, PayDescription);
		}
		
		if(PublicHolder.Instance.GlobalData == null)
		{
			return;
		}
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming)
		{
			// Closes itself as soon as a run starts.
			Destroy(gameObject);
		}
	}
	
	#endregion
	
	#region 方法
	
	/// <summary>
	/// 点击填充精力按钮
	/// </summary>
	void ClickFunTuanBtn()
	{
		// Taps are ignored while the button manager reports buttons as blocked.
		if(CSBtnManager.singleBtnManager.isBtnNotWork)
		{
			return;
		}
		CSBtnManager.singleBtnManager.DisableBtn(5);
		// 99 or more counts as full and is answered locally with no server call.
		if(PublicHolder.Instance.GlobalData.Energy.Energy >= 99)
		{
			CSReceiveRewardDialog.Instance.ShowReceivedWord(sFullEnergy, 2.0f);
			return;
		}

		// 20 jades is the local minimum before asking the server; below it the coin purchase
		// dialog opens instead.
		if(PublicHolder.Instance.GlobalData.Bank.Jades >= 20)
		{								
			if (!PublicHolder.Instance.GlobalData.client.HeartBeat()) 
			{
				// Removing before adding leaves exactly one subscription even if the button is
				// tapped again while reconnecting.
				PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickFanTuanBtn;
				PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnClickFanTuanBtn;
				CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
				PublicHolder.Instance.GlobalData.EnableServer(false);
			}
			else
			{
				OnClickFanTuanBtn(true);
			}									
		}
		else
		{
			CSBtnManager.singleBtnManager.ShowBuyCoin(0);
		}			
	}
	
	/// <summary>
	///网络成功请求
    /// </summary>
	/// <param name="isSuccess">
	/// A <see cref="System.Boolean"/>
	/// </param>
	void OnClickFanTuanBtn(bool isSuccess)
	{
		// Taps are unblocked and the wait circle is hidden whether or not the reconnect worked;
		// only success goes on to the fill request.
		CSBtnManager.singleBtnManager.isBtnNotWork = false;
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickFanTuanBtn;		
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		if (isSuccess)
		{
			PublicHolder.Instance.NetworkCallback.Callback_FillEnergy4Running_Event -= OnFillEnergy4Running;
			PublicHolder.Instance.NetworkCallback.Callback_FillEnergy4Running_Event += OnFillEnergy4Running;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.client.FillEnergy4Running(PublicHolder.Instance.GlobalData.myId,true);
			Debug.Log(62);
		}
	}
	
	/// <summary>
	/// 点击填充回调
	/// </summary>
	/// <param name="isSuccess">
	/// A <see cref="System.Boolean"/>
	/// </param>
	/// <param name="tab">
	/// A <see cref="DataFormat.Table"/>
	/// </param>
	void OnFillEnergy4Running(bool isSuccess, DataFormat.Table tab)
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_FillEnergy4Running_Event -= OnFillEnergy4Running;			
		// result stays -4 on a failed call, an empty table or an unparsable first cell, and -4
		// falls to the default case.
		int result = -4;
		int i;					
		if(isSuccess && tab != null && tab.Value.Count>0)
		{
			if(!int.TryParse(tab.Value[0][0], out result))
			{
				result = -4;	
			}
									
			for(i = 0; i < tab.FieldCount; i++)
			{
				print(" tab value is " + i + "    " + tab.Value[0][i]);
			}
			
			// Energy and bank are reset from columns 1 to 4 of the first row whenever a row
			// arrives, whatever the result code, so the row needs at least five cells.
			PublicHolder.Instance.GlobalData.Energy.Reset(tab.Value[0][1], tab.Value[0][2]);
			PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][4], tab.Value[0][3],true);			
		}
		
		// 0 records the FillEnergy activity and plays the spend sound, and -1 shows the
		// full-energy text. These and unknown codes then refresh the refill button and close the
		// dialog. -2 opens the coin purchase and returns, leaving this dialog open.
		switch(result)
		{
			// 成功
			case 0:
				PublicHolder.Instance.GlobalData.CheckIfNeedReadSystemActivity(ActivityType.FillEnergy, 1);
				CSAudioControl.singleAudio.PlayAu_UseCoinJade();
				break;
			// 精力已满
			case -1:
				CSReceiveRewardDialog.Instance.ShowReceivedWord(sFullEnergy, 2.0f);
				break;
			// 忍币不足
			case -2:
				CSBtnManager.singleBtnManager.ShowBuyCoin(0);
				return;
			default:
				break;
		}
															
		CSBtnManager.singleBtnManager.ShowFanTuan();
		Destroy(gameObject);
	}

	/// <summary>
	/// 点击按钮忍币直接购买精力
	/// </summary>
	void ClickMoneyBuyEntergy()
	{		
		PublishChannelHandler.Singleton.EventPayNativeCallback -= HanlePayCallback;
		PublishChannelHandler.Singleton.EventPayNativeCallback += HanlePayCallback;
		// The purchase wait indicator stays up until LadeHanlePayCallback hides it; the channel
		// result arrives in HanlePayCallback.
		CSCallBackEvent.singleCallBack.ShowWaitBuy();
		PublishChannelHandler.Singleton.DoPay("sms_energy5",0);		
	}
									
	/// <summary>
	/// 忍币支付回调
	/// </summary>
	/// <param name="payStatus">
	/// A <see cref="CCChannelPayStatus"/>
	/// </param>
	/// <param name="descrp">
	/// A <see cref="System.String"/>
	/// </param>
	public void HanlePayCallback(CCChannelPayStatus payStatus, string descrp)
	{		
		CSBtnManager.singleBtnManager.isBtnNotWork = false;
		PublishChannelHandler.Singleton.EventPayNativeCallback -= HanlePayCallback;
		// Only records the outcome; the flag makes the next Update pass these values to
		// LadeHanlePayCallback.
		PayStatus = payStatus;
		PayDescription = descrp;
		isHandlePayCallBack = true;
	}
	
	CCChannelPayStatus PayStatus;
	string PayDescription;
	/// <summary>
	/// Success resyncs energy and closes the dialog. Failure, pending-success and any other status
	/// show the channel's description text and keep it open.
	/// </summary>
	void LadeHanlePayCallback(CCChannelPayStatus payStatus, string descrp)
	{
		CSCallBackEvent.singleCallBack.HideWaitBuy();
		switch(payStatus)
		{				
			// 支付失败
			case CCChannelPayStatus.PayStatus_PayFail:
				CSReceiveRewardDialog.Instance.ShowReceivedWord(descrp, 2.0f);
				break;				
			// 支付成功
			case CCChannelPayStatus.PayStatus_PaySuccess:
				PublicHolder.Instance.GlobalData.SyncEnergy();
				Destroy(gameObject);
				break;
			// 支付异常 
			case CCChannelPayStatus.PayStatus_PayWaitingSuccess:
			default:
				CSReceiveRewardDialog.Instance.ShowReceivedWord(descrp, 2.0f);
				break;
		}
	}
	 
	/// <summary>
	/// 购买精力关闭按钮
	/// </summary>
	void ClickCloseBuyEnergy()
	{
		Destroy(gameObject);	
	}
	
	#endregion
	
	void OnDestroy()
	{
		// Dropping all three subscriptions stops network and payment events from calling into a
		// destroyed dialog.
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickFanTuanBtn;
		PublicHolder.Instance.NetworkCallback.Callback_FillEnergy4Running_Event -= OnFillEnergy4Running;
		PublishChannelHandler.Singleton.EventPayNativeCallback -= HanlePayCallback;
	}
}
