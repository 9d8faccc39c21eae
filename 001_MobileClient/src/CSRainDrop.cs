/*
 * Animates one raindrop. It falls in world space until it passes a random depth below TrUp, then
 * turns into a splash circle that grows, fades and drifts sideways for 0.5 s before DestroySelf
 * runs. A drop that goes more than 260 units left of the camera is also recycled. A drop is
 * destroyed outright whenever the game state is not Gaming.
 */
using UnityEngine;

 public class CSRainDrop : MonoBehaviour {

	private Transform TrUp;
	private Transform TrDown;
	
	public int xSpeed;
	public int ySpeed;
	
	
	private float yDiff;
	
private int iupPos;
private int idownPos;

	public GameObject ObjRainCircle;
	
	public Transform TrRainCircle;
	public Transform TrRainDrop;
	
	
	
	private bool isFalling=false;
	private bool isAdjusting=false;
	float scale;

	public int Speed=0;
	public Transform TrRainParent=null;
	
void InitialData(){
	
	if (TrUp ==null|| TrDown ==null)
	{
		print(" almost never happen on initial rain drop data "); 
		Destroy (gameObject);//for safe and memory cost save
		return;
	}
    iupPos=(int)TrUp.transform .position.y ;
	idownPos=(int)TrDown.transform .position .y;//
	int iSub=iupPos-idownPos;
	// yDiff is a random integer in [0, iSub). Drops that land deeper are drawn larger: with iSub
	// 100 and yDiff 25, the scale is 1 − 0.75 × 0.7 = 0.475.
	yDiff=Random.Range(0,iSub);//droping start y
	transform.localScale=Vector3.one *(1f-(iSub-yDiff)/iSub*0.7f);
	
	transform.position=new Vector3(Camera.mainCamera .transform .position.x+Random.Range(-180,260),150,300);
	TrRainCircle .renderer .enabled =false;
	TrRainDrop .renderer .enabled =true;
	
	isFalling=true;//droping when 
	isAdjusting =false;
	transform .parent =Camera.mainCamera.transform.parent;
	
	}
	
	public void SetUpAndDown(Transform _up,Transform _down,Transform _parent)
	{
		TrUp=_up;
		TrDown=_down;
		TrRainParent=_parent;
		InitialData ();
	}


	void Update () {
	if (isFalling)
	{//该片段按世界坐标，多线，镜头更新可影响其坐标子特征
		transform .position+=new Vector3(xSpeed*CSNinja .adjustDeltaTime,-ySpeed*CSNinja .adjustDeltaTime,0);
		if (TrUp !=null)
		{
		if (transform .position.y <(TrUp .position .y-yDiff))
		{
			// Reparenting to the camera makes the splash follow the camera, while the fall ran
			// under the camera's parent in world space. CancelInvoke clears any earlier
			// DestroySelf call before a new one is scheduled.
			transform .parent =Camera.mainCamera.transform;
		isFalling=false;
		TrRainCircle .renderer .enabled =true;
		TrRainDrop .renderer .enabled =false;
		CancelInvoke ();
		TrRainCircle.localScale=Vector3.zero;
		// Deeper splashes grow faster: yDiff 25 of 100 gives 2 × 0.25 + 1 = 1.5, and the result is
		// clamped to 1..3. The same factor also scales the sideways drift.
		scale=Mathf.Clamp ((2f*yDiff /(iupPos-idownPos)+1f),1f,3f);
		
		TrRainCircle.renderer.material.color =new Color(TrRainCircle.renderer.material.color.r,TrRainCircle.renderer.material.color.g,TrRainCircle.renderer.material.color.b,1);
		isAdjusting =true;
		Invoke ("DestroySelf",0.5f);
		//回收
			return ;
		}
		}
		
	}else{	

		if (isAdjusting){
		//玻璃走位逻辑
		TrRainCircle .localScale +=Vector3.one *scale*CSNinja .adjustDeltaTime*2;
		TrRainCircle .renderer .material .color =new Color(TrRainCircle.renderer.material.color.r,TrRainCircle.renderer.material.color.g,TrRainCircle.renderer.material.color.b,TrRainCircle.renderer.material.color.a-2*CSNinja.adjustDeltaTime);
		}
		// The sideways drift runs only after the fall ends. It scales Speed by the global move
		// rate and the splash factor.
		transform .position+=new Vector3(Speed*CSNinja .adjustDeltaTime*PublicHolder.Instance .GlobalData .flmoveRate *scale,0,0);
		
	}
	
	if (transform .position.x <Camera.mainCamera .transform .position.x-260f)
	{
		DestroySelf ();
	}
	if (PublicHolder .Instance .GlobalData .theGameState !=GameState .Gaming )
	{
		Destroy (gameObject );
	}
	}
	
	
	/// <summary>
	/// Only drops spawned through SetUpAndDown have a pool parent and are pooled. The Contains
	/// check stops a double enqueue when both the timed call and the off-screen check fire for the
	/// same drop.
	/// </summary>
	void DestroySelf(){
		isAdjusting =false;
		if (TrRainParent !=null)
		{
			if(!PublicHolder.Instance .GlobalData.qRainDrop .Contains (gameObject ))
			{
			PublicHolder.Instance .GlobalData.qRainDrop.Enqueue (gameObject);
			}
			gameObject .SetActive (false );
		}else{
			Destroy(gameObject);	
		}
		
	}

	}
