/*
 * Spins the object continuously, starting from a random z angle.
 */
using UnityEngine;

public class BanContinueRotate : MonoBehaviour {
    private Transform myTrans;
    public float xValue;
    public float yValue;
    public float zValue;

    void Start() {
        myTrans = transform;
        myTrans.localEulerAngles = new Vector3(
            myTrans.localEulerAngles.x,
            myTrans.localEulerAngles.y,
            Random.Range(0, 359)
            );
    }

    void Update() {
        // The x, y and z values are degrees per second; scaling by deltaTime keeps the spin rate
        // independent of frame rate.
        myTrans.localEulerAngles += Time.deltaTime * new Vector3(xValue, yValue, zValue);
    }

}
