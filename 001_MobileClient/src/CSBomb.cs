using UnityEngine;

public class CSBomb : MonoBehaviour {
	
	Transform myTrans;
	
	public GameObject p_bombExplo;
	
	// Use this for initialization
	void Start () {
		myTrans = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Explodes only while falling at or below y -45, so a bomb thrown upward from low down
		// passes through first.
		if(myTrans.position.y <= -45)
		{
			if(rigidbody.velocity.y<0)//自由落体
			{
				Instantiate(p_bombExplo,myTrans.position,Quaternion.identity);
				Destroy(gameObject);		
			}
			
		}
		
	}
	
	void OnTriggerEnter(Collider colider)//被卡刀
	{
		// A dart destroys itself and the bomb, leaving one explosion.
		if(colider.tag == "nj_dart")
		{
			Instantiate(p_bombExplo,myTrans.position,Quaternion.identity);
			Destroy(colider.gameObject);
			Destroy(gameObject);
		}
	}
	
}
