/*
 * Keeps several pieces of the game's global data: the weekly competition leaderboard, the
 * fame-based level and title system, mission data, the monthly and weekly cards, and the list of
 * activities. Competition works on listCompetition: rows are added, sorted, then renumbered
 * through Idx, and the local player's rank goes into mCurRank XORed with myintSecretor.
 * TitleSystem keeps fame and title XORed with the secretor values in
 * PublicHolder.Instance.GlobalData. It derives a 1-based level from the listOfLevelWithFame
 * thresholds and calls the fh callback after each change. ActivitySystem turns string fields into
 * ActivityUnit objects and re-sorts them with ActivitySortByDate each time the list is read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using SmoothMoves;
using JsonFx.Json;
using Utils;

public partial class CSGlobalData : MonoBehaviour
{
    public partial class Competition
    {
        /// <summary>
        /// Appends one leaderboard row without checking _id for duplicates, so adding the same id
        /// twice gives two rows. The list must already exist; Clear creates it when it is null.
        /// </summary>
        public void AddCompetitionProperty(uint _id, string _nickname, uint _lastWeekHighScore, uint _thisWeekHighScore,
                                NinjaName _ninja, byte _NinjaLevel, int _sword, int _SwordLevel, uint _fame, TitleName _title,
                                DragonName _dragon, byte _dragonLv, byte _bTitle, byte _skinIndex)
        {
            listCompetition.Add(new CompetitionProperty(_id, _nickname, _lastWeekHighScore, _thisWeekHighScore, _ninja, _NinjaLevel, _sword, _SwordLevel, _fame, _title, _dragon, _dragonLv, _bTitle, _skinIndex));
        }
        //Reset the competitionList
        public void Clear()
        {
            // Reuses the existing list object when there is one, so anything holding a reference
            // to it sees it emptied. Only a null list is replaced with a new one.
            if (listCompetition != null)
            {
                listCompetition.Clear();
                return;
            }
            listCompetition = new List<CSGlobalData.CompetitionProperty>();
        }
        /// <summary>
        /// With isResetMyScore set, finds the local player's row by myId. If isSyncBestScore is
        /// also true, that row's thisWeekHighScore is copied into myBestScore. A missing row is
        /// only logged, and the list is sorted either way.
        /// </summary>
        public void Sort(bool isResetMyScore, bool isSyncBestScore = true)
        {
            if (isResetMyScore)
            {
                // Null entries are skipped rather than dereferenced.
                var _finder = listCompetition.Find((obj) => { return obj != null ? (obj.id == PublicHolder.Instance.GlobalData.myId) : false; });
                if (_finder != null)
                {
                    if (isSyncBestScore)
                    {
                        PublicHolder.Instance.GlobalData.myBestScore = _finder.thisWeekHighScore;
                    }
                }
                else
                {
                    PublicHolder.Instance.GlobalData.Logger(" Can not find the matching id ");
                }
            }
            // Sorting moves rows but leaves their Idx values stale, so callers follow it with
            // Rerange or an equivalent loop, as UpdateMyRankScore and ResetAllRank do.
            listCompetition.Sort(new CSGlobalData.CompetitionPropertyComparedByCurrRound());
        }
        /// <summary>
        /// Writes each row's list position into Idx, so after a sort the first row has Idx 0. Every
        /// element has to be non-null here, because Idx is set on each one.
        /// </summary>
        public void Rerange()
        {
            for (int _ii = 0; _ii < listCompetition.Count; _ii++)
                listCompetition[_ii].Idx = _ii;
        }
        /// <summary>
        /// Does not add a row. It overwrites the local player's existing row with current profile
        /// data (nickname, ninja, weapon, fame, title, dragon), then copies that row's last-week
        /// and this-week scores back into the global fields. If no row has myId, nothing changes.
        /// </summary>
        public void AddMyRecord()
        {
            var _finder = listCompetition.Find((obj) => { return obj != null ? (obj.id == PublicHolder.Instance.GlobalData.myId) : false; });
            if (_finder != null)
            {
                _finder.nickname = PublicHolder.Instance.GlobalData.myNickName;
                _finder.ninja = PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName;
                _finder.NinjaLevel = PublicHolder.Instance.GlobalData.ninjaInUse.NinjaLevel;
                _finder.weaponID = PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.weaponID;
                _finder.SwordLevel = PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.curLevel;
                _finder.fame = PublicHolder.Instance.GlobalData.Title.Fame;
                _finder.title = PublicHolder.Instance.GlobalData.Title.Title;
                _finder.dragon = PublicHolder.Instance.GlobalData.ninjaInUse.DragonName;
                _finder.dragonLevel = PublicHolder.Instance.GlobalData.ninjaInUse.DragonLevel;
                PublicHolder.Instance.GlobalData.myLastWeekScore = _finder.lastWeekHighScore;
                PublicHolder.Instance.GlobalData.myBestScore = _finder.thisWeekHighScore;
            }
        }
        /// <summary>
        /// Only a strictly higher score changes anything. A row at 1200 given 1500 is set to 1500,
        /// reported through SetVirtualRankScore, re-sorted with best-score sync and renumbered. A
        /// score of 1200 or lower, or a missing row, leaves everything as it was.
        /// </summary>
        public void UpdateMyRankScore(uint _newScore)
        {
            var _finder = listCompetition.Find((_someone) => { return _someone.id == PublicHolder.Instance.GlobalData.myId; });
            if (_finder != null)
            {
                if (_newScore > _finder.thisWeekHighScore)
                {
                    _finder.thisWeekHighScore = _newScore;
                    PublicHolder.Instance.GlobalData.client.SetVirtualRankScore(PublicHolder.Instance.GlobalData.myId, _newScore, false);
                    this.Sort(true);
                    this.Rerange();
                }
            }

        }
        /// <summary>
        /// Computes the local player's zero-based rank and stores it XORed with myintSecretor in
        /// mCurRank. Normal mode sorts and takes the player's position in the list. Reward mode
        /// counts higher scores instead of relying on list order.
        /// </summary>
        public void ResetAllRank(bool _isRewardMode = false)
        {
            if (!_isRewardMode)
            {
                this.Sort(true);
                // Renumbers Idx and finds the player's position in one pass. If myId is not in the
                // list, mCurRank keeps its previous value.
                for (int q = 0; q < listCompetition.Count; q++)
                {
                    listCompetition[q].Idx = q;
                    if (listCompetition[q].id == PublicHolder.Instance.GlobalData.myId)
                        PublicHolder.Instance.GlobalData.mCurRank = q ^ PublicHolder.Instance.GlobalData.myintSecretor;
                }
            }
            else
            {
                // Unlike the normal branch, this lookup tolerates null rows.
                var _finder = listCompetition.Find((obj) => { return (obj != null && obj.id == PublicHolder.Instance.GlobalData.myId); });
                if (_finder == null)
                {
                    // With no row for the player, the rank falls back to the last position,
                    // clamped to 0..iMaxRankListCount. For example, 30 rows and a cap of 20 give
                    // rank 20, and an empty list gives 0.
                    PublicHolder.Instance.GlobalData.mCurRank = (Mathf.Clamp(listCompetition.Count - 1, 0, PublicHolder.Instance.GlobalData.iMaxRankListCount)) ^ PublicHolder.Instance.GlobalData.myintSecretor;
                }
                else if (_finder.thisWeekHighScore <= 0)
                {
                    // A row with a score of zero gets the same fallback rank as a missing row.
                    PublicHolder.Instance.GlobalData.mCurRank = (Mathf.Clamp(listCompetition.Count - 1, 0, PublicHolder.Instance.GlobalData.iMaxRankListCount)) ^ PublicHolder.Instance.GlobalData.myintSecretor;
                }
                else
                {
                    // The rank is the number of rows scoring strictly higher, so ties share the
                    // better rank. With scores 900, 800, 800 and 700 and the player at 800, only
                    // 900 counts, giving rank 1.
                    uint _curScore = _finder.thisWeekHighScore;
                    int _rank = 0;
                    foreach (var _perOne in listCompetition)
                    {
                        if (null == _perOne) continue;
                        if (_perOne.thisWeekHighScore > _curScore) _rank++;
                    }
                    PublicHolder.Instance.GlobalData.mCurRank = _rank ^ PublicHolder.Instance.GlobalData.myintSecretor;
                }
                // This sort skips the best-score sync, so myBestScore is not touched in reward
                // mode. It runs after the rank was counted, and that count does not depend on
                // order.
                this.Sort(false);
                this.Rerange();
            }
        }

    }


    /// <summary>
    /// Holds one player's id and score. The constructor leaves rank at its default of 0, so whoever
    /// uses the pack has to set it.
    /// </summary>
    public class LastWeekScorePack
    {
        public uint id;
        public uint score;
        public int rank;
        public LastWeekScorePack(uint _id, uint _score)
        {
            id = _id; score = _score;
        }
    }
    /// <summary>
    /// Tracks fame, the level derived from it and the player's title. Fame, PreFame and the title
    /// are stored XORed with the global secretor values and decoded on every read, so the raw
    /// m-fields are never meaningful on their own. Level i covers fame from
    /// listOfLevelWithFame[i-1] up to just below listOfLevelWithFame[i], and an index equal to the
    /// level count marks the top.
    /// </summary>
    public class TitleSystem
    {
        private uint mFame;
        private uint mPreFame;
        private int mTitle;//encode
        private byte mLevelCount;
        private byte mTitleCount;
        /// <summary>
        /// 1-based level index; it is set to mLevelCount once fame reaches the last threshold.
        /// </summary>
        private byte mCurrentLevelIndex;
        /// <summary>
        /// Fame earned inside the current level, clamped to at most the level's gap.
        /// </summary>
        private uint mLevelFameLeft;
        private uint mFameGapBetween2Level;
        /// <summary>
        /// These two hold the progress and gap from before the most recent AdjustGapAndLeft call,
        /// unless that call synced them to the new values.
        /// </summary>
        private uint mPreLevelFameLeft;
        private uint mPreFameGapBetween2Level;
        private bool mIsMaxLevel;

        /// <summary>
        /// PreFame is set before Fame so that the Fame setter sees no change and does not flag
        /// isSyncTimeGift. That setter runs AdjustGapAndLeft while mLevelCount and the level index
        /// are still 0, which takes the gap-1 branch. The real gap is set later by the level
        /// search.
        /// </summary>
        public TitleSystem(uint _fame, byte _title)
        {
            this.PreFame = _fame;
            this.Fame = _fame;
            mLevelCount = (byte)PublicHolder.Instance.GlobalData.listOfLevelWithFame.Length;
            mTitleCount = (byte)PublicHolder.Instance.GlobalData.strTitleName.Length;
            // A title value at or beyond the number of title names falls back to title 0.
            if (_title < 0 || _title >= this.mTitleCount)
                this.mTitle = ((byte)0) ^ PublicHolder.Instance.GlobalData.myintSecretor;
            else
                this.mTitle = ((byte)_title) ^ PublicHolder.Instance.GlobalData.myintSecretor;
            // At or past the last threshold, the index becomes mLevelCount, the top marker. No
            // AdjustGapAndLeft call is made on this path, so gap and progress stay at the 1/1 the
            // setter produced.
            if (this.Fame >= PublicHolder.Instance.GlobalData.listOfLevelWithFame[mLevelCount - 1])//we have reach the top level
            {
                mIsMaxLevel = true;
                mCurrentLevelIndex = (byte)mLevelCount;
            }
            else
            {
                // Finds the first threshold above the fame, starting at index 1. Thresholds 0, 100
                // and 250 with fame 150 give level 2, a gap of 150 and progress of 50. The true
                // flag copies these into the previous-value fields.
                for (int _ii = 1; _ii < PublicHolder.Instance.GlobalData.listOfLevelWithFame.Length; _ii++)
                {
                    if (_fame < PublicHolder.Instance.GlobalData.listOfLevelWithFame[_ii])
                    {
                        mCurrentLevelIndex = (byte)_ii;
                        AdjustGapAndLeft(true); break;
                    }
                }
            }
            //now fix the title state for the player if they don't have a matching title
            if (Title == TitleName.RenSheng && mCurrentLevelIndex >= 5)
                this.mTitle = ((byte)TitleName.XiaRen) ^ PublicHolder.Instance.GlobalData.myintSecretor;

            // Fires the fh listener, if one is set, once the whole state is built.
            if (PublicHolder.Instance.GlobalData.fh != null)
                PublicHolder.Instance.GlobalData.fh();
        }
        #region Properties
        /// <summary>
        /// A value different from PreFame also updates PreFame and flags the ninja's
        /// isSyncTimeGift. Gap and progress are then recomputed without syncing, so
        /// PreLevelFameLeft keeps the old progress. The level index is not changed here; crossing a
        /// threshold is left to CheckIfHasLevelUp and LevelUp.
        /// </summary>
        public uint Fame
        {
            get { return this.mFame ^ PublicHolder.Instance.GlobalData.myuintSecretor; }
            set
            {
                if (value != this.PreFame)
                {
                    this.PreFame = value;
                    if (CSNinja.singleNinja != null)
                        CSNinja.singleNinja.isSyncTimeGift = true;
                }
                this.mFame = value ^ PublicHolder.Instance.GlobalData.myuintSecretor;
                AdjustGapAndLeft(false);
            }
        }
        public uint PreFame
        {
            get { return this.mPreFame ^ PublicHolder.Instance.GlobalData.myuintSecretor; }
            set
            {
                this.mPreFame = value ^ PublicHolder.Instance.GlobalData.myuintSecretor;
            }
        }
        /// <summary>
        /// The decoded number is passed through GlobalData.AdjustTitle before it is returned, while
        /// the setter stores the given value as is.
        /// </summary>
        public TitleName Title
        {
            get { return (TitleName)PublicHolder.Instance.GlobalData.AdjustTitle((int)(this.mTitle ^ PublicHolder.Instance.GlobalData.myintSecretor)); }
            set { this.mTitle = ((int)value) ^ PublicHolder.Instance.GlobalData.myintSecretor; }
        }

        /// <summary>
        /// One above the current title, clamped to the range XiaRen..mTitleCount.
        /// </summary>
        public TitleName NextTitle { get { return (TitleName)Mathf.Clamp((int)Title + 1, (int)TitleName.XiaRen, mTitleCount); } }
        public byte TitleCount { get { return mTitleCount; } }
        public byte CurrentLevelIndex { get { return mCurrentLevelIndex; } }
        public uint LevelFameLeft { get { return mLevelFameLeft; } }
        public uint FameGapBetween2Level { get { return mFameGapBetween2Level; } }
        public uint PreLevelFameLeft { get { return mPreLevelFameLeft; } }
        public uint PreFameGapBetween2Level { get { return mPreFameGapBetween2Level; } }
        /// <summary>
        /// Reads Fame, and with it the current secretor, every time.
        /// </summary>
        public bool IsMaxLevel
        {
            get
            {
                // Recomputed on every read from the threshold of the last level, so the
                // setter's value does not persist.
                mIsMaxLevel = (Fame >= PublicHolder.Instance.GlobalData.listOfLevelWithFame[mLevelCount - 1]);
                return mIsMaxLevel;
            }
            set { this.mIsMaxLevel = value; }
        }
        /// <summary>
        /// True at the last title index, mTitleCount - 1, or above.
        /// </summary>
        public bool IsMaxTitle { get { return (int)Title >= mTitleCount - 1; } }
        #endregion

        /// <summary>
        /// Indexes strTitleName by the enum's numeric value.
        /// </summary>
        public string GetTitleNameByTitle(TitleName _title)
        {
            return PublicHolder.Instance.GlobalData.strTitleName[(int)_title];

        }
        /// <summary>
        /// Any state other than Passed gives the unlock message.
        /// </summary>
        public string GetFinishTitleMissionDes(TitleName _title, TutorialState _state)
        {
            if (_state == TutorialState.Passed)
                return "今天 (" + GetTitleNameByTitle(_title) + ") 修行已完成";
            else
                return "获得 (" + GetTitleNameByTitle(_title) + ") 称号解锁";
        }
        /// <summary>
        /// Moves up one title unless already at the last one. The four titles checked below unlock
        /// title missions once reached. A reward dialog then shows the new title for 2 seconds and
        /// fh fires. At the last title nothing happens.
        /// </summary>
        public void TitleUpgrade()
        {
            if ((int)Title < mTitleCount - 1)
            {
                var _nextTitle = (int)Title + 1;
                // The checks below read the new title back through Title, so they see it after
                // AdjustTitle.
                mTitle = _nextTitle ^ PublicHolder.Instance.GlobalData.myintSecretor;
                if (Title == TitleName.XiaRen ||
                    Title == TitleName.ZhongRen ||
                    Title == TitleName.ShangRen ||
                    Title == TitleName.KuangRen)
                {
                    PublicHolder.Instance.GlobalData.Tutorial.UnlockTitleMission();
                }
                CSReceiveRewardDialog.Instance.ShowReceivedWord("恭喜你升至新的称号--[" + GetCurrentTitleDes() + " ]", 2.0f);
                if (PublicHolder.Instance.GlobalData.fh != null)
                    PublicHolder.Instance.GlobalData.fh();
            }
        }
        /// <summary>
        /// Looks up the unlock text for the current title, indexed by the title's number.
        /// </summary>
        public string GetNextUnlockDes()
        {
            return PublicHolder.Instance.GlobalData.strNextUnlockDes[(int)Title];
        }
        /// <summary>
        /// Repeats the constructor's setup on an existing instance, replacing fame, title and
        /// level. Here mLevelCount and the level index may already hold values when the Fame setter
        /// runs, so that setter's AdjustGapAndLeft uses the previous level index. The search below
        /// then overwrites it.
        /// </summary>
        public void CoverTitleSystem(uint _fame, byte _title)
        {
            this.PreFame = _fame;
            this.Fame = _fame;
            mLevelCount = (byte)PublicHolder.Instance.GlobalData.listOfLevelWithFame.Length;
            mTitleCount = (byte)PublicHolder.Instance.GlobalData.strTitleName.Length;
            if (_title < 0 || _title >= this.mTitleCount)
                this.mTitle = ((byte)0) ^ PublicHolder.Instance.GlobalData.myintSecretor;
            else
                this.mTitle = ((byte)_title) ^ PublicHolder.Instance.GlobalData.myintSecretor;
            if (this.Fame >= PublicHolder.Instance.GlobalData.listOfLevelWithFame[mLevelCount - 1])
            {
                mIsMaxLevel = true;
                mCurrentLevelIndex = (byte)mLevelCount;
            }
            else
            {
                for (int _level = 1; _level < PublicHolder.Instance.GlobalData.listOfLevelWithFame.Length; _level++)
                {
                    if (_fame < PublicHolder.Instance.GlobalData.listOfLevelWithFame[_level])
                    {
                        mCurrentLevelIndex = (byte)_level;
                        AdjustGapAndLeft(true);
                        break;
                    }
                }
            }
            // The same correction as in the constructor: a RenSheng title at level 5 or above
            // becomes XiaRen.
            if (Title == TitleName.RenSheng && mCurrentLevelIndex >= 5)
                this.mTitle = ((byte)TitleName.XiaRen) ^ PublicHolder.Instance.GlobalData.myintSecretor;

            if (PublicHolder.Instance.GlobalData.fh != null)
                PublicHolder.Instance.GlobalData.fh();
        }
        /// <summary>
        /// Parses both strings and returns false without changing anything if either parse fails.
        /// Otherwise it applies the fame. The new title is accepted only when the level by fame
        /// equals the current index. A higher level by fame triggers the LevelUp activity check
        /// with the number of levels gained, but mCurrentLevelIndex itself is not advanced here.
        /// </summary>
        public bool ResetTitleAndFame(string _sfame, string _stitle)
        {
            uint _newFame = 0;
            if (!UInt32.TryParse(_sfame, out _newFame))
                return false;
            byte _newTitle = 0;
            if (!Byte.TryParse(_stitle, out _newTitle))
                return false;
            this.Fame = _newFame;
            int _newLevel = PublicHolder.Instance.GlobalData.GetLevelByFame(_newFame);
            if (mCurrentLevelIndex == _newLevel)
                this.Title = (TitleName)_newTitle;
            if (mCurrentLevelIndex < _newLevel)
                PublicHolder.Instance.GlobalData.CheckIfNeedReadSystemActivity(ActivityType.LevelUp, _newLevel - mCurrentLevelIndex);
            // True when progress grew within the same level or a level was gained. At level 3,
            // progress going from 40 to 70 returns true, while the same or lower fame at that
            // level returns false.
            return (mPreLevelFameLeft < mLevelFameLeft && mCurrentLevelIndex == _newLevel) || mCurrentLevelIndex < _newLevel;
        }
        /// <summary>
        /// A level is due once progress has reached the whole gap, which the clamp in
        /// AdjustGapAndLeft makes its ceiling. At or past the top marker this is always false.
        /// </summary>
        public bool CheckIfHasLevelUp()
        {
            if (mCurrentLevelIndex >= mLevelCount)
                return false;
            return mLevelFameLeft >= mFameGapBetween2Level;
        }
        /// <summary>
        /// Raises the index by one, then clamps it to 0..GetLevelByFame(Fame), so it never exceeds
        /// the level that call reports for the current fame. On one publish channel the new level
        /// is also uploaded through the Android plugin.
        /// </summary>
        public void LevelUp()
        {
            mCurrentLevelIndex++;
            byte _levelByFame = PublicHolder.Instance.GlobalData.GetLevelByFame(Fame);
            mCurrentLevelIndex = (byte)Mathf.Clamp(mCurrentLevelIndex, 0, _levelByFame);
            if (PublicHolder.Instance.PublishChannelHanderer.Channel.ChannelType == PublishChannelTypes.Channel_Vivo)
            {
                PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("UpLoadUserInfo", "0", PublicHolder.Instance.GlobalData.myId.ToString(), PublicHolder.Instance.GlobalData.myNickName, mCurrentLevelIndex.ToString());
            }
            // Below the top marker, gap and progress are recomputed for the new level without
            // syncing, so the previous values still describe the old level. At the top only fh
            // fires, and gap and progress stay as they were.
            if (mCurrentLevelIndex < mLevelCount)
                AdjustGapAndLeft(false);
            else if (PublicHolder.Instance.GlobalData.fh != null)
                PublicHolder.Instance.GlobalData.fh();
        }
        /// <summary>
        /// Saves the current gap and progress as the previous ones, then recomputes both for
        /// mCurrentLevelIndex. With isSyncFameAndLevel, it copies the new values over the previous
        /// ones so that no change is recorded. Below the top marker the index must be at least 1,
        /// because threshold index - 1 is read.
        /// </summary>
        private void AdjustGapAndLeft(bool isSyncFameAndLevel = false)
        {
            mPreLevelFameLeft = mLevelFameLeft;
            mPreFameGapBetween2Level = mFameGapBetween2Level;
            // Past the last level (the max-level marker) gap and progress are both 1, so the bar
            // reads full and no division by zero occurs.
            if (mCurrentLevelIndex >= mLevelCount)
            {
                mFameGapBetween2Level = 1;
                mLevelFameLeft = 1;
            }
            else
            {
                mFameGapBetween2Level = PublicHolder.Instance.GlobalData.listOfLevelWithFame[mCurrentLevelIndex] - PublicHolder.Instance.GlobalData.listOfLevelWithFame[mCurrentLevelIndex - 1];
                // Progress is fame minus the level's lower threshold, clamped to the gap.
                // Thresholds 100 and 250 with fame 300 give a gap of 150 and progress of 150: a
                // full bar, which CheckIfHasLevelUp treats as a level-up.
                mLevelFameLeft = (uint)Mathf.Clamp(Fame - PublicHolder.Instance.GlobalData.listOfLevelWithFame[mCurrentLevelIndex - 1], 0f, mFameGapBetween2Level);
            }
            if (isSyncFameAndLevel)
            {
                mPreLevelFameLeft = mLevelFameLeft;
                mPreFameGapBetween2Level = mFameGapBetween2Level;
            }
            if (PublicHolder.Instance.GlobalData.fh != null)
                PublicHolder.Instance.GlobalData.fh();
        }
        /// <summary>
        /// The level needed to unlock the next title, looked up in unlockTitleLevel by the current
        /// title's number.
        /// </summary>
        public byte GetNextTitleLevelBound()
        {
            return PublicHolder.Instance.GlobalData.unlockTitleLevel[(int)Title];
        }
        /// <summary>
        /// Only the four listed titles have an exam. It becomes available once the level index
        /// reaches the bound for the current title.
        /// </summary>
        public bool HasTitleExam()
        {
            if (Title == TitleName.RenSheng ||
                Title == TitleName.XiaRen ||
                Title == TitleName.ZhongRenZhen ||
                Title == TitleName.ShangeRenZhen)
            {
                if (mCurrentLevelIndex >= GetNextTitleLevelBound())
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Maps each title that has an exam to the tutorial for the next rank's exam. Other titles
        /// do nothing.
        /// </summary>
        public void UnlockTitleExam()
        {
            switch (Title)
            {
                case TitleName.RenSheng:
                    PublicHolder.Instance.GlobalData.Tutorial.CheckIfNewTeaching(TutorialKind.XiaRenExam);
                    break;
                case TitleName.XiaRen:
                    PublicHolder.Instance.GlobalData.Tutorial.CheckIfNewTeaching(TutorialKind.ZhongRenExam);
                    break;
                case TitleName.ZhongRenZhen:
                    PublicHolder.Instance.GlobalData.Tutorial.CheckIfNewTeaching(TutorialKind.ShangRenExam);
                    break;
                case TitleName.ShangeRenZhen:
                    PublicHolder.Instance.GlobalData.Tutorial.CheckIfNewTeaching(TutorialKind.KuangRenExam);
                    break;
            }
        }
        public string GetCurrentTitleDes()
        {
            return PublicHolder.Instance.GlobalData.strTitleName[(int)Title];
        }
        /// <summary>
        /// Uses the name at Title + 1, with the exam suffix appended when isAddExam is set.
        /// </summary>
        public string GetTitleExamName(bool isAddExam = true)
        {
            if (isAddExam)
                return PublicHolder.Instance.GlobalData.strTitleName[(int)Title + 1] + "考试";
            return PublicHolder.Instance.GlobalData.strTitleName[(int)Title + 1];
        }
        public string GetLevelUnlockExamDes()
        {
            return GetTitleExamName(true) + " 已解锁 !";
        }
        public string GetTitleExamSuccessDes()
        {
            return "恭喜你成功通过[ " + GetTitleExamName(false) + " ]考试";
        }
        public string GetTitleExamFailDes()
        {
            return "你未能通过[" + GetTitleExamName(false) + " ]考试";
        }
        /// <summary>
        /// Turns the 1-based level index into a 0-based one and adds an offset chosen by title
        /// group: 10, 20, 25, 30, 35 or 40, or none for other titles. A JiRen at level 4 gets 3 +
        /// 30 = 33. The title is read from the global Title instance, not from this object.
        /// </summary>
        public byte GetLevelAdd()
        {
            switch (PublicHolder.Instance.GlobalData.Title.Title)
            {
                case TitleName.XiaRen:
                case TitleName.ZhongRen:
                case TitleName.ZhongRenZhen:
                case TitleName.ShangRen:
                case TitleName.ShangeRenZhen:
                case TitleName.KuangRen:
                    return (byte)(CurrentLevelIndex - 1 + 10);
                case TitleName.YingRen:
                case TitleName.RenLong:
                    return (byte)(CurrentLevelIndex - 1 + 20);
                case TitleName.ChaoRen:
                case TitleName.ChaoRenZhen:
                    return (byte)(CurrentLevelIndex - 1 + 25);
                case TitleName.JiRen:
                case TitleName.JiRenZhen:
                    return (byte)(CurrentLevelIndex - 1 + 30);
                case TitleName.JinRen:
                case TitleName.JinRenZhen:
                    return (byte)(CurrentLevelIndex - 1 + 35);
                case TitleName.TianRen:
                case TitleName.TianRenZhen:
                    return (byte)(CurrentLevelIndex - 1 + 40);
                default:
                    return (byte)(CurrentLevelIndex - 1);
            }
        }
        /// <summary>
        /// Returns an empty string at the last title. Otherwise it combines the next title's name
        /// with the level bound from GetNextTitleLevelBound. The inner check falls back to the
        /// current name if Title + 1 would run past the name list.
        /// </summary>
        public string GetNextTitleDesAndLevel()
        {
            if (IsMaxTitle)
                return string.Empty;
            return "下一称号：" + PublicHolder.Instance.GlobalData.strTitleName[((int)Title + 1 < PublicHolder.Instance.GlobalData.strTitleName.Length) ? (int)Title + 1 : (int)Title]
                + "       需要忍阶：" + GetNextTitleLevelBound().ToString() + " 阶";
        }
    }
    /// <summary>
    /// A fixed pair of bonus kind and amount; both are set only by the constructor.
    /// </summary>
    public class MissionBonus
    {
        private MissionBonusName name;
        private uint iAmount;
        public MissionBonus(MissionBonusName _name, uint _iAmount)
        {
            this.name = _name;
            this.iAmount = _iAmount;
        }

        public MissionBonusName Name
        {
            get { return name; }
        }
        public uint Amount
        {
            get { return iAmount; }
        }
    }
    /// <summary>
    /// Read-only mission data with exactly three bonus slots, filled in the order the constructor
    /// receives them.
    /// </summary>
    public class MissionUnit
    {
        private uint iMissionID;//key
        private MissionLevels level;
        private uint iDifficulty;
        private uint iTotalFinish;
        private uint iBonusFame;
        private MissionBonus[] bonus;

        public MissionUnit(uint _id, MissionLevels _level, uint _difficulty, uint _totalFinish, uint _bonusFame, MissionBonus _bonus1
                                , MissionBonus _bonus2, MissionBonus _bonus3)
        {
            iMissionID = _id;
            level = _level;
            iDifficulty = _difficulty;
            iTotalFinish = _totalFinish;
            iBonusFame = _bonusFame;
            bonus = new MissionBonus[3];
            bonus[0] = _bonus1;
            bonus[1] = _bonus2;
            bonus[2] = _bonus3;

        }
        public uint MissionID
        {
            get { return iMissionID; }
        }
        public MissionLevels Level
        {
            get { return level; }
        }
        public uint Difficulty
        {
            get { return iDifficulty; }
        }
        public uint TotalFinish
        {
            get { return iTotalFinish; }
        }
        public uint BonusFame
        {
            get { return iBonusFame; }
        }

        /// <summary>
        /// An index outside the three slots returns RenBi instead of throwing.
        /// </summary>
        public MissionBonusName GetBonusName(int i)
        {
            if (i < 0 || i >= bonus.Length)
                return MissionBonusName.RenBi;
            return bonus[i].Name;
        }
        /// <summary>
        /// An index outside the three slots returns 0.
        /// </summary>
        public uint GetBonusAmount(int i)
        {
            if (i < 0 || i >= bonus.Length)
                return 0;
            return bonus[i].Amount;
        }
    }

    #region XML Configrations

    //========MonthlyCard
    /// <summary>
    /// The Month Card 
    /// </summary>
    public class MonthlyCard
    {
        //Field
        public bool isGetMonthlyCard;
        //days left
        private int mDays;
        //per day will get 
        private int mJades;

        /// <summary>
        /// A string that fails to parse leaves days or jades at 0. isGetMonthlyCard is set to true
        /// whatever the input.
        /// </summary>
        public MonthlyCard(string _days, string _Jades)
        {
            if (!Int32.TryParse(_days, out mDays))
            {
                mDays = 0;
            }
            if (!Int32.TryParse(_Jades, out mJades))
            {
                mJades = 0;
            }
            isGetMonthlyCard = true;
        }
        //Property
        public int iMonthlyDays
        {
            get { return mDays; }
        }
        public int iMonthlyJades
        {
            get { return mJades; }
        }

        /// <summary>
        /// Same parsing as the constructor, applied to an existing card.
        /// </summary>
        public void ResetMonthCard(string _days, string _Jades)
        {
            if (!Int32.TryParse(_days, out mDays))
            {
                mDays = 0;
            }
            if (!Int32.TryParse(_Jades, out mJades))
            {
                mJades = 0;
            }

            isGetMonthlyCard = true;
        }
        /// <summary>
        /// Returns 0 when days and jades are both 0. Otherwise it returns 1 when jades per day are
        /// positive and 2 when they are not; for example, 5 days with 0 jades gives 2.
        /// </summary>
        public int GetMonlyCardState()
        {
            if (iMonthlyDays == 0
                && iMonthlyJades == 0)
                return 0;

            if (iMonthlyJades > 0)
                return 1;
            else
                return 2;
        }
    }

    /// <summary>
    /// The Weekly Card
    /// </summary>
    public class WeeklyCard
    {
        public bool isGetWeeklyCard;
        //days left
        private int mDays;
        //per day will get
        private int mJades;
        //the limit timestap
        private int mTimestap;
        //the cur timestap
        private int mCurTimestap;
        /// <summary>
        /// The local deadline, worked out from the gap between the two parsed timestamps.
        /// </summary>
        private DateTime mLimitStap;
        /// <summary>
        /// Parses four strings, using 0 for any that fail. The difference between the limit and
        /// current timestamps becomes a local deadline, so only the gap between them matters and
        /// not their absolute values. Values of 1000 and 400 set the deadline 600 seconds from now.
        /// </summary>
        public WeeklyCard(string _days, string _Jades, string _timestap, string _curTimestap)
        {
            if (!Int32.TryParse(_days, out mDays))
            {
                mDays = 0;
            }
            if (!Int32.TryParse(_Jades, out mJades))
            {
                mJades = 0;
            }
            if (!Int32.TryParse(_timestap, out mTimestap))
            {
                mTimestap = 0;
            }
            if (!Int32.TryParse(_curTimestap, out mCurTimestap))
            {
                mCurTimestap = 0;
            }
            mLimitStap = ConvertIntDateTime(mTimestap - mCurTimestap);

            isGetWeeklyCard = true;
        }

        #region Properties
        public int iWeeklyDays
        {
            get { return mDays; }
        }
        public int iWeeklyJades
        {
            get { return mJades; }
        }
        #endregion
        /// <summary>
        /// Rounded seconds from 1970-01-01, taken in the same DateTime Kind as the input, to
        /// dateTime.
        /// </summary>
        public long DateTimeToUnixTimestamp(DateTime dateTime)
        {
            var start = new DateTime(1970, 1, 1, 0, 0, 0, dateTime.Kind);
            return Convert.ToInt64((dateTime - start).TotalSeconds);
        }

        /// <summary>
        /// Returns the local current time plus d seconds.
        /// </summary>
        public DateTime ConvertIntDateTime(double d)
        {
            DateTime time = DateTime.MinValue;
            time = System.DateTime.Now.AddSeconds(d);
            return time;
        }

        /// <summary>
        /// Seconds left until the deadline, rebuilt from the span's day, hour, minute and second
        /// parts. The result becomes negative once the deadline has passed.
        /// </summary>
        public int LeaveTime()
        {
            TimeSpan span = mLimitStap - DateTime.Now;
            return span.Days * 86400 + span.Hours * 3600 + span.Minutes * 60 + span.Seconds;
        }

        /// <summary>
        /// The empty default timestamps fail to parse and become 0, so a call with only days and
        /// jades puts the deadline at the current moment.
        /// </summary>
        public void ResetWeeklyCard(string _days, string _Jades, string _timestap = "", string _curTimestap = "")
        {
            if (!Int32.TryParse(_days, out mDays))
            {
                mDays = 0;
            }
            if (!Int32.TryParse(_Jades, out mJades))
            {
                mJades = 0;
            }
            if (!Int32.TryParse(_timestap, out mTimestap))
            {
                mTimestap = 0;
            }
            if (!Int32.TryParse(_curTimestap, out mCurTimestap))
            {
                mCurTimestap = 0;
            }
            mLimitStap = ConvertIntDateTime(mTimestap - mCurTimestap);

            isGetWeeklyCard = true;
        }

        /// <summary>
        /// Returns 1 while the deadline is still in the future and 0 otherwise;
        /// ConvertIntDateTime(0) is the current local time.
        /// </summary>
        public int GetWeeklyCardState()
        {
            if (mLimitStap > ConvertIntDateTime(0)) return 1;

            return 0;
        }
    }
    #endregion

    /// <summary>
    /// Despite its name, it does not compare dates. The order is: monthly cards first, then higher
    /// RewardStatus. At equal status of 2 or less, entries with a gift code come first. After that,
    /// higher ShowPriority wins, and finally higher ActivityId.
    /// </summary>
    public class ActivitySortByDate : IComparer<ActivityUnit>
    {
        public ActivitySortByDate() { }
        public int Compare(ActivityUnit _left, ActivityUnit _right)
        {
            // A null on either side compares as equal, so a null does not throw, but its position
            // is not defined.
            if (_left == null || _right == null)
                return 0;
            // Monthly cards always go first; two monthly cards compare as equal.
            if (_left.IsMonthlyCard)
                return _right.IsMonthlyCard ? 0 : -1;
            if (_right.IsMonthlyCard)
                return 1;
            if (_left.RewardStatus == _right.RewardStatus)
            {
                // Two status-2 entries where only one has a gift code put that one first, whatever
                // their priorities. At status 3 and above the gift code is ignored.
                if (_left.RewardStatus <= 2
                    && !_left.HasGiftCode.Equals(_right.HasGiftCode))
                    return _left.HasGiftCode ? -1 : 1;
                else if (_left.ShowPriority == _right.ShowPriority)
                    return -_left.ActivityId.CompareTo(_right.ActivityId);
                else
                    return -_left.ShowPriority.CompareTo(_right.ShowPriority);
            }
            else
            {
                return -_left.RewardStatus.CompareTo(_right.RewardStatus);
            }
        }
    }
    /// <summary>
    /// Holds the activity list; entries come in through AddNewActivityUnit, and ListOfActivity
    /// returns them in sorted order.
    /// </summary>
    public class ActivitySystem
    {
        private List<ActivityUnit> mListOfActivity;
        public ActivitySystem()
        {
            if (mListOfActivity == null)
                mListOfActivity = new List<ActivityUnit>();
        }
        /// <summary>
        /// Every read sorts the list and renumbers Idx. The internal list itself is returned, so
        /// changes made through it affect this system.
        /// </summary>
        public List<ActivityUnit> ListOfActivity
        {
            get
            {
                Sort();
                return mListOfActivity;
            }
        }
        // add activity unit to list
        public void AddNewActivityUnit(string _activityid, string _endValid, string _msgTitle, string _msgContent, string _giftLooking, string _type, string _totalAmount, string _currentAmount, string _rewardStatus, string _isShowOnPanel, string _showPriority, string _hasGift, bool isMonthlyCard = false)
        {
            // An entry flagged to show (_isShowOnPanel above 0) is always added. A hidden one is
            // added only when its status is 3 and the current amount has reached the total, such
            // as status 3 with 5 of 5. Everything else is dropped, including negative flags and
            // unparsable ones read as 0.
            Int32 _isShow = 0;
            if (!Int32.TryParse(_isShowOnPanel, out _isShow))
                _isShow = 0;
            if (_isShow > 0)
            {
                ActivityUnit _temp = new ActivityUnit();
                _temp.ResetActivityUnit(_activityid, _endValid, _msgTitle, _msgContent, _giftLooking, _type, _totalAmount, _currentAmount, _rewardStatus, _showPriority, _hasGift, isMonthlyCard);
                mListOfActivity.Add(_temp);
            }
            else
            {
                Int32 _reward_status = 0;
                if (!Int32.TryParse(_rewardStatus, out _reward_status))
                    _reward_status = 0;
                Int32 _cur_amount = 0;
                if (!Int32.TryParse(_currentAmount, out _cur_amount))
                    _cur_amount = 0;
                Int32 _total_amount = 0;
                if (!Int32.TryParse(_totalAmount, out _total_amount))
                    _total_amount = 0;
                if (_isShow == 0 && _reward_status == 3 && _cur_amount >= _total_amount)//必须别xml显示 state 3 玩家已完成 cur>total
                {
                    ActivityUnit _temp = new ActivityUnit();
                    _temp.ResetActivityUnit(_activityid, _endValid, _msgTitle, _msgContent, _giftLooking, _type, _totalAmount, _currentAmount, _rewardStatus, _showPriority, _hasGift, isMonthlyCard);
                    mListOfActivity.Add(_temp);
                }
            }
        }

        /// <summary>
        /// Always returns 0.
        /// </summary>
        public Int32 GetCoinAdd()
        {
            Int32 K = 0;
            return K;
        }

        // reset the list
        public void Clear()
        {
            mListOfActivity.Clear();
        }
        // sort the list
        private void Sort()
        {
            // Reorders the list, then writes each unit's new position into Idx.
            mListOfActivity.Sort(new ActivitySortByDate());
            for (int _ii = 0; _ii < mListOfActivity.Count; _ii++)
                mListOfActivity[_ii].Idx = _ii;
        }
        /// <summary>
        /// remove the activity unit
        /// </summary>
        /// <param name="_idx"></param>

        public void RemoveActivityUnit(int _idx)
        {
            // An index out of range is ignored. The index is a list position, which matches Idx
            // only as of the last Sort.
            if (_idx < 0 || _idx >= mListOfActivity.Count)
                return;
            mListOfActivity.RemoveAt(_idx);
        }
    }

    /// <summary>
    /// Filled only through ResetActivityUnit. Afterwards only Idx and GiftLooking can be changed
    /// from outside.
    /// </summary>
    public class ActivityUnit
    {
        private int idx;
        private uint mActivityId;
        private DateTime mEndValid;
        private string mActivityTitle;
        private string mActivityContent;
        private Int32 mGiftLooking;
        private ActivityType mType;
        private uint mTotalAmount;
        private uint mCurrentAmount;
        private byte mRewardStatus;
        private byte mShowPriority;
        private bool mHasGiftCode;
        private bool mIsMonthlyCard;
        public ActivityUnit() { }
        #region Properties
        public int Idx
        {
            get { return idx; }
            set { idx = value; }
        }
        public uint ActivityId { get { return mActivityId; } }
        public DateTime EndValid { get { return mEndValid; } }
        public string ActivityTitle { get { return mActivityTitle; } }
        public string ActivityContent { get { return mActivityContent; } }
        public Int32 GiftLooking
        {
            get { return mGiftLooking; }
            set { mGiftLooking = value; }
        }
        public ActivityType Type { get { return mType; } }
        public uint TotalAmount { get { return mTotalAmount; } }
        public uint CurrentAmount { get { return mCurrentAmount; } }
        public byte RewardStatus { get { return mRewardStatus; } }
        public byte ShowPriority { get { return mShowPriority; } }

        public bool HasGiftCode { get { return mHasGiftCode; } }
        public bool IsMonthlyCard { get { return mIsMonthlyCard; } }
        #endregion
        /// <summary>
        /// Each numeric field that fails to parse becomes 0. A type outside the
        /// SignUp..CashCricular range is replaced with SignUp, and an unparsable type goes through
        /// the same check as 0.
        /// </summary>
        public void ResetActivityUnit(string _activityid, string _endValid, string _msgTitle, string _msgContent,
            string _giftLooking, string _type, string _totalAmount, string _currentAmount, string _rewardStatus, string _showPriority, string _hasGift, bool _isMonthlyCard = false)
        {
            uint _id = 0;
            if (!UInt32.TryParse(_activityid, out _id))
                _id = 0;
            mActivityId = _id;
            mActivityTitle = _msgTitle;
            mActivityContent = _msgContent;
            Int32 _iGiftLooking = 0;
            if (!Int32.TryParse(_giftLooking, out _iGiftLooking))
                _iGiftLooking = 0;
            mGiftLooking = _iGiftLooking;
            uint _itotalAmount = 0;
            if (!UInt32.TryParse(_totalAmount, out _itotalAmount))
                _itotalAmount = 0;
            mTotalAmount = _itotalAmount;
            uint _iCurrentAmount = 0;
            if (!UInt32.TryParse(_currentAmount, out _iCurrentAmount))
                _iCurrentAmount = 0;
            mCurrentAmount = _iCurrentAmount;
            byte _iRewardStatus = 0;
            if (!Byte.TryParse(_rewardStatus, out _iRewardStatus))
                _iRewardStatus = 0;
            mRewardStatus = _iRewardStatus;
            Int32 _iType = 0;
            if (!Int32.TryParse(_type, out _iType))
                _iType = 0;
            if (_iType > (Int32)ActivityType.CashCricular || _iType < (Int32)ActivityType.SignUp)
                _iType = (Int32)ActivityType.SignUp;
            mType = (ActivityType)_iType;
            byte _iShowPriority = 0;
            if (!Byte.TryParse(_showPriority, out _iShowPriority))
                _iShowPriority = 0;
            mShowPriority = _iShowPriority;
            // _hasGift must not be null, since Trim is called on it; only the text 1, ignoring
            // surrounding whitespace, counts as having a gift code.
            mHasGiftCode = _hasGift.Trim().Equals("1");
            mIsMonthlyCard = _isMonthlyCard;
        }
    }
}
