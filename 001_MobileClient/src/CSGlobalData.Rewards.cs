using System;
using System.Collections.Generic;
using GameProto;
using UnityEngine;
using System.Linq;

public partial class CSGlobalData : MonoBehaviour
{
    #region Define And Attributes
    public delegate void LoadingStatus( string sStatus );
    public delegate void EventOnReadMessage( int num );
    public delegate void OnFronzenAccount( string unfreezeTime, string freezeReason );
    public delegate void BeginLoad();
    public delegate void EnemyHide( GameObject obj );
	#endregion	
	
	#region Domain System
    public partial class DomainSystem
    {
        /// <summary>
        /// Inserts or updates one player's entry in the ranking list picked by type, where types 1
        /// to 4 map to list indexes 0 to 3. An existing entry with the same ID is reused, so one ID
        /// never appears twice in a list. A new blank entry is added otherwise. Either way, Set
        /// fills the entry in place. Returns false and changes nothing when the input is rejected.
        /// </summary>
        public bool AddOrReplace( int type, uint id, uint cup, string name, NinjaName ninja, byte ninjaLevel, int sword, int swordLevel, DragonName dragon, byte dragonLevel, string _nextDic, byte _title, byte _specialTag, byte _skinIndex, uint _fame)
        {
            // Types outside 1..4 are rejected. A zero cup count is rejected for everyone except
            // the local player, so the local player can still be listed with no cups. For example,
            // type 2 with cup 0 and another player's id returns false.
            if (type <= 0 || type > 4 || ( cup <= 0 && id != PublicHolder.Instance.GlobalData.myId )) { return false; }
            
            // This is a linear scan by ID, so each call costs time in proportion to the list
            // length.
            DomainProperty theUnit = mListOfDomainProperty[type - 1].Find( (DomainProperty obj) =>
            {
                return obj.ID == id;
            } );

            if ( null == theUnit ) // not find existing unit
            {
                theUnit = new DomainProperty();
                // The blank entry is added to the list before Set runs; Set then fills the same
                // object that the list holds.
                mListOfDomainProperty[type - 1].Add( theUnit );
            }

            theUnit.Set( id, cup, name, ninja, ninjaLevel, sword, swordLevel, dragon, dragonLevel, _nextDic, _title, _specialTag, _skinIndex, _fame);

            return true;
        }

        /// <summary>
        /// Out-of-range indexes are clamped to the nearest of the four slots, so 7 writes slot 3
        /// and -1 writes slot 0. The chosen slot's time is set one second ahead of the local clock.
        /// </summary>
        public void ResetNextRefreshTime(int _index)
        {
            NextRefreshTime[Mathf.Clamp(_index, 0, 3)] = DateTime.Now.AddSeconds(1);
        }

        /// <summary>
        /// Upserts into the country ranking list and matches on ID only, not on type. The list is
        /// created on first use.
        /// </summary>
        public void AddCountryRankDomainProperty(uint type, string _DomainName, uint _id, string _name, uint _cup, NinjaName _ninja, byte _ninjaLv, int _sword, int _swordLv, byte _title, DragonName _dragon, byte _bTitle) // before invoke, you should delete no use list
        {
            if ( null == mListOfCountryRank )
            {
                mListOfCountryRank = new List<DomainProperty>();
            }
            DomainProperty theUnit = mListOfCountryRank.Find((DomainProperty obj) =>
            {
                return obj.ID == _id;
            });
            if ( null == theUnit )
            {
                theUnit = new DomainProperty();
                mListOfCountryRank.Add( theUnit );
            }
            theUnit.SetBestPlayer(type, _DomainName, _id, _name, _cup, _ninja, _ninjaLv, _sword, _swordLv, _title, _dragon, _bTitle);
        }

        /// <summary>
        /// Sorts the country list with DomainPropertySortByRankAndCup, then moves the first entry
        /// out of the list into mNo1Player and sets mIsGetBestCountry. Because the top entry is
        /// removed each time, a second call would promote the next entry, so call this once per
        /// fill. mListOfCountryRank must already exist, which AddCountryRankDomainProperty ensures.
        /// </summary>
        public void SortCountryRank()
        {
            mListOfCountryRank.Sort( new DomainPropertySortByRankAndCup() );
            if ( mListOfCountryRank.Count > 0 )
            {
                if (null == mNo1Player)
                {
                    mNo1Player = new DomainProperty();
                }
                mNo1Player = mListOfCountryRank[0];
                mListOfCountryRank.RemoveAt( 0 );
                mIsGetBestCountry = true;
            }
        }

