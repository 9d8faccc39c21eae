/*
 * Runs a timed ring of wheels around the ninja. On Start it reads the duration and wheel count
 * from the ninja's weapon, spaces the wheels evenly and starts the skill gauge's drain for the
 * same time. Each frame, active wheels pull nearby coins toward themselves, and touching an enemy
 * creates or refreshes one CSTianLunLinker that chains through enemies. When time runs out, the
 * ring shrinks, clears the screen and destroys itself, unless weapon 591 grants one extra
 * 10-second phase with a single wheel.
 */
using UnityEngine;

public class CSTianLun : MonoBehaviour {
	
	/// <summary>
	/// Wheel count, taken from the weapon's count and clamped to 3–8; it also sets the linker's hit
	/// count.
	/// </summary>
	public int iMaxTLNum;
	private float mHaveTLTime;
	public Transform TrNinja;
	public Transform[] TrTLParent;
	public Transform[] TrTLChild;
	private bool isDestroy = false;

    public GameObject ObjTianLunLinker;
	GameObject theTianLunLinker;
	
	public AudioSource Au_BuddaTrigger;
	private bool isAddEffect = false;

	/// <summary>
	/// The backing field stores the value minus myfloatSecretor and the getter adds it back, so the
	/// field never holds the plain time.
	/// </summary>
	public float HaveTLTime {
		get { return mHaveTLTime + PublicHolder.Instance.GlobalData.myfloatSecretor; }
		set { mHaveTLTime = value - PublicHolder.Instance.GlobalData.myfloatSecretor; }
	}
	
	// Use this for initialization
	void Start () {
		HaveTLTime = PublicHolder.Instance.GlobalData.ninjaInUse.GetWeaponSkillTime();
		iMaxTLNum = (int)PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.count;
		// A count of 2 becomes 3, and 12 becomes 8.
		iMaxTLNum = Mathf.Clamp(iMaxTLNum, 3, 8);
		InitiateTianLun();

        CSNinja.singleNinja.csSkillUp.StartEmptySoulBlock(true, HaveTLTime);
		Invoke("PlayTianLunTriggerSound", 0.1f);

	}

