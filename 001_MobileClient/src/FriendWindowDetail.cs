/*
 * List item showing a friend's hero and weapon. The list calls RefeshItemContent, which reads the
 * bound data, skips the redraw when it matches the last object shown, and fills in head, name,
 * levels, weapon picture and up to five stars.
 */
using UnityEngine;

public class FriendWindowDetail : CCListItem 
{
    public CSReuseablePicture NinjaHead;
    public CSReuseablePicture NinjaName;

    public SpriteText NinjaLv;

    public BanResourceTexture WeaponPic;

    public SpriteText WeaponLv;
    public Transform[] TrPSStars;


    protected CSGlobalData.FriendDetail mLastData = null; 
	// Use this for initialization
	void Start ()
	{
        
	}

    public override void RefeshItemContent()
    {
         UpdateView();
    }


    public void UpdateView()
    {
       CSGlobalData.FriendDetail tData = mDataHold as CSGlobalData.FriendDetail;

        if (tData == null || (mLastData == tData && mLastData != null))
        {
            return; //显示数据没有变化
        }

        // The data is recorded before the index check, so invalid data is also skipped on the next
        // refresh.
        mLastData = tData;

        if (tData.NinjaIndex < PublicHolder.Instance.GlobalData.NinjaKind)//如果英雄数据正确
        {
            NinjaHead.DoAnim(tData.Suffix, false);
            NinjaName.DoAnim(tData.Suffix, false);
            NinjaLv.Text = "Lv " + tData.NinjaLv.ToString();
            WeaponPic.Load(PublicHolder.Instance.GlobalData.GetWeaponPicByID((int)tData.WeaponId));
            WeaponLv.Text = "Lv " + tData.WeaponLv.ToString();

            //武器星
            int iStar = tData.WeaponStar;
            // Star values fold to at most five shown stars: 7 or more shows 5, 4 to 6 shows 4, and
            // below 4 shows that many. For example, 6 shows 4.
            if (iStar >= 7)
            {
                iStar = 5;
            }
            else if (iStar >= 4)
            {
                iStar = 4;
            }
            // TrPSStars must hold at least five entries.
            for (int i = 0; i <= 4; i++)//0~4一共有五个星
            {
                if (i < iStar)
                {
                    TrPSStars[i].localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    TrPSStars[i].localScale = new Vector3(0, 0, 0);
                }
            }
        }
    }
}
