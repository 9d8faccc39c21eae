/*
 * Starts and sets up the ninja's pickup and weapon skills, and drives the mount ride that carries
 * a run from one scene to the next. Most skill methods share one pattern. They destroy the
 * previous effect object, instantiate a prefab, point its CSFollowPos at the ninja's transform,
 * hand it a count and duration, and widen NinjaColider. When GlobalData.isPauseCollectSkill is set
 * and csSkillUp.isSkillReduce is not, they also start csSkillUp's empty soul block for the skill's
 * duration. Where a method reads the one-shot isFiveYuanJian flag, that flag overrides the
 * method's duration and is cleared. A scene change runs through ChangeBG, which retries on a 0.2 s
 * Invoke until the ninja is free, then mounts it via DragonShow and AdjustDragon.
 */
using UnityEngine;
using SmoothMoves;

public partial class CSNinja : MonoBehaviour
{
    /// <summary>
    /// The water blade object is created only while TheWaterBlade is null and is reused on later
    /// calls rather than destroyed and rebuilt. Its ring count comes from the weapon's count when
    /// weapon-triggered. Otherwise it comes from _time: below 12 gives 3, 12 to under 17 gives 4,
    /// and 17 or more gives 5. For example, _time 14 gives 4 rings.
    /// </summary>
    private void CheckWaterBlade(bool isWeaponTrigger, float _time)
    {
        if (TheWaterBlade == null)
        {
            TheWaterBlade = (GameObject)Instantiate(ObjWaterBlade);
        }
        // This default of 3 only matters on the non-weapon path; the weapon path ignores count and
        // reads the weapon's count instead.
        int count = 3;
        if (!isWeaponTrigger) 
        {
            if (_time < 12)
            {
                count = 3;
            }
            else if (_time < 17)
            {
                count = 4;
            }
            else
            {
                count = 5;
            }
        }
        TheWaterBlade.GetComponent<IceRing>().TrNinja = myTrans;
        if (isWeaponTrigger)
        {
            // The int cast truncates the weapon count, so a count of 3.9 would show 3 rings.
            TheWaterBlade.GetComponent<IceRing>().ShowIceRings((int)PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.count);
        }
        else
        {
            TheWaterBlade.GetComponent<IceRing>().ShowIceRings(count);
        }
        
        TheWaterBlade.GetComponent<CSFollowPos>().Target = myTrans;
        // The collider radius is set to 10 on both paths, even though only the weapon path can
        // start a soul block below.
        NinjaColider.radius = 10;
        isHaveWaterBlade = true;
        
        // Only a weapon trigger starts the soul block here, for the weapon's lastTime. Weapon ID
        // 596 additionally fires CheckIceSword(true), so both skills start together.
        if(PublicHolder.Instance.GlobalData.isPauseCollectSkill && !csSkillUp.isSkillReduce)
        {
            if (isWeaponTrigger) 
            {
                csSkillUp.StartEmptySoulBlock(true, PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.lastTime);
                if (PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponID == 596)
                {
                    CheckIceSword(true);
                }
            }
        }
        
    }
    
    /// <summary>
    /// Steps a fire duration to a fireball count. Under 9 gives 2, 9 to under 13 gives 3, 13 to
    /// under 16 gives 4, and anything else gives 5. NaN also gives 5 because it fails every
    /// comparison. For example, 12.5 gives 3 and the phoenix's fixed 50 gives 5.
    /// </summary>
    public int GetFireNum(float _fireTime)
    {
        int count = 0;
        if (_fireTime < 9)
        {
            count = 2;
        }
        else if (_fireTime >= 9 && _fireTime < 13)
        {
            count = 3;
        }
        else if (_fireTime >= 13 && _fireTime < 16)
        {
            count = 4;
        }
        else
        {
            count = 5;
        }
        return count;
    }
    
