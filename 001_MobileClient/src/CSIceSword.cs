/*
 * Spins a ring of ice units and fires ice shots on a timer for a set duration. InitIceBlae picks
 * the unit count (3 to 6) and the duration, derives the firing gap from the count, spawns the ring
 * and starts firing. Update then counts both timers down each frame. When the duration runs out,
 * the holder shrinks to zero and IceDestroy ends the effect.
 */
using UnityEngine;
using System.Collections.Generic ;

/// <summary>
/// Ais the ice blae.
/// </summary>

public class CSIceSword : MonoBehaviour {
	
	public int iIceNum ;
	
	float fTriggerTime ;
	
	float fExistTime ;
	
	public int zRotateSpeed;
	
	public Transform TrIceHolder ;
	
	public GameObject ObjIceUnit ;
	
	public GameObject ObjIceShooter ;
	
	List<GameObject> AllIceUnits ;

	/// <summary>
	/// These timing values are stored with the global myfloatSecretor added and subtracted on read,
	/// so callers see plain seconds.
	/// </summary>
	public float HaveIceTime
	{
		set
		{
			mHaveIceTime = value + PublicHolder.Instance.GlobalData.myfloatSecretor ;
		}
		get
		{
			return mHaveIceTime - PublicHolder.Instance.GlobalData.myfloatSecretor;
		}
	}
	float mHaveIceTime ;
	
	bool isIceAttack ;

	public float FixedTimeGap
	{
		set
		{
			mFixedTimeGap = value + PublicHolder.Instance.GlobalData.myfloatSecretor;
		}
		get
		{
			return mFixedTimeGap - PublicHolder.Instance.GlobalData.myfloatSecretor;
		}
	}
	float mFixedTimeGap ;

	float CurrentTimeGap
	{
		set
		{
			mCurrentTimeGap = value + PublicHolder.Instance.GlobalData.myfloatSecretor;
		}
		get
		{
			return mCurrentTimeGap - PublicHolder.Instance.GlobalData.myfloatSecretor ;
		}
	}
	float mCurrentTimeGap ;
	
	public Transform TrOriginalPos ;
	
	bool isWeaponTrigger ;
	
	public AudioSource Au_IceTrigger ;
	
	/// <summary>
	/// Without a weapon trigger the count follows _time, e.g. 15 s gives 4 units. FiveYuanJian or
	/// the isFiveYuanJian flag force 3 units and 10 s, and the clamp pins any weapon count into 3
	/// to 6.
	/// </summary>
	public void InitIceBlae(bool isWeaponTriggerFromNinja , float _time, bool isFiveYuanJian = false)
	{
		isWeaponTrigger = isWeaponTriggerFromNinja ;
		
		if(isWeaponTrigger)
		{
			//修改bug:此处有两把牧羊人的剑，一把为10秒，1把为20秒
			if(PublicHolder.Instance.GlobalData.ninjaInUse.SwordName == SwordName.FiveYuanJian)
			{
				iIceNum = 3;
				_time = 10;
			}
			else
			{
				BanWeapon weap = PublicHolder.Instance.GlobalData.ninjaInUse.Weapon ;
				iIceNum = (int)weap.count;
			}

			if(CSNinja.singleNinja.inWeaponTime && PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponID == 596)
			{
				iIceNum = 3 ;
			}
		}
		else
		{
			// 冰壁的个数
			if(_time < 12)
			{
				iIceNum = 3 ;
			}
			else if(_time < 17)
			{
				iIceNum = 4 ;
			}
			else if(_time < 20)
			{
				iIceNum = 5 ;
			}
			else
			{
				iIceNum = 6 ;
			}	
		}
		
		HaveIceTime = _time ;
		
		if(isFiveYuanJian)
		{
			iIceNum = 3;
			HaveIceTime = 10;
		}

		iIceNum = Mathf.Clamp(iIceNum , 3 , 6) ;
		
		// More units fire faster: 3 units every 0.25 s, 4 every 0.2 s, 5 every 0.15 s and 6 every
		// 0.1 s.
		switch(iIceNum)
		{
		case 4:
			FixedTimeGap = 0.2f ;
			break;
		case 5:
			FixedTimeGap = 0.15f ;
			break;
		case 6:
			FixedTimeGap = 0.1f ;
			break;
		default:
			FixedTimeGap = 0.25f ;
			break;
		}
		
		
		
		
		// In weapon time with weapon 596 no ring is spawned, but firing and the countdown still
		// start.
		if(!CSNinja.singleNinja.inWeaponTime || PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponID != 596)
		{
			AllIceUnits = new List<GameObject>() ;
			
			for(int i = 0 ; i < iIceNum ; i ++)
			{
				GameObject icePref = (GameObject)Instantiate(ObjIceUnit) ;
				
				icePref.transform.parent = TrIceHolder ;
				icePref.transform.localPosition = Vector3.zero ;
				icePref.transform.localScale = Vector3.one ;
				
				// Integer division is exact for 3 to 6 units, giving 120, 90, 72 or 60 degrees
				// between units.
				icePref.transform.localEulerAngles = new Vector3(0 , 0 , (360 / iIceNum) * i);
				
				icePref.transform.GetComponent<CSIceUnit>().TrOriginalPos = TrOriginalPos ;
				icePref.transform.GetComponent<CSIceUnit>().TrIceHolder = TrIceHolder ;
				
				AllIceUnits.Add(icePref) ;
				
			}
			iTween.ScaleTo( TrIceHolder.gameObject , iTween.Hash("scale" , Vector3.one , "time" , 0.5f , "ignoretimescale" , true)) ;
		}
		
		IceAttack();
		
		Invoke("PlayIceTriggerSound" , 0.1f) ;
	}
	
