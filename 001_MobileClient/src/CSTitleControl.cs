/*
 * Sets the attached Image's sprite from Resources. A nonzero special tag with isShowSpecial loads
 * the fixed "Renjie/18" sprite; otherwise the path uses the title's integer value, so title 2
 * loads "Renjie/2".
 */
using UnityEngine;
using UnityEngine.UI;

public class CSTitleControl : MonoBehaviour {

    public Image curImage;
    public PackedSprite PSTitle;
    public Sprite pic;

    public void ShowTitle(TitleName iTitle, byte _specialTag = 0, bool isShowSpecial=true)
    {
        curImage = gameObject.GetComponent<Image>();

        if (isShowSpecial && _specialTag != 0)
        {
            pic = (Sprite)Resources.Load("Renjie/18", typeof(Sprite));
        }
        else
        {
            pic = (Sprite)Resources.Load("Renjie/" + (int)iTitle, typeof(Sprite));
        }

        curImage.sprite = pic;
    }
}
