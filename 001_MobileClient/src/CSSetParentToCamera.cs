/*
 * On start, attaches its object to the main camera at a fixed local offset.
 */
using UnityEngine;

public class CSSetParentToCamera : MonoBehaviour {

    public Vector3 vPosOnCamera;

    void Start()
    {
        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = vPosOnCamera;
    }
}
