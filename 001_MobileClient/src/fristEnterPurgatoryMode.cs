/*
 * A one-button prompt parented under the main camera, with its canvas drawn by the UI camera;
 * confirming enters purgatory mode through CSBtnManager and then destroys the prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class FristEnterPurgatoryMode : MonoBehaviour {
    
    public Vector3 vPosOnCamera;
    public Canvas canvas;
	
	void Start () {
        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = vPosOnCamera;
        CSMainCamera csMainCameraInstance = Camera.mainCamera.gameObject.GetComponent<CSMainCamera>();
        Camera curCamera = csMainCameraInstance.TrUICamera.gameObject.GetComponent<Camera>();
        canvas.worldCamera = curCamera;
	}

    public void ClickSure() {
        CSBtnManager.singleBtnManager.EnterPurgatoryMode();

        Destroy(gameObject);
    }
	
}
