/*
 * Drives the weapon catalogue screen. Start attaches the panel to the main camera and moves the
 * scroll list to the scene root. It then builds one BanWeapon per AllWeaponID entry at that
 * weapon's maximum level, hands the list to BanAllWeaponScroll and selects the first entry. Taps
 * on scroll cells come back through Instance to OnTap, and SelectWeapon refills every detail
 * panel. Since the scroll is no longer a child, this class shows, hides and destroys it together
 * with itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class BanAllWeapon : MonoBehaviour {
    public Vector3 localOffset = new Vector3(0, 0, 220);

    public BanAllWeaponScroll banAllWeaponScroll;
    /// <summary>
    /// Set in Awake, before Start builds the scroll whose taps call back through it.
    /// </summary>
    public static BanAllWeapon Instance;

    //weapon icon
    public GameObject[] stars;

    //property
    public PackedSprite spriteSkillIcon;
    public SpriteText textSkillName;
    public SpriteText textSkillInfo;

    //weapon
    public BanResourceTexture textureWeaponName;
    public BanResourceTexture textureWeapon;

    //propertyEx
    public PackedSprite[] textureWeaponProperty;

    public PackedSprite[] textureWeaponStar;

    //up
    public SpriteText weaponInfo;

    //right
    public Transform trans_RightBorder;
    public CCNumericSprite numberCurLevel;
    public CCNumericSprite numberMaxLevel;
    public SpriteText textScoreAdd;
    public SpriteText textCritOdds;
    public SpriteText textLastTime;

    public SpriteText textSkillCountInfo;
    public SpriteText textSkillCount;

    public SpriteText textExtraSkill;

    /// <summary>
    /// The weapon currently highlighted; null until the first SelectWeapon call.
    /// </summary>
    BanWeapon selectedBanWeapon;

    public List<BanWeapon> list_AllWeapon = new List<BanWeapon>();

    public BanWeaponTemp selectedWeaponTemp;

    /// <summary>
    /// Catalogue order: a weapon's position in this array becomes its index in list_AllWeapon and
    /// its slot in the scroll.
    /// </summary>
    private int[] AllWeaponID = new int[] { 501, 502, 503, 504, 505, 506, 507, 508, 509, 510, 511, 512, 513, 514, 515, 516, 538, 539, 540, 520, 521, 522, 532, 533, 534,517, 518, 519, 526, 527, 528, 581, 582, 585, 523, 524, 525, 529, 530, 531 };

    public PackedSprite sprite_SkillIcon;
    public Transform TrBtnBack = null;
    public Transform TrParent = null;

    /// <summary>
    /// Returns the first catalogue entry, used as the initial selection, not the weapon held in
    /// selectedBanWeapon.
    /// </summary>
    public BanWeapon GetSelectedWeapon() {
        return list_AllWeapon[0];
    }

    void Awake() {
        Instance = this;
    }

    // Use this for initialization
    void Start() {
        // Parented to the camera, the panel stays at localOffset in front of it; the scroll is
        // detached to the root so it does not move with this object.
        this.transform.parent = Camera.main.transform;
        this.transform.localPosition = localOffset;
        Transform banAllWeaponScrollTrans = banAllWeaponScroll.transform;
        banAllWeaponScrollTrans.parent = null;

        StartWeapon();
    }

    private void StartWeapon() {
        list_AllWeapon.Clear();
        for (int i = 0; i < AllWeaponID.Length; i++) {
            MobileClient.Weapon weapon = BanDataManager.Instance.GetWeapon(AllWeaponID[i]);
            // Each entry is built at the weapon table's maximum level, with 0 as the third
            // template value.
            list_AllWeapon.Add(new BanWeaponTemp(AllWeaponID[i], (int)weapon.MaxLevel, 0).ToBanWeapon());
        }
        for (int i = 0; i < list_AllWeapon.Count; i++) {
            // index must equal the list position, because OnTap looks weapons up by that index.
            list_AllWeapon[i].index = i;
        }
        banAllWeaponScroll.Read(list_AllWeapon);

        SelectWeapon(GetSelectedWeapon());
    }

    public void SelectWeapon(BanWeapon banWeapon) {
        PublicHolder.Instance.GlobalData.Logger(" seleced wepon id is " + banWeapon.weaponID, false);
        // Picking the weapon that is already selected returns early, so no textures are reloaded;
        // otherwise the old weapon is unhighlighted first.
        if (selectedBanWeapon != null) {
            if (banWeapon == selectedBanWeapon) {
                return;
            }
            selectedBanWeapon.SelectWeapon(false, selectedBanWeapon.star);
        }
        selectedBanWeapon = banWeapon;

        banWeapon.SelectWeapon(true, banWeapon.star);

        textureWeaponName.Load(banWeapon.namePictureID);

        textureWeapon.Load(banWeapon.weaponPictureID);
        foreach (var item in textureWeaponProperty) {
            item.gameObject.SetActive(false);
        }
        // A negative protertyIndex leaves every property badge hidden.
        if (banWeapon.protertyIndex >= 0) {
            textureWeaponProperty[banWeapon.protertyIndex].gameObject.SetActive(true);
        }
        weaponInfo.Text = "" + banWeapon.weaponInfo;

        numberCurLevel.Text = "" + banWeapon.curLevel;
        numberMaxLevel.Text = "" + banWeapon.maxLevel;
        textScoreAdd.Text = "" + banWeapon.scoreAdd + "%";
        textCritOdds.Text = "" + banWeapon.critOdds + "%";
        textLastTime.Text = "" + banWeapon.lastTime + "s";

        textSkillName.Text = "" + banWeapon.skillName + "( Lv." + banWeapon.SkillLevel + " )";
        textSkillInfo.Text = "" + banWeapon.skillInfo;
        // The animation index is skillType minus one, e.g. type 3 plays animation 2.
        sprite_SkillIcon.defaultAnim = banWeapon.skillType - 1;
        sprite_SkillIcon.PlayAnim(sprite_SkillIcon.defaultAnim);
        if (banWeapon.count <= 0) {
            textSkillCount.gameObject.SetActive(false);
            textSkillCountInfo.gameObject.SetActive(false);
        }
        else {
            textSkillCount.gameObject.SetActive(true);
            textSkillCountInfo.gameObject.SetActive(true);
            textSkillCountInfo.Text = "" + banWeapon.countInfo + ":";
            // Counts of 2 or more show no decimals, e.g. 1234 as "1,234" under an English culture;
            // counts between 0 and 2 show two decimals, e.g. 1.5 as "1.50".
            if (banWeapon.count >= 2) {
                textSkillCount.Text = "" + banWeapon.count.ToString("n0");
            }
            else if (banWeapon.count > 0) {
                textSkillCount.Text = "" + banWeapon.count.ToString("n2");
            }
            else {
                textSkillCount.Text = "" + banWeapon.count;
            }
        }

        int star = banWeapon.star;
        // Stored stars map to shown stars: up to 4 unchanged, 5–6 show 4, 7 and above show 5; e.g.
        // star 6 lights the first four sprites.
        if (star <= 4) {
        }
        else if (star <= 6) {
            star = 4;
        }
        else if (star <= 9) {
            star = 5;
        }
        else {
            star = 5;
        }
        for (int i = 0; i < textureWeaponStar.Length; i++) {
            if (i < star) {
                textureWeaponStar[i].renderer.enabled = true;
            }
            else {
                textureWeaponStar[i].renderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// Adds "n:text" and a newline only for non-empty text, bumping the caller's counter so
    /// numbering continues across calls; starting from 0, calls with "A" then "B" give "1:A",
    /// "2:B".
    /// </summary>
    private void AddExtraSkill(ref int tempCount, string addedString) {
        if (!string.IsNullOrEmpty(addedString)) {
            tempCount++;
            textExtraSkill.Text += tempCount + ":";
            textExtraSkill.Text += addedString;
            textExtraSkill.Text += "\n";
        }
    }

    public void OnTap(int index) {
        SelectWeapon(list_AllWeapon[index]);
    }

    public void OnHold(int index) {
        Debug.Log("BanWeaponSystem hold:" + index);
    }

    public void BtnCat() {
        // Hides this panel and the detached scroll, then passes the selected weapon's template to
        // the lottery view; it relies on the selection made in Start.
        MySetActive(false);
        BanUIController.Instance.ComeLotteryView(selectedBanWeapon.banWeaponTemp);
    }

    public void BtnBack() {
        TrParent.gameObject.SetActive(true);
        // Destroy takes effect at frame end, so the texture cleanup below still runs; the shared
        // list is then emptied so later loads start a fresh record.
        Destroy(this.gameObject);

        if (BanResourceTexture.list.Count > 0) {
            foreach (Texture2D texture in BanResourceTexture.list) {
                Resources.UnloadAsset(texture);
            }
            BanResourceTexture.list.Clear();
        }
    }

    public void MySetActive(bool b) {
        // The scroll is not a child after Start, so it has to be toggled separately; OnEnable and
        // OnDestroy follow the same rule.
        gameObject.SetActive(b);
        banAllWeaponScroll.gameObject.SetActive(b);
    }

    private void OnEnable() {
        banAllWeaponScroll.gameObject.SetActive(true);
    }

    private void OnDestroy() {
        if (banAllWeaponScroll != null) {
            Destroy(banAllWeaponScroll.gameObject);
        }
    }
}
