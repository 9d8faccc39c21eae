/*
 * Changes the player ninja's look (trail texture, weapon animation and high-star blade effect,
 * head, body texture, skirts), runs the per-frame state machine of the Baifa god skill, and
 * fetches and shows time-limited gift offers from the server. The skill starts when
 * initBaifaGodSkill sets isBaifaGodSkill; DealBaifaSkill then calls its phase methods each frame
 * in a fixed order, each phase guarded by its own flag and handing over by clearing its flag and
 * setting the next. The phases run wait, rise and speed-up, flight, slow-down, fall and camera
 * restore, ending in ResetBaifaGodSkill. The gift flow chains a heartbeat check, a shop-package
 * request and a parsing callback through NetworkCallback events, each handler unsubscribing itself
 * when it runs.
 */
using System;
using UnityEngine;

using DataFormat;


public partial class CSNinja : MonoBehaviour
{
	#region 
	/// <summary>
	/// Applies the look of ninja slot _pos: trail texture, weapon animation and blade effect, head,
	/// body texture and ChangeXiaoHeiFireScoll. A negative _pos, or one above NinjaKind, returns
	/// before anything changes. With isNotBandageBaifa the body texture name is fixed, so
	/// ChangeNinjaDress loads "ninjabandage6_0" whatever the slot or skin.
	/// </summary>
	public void ChangeNinjaOutLook(int _pos, bool isNinjaInUse, byte skinIndex, bool isNotBandageBaifa = false) 
	{
		if (_pos < 0 || _pos > PublicHolder.Instance.GlobalData.NinjaKind)
		{
			return;
		}
		
		theSelectedTrailRender.renderer.material.mainTexture = picTrailRender [_pos];
		if (the5StarBladeEffect != null) 
		{
			Destroy (the5StarBladeEffect);
		}
		// The equipped ninja's weapon is read from ninjaInUse and not from NinjaList, so the
		// weapon actually in use is shown.
		if (isNinjaInUse) 
		{
			PSWeapon.DoAnim(PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponPictureID,false);
			Show5StarWeaponEffect(PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.star,PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.skillType);
		}
		else
		{
			PSWeapon.DoAnim( PublicHolder.Instance.GlobalData.NinjaList[_pos].Weapon.weaponPictureID,false);
			Show5StarWeaponEffect(PublicHolder.Instance.GlobalData.NinjaList[_pos].Weapon.star,PublicHolder.Instance.GlobalData.NinjaList[_pos].Weapon.skillType);
		}
		PublicHolder.Instance.GlobalData.Logger(" change ninja out look and weapon picture id is " + PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponPictureID.ToString() +  " bool is  " + isNinjaInUse.ToString(),false);
		ShowNinjaHead(_pos,skinIndex);
		
		if(isNotBandageBaifa)
		{
			ChangeNinjaDress("ninjabandage6",0);
		}
		
		else
		{
			// For example, _pos 3 and skinIndex 2 pass "ninja3", and ChangeNinjaDress then loads
			// the resource "ninja3_2".
			ChangeNinjaDress("ninja" + _pos.ToString(),skinIndex);
		}
		ChangeXiaoHeiFireScoll(_pos,skinIndex);
	}

	/// <summary>
	/// 根据星级获得不同的武器特效，当小于等于6星时，该特效不显示
	/// </summary>
	/// <param name="_star"></param>
	/// <param name="_skillType"></param>
	public void Show5StarWeaponEffect(int _star, int _skillType)
	{
		if (the5StarBladeEffect != null) 
		{
			Destroy (the5StarBladeEffect);
		}
		// Only 7 stars or more get an effect. Skill type 1 maps to Obj5StarBladeEffect[0], so
		// valid types run from 1 to the array length. Any other type leaves no effect, because the
		// old one has already been destroyed above.
		if (_star >= 7) 
		{
			if (_skillType > 0 && _skillType <= Obj5StarBladeEffect.Length) 
			{
				the5StarBladeEffect = (GameObject)Instantiate (Obj5StarBladeEffect [_skillType - 1]);
				// The effect is parented to the weapon at zero local offset so it moves with the
				// weapon animation.
				the5StarBladeEffect.transform.parent = PSWeapon.transform;
				the5StarBladeEffect.transform.localPosition = Vector3.zero;
			} 
		}

	}

