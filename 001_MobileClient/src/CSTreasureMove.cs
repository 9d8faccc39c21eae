/*
 * Flies this object toward TrTarget at 300 units per adjusted second once isMoveToTarget is set;
 * within 5 units it snaps onto the target, stops, and has the button manager disable its new logo.
 */
using UnityEngine;

public class CSTreasureMove : MonoBehaviour {
    public Transform TrBtnManager;
    public Transform TrTarget;
    public bool isMoveToTarget = false;

	
	// Update is called once per frame
	void Update () {
        if (isMoveToTarget && TrTarget != null) {
            if ((this.TrTarget.position - this.transform.position).magnitude > 5) {
                this.transform.position += (this.TrTarget.position - this.transform.position).normalized * CSNinja.adjustDeltaTime * 300;

            } else {
                this.transform.position = TrTarget.position;
                isMoveToTarget = false;
                TrBtnManager.GetComponent<CSBtnManager>().DisableNewLogo();
            }
            
        }
	}
}
