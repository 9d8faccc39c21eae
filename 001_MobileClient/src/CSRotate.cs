/*
 * Spins its object at a constant Euler rate per second from a random starting z angle, using the
 * game's adjusted delta time when it is positive.
 */
using UnityEngine;

public class CSRotate : MonoBehaviour {

    Transform myTrans;

    public float xValue = 0;

    public float yValue = 0;

    public float zValue = 0;
	// Use this for initialization
	void Start () {
        myTrans = transform;
        myTrans.localEulerAngles = new Vector3(myTrans.localEulerAngles.x, myTrans.localEulerAngles.y, Random.Range(0, 359));
	}
	
	// Update is called once per frame
	void Update () {
        // A zero or negative adjusted delta falls back to Unity's frame delta.
        if (CSNinja.adjustDeltaTime > 0)
        {
            myTrans.localEulerAngles += CSNinja.adjustDeltaTime * new Vector3(xValue, yValue, zValue);
        }
        else
        {
            myTrans.localEulerAngles += Time.deltaTime * new Vector3(xValue, yValue, zValue);
        }
	}
}
