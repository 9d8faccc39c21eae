/*
 * Fits a UI camera to a scroll list so its viewport covers the rectangle set by the four borders.
 * It also passes the list's tap, hold and icon events to virtual handlers that subclasses can
 * override. Init runs in Awake and rewrites the borders in place, turning local border values into
 * camera units. OnDrawGizmos draws the border rectangle in the editor.
 */
using UnityEngine;

public class ScrollSystem : MonoBehaviour {
	public const float F_StardardCameraSize = 120f;
	public ScrollList scrollList;
	public GameObject prefab_Cube;
	public Camera uiCamera;
	public float leftBorder = -1f;
	public float rightBorder = 1f;
	public float upBorder = 1f;
	public float downBorder = -1f;
	public virtual void  OnTap ( int index  )  {
		Debug.Log("tap:" + index);
	}
	public virtual void  OnHold ( int index  )  {
		Debug.Log("hold:" + index);
	}
	public virtual void  OnReadIcon ( BanWeaponIcon icon ,   BanWeapon weapon  )  {
		Debug.Log("OnReadIcon");
	}
	private void  Awake ( )  {
		Init();
	}
	private void  Init ( )  {
		// The borders are first scaled by the main camera's viewport height.
		float mainWidthRatio = UnityEngine.Camera.main.rect.height;
		
		leftBorder = leftBorder * mainWidthRatio;
		rightBorder = rightBorder * mainWidthRatio;
		upBorder = upBorder * mainWidthRatio;
		downBorder = downBorder * mainWidthRatio;
		
		float rawCamSize = uiCamera.orthographicSize;
		float rawHeight = scrollList.f_HeightInWorld;
		float rawWidth = scrollList.f_HeightInWorld * Screen.width / Screen.height;
		
		// The camera is sized so its view height equals the list height, and the borders are
		// divided by the old-to-new ratio. Example: old size 120 and list height 160 give a ratio
		// of 1.5, so a border of 1.2 becomes 0.8.
		uiCamera.orthographicSize = rawHeight/2;
		float oriRatio = rawCamSize*2/rawHeight;
		leftBorder = leftBorder/oriRatio;
		rightBorder = rightBorder/oriRatio;
		upBorder = upBorder/oriRatio;
		downBorder = downBorder/oriRatio;
		
		uiCamera.transform.localPosition = new Vector3(0,0,-10);
		scrollList.transform.localPosition = new Vector3(-scrollList.f_WidthInWorld/2,rawHeight/2,0);
		
		// The viewport rect is the border rectangle expressed as fractions of a view centred on
		// zero; with width 200, left -50 and right 50 give x 0.25 and width 0.5.
		float fCameraX = (leftBorder - -rawWidth/2) / rawWidth;
		float fCameraY = (downBorder - -rawHeight/2) / rawHeight;		
		float fCameraW =  Mathf.Abs(rightBorder - leftBorder) / rawWidth;
		float fCameraH =  Mathf.Abs(upBorder - downBorder) / rawHeight;
		uiCamera.rect = new Rect(fCameraX,fCameraY,fCameraW,fCameraH);
		
		// Subscribing the virtual methods lets subclass overrides receive the list's events.
		scrollList.myOnTapDeletate += OnTap;
		scrollList.myOnHoldDelegate += OnHold;
		scrollList.myOnReadIconDelegate += OnReadIcon;
	}
	
	private void  OnDrawGizmos ( )  {
		Gizmos.color = Color.green;
		Vector3 pos = transform.position;
		Gizmos.DrawLine(new Vector3(leftBorder+pos.x,upBorder+pos.y,0),new Vector3(rightBorder+pos.x,upBorder+pos.y,0));
		Gizmos.DrawLine(new Vector3(leftBorder+pos.x,downBorder+pos.y,0),new Vector3(rightBorder+pos.x,downBorder+pos.y,0));
		Gizmos.DrawLine(new Vector3(leftBorder+pos.x,upBorder+pos.y,0),new Vector3(leftBorder+pos.x,downBorder+pos.y,0));
		Gizmos.DrawLine(new Vector3(rightBorder+pos.x,upBorder+pos.y,0),new Vector3(rightBorder+pos.x,downBorder+pos.y,0));
	}
}
