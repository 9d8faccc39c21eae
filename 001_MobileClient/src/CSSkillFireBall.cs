/*
 * Moves a fireball spawned by CSSkillFire toward AttackTarget, at Speed times
 * CSNinja.adjustDeltaTime each LateUpdate. When it comes within 8 units, or the target goes
 * inactive, TouchTarget runs once. It stops the effects, releases the claim through the parent,
 * turns a still-active target into energy, sends it RemoveFromList, spawns a blast, and schedules
 * its own destruction. If the target is null or destroyed instead, the fireball releases the claim
 * and schedules its own destruction.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSSkillFireBall : MonoBehaviour
{

    protected CSSkillFireBuff mParentSkill;

    protected GameObject mAttackTarget;

    public Transform TrNinja;

    public float Speed = 20;

    protected bool mMarkAsDead = false;

    public float DelayDestoryTime = 1;

    public List<GameObject> FxToShutDown = new List<GameObject>();

    public List<GameObject> FxToDelay = new List<GameObject>();

    public CSSkillFireBuff ParentSkill { get { return mParentSkill; } set { mParentSkill = value; } }

    public GameObject AttackTarget { get { return mAttackTarget; } set { mAttackTarget = value; } }

    void Start()
    {

    }

    void LateUpdate()
    {
        // A destroyed target also tests false here, so it takes the release branch below.
        if (mAttackTarget)
        {
            if (mAttackTarget != null && mAttackTarget.gameObject.activeInHierarchy)
            {
                if (Vector3.Distance(transform.position, mAttackTarget.transform.position) > 8)
                {
                    // LookAt followed by Translate along local forward moves straight at the
                    // target. At Speed 20 and dt 0.05, the step is 1 unit.
                    transform.LookAt(mAttackTarget.transform);
                    transform.Translate(Vector3.forward * CSNinja.adjustDeltaTime * Speed);
                }
                else
                {
                    TouchTarget();
                    return;
                }

            }
            else
            {
                TouchTarget();
                return;
            }

        }
        else
        {
            // This branch runs every LateUpdate until the delayed Destroy takes effect. Notifying
            // the parent clears this fireball's map entry.
            if (mParentSkill && mParentSkill.EnemeyInAttack.Contains(mAttackTarget))
            {
                mParentSkill.EnemeyInAttack.Remove(mAttackTarget);
                mParentSkill.OnSubFireballEnd(this);
            }
            Destroy(gameObject, DelayDestoryTime);

        }
    }

    void TouchTarget()
    {
        // mMarkAsDead stops a second hit, because LateUpdate keeps running during the
        // DelayDestoryTime delay while the target may still be close.
        if (mMarkAsDead || mAttackTarget == null)
        {
            return;
        }

        foreach (GameObject fx in FxToShutDown)
        {
            if (fx == null)
            {
                continue;
            }
            fx.SetActive(false);
        }

        foreach (GameObject fx in FxToDelay)
        {
            if (fx == null)
            {
                continue;
            }
            // Setting emission to zero stops new particles but lets existing ones fade.
            // FxToShutDown objects, by contrast, vanish at once.
            fx.particleEmitter.maxEmission = 0;
            fx.particleEmitter.minEmission = 0;
        }

        if (mAttackTarget != null && mParentSkill && mParentSkill.EnemeyInAttack.Contains(mAttackTarget))
        {
            mParentSkill.EnemeyInAttack.Remove(mAttackTarget);
            mParentSkill.OnSubFireballEnd(this);
        }

        if (mAttackTarget != null && mAttackTarget.gameObject.activeInHierarchy )
        {
            bool bBossAdd = false;
            // bBossAdd is true whenever Sigui is in use. The third argument is true only when the
            // target is not in AllSmallEnemys.
            if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.Sigui)
            {
                bBossAdd = true;
            }
            if (PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(mAttackTarget))
            {
                CSNinja.singleNinja.EnemyTurnToEnergy(transform.position, 3, false, bBossAdd);
            }
            else
            {
                CSNinja.singleNinja.EnemyTurnToEnergy(transform.position, 3, true, bBossAdd);
            }

            // DontRequireReceiver keeps targets without a RemoveFromList handler from raising an
            // error.
            mAttackTarget.SendMessage("RemoveFromList",SendMessageOptions.DontRequireReceiver);
        }
        CSAudioControl.singleAudio.PlayFireHit();
        // mParentSkill must be set by this point, because the blast prefab is read from it. The
        // blast appears at the fireball's position.
        GameObject blust = Instantiate(mParentSkill.AttackBlustPrefab) as GameObject;
        blust.transform.position = this.transform.position;
        Destroy(gameObject, DelayDestoryTime);
        mMarkAsDead = true;
    }
}
