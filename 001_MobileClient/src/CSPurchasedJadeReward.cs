/*
 * Panel for rewards tied to the total of purchased jade. All of its state lives in the shared
 * PurchasedJadeRewardSystem (PJR) kept in global data. Start fetches PJR, or destroys the panel if
 * it is absent. ShowReward repaints every label, the progress bar, the arrows and the reward icon
 * for PJR.CurrentShowTag, and swipes and the arrow handlers change that tag. A claim runs
 * ClickAcceptBtn, then OnAcceptReward (after a reconnect if the heartbeat fails), then the server
 * call, then OnTakeBuyJadeBonus, which applies the returned items and opens the reward board.
 * ClickConfirmGetReward then advances PJR and either repaints or closes the panel.
 */
using UnityEngine;

public class CSPurchasedJadeReward : MonoBehaviour {
	public Transform TrMoveLeftBtn;
	public Transform TrMoveRightBtn;
	public CCNumericSprite  STLevel;//等级数字
	public CCNumericSprite  STRewardNumber;//份数

	public Transform[] TrRewards;//面板上中右//宝物，武器，其它
	public CSReuseablePicture PSTreasure;//宝物头像
	public CSReuseablePicture PSWeapon;//武器头像
	
	public SpriteText STRewardDescribe;//描述
	public SpriteText STRewardRequiredNum;//达成条件
	public SpriteText STCurrentProgress;//当前进度
	public CSSkillProgress purchaseProgress;//进度条
	public SpriteText STPurchasedRewardLv;//等级
	public CCTipsHint STAcceptLv;//可领取的下面的等级
	
    public Transform[] TrBtns;//可按与不可按
	private float preMousePos;//鼠标第一次按下时所在的位置
	private float curMousePos;//鼠标抬起时的位置，用于判断向左、右滑动
	private bool isTouchArea=false;

	private Ray ray;				//用射线选择区域
	
	public Transform TrRewardBoard;
	Transform theRewardLogo;
	public Transform TrRewardLogo;

	public Transform TrStar;
	public Transform[] Stars;
	
