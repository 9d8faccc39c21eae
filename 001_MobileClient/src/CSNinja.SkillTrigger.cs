/*
 * Handles the character's skill and effect side: triggering a weapon skill, the companion cloud,
 * screen-clearing waves, temporary invulnerability with a fade, smoke puffs, and checks for deaths
 * that are faked or held off. A skill runs from CheckIfTiggerSkill to WeaponAttack. WeaponAttack
 * slows Time.timeScale to 0.1, shows the blackout and the skill name, and schedules
 * SetTimeNonScale, SkillTrigger and the cleanup through Invoke. SkillTrigger then picks an effect
 * from the equipped sword, or from GlobalData.iWeaponIndex when that is non-zero. Most methods
 * read and write the shared PublicHolder.Instance.GlobalData, so the order of the Invoke calls and
 * the flags they set matter.
 */
using UnityEngine;

public partial class CSNinja : MonoBehaviour {

	/// <summary>
	/// Hands at most one coin per call to its CSCoin, the first one found within 200 units of the
	/// ninja, and makes it fly to the ninja. Because of the break, removing the coin from AllCoins
	/// inside the loop never skips the next index.
	/// </summary>
	void AbsortCoin(){
		for(int i=0;i<PublicHolder.Instance.GlobalData.AllCoins.Count;i++){
			if((myTrans.position-PublicHolder.Instance.GlobalData.AllCoins[i].transform.position).magnitude<200f){
				PublicHolder.Instance.GlobalData.AllCoins[i].transform.GetComponent<CSCoin>().TargetNinja=myTrans;
				PublicHolder.Instance.GlobalData.AllCoins[i].transform.GetComponent<CSCoin>().isToNinja=true;
				// The coin is moved under the camera's parent and dropped from AllCoins, so later
				// scans of the list no longer see it.
				PublicHolder.Instance.GlobalData.AllCoins[i].transform.parent=Camera.main.transform.parent;
				PublicHolder.Instance.GlobalData.AllCoins.RemoveAt(i);
				break;
			}
		}
	}

	/// <summary>
	/// Runs only when the dragon in use is Phenix. It records the fire skill and starts a fire with
	/// CheckFire(false,true).
	/// </summary>
	void PhenixFireTrigger(){
		if(PublicHolder.Instance.GlobalData.ninjaInUse.DragonName==DragonName.Phenix){
			AddGetAmount(DictionarySkillTime.Fire);
			AddSkillAmount(DictionarySkillTime.Fire);
			CheckFire(false,true);
		}
	}

	public void CheckIfPhenixFireExit(){
		if(PublicHolder.Instance.GlobalData.ninjaInUse.DragonName==DragonName.Phenix
		   && FireBuff!=null){
			// SkillTime is set to 1 on the buff's script before the object is destroyed.
			FireBuff.GetComponent<CSSkillFireBuff>().SkillTime=1;
			Destroy(FireBuff);
		}
	}

	public void ShowCloud(){
		CSAudioControl.singleAudio.PlayAu_NinjaUseToiletPaper();
		// Any pending steps of an earlier show sequence are cancelled, so calling ShowCloud again
		// restarts the sequence instead of stacking it.
		CancelInvoke("PlayMonkeyCloud");
		CancelInvoke("MonkeyCloudMove");
		GameObject theCloudAppear=(GameObject)Instantiate(ObjCloudAppear,myTrans.position,Quaternion.identity);
		theCloudAppear.transform.parent=myTrans;
		theCloudAppear.transform.localPosition=new Vector3(0,-30,-30);
		PlayNinjaHeadAnim(1,200);

		// PlayMonkeyCloud runs after 0.15s and itself schedules MonkeyCloudMove 0.3s later.
		// HideCloud cancels both.
		Invoke("PlayMonkeyCloud",0.15f);
		
		if((int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex)>=3){
			CheckZhenYuanMonkey();
		}
	}

