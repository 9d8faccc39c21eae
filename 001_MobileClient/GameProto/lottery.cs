/*
 * Defines protobuf-net message contracts for a lottery draw and for an item exchange.
 * ExchangeItemData travels as a repeated field inside GetRandomExchangeItemsAck, so decoding one
 * ack builds one ExchangeItemData per entry on the wire. Every class keeps an extension object, so
 * fields it does not declare survive being read and written again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace GameProto
{
    [Serializable, ProtoContract(Name=@"LotteryItemData")]
    public class LotteryItemData : IExtensible
    {
        /// <summary>
        /// Tag 1 identifies this field on the wire; the Name string and property name do not, so
        /// renumbering breaks agreement with the peer. IsRequired makes protobuf-net write the
        /// value even when it is zero.
        /// </summary>
        private uint _itemId;
        [ProtoMember(1, IsRequired = true, Name=@"itemId", DataFormat = DataFormat.TwosComplement)]
        public uint itemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }
        private uint _itemCount;
        [ProtoMember(2, IsRequired = true, Name=@"itemCount", DataFormat = DataFormat.TwosComplement)]
        public uint itemCount
        {
            get { return _itemCount; }
            set { _itemCount = value; }
        }
        /// <summary>
        /// A 64-bit value encoded as a plain varint of up to ten bytes; because it is required,
        /// zero is still sent.
        /// </summary>
        private ulong _weaponInst;
        [ProtoMember(3, IsRequired = true, Name=@"weaponInst", DataFormat = DataFormat.TwosComplement)]
        public ulong weaponInst
        {
            get { return _weaponInst; }
            set { _weaponInst = value; }
        }
        /// <summary>
        /// Holds fields that arrive under tags this class does not declare. GetExtensionObject
        /// creates it only when createIfMissing is true.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [Serializable, ProtoContract(Name=@"LotteryRewardData")]
    public class LotteryRewardData : IExtensible
    {
        /// <summary>
        /// With no declared members, every incoming field lands in the extension object, and a new
        /// instance encodes to an empty message.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [Serializable, ProtoContract(Name=@"ExchangeItemData")]
    public class ExchangeItemData : IExtensible
    {
        private uint _itemId;
        [ProtoMember(1, IsRequired = true, Name=@"itemId", DataFormat = DataFormat.TwosComplement)]
        public uint itemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }
        private uint _cost;
        [ProtoMember(2, IsRequired = true, Name=@"cost", DataFormat = DataFormat.TwosComplement)]
        public uint cost
        {
            get { return _cost; }
            set { _cost = value; }
        }
        private uint _curCount;
        [ProtoMember(3, IsRequired = true, Name=@"curCount", DataFormat = DataFormat.TwosComplement)]
        public uint curCount
        {
            get { return _curCount; }
            set { _curCount = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [Serializable, ProtoContract(Name=@"GetRandomExchangeItemsAck")]
    public class GetRandomExchangeItemsAck : IExtensible
    {
        /// <summary>
        /// Signed and encoded as TwosComplement, so a negative code costs ten bytes on the wire
        /// while zero and small positives cost one.
        /// </summary>
        private int _errCode;
        [ProtoMember(1, IsRequired = true, Name=@"errCode", DataFormat = DataFormat.TwosComplement)]
        public int errCode
        {
            get { return _errCode; }
            set { _errCode = value; }
        }
        /// <summary>
        /// Read-only and created up front, so items is never null; decoding adds each tag 2 element
        /// to this same list in wire order.
        /// </summary>
        private readonly List<ExchangeItemData> _items = new List<ExchangeItemData>();
        [ProtoMember(2, Name=@"items", DataFormat = DataFormat.Default)]
        public List<ExchangeItemData> items
        {
            get { return _items; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
