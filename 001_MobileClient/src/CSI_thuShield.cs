/*
 * Runs a two-stage thunder sequence on the single CSNinja while its isThundering flag is set.
 * Update counts ThunderDown down, and when it drops below zero it teleports the ninja to the main
 * camera position plus the next stored offset. It also spawns a thuLine object spanning that jump,
 * plays the hit sound and starts a fall. Eight first-stage jumps come 0.2 s apart, then up to
 * min(iThunderNum, 7) second-stage jumps come 0.5 s apart. After that the finish step runs once:
 * it extends the auto-coin timer, clears isThundering, invokes ThunderExp and tears the shield
 * down through DestroyThunder.
 */
using UnityEngine;

public class CSI_thuShield : MonoBehaviour {
	
	public ParticleSystem parThuShield;
	public ParticleSystem parThuTrail;
	public GameObject ParExp;
	GameObject theExp ;
	public GameObject parShieldCollect;
	GameObject theCollect ;
	bool isShieldCollect ; // 粒子效果是否生成
	/// <summary>
	/// Stored XORed with the global myintSecretor; the getter XORs with the same value again, which
	/// cancels, so callers see the plain count.
	/// </summary>
	private int iThunderNum
	{
		get
		{
			return mThunderNum^PublicHolder.Instance.GlobalData.myintSecretor;
		}
		set
		{
			mThunderNum = value^PublicHolder.Instance.GlobalData.myintSecretor;
		}
	}
	private int mThunderNum ;
	/// <summary>
	/// Seconds spent thundering, stored offset by the global myfloatSecretor and restored on read;
	/// the finish step and ThunderExp subtract it from the weapon skill time.
	/// </summary>
	public float ThunderTime
	{
		get
		{
			return mThunderTime+PublicHolder.Instance.GlobalData.myfloatSecretor;
		}
		set
		{
			mThunderTime = value-PublicHolder.Instance.GlobalData.myfloatSecretor;
		}
	}
	private float mThunderTime ;

	DictionarySkillTime SkillType ;

	Vector3[] ThunderFirstStage;
	Vector3[] ThunderSecondStage;

	float FirstStageTimeGap = 0.2f , SecondStageTimeGap = 0.5f ;

	int iFirstStage, iSecondStage ;

	float ThunderDown ;

	public GameObject thuLine;

	bool isEnterThunderStage2 ;
	
	void Start()
	{
		iFirstStage = 0;
		iSecondStage = 0;
		ThunderDown = FirstStageTimeGap ;
		ThunderTime = 0 ;

		ThunderFirstStage = new Vector3[8] {
			new Vector3(256 , 125 , 0) ,
			new Vector3(-140, -234, 0) ,
			new Vector3(-100 , -160 , 0) ,
			new Vector3(460, -140 , 0) ,
			new Vector3(-126, 205 , 0) ,
			new Vector3(320 , -214 , 0) ,
			new Vector3(-161, -111 , 0) ,
			new Vector3(200, 115 , 0)
		} ;

		ThunderSecondStage = new Vector3[7] {
			new Vector3(183, -160, 0) ,
			new Vector3(188, 100 , 0) ,
			new Vector3(180, -123, 0) ,
			new Vector3(205 , 55, 0) ,
			new Vector3(180, -123 , 0) ,
			new Vector3(205, 55, 0) ,
			new Vector3(180, -123, 0)
		} ;

		isShieldCollect = false ;

		theCollect = Instantiate( parShieldCollect , transform.position , Quaternion.identity ) as GameObject ;
		theCollect.transform.parent = transform ;

		Invoke("DisableThuCollect" , 0.5f);

		isEnterThunderStage2 = false ;
	}

	/// <summary>
	/// Sets the skill key and the second-stage jump count; Start resets neither, so this may run
	/// before Start.
	/// </summary>
	public void InitThuShield(DictionarySkillTime _skillType , int _num )
	{
		SkillType = _skillType ;
		iThunderNum = _num ;
	}

