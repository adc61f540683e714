/*
 * The library's start: a channel server (SocketListenService) and a game server (SocketConnectorService)
 * that registers with it, both on 127.0.0.1.
 * Usage: dotnet run --project example -- [port, default 9500] [game server id, default 1]
 */
using System;
using System.Net;
using System.Threading;
using ClientServerCommon;
using NetMessageCommon;
using ServerCommon;

namespace Example
{
    /// <summary>
    /// The channel server's NetContext for one game server, marked by its server id.
    /// </summary>
    class GameServerNetContext : NetContext
    {
        /// <summary>
        /// The id the game server sent in its register message; it only feeds the mark below.
        /// </summary>
        private int m_serverId;

        public GameServerNetContext(int serverId)
        {
            m_serverId = serverId;
        }

        public override void OnInit()
        {
        }

        public override string OnGetNetContextMark()
        {
            // For server id 1 the mark is "GameServer1".
            return "GameServer" + m_serverId;
        }

        public override bool OnIsAuthNetMessage(NetMessage msg)
        {
            // Only the register message counts as this context's authentication message, the same
            // id the game server adds with AddAuthingMessageType.
            return msg.MessageId == MessageType.REGISTER_GAME_SERVER_CLIENT;
        }

        public override void OnBeforeCheckNetContextWaitSendMessage()
        {
        }
    }

    /// <summary>
    /// The application's logic loop: takes each SocketInfo in turn, hands it to onSocket, then moves its
    /// NetContext's waiting messages to the socket.
    /// </summary>
    class LogicLoop : XService
    {
        /// <summary>
        /// The manager of the service whose sockets this loop serves; the channel server and the
        /// game server each get their own LogicLoop over their own manager.
        /// </summary>
        private SocketInfoManager m_socketInfoManager;
        private Action<SocketInfo> m_onSocket;

        public LogicLoop(SocketInfoManager socketInfoManager, Action<SocketInfo> onSocket)
        {
            m_socketInfoManager = socketInfoManager;
            m_onSocket = onSocket;
            SetSleepTime(1);
        }

        public override bool OnStart()
        {
            return true;
        }

        public override void OnStop()
        {
        }

        public override void OnRun()
        {
            // select hands out one SocketInfo for the LogicProcesser selector on this thread, or
            // null when none is ready, and then this run does nothing.
            SocketInfo socketInfo = m_socketInfoManager.select(SocketInfoSelectorType.LogicProcesser, Thread.CurrentThread.ManagedThreadId);
            if (socketInfo == null)
            {
                return;
            }
            try
            {
                m_onSocket(socketInfo);
                // Runs after onSocket so that messages onSocket queued with sendMessage in this
                // turn are moved to the socket in the same turn.
                socketInfo.CheckNetContextWaitSendMessage();
            }
            finally
            {
                // The finally releases the SocketInfo that select handed out, even when onSocket
                // or the send check throws.
                socketInfo.UnOccupied();
            }
        }

        public override void OnNewWorkThread(int threadId)
        {
            // Each new worker thread is registered with the manager, because select is called with
            // the current thread's id.
            m_socketInfoManager.RegisterThread(threadId);
        }

        public override XServiceType GetServiceType()
        {
            return XServiceType.SocketConnector;
        }
    }

