/*
 * Turns a button into a scroll-list row that gathers its child sprites, texts and numeric sprites
 * and pushes clipping onto all of them. On Start it scans its children first and then computes its
 * rectangle from its position and size. SetContent stores the data and index and calls the
 * overridable RefeshItemContent hook. That hook also runs on enable and whenever DataHold is
 * assigned. Adding or removing a sprite marks the parent list dirty. The last clipping rect
 * applied is cached, so assigning the same rect again does not walk the children.
 */
using UnityEngine;
using System.Collections.Generic;

public class CCListItem : UIButton
{
    protected bool mMeActivate = false;
    protected CCScrollList mParentList;

    protected int mIdx;
    protected object mDataHold = null;

    protected float mItemWidth;
    protected float mItemHeight;
    /// <summary>
    /// Filled by ScanChildren and AddSpriteObject; the item itself is never added.
    /// </summary>
    protected List<SpriteRoot> mUiObjs = new List<SpriteRoot>();
    protected List<SpriteText> mTextObjs = new List<SpriteText>();
    protected Rect mItemRect = new Rect();
    protected List<CCNumericSprite> numericSpriteObjs = new List<CCNumericSprite>();

    protected bool mUnCulled = false;

    // 我们用这个参数让列表项知道自己是否已经在一个持续性的动画当中
    private bool mIsInSwitchInOneByOneAnim = false;

    // 使用剪边时的参数
    protected System.Nullable<Rect3D> mLastClippingRect = null;
    private bool mIsInPopupAnim = false;
    private bool isClipped = false;

    void Start()
    {
        base.Start();
        ScanChildren();
        UpdateItemShape();
    }

    public virtual void UpdateItemShape()
    {
        // The rect is centred on the world position: with x at 10 and a width of 4, it starts at x
        // 8 and spans 4, reaching 12.
        mItemRect = new Rect(
            transform.position.x - mItemWidth * 0.5f,
            transform.position.y - mItemHeight * 0.5f,
            mItemWidth,
            mItemHeight
        );
    }

    public virtual void OnClicked()
    {
    }

    /// <summary>
    /// Subclasses override RefeshItemContent to show the stored data; this only stores it and
    /// triggers the refresh.
    /// </summary>
    public virtual void SetContent(object content, int dataIdx)
    {
        mDataHold = content;
        mIdx = dataIdx;

        RefeshItemContent();
    }

    public virtual void RefeshItemContent()
    {
    }

    public bool SpriteIsANumericSpriteCell(SpriteRoot obj)
    {
        // A null or destroyed sprite returns false before the numeric sprites are checked.
        if (!obj)
            return false;
        foreach (var numSprite in numericSpriteObjs)
        {
            if (numSprite.IsContains(obj))
                return true;
        }

        return false;
    }

    public void AddSpriteObject(SpriteRoot sprite)
    {
        if (sprite == null)
            return;
        // Duplicates are ignored, so the container and the parent list are not told twice.
        if (mUiObjs.Contains(sprite))
            return;
        mUiObjs.Add(sprite);
        if (container != null)
            container.AddSubject(sprite.gameObject);
        if (mParentList)
            mParentList.MakeDirty();
    }

    public void RemoveSpriteObject(SpriteRoot sprite)
    {
        if (sprite == null)
            return;
        if (!mUiObjs.Contains(sprite))
            return;
        mUiObjs.Remove(sprite);
        // Detaches the sprite from the container.
        if (container != null)
            container.RemoveSubject(sprite.gameObject);
        if (mParentList)
            mParentList.MakeDirty();
    }

    /// <summary>
    /// Rebuilds all three lists from this object's children, inactive ones included. Each list is
    /// cleared first, so a rescan does not duplicate entries.
    /// </summary>
    public void ScanChildren()
    {
        numericSpriteObjs.Clear();
        var sprites = transform.GetComponentsInChildren(typeof(CCNumericSprite), true);
        for (var i = 0; i < sprites.Length; i++)
        {
            numericSpriteObjs.Add((CCNumericSprite)sprites[i]);
        }

        mUiObjs.Clear();
        var objs = transform.GetComponentsInChildren(typeof(SpriteRoot), true);
        for (var i = 0; i < objs.Length; i++)
        {
            // GetComponentsInChildren also returns components on this object, so the item itself
            // is skipped.
            if (objs[i] == this)
            {
                continue;
            }
            if (objs[i] == null)
            {
                continue;
            }
            var child = (SpriteRoot)objs[i];
            mUiObjs.Add(child);
            if (container != null)
                container.AddSubject(child.gameObject);
        }

        mTextObjs.Clear();
        var texts = transform.GetComponentsInChildren(typeof(SpriteText), true);
        for (var i = 0; i < texts.Length; i++)
        {
            if (texts[i] == this)
                continue;
            var textSprite = (SpriteText)texts[i];
            // Texts that have a Parent set are left out of mTextObjs.
            if (textSprite.Parent != null)
                continue;
            mTextObjs.Add(textSprite);
            if (container != null)
                container.AddSubject(textSprite.gameObject);
        }
    }

