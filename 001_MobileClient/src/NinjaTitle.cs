/// <summary>
/// The titles that open a title exam, one star each: reaching XiaRen, ZhongRen, ShangRen and
/// KuangRen unlocks the title missions (see TitleUpgrade), so a title at or past a value has
/// that exam.
/// </summary>
public enum NinjaTitle
{
    OneStar = TitleName.XiaRen,
    TwoStar = TitleName.ZhongRen,
    ThreeStar = TitleName.ShangRen,
    FiveStar = TitleName.KuangRen
}
