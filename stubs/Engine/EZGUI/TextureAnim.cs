// Stand-in for the EZGUI UI library (not served by any registry): TextureAnim, one named animation of a sprite.
using UnityEngine;

[System.Serializable]
public class TextureAnim
{
    public string name = string.Empty;
    // The size of the animation's frames in world units.
    public Vector2 frameSize;
}
