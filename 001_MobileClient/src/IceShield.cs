/*
 * Destroys enemies that touch the shield: those left of the enemy's fixed target are first turned
 * into energy, while those at or past it are removed only if they are aim-type enemies with
 * isChangeParent set. Tags are matched by substring, so any tag also containing "ninja" is
 * ignored.
 */
using UnityEngine;

public class IceShield : MonoBehaviour {

    void OnTriggerEnter(Collider  collider)
    {
        if (collider.tag.Contains("enemy") && !collider.tag.Contains("ninja"))
        {
            Vector3 temPos = collider.transform.position;
            if (temPos.x < CSNinja.singleNinja.csEnemy.TrFixTarget.position.x)
            {
                CSNinja.singleNinja.EnemyTurnToEnergy(collider.transform.position, 3, false, false);
                if (collider.gameObject.activeSelf)
                {
                    collider.gameObject.SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);
                }
            }
            else if (collider.tag.Contains("enemy_Aim"))
            {
                CSEnemy_flyBamAim csEnemy_flybam = collider.GetComponent<CSEnemy_flyBamAim>();
                if (csEnemy_flybam.isChangeParent)
                {
                    collider.gameObject.SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
