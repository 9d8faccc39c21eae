/*
 * Keeps the state for daily and emergency missions, tutorials, title exams, gift codes and
 * messages as nested types of CSGlobalData. DailyUnit parses one mission from server strings, adds
 * the per-run amounts kept in the global SingleDailyAmout array (indexed by DMType), and compares
 * them with its target. TutorialSystem builds TutorialProperty entries from CSLevelData tutorial
 * game strings and sets their states from server strings. Its network paths all follow one
 * pattern: optional heartbeat, subscribe a callback, send a request, unsubscribe in the reply.
 * Each path ends in SyncTitleMissionWithLocalData, which rewrites every title exam and raises
 * GetTitleMission. GiftSystem stores GiftPackage objects keyed by gift code.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//------------------------------------------------------------------------
//  说明：
//    此脚本为全局计算脚本，负责检查单局游戏过程中的记录，并进行全局计算
//    游戏状态初始化
//------------------------------------------------------------------------

public partial class CSGlobalData : MonoBehaviour {


    //  每日任务/紧急任务   类
    public class DailyUnit {
        /// <summary>
        /// Only ResetMissionDataFromServer and the State setter assign this; the reset derives it
        /// from the amount, the target and the completed flag.
        /// </summary>
        private DMState state;                      //  当前的状态     
        private byte mMissionIndex;                 //  对应特定的    dailymission.txt  表中第几行任务
        private DMType type;                        //  任务类型
        private byte mEmergencyRewardType;          //  紧急任务奖励类型      0：忍币     1：玉币        c++
        private uint target;                        //  目标数量
        private uint mcurrentAmount;                //  当前数量
        private bool hasEmergency = false;          //  是否包含紧急任务
        private bool misEmergency = false;          //  当前是否处于紧急状态
        /// <summary>
        /// Set by ResetMissionDataFromServer as the current time plus the server's remaining
        /// seconds; GetTimeLeft counts down to it.
        /// </summary>
        private DateTime endEmergencyTime;          //  紧急任务结束时间
        /// <summary>
        /// Starts at 5 here and in the constructor, but ResetMissionDataFromServer overwrites it
        /// with the server's task amount, or with 0 when that string does not parse.
        /// </summary>
        private byte maxDailyNum = 5;               //  当天最大拥有任务数量
        private bool mHasCompleteMission;           //  当前任务是否完成了      c++
        private byte mFameOfMission;                //  当前任务还可以奖励声望数目       
        private byte mRewardType;                   //  当日奖励加成类型                
        private uint mRewardNum;                    //  当日奖励额度                    

        #region  ===========   属性   ===========

        public DMState State {
            get { return state; }
            set { state = value; }
        }

        public byte MissionIndex {
            get { return mMissionIndex; }
            set { mMissionIndex = value; }
        }

        public DMType Type {
            get { return type; }
            set { type = value; }
        }

        public byte EmergencyRewardType {
            get { return mEmergencyRewardType; }
        }

        public uint Target {
            get { return target; }
            set { target = value; }
        }

        public uint CurrentAmount {
            get { return mcurrentAmount; }
            set { mcurrentAmount = value; }
        }

        public bool HasEmergency {
            get { return hasEmergency; }
            set { hasEmergency = value; }
        }

        public bool IsEmergency {
            get { return misEmergency; }
            set { misEmergency = value; }
        }

        public byte MaxDailyNum {
            get { return maxDailyNum; }
        }

        public bool HasCompleteMission {
            get { return mHasCompleteMission; }
            set { mHasCompleteMission = value; }
        }

        public byte FameOfMission {
            get { return mFameOfMission; }
            set { mFameOfMission = value; }
        }

        public byte RewardType {
            get { return mRewardType; }
            set { mRewardType = value; }
        }

        public uint RewardNum {
            get { return mRewardNum; }
            set { mRewardNum = value; }
        }
        #endregion

        public DailyUnit() {
            maxDailyNum = 5;
        }


        #region    ============   member function    ============

        /// <summary>
        /// Turns a numeric string into a DMType. A string that is not a byte (text, a negative
        /// number, or anything above 255) gives 0; for example "3" gives DMType 3 and "abc" gives
        /// DMType 0.
        /// </summary>
        public void ResetDailyMissionType(string _type) {
            byte _idx = 0;

            if (!byte.TryParse(_type, out _idx))
            {
                _idx = 0;
            }
            // The clamp's upper bound is inclusive, so DMTypeKind itself is still accepted as a
            // type value.
            _idx = (byte)Mathf.Clamp(_idx, 0, PublicHolder.Instance.GlobalData.DMTypeKind);
            type = (DMType)_idx;
        }
        //  更新当前数量   全局游戏过程中任务积累					            
        public void AddCurAmount(DMType _dt, uint _amount = 1) {
            // Adds to the shared per-type slot for the given type, not to this unit's own counter;
            // UpdateCurrent later reads the slot for this unit's type.
            PublicHolder.Instance.GlobalData.SingleDailyAmout[(int)_dt] += _amount;
        }

        //  检查当前是否完成每日挑战任务
        public bool CheckIfFinishDailyMission() {
            // True once the mission index reaches the daily maximum. For example, index 5 with
            // maximum 5 gives true. If the server amount failed to parse and the maximum is 0, any
            // index gives true.
            return mMissionIndex >= maxDailyNum;
        }

        //  更新当前数量    全局所有游戏次数累计
        public void UpdateCurrent() {
            // The per-type amount gathered across runs. A normal mission adds it to the running
            // total, so 300 plus 120 gives 420. An emergency mission replaces the total with it,
            // so the result is 120. A zero amount leaves the total unchanged.
            uint _amountDelta = PublicHolder.Instance.GlobalData.SingleDailyAmout[(int)type];
            if (_amountDelta > 0)
            {
                if (!misEmergency)
                {
                    mcurrentAmount += _amountDelta;
                }
                else
                {
                    mcurrentAmount = _amountDelta;
                }
            }
        }

        //  检查当前任务是否完成
        public bool CheckIfCompleteCurrentMission() {
            // Normal missions compare the accumulated amount with target. Emergency missions
            // compare the live run value with target. Only Score reads the
            // score; every other type reads flDistance.
            if (!IsEmergency)
            {
                //  当处于   一般任务状态
                if (mcurrentAmount >= target)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                //  紧急任务     满足 紧急数量就可完成
                if (type == DMType.Score)
                {
                    // The emergency branches read the ninja's live run values, not mcurrentAmount,
                    // so this result does not depend on UpdateCurrent having run.
                    int totalScore = (int)CSNinja.singleNinja.Score_Total;
                    if (totalScore >= target)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (CSNinja.singleNinja.flDistance >= target)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        //  从服务器读取任务规则初始化数据
        public void ResetMissionDataFromServer(string _taskId, 
            string _taskAmount, 
            string _taskType, 
            string _currentAmount,
            string _targetAmount, 
            string _taskStatus, 
            string _emergencyTime, 
            string _fame,
            string _RewardType,
            string _RewardNum,
            string _AcceptStatus) {

            // Each server string is parsed with TryParse and falls back when it does not parse.
            // The task id falls back to 1; most other fields fall back to 0.
            byte _tempindex = 0;
            if (!byte.TryParse(_taskId, out _tempindex))
            {
                _tempindex = 1;
            }
            mMissionIndex = _tempindex;

            byte _tempM = 0;
            if (!byte.TryParse(_taskAmount, out _tempM))
            {
                _tempM = 0;
            }
            // A failed parse leaves 0 here, and CheckIfFinishDailyMission then reports the day as
            // finished.
            maxDailyNum = _tempM;
            
            byte _type = 0;
            if (!byte.TryParse(_taskType, out _type))
            {
                _type = 0;
            }
            // Unlike ResetDailyMissionType, no clamp is applied here; any byte value is cast
            // straight to DMType.
            type = (DMType)_type;


            uint _currentSecondVal = 0;
            if (!uint.TryParse(_currentAmount, out _currentSecondVal))
            {
                _currentSecondVal = 0;
            }
            mcurrentAmount = _currentSecondVal;

            uint _tempTarget = 0;
            if (!uint.TryParse(_targetAmount, out _tempTarget))
            {
                _tempTarget = 0;
            }
            target = _tempTarget;


            byte _status = 0;
            if (!byte.TryParse(_taskStatus, out _status))
            {
                _status = 0;
            }
            // Status codes: 1 means an emergency is running, 2 or above means the mission has an
            // emergency, and 3 also means it is completed. For status 3: misEmergency is false,
            // hasEmergency is true, and mHasCompleteMission is true. Status 0, or a string that
            // does not parse, clears all three.
            misEmergency = _status == 1;
            hasEmergency = _status > 1;
            mHasCompleteMission = _status == 3;


            int _tempMinus = 0;
            if (!int.TryParse(_emergencyTime, out _tempMinus))
            {
                _tempMinus = -1;
            }
            // The value is an offset in seconds from now. An unparseable value becomes -1, which
            // puts the end time one second in the past, so GetTimeLeft shows "TIME OVER".
            endEmergencyTime = DateTime.Now.AddSeconds(_tempMinus);

            byte _tempFame = 0;
            if (!byte.TryParse(_fame, out _tempFame))
            {
                _tempFame = 0;
            }
            mFameOfMission = _tempFame;

            byte _tempRewardType = 0;
            if (!byte.TryParse(_RewardType, out _tempRewardType))
            {
                _tempRewardType = 0;
            }
            // Reward type 4 is treated the same as type 0.
            if (_tempRewardType == 4)
            {
                _tempRewardType = 0;
            }
            mRewardType = _tempRewardType;
            
            uint _tempRewardNum = 0;
            if (!uint.TryParse(_RewardNum, out _tempRewardNum))
            {
                _tempRewardNum = 0;
            }
            mRewardNum = _tempRewardNum;

            // The amount is compared with the target first. For example, 800 against 1000 gives
            // WaitForNormal, and 1000 against 1000 gives NormalReward. A target of 0 from a failed
            // parse always gives NormalReward. The completed flag then overrides either result.
            if (CurrentAmount >= target)
            {
                state = DMState.NormalReward;
            }
            else
            {
                state = DMState.WaitForNormal;
            }
            if (mHasCompleteMission)
            {
                state = DMState.Completed;
            }
        }

        //  获取当期任务目标描述 
        public string GetMissionDescribe() {
            // Only Distance and Score have a separate single-run wording for emergencies; every
            // other type always uses the cumulative wording. A type not listed returns an empty
            // string.
            switch (type)
            {
                case DMType.Distance:
                    if (misEmergency)
                    {
                        return "单局游戏中跑" + target.ToString() + " m";
                    }
                    else
                    {
                        return "从现在起，累计跑" + target.ToString() + " m";
                    }
                case DMType.Score:
                    if (misEmergency)
                    {
                        return "单局游戏中获得 " + target.ToString() + " 分";
                    }
                    else
                    {
                        return "从现在起，累计获得 " + target.ToString() + " 分";
                    }
                case DMType.Enemy:
                    return "从现在起，累计用忍术杀死  " + target.ToString() + " 个怪物";
                case DMType.Friend:
                    return "从现在起，累计砍杀 " + target.ToString() + " 名忍者";
                case DMType.Coin:
                    return "从现在起，累计获得 " + target.ToString() + " 忍币";
                case DMType.SkillBall:
                    return "从现在起，累计吃到  " + target.ToString() + " 个道具球";
                case DMType.RideDragonCount:
                    return "从现在起，累计进入飞龙模式 " + target.ToString() + " 次";
                case DMType.UseContinueCount:
                    return "从现在起，累计使用角色接力  " + target.ToString() + " 次";
                case DMType.DeathTime:
                    return "从现在起，累计进行 " + target.ToString() + " 局游戏";
                case DMType.RollingTime:
                    return "从现在起，累计进行  " + target.ToString() + " 次翻滚";
                case DMType.KillBatCount:
                    return "从现在起，累计用忍术杀死  " + target.ToString() + " 只蝙蝠";
                case DMType.UseToiletPaper:
                    return "从现在起，累计使用  " + target.ToString() + " 次替身卷轴";
            }
            return string.Empty;
        }

        //  获取紧急任务剩余的时间
        public string GetTimeLeft() {
            // No time left, or a negative span, shows "TIME OVER" instead of a countdown.
            TimeSpan _left = endEmergencyTime - DateTime.Now;
            if (_left.Ticks <= 0)
            {
                return "TIME OVER";
            }
            // Days are folded into minutes, so 1 day 2 min becomes 1442 minutes and the minute
            // field can be longer than two digits.
            long _min = _left.Days * 24 * 60 + _left.Hours * 60 + _left.Minutes;
            int _sec = _left.Seconds;
            // The shown value is one second less than the real span. For example, 3 min 0 s shows
            // as 02:59 and 3 min 25 s shows as 03:24.
            if (_sec == 0)
            {
                _sec = 59;
                _min--;     //  秒数为59时  分钟减1
            }
            else
            {
                //  秒数减1
                _sec--;
            }
            // Pads values below 10 with a leading zero so the result reads mm:ss, for example 4
            // and 7 become "04:07".
            string _mi = _min >= 10 ? _min.ToString() : "0" + _min.ToString();
            string _se = _sec >= 10 ? _sec.ToString() : "0" + _sec.ToString();
            return _mi + ":" + _se;
        }

        #endregion

        //  你达到了称号所需指定目标缓存
        public class MissionTarget {

            /// <summary>
            /// A fixed set of per-type amounts given once through the constructor; GetTargetAmout
            /// returns the one matching a DMType.
            /// </summary>
            uint mDistance;                 //  总距离
            uint mScore;                    //  当前分数
            int mEnemy;                     //  当前击杀怪物数量
            byte mFriend;                   //  毒杀,被杀人数
            uint mCoin;                     //  总获得的忍币
            byte mSkillBall;                //  球球数量
            byte mRideDragonCount;          //  骑龙的次数
            byte mUseContinueCount;         //  角色接力次数
            byte mDeathTime;                //  死亡次数
            int mRollCount;                 //  翻滚次数
            byte mKillBatCount;             //  击杀蝙蝠数量
            byte mUsePaperCount;            //  卫生卷轴使用次数

            public MissionTarget(uint _dis, 
                uint _score,
                int _enemy, 
                byte _friend, 
                uint _coin, 
                byte _skillBall, 
                byte _rideDragon,
                byte _useContinueCount,
                byte _death,
                int _rollCout, 
                byte _killbat,
                byte _usePaper)
            {
                mDistance = _dis;
                mScore = _score;
                mEnemy = _enemy;
                mFriend = _friend;
                mCoin = _coin;
                mSkillBall = _skillBall;
                mRideDragonCount = _rideDragon;
                mUseContinueCount = _useContinueCount;
                mDeathTime = _death;
                mRollCount = _rollCout;
                mKillBatCount = _killbat;
                mUsePaperCount = _usePaper;
            }

            /// <summary>
            /// Widens the stored field for the given type to uint. A type not in the switch returns
            /// 0.
            /// </summary>
            public uint GetTargetAmout(DMType _type)
            {
                switch (_type) {
                case DMType.Distance:
                    return mDistance;
            case DMType.Score:
                return mScore;
            case DMType.Enemy:
                return (uint)mEnemy;
            case DMType.Friend:
                return mFriend;
            case DMType.Coin:
                return mCoin;
            case DMType.SkillBall:
                return System.Convert.ToUInt32(mSkillBall);
            case DMType.RideDragonCount:
                return System.Convert.ToUInt32(mRideDragonCount);
            case DMType.UseContinueCount:
                return System.Convert.ToUInt32(mUseContinueCount);
            case DMType.DeathTime:
                return System.Convert.ToUInt32(mDeathTime);
            case DMType.RollingTime:
                return (uint)mRollCount;
            case DMType.KillBatCount:    //  快速吞噬
                return System.Convert.ToUInt32(mKillBatCount);
            case DMType.UseToiletPaper:
                return System.Convert.ToUInt32(mUsePaperCount);
            }
            return 0;
            }
        }
    }

    //  教学信息
    public class TutorialProperty {
        /// <summary>
        /// Position of the entry's tutorial game in CSLevelData. For title exams it is the slot
        /// number 0 to 3, not the game index chosen later by SyncLocalTitleMission.
        /// </summary>
        int _index;             //  物理意义上的index
        string _name;
        int _bonusOfJade;       //  奖励的玉币数
        int _bonusOfFame;       //  奖励的声望数
        int _useScene;          //  使用的场景
        NinjaName _useNinja;       //  使用的角色
        SwordName _useSword;       //  使用的武器
        TutorialState _state;
        string _game;
        byte mStateTag;

        /// <summary>
        /// The string is split on '@'. Before it is a comma list of name, jade bonus, fame bonus,
        /// scene, ninja and sword; after it is the game data kept in Game. For example,
        /// "A,10,5,2,1,0@..." gives jade 10, fame 5, scene 2, ninja 1 and sword 0. Only ninja and
        /// sword have fallbacks; a bad number in the other fields or a missing '@' throws. Every
        /// entry starts Locked.
        /// </summary>
        public TutorialProperty(int _idx, string _tutorial) {
            _index = _idx;
            string[] header = _tutorial.Split('@');
            string[] property = header[0].Split(',');
            _name = property[0];
            _bonusOfJade = Convert.ToInt32(property[1]);
            _bonusOfFame = Convert.ToInt32(property[2]);
            _useScene = Convert.ToInt32(property[3]);
            // The catch covers both a non-numeric value and a missing field, so a short header
            // still builds with XiaoHei.
            try {
                _useNinja = (NinjaName)Convert.ToInt32(property[4]);
            } catch (Exception ex) {
                _useNinja = NinjaName.XiaoHei;
            }
            try {
                _useSword = (SwordName)Convert.ToInt32(property[5]);
            } catch(Exception ex) {
                _useSword = SwordName.Default;
            }
            _state = TutorialState.Locked;
            _game = header[1];
        }
        public int Index {
            get {
                return _index;
            }
        }
        public string Name {
            get {
                return _name;
            }
        }
        public int BonusOfJade {
            get {
                return _bonusOfJade;
            }
        }
        public int BonusOfFame {
            get {
                return _bonusOfFame;
            }
        }
        public int UseScene {
            get {
                return _useScene;
            }
        }
        public NinjaName UseNinja {
            get {
                return _useNinja;
            }
        }
        public SwordName UseSword {
            get {
                return _useSword;
            }
        }
        public TutorialState State {
            get {
                return _state;
            }
            set {
                _state = value;
            }
        }
        public string Game {
            get {
                return _game;
            }
        }
        /// <summary>
        /// The raw tag from the last SyncLocalTitleMission call; the entry's State is derived from
        /// it.
        /// </summary>
        public byte StateTag
        {
            get { return mStateTag; }
        }

        /// <summary>
        /// Tag 0 means Locked, an even tag means Passed, and an odd tag means NotPassed. Only the
        /// odd case loads a different tutorial game. An unparseable string counts as 0.
        /// </summary>
        public void SyncLocalTitleMission(string _mission)
        {
            byte _tempTag = 0;
            if (!byte.TryParse(_mission, out _tempTag))
            {
                _tempTag = 0;
            }
            mStateTag = _tempTag;
            /*
             * (byte)0   0
             * (byte)2   passed      1
             * (byte)4   passed      2     
             * (byte)6   passed      3  
             * (byte)8   passed      4
             * 
             * (byte)1   0
             * (byte)3   notPassed    1
             * (byte)5   notPassed    2
             * (byte)7   notPassed    3
             * (byte)9   notPassed    4
             */
            if (mStateTag == 0)
            {
                _state = TutorialState.Locked;
            }
            else if (mStateTag %2 == 0)
            {
                _state = TutorialState.Passed;
            }
            else
            {
                _state = TutorialState.NotPassed;
                // Tag divided by 2 gives back the game index encoded as index*2+1 by the unlock
                // code. For example, tag 43 gives 21. The index is clamped between the first
                // title-exam game (TutorialCount plus TitleExamCount, 10) and the last tutorial
                // game.
                int _idx = Mathf.Clamp(mStateTag/2, PublicHolder.Instance.GlobalData.Tutorial.TutorialCount + PublicHolder.Instance.GlobalData.Tutorial.TitleExamCount, CSLevelData.Instance.TutorialGameCount - 1);
                string _tutorial = CSLevelData.Instance.GetTutorialGame(_idx);
                string[] header = _tutorial.Split('@');
                string[] property = header[0].Split(',');
                // Only name, bonuses and game data are replaced. Scene, ninja and sword keep the
                // values read from the slot's original game in the constructor.
                _name = property[0];
                _bonusOfJade = Convert.ToInt32(property[1]);
                _bonusOfFame = Convert.ToInt32(property[2]);
                _game = header[1];
            }
        }



    }
    //  教学系统
    public class TutorialSystem {
        /// <summary>
        /// The six regular tutorials followed by four title exams, filled by InitTutorialSystem.
        /// </summary>
        List<TutorialProperty> _listOfTutorials;
        /// <summary>
        /// Four title-exam slots, one per rank, updated by server syncs.
        /// </summary>
        List<TutorialProperty> mListofTitleMission;
        List<TutorialProperty> _listOfUnlockedTutorials;
        /// <summary>
        /// Regular tutorials occupy game indices 0 to 5 and title exams 6 to 9; title-mission games
        /// start after these 10.
        /// </summary>
        byte mTutorialCount, mTitleExamCount;
        /// <summary>
        /// How many candidate games each rank's exam pool has. With 8, 7, 5 and 4, the pools start
        /// at game indices 10, 18, 25 and 30.
        /// </summary>
        byte[] mTitleMissionCount;
        bool mIsTitleMissionInit;
        bool _hasInited = false;
        /// <summary>
        /// Starts true and is never set to false in this class, so ListOfUnlockedTutorials rebuilds
        /// its list on every read.
        /// </summary>
        bool mIsDirdy = true;
        /// <summary>
        /// Needs CSLevelData.Instance to be ready. Each of the four slots first loads tutorial game
        /// 0 to 3; an odd tag from a later sync replaces its name, bonuses and game.
        /// </summary>
        public TutorialSystem() {
            _listOfTutorials = new List<TutorialProperty>();
            mListofTitleMission = new List<TutorialProperty>();
            mTutorialCount = 6;
            mTitleExamCount = 4;
            mTitleMissionCount = new byte[]{8, 7, 5, 4};
            for (int i = 0; i < mTitleMissionCount.Length; ++i)
            {
                mListofTitleMission.Add(new TutorialProperty(i, CSLevelData.Instance.GetTutorialGame(i)));
            }
        }

        #region  =============  exposed event  =============
        /// <summary>
        /// Raised only after SyncTitleMissionWithLocalData has updated every slot without an
        /// exception.
        /// </summary>
        public event Action GetTitleMission;


        #endregion

        #region  ==========    exposed properties    =============
        public List<TutorialProperty> ListOfTutorials {
            get {
                return _listOfTutorials;
            }
        }
        public List<TutorialProperty> ListOfTitleMission {
            get {
                return mListofTitleMission;
            }
        }
        public byte TutorialCount {
            get {
                return mTutorialCount;
            }
        }
        public byte TitleExamCount {
            get {
                return mTitleExamCount;
            }
        }
        public bool IsTitleMissionInit
        {
            get { return mIsTitleMissionInit; }
            set { mIsTitleMissionInit = value; }
        }
        #endregion        

        #region =====  others  ======

        //  获取未满足的常规教学次数
        public byte NotFinishTutorialCount()
        {
            // Only the regular tutorials are counted, not title exams. The loop bound also covers
            // the case where InitTutorialSystem has not filled the list yet.
            byte _count = 0;
            for (int i = 0; i < Mathf.Min((int)mTutorialCount, _listOfTutorials.Count); ++i)
            {
                TutorialProperty _tp = _listOfTutorials[i];
                if (_tp == null) continue;
                if (_tp.State == TutorialState.NotPassed)
                {
                    _count++;
                }
            }
            return _count;
        }

        //  获取未通过的称号任务  称号任务似乎不是顺序做成的
        public byte NotFinishTitleMissionCount()
        {
            // After a sync, counts the slots that are NotPassed. Before a sync, estimates the
            // count from the title rank: one exam per rank reached, up to 4 at FiveStar or above.
            // This matches how many exams the unlock code opens.
            byte _count = 0;
            if (IsTitleMissionInit)
            {
                for (int i = 0; i < mListofTitleMission.Count; ++i)
                {


                    TutorialProperty _tp = mListofTitleMission[i];
                    if (_tp == null) continue;
                    if (_tp.State == TutorialState.NotPassed)
                    {
                        _count++;
                    }

                }
            }
            else
            {
                if ((int)PublicHolder.Instance.GlobalData.Title.Title < (int)NinjaTitle.OneStar)
                {
                    _count = 0;
                }
                else if ((int)PublicHolder.Instance.GlobalData.Title.Title < (int)NinjaTitle.TwoStar)
                {
                    _count = 1;
                }
                else if ((int)PublicHolder.Instance.GlobalData.Title.Title < (int)NinjaTitle.ThreeStar)
                {
                    _count = 2;
                }
                else if ((int)PublicHolder.Instance.GlobalData.Title.Title < (int)NinjaTitle.FiveStar)
                {
                    _count = 3;
                }
                else
                {
                    _count = 4;
                }
            }
            return _count;
        }

        // 获取某索引的称号教学的名称
        public string GetTitleMissionNameByIndex(int _index) {
            // Maps the four exam slots to their rank names; any other index gives an empty string.
            switch (_index)
            {
                case 0:
                    return "下忍修行";
                case 1:
                    return "中忍修行";
                case 2:
                    return "上忍修行";
                case 3:
                    return "狂忍修行";
            }
            return string.Empty;
        }

        //  检查当前任务是否为教学
        public bool CheckIfTutorial() {
            // Contains uses reference equality here. A selected title-exam entry is a separate
            // object from these, so it returns false.
            if (_listOfTutorials.Contains(CSNinja.singleNinja.SelectedTP))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //  初始化教学局
        public void InitTutorialSystem() {
            // Runs only once. Builds the 10 regular and title-exam entries, then sets their states
            // from the server's passed and not-passed strings, which must already be loaded into
            // GlobalData.
            if (!_hasInited)
            {
                _listOfTutorials.Clear();
                for (int i = 0; i < mTutorialCount + mTitleExamCount; ++i)
                {
                    _listOfTutorials.Add(new TutorialProperty(i, CSLevelData.Instance.GetTutorialGame(i)));
                }
                UndateStatesFromServer(PublicHolder.Instance.GlobalData.mNotPassedFromServer, PublicHolder.Instance.GlobalData.mPassedFromServer);
                _hasInited = true;
            }
        }

        //  从服务器拿取称号任务信息
        public void GetTitleMissionFromServer(bool isHeartBeat = true) {
            // If the heartbeat fails, the method waits for the network status event before
            // requesting. Removing the handler before adding it keeps it from being subscribed
            // twice.
            if (isHeartBeat)
            {
                if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
                {
                    PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnGetTitleMissionFromServer;
                    PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnGetTitleMissionFromServer;
                    CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                    PublicHolder.Instance.GlobalData.EnableServer(false);
                }
                else
                {
                    OnGetTitleMissionFromServer(true);
                }
            }
            else
            {
                OnGetTitleMissionFromServer(true);
            }
        }
        /// <summary>
        /// Hides the wait circle and drops the status handler before anything else. If there is
        /// still no connection, nothing more is sent.
        /// </summary>
        void OnGetTitleMissionFromServer(bool isConnected) {
            CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnGetTitleMissionFromServer;
            if (isConnected)
            {
                PublicHolder.Instance.NetworkCallback.Callback_GetTitleMissionInfo_Event -= OnGetTitleMissionInfo;
                PublicHolder.Instance.NetworkCallback.Callback_GetTitleMissionInfo_Event += OnGetTitleMissionInfo;
                PublicHolder.Instance.GlobalData.client.GetTitleMissionInfo(PublicHolder.Instance.GlobalData.myId, true);
                CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            }
        }

        /// <summary>
        /// An empty reply means the player has no title-mission record yet, so one is created
        /// without another heartbeat. Otherwise the four fields of the first row go to the sync. A
        /// row with three or fewer fields is ignored.
        /// </summary>
        void OnGetTitleMissionInfo(bool isSuccess, DataFormat.Table tab) {
            CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
            PublicHolder.Instance.NetworkCallback.Callback_GetTitleMissionInfo_Event -= OnGetTitleMissionInfo;
            if (isSuccess)
            {
                if (tab == null || tab.Value.Count <= 0)
                {
                    InitTitleMissionFromServer(false);                  
                }
                else
                {
                    if (tab.FieldCount > 3)                                        
                    {
                        SyncTitleMissionWithLocalData(tab.Value[0][0], tab.Value[0][1], tab.Value[0][2], tab.Value[0][3]);
                    }
                    
                }
            }
            else
            {
                PublicHolder.Instance.GlobalData.Logger("On Get Title Mission Info Failed!", true);
            }
        }

        //  本地称号任务信息与服务器进行同步
        public void SyncTitleMissionWithLocalData(params string[] missions) {
            // Each slot takes the string with the same position. Fewer strings than slots throws
            // inside the try. In that case the slots before the failure are already changed,
            // mIsTitleMissionInit stays false, the event is not raised, and only a log line is
            // written.
            try
            {
                for (int i = 0; i < mListofTitleMission.Count; ++i)
                {
                    mListofTitleMission[i].SyncLocalTitleMission(missions[i]);
                }
                mIsTitleMissionInit = true;
                if (GetTitleMission != null)
                    GetTitleMission();
            }
            catch (Exception _except)
            {
                PublicHolder.Instance.GlobalData.Logger(" sync title mission with local data" + _except.Message, true);
            }
        }

        //  从服务器上的角色信息中拿取称号教学初始化
        public void InitTitleMissionFromServer(bool isHeartBeat = true) {
            // Follows the same heartbeat and wait pattern as GetTitleMissionFromServer, but ends
            // in InitTitleMission.
            if (isHeartBeat)
            {
                if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
                {
                    PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnInitTitleMissionFromServer;
                    PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnInitTitleMissionFromServer;
                    CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                    PublicHolder.Instance.GlobalData.EnableServer(false);
                }
                else
                {
                    OnInitTitleMissionFromServer(true);
                }
            }
            else
            {
                OnInitTitleMissionFromServer(true);
            }
        }

        /// <summary>
        /// The parameter is the connection status passed by the network status event or by the
        /// direct calls above.
        /// </summary>
        void OnInitTitleMissionFromServer(bool isSuccess) {
            CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnInitTitleMissionFromServer;
            if (isSuccess)
            {
                PublicHolder.Instance.NetworkCallback.Callback_InitTitleMission_Event -= OnInitTitleMissionBack;
                PublicHolder.Instance.NetworkCallback.Callback_InitTitleMission_Event += OnInitTitleMissionBack;
                CSCallBackEvent.singleCallBack.isShowWaitCircle = true;

                // For each rank reached, picks a random game from that rank's pool. Random.Range
                // excludes its max, so rank 0 picks 0 to 7. The pick is stored as (pool start +
                // offset)*2+1, an odd tag that reads as NotPassed. For example, rank 1 with offset
                // 3 gives (18+3)*2+1 = 43. A rank not reached keeps 0, which reads as Locked.
                byte _exam0 = 0, _exam1 = 0, _exam2 = 0, _exam3 = 0;
                //  _exam0 == 0 表示不需要开启该任务
                if ((int)PublicHolder.Instance.GlobalData.Title.Title >= (int)NinjaTitle.OneStar)
                {
                    _exam0 = (byte)UnityEngine.Random.Range(0, (int)mTitleMissionCount[0]);
                    _exam0 = (byte)((GetTitleMissionStartIndex(0) + _exam0) * 2 + 1);
                }
                if ((int)PublicHolder.Instance.GlobalData.Title.Title >= (int)NinjaTitle.TwoStar)
                {
                    _exam1 = (byte)UnityEngine.Random.Range(0, (int)mTitleMissionCount[1]);
                    _exam1 = (byte)((GetTitleMissionStartIndex(1) + _exam1) * 2 + 1);
                }
                if ((int)PublicHolder.Instance.GlobalData.Title.Title >= (int)NinjaTitle.ThreeStar)
                {
                    _exam2 = (byte)UnityEngine.Random.Range(0, (int)mTitleMissionCount[2]);
                    _exam2 = (byte)((GetTitleMissionStartIndex(2) + _exam2) * 2 + 1);
                }
                if ((int)PublicHolder.Instance.GlobalData.Title.Title >= (int)NinjaTitle.FiveStar)
                {
                    _exam3 = (byte)UnityEngine.Random.Range(0, (int)mTitleMissionCount[3]);
                    _exam3 = (byte)((GetTitleMissionStartIndex(3) + _exam3) * 2 + 1);
                }
                //  初始化服务器中的考试
                PublicHolder.Instance.GlobalData.client.InitTitleMission(PublicHolder.Instance.GlobalData.myId,
                    _exam0, _exam1, _exam2, _exam3, true);
            }
            else
            {
                PublicHolder.Instance.GlobalData.Logger("on init title mission from server fail :: ", true);
            }

        }
        /// <summary>
        /// The server's reply to InitTitleMission; its first row is applied the same way as a
        /// fetched record.
        /// </summary>
        void OnInitTitleMissionBack(bool isSuccess, DataFormat.Table tab) {
            CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
            PublicHolder.Instance.NetworkCallback.Callback_InitTitleMission_Event -= OnInitTitleMissionBack;
            if (isSuccess)
            {
                if (tab != null)
                {
                    if (tab.FieldCount > 3)
                    {
                        SyncTitleMissionWithLocalData(tab.Value[0][0], tab.Value[0][1], tab.Value[0][2], tab.Value[0][3]);
                    }
                }


            }
            else
            {
                PublicHolder.Instance.GlobalData.Logger(" On get title Mission info fail ~~~", true);
            }
        }

        //  根据称号等级改变将新的任何解锁
        public void UnlockTitleMission()
        {
            // Uses the same random odd-tag encoding as the init path. It sends without a heartbeat
            // and without the wait circle, and the reply is applied through
            // SyncTitleMissionWithLocalData.
            byte _exam0 = 0, _exam1 = 0, _exam2 = 0, _exam3 = 0;
            //  _exam0 == 0 表示不需要开启该任务
            if ((int)PublicHolder.Instance.GlobalData.Title.Title >= (int)NinjaTitle.OneStar)
            {
                _exam0 = (byte)UnityEngine.Random.Range(0, (int)mTitleMissionCount[0]);
                _exam0 = (byte)((GetTitleMissionStartIndex(0) + _exam0) * 2 + 1);
            }
            if ((int)PublicHolder.Instance.GlobalData.Title.Title >= (int)NinjaTitle.TwoStar)
            {
                _exam1 = (byte)UnityEngine.Random.Range(0, (int)mTitleMissionCount[1]);
                _exam1 = (byte)((GetTitleMissionStartIndex(1) + _exam1) * 2 + 1);
            }
            if ((int)PublicHolder.Instance.GlobalData.Title.Title >= (int)NinjaTitle.ThreeStar)
            {
                _exam2 = (byte)UnityEngine.Random.Range(0, (int)mTitleMissionCount[2]);
                _exam2 = (byte)((GetTitleMissionStartIndex(2) + _exam2) * 2 + 1);
            }
            if ((int)PublicHolder.Instance.GlobalData.Title.Title >= (int)NinjaTitle.FiveStar)
            {
                _exam3 = (byte)UnityEngine.Random.Range(0, (int)mTitleMissionCount[3]);
                _exam3 = (byte)((GetTitleMissionStartIndex(3) + _exam3) * 2 + 1);
            }

            PublicHolder.Instance.NetworkCallback.Callback_UnlockTitleMission_Event -= OnUnlockTitleMission;
            PublicHolder.Instance.NetworkCallback.Callback_UnlockTitleMission_Event += OnUnlockTitleMission;
            PublicHolder.Instance.GlobalData.client.UnlockTitleMission(PublicHolder.Instance.GlobalData.myId,
                _exam0, _exam1, _exam2, _exam3, true);
        }
        /// <summary>
        /// Unlike the other replies, a successful call with a missing or short table is logged
        /// here.
        /// </summary>
        void OnUnlockTitleMission(bool isSuccess, DataFormat.Table tab)
        {
            PublicHolder.Instance.NetworkCallback.Callback_UnlockTitleMission_Event -= OnUnlockTitleMission;
            if (isSuccess)
            {
                if (tab != null && tab.FieldCount > 3)
                {
                    SyncTitleMissionWithLocalData(tab.Value[0][0], tab.Value[0][1], tab.Value[0][2], tab.Value[0][3]);
                }
                else
                {
                    PublicHolder.Instance.GlobalData.Logger("Inside on unlock title mission fail ~~~", true);
                }
            }
            else
            {
                PublicHolder.Instance.GlobalData.Logger(" on unlock title mission fail .", true);
            }
        }

        //  本地检测是否存在称号考试未达成情况
        public bool CheckAnyTitleMission() {
            // Unlike NotFinishTitleMissionCount there is no rank-based estimate. Before any sync
            // all slots are still Locked from the constructor, so this returns false.
            for (int i = 0; i < mListofTitleMission.Count; ++i)
            {
                TutorialProperty _tp = mListofTitleMission[i];
                if (_tp == null) continue;
                if (_tp.State == TutorialState.NotPassed)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Collects the regular tutorials that are not Locked. It always returns the same list
        /// instance, so a list a caller holds changes on the next read. It needs InitTutorialSystem
        /// to have run first, because it indexes the first six entries directly.
        /// </summary>
        public List<TutorialProperty> ListOfUnlockedTutorials {
            get {
                if (mIsDirdy)
                {
                    if (_listOfUnlockedTutorials == null)
                    {
                        _listOfUnlockedTutorials = new List<TutorialProperty>();
                    }
                    else
                    {
                        _listOfUnlockedTutorials.Clear();
                    }
                    CSGlobalData _gd = PublicHolder.Instance.GlobalData;
                    for (int i = 0; i < mTutorialCount; ++i)
                    {
                        if (_listOfTutorials[i] == null) continue;
                        if (_listOfTutorials[i].State == TutorialState.Locked) continue;
                        _listOfUnlockedTutorials.Add(_listOfTutorials[i]);
                    }
                }
                return _listOfUnlockedTutorials;
            }
        }
        // 根据服务器状态更新教学情况
        private void UndateStatesFromServer(string _notPassed, string _passed) {
            // Looks for ",index," in each string, so both strings need leading and trailing
            // commas. For example, ",0,3,7," marks 0, 3 and 7. The passed string is checked first
            // and wins if an index is in both; an index in neither becomes Locked.
            for (int _i = 0; _i < _listOfTutorials.Count; ++_i)
            {
                TutorialProperty _tp = _listOfTutorials[_i];
                if (_tp == null) continue;
                if (_passed.IndexOf("," + _tp.Index.ToString() + ",") >= 0)
                {
                    _tp.State = TutorialState.Passed;
                }
                else if (_notPassed.IndexOf("," + _tp.Index.ToString() + ",") >= 0)
                {
                    _tp.State = TutorialState.NotPassed;
                }
                else
                {
                    _tp.State = TutorialState.Locked;
                }
            }
        }

        // 获取某称号任务的开始索引（在教学索引之后）
        private byte GetTitleMissionStartIndex(int _count) {
            // Adds up the sizes of the earlier pools and adds them to the 10 tutorial and exam
            // games. Rank 0 gives 10, rank 1 gives 18, rank 2 gives 25 and rank 3 gives 30.
            byte _idx = 0;
            for (int i = 0; i < _count; ++i)
            {
                _idx += mTitleMissionCount[i];
            }
            return (byte)(mTutorialCount + mTitleExamCount + _idx);
        }

        #endregion


        //  检查当前教学编号是否为新解锁教学，如果是则更改当前教学状态
        public void CheckIfNewTeaching(TutorialKind _tk) {
            // An out-of-range kind is ignored, and only a Locked entry changes. Regular tutorials
            // (kind below 6) are also unlocked on the server. Title-exam entries become NotPassed
            // only locally.
            if ((int)_tk < 0 || (int)_tk >= _listOfTutorials.Count)
            {
                return;
            }
            TutorialProperty _tp = _listOfTutorials[(int)_tk];
            if (_tp != null && _tp.State == TutorialState.Locked)
            {
                if ((int)_tk < (int)mTutorialCount)
                {
                    PublicHolder.Instance.GlobalData.client.UnlockTutorial(PublicHolder.Instance.GlobalData.myId, (byte)_tp.Index, false);
                }
                _tp.State = TutorialState.NotPassed;
            }
        }
    }

    //  扫描码数据结构
    public class GiftPackage {
        /// <summary>
        /// One gift-code reward: jade, coins and four byte item counts.
        /// </summary>
        uint mGiftCode;
        uint mJade;
        uint mCoin;
        byte mWind;
        byte mFire;
        byte mThunder;
        byte mPaper;

        public GiftPackage(uint giftCode, uint jade, uint coin, byte wind, byte fire, byte thunder, byte paper)
        {
            SetAll(giftCode, jade, coin, wind, fire, thunder, paper);
        }

        public uint GiftCode
        {
            get { return mGiftCode; }
        }
        public uint Jade
        {
            get { return mJade; }
        }
        public uint Coin
        {
            get { return mCoin; }
        }
        public byte Wind
        {
            get { return mWind; }
        }
        public byte Fire
        {
            get { return mFire; }
        }
        public byte Thunder
        {
            get { return mThunder; }
        }
        public byte Paper
        {
            get { return mPaper; }
        }

        public void SetAll(uint giftCode, uint jade, uint coin, byte wind, byte fire, byte thunder, byte paper)
        {
            mGiftCode = giftCode;
            mJade = jade;
            mCoin = coin;
            mWind = wind;
            mFire = fire;
            mThunder = thunder;
            mPaper = paper;
        }
    }

    public class GiftSystem
    {
        /// <summary>
        /// Gift packages keyed by their gift code.
        /// </summary>
        Dictionary<uint, GiftPackage> mDictOfGift;
        
        public GiftSystem()
        {
            mDictOfGift = new Dictionary<uint, GiftPackage>();
        }

        public Dictionary<uint, GiftPackage> DictOfGift
        {
            get { return mDictOfGift; }
        }

        public void AddOrReplaceGift(uint giftCode, uint jade, uint coin, byte wind, byte fire, byte thunder, byte paper)
        {
            GiftPackage _gp = null;
            // A new code adds a package. A known code updates the stored package in place, so
            // anyone holding that object sees the new values.
            if (!mDictOfGift.TryGetValue(giftCode, out _gp) || _gp == null)
            {
                mDictOfGift.Add(giftCode, new GiftPackage(giftCode, jade, coin, wind, fire, thunder, paper));
            }
            else
            {
                _gp.SetAll(giftCode, jade, coin, wind, fire, thunder, paper);
            }
        }
        /// <summary>
        /// Returns null when the code has no package.
        /// </summary>
        public GiftPackage GetGiftByCode(uint giftCode)
        {
            GiftPackage _gp = null;
            if (!mDictOfGift.TryGetValue(giftCode, out _gp))
            {
                _gp = null;
            }
            return _gp;
        }
    }

    //  消息类
    public partial class MsgUnit {
        #region  =====   成员属性   =====

        private MsgType mMsgType;
        private uint mSenderId;
        private string mBeginValid;
        private string mEndValid;
        private string mMsgContent;
        private bool mHasGift;
        private uint mGiftCode;
        private GiftLooking mGiftLooking;
        private uint mMsgId;
        private string mSenderName;
        private string mTitle;                                  //  标题
        private int mFlag;
        public int idx;

        private uint mType;                                     //  额外信息： 任务完成类型     0：距离    1：分数   
        private uint mTotalAmount;                              //  额外信息：  目标数量
        private uint mCurrentAmount;                            //  额外信息：  当前数量

        #endregion
        /// <summary>
        /// Only the title and index are set, and the content starts empty. The other fields keep
        /// their defaults until other code sets them.
        /// </summary>
        public MsgUnit(string _title, int _idx) {
            idx = _idx;
            this.mTitle = _title;
            this.mMsgContent = string.Empty;
        }
    }
}
