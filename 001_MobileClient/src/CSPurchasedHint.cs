/*
 * Pops a hint background open by tweening its local y scale to 1 over 0.2 s. After a one-second
 * delay it tweens the scale back to 0, and when that tween completes it destroys its own object.
 */
using UnityEngine;

public class CSPurchasedHint : MonoBehaviour {
	//购买金币界面hint

	public Transform TrCoin;
	public Transform TrJade;
	public Transform TrFish;

	public Transform TrBg;

	// Use this for initialization
	void Start () {
		iTween.ScaleTo(TrBg .gameObject ,iTween.Hash("y",1,"time",0.2f,"islocal",true,"easetype",iTween.EaseType .spring ));
		iTween.ScaleTo(TrBg.gameObject,iTween.Hash("y",0,"time",0.2f,"delay",1f,"islocal",true,"easetype",iTween.EaseType .spring,"oncomplete","DestroySelf","oncompletetarget",gameObject ));
	}
	
	void DestroySelf(){
		Destroy (gameObject);
	}
}
