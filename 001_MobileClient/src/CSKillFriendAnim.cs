using UnityEngine;

/// <summary>
/// Kill Anim on the camera .
/// </summary>

public class CSKillFriendAnim : MonoBehaviour {

	public Vector3 vPosOnCamera ;

	public CCNumericSprite STKillNum ;

	// Use this for initialization
	void Start () {

		Invoke("KillNumTrans" , 0.05f);

		transform.parent = Camera.mainCamera.transform ;

		transform.localPosition = vPosOnCamera ;
		
		Destroy(gameObject , 1.1f) ;

	}
	
	/// <summary>
	/// 连斩数字消失
	/// </summary>
	void KillNumTrans()
	{
		// Hides the number at once, fades in over 0.3 s from 0.1 s, fades out from 0.6 to 1.1 s,
		// when the object is destroyed.
		iTween.ColorTo(STKillNum.gameObject , iTween.Hash("a" , 0 , "time" , 0.01f)) ;

		iTween.ColorTo(STKillNum.gameObject , iTween.Hash("a" , 1 , "time" , 0.3f , "delay" , 0.1f)) ;

		iTween.ColorTo(STKillNum.gameObject , iTween.Hash("a" , 0 , "time" , 0.5f , "delay" , 0.6f)) ;
	}
}
