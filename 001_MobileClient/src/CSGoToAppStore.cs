/*
 * A rating prompt that sticks to the main camera at vPosOnCamera. The later button destroys it.
 * The rate button locks other buttons and checks the connection with a heartbeat; if that fails,
 * it reconnects and waits on the network status event. It then requests the app-store reward. The
 * reply either credits the bank or shows a message, destroys the prompt and unlocks buttons.
 */
using UnityEngine;

public class CSGoToAppStore : MonoBehaviour {
	
	public Vector3 vPosOnCamera;
	// Use this for initialization
	void Start () {
		this.transform.parent = Camera.mainCamera.transform;
		this.transform.localPosition = vPosOnCamera;
	}
	
	private void ClickLaterRate()
	{
		if(CSBtnManager.singleBtnManager.isBtnNotWork)
			return;
		Destroy(this.gameObject);
	}
	private void ClickGoToRate()
	{
		if(CSBtnManager.singleBtnManager.isBtnNotWork)
			return;
		CSBtnManager.singleBtnManager.DisableBtn(3);
		if(!PublicHolder.Instance.GlobalData.client.HeartBeat())
		{
			// Removing before adding keeps a repeated click from subscribing the handler twice;
			// each handler also removes itself when it fires.
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickGoToRate;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnClickGoToRate;
			CSCallBackEvent.singleCallBack.isShowWaitCircle=true;
			PublicHolder.Instance.GlobalData.EnableServer(false);
		}
		else
		{
			OnClickGoToRate(true);
		}
	}

	private void OnClickGoToRate(bool isSuccess)
	{
		print(" on click go to rate"+isSuccess.ToString());
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickGoToRate;
		CSCallBackEvent.singleCallBack.isHideWaitCircle=true;
		if(isSuccess)
		{
			PublicHolder.Instance.NetworkCallback.Callback_Share2AppStoreAndReward_Event -= OnShare2AppStoreAndReward;
			PublicHolder.Instance.NetworkCallback.Callback_Share2AppStoreAndReward_Event += OnShare2AppStoreAndReward;
			CSCallBackEvent.singleCallBack.isShowWaitCircle=true;
			PublicHolder.Instance.GlobalData.client.Share2AppStoreAndReward(PublicHolder.Instance.GlobalData.myId,true);
		}
	}

	private void OnShare2AppStoreAndReward(bool isSuccess,DataFormat.Table tab)
	{
		print("OnShare2AppStoreAndReward"+isSuccess.ToString()+(tab!=null?tab.ToString():"null"));
		CSCallBackEvent.singleCallBack.isHideWaitCircle=true;
		PublicHolder.Instance.NetworkCallback.Callback_Share2AppStoreAndReward_Event -= OnShare2AppStoreAndReward;
		if(isSuccess && tab != null)
		{
			int iMoneyType=0;
			// The first cell of the first row picks the reward kind; an unparsable value falls
			// back to 0, the bank-reset branch.
			if(!int.TryParse(tab.Value[0][0],out iMoneyType))
			{
				iMoneyType=0;
			}
			switch(iMoneyType)
			{
			case 0:
				PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][2],tab.Value[0][1],true);
				PlayerPrefs.SetString("IsRatingAppStore","1");
				PublicHolder.rateApp();
				Destroy(this.gameObject);
				break;
			default:
				CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInFriendWindow[4],2f);
				Destroy(this.gameObject);
				break;
			}
		}
		// Also runs when the request failed or returned no table; in that case the prompt stays
		// open and buttons unlock.
		CSBtnManager.singleBtnManager.isBtnNotWork=false;
	}

	void OnDestroy()
	{
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickGoToRate;
		PublicHolder.Instance.NetworkCallback.Callback_Share2AppStoreAndReward_Event -= OnShare2AppStoreAndReward;
	}
}
