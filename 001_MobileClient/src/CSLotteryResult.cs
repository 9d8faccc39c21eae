/*
 * Shows the reward popup for a lottery draw or an exchange and parents it to the main camera. A
 * caller passes item data and the lottery panel transform to ShowLottery or ShowExchangeReword. A
 * single item goes into one of three preset slots chosen by its item id range, while multi-draw
 * results spawn reward cells in a grid. TrParent, stored by both show methods, lets the share
 * handlers move and re-layer the lottery's cat animation. Start turns the lottery interface's
 * MarkUGUI on, and ClickAcceptBtn turns it off again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameProto;

public class CSLotteryResult : MonoBehaviour
{
    /// <summary>
    /// Local offset applied in Start, after the popup is reparented under the main camera.
    /// </summary>
    public Vector3 vPosOnCamera;

    public Transform TrLotteryItem;
    /// <summary>
    /// Slot arrays are indexed by reward kind: 0 is card or piece, 1 is dragon, 2 is skill. Only
    /// slot 0 fills LotteryItem1Count.
    /// </summary>
    public CSReuseablePicture[] LotteryItem1;
    public CSReuseablePicture[] LotteryItem1Name;
    public CCNumericSprite[] LotteryItem1Count;

    private MobileClient.Item LotteryItem;
    private int ItemCount;

    public GameObject ObjShareFriend;
    public Transform TrAcceptBtn;
    public Transform TrShareBtn;

    public GameObject Obj10LotterReward;//十连抽
    /// <summary>
    /// Set by both show methods. When it is null, the share handlers skip moving the cat animation.
    /// </summary>
    private Transform TrParent;
    /// <summary>
    /// Picks the cat's restore depth in OnCloseShareBtn. When false, ClickShareBtn also shifts the
    /// item group left.
    /// </summary>
    public bool isLotteryResult = false;
    // Use this for initialization
    void Start()
    {

        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = vPosOnCamera;
        // Uses Unity's object truth test, so the step is skipped when the interface is missing or
        // destroyed.
        if (CSBtnManager.singleBtnManager.TheLotteryInterface)
        {
            CSBtnManager.singleBtnManager.TheLotteryInterface.GetComponent<CSLottery>().MarkUGUI.SetActive(true);
        }
    }
    // Update is called once per frame
    void Update()
    {
    }
    public void ShowLottery(System.Collections.Generic.List<GameProto.LotteryItemData> _lotteryitemdata, Transform _TrParent,bool is10Lottery,bool is5Lottery=false)
    {
        TrParent = _TrParent;

        int ItemTablecount = _lotteryitemdata.Count;
        MobileClient.TableManager TableManagerinstance = MobileClient.SystemEnv.GetInstance().GetManager<MobileClient.TableManager>();
        MobileClient.ItemTable itemtable = TableManagerinstance.GetTable<MobileClient.ItemTable>() as MobileClient.ItemTable;
        if (!is10Lottery)
        {//一次抽
            // A single draw whose list does not hold exactly one item returns after storing
            // TrParent, so nothing is shown.
            if (ItemTablecount != 1)
                return;

            TrLotteryItem.gameObject.SetActive(true);

            // Routing by id: 1–299 or above 1000 go to slot 0, and 401–499 go to slot 1. Anything
            // else, including 0, 300–400 and 500–1000, falls to slot 2. For example, id 250 gets
            // slot 0 with its name.
            if ((_lotteryitemdata[0].itemId > 0 && _lotteryitemdata[0].itemId < 300) || _lotteryitemdata[0].itemId > 1000)
            {//可复用卡和棋子
                LotteryItem = itemtable.GetRecordByKey(_lotteryitemdata[0].itemId);
                LotteryItem1[0].DoAnim(LotteryItem.PictrueID, false);
                if (_lotteryitemdata[0].itemId > 201)
                {//可复用卡
                    LotteryItem1Name[0].DoAnim(LotteryItem.NamePictrue, false);
                }
                else
                {
                    // Scaling to zero hides the name image without deactivating it; id 150 takes
                    // this path.
                    LotteryItem1Name[0].transform.localScale = new Vector3(0, 0, 0);

                }
                LotteryItem1[0].gameObject.SetActive(true);
                LotteryItem1Count[0].Text = "X" + _lotteryitemdata[0].itemCount;
            }
            else if (_lotteryitemdata[0].itemId > 400 && _lotteryitemdata[0].itemId < 500)
            {//龙
                LotteryItem = itemtable.GetRecordByKey(_lotteryitemdata[0].itemId);
                LotteryItem1[1].DoAnim(LotteryItem.PictrueID, false);
                LotteryItem1Name[1].DoAnim(LotteryItem.NamePictrue, false);
                LotteryItem1[1].gameObject.SetActive(true);
                // Only a dragon from ShowLottery unlocks DragonList[5] and sets CSNinja's
                // isSyncTimeGift. ShowExchangeReword does neither.
                PublicHolder.Instance.GlobalData.DragonList[5].Unlock();
                CSNinja.singleNinja.isSyncTimeGift = true;
            }
            else
            {//一次技能
                LotteryItem = itemtable.GetRecordByKey(_lotteryitemdata[0].itemId);
                LotteryItem1[2].DoAnim(LotteryItem.PictrueID, false);
                LotteryItem1Name[2].DoAnim(LotteryItem.NamePictrue, false);
                LotteryItem1[2].gameObject.SetActive(true);
            }
        }
        else
        {
            if (is5Lottery)
            {
                for (int i = 0; i < _lotteryitemdata.Count; i++)
                {
                    GameObject obj = Instantiate(Obj10LotterReward) as GameObject;
                    // Reward cells are placed under the popup's first child.
                    obj.transform.parent = transform.GetChild(0);
                    // Grid of 5 columns spaced 30 apart, with rows 45 apart. Because the column is
                    // (i+1)%5, i=0 lands at x=-92 and i=4 wraps to x=-122. For i=6:
                    // x=-122+30*2=-62, y=30-45=-15. This five-draw layout starts 22 units lower
                    // than the ten-draw one.
                    obj.transform.localPosition = new Vector3(-122 + 30 * ((i + 1) % 5), 30 - (i / 5) * 45, -3);
                    obj.GetComponent<CS10LotterRewardItem>().ShowLotterItem(_lotteryitemdata[i].itemId, _lotteryitemdata[i].itemCount);
                }

            }
            else
            {
                for (int i = 0; i < _lotteryitemdata.Count; i++)
                {
                    GameObject obj = Instantiate(Obj10LotterReward) as GameObject;
                    obj.transform.parent = transform.GetChild(0);
                    // Same grid as the five-draw branch but with the first row at y=52. For i=6:
                    // y=52-45=7.
                    obj.transform.localPosition = new Vector3(-122 + 30 * ((i + 1) % 5), 52 - (i / 5) * 45, -3);
                    obj.GetComponent<CS10LotterRewardItem>().ShowLotterItem(_lotteryitemdata[i].itemId, _lotteryitemdata[i].itemCount);
                }
            }
        }

    }
    /// <summary>
    /// Routes by the same id ranges as ShowLottery but has no count check. A fish gift hides the
    /// share button and moves the accept button to (12, -93).
    /// </summary>
    public void ShowExchangeReword(uint _itemId, uint _itemCount, Transform _TrParent,bool isFishGift=false)
    {
        this.TrParent = _TrParent;
        if (isFishGift)
        {
            this.TrShareBtn.gameObject.SetActive(false);
            this.TrAcceptBtn.localPosition = new Vector3(12, -93, -1);
        }
        MobileClient.TableManager TableManagerinstance = MobileClient.SystemEnv.GetInstance().GetManager<MobileClient.TableManager>();
        MobileClient.ItemTable itemtable = TableManagerinstance.GetTable<MobileClient.ItemTable>() as MobileClient.ItemTable;
        this.TrLotteryItem.gameObject.SetActive(true);
        if ((_itemId > 0 && _itemId < 300) || _itemId > 1000)
        {//可复用卡和棋子
            LotteryItem = itemtable.GetRecordByKey(_itemId);
            LotteryItem1[0].DoAnim(LotteryItem.PictrueID, false);
            LotteryItem1[0].gameObject.SetActive(true);
            if (_itemId > 201)
            {//可复用卡
                LotteryItem1Name[0].DoAnim(LotteryItem.NamePictrue, false);
            }
            else
            {
                LotteryItem1Name[0].transform.localScale = new Vector3(0, 0, 0);
            }
            LotteryItem1Count[0].Text = "X" + _itemCount;
        }
        else if (_itemId > 400 && _itemId < 500)
        {//龙
            LotteryItem = itemtable.GetRecordByKey(_itemId);
            LotteryItem1[1].DoAnim(LotteryItem.PictrueID, false);
            LotteryItem1Name[1].DoAnim(LotteryItem.NamePictrue, false);
            LotteryItem1[1].gameObject.SetActive(true);
        }
        else
        {//一次技能
            LotteryItem = itemtable.GetRecordByKey(_itemId);
            LotteryItem1[2].DoAnim(LotteryItem.PictrueID, false);
            LotteryItem1Name[2].DoAnim(LotteryItem.NamePictrue, false);
            LotteryItem1[2].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Destroy is deferred until the end of the frame, so the MarkUGUI reset below still runs after
    /// it.
    /// </summary>
    void ClickAcceptBtn()
    {
        if (this.gameObject != null)
        {
            CSBtnManager.singleBtnManager.ClickLotteryResultAcceptBtn();
            Destroy(this.gameObject);
        }
        if (CSBtnManager.singleBtnManager.TheLotteryInterface)
        {
            CSBtnManager.singleBtnManager.TheLotteryInterface.GetComponent<CSLottery>().MarkUGUI.SetActive(false);
        }
    }
    void ClickShareBtn()
    {
        // The share popup gets this transform as its TrParent.
        GameObject shareObj = Instantiate(ObjShareFriend) as GameObject;
        shareObj.GetComponent<CSShareLogic>().PSCharacter.gameObject.SetActive(false);
        shareObj.GetComponent<CSShareLogic>().TrParent = this.transform;
        if (!isLotteryResult)
        {
            TrLotteryItem.parent.localPosition = new Vector3(-75, 40, -1);
        }
        TrAcceptBtn.gameObject.SetActive(false);
        if (TrParent != null)
        {
            // A TrParent without a CSLottery component makes the access throw. The exception is
            // logged and the rest of the share setup is kept.
            try
            {
                TrParent.GetComponent<CSLottery>().TrCatAnim.localPosition = new Vector3(62, 0, -165);
                // Moving the cat to the "BG" layer goes with pushing it back to z -165 while
                // sharing.
                TrParent.GetComponent<CSLottery>().TrCatAnim.gameObject.layer = LayerMask.NameToLayer("BG");
            }
            catch (System.Exception _event)
            {
                PublicHolder.Instance.GlobalData.Logger(" click share btn exception " + _event.Message, false);
            }

        }
    }
    /// <summary>
    /// Reverses ClickShareBtn: it re-centres the item group whatever isLotteryResult is and shows
    /// accept again.
    /// </summary>
    void OnCloseShareBtn()
    {
        TrLotteryItem.parent.localPosition = Vector3.zero;
        TrAcceptBtn.gameObject.SetActive(true);
        if (TrParent != null)
        {
            try
            {
                TrParent.GetComponent<CSLottery>().TrCatAnim.gameObject.layer = LayerMask.NameToLayer("Default");
                if (isLotteryResult)
                {
                    // The cat's restore depth differs: z -45 when isLotteryResult is true, -1
                    // otherwise.
                    TrParent.GetComponent<CSLottery>().TrCatAnim.localPosition = new Vector3(116, -18, -45);
                }
                else
                {
                    TrParent.GetComponent<CSLottery>().TrCatAnim.localPosition = new Vector3(116, -18, -1);
                }
            }
            catch (System.Exception _event)
            {
                PublicHolder.Instance.GlobalData.Logger(" click share btn exception " + _event.Message, false);
            }

        }
    }
}
