/*
 * Measures the average frame rate once over FpsCheckTime seconds after StartCheckFps is called,
 * then picks a full-screen resolution tier from that rate and deactivates its own game object, so
 * the check runs a single time per activation.
 */
using UnityEngine;

public class CCAndroidOptimization : MonoBehaviour {
    public float Level01Fps = 60f;
    public float Level02Fps = 45f;
    public float Level03Fps = 25f;
    public Vector2 Level01Resolution = new Vector2(1024f, 720f);
    public Vector2 Level02Resolution = new Vector2(960f, 640f);
    public Vector2 Level03Resolution = new Vector2(720f, 480f);
    public float FpsCheckTime = 8f;
    public int MinWidth = 360;
    public int StandardFPS = 45;

    protected int mCurrentFPS;
    private float mUpdateInterval = 0.5f;
    private float mLastInterval;
    private int mIdxFrames;
    private float mFps;
    private bool mCheckedStart;
    protected float mTimeSinceScriptStart = 0f;


    void Start() {
        mIdxFrames = 0;
    }
	
    void Update() {
        if (!mCheckedStart)
            return;
        // Get FPS
        mIdxFrames++;
        // Frames are counted only after StartCheckFps; with the default 8 s window, about 400
        // frames give 400 / 8 = 50 fps.
        if (Time.realtimeSinceStartup > this.mLastInterval + FpsCheckTime) {
            mFps = (float)(mIdxFrames / (Time.realtimeSinceStartup - mLastInterval));
            mIdxFrames = 0;
            mLastInterval = Time.realtimeSinceStartup;

            this.AdjustResolution();
        }
    }

    public void StartCheckFps() {
        mCheckedStart = true;
        this.mLastInterval = Time.realtimeSinceStartup;
    }

    public void AdjustResolution() {
        UnityEngine.Debug.Log("Final FPS: " + mFps.ToString());
        // Tiers with the defaults: 25 fps or less uses Level03Resolution, above 25 up to 45
        // Level02, above 45 up to 60 Level01, and above 60 keeps the current screen size. The
        // vector's y is passed as width and x as height, so Level03's (720, 480) becomes 480 by
        // 720.
        if (mFps <= Level03Fps) {
            Screen.SetResolution((int)Level03Resolution.y, (int)Level03Resolution.x, true);
            UnityEngine.Debug.Log("Android Use Resolution: " + Level03Resolution.ToString());
        }
        else if (mFps <= Level02Fps && mFps > Level03Fps) {
            Screen.SetResolution((int)Level02Resolution.y, (int)Level02Resolution.x, true);
            UnityEngine.Debug.Log("Android Use Resolution: " + Level02Resolution.ToString());
        }
        else if (mFps <= Level01Fps && mFps > Level02Fps) {
            Screen.SetResolution((int)Level01Resolution.y, (int)Level01Resolution.x, true);
            UnityEngine.Debug.Log("Android Use Resolution: " + Level01Resolution.ToString());
        }
        else {
            Screen.SetResolution((int)Screen.width, (int)Screen.height, true);
            UnityEngine.Debug.Log("Android Use Default Resolution.");
        }

        // Clearing the flag and deactivating the object stop Update from measuring again until
        // StartCheckFps is called anew.
        this.mCheckedStart = false;
        this.gameObject.SetActive(false);
   }

    public float Fps {
        get {
            return mFps;
        }
    }
}
