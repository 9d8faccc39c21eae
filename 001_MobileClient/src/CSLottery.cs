/*
 * Runs a lottery and exchange screen: single, five and ten draws paid in fish, a timed five-draw
 * offer, six server-chosen exchange slots, and fish package purchases. Every paid action follows
 * one chain: a click handler checks weapon capacity and fish balance and throttles buttons, a
 * HeartBeat check either proceeds at once or waits for NetStatusChangedEvent, an entry method
 * sends the request and subscribes a one-shot response handler, and that handler parses the
 * returned Table row, updates bank, treasure or weapon state, then schedules cat animations and a
 * result popup through Invoke. Draw handlers share lotteryItemDataList and the
 * is10Lottery/is5Lottery flags with ShowLotteryResult. InitRandomExchangeItems must fill the six
 * exchange slots before any exchange button is used.
 */
using UnityEngine;
using System.Collections.Generic;
using MobileClient;
using System;
using GameProto;
using DataFormat;
using SmoothMoves;
using System.Text;
using helper;

public class CSLottery : MonoBehaviour
{
	/// <summary>
	/// Six exchange slots from the server. InitRandomExchangeItems replaces the whole list and
	/// OnExchange rewrites entries 0 to 5 in place, so every slot handler assumes six entries
	/// exist.
	/// </summary>
	private List<ExchangeItemData>  exchangeItemDataList = new List<GameProto.ExchangeItemData>();
	/// <summary>
	/// Remaining exchange count per slot, index i matching slot i, mirrored into STLeftTimes.
	/// </summary>
	private int[] ItemExchangeCount = new int[6];
	/// <summary>
	/// Fish cost per slot, filled only by InitRandomExchangeItems; the slot click handlers compare
	/// the bank's fish against it before sending a request.
	/// </summary>
	private int[] ItemExchangeCost = new int[6];
    /// <summary>
    /// Rewards of the latest draw, cleared and refilled by each draw response and handed to the
    /// result popup: one entry for a single draw, five or ten for the multi draws.
    /// </summary>
    private List<GameProto.LotteryItemData> lotteryItemDataList = new List<LotteryItemData>();
    /// <summary>
    /// Local offset applied in Start after this object is reparented under the main camera.
    /// </summary>
    public Vector3 vPosOnCamera;
    /// <summary>
    /// When assigned, Start copies the main camera's viewport rect onto it so both cameras cover
    /// the same screen area.
    /// </summary>
    public Camera fixBugCam;
    public BoneAnimation CatAnim;
    public Transform TrRewardList;
    public Transform TrBuyFishGift;
    public Transform[] RewardBtn;
    public Transform[] FishGiftBtn;
    public Transform[] ExchangeRewardList;
    public Transform CatHandBtn;
    public Transform TrCatAnim;
    /// <summary>
    /// Scratch item table record, overwritten for each slot while the exchange rows are refreshed.
    /// </summary>
    private Item ExchangeItem;
    public SpriteText MyFishCount;
	/// <summary>
	/// Package id set by ClickBuyFishGift1 or ClickBuyFishGift2 and sent as a byte by
	/// ClickBuyFishGiftbtnEntry.
	/// </summary>
	private int fishGiftId;
    /// <summary>
    /// Item id of the last exchange slot clicked; sent with the exchange request and logged.
    /// </summary>
    private int exchangeItemId;
    public GameObject ObjExchangeResult;
    private GameObject TheExchangeResult;
    public CCNumericSprite BambooCost;
    public CCNumericSprite MapleCost;
    public SpriteText BambooReward;
    public SpriteText MapleReward;
    private TableManager tableMgr;
    private FishPackageTable Fishtable;
	private FishPackage      fishBamboo;
	private FishPackage      fishMaple;
	private FishConversion   ItemFishCost;
    private FishConversionTable ItemFishCostTable;
    private ItemTable		itemtable;
    public Transform[] ExchangeBtnEn;
    public Transform[] ExchangeBtnDis;
    /// <summary>
    /// Slot index 0 to 5 of the last exchange click, sent as a byte alongside exchangeItemId.
    /// </summary>
    private int ExchangeBtnNum;
    public GameObject ObjNinjaWarError;
    private GameObject TheNinjaWarError;
    public GameObject ObjLotteryResult;
    private GameObject TheLotteryResult;
    public GameObject ObjCatCoinSprite;
    private GameObject TheCatCoinSprite;
    public Transform TrCover;
    public UIScrollList ExchangeScrollList;
    public SpriteText[] STLeftTimes;
    public GameObject ObjExchangeFishByMaterial;
    private GameObject TheExchangeFishByMaterial;
	public GameObject objUICamera;
	public GameObject BtnLottery5;
	public GameObject LimitItemPic;
	public GameObject LimitItemName;
	public GameObject LimitTimeText;
	public GameObject LimitEnable;
	public GameObject LimitDisnable;
	public GameObject MarkUGUI;
    public GameObject MarkUGUI_2;
	public GameObject ClickGO;
	/// <summary>
	/// Timed five-draw data from OnLottery5Info; item_id picks the icon and name art and the
	/// description popup.
	/// </summary>
	private int item_id;
	private int start_time;
	private int end_time;
	/// <summary>
	/// server_time is advanced locally by UpdateLottery5Info using client_time, the Time.time
	/// second it was last synced to.
	/// </summary>
	private int server_time;
	private int client_time;
	public GameObject itemDesription;

    /// <summary>
    /// Both flags go to the result popup. On5LotteryEntry sets both, AfterClickLotteryBtn sets
    /// is10Lottery, and ShowLotteryResult clears only is5Lottery, so is10Lottery keeps its value
    /// until the next single or ten-draw click.
    /// </summary>
    private bool is10Lottery = false;
    private bool is5Lottery = false;

    /// <summary>
    /// Caches the tables in Awake so Start and InitRandomExchangeItems can read them.
    /// </summary>
    private void Awake()
    {
        tableMgr = SystemEnv.GetInstance().GetManager<TableManager>();
        Fishtable = tableMgr.GetTable<FishPackageTable>();
        ItemFishCostTable = tableMgr.GetTable<FishConversionTable>();
        itemtable = tableMgr.GetTable<ItemTable>();
    }

