/*
 * Declares the protobuf-net message contracts exchanged between servers and clients: a card slot
 * record, game-server registration and its reply, a heartbeat and its three-timestamp feedback, an
 * authentication result with reconnect details, and three messages that each carry a context guid,
 * a serial number and a message type. Each class is a plain property bag with no logic.
 * protobuf-net reads the ProtoMember tags to encode and decode it. Every class keeps an extension
 * object, so fields it does not declare survive a decode and re-encode. Sender and receiver must
 * share these exact tags and formats.
 */
using System;
using ProtoBuf;
using NetMessageCommon;

namespace NetMessageCommon
{
    /// <summary>
    /// Record of one card slot: two 64-bit identifiers followed by three 32-bit slot and card
    /// values, all required and all encoded as varints. [Serializable] also lets the .NET binary
    /// formatter copy it, independent of the protobuf tags.
    /// </summary>
    [Serializable]
    [ProtoBuf.ProtoContract(Name = @"CardSlotInfo")]
    public class CardSlotInfo : global::ProtoBuf.IExtensible
    {
        private long _Id;
        /// <summary>
        /// The number in ProtoMember is what goes on the wire; the Name only labels the field in
        /// generated schemas. Renumbering or reusing a tag breaks decoding against any peer built
        /// with the old numbers, so new fields need fresh tags.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        private long _UserId;
        /// <summary>
        /// IsRequired makes protobuf-net write the field even when it holds its default, so a
        /// UserId of 0 is still sent. TwosComplement encodes it as a plain varint: small positive
        /// values take one or two bytes, but any negative value takes ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"UserId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        private int _CardSlotIndex;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"CardSlotIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CardSlotIndex
        {
            get { return _CardSlotIndex; }
            set { _CardSlotIndex = value; }
        }
        private int _CardSlotTemplateId;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"CardSlotTemplateId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CardSlotTemplateId
        {
            get { return _CardSlotTemplateId; }
            set { _CardSlotTemplateId = value; }
        }

        private int _CardTemplateIdInSlot;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"CardTemplateIdInSlot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CardTemplateIdInSlot
        {
            get { return _CardTemplateIdInSlot; }
            set { _CardTemplateIdInSlot = value; }
        }
        /// <summary>
        /// Holds the raw bytes of any fields whose tags this class does not declare, so a message
        /// from a peer with a newer contract can be decoded and sent on without losing them.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Explicit interface implementation that protobuf-net calls. Extensible.GetExtensionObject
        /// creates the store only when createIfMissing is true, so messages that never carry
        /// unknown fields never allocate one.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Carries a single required server id. RegisterGameServerClientCallBack below has the
    /// identical layout, so only the C# type used for decoding tells the two apart.
    /// </summary>
    [Serializable]
    [ProtoBuf.ProtoContract(Name = @"RegisterGameServerClient")]
    public class RegisterGameServerClient : global::ProtoBuf.IExtensible
    {

