/*
 * Shows the outcome panel of a title exam and handles its buttons; failure resets the game and
 * opens the title menu. Success first checks the connection, and if it is down it reconnects and
 * waits on the net-status event. It then reports the passed exam to the server, and on a non-empty
 * reply applies the returned fame, target title and energy before starting the title-up sequence.
 * Each handler detaches itself after it fires and again in OnDestroy, so none outlives the panel.
 */
using UnityEngine;
using ClientProvider;
using DataFormat;

public class CSTitleExamResult : MonoBehaviour
{
	public Transform TrExamFail;
	public SpriteText STExamFailDes;
	
	public Transform TrExamSuccess;
	public SpriteText STExamSuccessDes;
	
	
	
	public void ShowWithResult(bool isSuccess)
	{
		if (isSuccess) {
			CSAudioControl.singleAudio.PlayAu_Applause ();
			TrExamSuccess.gameObject.SetActive (true);
			STExamSuccessDes.Text = PublicHolder.Instance.GlobalData.Title.GetTitleExamSuccessDes ();
		} else {
			TrExamFail.gameObject.SetActive (true);
			STExamFailDes.Text = PublicHolder.Instance.GlobalData.Title.GetTitleExamFailDes ();
		}
	}
	
	private void ClickTitleExamFail()
	{
		CSNinja.singleNinja.GameOverInitial();
		CSNinja.singleNinja.NinjaAtMenu ();
		CSBtnManager.singleBtnManager.ClickOpenMenuTitle ();
		CSNinja.singleNinja.csTutorialHint.SetToDefault ();
		Destroy (gameObject);
	}
	
	private void ClickTitleExamSuccess()
	{
		if (!PublicHolder.Instance.GlobalData.client.HeartBeat ()) {       // not in connect ，reconnect
			// Removing before adding keeps a single subscription, even if the button is pressed
			// again while reconnecting.
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickTitleExamSuccess;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnClickTitleExamSuccess;
			
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer (false);
		} else {            // heart beat ok
			OnClickTitleExamSuccess(true);					
		}
	}

	private void OnClickTitleExamSuccess(bool isSuccess)
	{
		// This runs both from the net-status event and directly. The wait circle is hidden and the
		// handler detached either way, but a failed reconnect does nothing further and leaves the
		// panel open.
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickTitleExamSuccess;
		
		if (isSuccess) {
			PublicHolder.Instance.NetworkCallback.Callback_PassTutorial_Event -= OnPassTutorial_TitleExam;
			PublicHolder.Instance.NetworkCallback.Callback_PassTutorial_Event+=OnPassTutorial_TitleExam;   // passtutorial
			
			CSCallBackEvent.singleCallBack.isShowWaitCircle=true;
			PublicHolder.Instance.GlobalData.client.PassTutorial(PublicHolder.Instance.GlobalData.myId,(byte)PublicHolder.Instance.GlobalData.CurrentTitleExamIndex,true);
		}
	}
	
	private void OnPassTutorial_TitleExam(bool isSuccess, Table tab)
	{	
		PublicHolder.Instance.NetworkCallback.Callback_PassTutorial_Event-=OnPassTutorial_TitleExam;
		
		CSCallBackEvent.singleCallBack.isHideWaitCircle=true;
		
		// game over initial
		CSNinja.singleNinja.GameOverInitial();	
		
		// Reply row 0 supplies fame in column 1, the target title in column 2, and energy in
		// columns 3 and 4. Unparsable fame or title falls back to 0, and a zero fame leaves the
		// stored fame unchanged.
		if (isSuccess && tab!=null && tab.Value.Count>0) {
			CSNinja.singleNinja.SelectedTP.State=TutorialState.Passed;
			uint fameBonus = 0;
			if (!uint.TryParse(tab.Value[0][1], out fameBonus)) fameBonus = 0;
			byte targetTitle=0;
			if (!byte.TryParse(tab.Value[0][2],out targetTitle)) targetTitle=0;
			
			if (fameBonus > 0) PublicHolder.Instance.GlobalData.Title.Fame = fameBonus;
			PublicHolder.Instance.GlobalData.TargetTitle = targetTitle;
			PublicHolder.Instance.GlobalData.Energy.Reset(tab.Value[0][3],tab.Value[0][4]);
			
			CSNinja.singleNinja.InitTitleUp(0);
		} else {  // return to menu
			CSBtnManager.singleBtnManager.ClickEndSceneToMenu();
		}
		Destroy (gameObject);
	}
	
	private void OnDestroy()
	{
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickTitleExamSuccess;
		PublicHolder.Instance.NetworkCallback.Callback_PassTutorial_Event -= OnPassTutorial_TitleExam;
	}
}
