/*
 * Runs a continue countdown for a CSNinja. StartCountDown sets the count, and Update ticks once
 * per real-time second while the ninja waits unpaused. At zero it clears both pause flags and
 * calls CountDownGameOver. The label shows one less than the count.
 */
using UnityEngine;

public class CSCountDown : MonoBehaviour {
	
	public CSNinja csNinja;
	public CCNumericSprite STTime;
	public int iFixTime ;
	public float fCurTime ;
	
	void Start () {
	}
	
	void Update () {
		if ( csNinja.isContinuePause && !csNinja.isContinueForCoin && !CSBtnManager.singleBtnManager.isGamePause
         && !CSCallBackEvent.singleCallBack.TrNetConnectedBoard.gameObject.activeInHierarchy)
		{
			if(Time.realtimeSinceStartup > fCurTime + 1.0f)
			{
				CSAudioControl.singleAudio.PlayAu_ClockCick();
				iFixTime -- ;
				STTime.Text = (iFixTime - 1).ToString();
				fCurTime = Time.realtimeSinceStartup;
				if(iFixTime <=0)
				{
					csNinja.isContinuePause = false;
					csNinja.isContinueForCoin = false;
					csNinja.CountDownGameOver();
				}
			}
		}
	}
	
	public void StartCountDown(int time)
	{
		iFixTime = time ;
		fCurTime = Time.realtimeSinceStartup;
		STTime.Text = (iFixTime-1).ToString();
	}
	
	public void PauseCountDown()
	{	
		STTime.Text = string.Empty;
		// Clearing isContinuePause also stops Update from ticking.
		csNinja.isContinuePause = false;
		csNinja.isContinueForCoin = false;
	}
}
