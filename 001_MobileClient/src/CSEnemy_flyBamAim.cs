/*
 * Shows the aiming warning for a flying bamboo attack. It scrolls in until it comes within 240
 * units of the camera, then attaches to the camera at xStop and counts AimTime down. Meanwhile it
 * follows the ninja's y or holds a fixed y, and slides the reticle TrAim left. Under one second
 * left it locks its height and switches the sprites to the warning animation. At zero it spawns a
 * FlyBamboo prefab 300 units right of the camera at that height and removes itself. It lives in
 * AllEnemys and is destroyed on MainMenu or GameOver.
 */
using UnityEngine;

public class CSEnemy_flyBamAim : MonoBehaviour {
	
	public GameObject dieEffect;
	Transform myTrans;
	public bool isRandom;
	
	public float AimTime = 6;
	float WarningTime;
	public float test = 3;
	public Transform TrAim;
	
	
	public PackedSprite PSinner;
	public PackedSprite PSOuter;
	public PackedSprite PSLine;
	
	public int FlyBamKind;
	public GameObject[] FlyBamboo;
	
	bool isWarned;
	
	
	CSFollowPos follow;
	
	int xDis;
	int xStop;
	public Transform TrNinja;
	
	bool isNotFollowY;
	
	public float flFixedY;
	public bool isChangeParent;
	
	public Transform TrFollowTarget;
	public float disgap;
	public float flTimeToPlace;
	
