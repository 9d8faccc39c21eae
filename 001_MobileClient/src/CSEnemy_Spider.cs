/*
 * Drives a spider enemy that drops from above the screen on a sine arc toward a target height
 * while drifting with the scrolling world. Start places it and adds it to the shared
 * AllSmallEnemys list. Update moves it only while the game state is Gaming, and recycles it once
 * it falls 260 units behind the camera. A kill runs DestroySelf, which spawns the death effect,
 * counts the kill and goes through RemoveFromList. OnDestroy clears the list entry again, so
 * destruction by any route leaves no stale entry.
 */
using UnityEngine;

public class CSEnemy_Spider : MonoBehaviour {
	
	Transform myTrans;
	public bool isRandom;
	public int Height;
	float speed;
	int targetSpeed;
	bool isDown;
	bool isUp;
	public bool isOnFire;
	public GameObject dieEffect;
	public float angle;
	int downDis;
	public Transform TrFollowTarget;
	public float disgap;
	public byte bTag;
	bool isPlaySound;
	// Use this for initialization
	void Start () {
		myTrans = transform;
		if(Height == 0){
			// A Height of 0 counts as unset and is replaced by a random integer from -80 to 49,
			// since the integer Random.Range excludes its maximum.
			Height = Random.Range(-80,50);
		}
		// With a follow target, the spider starts disgap to the right of that target at y 180;
		// otherwise it keeps its x and starts at y 120.
		if(TrFollowTarget != null && !TrFollowTarget.name.Contains("TrLastTarget"))
			myTrans.position = new Vector3(TrFollowTarget.transform.position.x + disgap, 180, 0);
		else
			myTrans.position = new Vector3(myTrans.position.x, 120, 0);
		
		
		// This is the drop depth measured from y 180, e.g. Height -20 gives 200.
		downDis = 180 - Height;
		angle = 0;
		PublicHolder.Instance.GlobalData.AllSmallEnemys.Add(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if(PublicHolder.Instance.GlobalData == null)
			return;
			
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming){
			
			// The arc stops at 108 degrees (0.6π rad); after that only the horizontal drift
			// applies.
			if(angle<108f/180*Mathf.PI){
				if(myTrans.position.x<Camera.mainCamera.transform.position.x + 250){
					// The angle turns at 1.5π rad/s up to π/2, then at π/2 rad/s, so the spider
					// drops fast and eases back up slowly.
					if(angle<Mathf.PI/2){
						angle+=CSNinja.adjustDeltaTime*3.1415926f*1.5f;
					}else{
						angle+=CSNinja.adjustDeltaTime*3.1415926f*1/2;
					}
					// Worked example with downDis 200: at π/2 y = 180 - 222 = -42, and at 108°
					// (sin ≈ 0.951) y ≈ -31. The spider overshoots Height, then rises a little.
					myTrans.position = new Vector3(myTrans.position.x,180-Mathf.Sin(angle)*downDis*1.11f,0);
				}
			}
			myTrans.position += new Vector3((100f - PublicHolder.Instance.GlobalData.flBaseMoveRate*PublicHolder.Instance.GlobalData.flmoveRate)*CSNinja.adjustDeltaTime,0,0);
			
			
			// The sound plays once, the first time y goes below 80; bTag 0 picks the normal sound
			// and any other value the steel one.
			if(!isPlaySound)
				if(myTrans.position.y<80)
				{
					isPlaySound = true;
					if(bTag == 0)
					{
						CSAudioControl.singleAudio.PlayAu_Spider_Normal();
					}
					else
					{
						CSAudioControl.singleAudio.PlayAu_Spider_Steel();
					}
				}
			
			if(myTrans.position.x < Camera.mainCamera.transform.position.x -260)
				RemoveFromList();
		}
	}
	
	public void SetOnFire(){
		isOnFire = true;
	}
	
	/// <summary>
	/// Puts EffectManager's "Yaoji" effect in dieEffect, so the next DestroySelf spawns that effect
	/// instead of the usual one.
	/// </summary>
	void AttackBySnake(){
		GameObject tempObj = EffectManager.Instance.ReplaceEffect("Yaoji",dieEffect.transform).gameObject;
		if(tempObj != null)
			dieEffect = tempObj;
	}
	
	void DestroySelf(){
	
		Instantiate(dieEffect,myTrans.position,Quaternion.identity);
		GameObject tempObj = EffectManager.Instance.ReplaceBack("Yaoji");
		if(tempObj != null)
			dieEffect = tempObj;
		CSAudioControl.singleAudio.PlayEnemyDead();
		CSNinja.singleNinja.AddEnemyAmount(EnemyType.Spider);
		RemoveFromList();
	}
	
	void RemoveFromList()
	{
		if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(this.gameObject))
			PublicHolder.Instance.GlobalData.AllSmallEnemys.Remove(this.gameObject);
		Destroy(gameObject);
	}
	void OnDestroy()
	{
		// The GlobalData check keeps this from touching the list once the shared data is gone.
		if(PublicHolder.Instance.GlobalData && PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(this.gameObject))
			PublicHolder.Instance.GlobalData.AllSmallEnemys.Remove(this.gameObject);
	}
	
}
