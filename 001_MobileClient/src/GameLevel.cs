/// <summary>
/// Scene numbers kept in CSGlobalData.curLevel, in build order.
/// </summary>
public static class GameLevel
{
    public const int LoadingScene = 0;
}
