using UnityEngine;

/// <summary>
/// Ban notice that fades in or out with EZ GUI color tweens; isVisible blocks repeat calls.
/// </summary>
public class BanAlert : MonoBehaviour {

    public PackedSprite sprite;
    public SpriteText text;
    public bool isVisible = true;

    public void EnableVisible(float time = 0.5f) {
        if (isVisible)
        {
            return;
        }

        isVisible = !isVisible;
        // Both the sprite and the text tween to fully opaque white over the given time, the
        // reverse of the target that DisableVisible uses.
        PackedColor.Begin(sprite.gameObject, new Color(1f, 1f, 1f, 1f), time);
        SpriteTextColor.Begin(text.gameObject, new Color(1f, 1f, 1f, 1f), time);
    }

    public void DisableVisible(float time = 0.5f) {
        if (!isVisible) {
            return;
        }

        isVisible = !isVisible;
        PackedColor.Begin(sprite.gameObject, new Color(1f, 1f, 1f, 0f), time);
        SpriteTextColor.Begin(text.gameObject, new Color(1f, 1f, 1f, 0f), time);
    }

}
