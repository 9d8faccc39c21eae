/*
 * Shared base for enemies: it holds the death effect, collider and type, and gives subclasses
 * InitData/InitPrefab hooks to override. There are two ways to leave the global AllEnemys list.
 * DestroySelf plays death feedback and counts the kill with the ninja; RemoveFromList only
 * unregisters and destroys.
 */
using UnityEngine;
using System.Collections;using System.Collections.Generic;

public class EnemyBase : MonoBehaviour {
	public GameObject dieEffect;
	public BoxCollider checkNinja;
	public EnemyType type;
	public Transform myTrans;

	public virtual void InitData(List<string> data){}
	public virtual void InitPrefab(){}

	//消灭自己
	public void  DestroySelf ( )  {
        CSAudioControl.singleAudio.PlayEnemyDead();
        if(dieEffect != null) {
            Instantiate(dieEffect,transform.position,Quaternion.identity);
        }
        // The swap happens after the death effect has been spawned, so it does not change this
        // death's effect.
        GameObject ga = EffectManager.Instance.ReplaceBack("Yaoji");
        if(ga != null)
        {
	        dieEffect = ga;
        }
        if(PublicHolder.Instance.GlobalData.AllEnemys.Contains(gameObject)) {
            PublicHolder.Instance.GlobalData.AllEnemys.Remove(gameObject);
        }
        CSNinja.singleNinja.AddEnemyAmount(type);
        Destroy(gameObject);
    }

	protected void RemoveFromList(){
		if(PublicHolder.Instance.GlobalData.AllEnemys.Contains(gameObject)) {
            PublicHolder.Instance.GlobalData.AllEnemys.Remove(gameObject);
        }
        Destroy(gameObject);
	}
	
	//蛇攻击
	private void  AttackBySnake ( )  {
        // Registers the current dieEffect transform as the "Yaoji" replacement and adopts the
        // pooled "Yaoji" prefab as dieEffect; if the pool has no such entry, nothing changes.
        Transform effectTrans = EffectManager.Instance.ReplaceEffect("Yaoji",dieEffect.transform);
        GameObject ga = effectTrans != null ? effectTrans.gameObject : null;
        if(ga != null) {
            dieEffect = ga;
        }
	}
	
	private void  OnDestroy ( )  {
	}
}
