/*
 * Draws a skill progress bar by scrolling the bar's texture and sliding the bar from fStartX
 * toward fStartX + fDis.
 */
using UnityEngine;

public class CSSkillProgress : MonoBehaviour {

	public Transform TrProgress;
	public float fStartX;
	public float fDis;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowProgress(float percent) {
		PublicHolder.Instance.GlobalData.Logger(" show progress " + percent.ToString());
		// With percent 0.25 the texture offset is 0.75 and x becomes fStartX + 0.25 * fDis.
		TrProgress.gameObject.renderer.material.mainTextureOffset = new Vector2(1-percent, 0);
		TrProgress.localPosition = new Vector3(fStartX + fDis * percent, TrProgress.localPosition.y, TrProgress.localPosition.z);
	}
}
