/*
 * A ground enemy that moves with the level scroll, grows out of the ground once its target comes
 * within range, and registers itself in the shared AllEnemys list. Start randomises height,
 * direction and trigger distance wherever the inspector left them at zero, and flips the object
 * for Direction 2. During Gaming, Update animates growth by lowering the texture offset while
 * resizing the collider to match. It also moves the object along x and makes it sink once it
 * passes TrFallPoint. The object leaves AllEnemys and is destroyed when it falls behind the
 * camera, on Stop, or through DestroySelf or OnDestroy.
 */
using UnityEngine;

public class CSBamboo : MonoBehaviour {
	
	public Transform TrTarget;
	
	public int DistanceGrow = 200;
	
	public Texture2D picBlood;
	
	public bool isBoneBamboo;
	
	public Texture2D[] picBone;
	
	public Texture2D[] picBoneBlood;
	
	Transform myTrans;
	
	public BoxCollider myCollider;
	
	public GameObject theBamboo;
	
	public GameObject p_bambooExp;
	
	public ParticleEmitter p_earthUp;
	
	public int Direction;
	
	bool isGrowing,isAlreadyGrow;
	
	public int Height = 3;
	
	public GameObject dieEffect;
	
	public Transform TrFallPoint;
	
	public Transform TrFollowTarget;
	
	public float disgap;
	
	bool hasPlayedGrowingSound = false;
	
	// Use this for initialization
	void Start () {
		
		hasPlayedGrowingSound = false;
		
		myTrans = transform;
		
		if(isBoneBamboo)
		{
			// Integer Random.Range excludes its upper bound, so the index is 0 or 1. picBone and
			// picBoneBlood therefore need at least two entries in matching order.
			int pictureNumber = Random.Range(0,2);
			theBamboo.renderer.material.mainTexture = picBone[pictureNumber];
			picBlood = picBoneBlood[pictureNumber];
			
			
			// Half the time the bamboo's local y rotation is reset to 0; otherwise the prefab's
			// rotation is kept.
			int direction = Random.Range(0,2);
			if(direction == 0)
			{
				theBamboo.transform.localEulerAngles = new Vector3(theBamboo.transform.localEulerAngles.x,0,theBamboo.transform.localEulerAngles.z);
				
			}
		}
		
		
		// When the bamboo follows an object not named TrLastTarget, it is placed disgap to the
		// right of that object on x. Either way, y and z are zeroed.
		if(TrFollowTarget!=null && !TrFollowTarget.name.Contains("TrLastTarget"))//如果有追随
		{
			myTrans.position = new Vector3(TrFollowTarget.transform.position.x + disgap,0,0);
		}
		else
		{
			myTrans.position = new Vector3(myTrans.position.x,0,0);
		}
		// Growth starts from a texture offset y of 1, and Update lowers it.
		theBamboo.renderer.material.mainTextureOffset = new Vector2(0,1);
		
			// The integer ranges give Height 5 to 10, Direction 1 or 2, and DistanceGrow 150 to
			// 299.
			if(Height == 0)
			{
				Height = Random.Range(5,11);
			}
		
		if(Direction == 0)
		{
			Direction = Random.Range(1,3);
		}
		
		if(DistanceGrow == 0)
		{
			DistanceGrow = Random.Range(150,300);
		}
		
		// Direction 2 rotates the bamboo 180 degrees about z, moves it to local y -110 and turns
		// the dirt particles to emit downward.
		if(Direction == 2)
		{
			base.gameObject.transform.localEulerAngles = new Vector3(0,0,180);
			base.gameObject.transform.localPosition = new Vector3(base.gameObject.transform.localPosition.x,-110,base.gameObject.transform.localPosition.z);
			p_earthUp.transform.localEulerAngles = new Vector3(180,0,0);
			p_earthUp.localVelocity = new Vector3(0,-50,0);
		}
			PublicHolder.Instance.GlobalData.AllEnemys.Add(gameObject);
		
		
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(PublicHolder.Instance.GlobalData == null)
			return;
		
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming)
		{
			if(isGrowing)
			{
				if(!hasPlayedGrowingSound)
				{
					hasPlayedGrowingSound = true;
					CSAudioControl.singleAudio.PlayAu_EnBamGrow();
				}
				
				// Growth stops at offset 1 - Height*0.1, so Height 5 stops at 0.5. Each frame the
				// offset drops by 6*adjustDeltaTime. The collider's height is 100*(1-offset) and
				// its centre is -50*offset, so at offset 0.5 it is 50 tall and centred at y -25.
				if(theBamboo.renderer.material.mainTextureOffset.y > 1 - Height * 0.1f)
				{
					myCollider.size = new Vector3(10,100 * (1 - theBamboo.renderer.material.mainTextureOffset.y),10);
					myCollider.center = new Vector3(7.2f,-50 * theBamboo.renderer.material.mainTextureOffset.y,0);
					theBamboo.renderer.material.mainTextureOffset -= new Vector2(0,CSNinja.adjustDeltaTime * 6);
					// With Height 10 or more the target offset is 0 or below, so this clamp at 0
					// is what ends growth.
					if(theBamboo.renderer.material.mainTextureOffset.y < 0)
					{
						p_earthUp.minEmission = 0;
						p_earthUp.maxEmission = 0;
						isGrowing = false;
						theBamboo.renderer.material.mainTextureOffset = new Vector2(0,0);
					}
				}
				else
				{
					p_earthUp.minEmission = 0;
					p_earthUp.maxEmission = 0;
					isGrowing = false;
				}
			}
			
			else if (!isAlreadyGrow)
			{
				// This triggers once the bamboo is less than DistanceGrow ahead of TrTarget on x.
				// isAlreadyGrow stops it from triggering again.
				if(myTrans.position.x - TrTarget.position.x < DistanceGrow)
				{
					isAlreadyGrow = true;
					BambooGrow();
				}
			}
			
			
			// Once its x is at or left of TrFallPoint, the bamboo also sinks 100 units per
			// adjusted second.
			if(myTrans.position.x > TrFallPoint.position.x)
			{
				myTrans.position += Vector3.right * CSNinja.adjustDeltaTime * (100 - PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate); 
			}
			else
			{
				myTrans.position += new Vector3((100 - PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate) * CSNinja.adjustDeltaTime,-100 * CSNinja.adjustDeltaTime,0); 
			}
		
		}
		
