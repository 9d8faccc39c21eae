// Stand-in for the game server (not rebuilt): the accounts, found by id or by sign-in account.
using System;
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>
    /// All players of one server. Handlers run under SyncRoot; code outside the server (tests, the
    /// Launcher) should take it too while it reads or changes a player.
    /// </summary>
    public class PlayerStore
    {
        private readonly Dictionary<uint, PlayerRecord> mById = new Dictionary<uint, PlayerRecord>();
        private uint mNextId = 10001;

        public readonly object SyncRoot = new object();

        public PlayerRecord Get(uint id)
        {
            lock (SyncRoot)
            {
                PlayerRecord p;
                return mById.TryGetValue(id, out p) ? p : null;
            }
        }

        /// <summary>
        /// The account of a sign-in type and id (type 0 is a guest, keyed by its device id).
        /// </summary>
        public PlayerRecord Find(int snType, string snId)
        {
            lock (SyncRoot)
            {
                foreach (PlayerRecord p in mById.Values)
                {
                    if (p.SnType == snType && p.SnId == snId)
                    {
                        return p;
                    }
                }
                return null;
            }
        }

        public PlayerRecord Create(int snType, string snId, string deviceId)
        {
            lock (SyncRoot)
            {
                PlayerRecord p = new PlayerRecord { Id = mNextId++, SnType = snType, SnId = snId, DeviceId = deviceId };
                mById.Add(p.Id, p);
                return p;
            }
        }

        public PlayerRecord GetOrCreate(int snType, string snId)
        {
            lock (SyncRoot)
            {
                return Find(snType, snId) ?? Create(snType, snId, string.Empty);
            }
        }

        public List<PlayerRecord> All()
        {
            lock (SyncRoot)
            {
                return new List<PlayerRecord>(mById.Values);
            }
        }
    }
}
