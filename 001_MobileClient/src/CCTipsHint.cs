using UnityEngine;

/// <summary>
/// The small number badge on a menu button (missions to take, messages, free lottery keys ...).
/// It shows the number while it is above 0 and hides the badge (TrBadge) at 0.
/// </summary>
public class CCTipsHint : MonoBehaviour
{
    public SpriteText STNum;
    public Transform TrBadge;

    int mHintBadgeNum;

    public int HintBadgeNum
    {
        get { return mHintBadgeNum; }
        set
        {
            mHintBadgeNum = value;
            if (STNum != null)
            {
                STNum.Text = value > 0 ? value.ToString() : string.Empty;
            }
            // Without a badge wired, only the number itself is hidden, never the button under it.
            Transform badge = TrBadge != null ? TrBadge : (STNum != null ? STNum.transform : null);
            if (badge != null)
            {
                badge.localScale = value > 0 ? Vector3.one : Vector3.zero;
            }
        }
    }
}
