/*
 * Controls a pooled bat or crow enemy with two behaviours chosen by BatTag. Tag 2 weaves along a
 * sine wave. Tag 1 pins itself at Xstop ahead of the camera, waits flStopTime, then dashes left.
 * ResetData builds the visual child from the scene index and adds the enemy to AllSmallEnemys.
 * Update runs in the Gaming and GameOver states. RemoveFromList either destroys the object or
 * deactivates it and queues it in CSEnemyInit.qBat. A reused bat is restarted through InitialData,
 * which clears the fields and schedules ResetData.
 */
using UnityEngine;

public class CSEnemy_bat : MonoBehaviour {
	
	Transform myTrans;
	public int BatTag; //0 的是自动判断种类，1 悬停 2 冲天
	
	public float Height;
	public int Curve;
	public int Xstop;
	public float CurveTime = 1f;
	public float SpeedFactor = 1f;
	public float flStopTime;
	
	public bool isRushing;
	public bool isMoving;
	
	float angle;
	
	public int BatKind; //0是小蝙蝠 1是大蝙蝠
	/// <summary>
	/// These are indexed by BatKind: 0 and 2 use their own slot, and any other kind uses index 1.
	/// </summary>
	public GameObject[] ObjBat;
	GameObject theBat;
	public Transform TrParent;
	
	public GameObject dieEffect;
	
	public bool isOnFire;
	
	public int upY;
	public int downY;
	
	public Transform TrFollowTarget;
	public float disgap;

	bool isReset;
	
	/// <summary>
	/// Resets the fields to their unset values so that ResetData rolls BatTag, Height and Curve
	/// again, and destroys the old visual child before ResetData makes a new one.
	/// </summary>
	public void InitialData(){
		
		collider.enabled = true;
		
		angle = 0;
		BatTag = 0;
		Height = 0;
		Curve = 0;
		CurveTime = 1;
		SpeedFactor = 1;
		flStopTime = 1;
		BatKind = 0; //0是小蝙蝠 1是大蝙蝠
		isMoving = false;
		isOnFire = false;
		
		isReset = false;
		if(theBat != null){
			Destroy(theBat);
		}
		Invoke("ResetData",0.005f);
		
	}
	
	/// <summary>
	/// A new bat is set up here once; a pooled bat comes back through InitialData.
	/// </summary>
	void Start () {
		myTrans = transform;
		ResetData();
	}
	
	

