/*
 * Takes still snapshots with a normally disabled camera, writing round-robin into one
 * RenderTexture per TrShowObj. Update alternates between two frames through isPhotoTaken. Once
 * timeGap has run down, it moves the camera to the target's x and y, aims it at the next buffer
 * and enables it. On the next frame, it disables the camera, puts that buffer on the matching
 * object's material and moves the object to the target's position.
 */
using UnityEngine;

/// <summary>
/// 这是最简单的方式，非实时拍照。
/// </summary>
[RequireComponent(typeof(Camera))]
public class TakePhoto : MonoBehaviour
{	
	/// <summary>
	/// 拍照时TrTarget要站在相机边缘，尽量靠近边缘。
	/// 相机要和TrTarget一起移动。
	/// </summary>
	public Transform TrTarget;
	public Transform[] TrShowObj;
	
	
	/// <summary>
	/// 拍照间隔, 时间会有所区别
	/// </summary>
	public float timeGap = 1;
	
	RenderTexture[] buffers;
	int capacity;
	
	float currentTime;
	int idx = -1;
	Vector3 lastPhotoPos = Vector3.zero;
	bool isPhotoTaken;

	void Start () {
		capacity = TrShowObj.Length;
		buffers = new RenderTexture[capacity];
		
		for(int i = 0; i < capacity; ++i) {			
			// Each buffer is screen-sized and has no depth buffer (depth argument 0).
			buffers[i] = new RenderTexture(Screen.width,Screen.height,0);
		}
		
		Begin ();
	}
	void Begin(){
		camera.enabled = false;
		// Starting currentTime at 0 makes the first capture happen on the first Update.
		currentTime = 0;
		idx = -1;
		isPhotoTaken = false;
	}
	void End(){
		camera.enabled = false;
	}
	
	void Update ()
	{
		if(isPhotoTaken == false) {
			currentTime -= CSNinja.adjustDeltaTime;
			if(currentTime <= 0) {
				currentTime = timeGap;
				
				lastPhotoPos = camera.transform.position;
				lastPhotoPos.x = TrTarget.position.x;
				lastPhotoPos.y = TrTarget.position.y;
				camera.transform.position = lastPhotoPos;
				
				// z is copied only after the camera is moved, so the camera keeps its own depth
				// while the shown object goes to the target's z.
				lastPhotoPos.z = TrTarget.position.z;
				
				++idx;
				// The index wraps around; for example, with capacity 3 the buffers used are 0, 1,
				// 2, 0.
				if( idx < 0 || idx >= capacity ) idx = 0;
				
				camera.targetTexture = buffers[idx];
				camera.enabled = true;
				
				isPhotoTaken = true;
			}
			
		}
		else {
			//这时候已经成功实行了。需要切换照片.
			
			camera.enabled = false;
			
			// Taking renderer.material gives this object its own material instance, so each
			// display object keeps its own snapshot.
			Material mat = TrShowObj[idx].renderer.material;
			
			mat.SetTexture("_MainTex",buffers[idx]);
			mat.SetFloat("_Alpha",1);
			
			TrShowObj[idx].position = lastPhotoPos;
			
			isPhotoTaken = false;
			
		}
	}
}
