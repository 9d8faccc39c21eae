/*
 * Lazily created singleton over the game's data tables. The private constructor pulls each table
 * once from the TableManager held by SystemEnv, logs any table that is missing, and precomputes a
 * star-keyed dictionary of score and crit growth. Lookup methods cast int IDs to each table's key
 * type. GetWeapon, GetWeaponExp, GetItem and GetSkill catch lookup exceptions and log them, while
 * GetMaterial and GetString have no catch. GetScoreAdd and GetCritRate turn a level and a star
 * into a linear bonus taken from the dictionary.
 */
using MobileClient;
using System;
using UnityEngine;
using System.Collections.Generic;

public class BanDataManager {
    public static BanDataManager _Instance;

    private WeaponExpTable weaponExpTable;
    private WeaponTable weaponTable;
    private ItemTable itemTable;
    private SkillTable skillTable;
    private StrengthenMaterialTable materialTable;
    private WeaponPropertyAdditionTable weaponPropertyAdditionTable;//weapon property
    /// <summary>
    /// Keys 1 to 10 are star values; each entry holds the base and per-level step for score and
    /// crit.
    /// </summary>
    private Dictionary<int, BanWeaponPropertyAddition> dic_WeaponPropertyAddition;
    private FiveStarWeaponAbilityTable fiveStarWeaponAbilityTable;
    private BanStringTable banStringTable;