	bool isAdjusted;
	bool hasPlayedSound;
	public void ResetData(){
		isMoving = false;
		hasPlayedSound = false;
		angle = 0;
		if(BatTag == 0){
			// An unset tag becomes 1 or 2 at random.
			BatTag = Random.Range(1,3);
		}
		
		myTrans.localEulerAngles = Vector3.zero;
		myTrans.localScale = Vector3.one;
		
		// Scenes 1 and 3 force kind 1, and scenes 2 and 6 force kind 2; every other scene keeps
		// the current BatKind.
		switch(CSNinja.singleNinja.GetSceneIndex())
		{
		case 1:
		case 3:
			BatKind = 1;
			break;
		case 2:
		case 6:
		
			BatKind = 2;
			break;
		}
		switch(BatKind){
			case 0:
			{
				theBat = Instantiate(ObjBat[0],transform.position,Quaternion.identity) as GameObject;
			}	break;
			case 2:
			{
				theBat = Instantiate(ObjBat[2],transform.position,Quaternion.identity) as GameObject;
			}break;
			default:
			{
				theBat = Instantiate(ObjBat[1],transform.position,Quaternion.identity) as GameObject;
			}break;
		}
		
		theBat.transform.parent = transform;
		theBat.transform.localPosition = Vector3.zero;
		
		// Both behaviours draw an unset Height from downY up to but excluding upY. The weaver also
		// picks a wave amplitude from 10 to 59, while the hoverer picks its stop offset and clears
		// isRushing.
		if(BatTag == 2){
			if(Height == 0)
				Height = Random.Range(downY,upY);
			if(Curve == 0)
				Curve = Random.Range(10,60);
		}else{
			if(Height == 0)
				Height = Random.Range(downY,upY);
			
			if(PublicHolder.Instance.GlobalData.isIphone5)
			{
				Xstop = 180;
			}
			else
			{
				Xstop = 150;
			}
			isRushing = false;
		}
		
		// During a background change, kind 2 is turned 180° about Y.
		if(CSNinja.isChangingBG){
			if(BatKind == 2){
				myTrans.localEulerAngles = new Vector3(0,180,0);
			}
		}else{
			myTrans.localEulerAngles = Vector3.zero;
		}
		if(TrFollowTarget != null && !TrFollowTarget.name.Contains("TrLastTarget"))
			myTrans.position = new Vector3(TrFollowTarget.transform.position.x + disgap, Height, 0);
		else
			myTrans.position = new Vector3(myTrans.position.x, Height, 0);
		
		theBat.GetComponent<PackedSprite>().DoAnim(0);
		
		// Each ResetData adds one list entry, and RemoveFromList takes it out before the object is
		// pooled.
		PublicHolder.Instance.GlobalData.AllSmallEnemys.Add(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if(PublicHolder.Instance.GlobalData == null)
			return;
			
		if((PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming || PublicHolder.Instance.GlobalData.theGameState == GameState.GameOver))
		{
		
			// Until it comes within 240 units of the camera, the bat only drifts with the world.
			if(myTrans.position.x>Camera.mainCamera.transform.position.x +240){
				myTrans.position += Vector3.right*CSNinja.adjustDeltaTime*(100f - PublicHolder.Instance.GlobalData.flBaseMoveRate*PublicHolder.Instance.GlobalData.flmoveRate);
			}else{
				// flStopTime is chosen once per run: 0 during a background change, boost or rush,
				// so the bat dashes at once, and 1 s otherwise.
				if(!isReset){
					isReset = true;
					if(CSNinja.isChangingBG || CSNinja.singleNinja.isOnBoosting || CSNinja.isOpenRush)
						flStopTime = 0;
					else
						flStopTime = 1;
				}
				if(BatTag == 2){
					if(!hasPlayedSound){
						hasPlayedSound = true;
						if(BatKind == 0)
							CSAudioControl.singleAudio.PlayBatAppear();
						else
							CSAudioControl.singleAudio.PlayCrowAppear();
					}
					// With CurveTime 1 the angle advances π rad/s, so one full wave takes 2 s.
					angle += CSNinja.adjustDeltaTime*3.1415926f*CurveTime;
					
					if(!CSNinja.isChangingBG)
						myTrans.position += new Vector3((50f - PublicHolder.Instance.GlobalData.flBaseMoveRate*PublicHolder.Instance.GlobalData.flmoveRate*SpeedFactor)*CSNinja.adjustDeltaTime,0,0);
					else
						myTrans.position += new Vector3((50f - PublicHolder.Instance.GlobalData.flBaseMoveRate*1.2f*SpeedFactor)*CSNinja.adjustDeltaTime,0,0);
					// Height sits in the middle of the wave, so the bat moves between Height -
					// Curve and Height + Curve.
					myTrans.position = new Vector3(myTrans.position.x,Height + (Mathf.Sin(angle))*Curve,myTrans.position.z);
					// The tilt is ±40° where sin is 0 and 0° at the peaks; cos < 0 means the bat
					// is descending, which gives a positive tilt.
					if(Mathf.Cos(angle)<0)
						myTrans.localEulerAngles = new Vector3(myTrans.localEulerAngles.x,myTrans.localEulerAngles.y,(1-Mathf.Abs(Mathf.Sin(angle)))*40);
					else
						myTrans.localEulerAngles = new Vector3(myTrans.localEulerAngles.x,myTrans.localEulerAngles.y,(1-Mathf.Abs(Mathf.Sin(angle)))*(-40));
						
				}else{
					if(!isMoving){
						Vector3 CameraPos = Camera.mainCamera.transform.position;
						// While flStopTime runs down, the bat is held at the stop point. Below 0.3
						// s it plays animation 1 once. At 0 or below it plays animation 2, moves
						// to the camera's parent, stretches to 1.2 on X and starts the dash.
						if(myTrans.position.x<=CameraPos.x+Xstop){
							myTrans.position = new Vector3(CameraPos.x+Xstop,myTrans.position.y,myTrans.position.z);
							flStopTime -= CSNinja.adjustDeltaTime;
							if(flStopTime > 0f)
							{
								if(flStopTime < 0.3f && !isRushing)
								{
									if(theBat != null)
										theBat.GetComponent<PackedSprite>().DoAnim(1);
									isRushing = true;
								}
							}
							else
							{
								if(theBat != null)
									theBat.GetComponent<PackedSprite>().DoAnim(2);
								isAdjusted = false;
								myTrans.parent = Camera.mainCamera.transform.parent;
								isMoving = true;
								myTrans.localScale = new Vector3(1.2f,1f,1f);
								if(BatKind == 0)
									CSAudioControl.singleAudio.PlayBatRush();
								else
									CSAudioControl.singleAudio.PlayCrowRush();
							}
						}else{
							myTrans.position += Vector3.right*CSNinja.adjustDeltaTime*(100f - PublicHolder.Instance.GlobalData.flBaseMoveRate*PublicHolder.Instance.GlobalData.flmoveRate);
							
							// The appear sound plays once, when the bat comes within 10 units of
							// the stop point.
							if(!hasPlayedSound)
							if(	myTrans.position.x <= CameraPos.x + Xstop + 10.0f)
							{
								hasPlayedSound = true;
							if(BatKind == 0)
								CSAudioControl.singleAudio.PlayBatAppear();
							else
								CSAudioControl.singleAudio.PlayCrowAppear();
							}
						}
					}else if(!isAdjusted){
						isAdjusted = true;
						
						// On the first dash frame flStopTime is at most 0, so the overshoot time
						// is added back. For example, delta 0.02 and flStopTime -0.015 give 0.035
						// s of travel.
						myTrans.position += new Vector3(((CSNinja.adjustDeltaTime - flStopTime))*(-300f - PublicHolder.Instance.GlobalData.flBaseMoveRate*PublicHolder.Instance.GlobalData.flmoveRate),0,0);
					}else if(!CSNinja.isChangingBG)
						myTrans.position += new Vector3(CSNinja.adjustDeltaTime*(-300f - PublicHolder.Instance.GlobalData.flBaseMoveRate*PublicHolder.Instance.GlobalData.flmoveRate),0,0);
						else
							myTrans.position += new Vector3(CSNinja.adjustDeltaTime*(-300f - PublicHolder.Instance.GlobalData.flBaseMoveRate*2f),0,0);

				}
			}
			if(myTrans.position.x < Camera.mainCamera.transform.position.x -260)
				RemoveFromList();
		}
		
		// Returning to the main menu recycles every bat still in play.
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.MainMenu)
			RemoveFromList();
	}
	
