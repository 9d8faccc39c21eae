/*
 * Keeps per-race PvP state for four runners, indexed by rank order: the local ninja, networked
 * rivals and bots. Init fills one PvpBattleInfo per order, creates the bots and the rank bar, and
 * subscribes ReadBlood to server replies. Update, which only works while inPvp is set, drains
 * local health each second and sends it every 6 s. Each reply refreshes all four health values,
 * flags stalled rivals and re-sorts ranks. CheckPass then either fires pass events for animated
 * runners or moves the icons at once, and CheckPerRankChange finishes the icon moves when a runner
 * crosses the local ninja.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PvpManagerInGame {
    static PvpManagerInGame _instance;
    float _checkTime = 0;
    float timeCountHandleBlood = 0;
    float timeCountCheckOtherDisconnect = 0;
    float timeCountSendBlood = 0;
    float sendTime = 0;
    float receiveTime = 0;
    float _runTime = 0;
    public float RunningTime 
    {
        get 
        {
            return _runTime;
        }
    }
    NinjaBlood ninjaBlood;
    CSGlobalData gd;
    uint playerUid;
    int roomId;
    int playerIndex;

    PvpBattleInfo[] infoData;
    Dictionary<int, PvpAiPlayer> aiDic;
    /// <summary>
    /// For each order, this holds the rank before and after the latest re-sort. It is null until
    /// the first re-sort.
    /// </summary>
    RankChangeLog[] hpLogs;
    PlayerState[] allPlayerState;
    /// <summary>
    /// These hold each runner's health from the last two replies. A value unchanged across three
    /// replies marks a networked rival as stalled.
    /// </summary>
    float[] recordHp;
    float[] recordHpBefore;
    /// <summary>
    /// Only the counts of these queues are read, as the number of pending PASS and BEHIND crossings
    /// from the latest re-sort.
    /// </summary>
    Queue<PassPlayer> passQueue;
    Queue<PassPlayer> behineQueue;

    /// <summary>
    /// These flags let each kind of crossing apply its icon update only once per re-sort.
    /// </summary>
    bool isPassing;
    bool isbehine;

    public static PvpManagerInGame Instance 
    {
        get 
        {
            // The instance is created on first access, but Update does nothing until Init sets
            // inPvp.
            if (_instance == null) {
                _instance = new PvpManagerInGame();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Holds intermediate ranks, used when one re-sort has both passes and drops: each passing
    /// rival shows one place higher and the local ninja one lower.
    /// </summary>
    int[] helpLogs;

    public void Init() 
    {
        inPvp = true;
        timeCountHandleBlood = 0;
        timeCountCheckOtherDisconnect = 0;
        // Starting this timer at 6 makes the first send happen on the first Update.
        timeCountSendBlood = 6;
        receiveTime = 0;
        _runTime = 0;
        CSNinja.singleNinja.timeShow.Show(_runTime);
        helpLogs = new int[4];
        recordHp = new float[4];
        recordHpBefore = new float[4];
        isPassing = false;
        isbehine = false;
        passQueue = new Queue<PassPlayer>();
        behineQueue = new Queue<PassPlayer>();
        allPlayerState = new PlayerState[] {    PlayerState.RUNNNIG, 
                                                PlayerState.RUNNNIG,
                                                PlayerState.RUNNNIG,
                                                PlayerState.RUNNNIG};
        ninjaBlood = CSNinja.singleNinja.pvpBlood;
        gd = PublicHolder.Instance.GlobalData;
        playerUid = PublicHolder.Instance.GlobalData.myId;
        if (CSBtnManager.singleBtnManager.realTimePVPController != null) 
        {
            roomId = CSBtnManager.singleBtnManager.realTimePVPController.roomID;
        }
        
        infoData = new PvpBattleInfo[4];
        Player[] ninjas = CSNinja.singleNinja.otherNinjas;
        int[] otherNinjaNum = new int[ninjas.Length];
        // Only three rival objects fit here, one for each order other than the local ninja's.
        GameObject[] _obj = new GameObject[3];
        for (int i = 0; i < otherNinjaNum.Length; i++) 
        {
            otherNinjaNum[i] = ninjas[i].order;
            _obj[i] = ninjas[i].gameObject;
        }
        PassNinjaController.Instance.Init(otherNinjaNum, _obj);
        int orderCount = 0;
        bool[] orderTaken = new bool[infoData.Length];
        for (int i = 0; i < ninjas.Length; i++) 
        {
            if (ninjas[i].order >= 0) 
            {
                infoData[ninjas[i].order].isPlayer = false;
                if (ninjas[i].isMachine) 
                {
                    // A bot's AIid is its index in otherNinjas, which keys aiDic. Networked rivals
                    // get -1.
                    infoData[ninjas[i].order].AIid = i;
                }
                else 
                {
                    infoData[ninjas[i].order].AIid = -1;
                }
                infoData[ninjas[i].order].hp = ninjas[i].hp;
                infoData[ninjas[i].order].lastRank = ninjas[i].order;
                infoData[ninjas[i].order].data = ninjas[i].perData();
                orderTaken[ninjas[i].order] = true;
                orderCount += ninjas[i].order;
            }
        }
        // Orders 0 to 3 add up to 6, so the missing order is the local ninja's. For example,
        // rivals at 0, 1 and 3 sum to 4, which gives 2.
        playerIndex = 6 - orderCount; 
        // With an unplaced rival the sum is incomplete, so the first free order is taken.
        if (playerIndex < 0 || playerIndex >= orderTaken.Length || orderTaken[playerIndex]) 
        {
            playerIndex = System.Array.IndexOf(orderTaken, false);
        }
        // A slot left free by an unplaced rival is read as a remote runner, not as bot 0.
        for (int i = 0; i < orderTaken.Length; i++) 
        {
            if (!orderTaken[i]) 
            {
                infoData[i].AIid = -1;
            }
        }
        infoData[playerIndex].isPlayer = true;
        infoData[playerIndex].AIid = -1;
        infoData[playerIndex].hp = ninjaBlood.CurBlood;
        infoData[playerIndex].lastRank = playerIndex;
        PlayerUIinfoData data = new PlayerUIinfoData();
        data.isLninja = true;
        data.ninjaName = PublicHolder.Instance.GlobalData.myNickName;
        data.headId = PublicHolder.Instance.GlobalData.ninjaInUse.Suffix;
        infoData[playerIndex].data = data;
        aiDic = new Dictionary<int, PvpAiPlayer>();
        for (int i = 0; i < infoData.Length; i++) 
        {
            if (infoData[i].AIid >= 0) 
            {                
                // Each bot's starting health becomes the maximum its simulated health drains from.
                aiDic.Add(infoData[i].AIid, new PvpAiPlayer(infoData[i].hp));
            }
            
        }
        List<PlayerUIinfoData> list = new List<PlayerUIinfoData>();
        for (int i = 0; i < infoData.Length; i++) 
        {
            list.Add(infoData[i].data);
        }
        PvPUIController.Instance.Init(list);
        // Subscribed last, after infoData and aiDic exist, because ReadBlood reads both.
        PublicHolder.Instance.NetworkCallback.CallBack_PVPOtherPlayerData_Event += ReadBlood;
    }

    public void Finsh() 
    {
        inPvp = false;
        timeCountHandleBlood = 0;
        timeCountCheckOtherDisconnect = 0;
        timeCountSendBlood = 0;
        sendTime = 0;
        receiveTime = 0;
        allPlayerState = null;
        ninjaBlood = null;
        gd = null;
        playerUid = 0;
        roomId = 0;
        infoData = null;
        aiDic = null;
        // Clearing pz drops every pass listener at once, before PassNinjaController.Finsh removes
        // its own.
        pz = null;
        hpLogs = null;
        passQueue = null;
        PassNinjaController.Instance.Finsh();
        PvPUIController.Instance.ninjaPvpRank.enabled = false;
        PublicHolder.Instance.NetworkCallback.CallBack_PVPOtherPlayerData_Event -= ReadBlood;
    }

    public bool inPvp = false;

    public void Update() 
    {

        if (!inPvp) {
            return;
        }
        float deltaTime = Time.deltaTime;
        _runTime += deltaTime;
        timeCountHandleBlood += deltaTime;
        timeCountCheckOtherDisconnect += deltaTime;
        timeCountSendBlood += deltaTime;
        if (timeCountHandleBlood >= 1) {
            timeCountHandleBlood = 0;
            if (ninjaBlood != null) 
            {
                // Drains one point per second. Reaching zero fires the callback in NinjaBlood.
                ninjaBlood.HandleBlood(-1f);
            }
        }
        if (timeCountSendBlood >= 6) 
        {
            timeCountSendBlood = 0;
            SendBlood();
        }
    }

    public void CheckChange() 
    {
        // Ranks stop updating once the local ninja has no health left.
        if (ninjaBlood.CurBlood <= 0) 
        {
            return;
        }
        ResetRankByHp();
    }

    /// <summary>
    /// Writes the local health into infoData and saves every runner's old rank in hpLogs. It then
    /// re-sorts by health, saves the new ranks, and lets CheckPass decide how to show the change.
    /// </summary>
    void ResetRankByHp() 
    {
        float[] hps = new float[infoData.Length];
        hpLogs = new RankChangeLog[hps.Length];
        infoData[playerIndex].hp = ninjaBlood.CurBlood;
        for (int i = 0; i < hps.Length; i++) 
        {
            
            hps[i] = infoData[i].hp;
            hpLogs[i].lastRank = infoData[i].lastRank;
        }
        int[] newRanks = new int[hps.Length];
        // Rank 0 belongs to the highest health.
        newRanks = NewRanks(hps);
        for (int i = 0; i < newRanks.Length; i++) 
        {
            infoData[i].lastRank = newRanks[i];
            hpLogs[i].nextRank = infoData[i].lastRank;
        }
        CheckPass();
    }
    
    void CheckPass()
    {
        isPassing = false;
        isbehine = false;
        passQueue.Clear();
        behineQueue.Clear();
        if (hpLogs != null) 
        {
            for (int i = 0; i < hpLogs.Length; i++) 
            {
                // helpLogs starts as the old ranks and is adjusted for each PASS below.
                helpLogs[i] = hpLogs[i].lastRank;
                if (i != playerIndex) 
                {
                    PassPlayer pType = CreatePassEvent(hpLogs[playerIndex], hpLogs[i]);
                    if (pz != null && pType != PassPlayer.NULL) 
                    {
                        // Listeners receive the rival's order, which PassNinjaController uses as
                        // its dictionary key.
                        pz(i, pType);
                        switch(pType) 
                        {
                            case PassPlayer.PASS:
                                passQueue.Enqueue(pType);
                                helpLogs[i] = hpLogs[i].lastRank - 1;
                                helpLogs[playerIndex] = hpLogs[playerIndex].lastRank + 1;
                                break;
                            case PassPlayer.BEHIND:
                                behineQueue.Enqueue(pType);
                                break;                            
                        }
                    }
                }
            }
            // With nothing to animate, the icons move straight to their new ranks over 1 s.
            if (passQueue.Count == 0 && behineQueue.Count == 0)   
            {
                for (int i = 0; i < hpLogs.Length; i++) 
                {
                    if (hpLogs[i].lastRank != hpLogs[i].nextRank || PvPUIController.Instance.isRightPosition(i , hpLogs[i].nextRank)) 
                    {
                        PvPUIController.Instance.RankChange(i, hpLogs[i].nextRank, 1);
                    }
                }
            }
        }
    }

    public struct RankChangeLog {
        public int lastRank;
        public int nextRank;
    }

    public delegate void CheckPassPlayer(int num, PassPlayer eventType);

    /// <summary>
    /// Returns each input index's place when sorted by descending health. For example, {3, 9, 5, 7}
    /// gives {3, 0, 2, 1}. List.Sort is not stable, so equal health values may come out in either
    /// order.
    /// </summary>
    public int[] NewRanks(float[] hps) 
    {
        List<HelpSortHp> sortHp = new List<HelpSortHp>();
        for (int i = 0; i < hps.Length; i++) 
        {
            HelpSortHp newHelp = new HelpSortHp();
            newHelp.inputIndex = i;
            newHelp.hp = hps[i];
            sortHp.Add(newHelp);
        }
        HpCompare hpCompare = new HpCompare();
        sortHp.Sort(hpCompare);
        int[] newRank = new int[hps.Length];
        for (int i = 0; i < sortHp.Count; i++ ) 
        {
            newRank[sortHp[i].inputIndex] = i;
        }
        return newRank;
    }

    void ReadBlood(bool scusess, DataFormat.Table tab) {
        Debug.Log("tab:" + tab.ToString());
        if (scusess) 
        {
            // receiveTime marks the last successful reply, for CheckIfDisconnect.
            receiveTime = Time.time;
            for(int i = 0; i < infoData.Length; i++) 
            {
                if (infoData[i].isPlayer) 
                {
                    infoData[i].hp = ninjaBlood.CurBlood;
                }
                else if (infoData[i].AIid >= 0) 
                {
                    PvpAiPlayer _aiPlayer;                    
                    _aiPlayer = aiDic[infoData[i].AIid];
                    infoData[i].hp = _aiPlayer.GetAiHp();
                }
                else 
                {
                    float blood;
                    // Column 2i+1 of the first row holds the health for order i. A value that
                    // cannot be parsed falls back to 5.
                    if (!float.TryParse(tab.Value[0][2 * i + 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out blood)) {
                        blood = 5;
                    }
                    infoData[i].hp = blood;
                }
                if (i != playerIndex && allPlayerState[i] == PlayerState.DISCONNECT) 
                {
                    PvPUIController.Instance.SetGray(i);
                }
            }
            // Stalled rivals are zeroed before re-ranking, so they sink to the back.
            CheckIfOtherDisconnect();
            CheckChange();
        }
    }

    void SendBlood() 
    { 
        CheckIfDisconnect();
        if (ninjaBlood != null && PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming) 
        {
            gd.client.GetOtherPlayerData(playerUid, roomId, ninjaBlood.CurBlood, true);
        }
        // The local rank texture is switched on at the first send.
        if (!PvPUIController.Instance.ninjaPvpRank.enabled) 
        {
            PvPUIController.Instance.ninjaPvpRank.enabled = true;
            PvPUIController.Instance.SetRank(infoData[playerIndex].lastRank);
        }
    }

    /// <summary>
    /// More than 10 s without a reply first marks the local ninja as disconnected and grays every
    /// rival. A later check, 6 s on, calls EnableServer(false) and resubscribes. When replies
    /// resume, it restores the local icon and the icons of rivals still running.
    /// </summary>
    void CheckIfDisconnect() 
    {
        sendTime = Time.time;
        // A zero receiveTime means no reply has come yet. Starting the clock at the first send
        // stops that from counting as a timeout.
        if (receiveTime == 0) 
        {
            receiveTime = sendTime;
        }
        if (sendTime - receiveTime > 10) 
        {
            if (allPlayerState[playerIndex] != PlayerState.DISCONNECT) 
            {
                allPlayerState[playerIndex] = PlayerState.DISCONNECT;
                for (int i = 0; i < infoData.Length; i++) 
                {
                    if (i != playerIndex) {
                        PvPUIController.Instance.SetGray(i);
                    }
                }
            }
            else 
            {
                PublicHolder.Instance.GlobalData.EnableServer(false);
                // Removing before adding leaves ReadBlood registered once rather than twice.
                PublicHolder.Instance.NetworkCallback.CallBack_PVPOtherPlayerData_Event -= ReadBlood;
                PublicHolder.Instance.NetworkCallback.CallBack_PVPOtherPlayerData_Event += ReadBlood;
            }
        }
        else 
        {
            if (allPlayerState[playerIndex] == PlayerState.DISCONNECT) 
            {
                allPlayerState[playerIndex] = PlayerState.RUNNNIG;
                PvPUIController.Instance.SetNormal(playerIndex);
                for (int i = 0; i < infoData.Length; i++) 
                {
                    if (i != playerIndex && allPlayerState[i] == PlayerState.RUNNNIG) 
                    {
                        PvPUIController.Instance.SetNormal(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A bot whose simulated health reaches 0 is grayed for good. A networked rival whose health
    /// has not changed for three replies is grayed and zeroed. Once its value moves again, it is
    /// marked running and ungrayed only while the local ninja is connected.
    /// </summary>
    void CheckIfOtherDisconnect() 
    {
        float[] curHp = new float[4];
        for(int i = 0; i < infoData.Length; i++) 
        {
            curHp[i] = infoData[i].hp;
            if (curHp[i] <= 0 && infoData[i].AIid >= 0) 
            {
                allPlayerState[i] = PlayerState.DISCONNECT;
                PvPUIController.Instance.SetGray(i);
                infoData[i].hp = 0;
            }

            if (curHp[i] == recordHp[i] && recordHp[i] == recordHpBefore[i]) 
            {
                if (infoData[i].AIid < 0 && !infoData[i].isPlayer) 
                {
                    allPlayerState[i] = PlayerState.DISCONNECT;
                    PvPUIController.Instance.SetGray(i);
                    infoData[i].hp = 0;
                }
                
            }
            else 
            {
                if (infoData[i].AIid < 0 && !infoData[i].isPlayer) 
                {
                    allPlayerState[i] = PlayerState.RUNNNIG;
                    if (allPlayerState[playerIndex] == PlayerState.RUNNNIG) 
                    {
                        PvPUIController.Instance.SetNormal(i);
                    }
                }
                
            }
            // Shifts the two-reply history along for the next call.
            recordHpBefore[i] = recordHp[i];
            recordHp[i] = curHp[i];
        }
        
    }

    /// <summary>
    /// Rank 0 is first. PASS means the rival was behind and is now ahead; for example, local 1→2
    /// with rival 2→1 gives PASS. BEHIND is the reverse, and any other case gives NULL.
    /// </summary>
    PassPlayer CreatePassEvent(RankChangeLog localPlayer, RankChangeLog otherPlayer) 
    {
        PassPlayer pType = PassPlayer.NULL;
        if (otherPlayer.lastRank > localPlayer.lastRank && otherPlayer.nextRank < localPlayer.nextRank) 
        {
            pType = PassPlayer.PASS;
        }
        else if (otherPlayer.lastRank < localPlayer.lastRank && otherPlayer.nextRank > localPlayer.nextRank) 
        {
            pType = PassPlayer.BEHIND;
        }
        return pType;
    }

    public struct HelpSortHp {
        public int inputIndex;
        public float hp;
    }

    public class HpCompare : IComparer<HelpSortHp>{
        #region IComparer<HelpSortHp> Members

        /// <summary>
        /// The comparison is inverted so that higher health sorts first.
        /// </summary>
        public int Compare(PvpManagerInGame.HelpSortHp a, PvpManagerInGame.HelpSortHp b)
        {
            if (a.hp < b.hp) 
            {
                return 1;
            }
            else if (a.hp == b.hp) 
            {
                return 0;
            }
            else 
            {
                return -1;
            }
        }
        #endregion
    }

    PvpManagerInGame.CheckPassPlayer pz;

    /// <summary>
    /// The accessors write into pz, so Finsh can clear every listener by nulling it.
    /// </summary>
    public event PvpManagerInGame.CheckPassPlayer passEvent
    {
        add 
        {
            pz += value;
        }
        remove 
        {
            pz -= value;
        }
    }

    /// <summary>
    /// Called by PassNinjaRun when a rival crosses the local ninja. When one re-sort has both kinds
    /// of crossing, the first PASS moves the icons to the intermediate ranks in helpLogs and the
    /// first BEHIND moves them to the final ranks. Otherwise the first crossing of either kind
    /// moves them to the final ranks. Repeated crossings of the same kind return early.
    /// </summary>
    public void CheckPerRankChange(PassPlayer eventPass) {
        if (hpLogs != null && hpLogs.Length > 0) 
        {
            if (passQueue.Count > 0 && behineQueue.Count > 0) 
            {
                switch (eventPass) 
                {
                    case PassPlayer.PASS:
                        if (isPassing) 
                        {
                            return;
                        }
                        isPassing = true;
                        for (int i = 0; i < hpLogs.Length; i++)
                        {
                            if (helpLogs[i] != hpLogs[i].lastRank || PvPUIController.Instance.isRightPosition(i, helpLogs[i])) 
                            {
                                PvPUIController.Instance.RankChange(i, helpLogs[i], 1);
                            }
                        }
                        PvPUIController.Instance.SetRank(helpLogs[playerIndex]);
                        break;
                    case PassPlayer.BEHIND:
                        if (isbehine) 
                        {
                            return;
                        }
                        isbehine = true;
                        for(int i = 0; i < hpLogs.Length; i++)
                        {
                            
                            if (hpLogs[i].nextRank != helpLogs[i] || PvPUIController.Instance.isRightPosition(i, hpLogs[i].nextRank)) 
                            {
                                PvPUIController.Instance.RankChange(i, hpLogs[i].nextRank, 1);
                            }
                        }
                        PvPUIController.Instance.SetRank(hpLogs[playerIndex].nextRank);
                        break;
                }
            }
            else 
            {
                switch (eventPass) 
                {
                    case PassPlayer.PASS:
                        if (isPassing) 
                        {
                            return;
                        }
                        isPassing = true;
                        break;
                    case PassPlayer.BEHIND:
                        if (isbehine) 
                        {
                            return;
                        }
                        isbehine = true;
                        break;
                }
                for (int i = 0; i < hpLogs.Length; i++) 
                {
                    if (hpLogs[i].lastRank != hpLogs[i].nextRank || PvPUIController.Instance.isRightPosition(i, hpLogs[i].nextRank)) 
                    {
                        PvPUIController.Instance.RankChange(i, hpLogs[i].nextRank, 1);
                    }
                }
                PvPUIController.Instance.SetRank(hpLogs[playerIndex].nextRank);
            }
        }
    }
}