    #region MY
    private BanDataManager() {
        // Missing tables are only logged; construction carries on to the next table.
        bool bmg = SystemEnv.GetInstance().Init();
        TableManager tableMgr = SystemEnv.GetInstance().GetManager<TableManager>();
        if (tableMgr == null) {
            PublicHolder.Instance.GlobalData.Logger("tableMgr == null", true);
        }
        weaponTable = tableMgr.GetTable<WeaponTable>();
        if (weaponTable == null) {
            PublicHolder.Instance.GlobalData.Logger("weaponTable == null", true);
        }
        weaponExpTable = tableMgr.GetTable<WeaponExpTable>();
        if (weaponExpTable == null) {
            PublicHolder.Instance.GlobalData.Logger("weaponTable == null", true);
        }
        itemTable = tableMgr.GetTable<ItemTable>();
        if (itemTable == null) {
            PublicHolder.Instance.GlobalData.Logger("itemTable == null", true);
        }
        skillTable = tableMgr.GetTable<SkillTable>();
        if (skillTable == null) {
            PublicHolder.Instance.GlobalData.Logger("skillTable == null", true);
        }
        materialTable = tableMgr.GetTable<StrengthenMaterialTable>();
        if (materialTable == null) {
            PublicHolder.Instance.GlobalData.Logger("materialTable == null", true);
        }
        weaponPropertyAdditionTable = tableMgr.GetTable<WeaponPropertyAdditionTable>();
        if (weaponPropertyAdditionTable == null) {
            PublicHolder.Instance.GlobalData.Logger("weaponPropertyAdditionTable == null", true);
        }
        else {
            // Record 1 supplies the base and record 2 the per-level step for each star column;
            // e.g. entry 3 takes ScoreBonus_3 of record 1 as scoreBase and ScoreBonus_3 of record
            // 2 as scoreAdd.
            dic_WeaponPropertyAddition = new Dictionary<int, BanWeaponPropertyAddition>();
            WeaponPropertyAddition weaponPropertyAddition_1 = weaponPropertyAdditionTable.GetRecordByKey(1);
            WeaponPropertyAddition weaponPropertyAddition_2 = weaponPropertyAdditionTable.GetRecordByKey(2);
            dic_WeaponPropertyAddition.Add(1, new BanWeaponPropertyAddition(1, weaponPropertyAddition_1.ScoreBonus_1, weaponPropertyAddition_2.ScoreBonus_1, weaponPropertyAddition_1.CritRate_1, weaponPropertyAddition_2.CritRate_1));
            dic_WeaponPropertyAddition.Add(2, new BanWeaponPropertyAddition(2, weaponPropertyAddition_1.ScoreBonus_2, weaponPropertyAddition_2.ScoreBonus_2, weaponPropertyAddition_1.CritRate_2, weaponPropertyAddition_2.CritRate_2));
            dic_WeaponPropertyAddition.Add(3, new BanWeaponPropertyAddition(3, weaponPropertyAddition_1.ScoreBonus_3, weaponPropertyAddition_2.ScoreBonus_3, weaponPropertyAddition_1.CritRate_3, weaponPropertyAddition_2.CritRate_3));
            dic_WeaponPropertyAddition.Add(4, new BanWeaponPropertyAddition(4, weaponPropertyAddition_1.ScoreBonus_4, weaponPropertyAddition_2.ScoreBonus_4, weaponPropertyAddition_1.CritRate_4, weaponPropertyAddition_2.CritRate_4));
            dic_WeaponPropertyAddition.Add(5, new BanWeaponPropertyAddition(5, weaponPropertyAddition_1.ScoreBonus_5, weaponPropertyAddition_2.ScoreBonus_5, weaponPropertyAddition_1.CritRate_5, weaponPropertyAddition_2.CritRate_5));
            dic_WeaponPropertyAddition.Add(6, new BanWeaponPropertyAddition(6, weaponPropertyAddition_1.ScoreBonus_6, weaponPropertyAddition_2.ScoreBonus_6, weaponPropertyAddition_1.CritRate_6, weaponPropertyAddition_2.CritRate_6));
            dic_WeaponPropertyAddition.Add(7, new BanWeaponPropertyAddition(7, weaponPropertyAddition_1.ScoreBonus_7, weaponPropertyAddition_2.ScoreBonus_7, weaponPropertyAddition_1.CritRate_7, weaponPropertyAddition_2.CritRate_7));
            dic_WeaponPropertyAddition.Add(8, new BanWeaponPropertyAddition(8, weaponPropertyAddition_1.ScoreBonus_8, weaponPropertyAddition_2.ScoreBonus_8, weaponPropertyAddition_1.CritRate_8, weaponPropertyAddition_2.CritRate_8));
            dic_WeaponPropertyAddition.Add(9, new BanWeaponPropertyAddition(9, weaponPropertyAddition_1.ScoreBonus_9, weaponPropertyAddition_2.ScoreBonus_9, weaponPropertyAddition_1.CritRate_9, weaponPropertyAddition_2.CritRate_9));
            dic_WeaponPropertyAddition.Add(10, new BanWeaponPropertyAddition(10, weaponPropertyAddition_1.ScoreBonus_10, weaponPropertyAddition_2.ScoreBonus_10, weaponPropertyAddition_1.CritRate_10, weaponPropertyAddition_2.CritRate_10));

        }
        fiveStarWeaponAbilityTable = tableMgr.GetTable<FiveStarWeaponAbilityTable>();
        if (fiveStarWeaponAbilityTable == null) {
            PublicHolder.Instance.GlobalData.Logger("fiveStarWeaponAbilityTable == null", true);
        }
        banStringTable = tableMgr.GetTable<BanStringTable>();
        if (banStringTable == null) {
            PublicHolder.Instance.GlobalData.Logger("banStringTable == null", true);
        }
    }
    /// <summary>
    /// Built on first access; Init has an empty body, so reading Instance is what loads the tables.
    /// </summary>
    public static BanDataManager Instance {
        get {
            if (_Instance == null) {
                _Instance = new BanDataManager();
            }
            return _Instance;
        }
    }
    public void Init() {
    }
    #endregion

    /// <summary>
    /// Returns null when the lookup throws, after logging the ID and the message.
    /// </summary>
    public Weapon GetWeapon(int weaponID) {
        Weapon weapon = null;
        try {
            weapon = weaponTable.GetRecordByKey((uint)weaponID);
        }
        catch (Exception ex) {
            PublicHolder.Instance.GlobalData.Logger(" get weapon fail " + weaponID + ex.Message, false);
        }
        return weapon;
    }

