/*
 * Short-lived trigger that, for 0.3 seconds, turns each active collider whose tag contains "enemy"
 * but not "ninja" into energy at its position and sends it DestroySelf.
 */
using UnityEngine;

public class CSI_ThuLine : MonoBehaviour {

	// Use this for initialization
	void Start () {
	Destroy(gameObject,0.3f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider collider){
		if(collider.tag.Contains("enemy") && !collider.tag.Contains("ninja")){
			if(!collider.gameObject.activeSelf)return;
			// Small enemies pass false as the third argument, all others true.
			if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(collider.gameObject)){
				CSNinja.singleNinja.EnemyTurnToEnergy(collider.transform.position,3,false,false);
			}else{
					CSNinja.singleNinja.EnemyTurnToEnergy(collider.transform.position,3,true,false);
			}
			if(collider.gameObject.activeSelf)collider.gameObject.SendMessage("DestroySelf",SendMessageOptions.DontRequireReceiver);
		}
	}
}
