// Stand-in for the EZGUI UI library (not served by any registry): SpriteRoot, the base of every sprite.
using UnityEngine;

// A sprite's state without a mesh: its colour, its size in world units and the rectangle it is
// clipped to. The mesh renderer it needs is added with it.
[RequireComponent(typeof(MeshRenderer))]
public class SpriteRoot : MonoBehaviour
{
    public Color color = Color.white;
    public float width;
    public float height;

    protected Rect3D clippingRect;
    protected bool clipped;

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

    public void SetColor(Color c)
    {
        color = c;
    }
}
