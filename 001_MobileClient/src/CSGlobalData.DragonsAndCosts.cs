using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx.Json;

public partial class CSGlobalData : MonoBehaviour {

	public partial class DragonProperty {

		/// <summary>
		/// A mount levels up to EvolveLevel; past it only once evolved, up to maxLevel.
		/// </summary>
		const byte EvolveLevel = 10;

		DragonName name;

		byte mLevel;

		readonly UnlockType unlockType;

		// Masked with myuintSecretor, like the ninjas' unlock cost.
		readonly uint iUnlockCost;

		readonly int mFlyDistance;

		readonly int mMaxLevel;

		readonly string mNickName;

		readonly string mNickNameEvolve;

		readonly string mAblityEvolve;

		readonly int mMatrialNameEvolve;

		readonly int mNeedMatrialNumEvolve;

		int mFeedNum;

		bool mHasFeed;

		DateTime mTimeToGetReward;

		/// <summary>
		/// Save-data constructor: index is the DragonName value, _lv the level column (0 or
		/// unparsable means locked).
		/// </summary>
		public DragonProperty(int index, string _lv) : this((DragonName)index, 0) {

			Reset(_lv);
		}

		/// <summary>
		/// Builds the fixed data of one mount at the given level. Nothing (index 0) is the empty
		/// slot: no cost, no distance and never unlocked by itself.
		/// </summary>
		public DragonProperty(DragonName _name, int _level) {

			name = _name;
			mLevel = (byte)Mathf.Clamp(_level, 0, byte.MaxValue);
			mFeedNum = 0;
			mHasFeed = false;
			mTimeToGetReward = DateTime.Now;
			mMaxLevel = maxDragonLevel;
			switch (name) {
				// The starter mount: free, evolves with up1.
				case DragonName.BlackDragon:
					unlockType = UnlockType.ByNothing;
					iUnlockCost = 0 ^ PublicHolder.Instance.GlobalData.myuintSecretor;
					mFlyDistance = 800;
					mNickName = "黑龙";
					mNickNameEvolve = "熔岩黑龙";
					mAblityEvolve = "[熔岩护盾]：跟随作战，定时召唤熔岩护盾保护忍者";
					mMatrialNameEvolve = (int)TreasureName.up1;
					mNeedMatrialNumEvolve = 10;
					break;
				case DragonName.GreenDragon:
					unlockType = UnlockType.ByCoin;
					iUnlockCost = 30000 ^ PublicHolder.Instance.GlobalData.myuintSecretor;
					mFlyDistance = 1000;
					mNickName = "金龙";
					mNickNameEvolve = "雷霆金龙";
					mAblityEvolve = "[雷霆之怒]：跟随作战，前方怪物众多时降下雷电";
					mMatrialNameEvolve = (int)TreasureName.up2;
					mNeedMatrialNumEvolve = 15;
					break;
				case DragonName.CuteDragon:
					unlockType = UnlockType.ByJade;
					iUnlockCost = 300 ^ PublicHolder.Instance.GlobalData.myuintSecretor;
					mFlyDistance = 1200;
					mNickName = "萌龙";
					mNickNameEvolve = "天空萌龙";
					mAblityEvolve = "[天空之刃]：跟随作战，定时发射风刃击杀怪物";
					mMatrialNameEvolve = (int)TreasureName.up3;
					mNeedMatrialNumEvolve = 20;
					break;
				// Unlocked by collecting feathers, which are its pieces.
				case DragonName.Phenix:
					unlockType = UnlockType.ByPiece;
					iUnlockCost = 100 ^ PublicHolder.Instance.GlobalData.myuintSecretor;
					mFlyDistance = 1500;
					mNickName = "凤凰";
					mNickNameEvolve = "不死凤凰";
					mAblityEvolve = "[浴火重生]：跟随作战，赋予忍者火焰之力";
					mMatrialNameEvolve = (int)TreasureName.up4;
					mNeedMatrialNumEvolve = 25;
					break;
				// Bought with fish (or won in the lottery); it has no evolved form, so it stops
				// at EvolveLevel.
				case DragonName.Satan:
					unlockType = UnlockType.ByFish;
					iUnlockCost = 888 ^ PublicHolder.Instance.GlobalData.myuintSecretor;
					mFlyDistance = 2000;
					mNickName = "魔王";
					mNickNameEvolve = "魔王";
					mAblityEvolve = string.Empty;
					mMatrialNameEvolve = 0;
					mNeedMatrialNumEvolve = 0;
					mMaxLevel = EvolveLevel;
					break;
				default:
					unlockType = UnlockType.ByOther;
					iUnlockCost = 0 ^ PublicHolder.Instance.GlobalData.myuintSecretor;
					mFlyDistance = 0;
					mNickName = string.Empty;
					mNickNameEvolve = string.Empty;
					mAblityEvolve = string.Empty;
					mMatrialNameEvolve = 0;
					mNeedMatrialNumEvolve = 0;
					mMaxLevel = 0;
					break;
			}
		}