    class Program
    {
        static int Main(string[] args)
        {
            // The port comes from the first argument and the server id from the second; int.Parse
            // throws on text that isn't a number.
            int port = args.Length > 0 ? int.Parse(args[0]) : 9500;
            int serverId = args.Length > 1 ? int.Parse(args[1]) : 1;
            // At Warning, info and debug lines are not written.
            LogUtilServer.All.SetLogLevel(LogLevel.Warning);

            // One register serves both sides: the library's own messages plus the two registered
            // here, whose ids a received frame must find or decoding throws.
            MessageRegister messageRegister = new MessageRegister();
            messageRegister.ProbuffRegister.register(MessageType.REGISTER_GAME_SERVER_CLIENT, typeof(RegisterGameServerClient));
            messageRegister.ProbuffRegister.register(MessageType.REGISTER_GAME_SERVER_CLIENT_CALL_BACK, typeof(RegisterGameServerClientCallBack));

            // The channel server binds a NetContext for each game server that registers, and answers it.
            SocketListenService channelServer = new SocketListenService();
            channelServer.SetListenIpAndPort(IPAddress.Loopback, port);
            channelServer.SetMessageRegister(messageRegister, messageRegister);
            channelServer.SetSleepTime(1);
            // If the channel server can't start, everything started so far is stopped and Main
            // returns 1.
            if (!channelServer.Start())
            {
                Console.WriteLine("The channel server can't listen on 127.0.0.1:" + port + ".");
                XServiceManager.Instance.StopAll();
                return 1;
            }
            new LogicLoop(channelServer.SocketInfoManager, socketInfo =>
            {
                foreach (NetMessage msg in socketInfo.ReceiveMessageQ.DequeueList())
                {
                    if (msg.MessageId == MessageType.REGISTER_GAME_SERVER_CLIENT)
                    {
                        // The server id is read from the decoded register body and used both for
                        // the new context's mark and for the answer.
                        int id = ((RegisterGameServerClient)msg.ProbuffObject).serverId;
                        NetContext netContext;
                        // Only when Bind returns true is the bound context marked authed and
                        // answered with the same id, through the context given back in netContext.
                        if (channelServer.NetContextManager.Bind(new GameServerNetContext(id), socketInfo, true, false, out netContext))
                        {
                            netContext.SetInAuthingCompleted();
                            netContext.sendMessage(new RegisterGameServerClientCallBack { serverId = id });
                        }
                    }
                }
                // Each turn first checks which contexts need removing and then removes them, both
                // at the current time.
                channelServer.NetContextManager.CheckNeedRemoveNetContext(TimeUtil.NowDateTime());
                channelServer.NetContextManager.CheckRemoveNetContext(TimeUtil.NowDateTime());
            }).Start();

            // The game server registers with its server id, then waits for the answer.
            SocketConnectorService gameServer = new SocketConnectorService();
            gameServer.SetMessageRegister(messageRegister, messageRegister);
            gameServer.AddAuthingMessageType(MessageType.REGISTER_GAME_SERVER_CLIENT);
            gameServer.SetSleepTime(1);
            gameServer.Start();
            // These three locals are shared by the game server's loop thread and Main: the loop
            // sets answer and then answered, and Main waits on answered.
            bool registerSent = false;
            RegisterGameServerClientCallBack answer = null;
            ManualResetEventSlim answered = new ManualResetEventSlim();
            new LogicLoop(gameServer.SocketInfoManager, socketInfo =>
            {
                // The register message is sent once, on the first turn that gets a socket, which
                // happens only after Connect below has made one.
                if (!registerSent)
                {
                    socketInfo.NetContext.sendMessage(new RegisterGameServerClient { serverId = serverId });
                    registerSent = true;
                }
                foreach (NetMessage msg in socketInfo.ReceiveMessageQ.DequeueList())
                {
                    if (msg.MessageId == MessageType.REGISTER_GAME_SERVER_CLIENT_CALL_BACK)
                    {
                        // answer is set before answered.Set, so Main can read it once Wait returns
                        // true.
                        answer = (RegisterGameServerClientCallBack)msg.ProbuffObject;
                        answered.Set();
                    }
                }
            }).Start();

            // The same mark names the connection in Connect and in ConnectStatus.
            string netContextMark = "ChannelServer";
            SocketInfo gameServerSocketInfo;
            int exitCode = 0;
            // Exit codes: 2 when Connect fails, 3 when no answer comes within 10000 ms, 0 when the
            // answer is printed.
            if (!gameServer.Connect(netContextMark, "127.0.0.1", port, false, out gameServerSocketInfo))
            {
                Console.WriteLine("The game server can't connect to 127.0.0.1:" + port + ".");
                exitCode = 2;
            }
            else if (!answered.Wait(10000))
            {
                Console.WriteLine("The channel server didn't answer game server " + serverId + ".");
                exitCode = 3;
            }
            else
            {
                Console.WriteLine("Game server " + serverId + " registered: RegisterGameServerClientCallBack serverId = " + answer.serverId);
                Console.WriteLine("ConnectStatus = " + gameServer.ConnectStatus(netContextMark, gameServerSocketInfo));
            }

            // All services are stopped on every path before the exit code is returned.
            XServiceManager.Instance.StopAll();
            return exitCode;
        }
    }
}
