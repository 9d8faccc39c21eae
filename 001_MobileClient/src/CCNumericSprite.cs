using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A number drawn with one digit sprite per character. The cells are the PackedSprites below this
/// object in child order; frame i of a cell shows CharSet[i]. Cells past the text are hidden.
/// A list item clips the cells together with itself, and asks IsContains to skip them.
/// </summary>
public class CCNumericSprite : MonoBehaviour
{
    public string CharSet = "0123456789";
    public List<PackedSprite> Cells = new List<PackedSprite>();

    string mText = string.Empty;

    void Awake()
    {
        ScanCells();
    }

    void ScanCells()
    {
        if (Cells.Count > 0)
        {
            return;
        }
        PackedSprite[] sprites = GetComponentsInChildren<PackedSprite>(true);
        for (int i = 0; i < sprites.Length; i++)
        {
            Cells.Add(sprites[i]);
        }
    }

    public string Text
    {
        get { return mText; }
        set
        {
            mText = value == null ? string.Empty : value;
            ScanCells();
            for (int i = 0; i < Cells.Count; i++)
            {
                if (Cells[i] == null)
                {
                    continue;
                }
                int frame = i < mText.Length ? CharSet.IndexOf(mText[i]) : -1;
                if (frame >= 0)
                {
                    Cells[i].gameObject.SetActive(true);
                    Cells[i].DoAnim(frame);
                }
                else
                {
                    Cells[i].gameObject.SetActive(false);
                }
            }
        }
    }

    Rect3D mClippingRect;

    public Rect3D ClippingRect
    {
        get { return mClippingRect; }
        set
        {
            mClippingRect = value;
            ScanCells();
            for (int i = 0; i < Cells.Count; i++)
            {
                if (Cells[i] != null)
                {
                    Cells[i].ClippingRect = value;
                }
            }
        }
    }

    public void Unclip()
    {
        for (int i = 0; i < Cells.Count; i++)
        {
            if (Cells[i] != null)
            {
                Cells[i].Unclip();
            }
        }
    }

    /// <summary>
    /// True when obj is one of this number's digit cells.
    /// </summary>
    public bool IsContains(SpriteRoot obj)
    {
        ScanCells();
        for (int i = 0; i < Cells.Count; i++)
        {
            if (Cells[i] != null && Cells[i] == obj)
            {
                return true;
            }
        }
        return false;
    }
}
