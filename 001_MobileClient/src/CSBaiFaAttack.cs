/*
 * Spawns and drives the arm effects of a ninja attack, all placed on the "arm2" bone of NinjaAnim.
 * Start creates a bandage parented to that bone, a burst at the bone's position and a fire effect.
 * Update moves the fire, the fading fire and the returning bandage onto the bone every frame,
 * because they are not parented to it. BaiFaAttackEnd spawns the returning bandage and schedules
 * FireDisappear 1.55 seconds later, which swaps the fire for its fading effect. DestroyAll removes
 * every spawned effect and this object.
 */
using UnityEngine;

public class CSBaiFaAttack : MonoBehaviour {
	
	public GameObject ObjBandageOnArm;
	private GameObject Thebandage;
	
	public GameObject ObjBandageBrust;
	private GameObject ThebandageBrust;
	
	public GameObject ObjFireOnArm;
	private GameObject Thefireonarm;
	
	public GameObject ObjFireOnArmDisappear;
	private GameObject Thefireonarmdisappear;
	
	public GameObject ObjBandageReturn;
	private GameObject TheBandageReturn;
	
	public SmoothMoves.BoneAnimation NinjaAnim;
	
	// Use this for initialization
	void Start () {
		if(Thebandage!=null)
		{
			Destroy(Thebandage);
		}
		else
		{
			Thebandage = (GameObject)Instantiate(ObjBandageOnArm);
			Thebandage.transform.parent = NinjaAnim.GetBoneTransform("arm2");
			// Because the bandage is parented first, this offset and the 60-degree tilt are in the
			// bone's local space. The bandage removes itself after 2 seconds.
			Thebandage.transform.localPosition = new Vector3(-50,-100,-.1f);
			Thebandage.transform.localEulerAngles=new Vector3(0,0,60);
			
			Destroy(Thebandage,2);
		}
		
		
		
		if(ThebandageBrust!=null)
		{
			Destroy(ThebandageBrust);
		}
		else
		{
			ThebandageBrust = (GameObject)Instantiate(ObjBandageBrust,NinjaAnim.GetBoneTransform("arm2").transform.position,new Quaternion(0,0,0,0));
			
			Destroy(ThebandageBrust,3);
		}
		
		if(Thefireonarm!=null)
		{
			Destroy(Thefireonarm);
		}
		else
		{
			Thefireonarm = (GameObject)Instantiate(ObjFireOnArm);
			
			// The fire has no timed Destroy. It lasts until FireDisappear or DestroyAll removes
			// it, and Update keeps it on the bone meanwhile.
			Thefireonarm.transform.eulerAngles=new Vector3(0,0,60);
			
			
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Thefireonarm)
		{
			Thefireonarm.transform.position  = NinjaAnim.GetBoneTransform("arm2").transform.position + new Vector3(0,0,.1f);
		}
		
		if(TheBandageReturn)
		{
			TheBandageReturn.transform.position  = NinjaAnim.GetBoneTransform("arm2").transform.position;
		}
		
		if(Thefireonarmdisappear)
		{
			Thefireonarmdisappear.transform.position  = NinjaAnim.GetBoneTransform("arm2").transform.position + new Vector3(0,0,.1f);
		}
		
	}
	
	public void BaiFaAttackEnd()
	{
		
		// The returning bandage lasts until FireDisappear destroys it at this same 1.55-second
		// mark.
		Invoke("FireDisappear", 1.55f);
		
		
		TheBandageReturn = (GameObject)Instantiate(ObjBandageReturn);
		
	}
	
	
	
	
	
	public void DestroyAll()
	{
		if(Thebandage!=null)
		{
			Destroy(Thebandage);
		}
		if(ThebandageBrust!=null)
		{
			Destroy(ThebandageBrust);
		}
		if(Thefireonarm!=null)
		{
			Destroy(Thefireonarm);
		}
		if(Thefireonarmdisappear!=null)
		{
			Destroy(Thefireonarmdisappear);
		}
		if(TheBandageReturn!=null)
		{
			Destroy(TheBandageReturn);
		}
		
		Destroy(gameObject);
		
	}
	
	
	void FireDisappear()
	{
		if(Thefireonarm!=null)
		{
			Destroy(Thefireonarm);
		}
		
			// The fading fire is spawned whether or not the fire still existed, and it removes
			// itself after 1 second.
			Thefireonarmdisappear = (GameObject)Instantiate(ObjFireOnArmDisappear);
			
			Thefireonarmdisappear.transform.eulerAngles=new Vector3(0,0,60);
			
		if(Thefireonarmdisappear!=null)
		{	
			Destroy(Thefireonarmdisappear,1);
		}
		
		if(TheBandageReturn!=null)
		{
			Destroy(TheBandageReturn);
		}
	}
	
}
