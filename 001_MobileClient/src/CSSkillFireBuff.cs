/*
 * Runs a ring of CSSkillFire objects that spins around local up at RotateSpeed degrees per second.
 * Start spawns InitFireCount fires spaced evenly at Radius and subscribes to EnemyHideEvent. While
 * TimeBegin is below SkillTime, each Update lets live fires seek targets, swaps fires that have
 * waited past their CDTime for fresh ones in cooldown, and prunes claims whose fireball is gone.
 * When time runs out, each fire becomes a dismiss effect, and the buff destroys itself after
 * DismissTime + 0.5 seconds. EnemeyInAttack and SubFireballAndTarget are shared with the fires and
 * fireballs so that no enemy is targeted twice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSSkillFireBuff : MonoBehaviour
{
    public GameObject StartFirePrefab;
    public GameObject FireDismissPrefab;     
    public GameObject FireBallPrefab;
    public GameObject AttackBlustPrefab;

    public int DismissTime = 3;

    protected float mSkillTime = 10;
    protected float mTimeBegin;
    protected float mTimeSinceDismiss;

    public Transform TrNinja;

    protected bool mSkillTimeOver;
    /// <summary>
    /// Number of fires spawned in Start, and also the upper bound of live fires that ResortAngles
    /// will rearrange.
    /// </summary>
    protected int mInitFireCount = 4;

    private bool isDestroy = false;
    public bool isWeaponTrigger = false;
    public bool isDragonFire = false;

    /// <summary>
    /// Holds active fires only. Dismiss effects go in mDisMissFireOnMe.
    /// </summary>
    protected List<CSSkillFire> mAllFireOnMe = new List<CSSkillFire>();
    protected List<GameObject> mDisMissFireOnMe = new List<GameObject>();

    protected List<GameObject> mEnemeyInAttack = new List<GameObject>();
    protected Dictionary<GameObject, CSSkillFireBall> mSubFireballAndTarget = new Dictionary<GameObject, CSSkillFireBall>();

    public float Radius = 10;
    public float RotateSpeed = 30;

    protected int mRequestGenNew = 0;

    public Dictionary<GameObject, CSSkillFireBall> SubFireballAndTarget { get { return mSubFireballAndTarget; } }

    /// <summary>
    /// TimeBegin and SkillTime store their value plus myfloatSecretor and subtract it on read, so
    /// timing code must go through these properties rather than the raw fields.
    /// </summary>
    protected float TimeBegin
    {
        get
        {
            return mTimeBegin - PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
        set { mTimeBegin = value + PublicHolder.Instance.GlobalData.myfloatSecretor; }
    }

    public float SkillTime { get { return mSkillTime - PublicHolder.Instance.GlobalData.myfloatSecretor; } set { mSkillTime = value + PublicHolder.Instance.GlobalData.myfloatSecretor; } }

    public bool SkillTimeOver { get { return mSkillTimeOver; } set { mSkillTimeOver = value; } }
    public int InitFireCount { get { return mInitFireCount; } set { mInitFireCount = value; } }

    public List<GameObject> EnemeyInAttack { get { return mEnemeyInAttack; } set { mEnemeyInAttack = value; } }

    void Start()
    {
        isDestroy = false;
        // Resetting through the property stores the offset form of zero.
        TimeBegin = 0.0f;       
        mAllFireOnMe.Clear();
        // Each fire first sits at (Radius, 0, 0), and ResortAngles then spreads them out.
        // Exceptions are printed but not rethrown, so the event subscription below still happens.
        try
        {
            for (int i = 0; i < mInitFireCount; ++i)
            {
                GameObject go = Instantiate(StartFirePrefab) as GameObject;
                CSSkillFire fire = go.GetComponent<CSSkillFire>();
                fire.ParentSkill = this;
                fire.transform.parent = transform;
                fire.transform.localPosition = new Vector3(Radius, 0, 0);
                if(TrNinja == null)
                {
                    fire.TrNinja = CSNinja.singleNinja.transform;
                }
                else
                {
                    fire.TrNinja = TrNinja;
                }
                mAllFireOnMe.Add(fire);
            }
            ResortAngles();
        }
        catch (Exception e)
        {
            print("exception : kill fire buff " + e.Message);
        }


        // Subscribed here and unsubscribed in OnDestroy. The two must stay paired, or a destroyed
        // buff stays registered with the global event.
        PublicHolder.Instance.GlobalData.EnemyHideEvent += OnEnemyHide;

    }

    /// <summary>
    /// Releases an enemy's claim when it hides, so that enemy can be picked again later.
    /// </summary>
    void OnEnemyHide(GameObject _obj)
    {
        if(EnemeyInAttack != null && EnemeyInAttack.Contains(_obj))
        {
            EnemeyInAttack.Remove(_obj);
        }
    }

    void OnDestroy()
    {
        PublicHolder.Instance.GlobalData.EnemyHideEvent -= OnEnemyHide;
    }

    void Update()
    {
        float dt = CSNinja.adjustDeltaTime;

        // RotateAroundLocal takes radians, hence the conversion. At 30 degrees per second and dt
        // 0.1, the ring turns 3 degrees.
        transform.RotateAroundLocal(Vector3.up, RotateSpeed * Mathf.Deg2Rad * dt);
        if (TimeBegin < SkillTime)
        {
            // For dragon fire, neither skill time nor TimeBegin advances in this class.
            if (!isDragonFire)
            {
               
                // Skill time is reported only when the background is not changing, but TimeBegin
                // still advances either way.
                if (!CSNinja.isChangingBG)
                {
                    if (!isWeaponTrigger)
                    {
                        CSNinja.singleNinja.AddSkillTime(DictionarySkillTime.Fire, dt);
                    }
                    else
                    {
                        CSNinja.singleNinja.AddSkillTime(DictionarySkillTime.LieYanDao, dt);
                    }
                }
                TimeBegin += dt;
            }

            // Runs in the frame the timer reaches SkillTime. In later frames the outer test fails,
            // so the dismiss branch below runs instead.
            if (TimeBegin >= SkillTime)
            {
                mSkillTimeOver = true;
                try
                {
                    if (mAllFireOnMe != null)
                    {
                        foreach (CSSkillFire fire in mAllFireOnMe)
                        {
                            if (fire == null)
                            {
                                continue;
                            }
                            // Parenting the dismiss effect to this object keeps it turning with
                            // the ring.
                            GameObject go = Instantiate(FireDismissPrefab) as GameObject;
                            go.transform.position = fire.transform.position;
                            go.transform.parent = transform;
                            mDisMissFireOnMe.Add(go);
                        }
                    }
                }
                catch (Exception e)
                {
                    print(" exception  update skill fire buff " + e.Message);
                }
                if (mAllFireOnMe != null)
                {
                    foreach (CSSkillFire fire in mAllFireOnMe)
                    {
                        if (fire == null)
                        {
                            continue;
                        }
                        Destroy(fire.gameObject);
                    }
                    mAllFireOnMe.Clear();
                }

                // isDestroy makes sure the delayed Destroy is scheduled only once.
                if (!isDestroy)
                {
                    isDestroy = true;

                    Destroy(gameObject, DismissTime + 0.5f);
                }
            }
            else
            {
                // Spent fires are gathered first and removed after the loop, because removing from
                // mAllFireOnMe while enumerating it would throw.
                List<CSSkillFire> waitForDismiss = new List<CSSkillFire>();
                if (mAllFireOnMe != null)
                {
                    foreach (CSSkillFire fire in mAllFireOnMe)
                    {
                        if (fire == null)
                        {
                            continue;
                        }
                        if (!fire.MarkAsDead)
                        {
                            fire.FindTarget();
                        }
                        else
                        {
                            fire.TimeSinceMarkAsDead += dt;
                            // For example, with CDTime 1, a fire that has launched waits just over
                            // one second of adjusted time before it is replaced.
                            if (fire.TimeSinceMarkAsDead > fire.CDTime)
                            {
                                waitForDismiss.Add(fire);
                            }
                        }
                    }
                }
                if (waitForDismiss != null)
                {
                    foreach (CSSkillFire dis in waitForDismiss)
                    {
                        if (dis == null)
                        {
                            continue;
                        }
                        // NotifyFireEmmitted adds a replacement at the old fire's position, in
                        // cooldown. Adding it is allowed here because the loop walks
                        // waitForDismiss, not mAllFireOnMe.
                        RemoveFire(dis);
                        NotifyFireEmmitted(dis);
                        mAllFireOnMe.Remove(dis);
                        Destroy(dis.gameObject);
                    }
                }

                CheckTargeted();
            }

        }
        else
        {
            // Dismiss phase. Once mTimeSinceDismiss exceeds DismissTime, the dismiss effects are
            // destroyed, ahead of the buff's own destruction scheduled for DismissTime + 0.5
            // seconds.
            mSkillTimeOver = true;
            mTimeSinceDismiss += dt;
            if (mTimeSinceDismiss > DismissTime)
            {
                if (mDisMissFireOnMe != null)
                {
                    foreach (GameObject go in mDisMissFireOnMe)
                    {
                        if (go == null)
                        {
                            continue;
                        }
                        Destroy(go.gameObject);
                    }
                    mDisMissFireOnMe.Clear();
                }
            }
        }
    }

    /// <summary>
    /// Finds the target by a linear search over values. If one fireball is mapped under several
    /// keys, the last one found is the one released.
    /// </summary>
    public void OnSubFireballEnd(CSSkillFireBall fireBall)
    {
        if (fireBall)
        {
            GameObject goTarget = null;
            if (mSubFireballAndTarget != null)
            {
                foreach (KeyValuePair<GameObject, CSSkillFireBall> kpv in mSubFireballAndTarget)
                {
                    if (kpv.Key && kpv.Value == fireBall)
                    {
                        goTarget = kpv.Key;
                    }
                }
            }
            if (goTarget && mEnemeyInAttack != null && mEnemeyInAttack.Contains(goTarget))
            {
                mEnemeyInAttack.Remove(goTarget);
            }
            if (goTarget && mSubFireballAndTarget != null && mSubFireballAndTarget.ContainsKey(goTarget))
            {
                mSubFireballAndTarget.Remove(goTarget);
            }
        }
    }

    /// <summary>
    /// Releases claims whose fireball has been destroyed while the target still exists. Keys are
    /// collected first to avoid changing the dictionary during enumeration, and entries with a
    /// destroyed key are left in place.
    /// </summary>
    public void CheckTargeted()
    {
        List<GameObject> waitForDelete = new List<GameObject>();
        if (mSubFireballAndTarget != null)
        {
            foreach (KeyValuePair<GameObject, CSSkillFireBall> kpv in mSubFireballAndTarget)
            {
                if (kpv.Key && !kpv.Value)
                {
                    waitForDelete.Add(kpv.Key);
                }
            }
        }
        if (waitForDelete != null)
        {
            foreach (GameObject go in waitForDelete)
            {
                if (go && mEnemeyInAttack != null && mEnemeyInAttack.Contains(go))
                {
                    mEnemeyInAttack.Remove(go);
                }
                if (go && mSubFireballAndTarget != null && mSubFireballAndTarget.ContainsKey(go))
                {
                    mSubFireballAndTarget.Remove(go);
                }
            }
        }
    }

    /// <summary>
    /// Spreads only live fires, and only when there are 1 to InitFireCount of them; otherwise
    /// positions are left as they are. Four fires at Radius 10 land on the XZ plane at (10,0,0),
    /// (0,0,10), (-10,0,0) and (0,0,-10).
    /// </summary>
    public void ResortAngles()
    {
        if (mAllFireOnMe.Count == 0)
        {
            return;
        }

        List<CSSkillFire> fires = new List<CSSkillFire>();
        if (mAllFireOnMe != null)
        {
            foreach (CSSkillFire fire in mAllFireOnMe)
            {
                if (fire == null)
                {
                    continue;
                }
                if (!fire.MarkAsDead)
                {
                    fires.Add(fire);
                }
            }
        }
        if (fires.Count > InitFireCount || fires.Count <= 0)
        {
            return;
        }

        float delt = 360f / fires.Count;
        for (int i = 0; i < fires.Count; ++i)
        {
            float angle = Mathf.Deg2Rad * delt * i;
            CSSkillFire fire = fires[i];
            fire.transform.localPosition = new Vector3(Radius * Mathf.Cos(angle), 0, Radius * Mathf.Sin(angle));
        }
    }

    public void RemoveFire(CSSkillFire fire)
    {
        if (mAllFireOnMe != null && mAllFireOnMe.Contains(fire))
        {
            mAllFireOnMe.Remove(fire);
            
        }
    }

    /// <summary>
    /// The new fire starts at local (10, 0, 0). It stays there only if ResortAngles skips because
    /// the live count is outside 1 to InitFireCount.
    /// </summary>
    public void GenNewFire()
    {
        try
        {
            GameObject go = Instantiate(StartFirePrefab) as GameObject;
            CSSkillFire fire = go.GetComponent<CSSkillFire>();
            fire.ParentSkill = this;
            fire.transform.parent = transform;
            if (TrNinja == null)
            {
                fire.TrNinja = CSNinja.singleNinja.transform;
            }
            else
            {
                fire.TrNinja = TrNinja;
            }

            fire.transform.localPosition = new Vector3(10, 0, 0);
            if (mAllFireOnMe != null)
            {
                mAllFireOnMe.Add(fire);
            }
            ResortAngles();
        }
        catch (Exception e)
        {
            print(" exception : gen new fire " + e.Message);
        }
    }

    /// <summary>
    /// The replacement takes the old fire's world position, starts in cooldown through SetCD, and
    /// is not resorted into the ring.
    /// </summary>
    public void GenNewFire(CSSkillFire oldOne)
    {
        try
        {
            if (!oldOne)
            {
                return;
            }
            GameObject go = Instantiate(StartFirePrefab) as GameObject;
            CSSkillFire skillFireScript = go.GetComponent<CSSkillFire>();
            skillFireScript.ParentSkill = this;
            if (TrNinja == null)
            {
                skillFireScript.TrNinja = CSNinja.singleNinja.transform;
            }
            else
            {
                skillFireScript.TrNinja = TrNinja;
            }
            go.transform.parent = transform;

            go.transform.position = oldOne.transform.position;
            skillFireScript.SetCD();
            if (mAllFireOnMe != null)
            {
                mAllFireOnMe.Add(skillFireScript);
            }
        }
        catch (Exception e)
        {
            print(" exception: gen new fire " + e.Message);
        }
    }

    /// <summary>
    /// Wraps GenNewFire(fire) so that a failure is printed and does not escape into Update.
    /// </summary>
    public void NotifyFireEmmitted(CSSkillFire fire)
    {
        try
        {
            GenNewFire(fire);
        }
        catch (Exception e)
        {
            print(" exception notify fire emmitted : " + e.Message);
        }
    }
}
