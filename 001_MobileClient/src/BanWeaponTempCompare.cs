using System.Collections.Generic;

/// <summary>
/// Orders the weapon bag as the weapon screen orders its weapons (BanWeaponSystem.BanWeaponCompare):
/// weapons worn by a ninja first, by ninja index; then the rest by star, weapon id and level,
/// each from high to low.
/// </summary>
public class BanWeaponTempCompare : IComparer<BanWeaponTemp>
{
    public int Compare(BanWeaponTemp _left, BanWeaponTemp _right)
    {
        CSGlobalData globalData = PublicHolder.Instance.GlobalData;
        bool isLeftWorn = globalData.IsNinjaIndexCorrect(_left.owner);
        bool isRightWorn = globalData.IsNinjaIndexCorrect(_right.owner);
        if (isLeftWorn && isRightWorn)
        {
            return _left.owner.CompareTo(_right.owner);
        }
        else if (isLeftWorn)
        {
            return -1;
        }
        else if (isRightWorn)
        {
            return 1;
        }

        int leftStar = globalData.GetWeaponStarByID(_left.id);
        int rightStar = globalData.GetWeaponStarByID(_right.id);
        if (leftStar != rightStar)
        {
            return -leftStar.CompareTo(rightStar);
        }
        if (_left.id != _right.id)
        {
            return -_left.id.CompareTo(_right.id);
        }
        return -_left.curLevel.CompareTo(_right.curLevel);
    }
}
