/*
 * Holds the state of one logical connection that can outlive its socket: an identity (Guid and
 * mark), a lifecycle status (New, WaitAuthing, Authed, WaitRemove), and the queues of outgoing
 * messages. Sending goes through sendMessage and sendNetMessage, which queue the message in
 * WaitSendMessage and stamp ordinary messages with an increasing serial number. Received messages
 * are checked by SetLastReceivedSerialNumber so that gaps can be detected and repaired through the
 * RequestRepairSendMessage slots. The bound SocketInfo can be swapped with SetSocketInfo, and the
 * disconnect and wait-remove timestamps let a manager decide when to drop the context. Subclasses
 * supply the mark and decide which messages count as authentication.
 */
using ClientServerCommon;
using NetMessageCommon;
using System;
using System.Collections.Generic;
using System.Security;

namespace ServerCommon
{

    public abstract class NetContext
    {
        /// <summary>
        /// Default mark used by a connector that has no client mark of its own.
        /// </summary>
        public static readonly string NET_CONTEXT_MARK_ONLY_ONE = "OnlyOne";
        /// <summary>
        /// Prefix added by ForceSetNetContextMark; NetContextManager.AddNetContext logs an error
        /// when a mark containing it is added to the map.
        /// </summary>
        public static readonly string FORCE_MARK_PREFIX = "ForceMark:";

        /// <summary>
        /// Moved forward by SetInAuthingStart, SetInAuthingCompleted and WantToRemove; WaitRemove
        /// blocks the first two.
        /// </summary>
        private NetContextStatus m_netContextStatus = NetContextStatus.New;

        /// <summary>
        /// Stays at MinValue until WantToRemove stamps it.
        /// </summary>
        private DateTime m_waitRemoveStartTime = DateTime.MinValue;


        /// <summary>
        /// 
        /// 当状态是NetContextStatus.WaitRemove时，才会记录
        /// </summary>
        private string m_waitRemoveReason = "";

        public NetContextStatus NetContextStatus
        {
            get { return m_netContextStatus; }
        }
        /// <summary>
        /// Guid用做内部的唯一标识。
        /// </summary>
        Guid guid = Guid.NewGuid();

        public Guid Guid
        {
            get { return guid; }
        }

        /// <summary>
        /// Set when the object is built and stamped again by SetInAuthingStart.
        /// </summary>
        DateTime m_createTimeStamp = TimeUtil.NowDateTime();

        public DateTime CreateTimeStamp
        {
            get { return m_createTimeStamp; }
        }
        /// <summary>
        /// Client不创建SocketInfo时，需要指定是SocketInfo和NetContext的bind关系
        /// </summary>
        private SocketInfo m_socketInfo;

        public SocketInfo SocketInfo
        {
            get { return m_socketInfo; }
        }


        /// <summary>
        /// MaxValue means no disconnect has been seen yet. CheckSocketInfoDisconnect stamps it the
        /// first time the socket is found down, and SetSocketInfo puts it back to MaxValue when a
        /// socket is bound.
        /// </summary>
        private DateTime m_socketInfoDisconnectStartTime = DateTime.MaxValue;

        public DateTime SocketInfoDisconnectStartTime
        {
            get { return m_socketInfoDisconnectStartTime; }
        }

        /// <summary>
        /// Built fresh on each read for logs: Guid, channel, mark from OnGetNetContextMark (not the
        /// cached mark), status and the socket's flag. The socket parts are skipped while no
        /// SocketInfo is bound.
        /// </summary>
        public string Flag
        {
            get
            {
                string flag = Guid.ToString() + " ";

                if (this.SocketInfo != null)
                {
                    flag = flag + this.SocketInfo.NetChannel + " ";
                }

                flag = flag + OnGetNetContextMark() + " ";
                flag = flag + this.NetContextStatus + " ";

                if (this.SocketInfo != null)
                {
                    flag = flag + this.SocketInfo.flag;
                }

                return flag;
            }
        }

        public List<NetMessage> WaitSendMessage
        {
            get { return m_waitSendMessage; }
        }

        public bool IsCacheSendMessage
        {
            get { return m_isCacheSendMessage; }
        }

        public List<NetMessage> CachedSendMessage
        {
            get { return m_cachedSendMessage; }
        }