	void Start () {
		// The reticle travels from local x 30 to 30 + xDis = -220.
		xDis = -250;
		flTimeToPlace = 1.0f;
		WarningTime = 1f;
		myTrans = transform;
		xStop = PublicHolder.Instance.GlobalData.iRightLimit - 4;
		isChangeParent = false;
		// An AimTime under 2 is redrawn from 2 to 4; boosting then quarters it, e.g. 3 becomes
		// 0.75.
		if(AimTime<2){
			AimTime = Random.Range(2f,4f);
		}
		
		if(CSNinja.singleNinja.isOnBoosting){
			AimTime *= 0.25f;
		}
		
		if(TrFollowTarget != null && !TrFollowTarget.name.Contains("TrLastTarget"))
			myTrans.position = new Vector3(TrFollowTarget.transform.position.x + disgap,myTrans.position.y,myTrans.position.z);
		// A nonzero flFixedY means a fixed height, and the value 100 asks for a random integer
		// from -80 to 89.
		if(flFixedY != 0){
			isNotFollowY = true;
			if(flFixedY == 100){
				flFixedY = Random.Range(-80,90);
			}
		}
		PublicHolder.Instance.GlobalData.AllEnemys.Add(this.gameObject);
		// This overrides the 1.0 set above. The glide lasts from AimTime down to 1, e.g. AimTime 3
		// gives 2.
		flTimeToPlace = AimTime - 1.0f;
	}
	public float disAdd;
	
	
	void Update () {
		if(PublicHolder.Instance.GlobalData == null)
			return;
			
			if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming || PublicHolder.Instance.GlobalData.theGameState == GameState.GameOver){
				if(myTrans.position.x>Camera.mainCamera.transform.position.x +240){
					myTrans.position += Vector3.right*CSNinja.adjustDeltaTime*(100f - PublicHolder.Instance.GlobalData.flBaseMoveRate*PublicHolder.Instance.GlobalData.flmoveRate);
				}else{
					if(!isChangeParent){
						isChangeParent = true;
						// Parenting to the camera keeps the reticle at a fixed spot on screen
						// while the world scrolls.
						myTrans.parent = Camera.mainCamera.transform;
						myTrans.position = Camera.mainCamera.transform.position + new Vector3(xStop,0,200);
						myTrans.localScale = Vector3.one;
					}
					
					AimTime -= CSNinja.adjustDeltaTime;
					
					// This eases from 0 to 1 as AimTime falls to 1. With flTimeToPlace 2 and
					// AimTime 2 it gives 1 - 0.25 = 0.75, so TrAim sits at 30 - 187.5 = -157.5.
					disAdd = 1f-Mathf.Pow(((AimTime-1f)/flTimeToPlace),2f);
					if(AimTime>1){
						TrAim.transform.localPosition =new Vector3(30f+disAdd*xDis,0,0);
					}else{
						TrAim.transform.localPosition =new Vector3(30+xDis,0,0);
					}
					
					// Each frame closes a 6×delta share of the gap to the ninja's y.
					if(!isNotFollowY)
						myTrans.position = new Vector3(myTrans.position.x,Mathf.Lerp(myTrans.position.y,TrNinja.transform.position.y,CSNinja.adjustDeltaTime*6),myTrans.position.z);
					else
						myTrans.position = new Vector3(myTrans.position.x,flFixedY,myTrans.position.z);
					
					// This runs once, when under a second is left. It freezes the current y into
					// flFixedY so tracking stops, stops the reticle animation and switches all
					// three sprites to animation 1.
					if(!isWarned && AimTime<WarningTime){
					
						TrAim.animation.Stop();
						flFixedY = myTrans.position.y;
						isNotFollowY = true;
						isWarned = true;
					
						
						PSOuter.DoAnim(1);
						PSinner.DoAnim(1);
						PSLine.DoAnim(1);
						
					
					
					}
				
					
					if(AimTime <= 0){
						float fl = 0f;
						// The spawn height is nudged 0.5 toward zero.
						if(this.transform.position.y<0){
							fl = this.transform.position.y+0.5f;
						}else{
							fl = this.transform.position.y-0.5f;
						}
						// FlyBamKind 0 selects the first prefab, and any other value the second.
						if(FlyBamKind == 0)
							Instantiate(FlyBamboo[0],new Vector3(Camera.mainCamera.transform.position.x+300,fl,0),Quaternion.identity);
						else
							Instantiate(FlyBamboo[1],new Vector3(Camera.mainCamera.transform.position.x+300,fl,0),Quaternion.identity);
						RemoveFromList();
					}
				}
			}
			// This runs after the aiming code, so in GameOver the reticle is destroyed in the same
			// frame it updates.
			if(PublicHolder.Instance.GlobalData.theGameState == GameState.MainMenu || PublicHolder.Instance.GlobalData.theGameState == GameState.GameOver)
				Destroy(gameObject);
	}
	
	
	
	void RemoveFromList()
	{
		if(PublicHolder.Instance.GlobalData.AllEnemys.Contains(this.gameObject))
			PublicHolder.Instance.GlobalData.AllEnemys.Remove(this.gameObject);
		Destroy(gameObject);
	}
	
	void AttackBySnake(){
		GameObject tempObj = EffectManager.Instance.ReplaceEffect("Yaoji",dieEffect.transform).gameObject;
		if(tempObj != null)
			dieEffect = tempObj;
	}
	
	void DestroySelf(){
		Instantiate(dieEffect,transform.position,Quaternion.identity);
		GameObject tempObj = EffectManager.Instance.ReplaceBack("Yaoji");
		if(tempObj != null)
			dieEffect = tempObj;
		if(PublicHolder.Instance.GlobalData.AllEnemys.Contains(this.gameObject))
			PublicHolder.Instance.GlobalData.AllEnemys.Remove(this.gameObject);
		CSAudioControl.singleAudio.PlayEnemyDead();
		CSNinja.singleNinja.AddEnemyAmount(EnemyType.FlyBamBoo);
		Destroy(gameObject);
	}
	
	void OnDestroy()
	{
		if(PublicHolder.Instance.GlobalData && PublicHolder.Instance.GlobalData.AllEnemys.Contains(this.gameObject))
			PublicHolder.Instance.GlobalData.AllEnemys.Remove(this.gameObject);
	}
}
