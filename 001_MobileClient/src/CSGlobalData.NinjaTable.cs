/*
 * Builds the fixed per-character configuration for a roster of playable ninja. The nested
 * NinjaProperty constructor takes an index, forces it into the range that GlobalData.NinjaKind
 * allows, and fills in upgrade-cost tables, skill unlock levels, skill descriptions, skin
 * requirements, the unlock method and price, level caps, a star rating and skill timing pairs. No
 * number is stored plainly. Integers are XORed with GlobalData.myintSecretor or myuintSecretor,
 * floats have myfloatSecretor subtracted, and integer arrays are passed through
 * GlobalData.EncrptyInts. Every value reads PublicHolder.Instance.GlobalData, so that instance and
 * its mask fields must be ready before any NinjaProperty is created.
 */
using UnityEngine;
using System.Collections.Generic;
public partial class CSGlobalData : MonoBehaviour
{
	public partial class NinjaProperty
	{
		/// <summary>
		/// Fields shared by every character are set first, then the switch fills the ones that
		/// depend on the character. An index below zero, or at or above GlobalData.NinjaKind, is
		/// replaced by 0. For example, _nn = -3 or _nn = NinjaKind both produce the data for
		/// NinjaName value 0. Each call reads the masks from PublicHolder.Instance.GlobalData
		/// again, so instances built under different mask values hold different stored numbers.
		/// </summary>
		public NinjaProperty(int _nn)  //_nn  NinjaType
		{
			// Both components start as a masked zero. Since 0 ^ m equals m, XORing the stored
			// value with myintSecretor again gives back 0.
			ninjaUpgradeCost = new NinjaUpgradeCost(0 ^ PublicHolder.Instance.GlobalData.myintSecretor, 0 ^ PublicHolder.Instance.GlobalData.myintSecretor);
			// Every character starts with a single skin entry, byte 0. No branch of the switch
			// adds to this list.
			List<byte> tempSkin = new List<byte>();tempSkin.Add((byte)0);
			mAllNinjaSkin = tempSkin;
			// These six bounds are the same for every character. Each is stored as the literal
			// minus myfloatSecretor, so adding the mask back recovers the literal up to float
			// rounding. For example, 7.9 - m plus m gives 7.9.
			maxSkillBound = new float[]
			{
				7.9f- PublicHolder.Instance.GlobalData.myfloatSecretor, 25.6f- PublicHolder.Instance.GlobalData.myfloatSecretor,
				23.4f- PublicHolder.Instance.GlobalData.myfloatSecretor, 25.0f- PublicHolder.Instance.GlobalData.myfloatSecretor, 
				26.0f- PublicHolder.Instance.GlobalData.myfloatSecretor, 5.7f- PublicHolder.Instance.GlobalData.myfloatSecretor
			};
			// Each instance gets its own list. Every case except default appends one or two
			// treasure requirements to it.
			mUnlockSkinTreasure1 = new List<NinjaUnlockSkinTreasure>();
			// This check only bounds the index by NinjaKind. It does not test that the value names
			// a case below, so an in-range index without a case falls to default.
			if (_nn < 0 || _nn >= PublicHolder.Instance.GlobalData.NinjaKind)
			{
				_nn = 0;
			}
			// The cast to the enum is unchecked. Any int in the clamped range becomes a NinjaName
			// value, whether or not the enum defines it.
			name = (NinjaName)_nn;
			// Each case assigns its own fresh arrays, so no two instances share a cost or timing
			// table.
			switch (name)
			{
				case NinjaName.XiaoHei:
				{
					// Three skill unlock levels, 30, 60 and 90. They are masked through
					// EncrptyInts instead of an inline XOR.
					mUnlockSkillLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 30, 60, 90 });
					// Four description slots against three unlock levels. Here slot 0 is an empty
					// string.
					mSkillDescribe = new string[] { "", "[替身大师]：出场自带一个卷轴", "[炎魂守卫]：出场自带一个火焰卷轴，受到伤害时爆炸清屏，并召唤炎魂守卫", "[火焰替身]：吃到的卷轴会变成火焰卷轴" };		
					// One skin-wear level per character. Here it is 60, equal to the lower level
					// cap.
					mPutOnSkinLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 60 });
					// Each entry pairs a treasure type with a required count: 5 of the first and
					// 10 of the second.
					mUnlockSkinTreasure1.Add(new NinjaUnlockSkinTreasure(TreasureName.HuoWenShi, 5));
					mUnlockSkinTreasure1.Add(new NinjaUnlockSkinTreasure(TreasureName.ZhiHunShi, 10));
					mProperty = PropertyName.Fire;
					// Only this branch assigns mIsLocked, and it stores a masked zero the same way
					// as the upgrade cost.
					mIsLocked = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor;
					// ByNothing comes with an unlock cost of masked zero. Every other branch sets
					// a non-zero cost.
					unlockType = UnlockType.ByNothing;
					// Unlock prices use the unsigned mask myuintSecretor, while the level caps use
					// myintSecretor. Each value must be unmasked with the mask it was stored
					// under.
					iUnlockCost = 0 ^ PublicHolder.Instance.GlobalData.myuintSecretor;		
					// Two caps, 60 and 100. XOR is its own inverse, so (60 ^ m) ^ m == 60 for any
					// mask m.
					mMaxLevel = new int[2]{60 ^ PublicHolder.Instance.GlobalData.myintSecretor, 100 ^ PublicHolder.Instance.GlobalData.myintSecretor};

