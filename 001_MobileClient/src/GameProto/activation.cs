/*
 * Declares protobuf-net message contracts: classes ending in Req are the requests and classes
 * ending in Ack are the replies. Each class is a plain property bag with no logic. protobuf-net
 * reads the ProtoMember tag number on each property to write it as a numbered wire field, and
 * matches incoming tags back to the same properties when reading. No class references another.
 * Every class keeps a private extensionObject that it hands to Extensible.GetExtensionObject, so
 * tags the class has no property for are still kept.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace GameProto
{
    /// <summary>
    /// The Name in ProtoContract and ProtoMember only labels the message and its fields in
    /// generated schemas. The wire carries tag numbers alone. Renaming a class or property
    /// therefore leaves the encoded bytes unchanged, but changing a tag number breaks exchange with
    /// any peer that still uses the old tag.
    /// </summary>
    [Serializable, ProtoContract(Name=@"UpdateLogInfoAck")]
    public class UpdateLogInfoAck : IExtensible
    {
        /// <summary>
        /// Starts at 0 on a new instance; deserialization overwrites it only when tag 1 is present
        /// in the input.
        /// </summary>
        private uint _result;
        /// <summary>
        /// IsRequired = true makes protobuf-net write this field even when it is 0, so the receiver
        /// always gets an explicit value. TwosComplement is the plain varint encoding. For example,
        /// result = 1 becomes the key byte 0x08 ((1 &lt;&lt; 3) | wire type 0) followed by 0x01.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
        public uint result
        {
            get { return _result; }
            set { _result = value; }
        }
        /// <summary>
        /// Stays null until protobuf-net asks for it with createIfMissing set, for example when
        /// reading a tag this class does not declare.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// Implemented explicitly, so it is reachable only through IExtensible.
        /// Extensible.GetExtensionObject creates the extension lazily when createIfMissing is true;
        /// otherwise it returns the current value, which may still be null. Fields stored here are
        /// written back out when the object is serialized again, so unknown data from a peer
        /// survives a read-then-write.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Carries a single required id and no other fields.
    /// </summary>
    [Serializable, ProtoContract(Name=@"SetLogActivationReq")]
    public class SetLogActivationReq : IExtensible
    {
        private uint _id;
        /// <summary>
        /// Worked encoding: id = 300 is written as 0x08 0xAC 0x02. The low seven bits (0x2C) carry
        /// the continuation bit, which makes 0xAC, and 300 &gt;&gt; 7 = 2 supplies the final byte.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.TwosComplement)]
        public uint id
        {
            get { return _id; }
            set { _id = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Same shape as UpdateLogInfoAck: one required unsigned result at tag 1.
    /// </summary>
    [Serializable, ProtoContract(Name=@"SetLogActivationAck")]
    public class SetLogActivationAck : IExtensible
    {
        private uint _result;
        [ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
        public uint result
        {
            get { return _result; }
            set { _result = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// One required id at tag 1, encoded the same way as SetLogActivationReq.id.
    /// </summary>
    [Serializable, ProtoContract(Name=@"SetLogLoginReq")]
    public class SetLogLoginReq : IExtensible
    {
        private uint _id;
        
        [ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.TwosComplement)]
        public uint id
        {
            get { return _id; }
            set { _id = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
	/// <summary>
	/// A single required unsigned result, always present on the wire, even when 0.
	/// </summary>
	[Serializable, ProtoContract(Name=@"SetLogLoginAck")]
	public class SetLogLoginAck : IExtensible
	{
		private uint _result;
		
		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public uint result
		{
            get { return _result; }
            set { _result = value; }
		}
		private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Four required unsigned fields at tags 1 to 4. protobuf-net writes them in tag order, and all
	/// four are written even when zero.
	/// </summary>
	[Serializable, ProtoContract(Name=@"SetLogLogoutReq")]
	public class SetLogLogoutReq : IExtensible
	{
		private uint _id;
		private uint _scene;
		private uint _lastOperation;
		private uint _moneySum;
		[ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.TwosComplement)]
		public uint id
		{
            get { return _id; }
            set { _id = value; }
		}

		/// <summary>
		/// Tag 2 with varint wire type gives the key byte 0x10 ((2 &lt;&lt; 3) | 0).
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name=@"scene", DataFormat = DataFormat.TwosComplement)]
		public uint scene
        {
            get { return _scene; }
            set { _scene = value; }
		}

        /// <summary>
        /// Tag 3 gives the key byte 0x18. The value follows as a varint, like the other fields
        /// here.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name=@"lastOperation", DataFormat = DataFormat.TwosComplement)]
		public uint lastOperation
        {
            get { return _lastOperation; }
            set { _lastOperation = value; }
		}

		/// <summary>
		/// Being uint, the largest value, 4294967295, takes five varint bytes; values below 128
		/// take one.
		/// </summary>
		[ProtoMember(4, IsRequired = true, Name=@"moneySum", DataFormat = DataFormat.TwosComplement)]
		public uint moneySum
        {
            get { return _moneySum; }
            set { _moneySum = value; }
		}
		private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"SetLogLogoutAck")]
	public class SetLogLogoutAck : IExtensible
	{
		private uint _result;
		
		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public uint result
		{
            get { return _result; }
            set { _result = value; }
		}
		private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Mixes a varint field (tag 1) with a length-delimited byte array (tag 2). Both are required,
	/// so both appear in every encoded request.
	/// </summary>
	[Serializable, ProtoContract(Name=@"CheckAccountReq")]
	public class CheckAccountReq : IExtensible
	{	
		private uint _snType;
		private byte[] _snId;
		
		[ProtoMember(1, IsRequired = true, Name=@"snType", DataFormat = DataFormat.TwosComplement)]
		public uint snType
		{
            get { return _snType; }
            set { _snType = value; }
		}

		/// <summary>
		/// DataFormat.Default on a byte[] means a length-delimited field. For example, a three-byte
		/// snId is written as key 0x12, then length 0x03, then the three raw bytes. The bytes are
		/// copied as-is, with no text encoding applied, so producer and consumer must agree on what
		/// they hold.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name=@"snId", DataFormat = DataFormat.Default)]
		public byte[] snId
		{
            get { return _snId; }
            set { _snId = value; }
		}
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name=@"CheckAccountAck")]
    public class CheckAccountAck : IExtensible
    {
        /// <summary>
        /// Unlike most other replies in this file, result is a signed int. Under TwosComplement, a
        /// negative value is sign-extended to 64 bits, so -1 occupies ten bytes after the key,
        /// while 0 through 127 occupy one.
        /// </summary>
        private int _result;
        [ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Two length-delimited byte fields (tags 1 and 3) surround a varint (tag 2). All three are
    /// required and are written in tag order.
    /// </summary>
    [Serializable, ProtoContract(Name=@"SwitchAccountReq")]
    public class SwitchAccountReq : IExtensible
    {
        private byte[] _guestAccount;
        private uint _snType;
        private byte[] _snId;
        
        /// <summary>
        /// Written as a length-delimited field with key 0x0A ((1 &lt;&lt; 3) | wire type 2),
        /// followed by the length and the raw bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"guestAccount", DataFormat = DataFormat.Default)]
        public byte[] guestAccount
        {
            get { return _guestAccount; }
            set { _guestAccount = value; }
        }

        [ProtoMember(2, IsRequired = true, Name=@"snType", DataFormat = DataFormat.TwosComplement)]
        public uint snType
        {
            get { return _snType; }
            set { _snType = value; }
        }

        [ProtoMember(3, IsRequired = true, Name=@"snId", DataFormat = DataFormat.Default)]
        public byte[] snId
        {
            get { return _snId; }
            set { _snId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Signed result at tag 1, encoded like CheckAccountAck.result, so negative codes cost ten
    /// bytes on the wire.
    /// </summary>
    [Serializable, ProtoContract(Name=@"SwitchAccountAck")]
    public class SwitchAccountAck : IExtensible
    {
        private int _result;
        [ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Declares no fields. An instance with no stored extension data serializes to zero bytes, and
    /// any non-empty input it reads lands entirely in extensionObject.
    /// </summary>
    [Serializable, ProtoContract(Name=@"CheckMaintainStatusReq")]
    public class CheckMaintainStatusReq : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name=@"CheckMaintainStatusAck")]
    public class CheckMaintainStatusAck : IExtensible
    {
        /// <summary>
        /// Readonly and created with the object, so the property needs no setter. When reading,
        /// protobuf-net adds to this existing list, one element per occurrence of tag 1. A freshly
        /// read message therefore holds exactly the elements received, and none if tag 1 never
        /// appears.
        /// </summary>
        private readonly List<byte[]> _maintainMsgs = new List<byte[]>();
        /// <summary>
        /// A repeated field. An empty list writes nothing, and each element is written as its own
        /// length-delimited tag-1 entry, not packed, because packing applies only to scalar types.
        /// Two messages of 4 and 6 bytes produce two separate keyed entries of 2 + 4 and 2 + 6
        /// bytes.
        /// </summary>
        [ProtoMember(1, Name=@"maintainMsgs", DataFormat = DataFormat.Default)]
        public List<byte[]> maintainMsgs
        {
            get { return _maintainMsgs; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Three required unsigned fields at tags 1 to 3, always written, even when zero.
    /// </summary>
    [Serializable, ProtoContract(Name=@"GetActivationRewardReq")]
    public class GetActivationRewardReq : IExtensible
    {
        private uint _id;
        private uint _activationId;
        private uint _code;
        [ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.TwosComplement)]
        public uint id
        {
            get { return _id; }
            set { _id = value; }
        }
        [ProtoMember(2, IsRequired = true, Name=@"activationId", DataFormat = DataFormat.TwosComplement)]
        public uint activationId
        {
            get { return _activationId; }
            set { _activationId = value; }
        }

        [ProtoMember(3, IsRequired = true, Name=@"code", DataFormat = DataFormat.TwosComplement)]
        public uint code
        {
            get { return _code; }
            set { _code = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Only errCode is required. Tags 2 through 22 are optional unsigned fields that share the same
    /// rules, so a reply may carry any subset of them.
    /// </summary>
    [Serializable, ProtoContract(Name=@"GetActivationRewardAck")]
    public class GetActivationRewardAck : IExtensible
    {
        /// <summary>
        /// Signed, so negative codes take ten varint bytes, as CheckAccountAck.result does.
        /// </summary>
        private int _errCode;
        [ProtoMember(1, IsRequired = true, Name=@"errCode", DataFormat = DataFormat.TwosComplement)]
        public int errCode
        {
            get { return _errCode; }
            set { _errCode = value; }
        }

        private uint _jade;
		/// <summary>
		/// IsRequired = false together with DefaultValue(0) makes protobuf-net skip the field when
		/// its value is 0. On reading, an absent field leaves the property at 0, so the receiver
		/// cannot tell "sent as zero" from "not sent". For example, jade = 0 and coin = 5 put only
		/// errCode and tag 4 on the wire. The global:: spellings name the same attributes as the
		/// short forms used elsewhere.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"jade", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint jade
		{
			get { return _jade; }
			set { _jade = value; }
		}

        /// <summary>
        /// Has its own tag and backing field. Nothing in this class ties it to jade, and each
        /// property here is read and written independently.
        /// </summary>
        private uint _jade1;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"jade1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint jade1
		{
			get { return _jade1; }
			set { _jade1 = value; }
		}

        /// <summary>
        /// Tag 4, key byte 0x20. Omitted whenever it is 0, like every optional member of this
        /// class.
        /// </summary>
        private uint _coin;
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"coin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint coin
		{
			get { return _coin; }
			set { _coin = value; }
		}
        private uint _coin1;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"coin1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint coin1
		{
			get { return _coin1; }
			set { _coin1 = value; }
		}

        private uint _wind;
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"wind", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint wind
		{
			get { return _wind; }
			set { _wind = value; }
		}
        private uint _wind1;
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"wind1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint wind1
		{
			get { return _wind1; }
			set { _wind1 = value; }
		}

        /// <summary>
        /// Tag 8, key byte 0x40. Tags 1 through 15 need only one key byte, because (15 &lt;&lt; 3)
        /// | 0 = 120 still fits in seven bits.
        /// </summary>
        private uint _fire;
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"fire", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint fire
		{
			get { return _fire; }
			set { _fire = value; }
		}
        private uint _fire1;
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"fire1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint fire1
		{
			get { return _fire1; }
			set { _fire1 = value; }
		}
        private uint _thunder;
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"thunder", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint thunder
		{
			get { return _thunder; }
			set { _thunder = value; }
		}
        private uint _thunder1;
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"thunder1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint thunder1
		{
			get { return _thunder1; }
			set { _thunder1 = value; }
		}
        private uint _paper;
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"paper", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint paper
		{
			get { return _paper; }
			set { _paper = value; }
		}
        private uint _paper1;
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"paper1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint paper1
		{
			get { return _paper1; }
			set { _paper1 = value; }
		}
        /// <summary>
        /// Tag 14, key byte 0x70.
        /// </summary>
        private uint _openRush;
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"openRush", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint openRush
		{
			get { return _openRush; }
			set { _openRush = value; }
		}
        private uint _openRush1;
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"openRush1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint openRush1
		{
			get { return _openRush1; }
			set { _openRush1 = value; }
		}
        /// <summary>
        /// Tag 16 is the first tag needing a two-byte key: (16 &lt;&lt; 3) = 128 no longer fits in
        /// seven bits and encodes as 0x80 0x01. The same holds for tags 17 to 22 below.
        /// </summary>
        private uint _hammer;
		[global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"hammer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint hammer
		{
			get { return _hammer; }
			set { _hammer = value; }
		}
        private uint _hammer1;
		[global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"hammer1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint hammer1
		{
			get { return _hammer1; }
			set { _hammer1 = value; }
		}
        private uint _feather;
		[global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"feather", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint feather
		{
			get { return _feather; }
			set { _feather = value; }
		}
        private uint _feather1;
		[global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"feather1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint feather1
		{
			get { return _feather1; }
			set { _feather1 = value; }
		}
        private uint _fame;
		[global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"fame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint fame
		{
			get { return _fame; }
			set { _fame = value; }
		}
        private uint _fame1;
		[global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"fame1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint fame1
		{
			get { return _fame1; }
			set { _fame1 = value; }
		}
        /// <summary>
        /// The highest tag in this class. Its key is (22 &lt;&lt; 3) = 176, written as 0xB0 0x01. A
        /// new optional field here would take tag 23 or above, since reusing any tag from 2 to 22
        /// would change how existing bytes are read.
        /// </summary>
        private uint _title;
        [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name = @"title", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint title
        {
            get { return _title; }
            set { _title = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Two required unsigned fields, id at tag 1 and newStatus at tag 2, always written, even when
    /// zero.
    /// </summary>
    [Serializable, ProtoContract(Name=@"SetRejectEnergyStatusReq")]
    public class SetRejectEnergyStatusReq : IExtensible
    {
        private uint _id;
        private uint _newStatus;
        
        [ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.TwosComplement)]
        public uint id
        {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2, IsRequired = true, Name=@"newStatus", DataFormat = DataFormat.TwosComplement)]
        public uint newStatus
        {
            get { return _newStatus; }
            set { _newStatus = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One required unsigned result, laid out like SetLogActivationAck.
    /// </summary>
    [Serializable, ProtoContract(Name=@"SetRejectEnergyStatusAck")]
    public class SetRejectEnergyStatusAck : IExtensible
    {
        private uint _result;
        [ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
        public uint result
        {
            get { return _result; }
            set { _result = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One required id at tag 1. The class is otherwise empty apart from its extension storage.
    /// </summary>
    [Serializable, ProtoContract(Name = @"GetLoginRecordReq")]
    public class GetLoginRecordReq : IExtensible
    {
        private uint _id;

        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public uint id
        {
            get { return _id; }
            set { _id = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// errCode is required. Tags 2 to 19 are optional and omitted when zero, using the same
    /// DefaultValue rule as GetActivationRewardAck, so a reply may carry only errCode.
    /// </summary>
    [Serializable, ProtoContract(Name = @"GetLoginRecordAck")]
    public class GetLoginRecordAck : IExtensible
    {
        private int _errCode;
        [ProtoMember(1, IsRequired = true, Name=@"errCode", DataFormat = DataFormat.TwosComplement)]
        public int errCode
        {
            get { return _errCode; }
            set { _errCode = value; }
        }

        /// <summary>
        /// Optional uint. When it is 0 it is never written, and an absent value reads back as 0.
        /// </summary>
        private uint _lastRewardDate;
        [ProtoMember(2, IsRequired = false, Name = @"lastRewardDate", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint lastRewardDate
        {
            get { return _lastRewardDate; }
            set { _lastRewardDate = value; }
        }

        private uint _lastRewardCount;
        [ProtoMember(3, IsRequired = false, Name = @"lastRewardCount", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint lastRewardCount
        {
            get { return _lastRewardCount; }
            set { _lastRewardCount = value; }
        }

        private uint _stage;
        [ProtoMember(4, IsRequired = false, Name = @"stage", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint stage
        {
            get { return _stage; }
            set { _stage = value; }
        }

        /// <summary>
        /// The only 64-bit field in the file. Its varint takes between one and ten bytes depending
        /// on magnitude, and a value of 0 is left off the wire.
        /// </summary>
        private ulong _time;
        [ProtoMember(5, IsRequired = false, Name = @"time", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(ulong))]
        public ulong time
        {
            get { return _time; }
            set { _time = value; }
        }

        /// <summary>
        /// Properties from here through tag 19 alternate between type-named and amount-named fields
        /// with consecutive tags. Each is a separate optional uint, and nothing in the class
        /// enforces that any two of them are set together.
        /// </summary>
        private uint _type1;
        [ProtoMember(6, IsRequired = false, Name = @"type1", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint type1
        {
            get { return _type1; }
            set { _type1 = value; }
        }

        private uint _amount1;
        [ProtoMember(7, IsRequired = false, Name = @"amount1", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint amount1
        {
            get { return _amount1; }
            set { _amount1 = value; }
        }

        private uint _type2;
        [ProtoMember(8, IsRequired = false, Name = @"type2", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint type2
        {
            get { return _type2; }
            set { _type2 = value; }
        }

        private uint _amount2;
        [ProtoMember(9, IsRequired = false, Name = @"amount2", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint amount2
        {
            get { return _amount2; }
            set { _amount2 = value; }
        }

        private uint _type3;
        [ProtoMember(10, IsRequired = false, Name = @"type3", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint type3
        {
            get { return _type3; }
            set { _type3 = value; }
        }

        private uint _amount3;
        [ProtoMember(11, IsRequired = false, Name = @"amount3", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint amount3
        {
            get { return _amount3; }
            set { _amount3 = value; }
        }

        private uint _type4;
        [ProtoMember(12, IsRequired = false, Name = @"type4", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint type4
        {
            get { return _type4; }
            set { _type4 = value; }
        }

        private uint _amount4;
        [ProtoMember(13, IsRequired = false, Name = @"amount4", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint amount4
        {
            get { return _amount4; }
            set { _amount4 = value; }
        }

        private uint _type5;
        [ProtoMember(14, IsRequired = false, Name = @"type5", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint type5
        {
            get { return _type5; }
            set { _type5 = value; }
        }

        /// <summary>
        /// Tag 15 sits between type5 and type6 under the name amount as it stands. It is also the
        /// last tag here with a one-byte key, 0x78 ((15 &lt;&lt; 3) | 0).
        /// </summary>
        private uint _amount;
        [ProtoMember(15, IsRequired = false, Name = @"amount", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        /// <summary>
        /// Tag 16 begins the two-byte keys in this class: 0x80 0x01.
        /// </summary>
        private uint _type6;
        [ProtoMember(16, IsRequired = false, Name = @"type6", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint type6
        {
            get { return _type6; }
            set { _type6 = value; }
        }

        private uint _amount6;
        [ProtoMember(17, IsRequired = false, Name = @"amount6", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint amount6
        {
            get { return _amount6; }
            set { _amount6 = value; }
        }

        private uint _type7;
        [ProtoMember(18, IsRequired = false, Name = @"type7", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint type7
        {
            get { return _type7; }
            set { _type7 = value; }
        }

        /// <summary>
        /// Tag 19, the last declared here. Any tag a peer sends above it is stored in
        /// extensionObject rather than dropped.
        /// </summary>
        private uint _amount7;
        [ProtoMember(19, IsRequired = false, Name = @"amount7", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint amount7
        {
            get { return _amount7; }
            set { _amount7 = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One required id at tag 1, the same layout as GetLoginRecordReq.
    /// </summary>
    [Serializable, ProtoContract(Name=@"TakeLoginRewardReq")]
    public class TakeLoginRewardReq : IExtensible
    {
        private uint _id;
        [ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.TwosComplement)]
        public uint id
        {
            get { return _id; }
            set { _id = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
