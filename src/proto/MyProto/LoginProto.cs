/*
 * Defines the protobuf-net message contracts that client and server exchange for login, listing an
 * account's characters, creating and choosing a character, and describing a character's inventory,
 * state and full profile. Each class is a plain holder whose properties map to numbered wire
 * fields. PlayerInfo and PropInfo are not sent alone in this code; they travel nested inside the
 * list, create and profile messages. The classes share no state and the code enforces no call
 * order. Every class keeps its own extension object, so fields the reader does not know are
 * carried through a decode and re-encode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace proto.MyProto
{
    /// <summary>
    /// The wire identifies each field by its ProtoMember number, not by the property name, so
    /// renumbering a member here breaks decoding on whichever side still uses the old number.
    /// </summary>
    [Serializable, ProtoContract(Name=@"LoginReq")]
    public class LoginReq : IExtensible
    {
        private string _username;
        [ProtoMember(1, IsRequired = true, Name=@"username", DataFormat = DataFormat.Default)]
        public string username
        {
            get { return _username; }
            set { _username = value; }
        }
        private string _password;
        [ProtoMember(2, IsRequired = true, Name=@"password", DataFormat = DataFormat.Default)]
        public string password
        {
            get { return _password; }
            set { _password = value; }
        }
        private string _serverIp;
        [ProtoMember(3, IsRequired = true, Name=@"serverIp", DataFormat = DataFormat.Default)]
        public string serverIp
        {
            get { return _serverIp; }
            set { _serverIp = value; }
        }
        /// <summary>
        /// Holds fields found on the wire that this class has no property for.
        /// Extensible.GetExtensionObject creates it only when createIfMissing is true, which lets
        /// fields from a newer schema survive a round trip instead of being dropped.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    [Serializable, ProtoContract(Name=@"LoginRes")]
    public class LoginRes : IExtensible
    {
        private int _accountId;
        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it is 0. TwosComplement encodes
        /// it as a plain varint, so 300 takes two bytes, but any negative value takes ten.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"accountId", DataFormat = DataFormat.TwosComplement)]
        public int accountId
        {
            get { return _accountId; }
            set { _accountId = value; }
        }
        private StateCode _code;
        /// <summary>
        /// With DataFormat.Default an enum is written as its underlying integer value in varint
        /// form.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name=@"code", DataFormat = DataFormat.Default)]
        public StateCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// PlayerInfo is nested inside GetPlayerInfosRes, CreatePlayerInfoRes and PlayerRoleInfo, so
    /// any change to its members or numbers changes all three messages at once.
    /// </summary>
    [Serializable, ProtoContract(Name=@"PlayerInfo")]
    public class PlayerInfo : IExtensible
    {
        private int _id;
        [ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _name;
        [ProtoMember(2, IsRequired = true, Name=@"name", DataFormat = DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private int _type;
        [ProtoMember(3, IsRequired = true, Name=@"type", DataFormat = DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [Serializable, ProtoContract(Name=@"GetPlayerInfosReq")]
    public class GetPlayerInfosReq : IExtensible
    {
        private int _accountId;
        [ProtoMember(1, IsRequired = true, Name=@"accountId", DataFormat = DataFormat.TwosComplement)]
        public int accountId
        {
            get { return _accountId; }
            set { _accountId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    [Serializable, ProtoContract(Name=@"GetPlayerInfosRes")]
    public class GetPlayerInfosRes : IExtensible
    {
        private StateCode _code;
        [ProtoMember(1, IsRequired = true, Name=@"code", DataFormat = DataFormat.Default)]
        public StateCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// The list is created with the object and has no setter, so it is never null. protobuf-net
        /// writes each entry as a separate field 2 and writes nothing when the list is empty. On
        /// decode it appends to this list, so decoding into an instance that already holds entries
        /// adds to them rather than replacing them.
        /// </summary>
        private readonly List<PlayerInfo> _infos = new List<PlayerInfo>();
        [ProtoMember(2, Name=@"infos", DataFormat = DataFormat.Default)]
        public List<PlayerInfo> infos
        {
            get { return _infos; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    [Serializable, ProtoContract(Name=@"CreatePlayerInfoReq")]
    public class CreatePlayerInfoReq : IExtensible
    {
        private string _accountId;
        [ProtoMember(1, IsRequired = true, Name=@"accountId", DataFormat = DataFormat.Default)]
        public string accountId
        {
            get { return _accountId; }
            set { _accountId = value; }
        }
        private string _name;
        [ProtoMember(2, IsRequired = true, Name=@"name", DataFormat = DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private int _type;
        [ProtoMember(3, IsRequired = true, Name=@"type", DataFormat = DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
  [Serializable, ProtoContract(Name=@"CreatePlayerInfoRes")]
    public class CreatePlayerInfoRes : IExtensible
    {
        private StateCode _code;
        [ProtoMember(1, IsRequired = true, Name=@"code", DataFormat = DataFormat.Default)]
        public StateCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        private PlayerInfo _info;
        /// <summary>
        /// A nested message is written length-delimited under its tag, with its own required fields
        /// inside.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name=@"info", DataFormat = DataFormat.Default)]
        public PlayerInfo info
        {
            get { return _info; }
            set { _info = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    [Serializable, ProtoContract(Name=@"SelectPlayerReq")]
    public class SelectPlayerReq : IExtensible
    {
        private int _id;
        [ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _gameServerIp;
        [ProtoMember(2, IsRequired = true, Name=@"gameServerIp", DataFormat = DataFormat.Default)]
        public string gameServerIp
        {
            get { return _gameServerIp; }
            set { _gameServerIp = value; }
        }  
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// All four ints are required, so each is written on every encode, including a count or slot of
    /// 0.
    /// </summary>
    [Serializable, ProtoContract(Name=@"PropInfo")]
    public class PropInfo : IExtensible
    {
        private int _id;
        [ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _propId;
        [ProtoMember(2, IsRequired = true, Name=@"propId", DataFormat = DataFormat.TwosComplement)]
        public int propId
        {
            get { return _propId; }
            set { _propId = value; }
        }
        private int _num;
        [ProtoMember(3, IsRequired = true, Name=@"num", DataFormat = DataFormat.TwosComplement)]
        public int num
        {
            get { return _num; }
            set { _num = value; }
        }
        private int _slot;
        [ProtoMember(4, IsRequired = true, Name=@"slot", DataFormat = DataFormat.TwosComplement)]
        public int slot
        {
            get { return _slot; }
            set { _slot = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [Serializable, ProtoContract(Name=@"PlayerStateInfo")]
    public class PlayerStateInfo : IExtensible
    {
        private int _level;
        [ProtoMember(1, IsRequired = true, Name=@"level", DataFormat = DataFormat.TwosComplement)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }
        /// <summary>
        /// Follows the same rules as infos above. It is a get-only list that is never null, is
        /// empty when nothing arrives, and is appended to on decode.
        /// </summary>
        private readonly List<string> _localtion = new List<string>();
        [ProtoMember(2, Name=@"localtion", DataFormat = DataFormat.Default)]
        public List<string> localtion
        {
            get { return _localtion; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [Serializable, ProtoContract(Name=@"PlayerRoleInfo")]
    public class PlayerRoleInfo : IExtensible
    {
        private PlayerInfo _info;
        [ProtoMember(1, IsRequired = true, Name=@"info", DataFormat = DataFormat.Default)]
        public PlayerInfo info
        {
            get { return _info; }
            set { _info = value; }
        }
        /// <summary>
        /// Each PropInfo in the bag is written as its own length-delimited field 2, in list order.
        /// An empty bag adds no bytes.
        /// </summary>
        private readonly List<PropInfo> _bagInfo = new List<PropInfo>();
        [ProtoMember(2, Name=@"bagInfo", DataFormat = DataFormat.Default)]
        public List<PropInfo> bagInfo
        {
            get { return _bagInfo; }
        }

        /// <summary>
        /// The three optional ints carry DefaultValue(0). protobuf-net skips a field whose value
        /// equals that default, and a missing field reads back as 0, so the receiver cannot tell an
        /// absent value from 0. For example, gold = 0 costs no bytes, while gold = 150 writes a
        /// one-byte key and a two-byte varint.
        /// </summary>
        private int _bloodStore = default(int);
        [ProtoMember(3, IsRequired = false, Name=@"bloodStore", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int bloodStore
        {
            get { return _bloodStore; }
            set { _bloodStore = value; }
        }
        private int _gold = default(int);
        [ProtoMember(4, IsRequired = false, Name=@"gold", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int gold
        {
            get { return _gold; }
            set { _gold = value; }
        }
        private int _gem = default(int);
        [ProtoMember(5, IsRequired = false, Name=@"gem", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int gem
        {
            get { return _gem; }
            set { _gem = value; }
        }
        /// <summary>
        /// Unlike the optional currencies, exp is required, so it is written even when 0. As a long
        /// it can hold values beyond the int range, and in varint form a large count such as
        /// 5,000,000,000 takes five bytes.
        /// </summary>
        private long _exp;
        [ProtoMember(6, IsRequired = true, Name=@"exp", DataFormat = DataFormat.TwosComplement)]
        public long exp
        {
            get { return _exp; }
            set { _exp = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
