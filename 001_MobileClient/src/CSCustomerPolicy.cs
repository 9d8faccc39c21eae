/*
 * Runs a vertically draggable policy panel with agree, disagree and quit buttons. Start fits the
 * UI camera viewport to the screen's aspect ratio and puts the scrolled content at iUpLimit.
 * Update turns a press on a "scrollArea" collider into a drag, then springs the content back past
 * either limit or lets it glide on.
 */
using UnityEngine;

public class CSCustomerPolicy : MonoBehaviour {

	public Transform TrMovingTarget;//ScrollTarget
	public int iUpLimit;
	public int iDownLimit = 0;
	public Camera uiCamera;
	private Ray ray;

	public Vector3 preContainerPos;
	public float preMousePos;
	public float curMousePos;
	public float delta;
	private bool isFingerUp = false;
	private bool isFingerDown = false;
	public float speed = 0.0f;
	public   Transform TrCustomerPolicy;
	public Transform TrQuitDialog;

	void Start () {

		float width = Screen.width;
		float height =  Screen.height;
		// A ratio just over 1.33 (1024x768 gives 1.333) picks the narrower inset viewport.
		if(width/height>1.33f&&width/height<1.34f)
		{
			uiCamera.rect = new Rect(0.12f,0.225f,0.76f,0.52f);
		}
		else
		{
			uiCamera.rect = new Rect(0.0f,0.14f,1.0f,0.72f);
		}

		TrMovingTarget.localPosition = new Vector3(TrMovingTarget.localPosition.x,iUpLimit,TrMovingTarget.localPosition.z);
	}
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			if(Physics.Raycast(ray,out hitInfo,Mathf.Infinity) && hitInfo.collider.tag=="scrollArea")
			{
				isFingerDown = true;
				isFingerUp = false;

				preContainerPos = TrMovingTarget.transform.localPosition;
				preMousePos = Input.mousePosition.y;
				curMousePos = Input.mousePosition.y;
			}
		}
		if(Input.GetMouseButton(0)&&isFingerDown)
		{

			curMousePos = Input.mousePosition.y;
			delta = curMousePos-preMousePos;
			// Outside the limits each step is divided by the distance already overshot. At 20
			// units past, a 10-unit drag moves only 0.5. Within the limits it moves one to one.
			if(TrMovingTarget.localPosition.y<iUpLimit)
			{
				delta/=Mathf.Max(1.0f,iUpLimit-TrMovingTarget.localPosition.y);
			}
			else if (TrMovingTarget.localPosition.y>iDownLimit)
			{
				delta/=Mathf.Max(1.0f,TrMovingTarget.localPosition.y - iDownLimit);
			}

			TrMovingTarget.transform.localPosition += new Vector3(0,delta,0);
			// Speed is in screen pixels per second and uses the raw drag, not the damped step.
			speed = (curMousePos - preMousePos)/Time.deltaTime;
			preMousePos = curMousePos;
		}
		if(Input.GetMouseButtonUp(0)&&isFingerDown)
		{
			isFingerDown = false;
			// A release outside the limits drops the speed, so only the spring-back runs.
			if(TrMovingTarget.localPosition.y < iUpLimit || TrMovingTarget.localPosition.y > iDownLimit)
			{
				speed = 0.0f;
			}
			isFingerUp = true;
		}
		if(isFingerUp)
		{
			if(TrMovingTarget.localPosition.y < iUpLimit)
			{
				// Each frame eases the content toward the limit and ends once it is within 3
				// units.
				TrMovingTarget.transform.localPosition = new Vector3(TrMovingTarget.transform.localPosition.x,Mathf.Lerp(TrMovingTarget.localPosition.y,iUpLimit,Time.deltaTime*5),TrMovingTarget.localPosition.z);
				if(Mathf.Abs(TrMovingTarget.localPosition.y-iUpLimit)<=3)
				{
					isFingerUp= false;

				}
			}
			else if(TrMovingTarget.localPosition.y > iDownLimit)
			{
				TrMovingTarget.transform.localPosition = new Vector3(TrMovingTarget.transform.localPosition.x,Mathf.Lerp(TrMovingTarget.localPosition.y,iDownLimit,Time.deltaTime*5),TrMovingTarget.localPosition.z);
				if(Mathf.Abs(TrMovingTarget.localPosition.y-iDownLimit)<=3)
				{
					isFingerUp= false;					
				}
			}

			else if(Mathf.Abs(speed)>1)
			{
				// The content glides inside the limits while its speed decays toward zero, and
				// stops once the speed is 1 or less.
				TrMovingTarget.transform.localPosition += new Vector3(0,speed*Time.deltaTime,0);
				speed = Mathf.Lerp(speed,0,Time.deltaTime*2);
			}
			else
			{
				isFingerUp = false;
				speed = 0.0f;
			}
		}

	}


	private void ClickDisagreePolicy()
	{
		TrQuitDialog.gameObject.SetActive(true);
		TrCustomerPolicy.gameObject.SetActive(false);
	}
	private void ClickAgreePolicy()
	{
		CSLoading.Instance.StartLoadingScene();
		// Saves the choice as "1" before this panel is destroyed.
		PlayerPrefs.SetString("isCustomerAgree","1");
		CSLoading.Instance.isCustomerAgree = true;

	Destroy(this.gameObject);
	}
	private void ClickCancelQuit()
	{
		TrQuitDialog.gameObject.SetActive(false);
		TrCustomerPolicy.gameObject.SetActive(true);
	}
	private void ClickQuit()
	{
		CSLoading.Instance.StopLoadScene();
		print("click quit btn ");
		Application.Quit();
	}
}
