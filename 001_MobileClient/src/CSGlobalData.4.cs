using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx.Json;

public partial class CSGlobalData : MonoBehaviour {

	public partial class DragonProperty {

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
