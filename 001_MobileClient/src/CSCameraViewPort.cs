/*
 * At start, fits the UI camera's viewport to the rectangle between two marker transforms as the
 * main camera sees them.
 */
using UnityEngine;

public class CSCameraViewPort : MonoBehaviour {


    public Camera uiCamera;


    public Transform TrLeft;
    public Transform TrRight;
    // Use this for initialization
    void Start()
    {
        Vector3 leftViewportPos = Camera.mainCamera.WorldToViewportPoint(TrLeft.position);
        Vector3 rightViewportPos = Camera.mainCamera.WorldToViewportPoint(TrRight.position);

        float x = leftViewportPos.x;
        float y = leftViewportPos.y;
        float w = Mathf.Abs(rightViewportPos.x - leftViewportPos.x);
        float h = Mathf.Abs(rightViewportPos.y - leftViewportPos.y);
        // Each value is clamped on its own, so x + w can still go past 1. For example, left (0.1,
        // 0.2) and right (0.9, 0.7) give the rect (0.1, 0.2, 0.8, 0.5).
        x = Mathf.Clamp(x, 0f, 1f);
        y = Mathf.Clamp(y, 0f, 1f);
        w = Mathf.Clamp(w, 0f, 1f);
        h = Mathf.Clamp(h, 0f, 1f);

        uiCamera.rect = new Rect(x, y, w, h);

        print("x " + x + "  y " + y + " w  " + w + "h  " + h);


    }

}
