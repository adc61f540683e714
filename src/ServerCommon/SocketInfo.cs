/*
 * Holds the full state of one TCP connection shared by the socket workers: the socket, its
 * lifecycle status, the bound NetContext, send and receive queues, heartbeat times and per-worker
 * statistics. Status moves from New to Working in BindNetContext, to WaitClose in WantToClose and
 * to Closed in close, which also drops the socket and the context link. Selector counters and
 * check times let several worker types take turns on the same connection, with Occupied and
 * UnOccupied marking which one holds it. OnReceiveBuffToNetMessages turns raw received bytes into
 * messages and answers or records heartbeats on the way, while SendMessageQEnqueue and
 * CheckNetContextWaitSendMessage fill the outgoing queue.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using NetMessageCommon;
using ClientServerCommon;
using System.IO;
using System.Diagnostics;


namespace ServerCommon
{
    public class SocketInfo
    {
        private SocketInfoManager m_socketInfoManagerRef;
        public SocketInfoManager SocketInfoManagerRef { get { return m_socketInfoManagerRef; } set {m_socketInfoManagerRef = value; } }

        private ClientServerCommon.SocketConnectorService m_socketConnectorServiceRef;
        public ClientServerCommon.SocketConnectorService SocketConnectorServiceRef { get { return m_socketConnectorServiceRef; } set { m_socketConnectorServiceRef = value; } }

        public Socket socket;
        private IOCP.Server.AsyncUserToken m_asyncUserTokenRef;
        public IOCP.Server.AsyncUserToken AsyncUserTokenRef { get { return m_asyncUserTokenRef; } }

        private SocketInfoStatus m_socketInfoStatus = SocketInfoStatus.New;
        public SocketInfoStatus SocketInfoStatus { get { return this.m_socketInfoStatus; } }

        /// <summary>
        /// Set by Occupied and read by UnOccupied to measure how long one selector held this
        /// connection.
        /// </summary>
        private DateTime m_startOccupiedTime;
        private bool occupied = false;
        public bool IsOccupied { get { return occupied; } }

        private SocketInfoSelectorType m_lastOccupiedSocketInfoSelectorType = SocketInfoSelectorType.LogicProcesser;
        public SocketInfoSelectorType LastOccupiedSocketInfoSelectorType { get { return m_lastOccupiedSocketInfoSelectorType; } }
        public void Occupied(SocketInfoSelectorType t)
        {
            m_startOccupiedTime = TimeUtil.NowDateTime();
            m_lastOccupiedSocketInfoSelectorType = t;
            occupied = true;
        }

        /// <summary>
        /// A hold longer than one second is logged with the selector type; the flag is cleared
        /// whatever the duration.
        /// </summary>
        public void UnOccupied()
        {
            double span = TimeUtil.TimeSpanInSecond(m_startOccupiedTime, TimeUtil.NowDateTime());
            if (span > 1f)
            {
                LogUtilServer.All.Info("SocketInfo occupied overtime. " + flag + " type = " + this.LastOccupiedSocketInfoSelectorType + " occupiedTime = " + span);
            }
            occupied = false;
        }

        public int[] m_selectorCount = new int[Enum.GetNames(typeof(SocketInfoSelectorType)).Length];

        private string m_flag;
        /// <summary>
        /// The endpoint text is cached only once the socket is connected; before that a placeholder
        /// with question marks is built on each call and not cached, so a later call after
        /// connecting shows the real endpoints.
        /// </summary>
        public string flag {
            get
            {
                if (m_flag == null)
                {
                    if (socket != null && socket.Connected)
                    {
                        m_flag =string.Format("[ socket L:{0}({1}) <-> R:{2}({3}) ] ",
                            socket.LocalEndPoint.ToString(), "C",
                            socket.RemoteEndPoint.ToString(), "S" 
                            );
                        return m_flag;
                    }
                    else
                    {
                        return string.Format("[ socket L:{0}({1}) <-> R:{2}({3}) ] ",
                            "?", "C",
                            "?", "S"
                            );
                    }
                }
                else
                {
                    return m_flag;
                }
            }
        }

        public byte[] m_receiveBuffForSocket;
        public MemoryStream tempReceiveStream;
        public int wantToRecevieBodyLength;
        public SocketInfoType socketInfoType;

        /// <summary>
        /// Running byte counters; receiveTotalLength grows in OnReceiveBuffToNetMessages.
        /// </summary>
        public long receiveTotalLength = 0;
        public long sendTotalLength = 0;

        /// <summary>
        /// Cleared when a heartbeat feedback message arrives in OnReceiveBuffToNetMessages.
        /// </summary>
        public bool waitLastHeartBeatReturn = false;

        public DateTime connectTime;
        public DateTime lastHeartBeatTime;

        /// <summary>
        /// One counter per selector type, indexed by the enum value cast to int;
        /// SelectorCheckByTypeCounter and Selected use them to decide whose turn it is.
        /// </summary>
        private int[] m_socketSelectorTypeCounter = new int[Enum.GetNames(typeof(SocketInfoSelectorType)).Length];
        public int [] SocketSelectorTypeCounter { get { return m_socketSelectorTypeCounter; } }
        public DateTime[] m_lastSelectorCheckTime = new DateTime[Enum.GetNames(typeof(SocketInfoSelectorType)).Length];
        public bool needCheckLastTime = true;

        /// <summary>
        /// Caps the leading counter at twice the number of selector types; with three types the cap
        /// would be 6.
        /// </summary>
        public readonly int SOCKET_SELECTOR_TYPE_COUNTER_MAX_VALUE = Enum.GetNames(typeof(SocketInfoSelectorType)).Length * 2;

        
        /// <summary>
        /// Counts selections and the summed interval between them; Selected logs the average and
        /// resets both after 300000 selections.
        /// </summary>
        int m_selectedCount = 0;
        double m_accumulativeIntervalTime = 0f;

        Guid m_guid = Guid.NewGuid();
        public Guid Guid { get { return m_guid; } }

        /// <summary>
        /// Mark captured at bind time, kept so the mark remains known if the context's mark changes
        /// later or the context is dropped by close.
        /// </summary>
        string m_bindNetContextMarkCache = null;

        public string BindNetContextMarkCache { get { return m_bindNetContextMarkCache; } }
        bool m_unBindByReconnect = false;
        public bool UnBindByReconnect {get { return m_unBindByReconnect; } }

        /// <summary>
        /// Set by WantToClose; isOverCloseDelayTime measures the ten-second delay from this time.
        /// </summary>
        public DateTime wantToCloseTime;
        public string wantToCloseReason;

        /// <summary>
        /// Incoming and outgoing message queues; SendMessageQEnqueue is the way into the outgoing
        /// one.
        /// </summary>
        LockQueue<NetMessage> m_receiveMessageQ = new LockQueue<NetMessage>();
        public LockQueue<NetMessage> ReceiveMessageQ { get { return m_receiveMessageQ; } }

        LockQueue<NetMessage> m_sendMessageQ = new LockQueue<NetMessage>();
        public LockQueue<NetMessage> SendMessageQ { get { return m_sendMessageQ; } }

        NetChannel m_netChannel;
        public NetChannel NetChannel { get { return m_netChannel; } set { m_netChannel = value; } }

        NetContext m_netContext;
        public NetContext NetContext { get { return m_netContext; } }

        ClientServerCommon.MessageRegister m_messageRegisterRecevier = null;
        public ClientServerCommon.MessageRegister MessageRegisterRecevier { get { return m_messageRegisterRecevier; } set { m_messageRegisterRecevier = value; } }
        ClientServerCommon.MessageRegister m_messageRegisterSender = null;
        public ClientServerCommon.MessageRegister MessageRegisterSender { get { return m_messageRegisterSender; } set { m_messageRegisterSender = value; } }

        double m_heartBeatIntervalTime = SocketConstant.HeartBeatIntervalTime;
        public double HeartBeatIntervalTime { get { return m_heartBeatIntervalTime; } }

        /// <summary>
        /// Filled in the constructor with one entry per selector type, so the statistics methods
        /// always find their key.
        /// </summary>
        public Dictionary<SocketInfoSelectorType, NetMessageStatistics> m_netMessageStatistics = new Dictionary<SocketInfoSelectorType, NetMessageStatistics>();

        /// <summary>
        /// Every last-check time starts at construction time, so SelectorCheckByLastCheckTime
        /// returns false for every type until at least a millisecond has passed.
        /// </summary>
        public SocketInfo()
        {
            for (int i = 0; i < m_lastSelectorCheckTime.Length; i++)
            {
                m_lastSelectorCheckTime[i] = TimeUtil.NowDateTime();
                m_socketSelectorTypeCounter[i] = 0;
            }
            lastHeartBeatTime = TimeUtil.NowDateTime();
           
            foreach (SocketInfoSelectorType e in Enum.GetValues(typeof(SocketInfoSelectorType)))
            {
                m_netMessageStatistics.Add(e, new NetMessageStatistics());
            }
        }

        public string DetailFlag
        {
            get
            {
                string str = flag + " NetChannel = ";
                str += NetChannel;
                str += " NetContextMark = ";
                if (NetContext != null && NetContext.GetNetContextMark() != null) {
                    str += NetContext.GetNetContextMark();
                } else {
                    str += "Unknown";  
                }
                return str;
            }
        }

        public void SetFailed() {
            m_socketInfoStatus = SocketInfoStatus.Failed;
        }

        /// <summary>
        /// not close socket. wait for destroy by heart beat.
        /// </summary>
        /// <param name="_wantToCloseReason"></param>
        public void WantToClose(string _wantToCloseReason) {
            // Only marks the state and records time and reason; the socket stays open until close
            // is called elsewhere.
            m_socketInfoStatus = SocketInfoStatus.WaitClose;
            wantToCloseTime = TimeUtil.NowDateTime();
            wantToCloseReason = _wantToCloseReason;
            LogUtilServer.All.Info(flag + "WantToClose reason = " + _wantToCloseReason);
        }

        /// <summary>
        /// True once more than ten seconds have passed since WantToClose, e.g. marked at 12:00:00
        /// and checked at 12:00:11 gives true.
        /// </summary>
        public bool isOverCloseDelayTime() {
            return (TimeUtil.NowDateTime() - wantToCloseTime).TotalSeconds > 10;
        }

        /// <summary>
        /// Shuts down only a connected socket, then closes it; any exception is logged and the
        /// finally block still clears the socket, sets Closed and drops the context link.
        /// </summary>
        public void close()
        {
            try
            {
                //shutdown socket first. may be error "socket call but not called Connect. " on my som android5.
                if (socket.Connected)
                {
                    socket.Shutdown(SocketShutdown.Both);
                } else {
                    LogUtilServer.All.Info(flag + "socket has been shutdown. can't shutdown again.");
                }
                socket.Close();
            }
            catch (Exception e)
            {
                LogUtilServer.All.Error("Throw on close socket : " + e.Message, e);
            }
            finally
            {
                socket = null;
                m_socketInfoStatus = SocketInfoStatus.Closed;
                m_netContext = null;
            }

            // After close, flag falls back to the cached endpoint text, or to the placeholder if
            // it was never cached.
            tempReceiveStream = null;
            LogUtilServer.All.Info(flag + "<==== shutdown socket. real. ");
        }

        /// <summary>
        /// Links both ways, the context pointing back to this SocketInfo, and records the context's
        /// mark at this moment.
        /// </summary>
        public void BindNetContext(NetContext netContext, bool isServer, string reason)
        {
            m_netContext = netContext;
            m_netContext.SetSocketInfo(this);
            m_netContext.SetIsServer(isServer);
            m_bindNetContextMarkCache = m_netContext.GetNetContextMark();

            if (isServer)
            {
                this.socketInfoType = SocketInfoType.Server;
            }
            else
            {
                this.socketInfoType = SocketInfoType.Client;
            }
            // Only a New socket becomes Working, so binding a context never revives a socket
            // already in WaitClose, Failed or Closed.
            if (this.SocketInfoStatus == SocketInfoStatus.New)
            {
                m_socketInfoStatus = ServerCommon.SocketInfoStatus.Working;
            }
            LogUtilServer.All.Info(" BindNetContext flag = " + flag + " netContext = " + m_netContext.ToString() + " reason = " + reason);
        }
        /// <summary>
        /// Only a Server-type socket actually detaches its context and records whether the unbind
        /// came from a reconnect; a Client-type socket keeps its context and just logs when it has
        /// none.
        /// </summary>
        public void UnBindNetContext(bool unBindByReconnect)
        {
            if (this.socketInfoType == SocketInfoType.Client)
            {
                if (NetContext == null)
                {
                    LogUtilServer.All.Info(flag +" UnBindNetContext netContext = null. socketType == SocketType.Client");
                }
                //当前端启动游戏时 , 但是后端 ClientSessionManager 关闭了的情况下 就会导致 这种情况启动.
            }
            else
            {
                if (m_netContext != null)
                {
                    LogUtilServer.All.Info(flag +" UnBindNetContext netContext = " + m_netContext.ToString());
                    m_netContext.SetSocketInfo (null);
                    m_netContext = null;
                    m_unBindByReconnect = unBindByReconnect;
                }
            }
        }
        /// <summary>
        /// Refreshes the cached mark from the bound context; does nothing while no context is
        /// bound.
        /// </summary>
        public void ResetBindNetContextMarkCache()
        {
            if (this.NetContext != null)
            {
                m_bindNetContextMarkCache = NetContext.GetNetContextMark();
            }
        }

        /// <summary>
        /// Both remote helpers cast RemoteEndPoint to IPEndPoint, so they need a live, connected IP
        /// socket.
        /// </summary>
        public IPAddress GetRemoteIPAddress()
        {
            return ((IPEndPoint)socket.RemoteEndPoint).Address;
        }

        public int GetRemotePort()
        {
            return ((IPEndPoint)socket.RemoteEndPoint).Port;
        }
        
        /// <summary>
        /// With needCheckLastTime off, every selector passes; otherwise a selector passes only if
        /// more than one millisecond has passed since it was last recorded by Selected.
        /// </summary>
        public bool SelectorCheckByLastCheckTime(SocketInfoSelectorType socketSelectorType )
        {
            if (needCheckLastTime == false) 
            {
                return true;
            }
            if (TimeUtil.TimeSpanInSecond(m_lastSelectorCheckTime[(int)socketSelectorType], TimeUtil.NowDateTime()) > 0.001f)
                return true;
            else
                return false;
        }
        
        /// <summary>
        /// Returns true only for the selector type with the highest counter; the first index wins
        /// ties because the comparison is strict. For example, counters [2,0,1] and a request for
        /// type 2 give false and raise type 2 to 2; the tie still favours index 0, so the next
        /// request raises it to 3 and the one after returns true.
        /// </summary>
        public bool SelectorCheckByTypeCounter(SocketInfoSelectorType socketSelectorType)
        {
            int maxCounter = -1;
            int maxCounterType = 0;
            for (int i = 0; i < m_socketSelectorTypeCounter.Length; i++)
            {
                if (m_socketSelectorTypeCounter[i] > maxCounter)
                {
                    maxCounter = m_socketSelectorTypeCounter[i];
                    maxCounterType = i;
                }
            }
            if (maxCounterType == (int)socketSelectorType)
            {
                return true;
            }
            else
            {
                // A type that loses its turn gains one point, so it eventually overtakes the
                // leader.
                m_socketSelectorTypeCounter[((int)socketSelectorType)]++;
                // The cap applies to the leader's counter, not to the one just raised.
                if (m_socketSelectorTypeCounter[maxCounterType] > SOCKET_SELECTOR_TYPE_COUNTER_MAX_VALUE)
                {
                    m_socketSelectorTypeCounter[maxCounterType] = SOCKET_SELECTOR_TYPE_COUNTER_MAX_VALUE;
                }
                return false;
            }
        }

        /// <summary>
        /// Every counter goes up by one and the chosen type's drops to zero, so it goes to the back
        /// of the line for SelectorCheckByTypeCounter.
        /// </summary>
        public void Selected(SocketInfoSelectorType socketSelectorType)
        {
            for (int i = 0; i < m_socketSelectorTypeCounter.Length; i++)
            {
                m_socketSelectorTypeCounter[i]++;
            }
            m_socketSelectorTypeCounter[(int)socketSelectorType] = 0;
			
			DateTime now = TimeUtil.NowDateTime();
			// Measured before the check time is overwritten, so span is the time since this type
			// was last selected.
			double span = TimeUtil.TimeSpanInSecond(m_lastSelectorCheckTime[(int)socketSelectorType], now);
            
            m_lastSelectorCheckTime[(int)socketSelectorType] = now;

			m_selectedCount++;
            m_accumulativeIntervalTime += span;
            
            // The average is logged in milliseconds, e.g. 600 seconds summed over 300001
            // selections gives about 2 ms.
            if (m_selectedCount > 300000)
            {
                LogUtilServer.All.Debug("SocketInfo Selected. " + flag + " socketSelectorType = " + socketSelectorType + " avgIntervalTime = " + m_accumulativeIntervalTime * 1000 / m_selectedCount + "");
                m_selectedCount = 0;
				m_accumulativeIntervalTime = 0f;
            }
        }

        public void SetSelectorCounterValue(SocketInfoSelectorType socketSelectorType, int counterValue)
        {
            m_socketSelectorTypeCounter[(int)socketSelectorType] = counterValue;
        }

        /// <summary>
        /// Moves messages queued on the context while it had no socket into this socket's send
        /// queue, keeping their order.
        /// </summary>
        public void CheckNetContextWaitSendMessage () {
            if (socketInfoType == SocketInfoType.Client)
            {
                if (NetContext == null)
                {
                    LogUtilServer.All.Info("socketType == SocketType.Client && NetContext == null.  CheckNetContextWaitSendMessage no useful. ");
                    return;
                }
            }
            if (NetContext == null)
                return;
            // OnBeforeCheckNetContextWaitSendMessage runs before the messages are moved, and the
            // list is cleared afterwards so nothing is sent twice.
            if (NetContext.WaitSendMessage.Count > 0) {
                NetContext.OnBeforeCheckNetContextWaitSendMessage();
                foreach (NetMessage msg in NetContext.WaitSendMessage)
                {
                    SendMessageQEnqueue(msg);
                    LogUtilServer.All.Debug(flag + " add NetContext.WaitSendMessage to socketInfo.SendMessageQ. msg.MessageId = " + msg.MessageId);
                }
                NetContext.WaitSendMessage.Clear();
            }
        }

        /// <summary>
        /// The logic send time is stamped only if still unset, so a message enqueued again keeps
        /// its first stamp.
        /// </summary>
        public void SendMessageQEnqueue(NetMessage msg)
        {
            if (msg.LoadTestLogicSendTime == DateTime.MinValue)
            {
                msg.SetLoadTestLogicSendTime(TimeUtil.NowDateTime());
            }
            SendMessageQ.Enqueue(msg);
        }

        public void SetHeartBeatIntervalTime(double heartBeatIntervalTime) {
            m_heartBeatIntervalTime = heartBeatIntervalTime;
        }

        public bool hasForceSendRemain = false;

        public void SetAsyncUserToken(IOCP.Server.AsyncUserToken asyncUserToken) {
            m_asyncUserTokenRef = asyncUserToken;
        }

        static int m_receiveMessageCount = 0;
        static long m_receiveMessageSize = 0;
        /// <summary>
        /// Static entry for received bytes. The socket's temporary stream is passed by ref so the
        /// parser can keep or replace it between calls, and every parsed message is returned,
        /// heartbeats included.
        /// </summary>
        public static List<NetMessage> OnReceiveBuffToNetMessages(SocketInfo socketInfo, byte[] receiveBuffForSocket, int receiveNumber, MessageRegister messageRegister)
        {
            socketInfo.m_receiveBuffForSocket = receiveBuffForSocket;

            socketInfo.receiveTotalLength += receiveNumber;
            LogUtilServer.All.Debug(socketInfo.flag + " receive ... size " + receiveNumber);

            List<NetMessage> list = NetTools.writeTempReceiveBuff(socketInfo.m_receiveBuffForSocket, receiveNumber, ref socketInfo.tempReceiveStream, socketInfo.flag, messageRegister.ProbuffRegister);

            // One timestamp is shared by all messages parsed from this buffer.
            DateTime receiveTime = TimeUtil.NowDateTime();
            foreach (NetMessage msg in list)
            {
                msg.SetLoadTestSocketRecvTime(receiveTime);
                if (LogUtilServer.LogLevelSetting == LogLevel.Debug)
                {
                    string log = "RECV MSG. " + socketInfo.DetailFlag + " " + msg.ToStringDetail();
                    LogUtilServer.All.Debug(log);
                }
                // An incoming heartbeat refreshes lastHeartBeatTime and queues a feedback that
                // carries the sender's timestamp and the local response time.
                if (msg.MessageId == NetMessageCommon.MessageType.NET_HEART_BEAT)
                {
                    socketInfo.lastHeartBeatTime = TimeUtil.NowDateTime();
                    NetHeartBeatFeedback netHeartBeatFeedback = new NetHeartBeatFeedback();
                    netHeartBeatFeedback.requestTimeStamp = (msg.ProbuffObject as NetHeartBeat).timeStamp;
                    netHeartBeatFeedback.responseTimeStamp = TimeUtil.DateTimeToString(TimeUtil.NowDateTime());
                    socketInfo.SendMessageQEnqueue(new NetMessage(NetMessageCommon.MessageType.NET_HEART_BEAT_FEEDBACK, netHeartBeatFeedback));
                }
                // A returning feedback gets its return time and clears waitLastHeartBeatReturn,
                // meaning the outstanding heartbeat has been answered.
                if (msg.MessageId == NetMessageCommon.MessageType.NET_HEART_BEAT_FEEDBACK)
                {
                    NetHeartBeatFeedback netHeartBeatFeedback = msg.ProbuffObject as NetHeartBeatFeedback;
                    netHeartBeatFeedback.returnTimeStamp = TimeUtil.DateTimeToString(receiveTime);

                    socketInfo.waitLastHeartBeatReturn = false;
                }
            }
            return list;
        }
		
        /// <summary>
        /// Passes the accepted socket straight to the listen service; the socketInfo argument is
        /// not read.
        /// </summary>
        public static void OnAcceptSocket(SocketInfo socketInfo, ClientServerCommon.SocketListenService socketListenService, Socket clientSocket)
        {
            socketListenService.OnAcceptSocket (clientSocket);
        }



        /// <summary>
        /// Records and counts are kept separately per selector type, so receiver and sender counts
        /// never mix.
        /// </summary>
        public void NetMessageStatisticsRecord(SocketInfoSelectorType socketInfoSelectorType, MessageType messageType)
        {
            m_netMessageStatistics[socketInfoSelectorType].Record(messageType);
        }
        public int NetMessageStatisticsCountInSecond (SocketInfoSelectorType socketInfoSelectorType,  MessageType messageType)
        {
            return m_netMessageStatistics[socketInfoSelectorType].CountInSecond(messageType);
        }
        /// <summary>
        /// use SocketInfoSelectorType.Receiver
        /// </summary>
        /// <param name="limit"></param>
        /// <param name="messageType"></param>
        /// <returns></returns>
        public bool NetMessageStatisticsHasOverReceiveFrequencyLimit(int limit, out MessageType messageType)
        {
            // Checks only the receiver's statistics and reports through messageType the type that
            // was found.
            return m_netMessageStatistics[SocketInfoSelectorType.Receiver].HasOverReceiveFrequencyLimit(limit, out messageType);
        }
    }
}
