/*
 * A fireball projectile: when it touches an enemy collider it converts that enemy to energy
 * through CSNinja, asks it to destroy itself and removes itself.
 */
using UnityEngine;

public class LavaDragonFireBall : MonoBehaviour {

	public GameObject DestroyEffect;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.tag.Contains("enemy") && !collider.tag.Contains("ninja") && !collider.tag.Contains("Aim"))
		{
			// Enemies listed in AllSmallEnemys pass false as the last argument and all others pass
			// true, with the same value 3.
			if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(collider.gameObject)){
				CSNinja.singleNinja.EnemyTurnToEnergy(collider.transform.position,3,false);
			}
			else
				CSNinja.singleNinja.EnemyTurnToEnergy(collider.transform.position,3,true);
			
			// DontRequireReceiver keeps targets without a DestroySelf handler from raising an
			// error.
			if(collider.gameObject.activeSelf)
				collider.gameObject.SendMessage("DestroySelf",SendMessageOptions.DontRequireReceiver);
			
			Destroy (gameObject);
		}
	}
	
	/// <summary>
	/// Called by LavaDragonShield when it is destroyed; leaves DestroyEffect where the ball was.
	/// </summary>
	public void OnDestroyEffect(){
		GameObject theLava = (GameObject)Instantiate(DestroyEffect);
		theLava.transform.position = transform.position;
		Destroy (gameObject);
	}
}
