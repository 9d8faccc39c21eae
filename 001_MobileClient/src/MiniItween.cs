using UnityEngine;

/// <summary>
/// A small tween: ScaleTo and MoveTo add one to the object, which scales or moves it to the
/// target in the given time along an easing curve after f_DelayTime, then removes itself.
/// MoveTo with isWorld false moves the local position.
/// </summary>
public class MiniItween : MonoBehaviour
{
    public enum EasingType
    {
        Linear,
        EaseOutCubic,
        EaseOutQuint,
        EaseInOutQuint
    }

    enum TweenKind
    {
        Scale,
        Move
    }

    public float f_DelayTime;

    TweenKind kind;
    EasingType easing;
    bool isWorld;
    Vector3 v3From;
    Vector3 v3To;
    float flTime;
    float flPassTime;
    bool isStarted;

    public static MiniItween ScaleTo(GameObject go, Vector3 scale, float time, EasingType easing = EasingType.Linear)
    {
        MiniItween tween = go.AddComponent<MiniItween>();
        tween.kind = TweenKind.Scale;
        tween.v3To = scale;
        tween.flTime = time;
        tween.easing = easing;
        return tween;
    }

    public static MiniItween MoveTo(GameObject go, Vector3 position, float time, EasingType easing, bool isWorld = true)
    {
        MiniItween tween = go.AddComponent<MiniItween>();
        tween.kind = TweenKind.Move;
        tween.v3To = position;
        tween.flTime = time;
        tween.easing = easing;
        tween.isWorld = isWorld;
        return tween;
    }

    void Update()
    {
        flPassTime += Time.deltaTime;
        if (flPassTime < f_DelayTime)
        {
            return;
        }
        if (!isStarted)
        {
            // The start value is taken when the tween begins, after its delay.
            v3From = Current;
            isStarted = true;
        }
        float t = flTime > 0 ? Mathf.Clamp01((flPassTime - f_DelayTime) / flTime) : 1;
        Current = Vector3.Lerp(v3From, v3To, Ease(easing, t));
        if (t >= 1)
        {
            Destroy(this);
        }
    }

    Vector3 Current
    {
        get
        {
            if (kind == TweenKind.Scale)
            {
                return transform.localScale;
            }
            return isWorld ? transform.position : transform.localPosition;
        }
        set
        {
            if (kind == TweenKind.Scale)
            {
                transform.localScale = value;
            }
            else if (isWorld)
            {
                transform.position = value;
            }
            else
            {
                transform.localPosition = value;
            }
        }
    }

    /// <summary>
    /// The easing curves: progress t (0..1) to eased progress.
    /// </summary>
    static float Ease(EasingType type, float t)
    {
        switch (type)
        {
            case EasingType.EaseOutCubic:
                t -= 1;
                return t * t * t + 1;
            case EasingType.EaseOutQuint:
                t -= 1;
                return t * t * t * t * t + 1;
            case EasingType.EaseInOutQuint:
                if (t < 0.5f)
                {
                    return 16 * t * t * t * t * t;
                }
                t = 2 * t - 2;
                return 0.5f * t * t * t * t * t + 1;
            default:
                return t;
        }
    }
}