		public DragonName Name {
			get { return name; }
		}

		/// <summary>
		/// The plain level; 0 means locked.
		/// </summary>
		public byte Level {
			get { return mLevel; }
			set { mLevel = value; }
		}

		public bool IsLocked {
			get { return mLevel <= 0; }
		}

		public UnlockType TypeOfUnlock {
			get { return unlockType; }
		}

		public uint UnlockCost {
			get { return iUnlockCost ^ PublicHolder.Instance.GlobalData.myuintSecretor; }
		}

		/// <summary>
		/// Pieces held toward a piece unlock: the phoenix's pieces are feathers.
		/// </summary>
		public uint HavePiece {
			get {
				if (unlockType != UnlockType.ByPiece || PublicHolder.Instance.GlobalData.Treasure == null) {
					return 0;
				}
				return (uint)Mathf.Max(0, PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Feather));
			}
		}

		public int FlyDistance {
			get { return mFlyDistance; }
		}

		public int maxLevel {
			get { return mMaxLevel; }
		}

		/// <summary>
		/// The cap that applies now: EvolveLevel until evolved, maxLevel after.
		/// </summary>
		public int currentMaxLevel {
			get { return isEvolve ? mMaxLevel : Mathf.Min(EvolveLevel, mMaxLevel); }
		}

		public bool isEvolve {
			get { return mLevel > EvolveLevel; }
		}

		public string NickName {
			get { return mNickName; }
		}

		public string NickNameEvolve {
			get { return mNickNameEvolve; }
		}

		public string ablityEvolve {
			get { return mAblityEvolve; }
		}

		/// <summary>
		/// The TreasureName value of the evolve material.
		/// </summary>
		public int matrialNameEvolve {
			get { return mMatrialNameEvolve; }
		}

		public int needMatrialNumEvolve {
			get { return mNeedMatrialNumEvolve; }
		}

		/// <summary>
		/// The score bonus in percent from the bonus table row of the current level (level 0
		/// reads row 1). isTotalScore gives the share that counts toward the whole score, 35% of
		/// the mount's own bonus, as the dragon screen shows beside it.
		/// </summary>
		public int DragonScoreAdd(bool isTotalScore) {

			MobileClient.TableManager tableMgr = MobileClient.SystemEnv.GetInstance().GetManager<MobileClient.TableManager>();
			if (tableMgr == null) {
				return 0;
			}
			MobileClient.DragonAdditionTable addTable = tableMgr.GetTable<MobileClient.DragonAdditionTable>();
			if (addTable == null) {
				return 0;
			}
			MobileClient.DragonAddition itemData = addTable.GetRecordByKey((byte)Mathf.Max(1, mLevel));
			if (itemData == null) {
				return 0;
			}
			int score;
			switch (name) {
				case DragonName.BlackDragon: score = itemData.ScoreAdd_1; break;
				case DragonName.GreenDragon: score = itemData.ScoreAdd_2; break;
				case DragonName.CuteDragon: score = itemData.ScoreAdd_3; break;
				case DragonName.Phenix: score = itemData.ScoreAdd_4; break;
				case DragonName.Satan: score = itemData.ScoreAdd_5; break;
				default: score = 0; break;
			}
			return isTotalScore ? (int)(score * 0.35) : score;
		}

		public int FeedNum {
			get { return mFeedNum; }
		}

		/// <summary>
		/// True while a feed is running or its reward is waiting to be claimed.
		/// </summary>
		public bool HasFeed {
			get { return mHasFeed; }
		}

		public DateTime TimeToGetReward {
			get { return mTimeToGetReward; }
		}

