/*
 * Shows a two-panel freeze effect attached to the main camera. It spreads the panels to the screen
 * sides, plays its sound when sound effects are on, and destroys itself after 2 seconds.
 */
using UnityEngine;

public class FreezeScreen : MonoBehaviour {

    public Transform FreezeScreenLeft;
    public Transform FreezeScreenRight;
    private Vector3 ScreenPosLeft;
    private Vector3 ScreenPosRight;
    public Vector3 vPosOnCamera;
    public AudioSource Au_FreezeScreen;
	// Use this for initialization
	void Start ()
    {
        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = vPosOnCamera;
        float factor = Camera.mainCamera.rect.height;
        // The x offset scales with aspect ratio and is divided by the camera rect height. At
        // 1920x1080 with height 1 it is -225; at 2160x1080 it is -253.125.
        ScreenPosLeft = new Vector3((((float)Screen.width / (float)Screen.height) * 0.5625f * -225) / factor, 0, 0);
        ScreenPosRight = new Vector3((((float)Screen.width / (float)Screen.height) * 0.5625f * 225) / factor, 0, 0);
        FreezeScreenLeft.localPosition = ScreenPosLeft;
        FreezeScreenRight.localPosition = ScreenPosRight;
        if (PublicHolder.Instance.GlobalData.isSoundEffect)
        {
            Instantiate(Au_FreezeScreen);
        }
        Destroy(gameObject, 2f);
	}

    private void FreezeScreenEntry()
    {
    }
}
