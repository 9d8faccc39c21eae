/*
 * Holds the client's jade-war state. Outside gameplay it asks the server for the event's time
 * window once a minute, and it stores the server's replies for the rank reward table, the player's
 * own reward, the current reward and reward acceptance. Each handler removes itself from its
 * network callback on entry, so it must be subscribed again before each request; RefreshLimitData
 * does this for the time window. The UI reads the results through the Instance singleton set in
 * Awake, and the Record flags tell it which data has arrived.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Filled from columns 0 to 8 of the time-window reply, in declaration order.
/// </summary>
public struct JadeWarLitmit {

    public int serverTime;
    public int moringOpen;
    public int moringStart;
    public int moringEnd;

    public int lateOpen;
    public int lateStart;
    public int lateEnd;
    public int freeTime;
    public int gouyufreeTime;
    public JadeWarLitmit(int st = 0, int mo = 0, int ms = 0, int me = 0, int lo = 0, int ls = 0, int le = 0, int ft = 0, int gouyufree = 0)
    {
        serverTime = st;
        moringOpen = mo;
        moringStart = ms;
        moringEnd = me;
        lateOpen = lo;
        lateStart = ls;
        lateEnd = le; 
        freeTime = ft;
        gouyufreeTime = gouyufree;
    }
    
}

/// <summary>
/// All three values are strings: num holds the count text, and picId stays empty when the item
/// table had no match.
/// </summary>
public struct RankRewardInfoItem{
    public string name;
    public string num;
    public string picId;
    public RankRewardInfoItem(string na = "", string nu = "", string  pId = "")
    {
        name = na;
        num = nu;
        picId = pId;
    }

}
public class NinWarDataManager : MonoBehaviour
{
    /// <summary>
    /// 玉符战时间数据
    /// </summary>
    public JadeWarLitmit lit= new JadeWarLitmit();
    /// <summary>
    /// Seconds since the last time-window request; Update compares it with timeRefresh.
    /// </summary>
    private float timecount;
    public float timeRefresh = 60;
    public GameObject myRankRward;
    /// <summary>
    /// 玉符战奖励表数据
    /// </summary>
    public RankRewardTableInfo[] totalInfo;
    public RankMyRewardInfo myInfo;
    public RankCurrentRewardInfo canReward;
    /// <summary>
    /// The player's own rewards after GetMyRankReward merges entries that share a name.
    /// </summary>
    public List<RankRewardInfoItem> realRewardInfo;
    bool  recordTableData;
    bool recordRewardData;
    bool recordCurrentReward;
    /// <summary>
    /// Set by every time-window reply, failed ones included.
    /// </summary>
    public bool reRefreshInterface = false;
    public PvpWinData winData = new PvpWinData();
    public bool jadeIn = false;
    #region 对外属性接口
    public void ResetCurrentReward() {
        // Marks the current-reward data as not yet received.
        recordCurrentReward = false;
    }
    public bool RecordData {
        get {
            return recordTableData;
        }
    }
    public bool RecoreRewardData {
        get { 
            return recordRewardData;

        }
    }
    public bool RecordCurrentReward {
        get { 
            return recordCurrentReward;
        }
    }
    #endregion
    private static NinWarDataManager _instance;

    public static NinWarDataManager Instance {
        get {
            return _instance;
        }
    }

    void Awake(){
        // The latest instance to wake becomes the one Instance returns.
        _instance = this;
    }
    void Start()
    {
        RefreshLimitData();
    }

	// Update is called once per frame
  
    void Update () {
        // No polling during gameplay; the timer neither advances nor resets then.
        if (PublicHolder.Instance.GlobalData.theGameState==GameState.Gaming)
        {
            return;
        }
        // With timeRefresh 60, a request goes out on the first frame after 60 accumulated seconds,
        // and the timer restarts from 0.
        if (timecount<timeRefresh)
        {
            timecount += Time.deltaTime;
        }
        else{
            timecount = 0;
            RefreshLimitData();
        }

    }
    public void GetRankRewardTable(bool isscusses, DataFormat.Table tab)
    {      
        PublicHolder.Instance.NetworkCallback.CallBack_WarRewardTable -= GetRankRewardTable;
        #region 接受玉符战排名信息
        // The table is loaded the first time, and again whenever hadReward is 0; otherwise the
        // stored table is kept and only shown.
        if (!recordTableData|| myInfo.hadReward == 0)
        {
            if (isscusses == true)
            {                
                int _recordCount = tab.RecordCount;
                totalInfo = new RankRewardTableInfo[_recordCount];
                MobileClient.TableManager tableM = MobileClient.SystemEnv.GetInstance().GetManager<MobileClient.TableManager>();
                MobileClient.ItemTable itemTable = tableM.GetTable<MobileClient.ItemTable>();
                for (int i = 0; i < _recordCount; i++)
                {
                    // Each row holds the rank range in columns 0 and 1, then five item/count
                    // pairs, with the item in column 2j+2 and its count in 2j+3, so twelve columns
                    // in all.
                    totalInfo[i].rankStart = tab.Value[i][0];
                    totalInfo[i].rankEnd = tab.Value[i][1];
                    totalInfo[i].item = new RankRewardInfoItem[5];
                    for (int j = 0; j < 5; j++)
                    {
                        uint itemKey = 0;
                        string nameStr = string.Empty;
                        string picTurn = string.Empty;
                        
                       nameStr = tab.Value[i][2 * j + 2];
                       // The raw cell is kept as the name unless it parses as a key found in the
                       // item table; then the table's name and picture id replace it.
                       if (uint.TryParse(tab.Value[i][2 * j + 2], out itemKey))
                       { 
                            MobileClient.Item Dinfo = itemTable.GetRecordByKey(itemKey);
                            if (Dinfo != null)
                            {
                                nameStr = Dinfo.Name;
                                picTurn = Dinfo.PictrueID;
                            }                            
                       }

                        totalInfo[i].item[j] = new RankRewardInfoItem(nameStr, tab.Value[i][2 * j + 3], picTurn);

                    }

                }
                recordTableData = true;
            }
        }
        // The table is shown whether or not it was loaded.
        CSBtnManager.singleBtnManager.ShowNinwarRankRewardTable();
        #endregion
   }
    
    public void GetMyRankReward(bool isSuccess, DataFormat.Table tab)
    {
        PublicHolder.Instance.NetworkCallback.CallBack_MyReward_Event -= GetMyRankReward;
        #region 返回界面排名信息
        Debug.Log("isScesses:"+isSuccess);
        // Uses the same reload condition as the table handler.
        if (!recordRewardData|| myInfo.hadReward == 0 )
        {
            if (isSuccess == true)
            {

                myInfo = new RankMyRewardInfo();
                
                myInfo.isScesses = 0;
                // Row 0, column 0 is a status code; any parse failure returns without showing
                // anything.
                if (!int.TryParse(tab.Value[0][0], out myInfo.isScesses))
                {
                    return;
                }

                // A nonzero status shows a loading popup, picking the variant by
                // IsNewSystemLoading, and stops.
                if (myInfo.isScesses != 0)
                {
                    if (PublicHolder.Instance.GlobalData.IsNewSystemLoading)
                    {
                        CSNinja.singleNinja.NewLoadingPopUp();
                    }
                    else
                    {
                        CSNinja.singleNinja.ShowLoadingPopUp();
                    }
                    return;
                }
                myInfo.hadReward = 0;
                if (!int.TryParse(tab.Value[0][1], out myInfo.hadReward))
                {
                    return;
                }
                myInfo.rank = 0;
                if (!int.TryParse(tab.Value[0][2], out myInfo.rank))
                {
                    return;
                }

                MobileClient.TableManager tableM = MobileClient.SystemEnv.GetInstance().GetManager<MobileClient.TableManager>();
                MobileClient.ItemTable itemTable = tableM.GetTable<MobileClient.ItemTable>();
               

                // Seven item/count pairs follow the rank, at columns 2i+3 and 2i+4, so seventeen
                // columns are read.
                myInfo.itemlist = new RankRewardInfoItem[7];
                for (int i = 0; i < 7; i++)
                {
                    uint itemKey = 0;
                    string nameStr = string.Empty;
                    string picTurn = string.Empty; 
                    nameStr = tab.Value[0][2 * i + 3];
                    if (uint.TryParse(tab.Value[0][2 * i + 3], out itemKey))
                    {
                        MobileClient.Item Dinfo = itemTable.GetRecordByKey(itemKey);
                        if (Dinfo != null)
                        {
                            nameStr = Dinfo.Name;
                            picTurn = Dinfo.PictrueID;
                        }                        
                    }
                    myInfo.itemlist[i] = new RankRewardInfoItem(nameStr, tab.Value[0][2 * i + 4], picTurn);
                }

                // The first item is kept as is. Each later item not named "0" either adds its
                // count to a kept entry with the same name, which then moves to the end, or is
                // appended. For example, A x2, B x1, A x3 gives [B x1, A x5].
                realRewardInfo=new List<RankRewardInfoItem>();
                realRewardInfo.Add(myInfo.itemlist[0]);
                
                for (int i = 1; i < myInfo.itemlist.Length; i++)
                {
                    if (myInfo.itemlist[i].name != "0")
                    {
                        for (int j = 0; j < realRewardInfo.Count ; j++)
                        {
                            RankRewardInfoItem kept = realRewardInfo[j];
                            if (myInfo.itemlist[i].name == kept.name)
                            {
                                // Both counts must be integer text here, since int.Parse is used.
                                kept.num = (int.Parse(myInfo.itemlist[i].num) + int.Parse(kept.num)).ToString();
                                realRewardInfo.RemoveAt(j);
                                realRewardInfo.Add(kept);
                                break;
                                
                            }
                            else {
                                if (j==realRewardInfo.Count-1)
                                {
                                    realRewardInfo.Add(myInfo.itemlist[i]); 
                                    break;
                                   
                                }
                            }
                        }
                    }
                    
                }              
                recordRewardData = true;

                
            }
            
        }
        #endregion
        // hadReward 1 opens the reward prefab if one is set; hadReward 0 shows the loading popup
        // instead.
        if (myInfo.hadReward ==1)
        {
            if (myRankRward!=null)
            {
                Instantiate(myRankRward);                              
            }

        }
        else if (myInfo.hadReward ==0)
        {
            if (PublicHolder.Instance.GlobalData.IsNewSystemLoading)
            {
                CSNinja.singleNinja.NewLoadingPopUp();
            }
            else
            {
                CSNinja.singleNinja.ShowLoadingPopUp();
            }
            return;
        }

    }
  
    public void GetCurrentRewardInfo(bool isSuccess, DataFormat.Table tab) {
        PublicHolder.Instance.NetworkCallback.CallBack_CurrentRrewardinfo_Event -= GetCurrentRewardInfo;
        if (isSuccess)
        {
            canReward = new RankCurrentRewardInfo();                       

            // Starts at 1, so only a parsed status of 0 counts as success.
            canReward.isScesses = 1;
                  if (!int.TryParse(tab.Value[0][0], out canReward.isScesses))
                {
                    return;
                }

            if (canReward.isScesses ==0)
            {
                canReward.rank = 0;
                if (!int.TryParse(tab.Value[0][1], out canReward.rank))
                {
                    return;
                }
                MobileClient.TableManager tableM = MobileClient.SystemEnv.GetInstance().GetManager<MobileClient.TableManager>();
                MobileClient.ItemTable itemTable = tableM.GetTable<MobileClient.ItemTable>();
              

                // Four item/count pairs follow the rank, at columns 2i+2 and 2i+3.
                canReward.itemlist = new RankRewardInfoItem[4];
                for (int i = 0; i < 4; i++)
                {
                    uint itemKey = 0;
                    string nameStr = string.Empty;
                    string picTurn = string.Empty; 
                    nameStr = tab.Value[0][2 * i + 2];
                    if (uint.TryParse(tab.Value[0][2 * i + 2], out itemKey))
                    {
                        MobileClient.Item Dinfo = itemTable.GetRecordByKey(itemKey);
                        if (Dinfo != null)
                        {
                            nameStr = Dinfo.Name;
                            picTurn = Dinfo.PictrueID;
                        }                      
                    }
                    canReward.itemlist[i] = new RankRewardInfoItem(nameStr, tab.Value[0][2 * i + 3], picTurn);                  
                }
                             
            }
        }
           // Also reached when the request failed, so the table is marked received and shown
           // anyway; only the parse-error returns skip it.
           recordCurrentReward = true; 
           CSBtnManager.singleBtnManager.ShowNinwarRankRewardTable(); 
    }
    public void GetAcceptRewardResult(bool isSuccess, DataFormat.Table tab) {
        PublicHolder.Instance.NetworkCallback.CallBack_AcceptReward_Event -= GetAcceptRewardResult;
        if (isSuccess)
        {
            int result = 0;
           if (!int.TryParse(tab.Value[0][0] ,out result)) {
               return;
           }
           if (result == 0) {
               // Each reward is a name/count pair after the status column; for example, FieldCount
               // 7 gives three pairs in columns 1 to 6.
               RankRewardInfoItem[] itempList = new RankRewardInfoItem[(tab.FieldCount - 1) / 2];
               for (int i = 0; i < itempList.Length; i++)
               {
                  itempList[i] = new RankRewardInfoItem(tab.Value[0][i * 2 + 1], tab.Value[0][i * 2 + 2], string.Empty);
                  int num = 0;
                  // Only positive counts are passed to the treasure store.
                  if (int.TryParse(itempList[i].num ,out num)&&num>0) {
                      //添加物品。
                      PublicHolder.Instance.GlobalData.Treasure.Reset(itempList[i].name, itempList[i].num);
                  }
               }
           }

        }   
    }
    public void GetJadeWarLitmit(bool isSuccess, DataFormat.Table tab) {

        reRefreshInterface = true;
        PublicHolder.Instance.NetworkCallback.CallBack_PvpLimit_Event -= GetJadeWarLitmit;
        if (isSuccess) {

            // Fields are parsed in order. A failure stops at that column, keeps the values parsed
            // before it and leaves the red point unchanged.
            if (!int.TryParse(tab.Value[0][0], out lit.serverTime)) {
                return; 
            }
            if (!int.TryParse(tab.Value[0][1], out lit.moringOpen))
            {
                return;
            }
            if (!int.TryParse(tab.Value[0][2], out lit.moringStart))
            {
                return;
            }
            if (!int.TryParse(tab.Value[0][3], out lit.moringEnd))
            {
                return;
            }
            if (!int.TryParse(tab.Value[0][4], out lit.lateOpen))
            {
                return;
            }
            if (!int.TryParse(tab.Value[0][5], out lit.lateStart))
            {
                return;
            }
            if (!int.TryParse(tab.Value[0][6], out lit.lateEnd))
            {
                return;
            }
             if (!int.TryParse(tab.Value[0][7], out lit.freeTime))
            {
                return;
            }
            if (!int.TryParse(tab.Value[0][8], out lit.gouyufreeTime))
            {
                return;
            }
   
            // The battle red point is on when either the morning or the late session flag is 1.
            if (lit.moringOpen==1 || lit.lateOpen == 1)
            {
                //有开启time修改为true；
                CSBtnManager.singleBtnManager.SetBattleRedPoint(true);                            
            }
            else {
                CSBtnManager.singleBtnManager.SetBattleRedPoint(false);
            } 
        }       
   
    }
   
      public void RefreshLimitData()
      {
          // The request is sent before the handler is attached; removing before adding keeps
          // repeated calls from stacking subscriptions.
          PublicHolder.Instance.GlobalData.client.GetJadePvpInfo(PublicHolder.Instance.GlobalData.myId,true);
          PublicHolder.Instance.NetworkCallback.CallBack_PvpLimit_Event -= GetJadeWarLitmit;
          PublicHolder.Instance.NetworkCallback.CallBack_PvpLimit_Event+=GetJadeWarLitmit;
          

      }
  
}
