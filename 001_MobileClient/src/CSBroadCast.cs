/*
 * Scrolls broadcast messages across a bar attached to the main camera. Update slides the text left
 * at speed units per second. Every 60th frame it loads the next message once the text has moved
 * past -240 minus 8 per character. When the index wraps past the end of ListOfBroadCast, or the
 * list is empty, ShowBroadCast shrinks the bar to zero height and destroys it.
 */
using UnityEngine;

public class CSBroadCast : MonoBehaviour {
	
	public Vector3 vPosOnCamera;
	public SpriteText STBoardCast;
	byte iBroadTime;
	int iCurrentBroadCast;
	
	public int speed;

	// Use this for initialization
	void Start () {
		transform.parent = Camera.mainCamera.transform;
		
		transform.localPosition = vPosOnCamera;
		iBroadTime = 0;
		iCurrentBroadCast = 0;
		ShowBroadCast();
		
	}
	
	// Update is called once per frame
	void Update () {
		STBoardCast.transform.localPosition-=new Vector3(Time.deltaTime*speed,0,0);
		if(Time.frameCount%60 == 0)
		{
			// For example, a 20-character message is replaced once its x drops below -400.
			if(STBoardCast.transform.localPosition.x<-240-STBoardCast.Text.Length*8)
			{
				ShowBroadCast();
			}
		}
	}
	
	
	void ShowBroadCast()
	{
		if(PublicHolder.Instance.GlobalData.MsgSystem.ListOfBroadCast.Count>0&&iBroadTime<1)
		{
			if(iCurrentBroadCast>=PublicHolder.Instance.GlobalData.MsgSystem.ListOfBroadCast.Count)
				{iCurrentBroadCast=0;iBroadTime++;}
			CSGlobalData.MsgUnit _broad= PublicHolder.Instance.GlobalData.MsgSystem.ListOfBroadCast[iCurrentBroadCast];
			STBoardCast.Text = _broad.MsgContent;
			STBoardCast.transform.localPosition = new Vector3(240,-2,-2);
			iCurrentBroadCast++;
			
		}
		else
		{
			iTween.ScaleTo(gameObject,iTween.Hash("y",0,"time",0.5f,"islocal",true,"oncomplete","DestroySelf", "oncompletetarget",gameObject));
		}
	}
	
	void DestroySelf()
	{
		Destroy(gameObject);
	}
	
	void OnEnable()
	{
		STBoardCast.transform.localPosition = new Vector3(240,0,-2);
	
	}
}
