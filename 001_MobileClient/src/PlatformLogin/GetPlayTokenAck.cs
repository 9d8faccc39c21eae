/*
 * protobuf-net message with a required error code as field 1 and an optional token byte array as
 * field 2.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

namespace PlatformLogin
{

[Serializable, ProtoContract(Name=@"GetPlayTokenAck")]
public class GetPlayTokenAck : IExtensible
{
  private int _errCode = default(int);
  [ProtoMember(1, IsRequired = true, Name=@"errCode")]
  public int errCode
  {
    get { return _errCode; }
    set { _errCode = value; }
  }
  private byte[] _token = default(byte[]);
  [ProtoMember(2, IsRequired = false, Name=@"token")]
  [global::System.ComponentModel.DefaultValue(default(byte[]))]
  public byte[] token
  {
    get { return _token; }
    set { _token = value; }
  }
  /// <summary>
  /// Through IExtensible, protobuf-net stores unknown fields here, so they survive being read and
  /// written again.
  /// </summary>
  private IExtension extensionObject;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

}
