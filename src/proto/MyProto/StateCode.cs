/*
 * The result code the login server sends with its replies (LoginProto.cs); on the wire it is the
 * number.
 */
using ProtoBuf;

namespace proto.MyProto
{
    [ProtoContract(Name = @"StateCode")]
    public enum StateCode
    {
        SUCCESS = 0,
        FAIL = 1
    }
}