	void PlayMonkeyCloud(){

		// The scale is restored here because HideCloud shrinks the cloud to zero scale instead of
		// deactivating it.
		TrMonkeyCloud.localScale=Vector3.one;
		TrMonkeyCloud.animation.Play("Anim_monkeyCloudShow");

		// The trail is created only once and reused while it exists. HideCloud destroys it, so the
		// next show creates a new one.
		if(theCloudTrail==null){
			theCloudTrail=(GameObject)Instantiate(ObjCloudTrail,myTrans.position,Quaternion.identity);
			theCloudTrail.transform.parent=TrMonkeyCloud;
			theCloudTrail.transform.localPosition=new Vector3(-30,-20,-30);

		}
		// The light turns on only during play, at skill level 2 or higher, and only when
		// monkeyLight is assigned.
		if(PublicHolder.Instance.GlobalData.theGameState==GameState.Gaming
		   && (int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex)>=2
		   && monkeyLight!=null){
			monkeyLight.enabled=true;
			monkeyLight.SetDate(theCloudTrail.transform);
		}
		Invoke("MonkeyCloudMove",0.3f);
		
	}

	void MonkeyCloudMove(){
		TrMonkeyCloud.animation.Play("Anim_monkeyCloudPlay");
	}

	public void SetCloud(int name,int index){
		// The cast to NinjaName is used only in the log message. The logic below compares the raw
		// int.
		NinjaName tmp=(NinjaName)name;
		Debug.Log(tmp.ToString()+":"+index);
		//move to lingzi ninja

		if(index==1 && name==4){//is ninja II next turn
			write.enabled=false;
			glod.enabled=true;
			lingzifollow.head=NinjaAnim.GetBoneTransform("head");
			lingzi.SetActive(true);
		}else{
			write.enabled=true;
			glod.enabled=false;
			lingzi.SetActive(false);
			return ;
		}
	}
	
	public void HideCloud(){
		if(monkeyLight!=null){
			monkeyLight.ResetData();
		}
		// The press hint's animation is reset only when the hint is active in the hierarchy.
		if(ObjPressRight!=null && ObjPressRight.activeInHierarchy){
			ObjPressRight.GetComponent<PackedSprite>().DoAnim(0);
		}
		CancelInvoke("PlayMonkeyCloud");
		CancelInvoke("MonkeyCloudMove");
		PlayNinjaHeadAnim(0,0.5f);
		// The puff and the sound play only if a trail exists, so hiding an already hidden cloud
		// makes no effect.
		if(theCloudTrail!=null){
			Destroy(theCloudTrail);
			Instantiate(ObjCloudAppear,myTrans.position+new Vector3(0,-20,-30),Quaternion.identity);
			CSAudioControl.singleAudio.PlayAu_NinjaUseToiletPaper();
		}
		TrMonkeyCloud.localScale=Vector3.zero;
	}

	public void CheckIfTiggerSkill(){
		// In tutorial mode without free movement, only iFingerTag 3 goes on, and it advances the
		// tutorial. Any other tag stops here.
		if(PublicHolder.Instance.GlobalData.theGameMode==GameMode.Tutorial){
			if(!isFreeMove){
				if(iFingerTag==3){
					ContinueTutorial ();
				}else{
					return;
				}
			}
		}
		if(PublicHolder.Instance.GlobalData.isSkillReady){
			// The skill fires only while none of the rush, background change, boost, dying or
			// Baifa god-skill states is active. Clearing isSkillReady then uses up the charge, so
			// one charge gives one attack.
			if(!isOpenRush && !isChangingBG && !isOnBoosting && !isDying && !isBaifaGodSkill) {

				siguiSkillValid=false;
				HidePressHint();
				WeaponAttack();
				PublicHolder.Instance.GlobalData.isSkillReady=false;
				PSHintInHand.animation.Stop();
				PSHintInHand.transform.localScale=Vector3.zero;
				csSkillUp.SetBladeToNor(false);
			}
		}
	}

