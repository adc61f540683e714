/*
 * Runs the server-side listener. The setters store the address, port, message registers, channel
 * and worker thread counts. OnStart then opens the listening socket, either as a blocking socket
 * (Select mode) or through AsyncIOCPController (AsyncEvent mode), as
 * SocketConstant.SocketModuleType chooses. After that it starts the release, receiver and sender
 * workers, all bound to one SocketInfoManager, which is where every accepted connection is handed
 * off. In Select mode each OnRun call blocks on Accept, and OnAcceptSocket wraps the client in a
 * SocketInfo and adds it to that manager, where the workers pick it up through select. OnStop
 * stops listening, then the receiver and sender, closes every client, and stops the release worker
 * last.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace ClientServerCommon
{
    public class SocketListenService : XService
    {
        IPAddress m_ip;
        int m_listenPort;
        //端口监听个数:等待accept的待办的worker的数量可能的个数
        int m_maxBackLog = 10;

        //监听端口的传输socket实例
        Socket m_listenSocket;
        /// <summary>
        /// OnStart passes these registers to the receiver and sender, and OnAcceptSocket gives them
        /// to each new SocketInfo, so SetMessageRegister must be called before OnStart.
        /// </summary>
        MessageRegister messageRegisterRecevier;
        MessageRegister messageRegisterSender;
        //生成工作线程
        ServerCommon.SocketReceiver socketRecevier = new ServerCommon.SocketReceiver();
        ServerCommon.SocketSender socketSender = new ServerCommon.SocketSender();
        /// <summary>
        /// Closes and removes entries marked WaitClose or Failed; unlike the receiver and sender,
        /// OnStart starts it without an IsRunning check.
        /// </summary>
        ServerCommon.SocketRelease socketRelease = new ServerCommon.SocketRelease();
        ServerCommon.NetChannel m_netChannel;
        public ServerCommon.NetChannel NetChannel { get { return m_netChannel; } }
        //客户端管理
        ServerCommon.SocketInfoManager m_socketInfoManager = new ServerCommon.SocketInfoManager();
        public ServerCommon.SocketInfoManager SocketInfoManager { get { return m_socketInfoManager; } }

        ServerCommon.NetContextManager m_netContextManager = new ServerCommon.NetContextManager();
        public ServerCommon.NetContextManager NetContextManager { get { return m_netContextManager; } }

        IOCP.Server.AsyncIOCPController m_iocpServer;

        /// <summary>
        /// OnStart copies this into the receiver, and OnAcceptSocket copies it into each
        /// SocketInfo, so SetHeartBeatIntervalTime only affects workers started and sockets
        /// accepted after the call.
        /// </summary>
        double m_heartBeatIntervalTime = ServerCommon.SocketConstant.HeartBeatIntervalTime;
        public double HeartBeatIntervalTime { get { return m_heartBeatIntervalTime; } }

        public void SetListenIpAndPort(IPAddress ip, int port)
        {
            this.m_ip = ip;
            this.m_listenPort = port;
        }

        public void SetMessageRegister(MessageRegister recevier, MessageRegister sender)
        {
            messageRegisterRecevier = recevier;
            messageRegisterSender = sender;
        }

        public void SetNetChannel(ServerCommon.NetChannel netChannel)
        {
            this.m_netChannel = netChannel;
        }

        /// <summary>
        /// Must come before OnStart, which starts the workers; each count goes unchanged to that
        /// worker's InitWorkThreadCount.
        /// </summary>
        public void InitWorkThreadCountForSenderAndReceiver(int countOfSender, int countOfReceiver)
        {
            this.socketSender.InitWorkThreadCount(countOfSender);
            this.socketRecevier.InitWorkThreadCount(countOfReceiver);
        }

        public override bool OnStart()
        {
            //初始化socket侦听服务
            LogUtilServer.All.Info(">>> SocketServer Starting");
            try
            {
                // The manager gets the NetContextManager before listening starts, so it is already
                // set for the first accepted socket.
                SocketInfoManager.NetContextManagerRef = this.NetContextManager;
                LogUtilServer.All.Info("Socket Bind. IP = " + this.m_ip + " PORT = " + m_listenPort);
                if (ServerCommon.SocketConstant.SocketModuleType == ServerCommon.SocketModuleType.Select)
                {
                    m_listenSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    m_listenSocket.Bind(new IPEndPoint(this.m_ip, m_listenPort));
                    m_listenSocket.ReceiveTimeout = SocketParam.SOCKET_TIME_OUT;
                    // With linger enabled at 10 seconds, closing this socket can block up to that
                    // long while unsent data is delivered.
                    LingerOption lingerOption = new LingerOption(true, 10);
                    m_listenSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, lingerOption);
                    m_listenSocket.Listen(m_maxBackLog);
                }
                else if (ServerCommon.SocketConstant.SocketModuleType == ServerCommon.SocketModuleType.AsyncEvent)
                {
                    m_iocpServer = new IOCP.Server.AsyncIOCPController(ServerCommon.SocketInfoType.Server);
                    m_iocpServer.InitServer(this, m_ip, m_listenPort, 1024);
                    m_iocpServer.StartServer();
                    // The controller's listening socket is stored here so that the binding log
                    // below and the close in the catch work the same in both modes.
                    m_listenSocket = m_iocpServer.m_listenSocket;
                }

                // If SocketModuleType matches neither branch, m_listenSocket is still null here
                // and this line throws, so OnStart logs the error and returns false.
                LogUtilServer.All.Info("Binding success. " + m_listenSocket.LocalEndPoint.ToString());

            }
            catch(Exception e)
            {
                LogUtilServer.All.Error("SocketServer.Init() error", e);
                // After any failure the socket is closed, OnStart returns false, and none of the
                // workers are started.
                if (m_listenSocket != null)
                {
                    m_listenSocket.Close();
                }
                return false;
            }
            //初始化SocketInfo过期销毁服务
            socketRelease.Set(this.SocketInfoManager);
            socketRelease.SetSleepTime(this.SleepTime);
            socketRelease.SetSteppingCount(this.SteppingCount);
            socketRelease.Start();

            //初始化接收器
            socketRecevier.Set(this.SocketInfoManager);
            socketRecevier.SetHeartBeatIntervalTime(HeartBeatIntervalTime);
            socketRecevier.Set(this.messageRegisterRecevier);
            // The IsRunning checks keep a receiver or sender that is already running from being
            // started again, while the Set calls above still rebind its manager, register and
            // heartbeat interval.
            if (socketRecevier.IsRunning() == false)
            {
                socketRecevier.SetSleepTime(this.SleepTime);
                socketRecevier.SetSteppingCount(this.SteppingCount);
                socketRecevier.Start();
            }

            //后台发送工作线程
            socketSender.Set(this.SocketInfoManager);
            socketSender.Set(this.messageRegisterSender);
            if (socketSender.IsRunning() == false)
            {
                socketSender.SetSleepTime(this.SleepTime);
                socketSender.SetSteppingCount(this.SteppingCount);
                socketSender.Start();
            }

            LogUtilServer.All.Info(">>> SocketServer Started");
            return true;
        }

        public override void OnStop()
        {
            LogUtilServer.All.Info(">>> SocketServer Stop...");

            LogUtilServer.All.Info(">>> SocketServer listen socket Force Stop  ...");
            if (ServerCommon.SocketConstant.SocketModuleType == ServerCommon.SocketModuleType.Select)
            {
                // Closing the listening socket makes an Accept blocked in OnRun fail; that
                // exception is caught and logged there, and the null set here makes later OnRun
                // calls return at once.
                m_listenSocket.Close();
                m_listenSocket = null;
            }
            else if (ServerCommon.SocketConstant.SocketModuleType == ServerCommon.SocketModuleType.AsyncEvent)
            {
                m_iocpServer.Stop();
            }
            
            LogUtilServer.All.Info(">>> SocketServer listen socket Force Stoped listen socket");

            LogUtilServer.All.Info(">>> SocketServer all client Stop ... ");

            // Receiver and sender are stopped before CloseAll empties the shared list;
            // SocketInfoManager.OnStop then waits for the list to be empty, and only after that is
            // the release worker stopped.
            socketRecevier.Stop();
            socketSender.Stop();
            SocketInfoManager.CloseAll();
            SocketInfoManager.OnStop();

            LogUtilServer.All.Info(">>> SocketServer all client Stoped");

            socketRelease.Stop();
        }

        public override void OnRun()
        {
            // In AsyncEvent mode OnRun does no work; listening is left to the AsyncIOCPController
            // started in OnStart.
            if (ServerCommon.SocketConstant.SocketModuleType == ServerCommon.SocketModuleType.Select)
            {
                //开始监听Accpet
                if (m_listenSocket == null)
                {
                    LogUtilServer.All.Info("SocketListenService.m_listenSocket == null");
                    return;
                }
                Socket clientSocket = null;
                try
                {
                    //阻塞，当有新连接进入时就进行处理返回
                    clientSocket = m_listenSocket.Accept();
                    // Each OnRun call handles one connection; an exception from Accept or
                    // OnAcceptSocket is logged, and the next OnRun call tries again.
                    OnAcceptSocket(clientSocket);
                }
                catch (Exception e)
                {
                    LogUtilServer.All.Error("socket accept error. ", e);
                }
            }
            else if (ServerCommon.SocketConstant.SocketModuleType == ServerCommon.SocketModuleType.AsyncEvent)
            {

            }
            
        }

        public override XServiceType GetServiceType()
        {
            return XServiceType.SocketListenService;
        }

        public void SetHeartBeatIntervalTime(double heartBeatIntervalTime)
        {
            m_heartBeatIntervalTime = heartBeatIntervalTime;
        }

        /// <summary>
        /// The listener never calls select, so unlike the receiver and release workers it does not
        /// register its threads with the SocketInfoManager.
        /// </summary>
        public override void OnNewWorkThread(int threadId)
        {
           
        }

        /// <summary>
        /// Applies the timeouts and buffer sizes from SocketParam, then wraps the socket in a
        /// SocketInfo holding references to the shared manager, the channel, both message registers
        /// and the heartbeat interval. Adding it to the manager is the last step, so no worker can
        /// select it before every field is filled.
        /// </summary>
        public ServerCommon.SocketInfo OnAcceptSocket(Socket clientSocket)
        {
            //客户端与服务器设置通讯规则
            clientSocket.ReceiveTimeout = SocketParam.SOCKET_TIME_OUT;
            clientSocket.ReceiveBufferSize = SocketParam.RECEIVE_BUFF_LEN;
            clientSocket.SendTimeout = SocketParam.SOCKET_TIME_OUT;
            clientSocket.SendBufferSize = SocketParam.SEND_BUFF_LEN;
            // Stays blocking because the Select-mode receiver reads with a synchronous Receive
            // after polling the socket.
            clientSocket.Blocking = true;

            ServerCommon.SocketInfo socketInfo = new ServerCommon.SocketInfo();
            socketInfo.SocketInfoManagerRef = this.SocketInfoManager;
            socketInfo.socket = clientSocket;
            socketInfo.socketInfoType = ServerCommon.SocketInfoType.Server;
            socketInfo.connectTime = TimeUtil.NowDateTime();
            socketInfo.NetChannel = this.NetChannel;
            socketInfo.MessageRegisterRecevier = messageRegisterRecevier;
            socketInfo.MessageRegisterSender = messageRegisterSender;
            socketInfo.SetHeartBeatIntervalTime(this.HeartBeatIntervalTime);
            LogUtilServer.All.Info(socketInfo.flag + "====> socket accept. " + clientSocket.AddressFamily);
            SocketInfoManager.Add(socketInfo);
            return socketInfo;
        }
    }

    /// <summary>
    /// SOCKET_TIME_OUT is in milliseconds, as it is used for the socket timeouts. RECEIVE_BUFF_LEN
    /// is also the size of each read buffer in SocketReceiver.ReadReceiveBuff.
    /// </summary>
    class SocketParam
    {
        public static readonly int MESSAGE_FLAG_LEN_LEN = 1;
        public static readonly int MESSAGE_ID_LEN = 2;
        public static readonly int MESSAGE_CONTENT_LEN_LEN = 4;

        public static readonly int SOCKET_TIME_OUT = 10 * 1000;
        public static readonly int MAX_MESSAGE_LEN = 102400;
        public static readonly int RECEIVE_BUFF_LEN = 1024;
        public static readonly int SEND_BUFF_LEN = 1024;
        public static readonly int SEND_SAFE_VALUE = 10;

    }
}
