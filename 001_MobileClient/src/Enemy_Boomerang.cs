/*
 * Moves a spinning projectile that comes in from the right and flies left. Once past its turn
 * point it flips and flies back right until it leaves view, then removes itself. It joins
 * AllSmallEnemys the first time it comes within 240 units of the camera, not at start. Positions
 * are compared with the main camera every frame, and game state Over removes it at once.
 */
using UnityEngine;
using System.Collections;using System.Collections.Generic;

//飞镖
public class Enemy_Boomerang : EnemyBase {
	public float speed = 1;
	private bool isMoving;
	public Transform TrPicture;
	public float iHeight;	//飞镖的高度
	public float scale;		//飞镖的大小比例
	public bool isOnFire;	//是否要起火焰
	private bool isChangeParent;
	private int xStop;		//结束飞行的靠近屏幕左侧的距离
	public Transform TrFollowTarget;
	public float disgap;	//作为陷阱时跟忍者的距离
	private bool isReturn;	//是否回来
	public float returnPoint;	//折返点 （摄像机到忍者的距离）
	
	public override void InitData(List<string> data){
		
	}
	
	private void  Start ( )  {
		type = EnemyType.Boomerang;
		myTrans = transform;
		if(PublicHolder.Instance.GlobalData.isIphone5) {
            xStop = 200;
        }else {
            xStop = 170;
        }
		// Random.Range with int arguments excludes the maximum, so iHeight is drawn from -80 to 89
		// and scale (1,2) always gives 1.
		if(iHeight == 0) {
            iHeight = Random.Range(-80,90);
        }
		if(scale == 0) {
            scale = Random.Range(1,2);
        }
		myTrans.localScale = Vector3.one*(scale);
		// When following a target whose name lacks "TrLastTarget", the dart starts disgap to its
		// right at height iHeight.
		if(TrFollowTarget != null && !TrFollowTarget.name.Contains("TrLastTarget")) {
            myTrans.position = new Vector3(TrFollowTarget.transform.position.x+disgap,iHeight,myTrans.position.z);
        }
		isReturn = false;
	}
	private void  Update ( )  {
		if(PublicHolder.Instance.GlobalData == null) {
            return;
        }
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming || PublicHolder.Instance.GlobalData.theGameState == GameState.GameOver){
	        Vector3 pos = myTrans.position;
	        // More than 240 units right of the camera, an outbound dart drifts by (100 − base rate
	        // × move rate) per adjusted second, and a returning one is removed.
	        if(pos.x > UnityEngine.Camera.mainCamera.transform.position.x + 240)
	        {
		        if(!isReturn)
		        {
			       	myTrans.position += new Vector3((100-PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate) * CSNinja.adjustDeltaTime,0,0);
		        }else
		        {
			       	RemoveFromList();
		        }
	        }
	        else
	        {
		        // On the first frame inside that range it registers once in AllSmallEnemys, starts
		        // moving and plays the dart sound; isChangeParent stops this from repeating.
		        if(!isChangeParent)
		        {
			        isChangeParent = true;
			        PublicHolder.Instance.GlobalData.AllSmallEnemys.Add( gameObject );
			        isMoving = true;
			        CSAudioControl.singleAudio.PlayDart();
		        }
			
		        if(isMoving){
			        if(isReturn)
			        {
				        // The return speed adds a ninja-dependent term: with speed 1 and
				        // flmoveFactor 2 the dart gains 300 + 200 = 500 units per adjusted second.
				        myTrans.position += new Vector3(CSNinja.adjustDeltaTime * 300 * speed + 100 * CSNinja.adjustDeltaTime * CSNinja.singleNinja.flmoveFactor ,0,0);
			        }else
			        {
				        myTrans.position -= new Vector3(CSNinja.adjustDeltaTime * 300 * speed,0,0);
			        }
			        TrPicture.localEulerAngles+= new Vector3(0,0,CSNinja.adjustDeltaTime * 1000);
		        }
	        }
		}
	        // These checks run in any game state. Passing returnPoint relative to the camera turns
	        // the dart around. At 450 left of the camera an outbound dart turns, and a returning
	        // one is removed.
	        Vector3 posX = myTrans.position;
	        if(posX.x < UnityEngine.Camera.mainCamera.transform.position.x + returnPoint)
	        {
	        	isReturn = true;
	        	transform.rotation = Quaternion.Euler(180,180,0);
	        }
	        Vector3 posX2 = myTrans.position;
	        if(posX2.x < UnityEngine.Camera.mainCamera.transform.position.x - 450)
	        {
		        if(!isReturn)
		        {
			        isReturn = true;
			        transform.rotation = Quaternion.Euler(180,180,0);
		        }else
		        {
			       	RemoveFromList();
		        }
	        }
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Over) {
            RemoveFromList();
		}
	}
	
	/// <summary>
	/// This private method hides the base RemoveFromList and works on AllSmallEnemys instead of
	/// AllEnemys.
	/// </summary>
	private void  RemoveFromList()
	{
		if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(gameObject)) {
                PublicHolder.Instance.GlobalData.AllSmallEnemys.Remove(gameObject);
            }
            Destroy(gameObject);
		}
}
