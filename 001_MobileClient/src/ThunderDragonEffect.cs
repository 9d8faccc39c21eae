/*
 * InitData spawns a gold light linked to Target through SkillMonkeyLighting, then the light and
 * this object both destroy themselves after LifeTime, 5 seconds.
 */
using UnityEngine;

public class ThunderDragonEffect : MonoBehaviour {
	public GameObject ObjGoldLight;
	
	GameObject theLightLinker;
	
	float LifeTime = 5;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void InitData(Transform Target)
	{
		// A repeat call replaces the earlier light.
		if(theLightLinker != null)
			Destroy(theLightLinker);
		theLightLinker = (GameObject)Instantiate(ObjGoldLight);
		theLightLinker.GetComponent<SkillMonkeyLighting>().SetDate(Target);
		Destroy(theLightLinker,LifeTime);
		Destroy(gameObject,LifeTime);
	}
}
