/*
 * Runs a two-package fish gift panel. Awake caches the tables, and Start pins the panel to the
 * main camera, fills in the costs and rewards of package records 1 and 2, and shows the lottery
 * mask. A buy click checks jades against the cost, then stores the gift id and goes through
 * ClickBuyFishGiftbtn. That method sends the request at once if the heartbeat passes; otherwise it
 * waits for a network status change first. The BuyFish reply updates the bank and opens an
 * exchange result panel, and OnDestroy removes both handlers and hides the mask again.
 */
using UnityEngine;
using System;
using MobileClient;
using DataFormat;
using ClientProvider;
using UnityEngine.UI;

public class CSFishGift : MonoBehaviour
{
    public Vector3 vPosOnCamera;
    public SpriteText MyFishCount;
	/// <summary>
	/// Set by SetFishGiftId just before each purchase, then cast to byte and sent as the package
	/// key (1 or 2).
	/// </summary>
	private int fishGiftId;
    public GameObject ObjExchangeResult;
    /// <summary>
    /// Holds at most one result panel at a time; a new success destroys the previous one before
    /// creating another.
    /// </summary>
    private GameObject TheExchangeResult;

    public CCNumericSprite BambooCost;
    public CCNumericSprite MapleCost;

    public SpriteText BambooReward;
    public SpriteText MapleReward;

    private TableManager tableMgr;
    private FishPackageTable Fishtable;
    private FishPackage fishBamboo;
    private FishPackage fishMaple;

    private FishConversion ItemFishCost;
    private FishConversionTable ItemFishCostTable;
    private ItemTable itemtable;

    /// <summary>
    /// The tables are cached here so that Start can read records from them.
    /// </summary>
    void Awake()
    {
        tableMgr = SystemEnv.GetInstance().GetManager<TableManager>();
        Fishtable = tableMgr.GetTable<FishPackageTable>();
        ItemFishCostTable = tableMgr.GetTable<FishConversionTable>();
        itemtable = tableMgr.GetTable<ItemTable>();
    }

    void Start()
    {
		// Parenting to the camera and then setting the local position keeps the panel at
		// vPosOnCamera relative to the camera.
		transform.parent = Camera.mainCamera.transform;
		transform.localPosition = vPosOnCamera;
		MyFishCount.Text = Convert.ToString(PublicHolder.Instance.GlobalData.Bank.Fishs);
		// Keys 1 and 2 match the gift ids that ClickBuyFishGift1 and ClickBuyFishGift2 pass on.
		fishBamboo = Fishtable.GetRecordByKey(1);
        fishMaple = Fishtable.GetRecordByKey(2);

        BambooCost.Text = fishBamboo.Use_gouyu.ToString();
        MapleCost.Text = fishMaple.Use_gouyu.ToString();


        BambooReward.Text = fishBamboo.Get_Fish.ToString();
        MapleReward.Text = fishMaple.Get_Fish.ToString();

        // The mask stays active while this panel exists; OnDestroy deactivates it.
        if (CSBtnManager.singleBtnManager.TheLotteryInterface)
        {
            CSBtnManager.singleBtnManager.TheLotteryInterface.GetComponent<CSLottery>().MarkUGUI_2.SetActive(true);
           
        }
    }

    void Update()
    {
    }

    void ClickBuyFishGift1()
    {
        // With too few jades (for example 40 against a cost of 50), the coin purchase panel opens
        // and no request is sent.
        if (PublicHolder.Instance.GlobalData.Bank.Jades < fishBamboo.Use_gouyu)
        {
            CSBtnManager.singleBtnManager.ShowBuyCoin(0);
        }
        else
        {
            SetFishGiftId(1);

            ClickBuyFishGiftbtn();
        }

    }
    /// <summary>
    /// Same flow as ClickBuyFishGift1, but uses record 2 and gift id 2.
    /// </summary>
    void ClickBuyFishGift2()
    {
        if (PublicHolder.Instance.GlobalData.Bank.Jades < fishMaple.Use_gouyu)
        {
            CSBtnManager.singleBtnManager.ShowBuyCoin(0);
        }
        else
        {
            SetFishGiftId(2);

            ClickBuyFishGiftbtn();
        }

    }


    public void ClickBuyFishGiftbtn()
    {
        // The isBtnNotWork check together with DisableBtn(0.5f) drops any repeated tap that comes
        // within half a second.
        if (CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }
        CSBtnManager.singleBtnManager.DisableBtn(0.5f);

        // If the heartbeat fails, the send is deferred. Removing the handler before adding it
        // keeps a single subscription across repeated taps, and the pending sends are cleared
        // before calling EnableServer(false).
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

    /// <summary>
    /// The handler unsubscribes first, so one status change triggers it once. On failure it only
    /// hides the wait circle; on success it registers the reply handler before sending.
    /// </summary>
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
    /// The reply is read from row 0: column 0 holds the result code, 1 the jades, 2 the fish and 3
    /// the goods id. mycode defaults to -10, so a failed call, a null table or an unparsable code
    /// shows no result.
    /// </summary>
    private void OnClickBuyFishGiftbtn(bool isSuccess ,DataFormat.Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_BuyFish_Event -= OnClickBuyFishGiftbtn;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;

        int mycode = -10;
        if (isSuccess && tab != null)
        {
            if (!int.TryParse(tab.Value[0][0], out mycode))
            {
                mycode = -10;
            }

            // The bank is reset only when the reply has at least four fields.
            if (tab.FieldCount >= 4)
            {

                PublicHolder.Instance.GlobalData.Bank.ResetJade(tab.Value[0][1], true);
                PublicHolder.Instance.GlobalData.Bank.ResetFish(tab.Value[0][2]);
            }
        }

        // Only result code 0 opens an exchange result panel.
        if (mycode == 0)
        {
            if (TheExchangeResult != null)
            {
                Destroy(TheExchangeResult);
            }
            TheExchangeResult = (GameObject)Instantiate(ObjExchangeResult);
            uint mygoodId=0;
            // An unparsable goods id falls back to 0 before it is passed to ShowExchangeReword
            // with type 4.
            if (!uint.TryParse(tab.Value[0][3], out mygoodId))
            {
                mygoodId = 0;
            }
            TheExchangeResult.GetComponent<CSLotteryResult>().ShowExchangeReword(4, mygoodId, null, true);
        }
    }


    private void SetFishGiftId(int _fishGiftId)//渔夫ID1捕　ID2枫 
    {
        fishGiftId = _fishGiftId;
    }

    /// <summary>
    /// Destroying the panel triggers OnDestroy, which does the cleanup.
    /// </summary>
    public void ClickCloseBuyGift()
    {
        {
            if (gameObject != null)
            {
                Destroy(gameObject);
            }
        }
    }
    /// <summary>
    /// Removing both handlers stops a pending status change or reply from reaching a destroyed
    /// panel.
    /// </summary>
    void OnDestroy()
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= ClickBuyFishGiftbtnEntry;
        PublicHolder.Instance.NetworkCallback.Callback_BuyFish_Event -= OnClickBuyFishGiftbtn;
        if (CSBtnManager.singleBtnManager.TheLotteryInterface)
        {
            CSBtnManager.singleBtnManager.TheLotteryInterface.GetComponent<CSLottery>().MarkUGUI_2.SetActive(false);
        }
    }


}