	void SmokeShow(GameObject initSmoke,Quaternion rot,float y){
		GameObject theSmoke;
		float pox=myTrans.position.x;
		// Limits the smoke: except for the jump smoke, a puff appears only after the ninja has
		// moved at least 20 units in x. For example, with prePosX 100, x 115 returns and x 125
		// spawns a puff.
		if(pox-prePosX<20f && !initSmoke.name.Equals("p_smokejump")){
			return;
		}

		// The global isNinjaFootSmoke flag turns off all puffs from this method.
		if(!PublicHolder.Instance.GlobalData.isNinjaFootSmoke){
			theSmoke=null;
			// Foot smoke comes from the pooled qSmokeFoot queue when it has items. This method
			// does not put the object back in the queue.
			if(initSmoke.name.Equals("p_smokefoot") && qSmokeFoot.Count>0){
				theSmoke=qSmokeFoot.Dequeue();
				if(theSmoke!=null)
					theSmoke.GetComponent<CSResueableFootSmoke>().PlayFootSmoke();
			}else{
				theSmoke=Instantiate(initSmoke) as GameObject;
			}
			if(theSmoke==null)
				return;
			theSmoke.transform.position=new Vector3(myTrans.position.x,y,10);
			theSmoke.transform.eulerAngles=rot.eulerAngles;
			// While boosting, the puff is doubled in size and placed at y -40 when the ninja is
			// exactly at flUpYvalue, or at y -70 otherwise.
			if(isOnBoosting){
				theSmoke.transform.localScale=Vector3.one*2;
				if(myTrans.position.y==flUpYvalue)
					theSmoke.transform.position=new Vector3(theSmoke.transform.position.x,-40,10);
				else
					theSmoke.transform.position=new Vector3(theSmoke.transform.position.x,-70,10);
			}

			// Only a puff that was actually shown moves the 20-unit reference point.
			prePosX=myTrans.position.x;
		}
	}

	private void SkyToBlack(){
		theBlack.SetActive(true);
		// Takes the z of theBlack_noTrans so the overlay sits at the same depth. BlackToNormal
		// later sets z back to -50.
		theBlack.transform.localPosition=new Vector3(theBlack.transform.localPosition.x,
		                                             theBlack.transform.localPosition.y,
		                                             theBlack_noTrans.transform.localPosition.z);
		theBlack.renderer.material.color=new Color(0,0,0,0.6f);
	}

	public void WeaponAttack(int skill=0){
		SwordName curweapon=PublicHolder.Instance.GlobalData.ninjaInUse.SwordName;
		// gray circles and icons
		if(curweapon!=SwordName.Default || PublicHolder.Instance.GlobalData.iWeaponIndex!=0){
			CircleChangeToGrey();
		}
		NinjaUnattck(1,false);
		//black screen skill play
		if(curweapon==SwordName.YiLeiJian){
			SkyToBlack();
		}else{
			theBlack_noTrans.renderer.enabled=true;
		}
		// Slow motion begins here. Invoke delays run on scaled time, so the 0.14s SetTimeNonScale
		// call lasts about 1.4 real seconds.
		Time.timeScale=0.1f;
		CSAudioControl.singleAudio.PlayAu_SkillTrigger();
		NinjaAnim.CrossFade("attack2");
		// Baifa's attack object and dress change arrive 0.5s later through ChangeToInSkillBaifa.
		if(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.Baifa){
			Invoke("ChangeToInSkillBaifa",0.5f);
		}


		int iSkillWord = 0;
		// The skill-name index comes from the weapon index when one is set: 1 gives 4, 2 gives 5,
		// 3 gives 8. Otherwise it is the sword's enum value.
		switch (PublicHolder.Instance.GlobalData.iWeaponIndex) {
		case 1:
			iSkillWord = 4;
			break;
		case 2:
			iSkillWord = 5;
			break;
		case 3:
			iSkillWord = 8;
			break;
		default:
			iSkillWord = (int)curweapon;
			break;
		}
		// A skill value of -100 marks the tutorial. It shows name 0 from the skip prefab and later
		// skips SkillTrigger and the Sigui extra skill.
		if(skill==-100){//tutorial
			iSkillWord=0;
		}
		// show skill name
		if(theSkillName==null || theSkillName.name=="SkillNameSkip"){
			if(skill==-100){
				theSkillName=(GameObject)Instantiate(ObjSkillNameSkip);
				theSkillName.name="SkillNameSkip";
			}else{
				theSkillName=(GameObject)Instantiate(ObjSkillName);
			}
		}
		TrAnim_SkillName=theSkillName.transform.FindChild("SkillNameAnim");
		TrAnim_SkillName.GetComponent<CSSkillNameControl>().ShowSkillName(iSkillWord);
		// outlook
		TrAnim_SkillOutlook.animation.Play("Anim_SkillOutLook");
		TrAnim_SkillOutlook.animation["Anim_SkillOutLook"].speed=15;
		Invoke("SetTimeNonScale",0.14f);
		// Collecting skill points stays paused while the skill plays. CheckIfBaifaInSkill reads
		// this flag.
		PublicHolder.Instance.GlobalData.isPauseCollectSkill=true;

		inWeaponTime=true;
		//skill
		if(skill!=-100){
			// These five swords trigger at once, and the other swords after 0.6s. The inline note
			// ties the immediate call to the ice sword's screen clear.
			if(curweapon==SwordName.HeiFengJian
			   ||curweapon==SwordName.GuangJian
			   ||curweapon==SwordName.IPHONE20
			   ||curweapon==SwordName.MoYanDao
			   ||curweapon==SwordName.BingJian){
				//bingjian ,clear scren need this
				SkillTrigger();
			}else{
				Invoke("SkillTrigger",0.6f);
			}
		}
		
		Invoke("SetNoTransBlackNotSeen",0.6f);

		if(skill==-100){//tutorial
			Invoke("PlaySkillName",0.05f);
		}else{
			Invoke("PlaySkillName",0.05f);
		}
		// A Sigui at skill level 2 or higher with a fire sword also gets a blue-fire screen clear,
		// the thunder skill counts and a thunder shield, on top of the sword skill.
		if(skill!=-100 && isSiguiThirdSkill()){
			ClearScreen(true,true);
			AddGetAmount(DictionarySkillTime.Thunder);
			AddSkillAmount(DictionarySkillTime.Thunder);
			CheckProtectShieldLv(DictionarySkillTime.Thunder,PublicHolder.Instance.GlobalData.ninjaInUse.GetWeaponSkillTime(),true,false);
		}
	}

