using UnityEngine;

/// <summary>
/// The rank reward of the last competition: the player's place and the jade it earned (top 1,
/// top 5 and top 10 earn the rewards CSNinja pairs with those places), with or without the board
/// of the top players. Closing it goes on with the login pop-ups.
/// </summary>
public class CSRankBonus : MonoBehaviour
{
    public SpriteText STRank;
    public SpriteText STReward;
    public Transform TrBoard;

    public void ShowRankBonus(int _rank, bool _isWithBoard)
    {
        if (TrBoard != null)
        {
            TrBoard.localScale = _isWithBoard ? Vector3.one : Vector3.zero;
        }
        if (STRank != null)
        {
            STRank.Text = (_rank + 1).ToString();
        }
        if (STReward != null)
        {
            STReward.Text = GetRankReward(_rank).ToString();
        }
    }

    /// <summary>
    /// _rank counts from 0: rank 0 is inside spot 1, ranks 1 to 4 inside spot 5, and so on.
    /// </summary>
    int GetRankReward(int _rank)
    {
        CSNinja ninja = CSNinja.singleNinja;
        if (ninja == null || ninja.listRankSpot == null || CSNinja.listRankReward == null)
        {
            return 0;
        }
        for (int i = 0; i < ninja.listRankSpot.Count && i < CSNinja.listRankReward.Count; i++)
        {
            if (_rank < ninja.listRankSpot[i])
            {
                return CSNinja.listRankReward[i];
            }
        }
        return 0;
    }

    void ClickCloseBtn()
    {
        PublicHolder.Instance.GlobalData.isShowRankRewardWithBoard = false;
        PublicHolder.Instance.GlobalData.isShowRankRewardWithoutBoard = false;
        Destroy(gameObject);
        if (PublicHolder.Instance.GlobalData.IsNewSystemLoading)
        {
            CSNinja.singleNinja.NewLoadingPopUp();
        }
        else
        {
            CSNinja.singleNinja.ShowLoadingPopUp();
        }
    }
}
