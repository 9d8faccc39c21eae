/*
 * Mounts an exit panel on the main camera and renders its canvas through the camera on
 * CSMainCamera's TrUICamera. In that order, Exit hides the match UI, clears the other ninjas,
 * removes the Player component from singleNinja, calls InitGameBG(12, false), returns to the menu
 * and destroys the panel.
 */
using UnityEngine;

public class PVPExit : MonoBehaviour
{
	public Vector3 vPosOnCamera;

	public Canvas canvas;

	private void Start()
	{
		base.transform.parent = Camera.mainCamera.transform;
		base.transform.localPosition = vPosOnCamera;
		CSMainCamera mainCamera = Camera.mainCamera.gameObject.GetComponent<CSMainCamera>();
		Camera uiCamera = mainCamera.TrUICamera.gameObject.GetComponent<Camera>();
		canvas.worldCamera = uiCamera;
	}

	public void Exit()
	{
		MatchUI matchUIControl = CSBtnManager.singleBtnManager.realTimePVPController.matchUIControl;
		matchUIControl.hideUI();
		CSBtnManager.singleBtnManager.realTimePVPController.clearOtherNinja();
		Object.Destroy(CSNinja.singleNinja.gameObject.GetComponent<Player>());
		CSNinja.singleNinja.InitGameBG(12, false);
		CSBtnManager.singleBtnManager.ClickEndSceneToMenu();
		Object.Destroy(base.gameObject);
	}
}