	void Update()
	{
		// Ramps shield emission by 20 per second, which reaches 10 in about 0.5 s from zero, then
		// pins both shield and trail at 10 and stops ramping.
		if(!isShieldCollect)
		{
			if(parThuShield.emissionRate < 10)
			{
				parThuShield.emissionRate += CSNinja.adjustDeltaTime * 20 ;
			}
			else
			{
				parThuShield.emissionRate = 10 ;
				parThuTrail.emissionRate = 10 ;

				isShieldCollect = true ;

			}
		}

		if(CSNinja.singleNinja.isThundering)
		{
			CSNinja.singleNinja.AddSkillTime(SkillType , CSNinja.adjustDeltaTime) ;

			ThunderTime += CSNinja.adjustDeltaTime ;

			// First stage: with a 0.2 s gap, the eighth jump lands about 1.6 s after thundering
			// starts.
			if(iFirstStage < ThunderFirstStage.Length)
			{
				ThunderDown -= CSNinja.adjustDeltaTime ;
				if(ThunderDown < 0)
				{

					Vector3 TheNinjaPos = CSNinja.singleNinja.transform.position ;

					Vector3 thuerPos = Camera.main.transform.position + ThunderFirstStage[iFirstStage] ;

					CSNinja.singleNinja.transform.position = new Vector3(thuerPos.x , thuerPos.y , TheNinjaPos.z);

					// The line sits at the midpoint of the jump and is rotated to the jump
					// direction via Atan2. Its collider is the jump length plus 160 long and 50
					// high, and its LineRenderer ends are the old and new positions.
					GameObject theLine = Instantiate(thuLine , (CSNinja.singleNinja.transform.position + TheNinjaPos) /2 , Quaternion.identity) as GameObject ; ;
					theLine.transform.localEulerAngles = new Vector3(0 , 0 , Mathf.Atan2(CSNinja.singleNinja.transform.position.y - TheNinjaPos.y , CSNinja.singleNinja.transform.position.x - TheNinjaPos.x ) * Mathf.Rad2Deg);
					theLine.GetComponent<BoxCollider>().size = new Vector3( (CSNinja.singleNinja.transform.position - TheNinjaPos).magnitude + 160f , 50f , 10f) ;

					theLine.GetComponent<LineRenderer>().SetPosition(0 , TheNinjaPos);
					theLine.GetComponent<LineRenderer>().SetPosition(1 , CSNinja.singleNinja.transform.position);

					CSAudioControl.singleAudio.PlayAu_ThuHit();

					// Targets above y = -55 play the fall and set isDown; lower ones also flip the
					// ninja 180 degrees about x and set isToLineDown.
					if(CSNinja.singleNinja.transform.position.y > -55)
					{
						CSNinja.singleNinja.NinjaAnim.animation.Play("fall");
						CSNinja.singleNinja.isDown = true ;
					}
					else
					{
						CSNinja.singleNinja.NinjaAnim.animation.Play("fall");
						CSNinja.singleNinja.transform.localEulerAngles = new Vector3(180 , 0 , 0) ;
						CSNinja.singleNinja.isToLineDown = true ;
					}
					
					
					iFirstStage ++ ;
					if(iFirstStage < ThunderFirstStage.Length)
					{
						ThunderDown = FirstStageTimeGap ;
					}
					else
					{
						ThunderDown = SecondStageTimeGap ;
						iSecondStage = 0 ;
					}


				}
			}
			else if(iSecondStage < Mathf.Min(iThunderNum , ThunderSecondStage.Length))
			{
				ThunderDown -= CSNinja.adjustDeltaTime ;
				if(ThunderDown < 0)
				{
					Vector3 TheNinjaPos = CSNinja.singleNinja.transform.position ;

					Vector3 thuerPos = Camera.main.transform.position + ThunderSecondStage[iSecondStage] ;

					CSNinja.singleNinja.transform.position = new Vector3(thuerPos.x , thuerPos.y , TheNinjaPos.z);

					GameObject theLine = Instantiate(thuLine , CSNinja.singleNinja.transform.position , Quaternion.identity) as GameObject ; ;
					theLine.transform.localEulerAngles = new Vector3(0 , 0 , Mathf.Atan2(CSNinja.singleNinja.transform.position.y - TheNinjaPos.y , CSNinja.singleNinja.transform.position.x - TheNinjaPos.x ) * Mathf.Rad2Deg);
					theLine.GetComponent<BoxCollider>().size = new Vector3( (CSNinja.singleNinja.transform.position - TheNinjaPos).magnitude + 160f , 50f , 10f) ;

					theLine.GetComponent<LineRenderer>().SetPosition(0 , TheNinjaPos);
					theLine.GetComponent<LineRenderer>().SetPosition(1 , CSNinja.singleNinja.transform.position);

					CSAudioControl.singleAudio.PlayAu_ThuHit();

					if(CSNinja.singleNinja.transform.position.y > -55)
					{
						CSNinja.singleNinja.NinjaAnim.animation.Play("fall");
						CSNinja.singleNinja.isDown = true ;
					}
					else
					{
						CSNinja.singleNinja.NinjaAnim.animation.Play("fall");
						CSNinja.singleNinja.transform.localEulerAngles = new Vector3(180 , 0 , 0) ;
						CSNinja.singleNinja.isToLineDown = true ;
					}

				

					iSecondStage ++ ;
					ThunderDown = SecondStageTimeGap ;




				}

			}
			else if(!isEnterThunderStage2)
			{
				isEnterThunderStage2 = true ;

				CSNinja.singleNinja.NinjaUnattck(1.0f , false);

				// ThunderExp is due 0.5 s from now, before the 0.6 s destroy that DestroyThunder
				// schedules; Unity drops pending Invokes once the object is destroyed, so this
				// order matters.
				Invoke("ThunderExp" , 0.5f) ;

				DestroyThunder();

				// For IPHONE20 the timer becomes at least the weapon skill time minus the
				// thundering time, e.g. 10 s of skill time and a ThunderTime of 3.1 s give at
				// least 6.9 s.
				if(PublicHolder.Instance.GlobalData.ninjaInUse.SwordName == SwordName.IPHONE20)
				{
					if(CSNinja.singleNinja.isGetMagnet)
					{
						CSNinja.singleNinja.AddGetMagnetCount();
					}

					// 进行时间重置
					CSNinja.singleNinja.flHaveAutoCoinTime = Mathf.Max(CSNinja.singleNinja.flHaveAutoCoinTime, PublicHolder.Instance.GlobalData.ninjaInUse.GetWeaponSkillTime() - ThunderTime);
				}
				else
				{
					// Other swords get 1.5 s: a zero or negative timer is replaced rather than
					// added to, so leftover negative time does not shrink the bonus.
					if(CSNinja.singleNinja.flHaveAutoCoinTime <= 0)
					{
						CSNinja.singleNinja.flHaveAutoCoinTime = 1.5f ;
					}
					else
					{
						CSNinja.singleNinja.flHaveAutoCoinTime += 1.5f ;

					}
				}

				// 告知自动获取金币进行了开启
				PublicHolder.Instance.GlobalData.isAutoGetCoin = true ;

				CSNinja.singleNinja.isThundering = false ;
			}

		}


		
	}

