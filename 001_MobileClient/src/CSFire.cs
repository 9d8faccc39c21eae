/*
 * Moves a fireball by a fixed velocity scaled by the ninja's adjusted delta time, and destroys it
 * once its local y drops below -200. Entering a trigger whose tag contains "enemy" but not "ninja"
 * asks that object to run DestroySelf. It also has the ninja turn the hit into energy at the
 * fireball's position.
 */
using UnityEngine;

/// <summary>
/// 火焰球
/// </summary>
public class CSFire : MonoBehaviour 
{
	public float flXvalue;// 火焰球X方向速度
	public float flYvalue;// 火焰球Y方向速度
	private Transform myTrans;// 变换组件
	public Transform TrNinja;// 忍者
	public Transform TrFire;

	#region 初始化
	
	/// <summary>
	/// 初始化变换组件
	/// </summary>
	void Start()
	{
		myTrans = transform;
	}
	
	#endregion
	
	#region 逻辑帧
	
	/// <summary>
	/// 移动逻辑
	/// </summary>
	void Update()
	{
		myTrans.position +=  new Vector3(flXvalue * CSNinja.adjustDeltaTime, flYvalue * CSNinja.adjustDeltaTime,0);			
		// Local y is compared, so the cutoff is relative to the parent set by CSFireRain.
		if(myTrans.localPosition.y < -200)
		{
			Destroy(this.gameObject);
		}	
	}
	
	#endregion
	
	#region 触发事件
	
	/// <summary>
	/// 碰撞触发
	/// </summary>
	/// <param name='collider'>
	/// Collider.
	/// </param>
	void OnTriggerEnter(Collider collider)
	{
		if(collider.tag.Contains("enemy") && !collider.tag.Contains("ninja"))
		{
			if(collider.gameObject.activeSelf)
			{
				// DontRequireReceiver lets the message reach objects with no DestroySelf without
				// error.
				collider.gameObject.SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);							
			}
			// The energy call runs even when the enemy was inactive. Its third argument is false
			// for objects in AllSmallEnemys and true otherwise.
			if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(collider.gameObject))				
				TrNinja.GetComponent<CSNinja>().EnemyTurnToEnergy(transform.position,3,false,false);
			else
				TrNinja.GetComponent<CSNinja>().EnemyTurnToEnergy(transform.position,3,true,false);
		}
	}
	
	#endregion
}
