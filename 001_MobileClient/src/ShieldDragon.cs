/*
 * A lightning shield that tracks Target each frame and destroys enemy colliders it touches without
 * removing itself. Its visuals appear in stages: a bolt at once, a light at 0.05 seconds and the
 * shield at 0.3 seconds.
 */
using UnityEngine;

public class ShieldDragon : MonoBehaviour {
	
	public GameObject ObjThuLine;
	
	GameObject theThuLine;
	
	public GameObject ObjThuLight;
	
	GameObject theThuLight;
	
	public GameObject ObjThuShield;
	
	GameObject theThuShield;
	
	/// <summary>
	/// Bolt endpoints; they must be set before Start runs, as FollowDragon does right after
	/// Instantiate.
	/// </summary>
	public Vector3 V3StartPos;
	
	public Vector3 V3EndPos;
	
	int count;
	
	public Transform Target;
	
	// Use this for initialization
	void Start () {
		InstantiateLine();
		Invoke("InstantiateLight",0.05f);
		Invoke("InstantiateShield",0.3f);
	}
	
	// Update is called once per frame
	void Update () {
		if(Target != null)
			transform.position = Target.position;
	}
	
	void InstantiateLine(){
		theThuLine = (GameObject)Instantiate(ObjThuLine,transform.position,Quaternion.identity);
		theThuLine.GetComponent<LineRenderer>().SetPosition(0,V3StartPos);
		theThuLine.GetComponent<LineRenderer>().SetPosition(1,V3EndPos);
		// The bolt is a brief flash that is removed after 0.2 seconds.
		Destroy(theThuLine,0.2f);
	}
	
	void InstantiateLight(){
		theThuLight = (GameObject)Instantiate(ObjThuLight,transform.position,Quaternion.identity);
		// The light and shield are parented to this object, so they move with it and are destroyed
		// with it.
		theThuLight.transform.parent = transform;
	}
	
	void InstantiateShield(){
		theThuShield = (GameObject)Instantiate(ObjThuShield,transform.position,Quaternion.identity);
		theThuShield.transform.parent = transform;
	}
	
	void OnDestroy(){
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.tag.Contains("enemy") && !collider.tag.Contains("ninja") && !collider.tag.Contains("Aim"))
		{
			// Same hit rule as the fireball: small enemies pass false, others true, and the shield
			// itself survives the hit.
			if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(collider.gameObject)){
				CSNinja.singleNinja.EnemyTurnToEnergy(collider.transform.position,3,false);
			}
			else
				CSNinja.singleNinja.EnemyTurnToEnergy(collider.transform.position,3,true);
			
			if(collider.gameObject.activeSelf)
				collider.gameObject.SendMessage("DestroySelf",SendMessageOptions.DontRequireReceiver);
		}
	}
}
