// Stand-in for the EZGUI UI library (not served by any registry): PackedSprite, an animated sprite from a packed atlas.
using UnityEngine;

public class PackedSprite : AutoSpriteBase
{
    public int defaultAnim;

    public void DoAnim()
    {
        DoAnim(defaultAnim);
    }

    // Takes the size of the frames of the animation shown.
    public void CalcSize()
    {
        if (curAnimIndex < 0 || curAnimIndex >= textureAnimations.Length || textureAnimations[curAnimIndex] == null)
            return;
        width = textureAnimations[curAnimIndex].frameSize.x;
        height = textureAnimations[curAnimIndex].frameSize.y;
    }
}
