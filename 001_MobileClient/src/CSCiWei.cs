/*
 * Small moving enemy that adds itself to GlobalData.AllSmallEnemys on Start. It removes and
 * destroys itself once it falls 260 units left of the camera or the game state becomes 0. While
 * gaming or game over, it moves at 100 minus flBaseMoveRate times flmoveRate while more than 240
 * units right of the camera. Nearer in, it moves left at 300 times Speed, and past TrFallPoint it
 * also sinks. AttackBySnake swaps in a replacement death effect, which DestroySelf spawns before
 * restoring the normal one.
 */
using UnityEngine;

public class CSCiWei : MonoBehaviour 
{
	Transform myTrans;

	public GameObject dieEffect;
	public bool isOnFire;
	public float Speed = 1.0f;
	public Transform TrFallPoint;
	public Transform TrFollowTarget;
	public float disgap;

	public bool isDownCiWei;

	void Start () 
	{
		isOnFire = false;

		myTrans = transform;


		// Unless the target's name contains TrLastTarget, the enemy starts disgap units right of
		// it on x. Down variants are then placed at y -66.
		if(TrFollowTarget != null && !TrFollowTarget.name.Contains("TrLastTarget"))
		{
			myTrans.position = new Vector3(TrFollowTarget.transform.position.x + disgap,myTrans.position.y,myTrans.position.z);
		}
		
		if(isDownCiWei)
		{
			myTrans.position = new Vector3(myTrans.position.x,-66,myTrans.position.z);
		}
		
		PublicHolder.Instance.GlobalData.AllSmallEnemys.Add(gameObject);
	}

	void Update () 
	{
		if(PublicHolder.Instance.GlobalData == null)
			return ;
		
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming || PublicHolder.Instance.GlobalData.theGameState == GameState.GameOver)
		{
			Vector3 _pos = myTrans.position;
			if(_pos.x > Camera.mainCamera.transform.position.x + 240)
			{
				// The factor is 100 minus the movement product, so it only moves right while that
				// product stays below 100.
				myTrans.position += Vector3.right * CSNinja.adjustDeltaTime * (100 - PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate);
			}
			else if(TrFallPoint != null)
			{
				if(myTrans.position.x > TrFallPoint.position.x)
				{
					myTrans.position += Vector3.right * CSNinja.adjustDeltaTime * -300 * Speed;
				}
				else 
				{
					// Past the fall point it keeps the leftward speed and also drops 100 units per
					// adjusted second.
					myTrans.position += new Vector3(-300 * Speed * CSNinja.adjustDeltaTime , -100*CSNinja.adjustDeltaTime,0);
				}
			}
		}
		
		// This check runs every frame in any game state, not only while gaming.
		if(myTrans.position.x < Camera.mainCamera.transform.position.x - 260 || PublicHolder.Instance.GlobalData.theGameState == 0)
		{
			RemoveFromList();
		}
	}

	public void SetOnFire()
	{
		isOnFire = true;
	}
	
	void AttackBySnake()
	{
		GameObject temp = EffectManager.Instance.ReplaceEffect("Yaoji",dieEffect.transform).gameObject;
		if(temp != null)
		{
			dieEffect = temp;
		}
	}
	
	void DestroySelf()
	{
		RemoveFromList();
		
		Object.Instantiate(dieEffect,transform.position,Quaternion.identity);
		
		// ReplaceBack's result is kept only when non-null; otherwise the current effect stays.
		GameObject temp = EffectManager.Instance.ReplaceBack("Yaoji");
		if(temp != null)
		{
			dieEffect = temp;
		}

		CSAudioControl.singleAudio.PlayEnemyDead();
	}
	
	/// <summary>
	/// Remove is guarded by Contains, and Destroy runs either way.
	/// </summary>
	void RemoveFromList()
	{
		if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(gameObject))
			PublicHolder.Instance.GlobalData.AllSmallEnemys.Remove(gameObject);		
		
		Destroy(gameObject);
	}
}
