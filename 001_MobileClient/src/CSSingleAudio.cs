/*
 * Pins this object to the main camera's origin and, if isDestroy is set, destroys it after
 * iExistTime seconds.
 */
using UnityEngine;

public class CSSingleAudio : MonoBehaviour
{

	public int iExistTime;
	public bool isDestroy = true;
    
    void Start()
    {
        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = Vector3.zero;
		if(isDestroy)
		{
			Destroy (this.gameObject, iExistTime);
		}
    }

    void Update()
    {
    }
}
