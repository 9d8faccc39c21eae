/*
 * Renders this camera into a screen-sized texture shared by every TrShowObj material, with alpha
 * falling 0.1 per object from 0.4, while the camera follows TrTarget in x and y.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CSTakePhoto : MonoBehaviour {

	
	public Transform TrTarget;
	public Transform[] TrShowObj;

	RenderTexture buffer;
	int capacity;
	public float DistanceGap = 1;
	Vector3 lastPhotoPos = Vector3.zero;

	// Use this for initialization
	void Start () {
		capacity = TrShowObj.Length;
		buffer = new RenderTexture(Screen.width, Screen.height, 0);
		Begin ();
	}
	
	void Begin(){
		camera.targetTexture = buffer;

		for (int i=0; i<capacity;i++) {
			TrShowObj[i].renderer.material.SetTexture("_MainTex", buffer);
            // Index 0 gets 0.4, index 3 gets 0.1 and index 4 gets 0.
            TrShowObj[i].renderer.material.SetFloat("_Alpha", 0.4f - i * 0.1f);
		}

        camera.enabled = true;
	}

	void End(){
        camera.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
        // The camera keeps its own z; only x and y track the target.
        lastPhotoPos = camera.transform.position;
        lastPhotoPos.x = TrTarget.position.x;
        lastPhotoPos.y = TrTarget.position.y;
        camera.transform.position = lastPhotoPos;
	}
}
