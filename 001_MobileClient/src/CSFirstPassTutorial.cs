/*
 * Handles the two buttons at the end of the first tutorial. Both record which one was pressed and
 * upload the pass state, checking the connection with HeartBeat and waiting for
 * NetStatusChangedEvent if a reconnect is needed, before calling PassTutorial. Once a reply
 * arrives, the selected tutorial is marked passed and either the tutorial restarts or the tutorial
 * scene is left, whatever the reply. A failed reconnect stops earlier, with only the wait circle
 * hidden.
 */
using UnityEngine;

public class CSFirstPassTutorial : MonoBehaviour 
{
	/// <summary>
	/// Read only in OnHandleClickEvent after the server round trip, so each click sets it before
	/// uploading.
	/// </summary>
	private bool isRetryTutorial = false;
	
	void ClickRetryFirstTutorial ()
	{
		isRetryTutorial = true;
		UploadTutorialPassState();
	}
	
	void ClickFinishFirstTutorial ()
	{
		isRetryTutorial = false;
		UploadTutorialPassState();
	}
		
	void UploadTutorialPassState()
	{
		if(!PublicHolder.Instance.GlobalData.client.HeartBeat())
		{
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnUploadTutorialPassState;
			// Remove-then-add keeps a single subscription across repeated clicks.
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnUploadTutorialPassState;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer(false);	
		}
		else
		{
			OnUploadTutorialPassState(true);	
		}	
	}
	
	/// <summary>
	/// 连接返回前异常出现后的处理
	/// </summary>
	/// <param name="isSuccess">
	/// A <see cref="System.Boolean"/>
	/// </param>
	void OnUploadTutorialPassState(bool isSuccess)
	{		
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnUploadTutorialPassState;
		if (isSuccess)
		{
			PublicHolder.Instance.NetworkCallback.Callback_PassTutorial_Event -= OnPassTutorial;
			PublicHolder.Instance.NetworkCallback.Callback_PassTutorial_Event += OnPassTutorial;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.client.PassTutorial(PublicHolder.Instance.GlobalData.myId, 0, true);
		}
		else
		{
			// No pass request is sent, and neither scene action runs.
			CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		}
	}	
	
	void OnPassTutorial(bool isSuccess, DataFormat.Table tab)
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_PassTutorial_Event -= OnPassTutorial;
		#region
		CSGlobalData.TutorialProperty MyTutorial = CSNinja.singleNinja.SelectedTP;
		// Marked passed before the reply is checked, so a failed or rejected call still counts
		// locally.
		MyTutorial.State = TutorialState.Passed;
		if(isSuccess && tab != null && tab.Value.Count >0)
		{
			int result = 0;
			// An unparsable first cell becomes -2, which like -1 skips all updates. Other codes
			// reset the bank from columns 4 and 3, and title and fame from columns 1 and 2.
			if(!int.TryParse(tab.Value[0][0] , out result))// 0,1,-2,-1
			{
				result = -2;
			}
			switch(result)
			{
			case -1:
			case -2:	
				break;
			default:
				PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][4], tab.Value[0][3],true);
				// A true result from the title reset triggers the ninja's level-up handling.
				if(PublicHolder.Instance.GlobalData.Title.ResetTitleAndFame(tab.Value[0][1], tab.Value[0][2]))
				{
					CSNinja.singleNinja.InitLevelUp();	
				}
				break;
			}
			#endregion
		}
		
		// Runs for every reply, successful or not.
		OnHandleClickEvent();
	}
	
	public void OnHandleClickEvent()
	{
		if(isRetryTutorial)
		{
			CSNinja.singleNinja.csTutorialHint.ClickRetryTutorial();
		}
		else
		{
			CSNinja.singleNinja.csTutorialHint.BackToTutorialScene();
		}
	}


    void OnDestroy()
    {
        // Dropping both subscriptions stops late network events from reaching a destroyed object.
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnUploadTutorialPassState;
        PublicHolder.Instance.NetworkCallback.Callback_PassTutorial_Event -= OnPassTutorial;
    }
}
