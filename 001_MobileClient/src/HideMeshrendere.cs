using UnityEngine;

public class HideMeshrendere : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Only the renderer is hidden; the object stays active.
		renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
