/*
 * Speed-mode unlock pop-up pinned to the camera; every click handler destroys it, and all except
 * ClickSure first call the button manager's speed-mode check.
 */
using UnityEngine;

public class CSUnlockSpeedMode : MonoBehaviour
{
	
	public Vector3 vPosOnCamera;
	
	// Use this for initialization
	void Start ()
	{
		transform.parent = Camera.mainCamera.transform;
		transform.localPosition = vPosOnCamera;
	}
	
	void ClickSure ()
	{
		Destroy (gameObject);
	}
	
	void ClickOpenSpeedMode ()
	{
		CSBtnManager.singleBtnManager.CheckIfClickSpeedMode ();
		CSBtnManager.singleBtnManager.isBtnNotWork = false;
		CSBtnManager.singleBtnManager.ClickWindNextBtn ();
		Destroy (gameObject);
	}
	
	void ClickShowUnlockSpeedMode ()
	{
		CSBtnManager.singleBtnManager.CheckIfClickSpeedMode ();
		Destroy (gameObject);
	}
}