    /// <summary>
    /// Scans every record by index and returns the WeaponID of the first whose TargetWeaponID
    /// equals the argument, or 0 if none matches; the cost grows with table size.
    /// </summary>
    public int GetPrivousWeapon(int weapon) {
        uint recordCount = weaponTable.GetRecordsCount();
        for (uint i = 0; i < recordCount; i++) {
            Weapon wea = weaponTable.GetRecordByIndex(i);
            if (wea.TargetWeaponID == weapon) {
                return (int)wea.WeaponID;
            }
        }
        return 0;
    }
    public WeaponExp GetWeaponExp(int level) {
        // Starts as a new empty record, so a failed lookup returns that object rather than null.
        WeaponExp weaponExp = new WeaponExp();
        try {
            // The cast to byte keeps only the low 8 bits, so level 256 looks up key 0.
            weaponExp = weaponExpTable.GetRecordByKey((byte)level);
        }
        catch (Exception ex) {
            PublicHolder.Instance.GlobalData.Logger("GetWeaponExp:" + level + "\ne:" + ex.ToString(), true);
        }
        return weaponExp;
    }

    public Item GetItem(int itemID) {
        Item item = null;
        try {
            item = itemTable.GetRecordByKey((uint)itemID);
        }
        catch (Exception ex) {
            PublicHolder.Instance.GlobalData.Logger("itemID:" + itemID + "\ne:" + ex.ToString(), true);
        }
        return item;
    }

    public Skill GetSkill(int skillID) {
        Skill skill = null;
        try {
            // Skill keys are short, so IDs above 32767 wrap when cast.
            skill = skillTable.GetRecordByKey((short)skillID);
        }
        catch (Exception ex) {
            PublicHolder.Instance.GlobalData.Logger("skillID:" + skillID + "\ne:" + ex.ToString(), true);
        }
        return skill;
    }

    public StrengthenMaterial GetMaterial(int itemID) {
        // No catch here, so a failing lookup reaches the caller.
        return materialTable.GetRecordByKey((uint)itemID);
    }


    /// <summary>
    /// Only stars 1 to 10 are present; any other value logs an error and returns null.
    /// </summary>
    public BanWeaponPropertyAddition GetWeaponPropertyAddition(int star) {
        BanWeaponPropertyAddition banWeaponPropertyAddition;
        if (dic_WeaponPropertyAddition.TryGetValue(star, out banWeaponPropertyAddition)) {
            return banWeaponPropertyAddition;
        }
        else {
            PublicHolder.Instance.GlobalData.Logger("can not find star:" + star, true);
            return null;
        }
    }
    public int GetScoreAdd(int level, int star) {
        BanWeaponPropertyAddition BanWeaponPropertyAddition = GetWeaponPropertyAddition(star);
        // Linear in level, with level 1 giving the base, truncated toward zero; e.g. scoreBase 10,
        // scoreAdd 2.5 and level 4 give 10 + 3 × 2.5 = 17.5, returned as 17.
        return (int)(BanWeaponPropertyAddition.scoreBase + (level - 1) * BanWeaponPropertyAddition.scoreAdd);
    }
    public int GetCritRate(int level, int star) {
        BanWeaponPropertyAddition BanWeaponPropertyAddition = GetWeaponPropertyAddition(star);
        // Same formula using the crit columns, so star must also be one of the dictionary keys.
        return (int)(BanWeaponPropertyAddition.critBase + (level - 1) * BanWeaponPropertyAddition.critAdd);
    }

    public FiveStarWeaponAbility GetFiveStarWeaponAbility(int weaponID) {
        // HasKey is checked first, so an absent ID yields null.
        if (fiveStarWeaponAbilityTable.HasKey(weaponID)) {
            return fiveStarWeaponAbilityTable.GetRecordByKey((uint)weaponID);
        }
        else {
            return null;
        }

    }

    public string GetString(int id) {
        BanString banString = banStringTable.GetRecordByKey(id);
        // A missing record yields an empty string.
        if (banString != null) {
            return banString.content;
        }
        else {
            return string.Empty;
        }
    }


    #region BanWeaponGift
    //weapon property
    public class BanWeaponPropertyAddition {
        /// <summary>
        /// Per-star growth: scoreBase and critBase apply at level 1, and scoreAdd and critAdd are
        /// added for each further level.
        /// </summary>
        public int star;
        public float scoreBase;
        public float scoreAdd;
        public float critBase;
        public float critAdd;

        public BanWeaponPropertyAddition(int star, float scoreBase, float scoreAdd, float critBase, float critAdd) {
            this.star = star;
            this.scoreBase = scoreBase;
            this.scoreAdd = scoreAdd;
            this.critBase = critBase;
            this.critAdd = critAdd;
        }
    }
    #endregion

}
