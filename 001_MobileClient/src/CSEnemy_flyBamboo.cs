/*
 * Moves a flying enemy left each frame while the game state is Gaming or GameOver, and keeps it in
 * the shared AllEnemys list from Start until it leaves. Drifting 300 units behind the main
 * camera's x only unlists and destroys it. DestroySelf also spawns the death effect, plays the
 * death sound and credits a FlyBamBoo kill to the ninja. AttackBySnake swaps the death effect for
 * the "Yaoji" replacement, and DestroySelf asks for the original back after spawning.
 */
using UnityEngine;

/// <summary>
/// 竹蜻蜓
/// </summary>
public class CSEnemy_flyBamboo : MonoBehaviour 
{
	public GameObject dieEffect;
	private Transform myTrans;
	
	// Use this for initialization
	void Start ()
	{
		myTrans = transform;
		PublicHolder.Instance.GlobalData.AllEnemys.Add(gameObject);
		CSAudioControl.singleAudio.PlayFlyBamShot();
	}
	
	public float moveFactor;
	// Update is called once per frame
	void Update ()
	{
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming || PublicHolder.Instance.GlobalData.theGameState == GameState.GameOver)
		{
			// Speed is moveFactor per adjusted second; e.g. moveFactor 200 with adjustDeltaTime
			// 0.02 moves 4 units left per frame.
			myTrans.position -= new Vector3(CSNinja.adjustDeltaTime * moveFactor,0,0);
			Vector3 myLocalDeltaPos = myTrans.position; 
			if(myLocalDeltaPos.x < Camera.mainCamera.transform.position.x - 300f)
			{
				//更改为直接移除，不执行删除方法
				RemoveFromList();
			}
		}
	}
	
	
	
	void AttackBySnake()
	{
		GameObject obj = EffectManager.Instance.ReplaceEffect("Yaoji",dieEffect.transform).gameObject;
		if(obj != null)
			dieEffect = obj;
	}
	
	/// <summary>
	/// 自己摧毁
	/// </summary>
	void DestroySelf()
	{
			GameObject go;
			go = (GameObject)Instantiate(dieEffect,transform.position,Quaternion.identity);
			GameObject obj = EffectManager.Instance.ReplaceBack("Yaoji");
			if(obj != null)
				dieEffect = obj;
			if(PublicHolder.Instance.GlobalData.AllEnemys.Contains(gameObject))
				PublicHolder.Instance.GlobalData.AllEnemys.Remove(gameObject);
			
			CSAudioControl.singleAudio.PlayEnemyDead();
			CSNinja.singleNinja.AddEnemyAmount(EnemyType.FlyBamBoo);
			Destroy(gameObject);
	}
	
	
	void RemoveFromList()
	{
		if(PublicHolder.Instance.GlobalData.AllEnemys.Contains(gameObject))
			PublicHolder.Instance.GlobalData.AllEnemys.Remove(gameObject);
		Destroy(gameObject);
	}
	
	void OnDestroy()
	{
		// Removing again here keeps a destroyed object out of the list; GlobalData is tested first
		// so a missing holder is not dereferenced.
		if(PublicHolder.Instance.GlobalData && PublicHolder.Instance.GlobalData.AllEnemys.Contains(gameObject))
			PublicHolder.Instance.GlobalData.AllEnemys.Remove(gameObject);
	}
}
