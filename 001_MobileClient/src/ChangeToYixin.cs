/*
 * Pins this panel to the main camera at vPosOnCamera. Cancel just destroys it; confirm first
 * starts the ninja's guest-to-Yixin login.
 */
using UnityEngine;

public class ChangeToYixin : MonoBehaviour
{
    public Vector3 vPosOnCamera;

    void Start()
    {
        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = vPosOnCamera;
    }

    void ClickCanleChangeYixin()
    {
        Destroy(this.gameObject);
    }

    void ClickChangeToYixin()
    {
        CSNinja.singleNinja.OnGuestToYixinLogin();

        Destroy(this.gameObject);
    }
}
