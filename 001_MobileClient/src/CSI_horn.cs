using UnityEngine;

/// <summary>
/// CSI_horn.cs
/// 碧盾蜥-抓取技能
/// </summary>
public class CSI_horn : MonoBehaviour {
	
	public Transform TrNinja;
	public Transform TrHorn;
	private Transform myTrans;
	private bool isPassNinja;
	private bool isToNinja;
	public float angle;
	public int Distance;
	public GameObject ObjExp;
	public Transform TrCrystal;
	public Transform TrFollowTarget;
	// Use this for initialization
	void Start () {
		myTrans=transform;
		// The horn starts at the follow target's position, so TrFollowTarget must be assigned
		// before Start.
		myTrans.position=TrFollowTarget.position;
	}
	
	// Update is called once per frame
	void Update () {
		if(!PublicHolder.Instance.GlobalData) return ;
		if(TrNinja!=null && PublicHolder.Instance.GlobalData.theGameState==GameState.Gaming){
			//特效
			if(!isPassNinja){
				// This fires once, when the horn's x falls below 20 units to the right of the
				// ninja. It spawns the effect, removes the crystal and starts the homing flight.
				if(myTrans.position.x<TrNinja.position.x+20){
					
					
					
					Instantiate(ObjExp,TrCrystal.position,Quaternion.identity);
					Destroy(TrCrystal.gameObject);
					CSAudioControl.singleAudio.PlayAu_ZhenYuanExp();
					isPassNinja=true;
					isToNinja=true;
				}
			}
			
			//飞去击中暗石人
			if(isToNinja){
				// A ninja riding the dragon (the rush) is reached only once the dragon has left
				// it: the horn calls that same dragon, which the rush's end would send away.
				if((TrHorn.position-TrNinja.position).magnitude>=20 || TrNinja.GetComponent<CSNinja>().isOnDragon()){
					TrHorn.position+=(TrNinja.position-TrHorn.position).normalized*CSNinja.adjustDeltaTime*500;
					// The horn's x is locked to the ninja's, so only height and depth close in, at
					// up to 500 units per second.
					TrHorn.position=new Vector3(TrNinja.position.x,TrHorn.position.y,TrHorn.position.z);
				}
				else{
					Debug.Log("gggggggggggggggggggggggggggggggggggggggggggggg");
					// The scene change happens on contact, within 20 units, and the horn is
					// destroyed once.
					TrNinja.GetComponent<CSNinja>().GoToNewScene(Distance);
					
					Destroy(TrHorn.gameObject);
					isToNinja=false;
				}
			}
			// The drift speed is 100 minus the product of the two move rates. A product above 100
			// moves the horn left.
			myTrans.position+=Vector3.right*CSNinja.adjustDeltaTime*(100 - PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate);
			
		}
		// The && binds first. The horn is removed once it is more than 300 left of the camera
		// while not homing, or at any time once the game state is Died.
		if( !isToNinja&&myTrans.position.x<Camera.mainCamera.transform.position.x-300 || PublicHolder.Instance.GlobalData.theGameState==GameState.Died ){
			Destroy(gameObject);
		}
		
		
		
		
	}
	
}
