/*
 * Builds the weapon evolution screen. BanWeaponTemp holds a player's saved weapon or material
 * record, and ToBanWeapon expands it with table data from BanDataManager into a BanWeapon for
 * display. StartWeapon rebuilds list_Weapon from BanUIController's record list, keeping only
 * entries with an evolution target, then rates each with GetWeaponInfo, sorts and indexes them.
 * SelectWeapon then fills the current-versus-target panels and the material slots. GetWeaponInfo
 * and SelectWeapon both refill the shared list_Material through GetUseableMaterial, so its
 * contents depend on which of them ran last. An evolve press sends a request online or runs
 * DoEvoluteIE locally, and b_InAnim blocks input while the animation plays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Light per-weapon record. The id, level and exp fields hold their values XORed with
/// PublicHolder's myintSecretor, and the initialisers XOR zero with that same value, so each
/// property reads 0 until it is set.
/// </summary>
[Serializable]
public class BanWeaponTemp
{
    public UInt64 instID;
    private int mID = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor;
    /// <summary>
    /// Kept unmasked and used only for non-material ids; material ids read and write their owner
    /// value through the Treasure store instead.
    /// </summary>
    private int mOwner;
    private int mCurLevel = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor;
    private int mCurExp = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor;

    /// <summary>
    /// Fills every field from a server weapon record. The id is assigned first because the owner
    /// setter checks IsMaterial(id) to choose where the value goes.
    /// </summary>
    public BanWeaponTemp(GameProto.PlayerWeaponData data)
    {
        id = (Int32)data.weaponId;
        curLevel = (Int32)data.weaponLv;
        curExp = (Int32)data.weaponExp;
        owner = (Int32)data.equipRole;
        instID = data.weaponInstId;
    }

    /// <summary>
    /// Only the id is set, so level and exp keep the masked zero from their initialisers and read
    /// 0.
    /// </summary>
    public BanWeaponTemp(int itemID, int itemCount)
    {
        id = itemID;
    }

    /// <summary>
    /// Item records carry only id and level, so exp reads 0, and a non-material owner reads
    /// mOwner's default 0.
    /// </summary>
    public BanWeaponTemp(GameProto.dtGameItemData data)
    {
        id = (int)data.itemId;
        curLevel = (int)data.itemLv;
    }

    /// <summary>
    /// Creates a fresh record with zero exp. The owner value 127 goes through the setter, so for a
    /// material id it resets the Treasure amount to "127" instead of setting mOwner.
    /// </summary>
    public BanWeaponTemp(int weaponID, int weaponLevel, UInt64 instID)
    {
        id = weaponID;
        curLevel = weaponLevel;
        curExp = 0;
        owner = 127;
        this.instID = instID;
    }

    /// <summary>
    /// Every read and write XORs with myintSecretor, so the backing field never holds the plain id.
    /// XOR applied twice with the same value restores the original, so setting 5 reads back 5.
    /// </summary>
    public int id
    {
        get
        {
            return mID ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
        set
        {
            mID = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
    }

    /// <summary>
    /// Masked the same way as id. ToBanWeapon also uses this value to pick the level-exp table row.
    /// </summary>
    public int curLevel
    {
        get
        {
            return mCurLevel ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
        set
        {
            mCurLevel = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
    }

    public int curExp
    {
        get
        {
            return mCurExp ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
        set
        {
            mCurExp = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
    }

    /// <summary>
    /// For a material id the value is read from and written to the Treasure store keyed by
    /// (TreasureName)id, with the setter passing it as a string to Reset. Other ids use mOwner.
    /// </summary>
    public int owner
    {
        get
        {
            if (BanTools.IsMaterial(id))
            {
                return PublicHolder.Instance.GlobalData.Treasure.TreasureAmount((TreasureName)id);
            }
            return mOwner;
        }
        set
        {
            if (BanTools.IsMaterial(id))
            {
                PublicHolder.Instance.GlobalData.Treasure.Reset((TreasureName)id, value.ToString());
            }
            else
            {
                mOwner = value;
            }
        }
    }

    /// <summary>
    /// Non-material ids use their item's PictrueID; materials fall back to the default weapon
    /// record's picture.
    /// </summary>
    public string weaponPictureID
    {
        get
        {
            if (!BanTools.IsMaterial(id))
            {
                MobileClient.Item item2 = BanDataManager.Instance.GetItem(id);
                return item2.PictrueID;
            }
            return PublicHolder.Instance.GlobalData.weaponTemp_Default.weaponPictureID;
        }
    }
    /// <summary>
    /// A material id gets a BanWeapon carrying only exp value, properties, picture, description and
    /// owner, with instance id 0. Other ids are filled from the weapon, item, level-exp and skill
    /// tables. A missing table row is logged and its fields are left unset, and the build still
    /// completes.
    /// </summary>
    public BanWeapon ToBanWeapon()
    {
        if (BanTools.IsMaterial(id))
        {
            MobileClient.StrengthenMaterial material = BanDataManager.Instance.GetMaterial(id);
            MobileClient.Item item = BanDataManager.Instance.GetItem(id);
            BanWeapon weapon5 = new BanWeapon();
            if (material != null)
            {
                weapon5.eatExp = (int)material.Exp;
                weapon5.SetProperty(material.Property);
            }
            else
            {
                PublicHolder.Instance.GlobalData.Logger(" material a material is null ", true);
            }
            if (item != null)
            {
                weapon5.weaponPictureID = item.PictrueID;
                weapon5.weaponInfo = item.Description;

            }
            else
            {
                PublicHolder.Instance.GlobalData.Logger(" material a item is null ", true);
            }
            weapon5.weaponID = id;
            weapon5.weaponInstID = 0;
            weapon5.owner = owner;
            weapon5.banWeaponTemp = this;
            return weapon5;
        }
        BanWeapon weapon = new BanWeapon();
        MobileClient.Weapon data = BanDataManager.Instance.GetWeapon(id);
        MobileClient.Item item2 = BanDataManager.Instance.GetItem(id);
        MobileClient.WeaponExp weaponExp = BanDataManager.Instance.GetWeaponExp(curLevel);
        // The skill is found through the weapon row's SkillID, so a missing weapon row also leaves
        // the skill null.
        MobileClient.Skill skill = data != null ? BanDataManager.Instance.GetSkill((int)data.SkillID) : null;
        if (data != null)
        {
            weapon.SetProperty(data.Property);
            weapon.star = data.Star;
            weapon.maxLevel = data.MaxLevel;
            weapon.targetWeaponID = (int)data.TargetWeaponID;
            weapon.weaponInfo = data.Description;

            weapon.materialID = (int)data.AdvancedUse_WeaponID;
            weapon.materialCount = data.AdvancedUse_WeaponCount;
            weapon.evolutionCoin = (int)data.AdvancedUse_renbi;
        }
        else
        {
            PublicHolder.Instance.GlobalData.Logger(" a weapon is null ", true);
        }
        if (item2 != null)
        {
            weapon.name = "" + item2.Name;
            weapon.weaponPictureID = item2.PictrueID;
            weapon.namePictureID = item2.NamePictrue;
        }
        else
        {
            PublicHolder.Instance.GlobalData.Logger(" a item is null ", true);
        }
        if (skill != null)
        {
            weapon.skillName = skill.SkillName;
            weapon.lastTime = skill.SkillTime;
            weapon.count = skill.Count;
            weapon.skillInfo = skill.Description;
            weapon.skillType = skill.Type;
            weapon.skillBaseEnergy = (int)skill.MinSkillUsed;
            weapon.countInfo = skill.CountDescription;
            weapon.SkillLevel = skill.SkillLevel;
            weapon.addSkill = skill.AddSkill;            
        }
        else
        {
            PublicHolder.Instance.GlobalData.Logger(" a skill is null ", true);
        }
        weapon.weaponID = id;
        weapon.weaponInstID = instID;
        weapon.curLevel = curLevel;
        // Score bonus and crit rate come from tables keyed by level and star, so star must already
        // be copied from the weapon row above.
        weapon.scoreAdd = BanDataManager.Instance.GetScoreAdd(weapon.curLevel, weapon.star);
        weapon.critOdds = BanDataManager.Instance.GetCritRate(weapon.curLevel, weapon.star);
        weapon.curExp = curExp;
        if (weaponExp != null && data != null)
        {
            // Total exp value is the cumulative exp for the level, plus the weapon's initial exp,
            // plus current exp. For example, ExpSUM 300, InitialExp 50 and curExp 20 give 370.
            weapon.eatExp = (int)(((uint)weaponExp.ExpSUM + data.InitialExp)) + weapon.curExp;
            weapon.upgradeExp = (int)weaponExp.Exp;
        }
        else
        {
            if (weaponExp == null)
                PublicHolder.Instance.GlobalData.Logger(" a weapon exp is null ", true);
            if (data == null)
                PublicHolder.Instance.GlobalData.Logger(" a weapon is null ", true);
        }
        weapon.owner = owner;
        // Link back to the source record; DoEvoluteIE edits it and GetSelectedWeapon matches on
        // it.
        weapon.banWeaponTemp = this;
        return weapon;
    }
}
/// <summary>
/// Singleton screen component; Awake sets Instance, which the scroll list and callers use to reach
/// it.
/// </summary>
public class BanWeaponEvolute : MonoBehaviour
{
    public BanResourceTexture textureWeaponName;
    public BanResourceTexture textureWeaponNameTo;
    public CCNumericSprite numberCurLevel;
    public CCNumericSprite numberCurLevelTo;
    public CCNumericSprite numberMaxLevel;
    public CCNumericSprite numberMaxLevelTo;
    public SpriteText textLastTime;
    public SpriteText textLastTimeTo;
    public SpriteText textCount;
    public SpriteText textCountTo;
    public SpriteText textCountInfo;
    public SpriteText textCountToInfo;
    public SpriteText textExtraSkill;
    public SpriteText textExtraSkillTo;
    public SpriteText textScoreAdd;
    public SpriteText textScoreAddTo;
    public SpriteText textCritOdds;
    public SpriteText textCritOddsTo;
    public CCTipsHint STWeaponFreeLottery;
    /// <summary>
    /// Local position under the main camera, applied in Start.
    /// </summary>
    public Vector3 localOffset = new Vector3(0, 0, 220);

    public static BanWeaponEvolute Instance;
    /// <summary>
    /// Weapons that have an evolution target, in sorted display order. After LaterStartWeapon, each
    /// entry's index field equals its position in the list.
    /// </summary>
    public List<BanWeapon> list_Weapon = new List<BanWeapon>();
    private BanWeapon selectedBanWeapon;
    /// <summary>
    /// Number of material slot icons built in Init, so go_BtnMaterials needs at least this many
    /// entries. DoEvoluteIE also addresses slot 2 directly.
    /// </summary>
    public int materialMaxCount = 5;
    public GameObject prefab_BigIcon;
    [HideInInspector]
    public float f_LastAnimTime = float.MinValue;
    public float f_FlyTime = 0.5f;
    public float f_ScaleTime = 0.3f;
    public float bigIconScale = 1.2f;
    public GameObject[] go_BtnMaterials;
    public GameObject go_fromWeapon;
    public GameObject go_ToWeapon;
    public List<BanWeaponIcon> list_WeaponIcon = new List<BanWeaponIcon>();
    public BanWeaponIcon fromWeaponIcon;
    public BanWeaponIcon toWeaponIcon;
    public CCNumericSprite number_NeedCoin;
    /// <summary>
    /// Record to reselect when the list is rebuilt; GetSelectedWeapon matches it by reference.
    /// </summary>
    public BanWeaponTemp selectedWeaponTemp;
    public GameObject go_BtnEvolute;
    public GameObject go_BtnDiable;
    public SpriteText text_DisableReason;
    private bool b_Inited;
    /// <summary>
    /// Set after a local evolve to whether the new weapon has another target. ConfirmOK leaves the
    /// screen when it is false.
    /// </summary>
    private bool isCanEvolute;

    /// <summary>
    /// Materials picked for the selected weapon. This shared scratch list is refilled by
    /// GetWeaponInfo and SelectWeapon, and GetUseableMaterial reads it so no weapon is picked
    /// twice.
    /// </summary>
    public List<BanWeapon> list_Material = new List<BanWeapon>();
    /// <summary>
    /// Returns 2 below max level, 0 when enough free materials exist, and 3 otherwise, clearing and
    /// refilling list_Material on the way. At max level with materialCount 3 but only two free
    /// matches, it picks 2 and returns 3. With materialCount 0 at max level, it returns 0 at once.
    /// </summary>
    public int GetWeaponInfo(BanWeapon banWeapon)
    {
        if (banWeapon.curLevel < banWeapon.maxLevel)
        {
            return 2;
        }

        list_Material.Clear();
        for (int i = 0; i < banWeapon.materialCount; i++)
        {
            BanWeapon banWeaponMaterial = GetUseableMaterial(banWeapon.materialID, banWeapon);
            if (banWeaponMaterial != null)
            {
                list_Material.Add(banWeaponMaterial);
            }
            else
            {
                // Once one pass finds no free match, later passes would find none either, so the
                // loop stops.
                break;
            }
        }

        if (list_Material.Count >= banWeapon.materialCount)
        {
            return 0;
        }
        return 3;
    }

    /// <summary>
    /// Walks list_Weapon from the end and returns the first entry with the given weaponID that is
    /// not the weapon being evolved, is not already in list_Material, and has no owner per
    /// BanTools.HasOwner. Returns null if there is none.
    /// </summary>
    public BanWeapon GetUseableMaterial(int weaponID, BanWeapon curBanWeapon)
    {
        for (int i = (list_Weapon.Count - 1); i >= 0; i--)
        {
            BanWeapon temp = list_Weapon[i];
            // Each break only leaves this do/while(false), so it acts as a skip to the next list
            // entry.
            do
            {
                if (temp == curBanWeapon)
                {
                    break;
                }
                if(list_Material.Contains(temp))
                {
                    break;
                }
                if (BanTools.HasOwner(temp.owner))
                {
                    break;
                }
                else
                {
                    if (temp.weaponID == weaponID)
                    {
                        return temp;
                    }
                }
            } while (false);
        }
        return null;
    }

    /// <summary>
    /// Returns the entry built from selectedWeaponTemp, otherwise the first list entry; with an
    /// empty list the index access throws.
    /// </summary>
    public BanWeapon GetSelectedWeapon()
    {
        if (selectedWeaponTemp != null)
        {
            foreach (BanWeapon banWeapon in list_Weapon)
            {
                if (banWeapon.banWeaponTemp == selectedWeaponTemp)
                {
                    return banWeapon;
                }
            }
        }
        return list_Weapon[0];
    }
    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // Parents the screen to the main camera so localOffset places it in front of the view.
        transform.parent = Camera.main.transform;
        transform.localPosition = localOffset;
    }

    /// <summary>
    /// Runs only once. Builds materialMaxCount hidden slot icons, each one unit toward the camera
    /// from its button and parented beside it, plus enlarged from and to icons set five units
    /// forward.
    /// </summary>
    void Init()
    {
        if (b_Inited)
        {
            return;
        }


        b_Inited = true;
        list_WeaponIcon = new List<BanWeaponIcon>();
        for (int i = 0; i < materialMaxCount; i++)
        {
            GameObject temp = BanTools.CreateObject(prefab_BigIcon, go_BtnMaterials[i].transform.position + Vector3.back);
            temp.transform.parent = go_BtnMaterials[i].transform.parent;
            BanWeaponIcon banWeaponIcon = temp.GetComponent<BanWeaponIcon>();
            list_WeaponIcon.Add(banWeaponIcon);
            banWeaponIcon.gameObject.SetActive(false);
        }

        GameObject tempBig = BanTools.CreateObject(prefab_BigIcon, go_fromWeapon.transform.position + Vector3.back * 5);
        tempBig.transform.parent = go_fromWeapon.transform;
        tempBig.transform.localScale *= bigIconScale;
        fromWeaponIcon = tempBig.GetComponent<BanWeaponIcon>();

        tempBig = BanTools.CreateObject(prefab_BigIcon, go_ToWeapon.transform.position + Vector3.back * 5);
        tempBig.transform.parent = go_ToWeapon.transform;
        tempBig.transform.localScale *= bigIconScale;
        toWeaponIcon = tempBig.GetComponent<BanWeaponIcon>();
    }

    public void StartWeapon()
    {
        // Runs the rebuild through Unity's Invoke 0.01 s later, not within this call.
        Invoke("LaterStartWeapon",0.01f);
    }

    /// <summary>
    /// Old list icons are destroyed before the list is cleared. Entries with targetWeaponID 0 are
    /// skipped, so weapons with no evolution target never appear.
    /// </summary>
    void LaterStartWeapon()
    {
        Init();
        for (int i = 0; i < list_Weapon.Count; i++)
        {
            if (list_Weapon[i].banWeaponIcon != null)
            {
                Destroy(list_Weapon[i].banWeaponIcon.gameObject); 
            }
        }

        list_Weapon.Clear();
        foreach (BanWeaponTemp item in BanUIController.Instance.list_BanWeaponTemp)
        {
            BanWeapon banWeapon = item.ToBanWeapon();
            if (banWeapon.targetWeaponID == 0)
            {
                continue;
            }
            list_Weapon.Add(banWeapon);
        }
        // Clearing the selection makes SelectWeapon below run fully instead of returning early on
        // an unchanged object.
        selectedBanWeapon = null;
        for (int i = 0; i < list_Weapon.Count; i++)
        {
            BanWeapon temp = list_Weapon[i];
            // Ready weapons (0) are stored as 5 for sorting and display, while 2 and 3 stay as
            // returned. Each call refills list_Material, so no result carries over between
            // weapons.
            temp.evoluteInfo = GetWeaponInfo(temp);
            if (temp.evoluteInfo == 0)
            {
                temp.evoluteInfo = 5;
            }
        }

        SortWeapon();

        // Indexes follow the sorted order, so scroll taps map back to the right weapon through
        // GetWeaponUseIndex.
        for (int i = 0; i < list_Weapon.Count; i++)
        {
            BanWeapon temp = list_Weapon[i];
            temp.index = i;
        }
        SelectWeapon(GetSelectedWeapon());
    }

    /// <summary>
    /// Exchange sort over every pair i&lt;j that swaps in place and puts evoluteInfo 5 first.
    /// Within equal readiness, owned weapons come before unowned; owned ones sort by level
    /// descending, unowned by star then level descending. With A (info 2) at 0 and B (info 5) at 1,
    /// ret is -1 and they swap, so B leads.
    /// </summary>
    void SortWeapon()
    {
        for (int index1 = 0; index1 < list_Weapon.Count; index1++)
        {
            for (int index2 = index1 + 1; index2 < list_Weapon.Count; index2++)
            {
                // Reread on each inner step because an earlier swap in this loop may have replaced
                // the entry at index1.
                BanWeapon temp2 = list_Weapon[index1];
                BanWeapon temp3 = list_Weapon[index2];

                int ret = 0;
                if (temp2.evoluteInfo == 5)
                {
                    if (temp3.evoluteInfo == 5)
                        ret = 0;
                    else
                        ret = 1;
                }
                else
                if (temp3.evoluteInfo == 5)
                {
                    ret = -1;
                }
                else
                    ret = 0;

                // Both or neither ready, so ownership, star and level decide the order.
                if (ret == 0)
                {
                    if (!BanTools.HasOwner(temp2.owner))
                    {
                        if (!BanTools.HasOwner(temp3.owner))
                        {
                            if (temp3.star > temp2.star)
                            {
                                SwapWeapon(index1, index2);
                            }
                            else if (temp3.star == temp2.star && temp3.curLevel > temp2.curLevel)
                            {
                                SwapWeapon(index1, index2);
                            }
                        }
                        else
                        {
                            // temp2 is free but temp3 has an owner, so the owned weapon moves
                            // forward.
                            SwapWeapon(index1, index2);
                        }
                    }
                    else
                    {
                        if (BanTools.HasOwner(temp3.owner))
                        {
                            if (temp3.curLevel > temp2.curLevel)
                            {
                                SwapWeapon(index1, index2);
                            }
                        }
                    }
                }
                else
                    if (ret == 1)
                    {
                        continue;
                    }
                    else if (ret == -1)
                    {
                        SwapWeapon(index1, index2);
                    }
            }
        }
    }

    void SwapWeapon(int index1, int index2)
    {
        var temp = list_Weapon[index1];
        list_Weapon[index1] = list_Weapon[index2];
        list_Weapon[index2] = temp;
    }

    /// <summary>
    /// Picking the already selected weapon does nothing; otherwise the old highlight is cleared
    /// first. The left panel is filled from the weapon, the right from its target's table row, and
    /// both use the current level.
    /// </summary>
    public void SelectWeapon(BanWeapon banWeapon)
    {
        if (selectedBanWeapon != null)
        {
            if (banWeapon == selectedBanWeapon)
            {
                return;
            }
            selectedBanWeapon.SelectWeapon(false, selectedBanWeapon.star);
        }
        selectedBanWeapon = banWeapon;
        banWeapon.SelectWeapon(true, banWeapon.star);

        textureWeaponName.Load(banWeapon.namePictureID);
        textureWeaponNameTo.Load(BanDataManager.Instance.GetItem(banWeapon.targetWeaponID).NamePictrue);
        numberCurLevel.Text = "" + banWeapon.curLevel;
        numberMaxLevel.Text = "" + banWeapon.maxLevel;

        textLastTime.Text = "" + banWeapon.lastTime;
        if (banWeapon.count <= 0)
        {
            textCount.gameObject.SetActive(false);
            textCountInfo.gameObject.SetActive(false);
        }
        else
        {
            textCount.gameObject.SetActive(true);
            textCountInfo.gameObject.SetActive(true);
            // Counts between 0 and 1 show two decimals and a seconds suffix, so 0.5 shows "0.50s";
            // larger counts print as they are.
            if (banWeapon.count < 1)
            {
                textCount.Text = "" + banWeapon.count.ToString("n2") + "s";
            }
            else
            {
                textCount.Text = "" + banWeapon.count;
            }
            textCountInfo.Text = banWeapon.countInfo + ":";
        }
        MobileClient.Weapon targetWeaponData = BanDataManager.Instance.GetWeapon(banWeapon.targetWeaponID);
        // Target rows are used directly, so the target id must exist in both the weapon and skill
        // tables.
        MobileClient.Skill targetSkillData = BanDataManager.Instance.GetSkill((int)targetWeaponData.SkillID);
        textLastTimeTo.Text = targetSkillData.SkillTime.ToString();
        if (targetSkillData.Count <= 0)
        {
            textCountTo.gameObject.SetActive(false);
            textCountToInfo.gameObject.SetActive(false);
        }
        else
        {
            textCountTo.gameObject.SetActive(true);
            textCountToInfo.gameObject.SetActive(true);
            textCountTo.Text = targetSkillData.Count.ToString();
            textCountToInfo.Text = targetSkillData.CountDescription + ":";
        }
        numberCurLevelTo.Text = "" + banWeapon.curLevel;
        numberMaxLevelTo.Text = "" + targetWeaponData.MaxLevel;

        // Both lines use the same level with different stars, showing the bonus change from
        // evolving.
        textScoreAdd.Text = BanDataManager.Instance.GetScoreAdd(banWeapon.curLevel, banWeapon.star) + "%";
        textScoreAddTo.Text = BanDataManager.Instance.GetScoreAdd(banWeapon.curLevel, targetWeaponData.Star) + "%";
        textCritOdds.Text = BanDataManager.Instance.GetCritRate(banWeapon.curLevel, banWeapon.star) + "%";
        textCritOddsTo.Text = BanDataManager.Instance.GetCritRate(banWeapon.curLevel, targetWeaponData.Star) + "%";

        list_Material.Clear();
        // Calls GetUseableMaterial once per entry of list_BanWeaponWithoutMaterial. Because picks
        // already in list_Material are skipped, each call adds a different match until none
        // remain.
        for (int i = 0; i < PublicHolder.Instance.GlobalData.list_BanWeaponWithoutMaterial.Count; i++)
        {
            BanWeapon banWeaponMaterial = GetUseableMaterial(banWeapon.materialID, selectedBanWeapon);
            if (banWeaponMaterial != null)
            {
                list_Material.Add(banWeaponMaterial);
            }
        }
        // Lowest level first, then lowest exp, so those weapons fill the slots.
        list_Material.Sort(new BanWeaponSortByLevel());
        
        // Slots below materialCount are shown, holding a gathered weapon when one exists or else a
        // placeholder icon for materialID. The remaining slots are hidden.
        for (int i = 0; i < materialMaxCount; i++)
        {
            if (i < banWeapon.materialCount)
            {
                list_WeaponIcon[i].gameObject.SetActive(true);
                if (i < list_Material.Count)
                {
                    list_WeaponIcon[i].Read(list_Material[i],false,true,0,false,0,false,false);
                }
                else
                {
                    list_WeaponIcon[i].Read(banWeapon.materialID, 1);
                }
            }
            else
            {
                list_WeaponIcon[i].gameObject.SetActive(false);
            }
        }
        fromWeaponIcon.Read(banWeapon.weaponID, 0);
        fromWeaponIcon.go_CurSelect.SetActive(true);
        fromWeaponIcon.showWeapon10Active(banWeapon.star,true);
        toWeaponIcon.Read(banWeapon.targetWeaponID, 0);
        number_NeedCoin.Text = "" + banWeapon.evolutionCoin;

        // This call replaces list_Material with GetWeaponInfo's own picks before the buttons are
        // set from its result.
        int info = GetWeaponInfo(selectedBanWeapon);
        if (info == 0)
        {
            go_BtnEvolute.SetActive(true);
            go_BtnDiable.SetActive(false);
        }
        else
        {
            if (info == 2)
            {
                go_BtnEvolute.SetActive(false);
                go_BtnDiable.SetActive(true);
                // String 14 covers being below max level; string 15 covers missing materials.
                text_DisableReason.Text = BanStringController.Instance.GetString(14);
            }
            else
            {
                if (info == 3)
                {
                    go_BtnEvolute.SetActive(false);
                    go_BtnDiable.SetActive(true);
                    text_DisableReason.Text = BanStringController.Instance.GetString(15);
                }
                else
                {
                    Debug.LogWarning("can not handle this info:" + info);
                }
            }
        }
    }

    /// <summary>
    /// Linear search on the index field; returns null when no entry carries that index.
    /// </summary>
    BanWeapon GetWeaponUseIndex(int index)
    {
        foreach (BanWeapon banWeapon in list_Weapon)
        {
            if (banWeapon.index == index)
            {
                return banWeapon;
            }
        }
        return null;
    }

    public void OnTap(int index)
    {
        // Taps are ignored while the evolve animation runs.
        if (b_InAnim)
        {
            return;
        }

        BanWeapon banWeapon = GetWeaponUseIndex(index);
        SelectWeapon(banWeapon);
    }
    public void OnHold(int index)
    {
        Debug.Log("BanWeaponEvolute hold:" + index);
    }
    public void BtnEvolute()
    {
        // The cached coin total is refreshed from the bank before each check.
        BanUIController.Instance.i_Coin = PublicHolder.Instance.GlobalData.Bank.Coins;
        if (b_InAnim)
        {
            return;
        }
        int info = GetWeaponInfo(selectedBanWeapon);
        if (info == 0)
        {
            // Only a ready weapon with coins at least equal to its evolutionCoin proceeds. Online
            // play asks BanUIController to send the request; offline runs the evolve locally.
            if (BanUIController.Instance.i_Coin >= (ulong)selectedBanWeapon.evolutionCoin)
            {
                if (BanUIController.Instance.b_UseInternet)
                {
                    RequestEvolute();
                }
                else
                {
                    DoEvolute();
                }
            }
            else
            {
                // Too few coins offers a coin purchase; the other info codes show their own
                // dialogs with strings 9 and 10.
                BanUIController.Instance.ComeDialogView(BanStringController.Instance.GetString(8), new BanDialogView.YesDelegate(DialogBuyCoin),new BanDialogView.NoDelegate(DialogOK));
            }
        }
        else
        {
            if (info == 2)
            {
                BanUIController.Instance.ComeDialogView(BanStringController.Instance.GetString(9), new BanDialogView.YesDelegate(DialogOK));
            }
            else
            {
                if (info == 3)
                {
                    BanUIController.Instance.
                        ComeDialogView(BanStringController.Instance.GetString(10), 
                        new BanDialogView.YesDelegate(DialogBtnCat),
                        new BanDialogView.NoDelegate(DialogOK));
                }
                else
                {
                    Debug.LogWarning("can not handle this info:" + info);
                }
            }
        }
    }

    void RequestEvolute()
    {
        BanUIController.Instance.WeaponEvoluteRequest();
    }

    public void DoEvolute() 
    {
        StartCoroutine(DoEvoluteIE());
    }

    /// <summary>
    /// For a star 9 weapon, slot 2 is hidden before the animation. Waiting the full FX time plus
    /// 0.3 s means DoAnimIE has already opened the FX view before coins are taken.
    /// </summary>
    IEnumerator DoEvoluteIE()
    {
        if (selectedBanWeapon.star == 9)
        {
            list_WeaponIcon[2].gameObject.SetActive(false);
        }
        DoAnim();
        yield return new WaitForSeconds(f_TotalFXTime + 0.3f);
        BanUIController.Instance.i_Coin -= (ulong)selectedBanWeapon.evolutionCoin;
        BanUIController.Instance.UpdateCoin();
        list_Material.Clear();
        // Writing the target id into the shared record changes the entry in BanUIController's
        // list, so StartWeapon below rebuilds it as the evolved weapon.
        selectedBanWeapon.banWeaponTemp.id = selectedBanWeapon.targetWeaponID;
        // Builds the evolved weapon once only to check whether it has another target.
        if (selectedBanWeapon.banWeaponTemp.ToBanWeapon().targetWeaponID == 0)
        {
            isCanEvolute = false;
        }
        else
        {
            isCanEvolute = true;
        }
        StartWeapon();
        CSAudioControl.singleAudio.PlayGiftEpic();
    }
    public void BtnCat()
    {
        if (b_InAnim)
        {
            return;
        }
        // Hides this screen and opens the lottery view for the selected record.
        MySetActive(false);
        BanUIController.Instance.ComeLotteryView(selectedBanWeapon.banWeaponTemp);
    }
    public void BtnBack()
    {
        if (b_InAnim)
        {
            return;
        }
        // Hides this screen and returns to the weapon system with the selected record.
        MySetActive(false);
        BanUIController.Instance.ComeWeaponSystem(selectedBanWeapon.banWeaponTemp);
        
    }
    /// <summary>
    /// For weapons of star 9 or more, this dialog also leaves the screen; the dialog is destroyed
    /// either way.
    /// </summary>
    void DialogOK()
    {
        int withStar = BanDataManager.Instance.GetWeapon(selectedBanWeapon.weaponID).Star;
        if (withStar >= 9)
        {
            BtnBack();
        }
        PublicHolder.Instance.GlobalData.Logger(" click dialog ok weapon id is " + selectedBanWeapon.weaponID + " star is " + withStar,false);
        BanUIController.Instance.DestroyDialogView();
    }
    /// <summary>
    /// Online opens the purchase view; offline adds 1000 to the cached coin count.
    /// </summary>
    void DialogBuyCoin()
    {
        if (BanUIController.Instance.b_UseInternet)
        {
            CSBtnManager.singleBtnManager.ShowPurchaseView(1);
        }
        else
        {
            BanUIController.Instance.i_Coin += 1000;
        }

        BanUIController.Instance.DestroyDialogView();
    }

    /// <summary>
    /// Closes the dialog before switching views.
    /// </summary>
    void DialogBtnCat()
    {
        BanUIController.Instance.DestroyDialogView();
        BtnCat();
    }


    /// <summary>
    /// The five slot buttons map to zero-based slot indexes 0 to 4.
    /// </summary>
    public void BtnMaterial1()
    {
        BtnFunc(0);
    }
    public void BtnMaterial2()
    {
        BtnFunc(1);
    }
    public void BtnMaterial3()
    {
        BtnFunc(2);
    }
    public void BtnMaterial4()
    {
        BtnFunc(3);
    }
    public void BtnMaterial5()
    {
        BtnFunc(4);
    }
    /// <summary>
    /// Inactive slots do nothing. A filled slot shows its weapon's info, a placeholder slot shows
    /// info for its stored id, and tempWeaponID -1 shows nothing.
    /// </summary>
    void BtnFunc(int index)
    {
        if (list_WeaponIcon[index].gameObject.activeSelf)
        {
            if (list_WeaponIcon[index].referWeapon != null)
            {
                BanUIController.Instance.ComeWeaponInfoView(list_WeaponIcon[index].referWeapon);
            }
            else if (list_WeaponIcon[index].tempWeaponID != -1)
            {
                BanUIController.Instance.ComeWeaponInfoView(list_WeaponIcon[index].tempWeaponID);
            }
        }
    }
    /// <summary>
    /// Callback from the FX view; leaves this screen when the evolved weapon has no further target.
    /// </summary>
    void ConfirmOK()
    {
        if (!isCanEvolute)
        {
            BtnBack();
        }
        BanUIController.Instance.DestroyEvoluteFXView();
    }

    /// <summary>
    /// True for f_TotalFXTime seconds after DoAnim. For example, delay 0, fly 0.5 and scale 0.3
    /// block input for 0.8 s.
    /// </summary>
    public bool b_InAnim
    {
        get { return Time.time < f_LastAnimTime + f_TotalFXTime; }
    }


    public float f_TotalFXTime
    {
        get { return f_MainDelayTime + f_FlyTime + f_ScaleTime; }
    }

    public float f_MainDelayTime = 0;
    /// <summary>
    /// Stamps the start time first, so b_InAnim is already true when the coroutine starts.
    /// </summary>
    public void DoAnim()
    {
        f_LastAnimTime = Time.time;
        StartCoroutine(DoAnimIE());
    }
    /// <summary>
    /// Each visible material slot spawns a copy that flies to the from-weapon slot, then shrinks to
    /// zero. The copy is destroyed after fly plus scale time, and the slot itself is hidden. After
    /// the same wait, the FX view opens with ConfirmOK as its callback.
    /// </summary>
    IEnumerator DoAnimIE()
    {
        yield return new WaitForSeconds(f_MainDelayTime);

        foreach (BanWeaponIcon icon in list_WeaponIcon)
        {
            if (icon.gameObject.activeSelf)
            {
                GameObject temp = BanTools.CreateObject(prefab_BigIcon, icon.transform.position);
                BanWeaponIcon aBanWeaponIcon = temp.GetComponent<BanWeaponIcon>();
                aBanWeaponIcon.Read(icon.referWeapon,false,true,0,false, 0,false,false);
                temp.transform.parent = Camera.main.transform;
                // The copy is a child of the camera, so its target is given in camera-local space.
                // It combines go_fromWeapon's local position with this view's own offset, pulled
                // 10 units toward the camera.
                MiniItween.MoveTo(temp, go_fromWeapon.transform.localPosition + transform.localPosition + Vector3.back * 10, f_FlyTime, MiniItween.EasingType.EaseInOutQuint, false);
                MiniItween.ScaleTo(temp, Vector3.zero, f_ScaleTime).f_DelayTime = f_FlyTime;
                Destroy(temp, f_FlyTime + f_ScaleTime);
                icon.gameObject.SetActive(false);
            }
        }
        yield return new WaitForSeconds(f_ScaleTime + f_FlyTime);
        BanUIController.Instance.ComeEvoluteFXView(selectedBanWeapon, new BanEvoluteFXView.YesDelegate(ConfirmOK));
    }
    public void MySetActive(bool b)
    {
        gameObject.SetActive(b);
    }
    void OnEnable()
    {
        // Refreshes the lottery badge count each time the screen is shown.
        STWeaponFreeLottery.HintBadgeNum = PublicHolder.Instance.GlobalData.GetTotalKeyNum();
    }
    void OnDestroy()
    {
    }
    /// <summary>
    /// Orders ascending by level, then by exp.
    /// </summary>
    public class BanWeaponSortByLevel : IComparer<BanWeapon>
    {
        public int Compare(BanWeapon _left, BanWeapon _right)
        {
            if (_left.curLevel != _right.curLevel)
                return _left.curLevel.CompareTo(_right.curLevel);
            return _left.curExp.CompareTo(_right.curExp);
        }
    }
}
/// <summary>
/// Scroll list adapter for list_Weapon; it forwards taps and holds by index to
/// BanWeaponEvolute.Instance.
/// </summary>
public class BanWeaponEvoluteScroll : ScrollSystem
{
    public override void OnTap(int index)
    {
        BanWeaponEvolute.Instance.OnTap(index);
    }
    public override void OnHold(int index)
    {
        BanWeaponEvolute.Instance.OnHold(index);
    }

    public override void OnReadIcon(BanWeaponIcon icon, BanWeapon weapon)
    {
        // Passes the weapon's evoluteInfo and owner to the icon and matches the prefab's scale.
        icon.Read(weapon, false, false, weapon.evoluteInfo, true, weapon.owner, false, false);
        icon.transform.localScale = prefab_Cube.transform.localScale;
    }

    /// <summary>
    /// Resets the list, and fills it only when BanUIController's b_ReuseCell is set. The list then
    /// takes the whole data set, but icons are made or reused only for the first i_MaxCount
    /// weapons, after which the scroll limit is recalculated.
    /// </summary>
    public void Read()
    {
        scrollList.OnInit();
        scrollList.AllReset();
        List<BanWeapon> banWeapons = BanWeaponEvolute.Instance.list_Weapon;
        if (BanUIController.Instance.b_ReuseCell)
        {
            scrollList.SetData(banWeapons);
            for (int i = 0; (i < scrollList.i_MaxCount) && (i < banWeapons.Count); i++)
            {
                BanWeaponIcon icon = scrollList.GetWeaponIcon(i);
                if (icon == null)
                {
                    GameObject temp = Instantiate(prefab_Cube) as GameObject;
                    temp.transform.position = scrollList.GetPos(i);
                    icon = temp.GetComponent<BanWeaponIcon>();
                    scrollList.AddScrollItem(icon);
                }
                BanWeapon banWeapon = banWeapons[i];
                OnReadIcon(icon, banWeapon);
            }
            scrollList.CalculateMaxOffset2();
        }
    }
}
