/*
 * A ring of fireballs that grows from zero scale to full size over 1.5 seconds, follows Target
 * every frame and destroys itself after 6 seconds.
 */
using UnityEngine;

public class LavaDragonShield : MonoBehaviour {
	public int iMaxTLNum;
	
	public Transform[] TrTLParent;
	
	public Transform Target;
	
	public CSReuseablePicture[] Pics;
	
	public LavaDragonFireBall[] csLavaDragonFireBalls;
	
	// Use this for initialization
	void Start () {
		transform.localScale = Vector2.zero;
		for(int i=0;i<iMaxTLNum;i++)
		{
			TrTLParent[i].gameObject.SetActive(true);
			// Spreads iMaxTLNum arms evenly by integer degrees, e.g. 4 gives 0, 90, 180 and 270;
			// all three arrays need at least iMaxTLNum entries.
			TrTLParent[i].localEulerAngles = new Vector3(0,0,360/iMaxTLNum*i);
			Pics[i].DoAnim("1",false);
		}
		iTween.ScaleTo(gameObject,iTween.Hash("scale",Vector3.one,"time",1.5f));
		Destroy(gameObject,6);
	}
	
	// Update is called once per frame
	void Update () {
		if(Target != null)
			transform.position = Target.position;
	}
	
	void OnDestroy()
	{
		for(int i =0;i<iMaxTLNum;i++)
		{
			// Balls already destroyed by a hit test as null in Unity and are skipped.
			if(csLavaDragonFireBalls[i] != null && csLavaDragonFireBalls[i].gameObject != null)
			{
				csLavaDragonFireBalls[i].OnDestroyEffect();
			}
		}
	}
}
