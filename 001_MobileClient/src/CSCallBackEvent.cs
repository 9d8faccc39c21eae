/*
 * Turns flags set by other code and by network events into a wait circle, a wait-buy overlay and a
 * disconnect dialog, acting on them once per frame in Update. Showing the wait circle starts a
 * timeout measured in real time. When the timeout runs out, the client's network state decides
 * between showing the disconnect dialog and simply hiding the circle. A disconnect event only sets
 * a flag, which Update then turns into the dialog. Reconnecting subscribes to connection status,
 * re-enables the server and shows the circle again, and a successful status change hides it.
 */
using UnityEngine;
using ClientProvider;

public class CSCallBackEvent : MonoBehaviour {

    public float flWaitTimeout = 5f;

    public CSMsgControl csMsg;

    bool mIsShowWaitCircle;
    public bool isShowWaitCircle
    {//显示等待圈可以重置超时时间
        get { return mIsShowWaitCircle; }
        // The show and hide flags exclude each other, so setting one true cancels a request for
        // the other that Update has not handled yet.
        set
        {
            mIsShowWaitCircle = value;
            if (value)
            {
                mIsHideWaitCircle = false;
                this.flWaitTimeout = 5f;
            }
        }
    }
    bool mIsHideWaitCircle;
    public bool isHideWaitCircle
    {
        get { return mIsHideWaitCircle; }
        set
        {
            mIsHideWaitCircle = value;
            if (value)
            {
                mIsShowWaitCircle = false;
            }
        }
    }

    public bool isReStartBattle;
    public GameObject ObjWaitCircle;
    GameObject theWaitCircle;
    public GameObject ObjWaitBuy;
    GameObject theWaitBuy;

    public Transform TrNetConnectedBoard;
    public Transform[] TrTypeOfDialog;
    public bool isNetDisconnectted;

    float flStartWaitTime;
    bool isWaitCountingDown = false;

    public static CSCallBackEvent singleCallBack;

    void Start()
    {
        singleCallBack = this;
        // Removing the handler before adding it keeps this delegate from being subscribed twice.
        PublicHolder.Instance.GlobalData.NotNetEvent -= this.OnDisconnectNet;
        PublicHolder.Instance.GlobalData.NotNetEvent += this.OnDisconnectNet;
    }

    void Update()
    {
        // The disconnect and timeout branches below both reach into global data, so nothing runs
        // until it exists.
        if (PublicHolder.Instance.GlobalData == null)
            return;
        if (isNetDisconnectted)
        {
            ShowNetDisconnectBoard();

            isNetDisconnectted = false;
        }
        if (isHideWaitCircle)
        {
            HideWaitCircle();
            isHideWaitCircle = false;
            isWaitCountingDown = false;
        }
        if (isShowWaitCircle)
        {
            isWaitCountingDown = true;
            // realtimeSinceStartup ignores Time.timeScale, so the timeout still runs while the
            // game is paused; for example, a circle shown at 10.0 s with a 5 s timeout expires on
            // the first frame at or after 15.0 s.
            flStartWaitTime = Time.realtimeSinceStartup;
            ShowWaitCircle();
            isShowWaitCircle = false;
        }

        if (isWaitCountingDown &&
            Time.realtimeSinceStartup - flStartWaitTime >= flWaitTimeout)
        {//等待圈时间到了
            this.isWaitCountingDown = false;

            if (!PublicHolder.Instance.GlobalData.client.IsNetworkValid)
            {//超时 网络断开
                this.ShowNetDisconnectBoard();
                isNetDisconnectted = false;
            }
            else
            {//超时 网络连接
                HideWaitCircle();
            }
        }
    }

    void ShowWaitCircle()
    {
        // Only one circle instance exists at a time; after Destroy, Unity's null check treats the
        // field as null, so a later show creates a new one.
        if (theWaitCircle == null)
            theWaitCircle = (GameObject)Instantiate(ObjWaitCircle);
    }

    public void ShowWaitBuy()
    {
        if (theWaitBuy == null)
            theWaitBuy = (GameObject)Instantiate(ObjWaitBuy);
    }

    public void HideWaitBuy()
    {
        if (theWaitBuy != null)
        {
            Destroy(theWaitBuy);
        }
    }

    void HideWaitCircle()
    {
        if (theWaitCircle != null)
        {
            Destroy(theWaitCircle);
        }
    }


    void OnDisconnectNet()
    {
        isNetDisconnectted = true;
    }

    public void ShowNetDisconnectBoard()
    {
        HideWaitCircle();
		
		// The circle is hidden and the server disabled even when ShowDialog returns early during
		// PvP.
		PublicHolder.Instance.GlobalData.DisableServer();

        ShowDialog(DialogType.NotNetAfterMaintenance);

    }
    void ClickReconnectNet()
    {
        if (CSNinja.singleNinja.theContinueBoard != null)
        {
            // An open continue board has its countdown restarted at 10 while reconnecting.
            CSNinja.singleNinja.theContinueBoard.GetComponent<CSContinueNinjaLogic>().StartCountDown(10);
        }
        // Repeated reconnect clicks would otherwise stack duplicate status handlers.
        PublicHolder.Instance.GlobalData.client.ConnectStatusChangedEvent -= this.OnNetStatusChange;
        PublicHolder.Instance.GlobalData.client.ConnectStatusChangedEvent += this.OnNetStatusChange;

        PublicHolder.Instance.GlobalData.EnableServer(false);
        // This resets the timeout to 5 s; if no successful status change arrives in time, Update
        // decides from network validity.
        this.isShowWaitCircle = true;
        HideDialog();
    }

    void OnNetStatusChange(bool isSuccess)
    {
        // Only success hides the circle; a failure leaves the decision to the timeout.
        if (isSuccess)
        {
            this.isHideWaitCircle = true;
        }
    }


    // show or hide dialog
    public void HideDialog()
    {
        if (TrNetConnectedBoard.gameObject.activeSelf)
        {
            TrNetConnectedBoard.GetComponent<CSOnEnable>().Hide();
        }
    }

    public void ShowDialog(DialogType _type)
    {
        if (PvpManagerInGame.Instance.inPvp)
            return;
        TrNetConnectedBoard.gameObject.SetActive(true);
        TrNetConnectedBoard.GetComponent<CSOnEnable>().Show();
        for (int i = 0; i < TrTypeOfDialog.Length; i++)
        {
            // Only the child whose index equals the enum's integer value is activated; a value
            // outside the array leaves every child inactive.
            TrTypeOfDialog[i].gameObject.SetActive(i == (int)_type);
        }
    }

    void OnApplicationFocus(bool focusStatus)
    {
        // On these channels, both gaining and losing focus remove the wait-buy overlay, because
        // focusStatus is not checked.
        if (PublicHolder.Instance.PublishChannelHanderer.Channel.ChannelType == PublishChannelTypes.Channel_Huawei ||
            PublicHolder.Instance.PublishChannelHanderer.Channel.ChannelType == PublishChannelTypes.Channel_Lenovo ||
            PublicHolder.Instance.PublishChannelHanderer.Channel.ChannelType == PublishChannelTypes.Channel_Meizu_sdk ||
            PublicHolder.Instance.PublishChannelHanderer.Channel.ChannelType == PublishChannelTypes.Channel_Meizu_37)
        {
            HideWaitBuy();
        }
    }

}
