/*
 * Opens outgoing TCP client connections and registers each one with shared socket and context
 * managers, which receiver, sender and release workers started in OnStart process. Connect
 * resolves a host name, tries each address in turn with a blocking connect, and wraps the first
 * socket that connects in a SocketInfo bound to a new NetContextSocketConnector. That context
 * waits in WaitAuthingNetContextList until RebindThenConnectCompleted moves it into
 * NetContextManager. Status and disconnect queries look in the manager by mark first, or in the
 * waiting list through a cached SocketInfo. Message registers, channel, heartbeat interval and
 * authing message types should be set before OnStart and Connect, because those steps copy them
 * into workers and connections.
 */
using System.Net.Sockets;
using System.Net;
using System.Collections.Generic;
using NetMessageCommon;
using ServerCommon;
using System;
using IOCP.Server;

namespace ClientServerCommon {
    public class SocketConnectorService : XService {
        private SocketReceiver socketRecevier = new SocketReceiver();
        private SocketSender socketSender = new SocketSender();
        private SocketRelease socketRelease = new SocketRelease();
        private AsyncIOCPController m_asyncIOCPController;

        MessageRegister messageRegisterRecevier;
        MessageRegister messageRegisterSender;
        /// <summary>
        /// Copied into every connector context built by OnConnectSocket, so a type added later only
        /// applies to connections made after the call.
        /// </summary>
        List<NetMessageCommon.MessageType> m_authingMessageTypesForNetContextSocketConnector = new List<NetMessageCommon.MessageType>();

        public SocketReceiver SocketRecevier { get { return socketRecevier; } }
        public SocketSender SocketSender { get { return socketSender; } }

        SocketInfoManager m_socketInfoManager = new SocketInfoManager();
        public SocketInfoManager SocketInfoManager { get { return m_socketInfoManager; } }
        NetContextManager m_netContextManager = new NetContextManager();
        public NetContextManager NetContextManager { get { return m_netContextManager; } }

        /// <summary>
        /// Passed to the receiver once in OnStart and to each SocketInfo in OnConnectSocket, so
        /// changing it after start only affects connections opened afterwards.
        /// </summary>
        double m_heartBeatIntervalTime = SocketConstant.HeartBeatIntervalTime;
        public double HeartBeatIntervalTime { get { return m_heartBeatIntervalTime; } }

        /// <summary>
        /// Holds contexts between OnConnectSocket and RebindThenConnectCompleted; during that
        /// window they are not yet in NetContextManager, so ConnectStatus and Disconnect can only
        /// reach them through this list.
        /// </summary>
        public List<NetContext> m_waitAuthingNetContextList = new List<NetContext>();
        public List<NetContext> WaitAuthingNetContextList { get { return m_waitAuthingNetContextList; } }

        public void SetMessageRegister(MessageRegister recevier, MessageRegister sender) {
            this.messageRegisterRecevier = recevier;
            this.messageRegisterSender = sender;
        }

        /// <summary>
        /// Stays null unless SetNetChannel is called; each new SocketInfo takes whatever value it
        /// holds when the connection is made.
        /// </summary>
        NetChannel m_netChannel = null;
        public NetChannel NetChannel { get { return m_netChannel; } }
        public void SetNetChannel(NetChannel netChannel) {
            m_netChannel = netChannel;
        }

        NetContextSocketConnector m_netContextSocketConnector = null;
        public NetContextSocketConnector NetContextSocketConnector { get { return m_netContextSocketConnector; } }
        public void SetNetContextSocketConnector(NetContextSocketConnector netContextSocketConnector) {
            m_netContextSocketConnector = netContextSocketConnector;
        }

        /// <summary>
        /// Create net context socket connector &  auth by auth messages .
        /// </summary>
        /// <param name="messageType"></param>
        public void AddAuthingMessageType (MessageType messageType) {
            m_authingMessageTypesForNetContextSocketConnector.Add(messageType);
        }

