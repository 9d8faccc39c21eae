/// <summary>
/// Kind of kill a special-use item passes to CSNinja.EnemyTurnToEnergy. The ice blade (HaoXin)
/// kills as every skill does: kind 3, an enemy turned into energy and score.
/// </summary>
public enum SpecialUseItem
{
    HaoXin = 3
}
