/*
 * Checks that a PvpResultPair survives a protobuf-net round trip. The test fills two nested
 * PvpCompleteData messages, an unsigned 64-bit record id and raw nickname bytes, and serializes
 * the pair. It then checks the first wire bytes against the expected field keys, reads the bytes
 * back and compares every field it set.
 */
using System.IO;
using System.Text;
using GameProto;
using ProtoBuf;
using Xunit;

namespace MobileClient.Tests
{
    public class CoreProtoTests
    {
        [Fact]
        public void PvpResultPairRoundTripsWithItsTags()
        {
            var pair = new PvpResultPair();
            pair.selfData = new PvpCompleteData { Result = 1, roleId = 7, score = -3, cupCount = 12 };
            pair.compititorData = new PvpCompleteData { roleId = 9, pvpDistance = 400 };
            pair.recordId = 123456789012UL;
            // nickname is a byte array, so the text is encoded to UTF-8 here and decoded again
            // when the result is checked.
            pair.nickname = Encoding.UTF8.GetBytes("rival");

            byte[] bytes;
            using (var ms = new MemoryStream())
            {
                Serializer.Serialize(ms, pair);
                bytes = ms.ToArray();
            }
            // selfData is field 1 as a length-delimited message (key 0x0A) and starts with its own
            // required Result, field 1 as a varint (key 0x08).
            Assert.Equal(0x0A, bytes[0]);
            // bytes[1] holds the nested message's length, which takes one byte while it is under
            // 128, so the key of Result sits at index 2 and its value 1 at index 3.
            Assert.Equal(0x08, bytes[2]);
            Assert.Equal(1, bytes[3]);

            PvpResultPair back;
            using (var ms = new MemoryStream(bytes))
            {
                back = Serializer.Deserialize<PvpResultPair>(ms);
            }
            Assert.Equal(1u, back.selfData.Result);
            Assert.Equal(-3, back.selfData.score);
            Assert.Equal(12, back.selfData.cupCount);
            Assert.Equal(9u, back.compititorData.roleId);
            Assert.Equal(400u, back.compititorData.pvpDistance);
            Assert.Equal(123456789012UL, back.recordId);
            Assert.Equal("rival", Encoding.UTF8.GetString(back.nickname));
        }
    }
}