	void DisableThuCollect()
	{
		theCollect.particleEmitter.minEmission = 0;
		theCollect.particleEmitter.maxEmission = 0;
	}

	/// <summary>
	/// Destroies the thunder.
	/// </summary>
	void DestroyThunder()
	{
		parThuTrail.emissionRate = 0 ;
		parThuShield.emissionRate = 0 ;

		InitShieldPar();
	}

	/// <summary>
	/// Inits the shield par.
	/// 雷电粒子放置然后销毁
	/// </summary>
	void InitShieldPar()
	{
		theExp = (GameObject)Instantiate(ParExp , transform.position , Quaternion.identity) ;
		theExp.transform.parent = transform ;
		
		Destroy(gameObject , 0.6f) ;
	}

	void ThunderExp()
	{
		PublicHolder.Instance.GlobalData.Logger(" thunder exp " + PublicHolder.Instance.GlobalData.ninjaInUse.SwordName.ToString() + "time is " + (PublicHolder.Instance.GlobalData.ninjaInUse.GetWeaponSkillTime() - ThunderTime).ToString())  ;
		// Only IPHONE20 with weapon index 0 widens the ninja collider to 110 and checks the
		// protect shield with the remaining skill time; every other case sets the radius to 5.
		if(PublicHolder.Instance.GlobalData.ninjaInUse.SwordName == SwordName.IPHONE20
		   && PublicHolder.Instance.GlobalData.iWeaponIndex == 0)
		{
			CSNinja.singleNinja.NinjaColider.radius = 110 ;
			CSNinja.singleNinja.CheckProtectShieldLv(DictionarySkillTime.Iphone20 , PublicHolder.Instance.GlobalData.ninjaInUse.GetWeaponSkillTime() - ThunderTime);
		}
		else
		{
			CSNinja.singleNinja.NinjaColider.radius = 5 ;
		}


		CSNinja.singleNinja.ClearScreen(false, false);
		CSNinja.singleNinja.NinjaUnattck(1.0f , false);


	}

	/// <summary>
	/// Clears the flag even when the shield is destroyed before the sequence ends.
	/// </summary>
	void OnDestroy()
	{
		CSNinja.singleNinja.isThundering = false ;
	}
}