    private void Start()
    {
      
		ExchangeScrollList.ScrollListTo(0);
		// Reparents under the main camera so the panel follows it; vPosOnCamera is then applied as
		// the local offset.
		transform.parent = Camera.mainCamera.transform;
		transform.localPosition = vPosOnCamera;
		MyFishCount.Text = Convert.ToString(PublicHolder.Instance.GlobalData.Bank.Fishs);

		// Records 1 and 2 of FishPackageTable feed the bamboo and maple labels: Use_gouyu as the
		// cost and Get_Fish as the reward.
		fishBamboo = Fishtable.GetRecordByKey(1);
		fishMaple = Fishtable.GetRecordByKey(2);

		BambooCost.Text = fishBamboo.Use_gouyu.ToString ();
		MapleCost.Text = fishMaple.Use_gouyu.ToString ();

		BambooReward.Text = fishBamboo.Get_Fish.ToString ();
		MapleReward.Text = fishMaple.Get_Fish.ToString ();

        // Keeps the fish label current; the same method is unregistered in
        // ClickCloseLotteryInterface and OnDestroy with a freshly built delegate.
        PublicHolder.Instance.GlobalData.Bank.AddNotify(new CSGlobalData.BankSystem.NotifyMe(UpdateFishNum));

        PlayCatMoeAnim();
        // Matching the rects keeps this camera's drawing aligned with the main camera.
        if (fixBugCam != null)
        {
            fixBugCam.rect = Camera.main.rect;
        }
		// lottery5 info
		LimitEnable.gameObject.SetActive (false);
		// Unity calls OnEnable before Start on first activation, so this reset follows the info
		// request sent there; UpdateLottery5Info turns the button and limit panel back on when the
		// reply places server time inside the window.
		LimitDisnable.gameObject.SetActive (true);
		BtnLottery5.GetComponent<UnityEngine.UI.Button>().interactable = false;
    }

	void OnEnable()
	{
		// Handlers are assigned with =, replacing whatever these objects had; OnDisable removes
		// them again, and each enable also asks the server for fresh five-draw info.
		EventTriggerListener.Get (BtnLottery5.gameObject).onClick = OnClickLottery5Handler;
		EventTriggerListener.Get (ClickGO).onClick = OnClickLotteryItemHandler;
		MarkUGUI.SetActive (false);
        MarkUGUI_2.SetActive(false);
		GetLotter5Info ();
	}

	void OnDisable()
	{
		// Restores the mark that OnEnable hid.
		MarkUGUI.SetActive (true);
		EventTriggerListener.Get(BtnLottery5.gameObject).onClick -= OnClickLottery5Handler;
		EventTriggerListener.Get(ClickGO).onClick -= OnClickLotteryItemHandler;
	}

    void Update()
    {
    }

	#region lottery5 
	private void GetLotter5Info()
	{
		// Removing before adding leaves one subscription even when the panel is enabled many
		// times.
		PublicHolder.Instance.NetworkCallback.Callback_GetLotter5Info_Event -= OnLottery5Info;
		PublicHolder.Instance.NetworkCallback.Callback_GetLotter5Info_Event += OnLottery5Info;
		PublicHolder.Instance.GlobalData.client.GoodLuckWithFish5Info(PublicHolder.Instance.GlobalData.myId, true);
	}

	/// <summary>
	/// Reply layout: field 0 return code, 1 item id, 2 start time, 3 end time, 4 server time. A
	/// non-numeric code becomes -1 and the reply is ignored; client_time is taken on arrival so
	/// later calls can extrapolate server time.
	/// </summary>
	private void OnLottery5Info(bool isSuccess, Table tab)
	{
		PublicHolder.Instance.NetworkCallback.Callback_GoodLuckWithFish_Event -= OnLottery5Info;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		Debug.LogWarning(tab != null ? tab.ToString() : "null");
		if (isSuccess && tab != null)
		{
			int retCode = -1;
			if (!int.TryParse(tab.Value[0][0], out retCode))
			{
				retCode = -1;
			}
			if (retCode == 0)
			{
				int.TryParse(tab.Value[0][1], out item_id);
				int.TryParse(tab.Value[0][2], out start_time);
				int.TryParse(tab.Value[0][3], out end_time);
				int.TryParse(tab.Value[0][4], out server_time);
				client_time = (int) Time.time;
				UpdateLottery5Info();
			}
		}
	}

	/// <summary>
	/// Advances server_time by the whole seconds elapsed since the last sync, then picks one of
	/// three states. Example: server_time 1000 synced at Time.time 20 becomes 1005 at Time.time 25,
	/// and client_time becomes 25.
	/// </summary>
	private void UpdateLottery5Info()
	{
		if (BtnLottery5 == null)
		{
			BtnLottery5 = transform.FindbyPath("Canvas/BtnLottery5");
		}
		server_time = server_time + ((int)Time.time - client_time);
		client_time = (int)Time.time;
		// Past the end the offer stays disabled and no further check is scheduled, so polling
		// stops.
		if (server_time > end_time)
		{
			BtnLottery5.GetComponent<UnityEngine.UI.Button>().interactable = false;
			LimitEnable.SetActive(false);
			LimitDisnable.gameObject.SetActive(true);
		}
		else if (server_time < start_time)
		{
			// Before the start the button stays disabled and the check repeats every 5 seconds
			// until the window opens.
			BtnLottery5.GetComponent<UnityEngine.UI.Button>().interactable = false;
			LimitEnable.SetActive(false);
			LimitDisnable.SetActive(true);
			Invoke("UpdateLottery5Info", 5f);
		}
		else
		{
			// Inside the window the button is enabled and the remaining time is shown in hours and
			// minutes.
			BtnLottery5.GetComponent<UnityEngine.UI.Button>().interactable = true;
			LimitEnable.SetActive(true);
			LimitDisnable.SetActive(false);
			// 显示剩余时间
			int left_time = end_time - server_time;
			// Example: left_time 3725 gives 1 hour and 125 % 3600 = 125 seconds, so 2 minutes.
			// Exactly 3600 shows hours only, since the remainder is 0.
			StringBuilder result = new StringBuilder("还剩 :");
			if(left_time / 3600 > 0) result.Append(left_time / 3600 + "小时");
			if(left_time % 3600 > 0)
			{
				// A remainder under a minute, such as 3630 giving 30 seconds, is shown as 1 minute
				// rather than 0.
				if(left_time % 3600 / 60 == 0) result.Append("1分钟");
				else result.Append(left_time % 3600 / 60 + "分钟");
			}
			LimitTimeText.GetComponent<UnityEngine.UI.Text>().text = result.ToString();
			
			// 显示物品和名称
			LimitItemPic.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load("UI/material/Item/" + item_id, typeof(Sprite)) as Sprite;
			// Icon and name art are loaded by item_id from Resources; Resources.Load returns null
			// when no asset is at that path.
			LimitItemName.GetComponent<UnityEngine.UI.RawImage>().texture = Resources.Load("NamePic/" + item_id.ToString(), typeof(Texture)) as Texture;
			// Repeats every 5 seconds while active so the countdown and the end check stay
			// current; OnDestroy cancels it.
			Invoke("UpdateLottery5Info", 5f);
		}
		
	}

	/// <summary>
	/// Loads and opens a description popup for the current offer item, parented to the main camera
	/// with worldPositionStays false so it keeps its prefab layout.
	/// </summary>
	private void OnClickLotteryItemHandler(GameObject go)
	{
		GameObject desPre = Resources.Load("RealPvp/ItemDesription", typeof(GameObject)) as GameObject;
		GameObject alert = Instantiate(desPre) as GameObject;
		alert.transform.SetParent(Camera.main.transform, false);
		alert.GetComponent<ItemDescAlert>().ShowItem((uint)item_id, objUICamera);
	}
	
