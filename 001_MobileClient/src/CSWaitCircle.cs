/*
 * Animates a set of circles as a wait indicator by cycling their alpha, optionally pinned 10 units
 * in front of the camera.
 */
using UnityEngine;

public class CSWaitCircle : MonoBehaviour
{
	
	public Transform[] TrCircles;
	
	private int iCurIndex = 0;

	public Transform TrAnim;
	
	private float aValue = 0;
	
	private bool isAValue = false;
	
	public bool isParentCamera = true;
	
	// Use this for initialization
	void Start ()
	{
		iCurIndex = 0;
		for (int i = 0; i < TrCircles.Length; i++) {		
			TrCircles [i].GetComponent<MeshRenderer>().material.color = new Color (1, 1, 1, i * 0.1f);
		}
		if (isParentCamera) {
			transform.parent = Camera.mainCamera.transform;
			transform.localPosition = new Vector3 (0, 0, 10);
		}
	}
	
	void Update ()
	{
		// Every fifth frame, alpha rises by 0.1 per circle, starting at iCurIndex and wrapping
		// round, and circles reached after it passes 1 get 0. With four circles and iCurIndex 1,
		// the alphas become 0.4, 0.1, 0.2 and 0.3, and the start index then moves on.
		if (Time.frameCount % 5 == 0) {
			aValue = 0;
			isAValue = true;
			for (int i = iCurIndex; i < TrCircles.Length; i++) {
				if (aValue > 1) {
					isAValue = false;
				}
				if (isAValue) {
					aValue += 0.1f;
				} else {
					aValue = 0;
				}
				TrCircles [i].GetComponent<MeshRenderer>().material.color = new Color (1, 1, 1, aValue);
			}
			for (int i = 0; i < iCurIndex; i++) {
				if (aValue > 1) {
					isAValue = false;
				}
				if (isAValue) {
					aValue += 0.1f;
				} else {
					aValue = 0;
				}
				TrCircles [i].GetComponent<MeshRenderer>().material.color = new Color (1, 1, 1, aValue);
			}
			
			iCurIndex++;
			if (iCurIndex >= TrCircles.Length) {
				iCurIndex = 0;
			}
		}
	}

	void ClickWaitCircle() {
		if (TrAnim != null && TrAnim.animation != null) {
			TrAnim.animation.Play ();
		}
	}
}