	public void ChangeToInSkillBaifa(){
		// The earlier Baifa attack's objects are cleared before a new one is made, so repeated
		// triggers do not pile up.
		if (TheBaiFaAttack != null) 
				TheBaiFaAttack.GetComponent<CSBaiFaAttack>().DestroyAll();

		TheBaiFaAttack = (GameObject)Instantiate (ObjBaiFaAttack);
		TheBaiFaAttack.GetComponent<CSBaiFaAttack> ().NinjaAnim = NinjaAnim;
		ChangeNinjaDress("ninjabandage6",0);
		ClearScreen();
	}
	/// <summary>
	/// Does the same setup as ChangeToInSkillBaifa without the dress change or the screen clear.
	/// </summary>
	public void CheckBaifaOnMenu(){
		if (TheBaiFaAttack != null) 
			TheBaiFaAttack.GetComponent<CSBaiFaAttack> ().DestroyAll ();

		TheBaiFaAttack = (GameObject)Instantiate (ObjBaiFaAttack);
		TheBaiFaAttack.GetComponent<CSBaiFaAttack> ().NinjaAnim = NinjaAnim;
	}
	void PlaySkillName(){
		CSAudioControl.singleAudio.PlayAu_SkillShowSkillName();
		TrAnim_SkillName.animation.Play();
		TrAnim_SkillName.animation["Anim_SkillName"].speed=10;
	}

	void PlayWordSound(float time){
		Invoke("PlaySound",time);
	}
	void PlaySound(){
	}

	void SetNoTransBlackNotSeen(){
		// YiLeiJian's overlay fades out over 2s. Other swords hide the solid black at once. Both
		// paths hide the skill name by setting its scale to zero.
		if(PublicHolder.Instance.GlobalData.ninjaInUse.SwordName==SwordName.YiLeiJian){
			BlackFladeOut();
		}else{
			theBlack_noTrans.renderer.enabled=false;
		}
		TrAnim_SkillName.localScale=Vector3.zero;
	}

	void BlackFladeOut(){
		// After the alpha reaches 0, BlackToNormal puts the overlay back at z -50 and turns it
		// off, ready for the next SkyToBlack.
		iTween.ColorTo(theBlack, iTween.Hash("a",0,"time",2f,
		                                     "oncomplete","BlackToNormal","oncompletetarget",this.gameObject));
	}
	void BlackToNormal(){
		theBlack.transform.localPosition=new Vector3(theBlack.transform.localPosition.x,
		                                             theBlack.transform.localPosition.y,
		                                             -50);
		theBlack.SetActive(false);
	}

