/*
 * Lists the player's exchangeable materials and trades them for fish through the server. Start
 * parents the panel to the main camera and requests the material list, waiting for
 * NetStatusChangedEvent first when the connection is down. onCheckExchangeMaterial turns the reply
 * rows into LotteryList items, each of whose exchange buttons starts ClickExchange, which follows
 * the same connect-then-send path. OnExchange then applies the result to the bank, the item count
 * and a result popup. Each handler unsubscribes itself when it fires, and OnDestroy removes all of
 * them and reactivates the camera passed to setCamera.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using ClientProvider;
using DataFormat;
public class ExchangeFishByMaterial : MonoBehaviour {

    public Vector3 vPosOnCamera;
    public Transform gridObjTran;
    public GameObject childItem;
    public Button closeBt;
    public Canvas canvas;
    public GameObject ObjExchangeResult;
    GameObject TheExchangeResult;
    public GameObject ObjMessage;
    public GameObject ObjScrollRect;
    GridLayoutGroup grid;
    /// <summary>
    /// Holds one entry per shown item, in the order the rows arrived; when it is empty, ObjMessage
    /// is shown.
    /// </summary>
    List<GameObject> childrenList;
    int itemID;
    /// <summary>
    /// Set once a click passes validation, so further clicks are ignored while a request is being
    /// prepared.
    /// </summary>
    bool isExchanging;
    int exchangeNum;
    GameObject ObjCamera;
    
    void Awake() {
        closeBt.onClick.AddListener( () => {
            ClickCloseBt();
        } );
    }
    
    void Start () {
        transform.parent = Camera.main.transform;
        transform.localPosition = vPosOnCamera;

        grid = gridObjTran.GetComponent<GridLayoutGroup>();
        childrenList = new List<GameObject>();

        checkExchangMaterial();
    }

    /// <summary>
    /// The camera stays hidden while this panel exists and is shown again in OnDestroy, so
    /// setCamera has to be called before the panel is destroyed.
    /// </summary>
    public void setCamera(GameObject camera){
        ObjCamera = camera;
        ObjCamera.SetActive(false);
    }

    void Update () {
	
	}

    bool dealZeroItem() {

        if (childrenList.Count == 0) {
            ObjMessage.SetActive(true);
            return true;
        } else {
            return false;
        }
    }

    void dealDrag() {

        // With four items or fewer, the scroll rect is switched off so the grid cannot be dragged.
        if (childrenList.Count <= 4) {
            ScrollRect sr = ObjScrollRect.GetComponent<ScrollRect>();
            sr.enabled = false;
        }
    }

    void setData() {
        // constraintCount follows the live item count, overwriting the decrements that addItem
        // made for skipped rows.
        grid.constraintCount = childrenList.Count;

        if (childrenList.Count == 0) {
            return;
        }

        GameObject obj = childrenList[childrenList.Count - 1];
        LotteryList lList = obj.GetComponent<LotteryList>();
        // The last item hides its split line, so no separator follows the final entry.
        lList.setLight(false);

        // Invoke finds dealDrag by its name after 0.5 seconds, so renaming that method silently
        // stops this call.
        Invoke("dealDrag", 0.5f);
    }

    void initMaterialItems(List<List<string>> list) {
        ObjMessage.SetActive(false);
        foreach (List<string> nextList in list) {
            addItem(nextList);
        }

        dealZeroItem();

        setData();
    }

    void addItem(List<string> list) {
        int materialNum = 0;
        int fishNum = 0;
        // Row layout is id, material count, fish per material; a count that is unparsable or not
        // above 0 skips the row.
        int.TryParse(list[1], out materialNum);
        int.TryParse(list[2], out fishNum);
        if (materialNum <= 0) {
            grid.constraintCount--;
            return;
        }
        GameObject childItemObj = (GameObject)Instantiate(childItem);
        childItemObj.transform.parent = gridObjTran;
        LotteryList subObjLottery = childItemObj.GetComponent<LotteryList>();
        subObjLottery.set(list[0], materialNum, fishNum);
        childrenList.Add(childItemObj);

        // The lambda captures this item's LotteryList, so each button reports its own item.
        subObjLottery.exchangeBt.onClick.AddListener(()=>ClickExchange(subObjLottery));
    } 

    void updateItem(GameObject subObj, int materialNum) {
        if (subObj == null) {
            return;
        }
        // A count of 0 removes the item from the list and the scene and rebuilds the grid; any
        // other count only updates the label.
        if (materialNum == 0) {
            childrenList.Remove(subObj);
            Destroy(subObj);

            dealZeroItem();

            setData();
        } else {
            LotteryList lList = subObj.GetComponent<LotteryList>();
            lList.setMaterialNum(materialNum);
        }
    }

    GameObject findItem(string id) {
        foreach (GameObject obj in childrenList) {
            LotteryList subObj = obj.GetComponent<LotteryList>();
            if (subObj.id == id) {
                return obj;
            }
        }
        return null;
    }
    private void checkExchangMaterial() {
        // When HeartBeat returns false, the handler is removed before it is added so it is
        // subscribed once. The wait circle shows, queued sends are dropped and EnableServer(false)
        // is called; checkExchangeMaterialEntry then runs when the network status changes.
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat()) {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= checkExchangeMaterialEntry;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += checkExchangeMaterialEntry;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            //客户端还没连接上服务器的情况
            PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
            PublicHolder.Instance.GlobalData.EnableServer(false);
        } else {
            checkExchangeMaterialEntry(true);
        }
    }

    private void checkExchangeMaterialEntry(bool isSuccess) {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= checkExchangeMaterialEntry;
        if (isSuccess) {
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.NetworkCallback.Callback_GetSurplusMaterial_Event -= onCheckExchangeMaterial;
            PublicHolder.Instance.NetworkCallback.Callback_GetSurplusMaterial_Event += onCheckExchangeMaterial;
            PublicHolder.Instance.GlobalData.client.GetSurplusMaterial(PublicHolder.Instance.GlobalData.myId, true);
        }
    }

    private void onCheckExchangeMaterial(bool isSuccess, DataFormat.Table tab) {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_GetSurplusMaterial_Event -= onCheckExchangeMaterial;
        // This log line prints "null" when no table arrived.
        Debug.LogWarning(tab != null ? tab.ToString() : "null");
        if (isSuccess && tab != null) {
            List<List<string>> list = new List<List<string>>();
            // Only rows of exactly three columns are kept, and a row whose id is "0" ends the
            // scan: for rows A, "0", B only A is kept.
            for (int j = 0; j < tab.Value.Count; j++) {
                if (tab.Value[j].Length == 3) {
                    if (tab.Value[j][0] == "0") {
                        break;
                    }
                    list.Add(new List<string>(tab.Value[j]));
                }
            }
            initMaterialItems(list);
        }
    }



    public void ClickExchange(LotteryList lotteryItem) {
        // The 0.5-second button lock applies even when the isExchanging check below rejects the
        // click.
        if (CSBtnManager.singleBtnManager.isBtnNotWork)
            return;
        CSBtnManager.singleBtnManager.DisableBtn(0.5f);
        
        if(isExchanging) {
            return;
        }

        string str = lotteryItem.id;
        // The amount is the whole stock when the item's exchange-all toggle is on, otherwise 1.
        exchangeNum = lotteryItem.getExchangeNum();
        if (!int.TryParse(str, out itemID)) {
            return;
        }

        isExchanging = true;
        Debug.Log(str);

        if (!PublicHolder.Instance.GlobalData.client.HeartBeat()) {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= ExchangeEntry;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += ExchangeEntry;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            //客户端还没连接上服务器的情况
            PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
            PublicHolder.Instance.GlobalData.EnableServer(false);
        } else {
            ExchangeEntry(true);
        }
    }

    private void ExchangeEntry(bool isSuccess) {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= ExchangeEntry;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess) {
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.NetworkCallback.Callback_ExchangeFishByMaterial_Event -= OnExchange;
            PublicHolder.Instance.NetworkCallback.Callback_ExchangeFishByMaterial_Event += OnExchange;
            PublicHolder.Instance.GlobalData.client.ExchangeFishByMaterial(PublicHolder.Instance.GlobalData.myId, (uint)itemID, (uint)exchangeNum, true);
            isExchanging = false;
        }
    }

    private void OnExchange(bool isSuccess, DataFormat.Table tab) {
        PublicHolder.Instance.NetworkCallback.Callback_ExchangeFishByMaterial_Event -= OnExchange;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.GlobalData.Logger(" on exchange fish by material" + isSuccess + " tab is " + (tab != null ? tab.ToString() : "null"),false);
        // A successful reply is read from its first row: column 0 is the result code (unparsable
        // counts as -1), column 2 the fish total for the bank, column 3 the item id and column 4
        // the remaining material count.
        if (isSuccess && tab != null) {
            int result = -1;
            if (!int.TryParse(tab.Value[0][0], out result)) {
                result = -1;
            }

            if (result == 0) {
                PublicHolder.Instance.GlobalData.Bank.ResetFish(tab.Value[0][2]);
                uint id = 0;
                if (!uint.TryParse(tab.Value[0][3], out id)) {
                    id = 0;
                }

                if (id == 0) {
                    CSReceiveRewardDialog.Instance.ShowReceivedWord("物品错误！", 2.0f);
                    return;
                } else {
                    // The treasure store gets the remaining count only when the id is not a weapon
                    // id.
                    if (!PublicHolder.Instance.GlobalData.IsWeaponIDCorrect((int)id)) {
                        PublicHolder.Instance.GlobalData.Treasure.Reset((TreasureName)((int)id), tab.Value[0][4]);
                    }
                    GameObject obj = findItem(tab.Value[0][3]);
                    LotteryList lotteryCardComponent = obj.GetComponent<LotteryList>();

                    int materialNumNow = 0;
                    if (!int.TryParse(tab.Value[0][4],out materialNumNow)) {
                        materialNumNow = 0;
                    }
                    // The old count is read before updateItem overwrites it: owning 5 with 2 left
                    // means 3 exchanged, and at 10 fish each the popup shows 30. Reading fishNum
                    // after updateItem still works, because destroying an item at zero only takes
                    // effect at the end of the frame.
                    int exchangeMaterialNum = lotteryCardComponent.getMaterialNum() - materialNumNow;
                    updateItem(obj, materialNumNow);
                    uint fishNum = (uint)(lotteryCardComponent.fishNum * exchangeMaterialNum);
                    if (TheExchangeResult != null) {
                        Destroy(TheExchangeResult);
                    }
                    // Any earlier result popup is destroyed first, so only one is shown at a time.
                    TheExchangeResult = (GameObject)Instantiate(ObjExchangeResult);
                    TheExchangeResult.GetComponent<CSLotteryResult>().ShowExchangeReword(4,fishNum,null,true);
                }
            } else if (result == -1) {
                CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInBtnManager[0], 2.0f);
            } else if (result == -2) {
                CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInBtnManager[0], 2.0f);
            }
        }
    }

    public void ClickCloseBt() {
        if (transform.gameObject != null) {
            Destroy(transform.gameObject);
        }
    }

    void OnDestroy(){
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= checkExchangeMaterialEntry;
        PublicHolder.Instance.NetworkCallback.Callback_GetSurplusMaterial_Event -= onCheckExchangeMaterial;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= ExchangeEntry;
        PublicHolder.Instance.NetworkCallback.Callback_ExchangeFishByMaterial_Event -= OnExchange;
        ObjCamera.SetActive(true);
    }
}
