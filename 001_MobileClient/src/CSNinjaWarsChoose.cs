/*
 * Shows the PvP mode chooser pinned to the main camera and lays out the mode buttons by whether
 * purgatory mode is open. The classic, wind and purgatory handlers each return early while the
 * shared button manager reports buttons disabled. Otherwise they set the global game mode, hand
 * off to the button manager and destroy this chooser.
 */
using UnityEngine;

public class CSNinjaWarsChoose : MonoBehaviour {
	public Vector3 vPosOnCamera;
	public SpriteText ClassNum, WindNum, Purgatory;
	public GameObject tips;
	public GameObject ObjUnlockSpeedMode;
	public GameObject ObjOpenSpeedMode;
	public GameObject ObjPurgatoryModeEntrance;

	public GameObject ObjNormalUI;
	public GameObject ObjSpeedUI;
	public GameObject ObjPurgatoryUI;

	private void Start() {
		if(tips != null) {
			// Tips are visible only when jadeIn is set.
			tips.SetActive(NinWarDataManager.Instance.jadeIn);
		}
		transform.parent = Camera.mainCamera.transform;
		transform.localPosition = vPosOnCamera;
		setUIPostion ();
	}

	private void setUIPostion(){
		// With purgatory open, three entries sit at x = -88.5, 27.8 and 141.8. Otherwise purgatory
		// is hidden and the other two move to -69 and 79.4. y and z are kept.
		if(PublicHolder.Instance.GlobalData.isOpenPVP_Purgatory==true){
			ObjPurgatoryUI.SetActive (true);
			ObjPurgatoryUI.transform.localPosition = new Vector3(-88.5f,ObjPurgatoryUI.transform.localPosition.y,ObjPurgatoryUI.transform.localPosition.z);
			ObjSpeedUI.transform.localPosition = new Vector3(27.8f,ObjSpeedUI.transform.localPosition.y,ObjSpeedUI.transform.localPosition.z);
			ObjNormalUI.transform.localPosition = new Vector3(141.8f,ObjNormalUI.transform.localPosition.y,ObjNormalUI.transform.localPosition.z);
		}else{
			ObjPurgatoryUI.SetActive (false);
			ObjSpeedUI.transform.localPosition = new Vector3(-69f,ObjSpeedUI.transform.localPosition.y,ObjSpeedUI.transform.localPosition.z);
			ObjNormalUI.transform.localPosition = new Vector3(79.4f,ObjNormalUI.transform.localPosition.y,ObjNormalUI.transform.localPosition.z);
		}
	}
	
	private void Update() {
		
	}
	
	private void ClickClassicMode() {
		if(CSBtnManager.singleBtnManager.isBtnNotWork) { return; }
		// Only the classic path locks buttons for 0.5s and sets background 20 itself; the wind and
		// purgatory paths leave this to the button manager.
		CSBtnManager.singleBtnManager.DisableBtn(0.5f);

		PublicHolder.Instance.GlobalData.playGameMode = PlayGameMode.Classicality;
		PublicHolder.Instance.GlobalData.theGameMode = GameMode.Battle;
		CSBtnManager.singleBtnManager.ShowMenu2Items();
		CSNinja.singleNinja.InitGameBG(20);
		CSBtnManager.singleBtnManager.hideNinjaWarInterface();
		CSBtnManager.singleBtnManager.hideNinjaWarEntry();
		if(gameObject != null) {
			Destroy(gameObject);
		}
	}
	//进入疾风模式
	public void ClickWindMode() {
		if(CSBtnManager.singleBtnManager.isBtnNotWork) { return; }
		PublicHolder.Instance.GlobalData.isEnterPVP =true;
		PublicHolder.Instance.GlobalData.theGameMode =GameMode.Battle;
		CSBtnManager.singleBtnManager.ClickWindNextBtn();
		if(gameObject != null) {
			Destroy(gameObject);
		}
	}
	
	private void ClickPurgatoryMode() {
		if(CSBtnManager.singleBtnManager.isBtnNotWork) { return; }
		PublicHolder.Instance.GlobalData.isEnterPVP =true;
		PublicHolder.Instance.GlobalData.theGameMode =GameMode.Battle;
		CSBtnManager.singleBtnManager.ClickPurgatoryModeBtn();
		if(gameObject != null) {
			Destroy(gameObject);
		}
	}
	
	private void ClickCloseNinjaWarChoose() {
		if(gameObject != null) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// The three counts are written as plain integers, in classic, wind, purgatory order.
	/// </summary>
	public void SetPlayNum(int _classnum, int _windnum, int _purgatory) {
		ClassNum.Text = _classnum.ToString();
		WindNum.Text = _windnum.ToString();
		Purgatory.Text = _purgatory.ToString();
	}
	
	private bool CheckIfUnlockSpeedMode() {
		// Speed mode counts as unlocked at a totalBestScore of 500000 or more.
		return PublicHolder.Instance.GlobalData.totalBestScore >= 500000;
	}
}
