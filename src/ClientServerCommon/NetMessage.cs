/*
 * Pairs one protobuf object with its message id, for sending or after decoding. The serial number
 * starts at ConstantUtil.IntInvalid until it is set, for example by NetTools.writeTempReceiveBuff
 * from the frame. The generate time is taken when the object is built.
 */
using System;
using NetMessageCommon;

namespace ClientServerCommon
{
    /// <summary>
    /// One protobuf message on its way through a socket: its id, the serial number its NetContext gave it,
    /// and the times that the load statistics read.
    /// </summary>
    public class NetMessage
    {
        private MessageType m_messageId;
        private object m_probuffObject;
        private int m_serialNumber = ConstantUtil.IntInvalid;
        private DateTime m_generateTime = TimeUtil.NowDateTime();
        /// <summary>
        /// DateTime.MinValue means the load test time hasn't been set.
        /// </summary>
        private DateTime m_loadTestLogicSendTime = DateTime.MinValue;
        private DateTime m_loadTestSocketRecvTime = DateTime.MinValue;

        public MessageType MessageId { get { return m_messageId; } }
        public object ProbuffObject { get { return m_probuffObject; } }
        public int SerialNumber { get { return m_serialNumber; } set { m_serialNumber = value; } }
        public DateTime GenerateTime { get { return m_generateTime; } }
        public DateTime LoadTestLogicSendTime { get { return m_loadTestLogicSendTime; } }

        public NetMessage(MessageType messageId, object probuffObject)
        {
            m_messageId = messageId;
            m_probuffObject = probuffObject;
        }

        public void SetLoadTestLogicSendTime(DateTime time)
        {
            m_loadTestLogicSendTime = time;
        }

        public void SetLoadTestSocketRecvTime(DateTime time)
        {
            m_loadTestSocketRecvTime = time;
        }

        public override string ToString()
        {
            return "[NetMessage] [ MessageId = " + MessageId + " SerialNumber = " + SerialNumber + " ]";
        }

        public string ToStringDetail()
        {
            // The body's public properties are appended, e.g. "[NetMessage] [ MessageId = X
            // SerialNumber = 3 ] [RegisterGameServerClient serverId = 1 ]".
            return ToString() + " " + CommonUtil.GetObjectPropertyValueToString(ProbuffObject);
        }
    }
}
