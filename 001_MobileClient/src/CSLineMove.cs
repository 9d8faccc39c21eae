/*
 * Moves a strip of line objects to the right while the scene moves or a game runs, hiding each
 * line once it passes left of TrLineEnd; when the camera gets more than flEndX ahead of the strip,
 * the strip jumps forward by flStartX and all lines are shown or hidden again according to
 * isLineDeactive.
 */
using UnityEngine;

public class CSLineMove : MonoBehaviour {
    public float flStartX;
    public float flEndX;
    public int lastLine;
    public GameObject[] allLines;
    public Transform TrLineEnd;

    public GameObject parBG0;

    public Transform TrNinja;

	// Use this for initialization
	void Start () {
        lastLine = 0;
	}
	
	// Update is called once per frame
	void Update () {
        if (PublicHolder.Instance.GlobalData == null) {
            return;
        }
        if (PublicHolder.Instance.GlobalData.IsMoveScene || PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming) {
            // lastLine marks where the scan resumes: lines before it are already hidden, and the
            // loop stops at the first line still right of TrLineEnd.
            for (int i = this.lastLine; i < this.allLines.Length; ++i) {
                if (allLines[i].transform.position.x < TrLineEnd.position.x) {
                    allLines[i].renderer.enabled = false;
                } else {
                    lastLine = i;
                    break;
                }
            }
			if(CSNinja.singleNinja.isDying == false)
			{
				if (CSNinja.isOpenRush || CSNinja.singleNinja.isOnBoosting)
	            {
					// Speed is 100 minus flBaseMoveRate times flmoveRate per unit of adjusted
					// time; for example, a base of 60 and a rate of 1.2 give 100 - 72 = 28.
					this.transform.position += Vector3.right * CSNinja.adjustDeltaTime * (100 - PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate);
	            }
	            else
	            {
					this.transform.position += Vector3.right * CSNinja.adjustDeltaTime * (100 - PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate);
	            }

			}
			Vector3 v3Cam = Camera.mainCamera.transform.position;
			
			if (v3Cam.x - this.transform.position.x > flEndX) {
                this.transform.position = new Vector3(this.transform.position.x + flStartX, this.transform.position.y, this.transform.position.z);
                lastLine = 0;
                if (!PublicHolder.Instance.GlobalData.isLineDeactive) {
                    ActiveAllLines();
                } else {
                    DeactiveAllLines();
                }
            }
        }
	}


    public void ActiveAllLines() {



        for (int i = 0; i < allLines.Length; ++i) {
            allLines[i].renderer.enabled = true;

            // Every fifth line (indices 0, 5, 10 and so on) gets a parBG0 particle 30 units lower
            // in z, parented so it travels with the line.
            if (PublicHolder.Instance.GlobalData.isFireFly && i % 5 == 0) {
                GameObject par = (GameObject)Instantiate(parBG0, allLines[i].transform.position + new Vector3(0, 0, -30), Quaternion.identity);
                par.GetComponent<CSParBG0>().TrNinja = TrNinja;
                par.transform.parent = allLines[i].transform;
            }
        }
        lastLine = 0;
    }

    public void DeactiveAllLines() {
        for (int i = 0; i < allLines.Length; ++i) {
            allLines[i].renderer.enabled = false;
        }
    }
}
