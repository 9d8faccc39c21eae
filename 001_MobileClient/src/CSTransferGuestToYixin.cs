/*
 * A dialog on the main camera offering to transfer a guest account to the publish channel's
 * account. Cancel clears the channel's local settings and closes. Confirm checks the connection,
 * reconnecting and waiting on the net-status event if needed. It then sends a switch-account
 * request with the channel player's ID and player type 1, and on the reply it runs the ninja's
 * channel login and closes.
 */
using UnityEngine;
using ClientProvider;
using DataFormat;

public class CSTransferGuestToYixin : MonoBehaviour {

    public Vector3 vPosOnCamera;

	// Use this for initialization
	void Start ()
    {
        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = vPosOnCamera;
	}
	
	private void ClickTransferCancel()
    {
        PublishChannelHandler.Singleton.ClearLocalSettings();

        Destroy(gameObject);
	}

    private void ClickTransferSure()
    {
		// check if connect right now
		if (!PublicHolder.Instance.GlobalData.client.HeartBeat ()) {       // not in connect ，reconnect
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickTransferSure;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnClickTransferSure;
			
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer (false);
		} else {
			OnClickTransferSure(true);						
		}       
    }

	private void OnClickTransferSure(bool isSuccess)
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickTransferSure;
		
		// 使用一个新的登录包再和服务器通信一次
        PublicHolder.Instance.NetworkCallback.Callback_SwitchAccount_Event -= OnSwitchAccount;
		// Removing first keeps a single subscription across repeated confirms.
		PublicHolder.Instance.NetworkCallback.Callback_SwitchAccount_Event += OnSwitchAccount;

        string yixinId = PublishChannelHandler.Singleton.PlayerInfo.ID;

        byte playerType = 0;
        
        playerType = 1;
        
        // The switch request is sent even when reconnecting failed; only the wait circle depends
        // on isSuccess.
        PublicHolder.Instance.GlobalData.client.SwitchAccount(PublicHolder.Instance.GlobalData.DeviceInfo, playerType, yixinId, true);
		
		if (isSuccess) 
		{
			CSCallBackEvent.singleCallBack.isShowWaitCircle=true;
		}
	}


    private void OnSwitchAccount(bool isSuccess, Table tab)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;

        PublicHolder.Instance.NetworkCallback.Callback_SwitchAccount_Event -= OnSwitchAccount;

        // The login runs whatever isSuccess and the reply table hold.
        CSNinja.singleNinja.DoYixinLogin();

        Destroy(this.gameObject);
    }
}
