/*
 * A sky-dragon projectile that moves in its parent's local space by Nor3 times speed each frame,
 * so it also carries the emitter's motion. It is destroyed after 20 seconds, when it is 300 units
 * horizontally or 200 vertically from the camera, or when the game state is the default value.
 */
using UnityEngine;

public class SkyDragonBall : MonoBehaviour {
	private Vector3 Nor3 = new Vector3(0,0,0);
	
	private float speed;
	
	public PackedSprite	PSCoin;
	
	// Use this for initialization
	void Start () {
		PSCoin.defaultAnim = 2;
		PSCoin.DoAnim(PSCoin.defaultAnim);
		Destroy(gameObject,20);
	}
	
	// Update is called once per frame
	void Update () {
		transform.localPosition += Nor3 * speed;
		
		// Local rotation is forced back to zero every frame.
		transform.localEulerAngles = new Vector3(0,0,0);
		
		if(Mathf.Abs(transform.position.x - Camera.main.transform.position.x) >= 300 ||
			Mathf.Abs(transform.position.y - Camera.main.transform.position.y) >= 200 ||
				PublicHolder.Instance.GlobalData.theGameState == default(GameState)){
			Destroy (gameObject);
			return;
		}
	}
	
	
	/// <summary>
	/// vec should be a unit direction; speed is the local distance moved per frame, not per second.
	/// </summary>
	public void setDirection(Vector3 vec, float speed){
		Nor3 = vec;
		this.speed = speed;
		Vector3 pos = CSNinja.singleNinja.gameObject.transform.position + vec * 100;
		transform.LookAt(pos, Vector3.right);
	}
	
	void OnTriggerEnter(Collider collider)
	{
		// Converts and destroys the enemy, but the ball itself is not removed and keeps
		// travelling.
		if(collider.tag.Contains("enemy") && !collider.tag.Contains("ninja") && !collider.tag.Contains("Aim"))
		{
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
