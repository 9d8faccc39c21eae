/*
 * Drives a summoned dragon through a per-frame state machine: it flies to the transform it
 * follows, then idles beside it, chases and destroys on-screen enemies, small enemies or (gold
 * variant) coins, returns to its idle spot, and finally flies to an exit point and destroys
 * itself. Update reads the boolean flags to choose which movement runs each frame, and FindTarget
 * sets those flags and TrTarget when it picks a victim. Targets come from the shared
 * PublicHolder.Instance.GlobalData lists and count only when their x lies within 250 units of the
 * main camera. Every approach moves toward a point by subtracting the normalized GetV3 offset,
 * scaled by CSNinja.adjustDeltaTime.
 */
using UnityEngine;


/// <summary>
/// BOSS阶段攻击技能-龙
/// </summary>
public class CSI_Dragon1 : MonoBehaviour {

	public GameObject TrailHeadPlane;
	/// <summary>
	/// Anchor the dragon first flies to and idles beside; it must carry a CSNinja component, which
	/// is called when the lifetime runs out.
	/// </summary>
	public Transform TrFollowPos;
	public Transform TrDisappearPos;
	public Vector3	mTargetPosition=Vector3.zero;
	/// <summary>
	/// Stays false until the dragon first comes within 20 units of TrFollowPos; until then Update
	/// runs only the approach flight.
	/// </summary>
	public bool isArrivingTarget;

	public Transform TrTarget;
	public Transform TrIdlePos;

	/// <summary>
	/// Targets a dragon may take before FindTarget sends it home; Start sets it to 10, replacing
	/// any inspector value.
	/// </summary>
	public int iMaxHitCount;
	public int iHitSpeed;
	/// <summary>
	/// Rises each time FindTarget passes an on-screen candidate, not only the one it takes; reset
	/// on reaching the maximum or on arriving at the idle spot.
	/// </summary>
	public int iCurHitCount;
	/// <summary>
	/// Sway phase, advancing 1.5π radians per second, so one full head swing takes 4/3 seconds.
	/// </summary>
	public float fDegree;
	public float fHaveDragonTime;

	public bool isIdle;
	public bool isDisappear;
	public bool isAttackingSpecial;
	public bool isAttackingSmall;
	public bool isChangeTarget;//是否更换敌人
	public bool isToIdlePlace;
	public bool isGoldDragon;
	/// <summary>
	/// Only the values 1 and 2 are tested: with both enemy kinds on screen, FindTarget lets dragon
	/// 1 take enemies and dragon 2 small enemies, and Update retargets dragon 2 away from its first
	/// pick.
	/// </summary>
	public int iDragonIndex;


	// Use this for initialization
	void Start () {	
		isArrivingTarget = false;
		iMaxHitCount=10;

		
	}
	
