/*
 * Runs a timed wind-blade skill around the ninja. Whenever its shot cooldown has run out, it
 * launches one homing wind bullet at the nearest enemy that lies between the ninja and TrFixTarget
 * and has not been targeted yet. EnemyInAttack remembers every enemy already given a bullet so
 * that no enemy is shot twice; an enemy leaves the list when it is null, inactive or reported by
 * the global hide event. The lifetime counts down each frame, and at zero the object clears the
 * screen and destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSWindBlade : MonoBehaviour
{
    public GameObject ObjWindBullet;
    public float FixedTimeGap;
    private float CurrentTimeGap;
    private List<GameObject> CurrentEnemys;
    private List<GameObject> EnemyInAttack;
    private float mExistTime;
    public Transform[] TrBlades;

    public AudioSource Au_WindTrigger;

    /// <summary>
    /// The backing field stores the lifetime plus myfloatSecretor. The getter subtracts that amount
    /// and the setter adds it, so reads see plain seconds as long as the offset does not change in
    /// between.
    /// </summary>
    private float ExistTime
    {
        get
        {
            return mExistTime - PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
        set
        {
            mExistTime = value + PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
    }

    private void Start()
    {
        ExistTime = PublicHolder.Instance.GlobalData.ninjaInUse.GetWeaponSkillTime();
        // The gap between shots is taken from the weapon's count field.
        FixedTimeGap = PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.count;
        CurrentEnemys = new List<GameObject>();
        EnemyInAttack = new List<GameObject>();
        // Removed again in OnDestroy. A hidden enemy drops out of EnemyInAttack and can be
        // targeted again.
        PublicHolder.Instance.GlobalData.EnemyHideEvent += new CSGlobalData.EnemyHide(OnEnemyHide);
        SetBladeLevel(4);
        CSNinja.singleNinja.csSkillUp.StartEmptySoulBlock(true, ExistTime);

        Invoke("PlayWindTriggerSound", 0.1f);
    }

    private void PlayWindTriggerSound()
    {
        if (PublicHolder.Instance.GlobalData.isSoundEffect)
        {
            Instantiate(Au_WindTrigger);
        }
    }

    /// <summary>
    /// Shows the first _bladeLevel blades and hides the rest; values above 4 are capped, and zero
    /// or below hides all of them. For example, level 2 activates TrBlades[0] and TrBlades[1].
    /// TrBlades needs at least four entries.
    /// </summary>
    public void SetBladeLevel(int _bladeLevel)
    {
        if (_bladeLevel > 4)
        {
            _bladeLevel = 4;
        }
        for (int i = 0; i < 4; i++)
        {
            TrBlades[i].gameObject.SetActive(i < _bladeLevel);
        }
    }

    private void Update()
    {
        CSNinja.singleNinja.AddSkillTime(DictionarySkillTime.FengMoJian, CSNinja.adjustDeltaTime);
        CurrentTimeGap -= CSNinja.adjustDeltaTime;

        // Walks backwards so that RemoveAt does not skip the element that shifts into the freed
        // slot.
        for (int i = EnemyInAttack.Count - 1; i >= 0; i--)
        {
            if (EnemyInAttack[i] == null || !EnemyInAttack[i].activeInHierarchy)
            {
                EnemyInAttack.RemoveAt(i);
            }
        }

        // Targeting runs at most every third frame and only once the cooldown is used up.
        // CurrentTimeGap starts at 0, so the first such frame can shoot. If nothing is shot, the
        // gap stays at or below zero and the scan repeats.
        if ((Time.frameCount % 3 == 0) && CurrentTimeGap <= 0)
        {
            CurrentEnemys.Clear();
            if (PublicHolder.Instance.GlobalData.AllEnemys.Count > 0)
            {
                for (int i = 0; i < PublicHolder.Instance.GlobalData.AllEnemys.Count; i++)
                {
                    // Qualifies if it exists, is active, lies at or right of the ninja's x and
                    // left of TrFixTarget's x, and has no bullet yet.
                    if (PublicHolder.Instance.GlobalData.AllEnemys[i] != null && PublicHolder.Instance.GlobalData.AllEnemys[i].activeSelf
                        && PublicHolder.Instance.GlobalData.AllEnemys[i].transform.position.x >= CSNinja.singleNinja.transform.position.x
                        && PublicHolder.Instance.GlobalData.AllEnemys[i].transform.position.x < CSNinja.singleNinja.csEnemy.TrFixTarget.position.x
                        && (!EnemyInAttack.Contains(PublicHolder.Instance.GlobalData.AllEnemys[i])))
                    {
                        CurrentEnemys.Add(PublicHolder.Instance.GlobalData.AllEnemys[i]);
                    }
                }
            }
            if (PublicHolder.Instance.GlobalData.AllSmallEnemys.Count > 0)
            {
                for (int i = 0; i < PublicHolder.Instance.GlobalData.AllSmallEnemys.Count; i++)
                {
                    if (PublicHolder.Instance.GlobalData.AllSmallEnemys[i] != null && PublicHolder.Instance.GlobalData.AllSmallEnemys[i].activeSelf
                        && PublicHolder.Instance.GlobalData.AllSmallEnemys[i].transform.position.x >= CSNinja.singleNinja.transform.position.x
                        && PublicHolder.Instance.GlobalData.AllSmallEnemys[i].transform.position.x < CSNinja.singleNinja.csEnemy.TrFixTarget.position.x
                        && (!EnemyInAttack.Contains(PublicHolder.Instance.GlobalData.AllSmallEnemys[i])))
                    {
                        CurrentEnemys.Add(PublicHolder.Instance.GlobalData.AllSmallEnemys[i]);
                    }
                }
            }
            //排序,离得近的先攻击
            CurrentEnemys.Sort(new CurrentEnemySortByDistance());

            //生成子弹
            for (int i = 0; i < CurrentEnemys.Count; i++)
            {
                // The break gives each pass at most one bullet, aimed at the nearest valid enemy,
                // and restarts the cooldown.
                if (CurrentEnemys[i] == null || !CurrentEnemys[i].activeInHierarchy || EnemyInAttack.Contains(CurrentEnemys[i]))
                {
                    continue;
                }
                GameObject bullet = (GameObject) (Instantiate(ObjWindBullet));
                bullet.transform.position = transform.position;
                bullet.GetComponent<CSWindBullet>().Target = CurrentEnemys[i].transform;
                EnemyInAttack.Add(CurrentEnemys[i]);
                CurrentTimeGap = FixedTimeGap;
                break;
            }
        }

        // For weapon 595 in weapon time, SetSendBlade fires once when ExistTime comes within
        // precision of start_time, and start_time then moves by delta_time. With 18, -6 and 0.5,
        // this happens near 18, 12, 6 and 0 seconds left. A lifetime starting below 17.5 never
        // meets the first window, so no send happens.
        if (CSNinja.singleNinja.inWeaponTime && PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponID == 595)
        {
            if (Mathf.Abs(this.ExistTime - start_time) < precision)
            {
                CSNinja.singleNinja.SetSendBlade(ObjWindBullet);
                start_time += delta_time;
            }
        }

        ExistTime -= CSNinja.adjustDeltaTime;
        if (ExistTime <= 0)
        {
            DestroySelf();
        }
    }

    private void OnEnemyHide(GameObject _obj)
    {
        if (EnemyInAttack != null && EnemyInAttack.Contains(_obj))
        {
            EnemyInAttack.Remove(_obj);
        }
    }

    /// <summary>
    /// Orders enemies by distance to the ninja, nearest first; a null on either side counts as
    /// equal.
    /// </summary>
    public class CurrentEnemySortByDistance : IComparer<GameObject>
    {
        public int Compare(GameObject _left, GameObject _right)
        {
            if (_left == null || _right == null)
            {
                return 0;
            }
            return Mathf.Abs(Vector3.Distance(_left.transform.position, CSNinja.singleNinja.transform.position)).CompareTo(Mathf.Abs(Vector3.Distance(_right.transform.position, CSNinja.singleNinja.transform.position)));
        }
    }

    private void DestroySelf()
    {
        CSNinja.singleNinja.ClearScreen(false, false);
        Destroy(gameObject);
    }

    private float precision = 0.5f;
    private float start_time = 18f;
    private float delta_time = -6f;

    private void OnDestroy()
    {
        // A new delegate with the same target and method compares equal, so this removes the one
        // added in Start.
        PublicHolder.Instance.GlobalData.EnemyHideEvent -= new CSGlobalData.EnemyHide(OnEnemyHide);         

        CSNinja.singleNinja.ClearScreen(false, false);
    }
}
