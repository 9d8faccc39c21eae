/*
 * Builds and moves a blade obstacle that is reused through a pool. ResetData picks direction,
 * height tier and tilt, and picks an art set from the scene index. It then spawns the matching
 * blade child, fits the BoxCollider to it and places the object at y = -55 near its follow target.
 * Update scrolls the blade and, once it is left of TrFallPoint, sinks it. RemoveFromList makes the
 * road bone below fall, leaves AllEnemys, and either parks the object in CSEnemyInit.qBlade or
 * destroys it. InitialData brings a pooled blade back.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class CSEnemy_Blade : MonoBehaviour
{
    /// <summary>
    /// When true, Direction, Height and Rotation are never randomized; a 0 then stays 0, which
    /// sends Height into the default tier.
    /// </summary>
    public bool isRoadBlade;

    public BoxCollider myCollider;
    public GameObject[] ObjBlade1;
    public GameObject[] ObjBlade2;
    public GameObject[] ObjBlade3;
    public GameObject theBlade;


    /// <summary>
    /// Tiers 1 to 3 pick the blade art and collider size; 0 asks for a random tier, and any other
    /// value uses the default case.
    /// </summary>
    public int Height;
    /// <summary>
    /// 1 keeps the blade upright; any other value rotates it 180 degrees.
    /// </summary>
    public int Direction;
    public int Rotation;
    private Transform myTrans;
    //决定我的位置
    public int BladeKind;
    public Transform TrFallPoint;

    public GameObject dieEffect;

    public Transform TrFollowTarget;
    public float disgap;

    void Start()
    {
        ResetData();
        PublicHolder.Instance.GlobalData.AllEnemys.Add(gameObject);
    }

    /// <summary>
    /// Called on a pooled blade: it clears Direction and Height so ResetData rolls them again,
    /// keeps Rotation, re-registers the blade and runs ResetData after a 0.005 s Invoke.
    /// </summary>
    public void InitialData()
    {
        collider.enabled = true;
        Direction = 0;
        Height = 0;
        PublicHolder.Instance.GlobalData.AllEnemys.Add(gameObject);
        Invoke("ResetData", 0.005f);
    }


    public void ResetData()
    {
        myTrans = transform;
        myCollider.enabled = true;

        int fHeight = 0;
        if (!isRoadBlade)
        {
            if (Direction == 0)
            {
                // The integer ranges give Direction 1..2, Height 1..3 and Rotation -10..9.
                Direction = Random.Range(1, 3);
            }
            if (Height == 0)
            {
                Height = Random.Range(1, 4);
            }
            if (Rotation == 0)
            {
                Rotation = Random.Range(-10, 10);
            }
        }

        int fStartPos = 0;
        // Both branches set y -55 and z 1; only the base z angle differs, 0 or 180.
        if (Direction == 1)
        {
            myTrans.position = new Vector3(myTrans.position.x, -55, 1);
            myTrans.localEulerAngles = new Vector3(0, 0, 0);
            fStartPos = -55;
        }
        else
        {
            myTrans.position = new Vector3(myTrans.position.x, -55, 1);
            myTrans.localEulerAngles = new Vector3(0, 0, 180);
            fStartPos = -55;
        }

        // Adds the tilt on top of the base angle; for example, Direction 2 with Rotation -7 gives
        // 173 degrees.
        myTrans.localEulerAngles = new Vector3(0, 0, myTrans.localEulerAngles.z + Rotation);

        fHeight = 0;

        // Scenes 0 and 6 use ObjBlade2, scene 5 uses ObjBlade3, and every other scene uses
        // ObjBlade1.
        switch (CSNinja.singleNinja.GetSceneIndex())
        {
            case 0:
                BladeKind = 1;
                break;
            case 5:
                BladeKind = 2;
                break;
            case 6:
                BladeKind = 1;
                break;
            default:
                BladeKind = 0;
                break;
        }

        // Destroying the previous child keeps blades from stacking when ResetData runs again on a
        // reused object.
        if (theBlade != null)
        {
            Destroy(theBlade);
        }

        // Each tier uses element [Height-1] of the chosen array, a child y offset and a collider
        // shape. For example, Height 2 in scene 0 spawns ObjBlade2[1] at offset 37, with the
        // collider centred at y 31.1 and 52.49 tall.
        switch (Height)
        {
            case 1:

                switch (BladeKind)
                {
                    case 0:
                        theBlade = (GameObject)
                            Instantiate(ObjBlade1[0], transform.position, Quaternion.identity);
                        fHeight = 43;
                        break;
                    case 1:
                        theBlade = (GameObject)
                            Instantiate(ObjBlade2[0], transform.position, Quaternion.identity);
                        fHeight = 46;
                        break;
                    default:
                        theBlade = (GameObject)
                            Instantiate(ObjBlade3[0], transform.position, Quaternion.identity);
                        fHeight = 43;
                        break;
                }

                myCollider.center = new Vector3(-1f, 41.40f, 0);
                myCollider.size = new Vector3(5.16f, 64.54f, 10);
                break;
            case 2:
                switch (BladeKind)
                {
                    case 0:
                        theBlade = (GameObject)
                            Instantiate(ObjBlade1[1], transform.position, Quaternion.identity);
                        fHeight = 34;
                        break;
                    case 1:
                        theBlade = (GameObject)
                            Instantiate(ObjBlade2[1], transform.position, Quaternion.identity);
                        fHeight = 37;
                        break;
                    default:
                        theBlade = (GameObject)
                            Instantiate(ObjBlade3[1], transform.position, Quaternion.identity);
                        fHeight = 34;
                        break;
                }

                myCollider.center = new Vector3(-1.1f, 31.10f, 0);
                myCollider.size = new Vector3(6f, 52.49f, 10);

                break;
            case 3:
                switch (BladeKind)
                {
                    case 0:
                        theBlade = (GameObject)
                            Instantiate(ObjBlade1[2], transform.position, Quaternion.identity);
                        fHeight = 24;
                        break;
                    case 1:
                        theBlade = (GameObject)
                            Instantiate(ObjBlade2[2], transform.position, Quaternion.identity);
                        fHeight = 23;
                        break;
                    default:
                        theBlade = (GameObject)
                            Instantiate(ObjBlade3[2], transform.position, Quaternion.identity);
                        fHeight = 24;
                        break;
                }

                myCollider.center = new Vector3(-0.88f, 20.5f, 0);
                myCollider.size = new Vector3(6f, 27.8f, 10);

                break;
            default:

                // Kind 2 also falls to ObjBlade2[0] here; fHeight stays 0 and the collider is the
                // tallest, at 78.
                if (BladeKind == 0)
                {
                    theBlade = (GameObject)
                        Instantiate(ObjBlade1[0], transform.position, Quaternion.identity);
                }
                else
                {
                    theBlade = (GameObject)
                        Instantiate(ObjBlade2[0], transform.position, Quaternion.identity);
                }

                myCollider.center = new Vector3(-2.29f, -0.5f, 0);
                myCollider.size = new Vector3(7.6f, 78, 10);
                break;
        }


        theBlade.transform.parent = transform;
        // The child sits fHeight above the pivot and 160 forward in local space, with no rotation
        // of its own.
        theBlade.transform.localPosition = new Vector3(0, fHeight, 160);
        theBlade.transform.localEulerAngles = Vector3.zero;

        // Final placement at y -55 with z 0, replacing the z of 1 set above; a follow target not
        // named "TrLastTarget" also sets x to the target's x plus disgap.
        if (TrFollowTarget != null)
        {
            if (!TrFollowTarget.name.Contains("TrLastTarget"))
            {

                myTrans.position = new Vector3(TrFollowTarget.transform.position.x + disgap,
                    fStartPos, 0);
            }
            else
            {
                myTrans.position = new Vector3(myTrans.position.x, fStartPos, 0);
            }


        }
        else
        {
            myTrans.position = new Vector3(myTrans.position.x, fStartPos, 0);
        }

    }

    void Update()
    {
        if (PublicHolder.Instance.GlobalData == null)
        {
            return;
        }

        // Unlike the ball, the blade moves only in Gaming and stays frozen in GameOver.
        if (PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming)
        {
            if (TrFallPoint != null)
            {
                // Right of TrFallPoint it only scrolls; left of it, it keeps the same scroll and
                // also sinks 100 per unit time.
                if (myTrans.position.x > TrFallPoint.position.x)
                {
                    myTrans.position += Vector3.right*CSNinja.adjustDeltaTime*
                                        (100 - PublicHolder.Instance.GlobalData.flBaseMoveRate*
                                         PublicHolder.Instance.GlobalData.flmoveRate);
                }
                else
                {
                    myTrans.position +=
                        new Vector3((100 - PublicHolder.Instance.GlobalData.flBaseMoveRate*
                                     PublicHolder.Instance.GlobalData.flmoveRate)*
                                    CSNinja.adjustDeltaTime,
                            -100*CSNinja.adjustDeltaTime, 0);
                }
            }

            // The off-screen limit here is 400 units left of the camera.
            if (myTrans.position.x < Camera.mainCamera.transform.position.x - 400)
            {
                RemoveFromList();
            }

        }
        if (PublicHolder.Instance.GlobalData.theGameState == GameState.Lobby)
        {
            RemoveFromList();
        }


    }

    private void AttackBySnake()
    {

        GameObject Temp =EffectManager.Instance.ReplaceEffect("Yaoji",dieEffect.transform).gameObject;
        if (Temp != null)
        {
            dieEffect = Temp;
        }
    }



    /// <summary>
    /// A ray cast upward from y -200 at the blade's x finds the first hit whose tag contains
    /// "enemy_bone" and sets that bone's isFalling. The blade child and collider are then removed
    /// and the kill is reported, but the object itself is neither pooled nor destroyed here.
    /// </summary>
    void DestroySelf()
    {
        RaycastHit[] thehits =
          Physics.RaycastAll(
            new Vector3(myTrans.position.x, -200, 0), Vector3.up, Mathf.Infinity);

        for (int i = 0; i < thehits.Length; i++)
        {
            if (thehits[i].collider.tag.Contains("enemy_bone"))
            {
                thehits[i].collider.transform.GetComponent<CSEnemy_RoadBone>().isFalling = true;
                break;
            }
        }
        if (theBlade != null)
        {
            Destroy(theBlade);
        }

        myCollider.enabled = false;

        if (PublicHolder.Instance.GlobalData.AllEnemys.Contains(gameObject))
        {
            PublicHolder.Instance.GlobalData.AllEnemys.Remove(gameObject);
        }
        Instantiate(dieEffect, transform.position, Quaternion.identity);
        GameObject Temp = EffectManager.Instance.ReplaceBack("Yaoji");
        if (Temp != null)
        {
            dieEffect = Temp;
        }
        CSAudioControl.singleAudio.PlayEnemyDead();
        CSNinja.singleNinja.AddEnemyAmount(EnemyType.Blade);

    }

    void RemoveFromList()
    {
        RaycastHit[] thehits =
            Physics.RaycastAll(
                new Vector3(myTrans.position.x, -200, 0), Vector3.up, Mathf.Infinity);

        // Makes the road bone under the blade fall, the same way DestroySelf does.
        for (int i = 0; i < thehits.Length; i++)
        {
            if (thehits[i].collider.tag.Contains("enemy_bone"))
            {
                thehits[i].collider.transform.GetComponent<CSEnemy_RoadBone>().isFalling = true;
                break;
            }
        }


        if (PublicHolder.Instance.GlobalData.AllEnemys.Contains(gameObject))
        {
            PublicHolder.Instance.GlobalData.AllEnemys.Remove(gameObject);
        }

        // Pooling happens while the queue holds 5 or fewer, so it can reach 6: at count 5 the
        // blade is enqueued, and at count 6 it is destroyed. A pooled blade loses its child, is
        // deactivated and is passed to HideEnemy.
        if (CSEnemyInit.qBlade.Count <= 5)
        {
            if (theBlade != null)
            {
                Destroy(theBlade);
            }
            CSEnemyInit.qBlade.Enqueue(gameObject);
            gameObject.SetActive(false);
            PublicHolder.Instance.GlobalData.HideEnemy(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

    }

    /// <summary>
    /// Clears the blade from AllEnemys when it is destroyed without going through RemoveFromList,
    /// provided GlobalData still exists.
    /// </summary>
    void OnDestroy()
    {
        if (PublicHolder.Instance.GlobalData)
        {
            if (PublicHolder.Instance.GlobalData.AllEnemys.Contains(this.gameObject))
            {
                PublicHolder.Instance.GlobalData.AllEnemys.Remove(this.gameObject);
            }
        }
    }
}