	/// <summary>
	/// Builds the resource name as name + "_" + skin and swaps the body material to a copy of that
	/// texture. "ninja6" always uses skin 0, so "ninja6" with skin 3 loads "ninja6_0". The
	/// previously loaded asset is unloaded before the new load. If the load returns null, the
	/// method stops and the material keeps its current texture.
	/// </summary>
	void ChangeNinjaDress(string _ninja, byte _skinIndex) 
	{
		PublicHolder.Instance.GlobalData.Logger(" change ninja dress" + _ninja + "is up dress " + _skinIndex.ToString(),false);
		if (_ninja.Equals("ninja6")) 
		{
			_skinIndex = 0;
		}
		_ninja = _ninja + "_" + _skinIndex.ToString();
		if(picNinja != null)
		{
			Resources.UnloadAsset(picNinja);
		}
		picNinja = Resources.Load(_ninja, typeof(Texture2D));
		if (picNinja == null) 
		{
			return;
		}
		if (!renderer.enabled) 
		{
			renderer.enabled = true;
		}
		if (theNinja != null) {
			Destroy (theNinja);		
		}
		// The material gets an instantiated copy, which is what the next call destroys; the loaded
		// asset itself is released through Resources.UnloadAsset instead.
		theNinja = (Texture2D)Instantiate (picNinja);
		MatNinjaChange.mainTexture = theNinja;
		NinjaAnim.SwapMaterial(MatNinjaSelected, MatNinjaChange);

	}

