/*
 * Places a falling obstacle at a parsed or random height and registers it in AllEnemys. While
 * gaming it moves with the world and starts sinking after it passes its fall point. It is removed
 * 400 units behind the camera or when the game state is Over.
 */
using UnityEngine;
using System.Collections;using System.Collections.Generic;

//大锤
public class Enemy_Hammer : EnemyBase {
	public Transform targetNinja;
	public Transform TrFallPoint;
	private float height;

	public override void InitData(List<string> data){
		// Only index 2 is read, as the height; a failed parse gives 0, and InitPrefab then swaps
		// in a random height.
		if(!float.TryParse(data[2],out height))
		{
			height = 0;
		}
	}

	public override void InitPrefab(){
		myTrans = transform;
		type = EnemyType.Hammer;
		if(height == 0) {
            // The float overload of Random.Range gives a height between -100 and 90.
            height = Random.Range(-100f,90);
        }
		myTrans.position = new Vector3(myTrans.position.x,height,myTrans.position.z);
	}
	
	private void  Start ( )  {
		InitPrefab();
		PublicHolder.Instance.GlobalData.AllEnemys.Add(gameObject);
	}
	private void  Update ( )  {
		if(PublicHolder.Instance.GlobalData == null) {
            return;
        }
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming)
		{
			if(TrFallPoint != null)
			{
				Vector3 pos = myTrans.position;
			
				// Both branches share the same horizontal drift; at or left of TrFallPoint the
				// hammer also drops 100 units per adjusted second.
				if(pos.x > TrFallPoint.position.x)
				{
					myTrans.position += Vector3.right * CSNinja.adjustDeltaTime * (100-PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate);
				}else
				{
					myTrans.position += new Vector3((100-PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate)*CSNinja.adjustDeltaTime,-100 * CSNinja.adjustDeltaTime,0);
				}
			}
			Vector3 posP = myTrans.position;
			if(posP.x < UnityEngine.Camera.mainCamera.transform.position.x - 400)
			{
				RemoveFromList();
			}
		}
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Over) {
            // Calls the inherited RemoveFromList, which leaves AllEnemys and destroys the object.
            RemoveFromList();
		}
	}
}
