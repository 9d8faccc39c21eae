/*
 * Lays out the four racer icons in the rank bar and moves them as ranks change. Start records each
 * icon's local position, which also serves as the x slot for that rank. RankChange tweens an icon
 * to a target rank's slot, and isRightPosition tests whether it is already there. SetRank shows
 * the local ninja's rank texture, and SetGray and SetNormal pass through to one icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class PvPUIController : MonoBehaviour 
{	    
    static PvPUIController _instance;
    public PlayerUIinfo[] playerInfo;
    public Renderer ninjaPvpRank;
    public Texture[] allRank;
    /// <summary>
    /// These arrays are fixed at four entries, so playerInfo must hold no more than four icons.
    /// </summary>
    GameObject[] objs = new GameObject[4];
    Vector3[] _startPos = new Vector3[4];

    public static PvPUIController Instance 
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

    void Start() 
    {
        for (int i = 0; i < playerInfo.Length; i++) 
        {
            _startPos[i] = playerInfo[i].transform.localPosition;
            objs[i] = playerInfo[i].gameObject;
        }
    }

	public void Init(List<PlayerUIinfoData> data) {
        // Runs only when the data count equals the icon count; otherwise the bar keeps its old
        // content.
        if (data != null && data.Count > 0 && playerInfo != null && playerInfo.Length == data.Count) 
        {
            for (int i = 0; i < playerInfo.Length; i++) 
            {
                // Icons return to their starting slots before each new race.
                objs[i].transform.localPosition = _startPos[i];
                playerInfo[i].Init(data[i].headId, data[i].ninjaName, data[i].isLninja);
                
            }
        }
	}

    public void RankChange(int objNum, int targetRank, float time) {
        if (playerInfo != null && playerInfo.Length >= objNum && objs[objNum] != null) 
        {
            // Only local x is tweened, over time seconds. For example, a target rank of 2 moves
            // the icon to the x recorded for icon 2.
            iTween.MoveTo(objs[objNum], iTween.Hash("x", _startPos[targetRank].x, "time", time, "islocal", true));
        }
    }

    public bool isRightPosition(int objNum , int targerRank) {
        // An icon counts as placed when it is within 0.1 units of the slot.
        if (Mathf.Abs(objs[objNum].transform.localPosition.x - _startPos[targerRank].x) < 0.1) 
        {
            return true;
        }
        return false;
    }

    public void SetRank(int currentRank) 
    {
        if (ninjaPvpRank != null && allRank != null && allRank.Length >= currentRank) 
        {
            ninjaPvpRank.material.mainTexture = allRank[currentRank];
        }
    }

    public void SetGray(int index) 
    {
        if (playerInfo.Length >= index && playerInfo[index] != null) 
        {
            playerInfo[index].SetGray();
        }
    }

    public void SetNormal(int index) 
    {
        if (playerInfo.Length >= index && playerInfo[index] != null) 
        {
            playerInfo[index].SetNormal();
        }
    }
}
