/*
 * Keeps the player's currencies, treasure counts, energy, coin bonuses and ranked friend and
 * competition lists as nested classes of the global data object. BankSystem stores jade, cups and
 * coin XORed with ulongSecretor: every read unmasks with a second XOR, and every write masks again
 * before OnChange is raised. Exchange methods take their rates from the global exchange tables and
 * move value between jade, coin and EnergySystem. TreasureBox forwards jade and coin grants to the
 * bank and refreshes the free-lottery button when keys change. Friend and Competition entries
 * share CharacterProperty; comparers order them by weekly score, and Rerange then writes each
 * entry's list position into Idx.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using JsonFx.Serialization;

public partial class CSGlobalData : MonoBehaviour
{
    public partial class BankSystem
    {

        /// <summary>
        /// Replaces the jade balance with the parsed string; text that is not a valid ulong sets it
        /// to 0. Pass isOnChange false to overwrite silently, for example while several values are
        /// loaded at once.
        /// </summary>
        public void ResetJade(string strJade, bool isOnChange = true)
        {
            ulong thejades;
            if (!ulong.TryParse(strJade, out thejades))
            {
                thejades = 0;
            }
            // Stored masked: XOR with ulongSecretor here, and the same XOR recovers the plain
            // value on read.
            ulEncrypedJade = thejades ^ ulongSecretor;
            if (isOnChange)
            {
                OnChange();
            }
        }

        /// <summary>
        /// Overwrites the cup count from a string, treating unparseable text as 0, and always
        /// raises OnChange.
        /// </summary>
        public void ResetCup(string strcup)
        {
            ulong thecups = 0;

            if (!ulong.TryParse(strcup, out thecups))
            {
                thecups = 0;
            }
            ulEncrypedCup = thecups ^ ulongSecretor;
            OnChange();

        }

        /// <summary>
        /// Fish has no field of its own in the bank; it is a TreasureBox entry, reset through the
        /// shared treasure book and then announced with OnChange.
        /// </summary>
        public void ResetFish(string strfish)
        {
            PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Fish, strfish);
            OnChange();
        }

        /// <summary>
        /// Credits the jade amount from the dollar2Jade table entry at iExchangeType; an
        /// out-of-range index or a 'to' value that is not a ulong returns false without changing
        /// anything.
        /// </summary>
        public bool Dollar2Jade(int iExchangeType)
        {
            if (iExchangeType < 0 || iExchangeType >= PublicHolder.Instance.GlobalData.dollar2Jade.Count)
            {
                return false;
            }
            ulong jadeAmount;
            if (!ulong.TryParse(PublicHolder.Instance.GlobalData.dollar2Jade.GetTo(iExchangeType), out jadeAmount))
            {
                return false;
            }
            // Shows the purchased amount in the reward dialog for 2 seconds, then credits it
            // through AddJade with reason "6" and returns AddJade's result.
            CSReceiveRewardDialog.Instance.ShowReceivedWord(" 恭喜你成功购买 " + jadeAmount.ToString() + " 勾玉", 2f);
            return AddJade(jadeAmount, "6");
        }

        /// <summary>
        /// Spends the jade 'from' value of the jade2Energy entry and adds its 'to' value as energy.
        /// A bad index, missing Energy, unparseable value or negative energy amount returns false
        /// before any jade is touched.
        /// </summary>
        public bool Jade2Energy(int iExchageType)
        {
            if (iExchageType < 0 || iExchageType >= PublicHolder.Instance.GlobalData.jade2Energy.Count || PublicHolder.Instance.GlobalData.Energy == null)
            {
                return false;
            }
            ulong use;
            if (!ulong.TryParse(PublicHolder.Instance.GlobalData.jade2Energy.GetFrom(iExchageType), out use))
            {
                return false;
            }
            int add;
            if (!int.TryParse(PublicHolder.Instance.GlobalData.jade2Energy.GetTo(iExchageType), out add))
            {
                return false;
            }
            // Zero passes this check, so an entry with 0 energy still spends its jade cost.
            if (add < 0)
            {
                return false;
            }
            // The jade cost is taken first; the parsed add value is applied to Energy only once
            // the spend succeeds.
            if (UseJade2(use, "7"))
            {
                PublicHolder.Instance.GlobalData.Energy.AddEnergy(add);
                return true;
            }
            return false;

        }

        /// <summary>
        /// Converts jade to coin at the jade2Coin entry's rate. It edits both masked fields
        /// directly rather than calling UseJade2 and AddCoin, so no spend sound plays and OnChange
        /// is raised once for both changes.
        /// </summary>
        public bool Jade2Coin(int iExchangeType)
        {
            if (iExchangeType < 0 || iExchangeType >= PublicHolder.Instance.GlobalData.jade2Coin.Count)
            {
                return false;
            }
            ulong consume;
            if (!ulong.TryParse(PublicHolder.Instance.GlobalData.jade2Coin.GetFrom(iExchangeType), out consume))
            {
                return false;
            }
            ulong rewards;
            if (!ulong.TryParse(PublicHolder.Instance.GlobalData.jade2Coin.GetTo(iExchangeType), out rewards))
            {
                return false;
            }
            // Compares against the unmasked balance; example: with 50 jade, a cost of 60 returns
            // false and leaves both balances unchanged.
            if (consume > (ulEncrypedJade ^ ulongSecretor)) return false;
            // Unmask, subtract, re-mask; the check above keeps the ulong subtraction from wrapping
            // below zero.
            ulEncrypedJade = ((ulEncrypedJade ^ ulongSecretor) - consume) ^ ulongSecretor;
            ulEncrypedCoin = ((ulEncrypedCoin ^ ulongSecretor) + rewards) ^ ulongSecretor;
            OnChange();
            return true;
        }

        /// <summary>
        /// Adds jade and returns true, except outside the editor when the client reports no valid
        /// network, where it returns false and nothing changes. A zero amount returns true without
        /// raising OnChange.
        /// </summary>
        public bool AddJade(ulong theJades, string _reason)
        {
            if (!Application.isEditor && !PublicHolder.Instance.GlobalData.client.IsNetworkValid)
                return false;

            if (theJades > 0)
            {
                ulEncrypedJade = ((ulEncrypedJade ^ ulongSecretor) + theJades) ^ ulongSecretor;
                Debug.Log("ffffffffffffffffffffffffffffffffffffffffffffffffff: " + ((ulEncrypedJade ^ ulongSecretor) + theJades));
                OnChange();
            }
            return true;
        }

        public void UploadMoneyChangeRecord(string _reson, ulong num)
        {
        }

        /// <summary>
        /// Spends jade only when 0 &lt; theJades &lt;= balance; otherwise it returns false with no
        /// sound and no change. On success it plays the spend sound, lowers the masked balance and
        /// raises OnChange.
        /// </summary>
        public bool UseJade2(ulong theJades, string _reason)
        {
            if (theJades > (ulEncrypedJade ^ ulongSecretor) || theJades <= 0)
            {
                return false;
            }
            CSAudioControl.singleAudio.PlayAu_UseCoinJade();
            ulEncrypedJade = ((ulEncrypedJade ^ ulongSecretor) - theJades) ^ ulongSecretor;
            OnChange();
            return true;
        }
        /// <summary>
        /// Adds coin to the masked balance and always returns true; zero leaves the balance and
        /// listeners untouched.
        /// </summary>
        public bool AddCoin(ulong theCoins, string _reason)
        {
            if (theCoins > 0)
            {
                ulEncrypedCoin = ((ulEncrypedCoin ^ ulongSecretor) + theCoins) ^ ulongSecretor;
                OnChange();
            }
            return true;
        }
        /// <summary>
        /// Mirror of UseJade2 for coin: rejects zero or more than the balance, otherwise plays the
        /// sound, subtracts and raises OnChange.
        /// </summary>
        public bool UseCoin2(ulong theCoins, string _reson)
        {
            if (theCoins > (ulEncrypedCoin ^ ulongSecretor) || theCoins <= 0)
            {
                return false;
            }
            CSAudioControl.singleAudio.PlayAu_UseCoinJade(); ;
            ulEncrypedCoin = ((ulEncrypedCoin ^ ulongSecretor) - theCoins) ^ ulongSecretor;
            OnChange();
            return true;
        }
    }

    /// <summary>
    /// The TreasureBook containning all treasure
    /// Contain search, add, consume handler.
    /// </summary>
    #region TreasureBook
    public class TreasureBox
    {
        /// <summary>
        /// Count per treasure kind; the constructor gives every TreasureName value an entry, so
        /// lookups normally find a key.
        /// </summary>
        private Dictionary<TreasureName, int> mTreasureDictionary;

        /// <summary>
        /// The constructor seeds every value of the TreasureName enum with 0, so TreasureAmount
        /// reports 0 for items never granted.
        /// </summary>
        public TreasureBox()
        {
            if (mTreasureDictionary == null)
            {
                mTreasureDictionary = new Dictionary<TreasureName, int>();
            }

            foreach (TreasureName name in System.Enum.GetValues(typeof(TreasureName)))
            {
                if (!mTreasureDictionary.ContainsKey(name))
                {
                    mTreasureDictionary.Add(name, 0);
                }
            }
        }

        /// <summary>
        /// Returns the stored count, or 0 for a name with no entry.
        /// </summary>
        public int TreasureAmount(TreasureName name)
        {
            if (mTreasureDictionary.ContainsKey(name))
            {
                return mTreasureDictionary[name];
            }
            return 0;
        }

        /// <summary>
        /// Adds iAmount to the named treasure, creating the entry if needed, then runs side effects
        /// that depend on the kind of treasure.
        /// </summary>
        public void AddTreasure(TreasureName name, int iAmount)
        {
            if (mTreasureDictionary.ContainsKey(name))
            {
                mTreasureDictionary[name] += iAmount;
            }
            else
            {
                mTreasureDictionary.Add(name, iAmount);
            }

            // Gold and silver keys feed the free weapon lottery, so its button is refreshed
            // whenever their count changes.
            if (name == TreasureName.Key_Gold || name == TreasureName.Key_Silver)
            {
                if (CSBtnManager.singleBtnManager != null)
                {
                    CSBtnManager.singleBtnManager.ShowWeaponFreeLottery();
                }
            }

            // Treasure ids 201 through 206 also get a BanWeaponTemp record with the granted
            // amount, added only when no record with that id exists yet; an existing record keeps
            // its old amount.
            if ((int)name >= 201 && (int)name <= 206)
            {
                BanWeaponTemp block = PublicHolder.Instance.GlobalData.list_BanWeaponTemp.Find((BanWeaponTemp obj) =>
                {
                    return obj.id == (int)name;
                });

                if (block == null)
                {
                    PublicHolder.Instance.GlobalData.list_BanWeaponTemp.Add(new BanWeaponTemp((int)name, iAmount));
                }
            }

            // Jade and coin are credited to the bank as well as counted here, so both the treasure
            // book and the BankSystem balance rise by iAmount.
            if (name == TreasureName.Jade)
            {
                PublicHolder.Instance.GlobalData.Bank.AddJade((ulong)iAmount, string.Empty);
            }
            else if (name == TreasureName.Coin)
            {
                PublicHolder.Instance.GlobalData.Bank.AddCoin((ulong)iAmount, string.Empty);
            }
        }

        /// <summary>
        /// Subtracts without a floor, so the count can go negative; an unknown name only writes a
        /// log line. Unlike AddTreasure, it does not touch the bank balances.
        /// </summary>
        public void UseTreasure(TreasureName name, int iAmount)
        {
            if (mTreasureDictionary.ContainsKey(name))
            {
                mTreasureDictionary[name] -= iAmount;
            }
            else
            {
                PublicHolder.Instance.GlobalData.Logger("something wrong when use treasure", false);
            }
            if (name == TreasureName.Key_Gold || name == TreasureName.Key_Silver)
            {
                if (CSBtnManager.singleBtnManager != null)
                {
                    CSBtnManager.singleBtnManager.ShowWeaponFreeLottery();
                }
            }
        }

        /// <summary>
        /// Accepts the treasure id as numeric text; text that does not parse as uint logs a warning
        /// and returns without changes.
        /// </summary>
        public void Reset(string name, string _amount)
        {
            uint n = 0;
            if (!uint.TryParse(name, out n))
            {
                Debug.LogWarning("Fail To Reset Treasure : " + name);
                return;
            }
            Reset((TreasureName)n, _amount);
        }
        /// <summary>
        /// Sets the count to the parsed amount, using 0 for unparseable text. The whole body is
        /// skipped for values outside TreasureName, so an unknown numeric id from the string
        /// overload is ignored.
        /// </summary>
        public void Reset(TreasureName name, string _amount)
        {
            if (System.Enum.IsDefined(typeof(TreasureName), name))
            {
                int amount = 0;
                if (!int.TryParse(_amount, out amount))
                {
                    amount = 0;
                }

                if (mTreasureDictionary.ContainsKey(name))
                {
                    mTreasureDictionary[name] = amount;
                }
                else
                {
                    mTreasureDictionary.Add(name, amount);
                }

                // Same once-only BanWeaponTemp record as AddTreasure, seeded with the reset amount
                // instead of an increment. Unlike AddTreasure, a reset of jade or coin does not
                // touch the bank.
                if ((int)name >= 201 && (int)name <= 206)
                {
                    BanWeaponTemp block = PublicHolder.Instance.GlobalData.list_BanWeaponTemp.Find((BanWeaponTemp obj) =>
                    {
                        return obj.id == (int)name;
                    });

                    if (block == null)
                    {
                        PublicHolder.Instance.GlobalData.list_BanWeaponTemp.Add(new BanWeaponTemp((int)name, amount));
                    }
                }

                if (name == TreasureName.Key_Gold || name == TreasureName.Key_Silver)
                {
                    if (CSBtnManager.singleBtnManager != null)
                    {
                        CSBtnManager.singleBtnManager.ShowWeaponFreeLottery();
                    }
                }
            }
        }
    }
    #endregion

    public class EnergySystem
    {
        private int maxEnergy;
        private int curEnergy;
        /// <summary>
        /// Start of the current, partly elapsed recovery interval; CheckRecovery moves it forward
        /// one RecoveryPeriod for each energy point it grants.
        /// </summary>
        private DateTime BeginRecoveryTime;
        /// <summary>
        /// Length of one recovery interval in minutes; CheckRecovery multiplies it by 60 and
        /// GetTimeLeft passes it to AddMinutes.
        /// </summary>
        private float RecoveryPeriod;//to ensure more accurate

        #region construction, dispose and update
        /// <summary>
        /// Builds the energy state from saved strings. _curEnergy falls back to the maximum when
        /// unparseable and is floored at 0. _lastUsedTime is the number of seconds already passed
        /// in the current interval; bad or negative values count as 0.
        /// </summary>
        public EnergySystem(int iMaxEnergy, float flRecovery, string _curEnergy, string _lastUsedTime)
        {
            maxEnergy = iMaxEnergy;
            RecoveryPeriod = flRecovery;
            if (!int.TryParse(_curEnergy, out curEnergy))
            {
                curEnergy = iMaxEnergy;
            }
            curEnergy = curEnergy >= 0 ? curEnergy : 0;
            double passSeconds = 0;
            if (!double.TryParse(_lastUsedTime, out passSeconds))
            {
                passSeconds = 0;
            }
            if (passSeconds < 0)
            {
                passSeconds = 0;
            }
            // Example: passSeconds 90 puts the interval start 90 seconds in the past, so 90
            // seconds of the first RecoveryPeriod have already elapsed.
            BeginRecoveryTime = DateTime.Now.AddSeconds(-passSeconds);
        }

        /// <summary>
        /// Applies the same parsing and fallbacks as the constructor but keeps maxEnergy and
        /// RecoveryPeriod.
        /// </summary>
        public void Reset(string _curEnergy, string _lastUsedTime)
        {
            if (!int.TryParse(_curEnergy, out curEnergy))
            {
                curEnergy = maxEnergy;
            }
            curEnergy = curEnergy >= 0 ? curEnergy : 0;
            double passSeconds = 0;
            if (!double.TryParse(_lastUsedTime, out passSeconds))
            {
                passSeconds = 0;
            }
            if (passSeconds < 0)
            {
                passSeconds = 0;
            }
            BeginRecoveryTime = DateTime.Now.AddSeconds(-passSeconds);
        }

        /// <summary>
        /// Writes the current energy and the interval start as a date string, each followed by the
        /// global _INTERAL_MASK separator.
        /// </summary>
        public override string ToString()
        {
            return curEnergy.ToString() + PublicHolder.Instance.GlobalData._INTERAL_MASK +
                BeginRecoveryTime.ToString() + PublicHolder.Instance.GlobalData._INTERAL_MASK;
        }
        #endregion

        #region Properties & Methods

        public int MaxEnergy
        {
            get
            {
                return maxEnergy;
            }
        }

        public int Energy
        {
            get
            {
                return curEnergy;
            }
        }

        /// <summary>
        /// Adds energy and may push it above maxEnergy; non-positive amounts do nothing.
        /// CheckRecovery runs first so time already elapsed is credited before the manual addition.
        /// </summary>
        public void AddEnergy(int iAddAmount = 1, bool isAddToServer = true)
        {
            if (iAddAmount > 0)
            {
                CheckRecovery();
                curEnergy += iAddAmount;
                // An interval start later than now is pulled back to the present.
                if (DateTime.Compare(BeginRecoveryTime, DateTime.Now) >= 0)
                {
                    BeginRecoveryTime = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Returns "MAX" at exactly full energy and "+n" above it. Otherwise it returns mm:ss until
        /// the next point, or "00:00" once that point is due but CheckRecovery has not yet granted
        /// it.
        /// </summary>
        public string GetTimeLeft()
        {
            if (curEnergy == maxEnergy) return "MAX";
            else if (curEnergy > maxEnergy) return "+" + (curEnergy - maxEnergy).ToString();
            TimeSpan timespan = BeginRecoveryTime.AddMinutes(RecoveryPeriod) - DateTime.Now;
            if (timespan.Ticks <= 0) return "00:00";
            long minutes = (long)timespan.TotalMinutes;
            int seconds = timespan.Seconds;
            // Seconds are rounded up so the display never shows 00:00 while time remains. Example:
            // 4m 30.4s left gives "04:31", and 2m 59.5s rolls over to "03:00".
            if (seconds == 59)
            {
                seconds = 0;
                minutes++;
            }
            else
            {
                seconds++;
            }
            string s1 = minutes >= 10 ? minutes.ToString() : "0" + minutes.ToString();
            string s2 = seconds >= 10 ? seconds.ToString() : "0" + seconds.ToString();
            return s1 + ":" + s2;
        }

        /// <summary>
        /// Grants one point for each whole RecoveryPeriod elapsed since BeginRecoveryTime, capped
        /// at maxEnergy. At or above the cap it returns at once and leaves the start time as it
        /// was.
        /// </summary>
        public void CheckRecovery()
        {
            if (curEnergy >= maxEnergy)
            {
                return;
            }
            TimeSpan timespan = System.DateTime.Now - BeginRecoveryTime;
            // Example: RecoveryPeriod 5 and 12 minutes elapsed give 720 / 300 = 2 points; the
            // 2-minute remainder is kept for the next point.
            int recoveryNum = (int)(timespan.TotalSeconds / (RecoveryPeriod * 60));
            if (recoveryNum > 0)
            {
                // Caps the gain at the room left; at 8 of 10 energy a gain of 5 becomes 2.
                recoveryNum = Mathf.Clamp(curEnergy + recoveryNum, curEnergy, maxEnergy) - curEnergy;
                curEnergy += recoveryNum;
                // While still below the cap, the start moves forward only by the intervals
                // actually spent, so a partial interval keeps counting. Once full, the start is
                // left alone.
                if (curEnergy < maxEnergy)
                {
                    BeginRecoveryTime = BeginRecoveryTime.AddMinutes(RecoveryPeriod * recoveryNum);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// For Dynamic gold bonus for level up and item exchange
    /// </summary>
    public class BonusSystem
    {
        public delegate void BonusOccur(uint iBonus);//when someone got the bonus, call the function provided by myself

        /// <summary>
        /// Size of the ring of reusable bonus blocks; the constructor substitutes 10 for
        /// non-positive values.
        /// </summary>
        private int MaxCoinBlock;
        private CoinBonusBlock[] CoinBonusList;
        /// <summary>
        /// Next slot BeginBonusBlock hands out; it wraps back to 0 after the last slot.
        /// </summary>
        private int iAvailableCoinTag;

        #region Structure, Constructor and Dispose
        public BonusSystem(int iMaxCoinBlock)
        {
            if (iMaxCoinBlock <= 0)
            {
                iMaxCoinBlock = 10;
            }
            MaxCoinBlock = iMaxCoinBlock;
            CoinBonusList = new CoinBonusBlock[iMaxCoinBlock];
            iAvailableCoinTag = 0;
        }

        /// <summary>
        /// Tracks one bonus run. Each AddBlockUnit adds a unit and its coin value, and each
        /// CountDown consumes one unit. When the count reaches zero, the block reports once that
        /// its summed bonus is due.
        /// </summary>
        private class CoinBonusBlock
        {

            #region Necessary Value
            private int iCoinTag;
            private int iBlockCount;
            private uint iFullBonus;
            private bool isRewarded;

            public uint Bonus
            {
                get
                {
                    return iFullBonus;
                }
            }
            #endregion


            #region Necessary Methods
            /// <summary>
            /// Called when a block was actived again in a circle
            /// </summary>
            public void ResetBlock()
            {
                iBlockCount = 0;
                iFullBonus = 0;
                isRewarded = false;
            }

            /// <summary>
            /// Called when a unit action actived by some characters
            /// </summary>
            /// <param name="iBonus"></param>
            public void AddBlockUnit(uint iBonus)
            {
                ++iBlockCount;
                iFullBonus += iBonus;
            }

            /// <summary>
            /// Called when a unit action occurs
            /// </summary>
            /// <returns></returns>
            public bool CountDown()
            {
                // After the payout has been reported, further calls return false, so each block
                // pays at most once per reset.
                if (isRewarded)
                {
                    return false;
                }
                --iBlockCount;
                // Example: units worth 5 and 7 give count 2 and bonus 12. The first CountDown
                // leaves 1, and the second reaches 0 and returns true, so the owner fires the
                // event with 12.
                if (iBlockCount <= 0)
                {
                    isRewarded = true;
                    return true;
                }
                return false;
            }
            #endregion


            #region Construction & Destruction
            public CoinBonusBlock(int iTag)
            {
                iCoinTag = iTag;
                ResetBlock();
            }
            #endregion
        }
        #endregion


        /// <summary>
        /// OnBonusOccurEvent Part
        /// </summary>
        #region OnBonusOccurEvent Part
        public event BonusOccur BonusOccurEvent;

        /// <summary>
        /// Handlers receive the total coin bonus of a block once its count reaches zero.
        /// </summary>
        public void RegisterBonusOccurEvent(BonusOccur OnBonusOccur)
        {
            BonusOccurEvent += OnBonusOccur;
        }

        public void IgnoreBonusOccurEvent(BonusOccur OnBonusOccur)
        {
            BonusOccurEvent -= OnBonusOccur;
        }

        private void TriggerWhenBonusOccur(uint iBonus)
        {
            if (BonusOccurEvent != null)
            {
                BonusOccurEvent(iBonus);
            }
        }
        #endregion

        #region Necessary Methods
        /// <summary>
        /// Call this function to get a new block when gold bonus in a level action begin
        /// </summary>
        /// <returns>Block Tag</returns>
        public int BeginBonusBlock()
        {
            // Slots are reused round-robin: with MaxCoinBlock 3, successive calls return tags 0,
            // 1, 2, 0. A reused slot is reset, so any unfinished run in it is discarded.
            iAvailableCoinTag = iAvailableCoinTag < MaxCoinBlock ? iAvailableCoinTag : 0;
            if (CoinBonusList[iAvailableCoinTag] == null)
            {
                CoinBonusList[iAvailableCoinTag] = new CoinBonusBlock(iAvailableCoinTag);
            }
            CoinBonusList[iAvailableCoinTag].ResetBlock();
            int iRet = iAvailableCoinTag;
            ++iAvailableCoinTag;
            return iRet;
        }

        private bool IsTagValid(int iCoinTag)
        {
            if (iCoinTag < 0 || iCoinTag >= MaxCoinBlock)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false for tags outside 0..MaxCoinBlock-1; otherwise adds the unit to that block.
        /// </summary>
        public bool AddBlockUnit(int iCoinTag, uint iUnitBonus)
        {
            if (!IsTagValid(iCoinTag))
            {
                return false;
            }
            CoinBonusList[iCoinTag].AddBlockUnit(iUnitBonus);
            return true;
        }

        /// <summary>
        /// Returns true for any valid tag, including when the block does not pay out; only the
        /// event reports a payout.
        /// </summary>
        public bool CountDown(int iCoinTag)
        {
            if (!IsTagValid(iCoinTag))
            {
                return false;
            }
            if (CoinBonusList[iCoinTag].CountDown())
            {
                TriggerWhenBonusOccur(CoinBonusList[iCoinTag].Bonus);
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Ranks friends by this week's high score, highest first. The local player's own entry is
    /// placed after others with the same score. Among other tied entries, higher fame comes first
    /// and then the lower id.
    /// </summary>
    public class FriendPropertyComparedByScore : IComparer<FriendProperty>
    {
        /// <summary>
        /// Treats a null on either side as equal.
        /// </summary>
        public int Compare(FriendProperty _left, FriendProperty _right)
        {
            if (_left == null || _right == null)
            {
                return 0;
            }
            if (_left.thisWeekHighScore.CompareTo(_right.thisWeekHighScore) == 0)//历史上的最高分相同
            {
                // Returning 1 for a left-hand self entry and -1 for a right-hand one keeps the
                // player behind friends with the same score.
                if (_left.id == PublicHolder.Instance.GlobalData.myId)//左边是自己，排在右边
                {
                    return 1;
                }
                if (_right.id == PublicHolder.Instance.GlobalData.myId)//右边是自己，排在左边
                {
                    return -1;
                }
                if (_left.fame.CompareTo(_right.fame) != 0)//左右不是自己，名声不一样，名声高的靠前
                {
                    return -_left.fame.CompareTo(_right.fame);
                }
                return _left.id.CompareTo(_right.id);//左右不是自己，名声也一样，id大的靠后
            }

            // Negated so higher scores sort toward the front.
            return -_left.thisWeekHighScore.CompareTo(_right.thisWeekHighScore);//按历史上的最高分比较
        }
    }

    // How a friend was added (FriendProperty.AddMethod); ChannelYixin.cs tests 1 for friends synced from the network.
    public enum FriendAddMethod
    {
        SocialNetwork = 1,
        Invitation = 2
    }

    public class FriendProperty : CharacterProperty
    {
        /// <summary>
        /// Parsed by GetTimeByString in the constructor from the given string and its fallback
        /// argument.
        /// </summary>
        public DateTime nextGiveEnergy;
        private bool mIsRejectReceiveEnergy;
        public byte AddMethod;

        /// <summary>
        /// Fills every CharacterProperty field from server values. A ninja outside 0..NinjaKind-1
        /// falls back to XiaoHei, and the title is passed through AdjustTitle before it is stored.
        /// </summary>
        public FriendProperty(
            uint _id,
            string _nickname,
            uint _lastWeekHighScore,
            uint _thisWeekHighScore,
            NinjaName _ninja,
            byte _NinjaLevel,
            int _sword,
            int _SwordLevel,
            uint _fame,
            TitleName _title,
            string _nextGiveEnergy,
            DragonName _dragon, byte _dragonlv,
            string _recoveryTime, byte _snType,
            string _snID, bool _isReject, byte _addMethod, byte _bTitle,
            byte _skinIndex)
        {
            id = _id;
            nickname = _nickname;
            lastWeekHighScore = _lastWeekHighScore;
            thisWeekHighScore = _thisWeekHighScore;
            if ((int)_ninja < 0 || (int)_ninja >= PublicHolder.Instance.GlobalData.NinjaKind)
            {
                ninja = NinjaName.XiaoHei;
            }
            else
            {
                ninja = _ninja;
            }
            NinjaLevel = _NinjaLevel;
            weaponID = _sword;
            SwordLevel = _SwordLevel;
            fame = _fame;
            title = (TitleName)PublicHolder.Instance.GlobalData.AdjustTitle((int)_title);
            dragon = _dragon;
            dragonLevel = _dragonlv;
            nextGiveEnergy = PublicHolder.Instance.GlobalData.GetTimeByString(_nextGiveEnergy, 5399);
            // -1 marks the entry as not yet indexed; Friend.Rerange or DelFriend writes the real
            // list position.
            Idx = -1;
            // RecoveryTime starts the friend's 6-hour cooldown, which both isCanBeUseForContinue
            // and GetCoolDownTime measure against server time.
            mRecoveryTime = PublicHolder.Instance.GlobalData.GetTimeByString(_recoveryTime, -21601);
            SnType = _snType;
            SnID = _snID;
            mIsRejectReceiveEnergy = _isReject;
            AddMethod = _addMethod;
            bSpecialTitleTag = _bTitle;
            SkinIndex = _skinIndex;
        }

        private DateTime mRecoveryTime;
        public DateTime RecoveryTime
        {
            get { return mRecoveryTime; }
            set { mRecoveryTime = value; }
        }
        public bool IsRejectReceiveEnergy
        {
            get { return mIsRejectReceiveEnergy; }
        }

        /// <summary>
        /// True once server time is at least 6 hours past RecoveryTime.
        /// </summary>
        public bool isCanBeUseForContinue 
        {
            get
            {
                return PublicHolder.Instance.GlobalData.ServerTime >= mRecoveryTime.AddHours(6);
            }
        }

        /// <summary>
        /// Formats the time left in the 6-hour cooldown. Examples: 2h15m gives "2h:15m", exactly 2h
        /// gives "2h", 3m20s gives "3m:20", 45s gives "45". At or past the end it returns
        /// "CoolDown".
        /// </summary>
        public string GetCoolDownTime() 
        {
            TimeSpan coolDownTime = mRecoveryTime.AddHours(6) - PublicHolder.Instance.GlobalData.ServerTime;
            if (coolDownTime.Ticks > 0)
            {
                string h = string.Empty;
                if (coolDownTime.Hours > 0)
                {
                    h += coolDownTime.Hours.ToString() + "h";
                    if (coolDownTime.Minutes > 0)
                    {
                        h += ":" + coolDownTime.Minutes.ToString() + "m";
                    }
                    return h;
                }
                else
                {
                    // Under an hour, minutes and seconds are shown; the seconds part has no unit
                    // suffix.
                    if (coolDownTime.Minutes > 0)
                    {
                        h += coolDownTime.Minutes.ToString() + "m";
                        if (coolDownTime.Seconds > 0)
                        {
                            h += ":" + coolDownTime.Seconds.ToString();
                        }
                        return h;
                    }
                    else
                    {
                        // The last branch covers less than one whole second remaining, which also
                        // reads "CoolDown".
                        if (coolDownTime.Seconds > 0)
                        {
                            h = coolDownTime.Seconds.ToString();
                            return h;
                        }
                        return "CoolDown";
                    }
                }
            }
            return "CoolDown";
        }
    }

    public class Friend
    {
        /// <summary>
        /// Order and Idx values are only consistent after Sort followed by Rerange.
        /// </summary>
        private List<FriendProperty> listFriend = new List<FriendProperty>();
        #region Property
        public int Count
        {
            get
            {
                return listFriend.Count;
            }
        }

        /// <summary>
        /// Returns the live list, so callers' edits change this object directly.
        /// </summary>
        public List<FriendProperty> ListAllFriend
        {
            get
            {
                return listFriend;
            }
        }
        #endregion

        #region Fream work
        /// <summary>
        /// Appends one friend with no duplicate check and without re-sorting; call Sort and Rerange
        /// after a batch of additions.
        /// </summary>
        public void AddFriend(
            uint _id,
            string _nickname,
            uint _lastWeekHighScore,
            uint _thisWeekHighScore,
            NinjaName _ninja,
            byte _NinjaLevel,
            int _sword,
            byte _SwordLevel,
            uint _fame,
            TitleName _title,
            string _nextGiveEnergy,
            DragonName _dragon,
            byte _dragonLv,
            string _recoveryTime,
            byte _snType,
            string _snID,
            bool _isReject, byte _addMethod, byte _bTitle,
            byte _skinIndex)
        {
            // A missing nickname is taken from the publish channel's in-game friend map, keyed by
            // the social-network id, when that map holds the id.
            if (string.IsNullOrEmpty(_nickname) && PublishChannelHandler.Singleton.InGameFriends != null && PublishChannelHandler.Singleton.InGameFriends.ContainsKey(_snID))
            {
                _nickname = PublishChannelHandler.Singleton.InGameFriends[_snID].Name;
            }

            listFriend.Add(new FriendProperty(
                _id,
                _nickname,
                _lastWeekHighScore,
                _thisWeekHighScore,
                _ninja,
                _NinjaLevel,
                _sword,
                _SwordLevel,
                _fame,
                _title,
                _nextGiveEnergy,
                _dragon,
                _dragonLv,
                _recoveryTime,
                _snType,
                _snID,
                _isReject, _addMethod, _bTitle,
                _skinIndex));
        }

        /// <summary>
        /// Empties the list, or creates a new one if the field is null.
        /// </summary>
        public void Clear()
        {
            if (listFriend != null)
            {
                listFriend.Clear();
            }
            else
            {
                listFriend = new List<FriendProperty>();
            }
        }

        /// <summary>
        /// When isSyncBestScore is true and the player's own entry is present, the global best
        /// score is first set to that entry's weekly score; then the list is re-sorted with
        /// FriendPropertyComparedByScore.
        /// </summary>
        public void Sort(bool isSyncBestScore = false)
        {
            FriendProperty _myFriendProperty = listFriend.Find((FriendProperty obj) =>
            {
                return (obj == null ? false : obj.id == PublicHolder.Instance.GlobalData.myId);
            });
            if (_myFriendProperty != null)
            {
                if (isSyncBestScore)
                {
                    PublicHolder.Instance.GlobalData.myBestScore = _myFriendProperty.thisWeekHighScore;
                }
            }
            listFriend.Sort(new FriendPropertyComparedByScore());
        }

        /// <summary>
        /// Writes each entry's list position into Idx; run it after any sort so Idx matches the
        /// displayed order.
        /// </summary>
        public void Rerange()
        {
            for (int i = 0; i < listFriend.Count; ++i)
            {
                listFriend[i].Idx = i;
            }
        }

        /// <summary>
        /// Builds the player's own row from current global data, with "0" for both time strings and
        /// add method 0, appends it, then sorts and reindexes. It does not check for an existing
        /// self row.
        /// </summary>
        public void AddMyRecordAndRerange()
        {
            listFriend.Add(new FriendProperty(
                PublicHolder.Instance.GlobalData.myId,
                PublicHolder.Instance.GlobalData.myNickName,
                PublicHolder.Instance.GlobalData.myLastWeekScore,
                PublicHolder.Instance.GlobalData.myBestScore,
                PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName,
                PublicHolder.Instance.GlobalData.ninjaInUse.NinjaLevel,
                PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponID,
                PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.curLevel,
                PublicHolder.Instance.GlobalData.Title.Fame,
                PublicHolder.Instance.GlobalData.Title.Title,
                "0",
                PublicHolder.Instance.GlobalData.ninjaInUse.DragonName,
                PublicHolder.Instance.GlobalData.ninjaInUse.DragonLevel,
                "0",
                PublicHolder.Instance.GlobalData.mySnType,
                PublicHolder.Instance.GlobalData.mySnId,
                PublicHolder.Instance.GlobalData.isRejectReceiveEnergy,0,PublicHolder.Instance.GlobalData.bSpecialTitle,
                PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex));
            Sort(false);
            Rerange();
        }

        /// <summary>
        /// Raises the player's own row to the current fame and title only when fame has grown. It
        /// then re-sorts, reindexes and rebuilds the friend rank view; unchanged or lower fame does
        /// nothing.
        /// </summary>
        public void UpdateMyFame()
        {
            FriendProperty _myDatainFriend = listFriend.Find((FriendProperty someone) =>
            {
                return someone.id == PublicHolder.Instance.GlobalData.myId;
            });
            if (_myDatainFriend != null)
            {
                uint curfame = PublicHolder.Instance.GlobalData.Title.Fame;
                if (curfame > _myDatainFriend.fame)
                {
                    _myDatainFriend.fame = curfame;
                    _myDatainFriend.title = PublicHolder.Instance.GlobalData.Title.Title;
                    Sort(false);
                    Rerange();
                    CSNinja.singleNinja.InitialFriendRankView();
                }
            }
        }

        /// <summary>
        /// Removes the entry at _idx when it is in range, then renumbers Idx from that position to
        /// the end. Example: deleting index 2 of 5 shifts the old indices 3 and 4 down to 2 and 3.
        /// </summary>
        public void DelFriend(int _idx)
        {
            if (_idx >= 0 && _idx < listFriend.Count)
            {
                listFriend.RemoveAt(_idx);
            }
            // A negative _idx makes this loop run zero times.
            for (int i = _idx; i >= 0 && i < listFriend.Count; ++i)
            {
                listFriend[i].Idx = i;
            }
        }
        #endregion
    }

    public class CharacterProperty
    {
        public uint id;
        public string nickname;
        public uint lastWeekHighScore;
        public uint thisWeekHighScore;
        public NinjaName ninja;
        public byte NinjaLevel;
        public int weaponID;
        public int SwordLevel;
        public uint fame;
        public TitleName title;
        /// <summary>
        /// Position in the owning ranked list, set by Rerange, DelFriend or constructors.
        /// </summary>
        public int Idx;
        public DragonName dragon;
        public byte dragonLevel;
        public byte SnType;
        public string SnID;
        public byte bSpecialTitleTag;

        /// <summary>
        /// Both picture names are looked up from weaponID on every read.
        /// </summary>
        public string weaponPic
        {
            get
            {
                return PublicHolder.Instance.GlobalData.GetWeaponPicByID(weaponID);
            }
        }

        public string namePic
        {
            get
            {
                return PublicHolder.Instance.GlobalData.GetWeaponNamePicByID(weaponID);
            }
        }

        private byte mSkinIndex;

        /// <summary>
        /// The getter returns 0 when the stored index is not below SkinCount or the ninja has no
        /// extra outfit. The setter clamps into 0..SkinCount-1; example: SkinCount 3 and value 7
        /// store 2.
        /// </summary>
        public byte SkinIndex
        {
            get
            {
                if (mSkinIndex >= PublicHolder.Instance.GlobalData.SkinCount || !PublicHolder.Instance.GlobalData.isNinjaHasUpDress(ninja))
                {
                    return 0;
                }
                return mSkinIndex;
            }
            set
            {
                mSkinIndex = (byte)Mathf.Clamp(value, 0, PublicHolder.Instance.GlobalData.SkinCount - 1);
            }
        }

        /// <summary>
        /// Builds the ninja's numeric value and the effective skin index; example: ninja 2 with
        /// skin 1 gives "2_1".
        /// </summary>
        public string Suffix
        {
            get
            {
                return ((int)ninja).ToString() + "_" + SkinIndex.ToString();

            }
        }

        private CharacterDetails mCharDetails;

        public CharacterDetails CharDetails
        {
            get
            {
                return mCharDetails;
            }
            set
            {
                mCharDetails = value;
            }
        }
    }

    /// <summary>
    /// Same score-first order as the friend comparer (score descending, then fame descending, then
    /// id ascending) but with no special place for the player's own entry.
    /// </summary>
    public class CharacterPropertyComparedByScore : IComparer<CharacterProperty>
    {
        public int Compare(CharacterProperty _left, CharacterProperty _right)
        {
            if (_left == null ||
                _right == null)
            {
                return 0;
            }
            if (_left.thisWeekHighScore.CompareTo(_right.thisWeekHighScore) == 0)
            {
                if (_left.fame.CompareTo(_right.fame) != 0)
                {
                    return -_left.fame.CompareTo(_right.fame);
                }
                return _left.id.CompareTo(_right.id);
            }
            return -_left.thisWeekHighScore.CompareTo(_right.thisWeekHighScore);
        }
    }

    /// <summary>
    /// rankDiff starts at 0 in both constructors; isClickAddFriend keeps the bool default of false.
    /// </summary>
    public class CompetitionProperty : CharacterProperty
    {
        public int rankDiff;

        public bool isClickAddFriend;
        /// <summary>
        /// Minimal form: only ninja, name, adjusted title, score and id are set, SnType becomes 0
        /// and every other field keeps its default.
        /// </summary>
        public CompetitionProperty(NinjaName _nn, string _name, TitleName _titile, uint _score, uint _id)
        {
            ninja = _nn;
            nickname = _name;
            title = (TitleName)PublicHolder.Instance.GlobalData.AdjustTitle((int)_titile);
            thisWeekHighScore = _score;
            rankDiff = 0;
            id = _id;
            SnType = 0;
        }

        /// <summary>
        /// Full form: validates the ninja like FriendProperty and replaces an unknown weapon id
        /// with the default weapon template's id. Idx is -1, SnType is 0 and there are no energy or
        /// cooldown times.
        /// </summary>
        public CompetitionProperty(uint _id,
            string _nickname,
            uint _lastWeekHighScore,
            uint _thisWeekHighScore,
            NinjaName _ninja,
            byte _NinjaLevel,
            int _sword,
            int _SwordLevel,
            uint _fame,
            TitleName _title,
            DragonName _dragon,
            byte _dragonlv,
            byte _bTitle,
            byte _skinIndex)
        {
            id = _id;
            nickname = _nickname;
            lastWeekHighScore = _lastWeekHighScore;
            thisWeekHighScore = _thisWeekHighScore;
            if ((int)_ninja < 0 || (int)_ninja >= PublicHolder.Instance.GlobalData.NinjaKind)
            {
                ninja = NinjaName.XiaoHei;
            }
            else
            {
                ninja = _ninja;
            }
            NinjaLevel = _NinjaLevel;
            if (PublicHolder.Instance.GlobalData.IsWeaponIDCorrect(_sword))
            {
                weaponID = _sword;
            }
            else
            {
                weaponID = PublicHolder.Instance.GlobalData.weaponTemp_Default.id;
            }
            SwordLevel = _SwordLevel;
            fame = _fame;
            title = (TitleName)PublicHolder.Instance.GlobalData.AdjustTitle((int)_title);
            dragon = _dragon;
            dragonLevel = _dragonlv;
            Idx = -1;
            SnType = 0;
            bSpecialTitleTag = _bTitle;
            SkinIndex = _skinIndex;
        }
    }

    /// <summary>
    /// Orders score packs by score, highest first; a null on either side counts as equal.
    /// </summary>
    public class LastWeekScorePackComparedByLastRound : IComparer<LastWeekScorePack> 
    {
        public int Compare(LastWeekScorePack _left, LastWeekScorePack _right)
        {
            if (_left == null ||
                _right == null)
            {
                return 0;
            }
            return -_left.score.CompareTo(_right.score);
        }
    }

    /// <summary>
    /// Ranks the current round by weekly score, highest first. Ties go to the higher title value
    /// and then the lower id.
    /// </summary>
    public class CompetitionPropertyComparedByCurrRound : IComparer<CompetitionProperty>
    {
        public int Compare(CompetitionProperty _left, CompetitionProperty _right)
        {
            if (_left == null ||
                _right == null)
            {
                return 0;
            }
            // The player's own entry with no score this round sinks below everyone else, so it
            // never sits among ranked scores.
            if (_left.id == PublicHolder.Instance.GlobalData.myId && _left.thisWeekHighScore <= 0)
            {
                return 1;
            }
            if (_right.id == PublicHolder.Instance.GlobalData.myId && _right.thisWeekHighScore <= 0)
            {
                return -1;
            }
            if (_left.thisWeekHighScore == _right.thisWeekHighScore)
            {
                if (_left.title.CompareTo(_right.title) != 0)
                {
                    return -_left.title.CompareTo(_right.title);
                }
                return _left.id.CompareTo(_right.id);
            }
            return -_left.thisWeekHighScore.CompareTo(_right.thisWeekHighScore);
        }
    }

    public partial class Competition
    {
        /// <summary>
        /// Entries in insertion order; sorting with CompetitionPropertyComparedByCurrRound is left
        /// to callers, since this class only exposes the list.
        /// </summary>
        private List<CompetitionProperty> listCompetition = new List<CompetitionProperty>();

        public int Count
        {
            get
            {
                return listCompetition.Count;
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy.
        /// </summary>
        public List<CompetitionProperty> ListAllCompetition
        {
            get
            {
                return listCompetition;
            }
        }
    }
}
