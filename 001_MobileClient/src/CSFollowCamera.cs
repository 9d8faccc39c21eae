using UnityEngine;
/// <summary>
/// 物体跟随相机
/// </summary>
public class CSFollowCamera : MonoBehaviour 
{
	private Transform myTrans;
	
	/// <summary>
	/// 初始化					
	/// </summary>
	void Start () 
	{
		myTrans = transform;
	}
		
	/// <summary>
	/// 逻辑帧
	/// </summary>		
	void Update () 
	{	
		// Eases x toward the camera at 20 times the adjusted frame time; y and z stay fixed.
		myTrans.position = new Vector3(Mathf.Lerp(myTrans.position.x,Camera.mainCamera.transform.position.x,CSNinja.adjustDeltaTime*20),
			myTrans.position.y, myTrans.position.z);
	}
}