	CSGlobalData.PurchasedJadeRewardSystem    PJR;
	void Start () {
		if (PublicHolder.Instance.GlobalData .PurchasedJadeRewards !=null )
		{
		    PJR=PublicHolder.Instance.GlobalData.PurchasedJadeRewards;
		}else{
			
			PublicHolder.Instance.GlobalData.Logger("Exception purchased jade rewards system is null ",false); 
			Destroy (gameObject);
			return;
		}

		ShowReward();
	}
	/// <summary>
	/// A swipe counts only if the press lands on a collider tagged "scrollArea". On release, a move
	/// of more than 30 px to the right shows the previous tier: a press at 100 and a release at 150
	/// gives 50, which calls ClickMoveLeftBtn. A move of more than 30 px to the left shows the next
	/// tier. Anything within ±30 does nothing.
	/// </summary>
	void Update() {//按钮的滑动事件
		if (Input.GetMouseButtonDown(0)) { //鼠标左建被按下
			ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
                 if (Physics.Raycast(ray,out hit,Mathf.Infinity) && hit.collider .tag =="scrollArea"){
       
						preMousePos=Input.mousePosition.x ;	
						curMousePos=Input.mousePosition.x ;	
					   isTouchArea =true;
                	}
		}
		if (Input.GetMouseButtonUp(0) && isTouchArea ) {//左建抬起
			curMousePos=Input.mousePosition.x ;
			if (curMousePos-preMousePos >30f )//向左切换
			{
				ClickMoveLeftBtn();
			}else if( curMousePos-preMousePos <-30f)//向右
			{
				ClickMoveRightBtn();
			}
             isTouchArea =false;
		}

	}
	void ClickMoveLeftBtn() {//左侧切换

		// The left move stops at tier 0. The right handler has no bound of its own, and ShowReward
		// only hides the arrows.
		if (PJR.CurrentShowTag  >0)
		{
			PJR.CurrentShowTag--;
		}
		ShowReward();
	}
	void ClickMoveRightBtn() {//右侧切换
		PJR.CurrentShowTag ++;

		ShowReward();

	}
	void ShowReward() {
		PublicHolder.Instance.GlobalData.Logger(" show reward with index "+PJR .CurrentShowTag,false); 
		ShowAcceptBtn(PJR.isConditionForAcceptReward ());//展示各按钮是否可点

		STPurchasedRewardLv.Text =PJR.GetCurrentAcceptLv();//下方按钮等级
		STLevel .Text =(PJR.CurrentShowTag+1).ToString();   //等级数字
		STRewardDescribe.Text =PJR.GetCurrentDescribe ();//描述
		STCurrentProgress .Text =PJR.GetCurrentProgressDescribe ();//当前进度
		STRewardRequiredNum .Text =PJR.GetCurrentRequiredNum (true);//达成条件，以及红绿色修改
		purchaseProgress .ShowProgress (PJR .GetCurrentProgress ());//进度条显示
		if (PJR.isTotalJadeLargeThanCurrent ()){
			STRewardRequiredNum .color =Color.green ;

		}else{
		    STRewardRequiredNum .color =Color.red ;
		}
		// The left arrow appears only while the shown tier is past the accepted tier. The right
		// arrow appears only before the last reward kind. Both arrows are hidden on the last jade
		// reward.
		TrMoveLeftBtn .gameObject.SetActive (PJR.CurrentShowTag >PJR.AcceptTag  && !PJR.isLastJadeReward ());//移动按钮显示
		TrMoveRightBtn .gameObject .SetActive (PJR .CurrentShowTag <PJR.TotalRewardKind -1 && !PJR.isLastJadeReward ());

		int iType=PJR.GetCurrentRewardType ();
		int iNum=PJR.GetCurrentRewardNum ();//可领取的类型与数量


		// The reward type picks one of three panels. Weapon ids use panel 1 with a star row and no
		// count. Types above 2000 use panel 2 with an "x" count. Everything else uses panel 0 with
		// the treasure picture and a count.
		if (PublicHolder.Instance.GlobalData.IsWeaponIDCorrect (iType))
		{//武器
			ShowRewardWithDetails (1);
			PSWeapon.DoAnim(iType);//改变头像
			STRewardNumber.Text =string.Empty;

			MobileClient.Weapon weapon= BanDataManager.Instance.GetWeapon(iType);
			int iStar=weapon.Star ;
			// Star grades are compressed into at most five icons: 7 or more shows 5, 4 to 6 shows
			// 4, and lower grades show their own number. A weapon with Star 8 shows 5 stars.
			if (iStar >=7)
			{
				iStar=5;
			}else if(iStar >=4)
			{
				iStar=4;
			}
			ShowWeaponStar( iStar);
		}else if (iType >2000 )//其他 //coin ，jade，prestige
		{//其他
			ShowRewardWithDetails(2);
			STRewardNumber.Text ="x"+iNum.ToString ();
		}else
		{
			//治疗包/宝物//ice ./fire
			ShowRewardWithDetails (0);
			PSTreasure.DoAnim(iType);
			STRewardNumber.Text ="x"+iNum.ToString ();
		}
	}

		/// <summary>
		/// Up to five star copies are created on demand under the weapon panel, and unused slots
		/// are destroyed. Stars needs at least five entries. The row is centred on x = 75: three
		/// stars land at 65, 75 and 85.
		/// </summary>
		void ShowWeaponStar(int _num)
	{
		for(int i=0;i<5;i++)
		{
		if (i <_num )//显示
		{
				if (Stars [i] == null) {
					Stars [i] = (Transform)Instantiate (TrStar);
					Stars [i].transform.parent = TrRewards[1];
				}
            Stars[i].localPosition =new Vector3(75f-(_num-1)*5f+10f*i,-20,-1) ;
				//显示指定数量星星
		}else//不显示
		{
			if (Stars [i] != null)
				Destroy (Stars [i].gameObject);
		}
		}
	}
	
