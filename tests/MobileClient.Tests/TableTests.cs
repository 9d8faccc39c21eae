/*
 * Checks that initialising the system environment registers a table manager whose weapon and item
 * tables answer from the shipped data, following a weapon's target ID into the item table.
 */
using Xunit;

namespace MobileClient.Tests
{
    public class TableTests
    {
        [Fact]
        public void InitRegistersTableManagerThatAnswersFromShippedData()
        {
            Assert.True(SystemEnv.GetInstance().Init());
            TableManager tableMgr = SystemEnv.GetInstance().GetManager<TableManager>();

            // 502 evolves into 503, and the item table knows 503 as a weapon (type 6).
            Weapon weapon = tableMgr.GetTable<WeaponTable>().GetRecordByKey(502);
            Assert.Equal(503u, weapon.TargetWeaponID);
            Assert.Equal(6, tableMgr.GetTable<ItemTable>().GetRecordByKey(weapon.TargetWeaponID).Type);
            // A key with no weapon record returns null rather than throwing.
            Assert.Null(tableMgr.GetTable<WeaponTable>().GetRecordByKey(499));
        }
    }
}
