/*
 * Fades a PackedSprite's color to a target color over a set time and then removes itself; Begin
 * attaches and configures the component, and Unity runs the Start coroutine afterward.
 */
using UnityEngine;
using System.Collections;

public class BanPackedSpriteColorTo : MonoBehaviour {
    public PackedSprite sprite;

    public float delayTime;
    public Color toColor;
    public float during;
    
    float startTime;

    public static BanPackedSpriteColorTo Begin(GameObject target, float during, Color toColor, float delayTime = 0) {
        BanPackedSpriteColorTo bSpriteTo = target.AddComponent<BanPackedSpriteColorTo>();
        bSpriteTo.sprite = bSpriteTo.GetComponent<PackedSprite>();
        bSpriteTo.delayTime = delayTime;
        bSpriteTo.toColor = toColor;
        bSpriteTo.during = during;

        return bSpriteTo;
    }

    /// <summary>
    /// Start runs on a later frame than AddComponent, so the fields Begin sets are already in place
    /// when the coroutine reads them.
    /// </summary>
    IEnumerator Start() {
        yield return new WaitForSeconds(delayTime);

        startTime = Time.time;

        Color fromColor = sprite.color;

        while (true) {
            // Fraction of the fade done, clamped to 1; with during 2, half a second in gives 0.25,
            // a quarter of the way from the starting color.
            float process = (Time.time - startTime) / during;
            if (process > 1) {
                process = 1;
            }
            Color curColor = Color.Lerp(fromColor, toColor, process);

            sprite.SetColor(curColor);

            yield return null;
            // The final color is set before the yield, so the component removes itself one frame
            // after the fade completes.
            if (process == 1) {
                Destroy(this);
            }

        }
    }

}