    /// <summary>
    /// Builds a fire buff that follows the ninja. Any exception during setup is caught and only
    /// logged, so objects created before the failure stay as they are.
    /// </summary>
    public void CheckFire(bool isWeaponTrigger = false, bool isPhenix = false) 
    {
        try
        {
            int count = 0;
            // The starting 8 never survives: every branch below assigns time.
            float time = 8;
            if (!isWeaponTrigger)
            {
                if (!isPhenix)
                {
                    time = PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillTime(SkillName.Fire);
                }
                else
                {
                    // A phoenix trigger uses a fixed 50 s, which GetFireNum turns into 5
                    // fireballs.
                    time = 50;
                }
                count = GetFireNum(time);
            }
            else
            {
                time = PublicHolder.Instance.GlobalData.ninjaInUse.GetWeaponSkillTime();
                // The weapon path takes its ball count straight from the weapon and relies on the
                // clamp below to keep it in range.
                count = (int)PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.count;
            }
            if (isFiveYuanJian) 
            {
                time = 2;
                time = 10;
                isFiveYuanJian = false;
            }
            // The count is held to 2..5 whatever its source. A weapon count of 7 becomes 5, and 1
            // becomes 2.
            count = Mathf.Clamp(count, 2, 5);
            // The old buff is destroyed first, so only one fire buff follows the ninja at a time.
            if (FireBuff != null)
            {
                Destroy(FireBuff);
            }
            CSAudioControl.singleAudio.PlayAu_FireGet();
            // The Sigui ninja gets the blue variant of the buff prefab; every other ninja gets the
            // normal one.
            if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName != NinjaName.Sigui)
            {
                FireBuff = Instantiate(PreFireBuff, transform.position, Quaternion.identity) as GameObject;
            }
            else
            {
                FireBuff = Instantiate(PreFireBuff_Blue, transform.position, Quaternion.identity) as GameObject;
            }
            CSSkillFireBuff csFireBuff = FireBuff.GetComponent<CSSkillFireBuff>();
            FireBuff.GetComponent<CSFollowPos>().Target = myTrans;
            csFireBuff.InitFireCount = count;
            csFireBuff.SkillTime = time;
            csFireBuff.TrNinja = myTrans;
            csFireBuff.isWeaponTrigger = isWeaponTrigger;
            // On this path the soul block depends only on a weapon trigger and isSkillReduce, not
            // on isPauseCollectSkill.
            if (isWeaponTrigger && !csSkillUp.isSkillReduce)
            {
                csSkillUp.StartEmptySoulBlock(true, time);
            }
        }
        catch (System.Exception e)
        {
            PublicHolder.Instance.GlobalData.Logger(" check fire  exception " + e.Message, false);
        }
    }

    /// <summary>
    /// Replaces theZhenYuan and any earlier shield with a new shield that travels from a point
    /// right of the off-screen ninja marker to the ninja. time is passed to InitProShield as given:
    /// 0 by default, or 6 when isFiveYuanJian is consumed.
    /// </summary>
    public void CheckProtectShieldLv(DictionarySkillTime _skillType, float time = 0, bool isSiguiThirdSkillTag = false, bool isWeaponSkill = false)
    {
        if (theZhenYuan != null)
        {
            Destroy(theZhenYuan);
        }
        if (theProShield != null)
        {
            Destroy(theProShield);
        }
        if (isFiveYuanJian)
        {
            isFiveYuanJian = false;
            time = 6;
        }
        if (isSiguiThirdSkillTag)
        {
            theProShield = Instantiate(protectShield_gold, myTrans.position , Quaternion.identity) as GameObject;
        }
        else
        {
            theProShield = Instantiate(protectShield, myTrans.position, Quaternion.identity) as GameObject;
        }
        CSAudioControl.singleAudio.PlayAu_ThuGet();
        // Random.Range with int arguments excludes the upper bound, so the start point is 60 to
        // 199 units right of TrNinjaPos_NoSeen.
        theProShield.GetComponent<CSProShield>().V3StartPos = csBtnManager.TrNinjaPos_NoSeen.position + new Vector3(Random.Range(60,200),0,0);
        theProShield.GetComponent<CSProShield>().V3EndPos = myTrans.position;
        theProShield.GetComponent<CSProShield>().InitProShield(_skillType, time);
        theProShield.transform.GetComponent<CSFollowPos>().Target = myTrans;
        // Camera following and ninja movement stop during the 0.25 s shake. iTween's oncomplete
        // then calls NinjaMoveAfterShakeCamera on this object, which sets the move factor to 2 and
        // re-enables the camera.
        csCamera.enabled = false;
        flmoveFactor = 0;
        iTween.ShakePosition(Camera.mainCamera.gameObject, iTween.Hash("y", 10, "time", 0.25f, "oncomplete", "NinjaMoveAfterShakeCamera", "oncompletetarget", gameObject));

        NinjaColider.radius = 110;
        if (isWeaponSkill && !csSkillUp.isSkillReduce)
        {
            csSkillUp.StartEmptySoulBlock(true, time);
        }
        
    }

    /// <summary>
    /// Starts the thunder shield with a strike count. The GuangJian sword or weapon index 1 uses
    /// the weapon count clamped to 2..7; anything else uses 3. time only feeds one branch of the
    /// soul-block duration below.
    /// </summary>
    public void CheckThunderLv(DictionarySkillTime _skillType)
    {
        float time = 10;
        time = PublicHolder.Instance.GlobalData.ninjaInUse.GetWeaponSkillTime();
        int count = 2;
        if (PublicHolder.Instance.GlobalData.ninjaInUse.SwordName == SwordName.GuangJian || PublicHolder.Instance.GlobalData.iWeaponIndex == 1)
        {
            count = (int)PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.count;
            count = Mathf.Clamp(count, 2, 7);
        }
        else
        {
            count = 3;
        }
        if (theThuShield != null)
        {
            Destroy(theThuShield);
        }
        // The soul block length is derived from count. With a nonzero weapon index, count becomes
        // 6, giving 6 × 0.8 + 2 = 6.8 s. With index 0, most swords give count × 0.72 + 2, so a
        // count of 3 gives 4.16 s.
        if (PublicHolder.Instance.GlobalData.isPauseCollectSkill && !csSkillUp.isSkillReduce)
        {
            if (PublicHolder.Instance.GlobalData.iWeaponIndex != 0)
            {
                if (PublicHolder.Instance.GlobalData.iWeaponIndex != 0)
                {
                    // This 6 replaces the clamped count and is also the count InitThuShield
                    // receives below.
                    count = 6;
                }
                csSkillUp.StartEmptySoulBlock(true, count * 0.8f + 2);
                
            }
            else
            {
                if (PublicHolder.Instance.GlobalData.ninjaInUse.SwordName == SwordName.IPHONE20)
                {
                    csSkillUp.StartEmptySoulBlock(true, time + 1);
                }
                else
                {
                    csSkillUp.StartEmptySoulBlock(true, count * 0.72f + 2);
                }
            }
        }
        theThuShield = Instantiate(thuShield, myTrans.position, Quaternion.identity) as GameObject;
        theThuShield.GetComponent<CSFollowPos>().Target = myTrans;
        // While isThundering is true, ChangeBG refuses to start a scene change.
        isThundering = true;
        theThuShield.GetComponent<CSI_thuShield>().InitThuShield(_skillType, count);
        NinjaColider.radius = 50;
        flCurChaseTime = 0;
        // If a boost is running, each shadow is told to stop following the ninja once thunder
        // starts.
        if (isOnBoosting)
        {
            for (int i = 0; i < theShadow.Length; i++)
            {
                if (theShadow != null)
                {
                    theShadow[i].GetComponent<CSNinjaShadowBehaviour>().ShadowNotFollow();
                }
            }
        }

    }

    /// <summary>
    /// Spawns the second dragon at TrCoinDes's x and y with z 0. If the previous one still exists,
    /// it is destroyed and the call retried 0.1 s later. Unity's Destroy only takes effect at the
    /// end of the frame, so the reference is still non-null during this call.
    /// </summary>
    private void CallAnotherDragon()
    {
        if (theDragon2 != null)
        {
            Destroy(theDragon2);
            Invoke("CallAnotherDragon", 0.1f);
            return;
        }
        if (theDragon2 == null)
        {
            theDragon2 = (GameObject)(Instantiate(Dragon, new Vector3(TrCoinDes.position.x, TrCoinDes.position.y, 0), Quaternion.identity));
        }
        CSI_Dragon csdragon = theDragon2.GetComponent<CSI_Dragon>();
        csdragon.TrFollowPos = myTrans;
        // The second dragon uses the second disappear point, hit speed 4 and index 2, against 5
        // and 1 for the first.
        csdragon.TrDisappearPos = TrDragonDisPos[1];
        csdragon.fHaveDragonTime = iDragonTime;
        csdragon.iHitSpeed = 4;
        csdragon.iDragonIndex = 2;
    }

    /// <summary>
    /// The first dragon lasts 16 s with a nonzero weapon index, otherwise the weapon skill time.
    /// The retry after Destroy reruns the whole method, so the time is recomputed each attempt.
    /// </summary>
    public void CheckDragonLv()
    {
        if (PublicHolder.Instance.GlobalData.iWeaponIndex != 0)
        {
            iDragonTime = 16;
        }
        else 
        {
            iDragonTime = PublicHolder.Instance.GlobalData.ninjaInUse.GetWeaponSkillTime();

        }
        if (theDragon != null)
        {
            Destroy(theDragon);
            Invoke("CheckDragonLv", 0.1f);
            return;
        }
        if (theDragon == null)
        {
            theDragon = (GameObject)(Instantiate(Dragon, new Vector3(TrCoinDes.position.x, TrCoinDes.position.y, 0), Quaternion.identity));
        }
        CSAudioControl.singleAudio.PlayAu_SkillGetDoubleDragon();
        CSI_Dragon csdragon = theDragon.GetComponent<CSI_Dragon>();
        csdragon.TrFollowPos = myTrans;
        csdragon.TrDisappearPos = TrDragonDisPos[0];
        csdragon.fHaveDragonTime = iDragonTime;
        csdragon.iHitSpeed = 5;
        csdragon.iDragonIndex = 1;
        // The partner dragon follows half a second later through CallAnotherDragon.
        Invoke("CallAnotherDragon", 0.5f);
        if (PublicHolder.Instance.GlobalData.isPauseCollectSkill && !csSkillUp.isSkillReduce)
        {
            // The soul block runs 0.5 s past iDragonTime, matching the delay of the second dragon.
            csSkillUp.StartEmptySoulBlock(true, iDragonTime + 0.5f);
            // Weapon ID 590 adds 8 s to the first dragon only. CallAnotherDragon later reads the
            // unchanged iDragonTime.
            if (PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponID == 590)
            {
                csdragon.fHaveDragonTime = iDragonTime + 8;
            }
        }
    }

    /// <summary>
    /// Replaces any earlier TianLun with a new one tied to the ninja. No duration is set here.
    /// </summary>
    public void CheckTianLunLv()
    {
        if (theTianLun != null)
        {
            Destroy(theTianLun);
        }
        theTianLun = (GameObject)Instantiate(TianLun, myTrans.position, Quaternion.identity);       
        theTianLun.GetComponent<CSTianLun>().TrNinja = myTrans;
        theTianLun.GetComponent<CSFollowPos>().Target = myTrans;
    }

    /// <summary>
    /// The fire rain always lasts the weapon skill time; the initial 8 is overwritten before use.
    /// </summary>
    public void CheckFireRain()
    {
        float time = 8;
        time = PublicHolder.Instance.GlobalData.ninjaInUse.GetWeaponSkillTime();
        if (theFireRain != null)
        {
            Destroy(theFireRain);
        }
        theFireRain = (GameObject)Instantiate(ObjFireRain);
        theFireRain.GetComponent<SkyFireGenerator>().BeginSkill(time);
        if (PublicHolder.Instance.GlobalData.isPauseCollectSkill && !csSkillUp.isSkillReduce)
        {
            csSkillUp.StartEmptySoulBlock(true, time);
        }
    }
    
    /// <summary>
    /// Target of a by-name Invoke; CheckBoostLevel cancels any pending call before a new boost.
    /// </summary>
    private void DisableShadowCamera()
    {
        ObjCameraShadow.SetActive(false);
    }

    //for boost Level
    public void CheckBoostLevel(bool isWeaponTrigger = false, float fixTime = 4, bool isBuySkillBallTrigger = false)
    {

        if (ParLine == null)       // re-allocate resource
        {
            var o = (GameObject)Instantiate(ObjParLine);
            ParLine = o.GetComponent<ParticleSystem>();
        }
        CSAudioControl.singleAudio.PlayAu_WindGet();
        // time comes from the Boost skill or from the weapon. fixTime acts as a sentinel: 100
        // forces 4 s and 10 forces SIGUIRUNTIME, while any other value, the default 4 included,
        // changes nothing. isFiveYuanJian then forces 3, and a skill ball adds 1. For example, a
        // weapon time of 6 with a skill ball gives 7, so flHaveBoostTime is 6.
        float time = 2;
        if (!isWeaponTrigger)
        {
            time = PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillTime(SkillName.Boost);
        }
        else
        {
            time = PublicHolder.Instance.GlobalData.ninjaInUse.GetWeaponSkillTime();
        }
        if (fixTime == 100)
        {
            time = 4;
        }
        if (fixTime == 10)
        {
            time = SIGUIRUNTIME;
        }
        if (isFiveYuanJian)
        {
            isFiveYuanJian = false;
            time = 3;
        }
        
        if (isBuySkillBallTrigger)
        {
            time++;
        }
        
        // Removes a DisableShadowCamera call still pending by name, so it cannot fire during this
        // boost.
        CancelInvoke("DisableShadowCamera");
        // Only the first of chained boosts records flPreMoveRate, so a boost started during
        // another keeps the rate saved before either began.
        if (!isOnBoosting)
        {
            isOnBoosting = true;
            isWaitBoosting = true;
            flPreMoveRate = PublicHolder.Instance.GlobalData.flmoveRate;
        }
        isBoostWeapon = isWeaponTrigger;
        // The boost timer runs one second less than time, while the weapon soul block below runs
        // one second more.
        flHaveBoostTime = time - 1;
        NinjaColider.radius = 100;
        flCurChaseTime = 0;
        if (PublicHolder.Instance.GlobalData.isPauseCollectSkill && !csSkillUp.isSkillReduce)
        {
            if (isWeaponTrigger)
            {
                csSkillUp.StartEmptySoulBlock(true, time + 1);    
            }
        }
        // For the monkey ninja the cloud is hidden, and a flying ninja is switched to falling.
        if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.monkey)
        {
            HideCloud();
            if (isFly)
            {
                NinjaAnim.animation.Play("fall");
                isFly = false;
                isDown = true;
            }
        }
        // Weapon ID 592 lengthens the boost by 2 s after all the other adjustments.
        if (PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponID == 592)
        {
            flHaveBoostTime += 2;
        }
    }
    //风刃动画
    private void CheckWindBlade()
    {
        // Replaces any earlier wind blade with one placed on the ninja and following its
        // transform.
        if (theWindBlade != null)
        {
            Destroy(theWindBlade);
        }
        theWindBlade = (GameObject)Instantiate(ObjWindBlade);
        theWindBlade.transform.position = transform.position;
        theWindBlade.GetComponent<CSFollowPos>().Target = transform;
    }

    /*********风刃放出技能子弹****************/
    public void SetSendBlade(GameObject ObjWindBullet){
        // Stores the bullet prefab, resets the angle and both timers, and arms the firing loop in
        // judgeSendBlade. skillObject is made once and parented to the main camera, so later
        // bullets hang under it and move with the view.
        this.ObjWindBullet = ObjWindBullet;
        now_angle = startAngle;
        pre_time = 0f;
        now_time = 0f;
        isSendBlade = true;
        if (skillObject == null) {
            skillObject = new GameObject();
            skillObject.transform.parent = Camera.main.transform;
        }
        

    }
    private void judgeSendBlade(){
        // Time builds up by adjustDeltaTime, and one bullet fires whenever delta_time has passed
        // since the last shot. pre_time jumps to now_time rather than adding delta_time, so a long
        // frame fires at most one bullet and drops the overshoot.
        now_time += adjustDeltaTime;
        if (now_time - pre_time >= delta_time) {
            SendRingBlade();
            pre_time = now_time;
        }
        // Firing stops once max_time has built up; SetSendBlade must be called again to restart.
        if(now_time >= max_time){
            isSendBlade = false;
        }
    }
    private void SendRingBlade(){
        // With no prefab stored, the step does nothing, but judgeSendBlade's timers still advance.
        if (ObjWindBullet == null) {
            return;
        }
        GameObject bullet = (GameObject)Instantiate(ObjWindBullet);
        bullet.transform.position = transform.position;
        bullet.transform.parent = skillObject.transform;
        CSWindBullet csBullet = bullet.GetComponent<CSWindBullet>();
        csBullet.Target = null;
        // The angle advances before firing, so the first bullet leaves at startAngle +
        // delta_angle. Direction (sin, cos) measures from +y toward +x, in radians as Mathf.Sin
        // expects.
        now_angle += delta_angle;
        csBullet.setDirection(new Vector3(Mathf.Sin(now_angle), Mathf.Cos(now_angle), 0),sendSpeed);
        csBullet.isSendRing = true;
    }

    private void NinjaMoveAfterShakeCamera()
    {
        // Restores movement and camera following that CheckProtectShieldLv stopped for the shake.
        flmoveFactor = 2;
        csCamera.enabled = true;
    }
    
    //for Coin Follow
    private void CoinFollowWarning()
    {
        // CoinFollowWarning and CoinFollowAppear call each other by Invoke: 0.1 s hidden, then 0.2
        // s shown. The blinking repeats as long as theCoinFollow still refers to a live object.
        if (theCoinFollow != null)
        {
            theCoinFollow.SetActive(false);
            Invoke("CoinFollowAppear", 0.1f);
        }
    }
    
    private void CoinFollowAppear()
    {
        if (theCoinFollow != null)
        {
            theCoinFollow.SetActive(true);
            Invoke("CoinFollowWarning", 0.2f);
        }
    }
    
    
    

    /// <summary>
    /// Same as CallAnotherDragon but with the gold prefab, including the destroy-and-retry step.
    /// </summary>
    private void CallAnotherGoldDragon()
    {
        if (theDragon2 != null)
        {
            Destroy(theDragon2);
            Invoke("CallAnotherGoldDragon", 0.1f);
            return;
        }
        if (theDragon2 == null)
        {
            theDragon2 = (GameObject)(Instantiate(Dragon_Gold, new Vector3(TrCoinDes.position.x, TrCoinDes.position.y, 0), Quaternion.identity));
        }
        CSI_Dragon csdragon = theDragon2.GetComponent<CSI_Dragon>();
        csdragon.TrFollowPos = myTrans;
        csdragon.TrDisappearPos = TrDragonDisPos[1];
        csdragon.fHaveDragonTime = iDragonTime;
        csdragon.iHitSpeed = 4;
        csdragon.iDragonIndex = 2;
    }
    
    /// <summary>
    /// Unlike CheckDragonLv, the gold pair always lasts the weapon skill time, with no override for
    /// a nonzero weapon index.
    /// </summary>
    public void CheckGoldDragonLv()
    {
            iDragonTime = PublicHolder.Instance.GlobalData.ninjaInUse.GetWeaponSkillTime();
        if (theDragon != null)
        {
            Destroy(theDragon);
            Invoke("CheckGoldDragonLv", 0.1f);
            return;
        }
        if (theDragon == null)
        {
            theDragon = (GameObject)(Instantiate(Dragon_Gold, new Vector3(TrCoinDes.position.x, TrCoinDes.position.y, 0), Quaternion.identity));
        }
        CSAudioControl.singleAudio.PlayAu_SkillGetDoubleDragon();
        CSI_Dragon csdragon = theDragon.GetComponent<CSI_Dragon>();
        csdragon.TrFollowPos = myTrans;
        csdragon.TrDisappearPos = TrDragonDisPos[0];
        csdragon.fHaveDragonTime = iDragonTime;
        csdragon.iHitSpeed = 5;
        csdragon.iDragonIndex = 1;
        Invoke("CallAnotherGoldDragon", 0.5f);
        if (PublicHolder.Instance.GlobalData.isPauseCollectSkill && !csSkillUp.isSkillReduce)
        {
            csSkillUp.StartEmptySoulBlock(true, iDragonTime + 0.5f);
            if (PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponID == 590)
            {
                csdragon.fHaveDragonTime = iDragonTime + 8;
            }
        }
    }
    
    /// <summary>
    /// Auto-collect lasts 20 s, or 12 s when isFiveYuanJian is consumed. The earlier follower
    /// object is destroyed before a new one is made.
    /// </summary>
    public void CheckAutoCoinLv(bool isWeaponTrigger = false)
    {
        if (isFiveYuanJian)
        {
            flHaveAutoCoinTime = 12;
            isFiveYuanJian = false;
        }
        else
        {
            flHaveAutoCoinTime = 20;
        }
        if (theCoinFollow != null)
        {
            Destroy(theCoinFollow);
        }
        // The follower prefab is loaded from Resources only once and then cached in ObjCoinFollow.
        if (ObjCoinFollow == null)
        {
            ObjCoinFollow = Resources.Load("12CoinFollow", typeof(GameObject)) as GameObject;
        }
        theCoinFollow = Instantiate(ObjCoinFollow, myTrans.position, Quaternion.identity) as GameObject;
        theCoinFollow.transform.GetComponent<CSFollowPos>().Target = myTrans;
        // Turns on the global auto-collect flag.
        PublicHolder.Instance.GlobalData.isAutoGetCoin = true;
        if (PublicHolder.Instance.GlobalData.isPauseCollectSkill && !csSkillUp.isSkillReduce)
        {
            csSkillUp.StartEmptySoulBlock(true, flHaveAutoCoinTime);
        }

    }
    
    /// <summary>
    /// Caches the run's score, coin and kill bonuses from the title and the ninja in use.
    /// </summary>
    private void CheckEnergyLv()
    {
        Add_Level = PublicHolder.Instance.GlobalData.Title.GetLevelAdd();
        Add_Character = PublicHolder.Instance.GlobalData.ninjaInUse.GetNinjaScoreAdd();
        Add_Weapon = PublicHolder.Instance.GlobalData.ninjaInUse.GetWeaponScoreAdd();
        // Percentages become fractions here; a skill time of 25 gives 0.25.
        flEnergyAdd = PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillTime(SkillName.AbsorbEnergy)*0.01f;
        // The level bonus is counted in Add_Coin as well as in Add_Level.
        Add_Coin = PublicHolder.Instance.GlobalData.ninjaInUse.GetTotalCoinAdd() + PublicHolder.Instance.GlobalData.Title.GetLevelAdd();
        fSpecialKillRate = PublicHolder.Instance.GlobalData.ninjaInUse.GetSpecialKillRate() * 0.01f;
        // iFanTuanIndex 1 adds 5 and 2 adds 10 to Add_Other; 3 adds 0.2 to the special kill rate.
        // Add_Other is added to rather than set, so each call adds again.
        if (PublicHolder.Instance.GlobalData.iFanTuanIndex == 1)
        {
            Add_Other += 5;
        }
        else if (PublicHolder.Instance.GlobalData.iFanTuanIndex == 2)
        {
            Add_Other += 10;
        }
        else if (PublicHolder.Instance.GlobalData.iFanTuanIndex == 3)
        {
            fSpecialKillRate += 0.2f;
        }
         
    }
    /// <summary>
    /// Returns 2 for the six ninja names listed and 0 for every other ninja.
    /// </summary>
    private int CharactorSpecalAdd()
    {
        switch (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName)
        {
            case NinjaName.XiaoShimei:
            case NinjaName.monkey:
            case NinjaName.Sigui:
            case NinjaName.Baifa:
            case NinjaName.Yaoji:
            case NinjaName.JueYing:
                return 2;
            default:
                return 0;
        }

    }
    
    #region For Escape
    
    
    private void CheckChaseLv(bool isNextLv = false) 
    {
        // Both the fixed and the running chase time start from the EscapeSpeed skill time.
        fFixChaseTime = flCurChaseTime = PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillTime(SkillName.EscapeSpeed);
    }
    
    #endregion
        
    #region Ninja Action

    private void ChangeToGreyColor()
    {
        // Sets the global shader factor straight to 1 with no transition.
        Shader.SetGlobalFloat("_NotColor_GreyFactor", 1);
    }
    /// <summary>
    /// Only sets state: skill trigger off, grey factor 1 and the normal colour flag on. This method
    /// changes no shader value itself.
    /// </summary>
    public void NormalChangeToColor()
    {
        isSkillTrigger = false;
        fGreyFactor = 1;
        isNormalChangeToColor = true;
    }
    /// <summary>
    /// Starts a circular colour change centred on the ninja, with the radius at 0.
    /// </summary>
    public void CircleChangeToColor()
    {
        isSkillTrigger = false;
        isCircleChangeToColor = true;
        fRadius = 0;
        TrCirclePos.position = myTrans.position;
    }
    
    /// <summary>
    /// The grey circle starts at radius 500, the opposite end from CircleChangeToColor's 0, and
    /// sets the shader factor to -1.
    /// </summary>
    private void CircleChangeToGrey()
    {
        Shader.SetGlobalFloat("_NotColor_GreyFactor", -1);
        isCircleChangeToGrey = true;
        fRadius = 500;
        TrCirclePos.position = myTrans.position;
    }
    #endregion
    
    #region GoToOtherScene
    
    /// <summary>
    /// Starts a scene change. The mount is readied, the horn sounds at 1.7 s, the distance
    /// countdown appears at 1.5 s, and the screen is cleared.
    /// </summary>
    public void GoToNewScene(int distance)
    {
        PublicHolder.Instance.GlobalData.isFireFly = false;
        AdjustDragon();
        TrDragon.gameObject.SetActive(true);
        // This reparents the mount to the camera, replacing the ninja parent that AdjustDragon has
        // just set.
        TrDragon.parent = Camera.main.transform;
        DragonAnim.animation.Play("fly");
        DragonAnim.updateColors = true;
        TrDragon.GetComponent<CSDragonMove>().DragonStartToMove();
        Invoke("PlayHornSound", 1.7f);
        NinjaAnim.animation.Play("haojiao");
        PlayNinjaHeadAnim(3, 2);
        iDistance = distance;
        Invoke("NewSceneCountDown", 1.5f);
        ClearScreen(false, false);
    }

    private void PlayHornSound()
    {
        CSAudioControl.singleAudio.PlayAu_Horn();
    }
    
    private void SelectDragon()
    {
        // Any index outside 0..DragonKind-2 resets to 0. The enum value is the index plus one, and
        // names the switch doesn't list fall back to the first transporter.
        if (iDragonIndex < 0 || iDragonIndex >= PublicHolder.Instance.GlobalData.DragonKind - 1)
        {
            iDragonIndex = 0;
        }
        DragonName _DragonName = (DragonName)(iDragonIndex + 1);
        switch (_DragonName)
        {
            case DragonName.BlackDragon:
                TrDragon = Transporter[0];
                DragonAnim = AnimTransporter[0];
                break;
            case DragonName.GreenDragon:
                TrDragon = Transporter[1];
                DragonAnim = AnimTransporter[1];
                break;
            case DragonName.CuteDragon:
                TrDragon = Transporter[2];
                DragonAnim = AnimTransporter[2];
                break;
            case DragonName.Phenix:
                TrDragon = Transporter[3];
                DragonAnim = AnimTransporter[3];
                break;
            case DragonName.Satan:
                TrDragon = Transporter[4];
                DragonAnim = AnimTransporter[4];
                break;
            default:
                TrDragon = Transporter[0];
                DragonAnim = AnimTransporter[0];
                break;
        }
    }
    
    // The cloud-top scene shown between two scenes, and which (scene, jiazi) pair of which
    // iSceneIdx the run is on.
    GameObject ObjCurSkyScene;
    /// <summary>
    /// Holds the iSceneIdx array last seen. PrepareForNewScene compares it by reference to detect a
    /// new run.
    /// </summary>
    int[] iSceneIdxInUse;
    /// <summary>
    /// Pair number into iSceneIdx; pair n occupies elements 2n and 2n+1.
    /// </summary>
    int iScenePair;

    /// <summary>
    /// Readies the mount in use to carry the ninja: picks its transporter, dresses it in its
    /// texture ("_up" once evolved, as on the dragon screen), shows it and hangs it under the
    /// ninja. The Update moves it from where it is to v3DragonPos, just under the ninja.
    /// </summary>
    private void AdjustDragon()
    {
        SelectDragon();
        // The previous texture copy and its source are released first, so repeated rides don't
        // pile up copies.
        DestroyDragonTexture();
        string strTex = "dragon" + iDragonIndex.ToString();
        // DragonList is indexed with the same plus-one offset that SelectDragon uses for the enum.
        if (PublicHolder.Instance.GlobalData.DragonList[iDragonIndex + 1].isEvolve)
        {
            strTex += "_up";
        }
        // If no texture loads under that name, the material keeps whatever texture it already had.
        picDragon = Resources.Load(strTex, typeof(Texture2D));
        if (picDragon != null)
        {
            // The material receives a copy, which DestroyDragonTexture can later destroy without
            // touching the loaded source.
            thePic = (Texture2D)Instantiate(picDragon);
            TrDragon.renderer.material.mainTexture = thePic;
        }
        TrDragon.gameObject.SetActive(true);
        TrDragon.parent = myTrans;
        // The target sits 20 units below the ninja and 1 unit behind, in the ninja's local space.
        v3DragonPos = new Vector3(0f, -20f, 1f);
        DragonAnim.animation.Play("fly");
    }

    /// <summary>
    /// Releases the mount's texture copy and its loaded source.
    /// </summary>
    private void DestroyDragonTexture()
    {
        if (thePic != null)
        {
            Destroy(thePic);
            thePic = null;
        }
        if (picDragon != null)
        {
            // The source asset is unloaded only after the copy made from it has been destroyed.
            Resources.UnloadAsset(picDragon);
            picDragon = null;
        }
    }

    /// <summary>
    /// Ends a ride: the mount flies off (Update parks it once it is out of sight) and the ninja
    /// jumps off and falls back onto the track, where the landing restores control.
    /// </summary>
    private void DragonOut()
    {
        // Movement stops and the action is disabled; isSceneJump marks the jump off the mount.
        isDragonOut = true;
        isDisableNinjaAction = true;
        speed = 0f;
        isSceneJump = true;
        if (!isDying)
        {
            NinjaAnim.animation.Play("jump");
        }
    }

    /// <summary>
    /// Starts the cloud ride up into the sky.
    /// </summary>
    private void PlayCloudMoveAnim()
    {
        // The cloud is shown through CSOnEnable when it has one; otherwise it is simply activated.
        CSOnEnable cloudShow = ObjCloud.GetComponent<CSOnEnable>();
        if (cloudShow != null)
        {
            cloudShow.Show();
        }
        else
        {
            ObjCloud.SetActive(true);
        }
        ObjCloud.GetComponent<CSCloudControl>().CloundMove();
    }

    /// <summary>
    /// Once the ninja is in the air, whatever is left of the old scene's enemies goes.
    /// </summary>
    private void ClearScreenWhenFlyToSky()
    {
        ClearWhenOver(true);
    }

    /// <summary>
    /// Hides the scene being left while the ride goes up.
    /// </summary>
    public void DisableCurScene()
    {
        if (ObjCurInnerScene != null)
            ObjCurInnerScene.SetActive(false);
        if (ObjCurOuterScene != null)
            ObjCurOuterScene.SetActive(false);
        // The background is hidden here, and PrepareForNewScene turns it on again.
        GameBG.SetActive(false);
    }

    /// <summary>
    /// Shows a cloud-top scene under the camera for the ride between scenes.
    /// </summary>
    public void ShowDragonSky()
    {
        // Scene choice 3 marks the sky phase; PrepareForNewScene sets 2.
        intSceneChoice = 3;
        if (ObjCurSkyScene != null)
            Destroy(ObjCurSkyScene);
        if (SkyScene.Length > 0)
        {
            // The sky is chosen by the current pair number before PrepareForNewScene advances it.
            // For example, pair 3 with two skies picks the second one. An empty SkyScene array
            // shows no sky.
            ObjCurSkyScene = (GameObject)Instantiate(SkyScene[iScenePair % SkyScene.Length]);
            ObjCurSkyScene.transform.parent = Camera.mainCamera.transform;
            ObjCurSkyScene.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Builds the next scene of the run before landing. iSceneIdx holds (scene, jiazi) pairs,
    /// one per scene; the run's first pair is used at the start, so each change moves on one pair
    /// and wraps after the last. A scene outside the scene arrays falls back to 0, as at the start.
    /// </summary>
    public void PrepareForNewScene()
    {
        if (ObjCurSkyScene != null)
            Destroy(ObjCurSkyScene);
        // A new run parses a new iSceneIdx, which restarts the count.
        if (iSceneIdxInUse != iSceneIdx)
        {
            iSceneIdxInUse = iSceneIdx;
            iScenePair = 0;
        }
        // With six entries (three pairs), successive changes give pairs 1, 2, then 0, since 3 × 2
        // = 6 is no longer inside the array.
        iScenePair++;
        if (iScenePair * 2 >= iSceneIdx.Length)
            iScenePair = 0;
        // An empty array leaves iScenePair at 0 after the wrap, so this guard falls back to scene
        // 0.
        int idx = (iScenePair * 2 < iSceneIdx.Length) ? iSceneIdx[iScenePair * 2] : 0;
        if (idx < 0 || idx >= OuterScene.Length)
            idx = 0;
        GameBG.SetActive(true);
        InitScene(idx);
        // A nonzero second value in the pair also sets up the game background for that scene.
        if (iScenePair * 2 + 1 < iSceneIdx.Length && iSceneIdx[iScenePair * 2 + 1] != 0)
            InitGameBG(idx, true);
        // Fireflies are on only when the new scene is scene 0.
        PublicHolder.Instance.GlobalData.isFireFly = (idx == 0);
        intSceneChoice = 2;
        // The track comes back up from where the take-off sank it.
        TrLinesContainer.position = new Vector3(TrLinesContainer.position.x, 0f, TrLinesContainer.position.z);
        TrLineChasePoint.position = new Vector3(TrLineChasePoint.position.x, TrLinesContainer.position.y, TrLineChasePoint.position.z);
    }

    /// <summary>
    /// The ninja, still riding, comes down from above into the new scene; Update lowers it and
    /// slides the view, then sends the mount off.
    /// </summary>
    public void NinjaShowOnNewScene()
    {
        // The ninja is lifted to y 200 and the camera shifted 400 units before the descent.
        myTrans.position = new Vector3(myTrans.position.x, 200f, myTrans.position.z);
        csCamera.offsetX = 400f;
        isShowOnNewScene = true;
    }

    private void NewSceneCountDown()
    {
        // The horn countdown object is made once and reused, placed relative to the main camera.
        if (theHornCD == null)
        {
            theHornCD = (GameObject)(Instantiate(ObjHornCD));
        }
        theHornCD.transform.parent = Camera.mainCamera.transform;
        theHornCD.transform.localPosition = new Vector3(0, 160, 360);
        // The ninja's DragonName minus one picks the countdown style; values outside
        // 0..DragonKind-1 use 0.
        int index = (int)PublicHolder.Instance.GlobalData.ninjaInUse.DragonName - 1;
        if (index < 0 || index > PublicHolder.Instance.GlobalData.DragonKind - 1)
        {
            index = 0;
        }
        theHornCD.GetComponent<CSChangeBGCD>().StartCountDown(iDistance, index);
    }
    
    #endregion
    
    #region For Baifa
    
    /// <summary>
    /// Target of a by-name Invoke; it only lowers the flag.
    /// </summary>
    private void ForceBaifaGodSkillFalse()
    {
        isBaifaGodSkill = false;
    }
    #endregion
    public void ChangeBG()
    {
        PublicHolder.Instance.GlobalData.Logger(" change bg  " + isDisableNinjaAction + " baifa gold " + isBaifaGodSkill, false);
        // A change starts only when the ninja is at or below y 20 and no boost, disabled action,
        // dying, thunder or Baifa god skill blocks it.
        if (!isOnBoosting && !isDisableNinjaAction && myTrans.position.y <= 20f && !isDying && !isThundering && !isBaifaGodSkill)
        {
            HidePressHint();
            EndIniting();
            isChangingBG = true;
            // The move rate is saved here, as the other rides do: the cloud restores it on landing.
            flPreMoveRate = PublicHolder.Instance.GlobalData.flmoveRate;
            // Every ride flag is reset, so state left from an earlier ride cannot carry into this
            // one.
            isDragonNinjaDown = false;
            isDragonToNinja = false;
            isDragonBGMoveDown = false;
            isDragonNinjaToPos1 = false;
            isDragonNinjaToPos2 = false;
            isShowOnNewScene = false;
            isDragonOut = false;
            isSceneJump = false;
            isSceneDown = false;
            isScenePlace = false;
            isDisableNinjaAction = true;
            CancelNinjaAction();
            DragonShow();
            myTrans.localEulerAngles = Vector3.zero;
            if (!isDying)
            {
                NinjaAnim.animation.Play("fall");
            }
            TrailRender.localPosition = new Vector3(0, 0, 2);
            ChangeHeadZDeath(true);
            // Each ride that starts adds fDragonScoreAdd to the score bonus.
            Add_Other += fDragonScoreAdd;
        }
        else
        {
            // A refused attempt ends whatever blocked it. It zeroes the boost and god-skill
            // timers, sets csSkillUp.fCurTime to 1 outside weapon time, drops a high ninja back
            // down and stops the rush.
            iChangeBGCount++;
            if (isOnBoosting)
            {
                flHaveBoostTime = 0;
                if (!inWeaponTime)//isWeapon
                {
                    csSkillUp.fCurTime = 1;
                }
            }
            if (isBaifaGodSkill)
            { 
                flBaifaGodSkillTime = 0;
                if (!inWeaponTime)//isWeapon
                {
                    csSkillUp.fCurTime = 1;
                }
            }
            if (myTrans.position.y > 20)
            {
                if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.monkey)
                {
                    HideCloud();
                }
                NinjaAnim.animation.Play("fall");
                isDown = true;
                myTrans.localEulerAngles = Vector3.zero;
                isSkyToOtherSide = false;
            }
            if (isOpenRush)
            {
                fRushingTime = 0;
            }
            // After 40 refusals, about 8 s at 0.2 s apart, the blocking flags are cleared by
            // force. The height check still applies on the next try.
            if (iChangeBGCount >= 40)
            {
                isOnBoosting = false;
                isDisableNinjaAction = false;
                isDying = false;
                isThundering = false;
                isBaifaGodSkill = false;
            }
            // The change is retried every 0.2 s until the guard passes.
            Invoke("ChangeBG", 0.2f);
        }
    }

    #region  flash screen
        /// <summary>
        /// Marks the mount as coming down to the ninja, then readies it through AdjustDragon.
        /// </summary>
        private void DragonShow()
        {
            isDragonNinjaDown = true;
            isDragonToNinja = true;
            AdjustDragon();
        }
    
    #endregion
}
