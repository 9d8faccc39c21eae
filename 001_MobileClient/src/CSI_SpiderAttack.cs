/*
 * Spawns two bladeAttack copies at random z rotations, parented here, at 0.1 and 0.3 seconds, then
 * destroys the parent object at 0.5 seconds, removing this and the blades with it.
 */
using UnityEngine;

public class CSI_SpiderAttack : MonoBehaviour {
	public GameObject bladeAttack;
	// Use this for initialization
	void Start () {
		Invoke("BladeAttack",0.1f);
			Invoke("BladeAttack",0.3f);
		Invoke("DestroyParent",0.5f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void BladeAttack(){
			GameObject temblade=Instantiate(bladeAttack,transform.position,Quaternion.Euler(0,0,Random.Range(0,360)))as GameObject;
		
		temblade.transform.parent=transform;
	}
	void DestroyParent(){
		Destroy(transform.parent.gameObject);
	}
}
