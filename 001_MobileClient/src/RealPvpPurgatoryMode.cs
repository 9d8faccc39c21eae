/*
 * A popup pinned to the main camera at vPosOnCamera, with its canvas drawn through the UI camera
 * that CSMainCamera holds. SetSytle shows exactly one of two layouts, and ClickSure destroys the
 * popup.
 */
using UnityEngine;

public class RealPvpPurgatoryMode : MonoBehaviour {

	public Vector3 vPosOnCamera;
	public Canvas canvas;

	public GameObject Style1;
	public GameObject Style2;

	void Start()
	{
		transform.parent = Camera.mainCamera.transform;
		transform.localPosition = vPosOnCamera;

		CSMainCamera controller = Camera.mainCamera.gameObject.GetComponent<CSMainCamera>();
		Camera TrUICamerai = controller.TrUICamera.gameObject.GetComponent<Camera>();
		canvas.worldCamera = TrUICamerai;
	}

	public void SetSytle(bool isdefault = true)
	{
		if (isdefault) {

			Style1.SetActive (true);
			Style2.SetActive (false);
		} else {
			Style1.SetActive (false);
			Style2.SetActive (true);
		}
	}

	public void ClickSure()
	{
		Destroy (this.gameObject);
	}
}
