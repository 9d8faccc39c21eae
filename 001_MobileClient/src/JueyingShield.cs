/*
 * Shield trigger that turns touched enemies into energy. It acts on active colliders whose tag
 * contains "enemy" but not "ninja", and passes false as the third argument for members of
 * AllSmallEnemys and true for all others.
 */
using UnityEngine;

public class JueyingShield : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider collider)
    {
        // 忍者碰到
        if (collider.tag.Contains("enemy") && !collider.tag.Contains("ninja"))
        {
            if (!collider.gameObject.activeSelf)
            {
                return; //物体被隐藏 直接返回（无法消除）
            }

            {
                // Checks the touched enemy against the small-enemy list.
                if (PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(collider.gameObject))
                {
                    CSNinja.singleNinja.EnemyTurnToEnergy(collider.transform.position, 3, false, false);
                }
                else
                {
                    CSNinja.singleNinja.EnemyTurnToEnergy(collider.transform.position, 3, true, false);
                }
                // The active state is checked again after EnemyTurnToEnergy, so DestroySelf goes
                // only to enemies still active. DontRequireReceiver allows targets that have no
                // DestroySelf handler.
                if (collider.gameObject.activeSelf)
                {
                    collider.gameObject.SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