        /// <summary>
        /// Returns true on the first address that connects, with socketInfo set from that attempt;
        /// if DNS gives no addresses or every attempt fails, the result is false and socketInfo is
        /// null.
        /// </summary>
        public bool Connect(string netContextMark, string domain, int port, bool isReconnect, out SocketInfo socketInfo) {
            socketInfo = null;

            IPAddress[] ipAddressList = CommonUtil.GetHostAddresses(domain);
            if (ipAddressList.Length == 0) {
                LogUtilServer.All.Error("DNS parse failed. " + domain );
                return false;
            }
            LogUtilServer.All.Info("DNS parse : " + domain);
            foreach(IPAddress ipaddress in ipAddressList) {
                LogUtilServer.All.Info("  ip = " + ipaddress.ToString());
            }
            // Addresses are tried in the order the resolver returned them, and later ones are
            // never tried once one succeeds.
            foreach (IPAddress ipAddress in ipAddressList) {
                LogUtilServer.All.Info("  try to connect ip = " + ipAddress.ToString());
                if (ConnectByIp(netContextMark, ipAddress, port, isReconnect, out socketInfo))
                {
                    LogUtilServer.All.Info("  connect success. ip = " + ipAddress.ToString());
                    return true;
                }
                else
                {
                    LogUtilServer.All.Info("  connect failed. ip = " + ipAddress.ToString());
                }
            }
            LogUtilServer.All.Info("Connect failed. domain = " + domain);
            return false;
        }

        /// <summary>
        /// Any exception, from the connect or from building the SocketInfo, is logged, closes the
        /// half-made socket and gives false, so the caller can move on to the next address.
        /// </summary>
        private bool ConnectByIp(string netContextMark, IPAddress ipAddress, int port, bool isReconnect, out SocketInfo socketInfo) {
            LogUtilServer.All.Info(">>> SocketClient Connect");
            socketInfo = null;
            Socket socketClient = null;
            try
            {
                // The socket's family must match the target address, otherwise Connect on an IPv6
                // endpoint with an IPv4 socket fails.
                if (ipAddress.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    // IPV6
                    socketClient = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                }
                else
                {
                    // IPV4
                    socketClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                }
                LogUtilServer.All.Info("Socket Connect IP[" + ipAddress.ToString() + "] PORT[" + port + "] AddressFamily[" + ipAddress.AddressFamily + "]");

                socketClient.Connect(new IPEndPoint(ipAddress, port));

                socketInfo = OnConnectSocket(socketClient, netContextMark, ipAddress.ToString(), port, isReconnect);
            }
            catch (Exception e)
            {
                LogUtilServer.All.Error("socket connect failed. ", e);
                if (socketClient != null)
                {
                    socketClient.Close();
                }
                return false;
            }
            return true;

        }

        /// <summary>
        /// Does not close anything directly: it only marks the matching SocketInfo WaitClose, and
        /// the socket is torn down later. The cached SocketInfo, when given, is matched by its
        /// context reference, first in NetContextManager and then in the waiting list, before
        /// falling back to the mark.
        /// </summary>
        public void Disconnect(string netContextMark, SocketInfo socketInfoInAuthingCacheInOutSide) {
            if (socketInfoInAuthingCacheInOutSide != null)
            {
                foreach (var kv in NetContextManager.NetContextMap)
                {
                    NetContext netContext = kv.Value;
                    if (netContext == socketInfoInAuthingCacheInOutSide.NetContext)
                    {
                        //can't handle .netContextMark == filter , cauz netContextMark maybe overwrite first time.
                        netContext.SocketInfo.WantToClose("SocketConnectorService.Disconnect(). by socketInfoInAuthingCacheInOutSide In NetContextManager.NetContextMap.");
                        return;
                    }
                }
                NetContext waitAuthingNetContext = m_waitAuthingNetContextList.Find(p => p == socketInfoInAuthingCacheInOutSide.NetContext);
                if (waitAuthingNetContext != null)
                {
                    //can't handle .netContextMark == filter , cauz netContextMark maybe overwrite first time.
                    waitAuthingNetContext.SocketInfo.WantToClose("SocketConnectorService.Disconnect(). by socketInfoInAuthingCacheInOutSide In NetContextManager.WaitAuthingNetContextList.");
                    return;
                }
            }

            // Fallback by mark; the found context is cast to NetContextSocketConnector and its
            // client mark is written again after the close request, so a non-connector context
            // under this mark would throw.
            NetContext netContextByMark = NetContextManager.GetNetContext(netContextMark);
            if (netContextByMark != null)
            {
                if (netContextByMark.SocketInfo != null)
                {
                    netContextByMark.SocketInfo.WantToClose("SocketConnectorService.Disconnect(). by netContextMark");
                }
                else
                {
                    LogUtilServer.All.Error("netContext.SocketInfo == null, may be closed ago. netContextMark = " + netContextMark);
                }
                ((NetContextSocketConnector)netContextByMark).SetClientMark(netContextMark);
            }
            else
            {
                LogUtilServer.All.Error("Didn't find. netContextMark = " + netContextMark);
            }
        }

