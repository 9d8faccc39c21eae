/*
 * Defines protobuf-net contracts for weapons and items. Instance ids are 64-bit, while template
 * ids, levels, exp and counts are 32-bit unsigned. Every field is required, so each one is written
 * even when it is zero. Because the same concepts appear under different tags and names across
 * these classes, copying values between them has to go by meaning, not by tag. Every class keeps
 * an extension object that preserves fields under tags it does not declare.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace GameProto
{
    /// <summary>
    /// One weapon the player owns: instance id, the role it is equipped on, its template id, level and exp.
    /// </summary>
    [Serializable, ProtoContract(Name=@"PlayerWeaponData")]
    public class PlayerWeaponData : IExtensible
    {
        private ulong _weaponInstId;
        [ProtoMember(1, IsRequired = true, Name=@"weaponInstId", DataFormat = DataFormat.TwosComplement)]
        public ulong weaponInstId
        {
            get { return _weaponInstId; }
            set { _weaponInstId = value; }
        }
        /// <summary>
        /// Required, so a zero role is written to the wire rather than omitted; being unsigned, it
        /// cannot hold a negative value.
        /// </summary>
        private uint _equipRole;
        [ProtoMember(2, IsRequired = true, Name=@"equipRole", DataFormat = DataFormat.TwosComplement)]
        public uint equipRole
        {
            get { return _equipRole; }
            set { _equipRole = value; }
        }
        private uint _weaponId;
        [ProtoMember(3, IsRequired = true, Name=@"weaponId", DataFormat = DataFormat.TwosComplement)]
        public uint weaponId
        {
            get { return _weaponId; }
            set { _weaponId = value; }
        }
        private uint _weaponLv;
        [ProtoMember(4, IsRequired = true, Name=@"weaponLv", DataFormat = DataFormat.TwosComplement)]
        public uint weaponLv
        {
            get { return _weaponLv; }
            set { _weaponLv = value; }
        }
        private uint _weaponExp;
        [ProtoMember(5, IsRequired = true, Name=@"weaponExp", DataFormat = DataFormat.TwosComplement)]
        public uint weaponExp
        {
            get { return _weaponExp; }
            set { _weaponExp = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Carries only an id and a level. Any further fields a peer sends are kept in the extension
    /// object rather than dropped.
    /// </summary>
    [Serializable, ProtoContract(Name=@"dtGameItemData")]
    public class dtGameItemData : IExtensible
    {
        private uint _itemId;
        [ProtoMember(1, IsRequired = true, Name=@"itemId", DataFormat = DataFormat.TwosComplement)]
        public uint itemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }
        private uint _itemLv;
        [ProtoMember(2, IsRequired = true, Name=@"itemLv", DataFormat = DataFormat.TwosComplement)]
        public uint itemLv
        {
            get { return _itemLv; }
            set { _itemLv = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [Serializable, ProtoContract(Name=@"WeaponStrengthenAck")]
    public class WeaponStrengthenAck : IExtensible
    {
        /// <summary>
        /// Same type as PlayerWeaponData.weaponInstId at tag 1. Here weaponLv and exp sit under
        /// tags 3 and 4, while PlayerWeaponData uses 4 and 5, so the two classes line up by name,
        /// not by tag.
        /// </summary>
        private ulong _weaponInstId;
        [ProtoMember(1, IsRequired = true, Name=@"weaponInstId", DataFormat = DataFormat.TwosComplement)]
        public ulong weaponInstId
        {
            get { return _weaponInstId; }
            set { _weaponInstId = value; }
        }
        private uint _weaponId;
        [ProtoMember(2, IsRequired = true, Name=@"weaponId", DataFormat = DataFormat.TwosComplement)]
        public uint weaponId
        {
            get { return _weaponId; }
            set { _weaponId = value; }
        }
        private uint _weaponLv;
        [ProtoMember(3, IsRequired = true, Name=@"weaponLv", DataFormat = DataFormat.TwosComplement)]
        public uint weaponLv
        {
            get { return _weaponLv; }
            set { _weaponLv = value; }
        }
        /// <summary>
        /// Named exp here but weaponExp in PlayerWeaponData. The Name strings differ too, which
        /// matters only for textual forms, because binary decoding uses tag numbers alone.
        /// </summary>
        private uint _exp;
        [ProtoMember(4, IsRequired = true, Name=@"exp", DataFormat = DataFormat.TwosComplement)]
        public uint exp
        {
            get { return _exp; }
            set { _exp = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [Serializable, ProtoContract(Name=@"WeaponItemData")]
    public class WeaponItemData : IExtensible
    {
        /// <summary>
        /// The mixed casing of cfgId, level, InstId and Count is copied exactly into the Name
        /// strings. Renaming a property leaves the binary format unchanged as long as its tag
        /// stays.
        /// </summary>
        private uint _cfgId;
        [ProtoMember(1, IsRequired = true, Name=@"cfgId", DataFormat = DataFormat.TwosComplement)]
        public uint cfgId
        {
            get { return _cfgId; }
            set { _cfgId = value; }
        }
        private uint _level;
        [ProtoMember(2, IsRequired = true, Name=@"level", DataFormat = DataFormat.TwosComplement)]
        public uint level
        {
            get { return _level; }
            set { _level = value; }
        }
        private ulong _InstId;
        [ProtoMember(3, IsRequired = true, Name=@"InstId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstId
        {
            get { return _InstId; }
            set { _InstId = value; }
        }
        /// <summary>
        /// Unsigned and required, so a count of zero is still sent.
        /// </summary>
        private uint _Count;
        [ProtoMember(4, IsRequired = true, Name=@"Count", DataFormat = DataFormat.TwosComplement)]
        public uint Count
        {
            get { return _Count; }
            set { _Count = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// A strengthen material: a stackable material by template id, or a weapon by instance id with its id and level.
    /// </summary>
    [Serializable, ProtoContract(Name=@"MaterialData")]
    public class MaterialData : IExtensible
    {
        /// <summary>
        /// A 64-bit field, so a 32-bit template id fits in it without loss, and so does a 64-bit
        /// instance id.
        /// </summary>
        private ulong _id;
        [ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.TwosComplement)]
        public ulong id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// weaponId and weaponLv are required, so they are written even when zero, whatever kind of
        /// id the id field holds.
        /// </summary>
        private uint _weaponId;
        [ProtoMember(2, IsRequired = true, Name=@"weaponId", DataFormat = DataFormat.TwosComplement)]
        public uint weaponId
        {
            get { return _weaponId; }
            set { _weaponId = value; }
        }
        private uint _weaponLv;
        [ProtoMember(3, IsRequired = true, Name=@"weaponLv", DataFormat = DataFormat.TwosComplement)]
        public uint weaponLv
        {
            get { return _weaponLv; }
            set { _weaponLv = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