        private int _serverId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int serverId
        {
            get { return _serverId; }
            set { _serverId = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable]
    [ProtoBuf.ProtoContract(Name = @"RegisterGameServerClientCallBack")]
    public class RegisterGameServerClientCallBack : global::ProtoBuf.IExtensible
    {

        private int _serverId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int serverId
        {
            get { return _serverId; }
            set { _serverId = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable]
    [ProtoBuf.ProtoContract(Name = @"NetHeartBeat")]
    public class NetHeartBeat : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Explicit parameterless constructor, equal in effect to the implicit one the other
        /// contracts get; protobuf-net can build an empty instance through it before it fills in
        /// the fields.
        /// </summary>
        public NetHeartBeat()
        {
        }

        /// <summary>
        /// Strings use the default format, a length-prefixed run of UTF-8 bytes. The timestamp is
        /// plain text, so its layout and parsing are agreed between sender and receiver, not
        /// enforced by this contract.
        /// </summary>
        private string _timeStamp;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"timeStamp", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string timeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable]
    [ProtoBuf.ProtoContract(Name = @"NetHeartBeatFeedback")]
    public class NetHeartBeatFeedback : global::ProtoBuf.IExtensible
    {
        public NetHeartBeatFeedback()
        {
        }

        /// <summary>
        /// Reply to a heartbeat, carrying three timestamp strings under tags 1 to 3. Nothing here
        /// parses or compares them, so any round-trip timing is worked out by the code that reads
        /// them.
        /// </summary>
        private string _requestTimeStamp;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"requestTimeStamp", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string requestTimeStamp
        {
            get { return _requestTimeStamp; }
            set { _requestTimeStamp = value; }
        }
        private string _responseTimeStamp;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"responseTimeStamp", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string responseTimeStamp
        {
            get { return _responseTimeStamp; }
            set { _responseTimeStamp = value; }
        }
        private string _returnTimeStamp;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"returnTimeStamp", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string returnTimeStamp
        {
            get { return _returnTimeStamp; }
            set { _returnTimeStamp = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable]
    [ProtoBuf.ProtoContract(Name = @"ServerAuthCompleted")]
    public class ServerAuthCompleted : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Result of server authentication: the server context guid as text, a success flag, a
        /// reconnect flag and the client's earlier context guid. The guids travel as strings rather
        /// than as 16-byte binaries, so both sides must use the same textual format for comparisons
        /// to match.
        /// </summary>
        private string _serverNetContextGuid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"serverNetContextGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string serverNetContextGuid
        {
            get { return _serverNetContextGuid; }
            set { _serverNetContextGuid = value; }
        }

        /// <summary>
        /// A bool in the default format encodes as a one-byte varint, 0 or 1; because the field is
        /// required, a false result is still written.
        /// </summary>
        private bool _result;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool result
        {
            get { return _result; }
            set { _result = value; }
        }
        private bool _isReconnect;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"isReconnect", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool isReconnect
        {
            get { return _isReconnect; }
            set { _isReconnect = value; }
        }
        private string _oldClientNetContextGuid;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"oldClientNetContextGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string oldClientNetContextGuid
        {
            get { return _oldClientNetContextGuid; }
            set { _oldClientNetContextGuid = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// ValidateLastSendSerialNumber and SyncLastSendSerialNumber below are identical field for
    /// field: a guid, a serial number and a message type under tags 1 to 3. Equal values therefore
    /// produce identical bytes, and only the C# type chosen for decoding decides how a receiver
    /// treats the payload.
    /// </summary>
    [Serializable]
    [ProtoBuf.ProtoContract(Name = @"ValidateLastSendSerialNumber")]
    public class ValidateLastSendSerialNumber : global::ProtoBuf.IExtensible
    {

        private string _sendNetContextGuid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"sendNetContextGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string sendNetContextGuid
        {
            get { return _sendNetContextGuid; }
            set { _sendNetContextGuid = value; }
        }

        private int _lastSendSerialNumber;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"lastSendSerialNumber", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int lastSendSerialNumber
        {
            get { return _lastSendSerialNumber; }
            set { _lastSendSerialNumber = value; }
        }

        /// <summary>
        /// The MessageType enum is written as its numeric value in a varint. Both peers must agree
        /// on the enum's numbering for this field to decode to the same member.
        /// </summary>
        private MessageType _lastSendMessageType;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"lastSendMessageType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public MessageType lastSendMessageType
        {
            get { return _lastSendMessageType; }
            set { _lastSendMessageType = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable]
    [ProtoBuf.ProtoContract(Name = @"SyncLastSendSerialNumber")]
    public class SyncLastSendSerialNumber : global::ProtoBuf.IExtensible
    {

        private string _sendNetContextGuid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"sendNetContextGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string sendNetContextGuid
        {
            get { return _sendNetContextGuid; }
            set { _sendNetContextGuid = value; }
        }

        private int _lastSendSerialNumber;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"lastSendSerialNumber", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int lastSendSerialNumber
        {
            get { return _lastSendSerialNumber; }
            set { _lastSendSerialNumber = value; }
        }

        private MessageType _lastSendMessageType;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"lastSendMessageType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public MessageType lastSendMessageType
        {
            get { return _lastSendMessageType; }
            set { _lastSendMessageType = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Unlike the two messages above, this one carries the receiving side's last serial number and
    /// message type, together with the guid of the sending context.
    /// </summary>
    [Serializable]
    [ProtoBuf.ProtoContract(Name = @"RequestRepairSendMessage")]
    public class RequestRepairSendMessage : global::ProtoBuf.IExtensible
    {

        private string _sendNetContextGuid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"sendNetContextGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string sendNetContextGuid
        {
            get { return _sendNetContextGuid; }
            set { _sendNetContextGuid = value; }
        }

        /// <summary>
        /// TwosComplement on a 32-bit int still costs ten bytes for a negative value, because
        /// protobuf sign-extends int32 to 64 bits before encoding.
        /// </summary>
        private int _lastReceiveSerialNumber;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"lastReceiveSerialNumber", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int lastReceiveSerialNumber
        {
            get { return _lastReceiveSerialNumber; }
            set { _lastReceiveSerialNumber = value; }
        }
        private MessageType _lastReceiveMessageType;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"lastReceiveMessageType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public MessageType lastReceiveMessageType
        {
            get { return _lastReceiveMessageType; }
            set { _lastReceiveMessageType = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable]
    [ProtoBuf.ProtoContract(Name = @"StringStringKeyValue")]
    public class StringStringKeyValue : global::ProtoBuf.IExtensible
    {

        private string _key;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string key
        {
            get { return _key; }
            set { _key = value; }
        }
        private string _value;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string value
        {
            get { return _value; }
            set { _value = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
