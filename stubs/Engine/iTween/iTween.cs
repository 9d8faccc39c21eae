// Stand-in for the iTween tweening library (not served by any registry): iTween, a component that tweens its GameObject frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

// Each tween is one iTween component on the target. It waits "delay" seconds, takes its start values,
// moves from them to the targets over "time" seconds along "easetype" (game time, or real time with
// "ignoretimescale"), calls "onupdate" every frame and, once at the end, "oncomplete" on
// "oncompletetarget" (default: the tweened object) by SendMessage, then removes itself.
public class iTween : MonoBehaviour
{
    /// <summary>
    /// Holds only seven of iTween's curves, and not in iTween's order, so a number cast to EaseType
    /// does not choose the same curve that it would in iTween.
    /// </summary>
    public enum EaseType
    {
        easeOutExpo,
        linear,
        spring,
        easeInBack,
        easeOutBack,
        easeInOutSine,
        easeOutSine
    }

    private string mMethod;
    private Hashtable mArgs;
    private float mDelay;
    private float mTime;
    private float mElapsed;
    private EaseType mEase;
    private bool mIgnoreTimeScale;
    private bool mIsLocal;
    private bool mRunning;
    private bool mDone;

    private Vector3 mFrom;
    private Vector3 mTo;
    private float mValueFrom;
    private float mValueTo;
    private float mLastEased;
    private Renderer[] mRenderers;
    private Color[] mColorsFrom;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween Error: Hash requires an even number of arguments!");
            return table;
        }
        for (int i = 0; i < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "MoveTo");
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, args, "MoveBy");
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "ScaleTo");
    }

    public static void RotateAdd(GameObject target, Hashtable args)
    {
        Launch(target, args, "RotateAdd");
    }

    public static void ColorTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "ColorTo");
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "ValueTo");
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, args, "ShakePosition");
    }

    // Stops every tween on the target without calling its oncomplete.
    public static void Stop(GameObject target)
    {
        Stop(target, null);
    }

    // Stops the target's tweens of one kind, named as the method that started them ("ScaleTo") or by
    // its first part ("scale").
    public static void Stop(GameObject target, string type)
    {
        if (target == null)
            return;
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (tween.mDone)
                continue;
            if (type == null || tween.mMethod.StartsWith(type, StringComparison.OrdinalIgnoreCase))
                tween.Kill();
        }
    }

    // One frame of easing toward a target: the value closes speed * deltaTime of the remaining gap.
    public static float FloatUpdate(float currentValue, float targetValue, float speed)
    {
        float diff = targetValue - currentValue;
        return currentValue + diff * speed * Time.deltaTime;
    }

    /// <summary>
    /// No "looptype", "path", "orienttopath" or "looktarget" argument is read, so every tween here
    /// runs once, straight from start to end, where iTween can also loop, ping-pong or follow a
    /// path.
    /// </summary>
    private static void Launch(GameObject target, Hashtable args, string method)
    {
        if (target == null)
        {
            Debug.LogError("iTween Error: " + method + " needs a target GameObject.");
            return;
        }
        Hashtable clean = new Hashtable(args.Count);
        foreach (DictionaryEntry entry in args)
            clean[Convert.ToString(entry.Key, CultureInfo.InvariantCulture).ToLowerInvariant()] = entry.Value;

        iTween tween = target.AddComponent<iTween>();
        tween.mMethod = method;
        tween.mArgs = clean;
        tween.mDelay = clean.ContainsKey("delay") ? ToFloat(clean["delay"]) : 0f;
        tween.mTime = clean.ContainsKey("time") ? ToFloat(clean["time"]) : 1f;
        tween.mIgnoreTimeScale = clean.ContainsKey("ignoretimescale") && (bool)clean["ignoretimescale"];
        tween.mIsLocal = clean.ContainsKey("islocal") && (bool)clean["islocal"];
        tween.mEase = clean.ContainsKey("easetype") ? ToEase(clean["easetype"]) : EaseType.easeOutExpo;
    }

    void Update()
    {
        if (mDone || mArgs == null)
            return;
        float dt = mIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mRunning)
        {
            mDelay -= dt;
            if (mDelay > 0f)
                return;
            dt = -mDelay;
            BeginRun();
        }

        mElapsed += dt;
        float percent = mTime <= 0f ? 1f : Mathf.Clamp01(mElapsed / mTime);
        Apply(percent);
        if (mArgs.ContainsKey("onupdate"))
            CallUpdate();
        if (percent >= 1f)
            Complete();
    }

    // Takes the start values when the delay is over; a tween of the same kind already running on
    // this object is stopped, so the newest one wins.
    private void BeginRun()
    {
        mRunning = true;
        if (mMethod != "ValueTo")
        {
            foreach (iTween other in GetComponents<iTween>())
            {
                if (other != this && other.mRunning && !other.mDone && other.mMethod == mMethod)
                    other.Kill();
            }
        }

        Transform tr = transform;
        switch (mMethod)
        {
            case "MoveTo":
                mFrom = mIsLocal ? tr.localPosition : tr.position;
                mTo = mFrom;
                if (mArgs.ContainsKey("position"))
                    mTo = ToVector(mArgs["position"], mIsLocal);
                mTo = Axes(mTo);
                break;
            case "ScaleTo":
                mFrom = tr.localScale;
                mTo = mArgs.ContainsKey("scale") ? ToVector(mArgs["scale"], true) : mFrom;
                mTo = Axes(mTo);
                break;
            case "MoveBy":
            case "RotateAdd":
            case "ShakePosition":
                mFrom = mMethod == "ShakePosition" ? (mIsLocal ? tr.localPosition : tr.position) : Vector3.zero;
                mTo = mArgs.ContainsKey("amount") ? ToVector(mArgs["amount"], true) : Vector3.zero;
                mTo = Axes(mTo);
                break;
            case "ColorTo":
                mRenderers = GetComponentsInChildren<Renderer>(true);
                mColorsFrom = new Color[mRenderers.Length];
                for (int i = 0; i < mRenderers.Length; i++)
                    mColorsFrom[i] = mRenderers[i].material.color;
                break;
            case "ValueTo":
                // "from" and "to" must convert to float here, while iTween's ValueTo also tweens
                // Vector2, Vector3, Color and Rect values.
                mValueFrom = ToFloat(mArgs["from"]);
                mValueTo = ToFloat(mArgs["to"]);
                // "speed" is read only for ValueTo; iTween also accepts it for its move, scale and
                // rotate calls and derives the time from the distance.
                if (mArgs.ContainsKey("speed"))
                {
                    float speed = ToFloat(mArgs["speed"]);
                    mTime = speed > 0f ? Math.Abs(mValueTo - mValueFrom) / speed : 0f;
                }
                break;
        }
    }

    private void Apply(float percent)
    {
        float eased = percent >= 1f ? 1f : Ease(mEase, percent);
        Transform tr = transform;
        switch (mMethod)
        {
            case "MoveTo":
                if (mIsLocal)
                    tr.localPosition = LerpUnclamped(mFrom, mTo, eased);
                else
                    tr.position = LerpUnclamped(mFrom, mTo, eased);
                break;
            case "ScaleTo":
                tr.localScale = LerpUnclamped(mFrom, mTo, eased);
                break;
            case "MoveBy":
                {
                    Vector3 step = mTo * (eased - mLastEased);
                    if (mIsLocal)
                        tr.localPosition = tr.localPosition + step;
                    else
                        tr.Translate(step, Space.Self);
                    break;
                }
            case "RotateAdd":
                tr.Rotate(mTo * (eased - mLastEased), Space.Self);
                break;
            case "ShakePosition":
                {
                    Vector3 pos = mFrom;
                    if (percent < 1f)
                    {
                        float fade = 1f - percent;
                        pos.x += UnityEngine.Random.Range(-mTo.x, mTo.x) * fade;
                        pos.y += UnityEngine.Random.Range(-mTo.y, mTo.y) * fade;
                        pos.z += UnityEngine.Random.Range(-mTo.z, mTo.z) * fade;
                    }
                    if (mIsLocal)
                        tr.localPosition = pos;
                    else
                        tr.position = pos;
                    break;
                }
            case "ColorTo":
                for (int i = 0; i < mRenderers.Length; i++)
                {
                    if (mRenderers[i] == null)
                        continue;
                    Color from = mColorsFrom[i];
                    Color to = ColorTarget(from);
                    mRenderers[i].material.color = new Color(
                        from.r + (to.r - from.r) * eased,
                        from.g + (to.g - from.g) * eased,
                        from.b + (to.b - from.b) * eased,
                        from.a + (to.a - from.a) * eased);
                }
                break;
        }
        mLastEased = eased;
    }

    private void CallUpdate()
    {
        string name = (string)mArgs["onupdate"];
        GameObject target = mArgs.ContainsKey("onupdatetarget") ? (GameObject)mArgs["onupdatetarget"] : gameObject;
        if (target == null)
            return;
        if (mMethod == "ValueTo")
        {
            // The current value goes to the receiver as the type its method takes (int or float).
            float value = mValueFrom + (mValueTo - mValueFrom) * mLastEased;
            target.SendMessage(name, ValueFor(target, name, value), SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            target.SendMessage(name, mArgs["onupdateparams"], SendMessageOptions.DontRequireReceiver);
        }
    }

    private void Complete()
    {
        mDone = true;
        Destroy(this);
        if (!mArgs.ContainsKey("oncomplete"))
            return;
        GameObject target = mArgs.ContainsKey("oncompletetarget") ? (GameObject)mArgs["oncompletetarget"] : gameObject;
        if (target != null)
            target.SendMessage((string)mArgs["oncomplete"], mArgs["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }

    private void Kill()
    {
        mDone = true;
        Destroy(this);
    }

    // Only the axes named in the arguments ("x", "y", "z") replace those of the given vector.
    private Vector3 Axes(Vector3 v)
    {
        if (mArgs.ContainsKey("x")) v.x = ToFloat(mArgs["x"]);
        if (mArgs.ContainsKey("y")) v.y = ToFloat(mArgs["y"]);
        if (mArgs.ContainsKey("z")) v.z = ToFloat(mArgs["z"]);
        return v;
    }

    private Color ColorTarget(Color from)
    {
        Color to = mArgs.ContainsKey("color") ? (Color)mArgs["color"] : from;
        if (mArgs.ContainsKey("r")) to.r = ToFloat(mArgs["r"]);
        if (mArgs.ContainsKey("g")) to.g = ToFloat(mArgs["g"]);
        if (mArgs.ContainsKey("b")) to.b = ToFloat(mArgs["b"]);
        if (mArgs.ContainsKey("a")) to.a = ToFloat(mArgs["a"]);
        return to;
    }

    private static object ValueFor(GameObject target, string name, float value)
    {
        foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
        {
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != 1)
                        continue;
                    Type pt = ps[0].ParameterType;
                    if (pt == typeof(int))
                        return (int)Math.Round(value);
                    if (pt == typeof(double))
                        return (double)value;
                    return value;
                }
            }
        }
        return value;
    }

    private static Vector3 ToVector(object o, bool local)
    {
        Transform tr = o as Transform;
        if (tr != null)
            return local ? tr.localPosition : tr.position;
        return (Vector3)o;
    }

    private static float ToFloat(object o)
    {
        return Convert.ToSingle(o, CultureInfo.InvariantCulture);
    }

    private static EaseType ToEase(object o)
    {
        string s = o as string;
        if (s != null)
            return (EaseType)Enum.Parse(typeof(EaseType), s, true);
        return (EaseType)o;
    }

    private static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    // Eased progress for a linear progress t in [0, 1]; every curve starts at 0 and ends at 1.
    private static float Ease(EaseType type, float t)
    {
        const float back = 1.70158f;
        switch (type)
        {
            case EaseType.linear:
                return t;
            case EaseType.spring:
                // Overshoots, swings back and settles on 1.
                return 1f - (float)(Math.Pow(1f - t, 2.2f) * Math.Cos(t * Math.PI * 2.5f));
            case EaseType.easeInBack:
                return t * t * ((back + 1f) * t - back);
            case EaseType.easeOutBack:
                {
                    float u = t - 1f;
                    return 1f + u * u * ((back + 1f) * u + back);
                }
            case EaseType.easeInOutSine:
                return (float)(1f - Math.Cos(Math.PI * t)) * 0.5f;
            case EaseType.easeOutSine:
                return (float)Math.Sin(t * Math.PI * 0.5f);
            default:
                return t >= 1f ? 1f : 1f - (float)Math.Pow(2f, -10f * t);
        }
    }
}
