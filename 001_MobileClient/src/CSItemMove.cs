/*
 * Scrolls the object left by flmoveRate times flBaseMoveRate per second, scaled by
 * adjustDeltaTime. Once it lags the camera by more than flDestroyDis, it is removed from
 * AllSmallEnemys and destroyed.
 */
using UnityEngine;

public class CSItemMove : MonoBehaviour {

	
	Transform myTrans ;
	
	public float flDestroyDis;
	
	void Start () {
		myTrans = transform ;


	}

	void Update () {

		myTrans.position -= new Vector3(PublicHolder.Instance.GlobalData.flmoveRate * CSNinja.adjustDeltaTime * PublicHolder.Instance.GlobalData.flBaseMoveRate , 0 , 0) ;
		
		if(Camera.mainCamera.transform.position.x  - myTrans.position.x > flDestroyDis)
		{
			DestroySelf();
		}
	}
	
	void DestroySelf()
	{
		PublicHolder.Instance.GlobalData.AllSmallEnemys.Remove(gameObject) ;
		
		Destroy(gameObject) ;
	}

}
