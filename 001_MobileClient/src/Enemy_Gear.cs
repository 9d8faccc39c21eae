/*
 * Moves a spinning hazard that drifts with the world until it is within 240 units of the camera.
 * Then it flies left and starts descending once past its fall point. It leaves AllSmallEnemys and
 * the scene when it is 260 units behind the camera or the game state is Over. It registers in
 * AllSmallEnemys in Start, and size links its height offset to scale.
 */
using UnityEngine;
using System.Collections.Generic;

//逆旋风
public class Enemy_Gear : EnemyBase {
	public float speed = 1f;
	public bool isOnFire;
	public Transform TrFallPoint;
	public Transform TrFollowTarget;
	public float disgap;
	public bool isDown;
	public float size;
	private float pScale;
	public Transform TrPicture;

	public override void InitData(List<string> data){
		
	}
	private void  Start ( )  {
		type = EnemyType.Gear;
		isOnFire = false;
		myTrans = transform;
		// pScale keeps any value set through scale before Start; otherwise it is 0 and becomes 1,
		// so the object is not scaled to nothing.
		if(pScale <= 0) {
            pScale = 1f;
        }
		myTrans.localScale = Vector3.one*scale;
		if(TrFollowTarget != null && !TrFollowTarget.name.Contains("TrLastTarget")) {
            // Larger gears are raised: scale 2 with size 15 lifts y by 15 units, and scale 1
            // leaves y as it is.
            myTrans.position = new Vector3(TrFollowTarget.transform.position.x+disgap,myTrans.position.y+(scale - 1)*size,myTrans.position.z);
        }
		PublicHolder.Instance.GlobalData.AllSmallEnemys.Add(gameObject);
	}
	
	/// <summary>
	/// Setting scale also rescales the transform at once.
	/// </summary>
	public float scale {
		get {
			return pScale;
		}
		set {
			pScale = value;
			transform.localScale = Vector3.one*pScale;
		}
	}	
	
	private void  Update ( )  {
		if(PublicHolder.Instance.GlobalData == null) {
            return;
        }
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming || PublicHolder.Instance.GlobalData.theGameState == GameState.GameOver)
		{
			Vector3 pos = myTrans.position;
			
			if(pos.x > UnityEngine.Camera.mainCamera.transform.position.x +240)
			{
				myTrans.position += Vector3.right * CSNinja.adjustDeltaTime * (100-PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate);
			}else
			{
				// Without TrFallPoint the gear does not move here but still spins.
				if(TrFallPoint != null)
				{
					Vector3 posX = myTrans.position;
					if(posX.x > TrFallPoint.position.x)
					{
						myTrans.position += Vector3.right * CSNinja.adjustDeltaTime*-300*speed;
					}else
					{
						// Left of the fall point it also drops 100 units per adjusted second.
						myTrans.position += new Vector3(-300*speed*CSNinja.adjustDeltaTime,-100*CSNinja.adjustDeltaTime,0);
					}
				}
				TrPicture.transform.Rotate(0,0,CSNinja.adjustDeltaTime * 1000,Space.Self);
			}
		}
		Vector3 posP = myTrans.position;
		// This sits outside the state check, so removal can happen in any game state.
		if(posP.x < UnityEngine.Camera.mainCamera.transform.position.x - 260 || PublicHolder.Instance.GlobalData.theGameState == GameState.Over)
		{
			
			RemoveFromList();
		}
	}
	
	private void  RemoveFromList()
	{
		if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(gameObject)) {
                PublicHolder.Instance.GlobalData.AllSmallEnemys.Remove(gameObject);
            }
            Destroy(gameObject);
	}
}