	void SkillTrigger(){
		isSkillTrigger=true;
		
		SwordName weapon=PublicHolder.Instance.GlobalData.ninjaInUse.SwordName;
		// With no weapon index set, the effect comes from the equipped sword. Otherwise the index
		// decides and the sword is ignored.
		if(PublicHolder.Instance.GlobalData.iWeaponIndex==0){
			switch(weapon){
			case SwordName.Default:
				AddSkillAmount(DictionarySkillTime.WuMingDao);
				CheckZhenYuanLv(true);
				break;
			case SwordName.BingJian:
				AddSkillAmount(DictionarySkillTime.BingJian);
				//freeze bambo
				CheckIceSword(true);
				break;
			case SwordName.LieYanDao:
				AddSkillAmount(DictionarySkillTime.LieYanDao);
				CheckFire(true,false);
				break;
			case SwordName.YiLeiJian:
				AddSkillAmount(DictionarySkillTime.YiLeiJian);
				CheckProtectShieldLv(DictionarySkillTime.YiLeiJian,PublicHolder.Instance.GlobalData.ninjaInUse.GetWeaponSkillTime(),false,true);
				break;
			case SwordName.GuangJian:
				AddSkillAmount(DictionarySkillTime.GuangJian);
				//thunder down coins
				CheckThunderLv(DictionarySkillTime.GuangJian);
				break;
			case SwordName.LongHaoBi:
				AddSkillAmount(DictionarySkillTime.LongHaoBi);
				//good ninja special for ninja yaoji dragon level1 skill
				if(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName==NinjaName.Yaoji
				   && (int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex)>=1){
					CheckGoldDragonLv();
				}else{
					CheckDragonLv();
				}
				break;
			case SwordName.FanZunJian:
				AddSkillAmount(DictionarySkillTime.FanZunJian);
				CheckTianLunLv();
				break;
			case SwordName.IPHONE20:
				AddSkillAmount(DictionarySkillTime.Iphone20);
				CheckThunderLv(DictionarySkillTime.Iphone20);
				break;
			case SwordName.MoYanDao:
				AddSkillAmount(DictionarySkillTime.MoYanDao);
				CheckFireRain();
				break;
			case SwordName.HeiFengJian:
				AddSkillAmount(DictionarySkillTime.HeiFengJian);
				// A Baifa at skill level 3 or higher resets and starts the god skill instead of
				// the plain boost.
				if(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName==NinjaName.Baifa
				   && (int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex)>=3){
					ResetBaifaGodSkill();
					initBaifaGodSkill(BaifaGodSkillTime,true,false);
				}else{
					CheckBoostLevel();
				}
				break;
			case SwordName.FengMoJian:
				AddSkillAmount(DictionarySkillTime.FengMoJian);
				CheckWindBlade();
				break;
			case SwordName.ShuiJian:
				AddSkillAmount(DictionarySkillTime.ShuiJian);
				CheckWaterBlade(true,0);
				break;
			case SwordName.FiveYuanJian:
				isFiveYuanJian=true;
				// Random.Range with int bounds excludes the upper bound, so the values run 0 to 4,
				// each with a 1 in 5 chance. Value 4 falls to the default case, water.
				int ranPower=UnityEngine.Random.Range(0,5);
				switch(ranPower){
				case 0:
					MeetFireSkillBall();
					break;
				case 1:
					MeetBoostSkillBall();
					break;
				case 2:
					MeetThunderSkillBall();
					break;
				case 3:
					MeetMagnetSkillBall();
					break;
				default:
					MeetWaterSkillBall();
					break;
				}
				break;
			}
		}else{
			switch(PublicHolder.Instance.GlobalData.iWeaponIndex){
			case 1://thunder
				AddSkillAmount(DictionarySkillTime.GuangJian);
				CheckThunderLv(DictionarySkillTime.GuangJian);
				break;
			case 2://dragon
				AddSkillAmount(DictionarySkillTime.LongHaoBi);
				CheckDragonLv();
				break;
			// Index 3 and any higher index lead here. Unlike the other two cases, this branch
			// records no skill amount.
			default://fire
				CheckFireRain();
				break;
			}
		}
	}