	// Update is called once per frame
	void Update () {

		#region 龙滞留时间
		if(fHaveDragonTime>0){

			fHaveDragonTime-=CSNinja.adjustDeltaTime;
			if(fHaveDragonTime<0){
			isDisappear=true;
					// Runs once, on the frame the countdown crosses zero, since fHaveDragonTime
					// then stays negative and the outer test fails.
					TrFollowPos.GetComponent<CSNinja>().NinjaUnattck(2,false);
			}
		}
		#endregion

		#region 没到达目的地
		if(!isArrivingTarget){

			if(TrFollowPos!=null){
				// Approach flight at a fixed 600 units per second; the head plane is turned to
				// Atan2 of the offset, converted to degrees at 57.29578 per radian.
				if(GetV3(TrFollowPos.position).magnitude>20){
					TrailHeadPlane.transform.localEulerAngles=new Vector3(0,0,Mathf.Atan2(GetV3(TrFollowPos.position).y,GetV3(TrFollowPos.position).x)*57.29578f);
					transform.position-=new Vector3(GetV3(TrFollowPos.position).normalized.x*CSNinja.adjustDeltaTime*600,GetV3(TrFollowPos.position).normalized.y*CSNinja.adjustDeltaTime*600,0);
				}else{
					// Arrival is permanent; FindTarget then decides whether the dragon idles,
					// attacks or heads for its idle spot.
					isArrivingTarget=true;
					//寻找攻击目标
					FindTarget();
					
				}
			}
		}else{
			#region 到达目的地
			//摇头
			fDegree+=CSNinja.adjustDeltaTime*Mathf.PI*1.5f;

			// Idle pose: pinned 30 units right of the anchor at y -32, head swaying between 120
			// and 240 degrees and bobbing 50 units up and down.
			if(isIdle && !isDisappear){//怒龙和金龙
				TrailHeadPlane.transform.localEulerAngles=new Vector3(TrailHeadPlane.transform.localEulerAngles.x,TrailHeadPlane.transform.localEulerAngles.y,Mathf.Cos(fDegree)*60+180);
				TrailHeadPlane.transform.localPosition=new Vector3(TrailHeadPlane.transform.localPosition.x,Mathf.Sin(fDegree)*50,TrailHeadPlane.transform.localPosition.z);
				transform.position=new Vector3(TrFollowPos.position.x+30,-32,TrFollowPos.position.z);
				//每10帧查找一次
				if(Time.frameCount%10==0)FindTarget();


			}
			if(isGoldDragon){//金龙吸金币
				// At most one coin per frame is captured: the first within 200 units is set flying
				// toward this dragon, reparented under the camera's parent and removed from
				// AllCoins; the break keeps the removal from shifting the loop index.
				for ( int  j = 0;  j < PublicHolder.Instance.GlobalData.AllCoins.Count;  j ++ ){
					if(((transform.position-PublicHolder.Instance.GlobalData.AllCoins[j].transform.position)).magnitude<200){
						PublicHolder.Instance.GlobalData.AllCoins[j].transform.GetComponent<CSCoin>().TargetNinja=transform;
						PublicHolder.Instance.GlobalData.AllCoins[j].transform.GetComponent<CSCoin>().isToNinja=true;
						PublicHolder.Instance.GlobalData.AllCoins[j].transform.parent=(Camera.mainCamera.transform.parent);
					
						PublicHolder.Instance.GlobalData.AllCoins.RemoveAt(j);
						break;}
				}
			}
			if(isAttackingSmall || isAttackingSpecial){//怒气
				if(!isDisappear){
					// While attacking, the head's local y eases back into the band -10 to 10 at 50
					// units per second, undoing the idle bob.
					if(TrailHeadPlane.transform.localPosition.y>10){
						TrailHeadPlane.transform.localPosition-=new Vector3(0,CSNinja.adjustDeltaTime*50,0);
					}else
						if(TrailHeadPlane.transform.localPosition.y<-10){
						TrailHeadPlane.transform.localPosition+=new Vector3(0,CSNinja.adjustDeltaTime*50,0);
					}
				
					// The current target must be non-null, active and within 250 units of the
					// camera in x; otherwise the else branch drops it and asks FindTarget for
					// another.
					if(TrTarget!=null && TrTarget.gameObject.activeSelf && TrTarget.position.x>Camera.mainCamera.transform.position.x-250 && TrTarget.position.x<Camera.mainCamera.transform.position.x+250){
						//寻找怒气龙攻击目标
						//先找怪
							if(iDragonIndex==2 && (!isChangeTarget) ){
								if(PublicHolder.Instance.GlobalData.AllEnemys.Count>1 ){
									for ( int  j = 0;  j < PublicHolder.Instance.GlobalData.AllEnemys.Count;  j ++ ){
										if(PublicHolder.Instance.GlobalData.AllEnemys[j]!=null && PublicHolder.Instance.GlobalData.AllEnemys[j].transform!=TrTarget && PublicHolder.Instance.GlobalData.AllEnemys[j].activeSelf ){
										if(PublicHolder.Instance.GlobalData.AllEnemys[j].transform.position.x>Camera.mainCamera.transform.position.x-250 && PublicHolder.Instance.GlobalData.AllEnemys[j].transform.position.x<Camera.mainCamera.transform.position.x+250){

											TrTarget=PublicHolder.Instance.GlobalData.AllEnemys[j].transform;
											isAttackingSmall=false;
											isAttackingSpecial=true;
											isChangeTarget=true;
											break;}}}
									//找烟花车
								}else if(PublicHolder.Instance.GlobalData.AllEnemys.Count==1 && PublicHolder.Instance.GlobalData.AllSmallEnemys.Count>0){
									for ( int  j = 0;  j < PublicHolder.Instance.GlobalData.AllSmallEnemys.Count;  j ++ ){
										if(PublicHolder.Instance.GlobalData.AllSmallEnemys[j]!=null && PublicHolder.Instance.GlobalData.AllSmallEnemys[j].transform!=TrTarget && PublicHolder.Instance.GlobalData.AllSmallEnemys[j].activeSelf ){
										if(PublicHolder.Instance.GlobalData.AllSmallEnemys[j].transform.position.x>Camera.mainCamera.transform.position.x-250 && PublicHolder.Instance.GlobalData.AllSmallEnemys[j].transform.position.x<Camera.mainCamera.transform.position.x+250){

											isAttackingSmall=true;
											isAttackingSpecial=false;
											isChangeTarget=true;
											TrTarget=PublicHolder.Instance.GlobalData.AllSmallEnemys[j].transform;
											break;}}}



								}
								
								if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Count>1 && !isChangeTarget){
									for ( int  j = 0;  j < PublicHolder.Instance.GlobalData.AllSmallEnemys.Count;  j ++ ){
										if(PublicHolder.Instance.GlobalData.AllSmallEnemys[j]!=null && PublicHolder.Instance.GlobalData.AllSmallEnemys[j].transform!=TrTarget && PublicHolder.Instance.GlobalData.AllSmallEnemys[j].activeSelf ){
										if(PublicHolder.Instance.GlobalData.AllSmallEnemys[j].transform.position.x>Camera.mainCamera.transform.position.x-250 && PublicHolder.Instance.GlobalData.AllSmallEnemys[j].transform.position.x<Camera.mainCamera.transform.position.x+250){

											isAttackingSmall=true;
											isAttackingSpecial=false;
											isChangeTarget=true;
											TrTarget=PublicHolder.Instance.GlobalData.AllSmallEnemys[j].transform;
											break;}}}
								}
							}


							// Chase aims 20 units right of the target and counts as a hit within
							// 30 units. Speed is distance times iHitSpeed, floored at 300: at 100
							// units with iHitSpeed 2 it is 200, raised to 300, while at 400 units
							// it is 800.
							if(GetV3(TrTarget.position+new Vector3(20,0,0)).magnitude>30){
								TrailHeadPlane.transform.localEulerAngles=new Vector3(0,0,Mathf.Atan2(GetV3(TrTarget.position+new Vector3(20,0,0)).y,GetV3(TrTarget.position+new Vector3(20,0,0)).x)*57.29578f);
								
								float fToSpeed=GetV3(TrTarget.position+new Vector3(20,0,0)).magnitude*iHitSpeed;
								if(fToSpeed<300)fToSpeed=300;
								transform.position-=new Vector3(GetV3(TrTarget.position+new Vector3(20,0,0)).normalized.x*CSNinja.adjustDeltaTime*fToSpeed,GetV3(TrTarget.position+new Vector3(20,0,0)).normalized.y*CSNinja.adjustDeltaTime*fToSpeed,0);

							}else{


								//判断清除敌人
								if(TrTarget!=null && TrTarget.gameObject.activeSelf){
								TrTarget.gameObject.SendMessage("DestroySelf",SendMessageOptions.DontRequireReceiver);
								}







								TrTarget=null;
								isAttackingSmall=false;
								isAttackingSpecial=false;
								isChangeTarget=false;
								if(!FindTarget()){

										isToIdlePlace=true;
								}
							
							}
					}else{
						TrTarget=null;
						isAttackingSmall=false;
						isAttackingSpecial=false;
						isChangeTarget=false;
						if(!FindTarget()){
							
								isToIdlePlace=true;
						}
						
				}
				
				}

					
				}
			// Return flight to the anchor's x at y -32, at twice the distance per second with a
			// floor of 200; on arrival the hit count resets and the idle branch takes over, which
			// then places the dragon 30 units further right.
			if(isToIdlePlace && !isDisappear){
					TrailHeadPlane.transform.localPosition=new Vector3(TrailHeadPlane.transform.localPosition.x,Mathf.Sin(fDegree)*50,TrailHeadPlane.transform.localPosition.z);
					if((GetV3(new Vector3(TrFollowPos.position.x,-32,TrFollowPos.position.z))).magnitude>20){
						TrailHeadPlane.transform.localEulerAngles=new Vector3(0,0,Mathf.Atan2(GetV3(new Vector3(TrFollowPos.position.x,-32,TrFollowPos.position.z)).y,GetV3(new Vector3(TrFollowPos.position.x,-32,TrFollowPos.position.z)).x)*57.29578f);
						float toSpeed=GetV3(new Vector3(TrFollowPos.position.x,-32,TrFollowPos.position.z)).magnitude*2;
						if(toSpeed<200)toSpeed=200;
						transform.position-=new Vector3(GetV3(new Vector3(TrFollowPos.position.x,-32,TrFollowPos.position.z)).normalized.x*CSNinja.adjustDeltaTime*toSpeed,GetV3(new Vector3(TrFollowPos.position.x,-32,TrFollowPos.position.z)).normalized.y*CSNinja.adjustDeltaTime*toSpeed,0);
					}else{
						isToIdlePlace=false;
						iCurHitCount=0;
						isIdle=true;
						
						}
				}
			// Idle, attack and return branches all skip while isDisappear is set, so this exit
			// flight at 400 units per second takes over; reaching TrDisappearPos destroys the
			// dragon.
			if(isDisappear){
					if(GetV3(TrDisappearPos.position).magnitude>20){
						TrailHeadPlane.transform.localPosition=new Vector3(TrailHeadPlane.transform.localPosition.x,Mathf.Sin(fDegree)*50,TrailHeadPlane.transform.localPosition.z);
						TrailHeadPlane.transform.localEulerAngles=new Vector3(0,0,Mathf.Atan2(GetV3(TrDisappearPos.position).y,GetV3(TrDisappearPos.position).x)*57.29578f);
						transform.position-=new Vector3(GetV3(TrDisappearPos.position).normalized.x*CSNinja.adjustDeltaTime*400,GetV3(TrDisappearPos.position).normalized.y*CSNinja.adjustDeltaTime*400,0);
					}else{

						Destroy(gameObject);
					}
                }

			#endregion
		}
		#endregion
	}
	/// <summary>
	/// 判断当前龙能否抓取目标
	/// </summary>
	bool FindTarget(){

		// Hit budget spent: the dragon is sent home with all attack flags cleared and isIdle
		// false, so Update's return flight runs.
		if(iCurHitCount>=iMaxHitCount){
			iCurHitCount=0;
			isToIdlePlace=true;
			isAttackingSmall=false;
			isAttackingSpecial=false;
			isChangeTarget=false;
			isIdle=false;
			return false;
		}


		//找怪
			if(PublicHolder.Instance.GlobalData.AllEnemys.Count>0 ){
			for ( int  j = 0;  j < PublicHolder.Instance.GlobalData.AllEnemys.Count;  j ++ ){
				if(PublicHolder.Instance.GlobalData.AllEnemys[j]!=null && PublicHolder.Instance.GlobalData.AllEnemys[j].activeSelf ){
			if(PublicHolder.Instance.GlobalData.AllEnemys[j].transform.position.x>Camera.mainCamera.transform.position.x-250 && PublicHolder.Instance.GlobalData.AllEnemys[j].transform.position.x<Camera.mainCamera.transform.position.x+250){
								
						TrTarget=PublicHolder.Instance.GlobalData.AllEnemys[j].transform;
						iCurHitCount++;
						if(!isToIdlePlace){
						if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Count>0){
								if(iDragonIndex==1){
										isIdle=false;
										isAttackingSpecial=true;
										return true;
								}
						}else{
							isIdle=false;
							isAttackingSpecial=true;
								return true;
						}
				}}}}}
				//找烟花车
				if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Count>0){
				for ( int  j = 0;  j < PublicHolder.Instance.GlobalData.AllSmallEnemys.Count;  j ++ ){
					if(PublicHolder.Instance.GlobalData.AllSmallEnemys[j]!=null && PublicHolder.Instance.GlobalData.AllSmallEnemys[j].activeSelf ){
				if(PublicHolder.Instance.GlobalData.AllSmallEnemys[j].transform.position.x>Camera.mainCamera.transform.position.x-250 && PublicHolder.Instance.GlobalData.AllSmallEnemys[j].transform.position.x<Camera.mainCamera.transform.position.x+250){
									
							TrTarget=PublicHolder.Instance.GlobalData.AllSmallEnemys[j].transform;
					iCurHitCount++;
						if(!isToIdlePlace){
							if(PublicHolder.Instance.GlobalData.AllEnemys.Count>0){
							if(iDragonIndex==2){
									isIdle=false;
									isAttackingSmall=true;
									return true;
								}
							}else{
									isIdle=false;
									isAttackingSmall=true;
									return true;
							}
						}
				}}}
					
				}
				 // Coins are searched only when there are no small enemies. Coins already flying
				 // to a collector are skipped.
				 else if(isGoldDragon && (PublicHolder.Instance.GlobalData.AllCoins.Count>0 ) ){
				for ( int  j = 0;  j < PublicHolder.Instance.GlobalData.AllCoins.Count;  j ++ ){
					if(PublicHolder.Instance.GlobalData.AllCoins[j]!=null && !PublicHolder.Instance.GlobalData.AllCoins[j].GetComponent<CSCoin>().isToNinja){
							if(PublicHolder.Instance.GlobalData.AllCoins[j].activeSelf ){
						if(PublicHolder.Instance.GlobalData.AllCoins[j].transform.position.x>Camera.mainCamera.transform.position.x-250 && PublicHolder.Instance.GlobalData.AllCoins[j].transform.position.x<Camera.mainCamera.transform.position.x+250){
								
									TrTarget=PublicHolder.Instance.GlobalData.AllCoins[j].transform;
							iCurHitCount++;
							if(!isToIdlePlace){
									
									isIdle=false;
									isAttackingSmall=true;
									return true;
							}
						}
						

					
				

					}}}
				}
					// Reached when nothing was taken: attack flags drop if the last chosen target
					// is missing or inactive, and a dragon that is neither idle nor attacking is
					// sent home.
					if(TrTarget==null || (TrTarget!=null && !TrTarget.gameObject.activeSelf)){
							isAttackingSmall=false;
							isAttackingSpecial=false;
					}
					
						if(!isIdle && !isAttackingSmall && !isAttackingSpecial){

							isToIdlePlace=true;
				}
		return false;
	}

	/// <summary>
	/// Offset from a point to the dragon; subtracting its normalized form moves the dragon toward
	/// that point.
	/// </summary>
	private Vector3 GetV3(Vector3 v3Pos){
		return (transform.position-v3Pos);
	}
}
