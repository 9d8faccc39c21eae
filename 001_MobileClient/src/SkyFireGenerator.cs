/*
 * Spawns SkyFire fireballs for a timed skill. BeginSkill resets the timers, picks the first
 * interval and records the x distance to the camera. Update runs only while the skill is active,
 * the state is Gaming, and weapon index 3 or the MoYanDao sword is in use. It adds frame time,
 * reports it to the ninja, and ends the skill by clearing the screen and destroying itself. It
 * spawns a fireball whenever the current random interval has passed, then keeps its x at a fixed
 * offset from the camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkyFireGenerator : MonoBehaviour {
	protected float mTimeSinceLastGen;
    public int CurrentLv;
    protected float mCurrentGenTime;
    protected bool mInSkillTime = false;
    protected float mSkillTime = 3.0f;
    
    private float mSkillBegin = 0.0f;
    /// <summary>
    /// The value is stored minus GlobalData.myfloatSecretor and read back plus it, so a read
    /// returns what was written as long as that field is unchanged in between. SkillTime uses the
    /// same pattern.
    /// </summary>
    protected float mTimeSinceSkillBegin{
        get{
            return mSkillBegin + PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
        set{
            mSkillBegin = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
    }
    
    public float MinScreenXOffset;
    public float MaxScreenXOffset = 0.5f;
    public float HeightFit = 1.5f;
    public float DepthInCamera = 2.0f;
    
	public GameObject SkyFirePrefab;
    public GameObject SkyFireForSigui;
    

	
    public Vector3 Direction = new Vector3(1.0f,-0.5f,0.0f);
	public Vector3 DirectionOffset = new Vector3(0.1f,0.1f,0.0f);
	public Transform TrNinja;
	public float MaxVelocity = 12.0f;
	public float MinVelocity = 5.0f;
	public float MaxVelocityInSkill = 8.0f;
	public float MinVelocityInSkill = 2.0f;
	public float SkillTime{
        get{
            return mSkillTime + PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
        set{
            mSkillTime = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
    }
	public float MaxTimeToGen = 3.0f;
	public float MinTimeToGen = 2.0f;
	public float MaxTimeGenInSkill = 0.5f;
	public float MinTimeGenInSkill = 0.2f;
    
	protected List<GameObject> mAllGened = new List<GameObject>();
	
	void Start () {
		TrNinja = CSNinja.singleNinja.transform;
	}
    
    /// <summary>
    /// mInSkillTime is set before genCurrentTimeToGen so that the first interval comes from the
    /// in-skill range.
    /// </summary>
    public void BeginSkill(float _time){
        mInSkillTime = true;
		mTimeSinceSkillBegin = 0.0f;
        SkillTime = _time;
		genCurrentTimeToGen();
		mTimeSinceLastGen = 0.0f;
        mDeltaToCamera = Camera.main.transform.position.x - transform.position.x;
    }
    
    protected float mDeltaToCamera = 0.0f;
    
    /// <summary>
    /// Disabling ends the skill, so Update returns early until BeginSkill is called again.
    /// </summary>
    void OnDisable(){
		mInSkillTime = false;
    }
    
    int time = 0;
    void Update () {
        if(PublicHolder.Instance.GlobalData ==null|| !mInSkillTime){
                return;
        }
		if(PublicHolder.Instance.GlobalData.theGameState != GameState.Gaming)
			return;
		
		if(PublicHolder.Instance.GlobalData.iWeaponIndex != 3 && PublicHolder.Instance.GlobalData.ninjaInUse.SwordName != SwordName.MoYanDao)
			return;		
        
       
		
		float deltaTime = CSNinja.adjustDeltaTime;
		
		mTimeSinceLastGen += deltaTime;
		
		CSNinja.singleNinja.AddSkillTime(DictionarySkillTime.MoYanDao, deltaTime);
		
		if(mInSkillTime){
			mTimeSinceSkillBegin += deltaTime;
			// Destroy only takes effect after this frame, so the rest of Update still runs, now
			// with mInSkillTime false.
			if(mTimeSinceSkillBegin >= SkillTime){
				mInSkillTime = false;
                if(CSNinja.singleNinja.isSiguiThirdSkill()){
                    CSNinja.singleNinja.ClearScreen(true,true);
                }
                else{
                    CSNinja.singleNinja.ClearScreen(true,false);
                }
				Destroy(this.gameObject);
			}
		}
		
		if(mTimeSinceLastGen >= mCurrentGenTime){
			genCurrentTimeToGen();
			if(mInSkillTime)CSAudioControl.singleAudio.PlayStoneFall();
			createFireBall();
            // The counter gives a second fireball on every other spawn; for example, spawns 2 and
            // 4 are doubled and 1 and 3 are not.
            if(CSNinja.singleNinja.inWeaponTime && PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponID == 594){
                time ++;
                if(time % 2 == 0){
                    createFireBall();
                }
            }
		}
        transform.position = new Vector3(Camera.main.transform.position.x - mDeltaToCamera,transform.position.y,transform.position.z);
	}
	
	void createFireBall(){
		GameObject go = null;
		if(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName!=NinjaName.Sigui){
			go = Instantiate(SkyFirePrefab) as GameObject;
		}
		else{
			go = Instantiate(SkyFireForSigui) as GameObject;
		}
		
		
		// A viewport y of HeightFit 1.5 places the spawn above the top of the screen.
		// DepthInCamera is the distance in front of the camera.
		float screenXOffset = Random.Range(MinScreenXOffset,MaxScreenXOffset);
		Vector3 pos = Camera.main.ViewportToWorldPoint(new Vector3(screenXOffset,HeightFit,DepthInCamera));
		go.transform.position = pos;
		// Parenting to the generator makes spawned fireballs shift with it as it follows the
		// camera's x.
		go.transform.parent = this.transform;
		SkyFire fireball = go.GetComponent<SkyFire>();
		
		// Each axis is jittered within plus or minus DirectionOffset; the default (1,-0.5,0)
		// becomes, for example, anything from (0.9,-0.6) to (1.1,-0.4).
		Vector3 directOffset = new Vector3(Random.Range(-DirectionOffset.x,DirectionOffset.x),Random.Range(-DirectionOffset.y,DirectionOffset.y),0.0f);
		
		if(!mInSkillTime){
			fireball.Velocity = Random.Range(MinVelocity,MaxVelocity);
		}
		else{
			fireball.Velocity = Random.Range(MinVelocityInSkill, MaxVelocityInSkill);
		}
		
		Vector3 dir = Direction + directOffset;
        // Zeroing z keeps the fireball moving in the XY plane.
        dir.z = 0;
		fireball.Direction = dir;
		fireball.TrNinja = TrNinja;
	}
	
	void genCurrentTimeToGen(){
		if(mInSkillTime){
			mCurrentGenTime = Random.Range(MinTimeGenInSkill,MaxTimeGenInSkill);
			mTimeSinceLastGen = 0.0f;
		}
		else{
			mCurrentGenTime = Random.Range(MinTimeToGen,MaxTimeToGen);
            // With the default range of 2 to 3 and CurrentLv 2, the interval becomes 1.4 to 2.4
            // seconds. A result at or below zero lets the check at 285 pass on every frame.
            mCurrentGenTime -= 0.3f * CurrentLv;
			mTimeSinceLastGen = 0.0f;
		}
	}
}
