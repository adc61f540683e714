using System;
using NetMessageCommon;

namespace ClientServerCommon
{
    /// <summary>
    /// Maps each message id to its protobuf class, for decoding, and each class back to its id, for sending.
    /// It knows the library's own messages from the start; an application registers its own through ProbuffRegister.register.
    /// </summary>
    public class MessageRegister
    {
        private RegisterAble<MessageType, Type> m_probuffRegister = new RegisterAble<MessageType, Type>();
        public RegisterAble<MessageType, Type> ProbuffRegister { get { return m_probuffRegister; } }

        public MessageRegister()
        {
            m_probuffRegister.register(MessageType.NET_HEART_BEAT, typeof(NetHeartBeat));
            m_probuffRegister.register(MessageType.NET_HEART_BEAT_FEEDBACK, typeof(NetHeartBeatFeedback));
            m_probuffRegister.register(MessageType.SERVER_AUTH_COMPLETED, typeof(ServerAuthCompleted));
            m_probuffRegister.register(MessageType.VALIDATE_LAST_SEND_SERIAL_NUMBER, typeof(ValidateLastSendSerialNumber));
            m_probuffRegister.register(MessageType.SYNC_LAST_SEND_SERIAL_NUMBER, typeof(SyncLastSendSerialNumber));
            m_probuffRegister.register(MessageType.REQUEST_REPAIR_SEND_MESSAGE, typeof(RequestRepairSendMessage));
        }

        public MessageType getMessageType(object msg)
        {
            foreach (MessageType messageType in m_probuffRegister.getAllKeys())
            {
                if (m_probuffRegister.getByKey(messageType) == msg.GetType())
                {
                    return messageType;
                }
            }
            throw new Exception("MessageRegister.getMessageType() error. type isn't registered. type = " + msg.GetType());
        }
    }
}