	/// <summary>
	/// Ends the bandage look by reapplying the equipped ninja with its own skin and the normal
	/// dress. It also ends the Baifa attack object and, when isHaveRoll is set, restores the toilet
	/// paper scale. judgeEnd calls it when the skill time runs out.
	/// </summary>
	public void BandageDisappear() 
	{
		ChangeNinjaOutLook((int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName, true, PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex);

		if (TheBaiFaAttack != null) 
		{
			TheBaiFaAttack.GetComponent<CSBaiFaAttack>().BaiFaAttackEnd();
		}

		if (isHaveRoll) {
			PSToiletPaper.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// 该函数主要解决进入菜单界面，移除白发外形记录相关对象
	/// </summary>
	public void BandageDisappearOnMenu()
	{
		// Unlike BandageDisappear, this calls DestroyAll on the attack object and leaves the
		// ninja's look as it is.
		if(TheBaiFaAttack != null)
		{
			TheBaiFaAttack.GetComponent<CSBaiFaAttack>().DestroyAll();
		}
	}

	/// <summary>
	/// Dresses the friend ninja. The lingzidasheng object is shown only for monkey with skin 1,
	/// where it follows the head bone; otherwise it is hidden. The previous customer skirt is
	/// destroyed first, so at most one exists at a time.
	/// </summary>
	void AddSkirtToCustomer(NinjaName _ninja, byte _skinIndex) 
	{
		PublicHolder.Instance.GlobalData.Logger(" add skirt to customer " + _ninja.ToString() + " skin index is " + _skinIndex.ToString(),false);
		if (theSkirt_customer != null) 
		{
			Destroy(theSkirt_customer);
		}
		
		// <MONKEY>
		if(_ninja == NinjaName.monkey && _skinIndex == 1)
		{
			GameObject Backpack = Anim_FriendNinja.gameObject.GetComponent<CSNinjaCustomer>().lingzidasheng;
			Backpack.SetActive(true);
			Backpack.GetComponent<FollowHead>().head = Anim_FriendNinja.GetBoneTransform("head");
		}
		else
		{
			GameObject Backpack = Anim_FriendNinja.gameObject.GetComponent<CSNinjaCustomer>().lingzidasheng;
			Backpack.SetActive(false);
		}
		
		// Yaoji, Baifa and JueYing get a skirt with any skin; XiaoShimei gets one only from skin 1
		// up. For example, XiaoShimei with skin 0 ends with no skirt, because the old one was
		// already destroyed.
		if (_ninja == NinjaName.Yaoji || _ninja == NinjaName.Baifa || _ninja == NinjaName.JueYing || (_ninja == NinjaName.XiaoShimei && _skinIndex >= 1)) 

		{
			if (_ninja == NinjaName.Baifa)
			{
				theSkirt_customer = (GameObject)Instantiate (ObjSkirt);
			}
			else if (_ninja == NinjaName.JueYing)
			{
				theSkirt_customer = (GameObject)Instantiate (ObjYuXueSkirt);
			}
			else if (_ninja == NinjaName.Yaoji)
			{
				theSkirt_customer = (GameObject)Instantiate (ObjSkirt_Yaoji);
			}
			else
			{
				theSkirt_customer = (GameObject)Instantiate (ObjXiaoShiMeiSkirt);
			}
			theSkirt_customer.transform.parent = Anim_FriendNinja.GetBoneTransform("skirt");
			// XiaoShimei's skirt prefab uses its own offset and a 330 degree z turn; the other
			// three share one placement.
			if (_ninja == NinjaName.XiaoShimei)
			{
				theSkirt_customer.transform.localPosition = new Vector3(-40.0f, 18.5f, 1.0f);
				theSkirt_customer.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 330.0f);
				theSkirt_customer.transform.localScale = Vector3.one * 3.3f;
			}
			else
			{
				theSkirt_customer.transform.localPosition = new Vector3(-30.0f, 1.8f, -1.0f);
				theSkirt_customer.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
				theSkirt_customer.transform.localScale = Vector3.one * 3.3f;
			}
		}
	}

	/// <summary>
	/// Uses the same skirt choice and placement as AddSkirtToCustomer, but attaches to the player's
	/// skirt bone and stores the result in theSkirt. It has no backpack handling.
	/// </summary>
	void AddSkirtToNinja(NinjaName _ninja, byte _skinIndex) 
	{
		if (theSkirt != null) 
		{
			Destroy(theSkirt);
		}
		
		if (_ninja == NinjaName.Yaoji || _ninja == NinjaName.Baifa|| _ninja == NinjaName.JueYing || (_ninja == NinjaName.XiaoShimei && _skinIndex >= 1)) 
		{

			PublicHolder.Instance.GlobalData.Logger(" add skirt to ninja" + _ninja,false);
			if (_ninja == NinjaName.Baifa)
			{
				theSkirt = (GameObject)Instantiate (ObjSkirt);
			}
			else if (_ninja == NinjaName.JueYing)
			{
				theSkirt = (GameObject)Instantiate (ObjYuXueSkirt);
			}
			else if (_ninja == NinjaName.Yaoji)
			{
				theSkirt = (GameObject)Instantiate (ObjSkirt_Yaoji);
			}
			else
			{
				theSkirt = (GameObject)Instantiate (ObjXiaoShiMeiSkirt);
			}
			theSkirt.transform.parent = NinjaAnim.GetBoneTransform("skirt");
			if (_ninja == NinjaName.XiaoShimei)
			{
				theSkirt.transform.localPosition = new Vector3(-40.0f, 18.5f, 1.0f);
				theSkirt.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 330.0f);
				theSkirt.transform.localScale = Vector3.one * 3.3f;
			}
			else
			{
				theSkirt.transform.localPosition = new Vector3(-30.0f, 1.8f, -1.0f);
				theSkirt.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
				theSkirt.transform.localScale = Vector3.one * 3.3f;
			}
		}
	}

	/// <summary>
	/// 此处为白发开始技能前的初始化
	/// </summary>
	/// <param name="_BaifaGodSkillTime">技能时间</param>
	/// <param name="isWeaponTrigger">黑风剑触发</param>
	/// <param name="isBool">当黑风剑技能触发时，重置黑风剑技能触发的bool变量</param>
	public void initBaifaGodSkill(float _BaifaGodSkillTime,bool isWeaponTrigger = false,bool isBool = false)
	{
		// The current move rate is saved so that BaifaGodSkillAccEnd can ramp the global rate back
		// to it when the skill ends.
		flPreMoveRate = PublicHolder.Instance.GlobalData.flmoveRate;
		// A weapon trigger with weapon ID 592 lengthens the skill by 2 seconds, so a 5 second
		// skill becomes 7.
		if(isWeaponTrigger && PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponID == 592)
		{
			_BaifaGodSkillTime += 2.0f;
		}

		flBaifaGodSkillTime = _BaifaGodSkillTime;
		// isBaifaGodSkill lets DealBaifaSkill run, and isWaitBaifaGodSkill makes waiting the first
		// phase. Player actions stay disabled until the fall lands.
		isBaifaGodSkill = true;
		isWaitBaifaGodSkill = true;
		isDisableNinjaAction = true;
		myTrans.localEulerAngles = Vector3.zero;
		isBaifaGodWeaponTrigger = isWeaponTrigger;
		// isFiveYuanJian is consumed here, and the soul block is started with the final duration,
		// including any 2 second bonus.
		if(isWeaponTrigger || isFiveYuanJian)
		{
			isFiveYuanJian = false;
			csSkillUp.StartEmptySoulBlock(true,_BaifaGodSkillTime);
		}
	}
	/// <summary>
	/// 重置部分状态
	/// </summary>
	public void ResetBaifaGodSkill()
	{
		// Clears every phase flag, hides the wing and moves it back under the camera's parent,
		// then destroys the feather effects. The move rate and camera size are not touched here;
		// DealBaifaSkill calls this only after the AccEnd and After phases have restored them.
		isBaifaGodSkill = false;
		isEnterBaifaGodSkill = false;
		isWaitBaifaGodSkill = false;
		isBeforeBaifaGodSkill = false;
		isinBaifaGodSkill = false;
		isEndBaifaGodSkill = false;
		isAfterBaifaGodSkill = false;
		isBaifaGodSkillAcc = false;
		isBaifaGodSkillAccBack = false;
		isBaifaGodSkillAccEnd = false;
		isBaifaGodWeaponTrigger = false;
		isBaifaGodSkillEndCamera = false;
		isBaifaGodSkillEndAcc = false;

		NinjaWing.gameObject.SetActive(false);
		NinjaWing.transform.parent = Camera.mainCamera.transform.parent;
		NinjaWing.transform.localEulerAngles = Vector3.zero;

		if(TheFeatherBrust != null)
		{
			Destroy(TheFeatherBrust);
		}
		if(TheFeatherFly != null)
		{
			Destroy(TheFeatherFly);
		}
		if(TheFeatherEnd!= null)
		{
			Destroy(TheFeatherEnd);
		}
	}
	/// <summary>
	/// 此函数每帧调用，直接消灭技能前进中路线上的敌人部分，
	/// 如果玩家内存大，这里可以对已死敌人对象的DestroySelf方法做寿命处理
	/// </summary>
	public void BaifaGodSkillKillEnemy()
	{
		// Walks the list from the end, so the loop stays correct even if an entry leaves the list
		// while it runs. Any active enemy whose x is less than the ninja's x plus 50 is turned
		// into energy and destroyed, and that includes every enemy behind the ninja. For example,
		// with the ninja at x 100, an enemy at 149 is killed and one at 150 is not.
		for(int i = PublicHolder.Instance.GlobalData.AllSmallEnemys.Count -1 ;i>=0 ; i--)
		{
			if(PublicHolder.Instance.GlobalData.AllSmallEnemys[i] != null && PublicHolder.Instance.GlobalData.AllSmallEnemys[i].activeSelf)
			{
				Vector3 _position = PublicHolder.Instance.GlobalData.AllSmallEnemys[i].transform.position;
				if(_position.x <myTrans.position.x + 50.0f)
				{
					EnemyTurnToEnergy(PublicHolder.Instance.GlobalData.AllSmallEnemys[i].transform.position,3,false);
					PublicHolder.Instance.GlobalData.AllSmallEnemys[i].SendMessage("DestroySelf",SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		
		for(int i = PublicHolder.Instance.GlobalData.AllEnemys.Count -1 ;i>=0 ; i--)
		{
			if(PublicHolder.Instance.GlobalData.AllEnemys[i] != null && PublicHolder.Instance.GlobalData.AllEnemys[i].activeSelf )
			{
				
				Vector3 _position = PublicHolder.Instance.GlobalData.AllEnemys[i].transform.position;
				if(_position.x <myTrans.position.x + 50.0f)
				{
					EnemyTurnToEnergy(PublicHolder.Instance.GlobalData.AllEnemys[i].transform.position,3,true);
					PublicHolder.Instance.GlobalData.AllEnemys[i].SendMessage("DestroySelf",SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		// Customer
		if ( TrFriendNinja.GetComponent<CSNinjaCustomer>().isShowOnScreen )
		{
			// A friend ninja in the same x range is dismissed, CustomerExp runs 0.08 s later, and
			// a coin is spawned at its position offset by -30 on z and parented to the camera.
			Vector3 _position = TrFriendNinja.position;
			if( _position.x < myTrans.position.x + 50.0f && TrFriendNinja.gameObject.activeSelf)
			{
				Invoke ("CustomerExp",0.08f);
				TrFriendNinja.gameObject.SendMessage("DismissOnScreen",SendMessageOptions.DontRequireReceiver);
				
				GameObject _friendCoin = (GameObject)Instantiate(ObjFriendCoin, TrFriendNinja.transform.position + new Vector3(0.0f, 0.0f, -30),Quaternion.identity);
				_friendCoin.transform.parent = Camera.mainCamera.transform;
			}
		}

	}
	//在技能前进等待结束时，切换忍者外形，前进前调用
	public void WaitBaifaGodSkillEnd()
	{
		// Starts the rise by setting the rise and speed-up flags. The speed is set to 20, and
		// BaifaGodSkillBefore eases it down toward 1. The wing is attached to the body bone, and
		// the feather burst removes itself after 2 seconds. ParLine is created only if none
		// exists; BaifaGodSkillEnd destroys it when the ninja lands.
		isBeforeBaifaGodSkill = true;
		isBaifaGodSkillAcc = true;
		speed = 20.0f;

		NinjaAnim.animation.Play("white-fly");
		NinjaWing.transform.parent = NinjaAnim.GetBoneTransform("body");
		NinjaWing.transform.localPosition = new Vector3(-3, 6, -1);
		NinjaWing.gameObject.SetActive(true);
		NinjaWing.transform.localScale = Vector3.one * 2;
		NinjaWing.transform.localEulerAngles = Vector3.zero;
		NinjaWing.animation.Play("Take off");

		if(TheFeatherBrust != null)
		{
			Destroy(TheFeatherBrust);
		}
		TheFeatherBrust = (GameObject)Instantiate(ObjFeatherBrust);	
		TheFeatherBrust.transform.parent = myTrans;
		TheFeatherBrust.transform.localPosition = new Vector3(-3, 0.0f, 0.0f);
		Destroy(TheFeatherBrust,2.0f);

		if(ParLine == null)
		{
			GameObject _PLine = (GameObject)Instantiate(ObjParLine);
			ParLine = _PLine.GetComponent<ParticleSystem>();
		}
	}
	/// <summary>
	/// 此函数在技能等待阶段，不断调用，让忍者飞上飞下，取消这个，基本跟以前白发技能移置处理相同
	/// </summary>
	void WaitBaifaGodSkill()
	{
		if(!isWaitBaifaGodSkill)
			return;
	
		// The rise starts only when the ninja's y equals one of the two lane values exactly. Until
		// then this check repeats every frame.
		if(myTrans.position.y == flUpYvalue || myTrans.position.y == flDownYvalue)
		{
			myTrans.localEulerAngles = Vector3.zero;
			WaitBaifaGodSkillEnd();
			isWaitBaifaGodSkill = false;
			ChangeHeadZDeath(true);
			isDisableNinjaAction = true;
		}
	}
	//忍者技能准备部分，加速
	void BaifaGodSkillAcc()
	{
		// Raises flmoveFactor by 30 per adjusted second up to 8 and shrinks the camera by 30 per
		// second down to 90. Both else branches snap to the exact limit so the equality test below
		// can pass. For example, a factor of 2 reaches 8 in 0.2 s, and the camera needs about one
		// second for each 30 units.
		if(!isBaifaGodSkillAcc)
			return;
		if(flmoveFactor < 8.0f)
		{
			flmoveFactor += 30.0f * adjustDeltaTime;
		}
		else
		{
			flmoveFactor =8.0f;
		}

		if(Camera.mainCamera.orthographicSize >90)
		{
			Camera.mainCamera.orthographicSize -= adjustDeltaTime * 30;
		}
		else
		{
			Camera.mainCamera.orthographicSize = 90;
		}
		
		if(Camera.mainCamera.orthographicSize == 90 && flmoveFactor == 8 )
		{
			isBaifaGodSkillAcc = false;
			isBaifaGodSkillAccBack = true;
		}
	}
	//忍者技能减速
	void BaifaGodSkillAccBack()
	{
		// Eases the factor from 8 down to 6 at 1.5 per second, which takes about 1.33 s, and then
		// ends this phase.
		if(isBaifaGodSkillAccBack)
		{
				if(flmoveFactor >6.0f)
				{
					flmoveFactor  -= 1.5f * adjustDeltaTime;
				}
				else
				{
					flmoveFactor =6.0f;
				}
				if(flmoveFactor == 6.0f)
				{
					isBaifaGodSkillAccBack = false;
				}
		}
	}

	/// <summary>
	/// 白发技能中的移动相关部分和杀死敌人的判断的封装
	/// </summary>
	void BaifaGodSkillRunMove()
	{
		// Shared by the rise and flight phases. It counts the skill time down, raises the trail
		// emission by 50 per second while it is below 50, raises the global move rate by 30 per
		// second up to a cap of 5, and kills enemies in range on every call.
		flBaifaGodSkillTime -= adjustDeltaTime;
		if(ParLine != null)
		{
			if(ParLine.emissionRate < 50)
			{
				ParLine.emissionRate += adjustDeltaTime * 50.0f;
			}
		}
		if(PublicHolder.Instance.GlobalData.flmoveRate < 5.0f)
		{
			PublicHolder.Instance.GlobalData.flmoveRate += adjustDeltaTime * 30.0f;
		}
		else
		{
			PublicHolder.Instance.GlobalData.flmoveRate = 5.0f;
		}
		BaifaGodSkillKillEnemy();			
	}
	//忍者向上飞
	void BaifaGodSkillBefore()
	{
		if(!isBeforeBaifaGodSkill)
			return;
		// The ninja climbs while below flBaifaGodSkillYValue at speed × delta × 10. judgeEnd also
		// runs during the climb, so a very short skill can end before the flight phase starts.
		if(myTrans.position.y <flBaifaGodSkillYValue)
		{
			speed = iTween.FloatUpdate(speed,1.0f,1.0f);
			myTrans.Translate(Vector3.up * speed * adjustDeltaTime *10);
			BaifaGodSkillRunMove();
			judgeEnd();
		}
		else
		{
			// Once the target height is reached, the flight phase begins. The flying feather
			// effect stays until judgeEnd or ResetBaifaGodSkill destroys it.
			isBeforeBaifaGodSkill = false;
			isinBaifaGodSkill = true;
			speed = 0.0f;
			
			NinjaWing.animation.Play("Flight");
			if(TheFeatherFly != null)
			{
				Destroy(TheFeatherFly);
			}
			TheFeatherFly = (GameObject)Instantiate(ObjFeatherFly);	
			TheFeatherFly.transform.parent = myTrans;
			TheFeatherFly.transform.localPosition = new Vector3(-5, 0.0f, 0.0f);
		}
	}
	//忍者飞行中 
	void BaifaGodSkillIn()
	{
		if(!isinBaifaGodSkill)
			return;
		BaifaGodSkillRunMove();
		judgeEnd();
	}
	//判定白发技能结束，切换数值和动画
	void judgeEnd()
	{
		// When the time reaches zero, the rise, flight and speed flags are cleared, and the fall
		// and camera restore phases start in the same frame. BandageDisappear puts the normal look
		// back.
		if(flBaifaGodSkillTime <= 0.0f)
		{
			isBeforeBaifaGodSkill = false;
			isinBaifaGodSkill = false;
			isBaifaGodSkillAcc = false;
			isBaifaGodSkillAccBack = false;
			isEndBaifaGodSkill = true;
			isAfterBaifaGodSkill = true;
			BandageDisappear();
			NinjaAnim.animation.Play("fall");
			NinjaWing.animation.Play("Collect");

			if(TheFeatherFly != null)
			{
				Destroy(TheFeatherFly);
			}
			if(TheFeatherEnd != null)
			{
				Destroy(TheFeatherEnd);
			}
			TheFeatherEnd = (GameObject)Instantiate(ObjFeatherEnd);	
			TheFeatherEnd.transform.parent = myTrans;
			TheFeatherEnd.transform.localPosition = new Vector3(-3, 0.0f, 0.0f);
			Destroy(TheFeatherEnd,2.0f);
		}
	}
	//白发技能赶紧
	void BaifaGodSkillAccEnd()
	{
		if(!isBaifaGodSkillAccEnd)
			return;
		// Started by DealBaifaSkill at 0.5 s left. It lowers the factor to 2 and the global move
		// rate back to the value saved at start, both at 30 per second, then sets
		// isBaifaGodSkillEndAcc. For example, a rate of 5 falls to a saved 1 in about 0.13 s.
		if(flmoveFactor > 2.0f)
		{
			flmoveFactor -=30.0f * adjustDeltaTime;
		}
		else
		{
			flmoveFactor = 2.0f;
		}
		
		if(PublicHolder.Instance.GlobalData.flmoveRate > flPreMoveRate)
		{
			PublicHolder.Instance.GlobalData.flmoveRate -= adjustDeltaTime * 30.0f;
		}
		else
		{
			PublicHolder.Instance.GlobalData.flmoveRate = flPreMoveRate;
		}
		if(flmoveFactor ==2.0f && PublicHolder.Instance.GlobalData.flmoveRate == flPreMoveRate)
		{
			isBaifaGodSkillAccEnd = false;
			isBaifaGodSkillEndAcc = true;
		}
	}
	//白发技能结束时，忍者降落
	void BaifaGodSkillEnd()
	{
		if(!isEndBaifaGodSkill)
			return;
		// The speed is eased toward -15, so the ninja falls faster over time. The trail emission
		// fades, and enemies in range are still killed during the fall.
		speed = iTween.FloatUpdate(speed,-15.0f ,8.0f);

		myTrans.Translate(Vector3.up * speed *adjustDeltaTime*10);
		if(ParLine != null)
		{
			if(ParLine.emissionRate >0)
			{
				ParLine.emissionRate -= adjustDeltaTime * 50.0f;
			}
		}
		BaifaGodSkillKillEnemy();	
		// Landing counts once y is half a unit below the upper lane. The ninja is then snapped
		// onto flUpYvalue, actions are re-enabled, the run animation plays and the trail object is
		// destroyed.
		if(myTrans.position.y < flUpYvalue -0.5f)
		{
			NinjaWing.gameObject.SetActive(false);
			NinjaWing.transform.parent = Camera.mainCamera.transform.parent;
			NinjaUnattck(0.8f);
			PlayRunAnim();
			isDisableNinjaAction = false;
			myTrans.position = new Vector3(myTrans.position.x,flUpYvalue,myTrans.position.z);
			SmokeShow(p_smokedown,Quaternion.Euler(0,0,0),-40.0f);
			speed = 0;
			isEndBaifaGodSkill = false;
			ClearScreen(false, false);
			if(ParLine != null)
			{
				Destroy(ParLine.gameObject);
			}
		}
	}
	//白发技能结束后，摄像机还原
	void BaifaGodSkillAfter()
	{
		if(isAfterBaifaGodSkill)
		{
			// Grows the camera back by 30 per second up to 120. It snaps to exactly 120 so the
			// equality test can set isBaifaGodSkillEndCamera.
			if(Camera.mainCamera.orthographicSize < 120)
			{
				Camera.mainCamera.orthographicSize += adjustDeltaTime * 30;
			}
			else
			{
				Camera.mainCamera.orthographicSize = 120;
			}
			if(Camera.mainCamera.orthographicSize == 120)
			{
				isAfterBaifaGodSkill = false;
				isBaifaGodSkillEndCamera = true;
			}
		}
	}
	/// <summary>
	/// 此函数主要封装白发技能的状态进入
	/// </summary>
	void DealBaifaSkill()
	{
		// The phase methods are called in this order every frame while the skill is active. Each
		// one returns at once unless its flag is set.
		if(!isBaifaGodSkill)
			return;
		WaitBaifaGodSkill();
		// The elapsed time is recorded under HeiFengJian when the skill came from the weapon
		// trigger, and under Boost otherwise.
		if(!isBaifaGodWeaponTrigger)
		{
			AddSkillTime(DictionarySkillTime.Boost, adjustDeltaTime);
		}
		else
		{
			AddSkillTime(DictionarySkillTime.HeiFengJian, adjustDeltaTime);
		}
		BaifaGodSkillBefore();
		BaifaGodSkillAcc();
		
		BaifaGodSkillIn();
		BaifaGodSkillAccBack();
		
		// Slowing starts at 0.5 s left, before judgeEnd fires at zero, so speed is already winding
		// down during the last part of the flight.
		if(!isBaifaGodSkillAccEnd && flBaifaGodSkillTime <= 0.5f)
		{
			isBaifaGodSkillAccEnd = true;
		}
		
		BaifaGodSkillAccEnd();
		
		BaifaGodSkillEnd();
		
		BaifaGodSkillAfter();
		
		// The skill ends only when both the camera restore and the speed restore have finished.
		// They run separately and can finish in either order.
		if(isBaifaGodSkillEndCamera && isBaifaGodSkillEndAcc)
		{
			isBaifaGodSkill = false;
			isDisableNinjaAction = false;
			ResetBaifaGodSkill();
			NinjaUnattck(1f);
			// A landing y of -32 or higher sets isDown; a lower y sets isToLineDown instead.
			if(myTrans.position.y >= -32)
			{
				
				isDown = true;
				
			}
			else
			{
				isDown = false;
				isToLineDown = true;
			}
		} 
	
	}
	

	#endregion
	#region  

	
	public void ClickTimeLimitGift()
	{
		// With the gift box flag off, only the button logic runs, and ShowTimeGiftBtn always
		// recreates the button in that case.
		if(!PublicHolder.Instance.GlobalData.isShowGiftBox)
		{
			ShowTimeGiftBtn();
			return;
		}
		if(!isSyncTimeGift)
		{
			return;
		}
		// isSyncTimeGift is cleared here, so further clicks are ignored while it stays false.
		isSyncTimeGift = false;
		if(PublicHolder.Instance.GlobalData.AllTimerGift == null)
		{
			PublicHolder.Instance.GlobalData.AllTimerGift = new CSTimerLimitGift_Data();
			ShowTimeGift();
		}
		else
		{
			ShowTimeGift();
		}
	}
	
	
	
	private void ShowTimeGift()
	{
		// If the heartbeat fails, the method waits for a network status change before requesting.
		// Removing the handler before adding it keeps it subscribed at most once.
		if(!PublicHolder.Instance.GlobalData.client.HeartBeat())
		{
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent-= OnShowTimeGift;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent+= OnShowTimeGift;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer(false);
		}
		else
		{
			OnShowTimeGift(true);
		}
	}
	
	private void OnShowTimeGift(bool isSuccess)
	{
		// Unsubscribes first, so one status change handles one request. On failure, only the wait
		// circle is hidden.
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent-= OnShowTimeGift;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		if(isSuccess)
		{
			PublicHolder.Instance.NetworkCallback.Callback_GetShopPackage_Event-= OnInitialTimerGift;
			PublicHolder.Instance.NetworkCallback.Callback_GetShopPackage_Event+= OnInitialTimerGift;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.client.GetShopPackage(PublicHolder.Instance.GlobalData.myId, true);
		}
	}
	
	/// <summary>
	/// Each row is read at columns 0 to 14. A row whose tag does not parse is skipped, and other
	/// unparsable columns become 0 through TryParse. Old gift data is cleared before refilling.
	/// </summary>
	private void OnInitialTimerGift(bool isSuccess,Table tab)
	{
		PublicHolder.Instance.NetworkCallback.Callback_GetShopPackage_Event-= OnInitialTimerGift;
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		
		if(isSuccess && tab!=null && tab.Value != null)
		{
			PublicHolder.Instance.GlobalData.AllTimerGift.ClearGiftData();
			for(int i = 0; i < tab.Value.Count; i++)
			{
				int _tag;
				if(!int.TryParse(tab.Value[i][0] , out _tag))
				{
					continue;
				}
				
				int _discount;
				int.TryParse(tab.Value[i][1] , out _discount);
				
				int _original_price;
				int.TryParse(tab.Value[i][2] , out _original_price);
				
				int _price;
				int.TryParse(tab.Value[i][3] , out _price);
				
				int _type;
				int.TryParse(tab.Value[i][4] , out _type);
				
				int _out_of_date;
				int.TryParse(tab.Value[i][5] , out _out_of_date);
				
				int _exp_due;
				int.TryParse(tab.Value[i][6] , out _exp_due);
				
				int _expiry_date_1;
				int.TryParse(tab.Value[i][7] , out _expiry_date_1);
				
				int _reward_1;
				int.TryParse(tab.Value[i][8] , out _reward_1);
				
				int _expiry_date_2;
				int.TryParse(tab.Value[i][9] , out _expiry_date_2);
				
				int _reward_2;
				int.TryParse(tab.Value[i][10] , out _reward_2);
				
				int _expiry_date_3;
				int.TryParse(tab.Value[i][11] , out _expiry_date_3);
				
				int _reward_3;
				int.TryParse(tab.Value[i][12] , out _reward_3);
				
				int _expiry_date_4;
				int.TryParse(tab.Value[i][13] , out _expiry_date_4);
				
				int _reward_4;
				int.TryParse(tab.Value[i][14] , out _reward_4);
				
				// A row is kept only with a positive original price and at least one expiry/reward
				// pair where both values are positive. For example, pairs (0,5), (3,0), (0,0) and
				// (7,10) keep the row because of the last pair.
				if(_original_price > 0 )
				{
					if( (_expiry_date_1 > 0 && _reward_1> 0) || (_expiry_date_2 > 0 && _reward_2> 0) || (_expiry_date_3 > 0 && _reward_3> 0) ||
						(_expiry_date_4 > 0 && _reward_4> 0))
					{
						PublicHolder.Instance.GlobalData.AllTimerGift.Add_TimerGift( _tag, _discount ,  _original_price ,  _price , 
													_type ,  _out_of_date , _exp_due, 
													_expiry_date_1, _reward_1 ,  _expiry_date_2 , _reward_2 , 
													 _expiry_date_3 ,  _reward_3 , _expiry_date_4 , _reward_4 );

					}
						
				}
			}
			// The button is refreshed only after a successful parse; a failure just logs.
			ShowTimeGiftBtn();
		}
		else
		{
			PublicHolder.Instance.GlobalData.Logger(" something wrong when require time limit gift ",false);
		}
	}
	
	
	//// <MONKEY>
	public void SetShowCloudDasheng()
	{
		if(TrMonkeyCloud != null)
		{
			// The cloud moves onto the ninja root at a fixed offset, and ReSetShowCloudDasheng
			// puts it back after 3.5 s.
			TrMonkeyCloud.parent = transform;
			TrMonkeyCloud.localPosition = new Vector3(-8.661652f, -33.81186f, -2f);
			Invoke("ReSetShowCloudDasheng",3.5f);
		}
	}
	public void ReSetShowCloudDasheng()
	{
		if(TrMonkeyCloud != null)
		{
			// A zero oldPos counts as no saved pose, so the cloud stays where SetShowCloudDasheng
			// put it.
			if(oldPos == Vector3.zero)
				return;
			TrMonkeyCloud.parent =  NinjaAnim.GetBoneTransform("point");
			TrMonkeyCloud.localPosition = oldPos;
			TrMonkeyCloud.localEulerAngles = oldRotation;
		}
	}
	//// </MONKEY>
	private void ShowTimeGiftBtn()
	{
		// The button is recreated when the gift box flag is off, or when gift data exists and its
		// end time is later than now. The old instance is destroyed first, so at most one exists.
		if(!PublicHolder.Instance.GlobalData.isShowGiftBox ||(PublicHolder.Instance.GlobalData.AllTimerGift != null && PublicHolder.Instance.GlobalData.AllTimerGift.GetEndTimeGiftTime() > System.DateTime.Now))
		{
			if(theObjLimitBtn !=null)
			{
				Destroy(theObjLimitBtn);
			}
			theObjLimitBtn = (GameObject)Instantiate(ObjLimitBtn);
		}
	}
	public void InitBloodSystem()
	{
		// Runs only while pvpBlood is null. Max HP is the sum of level, title and weapon bonuses,
		// and the two hurt values are negative fractions of it. For example, a max of 500 gives
		// -50 and -100. NinjaNewPvpDie is passed to NinjaBlood as its callback.
		if(pvpBlood == null)
		{
			float charLevelAddHp = CharLevelAddMaxHp();
			float levelTitleAddHp = LevelTitleAddMaxHp();
			float weaponAddHp = WeaponAddMaxHp();
			float MaxHp = charLevelAddHp + levelTitleAddHp + weaponAddHp;
			print("maxblood:"+MaxHp);
			hurtValueless = -0.1f*MaxHp;
			hurtValuemore = -0.2f*MaxHp;
			pvpBlood = new NinjaBlood(MaxHp,NinjaNewPvpDie);
		}
		
	}
	#endregion
}
