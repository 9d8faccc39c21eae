/*
 * A timed shield around the ninja. InitZhenYuan starts a countdown, and Update draws it down by
 * adjustDeltaTime while keeping the ninja's collider radius at least 30. Below 2 seconds, unless
 * monkeyShield is set, Update shortens the particles and tints the shield red once. At zero the
 * object destroys itself. OnDestroy then resets the radius to 5, calls ZhenYuanExp and plays its
 * sound, calls NinjaUnattck(0.5, false), and shortens the skill timer when the shield came from a
 * weapon trigger.
 */
using UnityEngine;

public class CSBlade_WuMingDao : MonoBehaviour {
	
	
	private float mHaveZhenYuanTime;
	
	/// <summary>
	/// The field is stored offset by GlobalData.myfloatSecretor on write and restored on read, so a
	/// read returns what was written as long as that value stays unchanged.
	/// </summary>
	private float haveZhenYuanTime
	{
		set
		{
			mHaveZhenYuanTime = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
		}
		
		get
		{
			return mHaveZhenYuanTime  + PublicHolder.Instance.GlobalData.myfloatSecretor;
		}
	}
	
	private bool isProShieldWarning;
	bool isWeaponTrigger;
	
	public bool monkeyShield;
	
	// Use this for initialization
	void Start () {
		isProShieldWarning = false;
	}

	// Update is called once per frame
	void Update () {
		CSNinja.singleNinja.AddSkillTime(DictionarySkillTime.WuMingDao,CSNinja.adjustDeltaTime);
		haveZhenYuanTime -= CSNinja.adjustDeltaTime;
		if(CSNinja.singleNinja.NinjaColider.radius < 30)
		{
			CSNinja.singleNinja.NinjaColider.radius = 30;
		}
		
		if(haveZhenYuanTime < 2 && !monkeyShield && !isProShieldWarning)
		{
			transform.particleEmitter.minEnergy =0.4f;
			transform.particleEmitter.maxEnergy =0.4f;
			iTween.ColorTo(gameObject, iTween.Hash("r", 1f, "g", 0, "b", 0));
			
			isProShieldWarning = true;
		}
		
		if(haveZhenYuanTime <= 0)
		{
			Destroy(gameObject);
		}
	}
	
	public void InitZhenYuan(float _time, bool _isWeaponTrigger)
	{
		isWeaponTrigger = _isWeaponTrigger;
		CSAudioControl.singleAudio.PlayAu_ZhenYuan();
		haveZhenYuanTime = _time;
	}
	
	public void ZhenYuanExp()
	{
		haveZhenYuanTime = 0.1f;
	}
	
	void OnDestroy()
	{
		PublicHolder.Instance.GlobalData.Logger(" zhen yuan exp " + isWeaponTrigger.ToString(),false);
		if(isWeaponTrigger)
		{
			CSNinja.singleNinja.csSkillUp.fCurTime = 0.1f;
		}
		
		CSNinja.singleNinja.NinjaColider.radius = 5;
		
		CSNinja.singleNinja.ZhenYuanExp();
		CSAudioControl.singleAudio.PlayAu_ZhenYuanExp();
		
		CSNinja.singleNinja.NinjaUnattck(0.5f, false);
		
	}
}
