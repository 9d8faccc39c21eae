/*
 * Maps an int level to a Resources prefab path built from a cached perValue pair; Start runs the
 * cache initializer when the component starts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[Serializable]
public struct perValue
{
	public string _na;
	public string _value;
}

public class FlashBangContainer : MonoBehaviour
{

	public GameObject playerFlashBang;
	public Dictionary<int,perValue> cacheVIP = new Dictionary<int, perValue> ();
	// Use this for initialization
	void Start ()
	{

		InitFlashBangCahche ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	/// <summary>
	/// 临时中转使用
	/// </summary>
	void InitFlashBangCahche ()
	{
		
	}

	public GameObject LookupFlashBang (int level)
	{
		// A level missing from cacheVIP throws KeyNotFoundException. With _na "A" and _value "B",
		// the load path is FlashBang/A/B, and Resources.Load returns null if no prefab is there.
		perValue tmpVi = cacheVIP [level];
		return Resources.Load<GameObject> (@"FlashBang/" + tmpVi._na + @"/" + tmpVi._value);
	}
}
