/*
 * Moves a companion dragon alongside the player character (CSNinja.singleNinja) and fires its
 * timed and passive skills. StartFollowing sets the dragon's rotation, sound and texture, places
 * it at the ninja's position minus startPoint and starts the entry. Move then slides it in, holds
 * it behind the ninja, and after EndFollowing slides it back out until disableFollow hides it and
 * destroys the effects it spawned. Update runs only while isMove is set and first runs passive
 * skill checks gated on iDragonIndex and the shared GlobalData.isDragonSkill flag. Enter sets that
 * flag; disableFollow and CheckCheyennePhoenixSkill clear it.
 */
using System.Collections.Generic;
using UnityEngine;
using SmoothMoves;


/// <summary>
/// Only For CSNinja!!!
/// </summary>
public class FollowDragon : MonoBehaviour {
	
	/// <summary>
	/// Plays "fly" when the dragon is set up if nothing is playing, and "lvlup" whenever a skill
	/// fires.
	/// </summary>
	public BoneAnimation DragonAnim;
	
	bool isFollow;
	
	/// <summary>
	/// Horizontal gap kept between the ninja and the dragon while following; the entry ends once
	/// the gap shrinks to this value, and exit offsets start from it.
	/// </summary>
	public float followDistanceX;
	
	public float followDistanceY;
	
	/// <summary>
	/// Subtracted from the ninja's position to place the dragon at start; its x is also the
	/// distance the entry covers and the gap at which the exit finishes.
	/// </summary>
	public Vector3 startPoint;
	
	bool isEnter;
	
	bool isExit;
	
	bool isMove;
	
	Texture2D thePic;
	
	Object picDragon;
	
