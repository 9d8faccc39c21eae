/// <summary>
/// Older name of the game-state values, kept for the scroll input: GameStateType.Gaming is
/// GameState.Gaming.
/// </summary>
public static class GlobalDatas
{
    public static class GameStateType
    {
        public const GameState Gaming = GameState.Gaming;
    }
}
