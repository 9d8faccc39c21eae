/*
 * Checks that a Table built with field names and two records survives Pack and CreateTable: the
 * three-byte length head is stripped, and the body unpacks to the same function id, fields and
 * cells.
 */
using System;
using DataFormat;
using Xunit;

namespace MobileClient.Tests
{
    public class CoreTableTests
    {
        [Fact]
        public void PackedTableUnpacksToTheSameRecords()
        {
            var table = new Table();
            // Three columns; with true the field names travel in the packet, which the
            // HasFieldName and Field checks on the unpacked table expect.
            table.InitTable(3, true);
            table.Signal = DataSignal.Request;
            table.FuncId = 10003;
            table.SetFieldName(0, "id");
            table.SetFieldName(1, "nickname");
            table.SetFieldName(2, "coin");
            table.AddRecord("7", "忍者", "1200");
            table.AddRecord("8", "", "0");

            byte[] packet = table.Pack();
            // The first three bytes are the big-endian length of everything after them, as the
            // receiver reads the packet head.
            int length = packet[0] * 65536 + packet[1] * 256 + packet[2];
            Assert.Equal(packet.Length - 3, length);
            byte[] body = new byte[length];
            Buffer.BlockCopy(packet, 3, body, 0, length);

            Table back = Table.CreateTable(body);
            // A table sent with Request is expected back as NormalWithReturn, so the signal is not
            // checked for the same value.
            Assert.Equal(DataSignal.NormalWithReturn, back.Signal);
            Assert.Equal(10003, back.FuncId);
            Assert.True(back.HasFieldName);
            Assert.Equal(new[] { "id", "nickname", "coin" }, back.Field);
            Assert.Equal(2, back.RecordCount);
            Assert.Equal(new[] { "7", "忍者", "1200" }, back.Value[0]);
            Assert.Equal(new[] { "8", string.Empty, "0" }, back.Value[1]);
        }
    }
}
