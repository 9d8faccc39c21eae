/*
 * Runs the real-time PVP lobby sequence over ninjaNumber slots: slot 0 is the local ninja and the
 * others come from CSNinja.otherNinjas. match asks the server for room info and shows the match
 * UI, and each reply marks newly listed players as entered. Update then moves a shared count
 * through the slots: each ninja joins in turn, and its Player calls joinEnd, jumpUpEnd or
 * jumpDownEnd when an animation ends. After all have joined, startGame runs 2 seconds later, and
 * timed jump-up and jump-down phases lead to PVPStartGame. If the room does not fill within
 * fOvertime seconds, the ObjExit panel opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class RealTimePVPController : MonoBehaviour
{
    private int playerTotal;
    private bool isJoin; //在匹配环节
    /// <summary>
    /// Set while one slot's join animation runs, so checkJoin starts the next slot only after
    /// joinEnd clears it.
    /// </summary>
    private bool isJoinOne;//只是一个标
    private bool isNinjaJumpToPlay;
    private bool isJumpUp; //跳上去
    private bool isJumpDown;//返回

    private Vector3 vOffset = new Vector3(-39, 0, 6);
    public Vector3[] originPoint;
    public Vector3[] standPoint;
    public float[] joiningSpeed;
    public float[] originScale;
    private float scaleRatio = 0.1f;
    public float trailLength;

    public Vector3[] jumpUpPoint;
    public float[] jumpUpSpeed;

    public Vector3 jumpDownOriginPoint;

    private float nowUpTime; 	//跳起记时
    public float[] upTimePoint; //每个忍者出跳时间点
    private bool[] isJumpUpOnes;

    private float nowDownTime; //跳下记时
    public float[] downTimePoint; //每个忍者跳下时间点
    private bool[] isJumpDownOnes;

    /// <summary>
    /// Cursor to the current slot, shared by the join, jump-up and jump-down phases; each phase
    /// resets it to 0 when it ends.
    /// </summary>
    private int count;
    public int ninjaNumber = 4;
    /// <summary>
    /// Marks slots whose player has arrived. matching sets slot 0, and addPlayer sets slots from 1
    /// upward.
    /// </summary>
    bool[] isEnter = new bool[4];
    public int roomID = -1;

    public GameObject ObjMatchUI;
    public MatchUI matchUIControl;

    public GameObject ObjExit;

    private Player[] ObjNinjas = new Player[4];

    private int playInfoLength = 10; //{ID，名字，徽记，等级进化，称号，当前经验值，所需经验值，赢，输，类型};

    private float nowOvertime;
    public float fOvertime =30;

    private bool isMatch;//用来控制是否判断超时
    #region
    public int gameLevel;
    #endregion
    // Use this for initialization
    void Start()
    {
        // Resized here so that ObjNinjas holds one Player per slot.
        ObjNinjas = new Player[ninjaNumber];
    }

    // Update is called once per frame
    void Update()
    {
        // The three blocks run independently, so the match timeout keeps counting while join
        // animations play.
        if (isJoin)
        {
            checkJoin();
        }

        if (isNinjaJumpToPlay)
        {
            if (isJumpUp)
            {
                checkJumpUp();
                // The timer advances after the check, so a slot whose upTimePoint is 0 launches on
                // the first frame.
                nowUpTime += CSNinja.adjustDeltaTime;
            }

            if (isJumpDown)
            {
                checkJumpDown();
                nowDownTime += CSNinja.adjustDeltaTime;
            }
        }

        if (isMatch)
        {
            nowOvertime += CSNinja.adjustDeltaTime;
            if (nowOvertime >= fOvertime)
            {
                dealOvertime();
            }
        }
    }

    /// <summary>
    /// Stops the timeout and unsubscribes from room replies so later replies are ignored, then
    /// spawns the exit panel.
    /// </summary>
    private void dealOvertime()
    {
        isMatch = false;
        PublicHolder.Instance.NetworkCallback.CallBack_PVPRoomInfo_Event -= OnReceivePVPRoomInfo;

        GameObject objPanel = (GameObject)Instantiate(ObjExit);
    }

    private void resetData()
    {
        isJoin = false;
        isJoinOne = false;
        isNinjaJumpToPlay = false;
        isJumpUp = false;
        isJumpDown = false;
        nowUpTime = 0;
        nowDownTime = 0;
        count = 0;
        nowOvertime = 0;
        isMatch = false;
    }

    public void match()
    {
        CSNinja.singleNinja.InitGameBG(21, false);
        matching();
    }

    /// <summary>
    /// Invoked from joinEnd. Sets up blood and the in-game PVP manager, then starts the jump-up
    /// phase at slot 0 with its timer at zero.
    /// </summary>
    public void startGame()
    {
        CSNinja.singleNinja.InitBloodSystem();
        count = 0;
        PvpManagerInGame.Instance.Init();
        isJumpUp = true;
        isNinjaJumpToPlay = true;
        nowUpTime = 0;
    }

    /// <summary>
    /// Fills the other ninjas in order of arrival, not by server index. The guard allows at most
    /// ninjaNumber - 1 additions and keeps isEnter[playerTotal + 1] in range.
    /// </summary>
    private void addPlayer(IList<string> info, int index)
    {
        if (playerTotal < 0 || playerTotal >= ninjaNumber - 1 || playerTotal + 1 >= isEnter.Length)
        {
            return;
        }
        Player player = CSNinja.singleNinja.otherNinjas[playerTotal].GetComponent<Player>();
        player.setInfo(info, index);
        playerTotal++;
        player.init();
        // Because playerTotal is incremented first, remote players take slots 1 and up, matching
        // ObjNinjas[i] = otherNinjas[i - 1].
        isEnter[playerTotal] = true;
    }

    private void createMatchUI()
    {
        // The match UI is created from ObjMatchUI only once and reused in later matches.
        if (matchUIControl==null)
        {
            GameObject objPanel = (GameObject)Instantiate(ObjMatchUI);
            objPanel.transform.parent = Camera.main.transform;

            matchUIControl = objPanel.GetComponent<MatchUI>();
        }
        matchUIControl.setMatch(true);
        // The UI is shrunk during matching; jumpDownEnd restores scale 1.
        matchUIControl.setScale(0.7f);
    }

    private void initObjNinjas()
    {
        // Attaches a temporary Player to the local ninja so slot 0 animates like the others;
        // jumpDownEnd destroys it.
        CSNinja.singleNinja.gameObject.AddComponent<Player>();
        ObjNinjas[0] = CSNinja.singleNinja.gameObject.GetComponent<Player>();

        ObjNinjas[0].NinjaAnim = CSNinja.singleNinja.NinjaAnim;
        ObjNinjas[0].theSelectedTrailRender = CSNinja.singleNinja.theSelectedTrailRender;

        for (int i = 1; i < ninjaNumber; i++)
        {
            ObjNinjas[i] = CSNinja.singleNinja.otherNinjas[i - 1];
        }
    }

    private void matching()
    {
        // The shared player map is emptied for each new match.
        if (PublicHolder.Instance.GlobalData.playerMap == null)
        {
            PublicHolder.Instance.GlobalData.playerMap = new Dictionary<uint, Player>();
        }
        else
        {
            PublicHolder.Instance.GlobalData.playerMap.Clear();
        }

        playerTotal = 0;
        initObjNinjas();

        for (int i = 0; i < ninjaNumber; i++)
        {
            isEnter[i] = false;
        }
        // Slot 0, the local ninja, joins at once without waiting for the server.
        isEnter[0] = true;
        isJoin = true;

        CSGlobalData p = PublicHolder.Instance.GlobalData;

        // Removing the handler before adding it keeps repeated matches from subscribing it twice.
        PublicHolder.Instance.NetworkCallback.CallBack_PVPRoomInfo_Event -= OnReceivePVPRoomInfo;
        PublicHolder.Instance.NetworkCallback.CallBack_PVPRoomInfo_Event += OnReceivePVPRoomInfo;

        p.client.ClearAllSendPackages();

        //这边送对战信息到服务器

        int gamemode = 0;
        // The mode code sent is 0 unless playGameMode is Speed (2) or Purgatory (4).
        if (PublicHolder.Instance.GlobalData.playGameMode == PlayGameMode.Speed)
        {
            gamemode = 2;
        }
        else if (PublicHolder.Instance.GlobalData.playGameMode == PlayGameMode.Purgatory)
        {
            gamemode = 4;
        }

        p.client.GetPVPRoomInfo(p.myId,
			(byte)(p.pvpCostMode - 1),
			(byte)(gamemode),
			0,
			true);

        createMatchUI();
        // Restarts the timeout; Update counts it while isMatch is set.
        nowOvertime = 0;
        isMatch = true;
    }

    private void OnReceivePVPRoomInfo(bool isSuccess, DataFormat.Table tab)
    {
        PublicHolder.Instance.GlobalData.Logger("OnReceivePVPRoomInfo" + isSuccess.ToString() + "tab is " + (tab == null ? "null" : tab.ToString()), false);

        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        // The reply is acted on only if it succeeded and has a non-empty first row; the wait
        // circle is hidden either way.
        if (isSuccess && tab != null && tab.Value.Count > 0 && tab.Value[0] != null && tab.Value[0].Length > 0)
        {
            int roomNum = 0;
            // The first field is the player count, parsed and clamped to 0..ninjaNumber, with 0
            // used when parsing fails.
            if (!int.TryParse(tab.Value[0][0], out roomNum))
            {
                roomNum = 0;
            }
            if (roomNum < 0)
            {
                roomNum = 0;
            }
            else if (roomNum > ninjaNumber)
            {
                roomNum = ninjaNumber;
            }

            // Player records start at field 1. In a full room, fields 1 and 2 hold the room ID and
            // game level, so records start at 3, and player i uses fields 3 + 10i to 12 + 10i.
            int index = 1;
            if (roomNum == ninjaNumber)
            {
                index += 2;
                if (tab.Value[0].Length <= 1 || !int.TryParse(tab.Value[0][1], out roomID))
                {
                    roomID = -1;
                }

                // A full room is the final reply, so the timeout stops and the handler
                // unsubscribes.
                isMatch = false;
                PublicHolder.Instance.NetworkCallback.CallBack_PVPRoomInfo_Event -= OnReceivePVPRoomInfo;
            }

            for (int i = 0; i < roomNum; i++)
            { // { sessionId, 名字, 徽记, 等级,称号，战斗模式 }
                // Stops before a record that would run past the row. For example, with index 3,
                // player 1 needs at least 23 fields.
                if (index + (i + 1) * playInfoLength > tab.Value[0].Length)
                {
                    break;
                }
                uint playerId = 0;
                if (!uint.TryParse(tab.Value[0][index + i * playInfoLength], out playerId)) //判断是否为自己
                {
                    playerId = 0;
                }

                // Skips the local player and any ID already in playerMap, so repeated replies do
                // not add the same record again.
                if (playerId == PublicHolder.Instance.GlobalData.myId || PublicHolder.Instance.GlobalData.playerMap.ContainsKey(playerId))
                {//是自己或者已经存在
                    continue;
                }
                else
                {
                    addPlayer(tab.Value[0].Slice(index + i * playInfoLength, playInfoLength), i);
                }
            }

            // In a full room, field 2 gives the game level, with 0 used when it is missing or
            // unparsable.
            if (roomNum == ninjaNumber)//出关卡进度
            {
                gameLevel = 0;
                if (tab.Value[0].Length <= 2 || !int.TryParse(tab.Value[0][2], out gameLevel))
                {
                    gameLevel = 0;
                }
            }
        }
    }

    private void checkJoin()
    {
        // Starts at most one join at a time, and only once the slot at count has entered;
        // otherwise it waits for a later reply.
        if (count < ninjaNumber && isEnter[count] && !isJoinOne)
        {
            isJoinOne = true;
            int turn = count;
            Player player = ObjNinjas[turn];

            float tem_trailLength = trailLength;
            if (turn == 0)
            {
                // The local ninja uses trail length 1 instead of trailLength.
                tem_trailLength = 1;
            }
            // Displacement divided by joiningSpeed; for example, from (0,0,0) to (10,0,0) with
            // joiningSpeed 2, this gives (5,0,0).
            Vector3 joiningSpeedPoint = (standPoint[turn] - originPoint[turn]) / joiningSpeed[turn];

            player.joinStart(originScale[turn], joiningSpeedPoint, tem_trailLength, originPoint[turn], standPoint[turn], turn);
        }
    }

    //角色进场结束后回调
    public void joinEnd(int turn)
    {
        // Slot 0 shows the local player's nickname, ninja level and title; other slots show the
        // data stored on their Player.
        if (turn == 0)
        {
            //展示数据
            matchUIControl.setRole(turn, PublicHolder.Instance.GlobalData.myNickName, PublicHolder.Instance.GlobalData.ninjaInUse.NinjaLevel.ToString(), PublicHolder.Instance.GlobalData.Title.Title);
        }
        else
        {
            Player player = ObjNinjas[turn];

            matchUIControl.setRole(turn, player.nickname, player.level.ToString(), player.titleName);
        }

        count++;
        // After the last slot joins, joining stops, the match UI leaves matching state and
        // startGame is scheduled in 2 seconds. CancelInvoke keeps only one call pending.
        if (count == ninjaNumber)
        {
            isJoin = false;
            count = 0;

            matchUIControl.setMatch(false);

            CancelInvoke("startGame");
            Invoke("startGame", 2);
        }
        // Cleared last so the next frame's checkJoin can start the next slot.
        isJoinOne = false;
    }

    private void checkJumpUp()
    {
        // Launches slots in order once nowUpTime reaches each upTimePoint. Because count advances
        // inside the loop, several slots can launch in one frame if their time points have passed.
        for (int i = 0; i < ninjaNumber; i++)
        {
            int turn = i;
            if (count == turn && nowUpTime >= upTimePoint[turn])
            {
                // Hides this slot's entry in the match UI as its ninja jumps.
                matchUIControl.setActive(turn, false);

                Player player = ObjNinjas[turn];
                Vector3 joiningSpeedPoint = (jumpUpPoint[turn] - standPoint[turn]) / jumpUpSpeed[turn];

                player.jumpUpStart(500, joiningSpeedPoint, turn);

                count++;
            }
        }
    }

    //跳上擂台结束后回调
    public void jumpUpEnd(int turn)
    {
        // The phase changes only when the last slot reports, whatever order the other slots finish
        // in.
        if (turn == ninjaNumber - 1)
        {
            isJumpUp = false;
            count = 0;
            nowDownTime = 0;
            isJumpDown = true;
        }
    }

    private void checkJumpDown()
    {
        // Same staging as the jump up, using downTimePoint; every slot jumps from
        // jumpDownOriginPoint.
        for (int i = 0; i < ninjaNumber; i++)
        {
            int turn = i;
            if (count == turn && nowDownTime >= downTimePoint[turn])
            {
                Player player = ObjNinjas[turn];

                player.jumpDownStart(jumpDownOriginPoint, turn);
                count++;
            }
        }
    }

    //跳返回记场结束后回调
    public void jumpDownEnd(int turn)
    {
        // The last slot's landing ends the sequence. It resets state, hides the other ninjas,
        // removes the temporary Player, starts the PVP game, and restores the UI entries for slots
        // 1 and up at full scale.
        if (turn == ninjaNumber - 1)
        {
            isJumpDown = false;
            isNinjaJumpToPlay = false;
            count = 0;
            clearOtherNinja();

            Destroy(CSNinja.singleNinja.gameObject.GetComponent<Player>());
            CSBtnManager.singleBtnManager.PVPStartGame();

            for (int i = 1; i < ninjaNumber; i++)
            {
                matchUIControl.setActive(i, true);
            }
            matchUIControl.setScale(1);
        }
    }

    /// <summary>
    /// Resets this controller's flags and counters, then deactivates and resets every other ninja.
    /// </summary>
    public void clearOtherNinja()
    {
        resetData();
        for (int i = 1; i < ninjaNumber; i++)
        {
            CSNinja.singleNinja.otherNinjas[i - 1].gameObject.SetActive(false);
            CSNinja.singleNinja.otherNinjas[i - 1].resetData();
        }
    }
}

public static class Extensions
{
    /// <summary>
    /// Copies len elements starting at source[start] into a new array. A negative len returns null
    /// and zero returns an empty array; for example, Slice(row, 13, 10) gives fields 13 to 22.
    /// </summary>
    public static T[] Slice<T>(this T[] source, int start, int len)
    {
        if (len < 0)
        {
            return null;
        }
        T[] result = new T[len];
        for (int i = 0; i < len; i++)
            result[i] = source[i + start];
        return result;
    }
}
