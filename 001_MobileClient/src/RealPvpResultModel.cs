/*
 * Data holders for real-time PvP results. PlayerPvpEndModel is one player's row as parsed by
 * NinjaPvpEnd and sorts by Rank. RealPvpResultModel groups a room's players with the room's timing
 * fields.
 */
using System;
using System.Collections;

/// <summary>
/// 玩家数据
/// </summary>
public class PlayerPvpEndModel : System.IComparable
{
    //玩家ID
	public uint PlayerId;

    //玩家昵称
    public string PlayerNickName;
    
	//玩家分数
	public int PlayerScore;
    
	//玩家忍者
	public int NinjaName;

	//玩家忍者等级
    public int NinjaLevel;
    
	//玩家排位
	public int Rank;

	//玩家称号
	public int NinjaTitle;

	//是否佩戴卧龙
	public int Equip;

	//是否显示特殊颜色
	public string IsSpecial = string.Empty;

	public PlayerPvpEndModel()
	{

	}

    /// <summary>
    /// Leaves Equip at 0 and IsSpecial empty. Callers set IsSpecial before any view loads a head
    /// sprite from it.
    /// </summary>
    public PlayerPvpEndModel(UInt32 _PlayerId, string _PlayerNickName, int _PlayerScore, int _NinjaName,
        int _NinjaLevel, int _Rank, int _NinjaTitle)
    {
        this.PlayerId = _PlayerId;
        this.PlayerNickName = _PlayerNickName;
        this.PlayerScore = _PlayerScore;
        this.NinjaName = _NinjaName;
        this.NinjaLevel = _NinjaLevel;
        this.Rank = _Rank;
        this.NinjaTitle = _NinjaTitle;
    }

	/// <summary>
	/// 比较器，基于排位
	/// </summary>
	public int CompareTo(object obj)
	{
		// obj must be a PlayerPvpEndModel: otherwise as yields null and temp.Rank throws. Lower
		// Rank sorts first, so ArrayList.Sort puts rank 1 before rank 2.
		PlayerPvpEndModel temp = obj as PlayerPvpEndModel;
		if (Rank > temp.Rank) {
			return 1;
		} else if(Rank == temp.Rank) {
			return 0;
		}
		return -1;
	}
}

/// <summary>
/// 服务器数据
/// </summary>
public class RealPvpResultModel
{
	public int Code;
	public int Room_id;
	public ArrayList playInfos = null;
	public int TimeOutTime;
	public int ServerTime;
	public int EndFlag;
    //构造
    public RealPvpResultModel()
    {
		playInfos = new ArrayList ();
    }
}
