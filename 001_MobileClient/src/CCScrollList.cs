/*
 * A vertical scrolling list that reuses a small pool of CCListItem rows. The rows sit under a
 * generated "Mover" transform whose local y is the scroll offset, and mCurrentIdx is the data
 * index shown by the first pooled row. Start registers the list with CCScrollInputMgr, and
 * HandleInput turns presses and drags into a target offset. Each Update decays the release
 * velocity, clamps the target and, while the list is moving or dirty, runs calcMinPresentCount,
 * updateScrolling, refreshContents, repositionItems and updateClipping in that order.
 * updateClipping moves rows that leave the window to the other end of mItems and shifts
 * mCurrentIdx, so every other row's computed position stays the same. The switch-in, switch-out,
 * one-by-one and popup animations are chained iTween callbacks; while their flags are set,
 * HandleInput and most of Update do nothing until the chain finishes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Needs a BoxCollider on the same GameObject, because Awake and HandleInput resize it and raycast
/// against it to detect presses on the list.
/// </summary>
public class CCScrollList : MonoBehaviour {
    public delegate void EventOnSwitchInOver();
    /// <summary>
    /// Raised by beginSwitchInItem once its index has passed the last pooled row.
    /// </summary>
    public event EventOnSwitchInOver OnSwitchInOver;
    public delegate void EventOnSwitchOutOver();
    /// <summary>
    /// Raised by beginSwitchOutItem once every pooled row has been visited.
    /// </summary>
    public event EventOnSwitchOutOver OnSwitchOutOver;
    public delegate void EventOnSwitchInOneByOneOver();
    /// <summary>
    /// Raised when the one-by-one chain steps to an index outside the data range, which happens
    /// after data index 0 has finished sliding in.
    /// </summary>
    public event EventOnSwitchInOneByOneOver OnSwitchInOneByOneOver;
    public delegate void EventOnPopupBegin();
    public event EventOnPopupBegin OnPopupBegin;
    public delegate void EventOnPopupOver();
    /// <summary>
    /// Raised at the end of onPopItemScaleBackComplete, after the lifted row is destroyed and its
    /// data is put back.
    /// </summary>
    public event EventOnPopupOver OnPopupOver;
    /// <summary>
    /// GenItem instantiates this prefab and reads CCListItem from it, so the prefab must carry that
    /// component or GenItem will fail on the null result.
    /// </summary>
    public GameObject ItemPrefab =  null;
    /// <summary>
    /// Gap between rows. The row pitch used throughout is CellItemHeight + ItemSpacing.
    /// </summary>
    public float ItemSpacing = 0f;
    public float DragFix = 1.0f;
    /// <summary>
    /// Multiplies the pointer's y movement over the last held frame into mDragVelocity when the
    /// button is released.
    /// </summary>
    public float ScrollSpeedDelta = 1.0f;
    /// <summary>
    /// How far past either end the target may go while dragging, and at the docked end when a dock
    /// mode is set.
    /// </summary>
    public float DragOutDelta = 15.0f;
    /// <summary>
    /// Lerp rate per second for the mover while the button is held. UnDragDammping below is the
    /// rate after release.
    /// </summary>
    public float DragDammping = 5.0f;
    public float UnDragDammping = 5.0f;
    /// <summary>
    /// CullWidth and CullHeight size the visible window, which is centred on this transform, and
    /// also size the box collider.
    /// </summary>
    public float CullWidth = 200f;
    public float CullHeight = 800f;
    public float CellItemHeight = 50;
    public float CellItemWidth = 200;
    /// <summary>
    /// Local z given to every row when it is positioned.
    /// </summary>
    public float ItemDepth = 5;
    #region trival variables
    /// <summary>
    /// Pool order is row order: mItems[i] is drawn i pitches below the first row and shows data
    /// index mCurrentIdx + i.
    /// </summary>
    protected List<CCListItem> mItems = new List<CCListItem>();
    protected CCListItem mFirstItem = null;
    protected CCListItem mLastItem = null;
    protected List<object> mDataSource = new List<object>();
    /// <summary>
    /// Data index shown by mItems[0]. updateClipping shifts it by one each time a row is recycled.
    /// </summary>
    protected int mCurrentIdx = 0;
    protected int mCurrentIdxEx = 0;
    /// <summary>
    /// Number of pooled rows in use. calcMinPresentCount caps it at the rows that fit the window
    /// plus six.
    /// </summary>
    protected int mCurrentItemPresentCount = 0;
    /// <summary>
    /// Parent of all rows. Moving its local y scrolls every row at once; a larger y moves the
    /// content up toward later data.
    /// </summary>
    protected Transform mMover = null;
    /// <summary>
    /// Becomes true only after the pointer has moved more than 0.5 units in y since the press, so a
    /// tap does not move the list.
    /// </summary>
    protected bool mIsDragging  = false;
    protected Vector3 mPreCastPosition = Vector3.zero;
    protected Vector3 mTargetCastPosition = Vector3.zero;
    /// <summary>
    /// This tag and layer are assigned to the GameObject in Awake, and presses are accepted only
    /// when the ray hits a collider with this tag.
    /// </summary>
    protected string ContainerTag = "CCScrollListContainer";
    protected string ContainerLayer = "CCScrollListContainerLayer";
    protected Ray mInputCaster;
    protected CCListItem mCurrentItem = null;
    /// <summary>
    /// World-space window centred on transform.position. It is rebuilt before each culling pass, so
    /// moving the list object also moves the window.
    /// </summary>
    protected Rect mCullRect = new Rect();
    protected bool mDirtyFlag = true;
    /// <summary>
    /// Resting scroll range: min is always zero, and max is how far the content extends past the
    /// window (see updateMaxMinDragClamp).
    /// </summary>
    protected Vector3 mMaxDragClampPosition = Vector3.zero;
    protected Vector3 mMinDragClampPosition = Vector3.zero;
    /// <summary>
    /// The resting range widened by DragOutDelta at both ends. It applies while dragging and at the
    /// docked end.
    /// </summary>
    protected Vector3 mMaxDragClampPositionOnDragging = Vector3.zero;
    protected Vector3 mMinDragClampPositionOnDragging = Vector3.zero;
    /// <summary>
    /// Scroll speed in units per second. Update multiplies it by deltaTime, decays it, and sets it
    /// to zero once it falls to 0.3 or below.
    /// </summary>
    protected float mDragVelocity = 0.0f;
    /// <summary>
    /// The offset the mover eases toward. Input, inertia, docking and the scroll methods all write
    /// here, and fixTargetPos clamps it.
    /// </summary>
    protected Vector3 mTargetDragPos = Vector3.zero;
    /// <summary>
    /// True only between a press that hit the container and the release. Held-button frames are
    /// ignored without it.
    /// </summary>
    protected bool mInMouseDown = false;
    /// <summary>
    /// Makes Update run the full rebuild even when the mover has already settled on its target.
    /// </summary>
    protected bool mIsDirty = true;
    #endregion

    private void Awake () {
        // The mover is created once and reused, so Reset and ClearAll only move it back to zero.
        if (!mMover) {
            mMover = new GameObject("Mover").transform;
            mMover.transform.parent = transform;
            mMover.transform.localPosition = Vector3.zero;
            mPreCastPosition = mMover.localPosition;
        }

        mInitColliderSize =  new Vector3(CullWidth, CullHeight, 0.1f);
        // The drag collider is twenty windows tall so that raycasts during a drag still hit when
        // the pointer strays above or below the visible list.
        mDragColliderSize = new Vector3(CullWidth, 20 * CullHeight, 0.1f);
        // The as-cast gives null if the attached collider is not a BoxCollider, and setting size
        // on it would then throw.
        BoxCollider mCollider =  collider as BoxCollider;
        mCollider.size = mInitColliderSize;

        gameObject.tag = ContainerTag;
        gameObject.layer = LayerMask.NameToLayer(ContainerLayer);
    }
	// Use this for initialization
	void Start () {
        #region Input
        // Input reaches the list through this manager rather than through an Update poll of its
        // own.
        CCScrollInputMgr.Instance.AddScrollList(this);
        #endregion

        // Sizes the pool from whatever data is already present before the first Update.
        checkMaxShowsCount();
    }

     #region Banner method
    protected Transform mHeadBanner = null;
    protected float mBannerOffsetY = 0;
    
    /// <summary>
    /// Puts a banner under the mover, so it scrolls with the rows. repositionItems keeps it at
    /// mBannerOffsetY above the first row. The offset is stored 5 units smaller: offsetY 25 gives
    /// 20, and the mover is set straight to y -20 before ForceUpdate runs a rebuild.
    /// </summary>
    public void AddHeadBanner (Transform bannerObj, float offsetY) {
        mHeadBanner = bannerObj;
        mHeadBanner.transform.parent = mMover;
        mBannerOffsetY = offsetY - 5;
        mTargetDragPos = Vector3.zero - mBannerOffsetY * Vector3.up;
        mMover.localPosition = mTargetDragPos;
        ForceUpdate();
    }
    #endregion

    //dirty flag
    public void MakeDirty () {
        mIsDirty = true;
    }

    /// <summary>
    /// With forceClear the list returns to data 0 at offset zero with no inertia. Otherwise the
    /// current position is kept and only the pool, contents, layout and clipping are rebuilt.
    /// </summary>
    public void Reset (bool forceClear = true) {
        if (forceClear){
            mCurrentIdx = 0;
            mCurrentIdxEx = 0;

            mMover.transform.localPosition = Vector3.zero;
            mDragVelocity = 0;
        }
        mCullRect = new Rect(transform.position.x - CullWidth * 0.5f, transform.position.y - CullHeight * 0.5f, CullWidth, CullHeight);

        calcMinPresentCount();
        reserveItems();
        // A time step of zero makes the Lerp in updateScrolling leave the mover where it is, so
        // this call moves nothing.
        updateScrolling(0);
        refreshContents();
        repositionItems();
        updateClipping();

        mIsDirty = true;
    }

    /// <summary>
    /// Counts the rows that fit fully: with CullHeight 800, spacing 0 and height 50 this is (800 +
    /// 0) / 50 = 16; with spacing 10 it is 810 / 60, truncated to 13.
    /// </summary>
    protected int itemsCountToReserve () {
        return (int)((CullHeight + ItemSpacing)/ (CellItemHeight + ItemSpacing));
    }

    protected virtual void checkMaxShowsCount () {
        calcMinPresentCount();
        reserveItems();
    }

    /// <summary>
    /// Calculate the count of items to show
    /// </summary>
    protected void calcMinPresentCount () {
        // With the defaults this reserves 16 + 6 = 22 rows.
        int itemReservedNum = itemsCountToReserve() + 6; //one for head - one for tail + numbers to make "cell" display intact items

        int itemShowsCountLeft = mDataSource.Count - mCurrentIdx;
        // Near the end of the data, mCurrentIdx steps back by one per call, so repeated Updates
        // walk it back until enough data follows it. With 30 entries and index 10: 20 are left,
        // fewer than 22, so the index becomes 9 and 20 rows are used. The next call leaves 21, so
        // the index becomes 8, and the call after that settles on 22 rows.
        if (itemShowsCountLeft < itemReservedNum) {
            mCurrentIdx--;
            mCurrentIdxEx--;
            mCurrentIdx = Mathf.Clamp(mCurrentIdx, 0, mDataSource.Count);
            mCurrentIdxEx = Mathf.Clamp(mCurrentIdxEx, 0, mDataSource.Count);
        }
        // Uses the count of remaining entries taken before the step back, and never goes below
        // zero when the data is empty.
        mCurrentItemPresentCount = Mathf.Min(itemShowsCountLeft, itemReservedNum);
        mCurrentItemPresentCount = Mathf.Max(mCurrentItemPresentCount, 0);
    }

    /// <summary>
    /// Generate the cell item according to the size
    /// </summary>
    protected virtual void reserveItems () {
        // The first call on an empty pool creates exactly the present count of rows, so neither
        // branch below runs on that call.
        if (mItems.Count == 0) {
            for (int i = 0; i < mCurrentItemPresentCount; i++) {
                CCListItem itemScr = GenItem();
                itemScr.Idx = i;
            }
        }

        // The pool only grows. Surplus rows are deactivated rather than destroyed, and are
        // reactivated when more data needs them.
        if (mCurrentItemPresentCount > mItems.Count) {
            for (int i = 0; i < mItems.Count; i++) {
            	mItems[i].gameObject.SetActive(true);
            }
            int currentCount = mItems.Count;
            for (int i = currentCount; i < mCurrentItemPresentCount; i++) {
                CCListItem item = GenItem();
                item.gameObject.SetActive(true);
            }
        }
        else if (mCurrentItemPresentCount < mItems.Count) {
            for (int i = 0; i < mItems.Count; i++) {
                if (i < mCurrentItemPresentCount) {
                    mItems[i].gameObject.SetActive(true);
                }
                else {
                    mItems[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Every row, whether from here or from reserveItems, is appended to mItems, so its name number
    /// is its pool position at creation. ScanChildren runs after the sizes are set.
    /// </summary>
    public CCListItem GenItem () {
        GameObject itemGo = Instantiate(ItemPrefab) as GameObject;
        CCListItem itemSc = itemGo.GetComponent<CCListItem>();
        itemSc.transform.parent = mMover;
        itemSc.transform.localPosition = Vector3.zero;
        itemSc.name = "CCItem " + mItems.Count;
        itemSc.ParentList = this;
        itemSc.ItemWidth = CellItemWidth;
        itemSc.ItemHeight = CellItemHeight;
        itemSc.ScanChildren();

        mItems.Add(itemSc);
        return itemSc;
    }

    /// <summary>
    /// Set new data source. When the new data source is empty,
    /// it will clear everything.
    /// </summary>
    public void SetDataSource<T>( List<T> dataSource) {
        if (dataSource.Count >= mDataSource.Count) {
            for (int i = 0; i < dataSource.Count; i++) {
                if (i < mDataSource.Count) {
                    mDataSource[i] = dataSource[i];
                }
                else {
                    mDataSource.Add(dataSource[i]);
                }
            }
        }
        else {
            for (int i = 0; i < dataSource.Count; i++) {
                mDataSource[i] = dataSource[i];
            }
            mDataSource.RemoveRange( dataSource.Count, mDataSource.Count - dataSource.Count);
            // With an empty result the clamp range is 0 to -1, which gives -1. The check below
            // puts mCurrentIdx back to 0, but mCurrentIdxEx stays at -1.
            mCurrentIdx = Mathf.Clamp(mCurrentIdx, 0, mDataSource.Count - 1);
            mCurrentIdxEx = Mathf.Clamp(mCurrentIdxEx, 0, mDataSource.Count - 1);

            if( mCurrentIdx < 0)
            {
                mCurrentIdx = 0;
            }
        }

        if( mDataSource.Count == 0 )
        {
            ClearAll();
        }
        repositionItems();
        mIsDirty = true;
    }

    #region Internal Input Handle
    protected Vector3 mDragStart = Vector3.zero;
    protected Vector3 mInitColliderSize = Vector3.zero;
    protected Vector3 mDragColliderSize = Vector3.zero;
    protected Vector3 mLastDragPos = Vector3.zero;
    protected Vector3 mStartDragPos = Vector3.zero;
    /// <summary>
    /// Returns true when the current mouse event belongs to this list. It returns false during any
    /// animation and on frames with no press, hold or release to handle. The ray needs a camera
    /// tagged MainCamera.
    /// </summary>
    public bool HandleInput () {

        if (mIsInSwitchInAnim || mIsInSwitchOutAnim || mIsInSwitchInOneByOneAnim || mIsInPopupAnim) {
            return false;
        }
       
        mInputCaster = Camera.main.ScreenPointToRay (Input.mousePosition);
        RaycastHit mHitInfo;

        if (Input.GetMouseButtonDown (0)) {
            int containerMask = ~LayerMask.NameToLayer( ContainerLayer);
            BoxCollider mCollider =  collider as BoxCollider;
            // The press test uses the normal, window-sized collider, so a press only starts a drag
            // inside the visible list.
            mCollider.size = mInitColliderSize;
            //ignore the detect among other objs
            if (Physics.Raycast(mInputCaster,out mHitInfo, Mathf.Infinity, containerMask) 
                && mHitInfo.collider && mHitInfo.collider.CompareTag( ContainerTag)) {
                // Records the mover offset and the y of the hit point at the press. Every later
                // drag frame is measured against these.
                mStartDragPos = mMover.localPosition;
                mDragStart = new Vector3(mStartDragPos.x,mHitInfo.point.y, mStartDragPos.z);
                mInMouseDown = true;
                return true;
            }
            return false;
        }
        else {
            if (Input.GetMouseButton (0)  && mInMouseDown) {
                BoxCollider mCollider =  collider as BoxCollider;
                // The tall collider stays in place until the release.
                mCollider.size = mDragColliderSize;

                //ignore the detect among other objs
                int containerMask = ~LayerMask.NameToLayer( ContainerLayer);
                //ignore the detect among other objs
                if (Physics.Raycast(mInputCaster,out mHitInfo, Mathf.Infinity, containerMask)) {
                    // A press at y 2.0 followed by a hit at y 2.8 gives 0.8, which is above 0.5,
                    // so dragging starts. From then on the target is the start offset plus 0.8 up.
                    if (!mIsDragging) {
                        Vector3 diff = mHitInfo.point - mDragStart;
                        float movAmount = Mathf.Abs(diff.y);
                        mIsDragging = (movAmount > 0.5f);
                    }
                    if (mIsDragging) {
                        Vector3 pos = new Vector3(mStartDragPos.x,mHitInfo.point.y, mStartDragPos.z);
                        Vector3 mDelta = pos - mDragStart;
                        mTargetDragPos = mStartDragPos + mDelta.y * Vector3.up;
                        // Kept every dragging frame so the release can measure only the last
                        // frame's movement.
                        mLastDragPos = new Vector3(mStartDragPos.x,mHitInfo.point.y, mStartDragPos.z);
                    }
                }

                return true;
            }
            else {
                // Returns true on any release, even one that did not start on this list, and
                // always restores the normal collider size.
                if (Input.GetMouseButtonUp (0)) {
                    BoxCollider mCollider =  collider as BoxCollider;
                    if (mIsDragging) {
                        int containerMask = ~LayerMask.NameToLayer( ContainerLayer);
                        //ignore the detect among other objs
                        if (Physics.Raycast(mInputCaster,out mHitInfo, Mathf.Infinity, containerMask)) {
                            Vector3 diff = mHitInfo.point - mLastDragPos;
                            // Inertia comes from the y movement over the final frame, not the
                            // whole drag. A 0.4 unit move with ScrollSpeedDelta 1 gives a velocity
                            // of 0.4, which the next Update sets to zero because it is below the
                            // 0.3 threshold only after decay; larger flicks keep coasting.
                            mDragVelocity = (diff.y) * ScrollSpeedDelta;
                        }
                    }
                    mIsDragging = false;
                    mInMouseDown = false;
                    mCollider.size = mInitColliderSize;
                    return true;
                } 
            }
        }
        return false;
    }
    #endregion

    void Update () {
        // Nothing runs with empty data, so the mover and rows stay as they are until data arrives.
        if (mDataSource.Count == 0) {
            return;
        }
        // During the one-by-one animation only the culling of rows that have already landed is
        // updated; scrolling and recycling wait.
        if (mIsInSwitchInOneByOneAnim) {
            onPushDownUpdate();
            return;
        }
        if (mIsInSwitchInAnim || mIsInSwitchOutAnim || mIsInSwitchInOneByOneAnim || mIsInPopupAnim) {
            return ;
        }
        // The pool and the clamp range are recomputed every frame, so data added through AddData
        // or DataSource takes effect without a call to Reset.
        checkMaxShowsCount();
        updateMaxMinDragClamp();

        float deltaTime = Time.deltaTime;
        if (!mIsDragging && Mathf.Abs(mDragVelocity) > 0.3f) {
            // Exponential decay: at 60 fps the factor is 10/60, so a velocity of 100 becomes about
            // 83.3 after one frame.
            mDragVelocity = Mathf.Lerp(mDragVelocity, 0, 10 * deltaTime);
        }
        if (Mathf.Abs(mDragVelocity) <= 0.3f) {
            mDragVelocity = 0;
        }

        Vector3 velVector = Vector3.up * mDragVelocity * deltaTime;
        // Caps one frame's inertia step. With height 50 and spacing 10 the cap is 4 × 50 + 10 =
        // 210 units.
        float maxRunDelta = 4f * CellItemHeight + ItemSpacing;
        if (velVector.y > maxRunDelta || velVector.y < -maxRunDelta) {
            velVector.y = Mathf.Clamp(velVector.y, -maxRunDelta, maxRunDelta); 
        }
        mTargetDragPos += velVector;
        fixTargetPos();

        mCullRect = new Rect(transform.position.x - CullWidth * 0.5f, transform.position.y - CullHeight * 0.5f, CullWidth, CullHeight);

        // The full rebuild runs only while the mover is still easing, while dragging, or after
        // something marked the list dirty.
        if (!DragSlideOver || mIsDirty) {
            if (!mIsInSwitchInAnim && !mIsInSwitchOutAnim && !mIsInSwitchInOneByOneAnim)
            {
                calcMinPresentCount();
                updateScrolling(deltaTime);
                refreshContents();
                repositionItems();
                updateClipping();
                mIsDirty = false;
            }
        } 
    }

    #region Dock mode
    /// <summary>
    /// Docking lets the list rest in the DragOutDelta overshoot zone at one end (see fixTargetPos).
    /// Setting one mode clears the other, and the Cancel methods only clear the flag.
    /// </summary>
    protected bool mIsDockUpperMode = false;
    protected bool mIsDockLowerMode = false;
    protected float mDockUpperOffset = 0.0f;
    protected float mDockLowerOffset = 0.0f;

    public void SetDockLowerMode (float offset = 0.0f) {
        updateMaxMinDragClamp();
        mIsDockLowerMode = true;
        mIsDockUpperMode = false;

        mDockLowerOffset = offset;
        // The target sits offset units below zero. fixTargetPos later limits it to -DragOutDelta,
        // so a larger offset is cut back on the next Update.
        mTargetDragPos = new Vector3(mTargetDragPos.x, mMinDragClampPosition.y - mDockLowerOffset, mTargetDragPos.z);
    }

    public void SetDockUpperMode (float offset = 0.0f) {
        updateMaxMinDragClamp();
        mIsDockUpperMode = true;
        mIsDockLowerMode = false;
        mDockUpperOffset = offset;
        // The target starts at the overshoot maximum plus offset. fixTargetPos later limits it to
        // that maximum, so any positive offset is cut back.
        mTargetDragPos = new Vector3(mTargetDragPos.x, mMaxDragClampPositionOnDragging.y + mDockUpperOffset, mTargetDragPos.z);
    }

    public void CancelDockUpperMode () {
        mIsDockUpperMode = false;
    }

    public void CancelDockLowerMode () {
        mIsDockLowerMode = false;
    }
    #endregion


    protected void updateMaxMinDragClamp () {
        mMinDragClampPosition = Vector3.zero;

        // Content height minus the window: 30 rows of 50 with no spacing give 1500 - 800 = 700, so
        // the list scrolls from 0 to 700. Ten rows give a negative value, which is raised to 0,
        // and the list cannot scroll.
        float height = (float)(mDataSource.Count - 1) * ItemSpacing + mDataSource.Count *  CellItemHeight - CullHeight;
        if (height < 0) {
            height = 0;
        }

        mMaxDragClampPosition =  height * Vector3.up;
        mMinDragClampPositionOnDragging = mMinDragClampPosition - DragOutDelta * Vector3.up;
        mMaxDragClampPositionOnDragging = mMaxDragClampPosition + DragOutDelta * Vector3.up;
    }

    /// <summary>
    /// Only the y of the target is clamped. While dragging both ends allow overshoot. Upper dock
    /// allows overshoot only at the max end, and lower dock only at the min end. With neither flag,
    /// or with both flags set, the hard range applies.
    /// </summary>
    protected void fixTargetPos () {
        float targetPosY = mTargetDragPos.y;
        if (mIsDragging) {
            if (targetPosY > mMaxDragClampPositionOnDragging.y) {
                targetPosY = mMaxDragClampPositionOnDragging.y;
            }
            if (targetPosY < mMinDragClampPositionOnDragging.y) {
                targetPosY = mMinDragClampPositionOnDragging.y;
            }
        }
        else {
            if (mIsDockUpperMode && !mIsDockLowerMode) {
                if (targetPosY > mMaxDragClampPositionOnDragging.y) {
                    targetPosY = mMaxDragClampPositionOnDragging.y;
                }

                if (targetPosY < mMinDragClampPosition.y) {
                    targetPosY = mMinDragClampPosition.y;
                }
            }
            else if (!mIsDockUpperMode && mIsDockLowerMode) {
                if (targetPosY > mMaxDragClampPosition.y) {
                    targetPosY = mMaxDragClampPosition.y;
                }
                if (targetPosY < mMinDragClampPositionOnDragging.y) {
                    targetPosY = mMinDragClampPositionOnDragging.y;
                }
            }
            else {
                if (targetPosY > mMaxDragClampPosition.y) {
                    targetPosY = mMaxDragClampPosition.y;
                }
                if (targetPosY < mMinDragClampPosition.y) {
                    targetPosY = mMinDragClampPosition.y;
                }
            }
        }
        
        mTargetDragPos =  new Vector3(mTargetDragPos.x, targetPosY, mTargetDragPos.z);

    }

    #region Switch-In & Switch-Out animation methods

    /// <summary>
    /// Puts the highest row in world y first. Tweens and popups can leave mItems out of row order,
    /// and this restores the order that repositionItems and updateClipping rely on.
    /// </summary>
    private void sortItemsByPosY () {
        mItems.Sort((CCListItem left, CCListItem right) => {
            Vector3 rPos = right.transform.position;
            return rPos.y.CompareTo(left.transform.position.y);
        }
        );
    }

    protected int mCurrentSwitchOutItemIdx = 0;
    protected int mCurrentSwitchInItemIdx = 0;
    protected int mCurrentSwitchInOneByOneItemIdx = 0;
    /// <summary>
    /// Slides the active rows one at a time, top first, to local x switchOutX. Each tween waits
    /// delayBetweenItems, and its completion starts the next row. With an empty pool no tween runs
    /// and OnSwitchOutOver is not raised.
    /// </summary>
    public void BeginSwitchOutAnim (float switchTime, float switchOutX, float delayBetweenItems) {
        sortItemsByPosY();
        if (mIsInSwitchInAnim || mIsInSwitchOutAnim || mIsInSwitchInOneByOneAnim) {
            return;
        }

        mIsDockUpperMode = false;
        mIsDockLowerMode = false;
        mIsInSwitchOutAnim = false;
        if (mItems.Count == 0) {
            return;
        }
        mIsInSwitchOutAnim = true;
        mSwitchOutX = switchOutX;
        mCurrentSwitchOutItemIdx = 0;
        mSwitchOutTime = switchTime;
        mSwitchOutDelayTime = delayBetweenItems;
        beginSwitchOutItem(mCurrentSwitchOutItemIdx);
    }

    /// <summary>
    /// Builds a string from each entry's ninja field. Any entry that is not a
    /// CSGlobalData.CompetitionProperty casts to null, and reading its field then throws.
    /// </summary>
    protected string printNowData () {
        string strRslt = string.Empty;
        foreach (var item in mDataSource) {
            CSGlobalData.CompetitionProperty cpitem = item as CSGlobalData.CompetitionProperty;
            strRslt += Enum.GetName(typeof(NinjaName),cpitem.ninja) + "   ";
        }
        return strRslt;

    }

    /// <summary>
    /// Stops the tweens on the list object, the mover and each pooled row. A popup row that has
    /// been removed from mItems is not covered by the loop.
    /// </summary>
    public void StopAllItemTween () {
        iTween.Stop(gameObject);
        iTween.Stop(mMover.gameObject);
        foreach (var toStopItem in mItems) {
            iTween.Stop(toStopItem.gameObject);
        }
    }

    /// <summary>
    /// Parks each row at local x mSwitchOutX in its slot as if the list were at data 0. Row 0 is at
    /// y 400 - 25 = 375 with a window of 800 and a height of 50.
    /// </summary>
    public void SetAllToOutPos () {
        for (int i = 0; i  < mItems.Count; i++) {
            CCListItem item = mItems[i];
            iTween.Stop(item.gameObject);
            item.transform.localPosition = new Vector3(mSwitchOutX, -i * (CellItemHeight + ItemSpacing) - CellItemHeight * 0.5f + CullHeight * 0.5f, ItemDepth);
        }
    }

    protected bool mAntiScrollPop = false;


    /// <summary>
    /// True from the start of BeginPopupItemAnim until onPopItemScaleBackComplete finishes.
    /// </summary>
    public bool IsInPopupAnim {
        get {
            return mIsInPopupAnim;
        }
    }

    protected float mSwitchOutX = 0;
    protected float mSwitchOutTime = 0;
    protected float mSwitchOutDelayTime = 0;
    protected bool mIsInSwitchOutAnim = false;
    protected bool mIsInSwitchInAnim = false;
    protected bool mIsInSwitchInOneByOneAnim = false;
    protected bool mIsInPopupAnim = false;
    /// <summary>
    /// The row lifted out of the pool during a popup. It is reparented to the list object, animated
    /// separately, and destroyed at the end.
    /// </summary>
    protected CCListItem mCurrentPopupItem = null;
    protected int mCurrentPopupItemIdx = 0;
    protected int mCurrentPopupToItemIdx = 0;
    /// <summary>
    /// The data entry taken out of mDataSource while its row is lifted. It is inserted again at
    /// mPopupToIdx when the popup finishes.
    /// </summary>
    protected object mCurrentPopupData = null;
    protected bool mPopScrollInSameList = false;
    protected bool mPopFromBottom = false;
    protected int mPopupToIdx = 0;
    protected int mPopupFromIdx = 0;
    protected int mPopupDropToIdx = 0;
    protected float mSwitchInTime = 0;
    protected float mSwitchInOneByOneTime = 0;
    protected float mSwitchInDelayTime = 0;
    protected float mSwitchInDelayOneByOneTime = 0;
    protected float mSwitchInDropDownTime = 0f;
    protected float mPopScaleTime;
    protected float mPopScaleBackTime;
    protected float mPopMoveTime;
    protected float mBackgroundScrollSpeed;
	
	/// <summary>
	/// Lifts the row showing data fromIdx, scales it to flowScale, then scrolls the rest of the
	/// list and drops the row at toIdx. The chain runs onComplePopScaleItem,
	/// beginScrollOneItemDelta, onDropItemsOK, onPushItemsDown and onPopItemScaleBackComplete. The
	/// method returns null while a popup is running, when fromIdx is 0 or out of range, and when
	/// toIdx is out of range.
	/// </summary>
	public CCListItem BeginPopupItemAnim(  float scaleUpTime, float scaleBackTime, float backgroudScrollSpeed, Vector3 flowScale, int fromIdx, int toIdx) {
        if (mIsInPopupAnim) {
            return null;
        }
        StopAllItemTween();

        // onPopItemScaleBackComplete cancels this when the chain gets there first, so this call
        // only finishes the popup if the tweens have not done so within 4 seconds.
        Invoke("onPopItemScaleBackComplete", 4f);
        mIsDockUpperMode = false;
        mIsDockLowerMode = false;

        if (fromIdx >= mDataSource.Count || fromIdx <= 0) {
            return null;
        }
        if (toIdx >= mDataSource.Count || toIdx < 0) {
            return null;
        }
        mCurrentPopupItem = null;

        int mItemShowingCntInRect = getRectShowItemCount();
        // True when fromIdx is within one window of the last entry. With 30 entries and a 16-row
        // window, fromIdx 20 gives 30 - 1 - 20 = 9, which is below 16.
        mPopFromBottom = (mDataSource.Count - 1 - fromIdx) < mItemShowingCntInRect;

        // True when fromIdx falls in the last mCurrentItemPresentCount entries. onDropItemsOK then
        // skips leading inactive rows when it picks where to open the gap.
        mDragToMini =  (fromIdx >= (mDataSource.Count - mCurrentItemPresentCount));
        scrollToInternal(fromIdx, mPopFromBottom);

        mIsInPopupAnim = true; 
        mPopScaleTime = scaleUpTime;
        mPopScaleBackTime = scaleBackTime;
        mBackgroundScrollSpeed = backgroudScrollSpeed;

        mPopupToIdx = toIdx;
        mPopupFromIdx = fromIdx;
        mPopScrollInSameList = false;

        int popFromItemRawIdx = 0;
        if (mDragToMini) {
            // scrollToInternal has just set mCurrentIdx, so this gives the pool position of the
            // row that shows fromIdx.
            popFromItemRawIdx = fromIdx - mCurrentIdx ;
        }
        else {
            popFromItemRawIdx = fromIdx - mCurrentIdx;
        }
        mCurrentPopupItem = mItems[popFromItemRawIdx];
        mCurrentPopupItemIdx = popFromItemRawIdx;
        mCurrentPopupData = mDataSource[fromIdx];
        // List.Remove drops the first entry equal to the data, so when the same object appears
        // twice an earlier copy is the one removed.
        mDataSource.Remove(mCurrentPopupData);
        // Taking the row off the mover stops it scrolling with the background, and the 15-unit
        // negative z shift changes its depth relative to the rows. Removing it from mItems stops
        // layout and recycling from touching it.
        mCurrentPopupItem.transform.parent = transform;

        mCurrentPopupItem.transform.localPosition -=  Vector3.forward * 15f;
        mItems.Remove(mCurrentPopupItem);
		
        iTween.ScaleTo(mCurrentPopupItem.gameObject, iTween.Hash(
            "scale", flowScale, "time", mPopScaleTime, "easetype", iTween.EaseType.easeInBack, "oncomplete","onComplePopScaleItem", "oncompletetarget", gameObject)
		);
		
        // The row's own popup effect runs for the same time as the scale tween.
        mCurrentPopupItem.StartPopupping(mPopScaleTime);
        return mCurrentPopupItem;
    }

    /// <summary>
    /// Runs when the lifted row has finished scaling up. It stops every tween and starts the
    /// background scroll toward the destination.
    /// </summary>
    private void onComplePopScaleItem ()
	{
        StopAllItemTween();
        Vector3 moveToPos = mPopupToIdx != 0? -(CellItemHeight + ItemSpacing) * Vector3.up:Vector3.zero;
        bool reachBottom = false;
        Vector3 targetScrollPos = GetTargetScrollPos(mPopupToIdx, mPopFromBottom, ref reachBottom);
        float distance = targetScrollPos.y - mMover.localPosition.y;
        mPopupDropToIdx = mPopupFromIdx + Mathf.FloorToInt(distance/(CellItemHeight + ItemSpacing)) - 1;
        mPopupDropToIdx = Mathf.Clamp(mPopupDropToIdx, 0, mDataSource.Count - 1);
        targetScrollPos += moveToPos;
        beginScrollOneItemDelta();
    }

    /// <summary>
    /// Tweens an index from the source toward the destination at mBackgroundScrollSpeed. A non-zero
    /// destination stops one short, so moving from 12 to 3 runs values down to 2.
    /// </summary>
    private void beginScrollOneItemDelta () 
	{
        int idxTo = mPopupToIdx;
        if (idxTo > 0) {
            idxTo--;
        }
        iTween.ValueTo(gameObject, iTween.Hash(
            "from",mPopupFromIdx, "to",idxTo, "speed", mBackgroundScrollSpeed,
            "onupdatetarget",gameObject,
            "onupdate", "OnPopScrollUpdateCallBack",
            "easetype", iTween.EaseType.linear,
            "oncomplete", "onPopupAnimDropDownComplete",
            "oncompletetarget", gameObject)
		);
    }

    /// <summary>
    /// Each tween step jumps the list to that index through scrollToInternal, with a 1.5 unit
    /// upward offset.
    /// </summary>
    private void OnPopScrollUpdateCallBack (int idxVal) 
	{
        scrollToInternal(idxVal, true, 1.5f);
    }

    private void onPopupAnimDropDownComplete () 
	{
        onDropItemsOK();
    }

    /// <summary>
    /// Reruns only the clipping pass.
    /// </summary>
    protected void onItemZeroUpdate () {
        updateClipping();
    }

    private void printAfterSorted () {
        foreach (var item in mItems) {
            item.UpdateItemShape();
            if (item.DataHold == null) {
                print("ItemName : " + item.name + "  Active:" + item.gameObject.activeInHierarchy);
                continue;
            }
            CSGlobalData.CompetitionProperty cpitem = item.DataHold as CSGlobalData.CompetitionProperty;
        }
    }

    /// <summary>
    /// Opens a one-row gap at the destination by sliding rows from slideItemIdx onward down one
    /// pitch over 0.6 seconds. The gap starts at row 0 for destination 0 and otherwise at row 1.
    /// When the list is at data 0 it starts at the destination index itself, and when mDragToMini
    /// is set, leading inactive rows push the start further down.
    /// </summary>
    protected void onDropItemsOK () 
	{
        sortItemsByPosY();
        int slideItemIdx =  (mPopupToIdx == 0) ? 0 : 1;
        if (mCurrentIdx == 0 && mPopupToIdx != 0) {
            slideItemIdx = mPopupToIdx;
        }
        if (mDragToMini) {
            for (int i = 0; i < mItems.Count; i++) {
                CCListItem item = mItems[i];
                item.UpdateItemShape();
                if (!item.gameObject.activeInHierarchy) {
                    slideItemIdx ++;
                }
                else {
                    break;
                }
            }
        }

        for (int i = slideItemIdx; i < mItems.Count; i++) {
            CCListItem itemObj = mItems[i];
            // Only the first sliding row carries the update and completion callbacks, so they run
            // once per frame and once in total rather than once per row. If no row is at or past
            // slideItemIdx, no tween starts and only the 4-second fallback ends the popup.
            if (i == slideItemIdx) {
                iTween.MoveBy(itemObj.gameObject, iTween.Hash(
                    "y", -(CellItemHeight + ItemSpacing), "time", 0.6f,
                    "islocal", true,
                    "onupdate", "onPushItemsDowningUpdate",
                    "onupdatetarget",gameObject,
                    "oncomplete", "onPushItemsDown",
                    "oncompletetarget", gameObject)
                );
            }
            else {
                iTween.MoveBy(itemObj.gameObject, iTween.Hash(
                    "y", -(CellItemHeight + ItemSpacing), "time", 0.6f,
                    "islocal", true)
                );
            }
        }
    }

    /// <summary>
    /// Recomputes clipping every frame of the slide for the rows being moved, hiding those that
    /// have left the window.
    /// </summary>
    private void onPushItemsDowningUpdate () {
        mCullRect = new Rect(transform.position.x - CullWidth * 0.5f, transform.position.y - CullHeight * 0.5f, CullWidth, CullHeight);

        int slideItemIdx =  (mPopupToIdx == 0) ? 0 : 1;
        if (mAntiScrollPop) {
            slideItemIdx++;
        }
            
        for (int i = slideItemIdx; i < mItems.Count; i++) {
            CCListItem item = mItems[i];

            item.UpdateItemShape();
            Rect intectRect = new Rect();
            if (!item.IsInSwitchInOneByOneAnim && item.gameObject.activeInHierarchy) {
                if (PartialCullIntersect(mCullRect, item.ItemRect, ref intectRect)) {
                    item.ClippingRect = new Rect3D(intectRect);
                    item.gameObject.SetActive(true);
                }
                else {
                    item.gameObject.SetActive(false);
                }
            }
        }

        if (mPopScrollInSameList) {
            slideItemIdx = mCurrentPopupItemIdx - (mPopupFromIdx - mPopupToIdx) + 1;
        }
    }

    /// <summary>
    /// Runs when the rows have made room. The lifted row goes back under the mover so its local
    /// target is in the same space as the rows, and then it scales back to 1 while it moves into
    /// the gap.
    /// </summary>
    private void onPushItemsDown () {
        mCurrentPopupItem.transform.parent = mMover;
        sortItemsByPosY();

        int hitActiveItem =  (mPopupToIdx == 0) ? 0 : 1;
        for (int i = hitActiveItem; i < mItems.Count; i++) {
            CCListItem item = mItems[i];
            item.UpdateItemShape();
            Rect intectRect = new Rect();
            if (!item.IsInSwitchInOneByOneAnim && item.gameObject.activeInHierarchy) {
                if (PartialCullIntersect(mCullRect, item.ItemRect, ref intectRect)) {
                    item.ClippingRect = new Rect3D(intectRect);
                    item.gameObject.SetActive(true);
                }
                else {
                    item.gameObject.SetActive(false);
                }
            }
        }

        // The landing row is found the same way onDropItemsOK chose the slide start: by
        // destination, then by skipping leading inactive rows.
        if (mCurrentIdx == 0 && mPopupToIdx != 0) {
            hitActiveItem = mPopupToIdx;
        }
           
        for (int i = 0; i < mItems.Count; i++) {
            CCListItem item = mItems[i];
            item.UpdateItemShape();
            if (!item.gameObject.activeInHierarchy) {
                hitActiveItem++;
            }
            else {
                break;
            }
        }

        Vector3 backTargetPos = Vector3.zero;
        if (mPopupToIdx != 0) {
            // For a non-zero destination the lifted row lands one pitch above the row at
            // hitActiveItem, which is limited to the last pool index. For destination 0 it lands
            // in the top slot, half a row below the window's top edge.
            backTargetPos = mItems[Mathf.Min(hitActiveItem, mItems.Count - 1)].transform.localPosition + (CellItemHeight + ItemSpacing) * Vector3.up;
        }
        else {
            backTargetPos = (-CellItemHeight * 0.5f + CullHeight * 0.5f) * Vector3.up;
        }

        iTween.Stop(mCurrentPopupItem.gameObject);
        mCurrentPopupItem.StartPopuppingBack(mPopScaleBackTime);

        iTween.ScaleTo(mCurrentPopupItem.gameObject, iTween.Hash(
            "scale", Vector3.one, "time", mPopScaleBackTime,
            "oncomplete", "onPopItemScaleBackComplete", "oncompletetarget", gameObject)
		);

        iTween.MoveTo(mCurrentPopupItem.gameObject, iTween.Hash(
            "position", backTargetPos, "time", mPopScaleBackTime, "islocal", true)
		);
    }

    /// <summary>
    /// Ends the popup, either from the scale-back tween or from the 4-second fallback. The lifted
    /// row is destroyed, so the pool is one row short until reserveItems makes a new one. Its data
    /// goes back at mPopupToIdx unless it is already present. The target is set to the mover's
    /// current offset so the list does not jump when the next Update clamps and eases.
    /// </summary>
    private void onPopItemScaleBackComplete () {
        CancelInvoke("onPopItemScaleBackComplete");
        mIsInPopupAnim = false;
        StopAllItemTween();
        DestroyImmediate  (mCurrentPopupItem.gameObject);	
        if (!mDataSource.Contains(mCurrentPopupData)) {
            mDataSource.Insert(mPopupToIdx, mCurrentPopupData);
        }
        sortItemsByPosY();
        MakeDirty();
        mTargetDragPos = mMover.transform.localPosition;
        ForceUpdate();
        if (OnPopupOver != null) {
            OnPopupOver();
        }
    }

    private void onPopupUpdate () {
        calcMinPresentCount();
        reserveItems();
        refreshContents();
        repositionItems();
        updateClipping();
    }

    /// <summary>
    /// Returns the clamped scroll offset that brings idx to the top. The index is first raised by
    /// one when it is at or before mCurrentIdx. With kickToBottom it is limited to the last full
    /// window. For example, idx 5 with mCurrentIdx 8 becomes 6, which gives 6 × 50 = 300 if that is
    /// within range.
    /// </summary>
    public Vector3 GetTargetScrollPos (int idx, bool kickToBottom, ref bool reachBottom) {
        int rectItemsShowCnt = getRectShowItemCount();

        mAntiScrollPop = false;
        if (mCurrentIdx >= idx) {
            idx++;
        }
        if (kickToBottom) {
            int topIdx = mDataSource.Count - rectItemsShowCnt;
            idx = Mathf.Min(idx, topIdx);
        }
        else if (mCurrentIdx < idx && (idx - mCurrentIdx) > 1) {
        }
        Vector3 backScrollPos = idx * (CellItemHeight + ItemSpacing) * Vector3.up;
        float targetPosY = backScrollPos.y;
        if (targetPosY > mMaxDragClampPosition.y ) {
            targetPosY = mMaxDragClampPosition.y  ;
        }
        if (targetPosY < mMinDragClampPosition.y) {
            targetPosY = mMinDragClampPosition.y;
        }

        return new Vector3(backScrollPos.x, targetPosY, backScrollPos.z);
    }

	/// <summary>
	/// The kickToBottom argument is replaced: it becomes true only when toIdx is the last entry.
	/// The method returns -1 for an index out of range, and otherwise returns the data index now
	/// shown by the first row.
	/// </summary>
	public int ScrollTo (int toIdx, bool kickToBottom) {
        kickToBottom = (toIdx == mDataSource.Count - 1);
        if (toIdx >= mDataSource.Count || toIdx < 0) {
            return -1;
        }

        // The first row is set one entry above the requested one, then limited to 0 through Count
        // - 1 - window. With 30 entries and a 16-row window the limit is 13, so ScrollTo(20) puts
        // index 13 first.
        mCurrentIdx = toIdx -1;
        int rectItemsShowCnt = getRectShowItemCount();

        int topIdx = mDataSource.Count - 1 - rectItemsShowCnt;
        topIdx = Mathf.Max(0, topIdx);

        mCurrentIdx = Mathf.Max(0, mCurrentIdx);
        mCurrentIdx = Mathf.Min(topIdx, mCurrentIdx);

        for (int i = 0; i < mItems.Count; i++) {
            CCListItem item = mItems[i];
            if (i + mCurrentIdx < mDataSource.Count && i + mCurrentIdx >= 0) {
                item.SetContent(mDataSource[i + mCurrentIdx], i + mCurrentIdx);
            }
            else {
                item.gameObject.SetActive(false);
                item.SetContent( null, -1);
            }
        }

        mDragVelocity = 0;
        // Scrolling to the last entry adds two rows and lets fixTargetPos clamp the result.
        // ScrollTo(29) in the case above asks for 15 × 50 = 750 and is clamped to a max of 700.
        // The mover is then placed there directly, with no easing.
        mTargetDragPos = ((!kickToBottom)? mCurrentIdx : mCurrentIdx + 2) *  (CellItemHeight + ItemSpacing) * Vector3.up;
        fixTargetPos();
        mMover.localPosition = mTargetDragPos;

        repositionItems();
        sortItemsByPosY();
        MakeDirty();
        ForceUpdate();
        mCullRect = new Rect(transform.position.x - CullWidth * 0.5f, transform.position.y - CullHeight * 0.5f, CullWidth, CullHeight);
        foreach (var item in mItems) {
            item.UpdateItemShape();
            Rect intectRect = new Rect();
            if (PartialCullIntersect(mCullRect, item.ItemRect, ref intectRect)) {
                item.ClippingRect = new Rect3D(intectRect);
                item.gameObject.SetActive(true);
            }
            else {
                item.gameObject.SetActive(false);
            }
        }

        MakeDirty();
        ForceUpdate();

        return mCurrentIdx;
    }
   
    /// <summary>
    /// Jumps the mover straight to toIdx × pitch + yOffset, without fixTargetPos, and lays out,
    /// fills and clips every row. It returns true when toIdx is in the last
    /// mCurrentItemPresentCount entries. In that case the first row is pinned to Count - present,
    /// so the pool still reaches the end of the data.
    /// </summary>
    public bool scrollToInternal (int toIdx, bool kickToBottom, float yOffset = 0) {
        if (toIdx >= mDataSource.Count || toIdx < 0) {
            return false;
        }

        bool reachBottom =  (toIdx >= (mDataSource.Count - mCurrentItemPresentCount));
        if (reachBottom) {
            mCurrentIdx = mDataSource.Count - mCurrentItemPresentCount;
            // The two terms add up to toIdx rows. With 30 entries, 22 rows and toIdx 25,
            // mCurrentIdx becomes 8 and the offset is 25 × 50 = 1250 plus yOffset.
            mTargetDragPos = mCurrentIdx * (CellItemHeight + ItemSpacing) * Vector3.up ;

            mTargetDragPos += (toIdx - mCurrentIdx)*(CellItemHeight + ItemSpacing) * Vector3.up + yOffset * Vector3.up;
            mMover.localPosition = mTargetDragPos;

            mCullRect = new Rect(transform.position.x - CullWidth * 0.5f, transform.position.y - CullHeight * 0.5f, CullWidth, CullHeight);

            for (int i = 0; i < mItems.Count; i++) {
                CCListItem item = mItems[i];
                item.transform.localPosition =  new Vector3(0,(-i - mCurrentIdx) * (CellItemHeight + ItemSpacing) - CellItemHeight * 0.5f + CullHeight * 0.5f,ItemDepth);
                item.UpdateItemShape();
                // The content index is i + mCurrentIdx. Past the data size the row gets no data,
                // like ScrollTo.
                item.SetContent(i + mCurrentIdx < mDataSource.Count ? mDataSource[i + mCurrentIdx] : null, i + mCurrentIdx);
                if (item.DataHold == null) {
                    item.gameObject.SetActive(false);
                    item.UnCulled = false;
                    continue;
                }
                Rect intectRect = new Rect();
                if (PartialCullIntersect(mCullRect, item.ItemRect, ref intectRect)) {
                    item.ClippingRect = new Rect3D(intectRect);
                    item.gameObject.SetActive(true);
                    item.UnCulled = true;
                }
                else {
                    item.gameObject.SetActive(false);
                    item.UnCulled = false;
                }
            }
        }
        else {
            // Here the requested entry becomes the first row, and the offset is that entry's row
            // times the pitch, plus yOffset.
            mCurrentIdx = toIdx;
            mTargetDragPos = mCurrentIdx * (CellItemHeight + ItemSpacing) * Vector3.up + yOffset * Vector3.up;
            mCullRect = new Rect(transform.position.x - CullWidth * 0.5f, transform.position.y - CullHeight * 0.5f, CullWidth, CullHeight);
            mMover.localPosition = mTargetDragPos;

            for (int i = 0; i < mItems.Count; i++) {
                CCListItem item = mItems[i];
                item.transform.localPosition =  new Vector3(0,(-i - mCurrentIdx) * (CellItemHeight + ItemSpacing) - CellItemHeight * 0.5f + CullHeight * 0.5f, ItemDepth);
                item.UpdateItemShape();
                item.SetContent(i + mCurrentIdx < mDataSource.Count ? mDataSource[i + mCurrentIdx] : null, i + mCurrentIdx);
                if (item.DataHold == null) {
                    item.gameObject.SetActive(false);
                    item.UnCulled = false;
                    continue;
                }
                Rect intectRect = new Rect();
                if (PartialCullIntersect(mCullRect, item.ItemRect, ref intectRect)) {
                    item.ClippingRect = new Rect3D(intectRect);
                    item.gameObject.SetActive(true);
                    item.UnCulled = true;
                }
                else {
                    item.gameObject.SetActive(false);
                    item.UnCulled = false;
                }
            }
        }
        mDragVelocity = 0;

        mMover.localPosition = mTargetDragPos;
        sortItemsByPosY();
        return reachBottom;
    }

    /// <summary>
    /// Counts rows that are even partly visible: a window of 800 with a pitch of 60 gives 13.3,
    /// which rounds up to 14.
    /// </summary>
    private int getRectShowItemCount () {
        float cellSpace = (CellItemHeight + ItemSpacing);
        float temp = ((float)CullHeight)/ cellSpace;
        int itemShowsCntInRect = Mathf.CeilToInt(temp); 
        return itemShowsCntInRect;
    }

    /// <summary>
    /// Scrolls to the top and parks every row at outX. The rows then enter the top slot one at a
    /// time, starting with data fromDataIdx and counting down to 0, and each arrival pushes the
    /// rows already in one pitch down. The result is data 0 on top and fromDataIdx lowest.
    /// </summary>
    public void BeginSwitchInOneByOneAnim (float switchTime, float delayBetweenItems, int fromDataIdx, float outX, float pushDownTime) 
	{
        if (mIsInSwitchInAnim || mIsInSwitchOutAnim || mIsInSwitchInOneByOneAnim) {
            return;
        }
		
        mCurrentIdx = 0;
        ScrollTo(0,false);
        mSwitchOutX = outX;
        SetAllToOutPos();
        mIsDockUpperMode = false;
        mIsDockLowerMode = false;
        mCurrentIdx = fromDataIdx;
		
        for (int i = 0; i  < mItems.Count; i++) {
            CCListItem item = mItems[i];
            item.IsInSwitchInOneByOneAnim = true;
        }
        sortItemsByPosY();

        mIsInSwitchInOneByOneAnim = false;
        if (mItems.Count == 0) {
            return;
        }
        mIsInSwitchInOneByOneAnim = true;
        // Each data index is shown on pool row index % present, so with 5 rows in use and
        // fromDataIdx 7, rows 2, 1, 0, 4, 3 and then 2 again are used.
        mCurrentSwitchInOneByOneItemIdx = fromDataIdx;
        mSwitchInOneByOneTime = switchTime;
        mSwitchInDropDownTime = pushDownTime;
        mSwitchInDelayOneByOneTime = delayBetweenItems;
        beginSwitchInItemOneByOne(mCurrentSwitchInOneByOneItemIdx);
    }

    private void beginSwitchInItemOneByOne (int idx) 
	{
        // The chain ends when the index leaves the data range, normally after data 0 has landed.
        // mCurrentIdx goes back to 0 to match the final layout, and the next Update rebuilds.
        if (idx >= mDataSource.Count || idx < 0) {
            mIsInSwitchInOneByOneAnim = false;
            StopAllItemTween();
            mCurrentIdx = 0;
            if (OnSwitchInOneByOneOver != null) {
                OnSwitchInOneByOneOver();
            }
            MakeDirty();
            return;
        }
        int hitItem =  mCurrentSwitchInOneByOneItemIdx % mCurrentItemPresentCount;

        CCListItem item = mItems[hitItem];
        object dataObj = mDataSource[mCurrentSwitchInOneByOneItemIdx];
        item.SetContent(dataObj, mCurrentSwitchInOneByOneItemIdx);
        item.IsInSwitchInOneByOneAnim = true;
        iTween.Stop(item.gameObject);
        // Clipping is lifted while the row slides in, because onPushDownUpdate leaves rows in this
        // animation unclipped.
        item.Unclip();
        item.transform.localPosition = new Vector3(mSwitchOutX, -CellItemHeight * 0.5f + CullHeight * 0.5f, ItemDepth);
        if (!item.gameObject.activeInHierarchy) {
            item.gameObject.SetActive(true);
        }
		
        iTween.MoveTo(item.gameObject, iTween.Hash(
            "x", 0, "islocal", true, "time", mSwitchInOneByOneTime, "easetype", iTween.EaseType.easeInBack, "delay", mSwitchInDelayOneByOneTime,
            "oncompletetarget", gameObject,
            "oncomplete", "onCompleOneSwitchInOneByOneItem"
		));
    }

    /// <summary>
    /// The next row is started before PushDownOne runs, so that row already has its animation flag
    /// set and is not pushed down with the rows that have already landed.
    /// </summary>
    private void onCompleOneSwitchInOneByOneItem () 
	{
		int hitItem =  mCurrentSwitchInOneByOneItemIdx % mCurrentItemPresentCount;
        mItems[hitItem].IsInSwitchInOneByOneAnim = false;
        mCurrentSwitchInOneByOneItemIdx--;
        beginSwitchInItemOneByOne(mCurrentSwitchInOneByOneItemIdx);
        if (mCurrentSwitchInOneByOneItemIdx < mDataSource.Count && mCurrentSwitchInOneByOneItemIdx >= 0) {
            PushDownOne();
        }
    }

    /// <summary>
    /// Moves every active row that has finished sliding in down by one pitch over
    /// mSwitchInDropDownTime.
    /// </summary>
    public void PushDownOne () 
	{
        for (int i = 0; i < mItems.Count; i++) {
            CCListItem item = mItems[i];
            if (!item.IsInSwitchInOneByOneAnim && item.gameObject.activeInHierarchy) {
            	
                iTween.MoveBy(item.gameObject, iTween.Hash(
                    "y", -CellItemHeight - ItemSpacing, "time", mSwitchInDropDownTime)
				);
            }
        }
    }

    /// <summary>
    /// Runs in place of the normal Update pipeline during the one-by-one animation. It clips and
    /// hides only rows that have landed.
    /// </summary>
    private void onPushDownUpdate() 
	{
        mCullRect = new Rect(transform.position.x - CullWidth * 0.5f, transform.position.y - CullHeight * 0.5f, CullWidth, CullHeight);
        foreach (var item in mItems) {
            item.UpdateItemShape();
            Rect intectRect = new Rect();
            if (!item.IsInSwitchInOneByOneAnim && item.gameObject.activeInHierarchy) {
                if (PartialCullIntersect(mCullRect, item.ItemRect, ref intectRect)) {
                    item.ClippingRect = new Rect3D(intectRect);
                    item.gameObject.SetActive(true);
                }
                else {
                    item.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Scrolls to the top and then tweens each active row to local x 0, one after another, with
    /// delayBetweenItems before each tween. OnSwitchInOver is raised after the last row.
    /// </summary>
    public void BeginSwitchInAnim(float switchTime, float delayBetweenItems) 
    {
        SetAllToOutPos();
        sortItemsByPosY();
        ScrollTo(0,false);
        if (mIsInSwitchInAnim || mIsInSwitchOutAnim || mIsInSwitchInOneByOneAnim) {
            return;
        }
        mIsInSwitchInAnim = false;
        if (mItems.Count == 0) {
            return;
        }
        mIsInSwitchInAnim = true;
        mCurrentSwitchInItemIdx = 0;
        mSwitchInTime = switchTime;
        mSwitchInDelayTime = delayBetweenItems;
        beginSwitchInItem(mCurrentSwitchInItemIdx);
    }

    /// <summary>
    /// Inactive or destroyed rows are skipped by recursing straight to the next index, so only
    /// visible rows take time in the chain.
    /// </summary>
    private void beginSwitchOutItem(int idx) {
        if (idx >= mItems.Count) {
            mIsInSwitchOutAnim = false;
            StopAllItemTween();
            if (OnSwitchOutOver != null) {
                OnSwitchOutOver();
            }
            return;
        }
        CCListItem item = mItems[mCurrentSwitchOutItemIdx];
        if (!item || !item.gameObject.activeInHierarchy) {
            mCurrentSwitchOutItemIdx++;
            beginSwitchOutItem(mCurrentSwitchOutItemIdx);
            return;
        }
        iTween.MoveTo(item.gameObject, iTween.Hash(
            "x", mSwitchOutX, "islocal", true, "time", mSwitchOutTime, "easetype", iTween.EaseType.easeInBack, "delay", mSwitchOutDelayTime,
            "oncompletetarget", gameObject,
            "oncomplete", "onCompleOneSwitchOutItem"
            )
        );
    }

    private void onCompleOneSwitchOutItem () {
        mCurrentSwitchOutItemIdx++;
        beginSwitchOutItem(mCurrentSwitchOutItemIdx);
    }

    private void beginSwitchInItem(int idx) {
        if (idx >= mItems.Count) {
            mIsInSwitchInAnim = false;
            StopAllItemTween();
            if (OnSwitchInOver != null) {
                OnSwitchInOver();
            }
            return;
        }
        CCListItem item = mItems[mCurrentSwitchInItemIdx];

        if (!item || !item.gameObject.activeInHierarchy) {
            mCurrentSwitchInItemIdx++;
            beginSwitchInItem(mCurrentSwitchInItemIdx);
            return;
        }
        iTween.MoveTo(item.gameObject, iTween.Hash(
            "x", 0, "islocal", true, "time", mSwitchInTime, "easetype", iTween.EaseType.easeInBack, "delay", mSwitchInDelayTime,
            "oncompletetarget", gameObject,
            "oncomplete", "onCompleOneSwitchInItem"
            )
        );
    }

    private void onCompleOneSwitchInItem () {
        mCurrentSwitchInItemIdx++;
        beginSwitchInItem(mCurrentSwitchInItemIdx);
    }
    #endregion

    #region Other methods
    /// <summary>
    /// Runs Update at once and marks the list dirty, so the rebuild happens even when the mover has
    /// settled. The early returns for empty data and animations still apply.
    /// </summary>
    public void ForceUpdate () {
        mIsDirty = true;
        Update();
    }
    /// <summary>
    /// Same slot layout as repositionItems, but at local x mSwitchOutX.
    /// </summary>
    public void SwitchToOutState () {
        for (int i = 0; i < mItems.Count; i++) {
            CCListItem item = mItems[i];
            item.transform.localPosition = new Vector3(mSwitchOutX, (-i - mCurrentIdx) * (CellItemHeight + ItemSpacing) - CellItemHeight * 0.5f + CullHeight * 0.5f,ItemDepth);
            item.UpdateItemShape();
        }
    }
    /// <summary>
    /// Moves a fixed fraction of the remaining gap each frame: a rate of 5 at 60 fps covers about
    /// 8.3%. If rate × time is 1 or more, Lerp limits the fraction to 1 and the mover snaps to the
    /// target.
    /// </summary>
    protected virtual void updateScrolling (float timeDiff) {
        if (mInMouseDown) {
            mMover.localPosition = Vector3.Lerp(mMover.localPosition, mTargetDragPos, DragDammping * timeDiff);
        }
        else  {
            mMover.localPosition = Vector3.Lerp(mMover.localPosition, mTargetDragPos, UnDragDammping * timeDiff);
        }
    }

    /// <summary>
    /// True when not dragging and the mover is within 0.1 units of the target in y. Update skips
    /// the rebuild while this holds and the list is not dirty.
    /// </summary>
    public bool DragSlideOver {
        get  {
            if (mIsDragging) {
                return false;
            }
            float diff = (mTargetDragPos - mMover.localPosition).y;
            return Mathf.Abs(diff) < 0.1f;
        }
    }

    /// <summary>
    /// Hides rows with no data and clips visible rows to the window. A visible row that has just
    /// left past the window's centre is recycled to the other end. A row gone off the top while
    /// more data follows is moved to the end and mCurrentIdx rises. A row gone off the bottom while
    /// mCurrentIdx is above 0 is moved to the front and mCurrentIdx falls.
    /// </summary>
    protected virtual void updateClipping () {
        List<CCListItem> mSwitchToFrontList = new List<CCListItem>();
        List<CCListItem> mSwitchToBackList = new List<CCListItem>();
        mCullRect = new Rect(transform.position.x - CullWidth * 0.5f, transform.position.y - CullHeight * 0.5f, CullWidth, CullHeight);
        foreach (var item in mItems) {
            item.UpdateItemShape();
            Rect intectRect = new Rect();
            if (item.DataHold == null) {
                item.gameObject.SetActive(false);
                item.UnCulled = false;
            }
            else if (PartialCullIntersect(mCullRect, item.ItemRect, ref intectRect)) {
                item.ClippingRect = new Rect3D(intectRect);
                item.gameObject.SetActive(true);
                item.UnCulled = true;
            }
            else {
                if (item.ItemRect.center.y > mCullRect.center.y && item.UnCulled) {
                    if (mCurrentIdx < mDataSource.Count - mCurrentItemPresentCount) {
                        mSwitchToFrontList.Add(item);
                        mCurrentIdx ++;
                        mCurrentIdxEx = mCurrentIdx;
                        mCurrentIdx = Mathf.Clamp(mCurrentIdx, 0, mDataSource.Count - 1);
                        item.gameObject.SetActive(false);
                        item.UnCulled = false;
                        mDirtyFlag = true;
                        continue;
                    }
                }
                else if (item.ItemRect.center.y < mCullRect.center.y && item.UnCulled) {
                    if (mCurrentIdx > 0) {
                        mSwitchToBackList.Add(item);
                        mCurrentIdx--;
                        mCurrentIdxEx = mCurrentIdx;
                        mCurrentIdx = Mathf.Clamp(mCurrentIdx, 0, mDataSource.Count - 1);
                        item.gameObject.SetActive(false);
                        mDirtyFlag = true;
                        item.UnCulled = false;
                        continue;
                    }
                }
                if (item.gameObject.activeInHierarchy) {
                    item.gameObject.SetActive(false);
                    item.UnCulled = false;
                }
            }
        }
        // The moves wait until after the loop, because changing mItems inside its foreach would
        // throw. Moving row 0 to the end and adding one to mCurrentIdx leaves every other row's
        // slot unchanged: the old row 1 at index k was at (-1 - k) pitches and is now at (0 - (k +
        // 1)).
        foreach (CCListItem item in mSwitchToFrontList) {
            mItems.Remove(item);
            mItems.Add(item);
        }
        foreach (CCListItem item in mSwitchToBackList) {
            mItems.Remove(item);
            mItems.Insert(0, item);
        }
    }
   
    /// <summary>
    /// Row i of the pool sits at (-i - mCurrentIdx) × pitch - height/2 + CullHeight/2 in mover
    /// space. With index 0, height 50 and a window of 800, row 0 is centred at 375, so its top edge
    /// meets the window's top edge.
    /// </summary>
    protected void repositionItems() {
        for (int i = 0; i < mItems.Count; i++) {
            CCListItem item = mItems[i];
            item.transform.localPosition = new Vector3(0, (-i - mCurrentIdx) * (CellItemHeight + ItemSpacing) - CellItemHeight * 0.5f + CullHeight * 0.5f, ItemDepth);
            item.UpdateItemShape();
        }
        if (mHeadBanner && mItems.Count > 0) {
            mHeadBanner.transform.position = mItems[0].transform.position + mBannerOffsetY * Vector3.up;
        }
    }

    /// <summary>
    /// An out-of-range index removes nothing but still adjusts the scroll. When the removed entry
    /// is at or before the first row, the target drops by half a row height and is clamped the way
    /// fixTargetPos does without docking. calcMinPresentCount then replaces the present count set
    /// just below.
    /// </summary>
    public void RemoveData (int index) {
        if (index >= 0 && index <  mDataSource.Count) {
            mDataSource.RemoveAt(index);
        }
        mCurrentItemPresentCount = mDataSource.Count;
        mIsDirty = true;

        if (index <= mCurrentIdx) {
            mTargetDragPos -= CellItemHeight * 0.5f * Vector3.up;
            float targetPosY = mTargetDragPos.y;
            if (mIsDragging) {
                if (targetPosY > mMaxDragClampPositionOnDragging.y) {
                    targetPosY = mMaxDragClampPositionOnDragging.y;
                }
                if (targetPosY < mMinDragClampPositionOnDragging.y) {
                    targetPosY = mMinDragClampPositionOnDragging.y;
                }
            }
            else {
                if (targetPosY > mMaxDragClampPosition.y) {
                    targetPosY = mMaxDragClampPosition.y;
                }
                if (targetPosY < mMinDragClampPosition.y) {
                    targetPosY = mMinDragClampPosition.y;
                }
            }
            
            mTargetDragPos =  new Vector3(mTargetDragPos.x, targetPosY, mTargetDragPos.z);	
        }
        mCurrentIdx = Mathf.Clamp(mCurrentIdx, 0, mDataSource.Count);
        calcMinPresentCount();
        refreshContents();
    }

    /// <summary>
    /// The setter keeps the caller's list itself rather than copying it as SetDataSource does, so
    /// later changes to that list show up directly. The indices and the pool are left to the next
    /// Update.
    /// </summary>
    public List<object> DataSource {
        set { 
            mDataSource = value; 
            mIsDirty = true;
        }
        get { 
            return mDataSource; 
        }
    }
    /// <summary>
    /// Returns the live pool in row order, not a copy.
    /// </summary>
    public List<CCListItem> Items {
        get { 
            return mItems; 
        }
    }
    protected int CurrentIdx {
        get {
            return mCurrentIdx;
        }
    }
    protected int CurrentItemPresentCount {
        get {
            return mCurrentItemPresentCount;
        }
    }
    /// <summary>
    /// Destroys every pooled row and empties the pool and the data. The mover goes back to zero,
    /// and the target goes back to zero less any banner offset. mCurrentIdx is not reset. Update
    /// does nothing until data arrives, and then reserveItems builds a new pool.
    /// </summary>
    public void ClearAll(){
        if (mItems == null) {
            return;
        }
        foreach (var item  in mItems) {
            if (item != null) {
                Destroy(item.gameObject);
            }
            else {
                print(" cc list item is null ");
            }
        }

        mItems.Clear();
        mDataSource.Clear();
        if (mMover != null) {
            mMover.localPosition = Vector3.zero;
        }
        else {
            print(" mover suppose not to be null");
        }
  
        mTargetCastPosition = Vector3.zero;
        mTargetDragPos = Vector3.zero - mBannerOffsetY * Vector3.up;

    }
    /// <summary>
    /// Gives the first mCurrentItemPresentCount rows data from mCurrentIdx onward, or null where
    /// the data runs out. Every other row gets null with index -1 and is deactivated. Rows left
    /// holding null are hidden by updateClipping.
    /// </summary>
    protected void refreshContents() {
        List<CCListItem> mContenuedItems =  new List<CCListItem>();
        foreach (CCListItem item in mItems) {
            mContenuedItems.Add(item);
        }

        for (int i = 0; i <  mCurrentItemPresentCount; i ++) {
            if (i  < mItems.Count) {
                CCListItem item = mItems[i];
                object dataObj = null;
                if (i + mCurrentIdx < mDataSource.Count) {
                    dataObj = mDataSource[i + mCurrentIdx];
                }
                    
                item.SetContent(dataObj, i + mCurrentIdx);
                if (mContenuedItems.Contains(item)) {
                    mContenuedItems.Remove(item);
                }
            }
        }

        foreach (CCListItem item in mContenuedItems) {
            item.SetContent(null, -1);
            item.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Only appends. The pool grows and the scroll range extends on the next Update.
    /// </summary>
    public void AddData (object data){
        mDataSource.Add(data);
        mIsDirty = true;
    }
    /// <summary>
    /// Adopts an existing object as a row and adds CCListItem if it is missing; a null object
    /// returns null. Unlike GenItem, it does not set ParentList, the sizes, or call ScanChildren.
    /// The present count becomes the pool size.
    /// </summary>
    public CCListItem AddItem (GameObject itemObj) {
        if (!itemObj) {
            return null;
        }
        CCListItem item = itemObj.GetComponent<CCListItem>();
        if (!item) {
            item = itemObj.AddComponent<CCListItem>();
        }
        if (!mItems.Contains(item)) {
            item.transform.parent = mMover;
            mItems.Add (item);

            mCurrentItemPresentCount = mItems.Count;
            repositionItems();
        }
        mIsDirty = true;
        return item;
    }
    #endregion

    #region Utility Methods
    /// <summary>
    /// Determines if cull a intersects cull b.
    /// </summary>
    public bool CullIntersect( Rect a, Rect b) {
        FlipNegative (ref a);
        FlipNegative (ref b);
        bool altb = (a.xMin < b.xMax);
        bool agtb = (a.xMax > b.xMin);
        bool aylb = (a.yMin < b.yMax);
        bool aygb = (a.yMax > b.yMin);
        return (altb && agtb && aylb && aygb);
    }

    /// <summary>
    /// Determines if the part cull rect intersects with another cull rect
    /// </summary>
    public bool PartialCullIntersect( Rect main, Rect sub, ref Rect intersect) {
        bool outByTop = (sub.yMin >= main.yMin && sub.yMin <= main.yMax);
        bool outByBottom = (sub.yMax <= main.yMax && sub.yMax >= main.yMin);

        if (outByTop) {
            intersect.xMin = Mathf.Max(main.xMin, sub.xMin);
            intersect.yMin = Mathf.Max(main.yMin, sub.yMin);

            intersect.xMax = Mathf.Min(main.xMax, sub.xMax);
            intersect.yMax = Mathf.Min(main.yMax, sub.yMax);
            return true;
        }
        if (outByBottom) {
            intersect.xMin = Mathf.Max(main.xMin, sub.xMin);
            intersect.yMin = Mathf.Max(main.yMin, sub.yMin);
            
            intersect.xMax = Mathf.Min(main.xMax, sub.xMax);
            intersect.yMax = Mathf.Min(main.yMax, sub.yMax);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Turns a negative size positive and moves the origin back by that amount so the covered span
    /// stays the same: x 10 with width -4 becomes x 6 with width 4.
    /// </summary>
    public void FlipNegative (ref Rect r) {
        if (r.width < 0) {
            r.x -= (r.width = r.width * -1);
        }
        if (r.height < 0) {
            r.y -= (r.height = r.height * -1);
        }
    }
    #endregion

    /// <summary>
    /// Set by BeginPopupItemAnim and read by onDropItemsOK.
    /// </summary>
    protected bool mDragToMini = false;
    /// <summary>
    /// SetLayer and ResetLayer pass the call on to each pooled row.
    /// </summary>
    public void SetLayer () {
        for (int i = 0; i < mItems.Count; i++) {
            mItems[i].gameObject.GetComponent<CCListItem>().SetLayer();
        }
    }

    public void ResetLayer () {
        for (int i = 0; i < mItems.Count; i++) {
            mItems[i].gameObject.GetComponent<CCListItem>().ResetLayer();
        }

    }
    /// <summary>
    /// Drops any leftover inertia and makes the next Update rebuild after the object is re-enabled.
    /// </summary>
    private void OnEnable(){
        mDragVelocity = 0;
        mIsDirty = true;
    }

    protected int mToTest;
    protected int mFromTest = 5;
}
