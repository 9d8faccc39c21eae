/*
 * Plays the on-screen run of rival ninjas overtaking or dropping behind the local ninja. Init maps
 * each rival's order to its GameObject and subscribes PassEventListen to the manager's pass event.
 * Each event reparents that rival, places it at the left or right anchor and hands it to a
 * PassNinjaRun, which calls Reset once the rival leaves view. Finsh returns the rivals to their
 * old parent, disables their runs and unsubscribes. The four canUse flags stop a rival from being
 * launched again while its run is still playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PassNinjaController : MonoBehaviour 
{	
    private static PassNinjaController _instance;
    public Transform LeftPos;
    public Transform RightPos;
    public Transform OldParent;
    public Transform SetParent;
    Vector3 _leftPos;
    Vector3 _rightPos;

    Dictionary<int, GameObject> otherPlayer;
    int[] logKeys;

    /// <summary>
    /// Holds one flag per order 0 to 3. A flag is false while that order's rival is mid-run.
    /// </summary>
    bool[] canUse;

    /// <summary>
    /// These are accumulated start delays, so passes on the same side are staggered 0.5 s apart.
    /// For example, three PASS events start after 0, 0.5 and 1.0 s.
    /// </summary>
    float leftDelayTime = 0;
    float rightDelayTime = 0;

    public static PassNinjaController Instance 
    {
        get 
        {
            return _instance;
        }
    }

    void Awake() 
    {
        _instance = this;
    }

    public void Init(int[] key, GameObject[] obj) 
    {
        otherPlayer = new Dictionary<int , GameObject>();
        // Keys and objects pair by index. A missing array or a length mismatch leaves the map
        // empty.
        if (key != null && obj != null && key.Length == obj.Length) 
        {
            for (int i = 0; i < key.Length; i++) 
            {
                otherPlayer.Add(key[i] , obj[i]);
            }
        }
        _leftPos = LeftPos.localPosition;
        _rightPos = RightPos.localPosition;
        leftDelayTime = 0;
        rightDelayTime = 0;
        logKeys = key;
        canUse = new bool[] { true, true, true, true };
        PvpManagerInGame.Instance.passEvent += PassEventListen;
    }

    public void Finsh() 
    {
        leftDelayTime = 0;
        rightDelayTime = 0;
        canUse = new bool[4];
        if (otherPlayer != null && otherPlayer.Count > 0) 
        {        
            for (int i = 0; i < logKeys.Length; i++) 
            {
                GameObject ninjaObj;
                if (otherPlayer.TryGetValue(logKeys[i] , out ninjaObj)) 
                {
                    PassNinjaRun run = ninjaObj.GetComponent<PassNinjaRun>();
                    if (run != null) 
                    {
                        run.enabled = false;
                    }
                    ninjaObj.transform.parent = OldParent;
                    ninjaObj.SetActive(true);
                }
            }
        }
        logKeys = null;
        otherPlayer = null;
        // Match UI slots 1 to 3 are hidden, and slot 0 is left as it is.
        for (int i = 1; i < canUse.Length; i++) 
        {
            CSBtnManager.singleBtnManager.realTimePVPController.matchUIControl.setActive(i, false);
        }
        PvpManagerInGame.Instance.passEvent -= PassEventListen;
    }

    /// <summary>
    /// Called when a rival's run ends. The stagger delays return to 0 only once every order is
    /// free, so the next batch starts without waiting.
    /// </summary>
    public void Reset(int orderCanUse) 
    {
        canUse[orderCanUse] = true;
        for (int i = 0; i < canUse.Length; i++) 
        {
            if (!canUse[i]) 
            {
                return;
            }
        }
        leftDelayTime = 0;
        rightDelayTime = 0;
    }

    void PassEventListen(int order, PassPlayer pType) {
        if (!canUse[order]) 
        {
            return;
        }
        canUse[order] = false;
        if (otherPlayer != null) 
        {
            // The event's order must be a key in the map, or this indexer throws
            // KeyNotFoundException.
            GameObject ninjaObj = otherPlayer[order];
            ninjaObj.transform.parent = SetParent;
            ninjaObj.transform.localScale = Vector3.one * 0.3f;
            float delayTime = 0;
            Player _player = ninjaObj.GetComponent<Player>();
            PassNinjaRun run;
            switch (pType) 
            {
                case PassPlayer.PASS:
                    delayTime = leftDelayTime;
                    leftDelayTime += 0.5f;
                    // PASS rivals enter at an offset from the left anchor and play "fall". BEHIND
                    // rivals enter at the right anchor and play "escape".
                    ninjaObj.transform.localPosition = _leftPos + new Vector3(20, 210, 0);
                    _player.NinjaAnim.animation.Play("fall");
                    break;
                case PassPlayer.BEHIND:
                    delayTime = rightDelayTime;
                    rightDelayTime += 0.5f;
                    ninjaObj.transform.localPosition = _rightPos;
                    _player.NinjaAnim.animation.Play("escape");
                    break;
            }
            run = ninjaObj.GetComponent<PassNinjaRun>();
            _player.RestoreTrailRender();
            if (run == null) 
            {
                // The component is added on first use and reused afterwards; Init re-enables it.
                run = ninjaObj.AddComponent<PassNinjaRun>();
            }
            run.Init(delayTime, pType);
            ninjaObj.gameObject.SetActive(true);
        }
    }
}
