/*
 * Rank reward table popup. On start it closes itself unless NinWarDataManager has loaded the
 * table. Otherwise it writes one row per rank bracket into infoItemList and shows the player's
 * current rank and rewards.
 */
using UnityEngine;
using UnityEngine.UI;

public struct RankRewardTableInfo {

    public string rankStart;
    public string rankEnd;
    public RankRewardInfoItem[] item;
}
public class RankRewardTable : MonoBehaviour {
    public RankRewardTableItem[] infoItemList;
    public Text ranNum;
    public Text reward;
    public Canvas eventCan;
    public Vector3 localPos;
    void Start() {
        if (!NinWarDataManager.Instance.RecordData) {
            Destroy(this.gameObject);
            return;
        }
        if (CSNinja.singleNinja.uiCamera != null)
        {
            eventCan.worldCamera = CSNinja.singleNinja.uiCamera;
        }
       
        ShowTable();
        ShowReward();
    }
    /// <summary>
    /// Maps two fixed codes to their labels; any other value gives an empty string.
    /// </summary>
    string GetReturnSting(int num) {
        switch (num) { 
            
                case 100001100:
                    return "省前100";
                   
                case 100002100:
                    return "市前100";
                   
                default :
                    return string.Empty;
                
        }
        
    }
    /// <summary>
    /// 展示排名数据
    /// </summary>
    void ShowTable() {
        transform.parent = Camera.main.transform;
        transform.localPosition = localPos;
        RankRewardTableInfo[] result =  NinWarDataManager.Instance.totalInfo;
        for (int i = 0; i < result.Length; i++) {
            RankRewardTableInfo infoitem = result[i];
           string rStr = string.Empty;
           string rwStr = string.Empty;
            
            // For the range label, equal bounds show one number, an end above 50000 shows
            // "start+", and anything else shows "start-end"; for example, 4 and 10 give "4-10".
            if (infoitem.rankStart == infoitem.rankEnd)
            {
                rStr = infoitem.rankStart;
            }
            else {
                int numexpress = 0;
                if (int.TryParse(infoitem.rankEnd,out numexpress)) {
                    if (numexpress > 50000)
                    {
                        rStr = infoitem.rankStart + "+";
                    }
                    else {
                        rStr = infoitem.rankStart + "-" + infoitem.rankEnd;
                    }
                }
                else {
                    rStr = infoitem.rankStart + "-" + infoitem.rankEnd;
                }
                
            }
            
            // Items with a positive count are joined as "namexcount", with three spaces after each
            // of the first three slots.
            for (int j = 0; j < 5; j++)
            {
                int n=0;
                if (int.TryParse(infoitem.item[j].num, out n) == true)
                {
                    if (n > 0)
                    {
                        rwStr = rwStr + infoitem.item[j].name + "x" + infoitem.item[j].num;                                    
                        if (j < 3){ rwStr += "   ";}
                    }
                }
            }
            int numexp=0;
            // Only a single-number label parses; ranges leave numexp at 0.
            if (int.TryParse(rStr, out numexp))
            {
               
               
            }
            // Single ranks above 10 go through GetReturnSting, so the two codes become labels and
            // other numbers become empty. Ranks 1 to 3 keep their digits, and numexp makes the row
            // show a picture.
            if (numexp>10)
            {
                rStr = GetReturnSting(numexp);
            }
            // infoItemList must have a row for every table entry.
            infoItemList[i].SetInfo(rStr, rwStr, numexp);
        }       
        
    }
    void ShowReward() {
        // Shown only when the current-reward reply had status 0 and a nonzero rank; otherwise both
        // fields show the placeholder text.
        if (NinWarDataManager.Instance.canReward.isScesses==0 && NinWarDataManager.Instance.canReward.rank != 0)
        {
            RankCurrentRewardInfo rinfo = NinWarDataManager.Instance.canReward;
            ranNum.text = rinfo.rank.ToString();
            string rewardSt = string.Empty;
            for (int i = 0; i < rinfo.itemlist.Length; i++)
            {
                // Empty names and the "0" placeholder are skipped.
                if (rinfo.itemlist[i].name != string.Empty && rinfo.itemlist[i].name != "0")
                {
                    rewardSt = rewardSt + rinfo.itemlist[i].name + "x" + rinfo.itemlist[i].num;                                    
                    rewardSt += "  ";
                }
            }
            reward.text = rewardSt;

        }
        else
        {
            ranNum.text = "暂无";
            reward.text = "暂无";
        }
    }
    void ClickClose() {
        Destroy(this.gameObject);
    }
    void RealClose() { 
    
    }
    
}
