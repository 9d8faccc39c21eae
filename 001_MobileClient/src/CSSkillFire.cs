/*
 * Models one fire orbiting inside a CSSkillFireBuff. While the fire is not marked dead, the parent
 * calls FindTarget every frame. On a hit, FindTarget launches a fireball at the nearest unclaimed
 * enemy, records that claim in the parent's EnemeyInAttack and SubFireballAndTarget, and then
 * deactivates the fire and marks it dead. The parent then adds frame time to TimeSinceMarkAsDead
 * and replaces the fire once that passes CDTime.
 */
using UnityEngine;

public class CSSkillFire : MonoBehaviour
{
    protected CSSkillFireBuff mParentSkill;

    protected  bool mMarkAsDead = false;
    protected  GameObject mDismissFireObj = null;
    protected float mTimeSinceMarkAsDead = 0;
    protected float mTimeSinceCD = 0;

    public Transform TrNinja;

    public bool isKillAll = false;
    public float CDTime = 1;

    public float TimeToDestroy = 1;

    public float TimeSinceMarkAsDead { get { return mTimeSinceMarkAsDead; } set { mTimeSinceMarkAsDead = value; } }

    public bool MarkAsDead { get { return mMarkAsDead; } set { mMarkAsDead = value; } }
    public bool IsInCD { get { return mTimeSinceCD > 0; } }

    public CSSkillFireBuff ParentSkill { get { return mParentSkill; } set { mParentSkill = value; } }
    public GameObject DismissFireObj { get { return mDismissFireObj; } set { mDismissFireObj = value; } }

    void Start()
    {
        // The parent only advances TimeSinceMarkAsDead after FindTarget has set MarkAsDead and
        // reset the timer to 0, so this starting value is overwritten before it is ever compared.
        mTimeSinceMarkAsDead = CDTime;
    }

    void Update()
    {
        float dt = CSNinja.adjustDeltaTime;
        // mTimeSinceCD keeps falling below zero, and IsInCD only tests for a positive value. After
        // SetCD with CDTime 1, the fire reports IsInCD for one second of adjusted time.
        mTimeSinceCD = mTimeSinceCD - dt;
    }

    /// <summary>
    /// Scans for the nearest active enemy within 300 units that is not already claimed. Only the
    /// final pick is added to EnemeyInAttack.
    /// </summary>
    public bool FindTarget()
    {
        float distNearest = float.MaxValue;
        GameObject tragetNearest = null;

        foreach (GameObject go in PublicHolder.Instance.GlobalData.AllSmallEnemys)
        {
            if (go == null)
            {
                continue;
            }
            float dist = Vector3.Distance(transform.position, go.transform.position);
            // Strict less-than means that of two equally distant enemies, the first one listed
            // wins. Enemies already claimed by this buff's other fires are excluded.
            if (dist <= 300 && dist < distNearest && go.activeInHierarchy && !mParentSkill.EnemeyInAttack.Contains(go))
            {
                tragetNearest = go;
                distNearest = dist;

            }
        }

        // For Sigui with isKillAll set, AllEnemys is scanned with the same tests, starting from
        // the current nearest. The closer enemy from either list wins.
        if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.Sigui && isKillAll)
        {
            foreach (GameObject go in PublicHolder.Instance.GlobalData.AllEnemys)
            {
                if (go == null)
                {
                    continue;
                }
                float dist = Vector3.Distance(transform.position, go.transform.position);
                if (dist <= 300 && dist < distNearest && go.activeInHierarchy && !mParentSkill.EnemeyInAttack.Contains(go))
                {
                    tragetNearest = go;
                    distNearest = dist;

                }
            }
        }

        // Unity's bool conversion is false for both null and destroyed objects.
        if (tragetNearest)
        {
            GameObject fireball = Instantiate(mParentSkill.FireBallPrefab) as GameObject;
            CSAudioControl.singleAudio.PlayFireInit();
            CSSkillFireBall fireballScript = fireball.GetComponent<CSSkillFireBall>();
          
            if(TrNinja == null)
            {
                fireballScript.TrNinja = CSNinja.singleNinja.transform;
            }
            else
            {
                fireballScript.TrNinja = TrNinja;
            }
            fireballScript.AttackTarget = tragetNearest;
            fireballScript.ParentSkill = mParentSkill;
            // Claiming the target right away stops later fires in the parent's same Update loop
            // from choosing it.
            mParentSkill.EnemeyInAttack.Add(tragetNearest);

            fireball.transform.position = transform.position;
            // The indexer overwrites any earlier fireball recorded for this target.
            mParentSkill.SubFireballAndTarget[tragetNearest] = fireballScript;



            this.gameObject.SetActive(false);
            mMarkAsDead = true;

            mTimeSinceMarkAsDead = 0;

            return true;
        }

        return false;
    }

    public void SetCD()
    {
        mTimeSinceCD = CDTime;
    }
}
