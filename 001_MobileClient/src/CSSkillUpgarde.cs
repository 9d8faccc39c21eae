/*
 * Runs the skill gauge, which fills as coins come in and drains during a timed skill phase, and
 * writes the fill ratio to the material's "_Rate" value. UpgradeSkill adds charge to the shared
 * flCurSkill until it reaches intBaseSkill, then marks the skill ready and tweens the gauge into
 * its full pose. StartEmptySoulBlock(true, t) starts a drain that Update runs down over t seconds,
 * then restores the empty pose. Overflow charge and drain for JueYing's 100 skill go to
 * csSkillOutUpgarde. A separate 60-second cooldown backs Monkeyshield.
 */
using UnityEngine;

public class CSSkillUpgarde : MonoBehaviour {

	/// <summary>
	/// Last ratio of charge to intBaseSkill that UpdateSkillDisplay wrote to "_Rate".
	/// </summary>
	float flProgress = 0;
	/// <summary>
	/// Charge left during a drain; StartEmptySoulBlock sets it to intBaseSkill and Update lowers it
	/// each frame.
	/// </summary>
	float curSkill;

	public Transform Skill_anim;
	public Transform TrSkillOut;
	public Transform TrNinja;
	/// <summary>
	/// Drain length in seconds; Update replaces zero or negative values with 10 so the per-frame
	/// division never divides by zero.
	/// </summary>
	public float fFixTime;
	/// <summary>
	/// Drain seconds left; the drain ends once this is no longer above zero.
	/// </summary>
	public float fCurTime;
	public bool isSkillReduce = false;
	public Transform TrSkillAll;
	public Transform TrRotate;
	public Transform TrSkillLigth;
	public float timeCount;
    public float timeLit = 1;
    public CSSkillOutUpgarde csSkillOutUpgarde;

	/// <summary>
	/// Starting at -60 lets the first Monkeyshield call with any curTime above 0 succeed.
	/// </summary>
	private float lastTime = -60f;

	// Use this for initialization
	void Start () {
		flProgress = 0;
	}
	
