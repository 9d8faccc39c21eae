using UnityEngine;

/// <summary>
/// The scroll bar of a scroll list: its thumb (TrThumb) covers the part f_Start..f_End (0 = top,
/// 1 = bottom) of a track flLength long.
/// </summary>
public class ProcessBar : MonoBehaviour
{
    public float f_Start;
    public float f_End = 1;
    public Transform TrThumb;
    public float flLength = 1;

    void Update()
    {
        if (TrThumb == null)
        {
            return;
        }
        float start = Mathf.Clamp01(f_Start);
        float end = Mathf.Clamp01(f_End);
        if (end < start)
        {
            end = start;
        }
        TrThumb.localScale = new Vector3(TrThumb.localScale.x, (end - start) * flLength, TrThumb.localScale.z);
        TrThumb.localPosition = new Vector3(TrThumb.localPosition.x, -(start + end) * 0.5f * flLength, TrThumb.localPosition.z);
    }
}
