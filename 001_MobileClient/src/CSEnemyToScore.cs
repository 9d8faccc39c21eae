/*
 * Shows a floating score popup. On Start it moves under the main camera and clamps its local
 * position into a fixed on-screen box. It picks one prefab from ObjScore, or ObjBlue200, by the
 * value of iScoreAdd, and attaches a copy to itself. It then floats up, springs its scale, fades
 * the copy out and schedules its own destruction. iScoreAdd and isSiguiFire must be set before
 * Start runs, because only Start reads them.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class CSEnemyToScore : MonoBehaviour
{
    public bool isSiguiFire;

    /// <summary>
    /// Needs at least 12 entries, since 750 reads index 11; index 1 is the fallback for every value
    /// not listed below.
    /// </summary>
    public GameObject[] ObjScore;
    public GameObject ObjBlue200;
    public int iScoreAdd = 100;

    void Start()
    {
        // After this reparenting, localPosition is measured in camera space, so the popup follows
        // the view.
        transform.parent = Camera.mainCamera.transform;

        float fy = transform.localPosition.y;
        float fx = transform.localPosition.x;
        // Clamps y into [-100, 100] and x into [-170, 170]; for example, local (250, -130) becomes
        // (170, -100), and z is forced to 150.
        if (fy > 100)
        {
            fy = 100;
        }
        else if (fy < -100)
        {
            fy = -100;
        }
        if (fx > 170)
        {
            fx = 170;
        }
        else if (fx < -170)
        {
            fx = -170;
        }
        transform.localPosition = new Vector3(fx, fy, 150);

        GameObject ObjAdd = null;

        // Indices do not follow score order: 150 uses index 8, 450 uses index 10 and 750 uses
        // index 11.
        switch (iScoreAdd)
        {
            case 10:
                ObjAdd = (GameObject) Instantiate(ObjScore[0]);
                break;
            case 200:
                if (isSiguiFire)
                {
                    ObjAdd = (GameObject) Instantiate(ObjBlue200);
                }
                else
                {
                    ObjAdd = (GameObject) Instantiate(ObjScore[2]);
                }
                break;
            case 300:

                // Index 9 is chosen only when the ninja in use is Baifa, isPauseCollectSkill is
                // set and CSNinja.isChangingBG is false; otherwise 300 uses index 3.
                if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.Baifa &&
                    PublicHolder.Instance.GlobalData.isPauseCollectSkill && (!CSNinja.isChangingBG))
                {
                    ObjAdd = (GameObject) Instantiate(ObjScore[9]);
                }
                else
                {
                    ObjAdd = (GameObject) Instantiate(ObjScore[3]);
                }

                break;
            case 400:
                ObjAdd = (GameObject) Instantiate(ObjScore[4]);
                break;
            case 500:
                ObjAdd = (GameObject) Instantiate(ObjScore[5]);
                break;
            case 600:
                ObjAdd = (GameObject) Instantiate(ObjScore[6]);
                break;
            case 1000:
                ObjAdd = (GameObject) Instantiate(ObjScore[7]);
                break;
            case 150:
                ObjAdd = (GameObject) Instantiate(ObjScore[8]);
                break;
            case 450:
                ObjAdd = (GameObject) Instantiate(ObjScore[10]);
                break;
            case 750:
                ObjAdd = (GameObject) Instantiate(ObjScore[11]);
                break;
            default:
                ObjAdd = (GameObject) Instantiate(ObjScore[1]);
                break;
        }

        // Resetting local position and scale after parenting puts the copy at the popup's origin
        // at unit scale, whatever transform the prefab had.
        ObjAdd.transform.parent = transform;

        ObjAdd.transform.localPosition = Vector3.zero;
        ObjAdd.transform.localScale = Vector3.one;

        // The target y is the current world y plus 20, passed with islocal set, over 0.5 s.
        iTween.MoveTo(gameObject,
            iTween.Hash("y", transform.position.y + 20, "time", 0.5f, "islocal", true));

        iTween.ScaleTo(gameObject,
            iTween.Hash(
                "scale", Vector3.one,
                "time", 0.5f,
                "islocal", true, "easetype", iTween.EaseType.spring));


        // A 10-point popup gets slower fade timing and lives 2 s; every other value lives 0.8 s.
        if (iScoreAdd == 10)
        {
            BanPackedSpriteColorTo.Begin(ObjAdd, 1, new Color(1, 1, 1, 0), 1);
            Destroy(gameObject, 2);
        }
        else
        {
            BanPackedSpriteColorTo.Begin(ObjAdd, 0.3f, new Color(1, 1, 1, 0), 0.5f);
            Destroy(gameObject, 0.8f);
        }
    }




    /// <summary>
    /// Destroys the popup at once, ahead of the timed Destroy scheduled in Start.
    /// </summary>
    void DestroySelf()
    {
        Destroy(gameObject);
    }
}