		// This check sits outside the Gaming branch, so the object is cleared 300 units left of
		// the camera or on Stop whatever the state.
		if(myTrans.position.x < Camera.mainCamera.transform.position.x - 300 || (int)PublicHolder.Instance.GlobalData.theGameState == (int)GameState.Stop) //超出区域
		{
			RemoveFromList();
		}
			
		
	}
	
	
	void BambooGrow() //生长
	{
		
		GameObject go;
		if(Direction == 2)
		{
			go = (GameObject)Instantiate(p_bambooExp,new Vector3(transform.position.x,-50,0),Quaternion.Euler(0,0,180));
			go.transform.parent = myTrans;
		}
		else
		{
			go = (GameObject)Instantiate(p_bambooExp,new Vector3(transform.position.x,-50,0),Quaternion.identity);
			go.transform.parent = myTrans;
		}
		 
		isGrowing = true;
	}
	
	void AttackBySnake()//蛇特效
	{
		// This swaps dieEffect for the effect EffectManager returns for "Yaoji". DestroySelf
		// spawns that effect, then takes back the one ReplaceBack returns.
		GameObject go = EffectManager.Instance.ReplaceEffect("Yaoji",dieEffect.transform).gameObject;
	
		if(go != null)
		{
			dieEffect = go;
		}
	}
	void DestroySelf() //打死
	{
		CSAudioControl.singleAudio.PlayEnemyDead();
		Instantiate(dieEffect,transform.position,Quaternion.identity);
		
		GameObject go = EffectManager.Instance.ReplaceBack("Yaoji");
		if(go != null)
		{
			dieEffect = go;
		}
		// Each removal checks Contains first, so the later one in OnDestroy finds nothing to
		// remove.
		if(PublicHolder.Instance.GlobalData.AllEnemys.Contains(gameObject))
		{
			PublicHolder.Instance.GlobalData.AllEnemys.Remove(gameObject);
		}
		CSNinja.singleNinja.AddEnemyAmount(EnemyType.GroundBamboo);
		Destroy(gameObject);
	}
	
	void RemoveFromList()
	{
		if(PublicHolder.Instance.GlobalData.AllEnemys.Contains(gameObject))
		{
			PublicHolder.Instance.GlobalData.AllEnemys.Remove(gameObject);
		}
		Destroy(gameObject);
	}
	
	void PlayBloodAnim() //流血
	{
		theBamboo.renderer.material.mainTexture = picBlood;
	}
	
	void OnDestroy()
	{
		// The GlobalData null check covers the case where the shared data has already been
		// cleared.
		if(PublicHolder.Instance.GlobalData != null && PublicHolder.Instance.GlobalData.AllEnemys.Contains(gameObject))
		{
			PublicHolder.Instance.GlobalData.AllEnemys.Remove(gameObject);
		}
	}
	
	
}