	void PlayTianLunTriggerSound() {
		if (PublicHolder.Instance.GlobalData.isSoundEffect) {
			Instantiate(Au_BuddaTrigger);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!CSNinja.singleNinja.isDying) { //法轮吸收金币
			
			for (int i=0; i<PublicHolder.Instance.GlobalData.AllCoins.Count; i++) {
				for (int j=0; j<iMaxTLNum; j++) {
					if (TrTLChild[j].gameObject.active) {
						if (PublicHolder.Instance.GlobalData.AllCoins[i] != null) {
							// A coin within 60 units of an active wheel is set to fly to that
							// wheel, reparented to the camera's parent and removed from AllCoins.
							if ((TrTLChild[j].position - PublicHolder.Instance.GlobalData.AllCoins[i].transform.position).magnitude < 60) {
								PublicHolder.Instance.GlobalData.AllCoins[i].transform.GetComponent<CSCoin>().TargetNinja = TrTLChild[j]; 
								PublicHolder.Instance.GlobalData.AllCoins[i].transform.GetComponent<CSCoin>().isToNinja = true;
								PublicHolder.Instance.GlobalData.AllCoins[i].transform.parent = Camera.mainCamera.transform.parent;
								PublicHolder.Instance.GlobalData.AllCoins.RemoveAt(i);
								break;
							}
						}
					}
					
				}
				
			}		
			
			
			for (int i=0; i<PublicHolder.Instance.GlobalData.AllSmallEnemys.Count; i++) {
				for (int j=0; j<iMaxTLNum; j++) {
					if (TrTLChild[j].gameObject.active) {
						if (PublicHolder.Instance.GlobalData.AllSmallEnemys[i] != null) {
							// Small enemies trigger a link within 20 units; full enemies below
							// trigger within 50 units in the x–y plane, unless the ninja is
							// parented under that enemy.
							if ((TrTLChild[j].position - PublicHolder.Instance.GlobalData.AllSmallEnemys[i].transform.position).magnitude  < 20) {
								if (PublicHolder.Instance.GlobalData.AllSmallEnemys[i].activeSelf) {
									LinkTianLunEnemy();
								}
								break;
							}
						}
					}
					
				}
				
			}	
			
			
			//法轮给敌人传
			for (int i=0; i<PublicHolder.Instance.GlobalData.AllEnemys.Count; i++) {
				for (int j=0; j<iMaxTLNum; j++) {
					if (TrTLChild[j].gameObject.active) {

						if (PublicHolder.Instance.GlobalData.AllEnemys[i] != null) {
							Vector3 vEnemyPos = TrTLChild[j].position;
							if ((new Vector3(vEnemyPos.x, TrTLChild[j].position.y, 0) - new Vector3(PublicHolder.Instance.GlobalData.AllEnemys[i].transform.position.x, PublicHolder.Instance.GlobalData.AllEnemys[i].transform.position.y, 0)).magnitude < 50
							    && !TrNinja.IsChildOf(PublicHolder.Instance.GlobalData.AllEnemys[i].transform)) {
								if (PublicHolder.Instance.GlobalData.AllEnemys[i].activeSelf) {
									LinkTianLunEnemy();
								}
								break;
							}
						}
					}
				}
				
			}
		}
		
		// The timer counts down every frame, even while the ninja is dying.
		HaveTLTime -= CSNinja.adjustDeltaTime;

		if (!isAddEffect) {
			// Until the extra phase starts, each frame's time is credited to the FanZunJian skill
			// time.
			CSNinja.singleNinja.AddSkillTime(DictionarySkillTime.FanZunJian, CSNinja.adjustDeltaTime); 
		}

		// isDestroy makes sure the shrink tween starts only once.
		if (HaveTLTime <= 0 && !isDestroy) {
			if (PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponID == 591 && !isAddEffect) {
				starEffect();
			}
			else {
				isDestroy = true;
				iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "oncomplete", "DestroySelf", "oncompletetarget", gameObject));
			}

		}
	}

	/// <summary>
	/// The extra phase restarts a 10-second timer and keeps only the first wheel; isAddEffect stops
	/// it from repeating and ends the skill-time credit.
	/// </summary>
	void starEffect() {
		HaveTLTime = 10f;
		isAddEffect = true; 
		for (int i=1; i<iMaxTLNum; i++) {
			TrTLParent[i].gameObject.SetActiveRecursively(false);
		}
		TrTLParent[0].gameObject.SetActiveRecursively(true);
	}

	/// <summary>
	/// While a linker exists, later contacts reset its hit count instead of creating another. Hits
	/// per wheel count: 3 wheels give 3, 4 give 4, and 5 or more give 5.
	/// </summary>
	public void LinkTianLunEnemy() {
		print(" link Tianlun enemy" + Time.realtimeSinceStartup);
		if (theTianLunLinker == null) {
				theTianLunLinker = (GameObject)Instantiate(ObjTianLunLinker);
		}
		int iLinkTime = 3;
		switch (iMaxTLNum) {
			case 3:
				iLinkTime = 3;
				break;
			case 4:
				iLinkTime = 4;
				break;
			case 5:
				iLinkTime = 5;
				break;
			default:
				iLinkTime = 5;
				break;

		}
		theTianLunLinker.GetComponent<CSTianLunLinker>().iMaxHitCount = iLinkTime;

	}

	void DestroySelf() {
		// The screen is cleared only while the ninja transform is still set.
		if (TrNinja != null) {
			CSNinja.singleNinja.ClearScreen(false, false);
		}
		Destroy(gameObject);
	}
	
	void InitiateTianLun() {
		isDestroy = false;
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 1, "easetype", iTween.EaseType.spring));
		for (int i=0; i<iMaxTLNum; i++) {
			TrTLParent[i].gameObject.SetActiveRecursively(true);
			// Uses integer degrees: 8 wheels sit at 0, 45, …, 315, and 7 wheels step by 51.
			TrTLParent[i].localEulerAngles = new Vector3(0, 0, 360/iMaxTLNum*i);
		}
		for (int i=iMaxTLNum; i<TrTLParent.Length; i++) {
			TrTLParent[i].gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// The linker is removed together with the ring.
	/// </summary>
	void OnDestroy() {
		if (theTianLunLinker != null) {
			Destroy(theTianLunLinker);
		}
	}
}
