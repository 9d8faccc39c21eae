/*
 * Spawns two blade-attack effects as children at short intervals, then destroys itself after 0.3
 * s, taking the blades with it.
 */
using UnityEngine;

public class CSEnemy_SpiderAttack : MonoBehaviour {
	
	public GameObject bladeAttack;
	public int iRotate;

	// Use this for initialization
	void Start () {
		// An iRotate of 1 gives one blade at once and one at 0.1 s; any other value gives blades
		// at 0.1 s and 0.2 s.
		if(iRotate == 1){
			BladeAttack();
			Invoke("BladeAttack",0.1f);
		}else{
			Invoke("BladeAttack",0.1f);
			Invoke("BladeAttack",0.2f);
		}
		
		Invoke("DestroySelf",0.3f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void BladeAttack(){
		GameObject tempObj = Instantiate(bladeAttack,transform.position,Quaternion.Euler(0,0,Random.Range(0,360))) as GameObject;
		
		// With iRotate starting at 1, the first blade gets 60° and the second gets 120° with
		// enlarged sparks; otherwise each blade keeps its random rotation.
		if(iRotate >=1){
			iRotate+=1;
			if(iRotate == 2){
				tempObj.transform.localEulerAngles = new Vector3(0,0,60);
			}else{
				tempObj.transform.localEulerAngles = new Vector3(0,0,120);
				tempObj.transform.FindChild("RipSparks").particleEmitter.maxSize = 30;
				tempObj.transform.FindChild("RipSparks").particleEmitter.minSize = 30;
			}
				
		}
		tempObj.transform.parent = transform;
	}
	void DestroySelf(){
		Destroy(gameObject);
	}
}
