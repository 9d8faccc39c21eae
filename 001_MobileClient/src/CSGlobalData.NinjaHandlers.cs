/*
 * Holds per-character game data for the client and the objects that act on it. NinjaProperty keeps
 * one character's level, lock flag, skins, weapon and dragon link, storing sensitive integers
 * XORed with the shared masks on PublicHolder.Instance.GlobalData. NinjaHandler points at one
 * NinjaProperty taken from the global NinjaList and a DragonHandler over DragonList, and forwards
 * queries to them; its unlock and upgrade methods charge the BankSystem before changing the
 * property. NinjaInUse is the handler for the active character, restored from a stored index
 * string. CurrencyExchange parses paired currency names, and BankSystem keeps masked coin and jade
 * balances and notifies listeners when they change.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices; 
using System; 
public partial class CSGlobalData  : MonoBehaviour 
{ 
    public partial class NinjaProperty 
    { 
        /// <summary>
        /// Chains to the index constructor, then fills in skin, weapon and level; the new ninja
        /// starts unlocked whatever level is passed.
        /// </summary>
        public NinjaProperty(NinjaName _nn, byte _level,int _weaponID,int _weaponLv,byte _skinIndex): this((int)_nn) 
        { 
            mSkinIndex=_skinIndex; 
            weaponID = _weaponID; 
            WeaponLevel=_weaponLv; 
            // Lock and level are stored XORed with myintSecretor, so a stored lock value of 0 ^
            // mask reads back as 0, meaning unlocked.
            mIsLocked=0^PublicHolder.Instance.GlobalData.myintSecretor; 
            mLevel= (_level) ^ PublicHolder.Instance.GlobalData.myintSecretor; 
        } 
      
        /// <summary>
        /// Builds a ninja from saved string fields; any field that fails to parse falls back to 0.
        /// </summary>
        public NinjaProperty(int index, string _lv, string _sd,string _skinIndex):this(index) 
        { 
            int ln=0; 
            if (!int.TryParse(_lv, out ln)) 
                ln = 0; 
            mWeaponInstID = 0; 
            // TryParse sets the out value to 0 on failure, and the assignment in the branch keeps
            // that result explicit.
            if (!ulong.TryParse(_sd, out mWeaponInstID)) 
                mWeaponInstID = 0; 
            byte skinValue=0; 
            if (!byte.TryParse(_skinIndex, out skinValue)) 
                skinValue = 0; 
            mSkinIndex = skinValue; 
            // A level of 0 or below marks the ninja locked, so an empty or unparsable level string
            // yields a locked ninja at RealLevel 0.
            if (ln <= 0)                
                mIsLocked = 1 ^ PublicHolder.Instance.GlobalData.myintSecretor; 
            else 
                mIsLocked = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor; 
            mLevel = ln ^ PublicHolder.Instance.GlobalData.myintSecretor; 
        } 
      
        public NinjaName Name 
        { 
            get { return name; } 
        } 
        public string Suffix 
        { 
            // Combines the numeric ninja index and the effective skin, e.g. index 3 wearing skin 1
            // gives "3_1".
            get { return ((int)name).ToString()+ "_" + SkinIndex; } 
        } 
        public int Level 
        { 
            // Unmasks the stored level and clamps it to [1, MaxLevel]; a locked ninja with stored
            // level 0 still reads as 1 here.
            get { return Mathf.Clamp(mLevel ^ PublicHolder.Instance.GlobalData.myintSecretor, 1, MaxLevel); } 
            // The setter stores the value as given, so callers must pass a value already XORed
            // with myintSecretor, as Unlock and Upgrade do.
            set { mLevel = value; } 
        } 
        public int RealLevel 
        { 
            // Unmasked level without clamping; this is the only way to see a level of 0 or one
            // above MaxLevel.
            get { return mLevel ^ PublicHolder.Instance.GlobalData.myintSecretor; } 
        } 
        public ulong WeaponInstID 
        { 
            get { return mWeaponInstID; } 
            set { mWeaponInstID = value; } 
        } 
        public int weaponID 
        { 
            get { return mWeaponID; } 
            set { mWeaponID = value; } 
        } 
        public int WeaponLevel 
        { 
            get { return mWeaponLevel; } 
            set { mWeaponLevel = value; } 
        } 
        public BanWeaponTemp TempWeapon 
        { 
            get 
            { 
                // Looks up the owned weapon instance by WeaponInstID and falls back to
                // weaponTemp_Default when no instance matches, so the result is never the
                // missing-item null.
                var findItem = PublicHolder.Instance.GlobalData.list_BanWeaponWithoutMaterial.Find(obj => obj.instID == WeaponInstID);
                if (findItem == null)
                { 
                    findItem = PublicHolder.Instance.GlobalData.weaponTemp_Default;
                } 
                return findItem;
            } 
              
        } 
        public BanWeapon Weapon
        {
            get
            {
                var weapon = new BanWeapon();
                // A valid weaponID takes priority: the weapon is built from that ID and
                // WeaponLevel; otherwise it comes from the instance lookup in TempWeapon. The
                // BanWeapon is rebuilt on every access.
                if (PublicHolder.Instance.GlobalData.IsWeaponIDCorrect(weaponID))
                {
                    BanWeaponTemp tempWeapon = new BanWeaponTemp(weaponID,WeaponLevel,0);
                    weapon = tempWeapon.ToBanWeapon();
                }
                else
                {
                    weapon = TempWeapon.ToBanWeapon();
                }
                return weapon;
            }
        } 
      
        public DragonName Dragon 
        { 
            get { return dragon; } 
        } 
        public bool IsLocked 
        { 
            // Any unmasked lock value of 1 or more counts as locked.
            get { return (mIsLocked ^ PublicHolder.Instance.GlobalData.myintSecretor) >= 1; } 
        } 
        public UnlockType TypeOfUnlock 
        { 
            get { return unlockType; } 
        } 
        public uint UnlockCost 
        { 
            // Unlock cost is held XORed with the uint mask and unmasked on read.
            get { return iUnlockCost ^ PublicHolder.Instance.GlobalData.myuintSecretor; }
        } 
        public  uint HavePiece 
        { 
            // Unlike UnlockCost, the piece count is stored unmasked.
            get { return iHavePiece; } 
        } 
        public NinjaUpgradeCost NextLevelCost 
        { 
            get 
            { 
                // At max level the cost is zero coins and zero jade, each passed XORed with the
                // int mask; otherwise the cost comes from CheckUpgradeCost.
                return IsMaxLevel ? new NinjaUpgradeCost(0 ^ PublicHolder.Instance.GlobalData.myintSecretor, 0 ^ PublicHolder.Instance.GlobalData.myintSecretor) :  CheckUpgradeCost(); 
            } 
        } 
        public byte MaxLevel 
        { 
            get 
            { 
                // The cap depends on how many skins are owned, limited to SkinCount: with one
                // owned skin it reads mMaxLevel[0], with two mMaxLevel[1].
                int allSkinCount = 0; 
                allSkinCount = mAllNinjaSkin.Count; 
                if (allSkinCount > PublicHolder.Instance.GlobalData.SkinCount) 
                    allSkinCount = PublicHolder.Instance.GlobalData.SkinCount; 
                return (byte)(mMaxLevel[allSkinCount - 1] ^ PublicHolder.Instance.GlobalData.myintSecretor); 
            } 
        } 
        public byte GetNinjaMaxLevelByIndex(int _skinIndex) 
        { 
            // Out-of-range skin indexes are clamped to a valid table slot instead of failing.
            _skinIndex = Mathf.Clamp(_skinIndex, 0, PublicHolder.Instance.GlobalData.SkinCount - 1); 
            return (byte)(mMaxLevel[_skinIndex] ^ PublicHolder.Instance.GlobalData.myintSecretor); 
        } 
        public byte NinjaStar(byte _skinIndex) 
        { 
            // Any skin above 0 gives a fixed star count per ninja name (6, 5 or a default of 4);
            // skin 0 uses the ninja's own mNinjaStar.
            if (_skinIndex > 0) 
            { 
                if (name == NinjaName.Baifa) 
                { 
                    return 6; 
                } 
                else if (name == NinjaName.XiaoShimei || name == NinjaName.monkey) 
                { 
                    return 5; 
                } 
                else if (name == NinjaName.Sigui) 
                { 
                    return 6; 
                } 
                return 4; 
            } 
            return mNinjaStar; 
        } 
          
        /// <summary>
        /// max lvl
        /// </summary>
        public bool IsMaxLevel 
        { 
            get { return Level >= MaxLevel; } 
        } 
          
        /// <summary>
        /// property
        /// </summary>
        public PropertyName Property 
        { 
            get { return mProperty; } 
            set { mProperty = value; } 
        } 
          
        /// <summary>
        /// get skin
        /// </summary>
        public byte SkinIndex
        {
            get
            {
                // Falls back to skin 0 when the stored index is beyond SkinCount or this ninja has
                // no upgraded dress, so callers always get a usable skin.
                if (mSkinIndex >= PublicHolder.Instance.GlobalData.SkinCount || !PublicHolder.Instance.GlobalData.isNinjaHasUpDress(name))
                {
                    return 0;
                }
                return mSkinIndex;
            }
            // Values are clamped to [0, SkinCount - 1] before storing, e.g. 9 becomes SkinCount -
            // 1.
            set { mSkinIndex = (byte)Mathf.Clamp(value, 0, PublicHolder.Instance.GlobalData.SkinCount - 1); }
        } 
        /// <summary>
        /// Unlock Skin Treasure
        /// </summary>
        /// <param name="_skinIndex"></param>
        /// <returns></returns>
        public List<NinjaUnlockSkinTreasure> GetUnlockSkinTreasue(int _skinIndex) 
        {
            // Every index, including 0 and unknown ones, returns the same skin-1 treasure list.
            int getIndex = _skinIndex;
            switch (getIndex)
            {
                case 1:
                    return mUnlockSkinTreasure1;
                default:
                    break;
            }
            return mUnlockSkinTreasure1; 
        } 
        public List<byte> AllNinjaSkin 
        { 
            get { return mAllNinjaSkin; } 
        } 
        public bool IsSkinUnlock(byte _skinIndex) 
        { 
            return this.mAllNinjaSkin.Contains(_skinIndex); 
        } 
      
        public bool IsSkinTreasureEnough(byte _skinIndex) 
        { 
            int index;
            byte getIndex=_skinIndex;
            switch (getIndex)
            {
                case 1:
                    // For skin 1, each listed treasure must be held in at least the required
                    // amount; one shortfall returns false. Any other skin index needs no treasure
                    // and returns true.
                    for (index = 0; index < mUnlockSkinTreasure1.Count; index++) 
                    { 
                        if (PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(mUnlockSkinTreasure1[index].Treasure) < mUnlockSkinTreasure1[index].TreasureNum) 
                        { 
                            return false; 
                        } 
                    } 
                    break;
                default:
                    return true;
            }
            return true;
        } 
        /// <summary>
        /// whether put on
        /// </summary>
        /// <param name="_skinIndex"></param>
        /// <returns></returns>
        public bool IsSkinLevelEnoughToPutOn(int _skinIndex) 
        { 
            // The default skin can always be worn.
            if (_skinIndex == 0) 
            { 
                return true; 
            } 
            // Indexes past the last skin are treated as the last skin before the level check.
            if (_skinIndex >= PublicHolder.Instance.GlobalData.SkinCount) 
            { 
                _skinIndex = PublicHolder.Instance.GlobalData.SkinCount - 1; 
            } 
            return Level >= PutOnSkinLevel(_skinIndex); 
        } 
        /// <summary>
        /// get levle need for put on
        /// </summary>
        /// <param name="_skinIndex"></param>
        /// <returns></returns>
        public byte PutOnSkinLevel(int _skinIndex) 
        { 
            // The table is indexed by skin minus one, clamped to its bounds: skin 1 reads entry 0,
            // and skin 0 also reads entry 0.
            return (byte)(mPutOnSkinLevel[Mathf.Clamp(_skinIndex - 1, 0, mPutOnSkinLevel.Length - 1)] ^ PublicHolder.Instance.GlobalData.myintSecretor); 
        } 
        /// <summary>
        /// add or unlock skin 
        /// </summary>
        /// <param name="_skinIndex"></param>
        public void AddSkinToNinja(byte _skinIndex) 
        { 
            // Adding a skin already owned changes nothing, so the list holds no duplicates.
            if (!mAllNinjaSkin.Contains(_skinIndex)) 
            { 
                mAllNinjaSkin.Add(_skinIndex); 
            } 
        } 

        private NinjaUpgradeCost CheckUpgradeCost()
        { 
            // Below level 60 only coins are charged and the jade cost is a masked 0. From 60 on,
            // jade is taken from NextLevelJadeCost at index Level - 60; e.g. Level 65 uses coin
            // entry 64 and jade entry 5, each clamped to its table.
            if (Level < 60)
            { 
                ninjaUpgradeCost.SetCost(NextLevelCoinCost[Mathf.Clamp(Level - 1, 0, NextLevelCoinCost.Length - 1)], 0 ^ PublicHolder.Instance.GlobalData.myintSecretor); 
            } 
            else 
            { 
                ninjaUpgradeCost.SetCost(NextLevelCoinCost[Mathf.Clamp(Level - 1, 0, NextLevelCoinCost.Length - 1)], NextLevelJadeCost[Mathf.Clamp(Level - 60, 0, NextLevelJadeCost.Length - 1)]); 
            } 
            return ninjaUpgradeCost; 
        } 
        public List<NinjaUnlockSkinTreasure> UnlockSkinTreasure1
        {
            get { return mUnlockSkinTreasure1; }
        }
        public int GetUnlockSkillLevel(int _Index)
        {
            // Unlocks the skill threshold for a slot, clamped to the table and unmasked.
            return mUnlockSkillLevel[Mathf.Clamp(_Index, 0, mUnlockSkillLevel.Length - 1)] ^ PublicHolder.Instance.GlobalData.myintSecretor;
        }
      
        public bool IsLevelEnoughForSpecialSkill(int _index) 
        { 
            // Reuses the skin wear level table, so the special skill for index n needs the same
            // level as wearing skin n.
            return Level >= PutOnSkinLevel(_index); 
        } 
        public NinjaSkillType GetSkillLevelIndex(int _skinIndex)
        {
            // With thresholds of 20, 40 and 60 for slots 0, 1 and 2, a Level 45 ninja gets
            // ThirdSkill on skin 1 and SecondSkill on other skins; JueYing reaches ThirdSkill at
            // level 40 on any skin.
            if (Name == NinjaName.JueYing && Level >= GetUnlockSkillLevel(1))
                return NinjaSkillType.ThirdSkill;
            switch (_skinIndex)
            {
                case 1:
                    if (Level >= GetUnlockSkillLevel(2))
                        return NinjaSkillType.ForthSkill;
                    else if (Level >= GetUnlockSkillLevel(1))
                        return NinjaSkillType.ThirdSkill;
                    else if (Level >= GetUnlockSkillLevel(0))
                        return NinjaSkillType.SecondSkill;
                    else
                        return NinjaSkillType.FirstSkill;
                default:
                    if (Level >= GetUnlockSkillLevel(0))
                        return NinjaSkillType.SecondSkill;
                    else
                        return NinjaSkillType.FirstSkill;
            }
        } 
        public string GetSkillDescribeOnMenu(int _skinIndex, bool isDetail, bool isAllDes)
        {
            // Builds the menu text line by line from mSkillDescribe: entries 0 and 1 for skin 0 or
            // when isAllDes is set (plus entry 2 for JueYing), and entries 2 and 3 for skin 1.
            // Each unlockable entry is prefixed with its unlock level in parentheses.
            string str = string.Empty;
            string s0 = mSkillDescribe[0];
            int cutPos = 6;
            if (_skinIndex == 0 || isAllDes)
            {
                if (!string.IsNullOrEmpty(s0))
                {
                    str += "(初始能力)";
                    // The short form keeps the first cutPos (6) characters, so each non-empty
                    // description needs at least that many.
                    if (!isDetail)
                        str += s0.Substring(0, cutPos);
                    else
                    str += s0;
                }

                string s1 = mSkillDescribe[1];

                if (!string.IsNullOrEmpty(s1))
                {
                    // A newline is added only between entries, never before the first one.
                    if (!string.IsNullOrEmpty(str))
                        str += "\n";
                    if (!isDetail)
                        str += "(" + GetUnlockSkillLevel(0).ToString() + "级解锁)" + s1.Substring(0, cutPos);
                    else
                        str += "(" + GetUnlockSkillLevel(0).ToString() + "级解锁)" + s1;
                }

                if (Name == NinjaName.JueYing)
                {
                    string s2 = mSkillDescribe[2];

                    if (!string.IsNullOrEmpty(s2))
                    {
                        if (!string.IsNullOrEmpty(str))
                            str += "\n";
                        if (!isDetail)
                            str += "(" + GetUnlockSkillLevel(1).ToString() + "级解锁)" + s2.Substring(0, cutPos);
                        else
                        str += "(" + GetUnlockSkillLevel(1).ToString() + "级解锁)" + s2;
                    }
                    
                }
            }

            // Skin 1 adds the third and fourth descriptions, unlocked at thresholds 1 and 2.
            if (_skinIndex == 1)
            {
                string s3 = mSkillDescribe[2];

                if (!string.IsNullOrEmpty(s3))
                {
                    if (!string.IsNullOrEmpty(str))
                        str += "\n";
                    if (!isDetail)
                        str += "(" + GetUnlockSkillLevel(1).ToString() + "级解锁)" + s3.Substring(0, cutPos);
                    else
                    str += "(" + GetUnlockSkillLevel(1).ToString() + "级解锁)" + s3;
                }
                string s4 =mSkillDescribe[3];

                if (!string.IsNullOrEmpty(s4)&& !string.IsNullOrEmpty(s4))
                {
                    if (!string.IsNullOrEmpty(str))
                        str += "\n";
                    if (!isDetail)
                        str += "(" + GetUnlockSkillLevel(2).ToString() + "级解锁)" + s4.Substring(0, cutPos);
                    else
                    str += "(" + GetUnlockSkillLevel(2).ToString() + "级解锁)" + s4;
                }                    
            }
            return str;
        }

        public bool isMaterialEnoughForUnlock(int _skinIndex)
        {
            // Skin 1 checks exactly the first two treasure requirements; other skins report true.
            if (_skinIndex == 1)
            {
                if (PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(mUnlockSkinTreasure1[0].Treasure) >= 
                    mUnlockSkinTreasure1[0].TreasureNum && 
                    PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(mUnlockSkinTreasure1[1].Treasure) >= 
                    mUnlockSkinTreasure1[1].TreasureNum )
                    return true;
                else
                    return false;
            }
            return true;
        }

        public void Reset(byte _level) 
        { 
            // A level of 0 locks the ninja; any other level unlocks it and is capped at MaxLevel
            // before being masked and stored.
            if (_level <= 0) 
            { 
                mIsLocked = 1 ^ PublicHolder.Instance.GlobalData.myintSecretor; 
            } 
            else 
            { 
                mIsLocked = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor; 
                if (_level > MaxLevel) 
                    _level = (byte) MaxLevel; 
            } 
            mLevel = _level ^ PublicHolder.Instance.GlobalData.myintSecretor; 
        } 
        /// <summary>
        /// get skilltime
        /// </summary>
        public float GetMaxSkillTime(SkillName sn) 
        { 
            // Looks up the upper skill time for the skill's enum value and adds the float mask.
            return maxSkillBound[(int)sn] + PublicHolder.Instance.GlobalData.myfloatSecretor; 
        } 
        /// <summary>
        /// get score
        /// </summary>
        public int GetLevelScoreAdd() 
        { 
            // A ninja whose property matches its weapon's property gets 10 more: at Level 5 this
            // is 14 with a match and 4 without.
            return Weapon.property == Property ? (Level + 9) : (Level - 1); 
        }
        public int GetLevelCoinAdd() 
        { 
            return Level - 1; 
        }
        public int GetNextLevelScoreAdd() 
        { 
            // Same formula as GetLevelScoreAdd one level ahead: Level 5 gives 15 with a match and
            // 5 without.
            return Weapon.property == Property ? (Level + 10) : Level; 
        }
        public int GetNextLevelCoinAdd() 
        { 
            return Level ; 
        }
        private float GetSkillTimeByLevelAndSkill(int level, SkillName sn)
        {
            int plusLevel = 0;
            // Every 6 levels raise all skills by one step, and the remainder adds a step to skills
            // in a fixed order. At level 10, newLevel 9 gives plusLevel 1 and remainder 3, so
            // Boost, Fire and Thunder reach 2 while Water, AbsorbEnergy and EscapeSpeed stay at 1.
            int newLevel = level - 1;
            plusLevel = newLevel / 6;
            switch (sn)
            {
                case SkillName.Boost:
                    plusLevel += newLevel % 6 > 0 ? 1 : 0;
                    break;
                case SkillName.Fire:
                    plusLevel += newLevel % 6 > 1 ? 1 : 0;
                    break;
                case SkillName.Thunder:
                    plusLevel += newLevel % 6 > 2 ? 1 : 0;
                    break;
                case SkillName.Water:
                    plusLevel += newLevel % 6 > 3 ? 1 : 0;
                    break;
                case SkillName.AbsorbEnergy:
                    plusLevel += newLevel % 6 > 4 ? 1 : 0;
                    break;
                case SkillName.EscapeSpeed:
                    break;
            }
            int getIndex = (int)sn;
            // Time is base plus step times plusLevel, with myfloatSecretor added to each table
            // value before use.
            return skillTimeBound[getIndex][0] + PublicHolder.Instance.GlobalData.myfloatSecretor + (skillTimeBound[getIndex][1] 
                + PublicHolder.Instance.GlobalData.myfloatSecretor) * plusLevel;
        }
        public float GetNextSkillTime()
        {
            // Picks the skill as (Level - 1) % 6 cast to SkillName and computes its time one level
            // ahead; at Level 10 this is SkillName value 3 at level 11.
            int newLevel = Level - 1;
            SkillName sn = (SkillName)(newLevel % 6);
            return GetSkillTimeByLevelAndSkill(Level + 1, sn);
        }


        public float GetSkillTimePercent(SkillName sn) 
        { 
            // EscapeSpeed is scored as max over current; every other skill is scored as current
            // over max.
            return sn == SkillName.EscapeSpeed ?
                (maxSkillBound[(int)sn] + PublicHolder.Instance.GlobalData.myfloatSecretor) / GetSkillTime(sn)
                : GetSkillTime(sn) / (maxSkillBound[(int)sn] + PublicHolder.Instance.GlobalData.myfloatSecretor); 
        } 
        public float GetSkillTime(SkillName sn) 
        { 
            return GetSkillTimeByLevelAndSkill(Level, sn);
        } 
        public void Unlock() 
        { 
            mIsLocked = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor; 
            // Level is clamped to at least 1, so the unclamped RealLevel is checked here.
            if (RealLevel <= 0) 
                Level = 1 ^ PublicHolder.Instance.GlobalData.myintSecretor; 
            // Unlocking this ninja triggers the tutorial check for the money cloud lesson.
            if (name == NinjaName.monkey) 
                PublicHolder.Instance.GlobalData.Tutorial.CheckIfNewTeaching(TutorialKind.MoneyCloud); 
        } 
        public bool Upgrade(byte iUpgrade = 1) 
        { 
            if (IsMaxLevel) 
                return false; 
            // The new level is capped at MaxLevel: from 58 with a cap of 60, an upgrade of 5 gives
            // 60. A result no higher than the current level returns false.
            int _level = Mathf.Clamp(Level + iUpgrade, 0, MaxLevel); 
            if (_level > Level) 
            { 
                // Masked before assignment because the Level setter stores its input as given.
                Level = _level ^ PublicHolder.Instance.GlobalData.myintSecretor; 
                return true; 
            } 
            return false; 
        } 
        public bool ChangeDragon(DragonName otherDragon, bool isForceChange = false) 
        { 
            // A forced change skips both the lock check and the removal from other ninjas.
            if (isForceChange) 
            { 
                dragon = otherDragon; 
                return true; 
            } 
            if (PublicHolder.Instance.GlobalData.DragonList[(int)otherDragon].IsLocked) 
                return false; 
            // Before assigning, the dragon is taken off every ninja that holds it, this one
            // included, so after a normal change only this ninja has it.
            for (int index=0;index<PublicHolder.Instance.GlobalData.NinjaList.Length;index++)
            {
                if (PublicHolder.Instance.GlobalData.NinjaList[index].Dragon == otherDragon)
                    PublicHolder.Instance.GlobalData.NinjaList[index].ChangeDragon(DragonName.Nothing, true); 
            }
            dragon = otherDragon; 
            return true; 
        } 
        public bool AddPiece(uint iPiece = 1) 
        { 
            // Pieces only count toward a locked ninja; for an unlocked one the call does nothing
            // and returns false.
            if (IsLocked == false) 
                return false; 
            // Pieces are capped at the unlock cost, and reaching it unlocks immediately. Compares
            // against the unmasked UnlockCost.
            if (iHavePiece + iPiece >= UnlockCost) 
            { 
                // With a cost of 30, holding 25 and adding 10 sets the count to 30, unlocks and
                // returns true; adding 3 would leave 28 and return false.
                iHavePiece = UnlockCost; 
                Unlock(); 
                return true; 
            } 
            iHavePiece += iPiece; 
            return false; 
        } 
    } 
    /// <summary>
    /// Handler for the ninja currently in use, restored from its stored integer index.
    /// </summary>
    public class NinjaInUse : NinjaHandler 
    { 
        public NinjaInUse(string str) 
        { 
            int ni; 
            if (!int.TryParse(str, out ni)) 
                ni = -1; 
            // Unparsable or out-of-range indexes fall back to ninja 0.
            if (ni < 0 || ni >= PublicHolder.Instance.GlobalData.NinjaKind) 
                ni = 0; 
            HandleNinja((NinjaName)ni); 
            // A locked ninja is replaced by XiaoHei, so the in-use ninja is unlocked as long as
            // XiaoHei is.
            if (IsLocked) 
                HandleNinja(NinjaName.XiaoHei);
            // If the in-use dragon is locked, the ninja's dragon is cleared and the dragon handler
            // follows the ninja's now empty dragon.
            if (dh.IsLocked)
            {
                np.ChangeDragon(DragonName.Nothing, true); 
                dh.HandleDragon(np.Dragon);
            }
               
        } 
        public override string ToString() 
        { 
            // Writes the ninja index as a number, the format the constructor reads back.
            return ((int)NinjaName).ToString(); 
        } 
        /// <summary>
        /// Switches ninjas, then applies the same locked-dragon cleanup as the constructor.
        /// </summary>
        public void ChangeNinja(NinjaName name) 
        { 
            HandleNinja(name);
            if (dh.IsLocked)
            {
                np.ChangeDragon(DragonName.Nothing, true);
                dh.HandleDragon(np.Dragon);
            }
               
        } 
        public float GetWeaponSkillTime() 
        { 
            // Each weapon getter rebuilds np.Weapon through NinjaProperty.Weapon.
            return np.Weapon.lastTime; 
        } 
        public int GetWeponBaseSkill() 
        { 
            return np.Weapon.skillBaseEnergy; 
        } 
        public int GetWeponStar() 
        { 
            return np.Weapon.star; 
        } 
    } 
    public class NinjaHandler 
    { 
        /// <summary>
        /// np stays null until HandleNinja is called, and almost every member reads np, so a
        /// handler must be pointed at a ninja first.
        /// </summary>
        protected NinjaProperty np = null; 
        protected DragonHandler dh = new DragonHandler(); 
        public NinjaHandler() 
        {
        } 
        /// <summary>
        /// An out-of-range name returns false and leaves both the current ninja and dragon
        /// unchanged.
        /// </summary>
        public bool HandleNinja(NinjaName name) 
        { 
            int index = (int)name; 
            if (index < 0 || index >= PublicHolder.Instance.GlobalData.NinjaList.Length) 
                return false; 
            np = PublicHolder.Instance.GlobalData.NinjaList[index];
            // The dragon handler is set to the global in-use dragon, not to this ninja's own
            // Dragon.
            dh.HandleDragon(PublicHolder.Instance.GlobalData.DragonInuse);
            return true; 
        } 
        /// <summary>
        /// Points the handler at the given property objects directly, without a bounds check or
        /// list lookup.
        /// </summary>
        public void HandleNinja(NinjaProperty _np,DragonProperty _dp)
        {
            np = _np;
            dh.HandleDragon(_dp);
        }
        public byte SkinIndex 
        { 
            get { return np.SkinIndex; } 
            set { np.SkinIndex = value; } 
        } 
        public byte PutOnSkinLevel(int _skinIndex) 
        { 
            return np.PutOnSkinLevel(_skinIndex); 
        } 
        public bool IsLocked 
        { 
            get { return np.IsLocked; } 
        } 
        public UnlockType TypeOfUnlock 
        { 
            get { return np.TypeOfUnlock; } 
        } 
        public uint UnlockCost 
        { 
            get { return np.UnlockCost; } 
        } 
        public uint HavePiece 
        { 
            get { return np.HavePiece; } 
        } 
        public bool IsSkinUnlock(byte _skinIndex) 
        { 
            return np.IsSkinUnlock(_skinIndex); 
        } 
        public void AddSkinToNina(byte _skinIndex) 
        { 
            np.AddSkinToNinja(_skinIndex); 
        } 
        public bool IsSkinTreasureEnough(byte _skinIndex) 
        { 
            return np.IsSkinTreasureEnough(_skinIndex); 
        } 
        public bool IsSkinLevelEnoughToPutOn(byte _skinIndex) 
        { 
            return np.IsSkinLevelEnoughToPutOn(_skinIndex); 
        } 
        public int GetUnlockSkillLevel(int _skinIndex)
        {
            return np.GetUnlockSkillLevel(_skinIndex);          
        }

        public bool IsLevelEnoughForSpecialSkill(int _index) 
        { 
            return np.IsLevelEnoughForSpecialSkill(_index); 
        } 
        public NinjaSkillType GetSkillLevelIndex(int _skinIndex) 
        { 
            return np.GetSkillLevelIndex(_skinIndex); 
        }
        public bool isMaterialEnoughForUnlock(int _skinIndex)
        {
            return np.isMaterialEnoughForUnlock(_skinIndex);    
        }

        public bool IsMaxLevel 
        { 
            get { return np.IsMaxLevel; } 
        } 
        public NinjaUpgradeCost NextLevelCost 
        { 
            get { return np.NextLevelCost; } 
        } 
        public NinjaUpgradeCost GetNextLevelCost() 
        { 
            return np.NextLevelCost; 
        } 
        public byte NinjaMaxLevel 
        { 
            get { return np.MaxLevel; } 
        } 
        public byte GetNinjaMaxLevelByIndex(int _skinIndex) 
        { 
             return np.GetNinjaMaxLevelByIndex(_skinIndex); 
        } 
        public byte NinjaStar(byte _skinIndex) 
        { 
            return np.NinjaStar(_skinIndex); 
        } 
        public NinjaName NinjaName 
        { 
            get { return np.Name; } 
        }
        public string Suffix 
        { 
            get { return np.Suffix; } 
        } 
        public SwordName SwordName 
        { 
            // Weapon skill types start at 1 while SwordName starts at 0, so skill type 1 maps to
            // SwordName value 0.
            get { return (SwordName)(np.Weapon.skillType-1); } 
        } 
        public BanWeapon Weapon 
        { 
            get { return np.Weapon; } 
        } 
        public ulong WeaponInstID 
        { 
            get { return np.WeaponInstID; } 
            set { np.WeaponInstID = value; } 
        } 
        public DragonName DragonName 
        { 
            get { return dh.Name; } 
        } 
        public byte NinjaLevel 
        { 
            // Clamped level narrowed to a byte.
            get { return (byte)np.Level; } 
        } 
        public byte NinjaRealLevel 
        { 
            get { return (byte)np.RealLevel; } 
        } 
        public byte DragonLevel 
        { 
            get { return dh.Level; } 
        } 
        public PropertyName Property 
        { 
            get { return np.Property; } 
        } 
        public List<NinjaUnlockSkinTreasure> GetUnlockSkinTreasue(int _skinIndex) 
        { 
            return np.GetUnlockSkinTreasue(_skinIndex); 
        } 
        public string GetSkillDescribeOnMenu(int _skinIndex, bool isDetail, bool isAllDes = false) 
        { 
            return np.GetSkillDescribeOnMenu(_skinIndex,isDetail,isAllDes); 
        } 
        public void Reset(byte _level) 
        { 
            np.Reset(_level); 
        } 
        public bool AddPieceToNinja(uint iPieceAmount = 1) 
        { 
            return np.AddPiece(iPieceAmount); 
        } 
        public float GetSkillTime(SkillName sn) 
        { 
            return np.GetSkillTime(sn);
        } 
        public float GetNextSkillTime()
        {
            return np.GetNextSkillTime();
        }      
        public float GetSkillTimePercent(SkillName sn) 
        { 
            return np.GetSkillTimePercent(sn); 
        } 
        public int GetLevelScoreAdd() 
        { 
            return np.GetLevelScoreAdd(); 
        }
        public int GetLevelCoinAdd()
        {
            return np.GetLevelCoinAdd();
        }
        public int GetNextLevelScoreAdd() 
        { 
            return np.GetNextLevelScoreAdd(); 
        }
        public int GetNextLevelCoinAdd()
        {
            return np.GetNextLevelCoinAdd();
        }
        public int GetWeaponScoreAdd() 
        { 
            return (int)np.Weapon.scoreAdd; 
        } 
        public int GetSpecialKillRate() 
        { 
            return (int)np.Weapon.critOdds; 
        } 
        public int GetNinjaScoreAdd() 
        { 
            // Returns the same value as GetLevelScoreAdd.
            return np.GetLevelScoreAdd(); 
        } 
        public int GetTotalCoinAdd() 
        { 
            return np.GetLevelCoinAdd(); 
        } 
        /// <summary>
        /// Only charges for the unlock; it does not clear the lock, which RealUnlockNinja does. An
        /// already unlocked ninja or an unhandled unlock type returns true with no charge.
        /// </summary>
        public bool UnlockNinja() 
        { 
            if (IsLocked) 
            { 
                switch (TypeOfUnlock) 
                { 
                    case UnlockType.ByCoin: 
                        if (!PublicHolder.Instance.GlobalData.Bank.UseCoin2(UnlockCost, "1")) 
                            return false; 
                        CSBtnManager.singleBtnManager.InitPurchaseHint(1); 
                        break; 
                    case UnlockType.ByJade: 
                        if (!PublicHolder.Instance.GlobalData.Bank.UseJade2(UnlockCost, "2")) 
                            return false; 
                        CSBtnManager.singleBtnManager.InitPurchaseHint(0); 
                        break; 
                    case UnlockType.ByPiece: 
                        // Piece unlocks charge nothing here and return the current lock state.
                        return np.IsLocked; 
                    default: 
                        break; 
                } 
            } 
            return true; 
        } 
        /// <summary>
        /// Clears the lock and sets a zero level to 1 through NinjaProperty.Unlock.
        /// </summary>
        public void RealUnlockNinja() 
        { 
            np.Unlock(); 
        } 
        public bool UpgradeNinja() 
        { 
            if (IsMaxLevel || IsLocked) 
                return false; 
            var cost = GetNextLevelCost(); 
            // Both balances are checked before either is spent, so a shortfall in one currency
            // leaves both untouched and returns false.
            if (PublicHolder.Instance.GlobalData.Bank.Coins >= cost.Coin && PublicHolder.Instance.GlobalData.Bank.Jades >= cost.Jade)
            {
                PublicHolder.Instance.GlobalData.Bank.UseCoin2(cost.Coin, "2");
                PublicHolder.Instance.GlobalData.Bank.UseJade2(cost.Jade, "2");
            }
            else
                return false;
            np.Upgrade(); 
            return true; 
        } 
        public bool ChangeDragon(DragonName name) 
        { 
            // On success the dragon handler is moved to the ninja's new dragon so both stay in
            // step.
            if (np.ChangeDragon(name)) 
            { 
                dh.HandleDragon(np.Dragon); 
                return true; 
            } 
            return false; 
        } 
    } 
    public  class DragonHandler
    {
        /// <summary>
        /// dp stays null until HandleDragon is called, and every getter reads it.
        /// </summary>
        protected DragonProperty dp = null;
        public DragonHandler()
        {
        } 
        public bool HandleDragon(DragonName name) 
        { 
            int index = (int)name; 
            // An out-of-range name returns false and keeps the previous dragon.
            if (index < 0 || index >= PublicHolder.Instance.GlobalData.DragonList.Length) 
                return false; 
            dp = PublicHolder.Instance.GlobalData.DragonList[index]; 
            return true; 
        } 
        public void HandleDragon(DragonProperty _dp)
        {
            dp = _dp;
        }
        public bool IsLocked 
        { 
            get { return dp.IsLocked; } 
        } 
        public UnlockType TypeOfUnlock 
        { 
            get { return dp.TypeOfUnlock; } 
        } 
        public uint UnlockCost 
        { 
            get {return dp.UnlockCost;} 
        } 
        public uint HavePiece 
        { 
            get { return dp.HavePiece; } 
        } 
        public DragonName Name 
        { 
            get { return dp.Name; } 
        } 
        public byte Level 
        { 
            get { return dp.Level; } 
        } 
        public int FlyDistance 
        { 
            get { return dp.FlyDistance; } 
        } 
        public int DragonScoreAdd(bool isTotalScore = true) 
        { 
            return dp.DragonScoreAdd(isTotalScore); 
        }
        /// <summary>
        /// Result codes: -1 means already unlocked, 0 means the unlock can be afforded, -2 to -5
        /// mean too few coins, jades, pieces or fish, and -6 means an unknown unlock type.
        /// </summary>
        public int CheckUnlockCondition()
        {
            if (IsLocked)
            {
                switch (TypeOfUnlock)
                {
                    case UnlockType.ByCoin:
                        return PublicHolder.Instance.GlobalData.Bank.Coins < UnlockCost ? -2 :  0;
                    case UnlockType.ByJade:
                        return PublicHolder.Instance.GlobalData.Bank.Jades < UnlockCost ? -3 :  0;
                    case UnlockType.ByPiece:
                        return HavePiece < UnlockCost ? -4 :  0;
                    case UnlockType.ByFish:
                        return PublicHolder.Instance.GlobalData.Bank.Fishs < UnlockCost ? -5 : 0;
                    default:
                        return -6;
                }
            }
            return -1;
        }
        public void UnlockDragon()
        {
            if (IsLocked)
            {
                dp.Unlock();
            }
        }
        public int maxLevel
        {
            get { return dp.maxLevel; }
        }

        public string ablityEvolve
        {
            get { return dp.ablityEvolve; }
        }

        public int matrialNameEvolve
        {
            get { return dp.matrialNameEvolve; }
        }

        public int needMatrialNumEvolve
        {
            get { return dp.needMatrialNumEvolve; }
        }

        /// <summary>
        /// Levels above 10 count as evolved, e.g. Level 11 is true and Level 10 is false.
        /// </summary>
        public bool isEvolve
        {
            get { return dp.Level > 10; }
        }

        public bool isMaxLevel
        {
            // True at or above the dragon's max level.
            get { return dp.Level >= maxLevel; }
        }
    }
    public class CurrencyExchange 
    { 
        private int count; 
        private string[] fromCurrrency; 
        private string[] toCurrrency; 
        /// <summary>
        /// Reads 2 * iCount comma-separated tokens alternately into the from and to arrays;
        /// "a,b,c,d" with count 2 gives from [a, c] and to [b, d]. GetNext consumes the string
        /// through ref.
        /// </summary>
        public CurrencyExchange(int iCount, string str) 
        { 
            count = iCount; 
            fromCurrrency = new string[count]; 
            toCurrrency = new string[count]; 
            for (int i = 0; i < count; i++) 
            { 
                fromCurrrency[i] = PublicHolder.Instance.GlobalData.GetNext(ref str, ','); 
                toCurrrency[i] = PublicHolder.Instance.GlobalData.GetNext(ref str, ','); 
            } 
        } 
        public int Count 
        { 
            get { return count; } 
        } 
        public string GetFrom(int i) 
        { 
            // Indexes outside [0, count - 1] throw rather than return null.
            if (i < 0 || i >= count) 
                throw new Exception("CurrencyExchange.GetFrom: input i is not in [0, count - 1]"); 
            return fromCurrrency[i]; 
        } 
        public string GetTo(int i) 
        { 
            if (i < 0 || i >= count) 
                throw new Exception("CurrencyExchange.GetTo: input i is not in [0, count - 1]"); 
            return toCurrrency[i]; 
        } 
    } 
    public partial class BankSystem 
    { 
        /// <summary>
        /// XOR mask applied to each stored ulong balance; the same value must be used to write and
        /// read them.
        /// </summary>
        private ulong ulongSecretor; 
        private ulong ulEncrypedCoin; 
        private ulong ulEncrypedJade; 
        private ulong ulEncrypedCup;
        public delegate void NotifyMe();
        private NotifyMe gb;
        /// <summary>
        /// Unparsable coin or jade strings start that balance at 0.
        /// </summary>
        public BankSystem(ulong _ulongSecretor, string _coin, string _jade)
        {
            ulongSecretor = _ulongSecretor;
            ulong cv = 0;
            if (!ulong.TryParse(_coin, out cv))
                cv = 0;
            ulEncrypedCoin = cv ^ _ulongSecretor;
            ulong jv = 0;
            if (!ulong.TryParse(_jade, out jv))
                jv = 0;
            ulEncrypedJade = jv ^ ulongSecretor;
        }
        /// <summary>
        /// Synchronized accessors make subscribe and unsubscribe run one at a time per BankSystem
        /// instance.
        /// </summary>
        public  event NotifyMe valueChange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { gb += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { gb -= value; }
        } 
        public ulong Coins 
        { 
            // Unmasks the stored coin value on each read.
            get { return ulEncrypedCoin ^ ulongSecretor; } 
        } 
        public ulong Jades 
        { 
            get { return ulEncrypedJade ^ ulongSecretor; } 
        } 
        public ulong Cups 
        { 
            get { return ulEncrypedCup ^ ulongSecretor; } 
        } 
        public ulong Fishs 
        { 
            // Fish are not stored here; they are read from the treasure store each time.
            get { return (ulong)PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Fish); }
        } 

        public void AddNotify(NotifyMe me)
        {
            gb += me;
        }

        public void DelNotify(NotifyMe me)
        {
            gb -= me;
        }

        /// <summary>
        /// Calls every listener when at least one is registered; with none it does nothing.
        /// </summary>
        public  void OnChange() 
        { 
            if (gb != null) 
                gb(); 
        } 
        /// <summary>
        /// Replaces both balances from strings, treating unparsable input as 0, and by default
        /// notifies listeners.
        /// </summary>
        public void Reset(string strCoin, string strJade, bool isOnChange = true)
        {
            ulong cv = 0;
            if (!ulong.TryParse(strCoin, out cv))
                cv = 0;
            ulEncrypedCoin = cv ^ ulongSecretor;
            ulong jv = 0;
            if (!ulong.TryParse(strJade, out jv))
                jv = 0;
            ulEncrypedJade = jv ^ ulongSecretor;
            if (isOnChange)
                OnChange();
        }

        /// <summary>
        /// Replaces only the coin balance, leaving jade as it was, with the same parse fallback and
        /// optional notification.
        /// </summary>
        public void ResetCoin(string strCoin, bool isOnChange = true)
        {
            ulong cv = 0;
            if (!ulong.TryParse(strCoin, out cv))
                cv = 0;
            ulEncrypedCoin = cv ^ ulongSecretor;
            if (isOnChange)
                OnChange();
        }
    }
} 