					// The star rating is stored plainly, unlike the fields around it.
					mNinjaStar = 1;
					// 99 coin costs, one fewer than the higher cap of 100. The step between
					// entries grows in bands: 50s up to 500, then 100s, 150s, 200s, 250s and 300s
					// up to 10200, then 500s, 800s and 1000s up to 43500.
					NextLevelCoinCost = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 50, 100, 150, 200, 250, 300, 350, 400, 450, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1650, 1800, 1950, 2100, 2250, 2400, 2550, 2700, 2850, 3000, 3200, 3400, 3600, 3800, 4000, 4200, 4400, 4600, 4800, 5000, 5250, 5500, 5750, 6000, 6250, 6500, 6750, 7000, 7250, 7500, 7800, 8100, 8400, 8700, 9000, 9300, 9600, 9900, 10200, 11000, 11500, 12000, 12500, 13000, 13500, 14000, 14500, 15000, 15500, 16300, 17100, 17900, 18700, 19500, 20300, 21100, 21900, 22700, 23500, 24500, 25500, 26500, 27500, 28500, 29500, 30500, 31500, 32500, 33500, 34500, 35500, 36500, 37500, 38500, 39500, 40500, 41500, 42500, 43500 });
					// 40 jade costs, rising by 10 every four entries and then every five entries.
					// This table is shorter than the coin table.
					NextLevelJadeCost = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 10, 10, 10, 10, 20, 20, 20, 20, 30, 30, 30, 30, 40, 40, 40, 40, 50, 50, 50, 50, 60, 60, 60, 60, 60, 70, 70, 70, 70, 70, 80, 80, 80, 80, 80, 90, 90, 90, 90, 90 });
					// Six pairs per character, the same row count as maxSkillBound. Every element
					// is masked by subtraction, including the negative second value of the last
					// pair: -0.3 is stored as -0.3 - m.
					skillTimeBound = new float[][]
					{
						new float[] { 2- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.2f- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 9- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.8f- PublicHolder.Instance.GlobalData.myfloatSecretor },
						new float[] { 6- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.4f- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 7- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.6f- PublicHolder.Instance.GlobalData.myfloatSecretor },
						new float[] { 0- PublicHolder.Instance.GlobalData.myfloatSecretor, 1- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 15- PublicHolder.Instance.GlobalData.myfloatSecretor, -0.3f- PublicHolder.Instance.GlobalData.myfloatSecretor }
					};
				}
				break;
				case NinjaName.AJMD:
				{
					// Same unlock levels as XiaoHei, but only slot 1 of the descriptions below has
					// text.
					mUnlockSkillLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 30, 60, 90 });
					mSkillDescribe = new string[] { "", "[风样男子]：使用风球额外加1秒", "", "" };		
					mPutOnSkinLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 60 });
					// Twice XiaoHei's treasure counts, 10 and 20, of the same two treasure types.
					mUnlockSkinTreasure1.Add(new NinjaUnlockSkinTreasure(TreasureName.HuoWenShi, 10));
					mUnlockSkinTreasure1.Add(new NinjaUnlockSkinTreasure(TreasureName.ZhiHunShi, 20));
					mProperty = PropertyName.Wind;
					// 59 coin costs, the first 59 entries of XiaoHei's table, one fewer than the
					// lower cap of 60.
					NextLevelCoinCost = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 50, 100, 150, 200, 250, 300, 350, 400, 450, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1650, 1800, 1950, 2100, 2250, 2400, 2550, 2700, 2850, 3000, 3200, 3400, 3600, 3800, 4000, 4200, 4400, 4600, 4800, 5000, 5250, 5500, 5750, 6000, 6250, 6500, 6750, 7000, 7250, 7500, 7800, 8100, 8400, 8700, 9000, 9300, 9600, 9900, 10200 });
					// 20 jade costs: 10 to 55 in steps of 5, then 60 to 150 in steps of 10.
					NextLevelJadeCost = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150 });
					unlockType = UnlockType.ByCoin;
					// A coin unlock at 8000, masked with myuintSecretor like every other unlock
					// price.
					iUnlockCost = 8000 ^ PublicHolder.Instance.GlobalData.myuintSecretor;	
					// Same caps as XiaoHei.
					mMaxLevel = new int[2]{60 ^ PublicHolder.Instance.GlobalData.myintSecretor, 100 ^ PublicHolder.Instance.GlobalData.myintSecretor};
					mNinjaStar = 1;
					// Same six-pair shape as XiaoHei. Only some of the values differ.
					skillTimeBound = new float[][]
					{
						new float[] { 2.5f- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.2f- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 7- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.5f- PublicHolder.Instance.GlobalData.myfloatSecretor },
						new float[] { 5- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.4f- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 7- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.5f- PublicHolder.Instance.GlobalData.myfloatSecretor },
						new float[] { 0- PublicHolder.Instance.GlobalData.myfloatSecretor, 1- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 15- PublicHolder.Instance.GlobalData.myfloatSecretor, -0.5f- PublicHolder.Instance.GlobalData.myfloatSecretor }
					};
				}
				break;
				case NinjaName.TieJia:
				{
					mUnlockSkillLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 30, 60, 90 });
					// The description texts and treasure counts here are identical to those in the
					// default branch.
					mSkillDescribe = new string[] { "[激能之术]：受到伤害可获得大量能量束", "[充能之术]：出场+30%能量", "", "" };		
					mPutOnSkinLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 60 });	
					mUnlockSkinTreasure1.Add(new NinjaUnlockSkinTreasure(TreasureName.HuoWenShi, 10));
					mUnlockSkinTreasure1.Add(new NinjaUnlockSkinTreasure(TreasureName.ZhiHunShi, 20));
					mProperty = PropertyName.Thunder;						
					// 79 coin costs, one fewer than the single cap of 80. The band steps are 80,
					// 160, 240, 320 and 400.
					NextLevelCoinCost = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 160, 240, 320, 400, 480, 560, 640, 720, 800, 880, 1040, 1200, 1360, 1520, 1680, 1840, 2000, 2160, 2320, 2480, 2720, 2960, 3200, 3440, 3680, 3920, 4160, 4400, 4640, 4880, 5200, 5520, 5840, 6160, 6480, 6800, 7120, 7440, 7760, 8080, 8480, 8880, 9280, 9680, 10100, 10500, 10900, 11300, 11700, 12100, 12500, 12900, 13300, 13700, 14100, 14500, 14900, 15300, 15700, 16100, 16500, 16900, 17300, 17700, 18100, 18500, 18900, 19300, 19700, 20100, 20500, 20900, 21300, 21700, 22100, 22500, 22900, 23300, 23700 });
					// 20 jade costs, the same as the first 20 entries of XiaoHei's jade table.
					NextLevelJadeCost = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 10, 10, 10, 10, 20, 20, 20, 20, 30, 30, 30, 30, 40, 40, 40, 40, 50, 50, 50, 50 });
					unlockType = UnlockType.ByCoin;
					// A coin unlock at 30000.
					iUnlockCost = 30000 ^ PublicHolder.Instance.GlobalData.myuintSecretor;	
					// Both cap entries are 80, so the two slots do not differ for this character.
					mMaxLevel = new int[2]{80 ^ PublicHolder.Instance.GlobalData.myintSecretor, 80 ^ PublicHolder.Instance.GlobalData.myintSecretor};
					// Star rating 2, one above the two preceding characters.
					mNinjaStar = 2;
					skillTimeBound = new float[][]
					{
						new float[] { 2- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.2f- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 7- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.6f- PublicHolder.Instance.GlobalData.myfloatSecretor },
						new float[] { 8- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.5f- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 7- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.6f- PublicHolder.Instance.GlobalData.myfloatSecretor },
						new float[] { 5- PublicHolder.Instance.GlobalData.myfloatSecretor, 1- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 15- PublicHolder.Instance.GlobalData.myfloatSecretor, -0.3f- PublicHolder.Instance.GlobalData.myfloatSecretor }
					};
				}
				break;
				case NinjaName.XiaoShimei:
				{
					// From here on the unlock levels move to 40, 70 and 100. Baifa and JueYing
					// change them again.
					mUnlockSkillLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 40, 70, 100 });
					mSkillDescribe = new string[] { "[三段跳跃]：可在空中进行三段跳跃", "[点金之术]：所有银币变成金币", "[水灵之佑]：释放水系技能得分翻倍", "[封魔召唤]：吃到水球会变成封魔冰盾" };					
					// Skin-wear level 70, the same as the lower cap is not: the caps below are 100
					// and 120.
					mPutOnSkinLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 70 });					
					// This requirement uses a different first treasure type from the earlier
					// characters, needing 10, plus 30 of the shared second type.
					mUnlockSkinTreasure1.Add(new NinjaUnlockSkinTreasure(TreasureName.ShuiZhiLin, 10));
					mUnlockSkinTreasure1.Add(new NinjaUnlockSkinTreasure(TreasureName.ZhiHunShi, 30));
					mProperty = PropertyName.Water;
					
					// 119 coin costs across these four lines, one fewer than the higher cap of
					// 120. The monkey case reuses this table unchanged. Yaoji, Sigui and Baifa
					// extend it with ten more entries.
					NextLevelCoinCost = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 240, 360, 480, 600, 720, 840, 960, 1080, 1200, 1320, 1560, 1800, 2040, 2280, 2520, 2760, 3000, 3240, 3480, 3720, 4080, 4440, 4800, 5160, 5520, 5880, 6240, 6600, 6960, 7320, 7700, 8100, 8500, 8900, 9300, 9700, 10100, 10500, 10900, 11300, 11700, 12100,
						12500, 13000, 13500, 14000, 14500, 15000, 15500, 16000, 16500, 17000, 17500, 18000, 18500, 19000, 19500, 20000, 20500, 21200, 21700, 22200, 22700, 23200, 23700, 24200, 24700, 25200, 25700, 26200, 26700, 27100, 27500, 27900, 28300, 28700, 29100, 29500, 29900, 30300, 30700, 
						31100, 31500, 31900, 32300, 32700, 33100, 33500, 33900, 35000, 36000, 37000, 38000, 39000, 40000, 41000, 42000, 43000, 44000, 45000, 46000, 47000, 48000, 49000, 50000, 51000, 52000, 
						53000, 54000, 55000, 56000, 57000, 58000, 59000, 60000, 61000, 62000, 63000, 64000 });
					
					// 60 jade costs: XiaoHei's 40 followed by twenty entries of 100.
					NextLevelJadeCost = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 10, 10, 10, 10, 20, 20, 20, 20, 30, 30, 30, 30, 40, 40, 40, 40, 50, 50, 50, 50, 60, 60, 60, 60, 60, 70, 70, 70, 70, 70, 80, 80, 80, 80, 80, 90, 90, 90, 90, 90, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100 });
					// Unlocked with jade at a price of 980.
					unlockType = UnlockType.ByJade;
					iUnlockCost = 980 ^ PublicHolder.Instance.GlobalData.myuintSecretor;			
					// Caps of 100 and 120.
					mMaxLevel = new int[2]{100 ^ PublicHolder.Instance.GlobalData.myintSecretor, 120 ^ PublicHolder.Instance.GlobalData.myintSecretor};
					// Star rating 3, the same as monkey.
					mNinjaStar = 3;
					// The last pair keeps the negative second value. Its first value is 12 here,
					// where earlier characters have 15.
					skillTimeBound = new float[][]
					{
						new float[] { 2.5f- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.2f- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 7- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.8f- PublicHolder.Instance.GlobalData.myfloatSecretor },
						new float[] { 7- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.5f- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 9- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.8f- PublicHolder.Instance.GlobalData.myfloatSecretor },
						new float[] { 5- PublicHolder.Instance.GlobalData.myfloatSecretor, 1- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 12- PublicHolder.Instance.GlobalData.myfloatSecretor, -0.3f- PublicHolder.Instance.GlobalData.myfloatSecretor }
					};
				}
				break;
				case NinjaName.Yaoji:
				{
					// Same unlock levels as XiaoShimei, but only the first two description slots
					// have text.
					mUnlockSkillLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 40, 70, 100 });
					mSkillDescribe = new string[] { "[涓涓细流]：技能槽会随时间缓慢恢复，释放忍术时会获得2倍分数加成", "[噬金之蛇]：使用龙毫笔时会将神龙变为灵蛇，能将怪物变为金子吞噬", "", "" };
					mPutOnSkinLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 70 });	
					// A single treasure requirement with a count of 100, where most characters
					// have two entries.
					mUnlockSkinTreasure1.Add(new NinjaUnlockSkinTreasure(TreasureName.LingSheZhang, 100));
					mProperty = PropertyName.Water;						

					// 129 coin costs: XiaoShimei's 119 followed by 65000 to 74000 in steps of
					// 1000.
					NextLevelCoinCost = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 240, 360, 480, 600, 720, 840, 960, 1080, 1200, 1320, 1560, 1800, 2040, 2280, 2520, 2760, 3000, 3240, 3480, 3720, 4080, 4440, 4800, 5160, 5520, 5880, 6240, 6600, 6960, 7320, 7700, 8100, 8500, 8900, 9300, 9700, 10100, 10500, 10900, 11300, 11700, 12100,
						12500, 13000, 13500, 14000, 14500, 15000, 15500, 16000, 16500, 17000, 17500, 18000, 18500, 19000, 19500, 20000, 20500, 21200, 21700, 22200, 22700, 23200, 23700, 24200, 24700, 25200, 25700, 26200, 26700, 27100, 27500, 27900, 28300, 28700, 29100, 29500, 29900, 30300, 30700, 
						31100, 31500, 31900, 32300, 32700, 33100, 33500, 33900, 35000, 36000, 37000, 38000, 39000, 40000, 41000, 42000, 43000, 44000, 45000, 46000, 47000, 48000, 49000, 50000, 51000, 52000, 
						53000, 54000, 55000, 56000, 57000, 58000, 59000, 60000, 61000, 62000, 63000, 64000, 65000, 66000, 67000, 68000, 69000, 70000, 71000, 72000, 73000, 74000 });
					
					// Jade costs continue the 100 band for ten more entries than XiaoShimei's
					// table.
					NextLevelJadeCost = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 10, 10, 10, 10, 20, 20, 20, 20, 30, 30, 30, 30, 40, 40, 40, 40, 50, 50, 50, 50, 60, 60, 60, 60, 60, 70, 70, 70, 70, 70, 80, 80, 80, 80, 80, 90, 90, 90, 90, 90, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100 });
					// The masked cost is 100 here, the same as for JueYing, the only other ByGoods
					// character.
					unlockType = UnlockType.ByGoods;
					iUnlockCost = 100 ^ PublicHolder.Instance.GlobalData.myuintSecretor;
					// Both cap entries are 120.
					mMaxLevel = new int[2]{120 ^ PublicHolder.Instance.GlobalData.myintSecretor, 120 ^ PublicHolder.Instance.GlobalData.myintSecretor};
					// Star rating 5, the same as Baifa.
					mNinjaStar = 5;
					skillTimeBound = new float[][]
					{
						new float[] { 3- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.2f- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 8- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.8f- PublicHolder.Instance.GlobalData.myfloatSecretor },
						new float[] { 7- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.5f- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 10- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.85f- PublicHolder.Instance.GlobalData.myfloatSecretor },
						new float[] { 5- PublicHolder.Instance.GlobalData.myfloatSecretor, 1- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 12- PublicHolder.Instance.GlobalData.myfloatSecretor, -0.3f- PublicHolder.Instance.GlobalData.myfloatSecretor }
					};
				}
				break;
				case NinjaName.monkey:
				{
					mUnlockSkillLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 40, 70, 100 });
					// All four description slots have text.
					mSkillDescribe = new string[] { "[筋斗云]：二段跳后可召唤筋斗云飞行", "[引金之术]：筋斗云期间会自动吸收忍币", "[腾云驾雾]：使用筋斗云飞行时可以放出闪电消灭敌人，释放忍术时会获得2倍分数加成", "[金刚不坏]：使用筋斗云时可以抵挡一次伤害，每60秒最多一次" };	
					mPutOnSkinLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 70 });	
					// A new first treasure type needing 10, plus 30 of the shared second type.
					mUnlockSkinTreasure1.Add(new NinjaUnlockSkinTreasure(TreasureName.JinGuBang, 10));
					mUnlockSkinTreasure1.Add(new NinjaUnlockSkinTreasure(TreasureName.ZhiHunShi, 30));				
					mProperty = PropertyName.Thunder;

					// The same 119-entry coin table as XiaoShimei.
					NextLevelCoinCost = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 240, 360, 480, 600, 720, 840, 960, 1080, 1200, 1320, 1560, 1800, 2040, 2280, 2520, 2760, 3000, 3240, 3480, 3720, 4080, 4440, 4800, 5160, 5520, 5880, 6240, 6600, 6960, 7320, 7700, 8100, 8500, 8900, 9300, 9700, 10100, 10500, 10900, 11300, 11700, 12100,
						12500, 13000, 13500, 14000, 14500, 15000, 15500, 16000, 16500, 17000, 17500, 18000, 18500, 19000, 19500, 20000, 20500, 21200, 21700, 22200, 22700, 23200, 23700, 24200, 24700, 25200, 25700, 26200, 26700, 27100, 27500, 27900, 28300, 28700, 29100, 29500, 29900, 30300, 30700, 
						31100, 31500, 31900, 32300, 32700, 33100, 33500, 33900, 35000, 36000, 37000, 38000, 39000, 40000, 41000, 42000, 43000, 44000, 45000, 46000, 47000, 48000, 49000, 50000, 51000, 52000, 
						53000, 54000, 55000, 56000, 57000, 58000, 59000, 60000, 61000, 62000, 63000, 64000 });
					
					NextLevelJadeCost = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 10, 10, 10, 10, 20, 20, 20, 20, 30, 30, 30, 30, 40, 40, 40, 40, 50, 50, 50, 50, 60, 60, 60, 60, 60, 70, 70, 70, 70, 70, 80, 80, 80, 80, 80, 90, 90, 90, 90, 90, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100 });
					unlockType = UnlockType.ByCoin;
					// A coin unlock at 128888.
					iUnlockCost = 128888 ^ PublicHolder.Instance.GlobalData.myuintSecretor;
					// Same caps as XiaoShimei, 100 and 120.
					mMaxLevel = new int[2]{100 ^ PublicHolder.Instance.GlobalData.myintSecretor, 120 ^ PublicHolder.Instance.GlobalData.myintSecretor};
					mNinjaStar = 3;
					// The fifth pair starts at 0 here, as in XiaoHei's table, where XiaoShimei's
					// starts at 5.
					skillTimeBound = new float[][]
					{
						new float[] { 3- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.2f- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 7- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.8f- PublicHolder.Instance.GlobalData.myfloatSecretor },
						new float[] { 8- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.5f- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 7- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.8f- PublicHolder.Instance.GlobalData.myfloatSecretor },
						new float[] { 0- PublicHolder.Instance.GlobalData.myfloatSecretor, 1- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 15- PublicHolder.Instance.GlobalData.myfloatSecretor, -0.3f- PublicHolder.Instance.GlobalData.myfloatSecretor }
					};
				}
				break;
				
				case NinjaName.Sigui:
				{
					mUnlockSkillLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 40, 70, 100 });
					// Four filled description slots with the same three unlock levels as the
					// previous characters.
					mSkillDescribe = new string[] { "[幽冥鬼火]：烈火送葬和天火送葬技能变成消灭一切的鬼火，且得分翻倍", "[冥火召来]：出场自带鬼火", "[烈焰重生]：使用火系技能后浑身起火，在技能开始、结束和受到伤害时均会清屏一次。释放忍术时会获得2倍分数加成", "[死亡飞行]：死亡后继续冲刺10秒，消灭所有怪物且分数翻倍" };
					mPutOnSkinLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 70 });
					// Requirement counts rise to 20 and 50.
					mUnlockSkinTreasure1.Add(new NinjaUnlockSkinTreasure(TreasureName.GuiHuo, 20));
					mUnlockSkinTreasure1.Add(new NinjaUnlockSkinTreasure(TreasureName.ZhiHunShi, 50));		
					mProperty = PropertyName.Fire;
					// 129 coin costs, one fewer than the higher cap of 130.
					NextLevelCoinCost = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 240, 360, 480, 600, 720, 840, 960, 1080, 1200, 1320, 1560, 1800, 2040, 2280, 2520, 2760, 3000, 3240, 3480, 3720, 4080, 4440, 4800, 5160, 5520, 5880, 6240, 6600, 6960, 7320, 7700, 8100, 8500, 8900, 9300, 9700, 10100, 10500, 10900, 11300, 11700, 12100,
						12500, 13000, 13500, 14000, 14500, 15000, 15500, 16000, 16500, 17000, 17500, 18000, 18500, 19000, 19500, 20000, 20500, 21200, 21700, 22200, 22700, 23200, 23700, 24200, 24700, 25200, 25700, 26200, 26700, 27100, 27500, 27900, 28300, 28700, 29100, 29500, 29900, 30300, 30700,
						31100, 31500, 31900, 32300, 32700, 33100, 33500, 33900, 35000, 36000, 37000, 38000, 39000, 40000, 41000, 42000, 43000, 44000, 45000, 46000, 47000, 48000, 49000, 50000, 51000, 52000,
						53000, 54000, 55000, 56000, 57000, 58000, 59000, 60000, 61000, 62000, 63000, 64000, 65000, 66000, 67000, 68000, 69000, 70000, 71000, 72000, 73000, 74000 });
					
					// The jade table adds a 110 band and a 120 band after the 100 band, 70 entries
					// in all.
					NextLevelJadeCost = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 10, 10, 10, 10, 20, 20, 20, 20, 30, 30, 30, 30, 40, 40, 40, 40, 50, 50, 50, 50, 60, 60, 60, 60, 60, 70, 70, 70, 70, 70, 80, 80, 80, 80, 80, 90, 90, 90, 90, 90, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 110, 110, 110, 110, 110, 110, 110, 110, 110, 110, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120 });
					unlockType = UnlockType.ByJade;
					// Unlocked with jade at 1580, the higher of the two jade prices.
					iUnlockCost = 1580 ^ PublicHolder.Instance.GlobalData.myuintSecretor;				
					// Caps of 110 and 130.
					mMaxLevel = new int[2]{110 ^ PublicHolder.Instance.GlobalData.myintSecretor, 130 ^ PublicHolder.Instance.GlobalData.myintSecretor};
					// Star rating 4.
					mNinjaStar = 4;
					skillTimeBound = new float[][]
					{
						new float[] { 3- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.2f- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 10- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.8f- PublicHolder.Instance.GlobalData.myfloatSecretor },
						new float[] { 7- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.5f- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 8- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.8f- PublicHolder.Instance.GlobalData.myfloatSecretor },
						new float[] { 0- PublicHolder.Instance.GlobalData.myfloatSecretor, 1- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 15- PublicHolder.Instance.GlobalData.myfloatSecretor, -0.3f- PublicHolder.Instance.GlobalData.myfloatSecretor }
					};
				}
				break;
				
				case NinjaName.Baifa:
				{
					// The middle unlock level moves to 80. It matches the skin-wear level set
					// below.
					mUnlockSkillLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 40, 80, 100 });
					mSkillDescribe = new string[] { "[神罗觉醒]：可在空中进行三段跳跃,释放忍术时会清屏并获得2倍分数加成", "[疾风冲刺]：出场冲刺200米", "[黑色风暴]：出场飞行400米，飞行时会击杀所有怪物且分数翻倍", "[御风之术]：吃到风球会飞行，且得分翻倍" };
					mPutOnSkinLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 80 });
					// Uses another treasure type, needing 20, plus 50 of the shared second type.
					mUnlockSkinTreasure1.Add(new NinjaUnlockSkinTreasure(TreasureName.FengZhiYu, 20));
					mUnlockSkinTreasure1.Add(new NinjaUnlockSkinTreasure(TreasureName.ZhiHunShi, 50));			
					mProperty = PropertyName.Wind;
					// The same 129-entry coin table as Yaoji and Sigui.
					NextLevelCoinCost = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 240, 360, 480, 600, 720, 840, 960, 1080, 1200, 1320, 1560, 1800, 2040, 2280, 2520, 2760, 3000, 3240, 3480, 3720, 4080, 4440, 4800, 5160, 5520, 5880, 6240, 6600, 6960, 7320, 7700, 8100, 8500, 8900, 9300, 9700, 10100, 10500, 10900, 11300, 11700, 12100,
						12500, 13000, 13500, 14000, 14500, 15000, 15500, 16000, 16500, 17000, 17500, 18000, 18500, 19000, 19500, 20000, 20500, 21200, 21700, 22200, 22700, 23200, 23700, 24200, 24700, 25200, 25700, 26200, 26700, 27100, 27500, 27900, 28300, 28700, 29100, 29500, 29900, 30300, 30700,
						31100, 31500, 31900, 32300, 32700, 33100, 33500, 33900, 35000, 36000, 37000, 38000, 39000, 40000, 41000, 42000, 43000, 44000, 45000, 46000, 47000, 48000, 49000, 50000, 51000, 52000,
						53000, 54000, 55000, 56000, 57000, 58000, 59000, 60000, 61000, 62000, 63000, 64000, 65000, 66000, 67000, 68000, 69000, 70000, 71000, 72000, 73000, 74000 });
					
					NextLevelJadeCost = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 10, 10, 10, 10, 20, 20, 20, 20, 30, 30, 30, 30, 40, 40, 40, 40, 50, 50, 50, 50, 60, 60, 60, 60, 60, 70, 70, 70, 70, 70, 80, 80, 80, 80, 80, 90, 90, 90, 90, 90, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100 });
					unlockType = UnlockType.ByCoin;
					// A coin unlock at 880000, the highest price in this table. It is still masked
					// by XOR with the unsigned mask.
					iUnlockCost = 880000 ^ PublicHolder.Instance.GlobalData.myuintSecretor;
					// Caps of 120 and 130.
					mMaxLevel = new int[2]{120 ^ PublicHolder.Instance.GlobalData.myintSecretor, 130 ^ PublicHolder.Instance.GlobalData.myintSecretor};			
					mNinjaStar = 5;
					// The first pair starts at 3.5 here. JueYing shares this value.
					skillTimeBound = new float[][]
					{
						new float[] { 3.5f- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.2f- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 8- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.8f- PublicHolder.Instance.GlobalData.myfloatSecretor },
						new float[] { 8- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.7f- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 8- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.8f- PublicHolder.Instance.GlobalData.myfloatSecretor },
						new float[] { 5- PublicHolder.Instance.GlobalData.myfloatSecretor, 1- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 12- PublicHolder.Instance.GlobalData.myfloatSecretor, -0.3f- PublicHolder.Instance.GlobalData.myfloatSecretor }
					};
				}
				break;
				
				case NinjaName.JueYing:
				{
					// Unlock levels 40, 100 and 140. The last one equals this character's cap, and
					// the skin-wear level below is also 140.
					mUnlockSkillLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 40, 100, 140 });
					mSkillDescribe = new string[] { "[雷霆万钧]：使用二段跳加下翻时会带有闪电的力量，摧毁附近的敌人", "[闪电出击]：出场+100%能量", "[国士无双]：武器技能槽可以额外存储半管能量。释放雷系忍术时会获得2倍分数加成", "" };
					mPutOnSkinLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 140 });
					// A single requirement with a count of 100, as in Yaoji's case.
					mUnlockSkinTreasure1.Add(new NinjaUnlockSkinTreasure(TreasureName.LeiWenShi, 100));
					mProperty = PropertyName.Thunder;
					// 139 coin costs, extending Yaoji's table through 84000, one fewer than the
					// cap of 140.
					NextLevelCoinCost = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 240, 360, 480, 600, 720, 840, 960, 1080, 1200, 1320, 1560, 1800, 2040, 2280, 2520, 2760, 3000, 3240, 3480, 3720, 4080, 4440, 4800, 5160, 5520, 5880, 6240, 6600, 6960, 7320, 7700, 8100, 8500, 8900, 9300, 9700, 10100, 10500, 10900, 11300, 11700, 12100,
						12500, 13000, 13500, 14000, 14500, 15000, 15500, 16000, 16500, 17000, 17500, 18000, 18500, 19000, 19500, 20000, 20500, 21200, 21700, 22200, 22700, 23200, 23700, 24200, 24700, 25200, 25700, 26200, 26700, 27100, 27500, 27900, 28300, 28700, 29100, 29500, 29900, 30300, 30700,
						31100, 31500, 31900, 32300, 32700, 33100, 33500, 33900, 35000, 36000, 37000, 38000, 39000, 40000, 41000, 42000, 43000, 44000, 45000, 46000, 47000, 48000, 49000, 50000, 51000, 52000,
						53000, 54000, 55000, 56000, 57000, 58000, 59000, 60000, 61000, 62000, 63000, 64000, 65000, 66000, 67000, 68000, 69000, 70000, 71000, 72000, 73000, 74000, 75000, 76000, 77000, 78000,
						79000, 80000, 81000, 82000, 83000, 84000 });
					
					// The jade table adds a 130 band, 80 entries in all.
					NextLevelJadeCost = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 10, 10, 10, 10, 20, 20, 20, 20, 30, 30, 30, 30, 40, 40, 40, 40, 50, 50, 50, 50, 60, 60, 60, 60, 60, 70, 70, 70, 70, 70, 80, 80, 80, 80, 80, 90, 90, 90, 90, 90, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 110, 110, 110, 110, 110, 110, 110, 110, 110, 110, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 130, 130, 130, 130, 130, 130, 130, 130, 130, 130 });
					// The second ByGoods character, with the same masked cost of 100.
					unlockType = UnlockType.ByGoods;
					iUnlockCost = 100 ^ PublicHolder.Instance.GlobalData.myuintSecretor;
					// Both cap entries are 140.
					mMaxLevel = new int[2]{140 ^ PublicHolder.Instance.GlobalData.myintSecretor, 140 ^ PublicHolder.Instance.GlobalData.myintSecretor};
					// Star rating 6, the highest in this table.
					mNinjaStar = 6;
					// The fifth pair starts at 10, the highest first value for that row.
					skillTimeBound = new float[][]
					{
						new float[] { 3.5f- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.2f- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 9- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.8f- PublicHolder.Instance.GlobalData.myfloatSecretor },
						new float[] { 10- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.8f- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 9- PublicHolder.Instance.GlobalData.myfloatSecretor, 0.8f- PublicHolder.Instance.GlobalData.myfloatSecretor },
						new float[] { 10- PublicHolder.Instance.GlobalData.myfloatSecretor, 1- PublicHolder.Instance.GlobalData.myfloatSecretor },new float[] { 11- PublicHolder.Instance.GlobalData.myfloatSecretor, -0.3f- PublicHolder.Instance.GlobalData.myfloatSecretor }
					};
				}
				break;
				
				// Reached for any in-range index whose NinjaName has no case above. This branch
				// does not assign mProperty, mNinjaStar, NextLevelCoinCost, NextLevelJadeCost or
				// skillTimeBound. Those fields keep whatever value they held before the
				// constructor body ran.
				default:
				{
					mUnlockSkillLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 30, 60, 90 });
					mSkillDescribe = new string[] { "[激能之术]：受到伤害可获得大量能量束", "[充能之术]：出场+30%能量", "", "" };
					// Skin-wear level 80, while the caps set next are 60 and 100.
					mPutOnSkinLevel = PublicHolder.Instance.GlobalData.EncrptyInts(new int[] { 80 });
					mMaxLevel = new int[2]{60 ^ PublicHolder.Instance.GlobalData.myintSecretor, 100 ^ PublicHolder.Instance.GlobalData.myintSecretor};
					mUnlockSkinTreasure1.Add(new NinjaUnlockSkinTreasure(TreasureName.HuoWenShi, 10));
					mUnlockSkinTreasure1.Add(new NinjaUnlockSkinTreasure(TreasureName.ZhiHunShi, 20));			
					unlockType = UnlockType.ByCoin;
					// A coin unlock at 10000, masked with myuintSecretor like the named cases.
					iUnlockCost = 10000 ^ PublicHolder.Instance.GlobalData.myuintSecretor;
				}
				break;
			}
		}
	}


}