		/// <summary>
		/// Takes the feed state the server sends for this mount: _hasFeed ("0" none, else a feed
		/// is pending), _secondsLeft until its reward can be claimed, and _feedNum feeds left.
		/// Unparsable values count as 0.
		/// </summary>
		public void ResetFeedState(string _hasFeed, string _secondsLeft, string _feedNum) {

			int hasFeed = 0;
			if (!int.TryParse(_hasFeed, out hasFeed)) {
				hasFeed = 0;
			}
			mHasFeed = hasFeed != 0;
			int secondsLeft = 0;
			if (!int.TryParse(_secondsLeft, out secondsLeft) || secondsLeft < 0) {
				secondsLeft = 0;
			}
			mTimeToGetReward = DateTime.Now.AddSeconds(secondsLeft);
			int feedNum = 0;
			if (!int.TryParse(_feedNum, out feedNum) || feedNum < 0) {
				feedNum = 0;
			}
			mFeedNum = feedNum;
		}

		/// <summary>
		/// True when an unlocked mount has a feed whose reward can be claimed now.
		/// </summary>
		public bool CheckIfFeedReward() {

			return !IsLocked && mHasFeed && DateTime.Now >= mTimeToGetReward;
		}

		/// <summary>
		/// Returns an empty string once the reward time has passed, so callers can treat empty as
		/// ready.
		/// </summary>
		public string GetTimeLeft() {

			var strTime = "";

			if (DateTime.Now <= TimeToGetReward) {

				// DateTime.Now is read twice, so the span can be slightly smaller than the check
				// above saw.
				var ts = TimeToGetReward - DateTime.Now;

				strTime = PublicHolder.Instance.GlobalData.GetTimeLeftBySpan(ts);
			}

			return strTime;
		}

		public void Unlock() {

			Level = 1;
		}

		public void Reset(string _lv) {

			byte result = 0;

			// An unparsable level or one outside 0..255 resets to 0.
			if (byte.TryParse(_lv, out result) == false) {
				result = 0;
			}

			Level = result;
		}
	}

	public class SwordUpgradeCost {

		public SwordUpgradeCost() {

		}

		private int mCoinCost;

		private int mHammerCost;

		public int CoinCost{

			get{
				// The stored field holds the masked value; reading XORs it with myintSecretor, so
				// the setter must be given an already-masked number.
				return mCoinCost ^ PublicHolder.Instance.GlobalData.myintSecretor;
			}

			set{
				mCoinCost = value;
			}
		}

		public int HammerCost{

			get{
				return mHammerCost ^ PublicHolder.Instance.GlobalData.myintSecretor;
			}

			set{
				mHammerCost = value;
			}
		}
	}

	public class NinjaUpgradeCost {

		/// <summary>
		/// Both arguments are taken as masked values; Coin and Jade unmask on read.
		/// </summary>
		public NinjaUpgradeCost(int coin, int jade) {

			mCoin = coin;
			mJade = jade;
		}

		private int mJade;

		public int mCoin;

		public uint Jade{
			get{
				// The cast to uint turns a negative unmasked result into a large value.
				return (uint)(mJade ^ PublicHolder.Instance.GlobalData.myintSecretor);
			}
		}

		public uint Coin{
			get{
				return (uint)(mCoin ^ PublicHolder.Instance.GlobalData.myintSecretor);
			}
		}

		public void SetCost(int _coin , int jade) {
			mCoin = _coin;
			mJade = jade;
		}
	}
		public class NinjaUnlockSkinTreasure{
			public  NinjaUnlockSkinTreasure(TreasureName _treasure , int _num){
				mTreasure = _treasure;
				mTreasureNum = _num;
			}
			
			private TreasureName mTreasure;
			
			private int mTreasureNum;
			
			public TreasureName Treasure{
				get{
					return mTreasure;
				}
			}
			
			public int TreasureNum{
				get{
					return mTreasureNum;
				}
			}
			
		}
	public partial class NinjaProperty {
		
		NinjaName name;
		
		int mLevel;

		ulong mWeaponInstID;

		int mWeaponID;

		int mWeaponLevel;

		DragonName dragon;
		
		int mIsLocked;

		UnlockType unlockType;

		readonly uint iUnlockCost;

		uint iHavePiece;

		readonly int[] NextLevelCoinCost;

		readonly int[] NextLevelJadeCost;

		CSGlobalData.NinjaUpgradeCost ninjaUpgradeCost;

		int[] mMaxLevel;

		byte mNinjaStar;
		
		PropertyName mProperty;

		byte mSkinIndex;

		List<byte> mAllNinjaSkin;

		int[] mPutOnSkinLevel;

		readonly float [][] skillTimeBound;
		
		readonly float[] maxSkillBound;

		List<CSGlobalData.NinjaUnlockSkinTreasure> mUnlockSkinTreasure1;

		string[] mSkillDescribe;
		
		int[] mUnlockSkillLevel;
		}
}