        /// <summary>
        /// Assumes a context is registered under this mark and is a connector context; otherwise
        /// the cast or the call throws.
        /// </summary>
        public void SetAuthCompleted (string netContextMark) {
            NetContextSocketConnector netContext = (NetContextSocketConnector)NetContextManager.GetNetContext(netContextMark);
            netContext.SetInAuthingCompleted();
        }

        /// <summary>
        /// Anything other than Working, such as New, WaitClose, Failed or Closed, counts as not
        /// connected.
        /// </summary>
        public bool HasConnectServer(string netContextMark, SocketInfo socketInfoInAuthingCacheInOutSide) {
            SocketInfoStatus status = ConnectStatus(netContextMark, socketInfoInAuthingCacheInOutSide);
            if (status == SocketInfoStatus.Working)
                return true;
            return false;
        }

        public SocketInfoStatus ConnectStatus(string netContextMark, SocketInfo socketInfoInAuthingCacheInOutSide)
        {
            // A registered context with a live SocketInfo wins; its status is returned even if the
            // cached SocketInfo points elsewhere.
            NetContext netContext = NetContextManager.GetNetContext(netContextMark);
            if (netContext != null && netContext.SocketInfo != null)
            {
                return netContext.SocketInfo.SocketInfoStatus;
            }
            if (socketInfoInAuthingCacheInOutSide != null)
            {
                NetContext netContextInAuthingCacheInOutSide = socketInfoInAuthingCacheInOutSide.NetContext;
                // The cached SocketInfo is only trusted while its context is still waiting for
                // auth; once removed and not found by mark, the result is New.
                NetContext waitAuthingNetContext = WaitAuthingNetContextList.Find(p => p == netContextInAuthingCacheInOutSide);
                if (waitAuthingNetContext != null)
                {
                    return socketInfoInAuthingCacheInOutSide.NetContext.SocketInfo.SocketInfoStatus;
                }
            }
            return SocketInfoStatus.New;
        }

