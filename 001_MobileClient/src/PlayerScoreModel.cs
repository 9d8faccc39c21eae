/// <summary>
/// Reward amounts and post-match totals parsed from a PVP result row.
/// </summary>
public class PlayerScoreModel
{
	public int Cups;
	public int Fishs;
	public int GoodId;
	public int GoodNum;
	public int CurCups;
	public int CurFishs;
	public int CurGoods;
	
}
