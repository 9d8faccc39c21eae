// 文件描述：CC 断线重连时需要读取玩家断线时刚刚完成的忍战成绩使用的类

using UnityEngine;

/// <summary>
/// Match result read back after a reconnect.
/// </summary>
public class NinjaPVPHistoryM
{
    public uint roleId;
    public uint pvpScore;       // 玩家本次忍战获得的分数（确定积分的指标之一）
    public uint pvpDistance;    // 玩家本局跑的距离（确定积分的指标之一）
    public uint pvpMode;        // 5/3/1表示忍战的次数（5次/3次/1次）
    public uint Result;         // 玩家本次忍战的结果 win = 1 ; lose = 0
    public uint Reword;         // 玩家本次忍战获得的奖励的SenYu数 重连时使用这数量增加玩家的SenYu
    public int cupCount;        // 玩家本次忍战获得的CUP数量 1/-1 若对手数据没来也是1/-1
    public int Score;           // 玩家本次获得的积分
    public uint ninjaIndex;     // 玩家此次忍战使用的忍者编号
    public uint title;          // 玩家title
    public uint costMode;       // 1表示用的是Jade 其余是Coin
    public byte[] NickName;     // 玩家昵称
    public int myScore;         // 玩家本局忍战的分数
    public int SkinIndex;       // 忍服编号
    /// <summary>
    /// 显示规则的后缀
    /// </summary>
    public string Suffix
    {
        get
        {
            // For example ninjaIndex 3 with SkinIndex 2 gives "3_2".
            return ((int)ninjaIndex) + "_" + SkinIndex;
        }
    }
}
