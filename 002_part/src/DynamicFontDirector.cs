/*
 * Collects strings that must be rasterized into a dynamic font, grouped by size and style, and
 * asks the font to render only those not yet in its texture. RequestFont queues text and raises a
 * rebuild flag; the next FixedUpdate then calls ProcessAllRequestChars, which sends each group in
 * one batch and marks its tags as requested. Registered SpriteText objects and scroll-list items
 * are pulled back onto the shared dynamic material on every update. The static Singleton is set in
 * Awake to the instance that woke last.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;


/// <summary>
/// Grouping key for requests; two keys match only when both Size and FontStyle are equal.
/// </summary>
public struct FontRequestData
{
    public int Size;
    public FontStyle FontStyle;

    public override bool Equals(object obj)
    {
        return (obj is FontRequestData) ? Equals((FontRequestData)obj) : false;
    }

    public bool Equals(FontRequestData other)
    {
        return Size == other.Size && FontStyle == other.FontStyle;
    }
}

/// <summary>
/// One queued string; equality looks at Text alone, so IsRequsted and TimePassed play no part in
/// duplicate checks.
/// </summary>
public class FontRequestTextTag
{
    public string Text;
    /// <summary>
    /// Set by ProcessAllRequestChars once the text has been sent to the font; tags with this set
    /// are skipped on later passes.
    /// </summary>
    public bool IsRequsted;
    public float TimePassed;

    public bool Equals(FontRequestTextTag other)
    {
        return Text == other.Text;
    }

    public void SetAsRequested()
    {
        IsRequsted = true;
    }

    public override bool Equals(System.Object obj)
    {
        return (obj is FontRequestTextTag) ? Equals((FontRequestTextTag)obj) : false;
    }
}


[ExecuteInEditMode]
public class DynamicFontDirector : MonoBehaviour
{
    /// <summary>
    /// Overwritten by each Awake, so with several instances the last one to wake is returned.
    /// </summary>
    protected static DynamicFontDirector mSingleton = null;

    public Font RenderFont;
    public Material DefRenderMat;
    public String AndroidFontName = string.Empty;
    public String IOSFontName = string.Empty;

    /// <summary>
    /// Raised by RequestFont and ClearAllFonts and cleared by the next ProcessAllRequestChars run
    /// from FixedUpdate.
    /// </summary>
    protected bool mRequestRebuild = false;
    protected List<UIScrollList> mAllScrollList = new List<UIScrollList>();
    protected List<SpriteText> mAllSpriteText;

    /// <summary>
    /// Grouping by size and style lets each group go to RequestCharactersInTexture in a single
    /// call.
    /// </summary>
    protected Dictionary<FontRequestData, List<FontRequestTextTag>> mRequestFonts =
        new Dictionary<FontRequestData, List<FontRequestTextTag>>();
    protected float mTimeSinceLastRefresh = 0f;
    protected float mTimeSinceLastClear = 0f;

    void Awake()
    {
        mSingleton = this;
        mAllSpriteText = new List<SpriteText>();
    }

    // Use this for initialization
    void Start()
    {
        FontRequestData fontdata = new FontRequestData();
        fontdata.FontStyle = FontStyle.Normal;
        fontdata.Size = 16;
    }

    void FixedUpdate()
    {
        if (mRequestRebuild)
            ProcessAllRequestChars();
        // Destroyed Unity objects compare equal to null, so they are purged before the loop
        // touches them.
        mAllSpriteText.RemoveAll(s => s == null);
        foreach (SpriteText o in mAllSpriteText)
        {
            if (o.MaterialData != ShareData.DynamicMaterialData)
                o.MaterialData = ShareData.DynamicMaterialData;

            if (!o.isVisible)
                o.Show();

            if (o.animation != null)
                o.animation.Play();
        }
    }

    void LateUpdate()
    {
        // Purges destroyed lists first, then resets every item of each remaining list to the
        // shared dynamic material.
        mAllScrollList.RemoveAll(s => s == null);
        foreach (UIScrollList o in mAllScrollList)
        {
            foreach (SpriteText ut in o.mItems)
            {
                if (ut.MaterialData != ShareData.DynamicMaterialData)
                    ut.MaterialData = ShareData.DynamicMaterialData;
            }
        }
    }

    public void OnFontRebuild(float timeDiff)
    {
        List<FontRequestData> removeKeys = new List<FontRequestData>();

        foreach (FontRequestData rk in removeKeys)
            mRequestFonts.Remove(rk);

        foreach (KeyValuePair<FontRequestData, List<FontRequestTextTag>> charGroup in mRequestFonts)
        {
            foreach (var charTag in charGroup.Value)
            {
                char currCh = charTag.Text[0];
                if (charTag.IsRequsted == false && HasCachedCharacter(currCh, charGroup.Key))
                    continue;
            }
        }
    }

    public void MarkAsChanged()
    {
    }

    public void RegistSpriteText(SpriteText spritetext)
    {
        mAllSpriteText.Add(spritetext);
    }

    public void RegistScrollList(UIScrollList scrollList)
    {
        mAllScrollList.Add(scrollList);
    }

    /// <summary>
    /// Example: requesting "A" twice at size 16 Normal leaves one tag, while "A" at size 20 opens a
    /// separate group; the rebuild flag is raised even for a duplicate.
    /// </summary>
    public void RequestFont(FontRequestData requestData, string str)
    {
        FontRequestTextTag tag = new FontRequestTextTag();
        tag.Text = str;
        mRequestRebuild = true;
        List<FontRequestTextTag> requestGroup = null;
        if (mRequestFonts.TryGetValue(requestData, out requestGroup) == true)
        {
            bool isAlreadyExit = false;
            foreach (FontRequestTextTag rt in requestGroup)
            {
                if (rt.Equals(tag))
                {
                    isAlreadyExit = true;
                    break;
                }
            }

            if (isAlreadyExit == false)
            {
                requestGroup.Add(tag);
            }
        }
        else
        {  
            requestGroup = new List<FontRequestTextTag>();
            requestGroup.Add(tag);

            mRequestFonts.Add(requestData, requestGroup);
        }
    } 

    /// <summary>
    /// Drops every queued request and the font's glyph table; nothing is re-rendered until
    /// RequestFont queues text again.
    /// </summary>
    public void ClearAllFonts()
    {
        mRequestFonts.Clear();
        RenderFont.characterInfo = null;
        mTimeSinceLastClear = 0;
        mRequestRebuild = true;
    }

    /// <summary>
    /// Example: a group {16, Normal} holding "ab" (with 'a' not cached) and "c" (with 'c' cached)
    /// sends "ab" in one call, logs "c", and afterwards marks only "ab" as requested.
    /// </summary>
    public void ProcessAllRequestChars()
    {
        mRequestRebuild = false;
        List<FontRequestTextTag> requestMarker = new List<FontRequestTextTag>();
        foreach (KeyValuePair<FontRequestData, List<FontRequestTextTag>> charGroup in mRequestFonts)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var charTag in charGroup.Value)
            {
                // Only the first character decides whether the whole Text is sent, so Text must be
                // non-empty.
                if (charTag.IsRequsted == false && HasCachedCharacter(charTag.Text[0], charGroup.Key) == false)
                {
                    sb.Append(charTag.Text);
                    requestMarker.Add(charTag);
                }
                else
                {
                    Debug.Log("I am out~" + charTag.Text);
                }
            }

            if (sb.Length > 0)
                RenderFont.RequestCharactersInTexture(sb.ToString(), charGroup.Key.Size, charGroup.Key.FontStyle);
        }

        foreach (var rm in requestMarker)
            rm.SetAsRequested();
    }
    /// <summary>
    /// True when the font already holds a glyph for this character at the given size and style.
    /// </summary>
    public bool HasCachedCharacter(char ch, FontRequestData requestData)
    {
        CharacterInfo cinfo = new CharacterInfo();
        if (RenderFont.GetCharacterInfo(ch, out cinfo, requestData.Size, requestData.FontStyle))
            return true;
        else
            return false;
    }

    //============properties===============
    public static DynamicFontDirector Singleton
    {
        // Null until some instance has run Awake.
        get
        {
            return mSingleton;
        }
    }
}