	/// <summary>
	/// TrBtns[0] is the inactive look and TrBtns[1] is the pressable button. The badge count is 1
	/// only while a reward can be claimed.
	/// </summary>
	void ShowAcceptBtn(bool isAcceptable) {//展示领取奖励按钮，isAcceptable为真，按钮可按则显示，不可按则隐藏
		
		TrBtns[0].gameObject .SetActive ( !isAcceptable );
		TrBtns[1].gameObject .SetActive (isAcceptable );
		
		STAcceptLv.HintBadgeNum =!isAcceptable?0:1;
	}
	
	/// <summary>
	/// Out-of-range indices are clamped to 0..2. TrRewards must have three entries.
	/// </summary>
	void ShowRewardWithDetails(int _index)
	{
		_index=Mathf.Clamp(_index,0,2);
		for(int i=0;i<3;i++)
		{
			TrRewards[i].gameObject .SetActive (i==_index );
		}
	}
	
	
	/// <summary>
	/// If the heartbeat fails, the handler waits for the network status event instead of claiming.
	/// It removes the handler before adding it so repeated taps leave only one subscription.
	/// </summary>
	void ClickAcceptBtn() {		//领取奖励按钮
		
		
		if (!PublicHolder.Instance.GlobalData.client.HeartBeat ())
		{
			
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=OnAcceptReward;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent +=OnAcceptReward;
			 CSCallBackEvent.singleCallBack .isShowWaitCircle =true;	
			PublicHolder.Instance.GlobalData.EnableServer(false);			
		}
		else{
			OnAcceptReward(true);
		}
		

	}//领取具体奖励
	
	/// <summary>
	/// The handler unsubscribes first so that it fires once per attempt. The bonus callback is
	/// registered before the request is sent, and also unsubscribed before being added.
	/// </summary>
	void OnAcceptReward(bool isSuccess){//之前设置connect状态回调的地方
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=OnAcceptReward;
		 CSCallBackEvent.singleCallBack .isHideWaitCircle =true;
		if(isSuccess)
		{
			
			PublicHolder.Instance.NetworkCallback.Callback_TakeBuyJadeBonus_Event -=OnTakeBuyJadeBonus;
			PublicHolder.Instance.NetworkCallback.Callback_TakeBuyJadeBonus_Event +=OnTakeBuyJadeBonus;
			 CSCallBackEvent.singleCallBack .isShowWaitCircle=true;
			PublicHolder.Instance.GlobalData.client.TakeBuyJadeBonus (PublicHolder.Instance.GlobalData.myId,true );
			
		}
		
		
	}
	
	
	
