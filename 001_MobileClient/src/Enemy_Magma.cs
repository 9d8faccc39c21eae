/*
 * Sets up a lava hazard from a string row and registers it in AllEnemys. When the ninja comes
 * within distanceExp of it, it enables its collider, shows one magma effect and plays a sound,
 * once. While gaming it moves like the hammer. It is removed 400 units behind the camera or in
 * state Over.
 */
using UnityEngine;
using System.Collections.Generic;

//岩浆
public class Enemy_Magma : EnemyBase {
	public int distanceExp;
	public Transform targetNinja;
	public Transform TrFallPoint;
	public bool isExplore;
	public int kind;
	public int length;
	public GameObject[] magma_p;

	public override void InitData(List<string> data){
		// Needs at least five entries: index 2 chooses the kind, 3 the length and 4 the trigger
		// distance, and a failed parse gives 0.
		if(data!=null && data.Count>4)
		{
			if(!int.TryParse(data[2],out kind))
			{
				kind = 0;
			}
			if(!int.TryParse(data[3],out length))
			{
				length = 0;
			}
			if(!int.TryParse(data[4],out distanceExp))
			{
				distanceExp = 0;
			}
		}
	}

	public override void InitPrefab(){
		type = EnemyType.Magma;
		myTrans = transform;
	}

	private void  Start ( )  {
		InitPrefab();
		PublicHolder.Instance.GlobalData.AllEnemys.Add(gameObject);
	}
	private void  Update ( )  {
		Vector3 pos = myTrans.position;
		// The trigger check comes before the state check, so it runs in every game state.
		if(pos.x - targetNinja.position.x < distanceExp )
		{
			Explosion();
		}
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming)
		{
			if(TrFallPoint != null)
			{
				Vector3 posX = myTrans.position;
				if(posX.x > TrFallPoint.position.x)
				{
					myTrans.position += Vector3.right * CSNinja.adjustDeltaTime * (100-PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate);
				}else
				{
					myTrans.position += new Vector3((100-PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate)*CSNinja.adjustDeltaTime,-100 * CSNinja.adjustDeltaTime,0);
				}
			}
		}
		Vector3 posP = myTrans.position;
		if(posP.x < UnityEngine.Camera.mainCamera.transform.position.x - 400)
		{
			RemoveFromList();
		}
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Over) {
            RemoveFromList();
		}
	}
	
	private void  Explosion ( )  {
		// isExplore makes the explosion happen only once.
		if(!isExplore) {
			isExplore = true;
			if(checkNinja != null)
				checkNinja.enabled = true;
			magma_p[kind].SetActive(true);
			// Only kinds 2 and 5 are stretched, and the factor multiplies the current scale:
			// length 3 gives 0.5 + 1.5 = 2, and length 0 halves it.
			if(kind == 2 || kind == 5) {
				magma_p[kind].transform.localScale = magma_p[kind].transform.localScale*(0.5f+length*0.5f);
			}
            CSAudioControl.singleAudio.PlayAu_magma_fire();
		}
	}
}
