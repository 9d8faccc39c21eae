// Stand-in for the game server (not rebuilt): the small in-memory state kept per player.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class NinjaRecord
    {
        /// <summary>0 means locked.</summary>
        public int Level;
        public ulong WeaponInstId;
        public int Skin;
        /// <summary>Skins owned; the default skin 0 always.</summary>
        public HashSet<int> OwnedSkins = new HashSet<int> { 0 };
    }

    public class DragonRecord
    {
        /// <summary>0 means locked.</summary>
        public int Level;
        public bool Evolved;
        /// <summary>Fed and its reward not taken yet.</summary>
        public bool HasFeed;
        /// <summary>When the reward of the last feed can be taken.</summary>
        public DateTime RewardAt;
        public int FeedsToday;
        public DateTime FeedDay = DateTime.Today;

        /// <summary>The feeding state as the client's DragonProperty.ResetFeedState takes it: fed (1/0), seconds until the reward, feeds left today.</summary>
        public string[] FeedState(DateTime now, int feedsPerDay)
        {
            if (FeedDay != now.Date)
            {
                FeedDay = now.Date;
                FeedsToday = 0;
            }
            long left = HasFeed ? Math.Max(0, (long)(RewardAt - now).TotalSeconds) : 0;
            return new[] { HasFeed ? "1" : "0", left.ToString(), Math.Max(0, feedsPerDay - FeedsToday).ToString() };
        }
    }

    public class WeaponRecord
    {
        public ulong InstId;
        /// <summary>Index of the ninja holding it.</summary>
        public int EquipRole;
        public int WeaponId;
        public int Level;
        public int Exp;
    }

    public class MessageRecord
    {
        public uint MsgId;
        public int Type;
        public uint SenderId;
        public DateTime BeginValid;
        public DateTime EndValid;
        public string Content;
        /// <summary>0 means no gift.</summary>
        public uint GiftId;
        public int GiftLooking;
        public uint Total;
        public uint Current;
        /// <summary>Sent to the client by a read already.</summary>
        public bool Sent;
    }

    /// <summary>
    /// A server-wide activity; each player's progress on it is kept in PlayerRecord.
    /// </summary>
    public class ActivityRecord
    {
        public uint Id;
        public DateTime EndValid;
        public string Title = string.Empty;
        public string Content = string.Empty;
        public int GiftLooking;
        /// <summary>The game's ActivityType number.</summary>
        public int Type;
        public int TotalAmount;
        public int Priority;
        /// <summary>Item number (TreasureName) given on completion; 0 = none.</summary>
        public int GiftId;
        public int GiftAmount;
    }

    /// <summary>
    /// A limit gift on sale server-wide (GetShopPackage): its tab, kind, price and up to four items.
    /// </summary>
    public class ShopPackageRecord
    {
        /// <summary>The client's gift tab (0 activity, 1 timer, 2 badge, 3 prestige).</summary>
        public int Slot;
        /// <summary>The game's OSTYPE: 3 timer gift, 4 prestige gift.</summary>
        public int Kind = 3;
        public DateTime EndValid;
        public int OldPrice;
        /// <summary>Price in jade; 0 = not for jade.</summary>
        public int Jade;
        /// <summary>How the cash price shows (0 not for cash); Cash in yuan, PayKey the pay server's goods.</summary>
        public int CashPayType;
        public int Cash;
        public string PayKey = string.Empty;
        /// <summary>Item number (TreasureName) and amount pairs.</summary>
        public int[] Items = new int[0];
    }

    /// <summary>
    /// One player's account and holdings. All access goes through PlayerStore's lock.
    /// </summary>
    public class PlayerRecord
    {
        public const int NinjaSlots = 10;
        public const int DragonSlots = 5;
        public const int MaxEnergy = 5;
        public const int EnergyRecoveryMinutes = 10;

        public uint Id;
        public int SnType;
        public string SnId;
        public string DeviceId;
        public string NickName = string.Empty;
        public ulong Coins = 1000;
        public ulong Jade = 20;
        public ulong Fish;
        /// <summary>Jade bought with real money (only a test's MarkPaid adds to it).</summary>
        public ulong PaidJade;
        /// <summary>Jade packs (CSBuyDialog's seven tiers) bought once already: a pack's first purchase gives double.</summary>
        public bool[] JadePackBought = new bool[7];
        public ulong Cups;
        /// <summary>Purgatory runs left today (the menu counts down from 3).</summary>
        public int PurgatoryLeft = 3;
        public int Energy = MaxEnergy;
        /// <summary>When energy recovery last started.</summary>
        public DateTime EnergyRecoveryStart = DateTime.Now;
        public uint Fame;
        public int Title;
        public uint TotalBestScore;
        /// <summary>The distance of the run that set TotalBestScore (a ninja-war opponent's recorded run).</summary>
        public uint BestRunDistance;
        public uint LastWeekScore;
        public uint BestScore;
        public int NinjaInUse;
        /// <summary>Zero-based dragon index.</summary>
        public int DragonInUse;
        public NinjaRecord[] Ninjas = new NinjaRecord[NinjaSlots];
        public DragonRecord[] Dragons = new DragonRecord[DragonSlots];
        public List<WeaponRecord> Weapons = new List<WeaponRecord>();
        /// <summary>Item amounts by the game's TreasureName number.</summary>
        public SortedDictionary<int, int> Items = new SortedDictionary<int, int>();
        public List<uint> Friends = new List<uint>();
        /// <summary>The friends added through the sign-in platform's contacts (AddFriendWithSocialNetwork).</summary>
        public List<uint> NetworkFriends = new List<uint>();
        /// <summary>When this player last gave energy to each friend.</summary>
        public Dictionary<uint, DateTime> EnergyGivenAt = new Dictionary<uint, DateTime>();
        public List<MessageRecord> Messages = new List<MessageRecord>();
        public Dictionary<uint, int> ActivityProgress = new Dictionary<uint, int>();
        public HashSet<uint> ActivityRewarded = new HashSet<uint>();
        public SortedSet<int> PassedTutorials = new SortedSet<int>();
        /// <summary>Tutorials open to play but not passed yet; a new player has the first one.</summary>
        public SortedSet<int> UnlockedTutorials = new SortedSet<int> { 0 };
        public bool UpgradeBenefitTaken;
        public bool[] CoinChangeUsed = new bool[2];
        public int PvpCount = 20;
        public string DeviceModel = string.Empty;
        public DateTime ActivatedAt = DateTime.MinValue;
        public bool RejectEnergy;
        public bool EnergyFullHint;
        public int NickNameChanges;
        public List<DateTime> Logins = new List<DateTime>();
        public DateTime LastLoginReward = DateTime.MinValue;
        public int LoginRewardCount;

        /// <summary>The token of the run in progress (StartGame2), 0 when none.</summary>
        public uint GameToken;
        public int RunsPlayed;
        /// <summary>Today's daily mission: a distance to run.</summary>
        public int DailyMissionIndex = 1;
        public uint DailyDistance;
        public uint DailyTarget = 1000;
        public DateTime DailyDay = DateTime.Today;
        public bool DailyRewardTaken;
        /// <summary>Title exam tags (0 locked, odd given but not passed, even passed); null until the client sets them.</summary>
        public byte[] TitleMissions;
        /// <summary>Treasure boxes opened today (the price rises with each).</summary>
        public int EggsOpened;
        public DateTime EggDay = DateTime.Today;
        /// <summary>Limit gifts (by tab) bought; each sells once.</summary>
        public HashSet<int> PackagesBought = new HashSet<int>();
        /// <summary>Fish exchanges made today, by item.</summary>
        public Dictionary<int, int> ExchangesToday = new Dictionary<int, int>();
        public DateTime ExchangeDay = DateTime.Today;
        /// <summary>Sign-in ids of the people this player invited to the game.</summary>
        public List<string> Invited = new List<string>();
        /// <summary>The ninja-wars domain names, from the widest to the narrowest.</summary>
        public string[] DomainNames = { string.Empty, string.Empty, string.Empty, string.Empty };
        /// <summary>The Monday (local) starting the week the player's domain rank belongs to; MinValue until it has a domain.</summary>
        public DateTime RankWeek = DateTime.MinValue;
        /// <summary>The rank of a settled week whose reward waits to be taken; 0 when none.</summary>
        public int RankRewardRank;

        /// <summary>A frozen account is refused at PlayerLogin with these two strings.</summary>
        public bool IsFrozen;
        public string UnfreezeTime = string.Empty;
        public string FreezeReason = string.Empty;

        public PlayerRecord()
        {
            for (int i = 0; i < NinjaSlots; i++)
            {
                Ninjas[i] = new NinjaRecord();
            }
            for (int i = 0; i < DragonSlots; i++)
            {
                Dragons[i] = new DragonRecord();
            }
            // A new player owns the first ninja with the default weapon (id 501) in its hand, and the
            // first dragon, which costs nothing.
            Ninjas[0].Level = 1;
            Dragons[0].Level = 1;
            WeaponRecord first = new WeaponRecord { InstId = 1, EquipRole = 0, WeaponId = 501, Level = 1 };
            Weapons.Add(first);
            Ninjas[0].WeaponInstId = first.InstId;
        }

        /// <summary>
        /// Energy after the recovery since EnergyRecoveryStart (one point per EnergyRecoveryMinutes).
        /// </summary>
        public int CurrentEnergy(DateTime now)
        {
            if (Energy >= MaxEnergy)
            {
                return Energy;
            }
            int recovered = (int)((now - EnergyRecoveryStart).TotalMinutes / EnergyRecoveryMinutes);
            return Math.Min(MaxEnergy, Energy + recovered);
        }

        /// <summary>
        /// Folds recovered energy into Energy, keeping the part of a period already elapsed.
        /// </summary>
        public void SettleEnergy(DateTime now)
        {
            int current = CurrentEnergy(now);
            if (current >= MaxEnergy)
            {
                Energy = current;
                EnergyRecoveryStart = now;
                return;
            }
            int recovered = current - Energy;
            EnergyRecoveryStart = EnergyRecoveryStart.AddMinutes(recovered * EnergyRecoveryMinutes);
            Energy = current;
        }

        public int ItemAmount(int item)
        {
            int amount;
            return Items.TryGetValue(item, out amount) ? amount : 0;
        }

        public void AddItem(int item, int amount)
        {
            Items[item] = ItemAmount(item) + amount;
        }

        public WeaponRecord FindWeapon(ulong instId)
        {
            return Weapons.Find(w => w.InstId == instId);
        }

        public ulong NextWeaponInstId()
        {
            ulong max = 0;
            foreach (WeaponRecord w in Weapons)
            {
                max = Math.Max(max, w.InstId);
            }
            return max + 1;
        }
    }
}
