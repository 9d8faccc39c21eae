using UnityEngine;

/// <summary>
/// The Loading scene: asks for the customer policy until it is agreed ("isCustomerAgree" = "1"
/// in PlayerPrefs), then starts PublicHolder and the login, shows how far it got, and loads the
/// "Game" scene once the login chain has brought the player's data in. Instance is set in Awake.
/// </summary>
public class CSLoading : MonoBehaviour
{
    public static CSLoading Instance;

    public bool isCustomerAgree;

    // The policy screen (CSCustomerPolicy); shown only while the policy is not agreed.
    public GameObject ObjCustomerPolicy;
    public SpriteText STLoadingStatus;
    // Shown when the server can not be reached; ClickRetryConnect tries again.
    public GameObject ObjNetFailed;
    // Shown when the server refuses the login of a frozen account; the loading stops there.
    public GameObject ObjFrozenAccount;
    public SpriteText STFrozenInfo;
    // Asks whether the guest data of this device goes to the signed-in account.
    public GameObject ObjTransferGuest;
    // Tells that the signed-in account has no game data yet.
    public GameObject ObjNotExistAccount;

    bool isLoading;
    bool isNetFailed;
    CSGlobalData theGlobalData;
    PublishChannelHandler theChannelHandler;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        isCustomerAgree = PlayerPrefs.GetString("isCustomerAgree", "0") == "1";
        if (isCustomerAgree)
        {
            if (ObjCustomerPolicy != null)
                Destroy(ObjCustomerPolicy);
            StartLoadingScene();
        }
        else if (ObjCustomerPolicy != null)
        {
            // The loading waits for CSCustomerPolicy.ClickAgreePolicy to call StartLoadingScene.
            ObjCustomerPolicy.SetActive(true);
        }
    }

    void Update()
    {
        if (isNetFailed)
        {
            isNetFailed = false;
            if (isLoading)
            {
                ShowStatus(string.Empty);
                if (ObjNetFailed != null)
                    ObjNetFailed.SetActive(true);
            }
        }
    }

    void OnDestroy()
    {
        // The global data outlives this scene, so its events must not keep calling this screen.
        RemoveEvents();
        if (Instance == this)
            Instance = null;
    }

    /// <summary>
    /// Starts PublicHolder (tables, channel, client) and the login. A channel that signs in
    /// through its SDK, or one holding the tokens of an earlier sign-in, logs in with them;
    /// otherwise the player logs in as the guest of this device (snType 0, the device id).
    /// </summary>
    public void StartLoadingScene()
    {
        if (isLoading)
            return;
        isLoading = true;
        ShowStatus("Loading...");

        PublicHolder.Instance.InitHolder();
        theGlobalData = PublicHolder.Instance.GlobalData;
        theChannelHandler = PublicHolder.Instance.PublishChannelHanderer;
        AddEvents();

        IChannel channel = theChannelHandler.Channel;
        if (channel.WillLoginDirectly())
        {
            theChannelHandler.GoLoginProgress();
        }
        else if (channel.CheckLocalTokens())
        {
            theChannelHandler.DoPreloading();
        }
        else
        {
            theGlobalData.mySnType = 0;
            theGlobalData.mySnId = theGlobalData.DeviceInfo;
            ShowStatus("Connecting...");
            theGlobalData.EnableServer();
        }
    }

    /// <summary>
    /// Stops the loading: no more login steps are listened to and the connection is dropped.
    /// </summary>
    public void StopLoadScene()
    {
        isLoading = false;
        RemoveEvents();
        CancelInvoke();
        if (theGlobalData != null)
            theGlobalData.DisableServer();
    }

    void AddEvents()
    {
        theGlobalData.BeginLoadEvent -= OnStartLoading;
        theGlobalData.BeginLoadEvent += OnStartLoading;
        theGlobalData.LoadingStatusEvent -= ShowStatus;
        theGlobalData.LoadingStatusEvent += ShowStatus;
        theGlobalData.NotNetEvent -= OnFailToConnectServer;
        theGlobalData.NotNetEvent += OnFailToConnectServer;
        theGlobalData.FrozenAccountEvent -= OnPlayerAccountFrozen;
        theGlobalData.FrozenAccountEvent += OnPlayerAccountFrozen;
        theGlobalData.CoverYixinAccount -= OnNotExistGuestSnAccount;
        theGlobalData.CoverYixinAccount += OnNotExistGuestSnAccount;
        theGlobalData.TransferGuestPropertyEvent -= OnConfirmTransfer;
        theGlobalData.TransferGuestPropertyEvent += OnConfirmTransfer;
        theChannelHandler.EventOnLoginProgressCallBack -= OnLoginProgress;
        theChannelHandler.EventOnLoginProgressCallBack += OnLoginProgress;
    }

    void RemoveEvents()
    {
        if (theGlobalData != null)
        {
            theGlobalData.BeginLoadEvent -= OnStartLoading;
            theGlobalData.LoadingStatusEvent -= ShowStatus;
            theGlobalData.NotNetEvent -= OnFailToConnectServer;
            theGlobalData.FrozenAccountEvent -= OnPlayerAccountFrozen;
            theGlobalData.CoverYixinAccount -= OnNotExistGuestSnAccount;
            theGlobalData.TransferGuestPropertyEvent -= OnConfirmTransfer;
        }
        if (theChannelHandler != null)
            theChannelHandler.EventOnLoginProgressCallBack -= OnLoginProgress;
    }

    /// <summary>
    /// The channel's sign-in is done: the signed-in account logs in to the game server (a new
    /// connection runs the account check and the login chain). Yixin accounts are snType 1.
    /// </summary>
    void OnLoginProgress(CCChannelLoginStatus loginStatus, string descrp)
    {
        if (!isLoading)
            return;
        if (loginStatus == CCChannelLoginStatus.Status_OK)
        {
            IChannel channel = theChannelHandler.Channel;
            theGlobalData.mySnType = (byte)(channel.isLoginByYinxin() ? 1 : 2);
            theGlobalData.mySnId = channel.PlayerInfo.ID;
            ShowStatus("Connecting...");
            theGlobalData.EnableServer();
        }
        else
        {
            ShowStatus(descrp);
        }
    }

    void ShowStatus(string sStatus)
    {
        if (STLoadingStatus != null)
            STLoadingStatus.Text = sStatus;
    }

    // The last step of the login chain has stored the player's data: the game scene comes next.
    void OnStartLoading()
    {
        if (!isLoading)
            return;
        isLoading = false;
        ShowStatus("Loading...");
        Application.LoadLevel("Game");
    }

    // Raised on the client's own thread: the notice is shown from Update.
    void OnFailToConnectServer()
    {
        isNetFailed = true;
    }

    void OnPlayerAccountFrozen(string unfreezeTime, string freezeReason)
    {
        StopLoadScene();
        ShowStatus(string.Empty);
        if (STFrozenInfo != null)
            STFrozenInfo.Text = freezeReason + "\n" + unfreezeTime;
        if (ObjFrozenAccount != null)
            ObjFrozenAccount.SetActive(true);
    }

    void OnNotExistGuestSnAccount()
    {
        if (ObjNotExistAccount != null)
            ObjNotExistAccount.SetActive(true);
    }

    void OnConfirmTransfer()
    {
        if (ObjTransferGuest != null)
            ObjTransferGuest.SetActive(true);
    }

    private void ClickRetryConnect()
    {
        if (ObjNetFailed != null)
            ObjNetFailed.SetActive(false);
        ShowStatus("Connecting...");
        theGlobalData.EnableServer();
    }

    private void ClickConfirmTransfer()
    {
        if (ObjTransferGuest != null)
            ObjTransferGuest.SetActive(false);
        theGlobalData.SwitchAccount(true);
    }

    private void ClickCancelTransfer()
    {
        if (ObjTransferGuest != null)
            ObjTransferGuest.SetActive(false);
        theGlobalData.SwitchAccount(false);
    }

    // The signed-in account is new to the game: it logs in and starts afresh.
    private void ClickNotExistAccountOk()
    {
        if (ObjNotExistAccount != null)
            ObjNotExistAccount.SetActive(false);
        theGlobalData.PlayerLoginEntry();
    }
}
