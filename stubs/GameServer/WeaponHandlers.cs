// Stand-in for the game server (not rebuilt): weapon strengthening and evolving (job 15), by the game's own weapon tables.
using System;
using System.Collections.Generic;
using System.IO;
using DataFormat;
using MobileClient;

namespace GameServer
{
    /// <summary>
    /// The game's data tables the server's rules use, read with the game's own loaders from the
    /// Resources/Tables folder the game ships (copied beside the assembly).
    /// </summary>
    internal static class GameTables
    {
        private static readonly object sSyncRoot = new object();
        private static WeaponTable sWeapons;
        private static WeaponExpTable sWeaponExp;
        private static StrengthenMaterialTable sMaterials;
        private static DragonUsedTable sDragonUsed;

        private static string PathOf(string name)
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources", "Tables", name + ".xml");
        }

        public static WeaponTable Weapons
        {
            get { lock (sSyncRoot) { if (sWeapons == null) { sWeapons = new WeaponTable(); sWeapons.Load(PathOf("WeaponTable")); } return sWeapons; } }
        }

        public static WeaponExpTable WeaponExp
        {
            get { lock (sSyncRoot) { if (sWeaponExp == null) { sWeaponExp = new WeaponExpTable(); sWeaponExp.Load(PathOf("WeaponExpTable")); } return sWeaponExp; } }
        }

        public static DragonUsedTable DragonUsed
        {
            get { lock (sSyncRoot) { if (sDragonUsed == null) { sDragonUsed = new DragonUsedTable(); sDragonUsed.Load(PathOf("DragonUsedTable")); } return sDragonUsed; } }
        }

