// Stand-in for the EZGUI UI library (not served by any registry): AutoSpriteBase, a sprite that plays animations.
using UnityEngine;

// Keeps which of its animations the sprite shows. The frames are art, which is not here, so an
// index past the list is still taken as the one shown.
public class AutoSpriteBase : SpriteRoot
{
    public TextureAnim[] textureAnimations = new TextureAnim[0];

    protected int curAnimIndex = -1;

    // Plays the animation at this index unless it is already the one playing.
    public void DoAnim(int index)
    {
        if (curAnimIndex != index)
            PlayAnim(index);
    }

    // Starts the animation at this index from its first frame.
    public void PlayAnim(int index)
    {
        curAnimIndex = index;
    }
}