	void SetTimeNonScale(){
		// Ends the slow motion that WeaponAttack started and resets the attack animation speed.
		NinjaAnim["attack2"].speed=1;
		Time.timeScale=1;
	}

	void NinjaRunTo180(){
		// Each flip counts as one roll for the daily mission.
		PublicHolder.Instance.GlobalData.CurrentDailyMission.AddCurAmount(DMType.RollingTime,1);
		isRotate=false;
		myTrans.localEulerAngles=new Vector3(180,0,0);
		// The trail moves to z -2 when the ninja is flipped and to +2 in NinjaRunTo0.
		TrailRender.localPosition=new Vector3(0,0,-2);
		ChangeHeadZDeath(false);
		
		// Boosting or the Baifa god skill keeps the rush animation instead of running.
		if(!isOnBoosting && !isBaifaGodSkill ){
			PlayRunAnim ();
		}else{
			NinjaAnim.animation.Play("rush");
		}
	}

	void NinjaRunTo0(){
		PublicHolder.Instance.GlobalData.CurrentDailyMission.AddCurAmount(DMType.RollingTime,1);
		isRotate=false;
		// Landing back upright also resets the jump count and the down flag.
		jumpCount.Value=0;
		isDown=false;
		myTrans.localEulerAngles=new Vector3(0,0,0);
		TrailRender.localPosition=new Vector3(0,0,2);
		ChangeHeadZDeath(true);
		
		if(!isOnBoosting && !isBaifaGodSkill ){
			PlayRunAnim();
		}else{
			NinjaAnim.animation.Play("rush");
		}
	}

	public void ClearScreen(bool isFireXiaoHei=false,bool isSiguiFire=false){
		// Each screen clear gives 0.5s of invulnerability.
		NinjaUnattck(0.5f);
		CSAudioControl.singleAudio.PlayAu_ClearScreen();
		GameObject TheClearScreenUp=null;
		// Picks the wave: the normal wave by default, the fire wave for fire clears, or the blue
		// fire wave when isSiguiFire is also set. Both fire variants also spawn ObjClearFire.
		if(!isFireXiaoHei){
			TheClearScreenUp=(GameObject)Instantiate(ObjClearScreen,myTrans.position,Quaternion.identity);
		}else{
			if(!isSiguiFire){
				TheClearScreenUp=(GameObject)Instantiate(ObjClearScreen_Fire,myTrans.position,Quaternion.identity);
				TheClearScreenUp.transform.localEulerAngles=Vector3.zero;
			}else{
				TheClearScreenUp=(GameObject)Instantiate(ObjClearScreen_Fire_Blue,myTrans.position,Quaternion.identity);
				TheClearScreenUp.transform.localEulerAngles=new Vector3(90,-180,0);
			}
			Instantiate(ObjClearFire,myTrans.position,Quaternion.identity);
		}
		// Parenting to the camera at local z 200 makes the wave follow the view.
		TheClearScreenUp.transform.parent=Camera.main.transform;
		TheClearScreenUp.transform.localPosition=new Vector3(TheClearScreenUp.transform.localPosition.x,
		                                                     TheClearScreenUp.transform.localPosition.y,
		                                                     200);
		TheClearScreenUp.transform.GetComponent<CSClearScreen>().TrNinja=myTrans;
		iClearScreenNum++;
	}

	public void WaterBladeClearScreen(){
		NinjaUnattck(0.5f);
		CSAudioControl.singleAudio.PlayAu_ClearScreen();
		GameObject TheClearScreenUp=(GameObject)Instantiate(ObjWaterBladeClear,myTrans.position,Quaternion.identity);
		TheClearScreenUp.transform.parent=Camera.mainCamera.transform;
		TheClearScreenUp.transform.localEulerAngles=new Vector3(90,-180,0);
		TheClearScreenUp.transform.localPosition=new Vector3(TheClearScreenUp.transform.localPosition.x,
		                                                     TheClearScreenUp.transform.localPosition.y,
		                                                     200);
		TheClearScreenUp.transform.GetComponent<CSClearScreen>().TrNinja=myTrans;
		// Marks the wave as the water circle for CSClearScreen. iClearScreenNum counts it like the
		// other clears.
		TheClearScreenUp.transform.GetComponent<CSClearScreen>().isWaterCircle=true;
		iClearScreenNum++;
	}

