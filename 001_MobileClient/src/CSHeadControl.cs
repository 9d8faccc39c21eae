using UnityEngine;

/// <summary>
/// Holds a head sprite reference; no behaviour is attached yet.
/// </summary>
public class CSHeadControl : MonoBehaviour {
	public PackedSprite PSHead;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
