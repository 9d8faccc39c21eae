/*
 * Keeps a skill gauge in the shared GlobalData.flCurSkillOut and mirrors it to this object's
 * material as the "_Rate" shader float, which is the gauge divided by intBaseSkill. UpgradeSkill
 * fills the gauge and shows the object, decrease drains it each frame, and setZero empties it and
 * hides the object. The TrSkillOut child is hidden at start and on every drain.
 */
using UnityEngine;

public class CSSkillOutUpgarde : MonoBehaviour
{
    public Transform TrSkillOut;
    // Use this for initialization
    void Start ()
    {
        TrSkillOut.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
    //fmax消除掉一个spear的时间
    public void decrease(float fmax)
    {
        TrSkillOut.gameObject.SetActive(false);
        // Each call removes adjustDeltaTime / fmax of a full intBaseSkill, so a full gauge would
        // empty in fmax seconds. For example, with base 100, fmax 2 and a 0.02 s frame, each call
        // removes 1.
        PublicHolder.Instance.GlobalData.flCurSkillOut -= CSNinja.adjustDeltaTime / fmax * PublicHolder.Instance.GlobalData.intBaseSkill;
        // Testing against a tiny epsilon rather than exact zero catches the float remainder left
        // by repeated subtraction.
        if (PublicHolder.Instance.GlobalData.flCurSkillOut <= 1e-06f)
        {
            setZero();
        }
        else
        {

            float fdisplay = PublicHolder.Instance.GlobalData.flCurSkillOut / PublicHolder.Instance.GlobalData.intBaseSkill;
            this.renderer.material.SetFloat("_Rate", fdisplay);
        }
    }
    public void setZero()
    {
        PublicHolder.Instance.GlobalData.flCurSkillOut = 0;
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Returns true only when the ninja in use is JueYing and the skill level index for its current
    /// skin, cast to int, is 2 or more.
    /// </summary>
    public bool isJueYing100_Skill()
    {
        if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.JueYing)//PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex 为0方示为绝影
        {
            if ((int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex
                (PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex) >= 2)       //小于2方为绝影100大于等于为绝影契约
                return true;
        }
        return false;
    }

    //升级
    public void UpgradeSkill(float coinValue)
    {
        PublicHolder.Instance.GlobalData.flCurSkillOut += coinValue;

        if (PublicHolder.Instance.GlobalData.flCurSkillOut > 0f)
        {
            this.gameObject.SetActive(true);
        }
        // Caps the gauge at half of intBaseSkill, so a fill never sets the shader rate above 0.5.
        if (PublicHolder.Instance.GlobalData.flCurSkillOut
            >= PublicHolder.Instance.GlobalData.intBaseSkill / 2)
        {
                PublicHolder.Instance.GlobalData.flCurSkillOut = PublicHolder.Instance.GlobalData.intBaseSkill / 2;
        }

        UpdateSkillDisplay(PublicHolder.Instance.GlobalData.flCurSkillOut);
    }

    void UpdateSkillDisplay(float newScore)
    {
        // While collecting is paused, the gauge value still changes but the shader keeps its old
        // rate.
        if (PublicHolder.Instance.GlobalData.isPauseCollectSkill)
        {
            return;
        }
        float fdisplay = (float)newScore / PublicHolder.Instance.GlobalData.intBaseSkill;
        this.renderer.material.SetFloat("_Rate", fdisplay);
    }
}