        /// <summary>
        /// 确保 NetContext 都 Destory 掉了 .
        /// </summary>
        /// <param name="netContextMark"></param>
        /// <returns></returns>
        bool HasDisconnectCompleted(string netContextMark) {
            NetContext netContext = NetContextManager.GetNetContext(netContextMark);
            // A context with no SocketInfo counts as disconnected, because SocketInfo.close clears
            // the context link.
            if (netContext.SocketInfo == null || netContext.SocketInfo.SocketInfoStatus == SocketInfoStatus.Closed)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The manager must learn about NetContextManager before any worker starts, and all three
        /// workers share the same SocketInfoManager, so a SocketInfo added once is seen by
        /// receiving, sending and release.
        /// </summary>
        public override bool OnStart() {
            LogUtilServer.All.Info(">>> SocketClient Starting");

            SocketInfoManager.NetContextManagerRef = NetContextManager;

            socketRecevier.Set(SocketInfoManager);
            socketRecevier.Set(this.messageRegisterRecevier);
            socketRecevier.SetHeartBeatIntervalTime(HeartBeatIntervalTime);
            socketRecevier.SetSleepTime(SleepTime);
            socketRecevier.SetSteppingCount(SteppingCount);
            socketRecevier.Start();

            socketSender.Set(SocketInfoManager);
            socketSender.Set(this.messageRegisterSender);
            socketSender.SetSleepTime(SleepTime);
            socketSender.SetSteppingCount(SteppingCount);
            socketSender.Start();

            socketRelease.Set(SocketInfoManager);
            socketRelease.SetSleepTime(SleepTime);
            socketRelease.SetSteppingCount(SteppingCount);
            socketRelease.Start();

            // The IOCP controller is created after the workers are running and is handed this
            // service through InitClient.
            m_asyncIOCPController = new AsyncIOCPController(ServerCommon.SocketInfoType.Client);
            m_asyncIOCPController.InitClient(this, 1);

            LogUtilServer.All.Info(">>> SocketClient Started");
            return true;
        }

        public override void OnStop() {
            LogUtilServer.All.Info(">>> SocketClient Closing");

            // Receive and send workers stop before sockets are closed so they no longer touch
            // them; release stops last, after the manager has closed and stopped everything.
            socketRecevier.Stop();
            socketSender.Stop();
            SocketInfoManager.CloseAll();
            SocketInfoManager.OnStop();
            LogUtilServer.All.Info(">>> SocketServer all client Stoped");

            socketRelease.Stop();

            LogUtilServer.All.Info(">>> SocketClient Close");
        }

        public override void OnRun() {
        }

        public override XServiceType GetServiceType()
        {
            return XServiceType.SocketConnector;
        }

        public void SetHeartBeatIntervalTime(double heartBeatIntervalTime) {
            m_heartBeatIntervalTime = heartBeatIntervalTime;
        }
        public override string ToString() {
            return CommonUtil.GetObjectPropertyValueToString(this);
        }

        public override void OnNewWorkThread(int threadId) {
        }

        /// <summary>
        /// Builds the per-connection state for a socket that is already connected; Connect reaches
        /// it through ConnectByIp, and the socket is passed in by the caller.
        /// </summary>
        public SocketInfo OnConnectSocket(Socket clientSocket, string netContextMark, string ip, int port, bool isReconnect)
        {
            // set socket read time out
            clientSocket.ReceiveTimeout = (SocketParam.SOCKET_TIME_OUT);
            clientSocket.ReceiveBufferSize = SocketParam.RECEIVE_BUFF_LEN;

            // set socket write time out
            clientSocket.SendTimeout = (SocketParam.SOCKET_TIME_OUT);
            clientSocket.SendBufferSize = SocketParam.SEND_BUFF_LEN;

            // #, 客户端 设置 暂时 Block 阻塞的 , 这个目前 还有疑问
            clientSocket.Blocking = true;

            // The SocketInfo gets back-references to the manager and this service plus the
            // channel, both registers and the heartbeat interval as they are at this moment.
            SocketInfo socketInfo = new SocketInfo();
            socketInfo.SocketInfoManagerRef = SocketInfoManager;
            socketInfo.SocketConnectorServiceRef = this;
            socketInfo.socket = clientSocket;
            socketInfo.NetChannel = this.m_netChannel;
            socketInfo.MessageRegisterSender = messageRegisterSender;
            socketInfo.MessageRegisterRecevier = messageRegisterRecevier;
            socketInfo.SetHeartBeatIntervalTime(HeartBeatIntervalTime);

            NetContextSocketConnector netContext = new NetContextSocketConnector();
            netContext.SetClientMark (netContextMark);

            // Each new context gets its own copy of the authing types before SetInAuthingStart
            // marks it as authing.
            foreach (MessageType messageType in this.m_authingMessageTypesForNetContextSocketConnector)
            {
                netContext.AddAuthingMessageType(messageType);
            }
            netContext.SetInAuthingStart();
            netContext.SetServerIpAndPort(ip, port);
            // Binding as a client sets the SocketInfo type to Client and moves its status from New
            // to Working, so HasConnectServer can report true while auth is still pending.
            socketInfo.BindNetContext(netContext, false, "New NetContext for new SocketInfo");


            // Registering with the manager hands the socket to the workers; the context goes only
            // to the waiting list, not to NetContextManager, until auth finishes.
            SocketInfoManager.Add(socketInfo);
            WaitAuthingNetContextList.Add(netContext);

            return socketInfo;
        }

        /// <summary>
        /// Call once auth for a new connection succeeds; returns false if NetContextManager.Bind
        /// refuses it.
        /// </summary>
        public bool RebindThenConnectCompleted(NetContextSocketConnector netContextNew, bool isReconnect) {
            NetContext netContextBind = null;
            // The context leaves the waiting list before binding and is not put back if Bind
            // fails, so a failed rebind leaves it reachable only through its SocketInfo.
            this.WaitAuthingNetContextList.Remove(netContextNew);
            if (NetContextManager.Bind(netContextNew, netContextNew.SocketInfo, false, isReconnect, out netContextBind))
            {
                LogUtilServer.All.Info("RebindThenConnectCompleted. netContextNew = [" + netContextNew.Flag + "] ,netContextBind = [" + netContextBind.Flag + "] + isReconnect = " + isReconnect);
                // Auth is completed on the context that Bind returns, which may be a different
                // object from netContextNew, for example when a reconnect reuses an existing
                // context.
                netContextBind.SetInAuthingCompleted();
                return true;
            }
            return false;
        }
    }
}
