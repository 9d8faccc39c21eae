/*
 * Downloads an image whenever TargetUrl changes to a new value and passes the resulting texture to
 * OnUrlImageRetieved subscribers; setting the same URL again does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CCGameBillboard : MonoBehaviour {

    public delegate void EventOnUrlImageRetieved(Texture2D texture);
    public event EventOnUrlImageRetieved OnUrlImageRetieved;


    protected string mTargetUrl = string.Empty;
    public string TargetUrl {
        get { return mTargetUrl; }
        set {
            if (mTargetUrl == value) {
                return;
            }
            mTargetUrl = value;
            StartCoroutine(RetrieveImg());
        }
    }

    IEnumerator RetrieveImg() {
        
        // The coroutine runs to this point synchronously inside the setter, so it requests the URL
        // just assigned.
        WWW www = new WWW(mTargetUrl);
        yield return www;
        if (OnUrlImageRetieved != null) {
            this.OnUrlImageRetieved(www.texture);
        }
    }
        
}
