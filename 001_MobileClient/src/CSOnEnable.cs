using UnityEngine;

/// <summary>
/// Pops a panel in and out: Show activates it and grows it from nothing to its own scale, Hide
/// shrinks it to nothing and then deactivates it. Time is taken from the real clock, so it also
/// runs while the game is paused (time scale 0).
/// </summary>
public class CSOnEnable : MonoBehaviour
{
    public float flTime = 0.2f;

    Vector3 v3Scale;
    bool isScaleKept;
    bool isHiding;
    bool isPlaying;
    float flStartTime;

    void Awake()
    {
        KeepScale();
    }

    void KeepScale()
    {
        if (!isScaleKept)
        {
            v3Scale = transform.localScale;
            isScaleKept = true;
        }
    }

    public void Show()
    {
        KeepScale();
        gameObject.SetActive(true);
        isHiding = false;
        Play();
    }

    public void Hide()
    {
        KeepScale();
        isHiding = true;
        Play();
    }

    void Play()
    {
        flStartTime = Time.realtimeSinceStartup;
        isPlaying = true;
        if (flTime <= 0)
        {
            Finish();
            return;
        }
        transform.localScale = isHiding ? v3Scale : Vector3.zero;
    }

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }
        float t = (Time.realtimeSinceStartup - flStartTime) / flTime;
        if (t >= 1)
        {
            Finish();
            return;
        }
        transform.localScale = isHiding ? Vector3.Lerp(v3Scale, Vector3.zero, t) : Vector3.Lerp(Vector3.zero, v3Scale, t);
    }

    void Finish()
    {
        isPlaying = false;
        transform.localScale = v3Scale;
        if (isHiding)
        {
            gameObject.SetActive(false);
        }
    }
}
