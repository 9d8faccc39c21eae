/*
 * Shows a PvP title by playing one of a packed sprite's texture animations and resizing the sprite
 * shortly after; a separate helper shows a given number of star transforms and lines them up
 * horizontally.
 */
using UnityEngine;

public class CSPvPTitleControl : MonoBehaviour 
{
    public PackedSprite PSTitle;

    public Transform[] TrStars;

    public void ShowTitle(int iTitle, bool isPlayAnim = false, Transform TrAnim = null)
    {
        // Indexes past the end play the last animation. For example, with 4 animations a title of
        // 6 plays animation 3.
        if (iTitle >= PSTitle.textureAnimations.Length)
        {
            PSTitle.DoAnim(PSTitle.textureAnimations.Length - 1);
        }
        else
        {
            PSTitle.DoAnim(iTitle);
        }
        // Invoke finds the method by its name, so renaming RecalculateSize silently stops the
        // resize.
        Invoke("RecalculateSize", 0.1f);
    }

    private void RecalculateSize()
    {
        transform.GetComponent<PackedSprite>().CalcSize();
    }

    private void ShowStar(int iStar)
    {
        for (int i = 0; i < TrStars.Length; i++)
        {
            if (i < iStar)
            {
                TrStars[i].localScale = Vector3.one;
            }
            else
            {
                TrStars[i].localScale = Vector3.zero;
            }
            // For one star every x is 0. For two stars, x is -6 and 6. For three stars, x is -12,
            // 0 and 12. Any other count keeps the current positions.
            if (iStar == 1)
            {
                TrStars[i].localPosition = new Vector3(0, TrStars[i].localPosition.y, TrStars[i].localPosition.z);
            }
            else if (iStar == 2)
            {
                TrStars[i].localPosition = new Vector3((i - 1) * 12 + 6, TrStars[i].localPosition.y, TrStars[i].localPosition.z);
            }
            else if (iStar == 3)
            {
                TrStars[i].localPosition = new Vector3((i - 1) * 12, TrStars[i].localPosition.y, TrStars[i].localPosition.z);
            }
        }
    }
}
