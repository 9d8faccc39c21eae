/// <summary>
/// Shared game model values.
/// </summary>
public class GameModel
{
    /// <summary>
    /// Frame of each run item in the treasure picture, in the order of the item tags.
    /// </summary>
    public enum TreaAnimName
    {
        Fire,
        Chong,
        ShuoMing,
        Mao,
        FanHua,
        YueShi,
        FaJing,
        Yan,
        Suo,
        Yue,
        Tong,
        Luo,
        Wa,
        Ru,
        Chu,
        Suang,
        Hu,
        Yang
    }
}
