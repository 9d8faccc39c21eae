/*
 * Moves its object toward Target plus Offset each frame, snapping when SmoothTime is 0 and
 * otherwise easing with Lerp. The Lerp factor is adjustDeltaTime times SmoothTime. Target's y is
 * scaled by fYFactoer before the offset is added, and NotFollowY holds the current height. With no
 * Target, nothing moves.
 */
using UnityEngine;
/// <summary>
/// 跟随位置
/// </summary>
public class CSFollowPos : MonoBehaviour 
{
	public Transform Target;// 目标位置
	public float SmoothTime;// 差比步长
	public Vector3 Offset = new Vector3();// 偏差
	private Vector3 SavePos = new Vector3();// 保持的位置
	public float fYFactoer = 1.0f;// y值的偏移因子
	public bool NotFollowY = false;// 不能跟随y轴
	
	#region 初始化
	
	/// <summary>
	/// 初始化
	/// </summary>
	void Start ()
	{
	
	}
	
	#endregion
	
	#region 逻辑帧
	
	/// <summary>
	/// 更新逻辑
	/// </summary>
	void Update ()
	{
		if (Target != null)
		{
			// The exact-zero snap ignores both fYFactoer and NotFollowY.
			if(SmoothTime == 0)
			{
				transform.position = Target.position + Offset;					
			}
			else
			{
				// Each axis closes a fraction of the gap; e.g. SmoothTime 5 at 0.02 closes 10% per
				// frame. Lerp clamps its factor, so a product of 1 or more snaps.
				SavePos.x = Mathf.Lerp(transform.position.x,Target.position.x + Offset.x,CSNinja.adjustDeltaTime*SmoothTime);
				SavePos.y = Mathf.Lerp(transform.position.y,Target.position.y*fYFactoer + Offset.y,CSNinja.adjustDeltaTime*SmoothTime);
				SavePos.z = Mathf.Lerp(transform.position.z, Target.position.z + Offset.z,CSNinja.adjustDeltaTime*SmoothTime);
				if(NotFollowY)
				{
					// y is still computed above but overwritten with the current height.
					SavePos.y = transform.position.y;
				}
				transform.position = SavePos;
			}
		}
	}
	
	#endregion
}
