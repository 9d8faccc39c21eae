/*
 * Each ice unit spawns its own ObjIceHolder that follows TrFollowPos. Each frame it copies
 * TrIceHolder's scale and turns to point from TrOriginalPos toward TrFollowPos, and OnDestroy
 * removes it together with the unit.
 */
using UnityEngine;

public class CSIceUnit : MonoBehaviour {	

	public GameObject ObjIceHolder ;
	
	GameObject theIceHolder ;

	public Transform TrFollowPos ;

	public Transform TrOriginalPos ;

	public Transform TrIceHolder ;
	
	void Start () {
		theIceHolder = (GameObject)Instantiate(ObjIceHolder);
		theIceHolder.GetComponent<CSFollowPos>().Target = TrFollowPos;
		theIceHolder.transform.localEulerAngles = Vector3.zero ;
	}
	
	void Update () {


		if(TrOriginalPos != null && TrIceHolder != null)
		{
			theIceHolder.transform.localScale = TrIceHolder.localScale;
			Vector3 vec = TrFollowPos.position - TrOriginalPos.position ;
			
			theIceHolder.transform.localEulerAngles = new Vector3(0 , 0 , Mathf.Atan2(vec.y , vec.x) * Mathf.Rad2Deg);
		}

	}

	void OnDestroy()
	{
		if(theIceHolder != null)
		{
			Destroy(theIceHolder) ;
		}
	}
}
