/*
 * A helper dragon parented to the main camera that chases the player's ninja, idles above it and
 * attacks enemies or collects coins within 250 units of the camera. At the end it flies off and
 * destroys itself. Update runs as a state machine over isDisappear, isArrivingTarget, isIdle,
 * isAttackingSmall/isAttackingSpecial and isToIdlePlace. All motion is computed in camera-local 2D
 * and smoothed by GetV2AsBezierManner. FindTarget picks targets from the shared enemy and coin
 * lists, splits big and small enemies between dragons by iDragonIndex and caps picks per outing at
 * iMaxHitCount. IsDestory flags a kill so the attack branch retargets, and awards energy through
 * the ninja.
 */
using UnityEngine;

public class CSI_Dragon : MonoBehaviour {
	public GameObject TrailHeadPlane;
	public Transform TrFollowPos;
    public Transform TrDisappearPos;
	public Transform TrTarget;
	public Vector3 mTargetPosition=Vector3.zero;
    public Transform TrIdlePos;
	public bool isArrivingTarget;
	/// <summary>
	/// Start overwrites this with 10, so an inspector value has no effect.
	/// </summary>
	public int iMaxHitCount;
	public int iHitSpeed;
	/// <summary>
	/// Counts targets picked by FindTarget since the dragon last came home; reset on arriving idle
	/// or when it reaches iMaxHitCount.
	/// </summary>
	public int iCurHitCount;
	public float fDegree;
	/// <summary>
	/// Holds the remaining time minus myfloatSecretor; Start and Update touch it only through
	/// fHaveDragonTime.
	/// </summary>
	private float mHaveDragonTime;
	public bool isIdle;
	public bool isDisappear;
	public bool isAttackingSpecial;
	public bool isAttackingSmall;
	public bool isChangeTarget;
	public bool isToIdlePlace;
	public bool isGoldDragon;
	public int iDragonIndex;
	private Transform TrCamera;
	/// <summary>
	/// Camera-local position this frame and the last; mMySpeed is their difference per adjusted
	/// second and serves as the start tangent of each Bezier step.
	/// </summary>
	private Vector2 mCurrentPos;
	private Vector2 mLastPos;
	private Vector2 mMySpeed;
    /// <summary>
    /// Set by IsDestory and consumed in the attack branch once the dragon sits on its target.
    /// </summary>
    private bool isdestory;
    /// <summary>
    /// Scales the per-frame Bezier parameter; Start sets it to 6.5.
    /// </summary>
    public float mChaseRate;
	private bool isChangeSceneColor;
	/// <summary>
	/// Passed to EnemyTurnToEnergy; Start sets it from the ninja in use.
	/// </summary>
	private bool isDoubleScore;

	/// <summary>
	/// Stores the value offset by myfloatSecretor and adds it back on read, so a set followed by a
	/// get returns the same number while the backing field differs.
	/// </summary>
	public float fHaveDragonTime
	{
		get{return mHaveDragonTime+PublicHolder.Instance.GlobalData.myfloatSecretor;}
		set{mHaveDragonTime=value-PublicHolder.Instance.GlobalData.myfloatSecretor;}
	}


	// Use this for initialization
	void Start () {
		isChangeSceneColor=false;
		isArrivingTarget = false;
		iMaxHitCount = 10;
		///目标是相机
		TrCamera = Camera.main.transform;
		// Parenting to the camera makes every localPosition below camera space, so the dragon
		// scrolls with the view; world points are converted with InverseTransformPoint.
		transform.parent = TrCamera;
		mCurrentPos = new Vector2(transform.localPosition.x,transform.localPosition.y);
        mChaseRate = 6.5f;
		// Lifetime is kept between 5 and 26 seconds. The 26-second ForceDisappear and the
		// 27-second Destroy end the dragon even if the countdown never reaches zero.
		fHaveDragonTime = Mathf.Clamp(fHaveDragonTime,5,26);
		Invoke("ForceDisappear",26);
		Destroy(this.gameObject,27);
		// Double score only when the XiaoShimei ninja is in use and its skill level for the
		// current skin is at index 2 or more.
		if(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName==NinjaName.XiaoShimei)
		{
			if((int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex)>=2)
			{
				isDoubleScore=true;
			}
			else
			{
				isDoubleScore=false;
			}
		}
		else
		{
			isDoubleScore=false;
		}
	}

