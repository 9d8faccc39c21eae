/*
 * Fills one table row. For endNum 1 to 3 it swaps the rank text for the matching sprite in
 * rankAllPic; other values leave the picture and text visibility unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankRewardTableItem : MonoBehaviour {
    public Text rankNum;
    public Image rankNumpic;
    public Sprite[] rankAllPic;
    public Text reward;

    public void SetInfo(string rank, string rw, int endNum=0) {
        if (endNum <= 3 && endNum >= 1)
        {
            rankNumpic.gameObject.SetActive(true);
            rankNumpic.sprite = rankAllPic[endNum-1];
            rankNum.enabled = false;
        }
        rankNum.text = rank.ToString();
        reward.text = rw;
    }
}
