/*
 * Ice bullet that flies right and hits enemies. It moves Speed units per second along x, scaled by
 * CSNinja.adjustDeltaTime, and removes itself 300 units past the camera.
 */
using UnityEngine;

public class CSIceBullet : MonoBehaviour {
	
	public Transform TrNinja ;
	Transform myTrans ;

	public int Speed ;
	
	void Start () {
		TrNinja = CSNinja.singleNinja.transform ;
		myTrans = transform ;
	}
	
	void Update () {
		myTrans.position += new Vector3(Speed * CSNinja.adjustDeltaTime , 0 , 0) ;

		if(myTrans.position.x > Camera.mainCamera.transform.position.x + 300)
		{
			DestroySelf();
		}
	}

	/// <summary>
	/// Raises the trigger enter event.
	/// 若是在忍者左边，则执行
	/// </summary>
	/// <param name="collider">Collider.</param>
	void OnTriggerEnter(Collider collider)
	{
		// Only tags containing "enemy" and not "ninja" count; the bullet is destroyed on any such
		// contact, whether or not the enemy was.
		if(collider.tag.Contains("enemy") && !collider.tag.Contains("ninja") && TrNinja != null)
		{
			// Enemies left of the fix target become energy and are told to DestroySelf; XiaoShimei
			// at skill level index 2 or more passes an extra true flag.
			if(collider.transform.position.x < CSNinja.singleNinja.csEnemy.TrFixTarget.position.x)
			{
				if(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.XiaoShimei
					&& (int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex) >= 2)
				{
					TrNinja.GetComponent<CSNinja>().EnemyTurnToEnergy(collider.transform.position , 3 , false , true) ;
				}
				else
				{
					TrNinja.GetComponent<CSNinja>().EnemyTurnToEnergy(collider.transform.position , 3 , false) ;
				}			
				
				if(collider.gameObject.activeSelf)
					collider.gameObject.SendMessage("DestroySelf" , SendMessageOptions.DontRequireReceiver);
			}
			//若为lockenemy，则只消灭chain的
			else if(collider.tag.Contains("enemy_Aim"))
			{
				// Right of the fix target, only enemy_Aim objects whose isChangeParent is set are
				// destroyed.
				CSEnemy_flyBamAim enemyAim = collider.GetComponent<CSEnemy_flyBamAim>() ;
				if(enemyAim.isChangeParent)
				{
					collider.gameObject.SendMessage("DestroySelf" , SendMessageOptions.DontRequireReceiver);
				}
			}

			Destroy(gameObject) ;

		}
	}

	/// <summary>
	/// 摧毁自己
	/// </summary>
	void DestroySelf()
	{
		Destroy(gameObject) ;
	}
}