	public void SetOnFire(){
		isOnFire = true;
	}
	
	void AttackBySnake(){
		GameObject tempObj = EffectManager.Instance.ReplaceEffect("Yaoji",dieEffect.transform).gameObject;
		if(tempObj != null)
			dieEffect = tempObj;
	}
	
	void DestroySelf(){
		// The daily kill mission counts only kills made outside background changes and rush.
		AddAmountToDailyAmount();
		Instantiate(dieEffect,myTrans.position,Quaternion.identity);
		GameObject tempObj = EffectManager.Instance.ReplaceBack("Yaoji");
		if(tempObj != null)
			dieEffect = tempObj;
		CSAudioControl.singleAudio.PlayEnemyDead();
		CSNinja.singleNinja.AddEnemyAmount(EnemyType.Bat);
		RemoveFromList();
	}
	
	void RemoveFromList()
	{
		if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(this.gameObject))
			PublicHolder.Instance.GlobalData.AllSmallEnemys.Remove(this.gameObject);
		// When more than 5 bats are already queued, the bat is destroyed. Otherwise its visual
		// child is destroyed, and the bat is deactivated, hidden and queued for reuse.
		if(CSEnemyInit.qBat.Count > 5)
		{
			Destroy(gameObject);
		}
		else
		{
			if(theBat != null)
			{
				Destroy(theBat);
			}
			gameObject.SetActive(false);
			PublicHolder.Instance.GlobalData.HideEnemy(gameObject);
			CSEnemyInit.qBat.Enqueue(this.gameObject);
		}
	}
	void OnDestroy()
	{
		if(PublicHolder.Instance.GlobalData && PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(this.gameObject))
			PublicHolder.Instance.GlobalData.AllSmallEnemys.Remove(this.gameObject);
	}
	
	void AddAmountToDailyAmount()
	{
		if(!CSNinja.isChangingBG && !CSNinja.isOpenRush)
			PublicHolder.Instance.GlobalData.CurrentDailyMission.AddCurAmount(DMType.KillBatCount,1);	
	
	}
}