	public void NinjaUnattck(float time,bool isInvisible=false){
		// Only the invisible path swaps in the transparent shader and starts the fade chain. Both
		// paths set the timer and the flag.
		if(isInvisible){
			if(MatNinjaChange!=null){
				MatNinjaChange.shader=shaderTrans;
			}
			NinjaInvisible();
			if(theCurHead!=null){
				theCurHead.renderer.material.shader=shaderTrans;
			}
			if(face!=null){
				face.renderer.material.shader=shaderTrans;
			}
			if(theSkirt!=null && theSkirt.renderer!=null){
				theSkirt.renderer.material.shader=shaderTrans;
			}
		}

		flUnattackTime=time;
		isUnattackable.Value=true;
	}

	void NinjaInvisible(){
		// The fade chain drops alpha from 1 to 0.2 in 0.1s. NinjaToNormal waits 1.4s and raises it
		// back over 0.2s, and ChangeNinjaMaterialToNormal then restores the normal shaders.
		iTween.ValueTo(gameObject, iTween.Hash("from",1,"to",0.2f,"time",0.1f,
		                                         "onupdate","UpdateMatAValue","oncomplete","NinjaToNormal",
		                                          "oncompletetarget",this.gameObject));
	}
	void NinjaToNormal(){
		iTween.ValueTo(gameObject, iTween.Hash("from",0.2f,"to",1.0f,"time",0.2f,"delay",1.4f,
		                                       "onupdate","UpdateMatAValue","oncomplete","ChangeNinjaMaterialToNormal",
		                                       "oncompletetarget",this.gameObject));
	}

	void ChangeNinjaMaterialToNormal(){
		if(MatNinjaChange!=null){
			MatNinjaChange.shader=shaderNormal;
		}
		if(theCurHead!=null){
			theCurHead.renderer.material.shader=shaderNormal;
		}
		if(face!=null){
			face.renderer.material.shader=shaderNormal;
		}
		if(theSkirt!=null && theSkirt.renderer!=null){
			theSkirt.renderer.material.shader=shaderNormal;
		}
	}

	void UpdateMatAValue(float aValue){
		// Sets the same grey tint with the tweened alpha on every material of this object, then on
		// the head, face and skirt when present.
		for(int i=0;i<gameObject.renderer.materials.Length;i++){
			gameObject.renderer.materials[i].SetColor("_Color",new Color(0.5f,0.5f,0.5f,aValue));
		}
		if(theCurHead!=null){
			theCurHead.gameObject.renderer.material.SetColor("_Color",new Color(0.5f,0.5f,0.5f,aValue));
		}
		if(face!=null){
			face.gameObject.renderer.material.SetColor("_Color",new Color(0.5f,0.5f,0.5f,aValue));
		}
		if(theSkirt!=null && theSkirt.renderer!=null){
			theSkirt.gameObject.renderer.material.SetColor("_Color",new Color(0.5f,0.5f,0.5f,aValue));
		}
	}

	public bool CheckIfBaifaInSkill(){
		// True while Baifa has skill collection paused by WeaponAttack, or at any time during the
		// god skill.
		return (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName==NinjaName.Baifa
				&& PublicHolder.Instance.GlobalData.isPauseCollectSkill)
			|| isBaifaGodSkill;
	}

	public bool CheckDoubleSkill(){

		// Yaoji at any level, or a monkey at level 2 or higher, reports a double skill during
		// weapon time.
		if(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName==NinjaName.Yaoji
		   || (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName==NinjaName.monkey
	    && (int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex)>=2)){
			return inWeaponTime;
		}

	
		// Sigui also needs level 2 or higher. Every other character returns false.
		if((PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName==NinjaName.Sigui)
		   && (int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex)>=2){
			return inWeaponTime;	
		}

		return false;
	}

	public bool isFireSkill(){
		// Only these three swords count as fire skills. Any other sword returns false.
		switch(PublicHolder.Instance.GlobalData.ninjaInUse.SwordName){
		case SwordName.LieYanDao:
		case SwordName.MoYanDao:
		case SwordName.FanZunJian:
			return true;
		}
		return false;
	}