	// Update is called once per frame
	void Update () {
         // For every ninja other than JueYing, the outer gauge is reset each frame.
         if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName != NinjaName.JueYing) {
            csSkillOutUpgarde.setZero();
        }
		if (isSkillReduce) {
			if (fFixTime<=0) {
				fFixTime = 10;
			}
			fCurTime -= CSNinja.adjustDeltaTime;

            // While JueYing's 100 skill has outer charge left, the outer gauge drains instead, and
            // the return skips the rest of Update, including the Yaoji refill.
            if (csSkillOutUpgarde.isJueYing100_Skill() && PublicHolder.Instance.GlobalData.flCurSkillOut > 0)
            {
                csSkillOutUpgarde.decrease(fFixTime);
                return;
            }
            else {
                
                if (fCurTime > 0)
			{
				if (fFixTime<=0) {
					fFixTime = 10;
				}
				// Removes intBaseSkill over fFixTime seconds: with intBaseSkill 100 and fFixTime
				// 10, a 0.1 step of adjustDeltaTime removes 1 point.
				curSkill -= (CSNinja.adjustDeltaTime/fFixTime)*PublicHolder.Instance.GlobalData.intBaseSkill;
				// Charge gained during the drain (extraCurSkill) is shown on top of what remains
				// of curSkill.
				float fCurProgress = (curSkill+PublicHolder.Instance.GlobalData.extraCurSkill)/PublicHolder.Instance.GlobalData.intBaseSkill;
				renderer.material.SetFloat("_Rate", fCurProgress);
			}
			else
			{
				isSkillReduce = false;
				if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName != NinjaName.Baifa) {
					PublicHolder.Instance.GlobalData.isPauseCollectSkill = false;
					CSNinja.singleNinja.inWeaponTime = false;
				}
                   if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName != NinjaName.JueYing)
                    {
                        curSkill = 0;
                    }
					PublicHolder.Instance.GlobalData.isPauseCollectSkill = false;
					CSNinja.singleNinja.CircleChangeToColor();
					CSNinja.singleNinja.inWeaponTime = false;
					// For ninjas other than JueYing, curSkill was already zeroed, so only the
					// charge gained during the drain carries over into flCurSkill.
					PublicHolder.Instance.GlobalData.flCurSkill = PublicHolder.Instance.GlobalData.extraCurSkill + curSkill;
					curSkill = 0;
					PublicHolder.Instance.GlobalData.extraCurSkill = 0;
					Skill_anim.animation.Play("Anim_SkillEmpty");
					AdjustSkillToEmptyState();
			}
            }
		}

		// Yaoji gains one hundredth of intBaseSkill every timeLit seconds; during a drain the same
		// amount is also added to extraCurSkill so the drained display includes it.
		if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.Yaoji) {
			if (timeCount < timeLit) {
				timeCount+=Time.deltaTime;
			}
			else {
				timeCount = 0;
				UpgradeSkill((PublicHolder.Instance.GlobalData.intBaseSkill / 100));
				if (isSkillReduce) {
					PublicHolder.Instance.GlobalData.extraCurSkill += (PublicHolder.Instance.GlobalData.intBaseSkill / 100);
				}
			}
		}
	}

	/// <summary>
	/// Full pose: over 1 s the gauge scales to 1.3, moves to (-16, -84) and makes a negative full
	/// turn. Stopping the running tweens first keeps them from fighting, and SetEularToZero clears
	/// the rotation afterwards.
	/// </summary>
	void AdjustSkillToFullState() {
		iTween.Stop(TrSkillAll.gameObject);
		iTween.Stop(TrRotate.gameObject);
		iTween.ScaleTo(TrSkillAll.gameObject, iTween.Hash("scale", Vector3.one*1.3f , "time", 1f, "islocal", true));
		iTween.MoveTo(TrSkillAll.gameObject, iTween.Hash("x", -16, "y", -84, "time", 1f, "islocal", true));
		iTween.RotateAdd(TrRotate.gameObject, iTween.Hash("amount",new Vector3(0,0,-360), "time",1f, "islocal",true, 
		                                                      "oncomplete", "SetEularToZero", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Mirrors the full pose with scale 1, position (-8, -15) and a positive turn. For Baifa it
	/// also removes the bandage and clears isPauseCollectSkill one second later.
	/// </summary>
	void AdjustSkillToEmptyState() {
		PublicHolder.Instance.GlobalData.Logger(" adjust skill to empty state " + Time.realtimeSinceStartup);
		iTween.Stop(TrSkillAll.gameObject);
		iTween.Stop(TrRotate.gameObject);
		iTween.ScaleTo(TrSkillAll.gameObject, iTween.Hash("scale", Vector3.one , "time", 1f, "islocal", true));
		iTween.MoveTo(TrSkillAll.gameObject, iTween.Hash("x", -8, "y", -15, "time", 1f, "islocal", true));
		iTween.RotateAdd(TrRotate.gameObject, iTween.Hash("amount",new Vector3(0,0,360), "time",1f, "islocal",true, 
		                                                      "oncomplete", "SetEularToZero", "oncompletetarget", gameObject));
		if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.Baifa) {
			CSNinja.singleNinja.BandageDisappear();
			Invoke("SetBaiFaBonusEnd", 1); // set boolean to leave block 
		}
	}
	
	void SetEularToZero() {
		TrRotate.localEulerAngles = Vector3.zero;
	}

	/// <summary>
	/// When the skill is already ready, a coin only restarts the full animation if it has stopped,
	/// and feeds the outer gauge for JueYing's 100 skill. Otherwise charge is added. For example,
	/// with intBaseSkill 100 and flCurSkill 95, a coin worth 10 gives 105; 5 goes to the outer
	/// gauge (JueYing's 100 skill only), charge is capped at 100 and the skill becomes ready.
	/// </summary>
	public void UpgradeSkill(float coinValue) {
		if (PublicHolder.Instance.GlobalData.isSkillReady) {
			if (!Skill_anim.animation.IsPlaying("Anim_SkillFull")) {
				Skill_anim.animation.Stop();
				Skill_anim.animation.Play("Anim_SkillFull");
				AdjustSkillToFullState();
			}
            if (csSkillOutUpgarde.isJueYing100_Skill()) {
                csSkillOutUpgarde.UpgradeSkill(coinValue); 
            }
		}
		else {
			Skill_anim.animation.Play("Anim_SkillCharge");
			PublicHolder.Instance.GlobalData.flCurSkill += coinValue;
			if (PublicHolder.Instance.GlobalData.flCurSkill >= PublicHolder.Instance.GlobalData.intBaseSkill) {
                if (csSkillOutUpgarde.isJueYing100_Skill())
                {
                    csSkillOutUpgarde.UpgradeSkill(PublicHolder.Instance.GlobalData.flCurSkill - PublicHolder.Instance.GlobalData.intBaseSkill);
                }
                PublicHolder.Instance.GlobalData.flCurSkill = PublicHolder.Instance.GlobalData.intBaseSkill;
                curSkill = PublicHolder.Instance.GlobalData.flCurSkill;
                PublicHolder.Instance.GlobalData.isSkillReady = true;
                Skill_anim.animation.Play("Anim_SkillFull");
                TrSkillLigth.localScale = Vector3.one;
                AdjustSkillToFullState();
                TrSkillOut.localScale = Vector3.one;
                TrNinja.GetComponent<CSNinja>().TrAnim_SkillOutlook.animation.Play("Anim_SkillCD");
                CSAudioControl.singleAudio.PlayAu_SkillReady();
            }

            UpdateSkillDisplay(PublicHolder.Instance.GlobalData.flCurSkill);
		}

	}

	/// <summary>
	/// Hides the skill-out object and zeroes the charge. With isSetToZero it also stops any drain
	/// and snaps the gauge into its empty pose without tweening.
	/// </summary>
	public void SetBladeToNor(bool isSetToZero = false) {
		PublicHolder.Instance.GlobalData.Logger(" set blade to nor" + isSetToZero);
		TrSkillOut.localScale = Vector3.zero;
		PublicHolder.Instance.GlobalData.flCurSkill = 0;
		if (isSetToZero) {
			isSkillReduce = false;
			renderer.material.SetFloat("_Rate", 0);
			Skill_anim.animation.Play("Anim_SkillEmpty");
			TrSkillLigth.localScale = Vector3.zero;
			TrSkillAll.localScale = Vector3.one;
			TrSkillAll.localPosition = new Vector3(-8f, -15f, 1f);
			PublicHolder.Instance.GlobalData.flCurSkill = 0;
            csSkillOutUpgarde.setZero();
		}
	}

	/// <summary>
	/// Returns true at most once per 60 seconds of curTime and records when it last succeeded.
	/// </summary>
	public bool Monkeyshield(float curTime){
		if (curTime - lastTime > 60f) { // 挡第一次
			lastTime = curTime;
			return true;
		} 
		return false;
	}

	public void RefreshMonkeyShieldTime(){
		// Moving the record back 60 s makes the next call succeed for any curTime later than the
		// last success.
		lastTime -= 60f;
	}

	void SetRateToZero() {
		renderer.material.SetFloat("_Rate", 0);
	}

	void UpdateSkillDisplay(float newScore) {
		// While collection is paused, the drain's display is left alone; otherwise 50 of 100
		// writes 0.5.
		if (PublicHolder.Instance.GlobalData.isPauseCollectSkill) {
			return;
		}
		flProgress = (float)newScore/PublicHolder.Instance.GlobalData.intBaseSkill;
		renderer.material.SetFloat("_Rate", flProgress);
	}

	/// <summary>
	/// With true, starts a drain of fTime seconds from a full gauge; with false, cancels any drain
	/// and returns the gauge to empty at once.
	/// </summary>
	public void StartEmptySoulBlock(bool isNotEmptySoul = false, float fTime = 0) {
		PublicHolder.Instance.GlobalData.Logger(" start empty soul block " + isNotEmptySoul + " time is " + fTime);
		if (isNotEmptySoul) {
			fCurTime = fFixTime = fTime;
			curSkill = PublicHolder.Instance.GlobalData.intBaseSkill;
			PublicHolder.Instance.GlobalData.extraCurSkill = 0;
			isSkillReduce = true;
			Skill_anim.animation.Play("Anim_SkillReduce");
		}
		else {
			isSkillReduce = false;
			fCurTime = 0;
			PublicHolder.Instance.GlobalData.isPauseCollectSkill = false;
			CSNinja.singleNinja.inWeaponTime = false;
			renderer.material.SetFloat("_Rate", 0);
			Skill_anim.animation.Play("Anim_SkillEmpty");
			AdjustSkillToEmptyState();
		}
	}

	/// <summary>
	/// Runs one second after Baifa's empty pose.
	/// </summary>
	void SetBaiFaBonusEnd() {
		PublicHolder.Instance.GlobalData.isPauseCollectSkill = false;
	}


}
