// Stand-in for the EZGUI UI library (not served by any registry): SpriteText, a text label.
using UnityEngine;

// The label's text, colour and size, with no glyph mesh; it is shown through its mesh renderer.
[RequireComponent(typeof(MeshRenderer))]
public class SpriteText : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = Color.white;
    public float characterSize = 1f;

    protected Rect3D clippingRect;
    protected bool clipped;
    private SpriteRoot mParent;

    public string Text
    {
        get { return text; }
        set { text = value ?? string.Empty; }
    }

    public Color Scolor
    {
        get { return color; }
        set { color = value; }
    }

    // The control this label belongs to (a button's own label), or null for a free label.
    public SpriteRoot Parent
    {
        get { return mParent; }
        set { mParent = value; }
    }

    public Rect3D ClippingRect
    {
        get { return clippingRect; }
        set
        {
            clippingRect = value;
            clipped = true;
        }
    }

    public void Unclip()
    {
        clipped = false;
    }

    // The material the text is drawn with: that of its renderer.
    public Material MaterialData
    {
        get { return renderer == null ? null : renderer.sharedMaterial; }
        set
        {
            if (renderer != null)
                renderer.sharedMaterial = value;
        }
    }

    public bool isVisible
    {
        get { return renderer != null && renderer.enabled; }
    }

    public void Show()
    {
        if (renderer != null)
            renderer.enabled = true;
    }
}
