/*
 * Every `time` seconds, spawns one raindrop. It takes a pooled drop from the shared qRainDrop
 * queue and reactivates it, or instantiates ObjRainDrop when the queue is empty, then hands the
 * drop the two bounds with this transform as its pool parent.
 */
using UnityEngine;

public class CSRainControl : MonoBehaviour {
	public GameObject ObjRainDrop;
	public GameObject ObjRainCircle;

	public Transform Trup;
	public Transform TrDown;

	public float time;
	// Use this for initialization
	void Start () {
	
		InvokeRepeating("InitRainDrops",0,time);
	}
	
	void InitRainDrops(){

		GameObject go=null;
		while(true)
		{
		if (PublicHolder.Instance.GlobalData .qRainDrop .Count <=0)
		{
	          go=(GameObject)Instantiate (ObjRainDrop);
				go.GetComponent <CSRainDrop >().SetUpAndDown (Trup,TrDown,transform );
			
		}else{
			 go=PublicHolder.Instance.GlobalData.qRainDrop .Dequeue ();
			// Null queue entries are skipped, and the loop tries the next entry or instantiates a
			// new drop once the queue is empty.
			if (go ==null)
			{
				
                 continue;
			}
			go.gameObject.SetActive(true);

           	go .GetComponent <CSRainDrop >().SetUpAndDown (Trup,TrDown,transform );
		}

         break;
		}
		
	}
	
	/// <summary>
	/// On destroy, the shared queue is drained and every pooled drop left in it is destroyed.
	/// </summary>
	void OnDestroy(){
		
		GameObject  go=null;
		while (PublicHolder.Instance.GlobalData .qRainDrop .Count >0)
		{
			go=PublicHolder.Instance.GlobalData.qRainDrop .Dequeue ();
			
			if (go !=null)
			{
				Destroy (go);
			}
		}
	}
}
