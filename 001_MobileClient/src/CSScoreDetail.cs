/*
 * Shows a score breakdown panel fixed to the main camera. Start fills the level progress bar and
 * level number from title data, and ShowDetailScore writes the base score, each bonus and the
 * total as text.
 */
using UnityEngine;

public class CSScoreDetail : MonoBehaviour {

    public Vector3 vPosOnCamera;

    public SpriteText STBaseScore;

    public Transform TrNinjaLevel;

    public SpriteText STNinjaLve;

    public SpriteText STAddLevel;       //封号提升

    public SpriteText STAddCharacter;   //角色上阵加成

    public SpriteText STAddWeapon;      //武器镶嵌加成

    public SpriteText STAddOther;       //AddOther代表着 声望排名奖励 + 隐身道具 + 推销衣服

    public CCNumericSprite STTotal;

    private void Start()
    {
        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = vPosOnCamera;
        // The bar compares the fame left in the current level against the fame gap between two
        // levels.
        TrNinjaLevel.GetComponent<CSProgress>().ShowProgress(PublicHolder.Instance.GlobalData.Title.LevelFameLeft, PublicHolder.Instance.GlobalData.Title.FameGapBetween2Level, false, 0, false);
        STNinjaLve.Text = PublicHolder.Instance.GlobalData.Title.CurrentLevelIndex.ToString();
    }

    public void ShowDetailScore(int _base, int _level, int _character, int _weapon, int _other, int _total)
    {
        STBaseScore.Text = _base.ToString();
        STAddLevel.Text = _level.ToString();
        STAddCharacter.Text = _character.ToString();
        STAddWeapon.Text = _weapon.ToString();
        STAddOther.Text = _other.ToString();
        STTotal.Text = _total.ToString();
    }

    void ClickCloseScoreDetail()
    {
        // Closing simply destroys the panel.
        Destroy(gameObject);
    }
}
