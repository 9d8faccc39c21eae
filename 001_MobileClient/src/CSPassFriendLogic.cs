using UnityEngine;

/// <summary>
/// After a run that beat other players' weekly best: shows the player's place in the rival list
/// and in the friend list before and after (places count from 1), and how many were passed.
/// Closing it brings back the result screen's menu buttons.
/// </summary>
public class CSPassFriendLogic : MonoBehaviour
{
    public SpriteText STCompeRankBefore;
    public SpriteText STCompeRankNow;
    public SpriteText STCompePassNum;
    public SpriteText STFriRankBefore;
    public SpriteText STFriRankNow;
    public SpriteText STFriPassNum;

    public void ShowPassFriendAnim(int _compeIdx, int _compeNewIdx, int _friIdx, int _friNewIdx)
    {
        SetText(STCompeRankBefore, (_compeIdx + 1).ToString());
        SetText(STCompeRankNow, (_compeNewIdx + 1).ToString());
        SetText(STCompePassNum, (_compeIdx - _compeNewIdx).ToString());
        SetText(STFriRankBefore, (_friIdx + 1).ToString());
        SetText(STFriRankNow, (_friNewIdx + 1).ToString());
        SetText(STFriPassNum, (_friIdx - _friNewIdx).ToString());
    }

    void SetText(SpriteText _label, string _text)
    {
        if (_label != null)
        {
            _label.Text = _text;
        }
    }

    void ClickCloseBtn()
    {
        CSNinja.singleNinja.ShowBackMenuBtn();
        Destroy(gameObject);
    }
}
