/*
 * Controls a road bone obstacle that scrolls with the scene and may tumble down. Start shows one
 * decoration, places the bone at Height and registers it in AllEnemys. A follow target not named
 * "TrLastTarget" puts the bone beside it and starts it at rest; otherwise it starts already
 * falling. While Gaming, Update scrolls it, sinks it left of TrFallPoint, and drops and spins it
 * while isFalling is set. A blade's upward raycast can set isFalling from outside.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class CSEnemy_RoadBone : MonoBehaviour
{
    private Transform myTrans;
    //决定我的位置
    public GameObject dieEffect;
    public Transform TrFallPoint;

    public float Height;

    public int Rotation;

    public int DecorateType;

    public Transform[] TrDecorate;

    /// <summary>
    /// Public so that CSEnemy_Blade can start the fall; Start overwrites any value set earlier.
    /// </summary>
    public bool isFalling;

    public Transform TrFollowTarget;
    public float disgap;

    void Start()
    {
        // 1 or 2 enables the renderer of TrDecorate[0] or TrDecorate[1]; any other value shows no
        // decoration.
        if (DecorateType == 1 || DecorateType == 2)
        {
            TrDecorate[DecorateType - 1].renderer.enabled = true;
        }

        myTrans = transform;

        if (TrFollowTarget != null && !TrFollowTarget.name.Contains("TrLastTarget"))
        {
            myTrans.position = new Vector3(TrFollowTarget.transform.position.x + disgap
                , Height, myTrans.position.z);
            isFalling = false;
        }
        else
        {
            myTrans.position = new Vector3(myTrans.position.x, Height, myTrans.position.z);
            isFalling = true;
        }

        // Rotation replaces the z angle rather than adding to it.
        myTrans.localEulerAngles = new Vector3(myTrans.localEulerAngles.x,
            myTrans.localEulerAngles.y, Rotation);

        PublicHolder.Instance.GlobalData.AllEnemys.Add(gameObject);

    }




    void Update()
    {
        if (PublicHolder.Instance.GlobalData == null)
        {
            return;
        }
        if (PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming)
        {
            if (TrFallPoint != null)
            {
                if (myTrans.position.x > TrFallPoint.position.x)
                {
                    // For example, if flBaseMoveRate*flmoveRate is 150, the bone moves left 50 per
                    // unit of adjusted time.
                    myTrans.position += Vector3.right*CSNinja.adjustDeltaTime*
                                        (100 - PublicHolder.Instance.GlobalData.flBaseMoveRate*
                                         PublicHolder.Instance.GlobalData.flmoveRate);
                }
                else
                {
                    myTrans.position +=
                        new Vector3(
                            (100 - PublicHolder.Instance.GlobalData.flBaseMoveRate*
                             PublicHolder.Instance.GlobalData.flmoveRate)*CSNinja.adjustDeltaTime,
                            -100*CSNinja.adjustDeltaTime, 0);
                }
            }

            if (isFalling)
            {
                // This adds to the sinking left of TrFallPoint, so there the bone drops 200 per
                // unit time while spinning 500 degrees per unit time.
                myTrans.position += new Vector3(0, -100*CSNinja.adjustDeltaTime, 0);
                myTrans.localEulerAngles += new Vector3(0, 0, CSNinja.adjustDeltaTime*500);
            }

            // The off-screen limit here is 300 units left of the camera.
            if (myTrans.position.x < Camera.mainCamera.transform.position.x - 300)
            {
                RemoveFromList();
            }
        }
        // Returning to Lobby clears every bone.
        if (PublicHolder.Instance.GlobalData.theGameState == GameState.Lobby)
        {
            RemoveFromList();
        }
    }

    private void AttackBySnake()
    {
        GameObject Temp = EffectManager.Instance.ReplaceEffect("Yaoji", dieEffect.transform).gameObject;
        if (Temp != null)
        {
            dieEffect = Temp;
        }
    }



    /// <summary>
    /// The same effect swap order as the other enemies: spawn, then restore. Unlike the ball and
    /// blade, this path reports no kill count.
    /// </summary>
    void DestroySelf()
    {
        Instantiate(dieEffect, transform.position, Quaternion.identity);

        GameObject Temp = EffectManager.Instance.ReplaceBack("Yaoji");
        if (Temp != null)
        {
            dieEffect = Temp;
        }

        if (PublicHolder.Instance.GlobalData.AllEnemys.Contains(gameObject))
        {
            PublicHolder.Instance.GlobalData.AllEnemys.Remove(gameObject);
        }
        CSAudioControl.singleAudio.PlayEnemyDead();
        Destroy(gameObject);
    }

    void RemoveFromList()
    {
        if (PublicHolder.Instance.GlobalData.AllEnemys.Contains(gameObject))
        {
            PublicHolder.Instance.GlobalData.AllEnemys.Remove(gameObject);
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Clears the bone from AllEnemys if it is destroyed by any other path while GlobalData still
    /// exists.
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