    public new Rect3D ClippingRect
    {
        get { return clippingRect; }
        set
        {
            // When the rect equals the last one applied, the setter returns without touching the
            // children. Unclip clears this cache, so the next assignment is applied again.
            if (mLastClippingRect != null && mLastClippingRect.Equals(value))
                return;

            base.ClippingRect = value;

            for (int i = 0; i < mUiObjs.Count; i++)
            {
                // Destroyed entries in mUiObjs are skipped here by Unity's null check.
                if (mUiObjs[i])
                    mUiObjs[i].ClippingRect = value;
            }

            for (int i = 0; i < mTextObjs.Count; i++)
                mTextObjs[i].ClippingRect = value;

            for (int i = 0; i < numericSpriteObjs.Count; i++)
            {
                numericSpriteObjs[i].ClippingRect = value;
            }

            // The button's own text gets the same rect as the children.
            if (spriteText != null)
                spriteText.ClippingRect = value;

            mLastClippingRect = value;
        }
    }

    public bool Clipped
    {
        get
        {
            return isClipped;
        }
        set
        {
            // Turning clipping on reapplies the current clippingRect through the property, so
            // every child receives it. Turning it off goes through Unclip, and assigning the
            // current value changes nothing.
            if (value && !isClipped)
            {
                isClipped = true;
                ClippingRect = clippingRect;
            }
            else if (!value && isClipped)
                Unclip();

            isClipped = value;
        }
    }


    public void Unclip()
    {
        isClipped = false;
        // Resetting the cache keeps a later identical ClippingRect assignment from being skipped.
        mLastClippingRect = null;

        for (int i = 0; i < mUiObjs.Count; i++)
            mUiObjs[i].Unclip();

        for (int i = 0; i < mTextObjs.Count; i++)
            mTextObjs[i].Unclip();

        for (int i = 0; i < numericSpriteObjs.Count; i++)
        {
            numericSpriteObjs[i].Unclip();
        }
    }

    void OnEnable()
    {
        // A reactivated item redraws from whatever data it currently holds.
        RefeshItemContent();
    }

    public virtual void ResetLayer()
    {
    }

    public virtual void SetLayer()
    {
    }

    #region properties
    public Rect ItemRect
    {
        get { return mItemRect; }
    }
    public bool MeActivate
    {
        get { return mMeActivate; }
        set { mMeActivate = value; }
    }
    public CCScrollList ParentList
    {
        get { return mParentList; }
        set { mParentList = value; }
    }
    public int Idx
    {
        get { return mIdx; }
        set { mIdx = value; }
    }
    public object DataHold
    {
        get { return mDataHold; }
        // Unlike Idx, assigning data here redraws the item at once.
        set { mDataHold = value; RefeshItemContent(); }
    }
    public float ItemWidth
    {
        get { return mItemWidth; }
        set { mItemWidth = value; }
    }
    public float ItemHeight
    {
        get { return mItemHeight; }
        set { mItemHeight = value; }
    }
    public bool UnCulled
    {
        get { return mUnCulled; }
        set { mUnCulled = value; }
    }
    public bool IsInSwitchInOneByOneAnim
    {
        get { return mIsInSwitchInOneByOneAnim; }
        set { mIsInSwitchInOneByOneAnim = value; }
    }
    #endregion


    #region 动画效果 as methods
    public virtual void StartPopuppingBack(float scalebackTime)
    {
        // The base methods only flip the popup flag; subclasses add the actual animation.
        mIsInPopupAnim = false;
    }
    public virtual void StartPopupping(float scaleupTime)
    {
        mIsInPopupAnim = true;
    }
    #endregion
}
