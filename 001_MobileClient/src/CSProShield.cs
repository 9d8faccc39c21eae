using UnityEngine;

/// <summary>
/// The thunder protect shield: it comes in from V3StartPos and follows the ninja (CSFollowPos on
/// the same object) for the skill time, counting that time to the skill, then goes away.
/// </summary>
public class CSProShield : MonoBehaviour
{
    public Vector3 V3StartPos;
    public Vector3 V3EndPos;

    DictionarySkillTime skillType;
    float flHaveTime;
    bool isInit;

    void Start()
    {
        transform.position = V3StartPos;
    }

    public void InitProShield(DictionarySkillTime _skillType, float _time)
    {
        skillType = _skillType;
        flHaveTime = _time;
        isInit = true;
    }

    void Update()
    {
        if (!isInit || PublicHolder.Instance.GlobalData.theGameState != GameState.Gaming)
        {
            return;
        }
        CSNinja.singleNinja.AddSkillTime(skillType, CSNinja.adjustDeltaTime);
        flHaveTime -= CSNinja.adjustDeltaTime;
        if (flHaveTime <= 0)
        {
            Destroy(gameObject);
        }
    }
}
