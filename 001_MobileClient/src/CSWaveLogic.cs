using UnityEngine;

/// <summary>
/// Behaviour with no logic; attaching it has no effect.
/// </summary>
public class CSWaveLogic : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
