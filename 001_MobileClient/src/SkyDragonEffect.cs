/*
 * Emits rotating rings of SkyDragonBall projectiles and follows a transform; SetSendBlade must be
 * called before the first Update, which reads FollowTrans unconditionally.
 */
using UnityEngine;

public class SkyDragonEffect : MonoBehaviour {
	public float 	delta_angle = 0.3f;
	
	public float    delta_time = 0.06f;
	
	public float    max_time = 3f;
	
	public float    sendSpeed = 10;
	
	public int number = 3;
	
	public GameObject ObjBullet;

	private float startAngle ;
   
    private float now_angle;
       
    private float pre_time;
	
	private float now_time;
	
	private GameObject skillObject;
	
	private bool isSend;
	
	private Transform FollowTrans;
	
	public void SetSendBlade(Transform Trans){
		now_angle = startAngle;
       	pre_time = 0;
	    now_time = 0;
		isSend = true;
		FollowTrans = Trans;
	}
	
	void judgeSendBlade(){
		
		now_time += CSNinja.adjustDeltaTime;
		
		// Every delta_time seconds it fires number balls spaced 2π/number radians apart, then
		// turns the ring by delta_angle; the defaults of 0.06 and 3 seconds give about 50 bursts.
		if(now_time - pre_time >= delta_time){
		    for(int i = 0; i < number; ++i) {
		    	SendRingBlade(now_angle + (2 * Mathf.PI) / number * i);
		    }
			
		    now_angle += delta_angle;
			
		    pre_time = now_time;		
		}
		
		if(now_time >= max_time)
		{
			// Emission stops once and the emitter, with its child balls, is destroyed 3 seconds
			// later.
			isSend = false;
			Destroy(gameObject,3f);
		}
	}
	
	 void SendRingBlade(float angle){

		if(ObjBullet == null){
		  return;
        }
        GameObject bullet = (GameObject)Instantiate(ObjBullet);
		bullet.transform.parent = transform;
		bullet.transform.localPosition = new Vector3(0,0,0);
		bullet.transform.localEulerAngles = new Vector3(0,0,0);
		SkyDragonBall sky_ball = bullet.GetComponent<SkyDragonBall>();
		// The direction is (sin, cos), so an angle of 0 points up along +y and angles run
		// clockwise.
		sky_ball.setDirection(new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0), sendSpeed);
	}
	// Update is called once per frame
	void Update () {
		if(isSend){
		  judgeSendBlade();
		}
		transform.position = FollowTrans.position;
	}
}