	public bool isSiguiThirdSkill(){
		if(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName==NinjaName.Sigui
		   && isFireSkill()
		   && (int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex)>=2)
			return true;
		return false;
	}

	public bool isOnDragon(){
		// The ninja counts as riding only while the dragon transform is its direct child.
		if(TrDragon.parent!=myTrans)
			return false;
		else return true;
	}

	void doSiguiDie(){
		NinjaAnim.animation.Stop();
		isDisableNinjaAction=true;
		CancelNinjaAction();		
		BeforeContinueBtnShow(1);
		isDisableNinjaAction=true;
		flmoveFactor=0;
		isBladeDie=true;
		PlayNinjaHeadAnim(2,0.5f);
		if(!isDying){
			BeforeContinueBtnShow(1);
		}
		isDying=true;
		// Below y -32 the ninja is treated as in the air: it falls with gravity and plays hitted.
		// At -32 or above it plays die1.
		if(myTrans.position.y<-32f){//on air not ground
			NinjaAnim.animation.Play("hitted");
			gameObject.rigidbody.isKinematic=false;
			gameObject.rigidbody.useGravity=true;
		}else if(myTrans.position.y==-32f){// on ground
			NinjaAnim.animation.Play("die1");
		}else{
			NinjaAnim.animation.Play("die1");
		}
	}

	public bool isNinjaDead(){
		if(isDying || siguiDying)
			return true;
		return false;
	}

	bool isSiguiRush(){
		if(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName==NinjaName.Sigui
		   && (int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex)>2
		   && !siguiDying){
			AddGetAmount(DictionarySkillTime.Boost);
			AddSkillAmount(DictionarySkillTime.Boost);
			// It starts a boost with CheckBoostLevel(false,10), records the start times and stores
			// the current collider as a side effect of the check.
			CheckBoostLevel(false,10);
			siguiDying=true;
			clearSceneTime=Time.time;
			siguiDieTime=Time.time;
			colliderPre=collider;
			return true;
		}
		return false;
	}

	bool isFeignDeath(){
		// The follow dragon's phoenix skill fakes death in every mode except RealTimePVP. In that
		// mode it returns false without trying the Sigui rush.
		if(csFollowDragon!=null && csFollowDragon.CheckCheyennePhoenixSkill()){
			if(PublicHolder.Instance.GlobalData.theGameMode!=GameMode.RealTimePVP)
				return true;
			else
				return false;
		}
		if(isSiguiRush()){
			return true;
		}
		return false;
	}

	void CheckJueYingJump(){
		// JueYing, when not boosting, on the second or later jump and at or above flUpYvalue, gets
		// a shield object that is destroyed after 0.5s.
		if(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName==NinjaName.JueYing
		   && !isOnBoosting 
		   && jumpCount.Value>=2){
			if(myTrans.position.y>=flUpYvalue){
				createThuLineJueYing();
			}
		}
	}

	void createThuLineJueYing(){
		ObjJueyingShild=(GameObject)Instantiate(ObjThuLineJueYing);
		ObjJueyingShild.transform.parent=transform;
		ObjJueyingShild.transform.localPosition=new Vector3(0,0,0);
		Destroy(ObjJueyingShild,0.5f);
	}

	void DragonFollowing(){
		// The index is kept within 0 to DragonKind-2 because DragonList is read at index+1. For
		// example, with DragonKind 5, indexes 0 to 3 read DragonList[1] to [4].
		if(iDragonIndex<0 || iDragonIndex>PublicHolder.Instance.GlobalData.DragonKind-2){
			iDragonIndex=0;
		}
		// A dragon follows only when dragons are in use and the matching dragon has evolved.
		// Otherwise csFollowDragon is cleared, which isFeignDeath treats as having no dragon.
		if(!isUnUsingDragon && 
		   PublicHolder.Instance.GlobalData.DragonList[iDragonIndex+1].isEvolve){
			csFollowDragon=dragonFollows[iDragonIndex].GetComponent<FollowDragon>();
			csFollowDragon.StartFollowing();
		}else{
			csFollowDragon=null;
		}
	}
}
