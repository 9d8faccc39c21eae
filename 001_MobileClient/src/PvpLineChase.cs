/*
 * Slides a marker between two points to show the local ninja's remaining health: full health sits
 * at the start point and empty at the end. Init caches the span and the health object and enables
 * Update. Reset restores the original position and stops updating.
 */
using UnityEngine;

public class PvpLineChase : MonoBehaviour {
    public Transform startPoint;
    public Transform endPont;
    Vector3 reSetPoint;
    float xStart;
    float xEnd;
    float distance;
    NinjaBlood nBlood;
    Transform trans;

    public void Init()
    {
        trans = transform;
        reSetPoint = transform.localPosition;
        xStart = startPoint.localPosition.x;
        xEnd = endPont.localPosition.x;
        distance = xEnd - xStart;
        trans.localPosition = new Vector3(xStart , trans.localPosition.y, trans.localPosition.z);
        nBlood = CSNinja.singleNinja.pvpBlood;
        enabled = true;
    }

    public void Reset() 
    {
        trans.localPosition = reSetPoint;
        enabled = false;
    }

	// Update is called once per frame
	void Update () {
	    if (nBlood != null) 
        {
            // For example, start 0, end 200 and ratio 0.25 give x = 200 - 200 × 0.25 = 150.
            trans.localPosition = new Vector3(xEnd - distance * nBlood.Ratio() , trans.localPosition.y, trans.localPosition.z);
        }
	}
}
