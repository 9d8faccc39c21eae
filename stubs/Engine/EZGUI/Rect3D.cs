// Stand-in for the EZGUI UI library (not served by any registry): Rect3D, a clipping rectangle.
using UnityEngine;

public struct Rect3D
{
    private Rect mRect;

    public Rect3D(Rect rect)
    {
        mRect = rect;
    }
}