        public List<NetMessage> PriorSendMessageBeforeSendFailMessage { get => m_priorSendMessageBeforeSendFailMessage; }
        public CycleList<NetMessage> TempCachedSendMessage { get => m_tempCachedSendMessage; }

        public int LastSendSerialNumber
        {
            get { return m_lastSendSerialNumber; }
        }

        public NetMessageCommon.MessageType LastSendMessageType
        {
            get { return m_lastSendMessageType; }
        }

        public NetContext()
        {
            // The field initialisers run before this body, so m_tempCachedSendMessage already
            // exists here and is set up with NetContextTempCachedSendMessageMaxSize (100).
            TempCachedSendMessage.Init(SocketConstant.NetContextTempCachedSendMessageMaxSize);
        }

        // SERIAL_NUMBER
        private List<NetMessage> m_waitSendMessage = new List<NetMessage>();
        /// <summary>
        /// Set through TurnOnCacheSendMessage and TurnOffCacheSendMessage; while it is true,
        /// RecordSendNetMessage copies game-range messages into m_cachedSendMessage.
        /// </summary>
        private bool m_isCacheSendMessage = false;
        private List<NetMessage> m_cachedSendMessage = new List<NetMessage>();
        /// <summary>
        /// Messages sent with priorBeforeSendFailedMessage; each one is also in m_waitSendMessage.
        /// </summary>
        private List<NetMessage> m_priorSendMessageBeforeSendFailMessage = new List<NetMessage>();
        private CycleList<NetMessage> m_tempCachedSendMessage = new CycleList<NetMessage>();

        /// <summary>
        /// IntInvalid until the first serial number is handed out by IncreaseSendSerialNumber.
        /// </summary>
        private int m_lastSendSerialNumber = ConstantUtil.IntInvalid;
        private NetMessageCommon.MessageType m_lastSendMessageType = NetMessageCommon.MessageType.UNDEFINE;

        /// <summary>
        /// Called for every queued message after it has been put in WaitSendMessage. Messages in
        /// the NET_BASE range are skipped entirely: they get no serial number, are not kept in the
        /// temporary cache and do not change LastSendMessageType.
        /// </summary>
        public void RecordSendNetMessage(NetMessage netMsg)
        {
            if (!SocketConstant.IS_NET_BASE_MESSAGE_BASE(netMsg.MessageId))
            {
                IncreaseSendSerialNumber(netMsg);
                TempCachedSendMessage.Add(netMsg);
                m_lastSendMessageType = netMsg.MessageId;
                if (this.IsCacheSendMessage)
                {
                    // Only messages in the CG game range are kept in CachedSendMessage, and only
                    // while caching is on.
                    if (SocketConstant.IS_CG_MESSAGE_BASE_GAME(netMsg.MessageId))
                    {
                        CachedSendMessage.Add(netMsg);
                    }
                }
            }



        }

        /// <summary>
        /// Serial numbers start at 1. From IntInvalid the counter is set to 0, the value 0 written
        /// to the message is then overwritten, and the last line gives the message 1 and stores 1;
        /// the next call gives 2.
        /// </summary>
        public void IncreaseSendSerialNumber(NetMessage netMsg)
        {
            // 初始化
            if (this.LastSendSerialNumber == ConstantUtil.IntInvalid)
            {
                this.m_lastSendSerialNumber = 0;
                netMsg.SerialNumber = this.LastSendSerialNumber;
            }

            // The logged value is the number this message is about to receive.
            LogUtilServer.All.Info("IncreaseSendSerialNumber. " + this.SocketInfo?.flag + " [Send] " + this.SocketInfo?.NetChannel + " " + OnGetNetContextMark() + " " + (m_lastSendSerialNumber + 1) + " netMsg = " + netMsg.ToString());

            netMsg.SerialNumber = m_lastSendSerialNumber = (m_lastSendSerialNumber + 1);
        }

        /// <summary>
        /// Filled only by the three-argument SetLastReceivedSerialNumber; the one-argument overload
        /// leaves it alone.
        /// </summary>
        private string m_netContextGuidOfLastReceiveSerailNumber;
        public string NetContextGuidOfLastReceiveSerailNumber
        {
            get { return m_netContextGuidOfLastReceiveSerailNumber; }
        }
        private int m_lastReceiveSerialNumber = ConstantUtil.IntInvalid;