	/// <summary>
	/// Field 0 of row 0 is the return code, and a value that is not an integer is treated as -1.
	/// Codes -1, -2 and -3 select messages 0, 1 and 2. Any other code shows nothing.
	/// </summary>
	void OnTakeBuyJadeBonus(bool isSuccess,DataFormat.Table tab)
	{
		PublicHolder.Instance.NetworkCallback.Callback_TakeBuyJadeBonus_Event -=OnTakeBuyJadeBonus;
		 CSCallBackEvent.singleCallBack .isHideWaitCircle =true;
		PublicHolder.Instance.GlobalData.Logger (" on take buy jade bonus"+isSuccess.ToString  ()+" tab is "+(tab!=null?tab.ToString ():"null"),false); 
		if(isSuccess && tab !=null)
		{
			int ret=0;//服务器返回码
			if(!int.TryParse (tab.Value[0][0],out ret))
			{//类型转化不成功，出错，程序走到那里就返回
				ret=-1;
			}
			string  strSentence=string.Empty;
			switch (ret)
			{
			case 0://成功领取
				//设置当前领取的标记
				PJR.ResetTotalJadeAndAcceptTag(tab.Value[0][1],tab.Value[0][2]);
				// Fields from index 3 onward are read in groups of four: item id, then an instance
				// id at +2 and an amount at +3. With FieldCount 11, the groups start at 3 and 7.
				// An id of 0 is skipped. An id or instance id that is not a number logs and
				// returns before the board is shown. Every nonzero id is also passed to
				// Treasure.Reset.
				for(int i=3;i<tab.FieldCount ;i=i+4)//处理领取的信息
				{
					int idx=0;
					if(!int.TryParse (tab.Value[0][i],out idx))
					{
						PublicHolder.Instance.GlobalData.Logger ("take buy jade bonus id not correct"+tab.Value[0][i],false); 
						return;
					}
					if(idx==0)
					{
						continue;
					}
					if(PublicHolder.Instance.GlobalData.IsWeaponIDCorrect (idx))
					{
						ulong instID=0;
						if(!ulong .TryParse (tab.Value[0][i+2], out instID)){
							PublicHolder.Instance.GlobalData.Logger (" take buy jade bonus instID not correct"+tab.Value[0][i+2],false); 
							return;
						}
						PublicHolder.Instance.GlobalData.list_BanWeaponTemp.Add(new BanWeaponTemp(idx,1,instID));
					}else if(idx==2 )//如果是钱什么的，不存在整个逻辑问题
					{
						PublicHolder.Instance.GlobalData.Bank.ResetCoin(tab.Value[0][i+3],true);//金钱处理
					}

					PublicHolder.Instance.GlobalData.Treasure.Reset(tab.Value[0][i],tab.Value[0][i+3]);//宝物处理
				}
				//设置领取奖励板出现
				TrRewardBoard .gameObject.SetActive (true);
				theRewardLogo=(Transform)Instantiate (TrRewardLogo);
				theRewardLogo.parent=TrRewardBoard;
				theRewardLogo.localPosition =new Vector3(-76f,-4f,-1f);
				CSBtnManager .singleBtnManager .ShowBuyJadeBonus ();
				break;
			case -1://领取出现错误
				strSentence=PublicHolder.Instance.WordsInNinja.StrWordsInPurchasedJadeReward [0];
				break;
			case -2://一次只能领取一次
				strSentence=PublicHolder.Instance.WordsInNinja.StrWordsInPurchasedJadeReward [1];
				break;
			case -3://条件不符合
				strSentence=PublicHolder.Instance.WordsInNinja.StrWordsInPurchasedJadeReward [2];
				break;
			default:
				break;
			}

			if(!string.IsNullOrEmpty (strSentence))//状态提示
			{

				CSReceiveRewardDialog.Instance .ShowReceivedWord (strSentence,2f );
			}
			
		}//返回值处理完毕
		
	}
	
	
	
	/// <summary>
	/// The confirm handler removes the logo, hides the board and moves PJR to the next claim. It
	/// then closes the panel with the all-received message, or repaints for the new tier.
	/// </summary>
	void ClickConfirmGetReward(){


		if (theRewardLogo != null)
		{
			Destroy (theRewardLogo.gameObject);
		}
		TrRewardBoard .gameObject.SetActive (false);
		PJR .ConfirmReceivedCurrentJade ();//进入下一次的领取


		if (PJR .isReceivedAllJadeRewards ())
		{
		CSReceiveRewardDialog.Instance .ShowReceivedWord (PJR .sReceivedAllJadeDescribe,2f );

			Destroy (gameObject);
		}else{
			ShowReward ();
		}

	}
	/// <summary>
	/// The handler puts the browsed tier back to the accepted tier so the shared PJR starts there
	/// next time. It also unsubscribes in case the panel closes while a reply is pending.
	/// </summary>
	void OnDestroy(){
		if (PJR!=null)
		{
		PJR.CurrentShowTag=PJR.AcceptTag;
		}
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -=OnAcceptReward;
		PublicHolder.Instance.NetworkCallback.Callback_TakeBuyJadeBonus_Event -=OnTakeBuyJadeBonus;
	}
}