	/// <summary>
	/// Uses the last extrapolated server_time, so a click can still pass up to 5 seconds after the
	/// end. A draw needs weapon capacity (list_BanWeaponWithoutMaterial below weaponPackageNum) and
	/// at least 1680 fish; otherwise it shows the buy prompt or error 5.
	/// </summary>
	private void OnClickLottery5Handler(GameObject go)
	{
		if (server_time > end_time || server_time < start_time)
		{
			return;
		}
		if (PublicHolder.Instance.GlobalData.list_BanWeaponWithoutMaterial.Count < PublicHolder.Instance.GlobalData.weaponPackageNum)
		{
			if (PublicHolder.Instance.GlobalData.Bank.Fishs < 1680)
			{
				CSBtnManager.singleBtnManager.ShowBuyCoin(3);
                return;
			}
			if (CSBtnManager.singleBtnManager.isBtnNotWork)
			{
				return;
			}
            // The mark and a 3-second button lock stay in place while the request runs.
            MarkUGUI.SetActive(true);
			CSBtnManager.singleBtnManager.DisableBtn(3);
            AfterClickLottery5Btn();
		}
		else
		{
			TheNinjaWarError = Instantiate(ObjNinjaWarError) as GameObject;
			TheNinjaWarError.GetComponent<CsNinjaWarError>().ShowErrorMessage(5);
		}
	}
    /// <summary>
    /// Without a heartbeat it queues BeforeLottery5Entry on NetStatusChangedEvent, shows the wait
    /// circle and clears pending sends before calling EnableServer(false); otherwise it proceeds at
    /// once.
    /// </summary>
    private void AfterClickLottery5Btn()
    {
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= BeforeLottery5Entry;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += BeforeLottery5Entry;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            BeforeLottery5Entry(true);
        }
    }

    /// <summary>
    /// Runs directly or from the status event and unsubscribes itself first, so it runs once per
    /// click. On failure it only hides the wait circle; on success it covers the screen and sends
    /// the five-draw request.
    /// </summary>
    private void BeforeLottery5Entry(bool isSuccess)
    {
		PublicHolder.Instance.GlobalData.isNeedReadSystemActivity = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= BeforeLottery5Entry;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            TrCover.gameObject.SetActive(true);
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.NetworkCallback.Callback_GoodLuckMultiplyFiveWithFish_Event -= On5LotteryEntry;
            PublicHolder.Instance.NetworkCallback.Callback_GoodLuckMultiplyFiveWithFish_Event += On5LotteryEntry;
            PublicHolder.Instance.GlobalData.client.GoodLuckMultiplyFiveWithFish(PublicHolder.Instance.GlobalData.myId, true);
        }
    }

    /// <summary>
    /// Reply layout: field 0 return code, 1 new fish balance, then five groups of four from field
    /// 2: item id, count, weapon instance and new balance. Example: reward i = 3 reads fields 14,
    /// 15, 16 and 17, so a full reply holds 22 fields.
    /// </summary>
    private void On5LotteryEntry(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.GlobalData.Logger(" on 5 lottery entry " + isSuccess + " tab is " + (tab != null ? tab.ToString() : "null"));
        PublicHolder.Instance.NetworkCallback.Callback_GoodLuckMultiplyFiveWithFish_Event -= On5LotteryEntry;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        TrCover.gameObject.SetActive(false);
        if (isSuccess && tab != null)
        {
            int retCode = -1;
            if (!int.TryParse(tab.Value[0][0], out retCode))
            {
                retCode = -1;
            }
            // The fish balance is applied before the code is checked, so it updates even when the
            // draw is refused.
            PublicHolder.Instance.GlobalData.Bank.ResetFish(tab.Value[0][1]);
            if (retCode == 0)
            {
                TrCover.gameObject.SetActive(true);
				// Both flags are set so the result popup receives five-draw and multi-draw markers
				// together.
				is10Lottery = true;				
				is5Lottery = true;
				print(tab.Value[0]);
				print("5 lottery");
                lotteryItemDataList.Clear();

                // Each reward is routed by id: 1 sets jade and 2 sets coin to the balance field, a
                // valid weapon id adds a BanWeaponTemp of count 1 with its instance, and anything
                // else resets that treasure to the balance field. Unparsable numbers become 0.
                for (int i = 0; i < 5; i++)
                {
                    LotteryItemData itemData = new LotteryItemData();
                    uint itemId = 0;
                    if (!uint.TryParse(tab.Value[0][i * 4 + 2], out itemId))
                    {
                        itemId = 0;
                    }
                    uint itemCount = 0;
                    if (!uint.TryParse(tab.Value[0][i * 4 + 3], out itemCount))
                    {
                        itemCount = 0;
                    }
                    ulong weaponInst = 0;
                    if (!ulong.TryParse(tab.Value[0][i * 4 + 4], out weaponInst))
                    {
                        weaponInst = 0;
                    }
                    itemData.itemId = itemId;
                    itemData.itemCount = itemCount;
                    itemData.weaponInst = weaponInst;
                    if (itemId == 1)
                    {
                        PublicHolder.Instance.GlobalData.Bank.ResetJade(tab.Value[0][i * 4 + 5], true);
                    }
                    else if (itemId == 2)
                    {
                        PublicHolder.Instance.GlobalData.Bank.ResetCoin(tab.Value[0][i * 4 + 5], true);
                    }
                    else if (PublicHolder.Instance.GlobalData.IsWeaponIDCorrect((int)itemId))
                    {
                        PublicHolder.Instance.GlobalData.list_BanWeaponTemp.Add(new BanWeaponTemp((int)itemId, 1, weaponInst));
                    }
                    else
                    {
                        PublicHolder.Instance.GlobalData.Treasure.Reset((TreasureName)itemId, tab.Value[0][i * 4 + 5]);
                    }
                    lotteryItemDataList.Add(itemData);
                }
                // Timeline by Invoke: pull now, run at 0.8 s, coin sprite and roll sound at 1.4 s,
                // cat sound at 1.8 s, result at 2.3 s. Invoke looks methods up by name, so
                // renaming any of them silently drops that step.
                PlayCatPullAnim();
                Invoke("PlayCatAnim", 0.8f);
                Invoke("AddCatCoinSprite", 1.4f);
                PublicHolder.Instance.GlobalData.Logger("lottery itemlist count is" + lotteryItemDataList.Count);
                PublicHolder.Instance.GlobalData.Logger("lottery item1's id is" + lotteryItemDataList[0].itemId);
                PublicHolder.Instance.GlobalData.Logger("lottery item1's count is" + lotteryItemDataList[0].itemCount);
                Invoke("ShowLotteryResult", 2.3f);
                Invoke("PlayCatAudio", 1.8f);
                Invoke("PlayRollAudio", 1.4f);
            }
            else
            {
                PublicHolder.Instance.GlobalData.Logger(" exception on lottery");
            }
        }
    }




