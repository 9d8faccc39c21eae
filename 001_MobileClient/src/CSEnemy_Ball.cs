/*
 * Runs a small bouncing ball enemy. Start randomizes its eye-open range, scale and height, and may
 * place it beside a follow target. It then registers the ball in GlobalData.AllSmallEnemys. Each
 * frame in Gaming or GameOver the ball drifts with the scene and applies its own gravity. Past
 * TrFallPoint it bounces at y = -50, and it opens and aims its eye toward TrNinja. It leaves the
 * list and is destroyed when it is 260 units left of the camera, in Lobby, or through DestroySelf,
 * which also spawns dieEffect and counts the kill.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class CSEnemy_Ball : MonoBehaviour
{
    /// <summary>
    /// Cached in Start; Update and DestroySelf depend on Start having run first.
    /// </summary>
    private Transform myTrans;
    //决定我的位置
    private float speed;
    /// <summary>
    /// A value of 0 means Start picks a random starting y; any other value is used as the starting
    /// y directly.
    /// </summary>
    public int Height;
    /// <summary>
    /// A value of 0 keeps the prefab scale, except for a 10% chance of doubling (isbig in 0..99,
    /// below 10); any other value sets a uniform scale.
    /// </summary>
    public int Scale;
    public GameObject dieEffect;
    public bool isOnFire;
    public Transform TrFallPoint;

    private bool isLineSupport;
    public float SpeedFactor = 1f;
    /// <summary>
    /// The distance to TrNinja below which the eye opens; Start rolls it as an integer from 50 to
    /// 399, because the integer Random.Range excludes its max.
    /// </summary>
    private int iOpenDis;
    private bool isEyeOpen;

    public Transform TrNinja;
    public Transform TrEyeBall;
    public Transform TrEyeInBall;
    public float fTest;


    public Transform TrFollowTarget;
    public float disgap;

    void Start()
    {
        iOpenDis = Random.Range(50, 400);

        isOnFire = false;
        myTrans = transform;

        if (Scale == 0)
        {
            int isbig = Random.Range(0, 100);
            if (isbig < 10)
            {
                myTrans.localScale = Vector3.one * 2;
            }
        }
        else
        {
            myTrans.localScale = Vector3.one * Scale;

        }
        if (Height == 0)
        {
            // The integer range gives a height from -30 to 99.
            Height = Random.Range(-30, 100);
        }

        if (TrFollowTarget != null)
        {
            // A target whose name contains "TrLastTarget" leaves x unchanged; any other target
            // puts the ball disgap units from the target's x.
            if (!TrFollowTarget.name.Contains("TrLastTarget"))
            {
                myTrans.position = new Vector3(TrFollowTarget.transform.position.x + disgap,
                    myTrans.position.y, myTrans.position.z);
            }

        }

        PublicHolder.Instance.GlobalData.AllSmallEnemys.Add(gameObject);

        // Starting at zero speed means the ball begins by falling from Height.
        speed = 0;
        myTrans.position = new Vector3(myTrans.position.x, Height, myTrans.position.z);

    }





    void Update()
    {
        if (PublicHolder.Instance.GlobalData == null)
        {
            return;
        }
        if (PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming ||
            PublicHolder.Instance.GlobalData.theGameState == GameState.GameOver)
        {
            // Beyond 240 units right of the camera the ball only scrolls, with no gravity or eye.
            // For example, if flBaseMoveRate*flmoveRate is 150, it moves left 50 per unit of
            // adjusted time.
            if (myTrans.position.x >= Camera.mainCamera.transform.position.x + 240)
            {
                myTrans.position += Vector3.right*CSNinja.adjustDeltaTime*
                                    (100 - PublicHolder.Instance.GlobalData.flBaseMoveRate*
                                     PublicHolder.Instance.GlobalData.flmoveRate);
            }
            else
            {
                // Once in view it drifts left at (-20 - 50*(flmoveRate-1))*SpeedFactor: -20 at
                // flmoveRate 1 and -70 at flmoveRate 2.
                myTrans.position +=
                    new Vector3((-20 - 50*(PublicHolder.Instance.GlobalData.flmoveRate - 1))*
                                CSNinja.adjustDeltaTime*SpeedFactor, 0, 0);

                if (TrNinja != null)
                {
                    // The eye opens once, when the ninja is within iOpenDis or already to the
                    // ball's right. After that, the pupil is offset fTest units toward the ninja
                    // every frame.
                    if (!isEyeOpen)
                    {
                        if ((TrNinja.position - myTrans.position).magnitude < iOpenDis ||
                            TrNinja.position.x > myTrans.position.x)
                        {
                            iTween.ScaleTo(TrEyeBall.gameObject,
                                iTween.Hash(
                                    "y", 1,
                                    "time", 0.1f,
                                    "easetype", iTween.EaseType.spring));
                            isEyeOpen = true;
                        }

                    }
                    else
                    {
                        Vector3 dir = (TrNinja.position - TrEyeInBall.position).normalized;
                        TrEyeInBall.localPosition = new Vector3(dir.x*fTest, dir.y*fTest,
                            TrEyeInBall.localPosition.z);
                    }


                }

                // Gravity of 400 per unit time squared builds speed downward before the vertical
                // move is applied.
                speed -= CSNinja.adjustDeltaTime*400;
                myTrans.Translate(Vector3.up*speed*CSNinja.adjustDeltaTime, Space.World);
                if (myTrans.position.y <= -50)
                {
                    // The ball bounces only to the right of TrFallPoint; left of it, the ball
                    // keeps falling below -50.
                    if (myTrans.position.x > TrFallPoint.position.x)
                    {
                        // Three chained tweens squash the ball to 0.85, stretch it to 1.2 and
                        // restore it, starting at 0, 0.1 and 0.2 s.
                        float fScale = myTrans.localScale.y;

                        iTween.ScaleTo(gameObject,
                            iTween.Hash(
                                "y", fScale*0.85f,
                                "time", 0.1f,
                                "easetype", iTween.EaseType.spring));
                        iTween.ScaleTo(gameObject,
                            iTween.Hash(
                                "y", fScale*1.2f,
                                "time", 0.1f,
                                "delay", 0.1f,
                                "easetype", iTween.EaseType.spring));
                        iTween.ScaleTo(gameObject,
                            iTween.Hash(
                                "y", fScale,
                                "time", 0.1f,
                                "delay", 0.2f,
                                "easetype", iTween.EaseType.spring));

                        myTrans.position = new Vector3(myTrans.position.x, -50, myTrans.position.z);
                        // Snapping to -50 and mirroring the speed keeps its magnitude, so each
                        // bounce rises to about the same height.
                        speed = -speed;
                    }
                }
            }

            // This check runs in both Gaming and GameOver, so off-screen balls are cleared after
            // the run ends too.
            if (myTrans.position.x < Camera.mainCamera.transform.position.x - 260)
            {
                RemoveFromList();

            }
        }
        if (PublicHolder.Instance.GlobalData.theGameState == GameState.Lobby)
        {
            RemoveFromList();
        }

    }



    /// <summary>
    /// Swaps dieEffect for the effect EffectManager returns for "Yaoji" given the current one;
    /// DestroySelf swaps it back after use.
    /// </summary>
    private void AttackBySnake()
    {

        GameObject Temp = EffectManager.Instance.ReplaceEffect("Yaoji", dieEffect.transform).gameObject;
        if (Temp != null)
        {
            dieEffect = Temp;
        }
    }



    /// <summary>
    /// The order matters: the effect is spawned with the possibly swapped dieEffect before
    /// ReplaceBack restores it, then the sound plays, the kill is counted and the ball is removed.
    /// </summary>
    void DestroySelf()
    {
        Instantiate(dieEffect, myTrans.position, Quaternion.identity);
        GameObject Temp = EffectManager.Instance.ReplaceBack("Yaoji");
        if (Temp != null)
        {
            dieEffect = Temp;
        }
        CSAudioControl.singleAudio.PlayEnemyDead();
        CSNinja.singleNinja.AddEnemyAmount(EnemyType.Ball);
        RemoveFromList();
    }

    /// <summary>
    /// Removing the ball before Destroy keeps AllSmallEnemys free of objects that are waiting to be
    /// destroyed.
    /// </summary>
    void RemoveFromList()
    {
        if (PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(gameObject))
        {
            PublicHolder.Instance.GlobalData.AllSmallEnemys.Remove(gameObject);
        }
        Destroy(gameObject);
    }

    public void SetOnFire()
    {
        // Start resets this flag to false, so it only holds if it is set after Start.
        isOnFire = true;
    }


    void OnDestroy()
    {
        // OnDestroy can run when GlobalData no longer exists, so the list is touched only when it
        // does.
        if (PublicHolder.Instance.GlobalData)
        {
            if (PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(this.gameObject))
            {
                PublicHolder.Instance.GlobalData.AllSmallEnemys.Remove(this.gameObject);
            }
        }
    }

}
