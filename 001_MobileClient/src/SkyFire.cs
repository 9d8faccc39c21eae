/*
 * Moves a falling fireball each LateUpdate along its normalized Direction at Velocity, scaled by
 * CSNinja.adjustDeltaTime. It is destroyed once it falls more than 200 units below the main camera
 * or the game state's integer value is 0. When it touches an enemy-tagged collider, it has the
 * ninja's CSNinja turn the enemy into energy and tells the enemy to destroy itself.
 */
using UnityEngine;

public class SkyFire : MonoBehaviour {
	
	protected float mVelocity;
	protected Vector3 mDirection = Vector3.zero;
	public Transform TrNinja;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void LateUpdate() {
        if(PublicHolder.Instance.GlobalData ==null){
                return;
        }
		// Normalizing means only Velocity sets the speed; the default zero Direction normalizes to
		// zero, so the fireball stays put until Direction is set.
		transform.position += mVelocity   * mDirection.normalized * CSNinja.adjustDeltaTime;
		
		Vector3 pos = transform.position;
		if(pos.y < Camera.mainCamera.transform.position.y - 200 ||
                (int)PublicHolder.Instance.GlobalData.theGameState == 0)
			GameObject.Destroy(this.gameObject);
		
	}
	
	void OnTriggerEnter (Collider collider) {
	    // These are substring tests on the tag, so a tag such as "enemyAim" is excluded even
	    // though it contains "enemy".
	    if(collider.tag.Contains("enemy")&& !collider.tag.Contains("ninja") &&
                        !collider.tag.Contains("Aim")){
            bool GenIce = false;
            if(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.Sigui){
                GenIce = true;
            }
            // Without a TrNinja, a hit has no effect at all.
            if(TrNinja!=null){
                // The third argument is false for enemies in AllSmallEnemys and true for every
                // other enemy.
                if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(collider.gameObject)){
                        TrNinja.GetComponent<CSNinja>().EnemyTurnToEnergy(collider.transform.position,3,false,GenIce);
				}
				else{
                        TrNinja.GetComponent<CSNinja>().EnemyTurnToEnergy(collider.transform.position,3,true,GenIce);
				}
				
				// The message goes only to active objects, and DontRequireReceiver avoids an error
				// when there is no DestroySelf.
				if(collider.gameObject.activeSelf)
					collider.gameObject.SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);					
				
			}
		}
	}
	
	
	public float Velocity {
		get {
			return mVelocity;
		}
		set {
			mVelocity = value;
		}
	}
	
	public Vector3 Direction {
		get {
			return mDirection;
		}
		set {
			mDirection = value;
		}
	}
}