#endregion  
    /// <summary>
    /// Ignored while buttons are locked. After hiding the panel it shows the dragon object if
    /// present, else the character object, else the ninja war screen when not opened from the menu;
    /// menu openings also call HideInNinjaWars(true).
    /// </summary>
    private void ClickCloseLotteryInterface()
    {
        if (CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }
        // Unregistered here so a closed panel stops reacting to bank changes.
        PublicHolder.Instance.GlobalData.Bank.DelNotify(new CSGlobalData.BankSystem.NotifyMe(UpdateFishNum));
        CSBtnManager.singleBtnManager.DisableBtn(0.5f);
        CSBtnManager.singleBtnManager.hideLotteryInterface();
        if (CSBtnManager.singleBtnManager.theObjDragon != null)
        {
            CSBtnManager.singleBtnManager.theObjDragon.gameObject.SetActive(true);
        }
        else if (CSBtnManager.singleBtnManager.theObjCharacter != null)
        {
            CSBtnManager.singleBtnManager.theObjCharacter.gameObject.SetActive(true);
        }
        else if (!PublicHolder.Instance.GlobalData.isLotteryOnMenu)
        {
            CSBtnManager.singleBtnManager.showNinjaWarInterface();
        }
        if (PublicHolder.Instance.GlobalData.isLotteryOnMenu)
        {
            CSBtnManager.singleBtnManager.HideInNinjaWars(true);
        }

    }
    /// <summary>
    /// Single draw: needs weapon capacity and at least 30 fish, then shares AfterClickLotteryBtn
    /// with the ten draw.
    /// </summary>
    private void ClickLotteryBtn()
    {
        if (PublicHolder.Instance.GlobalData.list_BanWeaponWithoutMaterial.Count < PublicHolder.Instance.GlobalData.weaponPackageNum)
        {
            if (PublicHolder.Instance.GlobalData.Bank.Fishs < 30)
            {
                CSBtnManager.singleBtnManager.ShowBuyCoin(3);
                return;
            }
            if (CSBtnManager.singleBtnManager.isBtnNotWork)
            {
                return;
            }
            CSBtnManager.singleBtnManager.DisableBtn(3);
            AfterClickLotteryBtn(false);
        }
        else
        {
            TheNinjaWarError = Instantiate(ObjNinjaWarError) as GameObject;
            TheNinjaWarError.GetComponent<CsNinjaWarError>().ShowErrorMessage(5);
        }
    }
    /// <summary>
    /// Ten draw: same checks as the single draw but with a threshold of 298 fish.
    /// </summary>
    private void Click10LotteryBtn()
    {
        if (PublicHolder.Instance.GlobalData.list_BanWeaponWithoutMaterial.Count < PublicHolder.Instance.GlobalData.weaponPackageNum)
        {
            if (PublicHolder.Instance.GlobalData.Bank.Fishs < 298)
            {
                CSBtnManager.singleBtnManager.ShowBuyCoin(3);
                return;
            }
            if (CSBtnManager.singleBtnManager.isBtnNotWork)
            {
                return;
            }
            CSBtnManager.singleBtnManager.DisableBtn(3);
            AfterClickLotteryBtn(true);

        }
        else
        {
            TheNinjaWarError = Instantiate(ObjNinjaWarError) as GameObject;
            TheNinjaWarError.GetComponent<CsNinjaWarError>().ShowErrorMessage(5);
        }
    }
	
    /// <summary>
    /// The flag is stored before any wait because BeforeLotteryEntry reads it later to choose the
    /// request.
    /// </summary>
    private void AfterClickLotteryBtn(bool _is10Lottery)
    {
        is10Lottery = _is10Lottery;
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= BeforeLotteryEntry;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += BeforeLotteryEntry;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            BeforeLotteryEntry(true);
        }
    }

    /// <summary>
    /// Self-unsubscribing like the five-draw entry; is10Lottery picks the ten-draw request over the
    /// single one, each with its own response handler.
    /// </summary>
    private void BeforeLotteryEntry(bool isSuccess)
    {
		PublicHolder.Instance.GlobalData.isNeedReadSystemActivity = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= BeforeLotteryEntry;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            TrCover.gameObject.SetActive(true);
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            if (!is10Lottery)
            {
                PublicHolder.Instance.NetworkCallback.Callback_GoodLuckWithFish_Event -= OnLotteryEntry;
                PublicHolder.Instance.NetworkCallback.Callback_GoodLuckWithFish_Event += OnLotteryEntry;
                PublicHolder.Instance.GlobalData.client.GoodLuckWithFish(PublicHolder.Instance.GlobalData.myId, true);
            }
            else
            {
                PublicHolder.Instance.NetworkCallback.Callback_GoodLuckMultiplyTenWithFish_Event -= On10LotteryEntry;
                PublicHolder.Instance.NetworkCallback.Callback_GoodLuckMultiplyTenWithFish_Event += On10LotteryEntry;
                PublicHolder.Instance.GlobalData.client.GoodLuckMultiplyTenWithFish(PublicHolder.Instance.GlobalData.myId, true);
            }
        }
    }

    /// <summary>
    /// Single-draw reply: code and fish balance as in the multi draws, then one reward in fields 2
    /// to 5 with the same id routing.
    /// </summary>
    private void OnLotteryEntry(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_GoodLuckWithFish_Event -= OnLotteryEntry;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        // The cover drops on any reply and is raised again only when the draw succeeds, staying up
        // until ShowLotteryResult.
        TrCover.gameObject.SetActive(false);
		Debug.LogWarning(tab != null ? tab.ToString() : "null");
        if (isSuccess && tab != null)
        {
            int retCode = -1;
            if (!int.TryParse(tab.Value[0][0], out retCode))
            {
                retCode = -1;
            }
            PublicHolder.Instance.GlobalData.Bank.ResetFish(tab.Value[0][1]);
            if (retCode == 0)
            {
                TrCover.gameObject.SetActive(true);
                lotteryItemDataList.Clear();
                LotteryItemData itemData = new LotteryItemData();
                uint itemId = 0;
                if (!uint.TryParse(tab.Value[0][2], out itemId))
                {
                    itemId = 0;
                }
                uint itemCount = 0;
                if (!uint.TryParse(tab.Value[0][3], out itemCount))
                {
                    itemCount = 0;
                }
                ulong weaponInst = 0;
                if (!ulong.TryParse(tab.Value[0][4], out weaponInst))
                {
                    weaponInst = 0;
                }
                itemData.itemId = itemId;
                itemData.itemCount = itemCount;
                itemData.weaponInst = weaponInst;
                if (itemId == 1)
                {
                    PublicHolder.Instance.GlobalData.Bank.ResetJade(tab.Value[0][5], true);
                }
                else if (itemId == 2)
                {
                    PublicHolder.Instance.GlobalData.Bank.ResetCoin(tab.Value[0][5], true);
                }
                else if (PublicHolder.Instance.GlobalData.IsWeaponIDCorrect((int)itemId))
                {
                    PublicHolder.Instance.GlobalData.list_BanWeaponTemp.Add(new BanWeaponTemp((int)itemId, 1, weaponInst));
                }
                else
                {
                    PublicHolder.Instance.GlobalData.Treasure.Reset((TreasureName)itemId, tab.Value[0][5]);
                }
                lotteryItemDataList.Add(itemData);
                PlayCatPullAnim();
                Invoke("PlayCatAnim", 0.8f);
                Invoke("AddCatCoinSprite", 1.4f);
                PublicHolder.Instance.GlobalData.Logger("lottery itemlist count is" + lotteryItemDataList.Count);
                PublicHolder.Instance.GlobalData.Logger("lottery item1's id is" + lotteryItemDataList[0].itemId);
                PublicHolder.Instance.GlobalData.Logger("lottery item1's count is" + lotteryItemDataList[0].itemCount);
                Invoke("ShowLotteryResult", 2.3f);
                Invoke("PlayCatAudio", 1.8f);
                Invoke("PlayRollAudio", 1.4f);
            }
            else
            {
                PublicHolder.Instance.GlobalData.Logger(" exception on lottery");
            }
        }
    }

    /// <summary>
    /// Same layout as the five draw with ten groups; the last, i = 9, reads fields 38 to 41, so a
    /// full reply holds 42 fields.
    /// </summary>
    private void On10LotteryEntry(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.GlobalData.Logger(" on 10 lottery entry " + isSuccess + " tab is " + (tab != null ? tab.ToString() : "null"));
        PublicHolder.Instance.NetworkCallback.Callback_GoodLuckMultiplyTenWithFish_Event -= On10LotteryEntry;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        TrCover.gameObject.SetActive(false);
        if (isSuccess && tab != null)
        {
            int retCode = -1;
            if (!int.TryParse(tab.Value[0][0], out retCode))
            {
                retCode = -1;
            }
            PublicHolder.Instance.GlobalData.Bank.ResetFish(tab.Value[0][1]);
            if (retCode == 0)
            {
                TrCover.gameObject.SetActive(true);
				print(tab.Value[0]);
				print("10 lottery");
                lotteryItemDataList.Clear();

                for (int i = 0; i < 10; i++)
                {
                    LotteryItemData itemData = new LotteryItemData();
                    uint itemId = 0;
                    if (!uint.TryParse(tab.Value[0][i * 4 + 2], out itemId))
                    {
                        itemId = 0;
                    }
                    uint itemCount = 0;
                    if (!uint.TryParse(tab.Value[0][i * 4 + 3], out itemCount))
                    {
                        itemCount = 0;
                    }
                    ulong weaponInst = 0;
                    if (!ulong.TryParse(tab.Value[0][i * 4 + 4], out weaponInst))
                    {
                        weaponInst = 0;
                    }
                    itemData.itemId = itemId;
                    itemData.itemCount = itemCount;
                    itemData.weaponInst = weaponInst;
                    if (itemId == 1)
                    {
                        PublicHolder.Instance.GlobalData.Bank.ResetJade(tab.Value[0][i * 4 + 5], true);
                    }
                    else if (itemId == 2)
                    {
                        PublicHolder.Instance.GlobalData.Bank.ResetCoin(tab.Value[0][i * 4 + 5], true);
                    }
                    else if (PublicHolder.Instance.GlobalData.IsWeaponIDCorrect((int)itemId))
                    {
                        PublicHolder.Instance.GlobalData.list_BanWeaponTemp.Add(new BanWeaponTemp((int)itemId, 1, weaponInst));
                    }
                    else
                    {
                        PublicHolder.Instance.GlobalData.Treasure.Reset((TreasureName)itemId, tab.Value[0][i * 4 + 5]);
                    }
                    lotteryItemDataList.Add(itemData);
                }
                PlayCatPullAnim();
                Invoke("PlayCatAnim", 0.8f);
                Invoke("AddCatCoinSprite", 1.4f);
                PublicHolder.Instance.GlobalData.Logger("lottery itemlist count is" + lotteryItemDataList.Count);
                PublicHolder.Instance.GlobalData.Logger("lottery item1's id is" + lotteryItemDataList[0].itemId);
                PublicHolder.Instance.GlobalData.Logger("lottery item1's count is" + lotteryItemDataList[0].itemCount);
                Invoke("ShowLotteryResult", 2.3f);
                Invoke("PlayCatAudio", 1.8f);
                Invoke("PlayRollAudio", 1.4f);
            }
            else
            {
                PublicHolder.Instance.GlobalData.Logger(" exception on lottery");
            }      
        }
    }

    private void PlayCatAudio()
    {
        CSAudioControl.singleAudio.PlayCat();
    }
    private void PlayRollAudio()
    {
        CSAudioControl.singleAudio.PlayAu_ResultGetScore();
    }
    /// <summary>
    /// Drops the cover and stops the roll sound before showing results. An empty reward list shows
    /// nothing, but the cover still drops. A previous popup is destroyed before a new one is made.
    /// </summary>
    private void ShowLotteryResult()
    {
        TrCover.gameObject.SetActive(false);
        CSAudioControl.singleAudio.StopAu_ResultGetScore();
        if (lotteryItemDataList.Count > 0)
        {
            if (TheLotteryResult != null)
            {
                Destroy(TheLotteryResult);
            }
            TheLotteryResult = Instantiate(ObjLotteryResult) as GameObject;
            TheLotteryResult.GetComponent<CSLotteryResult>().ShowLottery(lotteryItemDataList, transform, is10Lottery, is5Lottery);
			// Only the five-draw flag is cleared here.
			is5Lottery = false;
            if (gameObject != null)
            {
                // Moves the cat in front of the popup; ChangeCatBack returns it to z -1.
                ChangeCatForward();
            }
        }
    }

    /// <summary>
    /// A coin sprite rides the cat's "run" bone at local z -10 and is destroyed after 0.8 s; any
    /// earlier one is removed first.
    /// </summary>
    private void AddCatCoinSprite()
    {
        if (TheCatCoinSprite != null)
        {
            Destroy(TheCatCoinSprite);
        }
        TheCatCoinSprite = Instantiate(ObjCatCoinSprite) as GameObject;
        TheCatCoinSprite.transform.parent = CatAnim.GetBoneTransform("run");
        TheCatCoinSprite.transform.localPosition = new Vector3(0, 0, -10);
        Destroy(TheCatCoinSprite, 0.8f);
    }

    /// <summary>
    /// Cancelling the pending CatMoe ends the idle loop, so moe does not interrupt the pull and run
    /// animations.
    /// </summary>
    public void PlayCatPullAnim()
    {
        CatAnim.animation.Stop("moe");
        CatAnim.animation.Play("pull");
        CancelInvoke("CatMoe");
    }
    /// <summary>
    /// Switches tabs by scaling to zero or one, leaving every object active.
    /// </summary>
    private void ClickRewordBtn()
    {
        RewardBtn[1].localScale = new Vector3(0f,0f,0f);
        RewardBtn[0].localScale = new Vector3(1f, 1f, 1f);
        FishGiftBtn[1].localScale = new Vector3(1f, 1f, 1f);
        FishGiftBtn[0].localScale = new Vector3(0f, 0f, 0f);
        TrRewardList.localScale = new Vector3(1f,1f,1f);
        TrBuyFishGift.localScale = new Vector3(0f, 0f, 0f); 
    }
    private void ClickFishGiftbtn()
    {
        FishGiftBtn[0].localScale = new Vector3(1f, 1f, 1f);
        FishGiftBtn[1].localScale = new Vector3(0f, 0f, 0f);
        RewardBtn[0].localScale = new Vector3(0f,0f,0f);
        RewardBtn[1].localScale = new Vector3(1f, 1f, 1f);
        TrRewardList.localScale = new Vector3(0f,0f,0f);
        TrBuyFishGift.localScale = new Vector3(1f,1f,1f); 
    }
    /// <summary>
    /// Sends the exchange chosen by a slot handler, which must set exchangeItemId and
    /// ExchangeBtnNum first. Buttons lock for 0.5 s, then the same heartbeat gating as the draws
    /// applies.
    /// </summary>
    public void ClickExchangebtn()
    {
        if (CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }
        CSBtnManager.singleBtnManager.DisableBtn(0.5f);
        Debug.Log(exchangeItemId);
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= ExchangeEntry;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += ExchangeEntry;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            ExchangeEntry(true);
        }
    }
    /// <summary>
    /// Self-unsubscribing entry; on success it requests the exchange with the slot index and item
    /// id.
    /// </summary>
    private void ExchangeEntry(bool isSuccess)
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= ExchangeEntry;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.NetworkCallback.Callback_ExchangeItemByFish_Event -= OnExchange;
            PublicHolder.Instance.NetworkCallback.Callback_ExchangeItemByFish_Event += OnExchange;
            PublicHolder.Instance.GlobalData.Logger(" exchange entry with btn num  " + ExchangeBtnNum + " item id is" + exchangeItemId);
            PublicHolder.Instance.GlobalData.client.ExchangeItemByFish(PublicHolder.Instance.GlobalData.myId, (byte)ExchangeBtnNum, (uint)exchangeItemId, true);
        }
    }

    /// <summary>
    /// Reply layout: 0 code, 1 fish balance, 2 item id, 3 weapon instance, then six groups of three
    /// from field 4: slot item id, cost, remaining count. Example: slot 5 reads fields 19, 20 and
    /// 21. Unlike the draws, fish updates only on success.
    /// </summary>
    private void OnExchange(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_ExchangeItemByFish_Event -= OnExchange;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.GlobalData.Logger(" on exchange " + isSuccess + " tab is " + (tab != null ? tab.ToString() : "null"));
        if (isSuccess && tab != null)
        {
            int retCode = -1;
            if (!int.TryParse(tab.Value[0][0], out retCode))
            {
                retCode = -1;
            }
            if (retCode == 0)
            {
				PublicHolder.Instance.GlobalData.Bank.ResetFish(tab.Value[0][1]);
                int itemId = 0;
                if (!int.TryParse(tab.Value[0][2], out itemId))
                {
                    itemId = 0;
                }
                ulong weaponInst = 0;
                if (!ulong.TryParse(tab.Value[0][3], out weaponInst))
                {
                    weaponInst = 0;
                }
                // Item 405 unlocks DragonList[5], weapon ids go to BanUIController with count 1,
                // and any other id adds one treasure.
                if (itemId == 405)
                {
                    PublicHolder.Instance.GlobalData.DragonList[5].Unlock();
                }
                else if (PublicHolder.Instance.GlobalData.IsWeaponIDCorrect(itemId))
                {
                    BanUIController.Instance.AddWeapon(weaponInst, itemId, 1);
                }
                else
                {
                    PublicHolder.Instance.GlobalData.Treasure.AddTreasure((TreasureName)itemId, 1);
                }
                if (TheExchangeResult != null)
                {
                    Destroy(TheExchangeResult);
                }
                TheExchangeResult = Instantiate(ObjExchangeResult) as GameObject;
                // The popup always shows a count of 1.
                TheExchangeResult.GetComponent<CSLotteryResult>().ShowExchangeReword((uint)itemId, (uint)1, transform);
                uint itemCost = 0;
                uint curCount = 0;
                uint itemIdChange = 0;
                for (int i = 0; i < 6; i++)
                {
                    GameProto.ExchangeItemData exitemData = new GameProto.ExchangeItemData();
                    if (!uint.TryParse(tab.Value[0][i * 3 + 4], out itemIdChange))
                    {
                        PublicHolder.Instance.GlobalData.Logger(" item id is not correct");
                        itemIdChange = 0;
                    }
                    if (!uint.TryParse(tab.Value[0][i * 3 + 5], out itemCost))
                    {
                        PublicHolder.Instance.GlobalData.Logger(" cost fish is not correct");
                        itemCost = 0;
                    }
                    if (!uint.TryParse(tab.Value[0][i * 3 + 6], out curCount))
                    {
                        PublicHolder.Instance.GlobalData.Logger(" left count is not correct");
                        curCount = 0;
                    }
                    // Only the id and remaining count are written back. ItemExchangeCost is not
                    // updated here, so slot clicks keep comparing against the costs from
                    // InitRandomExchangeItems.
                    exchangeItemDataList[i].itemId = itemIdChange;
                    exchangeItemDataList[i].curCount = curCount;
                }
				for(int i = 0; i < 6; i++)
                {
                    ExchangeItem 		= 	itemtable.GetRecordByKey((uint)exchangeItemDataList[i].itemId);
				    ItemExchangeCount[i]      = (int)exchangeItemDataList[i].curCount;
					STLeftTimes[i].Text = ItemExchangeCount[i].ToString();
					// Sold-out slots switch to the disabled button; slots with stock keep whatever
					// state they had.
					if(exchangeItemDataList[i].curCount <= 0)
                    {
                        ExchangeScrollList.ForceUpdate();
				        	ExchangeBtnDis[i].localScale = Vector3.one;
				        	ExchangeBtnEn[i].localScale = Vector3.zero;
				    }
				    // Textures are refreshed with -1 as the cost argument, unlike the real cost
				    // passed at init.
				    ExchangeRewardList[i].GetComponent<CSExchangeItemList>().SetExchangeItemTextures(ExchangeItem,-1);
                }
                ExchangeScrollList.ForceUpdate();
            }
        }
    }
    public void PlayCatAnim()
    {
        CatAnim.animation.Stop("pull");
        CatAnim.animation.Play("run");
    }
    /// <summary>
    /// Does nothing unless errCode is 0. Exactly six items are required; any other count shows
    /// error 6 and destroys this whole object.
    /// </summary>
    public void InitRandomExchangeItems(GetRandomExchangeItemsAck _stAck)
    {
        if (_stAck.errCode == 0)
        {
            PublicHolder.Instance.GlobalData.Logger("enter the check random list" + _stAck.items.Count);
            ItemFishCostTable = tableMgr.GetTable<FishConversionTable>();
            // The list from the ack is kept by reference, so OnExchange later writes into those
            // same item objects.
            exchangeItemDataList = _stAck.items;
            CSBtnManager.singleBtnManager.hideNinjaWarInterface();
            
			int i;
			if (exchangeItemDataList.Count == 6)
			{
				for(i = 0; i < 6; i++)
				{
					Debug.Log("exchange item count is" + exchangeItemDataList[i].curCount);
					Debug.Log("exchange itemid is" + (int)exchangeItemDataList[i].itemId);
				    ExchangeItem 		= 	itemtable.GetRecordByKey((uint)exchangeItemDataList[i].itemId);
				    ItemExchangeCount[i]      = (int)exchangeItemDataList[i].curCount;
					STLeftTimes[i].Text = ItemExchangeCount[i].ToString();
				    // Stored cost gates the fish check in each slot click handler.
				    ItemExchangeCost[i]        = (int)exchangeItemDataList[i].cost;
					if(exchangeItemDataList[i].curCount <= 0)
					{
				        	ExchangeBtnDis[i].localScale = Vector3.one;
				        	ExchangeBtnEn[i].localScale = Vector3.zero;
				    }
				    ExchangeRewardList[i].GetComponent<CSExchangeItemList>().SetExchangeItemTextures(ExchangeItem,ItemExchangeCost[i]);
                }
			}
			else
			{
				TheNinjaWarError = Instantiate(ObjNinjaWarError) as GameObject;
				TheNinjaWarError.GetComponent<CsNinjaWarError>().ShowErrorMessage(6);
                if (gameObject != null)
                {
                    Destroy(gameObject);
                }
			}
		}
	}

    /// <summary>
    /// Slot 0 handler. Ids 500 to 600 inclusive are refused with error 5 when weapon capacity is
    /// full; too few fish opens the buy prompt; otherwise it records the item and slot and sends
    /// via ClickExchangebtn. The other five handlers differ only in index.
    /// </summary>
    private void ClickExchangeItemBtn1()
    {
        if (exchangeItemDataList[0].itemId >= 500 && exchangeItemDataList[0].itemId <= 600 
            && PublicHolder.Instance.GlobalData.list_BanWeaponWithoutMaterial.Count >= PublicHolder.Instance.GlobalData.weaponPackageNum)
        {          
            TheNinjaWarError = Instantiate(ObjNinjaWarError) as GameObject;
            TheNinjaWarError.GetComponent<CsNinjaWarError>().ShowErrorMessage(5);
            return;
        }        
		if (PublicHolder.Instance.GlobalData.Bank.Fishs < (ulong)ItemExchangeCost[0])
        {
			CSBtnManager.singleBtnManager.ShowBuyCoin(3);
        }
		else
		{
			SetExchangeItemID((int)exchangeItemDataList[0].itemId);
			ExchangeBtnNum = 0;
			ClickExchangebtn();
		}
    }
    /// <summary>
    /// Slot index 1.
    /// </summary>
    private void ClickExchangeItemBtn2()
    {
        if (exchangeItemDataList[1].itemId >= 500 && exchangeItemDataList[1].itemId <= 600
            && PublicHolder.Instance.GlobalData.list_BanWeaponWithoutMaterial.Count >= PublicHolder.Instance.GlobalData.weaponPackageNum)
        {
            TheNinjaWarError = Instantiate(ObjNinjaWarError) as GameObject;
            TheNinjaWarError.GetComponent<CsNinjaWarError>().ShowErrorMessage(5);
            return;
        }
		if (PublicHolder.Instance.GlobalData.Bank.Fishs < (ulong)ItemExchangeCost[1])
        {
			CSBtnManager.singleBtnManager.ShowBuyCoin(3);
        }
		else
		{
			SetExchangeItemID((int)exchangeItemDataList[1].itemId);
			ExchangeBtnNum = 1;
			ClickExchangebtn();
		}
    }
    /// <summary>
    /// Slot index 2.
    /// </summary>
    private void ClickExchangeItemBtn3()
    {
        if (exchangeItemDataList[2].itemId >= 500 && exchangeItemDataList[2].itemId <= 600
            && PublicHolder.Instance.GlobalData.list_BanWeaponWithoutMaterial.Count >= PublicHolder.Instance.GlobalData.weaponPackageNum)
        {
            TheNinjaWarError = Instantiate(ObjNinjaWarError) as GameObject;
            TheNinjaWarError.GetComponent<CsNinjaWarError>().ShowErrorMessage(5);
            return;
        }
		if (PublicHolder.Instance.GlobalData.Bank.Fishs < (ulong)ItemExchangeCost[2])
        {
			CSBtnManager.singleBtnManager.ShowBuyCoin(3);
        }
		else
		{
			SetExchangeItemID((int)exchangeItemDataList[2].itemId);
			ExchangeBtnNum = 2;
			ClickExchangebtn();
		}
    }
    /// <summary>
    /// Slot index 3.
    /// </summary>
    private void ClickExchangeItemBtn4()
    {
        if (exchangeItemDataList[3].itemId >= 500 && exchangeItemDataList[3].itemId <= 600
             && PublicHolder.Instance.GlobalData.list_BanWeaponWithoutMaterial.Count >= PublicHolder.Instance.GlobalData.weaponPackageNum)
        {
            TheNinjaWarError = Instantiate(ObjNinjaWarError) as GameObject;
            TheNinjaWarError.GetComponent<CsNinjaWarError>().ShowErrorMessage(5);
            return;
        }
		if (PublicHolder.Instance.GlobalData.Bank.Fishs < (ulong)ItemExchangeCost[3])
        {
			CSBtnManager.singleBtnManager.ShowBuyCoin(3);
        }
		else
		{
			SetExchangeItemID((int)exchangeItemDataList[3].itemId);
			ExchangeBtnNum = 3;
			ClickExchangebtn();
		}
    }
    /// <summary>
    /// Slot index 4.
    /// </summary>
    private void ClickExchangeItemBtn5()
    {
        if (exchangeItemDataList[4].itemId >= 500 && exchangeItemDataList[4].itemId <= 600
            && PublicHolder.Instance.GlobalData.list_BanWeaponWithoutMaterial.Count >= PublicHolder.Instance.GlobalData.weaponPackageNum)
        {
            TheNinjaWarError = Instantiate(ObjNinjaWarError) as GameObject;
            TheNinjaWarError.GetComponent<CsNinjaWarError>().ShowErrorMessage(5);
            return;
        }
		if (PublicHolder.Instance.GlobalData.Bank.Fishs < (ulong)ItemExchangeCost[4])
        {
			CSBtnManager.singleBtnManager.ShowBuyCoin(3);
        }
		else
		{
			SetExchangeItemID((int)exchangeItemDataList[4].itemId);
			ExchangeBtnNum = 4;
			ClickExchangebtn();
		}
    }
    /// <summary>
    /// Slot index 5, the last entry the six-slot list provides.
    /// </summary>
    private void ClickExchangeItemBtn6()
    {
        if (exchangeItemDataList[5].itemId >= 500 && exchangeItemDataList[5].itemId <= 600
             && PublicHolder.Instance.GlobalData.list_BanWeaponWithoutMaterial.Count >= PublicHolder.Instance.GlobalData.weaponPackageNum)
        {
            TheNinjaWarError = Instantiate(ObjNinjaWarError) as GameObject;
            TheNinjaWarError.GetComponent<CsNinjaWarError>().ShowErrorMessage(5);
            return;
        }
		if (PublicHolder.Instance.GlobalData.Bank.Fishs < (ulong)ItemExchangeCost[5])
        {
			CSBtnManager.singleBtnManager.ShowBuyCoin(3);
        }
		else
		{
			SetExchangeItemID((int)exchangeItemDataList[5].itemId);
			ExchangeBtnNum = 5;
			ClickExchangebtn();
		}
    }
    /// <summary>
    /// Uses package ids 1 and 2, the same keys Start looks up in FishPackageTable.
    /// </summary>
    private void ClickBuyFishGift1()
    {
        SetFishGiftId(1);
        ClickBuyFishGiftbtn();
    }
    private void ClickBuyFishGift2()
    {
        SetFishGiftId(2);
        ClickBuyFishGiftbtn();
    }
	
    /// <summary>
    /// Same lock and heartbeat gating as the exchange, with ClickBuyFishGiftbtnEntry as the entry
    /// step.
    /// </summary>
    public void ClickBuyFishGiftbtn()
    {
        if (CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }
        CSBtnManager.singleBtnManager.DisableBtn(0.5f);
        Debug.Log(fishGiftId);
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= ClickBuyFishGiftbtnEntry;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += ClickBuyFishGiftbtnEntry;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            ClickBuyFishGiftbtnEntry(true);
        }
    }
    private void ClickBuyFishGiftbtnEntry(bool isSuccess)
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= ClickBuyFishGiftbtnEntry;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.NetworkCallback.Callback_BuyFish_Event -= OnClickBuyFishGiftbtn;
            PublicHolder.Instance.NetworkCallback.Callback_BuyFish_Event += OnClickBuyFishGiftbtn;
            PublicHolder.Instance.GlobalData.client.BuyFish(PublicHolder.Instance.GlobalData.myId, (byte)fishGiftId, true);
        }
    }

    /// <summary>
    /// retCode starts at -10, so a failed or null reply shows no result. Jade (field 1) and fish
    /// (field 2) are applied whenever at least four fields arrive, even if the code is non-zero;
    /// field 3 is the amount shown.
    /// </summary>
    private void OnClickBuyFishGiftbtn(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_BuyFish_Event -= OnClickBuyFishGiftbtn;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        int retCode = -10;
        if (isSuccess && tab != null)
        {
            if (!int.TryParse(tab.Value[0][0], out retCode))
            {
                retCode = -10;
            }
            if (tab.FieldCount >= 4)
            {
                PublicHolder.Instance.GlobalData.Bank.ResetJade(tab.Value[0][1], true);
                PublicHolder.Instance.GlobalData.Bank.ResetFish(tab.Value[0][2]);
            }          
        }
        if (retCode == 0)
        {
            if (TheExchangeResult != null)
            {
                Destroy(TheExchangeResult);
            }
            TheExchangeResult = Instantiate(ObjExchangeResult) as GameObject;
            uint buyAmount = 0;
            if (!uint.TryParse(tab.Value[0][3], out buyAmount))
            {
                buyAmount = 0;
            }
            // The popup is shown with item id 4 and the parsed amount.
            TheExchangeResult.GetComponent<CSLotteryResult>().ShowExchangeReword((uint)4, buyAmount, transform);
        }
    }
    /// <summary>
    /// z -45 puts the cat in front of the result popup.
    /// </summary>
    public void ChangeCatForward()
    {
        TrCatAnim.localPosition = new Vector3(TrCatAnim.localPosition.x, TrCatAnim.localPosition.y, -45);

    }
    /// <summary>
    /// Refreshes the scroll list and returns the cat to z -1.
    /// </summary>
    public void ChangeCatBack()
    {
        ExchangeScrollList.ForceUpdate();
        TrCatAnim.localPosition = new Vector3(TrCatAnim.localPosition.x, TrCatAnim.localPosition.y, -1);

    }

    /// <summary>
    /// Called on bank changes; the label is refreshed 0.1 s later, not during the notify call.
    /// </summary>
    public void UpdateFishNum()
    {
        Invoke("RealUpdateFishNum", 0.1f);
    }
    private void RealUpdateFishNum()
    {
        PublicHolder.Instance.GlobalData.Logger("updatefishnum");
        MyFishCount.Text = PublicHolder.Instance.GlobalData.Bank.Fishs.ToString();
    }
    private void SetExchangeItemID(int _exitemId)
    {
        exchangeItemId = _exitemId;
    }
    private void SetFishGiftId(int _fishGiftId)
    {
        fishGiftId = _fishGiftId;
    }
    public void ClickBuyFishBtn()
    {
        if (CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }
        CSBtnManager.singleBtnManager.ShowBuyFishGift();
    }
    /// <summary>
    /// Ignored while buttons are locked; replaces any open material exchange dialog and hands it
    /// the UI camera.
    /// </summary>
    public void ClickExchangeMaterialBtn()
    {
        if (CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }
        if (TheExchangeFishByMaterial != null)
        {
            Destroy(TheExchangeFishByMaterial);
        }
        TheExchangeFishByMaterial = Instantiate(ObjExchangeFishByMaterial) as GameObject;
        ExchangeFishByMaterial _exMater = TheExchangeFishByMaterial.GetComponent<ExchangeFishByMaterial>();
        _exMater.setCamera(objUICamera);
    }

    /// <summary>
    /// The first moe plays after 2 s, then CatMoe repeats every 5 s until PlayCatPullAnim cancels
    /// it.
    /// </summary>
    public void PlayCatMoeAnim()
    {
        Invoke("CatMoe", 2f);
    }
    private void CatMoe()
    {
        CatAnim.animation.Play("moe");
        Invoke("CatMoe", 5f);
    }

    /// <summary>
    /// Removes every network and bank handler this component can register, so a late reply does not
    /// reach a destroyed object, and stops the five-draw polling loop.
    /// </summary>
    void OnDestroy()
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= BeforeLotteryEntry;
        PublicHolder.Instance.NetworkCallback.Callback_GoodLuckWithFish_Event -= OnLotteryEntry;
        PublicHolder.Instance.NetworkCallback.Callback_GoodLuckMultiplyTenWithFish_Event -= On10LotteryEntry;

        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= ExchangeEntry;
        PublicHolder.Instance.NetworkCallback.Callback_ExchangeItemByFish_Event -= OnExchange;
        PublicHolder.Instance.NetworkCallback.Callback_GetLotter5Info_Event -= OnLottery5Info;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= BeforeLottery5Entry;
        PublicHolder.Instance.NetworkCallback.Callback_GoodLuckMultiplyFiveWithFish_Event -= On5LotteryEntry;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= ClickBuyFishGiftbtnEntry;
        PublicHolder.Instance.NetworkCallback.Callback_BuyFish_Event -= OnClickBuyFishGiftbtn;
        PublicHolder.Instance.GlobalData.Bank.DelNotify(new CSGlobalData.BankSystem.NotifyMe(UpdateFishNum));
		CancelInvoke("UpdateLottery5Info");
    }
}