        public int LastReceiveSerialNumber
        {
            get { return m_lastReceiveSerialNumber; }
        }

        /// <summary>
        /// These two fields are not read anywhere in this class.
        /// </summary>
        public int _DebugAbortMsgLastReceiveSerialNumber = 10;
        public int _DebugAbortMsgLastReceiveSerialNumberStep = 10;

        private NetMessageCommon.MessageType m_lastReceiveMessageType = NetMessageCommon.MessageType.UNDEFINE;

        public NetMessageCommon.MessageType LastReceiveMessageType
        {
            get { return m_lastReceiveMessageType; }
        }


        /// <summary>
        /// Overwrites the receive state with the given values without any continuity check, so the
        /// next message is checked against lastReceivedSerialNumber + 1.
        /// </summary>
        public void SetLastReceivedSerialNumber(int lastReceivedSerialNumber, NetMessageCommon.MessageType lastReceiveMessageType, string netContextGuid)
        {
            m_netContextGuidOfLastReceiveSerailNumber = netContextGuid;
            m_lastReceiveSerialNumber = lastReceivedSerialNumber;
            m_lastReceiveMessageType = lastReceiveMessageType;
        }

        /// <summary>
        /// 
        /// 检查发送过来消息的序列号是否具有连续性
        /// </summary>
        /// <returns>Return true if the mssage is continueus</returns>
        public bool SetLastReceivedSerialNumber(NetMessage netMsg)
        {
            // NET_BASE messages carry no serial number from the sender, so they are always
            // accepted and leave the receive state unchanged.
            if (!SocketConstant.IS_NET_BASE_MESSAGE_BASE(netMsg.MessageId))
            {
                int lastReceivedSerialNumber = netMsg.SerialNumber;

                // 第一次更新
                if (this.LastReceiveSerialNumber == ConstantUtil.IntInvalid)
                {
                    int oldValue = m_lastReceiveSerialNumber;

                    m_lastReceiveSerialNumber = lastReceivedSerialNumber;
                    m_lastReceiveMessageType = netMsg.MessageId;
                    LogUtilServer.All.Info("SetLastReceivedSerialNumber. (first)" + this.SocketInfo.flag + " [Receive] " + this.SocketInfo.NetChannel + " " + OnGetNetContextMark() + " old:" + oldValue + " now:" + this.LastReceiveSerialNumber);
                    return true;
                }
                else
                {
                    // Only the exact next number is accepted: with a last value of 5, 6 is
                    // accepted and stored, while 5 (a duplicate) or 8 (a gap) returns false and
                    // leaves 5 in place.
                    if (this.LastReceiveSerialNumber + 1 == lastReceivedSerialNumber)
                    {
                        int oldValue = m_lastReceiveSerialNumber;

                        m_lastReceiveSerialNumber = lastReceivedSerialNumber;
                        m_lastReceiveMessageType = netMsg.MessageId;
                        LogUtilServer.All.Info("SetLastReceivedSerialNumber. " + this.SocketInfo.flag + " [Receive] " + this.SocketInfo.NetChannel + " " + OnGetNetContextMark() + " old:" + oldValue + " now:" + this.LastReceiveSerialNumber);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

            }
            else
            {
                return true;
            }


        }

        private NetMessageCommon.RequestRepairSendMessage m_requestRepairSendMessage;
        public NetMessageCommon.RequestRepairSendMessage RequestRepairSendMessage
        {
            get { return m_requestRepairSendMessage; }
        }

        /// <summary>
        /// Keeps the first pending request; later ones are ignored until
        /// ClearRequestRepairSendMessage empties the slot.
        /// </summary>
        public void SetNeedRequestRepairSendMessage(NetMessageCommon.RequestRepairSendMessage msg)
        {
            if (this.m_requestRepairSendMessage == null)
            {
                this.m_requestRepairSendMessage = msg;
            }
        }

        public void ClearRequestRepairSendMessage()
        {
            this.m_requestRepairSendMessage = null;
        }


        private NetMessageCommon.RequestRepairSendMessage m_responseRequestRepairSendMessage;
        public NetMessageCommon.RequestRepairSendMessage ResponseRequestRepairSendMessage
        {
            get { return m_responseRequestRepairSendMessage; }
        }


        /// <summary>
        /// Same first-one-wins rule as the request slot, cleared by
        /// ClearResponseRequestRepairSendMessage.
        /// </summary>
        public void SetNeedResponseRequestRepairSendMessage(NetMessageCommon.RequestRepairSendMessage msg)
        {
            if (this.m_responseRequestRepairSendMessage == null)
            {
                this.m_responseRequestRepairSendMessage = msg;
            }
        }

        public void ClearResponseRequestRepairSendMessage()
        {
            this.m_responseRequestRepairSendMessage = null;
        }
        // --------------- SocketInfo生命周期管理 -----------------
        public bool IsSocketInfoDisconnected()
        {
            // A context with no bound socket counts as disconnected, just like one whose socket is
            // Closed or Failed.
            if (this.SocketInfo == null ||
                this.SocketInfo.SocketInfoStatus == SocketInfoStatus.Closed ||
                this.SocketInfo.SocketInfoStatus == SocketInfoStatus.Failed)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same test as IsSocketInfoDisconnected, but also records when the disconnect was first
        /// seen. Later calls keep that first time, so the timeout is measured from the first
        /// detection.
        /// </summary>
        public bool CheckSocketInfoDisconnect()
        {
            if (this.SocketInfo == null ||
                this.SocketInfo.SocketInfoStatus == SocketInfoStatus.Closed ||
                this.SocketInfo.SocketInfoStatus == SocketInfoStatus.Failed)
            {
                if (this.SocketInfoDisconnectStartTime.CompareTo(DateTime.MaxValue) == 0)
                {
                    this.m_socketInfoDisconnectStartTime = TimeUtil.NowDateTime();
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 
        /// 在调用此方法时已经检查了SocketInfo的状态
        /// </summary>
        public bool IsSocketInfoDisconnectTimeOut(DateTime now, double timeoutLimit)
        {
            // Compares the time since SocketInfoDisconnectStartTime with timeoutLimit, in seconds.
            return TimeUtil.TimeSpanInSecond(this.SocketInfoDisconnectStartTime, now) >= timeoutLimit;
        }

        /// <summary>
        /// Filled by AddRangeSendFailedNetMessage and emptied by
        /// ForceClearSendFailedNetMessageList; the setter lets callers replace the whole list.
        /// </summary>
        private List<NetMessage> m_sendFailedNetMessageList = new List<NetMessage>();
        public List<NetMessage> SendFailedNetMessageList
        {
            get { return m_sendFailedNetMessageList; }
            set { m_sendFailedNetMessageList = value; }
        }

        private List<NetMessage> m_sendInAuthingNetMessageList = new List<NetMessage>();
        public List<NetMessage> SendInAuthingNetMessageList
        {
            get { return m_sendInAuthingNetMessageList; }
            set { m_sendInAuthingNetMessageList = value; }
        }

        public bool IsServer { get => m_isServer; }


        public abstract void OnInit();

        public abstract string OnGetNetContextMark();

        /// <summary>
        /// 服务端是否是合法的客户端发送的唯一认证消息
        /// </summary>
        public abstract bool OnIsAuthNetMessage(NetMessage msg);

        public abstract void OnBeforeCheckNetContextWaitSendMessage();

        private bool m_isServer;
        public void SetIsServer(bool isServer)
        {
            this.m_isServer = isServer;
        }

        // -------------- 状态管理 -------------------

        public void SetInAuthingStart()
        {
            // A context already marked for removal cannot go back into authentication; the call is
            // only logged.
            if (NetContextStatus.WaitRemove == this.NetContextStatus)
            {
                LogUtilServer.All.Error("Can't SetInAuthingStart for NetContext. because it's in WaitRemove. " + this.Flag);
            }
            else
            {
                this.m_netContextStatus = NetContextStatus.WaitAuthing;
                // Restarts CreateTimeStamp so that the authentication period is measured from
                // here.
                this.m_createTimeStamp = TimeUtil.NowDateTime();
            }
        }

        public void SetInAuthingCompleted()
        {
            if (NetContextStatus.WaitRemove == this.NetContextStatus)
            {
                LogUtilServer.All.Error("Can't SetInAuthingCompleted for NetContext. because it's in WaitRemove. " + this.Flag);
            }
            else
            {
                this.m_netContextStatus = NetContextStatus.Authed;
            }
        }

        /// <summary>
        /// Unlike the authentication setters this has no status guard, so a later call overwrites
        /// the reason and restarts the removal clock.
        /// </summary>
        public void WantToRemove(string reason)
        {
            LogUtilServer.All.Info("NetContext.WantToRemove. " + this.Flag + " reason = " + reason);

            this.m_netContextStatus = NetContextStatus.WaitRemove;
            this.m_waitRemoveReason = reason;
            this.m_waitRemoveStartTime = TimeUtil.NowDateTime();

        }

        public DateTime WaitRemoveStartTime
        {
            get { return m_waitRemoveStartTime; }
        }

        public string WaitRemoveReason
        {
            get { return m_waitRemoveReason; }
        }

        /// <summary>
        /// WaitRemoveStartTime stays MinValue until WantToRemove runs, so the span is only
        /// meaningful after that call.
        /// </summary>
        public bool IsWantToRemoveTimeOut(DateTime now, double timeoutLimit)
        {
            return TimeUtil.TimeSpanInSecond(this.WaitRemoveStartTime, now) >= timeoutLimit;
        }


        // --------------- 消息收发 -----------------

        public void sendMessage(object msg, bool priorBeforeSendFailedMessage = false)
        {
            // Needs a bound SocketInfo, because the message type is looked up through its
            // MessageRegisterSender.
            NetMessageCommon.MessageType messageType = GetMessageType(msg);
            NetMessage netMessage = new NetMessage(messageType, msg);
            sendNetMessage(netMessage, priorBeforeSendFailedMessage);
        }

        /// <summary>
        /// The message is queued before RecordSendNetMessage gives it its serial number; both hold
        /// the same object, so the queued entry carries the number.
        /// </summary>
        public void sendNetMessage(NetMessage netMessage, bool priorBeforeSendFailedMessage)
        {
            netMessage.SetLoadTestLogicSendTime(TimeUtil.NowDateTime());

            LogUtilServer.All.Debug("ADD MSG by sendMessage. " + netMessage.ToString());

            this.WaitSendMessage.Add(netMessage);
            if (priorBeforeSendFailedMessage)
            {
                // Also listed here so that it can be sent before the messages in
                // SendFailedNetMessageList; it stays in WaitSendMessage too.
                this.m_priorSendMessageBeforeSendFailMessage.Add(netMessage);
            }
            RecordSendNetMessage(netMessage);
        }

        public void AddRangeSendFailedNetMessage(List<NetMessage> netMessages)
        {
            foreach (NetMessage msg in netMessages)
            {
                LogUtilServer.All.Info("send fail message to add failed list. " + msg.ToStringDetail());
                this.SendFailedNetMessageList.Add(msg);
            }
        }



        /// <summary>
        /// Builds the NetMessage the same way as sendMessage but does not queue it or give it a
        /// serial number.
        /// </summary>
        public NetMessage ConvertProtobuffMsgToNetMessage(object msg)
        {
            NetMessageCommon.MessageType messageType = GetMessageType(msg);
            NetMessage netMessage = new NetMessage(messageType, msg);
            return netMessage;
        }


        /// <summary>
        /// Queues the given messages as they are, without new serial numbers or caching, so
        /// messages from CachedSendMessage keep their original numbers.
        /// </summary>
        public void sendCachedMessage(List<NetMessage> netMessageList)
        {
            this.WaitSendMessage.AddRange(netMessageList);
        }

        public override string ToString()
        {
            return string.Format("[NetContext] [ Guid = {0} GetClientMark() = {1}]"
                                         , CommonUtil.ToStringWithNull(Guid)
                                         , CommonUtil.ToStringWithNull(this.GetNetContextMark())
                                         );
        }



        public void TurnOnCacheSendMessage()
        {
            this.m_isCacheSendMessage = true;
        }

        public void TurnOffCacheSendMessage()
        {
            this.m_isCacheSendMessage = false;
        }

        public void ClearCacheSendMessage()
        {
            LogUtilServer.All.Info("ClearCacheSendMessage. NetContextMark = " + this.GetNetContextMark());

            foreach (NetMessage msg in this.CachedSendMessage)
            {
                LogUtilServer.All.Debug("CLEAR MSG in Cache Send. " + msg.ToString());
            }

            this.CachedSendMessage.Clear();
        }

        public void ClearWaitSendMessage()
        {
            LogUtilServer.All.Info("ClearWaitSendMessage. NetContextMark = " + this.GetNetContextMark());

            foreach (NetMessage msg in this.WaitSendMessage)
            {

                LogUtilServer.All.Info("CLEAR MSG in Wait Send. " + msg.ToString());
            }

            this.WaitSendMessage.Clear();
        }

        /// <summary>
        /// Drops every queued message generated strictly before timeStamp; one generated at exactly
        /// that time stays.
        /// </summary>
        public void ClearWaitSendMessageBeforeTimeStamp(DateTime timeStamp)
        {




            LogUtilServer.All.Info("ClearWaitSendMessageBeforeTimeStamp. NetContextMark = " + this.GetNetContextMark() + " timeStamp = " + timeStamp);
            // The matching messages are only logged here; they are removed afterwards by
            // RemoveAll, because a List cannot be changed while it is being enumerated.
            foreach (NetMessage msg in this.WaitSendMessage)
            {
                if (timeStamp.CompareTo(msg.GenerateTime) > 0)
                {
                    LogUtilServer.All.Info("CLEAR MSG in Wait Send. " + msg.ToString());
                }
            }

            this.WaitSendMessage.RemoveAll(p => { return timeStamp.CompareTo(p.GenerateTime) > 0; });
        }

        public void ForceClearSendFailedNetMessageList()
        {
            LogUtilServer.All.Info("ForceClearSendFailedNetMessageList. NetContextMark = " + this.GetNetContextMark());

            foreach (NetMessage msg in this.SendFailedNetMessageList)
            {
                LogUtilServer.All.Info("CLEAR MSG by ForceClearSendFailedNetMessageList. " + msg.ToString());
            }

            this.SendFailedNetMessageList.Clear();
        }

        /// <summary>
        /// Dereferences SocketInfo, so a socket must be bound.
        /// </summary>
        public NetMessageCommon.MessageType GetMessageType(object msg)
        {
            return this.SocketInfo.MessageRegisterSender.getMessageType(msg);
        }




        /// <summary>
        /// Cached mark; null until GetNetContextMark first fills it or ForceSetNetContextMark sets
        /// it.
        /// </summary>
        private string m_mark;

        /// <summary>
        /// Asks the subclass only once; later changes in the subclass are not seen until
        /// ResetNetContextMark runs.
        /// </summary>
        public string GetNetContextMark()
        {
            if (m_mark == null)
            {
                m_mark = OnGetNetContextMark();
            }

            return m_mark;
        }

        public void ForceSetNetContextMark(string mark)
        {
            // The prefix marks the value as forced; NetContextManager logs an error if a context
            // with such a mark is added.
            this.m_mark = FORCE_MARK_PREFIX + mark;
        }

        // 客户端手动设置MARK后使用的
        public void ResetNetContextMark()
        {
            // Replaces any cached or forced mark with the subclass's current one; a null result
            // throws instead of leaving the cache empty.
            this.m_mark = OnGetNetContextMark();
            if (this.m_mark == null)
            {
                throw new Exception("Reset Mark Failed.");
            }
            if (this.SocketInfo != null)
            {
                // The bound socket keeps its own cached copy of the mark, so it has to be told to
                // refresh it.
                this.SocketInfo.ResetBindNetContextMarkCache();
            }
        }

        /// <summary>
        /// A null socket clears the binding but leaves the disconnect start time as it was; binding
        /// a socket restarts the disconnect tracking.
        /// </summary>
        public void SetSocketInfo(SocketInfo socketInfo)
        {
            this.m_socketInfo = socketInfo;
            if (socketInfo != null)
            {
                this.m_socketInfoDisconnectStartTime = DateTime.MaxValue;
            }
        }
    }
}
