/*
 * A vertically scrolling grid of icons drawn inside a fixed rectangle that hangs down and right
 * from this transform. The grid recycles its icons as it scrolls, keeps moving after release,
 * springs back past its limits and clips partly visible meshes. OnInit creates one child parent
 * object for all icons; scrolling only changes that parent's y, kept as f_Offset. Mouse events
 * from the base listener switch between Drag, Inertia and Bounds, and Update advances Inertia and
 * Bounds each frame. After each move UpdateData wraps icons that left the view to the other end
 * and has the read-icon event refill them, while CalculateAllBounds shows, hides or clips every
 * clip item. Taps and long presses are reported by data index through events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScrollList : RedUILisener
{
	/// <summary>
	/// Vertical distance in screen pixels from the press point; once the pointer passes it, the
	/// gesture counts as a drag and can no longer become a tap or long press.
	/// </summary>
	public const float F_HoldDownOffset = 5;
	
	/// <summary>
	/// I_Lie is the column count and I_Hang the number of rows the rectangle shows.
	/// </summary>
	public int I_Lie = 5;
	public int I_Hang = 6;
	/// <summary>
	/// The icon pool has two rows more than are visible, so a row can wait above and below the
	/// view. With the defaults, 6 visible rows give 8 pool rows, and i_MaxCount is 5 * 8 = 40
	/// icons.
	/// </summary>
	public int I_HangMax {
		get{
			return I_Hang + 2;
		}
	}
	
	//单位是unity的单位
	public float f_TileWidth = 1;
	public float f_TileHeight = 1;
	public float f_LieSpace = 0.2f;
	public float f_HangSpace = 0.2f;
	/// <summary>
	/// Margin kept inside the rectangle on all four sides.
	/// </summary>
	public float f_EndSpace = 0.5f;
	
	/// <summary>
	/// Upper limit for f_Offset. The 200 only holds until CalculateMaxOffset or CalculateMaxOffset2
	/// replaces it.
	/// </summary>
	private float f_MaxOffset = 200;
	
	
	public bool b_NeedAnimation = true;//点击是否需要动画效果
	
	public bool b_MoveEnable = true;
	
	
	
	
	
	/// <summary>
	/// 点击相关
	/// </summary>
	[HideInInspector]
	public float f_TapTime = 0.3f;//按下到松开时间，让他认为是一个点击操作
	/// <summary>
	/// Seconds the pointer must stay down, without a big drag, before a long press fires.
	/// </summary>
	public float f_HoldDownTime = 1;//按着时间，让他认为是一个长按操作
	
	public UnityEngine.Camera uiCamera;
	
	public bool b_drawGizmos = true;
	public Color gizmosColor = Color.red;
	
	/// <summary>
	/// Extra scroll range added after the computed maximum is clamped to zero.
	/// </summary>
	public int f_MaxOffSetAdd = 0;
	public float f_AnimScale = 1.1f;	//一个使用动画后，图标的缩小放大比例。
	
	//滚动特效可选
	public enum State{
		Drag=0,//拉拽状态
		Normal=1,//正常状态
		Bounds=2,//越界回弹
		Inertia=3,//惯性移动
	}
	
	public Color itemColor;
	
	private State myState = State.Normal;
	
	
	
	/// <summary>
	/// Inertia slows down at f_Friction * |speed|^i_Friction + f_FrictionBase units per second
	/// squared. With the defaults, a speed of 10 gives 1.2 * 10 + 10 = 22.
	/// </summary>
	private float f_Friction = 1.2f;
	private float i_Friction = 1;
	private float f_FrictionBase = 10;
	
	/// <summary>
	/// Number of recent offset samples used to estimate the release speed.
	/// </summary>
	private int i_TakeSampleCount = 5;

	public ProcessBar processBar;   //进度条
	private List<ClipItem> list_ClipItem = new List<ClipItem>();
	private GameObject go_ScrollParent;
	public List<BanWeaponIcon> list_ScrollItem = new List<BanWeaponIcon>();
	
	private List<BanWeapon> list_Data = new List<BanWeapon>();
	
	private float f_HeightInScreen;
	/// <summary>
	/// How far the scroll parent sits above this transform; a positive value moves content up.
	/// While dragging it still holds the value from the press, and moves are measured from it.
	/// </summary>
	private float f_Offset = 0;
	private float f_MinOffset = 0;
	private Vector3 v3_StartMousePos;
	
	/// <summary>
	/// World units per screen pixel, set by UpdateHeight and used to turn pointer travel into
	/// scroll distance.
	/// </summary>
	private float f_WorldInScreenRate;
	
	private List<ScrollPosRecorder> list_ScrollPosRecorder = new List<ScrollPosRecorder>();
	
	private float f_Speed = 0;
	private float f_BoundsTarget = 0;
	private float f_BoundsReturnSpeed = 10;
	
	/// <summary>
	/// Destroys the icons and puts the parent back at offset zero. Clip items and the scroll state
	/// are left as they are.
	/// </summary>
	public void ClearScroll()
	{
		foreach (var icon in list_ScrollItem) {
			if(icon != null)
			{
				Destroy(icon.gameObject);
				
			}
		}
		list_ScrollItem.Clear();
		go_ScrollParent.transform.position = this.transform.position;
		
		f_Offset = 0;
	}
	
	public void SetData(List<BanWeapon> list)
	{
		list_Data = list;
	}
	
	/// <summary>
	/// An icon more than one row pitch above the top edge moves down by a whole pool height and is
	/// given the data item i_MaxCount further on, but only if that item exists; otherwise it stays
	/// where it is. With 5 columns and 8 pool rows, the icon for index 3 becomes index 43. Each
	/// call moves an icon at most one pool height, so a very fast move can take several frames to
	/// settle. The thresholds match the blue gizmo lines.
	/// </summary>
	public void UpdateData()
	{
		for(int i = 0; i < list_ScrollItem.Count ; i++)
		{
			
			var icon = list_ScrollItem[i];
			var pos = icon.transform.position;
			if(pos.y > f_Up + f_TileHeight + f_HangSpace)
			{
				int temp = icon.referWeapon.index + i_MaxCount;
				if(temp < list_Data.Count)
				{
					icon.transform.position += (Vector3.down * I_HangMax * (f_TileHeight + f_HangSpace));
					myOnReadIconDelegate(icon, list_Data[temp]);
				}
				
				//图标向上过界,那么下移动
			}
			else if( icon.transform.position.y < f_Down - f_TileHeight - f_HangSpace)
			{
				int temp = icon.referWeapon.index - i_MaxCount;
				//图标向下过界，那么上移动
				if(temp >= 0)
				{
					icon.transform.position += (Vector3.up * I_HangMax * (f_TileHeight + f_HangSpace));
					myOnReadIconDelegate(icon, list_Data[temp]);
				}
				
			}
			
		}
		
		
	}
	
	/// <summary>
	/// Rows needed for all data, rounded up: 23 items in 5 columns give 4 + 1 = 5 rows, and 0 items
	/// give 0.
	/// </summary>
	public int I_HangAll
	{
		get{
			return (list_Data.Count/I_Lie) + (list_Data.Count % I_Lie <= 0 ? 0 : 1);
		}
	}
	
	public int i_MaxCount
	{
		get{
			return I_Lie * I_HangMax;
		}
	}
	
	/// <summary>
	/// Height of the visible rectangle. With the defaults: 2 * 0.5 + 5 * 0.2 + 6 * 1 = 8 units.
	/// </summary>
	public float f_HeightInWorld{
		get{
			return 2*f_EndSpace + (I_Hang-1) * f_HangSpace + I_Hang * f_TileHeight;
		}
	}
	
	/// <summary>
	/// With the defaults: 2 * 0.5 + 4 * 0.2 + 5 * 1 = 6.8 units.
	/// </summary>
	public float f_WidthInWorld{
		get{
			return 2*f_EndSpace + (I_Lie-1) * f_LieSpace + I_Lie * f_TileWidth;
		}
	}
	
	/// <summary>
	/// The transform marks the top-left corner, so left and up are its own coordinates, and right
	/// and down add the width and subtract the height.
	/// </summary>
	public float f_Left{
		get{
			return transform.position.x;
		}
	}
	
	public float f_Right{
		get{
			return f_WidthInWorld + transform.position.x;
		}
	}
	
	public float f_Up{
		get{
			return transform.position.y;
		}
	}
	
	public float f_Down{
		get{
			return -f_HeightInWorld + transform.position.y;
		}
	}
	
	
	
	
	/// <summary>
	/// 清空数据
	/// </summary>
	public void AllReset()
	{
		f_Offset = 0;
		
		if(go_ScrollParent != null)
		{
			Destroy(go_ScrollParent);
		}
		go_ScrollParent = new GameObject("ScrollParent");
		go_ScrollParent.transform.position = this.transform.position;
		go_ScrollParent.transform.parent = transform;
		
		list_ClipItem.Clear();
		list_ScrollItem.Clear();
		list_ScrollPosRecorder.Clear();
	}
	
	/// <summary>
	/// Adds a MeshAnim with the default vertex layout. From then on CalculateAllBounds clips the
	/// object against the rectangle.
	/// </summary>
	public void AddClipItem(GameObject go)
	{
		MeshAnim meshAnim = go.AddComponent<MeshAnim>();
		meshAnim.Init(MeshAnim.vertexIndexType_2);
		
		list_ClipItem.Add(new ClipItem(go, meshAnim));
	}
	
	public void AddClipItem(GameObject go, int[] vertexType)
	{
		MeshAnim meshAnim = go.AddComponent<MeshAnim>();
		meshAnim.Init(vertexType);
		
		list_ClipItem.Add(new ClipItem(go, meshAnim));
	}
	
	/// <summary>
	/// Needs go_ScrollParent to exist, so OnInit or AllReset must run first.
	/// </summary>
	public void AddScrollItem(BanWeaponIcon icon)
	{
		icon.transform.parent = go_ScrollParent.transform;
		list_ScrollItem.Add(icon);
	}
	
	
	/// <summary>
	/// Returns the world centre of the tile slot for a data index. With 5 columns, index 7 is row
	/// 1, column 2, at x = 0.5 + 0.5 + 2 * 1.2 = 3.4 and y = -(0.5 + 0.5 + 1.2) = -2.2 from the
	/// parent.
	/// </summary>
	public Vector3 GetPos(int index)
	{
		int hangIndex = index / I_Lie;
		int lieIndex = index % I_Lie;
		
		return go_ScrollParent.transform.position + new Vector3(f_EndSpace + f_TileWidth /2 + (f_TileWidth + f_LieSpace) * lieIndex, 
			-f_EndSpace - f_TileHeight/2 - (f_TileHeight + f_HangSpace) * hangIndex, 0);
	}
	
	bool b_Inited = false;
	/// <summary>
	/// Runs only once. uiCamera must be assigned beforehand, because UpdateHeight projects through
	/// it; the maximum offset is only known one frame later.
	/// </summary>
	public void OnInit ()
	{
		if(b_Inited)
		{
			return;
		}
		b_Inited = true;
		
		list_ClipItem = new List<ClipItem>();
		
		go_ScrollParent = new GameObject("ScrollParent");
		go_ScrollParent.transform.position = this.transform.position;
		go_ScrollParent.transform.parent = transform;
		
		UpdateHeight();
		
		GenerateCollider();
	}
	
	
	
	/// <summary>
	/// Only Bounds and Inertia do work here; dragging is handled in the mouse callbacks.
	/// </summary>
	void Update () {
		switch (this.myState) {
		
		case State.Normal:
			
			break;
		case State.Bounds:
			
			// Lerp covers a fixed share of the remaining gap each frame, so the value approaches
			// the target ever more slowly; it snaps once it is within 0.001.
			f_Offset = Mathf.Lerp(f_Offset, f_BoundsTarget, Time.deltaTime * f_BoundsReturnSpeed);
			
			if(Mathf.Abs(f_Offset -  f_BoundsTarget) < 0.001f)
			{
				f_Offset = f_BoundsTarget;
				myState = State.Normal;
			}
			
			UpdateProcessBar(f_Offset);
			
			// Bounds drives the parent's position from f_Offset, while Inertia moves the parent
			// and reads f_Offset back through GetOffset.
			go_ScrollParent.transform.position = this.transform.position + new Vector3(0, f_Offset, 0);
			
			UpdateData();
			
			CalculateAllBounds();
			
			
			break;
		case State.Inertia:
			
			int i_dir = 0;
			if(f_Speed > 0f)
			{
				i_dir = 1;
			}
			else if(f_Speed < 0)
			{
				i_dir = -1;
			}
			
			// A speed of exactly zero ends the motion: spring back if out of range, otherwise
			// stop.
			if(i_dir == 0 )
			{
				if(f_Offset < f_MinOffset)
				{
					f_BoundsTarget = f_MinOffset;
					myState = State.Bounds;
				}
				else if (f_Offset > f_MaxOffset)
				{
					f_BoundsTarget = f_MaxOffset;
					myState = State.Bounds;
				}
				else
				{
					myState = State.Normal;
				}
				return;
			}
			
			float f_LastDir = f_Speed;
			
			//有一个阻力和速度之间的关系式子
			float f_xx = Mathf.Abs(f_Speed);
			
			float f_Friction2 = Mathf.Pow(f_xx, i_Friction) * f_Friction;
			
			//阻力永远和当前方向相反的一个值
			float f_F = f_Speed / f_xx;
			
			// Example: speed 10 and deltaTime 0.02 give 10 - 0.02 * (12 + 10) = 9.56.
			f_Speed -= f_F * Time.deltaTime * (f_Friction2 + f_FrictionBase);
			
			go_ScrollParent.transform.position += new Vector3(0, f_Speed * Time.deltaTime, 0);
			
			UpdateData();
			
			f_Offset = GetOffset();
			
			UpdateProcessBar(f_Offset);
			
			CalculateAllBounds();
			
			if(f_Offset < f_MinOffset)
			{
				f_BoundsTarget = f_MinOffset;
				myState = State.Bounds;
				
			}
			else if(f_Offset > f_MaxOffset)
			{
				f_BoundsTarget = f_MaxOffset;
				myState = State.Bounds;
			}
			else if ( f_Speed * f_LastDir <= 0 )
			{
				myState = State.Normal;
			}
			break;
		case State.Drag:
			
			
			break;
		default:
			
			break;
		};
		
	}
	
	float GetOffset()
	{
		Vector3 parentPos = go_ScrollParent.transform.position;
		return parentPos.y - transform.position.y;
	}
	
	/// <summary>
	/// 指向时调用
	/// </summary>
	void UpdateHeight()
	{
		this.UpdateHeight(false);
	}

    /// <summary>
    /// 指向时调用，有两种方式计算最大Offset,一种包含几个协程等待的时间
    /// </summary>
    public void UpdateHeight(bool b_CalculateMaxOffsetDirectly)
    {
        Vector3 topOnScreen = this.uiCamera.WorldToScreenPoint(this.transform.position);
        Vector3 bottomInWorld = new Vector3(this.transform.position.x, this.transform.position.y - this.f_HeightInWorld,
            this.transform.position.z);
        Vector3 bottomOnScreen = this.uiCamera.WorldToScreenPoint(bottomInWorld);

        //实际高度(可能为负值，绝对值)
        this.f_HeightInScreen = Mathf.Abs(topOnScreen.y - bottomOnScreen.y);

        //固定单位转换率
        this.f_WorldInScreenRate = f_HeightInWorld/(f_HeightInScreen*this.uiCamera.rect.height);
        if (b_CalculateMaxOffsetDirectly)
        {
            CalculateMaxOffset2();
        }
        else
        {
            StartCoroutine(CalculateMaxOffset());
        }
        
    }
	
	/// <summary>
	/// Maps the visible window onto the whole content length, which is the scroll range plus the
	/// visible height. With range 0 to 12 and height 8, an offset of 6 gives start 0.3 and end 0.7.
	/// </summary>
	void UpdateProcessBar(float offset)
	{
		if(processBar != null)
		{
			processBar.f_Start = offset/(this.f_MaxOffset - this.f_MinOffset + this.f_HeightInWorld);
			processBar.f_End = (offset+this.f_HeightInWorld)/(this.f_MaxOffset - this.f_MinOffset + this.f_HeightInWorld);
		}		
	}

    /// <summary>
    /// 直接计算最大滚动
    /// </summary>
    public void CalculateMaxOffset2()
    {
        if (processBar != null)
        {
            processBar.renderer.enabled = false;
        }

        f_MaxOffset = 2*f_EndSpace + (I_HangAll-1) * f_HangSpace + I_HangAll * f_TileHeight - f_HeightInWorld;
        if(f_MaxOffset < 0 )
        {
            f_MaxOffset = 0;
        }
        f_MaxOffset += f_MaxOffSetAdd;

        if (processBar != null)
        {
            processBar.renderer.enabled = true;
            UpdateProcessBar(f_Offset);
        }
    }
	
	
	
	/// <summary>
	/// Same calculation as CalculateMaxOffset2, but done one frame later, with the bar hidden in
	/// between.
	/// </summary>
	IEnumerator CalculateMaxOffset()
	{
        if (processBar != null)
        {
            processBar.renderer.enabled = false;
        }
        yield return null;

        f_MaxOffset = 2*f_EndSpace + (I_HangAll-1) * f_HangSpace + I_HangAll * f_TileHeight - f_HeightInWorld;
        if(f_MaxOffset < 0 )
        {
            f_MaxOffset = 0;
        }
        f_MaxOffset += f_MaxOffSetAdd;

        if (processBar != null)
        {
            processBar.renderer.enabled = true;
            UpdateProcessBar(f_Offset);
        }
	}
	
	public delegate void OnTapDelegate(int index);
	public delegate void OnHoldDelegate(int index);
	
	public delegate void OnReadIconDelegate(BanWeaponIcon icon, BanWeapon weapon);
	
	/// <summary>
	/// Removes the tap and hold handlers; the read-icon handler stays.
	/// </summary>
	public void ResumeDelegate()
	{
		myOnTapDeletate = null;
		myOnHoldDelegate = null;
	}
	
	public event OnTapDelegate myOnTapDeletate;
	public event OnHoldDelegate myOnHoldDelegate;
	
	public event OnReadIconDelegate myOnReadIconDelegate;
	
	/// <summary>
	/// Converts the pointer to world space and returns the data index of the first icon whose tile
	/// rectangle contains it, or -1 if none does.
	/// </summary>
	int ClickWhat(Vector3 mousePostion)
	{
		Vector3 temp = uiCamera.ScreenToWorldPoint(mousePostion);
		
		int j = 0;
		int find = -1;
		for(;j<list_ScrollItem.Count;j++)
		{
			var icon = list_ScrollItem[j];
			var pos = icon.transform.position; //中心点
			
			if(BanTools.PtInRect(temp.x, temp.y, pos.x - this.f_TileWidth/2, pos.x + this.f_TileWidth/2,
			           pos.y + this.f_TileHeight/2, pos.y - this.f_TileHeight/2) == true)
			{
				find = j;
				break;
			}
		}
		
		if(find == -1)
		{
			return -1;
		}

        //取得id
        return list_ScrollItem[find].referWeapon.index;
	}
	
	private int i_ClickIndex;
	private float f_PressStartTime;
	private bool b_DraggedBig;
	private Vector3 v3_PressStartScreenPos;
	private Vector3 v3_TempScale;
	public bool b_Dragable = true;
	private int tempClick = -1;
	/// <summary>
	/// Records the press time, position and the icon hit, enters Drag, and seeds the speed samples
	/// with the current offset. With animation on, the hit item's icon is enlarged, and its
	/// original scale and index are kept so that release or a long press can restore it.
	/// </summary>
	public override void OnRedMouseDown(Vector3 mousePosition)
	{
		if(b_Dragable == false)
		{
			return;
		}
		f_PressStartTime = Time.time;
		v3_PressStartScreenPos = mousePosition;
		i_ClickIndex = ClickWhat(mousePosition);
		b_DraggedBig = false;

        //拖拽开始
        myState = State.Drag;
		v3_StartMousePos = mousePosition;
		list_ScrollPosRecorder.Clear();
		list_ScrollPosRecorder.Add(new ScrollPosRecorder(f_Offset, Time.deltaTime));
		//item放大.
		//1、找到那个click
		if(b_NeedAnimation)
		{
			if(i_ClickIndex >= 0 && i_ClickIndex < list_Data.Count)
			{
				tempClick = i_ClickIndex;
				
				BanWeaponIcon icon = list_Data[i_ClickIndex].banWeaponIcon;
				
	            if (icon != null)
	            {
					v3_TempScale = icon.transform.localScale;
					icon.transform.localScale = v3_TempScale * f_AnimScale;
				}
			}
		}
	}
	
	/// <summary>
	/// Restores the enlarged icon, then fires a tap if an icon was hit, the pointer stayed within
	/// F_HoldDownOffset and the release came within f_TapTime. If dragging, the drag is committed
	/// to f_Offset, Bounds or Inertia is chosen, and the release speed is computed.
	/// </summary>
	public override void OnRedMouseUp(Vector3 mousePosition)
	{
		if(b_NeedAnimation)
		{
			
			if(tempClick >= 0 && tempClick < list_Data.Count)
			{
				BanWeaponIcon icon = list_Data[tempClick].banWeaponIcon;
				
				if(icon != null)
				{
					icon.transform.localScale = v3_TempScale;
					tempClick = -1;
				}
				else
				{
					Debug.Log("come here");
				}
				
			}
		}
		
		if(i_ClickIndex != -1 && !b_DraggedBig && Time.time - f_PressStartTime < f_TapTime)
		{
			if(myOnTapDeletate != null)
			{
				myOnTapDeletate(i_ClickIndex);
			}
		}
		
		if(go_ScrollParent == null) return ;
		if(b_MoveEnable == false)
		{
			return ;
		}
		//鼠标松开有加速度的推动效果
		if(myState == State.Drag)
		{
			// Reads Input.mousePosition rather than the parameter, and halves the pointer travel.
			// For example, 100 pixels at a rate of 0.02 move the content 1 unit.
			float f_DeltaMove = (Input.mousePosition.y - v3_StartMousePos.y) * f_WorldInScreenRate / 2;
			
			float f_Destination = f_Offset + f_DeltaMove;
			f_Offset = f_Destination;

			UpdateProcessBar(f_Offset);
			
			if(f_Offset < f_MinOffset)
			{
				f_BoundsTarget = f_MinOffset;
				myState = State.Bounds;
			}
			else if(f_Offset > f_MaxOffset)
			{
				f_BoundsTarget = f_MaxOffset;
				myState = State.Bounds;
			}
			else
			{
				//行进状态
				//这里需要1个力的抑制力，类似摩擦力的东西，来降低速度
				myState = State.Inertia;
			}
			
			
			//立刻刷新位置
			go_ScrollParent.transform.position = this.transform.position + new Vector3(0, f_Destination, 0);
			UpdateData();
			CalculateAllBounds();
			
			
			if(list_ScrollPosRecorder.Count >= i_TakeSampleCount)
			{
				list_ScrollPosRecorder.RemoveAt(0);
			}
			list_ScrollPosRecorder.Add(new ScrollPosRecorder(f_Destination, Time.deltaTime));
			
			
			//计算平均速度
			float f_AllTime = 0;
			foreach (var recorder in list_ScrollPosRecorder) {
				f_AllTime += recorder.f_DeltaTime;
			}
			
			// Average speed over the kept samples: offsets 0 and 1.5 with delta times summing to
			// 0.1 give 15 units per second.
			f_Speed = (list_ScrollPosRecorder[list_ScrollPosRecorder.Count - 1].f_Offset - list_ScrollPosRecorder[0].f_Offset) / f_AllTime;
		}
		
		
	}
	/// <summary>
	/// Once f_HoldDownTime passes without a big drag and a hold handler exists, the icon is
	/// restored, the hold fires and this listener is removed from the RedUICamera. While dragging,
	/// the content follows the pointer relative to the press, and f_Offset itself is not updated.
	/// </summary>
	public override void OnRedMouseMove(Vector3 mousePosition)
	{
		if(b_MoveEnable == false)
		{
			return ;
		}
		
		if(Mathf.Abs(mousePosition.y - v3_PressStartScreenPos.y) > F_HoldDownOffset)
		{
			b_DraggedBig = true;
		}
		
		//长按
		if(i_ClickIndex != -1 && !b_DraggedBig && Time.time - f_PressStartTime >= f_HoldDownTime && myOnHoldDelegate != null)
		{
			if(b_NeedAnimation)
			{
				
				if(tempClick >= 0 && tempClick < list_Data.Count)
				{
					BanWeaponIcon icon = list_Data[tempClick].banWeaponIcon;
					
					if(icon != null)
					{
						icon.transform.localScale = v3_TempScale;
					}
					else
					{
						Debug.Log("come here");
					}
					
				}
			}

			
			myOnHoldDelegate(i_ClickIndex);
			
			uiCamera.GetComponent<RedUICamera>().RemoveCurListener();
		}
		
		
		//滚动中
		if(myState == State.Drag)
		{
			//根据鼠标移动，动态跟随
			float f_DeltaMove = (Input.mousePosition.y - v3_StartMousePos.y) * f_WorldInScreenRate / 2;
			
			float f_Destination = f_Offset + f_DeltaMove;
			UpdateProcessBar(f_Destination);
			
			//立刻刷新位置
			go_ScrollParent.transform.position = this.transform.position + new Vector3(0, f_Destination, 0);
			
			UpdateData();
			
			CalculateAllBounds();
			
			
			if(list_ScrollPosRecorder.Count >= i_TakeSampleCount)
			{
				list_ScrollPosRecorder.RemoveAt(0);
			}
			list_ScrollPosRecorder.Add(new ScrollPosRecorder(f_Destination, Time.deltaTime));
		}
	}
	
	/// <summary>
	/// The box sits at half the width to the right and half the height downward, because the
	/// rectangle extends down-right from the transform; it is widened by 20%, 10% on each side.
	/// </summary>
	void GenerateCollider()
	{
		//扩大的目的是为了避免在0点击到附近物体上，那么采样数据ray.collid.go == 0
		
		BoxCollider collder = this.gameObject.AddComponent<BoxCollider>();
		
		collder.center = new Vector3(f_WidthInWorld/2, -f_HeightInWorld/2, 0);
		collder.size = new Vector3(f_WidthInWorld * 1.2f , f_HeightInWorld, 0);
	}
	
	/// <summary>
	/// 每帧调用
	/// </summary>
	public void CalculateAllBounds()
	{
		for(int i = 0;i < list_ClipItem.Count;i++)
		{
			CalculateBounds(list_ClipItem[i]);
		}	
		
	}
	
	public enum BoundsWithRect
	{
		Part = 0,//部分区域在裁剪区域内
		In = 1,//完全进入区域
		Out = 2,//完全出裁剪区域
	}
	
	/// <summary>
	/// Edges are given relative to this transform and shifted into world space; points on an edge
	/// count as inside.
	/// </summary>
	bool PtInRect(float ptX, float ptY, float left, float right, float up, float down)
	{
		left = left + transform.position.x;
		right = right + transform.position.x;
		down = down + transform.position.y;
		up = up + transform.position.y;
		
		if(ptX >= left && ptX <= right && ptY >= down && ptY <= up)
		{
			return true;
		}
		return false;
	}
	
	//得到ItemSelector那边Icon的数量
	public int GetScrollListCount()
	{
		return list_ScrollItem.Count;
	}
	
	//得到ItemSelector中某个0-3Icon在ScrollList中对应somg`item,这样便于设置这个Icon的可见性。
	public BanWeaponIcon GetWeaponIcon(int index)
	{
		if(index < list_ScrollItem.Count)
		{
			return list_ScrollItem[index];
		}
		return null;
	}
	
	/// <summary>
	/// In and Out only act on a change: In resets the clip and shows the object, Out hides it. Part
	/// recomputes every call. SetClip receives the visible span as fractions of the bounds measured
	/// from the left and bottom edges, in the order x-min, x-max, y-max, y-min, so (0, 1, 1, 0)
	/// shows everything. Cases 0 to 7 run clockwise from the top-left corner.
	/// </summary>
	void CalculateBounds(ClipItem item)
	{
		switch (IsBoundsInRect(item.go.renderer.bounds)) {
		case BoundsWithRect.In :
			if(item.curPosInfo != BoundsWithRect.In)
			{
				item.meshAnim.SetClip(0,1,1,0);
				item.go.renderer.enabled = true;
				item.curPosInfo = BoundsWithRect.In;
			}
			return;
		case BoundsWithRect.Out :
			if(item.curPosInfo != BoundsWithRect.Out)
			{
				item.go.renderer.enabled = false;
				item.curPosInfo = BoundsWithRect.Out;
			}
			return;
		case BoundsWithRect.Part :
			item.go.renderer.enabled = true;
			item.curPosInfo = BoundsWithRect.Part;
			break;
		}
		
		Bounds bounds = item.go.renderer.bounds;
		MeshAnim meshAnim = item.meshAnim;
		
		float left = bounds.center.x - bounds.extents.x;
		float right = bounds.center.x + bounds.extents.x;
		float up = bounds.center.y + bounds.extents.y;
		float down = bounds.center.y - bounds.extents.y;
		int ch = -1;
		if(left < f_Left)
		{
			if(up > f_Up)
			{
				ch = 0;
			}
			else if (up < f_Up && down > f_Down)
			{
				ch = 7;
			}
			else
			{
				ch = 6;
			}
		}
		else if(left > f_Left && right < f_Right)
		{
			if(up > f_Up)
			{
				ch = 1;
			}
			else if (up < f_Up && down > f_Down)
			{
				UnityEngine.Debug.Log("不会出现的");
			}
			else
			{
				ch = 5;
			}
		}
		else
		{
			if(up > f_Up)
			{
				ch = 2;
			}
			else if (up < f_Up && down > f_Down)
			{
				ch = 3;
			}
			else
			{
				ch = 4;
			}
		}
		
		switch (ch) {
		case 0:
			// Example: for an item 2 units wide reaching 0.5 past the left edge, the visible x
			// span starts at 0.25.
			meshAnim.SetClip((f_Left - left)/bounds.size.x, 1.0f, (f_Up - down)/bounds.size.y, 0);
			break;
		case 1:
			meshAnim.SetClip(0, 1.0f, (f_Up - down)/bounds.size.y, 0);
			break;
		case 2:
			meshAnim.SetClip(0, (f_Right - left)/bounds.size.x, (f_Up - down)/bounds.size.y, 0);
			break;
		case 3:
			meshAnim.SetClip(0, (f_Right - left)/bounds.size.x, 1, 0);
			break;
		case 4:
			meshAnim.SetClip(0, (f_Right - left)/bounds.size.x, 1, (f_Down - down)/bounds.size.y);
			break;
		case 5:
			meshAnim.SetClip(0, 1, 1, (f_Down - down)/bounds.size.y);
			break;
		case 6:
			meshAnim.SetClip((f_Left - left)/bounds.size.x, 1, 1, (f_Down - down)/bounds.size.y);
			break;
		case 7:
			meshAnim.SetClip((f_Left - left)/bounds.size.x, 1, 1, 0);
			break;
		default:
			UnityEngine.Debug.Log("不可能出现");
			break;
		}
	}
	
	/// <summary>
	/// Draws the outer rectangle, the tile slots shifted by f_Offset, the bounds of each clip item,
	/// and in blue the two lines past which UpdateData recycles icons.
	/// </summary>
	void OnDrawGizmos()
	{
		if(b_drawGizmos)
		{
			Gizmos.color = gizmosColor;
			
			GizmosRect(0 * (f_LieSpace + f_TileWidth), (I_Lie-1) * (f_LieSpace + f_TileWidth) + f_TileWidth + 2 * f_EndSpace, 0 , -(I_Hang-1) * (f_HangSpace + f_TileHeight) - f_TileHeight - 2 * f_EndSpace);
			
			for(int i = 0;i<I_Hang;i++)
			{
				for(int j = 0;j < I_Lie;j++)
				{
					GizmosRect(j * (f_LieSpace + f_TileWidth) + f_EndSpace, j * (f_LieSpace + f_TileWidth) + f_EndSpace + f_TileWidth,
						-i * (f_HangSpace + f_TileHeight) - f_EndSpace + f_Offset,
						f_Offset -i * (f_HangSpace + f_TileHeight) - f_EndSpace - f_TileHeight);
				}
			}
			
			Gizmos.color = itemColor;
			
			for(int g = 0; g < list_ClipItem.Count;g++)
			{
				GameObject go = list_ClipItem[g].go;
				float left = go.renderer.bounds.center.x - go.renderer.bounds.extents.x;
				float right = go.renderer.bounds.center.x + go.renderer.bounds.extents.x;
				float up = go.renderer.bounds.center.y + go.renderer.bounds.extents.y;
				float down = go.renderer.bounds.center.y - go.renderer.bounds.extents.y;
				
				Gizmos.DrawLine(new Vector3(left, up, 0), new Vector3(right, up, 0));
				Gizmos.DrawLine(new Vector3(left, down, 0), new Vector3(right, down, 0));
				Gizmos.DrawLine(new Vector3(left, up, 0), new Vector3(left, down, 0));
				Gizmos.DrawLine(new Vector3(right, up, 0), new Vector3(right, down, 0));
			}
			
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(new Vector3(f_Left, f_Up + f_TileHeight + f_HangSpace, 0), new Vector3(f_Right, f_Up + f_TileHeight + f_HangSpace, 0));
			Gizmos.DrawLine(new Vector3(f_Left, f_Down - f_TileHeight - f_HangSpace, 0), new Vector3(f_Right, f_Down - f_TileHeight - f_HangSpace, 0));
		}
	}
	
	void GizmosRect(float left, float right, float up, float down)
	{
		Vector3 origin = transform.position;
		
		Gizmos.DrawLine(origin + new Vector3(left, up, 0), origin + new Vector3(right, up, 0));
		Gizmos.DrawLine(origin + new Vector3(left, down, 0), origin + new Vector3(right, down, 0));
		Gizmos.DrawLine(origin + new Vector3(left, up, 0), origin + new Vector3(left, down, 0));
		Gizmos.DrawLine(origin + new Vector3(right, up, 0), origin + new Vector3(right, down, 0));
	}
	
	/// <summary>
	/// In requires strict containment; Out means the bounds lie wholly past one edge; anything
	/// else, including touching an edge, is Part.
	/// </summary>
	BoundsWithRect IsBoundsInRect(Bounds bounds)
	{
		float left = bounds.center.x - bounds.extents.x;
		float right = bounds.center.x + bounds.extents.x;
		float up = bounds.center.y + bounds.extents.y;
		float down = bounds.center.y - bounds.extents.y;
		
		if(left > f_Left && right < f_Right && up < f_Up && down > f_Down)
		{
			return BoundsWithRect.In;
		}
		else if (right <= f_Left || left >= f_Right || down > f_Up || up < f_Down)
		{
			return BoundsWithRect.Out;
		}
		else
		{		
			return BoundsWithRect.Part;
		}
	}
}

/// <summary>
/// 所有素材的GameObject，以及绑定的MeshAnim脚本
/// </summary>
public class ClipItem
{
	public GameObject go;
	public MeshAnim meshAnim;
	
	/// <summary>
	/// Because the item starts as In, a first In result leaves the clip from MeshAnim.Init
	/// unchanged.
	/// </summary>
	public ScrollList.BoundsWithRect curPosInfo = ScrollList.BoundsWithRect.In;
	
	public ClipItem (GameObject go, MeshAnim meshAnim) {
		this.go = go;
		this.meshAnim = meshAnim;
	}
}

/// <summary>
/// 位置记录器
/// </summary>
public class ScrollPosRecorder
{
	/// <summary>
	/// One speed sample: the offset and the frame's deltaTime.
	/// </summary>
	public float f_Offset;
	public float f_DeltaTime;
	
	public ScrollPosRecorder(float offset, float deltaTime)
	{
		this.f_Offset = offset;
		this.f_DeltaTime = deltaTime;
	}
}
