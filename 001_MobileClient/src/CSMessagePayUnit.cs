using UnityEngine;

/// <summary>
/// One button of the SMS pay grid: the amount it buys ("x10") and its number.
/// </summary>
public class CSMessagePayUnit : MonoBehaviour
{
    public SpriteText STAmount;
    public SpriteText STIndex;

    public void ShowMessagePayUnit(string _amount, string _index)
    {
        if (STAmount != null)
        {
            STAmount.Text = _amount;
        }
        if (STIndex != null)
        {
            STIndex.Text = _index;
        }
    }
}
