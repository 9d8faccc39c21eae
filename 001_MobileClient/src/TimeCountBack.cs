/*
 * Countdown label: timeCountBack falls with frame time, and the text is redrawn once per elapsed
 * second as hours, minutes and seconds.
 */
using UnityEngine;
using UnityEngine.UI;
public class TimeCountBack : MonoBehaviour {
    public Text tex;
    public float timeCountBack;
    public float lastTime;
	// Use this for initialization
	void Start () {
       lastTime = timeCountBack;
       ChangeTime(lastTime);
	}
	
	// Update is called once per frame
    void Update()
    {
        // Redraws once the count is a full second below the last drawn value, which then becomes
        // the new reference.
        if (lastTime-timeCountBack<1)
        {
            timeCountBack -= Time.deltaTime;
        }
        else {
            lastTime = timeCountBack;
            ChangeTime(lastTime);        
        }
		
	}
    /// <summary>
    /// 01:21:30
    /// </summary>
    /// <param name="timeDisplay"></param>
    void ChangeTime(float timeDisplay)
    {
        // For example, 3725 s gives h 1, m 2, s 5, shown as "01:02:05".
        int h = (int)(timeDisplay / (60 * 60));
        string H = h.ToString();
        if (h < 10)
        {
            H = "0" + H;
        }
        int m = (int)((timeDisplay - h * 60 * 60) / 60);
        string M = m.ToString();
        if (m < 10)
        {
            M = "0" + M;
        }
        int s = (int)((timeDisplay - h * 60 * 60 - m * 60));
        string S = s.ToString();
        if (s < 10)
        {
            S = "0" + S;
        }
        tex.text = H + ":" + M + ":" + S;
    }
    public void SetTime(float sT) {
        // The given time replaces the local count only when the two differ by more than 3 seconds.
        if (timeCountBack - sT > 3 || sT - timeCountBack > 3) {
            lastTime = sT;
            timeCountBack = sT;
        }
    }
}