	private void ForceDisappear()
	{
		isDisappear=true;
	}
	
	// Update is called once per frame
	void Update () {
		mLastPos = mCurrentPos;
		mCurrentPos = new Vector2(transform.localPosition.x,transform.localPosition.y);
		// Velocity estimate from frame displacement, capped at magnitude 100; e.g. moving 3 units
		// in 0.02 s gives 150, which is scaled down to 100.
		mMySpeed = (mCurrentPos-mLastPos)/CSNinja.adjustDeltaTime;
		if(mMySpeed.magnitude>100)
		{
			mMySpeed = mMySpeed.normalized*100;
		}
		// Phase for the idle bob. It advances 1.5π radians per second, so one sine cycle takes
		// about 1.33 s.
		fDegree += CSNinja.adjustDeltaTime * Mathf.PI *1.5f;
		if(fHaveDragonTime>0)
		{
			// The countdown runs only while positive, so the expiry block below fires once, on the
			// frame the time crosses below zero.
			fHaveDragonTime -= CSNinja.adjustDeltaTime;
			// Dragon 2 also feeds its frame time into the ninja's LongHaoBi skill timer.
			if(iDragonIndex==2)
			{
				CSNinja.singleNinja.AddSkillTime(DictionarySkillTime.LongHaoBi,CSNinja.adjustDeltaTime);
			}

			if(fHaveDragonTime<0 && !isDisappear)
			{
				// Dragon 2's expiry also clears the screen and calls NinjaUnattck on the ninja.
				if(iDragonIndex==2)
				{
					TrFollowPos.GetComponent<CSNinja>().ClearScreen(false,false);
					isChangeSceneColor=true;
					TrFollowPos.GetComponent<CSNinja>().NinjaUnattck(2,false);
				}
				isDisappear = true;
			}
		}
		///dragon 飞出屏幕
		if(isDisappear)
		{
			// Exit: fly toward TrDisappearPos until within 20 units, then destroy; the return
			// skips every other state while leaving.
			Vector3 v3 = TrCamera.InverseTransformPoint(TrDisappearPos.position);
			Vector2 v2 = new Vector2(v3.x,v3.y);
			if(Vector2.Distance(v2,mCurrentPos)>20)
			{
				// The end tangent points at the exit with length 20. The Bezier parameter uses
				// half the chase rate, e.g. 0.02 s × 6.5 × 0.5 = 0.065 of the curve per frame.
				Vector2 v = GetV2AsBezierManner(mCurrentPos,mMySpeed, v2, (v2-mCurrentPos).normalized*20, CSNinja.adjustDeltaTime*mChaseRate*0.5f);
				transform.localPosition = new Vector3(v.x,v.y,transform.localPosition.z);
				v-=mCurrentPos;
				// Turns the head to face the step just taken, offset by 180 degrees.
				TrailHeadPlane.transform.localEulerAngles = Vector3.forward * (180+Mathf.Atan2(v.y,v.x)*Mathf.Rad2Deg);
			}
			else
			{
				Destroy(gameObject);
			}
			return;
		}
		///追逐忍者动画，飞行
		if(!isArrivingTarget)
		{
			if(TrFollowPos!=null)
			{
				// Ninja x and z at fixed world height -32, converted to camera space.
				Vector3 v = TrCamera.InverseTransformPoint(new Vector3(TrFollowPos.position.x,-32,TrFollowPos.position.z));
				Vector2 v2 = new Vector2(v.x,v.y);
				if(Vector2.Distance(v2,mCurrentPos)>20)
				{
					// Dragon 2 arrives along (1,1) and the others along (1,-1), each with length
					// 50, so paired dragons approach from different sides.
					Vector2 v2new = GetV2AsBezierManner(mCurrentPos,mMySpeed, v2, ((iDragonIndex==2)?(new Vector2(1,1)):(new Vector2(1,-1)))*50, CSNinja.adjustDeltaTime*mChaseRate*0.8f);
	                transform.localPosition = new Vector3(v2new.x,v2new.y,transform.localPosition.z);
					v2new-=mCurrentPos;
					TrailHeadPlane.transform.localEulerAngles = Vector3.forward * (180+Mathf.Atan2(v2new.y,v2new.x)*Mathf.Rad2Deg);
				}
				else
				{
					// Within 20 units counts as arrived. isArrivingTarget is never cleared
					// afterwards, so this opening chase runs once per dragon.
					isArrivingTarget = true;
					FindTarget();
				}
			}
		}
		else
		{
			///在头上飞
			if(isIdle && !isDisappear)
			{
				// The head sways ±60 degrees around 180 and bobs ±50 units in height, while the
				// body stays 30 units right of the ninja at height -32.
				TrailHeadPlane.transform.localEulerAngles = new Vector3(TrailHeadPlane.transform.localEulerAngles.x,
				                                           TrailHeadPlane.transform.localEulerAngles.y,
				                                           Mathf.Cos(fDegree)*60+180);
				TrailHeadPlane.transform.localPosition = new Vector3(TrailHeadPlane.transform.localPosition.x,
				                                                     Mathf.Sin(fDegree)*50,
				                                                     TrailHeadPlane.transform.localPosition.z);
				transform.localPosition = TrCamera.InverseTransformPoint(new Vector3(TrFollowPos.position.x+30,
				                                                                     -32,
				                                                                     TrFollowPos.position.z));
				// Searches for a target every tenth frame rather than every frame.
				if(Time.frameCount%10==0)
				{
					FindTarget();
				}
			}
			///领取金币龙，t飞向最近的金币
			if(isGoldDragon){
				// Pulls at most one coin per frame. The first coin within 200 world units is sent
				// toward this dragon, moved under the camera's parent and removed from AllCoins;
				// the break keeps the index loop valid after RemoveAt.
				for(int i=0;i<PublicHolder.Instance.GlobalData.AllCoins.Count;i++)
				{
					if((transform.position-PublicHolder.Instance.GlobalData.AllCoins[i].transform.position).magnitude<200)
					{
						PublicHolder.Instance.GlobalData.AllCoins[i].transform.GetComponent<CSCoin>().TargetNinja = transform;
						PublicHolder.Instance.GlobalData.AllCoins[i].transform.GetComponent<CSCoin>().isToNinja = true;
						///改变金币的父物体，设置成CameraNeeded
						PublicHolder.Instance.GlobalData.AllCoins[i].transform.parent = Camera.mainCamera.transform.parent;
						PublicHolder.Instance.GlobalData.AllCoins.RemoveAt(i);
						break;
					}
				}
			}
			///攻击敌人或者金币
			if(isAttackingSmall || isAttackingSpecial)
			{
				if(!isDisappear)
				{
					// Eases the head's local y into the band -10..10 at 50 units per second.
					if(TrailHeadPlane.transform.localPosition.y>10)
					{
						TrailHeadPlane.transform.localPosition-=new Vector3(0,CSNinja.adjustDeltaTime*50,0);
					}
					else if(TrailHeadPlane.transform.localPosition.y<-10)
					{
						TrailHeadPlane.transform.localPosition+=new Vector3(0,CSNinja.adjustDeltaTime*50,0);
					}
					// A target counts only while set, active and within 250 units of the camera
					// horizontally; otherwise the else branches reset the flags and search again.
					if(TrTarget!=null && TrTarget.gameObject.activeSelf)
					{
						if(Mathf.Abs(TrTarget.position.x-TrCamera.position.x)<250)
						{
							///更换火目标
							if(iDragonIndex==2 && !isChangeTarget)
							{
								// Dragon 2 may switch target once per attack, guarded by
								// isChangeTarget. It moves to another big enemy if there are
								// several. With only one big enemy it moves to a small one. If
								// still unchanged and several small enemies exist, it moves to
								// another small one.
								if(PublicHolder.Instance.GlobalData.AllEnemys.Count>1)
								{
									for(int i=0;i<PublicHolder.Instance.GlobalData.AllEnemys.Count;i++)
									{
										if(PublicHolder.Instance.GlobalData.AllEnemys[i]!=null
										   && PublicHolder.Instance.GlobalData.AllEnemys[i].transform!=TrTarget
										   && PublicHolder.Instance.GlobalData.AllEnemys[i].activeSelf)
										{
											if(Mathf.Abs(PublicHolder.Instance.GlobalData.AllEnemys[i].transform.position.x-TrCamera.position.x)<250)
											{
												TrTarget = PublicHolder.Instance.GlobalData.AllEnemys[i].transform;
												isAttackingSmall = false;
												isAttackingSpecial = true;
												isChangeTarget = true;
												break;
											}
										}
									}
								}
								else if(PublicHolder.Instance.GlobalData.AllEnemys.Count==1
								        && PublicHolder.Instance.GlobalData.AllSmallEnemys.Count>0)
								{
									for(int i=0;i<PublicHolder.Instance.GlobalData.AllSmallEnemys.Count;i++)
									{
										if(PublicHolder.Instance.GlobalData.AllSmallEnemys[i]!=null
										   && PublicHolder.Instance.GlobalData.AllSmallEnemys[i].transform!=TrTarget
										   && PublicHolder.Instance.GlobalData.AllSmallEnemys[i].activeSelf)
										{
											if(Mathf.Abs(PublicHolder.Instance.GlobalData.AllSmallEnemys[i].transform.position.x-TrCamera.position.x)<250)
											{
												isAttackingSmall = true;
												isAttackingSpecial = false;
												isChangeTarget = true;
												TrTarget = PublicHolder.Instance.GlobalData.AllSmallEnemys[i].transform;
												break;
											}
										}
									}
								}
								///如果大怪已经没了
								if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Count>1 && !isChangeTarget)
								{
									for(int i=0;i<PublicHolder.Instance.GlobalData.AllSmallEnemys.Count;i++)
									{
										if(PublicHolder.Instance.GlobalData.AllSmallEnemys[i]!=null
										   && PublicHolder.Instance.GlobalData.AllSmallEnemys[i].transform!=TrTarget
										   && PublicHolder.Instance.GlobalData.AllSmallEnemys[i].activeSelf)
										{
											if(Mathf.Abs(PublicHolder.Instance.GlobalData.AllSmallEnemys[i].transform.position.x-TrCamera.position.x)<250)
											{
												isAttackingSmall = true;
												isAttackingSpecial = false;
												isChangeTarget = true;
												TrTarget = PublicHolder.Instance.GlobalData.AllSmallEnemys[i].transform;
												break;
											}
										}
									}
								}
							}
							///攻击目标
							Vector3 v = TrCamera.InverseTransformPoint(TrTarget.position + Vector3.right*20);
							// Aims 20 units right of the target.
							Vector2 v2 = new Vector2(v.x,v.y);
							if(Vector2.Distance(v2,mCurrentPos)>0)
							{
								// The end tangent points at the target with the dragon's own
								// current speed, using the full chase rate.
								Vector2 v2new = GetV2AsBezierManner(mCurrentPos,mMySpeed, v2, (v2-mCurrentPos).normalized*mMySpeed.magnitude, CSNinja.adjustDeltaTime*mChaseRate);
	                            transform.localPosition = new Vector3(v2new.x,v2new.y,transform.localPosition.z);
								v2new-=mCurrentPos;
								TrailHeadPlane.transform.localEulerAngles = Vector3.forward * (180+Mathf.Atan2(v2new.y,v2new.x)*Mathf.Rad2Deg);
								// Returning here skips the return-home block for this frame.
								return;
							}
							else
							{
								///敌人死亡对dragon产生的影响
								if(isdestory)
								{
									// Reached only when the dragon sits exactly on the aim point.
									// A kill flagged by IsDestory clears the target, then picks
									// the next one or heads home.
									isdestory=false;
								    TrTarget=null;
									isAttackingSmall = false;
									isAttackingSpecial = false;
									isChangeTarget = false;
									if(!FindTarget())
	                                {
	                                     BeginToIdlePlace();
	                                }
								}
							}
						}
						else
						{
							TrTarget=null;
							isAttackingSmall = false;
							isAttackingSpecial = false;
							isChangeTarget = false;
							if(!FindTarget())
	                        {  
								BeginToIdlePlace();
	                        }
						}
					}
					else
					{
						TrTarget=null;
						isAttackingSmall = false;
						isAttackingSpecial = false;
						isChangeTarget = false;
						if(!FindTarget())
	                    {
	                          BeginToIdlePlace();               
	                    }
					}
				}
			}
			///飞回头
			if(isToIdlePlace && !isDisappear)
			{
				// Return home mirrors the opening chase. On arrival the hit count resets and
				// idling starts, which brings back the tenth-frame FindTarget.
				TrailHeadPlane.transform.localPosition = new Vector3(TrailHeadPlane.transform.localPosition.x,
				                                                     Mathf.Sin(fDegree)*50,
				                                                     TrailHeadPlane.transform.localPosition.z);
				Vector3 v = TrCamera.InverseTransformPoint(new Vector3(TrFollowPos.position.x,
				                                                                     -32,
				                                                                     TrFollowPos.position.z));
				Vector2 v2 = new Vector2(v.x,v.y);
				if(Vector2.Distance(v2,mCurrentPos)>20)
				{
					Vector2 v2new = GetV2AsBezierManner(mCurrentPos,mMySpeed, v2, ((iDragonIndex==2)?(new Vector2(1,1)):(new Vector2(1,-1)))*50, CSNinja.adjustDeltaTime*mChaseRate*0.8f);
	                transform.localPosition = new Vector3(v2new.x,v2new.y,transform.localPosition.z);
					v2new-=mCurrentPos;
					TrailHeadPlane.transform.localEulerAngles = Vector3.forward * (180+Mathf.Atan2(v2new.y,v2new.x)*Mathf.Rad2Deg);
				}
				else
				{
					isToIdlePlace=false;
					iCurHitCount = 0;
					isIdle = true;
				}
			}
		}
	}

	private void BeginToIdlePlace()
	{
		isToIdlePlace = true;
	}

	/// <summary>
	/// Gets the V3 as bezier manner.
	/// </summary>
	/// <returns>The V3.</returns>
	/// <param name="_myPosition">_my position.</param>
	/// <param name="_mySpeed">_my speed.</param>
	/// <param name="_targetPosition">Target Position</param>
	/// <param name="_targetSpeed">_target speed.</param>
	/// <param name="_uniformedTime">_uniformed time.</param>
	private Vector3 GetV3AsBezierManner(Vector3 _myPosition, Vector3 _mySpeed, Vector3 _targetPosition, Vector3 _targetSpeed, float _uniformedTime)
	{
		Vector3 v3MyCtrlPoint = _mySpeed/3+_myPosition;
		Vector3 v3TargetCtrlPoint = _targetPosition-_targetSpeed/3;
		_uniformedTime = Mathf.Clamp01(_uniformedTime);
		float MinusUnifiedTime = 1-_uniformedTime;
		return _myPosition*Mathf.Pow(MinusUnifiedTime,3)+3*v3MyCtrlPoint*_uniformedTime*Mathf.Pow(MinusUnifiedTime,2)
				+3*v3TargetCtrlPoint*Mathf.Pow(_uniformedTime,2)*MinusUnifiedTime+_targetPosition*Mathf.Pow(_uniformedTime,3);
	}

	/// <summary>
	/// Cubic Bezier from _myPos to _tarPos with control points a third of each velocity away,
	/// evaluated at _uTime clamped to 0..1. Example: from (0,0) to (30,0) with zero speeds at 0.5
	/// gives 3·30·0.25·0.5 + 30·0.125 = 15, the midpoint. Callers recompute it each frame from the
	/// current position, so small parameters ease toward a moving target.
	/// </summary>
	private Vector2 GetV2AsBezierManner(Vector2 _myPos, Vector2 _mySpeed, Vector2 _tarPos, Vector2 _tarSpeed, float _uTime)
	{
		Vector2 myCtrlPoint = _mySpeed/3+_myPos;
		Vector2 tarCtrlPoint = _tarPos-_tarSpeed/3;
		_uTime = Mathf.Clamp01(_uTime);
		Vector2 v2 = _myPos*(1-_uTime)*(1-_uTime)*(1-_uTime)+3*myCtrlPoint*_uTime*(1-_uTime)*(1-_uTime)+3*tarCtrlPoint*_uTime*_uTime*(1-_uTime)+_tarPos*_uTime*_uTime*_uTime;
		// Any NaN result falls back to the camera-space origin instead of propagating.
		if(float.IsNaN(v2.x) || float.IsNaN(v2.y))
		{
			v2 = Vector2.zero;
		}
		return v2;
	}
	/// <summary>
	/// Finds the target.
	/// transform no ,return false;
	//trans founded,return true; 
	/// </summary>
	/// <returns><c>true</c>, if target was found, <c>false</c> otherwise.</returns>
	private bool FindTarget()
	{
		// After iMaxHitCount picks, the dragon is sent home with all attack flags cleared, and the
		// method returns false.
		if(iCurHitCount>=iMaxHitCount)
		{
			iCurHitCount = 0;
			BeginToIdlePlace();
			//回到idle，可避免大小敌人消灭时会有的情况
			isAttackingSmall = false;
			isAttackingSpecial = false;
			isChangeTarget = false;
			isIdle = false;
			return false;
		}
		// Big enemies first. The first active one within 250 units of the camera becomes TrTarget
		// and adds a hit even when this dragon does not commit to it, and the loop then goes on to
		// later enemies.
		if(PublicHolder.Instance.GlobalData.AllEnemys.Count>0)
		{
			for(int i =0;i<PublicHolder.Instance.GlobalData.AllEnemys.Count;i++)
			{
				if(PublicHolder.Instance.GlobalData.AllEnemys[i]!=null)
				{
					if(PublicHolder.Instance.GlobalData.AllEnemys[i].activeSelf)
					{
						if(Mathf.Abs(PublicHolder.Instance.GlobalData.AllEnemys[i].transform.position.x-Camera.mainCamera.transform.position.x)<250)
						{
							TrTarget = PublicHolder.Instance.GlobalData.AllEnemys[i].transform;
							iCurHitCount++;
							// While heading home, a match still updates TrTarget and the count but
							// starts no attack. If small enemies also exist, only dragon 1 commits
							// to a big one; otherwise any dragon does.
							if(!isToIdlePlace)
							{
								///大小敌人都有，且自己是第一只龙
	                            if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Count>0)
	                            {
									///第一只龙只攻击大怪
	                                if(iDragonIndex==1)
	                                {
	                                    isIdle = false;
	                                    isAttackingSpecial = true;
	                                    return true;
	                                }
	                            }
	                            else
	                            {
	                                isIdle = false;
	                                isAttackingSpecial = true;
	                                return true;
	                            }
							}
						}
					}
				}
			}
		}
		// Small enemies next: if big enemies also exist, only dragon 2 commits; otherwise any
		// dragon does.
		if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Count>0)
		{
			for(int i =0;i<PublicHolder.Instance.GlobalData.AllSmallEnemys.Count;i++)
			{
				if(PublicHolder.Instance.GlobalData.AllSmallEnemys[i]!=null)
				{
					if(PublicHolder.Instance.GlobalData.AllSmallEnemys[i].activeSelf)
					{
						if(Mathf.Abs(PublicHolder.Instance.GlobalData.AllSmallEnemys[i].transform.position.x-Camera.mainCamera.transform.position.x)<250)
						{
							TrTarget = PublicHolder.Instance.GlobalData.AllSmallEnemys[i].transform;
							iCurHitCount++;
							if(!isToIdlePlace)
							{
								///大小敌人都有，且自己是第二只龙
								if(PublicHolder.Instance.GlobalData.AllEnemys.Count>0)
								{
									///第2只龙只攻小敌人
									if(iDragonIndex==2)
	                                {
	                                    isIdle = false;
										isAttackingSmall = true;
										return true;
	                                }
								}
								else
								{
									isIdle = false;
									isAttackingSmall = true;
									return true;
								}
							}
						}
					}
				}
			}
		}
		else if(isGoldDragon)
		{
			// Only a gold dragon searches coins, and only when no small enemies exist. Coins
			// already heading to a ninja are skipped, and a coin target uses the isAttackingSmall
			// flag.
			if(PublicHolder.Instance.GlobalData.AllCoins.Count>0)
			{
				for(int i=0;i<PublicHolder.Instance.GlobalData.AllCoins.Count;i++)
				{
					if(PublicHolder.Instance.GlobalData.AllCoins[i]==null || PublicHolder.Instance.GlobalData.AllCoins[i].GetComponent<CSCoin>().isToNinja)
				    {
						continue;
					}
					if(PublicHolder.Instance.GlobalData.AllCoins[i].activeSelf)
					{
						if(Mathf.Abs(PublicHolder.Instance.GlobalData.AllCoins[i].transform.position.x-Camera.mainCamera.transform.position.x)<250)
						{
							TrTarget = PublicHolder.Instance.GlobalData.AllCoins[i].transform;
							iCurHitCount++;
							if(!isToIdlePlace)
							{
								isIdle = false;
								isAttackingSmall = true;
								return true;
							}
						}
					}
				}
			}
		}
		// Nothing committed: drop the attack flags if the current target is gone, and head home
		// unless idling or still attacking.
		if(TrTarget==null || !TrTarget.gameObject.activeSelf)
		{
			isAttackingSmall = false;
			isAttackingSpecial = false;
		}
		if(!isIdle && !isAttackingSmall && !isAttackingSpecial)
		{
			BeginToIdlePlace();
		}
		return false;
	}

	private Vector3 GetV3(Vector3 v3Pos)
	{
		return transform.position - v3Pos;
	}

    void OnDestroy()
    {
    }

    /// <summary>
    /// Marks a kill for the attack branch and awards 3 energy at the collider's position through
    /// the ninja. The third argument is false for small enemies and true for anything else.
    /// </summary>
    void IsDestory(Collider collider)
    {
        isdestory = true;
		if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(collider.gameObject))
		{
			TrFollowPos.GetComponent<CSNinja>().EnemyTurnToEnergy(collider.transform.position, 3,false,isDoubleScore);
		}
		else
		{
			TrFollowPos.GetComponent<CSNinja>().EnemyTurnToEnergy(collider.transform.position, 3,true,isDoubleScore);
		}
    }
}
