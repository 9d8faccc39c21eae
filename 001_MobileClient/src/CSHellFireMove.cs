/*
 * Moves the object along x at mySpeed. Whenever it drops left of camera x plus leftEnd, it
 * teleports to camera x plus rightEnd, so it loops past the view.
 */
using UnityEngine;

public class CSHellFireMove : MonoBehaviour {
	public float mySpeed;
	public float leftEnd;
	public float rightEnd;
	private Transform myTrans;
	private Transform camTrans;
	// Use this for initialization
	void Start () {
		myTrans = transform;
		camTrans = Camera.mainCamera.transform;
	}
	
	// Update is called once per frame
	void Update () {
		myTrans.position += CSNinja.adjustDeltaTime * Vector3.right * mySpeed;
		if(myTrans.position.x<camTrans.position.x+leftEnd)
		{
			myTrans.position = new Vector3(camTrans.position.x+rightEnd,myTrans.position.y,myTrans.position.z);
		}
	}
}
