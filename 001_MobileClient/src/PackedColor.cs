using UnityEngine;

// Fades the PackedSprite on its object to a colour over a time, then removes itself. A fade already
// running on the object is replaced; a time of 0 or less sets the colour at once.
public class PackedColor : MonoBehaviour
{
    public PackedSprite sprite;
    public float duringTime;
    public Color colorFrom;
    public Color colorTo;
    private float passedTime;

    public static PackedColor Begin(GameObject go, Color to, float duringTime)
    {
        PackedColor pc = go.GetComponent<PackedColor>();
        if (pc != null)
            Destroy(pc);
        PackedSprite sprite = go.GetComponent<PackedSprite>();
        if (duringTime <= 0f)
        {
            sprite.SetColor(to);
            return null;
        }
        pc = go.AddComponent<PackedColor>();
        pc.sprite = sprite;
        pc.duringTime = duringTime;
        pc.colorFrom = sprite.color;
        pc.colorTo = to;
        return pc;
    }

    void Update()
    {
        passedTime += Time.deltaTime;
        float process = passedTime / duringTime;
        if (process >= 1f)
        {
            sprite.SetColor(colorTo);
            Destroy(this);
        }
        else
        {
            sprite.SetColor(Color.Lerp(colorFrom, colorTo, process));
        }
    }
}
