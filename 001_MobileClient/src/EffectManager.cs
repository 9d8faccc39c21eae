/*
 * Keeps one persistent instance that finds effect prefabs by name in effectpool and spawns them.
 * It also records replacement transforms in effectpoolbase. ReplaceEffect adds a name/transform
 * pair to effectpoolbase only when effectpool holds that name, and ReplaceBack later returns the
 * most recent such pair.
 */
using UnityEngine;
using System.Collections.Generic;
public class EffectManager : MonoBehaviour {
	public static EffectManager _instance;    	
	public List<Effect> effectpool = new List<Effect>();		
	public List<Effect> effectpoolbase = new List<Effect>();
	private void  Awake ( )  {
		// The first instance survives scene loads; any later copy destroys its own GameObject and
		// returns before DontDestroyOnLoad.
		if(_instance == null) {
			_instance = this;
		} else if(_instance != this) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	public static EffectManager Instance {
		get {
			return _instance;
		}
	}	
		
	public Transform  ReplaceEffect ( string effectName ,   Transform back  )  {
		Transform rTrans = null;
		// The whole list is scanned, so when names repeat, the last matching entry with a non-null
		// effect wins.
		effectpool.ForEach(delegate(Effect Effect) {
				if(Effect.name  == effectName && Effect.effect != null){
					rTrans =Effect.effect;
				}
			}
		);
		if(rTrans != null)
		{
			// Each successful call appends a new entry, so repeated calls for the same name grow
			// effectpoolbase.
			Effect ef = new Effect();
			ef.name = effectName;
			ef.effect = back;
			effectpoolbase.Add(ef);
		}
		return rTrans;
	}
	public GameObject ReplaceBack(string effectname)
	{
		GameObject rTrans = null;
		effectpoolbase.ForEach(delegate(Effect Effect) {
				if(Effect.name  == effectname && Effect.effect != null){
					rTrans = Effect.effect.gameObject;
				}
			}
		);
		return rTrans;
	}		
	public void  PlayEffect ( string effectName ,   Transform effparent  )  {
		// Every matching entry is instantiated, not just the first, and each copy is placed at
		// effparent's position and parented to it.
		effectpool.ForEach(delegate(Effect Effect) {
				if(Effect.name  == effectName && Effect.effect != null){
					Transform temp = (Transform)Instantiate(Effect.effect,effparent.position,Quaternion.identity);
				temp.parent = effparent;
				}
			}
		);
	}
	
	public void  PlayEffect ( string effectName ,   Vector3 pos  )  {
		effectpool.ForEach(delegate(Effect Effect) {
				if(Effect.name  == effectName && Effect.effect != null){
					Transform temp = (Transform)Instantiate(Effect.effect,pos,Quaternion.identity);
				}
			}
		);
	}
}