        /// <summary>
        /// Picks the name passed as the next-district text for a ranking type. Type 1 gives
        /// mDomainNames[1]. Type 2 gives index 3 when mIsSameCity is set, otherwise index 2. Type 3
        /// gives empty when mIsSameCity is set, otherwise index 3. Any other type gives empty.
        /// </summary>
        private string GetNextDistrictNamt(int _type)
        {
            switch (_type)
            {
                case 1: return mDomainNames[1];
                case 2: { if (mIsSameCity) return mDomainNames[3]; else return mDomainNames[2]; }
                case 3: 
                    { 
                        if (mIsSameCity)
                            return string.Empty; 
                        else 
                            return mDomainNames[3];
                     }
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Refreshes the local player's entry from the global data, sorts the chosen list, and
        /// assigns Idx and Rank to every non-null entry. Ranks are competition style, so equal cups
        /// share the rank of the first of them and the next lower cup takes its position plus one.
        /// For example, cups 500, 300, 300, 100 get ranks 1, 2, 2, 4.
        /// </summary>
        public bool SortAndRank( int type, uint whatIsMyId )
        {
            if ( type <= 0 || type > 4 ) { return false; }
            PublicHolder.Instance.GlobalData.Logger( " sort and rank " + PublicHolder.Instance.GlobalData.Bank.Cups.ToString(), true );            
            // The return value is ignored. The local player passes AddOrReplace's cup check even
            // with zero cups, because the id is myId.
            AddOrReplace( type, PublicHolder.Instance.GlobalData.myId, (uint)PublicHolder.Instance.GlobalData.Bank.Cups, PublicHolder.Instance.GlobalData.myNickName, PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName, PublicHolder.Instance.GlobalData.ninjaInUse.NinjaLevel,
                PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponID, PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.curLevel, PublicHolder.Instance.GlobalData.ninjaInUse.DragonName, PublicHolder.Instance.GlobalData.ninjaInUse.DragonLevel, GetNextDistrictNamt(type), (byte)PublicHolder.Instance.GlobalData.Title.Title, PublicHolder.Instance.GlobalData.bSpecialTitle, PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex, PublicHolder.Instance.GlobalData.Title.Fame);

            // Sorts by cups in descending order. Ties are broken by name in ascending order, then
            // by ninja level in ascending order.
            mListOfDomainProperty[type - 1].Sort(
                ( left, right ) =>
                {
                    // Null entries compare as equal to anything, so they stay wherever the sort
                    // leaves them.
                    if ( null == left || null == right ) { return 0; }
                    if ( left.Cup == right.Cup )
                    {
                        if ( left.Name == right.Name ) // cut tail sorting
                        {
                            return left.NinjaLevel.CompareTo( right.NinjaLevel );
                        }
                        else
                        {
                            return left.Name.CompareTo( right.Name );
                        }
                    }
                    else
                    {
                        // The comparison is negated so that higher cups sort first.
                        return -left.Cup.CompareTo( right.Cup );
                    }
                }
            );

            // Starting at uint.MaxValue means the first non-null entry always ends up with rank 1.
            uint currentValue = uint.MaxValue;
            uint rank = 1;            
            int count = mListOfDomainProperty[type - 1].Count;
            DomainProperty currentUnit;
            for ( int index = 0; index < count; ++index )
            {
                currentUnit = mListOfDomainProperty[type - 1][index];
                // Null entries are skipped and keep whatever Idx and Rank they already had.
                if ( null == currentUnit ) { continue; }
                currentUnit.Idx = index;
                // Only a strictly lower cup count starts a new rank. Since the list is sorted in
                // descending order, an equal count keeps the previous rank.
                if (currentUnit.Cup < currentValue)
                {
                    currentValue = currentUnit.Cup;
                    rank = (uint)(index + 1);
                }//if
                currentUnit.Rank = rank;
                // This applies only when the entry is the last one in the list, its ID equals
                // whatIsMyId, and the list holds at least 99 entries. In that case the rank is
                // overwritten. For example, with 100 entries and the player last, Rank becomes 111
                // instead of 100.
                if ( index >= count - 1 && currentUnit.ID == whatIsMyId && count >= 99 )
                {//99 as a showing magic number
                    currentUnit.Rank = 111; //client show more
                }//if
            }//for
            return true;
        }

        /// <summary>
        /// Type 0 empties all four lists. Types 1 to 4 empty the matching list, and 5 or more
        /// returns false without clearing anything.
        /// </summary>
        public bool Clear( int type = 0 ) // 0 all， else type
        {
            if (type == 0)
            {
                mListOfDomainProperty[0].Clear();
                mListOfDomainProperty[1].Clear();
                mListOfDomainProperty[2].Clear();
                mListOfDomainProperty[3].Clear();
            }
            else
            {
                if (type > 4)
                {
                    return false;
                }

                mListOfDomainProperty[type - 1].Clear();
            }

            return true;
        }
    }
	#endregion
	
	#region Daily Reward System
    /// <summary>
    /// Holds the seven daily reward slots and the claim state, all filled by LoadNormalDailyReward.
    /// </summary>
    public class DailyRewardSystem
    {
        private DailyRewardUnit[] mTheDailyRewarUnits;
        private byte mReceivedDailyRewardTag;
        private bool mHasDailyReward;
        private uint mToday;
        private bool mIsFirst7Day;

        public DailyRewardSystem()
        {
            // All seven units are created up front, so LoadNormalDailyReward can initialise every
            // slot without null checks.
            mTheDailyRewarUnits = new DailyRewardUnit[7];
            for (int i = 0; i < mTheDailyRewarUnits.Length; i++ )
            {
                mTheDailyRewarUnits[i] = new DailyRewardUnit();
            }
        }

        public DailyRewardUnit[] TheDailyRewardUnits
        {
            get
            {
                return mTheDailyRewarUnits;
            }
        }

        /// <summary>
        /// Holds the _count value passed to the last LoadNormalDailyReward call.
        /// </summary>
        public byte ReceivedDailyRewardTag
        {
            get
            {
                return mReceivedDailyRewardTag;
            }
        }

        public bool HasDailyReward
        {
            get
            {
                return mHasDailyReward;
            }
            set
            {
                mHasDailyReward = value;
            }
        }

        public uint Today
        {
            get
            {
                return mToday;
            }
        }

        public bool IsFirst7Day
        {
            get
            {
                return mIsFirst7Day;
            }
        }

       /// <summary>
       /// Marks a daily reward as available and records the count and day. Each slot i (0 to 6)
       /// takes the server-given pair only when _stage is at least i + 1; otherwise it takes the
       /// built-in pair written here. For example, stage 3 fills slots 0 to 2 from the parameters
       /// and slots 3 to 6 from the built-in values. Stage 7 or more uses the parameters for every
       /// slot.
       /// </summary>
       public void LoadNormalDailyReward( byte _count, byte _stage, uint _today, int _type0, uint _amount0, int _type1, uint _amount1, int _type2, uint _amount2, int _type3, uint _amount3, int _type4, uint _amount4, int _type5, uint _amount5, int _type6, uint _amount6)
        {
            mHasDailyReward = true;
            mReceivedDailyRewardTag = _count;
            mToday = _today;
            #region 7day
            if (_stage < 1)
            {
                mTheDailyRewarUnits[0].InitDailyUnit(2, (uint)1888);
            }else{
            mTheDailyRewarUnits[0].InitDailyUnit(_type0, _amount0);}
            if (_stage < 2)
            {
                mTheDailyRewarUnits[1].InitDailyUnit(1, (uint)50);
            }else{
            mTheDailyRewarUnits[1].InitDailyUnit(_type1, _amount1);}
            if (_stage < 3)
            {
                mTheDailyRewarUnits[2].InitDailyUnit(4, (uint)88);
            }else{
            mTheDailyRewarUnits[2].InitDailyUnit(_type2, _amount2);}
            if (_stage < 4)
            {
                mTheDailyRewarUnits[3].InitDailyUnit(2, (uint)3888);
            }else{
            mTheDailyRewarUnits[3].InitDailyUnit(_type3, _amount3);}
            if (_stage < 5)
            {
                mTheDailyRewarUnits[4].InitDailyUnit(588, (uint)1);
            }else{
            mTheDailyRewarUnits[4].InitDailyUnit(_type4, _amount4);}
            if (_stage < 6)
            {
                mTheDailyRewarUnits[5].InitDailyUnit(1106, (uint)3);
            }else{
            mTheDailyRewarUnits[5].InitDailyUnit(_type5, _amount5);}
            if (_stage < 7)
            {
                mTheDailyRewarUnits[6].InitDailyUnit(109, (uint)1);
            }else{
            mTheDailyRewarUnits[6].InitDailyUnit(_type6, _amount6);}
            #endregion
            // mIsFirst7Day is only ever set to true here. A later load with stage 7 or more leaves
            // an earlier true in place.
            if ( _stage < 7 )
            {
                mIsFirst7Day = true;
            }
        }
    }
	#endregion
	
	#region Daily Reward Unit
    /// <summary>
    /// A single reward slot pairing a type code with an amount, both set together through
    /// InitDailyUnit.
    /// </summary>
    public class DailyRewardUnit
    {
        private int mRewardType;
        private uint mRewardNum;

        public DailyRewardUnit()
        {
        }

        public int RewardType
        {
            get
            {
                return mRewardType;
            }
        }

        public uint RewardNum
        {
            get
            {
                return mRewardNum;
            }
        }

        public void InitDailyUnit(int _rewardType, uint _rewardNum)
        {
            mRewardType = _rewardType;
            mRewardNum = _rewardNum;
        }
    }
	#endregion
	
	#region ContinueNinja Property
    /// <summary>
    /// A read-only snapshot of a player's ninja, weapon and dragon. SkinIndex is the only writable
    /// part. The constructor does not set SkinIndex, so it starts at 0 until assigned.
    /// </summary>
    public class ContinueNinjaProperty
    {
        private uint mId;
        private string mName;
        private NinjaName mNinja;
        private byte mNinjaLv;
        private int mWeaponID;
        private byte mSkinIndex;
        private int mSwordLv;
        private DragonName mDragon;

        public ContinueNinjaProperty( uint _id, string _name, NinjaName _ninja, byte _ninjaLv, int _swordName, int _swordLv, DragonName _dragon )
        {
            mId = _id;
            mName = _name;
            mNinja = _ninja;
            mNinjaLv = _ninjaLv;
            mWeaponID = _swordName;
            mSwordLv = _swordLv;
            mDragon = _dragon;
        }

        public uint Id
        {
            get { return mId; }
        }

        public string Name
        {
            get { return mName; }
        }

        public NinjaName Ninja
        {
            get { return mNinja; }
        }

        public byte NinjaLv
        {
            get { return mNinjaLv; }
        }

        public int weaponID
        {
            get { return mWeaponID; }
        }

        public byte SkinIndex
        {
            get { return mSkinIndex; }
            set { mSkinIndex = value; } 
        }
        /// <summary>
        /// Built as the ninja enum's integer value, an underscore, then the skin index. For
        /// example, ninja value 3 with skin 2 gives "3_2".
        /// </summary>
        public string Suffix
        {
            get { return ((int)Ninja).ToString() + "_" + SkinIndex; }
        }

        /// <summary>
        /// Resolved through the global data on each read rather than stored.
        /// </summary>
        public string weaponPic
        {
            get { return PublicHolder.Instance.GlobalData.GetWeaponPicByID( weaponID ); }
        }

        public string namePic
        {
            get{ return PublicHolder.Instance.GlobalData.GetWeaponNamePicByID( weaponID ); }
        }

        public int SwordLv
        {
            get { return mSwordLv; }
        }

        public DragonName Dragon
        {
            get { return mDragon; }
        }

    }
	#endregion
	
	#region OnlineNotice
    /// <summary>
    /// Keeps two parallel lists, notice ids and addresses, where the same index refers to the same
    /// notice. It also keeps a cursor, OnlineIndex, that GetLoadingOnlineNoticeAddress moves
    /// forward. mListOfOnlineNotice is a separate list that the methods here never fill.
    /// </summary>
    public class OnlineNotice
    {
        private List<MsgUnit> mListOfOnlineNotice = null;
        private byte mOnlineIndex;
        private List<string> mOnlineNoticeAddress;
        public List<string> OnlineNoticeAddress; //edit model only!
        private byte mOnlineNoticeCount;
        private List<uint> mOnlineNoticeID;

        public OnlineNotice()
        {
            mOnlineNoticeAddress = new List<string>();
            mListOfOnlineNotice = new List<MsgUnit>();
            mOnlineNoticeID = new List<uint>();
            mOnlineIndex = 0;
        }

        public List<MsgUnit> ListOfOnlineNotice
        {
            get
            {
                return mListOfOnlineNotice;
            }
        }

        public byte OnlineIndex
        {
            get
            {
                return mOnlineIndex;
            }
            set
            {
                mOnlineIndex = value;
            }
        }

        /// <summary>
        /// True while the cursor has not yet passed the last stored address.
        /// </summary>
        public bool HasOnlineNotice
        {
            get
            {
                return mOnlineIndex < mOnlineNoticeAddress.Count;
            }
        }

        public byte OnlineNoticeCount
        {
            get
            {
                // The count is cast to byte, so 256 addresses read as 0.
                return (byte)mOnlineNoticeAddress.Count;
            }
        }

        public List<uint> OnlineNoticeId
        {
            get
            {
                return mOnlineNoticeID;
            }
        }

        /// <summary>
        /// Both parallel lists are cleared together so their indexes stay aligned. The cursor is
        /// left unchanged.
        /// </summary>
        private void ClearNoticeList()
        {
            mOnlineNoticeAddress.Clear();
            mOnlineNoticeID.Clear();
        }

        /// <summary>
        /// The title text is parsed as the notice id. If it does not parse, nothing is added to
        /// either list, which keeps the two lists the same length.
        /// </summary>
        public void AddOnlineNotice(string _notice, string _title, int _idx)
        {
            uint theId = 0;
            if (!uint.TryParse(_title, out theId)) // NOTE: reuse the 'title' tag as 'id' tag
            {
                return;
            }

            mOnlineNoticeID.Add(theId); // the kind of message
            mOnlineNoticeAddress.Add( _notice ); // how to open url
        }

        /// <summary>
        /// IndexOf returns the first match, so with duplicate ids the earliest address wins. An
        /// unknown id returns an empty string.
        /// </summary>
        public string GetUrlByOnticeId(uint id)
        {
            int theIdx = mOnlineNoticeID.IndexOf(id);
            if (theIdx < 0 || theIdx >= mOnlineNoticeAddress.Count)
            {
                return string.Empty;
            }
            return mOnlineNoticeAddress[theIdx]; 
        }

        /// <summary>
        /// Returns the address under the cursor and then advances the cursor. With two stored
        /// addresses, successive calls return the first, then the second, then empty.
        /// </summary>
        public string GetLoadingOnlineNoticeAddress()
        {
            if (mOnlineIndex < mOnlineNoticeAddress.Count)
            {
                string theAddress = mOnlineNoticeAddress[mOnlineIndex];
                ++mOnlineIndex;
                return theAddress;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads by an explicit index without moving the cursor. Out-of-range indexes give an empty
        /// string.
        /// </summary>
        public string GetCurrentOnlineNoticeAddress(int _idx)
        {
            if (_idx < 0 || _idx >= mOnlineNoticeAddress.Count)
            {
                return string.Empty;
            }
            else
            {
                return mOnlineNoticeAddress[_idx];
            }
        }

    }
	#endregion
	
	#region PoolUnit
    /// <summary>
    /// An immutable pair of fame and coin amounts for one rank bracket.
    /// </summary>
    public class PoolUnit
    {
        private int mFame;
        private int mCoin;

        public PoolUnit(int _fame, int _coin)
        {
            mFame = _fame;
            mCoin = _coin;
        }

        public int Fame
        {
            get
            {
                return mFame;
            }
        }

        public int Coin
        {
            get
            {
                return mCoin;
            }
        }
    }
	#endregion
	
	#region AllPoolUnit
    /// <summary>
    /// Builds the seven rank-bracket rewards for one pool index. It also keeps per-pool medal
    /// counts and two per-pool arrays of top-bracket rewards.
    /// </summary>
    public class AllPoolUnit
    {
        private PoolUnit[] mAllUnits;
        private int[] mFameReward;
        private int[] mCoinReward;
        private int[] mMedal; //6.13 update

        public AllPoolUnit(int _poolIndex)
        {
            // mAllUnits is sized by PoolKind, but the loop below writes seven entries. PoolKind
            // must therefore be at least 7 or the constructor throws, and any slots past the
            // seventh stay null.
            int poolCount = PublicHolder.Instance.GlobalData.PoolKind; //6.13 update
            mAllUnits = new PoolUnit[poolCount]; //6.13 update
            int[] tempFame = { }, tempCoin = { }; //6.13 update
            mMedal = new int[poolCount]; //6.13 update

            for ( int i = 0; i < poolCount; i++ ) //6.13 update
            {
                mMedal[i] = 0;
            }

            // Pool indexes 0 to 7 each choose their own row. Any other index falls back to the
            // same values as pool 0. Pool 0 and the fallback give zero coins in every bracket.
            switch ( _poolIndex )
            {
                case 0: { tempFame = new int[] { 100, 90, 80, 70, 60, 50, 50 }; tempCoin = new int[7]; break; } //6.13 update
                case 1: { tempFame = new int[] { 120, 110, 100, 90, 80, 75, 70 }; tempCoin = new int[] { 3500, 3000, 2500, 2000, 1500, 1000, 1000 }; break; }
                case 2: { tempFame = new int[] { 130, 120, 110, 100, 90, 85, 80 }; tempCoin = new int[] { 6000, 5000, 4000, 3500, 3000, 2500, 2000 }; break; }
                case 3: { tempFame = new int[] { 150, 140, 130, 120, 110, 100, 90 }; tempCoin = new int[] { 8000, 7000, 6000, 5500, 5000, 4500, 4000 }; break; } 
                case 4: { tempFame = new int[] { 170, 160, 150, 140, 130, 120, 110 }; tempCoin = new int[] { 12000, 11000, 10000, 9000, 8000, 7000, 6000 }; break; }
                case 5: { tempFame = new int[] { 190, 180, 170, 160, 150, 140, 130 }; tempCoin = new int[] { 14000, 13000, 12000, 11000, 10000, 9500, 9000 }; break; }
                case 6: { tempFame = new int[] { 210, 200, 190, 180, 170, 160, 150 }; tempCoin = new int[] { 18000, 17000, 16000, 15000, 14000, 13000, 12000 }; break; }
                case 7: { tempFame = new int[] { 230, 220, 210, 200, 190, 180, 170 }; tempCoin = new int[] { 20000, 19000, 18000, 17000, 16000, 15500, 15000 }; break; } //6.13 update
                default: { tempFame = new int[] { 100, 90, 80, 70, 60, 50, 50 }; tempCoin = new int[7]; break; }
            }

            for ( int i = 0; i < 7; i++ )
            {
                mAllUnits[i] = new PoolUnit( tempFame[i], tempCoin[i] );
            }

            // Entry p of each array equals the first-bracket value of pool p's row above. For
            // example, FameReward[2] is 130 and CoinReward[2] is 6000.
            mFameReward = new int[] { 100, 120, 130, 150, 170, 190, 210, 230 };
            mCoinReward = new int[] { 0, 3500, 6000, 8000, 12000, 14000, 18000, 20000 };
        }

        public PoolUnit[] AllUnits
        {
            get
            {
                return mAllUnits;
            }
        }

        public int[] FameReward
        {
            get
            {
                return mFameReward;
            }
        }

        public int[] CoinReward
        {
            get
            {
                return mCoinReward;
            }
        }

        //6.13 update
        public int[] Medal
        {
            get { return mMedal; }
        }

        /// <summary>
        /// Both arguments arrive as text. A parsed index from 1 to PoolKind is treated as 1-based,
        /// so "3" writes slot 2. An unparsable index, or 0, writes slot 0, the same slot as 1. An
        /// unparsable count stores 0.
        /// </summary>
        public void ResetMedalNum( string _idx, string _num )
        {
            int idx = 0;
            if ( !int.TryParse( _idx, out idx ) ) idx = 0;
            if ( idx >= 1 && idx <= PublicHolder.Instance.GlobalData.PoolKind )
                --idx;
            int num = 0;
            if ( !int.TryParse( _num, out num ) ) num = 0;
            mMedal[idx] = num;
        }

        /// <summary>
        /// Maps a rank to a bracket. Ranks 1, 2 and 3 get their own brackets; 4–5, 6–10 and 11–20
        /// share one each; anything else, including 0 and negative ranks, uses the last. For
        /// example, rank 7 in pool 2 gives bracket 4, which is 90 fame.
        /// </summary>
        public int GetFameReward( int _rank )
        {
            if ( _rank == 1 )
            {
                return mAllUnits[0].Fame;
            }
            else if ( _rank == 2 )
            {
                return mAllUnits[1].Fame;
            }
            else if ( _rank == 3 )
            {
                return mAllUnits[2].Fame;
            }
            else if ( _rank >= 4 && _rank <= 5 )
            {
                return mAllUnits[3].Fame;
            }
            else if ( _rank >= 6 && _rank <= 10 )
            {
                return mAllUnits[4].Fame;
            }
            else if ( _rank >= 11 && _rank <= 20 )
            {
                return mAllUnits[5].Fame;
            }
            else
            {
                return mAllUnits[6].Fame;
            }
        }

        /// <summary>
        /// Uses the same brackets as GetFameReward. For example, rank 15 in pool 3 gives bracket 5,
        /// which is 4500 coins.
        /// </summary>
        public int GetCoinReward( int _rank )
        {
            if ( _rank == 1 )
            {
                return mAllUnits[0].Coin;
            }
            else if ( _rank == 2 )
            {
                return mAllUnits[1].Coin;
            }
            else if ( _rank == 3 )
            {
                return mAllUnits[2].Coin;
            }
            else if ( _rank >= 4 && _rank <= 5 )
            {
                return mAllUnits[3].Coin;
            }
            else if ( _rank >= 6 && _rank <= 10 )
            {
                return mAllUnits[4].Coin;
            }
            else if ( _rank >= 11 && _rank <= 20 )
            {
                return mAllUnits[5].Coin;
            }
            else
            {
                return mAllUnits[6].Coin;
            }
        }
    }
	#endregion
	
	#region TimeLimitGift
    /// <summary>
    /// A time-limited gift offer, filled from server text by ResetLimitGift and counted down by
    /// purchases.
    /// </summary>
    public class TimeLimitGift
    {
        private uint mGiftID;
        private uint mBuyCountLeft;
        private string mDisappearDescribe;
        private string mShowValue;
        private uint mJadeCost;
        private bool mIsMessagePayOpen;
        private string mTitle;
        private DateTime mEndTime;
        private string sContent;

        public TimeLimitGift()
        {

        }

        public uint GiftID
        {
            get
            {
                return mGiftID;
            }
        }

        public uint BuyCountLeft
        {
            get
            {
                return mBuyCountLeft;
            }
        }

        public string DisappearDescribe
        {
            get
            {
                return mDisappearDescribe;
            }
        }

        public string ShowValue
        {
            get
            {
                return mShowValue;
            }
        }

        public uint JadeCost
        {
            get
            {
                return mJadeCost;
            }
        }

        public bool IsMessagePayOpen
        {
            get
            {
                return mIsMessagePayOpen;
            }
        }
        public string Title
        {
            get { return mTitle; }
        }

        public DateTime EndTime
        {
            get { return mEndTime; }
        }

        public string Content
        {
            get 
            { 
                return sContent;
            }
        }

        /// <summary>
        /// Parses the fields in order and returns false at the first failure. Fields assigned
        /// before the failure keep their new values. For example, a valid id with a left count of
        /// "0" updates GiftID and then returns false.
        /// </summary>
        public bool ResetLimitGift(string _giftID, string _leftCount, string _disappear, string _showValue, string _jadeCost, string _isMessagePay, string _title, string _secondsLeft, string _content)
        {
            uint theTemp = 0;
            if ( !uint.TryParse( _giftID, out theTemp ) )
            {
                return false;
            }
            mGiftID = theTemp;
            
            if (!uint.TryParse(_leftCount, out theTemp)) { return false; }
            // A zero remaining count is rejected, so a successful reset always leaves at least one
            // purchase.
            if (theTemp <= 0) { return false; }
            mBuyCountLeft = theTemp;

            // The disappear and price texts are not parsed; they are wrapped in fixed display
            // text.
            mDisappearDescribe = "礼包将在 " + _disappear + " 消失";
            mShowValue = "原价:￥" + _showValue;

            if (!uint.TryParse(_jadeCost, out theTemp)) { return false; }
            mJadeCost = theTemp;

            // Any value other than exactly "0" turns this flag on.
            mIsMessagePayOpen = !( _isMessagePay.Equals("0") );

            mTitle = _title;

            if ( !uint.TryParse( _secondsLeft, out theTemp ) )
            {
                return false;
            }
            // The end time is fixed relative to ServerTime at the moment of the reset.
            mEndTime = PublicHolder.Instance.GlobalData.ServerTime.AddSeconds(theTemp);
            sContent = _content;
            return true;
        }

        /// <summary>
        /// Returns true while purchases remain after this one. If it is called with a count of 0,
        /// the unsigned count wraps to uint.MaxValue and the result is true.
        /// </summary>
        public bool OnBuyTimeLimitGift()
        {
            --mBuyCountLeft;
            return ( mBuyCountLeft != 0 );
        }

        public bool CheckIfTimeUp()
        {
            // True only once ServerTime has passed the end time.
            return mEndTime < PublicHolder.Instance.GlobalData.ServerTime;
        }

        /// <summary>
        /// A reload is wanted when the offer has expired or no purchases are left.
        /// </summary>
        public bool CheckIfNeedLoadDataFromServer()
        {
            if ( mEndTime < PublicHolder.Instance.GlobalData.ServerTime || mBuyCountLeft == 0 )
            {
                return true;
            }
            return false;
        }

    }
	#endregion
	
	#region 忍侍战绩结构详细
    /// <summary>
    /// A plain record of one match result. Every field is public and set once by the constructor.
    /// </summary>
    public class NinjaWarHistoryDetail
    {
        public uint roleId;
        public uint pvpScore;
        public uint pvpDistance;
        public uint pvpMode;
        public uint Result;
        public uint Reword;
        public int cupCount;
        public int Score;
        public uint ninjaIndex;
        public uint title;
        public uint costMode;
        public byte[] NickName;
        public int myScore;
        public int SkinIndex;

        public NinjaWarHistoryDetail(uint _roleID, uint _pvpScore, uint _pvpDistance, uint _pvpMode, uint _Result, uint _Reword, int _cupCount, int _Score,uint _ninjaIndex, uint _title, uint _costMode, byte[] _NickName, int _myScore, int _skinIndex)
        {
            roleId = _roleID;
            pvpScore = _pvpScore;
            pvpDistance = _pvpDistance;
            pvpMode = _pvpMode;
            Result = _Result;
            Reword = _Reword;
            cupCount = _cupCount;
            Score = _Score;
            ninjaIndex = _ninjaIndex;
            title = _title;
            costMode = _costMode;
            // Arrays are reference types, so this stores the caller's byte array itself and later
            // changes to it show through.
            NickName = _NickName;
            myScore = _myScore;
            SkinIndex = _skinIndex;
        }

        /// <summary>
        /// Uses the same format as the other Suffix properties, for example ninja 4 with skin 1
        /// gives "4_1".
        /// </summary>
        public string Suffix
        {
            get
            {
                return ( ( int )ninjaIndex ).ToString() + "_" + SkinIndex.ToString();
            }
        }
    }
	#endregion
	
	#region FriendCharacter
    /// <summary>
    /// One character entry for a friend. Note that the constructor takes the skin index as its
    /// third argument, ahead of the weapon fields.
    /// </summary>
    public class FriendDetail
    {
        public uint NinjaIndex;
        public uint NinjaLv;
        public uint WeaponId;
        public uint WeaponLv;
        public int WeaponStar;
        public int SkinIndex;

        public FriendDetail(uint _NinjaIndex, uint _NinjaLv, int _skinIndex, uint _WeaponId, uint _WeaponLv, int _WeaponStar)
        {
            NinjaIndex = _NinjaIndex;
            NinjaLv = _NinjaLv;
            WeaponId = _WeaponId;
            WeaponLv = _WeaponLv;
            WeaponStar = _WeaponStar;
            SkinIndex = _skinIndex;

        }
        public string Suffix
        {
            get
            {
                return ( ( int )NinjaIndex ).ToString() + "_" + SkinIndex.ToString();
            }
        }

    }

    /// <summary>
    /// Groups a friend's characters, dragons and win count.
    /// </summary>
    public class CharacterDetails
    {
        public List<FriendDetail> ListFriendDetail = new List<FriendDetail>();
        public List<ViewDragonInfoData> ListDragon = new List<ViewDragonInfoData>();
        private uint mPvpWin;

        public CharacterDetails(List<FriendDetail> _ListFriendDetail, List<ViewDragonInfoData> _ListDragon, uint _PvpWin)
        {
            // The passed lists replace the ones created by the field initialisers, so passing null
            // leaves the field null.
            ListFriendDetail = _ListFriendDetail;
            ListDragon = _ListDragon;
            PvpWin = _PvpWin;
        }

        public uint PvpWin
        {
            get
            {
                return mPvpWin;
            }
            set
            {
                mPvpWin = value;
            }
        }
    }
	#endregion	
	
	#region PurchasedWin Reward System
    /// <summary>
    /// Tracks the cumulative top-up reward ladder. The threshold, reward and description arrays are
    /// parallel over 13 tiers. AcceptTag is the number of tiers already claimed, which is also the
    /// index of the next tier to claim. CurrentShowTag is the tier being displayed, kept between
    /// AcceptTag and the last tier by its setter.
    /// </summary>
    public class PurchasedJadeRewardSystem
    {
        private int[ ] mJadeRewardTag;
        private int mTotalJade;
        private byte mAcceptTag;
        private byte mTotalRewardKind;
        private byte mCurrentMatchTag;
        private byte mCurrentShowTag;
        private int[,] mAllPurchasedJadeRewards;
        public string[] PurchasedJadeDescribe;
        public string sReceivedAllJadeDescribe;

        public PurchasedJadeRewardSystem(string _totalJade, string _acceptTag)
        {
            // Runs before TotalRewardKind is set, which is why ResetTotalJadeAndAcceptTag writes
            // mCurrentShowTag directly instead of going through the clamping setter.
            ResetTotalJadeAndAcceptTag(_totalJade, _acceptTag);
            mJadeRewardTag = new int[ ] { 20, 100, 300, 500, 1000, 2000, 3500, 6000, 10000, 15000, 20000, 30000, 50000 };
            mTotalRewardKind = ( byte )mJadeRewardTag.Length;
            // Row i holds the reward type and amount for threshold i.
            mAllPurchasedJadeRewards = new int[,] { { 2, 10000 }, { 517, 1 }, { 4, 300 }, { 521, 1 }, { 8888, 2 }, { 2, 100000 }, { 1101, 5 }, { 540, 1 }, { 8888, 5 }, { 1101, 10 }, { 585, 1 }, { 1104, 5 }, { 528, 1 } };
            PurchasedJadeDescribe = new string[] { "忍币*10000", "一把3星绝地光剑", "金鱼*300", "一把4星伏龙笔", "风锤、火锤、雷锤、冰锤各2个", "忍币*100000", "织魂石*5", "一把5星风魔刀", "风锤、火锤、雷锤、冰锤各5个", "织魂石*10", "一把5星冰峰刃", "风之羽*5", "一把5星绝影剑" };
            sReceivedAllJadeDescribe = "您已领取所有充值奖励！";
        }

        public int[] JadeRewardTag
        {
            get { return mJadeRewardTag; }
        }

        public int TotalJade
        {
            get
            {
                return mTotalJade;
            }
            set
            {
                mTotalJade = value;
            }
        }

        public byte AcceptTag
        {
            get
            {
                return mAcceptTag;
            }
            set
            {
                mAcceptTag = value;
            }
        }

        public byte TotalRewardKind
        {
            get
            {
                return mTotalRewardKind;
            }
        }

        public byte CurrentShowTag
        {
            get
            {
                return mCurrentShowTag;
            }
            set
            {
                // Clamps to the range from AcceptTag to the last tier. For example, with AcceptTag
                // 3, setting 1 stores 3 and setting 20 stores 12.
                mCurrentShowTag = ( byte )Mathf.Clamp( ( int )value, ( int )AcceptTag, TotalRewardKind - 1 );
            }
        }

        public int[,] AllPurchasedJadeRewards
        {
            get { return mAllPurchasedJadeRewards; }
        }

        public string GetCurrentDescribe()
        {
            int showTag = CurrentShowTag;
            // Clamped again so that a show tag past the last tier still reads the last
            // description.
            showTag = Mathf.Clamp( showTag, 0, PurchasedJadeDescribe.Length - 1 );
            return PurchasedJadeDescribe[showTag];
        }

        /// <summary>
        /// Returns the threshold of the shown tier, with or without the unit text appended.
        /// </summary>
        public string GetCurrentRequiredNum(bool isRequireJade = true)
        {
            if (isRequireJade)
            {
                int theNum = GetRequireNum();
                return theNum.ToString() + "勾玉";
            }
            else
            {
                return GetRequireNum().ToString();
            }
        }

        public bool isTotalJadeLargeThanCurrent()
        {
            return GetRequireNum() <= TotalJade;
        }

        /// <summary>
        /// A claim is allowed only when the total reaches the shown tier's threshold, the shown
        /// tier is the next unclaimed one, and not every tier has been claimed.
        /// </summary>
        public bool isConditionForAcceptReward()
        {
            return isTotalJadeLargeThanCurrent() && CurrentShowTag == AcceptTag && AcceptTag != TotalRewardKind;
        }

        public string GetCurrentAcceptLv()
        {
            return "领取 Lv." + ( CurrentShowTag + 1 ).ToString();
        }

        private int GetRequireNum()
        {
            int showTag = CurrentShowTag;
            // Clamped so that a show tag past the end reads the last threshold.
            showTag = Mathf.Clamp( showTag, 0, JadeRewardTag.Length - 1 );
            return JadeRewardTag[showTag];
        }

        public string GetCurrentProgressDescribe()
        {
            return TotalJade.ToString() + "/" + GetCurrentRequiredNum( false );
        }

        public float GetCurrentProgress()
        {
            
            // Every threshold is positive, so this never divides by zero. For example, a total of
            // 250 while showing the 300 tier gives about 0.83, and totals above the threshold
            // clamp to 1.
            float percent = ( float )TotalJade / ( float )GetRequireNum();
            PublicHolder.Instance.GlobalData.Logger( " get current percent is " + percent.ToString(), false );
            return Mathf.Clamp( percent, 0f, 1f );
        }

        public bool isLastJadeReward()
        {
            // True when the next tier to claim is the last one, index 12.
            return AcceptTag == TotalRewardKind - 1;
        }

        public bool isReceivedAllJadeRewards()
        {
            PublicHolder.Instance.GlobalData.Logger( " is received all rewards " + AcceptTag.ToString() + " total rewards kind is " + TotalRewardKind.ToString(), false );
            // Every tier counts as claimed once AcceptTag reaches 13.
            return AcceptTag >= TotalRewardKind;
        }

        public void ConfirmReceivedCurrentJade()
        {
            // Goes through the clamping setter. Raising AcceptTag before this call therefore moves
            // the display to the new next tier.
            CurrentShowTag = AcceptTag;          
        }

        /// <summary>
        /// Counts how many thresholds the total has reached, recomputed on each read. For example,
        /// a total of 450 reaches 20, 100 and 300, giving 3.
        /// </summary>
        public byte CurrentRewardTag
        {
            get
            {
                mCurrentMatchTag = 0;
                for ( int i = 0; i < JadeRewardTag.Length; i++ )
                {
                    if ( TotalJade >= JadeRewardTag[i] )
                    {
                        ++mCurrentMatchTag;
                    }
                }
                return mCurrentMatchTag;
            }
        }

        public int GetCurrentRewardType()
        {
            // Indexes the table by CurrentShowTag without clamping, so it is valid for show tags 0
            // to 12.
            return AllPurchasedJadeRewards[CurrentShowTag, 0];
        }

        public int GetCurrentRewardNum()
        {
            return AllPurchasedJadeRewards[CurrentShowTag, 1];
        }

        /// <summary>
        /// Unparsable text becomes 0 for either value. The accept tag must fit in a byte, so "300"
        /// fails to parse and gives 0. Both tags are set to the same value, bypassing the clamping
        /// setter.
        /// </summary>
        public void ResetTotalJadeAndAcceptTag( string _totalJade, string _acceptTag )
        {            
            int theTempTotalJade = 0;
            if ( !int.TryParse( _totalJade, out theTempTotalJade ) )
            {
                theTempTotalJade = 0;
            }
            mTotalJade = theTempTotalJade;

            byte theTempAccceptTag = 0;
            if ( !byte.TryParse( _acceptTag, out theTempAccceptTag ) )
            {
                theTempAccceptTag = 0;
            }
            mAcceptTag = mCurrentShowTag = theTempAccceptTag;
        }
    }
	#endregion
}
