/*
 * Pins this effect to the main camera at vPosOnCamera and removes it after two seconds.
 */
using UnityEngine;

public class CSSpeedUp : MonoBehaviour {

    public Vector3 vPosOnCamera;

	// Use this for initialization
	void Start () {
		transform.parent = Camera.mainCamera.transform;
		transform.localPosition = vPosOnCamera;
		Destroy(gameObject, 2);
	}
}
