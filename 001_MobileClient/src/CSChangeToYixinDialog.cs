/*
 * A dialog pinned to the main camera; cancel clears local channel settings, confirm calls
 * DoYixinLogin on the ninja, and both then destroy the dialog.
 */
using UnityEngine;

public class CSChangeToYixinDialog : MonoBehaviour {

    public Vector3 vPosOnCamera;

    // Use this for initialization
	void Start ()
    {
        // As a child of the camera, the dialog stays at vPosOnCamera while the camera moves.
        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = vPosOnCamera;
	}
    #region 界面函数

    void ClickTransferCancel()
    {
        PublishChannelHandler.Singleton.ClearLocalSettings();
        Destroy(gameObject);
    }

    void ClickTransferSure()
    {
        CSNinja.singleNinja.DoYixinLogin();
        Destroy(gameObject);
    }

    #endregion
}
