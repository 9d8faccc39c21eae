/*
 * Each frame, eases this object toward the mouse cursor's world point 200 units in front of the
 * main camera, and turns TrailHeadPlane to face that point.
 */
using UnityEngine;

public class TrailController : MonoBehaviour {

    public GameObject TrailHeadPlane;
	public Transform TrNinjaPos;
	public Transform TrDisappearPos;
    public Transform TrTarget;
	public bool isArrivingTarget;
	public int iMaxHitCount;
	public int iMaxSpeed;
    public bool isIdle;
	public Vector3 mTargetPosition = Vector3.zero;

	// Use this for initialization
	void Start () {
		isArrivingTarget = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isArrivingTarget)
        {
        }
        mTargetPosition  =    Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,200.0f));

        TrailHeadPlane.transform.LookAt(mTargetPosition,Vector3.right);

        // The factor adjustDeltaTime * 10 gives, for example, 20% of the remaining distance per
        // frame at 0.02; at 1 or more it snaps to the point.
        transform.position = Vector3.Lerp(transform.position,mTargetPosition,CSNinja.adjustDeltaTime * 10);
    }
}
