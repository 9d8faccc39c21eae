/*
 * Moves a background piece left while the scene is moving, or while a game runs with the ninja
 * alive, and wraps it back to StartPoint once it reaches EndPoint; clouds come back at a random
 * offset and height, and bamboo is reset to StartPoint on enable.
 */
using UnityEngine;

public class CSBG_SmallMove : MonoBehaviour {
    private Transform myTrans;
    public int EndPoint = 0;
    public int StartPoint = 0;
    public int moveFactor = 0;
    public int upY = 0;
    public int downY = 0;

    public bool isCloud = false;
    public bool isBamboo = false;

	void Start () {
		myTrans = transform;
	}
	
	// Update is called once per frame
	void Update () {

        if (PublicHolder.Instance.GlobalData == null) {
            return;
        }

        if (PublicHolder.Instance.GlobalData.IsMoveScene || (PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming && CSNinja.singleNinja.isDying == false)) {
            // 根据难度系数加速背景滚动
			myTrans.localPosition -= new Vector3(moveFactor * CSNinja.adjustDeltaTime * PublicHolder.Instance.GlobalData.flmoveRate, 0, 0);
			
			Vector3 curPos = myTrans.localPosition;


            if (curPos.x <= EndPoint) {
                if (isCloud) {
                    // Integer Random.Range excludes its maximum, so a cloud lands 300 to 599 units
                    // past StartPoint at a height from downY up to but not including upY.
                    myTrans.localPosition = new Vector3(StartPoint + Random.Range(300, 600), Random.Range(downY, upY), myTrans.localPosition.z);
                } else {
                    myTrans.localPosition = new Vector3(StartPoint, myTrans.localPosition.y, myTrans.localPosition.z);
                }
                
            }
        }
	}

    void OnEnable() {
        if (isBamboo) {
            this.transform.localPosition = new Vector3(StartPoint, this.transform.localPosition.y, this.transform.localPosition.z);
        }
    }
}