	/// <summary>
	/// Frame counts for the entry and exit slides; myEnterStep counts down from enterStep during
	/// entry and up from 1 during exit.
	/// </summary>
	public int enterStep;
	public int exitStep;
	int myEnterStep;	
	
	
	//技能Obj
	public GameObject ObjLavaDragonEffect;
	public GameObject ObjSkyDragonEffect;
	public GameObject ObjThunderDragonEffect;
	public GameObject protectShield_gold;
	GameObject ObjEffect;
	
	
	// Use this for initialization
	void Start () {
		myEnterStep = enterStep;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isMove)
			return;
		CheckSkyDragonSkill();
		CheckPhoenixFireSkill();
		CheckThunderDragonSkill();
		Move();
	}
	
	/// <summary>
	/// currentTime counts adjusted seconds since the last skill; CreateEffect runs once it reaches
	/// nextTime and resets it.
	/// </summary>
	float currentTime;
	float nextTime;
	GameObject FireBuff;
	GameObject theProShield;
	
	void Move(){		
		Vector3 ninjaPos = CSNinja.singleNinja.transform.position;
		
		if(isEnter){
			// The offset behind the ninja shrinks by startPoint.x/enterStep each frame, e.g.
			// startPoint.x 100 and enterStep 20 give offsets 100, 95, 90 and so on.
			transform.position = new Vector3(ninjaPos.x - myEnterStep*(startPoint.x/enterStep), transform.position.y,0);
			myEnterStep--;
			// Reaching the follow gap schedules the first skill and switches to follow mode; the
			// blocks below are separate ifs, so the follow block also runs in this same frame.
			if(ninjaPos.x - transform.position.x <= followDistanceX){
				StartSkill();
				isEnter = false;
				isFollow = true;
			}
		}
		
		if(isExit){
			// The offset grows by startPoint.x/exitStep each frame on top of followDistanceX, e.g.
			// 100, 10 and 30 give 40, 50 and so on until it reaches 100 and the dragon is
			// disabled.
			transform.position = new Vector3(ninjaPos.x - myEnterStep*(startPoint.x/exitStep) - followDistanceX, transform.position.y,0);		
			myEnterStep++;			
			if(ninjaPos.x - transform.position.x >= startPoint.x){
				disableFollow();				
			}
		}		
		
		if(isFollow){
			float distX = ninjaPos.x - transform.position.x - followDistanceX;			
			// Beyond 5 units of lag the dragon catches up gradually: e.g. a gap of 50 moves it 5
			// right and 1.25 down. With flmoveFactor 2 it moves at least 4 but never past the
			// ninja; otherwise it never falls more than twice the follow gap behind.
			if(distX > 5)
			{
				float nextPosX = 0;
				if(CSNinja.singleNinja.flmoveFactor == 2)
					nextPosX = Mathf.Min(transform.position.x + Mathf.Max(distX/10,4),ninjaPos.x);
				else
					nextPosX = Mathf.Max(transform.position.x + (distX/10),ninjaPos.x - 2*followDistanceX);
				transform.position = new Vector3(nextPosX, transform.position.y - distX/40,0);
			}
			else{
				transform.position = new Vector3(ninjaPos.x - followDistanceX, transform.position.y,0);
			}
			// Skills fire only in follow mode, so none are cast during entry or exit.
			if(currentTime >= nextTime){
				CreateEffect();
			}
			currentTime+=CSNinja.adjustDeltaTime;
		}
		
		// Eases the height toward followDistanceY above the ninja by a twentieth of the error each
		// frame and stops within 0.01.
		float distY = transform.position.y - ninjaPos.y;
		if(Mathf.Abs(distY - followDistanceY) > 0.01)
			transform.position = new Vector3(transform.position.x, transform.position.y + (followDistanceY-distY)/20 ,0);
		
	}
	
	void  Enter (){
		isMove = true;
		isEnter = true;
		isFollow = false;
		isExit = false;
		myEnterStep = enterStep;
		
		// Raises the shared flag that gates the passive skill checks.
		PublicHolder.Instance.GlobalData.isDragonSkill = true;
	}
	
	void  Exit() {	
		isMove = true;
		isEnter = false;
		isFollow = false;
		isExit = true;
		// The exit counter starts at 1 whatever the entry left it at.
		myEnterStep = 1;
	}
	
	void StartSkill(){
		currentTime = 0;
		nextTime= Random.Range(1f,5f);
	}
	
	void CreateEffect(){
		// The dragon index is shifted by one before the cast, while PutTextureOnDragon uses the
		// unshifted index.
		DragonName myName = (DragonName)(CSNinja.singleNinja.iDragonIndex+1);
		
		switch(myName){
			case DragonName.BlackDragon:	//黑龙	
				ObjEffect = (GameObject)Instantiate(ObjLavaDragonEffect);
			
				LavaDragonShield csLavaDragonShield = ObjEffect.GetComponent<LavaDragonShield>();
				csLavaDragonShield.Target = CSNinja.singleNinja.transform;
				
				// Each skill sets its own cooldown in seconds before the next cast.
				nextTime= Random.Range(20f,30f);
				
				DragonAnim.animation.Play("lvlup");
			break;
			
			case DragonName.GreenDragon:	//金龙
				if(CheckEnemyNum()){
					ObjEffect = (GameObject)Instantiate(ObjThunderDragonEffect);	
					ObjEffect.GetComponent<ThunderDragonEffect>().InitData(transform);
					nextTime= Random.Range(20f,30f);
					DragonAnim.animation.Play("lvlup");
				}else
					nextTime = 0;
			break;
		
			case DragonName.CuteDragon:	//萌龙
				ObjEffect = (GameObject)Instantiate(ObjSkyDragonEffect);
				nextTime= Random.Range(13f,23f);	
				SkyDragonEffect csSkyDragonEffect = ObjEffect.GetComponent<SkyDragonEffect>();
				csSkyDragonEffect.SetSendBlade(transform);
				DragonAnim.animation.Play("lvlup");
			break;
			
			// No skill is cast here; currentTime still resets, so the check recurs after the same
			// interval.
			case DragonName.Phenix:	//凤凰
			
			break;
			
		}
		currentTime = 0;
	}
	
	public void StartFollowing(){
		// A dead ninja skips the entry and fully tears the dragon down.
		if(CSNinja.singleNinja.isNinjaDead()){
			disableFollow();
			return;
		}
		AdjustDragon();
		// Reparenting to the camera's parent places the dragon in the same space as the ninja
		// before its position is copied.
		transform.parent = Camera.main.transform.parent;
		transform.position = CSNinja.singleNinja.transform.position - startPoint;	
		transform.localScale = Vector3.one * 0.13f;
		gameObject.SetActive(true);
		Enter();
	}
	
	public void EndFollowing(){
		Exit();
	}
	
	public void disableFollow(){
		isExit = false;
		isMove = false;
		isEnter = false;
		isFollow = false;
		gameObject.SetActive(false);
		
		// ObjEffect holds only the most recent skill effect, so only that one is destroyed here.
		if(ObjEffect!=null)
		 Destroy(ObjEffect);
		
		PublicHolder.Instance.GlobalData.isDragonSkill = false;	
		
		if(FireBuff!=null)
			Destroy (FireBuff);
		
		if(theProShield!=null)
			Destroy (theProShield); 
	}
	
	/// <summary>
	/// 替換頭像
	/// </summary>
	/// <param name="_idx">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void PutTextureOnDragon(int _idx)
	{       
		// The previous texture copy is destroyed before a new one is made, so repeated calls keep
		// a single copy.
		if(thePic != null) Destroy(thePic);
		if(picDragon != null) Resources.UnloadAsset(picDragon);
		
		// An index of 2, for example, loads the resource "dragon2_up".
		string strTemp = "dragon"  + _idx.ToString() + "_up";
		picDragon = Resources.Load(strTemp,typeof(Texture2D));
		thePic = (Texture2D)Instantiate (picDragon);
		transform.renderer.material.mainTexture = thePic;
		// The material uses the instantiated copy, so the loaded asset is unloaded right after
		// copying.
		Resources.UnloadAsset(picDragon);
	}
	
	private void AdjustDragon()
	{
		// The object stays inactive while its rotation and sound are set, then is reactivated
		// before the animation starts.
		gameObject.SetActive(false);
		
		DragonName myName = (DragonName)(CSNinja.singleNinja.iDragonIndex+1);
		
		switch(myName){
			case DragonName.BlackDragon:	//黑龙	
				transform.localEulerAngles = new Vector3(0,180,10);
				CSAudioControl.singleAudio.PlayAu_BlackDragonSound();
				break;
			
			case DragonName.GreenDragon:	//金龙
				transform.localEulerAngles = new Vector3(0,180,0);
				CSAudioControl.singleAudio.PlayAu_GreenDragonSound();
				break;
		
			case DragonName.CuteDragon:	//萌龙
				transform.localEulerAngles = new Vector3(0,180,350);
				CSAudioControl.singleAudio.PlayAu_CuteDragonSound();
				break;
			
			case DragonName.Phenix:	//凤凰
				transform.localEulerAngles = new Vector3(0,0,350);
				CSAudioControl.singleAudio.PlayAu_PhenixSound();
				break;
			
			case DragonName.Satan:
				transform.localEulerAngles = new Vector3(0,180,0);
				break;
			
			// Any other dragon uses a slightly tilted pose and the first dragon's sound.
			default:
				transform.localEulerAngles = new Vector3(0,180,-10);
				CSAudioControl.singleAudio.PlayAu_BlackDragonSound();
				break;
		}
		
		gameObject.SetActive(true);
		// A running animation is left alone rather than restarted.
		if(!DragonAnim.animation.isPlaying){
			DragonAnim.animation.Play("fly");
		}
		PutTextureOnDragon(CSNinja.singleNinja.iDragonIndex);
		
	}
	
	void CheckSkyDragonSkill(){
		
		// Skipped while isAutoGetCoin is set.
		if(PublicHolder.Instance.GlobalData.isDragonSkill && CSNinja.singleNinja.iDragonIndex+1 == 3 && !PublicHolder.Instance.GlobalData.isAutoGetCoin){
			AbsortCoin();
		}
	}
	
	void CheckPhoenixFireSkill(){
		// A new fire buff is spawned only when none exists, so at most one is alive at a time.
		if(PublicHolder.Instance.GlobalData.isDragonSkill && CSNinja.singleNinja.iDragonIndex+1 == 4 && FireBuff == null){
			CheckFire();
		}
	}
	
	/// <summary>
	/// Returns true only when it applies, then ends the dragon and clears the screen; setting
	/// isUnUsingDragon makes later calls return false.
	/// </summary>
	public bool CheckCheyennePhoenixSkill(){
		if(PublicHolder.Instance.GlobalData.isDragonSkill && !CSNinja.singleNinja.isUnUsingDragon && CSNinja.singleNinja.iDragonIndex+1 == 4){
			if(CSNinja.singleNinja.pvpBlood != null){
				CSNinja.singleNinja.pvpBlood.HandleBlood(10);
			}
			
		  DragonAnim.animation.Play("lvlup");	
			Exit();
			ClearScreen();
			
			PublicHolder.Instance.GlobalData.isDragonSkill = false;
			CSNinja.singleNinja.isUnUsingDragon = true;
			
			return true;
		}
		return false;
	}
	
	void CheckThunderDragonSkill(){
		// Only while following and with no shield already alive.
		if(PublicHolder.Instance.GlobalData.isDragonSkill && CSNinja.singleNinja.iDragonIndex+1 == 2 && theProShield == null && isFollow){
			CheckProtectShield();
		}	
	}
	
	void AbsortCoin(){
		//AllCoins
		for(int i=0;i<PublicHolder.Instance.GlobalData.AllCoins.Count;i++){
			// Redirects the first coin within 200 units toward the dragon and removes it from
			// AllCoins; the break limits this to one coin per frame.
			if((transform.position - PublicHolder.Instance.GlobalData.AllCoins[i].transform.position).magnitude < 200){
				PublicHolder.Instance.GlobalData.AllCoins[i].transform.GetComponent<CSCoin>().TargetNinja = transform;
				PublicHolder.Instance.GlobalData.AllCoins[i].transform.GetComponent<CSCoin>().isToNinja = true;
				PublicHolder.Instance.GlobalData.AllCoins[i].transform.parent = Camera.main.transform.parent;
				
				PublicHolder.Instance.GlobalData.AllCoins.RemoveAt(i);
				break;
			}
		}
	}
	
	void ClearScreen(){
		// Spawns both clear-screen effects at the dragon's position, then attaches the first to
		// the camera at local depth 200 and gives it the ninja's transform.
		CSNinja.singleNinja.NinjaUnattck(0.5f,false);
		CSAudioControl.singleAudio.PlayAu_ClearScreen();
		//ObjClearScreen_Fire,ObjClearFire
		GameObject theClearFire = (GameObject)Instantiate(CSNinja.singleNinja.ObjClearScreen_Fire,transform.position,Quaternion.identity);
		theClearFire.transform.localEulerAngles = Vector3.zero;
		Instantiate(CSNinja.singleNinja.ObjClearFire,transform.position,Quaternion.identity);
		
		theClearFire.transform.parent = Camera.main.transform;
		theClearFire.transform.localPosition = new Vector3(theClearFire.transform.localPosition.x,theClearFire.transform.localPosition.y,200);
		theClearFire.transform.GetComponent<CSClearScreen>().TrNinja = CSNinja.singleNinja.transform;
	}

	
	public void CheckFire(){

		// One fire charge lasting 8 seconds, with the buff tracking the dragon instead of the
		// ninja.
		int _fireCount = 1;
		float _skillTime = 8;
		if(FireBuff != null)
		{
			Destroy(FireBuff);
		}
		
		CSAudioControl.singleAudio.PlayAu_FireGet();
		
		FireBuff = Instantiate(CSNinja.singleNinja.PreFireBuff,transform.position,Quaternion.identity) as GameObject;
		CSSkillFireBuff csSkillSpeedUp = FireBuff.GetComponent<CSSkillFireBuff>();
		FireBuff.GetComponent<CSFollowPos>().Target = transform;
		
		csSkillSpeedUp.InitFireCount = _fireCount;
		csSkillSpeedUp.SkillTime     = _skillTime;
		csSkillSpeedUp.TrNinja       = transform;
		
		//直接連發
		csSkillSpeedUp.isDragonFire = true;
		csSkillSpeedUp.isWeaponTrigger = false;
	}
	
	public void CheckProtectShield(){
		if(theProShield != null)
		{
			Destroy(theProShield);
		}
		
	
		theProShield = Instantiate(protectShield_gold,transform.position,Quaternion.identity) as GameObject;
		CSAudioControl.singleAudio.PlayAu_ThuGet();
		// The lightning starts 60 to 199 units right of the ninja's hidden position marker (int
		// Random.Range excludes its maximum) and ends at the dragon.
		theProShield.GetComponent<ShieldDragon>().V3StartPos = CSBtnManager.singleBtnManager.TrNinjaPos_NoSeen.position + new Vector3(Random.Range(60,200),0,0);
		theProShield.GetComponent<ShieldDragon>().V3EndPos = transform.position;
		theProShield.transform.GetComponent<ShieldDragon>().Target = transform;
	}
	
	bool CheckEnemyNum ()
	{
		// The list is used only for its count: active, non-null enemies from both lists left of
		// TrFixTarget's x.
		List<GameObject> EnemyBeforeTarget = new List<GameObject>();
		if(PublicHolder.Instance.GlobalData.AllEnemys.Count > 0)
		{
			for(int i=0;i<PublicHolder.Instance.GlobalData.AllEnemys.Count;i++)
			{

				if(PublicHolder.Instance.GlobalData.AllEnemys[i] != null && PublicHolder.Instance.GlobalData.AllEnemys[i].activeSelf)
				{
					if(PublicHolder.Instance.GlobalData.AllEnemys[i].transform.position.x < CSNinja.singleNinja.csEnemy.TrFixTarget.position.x)
					{		
						EnemyBeforeTarget.Add(PublicHolder.Instance.GlobalData.AllEnemys[i]);
					}
				}
				
			}
		}
		
		if(PublicHolder.Instance.GlobalData.AllSmallEnemys.Count > 0)
		{
			for(int i=0;i<PublicHolder.Instance.GlobalData.AllSmallEnemys.Count;i++)
			{

				if(PublicHolder.Instance.GlobalData.AllSmallEnemys[i] != null && PublicHolder.Instance.GlobalData.AllSmallEnemys[i].activeSelf)
				{
					if(PublicHolder.Instance.GlobalData.AllSmallEnemys[i].transform.position.x < CSNinja.singleNinja.csEnemy.TrFixTarget.position.x)
					{		
						EnemyBeforeTarget.Add(PublicHolder.Instance.GlobalData.AllSmallEnemys[i]);
					}
				}
				
			}
		}
		
		// The thunder skill casts only with five or more such enemies.
		if(EnemyBeforeTarget.Count >= 5)
			return true;
	return false;	
		
	}
}