        public static StrengthenMaterialTable Materials
        {
            get { lock (sSyncRoot) { if (sMaterials == null) { sMaterials = new StrengthenMaterialTable(); sMaterials.Load(PathOf("StrengthenMaterialTable")); } return sMaterials; } }
        }
    }

    public partial class RequestHandlers
    {
        /// <summary>Coins per material eaten in a strengthening (BanWeaponUpgrade.I_PerMaterialNeedCoin).</summary>
        public const int CoinsPerMaterial = 100;

        private void AddWeaponHandlers()
        {
            Add(106, StrengthenWeapon);
            Add(107, EvolveWeapon);
        }

        /// <summary>Exp a level needs (WeaponExpTable), 0 when the table has no such level.</summary>
        private static int LevelExp(int level)
        {
            WeaponExp e = GameTables.WeaponExp.GetRecordByKey((byte)Math.Min(255, Math.Max(0, level)));
            return e != null ? (int)e.Exp : 0;
        }

        /// <summary>
        /// [id, weapon, then five pairs of (1 = a weapon by instance, 2 = a material by item id, 0 =
        /// none; id)] -> [result, coins, weapon, weapon id, level, exp]. The weapon gains the eaten
        /// exp the way the client previews it (BanWeaponUpgrade: materials x1.5 of their table exp
        /// on the same property and x1.0 otherwise, weapons x0.9 / x0.6 of the exp in them) and
        /// levels up through WeaponExpTable up to its MaxLevel; each material costs CoinsPerMaterial
        /// coins. -1 no such weapon or nothing to eat, -2 not enough coins, -3 a material is not
        /// held (or is the weapon itself, or held by a ninja).
        /// </summary>
        private static Table StrengthenWeapon(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            WeaponRecord w = p.FindWeapon(ctx.ULong(1));
            Weapon data = w != null ? GameTables.Weapons.GetRecordByKey((uint)w.WeaponId) : null;
            List<WeaponRecord> eatenWeapons = new List<WeaponRecord>();
            Dictionary<int, int> eatenItems = new Dictionary<int, int>();
            int exp = 0;
            int count = 0;
            for (int i = 0; i < 5 && data != null; i++)
            {
                int type = ctx.Int(2 + 2 * i);
                ulong id = ctx.ULong(3 + 2 * i);
                if (type == 1)
                {
                    WeaponRecord food = p.FindWeapon(id);
                    Weapon foodData = food != null ? GameTables.Weapons.GetRecordByKey((uint)food.WeaponId) : null;
                    if (food == null || food == w || eatenWeapons.Contains(food) || food.EquipRole != NoHolder || foodData == null)
                    {
                        return StrengthenReply(ctx, p, w, "-3");
                    }
                    eatenWeapons.Add(food);
                    WeaponExp level = GameTables.WeaponExp.GetRecordByKey((byte)food.Level);
                    int inside = (int)((level != null ? level.ExpSUM : 0) + foodData.InitialExp) + food.Exp;
                    exp += (int)Math.Floor(inside * (foodData.Property == data.Property ? 0.9 : 0.6));
                    count++;
                }
                else if (type == 2)
                {
                    StrengthenMaterial m = GameTables.Materials.GetRecordByKey((uint)id);
                    int used;
                    eatenItems.TryGetValue((int)id, out used);
                    if (m == null || p.ItemAmount((int)id) <= used)
                    {
                        return StrengthenReply(ctx, p, w, "-3");
                    }
                    eatenItems[(int)id] = used + 1;
                    exp += (int)Math.Floor(m.Exp * (m.Property == data.Property ? 1.5 : 1.0));
                    count++;
                }
            }
            if (data == null || count == 0)
            {
                return StrengthenReply(ctx, p, w, "-1");
            }
            if (p.Coins < (ulong)(count * CoinsPerMaterial))
            {
                return StrengthenReply(ctx, p, w, "-2");
            }
            p.Coins -= (ulong)(count * CoinsPerMaterial);
            foreach (WeaponRecord food in eatenWeapons)
            {
                p.Weapons.Remove(food);
            }
            foreach (KeyValuePair<int, int> item in eatenItems)
            {
                p.AddItem(item.Key, -item.Value);
            }
            w.Exp += exp;
            while (w.Level < data.MaxLevel && LevelExp(w.Level) > 0 && w.Exp >= LevelExp(w.Level))
            {
                w.Exp -= LevelExp(w.Level);
                w.Level++;
            }
            if (w.Level >= data.MaxLevel)
            {
                w.Exp = 0;
            }
            return StrengthenReply(ctx, p, w, "0");
        }

        private static Table StrengthenReply(RequestContext ctx, PlayerRecord p, WeaponRecord w, string result)
        {
            return ctx.Ok(result, p.Coins.ToString(), w != null ? w.InstId.ToString() : "0", w != null ? w.WeaponId.ToString() : "0",
                w != null ? w.Level.ToString() : "0", w != null ? w.Exp.ToString() : "0");
        }

        /// <summary>
        /// [id, weapon, three material weapons] -> [result, weapon, new weapon id, level, old
        /// weapon id, coins, jade, the three eaten weapons]: a weapon at its MaxLevel with a
        /// TargetWeaponID becomes that weapon at the same level, paying AdvancedUse_renbi coins and
        /// AdvancedUse_WeaponCount weapons of id AdvancedUse_WeaponID (WeaponTable). -1 it cannot
        /// evolve (yet), -2 not enough coins, -3 the materials are not the ones asked.
        /// </summary>
        private static Table EvolveWeapon(RequestContext ctx)
        {
            PlayerRecord p = ctx.Player;
            if (p == null)
            {
                return ctx.Fail("no such player");
            }
            WeaponRecord w = p.FindWeapon(ctx.ULong(1));
            Weapon data = w != null ? GameTables.Weapons.GetRecordByKey((uint)w.WeaponId) : null;
            if (data == null || data.TargetWeaponID == 0 || w.Level < data.MaxLevel)
            {
                return EvolveReply(ctx, p, "-1", w, 0, new List<WeaponRecord>());
            }
            List<WeaponRecord> eaten = new List<WeaponRecord>();
            for (int i = 0; i < 3; i++)
            {
                WeaponRecord m = p.FindWeapon(ctx.ULong(2 + i));
                if (m != null && m != w && !eaten.Contains(m) && m.EquipRole == NoHolder && m.WeaponId == data.AdvancedUse_WeaponID)
                {
                    eaten.Add(m);
                }
            }
            if (eaten.Count < data.AdvancedUse_WeaponCount)
            {
                return EvolveReply(ctx, p, "-3", w, 0, new List<WeaponRecord>());
            }
            eaten = eaten.GetRange(0, data.AdvancedUse_WeaponCount);
            if (p.Coins < data.AdvancedUse_renbi)
            {
                return EvolveReply(ctx, p, "-2", w, 0, new List<WeaponRecord>());
            }
            p.Coins -= data.AdvancedUse_renbi;
            foreach (WeaponRecord m in eaten)
            {
                p.Weapons.Remove(m);
            }
            int oldId = w.WeaponId;
            w.WeaponId = (int)data.TargetWeaponID;
            return EvolveReply(ctx, p, "0", w, oldId, eaten);
        }

        private static Table EvolveReply(RequestContext ctx, PlayerRecord p, string result, WeaponRecord w, int oldId, List<WeaponRecord> eaten)
        {
            List<string> c = new List<string>
            {
                result, w != null ? w.InstId.ToString() : "0", w != null ? w.WeaponId.ToString() : "0", w != null ? w.Level.ToString() : "0",
                oldId.ToString(), p.Coins.ToString(), p.Jade.ToString()
            };
            for (int i = 0; i < 3; i++)
            {
                c.Add(i < eaten.Count ? eaten[i].InstId.ToString() : "0");
            }
            return ctx.Ok(c.ToArray());
        }
    }
}