	void PlayIceTriggerSound()
	{
		if(PublicHolder.Instance.GlobalData.isSoundEffect)
		{
			PublicHolder.Instance.GlobalData.Logger(" play ice trigger sound ") ;
			Instantiate(Au_IceTrigger) ;
		}
	}
	
	void IceAttack()
	{
		CurrentTimeGap = FixedTimeGap ;
		
		isIceAttack = true;
	}
	
	void Update()
	{
		// Weapon triggers feed BingJian skill time, except for weapon 596; other triggers feed
		// Water.
		if(isWeaponTrigger)
		{
			// 若不是温泉
			if(PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponID != 596)
			{
				CSNinja.singleNinja.AddSkillTime(DictionarySkillTime.BingJian , CSNinja.adjustDeltaTime);
			}
		}
		else
		{
			CSNinja.singleNinja.AddSkillTime(DictionarySkillTime.Water , CSNinja.adjustDeltaTime);
		}
		
		// The spin uses Time.deltaTime, while firing and the duration use adjustDeltaTime, so they
		// can run at different rates.
		TrIceHolder.localEulerAngles += new Vector3(0 , 0 , zRotateSpeed * Time.deltaTime) ;
		
		if(isIceAttack)
		{
			CurrentTimeGap -= CSNinja.adjustDeltaTime ;
			// The gap is reloaded rather than carried over, so there is at most one shot per
			// frame: a 0.1 s gap with 0.016 s frames fires every 7th frame.
			if(CurrentTimeGap < 0)
			{
				IceShooter();
				CurrentTimeGap = FixedTimeGap ;
			}
			
			HaveIceTime -= CSNinja.adjustDeltaTime ;
			// Clearing isIceAttack makes the shrink tween start only once; its completion calls
			// IceDestroy.
			if(HaveIceTime <= 0)
			{
				isIceAttack = false ;
				
				iTween.ScaleTo( TrIceHolder.gameObject , iTween.Hash("scale" , Vector3.zero , "time" , 0.3f , "ignoretimescale" , true , "oncomplete" , "IceDestroy" , "oncompletetarget" , gameObject)) ;
			}
		}
		
	}
	
	/// <summary>
	/// 冰壁发射
	/// </summary>
	void IceShooter()
	{
		GameObject ObjIce = (GameObject)Instantiate(ObjIceShooter) ;
		
		// The integer Random.Range gives a vertical offset from -35 to 34.
		ObjIce.transform.position = transform.position + new Vector3(0 , Random.Range(-35 , 35) , 0);
		
		ObjIce.transform.localEulerAngles = Vector3.zero ;
		
	}
	
	void IceDestroy()
	{
		CSNinja.singleNinja.ZhenYuanExp();
		Destroy(gameObject) ;
	}
	
	
}
