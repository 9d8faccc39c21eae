/*
 * Runs a ground enemy set up from a string row. InitData parses height, speed, speed factor,
 * variant and fire settings; InitPrefab places the enemy and turns on one visual; Start calls
 * InitPrefab and registers it in AllEnemys. In view, it moves left, falls under gravity and
 * bounces at y = -50 past its fall point. Within disToBeFire of the ninja it switches to a fire
 * visual.
 */
using UnityEngine;
using System.Collections;using System.Collections.Generic;

//恶狼
public class Enemy_Dog : EnemyBase {
	public int fireKind;
	public float beenFire;
	public int disToBeFire;
	public int dogType;
	public float speed;
	public float SpeedFactor;
	public float height;
	public Transform targetNinja;
	public Transform TrFallPoint;
	public GameObject[] Fire;
	public GameObject[] dogs;
	
	public override void InitData(List<string> data){
		// Needs at least 8 entries, and indices 0 and 1 are not read here. A null or shorter list
		// keeps the inspector values, and each failed parse falls back to its own default.
		if(data!=null && data.Count>7)
		{
			if(!float.TryParse(data[2],out height))
			{
				height = 0;
			}
			if(!float.TryParse(data[3],out speed))
			{
				speed = 10;
			}
			if(!float.TryParse(data[4],out SpeedFactor))
			{
				SpeedFactor = 10;
			}
			if(!int.TryParse(data[5],out dogType))
			{
				dogType = 1;
			}
			if(!int.TryParse(data[6],out disToBeFire))
			{
				disToBeFire = 1;
			}
			if(!int.TryParse(data[7],out fireKind))
			{
				fireKind = 1;
			}
		}
	}

	public override void InitPrefab(){
		type = EnemyType.Dog;
		myTrans = transform;
		myTrans.position = new Vector3(myTrans.position.x,height,myTrans.position.z);
		// The visual index is dogType * 2 + fireKind; for example, dogType 1 and fireKind 1 show
		// dogs[3].
		dogs[dogType*2 + fireKind].SetActive(true);
	}
	
	private void  Start ( )  {
		InitPrefab();
		PublicHolder.Instance.GlobalData.AllEnemys.Add(gameObject);
	}
	private void  Update ( )  {
		if(PublicHolder.Instance.GlobalData == null) {
            return;
        }
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming || PublicHolder.Instance.GlobalData.theGameState == GameState.GameOver){
			Vector3 pos = myTrans.position;
	        if(pos.x >= UnityEngine.Camera.mainCamera.transform.position.x +240)
	        {
		        myTrans.position += Vector3.right * CSNinja.adjustDeltaTime * (100-PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate);
	        }
	        else
	        {
		       	// Leftward speed grows with move rate: at flmoveRate 1 it is -20 × SpeedFactor per
		       	// adjusted second, and at 2 it is -70 × SpeedFactor.
		       	myTrans.position += new Vector3((-20-50*(PublicHolder.Instance.GlobalData.flmoveRate-1)) * CSNinja.adjustDeltaTime * SpeedFactor,0,0);
				
		        // speed serves as vertical velocity and loses 400 per adjusted second; starting
		        // from 10, after 0.1 s it is -30.
		        speed -=CSNinja.adjustDeltaTime *400 ;
				
				myTrans.Translate(Vector3.up * speed * CSNinja.adjustDeltaTime, Space.World);
				Vector3 posY = myTrans.position;
				// Below -50 and still right of TrFallPoint, the dog is clamped to -50 and its
				// velocity reversed to bounce; at or left of the fall point it keeps falling.
				if(posY.y <= -50){
					Vector3 posX = myTrans.position;
					if(posX.x > TrFallPoint.position.x){
						myTrans.position = new Vector3(myTrans.position.x,-50,myTrans.position.z);
						speed = -speed;
					}
				}
			}
	        Vector3 posP = myTrans.position;
			if(posP.x < UnityEngine.Camera.mainCamera.transform.position.x - 260)
			{
				RemoveFromList();
			}
			Vector3 posd = myTrans.position;
			// Nothing guards CreateFire, so it runs on every frame this condition holds.
			if(posd.x - targetNinja.position.x < disToBeFire)
			{
				CreateFire();
			}
		}
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Over) {
            RemoveFromList();
		}
	}
	
	private void  CreateFire ( )  {
		dogs[dogType*2 + fireKind].SetActive(false);
		Fire[fireKind].SetActive(true);
        CSAudioControl.singleAudio.PlayAu_xg_fire();
	}
}
