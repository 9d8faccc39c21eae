/*
 * Moves a spinning dart enemy. It scrolls in with the world until it comes within 240 units of the
 * camera, then flies left at 300×Speed units per second while TrDart spins at 1000°/s. It joins
 * AllSmallEnemys only when the attack starts. It is removed 450 units behind the camera or on the
 * main menu. A kill spawns the death effect at TrDart's position, not at the root.
 */
using UnityEngine;

public class CSEnemy_dart : MonoBehaviour {
	
	
	public Vector3 moveDir;
	bool isDartMoving;
	Transform myTrans;
	public Transform TrDart;
	
	public float iHeight;
	public float Scale;
	public float Speed = 1;
	
	public GameObject dieEffect;
	
	public bool isOnFire;

	bool isChangeParent;
	
	int xStop;
	
	public Transform TrFollowTarget;
	public float disgap;
	// Use this for initialization
	void Start () {
		myTrans = transform;
		if(PublicHolder.Instance.GlobalData.isIphone5)
		{
			xStop = 200;
		}
		else
		{
			xStop = 170;
		}
		if(iHeight == 0){
			// An unset height becomes a random integer from -80 to 89.
			iHeight = Random.Range(-80 ,90);
		}
		if(Scale == 0){
			// With integer arguments this always yields 1, so an unset Scale becomes 1.
			Scale = Random.Range(1,2);
		}
		myTrans.localScale = Vector3.one* Scale;
		
		
		// iHeight is applied only together with a follow target; otherwise the dart keeps the
		// position it was placed at.
		if(TrFollowTarget != null && !TrFollowTarget.name.Contains("TrLastTarget"))
			myTrans.position = new Vector3(TrFollowTarget.transform.position.x + disgap, iHeight, myTrans.position.z);
	}
	
	// Update is called once per frame
	void Update () {
		if(PublicHolder.Instance.GlobalData == null)
			return;
			
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming || PublicHolder.Instance.GlobalData.theGameState == GameState.GameOver){
			if(myTrans.position.x>Camera.mainCamera.transform.position.x +240){
				myTrans.position += new Vector3((100f - PublicHolder.Instance.GlobalData.flBaseMoveRate*PublicHolder.Instance.GlobalData.flmoveRate)*CSNinja.adjustDeltaTime,0,0);
			}else{
				// This runs once, when the dart first enters the 240-unit band: it registers the
				// dart, starts the flight and plays the sound.
				if(!isChangeParent){
					isChangeParent = true;
					PublicHolder.Instance.GlobalData.AllSmallEnemys.Add(this.gameObject);
					isDartMoving = true;
					CSAudioControl.singleAudio.PlayDart();
				}
				if(isDartMoving){
					myTrans.position -= new Vector3(CSNinja.adjustDeltaTime*300*Speed,0,0);
					TrDart.localEulerAngles += new Vector3(0,0,CSNinja.adjustDeltaTime*1000);
				}
			}
		}
		// This check runs in every game state, so leaving the screen or reaching the menu always
		// removes the dart.
		if(myTrans.position.x < Camera.mainCamera.transform.position.x -450 || PublicHolder.Instance.GlobalData.theGameState == GameState.MainMenu)
			RemoveFromList();
	}
	
	public void SetOnFire(){
		isOnFire = true;
	}
	
	void AttackBySnake(){
		GameObject tempObj = EffectManager.Instance.ReplaceEffect("Yaoji",dieEffect.transform).gameObject;
		if(tempObj != null)
			dieEffect = tempObj;
	}
	
	void DestroySelf(){
	
		Instantiate(dieEffect,TrDart.position,Quaternion.identity);
		GameObject tempObj = EffectManager.Instance.ReplaceBack("Yaoji");
		if(tempObj != null)
			dieEffect = tempObj;
		CSAudioControl.singleAudio.PlayEnemyDead();
		CSNinja.singleNinja.AddEnemyAmount(EnemyType.Dart);
		RemoveFromList();
	}
	
	void RemoveFromList()
	{
		if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(this.gameObject))
			PublicHolder.Instance.GlobalData.AllSmallEnemys.Remove(this.gameObject);
		Destroy(gameObject);
	}
}
