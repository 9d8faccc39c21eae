/*
 * Defines protobuf-net contracts for PvP traffic: one player's match result, a record pairing two
 * such results, the data sent for a player during matching, and a dragon's index and level.
 * PvpResultPair nests PvpCompleteData twice as optional sub-messages, so either side can be absent
 * and read back as null. Integer fields are required and written even when zero, while the
 * byte-array and nested fields are optional and skipped when null. Every class keeps an extension
 * object so that fields it does not declare survive being decoded and encoded again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace GameProto
{
    [Serializable, ProtoContract(Name=@"PvpCompleteData")]
    public class PvpCompleteData : IExtensible
    {
        /// <summary>
        /// Tags 1 to 12 fix this message's wire layout. Reordering the properties in source is
        /// harmless, but changing a tag number breaks decoding on the other side.
        /// </summary>
        private uint _Result;
        [ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = DataFormat.TwosComplement)]
        public uint Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private uint _roleId;
        [ProtoMember(2, IsRequired = true, Name=@"roleId", DataFormat = DataFormat.TwosComplement)]
        public uint roleId
        {
            get { return _roleId; }
            set { _roleId = value; }
        }
        private uint _pvpMode;
        [ProtoMember(3, IsRequired = true, Name=@"pvpMode", DataFormat = DataFormat.TwosComplement)]
        public uint pvpMode
        {
            get { return _pvpMode; }
            set { _pvpMode = value; }
        }
        private uint _costMode;
        [ProtoMember(4, IsRequired = true, Name=@"costMode", DataFormat = DataFormat.TwosComplement)]
        public uint costMode
        {
            get { return _costMode; }
            set { _costMode = value; }
        }
        /// <summary>
        /// score and cupCount are the only signed fields in this message. A negative value goes out
        /// as a ten-byte varint, while the unsigned fields cannot carry one at all.
        /// </summary>
        private int _score;
        [ProtoMember(5, IsRequired = true, Name=@"score", DataFormat = DataFormat.TwosComplement)]
        public int score
        {
            get { return _score; }
            set { _score = value; }
        }
        private uint _pvpDistance;
        [ProtoMember(6, IsRequired = true, Name=@"pvpDistance", DataFormat = DataFormat.TwosComplement)]
        public uint pvpDistance
        {
            get { return _pvpDistance; }
            set { _pvpDistance = value; }
        }
        private uint _ninjaIndex;
        [ProtoMember(7, IsRequired = true, Name=@"ninjaIndex", DataFormat = DataFormat.TwosComplement)]
        public uint ninjaIndex
        {
            get { return _ninjaIndex; }
            set { _ninjaIndex = value; }
        }
        private uint _godDresses;
        [ProtoMember(8, IsRequired = true, Name=@"godDresses", DataFormat = DataFormat.TwosComplement)]
        public uint godDresses
        {
            get { return _godDresses; }
            set { _godDresses = value; }
        }
        private uint _title;
        [ProtoMember(9, IsRequired = true, Name=@"title", DataFormat = DataFormat.TwosComplement)]
        public uint title
        {
            get { return _title; }
            set { _title = value; }
        }
        private int _cupCount;
        [ProtoMember(10, IsRequired = true, Name=@"cupCount", DataFormat = DataFormat.TwosComplement)]
        public int cupCount
        {
            get { return _cupCount; }
            set { _cupCount = value; }
        }
        private uint _reward;
        [ProtoMember(11, IsRequired = true, Name=@"reward", DataFormat = DataFormat.TwosComplement)]
        public uint reward
        {
            get { return _reward; }
            set { _reward = value; }
        }
        /// <summary>
        /// Unsigned and separate from the signed score at tag 5. The two are encoded independently,
        /// and nothing in this class relates one to the other.
        /// </summary>
        private uint _pvpScore;
        [ProtoMember(12, IsRequired = true, Name=@"pvpScore", DataFormat = DataFormat.TwosComplement)]
        public uint pvpScore
        {
            get { return _pvpScore; }
            set { _pvpScore = value; }
        }
        /// <summary>
        /// Stores fields under unknown tags, so they are written back unchanged when this object is
        /// encoded again.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [Serializable, ProtoContract(Name=@"PvpResultPair")]
    public class PvpResultPair : IExtensible
    {
        /// <summary>
        /// Optional nested message. When null, it is skipped on write. When tag 1 is absent on
        /// read, it stays null, so callers must check it before reading its fields.
        /// </summary>
        private PvpCompleteData _selfData = null;
        [ProtoMember(1, IsRequired = false, Name=@"selfData")]
        [DefaultValue(null)]
        public PvpCompleteData selfData
        {
            get { return _selfData; }
            set { _selfData = value; }
        }
        /// <summary>
        /// Same null rules as selfData; both can be null at once.
        /// </summary>
        private PvpCompleteData _compititorData = null;
        [ProtoMember(2, IsRequired = false, Name=@"compititorData")]
        [DefaultValue(null)]
        public PvpCompleteData compititorData
        {
            get { return _compititorData; }
            set { _compititorData = value; }
        }
        /// <summary>
        /// recordId and time are 64-bit and required, so zero is still sent. Nothing in this code
        /// gives time a unit or an epoch.
        /// </summary>
        private ulong _recordId;
        [ProtoMember(3, IsRequired = true, Name=@"recordId", DataFormat = DataFormat.TwosComplement)]
        public ulong recordId
        {
            get { return _recordId; }
            set { _recordId = value; }
        }
        private ulong _time;
        [ProtoMember(4, IsRequired = true, Name=@"time", DataFormat = DataFormat.TwosComplement)]
        public ulong time
        {
            get { return _time; }
            set { _time = value; }
        }
        /// <summary>
        /// Kept as raw bytes rather than a string, so turning it into text, and choosing the
        /// encoding, is left to the caller. A null value skips the field on write.
        /// </summary>
        private byte[] _nickname = null;
        [ProtoMember(5, IsRequired = false, Name=@"nickname")]
        [DefaultValue(null)]
        public byte[] nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [Serializable, ProtoContract(Name=@"Pvp_Player_Matching_Data")]
    public class Pvp_Player_Matching_Data : IExtensible
    {
        /// <summary>
        /// Several fields here share names with PvpCompleteData but sit under different tags, for
        /// example roleId is tag 1 here and tag 2 there. Values copied between the two types must
        /// therefore be matched by name, not by tag.
        /// </summary>
        private uint _roleId;
        [ProtoMember(1, IsRequired = true, Name=@"roleId", DataFormat = DataFormat.TwosComplement)]
        public uint roleId
        {
            get { return _roleId; }
            set { _roleId = value; }
        }
        private uint _ninjaIndex;
        [ProtoMember(2, IsRequired = true, Name=@"ninjaIndex", DataFormat = DataFormat.TwosComplement)]
        public uint ninjaIndex
        {
            get { return _ninjaIndex; }
            set { _ninjaIndex = value; }
        }
        private uint _title;
        [ProtoMember(3, IsRequired = true, Name=@"title", DataFormat = DataFormat.TwosComplement)]
        public uint title
        {
            get { return _title; }
            set { _title = value; }
        }
        private uint _costMode;
        [ProtoMember(4, IsRequired = true, Name=@"costMode", DataFormat = DataFormat.TwosComplement)]
        public uint costMode
        {
            get { return _costMode; }
            set { _costMode = value; }
        }
        private uint _pvpMode;
        [ProtoMember(5, IsRequired = true, Name=@"pvpMode", DataFormat = DataFormat.TwosComplement)]
        public uint pvpMode
        {
            get { return _pvpMode; }
            set { _pvpMode = value; }
        }
        private uint _godDresses;
        [ProtoMember(6, IsRequired = true, Name=@"godDresses", DataFormat = DataFormat.TwosComplement)]
        public uint godDresses
        {
            get { return _godDresses; }
            set { _godDresses = value; }
        }
        /// <summary>
        /// Optional raw bytes, handled like nickname in PvpResultPair; left null, the field is
        /// omitted.
        /// </summary>
        private byte[] _roleName = null;
        [ProtoMember(7, IsRequired = false, Name=@"roleName")]
        [DefaultValue(null)]
        public byte[] roleName
        {
            get { return _roleName; }
            set { _roleName = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [Serializable, ProtoContract(Name=@"ViewDragonInfoData")]
    public class ViewDragonInfoData : IExtensible
    {
        /// <summary>
        /// Both fields are required unsigned varints and are written even when zero.
        /// </summary>
        private uint _DragonIndex;
        [ProtoMember(1, IsRequired = true, Name=@"DragonIndex", DataFormat = DataFormat.TwosComplement)]
        public uint DragonIndex
        {
            get { return _DragonIndex; }
            set { _DragonIndex = value; }
        }
        private uint _DragonLevel;
        [ProtoMember(2, IsRequired = true, Name=@"DragonLevel", DataFormat = DataFormat.TwosComplement)]
        public uint DragonLevel
        {
            get { return _DragonLevel; }
            set { _DragonLevel = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
