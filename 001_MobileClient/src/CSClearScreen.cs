/*
 * Attached to a skill effect, it reacts each frame to coins and enemies near it. Update either
 * pulls or collects at most one coin per frame from the shared
 * PublicHolder.Instance.GlobalData.AllCoins list when it lies within distance, depending on which
 * inspector flags are set. OnTriggerStay removes enemies that stay inside its collider and credits
 * energy through CSNinja.singleNinja. In the isSatanTianLun mode it spawns a single
 * ObjSatanTianLun instance instead. With isDestroy the object pins its local z to 200 and removes
 * itself one second after Start.
 */
using UnityEngine;

public class CSClearScreen : MonoBehaviour
{
	#region GameObject Define

    /// <summary>
    /// Ninja that attracted coins fly toward; OnTriggerStay skips all enemy handling while this is
    /// null.
    /// </summary>
    public Transform TrNinja;

    public bool isAttractCoin;        //吸引金币

    public bool isCollideCoin;        //碰撞金币

    /// <summary>
    /// Radius in world units used by both coin checks in Update; coins whose distance is below it
    /// are affected.
    /// </summary>
    public float distance;

    public bool isSatanTianLun;

    public GameObject ObjSatanTianLun;

    /// <summary>
    /// Instance created from ObjSatanTianLun, kept so a new one is only made once the stored one
    /// reads as null, as a destroyed Unity object does.
    /// </summary>
    GameObject theTianLunLinker;

    public bool isDestroy;

    public bool isXiaoheiScrollFire;   //小黑智卷的毒火圈

    public GameObject ObjXiaoheiFire;  //小黑智卷的毒火圈出现的火焰

    public bool isWaterCircle;

    #endregion
    
    #region System Mothed

    void Start()
    {
        if (isDestroy)
        {
            // Schedules removal one second after spawn; until then Update keeps the local z at
            // 200.
            Destroy(gameObject, 1f);
        }
    }
    
    void Update()
    {
        if (isDestroy)
        {
            transform.localPosition = 
                new Vector3(transform.localPosition.x, 
                            transform.localPosition.y, 
                            200f);
        }

        if (isAttractCoin)
        {
            // The list shrinks inside the loop, so the break right after RemoveAt keeps the index
            // from skipping entries or passing the end, and it limits capture to one coin per
            // frame.
            for (int i = 0; i < PublicHolder.Instance.GlobalData.AllCoins.Count; i++)
            {
                if ((transform.position - PublicHolder.Instance.GlobalData.AllCoins[i].transform.position).magnitude < distance)
                {
                    if (PublicHolder.Instance.GlobalData.AllCoins[i] != null
                    && PublicHolder.Instance.GlobalData.AllCoins[i].activeSelf)
                    {
                        // Hands the coin to CSCoin's isToNinja path, which moves it toward
                        // TargetNinja at 500 units per adjusted second until it is within 30
                        // units.
                        PublicHolder.Instance.GlobalData.AllCoins[i].transform.GetComponent<CSCoin>().TargetNinja = TrNinja;

                        PublicHolder.Instance.GlobalData.AllCoins[i].transform.GetComponent<CSCoin>().isToNinja = true;

                        // Reparenting detaches the coin from its previous parent, so that parent's
                        // movement or destruction no longer carries it along.
                        PublicHolder.Instance.GlobalData.AllCoins[i].transform.parent = Camera.mainCamera.transform.parent;

                        // Removed from AllCoins so no other attractor picks it again;
                        // CSCoin.DestroySelf checks Contains before removing, so its later removal
                        // finds nothing.
                        PublicHolder.Instance.GlobalData.AllCoins.RemoveAt(i);

                        break;
                    }
                }
            }
        }

        if (isCollideCoin)
        {
            for (int i = 0; i < PublicHolder.Instance.GlobalData.AllCoins.Count; i++)
            {
                if ((transform.position - PublicHolder.Instance.GlobalData.AllCoins[i].transform.position).magnitude < distance)
                {
                    if (PublicHolder.Instance.GlobalData.AllCoins[i] != null 
                    && PublicHolder.Instance.GlobalData.AllCoins[i].activeSelf)
                    {
                        // CoinChangeTrail collects the coin at once: it counts it, plays effects,
                        // spawns trail coins and pools or destroys it, taking it out of AllCoins;
                        // the break ends the loop before that list change matters.
                        PublicHolder.Instance.GlobalData.AllCoins[i].transform.SendMessage("CoinChangeTrail", SendMessageOptions.DontRequireReceiver);

                        break;
                    }
                }
            }
        }
    }

    void OnTriggerStay(Collider collider)
    {
        // Only colliders whose tag contains "enemy" react, and tags that also contain "ninja" are
        // excluded.
        if (collider.tag.Contains("enemy") 
        && !collider.tag.Contains("ninja"))
        {
            if(!isSatanTianLun)
            {
                if (TrNinja != null)
                {
                    // Enemies left of the enemy fix target's x are handled here; those at or right
                    // of it are handled only if tagged enemy_Aim.
                    if (collider.transform.position.x < CSNinja.singleNinja.csEnemy.TrFixTarget.position.x)
                    {
                        // The last argument to EnemyTurnToEnergy is true only for the water circle
                        // while XiaoShimei is in use and the skill level index for the current
                        // skin is 2 or more.
                        if (isWaterCircle 
                            && PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.XiaoShimei 
                            && (int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex) >= 2)
                        {
                            CSNinja.singleNinja.EnemyTurnToEnergy(collider.transform.position, 3, false, true);
                        }
                        else
                        {
                            CSNinja.singleNinja.EnemyTurnToEnergy(collider.transform.position, 3, false, false);
                        }
                                               
                        if (collider.gameObject.activeSelf)
                        {
                            // Default removal sends DestroySelf; with isXiaoheiScrollFire it sends
                            // RemoveFromList and leaves an ObjXiaoheiFire instance at the enemy's
                            // position. DontRequireReceiver means no error if the enemy has no
                            // such method.
                            if (!isXiaoheiScrollFire)
                            {
                                collider.gameObject.SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);
                            }
                            else
                            {
                                collider.gameObject.SendMessage("RemoveFromList", SendMessageOptions.DontRequireReceiver);
                                if (ObjXiaoheiFire != null)
                                {
                                    Instantiate(ObjXiaoheiFire, collider.transform.position, Quaternion.identity);
                                }
                            }
                        }
                    }
                    else if (collider.tag.Contains("enemy_Aim"))
                    {
                        // Requires every enemy_Aim collider to carry CSEnemy_flyBamAim; only those
                        // with isChangeParent are removed, and this path grants no energy.
                        CSEnemy_flyBamAim csEnemy = collider.GetComponent<CSEnemy_flyBamAim>();
                        if (csEnemy.isChangeParent)
                        {
                            if (!isXiaoheiScrollFire)
                            {
                                collider.gameObject.SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);
                            }
                            else
                            {
                                collider.gameObject.SendMessage("RemoveFromList", SendMessageOptions.DontRequireReceiver);
                                if (ObjXiaoheiFire != null)
                                {
                                    Instantiate(ObjXiaoheiFire, collider.transform.position, Quaternion.identity);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Satan mode: the first enemy contact spawns ObjSatanTianLun instead of removing
                // enemies, and no new one is made while the stored instance exists.
                if (ObjSatanTianLun != null
                &&  theTianLunLinker == null)
                {
                    theTianLunLinker = Instantiate(ObjSatanTianLun) as GameObject;
                }
            }
        }
    }
    #endregion
}
