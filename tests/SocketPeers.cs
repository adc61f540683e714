/*
 * Provides the shared fixture for the socket tests: a listener and a connector on loopback, each
 * with a LogicService. Every LogicService thread takes a SocketInfo from its side's
 * SocketInfoManager, drains received messages into Received and flushes the NetContext's outgoing
 * queue. The server's logic loop binds a GameServerNetContext when a registration arrives and
 * answers with a callback. The socket module type is a static setting that the constructor sets
 * and Dispose resets to AsyncEvent.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ClientServerCommon;
using NetMessageCommon;
using ServerCommon;

namespace NetCommon.Tests
{
    /// <summary>
    /// The server side's NetContext, marked by the game server's id.
    /// </summary>
    class GameServerNetContext : NetContext
    {
        /// <summary>
        /// This mark is the key under which NetContextManager files the context, for example
        /// "GameServer4".
        /// </summary>
        private string m_mark;

        public GameServerNetContext(string mark)
        {
            m_mark = mark;
        }

        public override void OnInit() { }
        public override string OnGetNetContextMark() { return m_mark; }
        /// <summary>
        /// Only the registration message counts as authenticating for this context.
        /// </summary>
        public override bool OnIsAuthNetMessage(NetMessage msg) { return msg.MessageId == MessageType.REGISTER_GAME_SERVER_CLIENT; }
        public override void OnBeforeCheckNetContextWaitSendMessage() { }
    }

    /// <summary>
    /// The application's logic loop: runs queued actions, empties each SocketInfo's ReceiveMessageQ and moves its
    /// NetContext's waiting messages to the socket.
    /// </summary>
    class LogicService : XService
    {
        /// <summary>
        /// Services write received messages into this manager's SocketInfos, and this loop drains
        /// them.
        /// </summary>
        private SocketInfoManager m_socketInfoManager;
        /// <summary>
        /// Actions are queued from test threads and run at the start of OnRun, on the logic thread.
        /// </summary>
        public ConcurrentQueue<Action> Actions = new ConcurrentQueue<Action>();
        /// <summary>
        /// Every message drained is kept here in arrival order for the tests to inspect.
        /// </summary>
        public ConcurrentQueue<NetMessage> Received = new ConcurrentQueue<NetMessage>();
        public Action<SocketInfo, NetMessage> OnMessage;

        public LogicService(SocketInfoManager socketInfoManager)
        {
            m_socketInfoManager = socketInfoManager;
            SetSleepTime(1);
        }

        public override bool OnStart() { return true; }
        public override void OnStop() { }
        public override XServiceType GetServiceType() { return XServiceType.SocketConnector; }
        /// <summary>
        /// Registering each work thread lets select hand SocketInfos to it.
        /// </summary>
        public override void OnNewWorkThread(int threadId) { m_socketInfoManager.RegisterThread(threadId); }

        public override void OnRun()
        {
            Action action;
            while (Actions.TryDequeue(out action))
            {
                action();
            }
            // select returns a SocketInfo held for this thread, or null when none is ready. That
            // SocketInfo must be released with UnOccupied.
            SocketInfo socketInfo = m_socketInfoManager.select(SocketInfoSelectorType.LogicProcesser, Thread.CurrentThread.ManagedThreadId);
            if (socketInfo == null)
            {
                return;
            }
            try
            {
                // Every drained message is recorded before OnMessage sees it, so Received holds it
                // even if OnMessage throws.
                foreach (NetMessage msg in socketInfo.ReceiveMessageQ.DequeueList())
                {
                    Received.Enqueue(msg);
                    if (OnMessage != null)
                    {
                        OnMessage(socketInfo, msg);
                    }
                }
                // Outgoing messages queued by the actions above are moved to the socket here,
                // after the actions have run. This is why an action can still clear
                // WaitSendMessage before the flush.
                socketInfo.CheckNetContextWaitSendMessage();
            }
            finally
            {
                // Releasing in finally keeps a throwing handler from leaving the SocketInfo held.
                socketInfo.UnOccupied();
            }
        }

        /// <summary>
        /// Runs the action on the logic thread and waits for it.
        /// </summary>
        public void Run(Action action)
        {
            // Callers block for up to 10 seconds. If the action throws, done is never set and the
            // caller gets the TimeoutException.
            ManualResetEventSlim done = new ManualResetEventSlim();
            Actions.Enqueue(() => { action(); done.Set(); });
            if (!done.Wait(10000))
            {
                throw new TimeoutException("LogicService.Run");
            }
        }
    }

    /// <summary>
    /// A channel server (SocketListenService) and a game server (SocketConnectorService) on 127.0.0.1, each with its logic loop.
    /// </summary>
    class SocketPeers : IDisposable
    {
        /// <summary>
        /// A single register serves both sides, for sending and receiving alike.
        /// </summary>
        public MessageRegister Register = new MessageRegister();
        public SocketListenService Server = new SocketListenService();
        public SocketConnectorService Client = new SocketConnectorService();
        public LogicService ServerLogic;
        public LogicService ClientLogic;
        /// <summary>
        /// Each fixture takes a free loopback port, so listeners from successive tests don't
        /// collide.
        /// </summary>
        public int Port = FreePort();

        public SocketPeers(SocketModuleType socketModuleType, double heartBeatIntervalTime = 30)
        {
            // The test runner blocks pool threads (this test's among them); the AsyncEvent receive completes on the pool.
            ThreadPool.SetMinThreads(16, 16);
            // The setting is static, so it must be in place before either service starts. Dispose
            // restores it.
            SocketConstant.SocketModuleType = socketModuleType;
            Register.ProbuffRegister.register(MessageType.REGISTER_GAME_SERVER_CLIENT, typeof(RegisterGameServerClient));
            Register.ProbuffRegister.register(MessageType.REGISTER_GAME_SERVER_CLIENT_CALL_BACK, typeof(RegisterGameServerClientCallBack));
            // CG_TEST frames carry a CardSlotInfo, whose Id the tests use as a payload counter.
            Register.ProbuffRegister.register(MessageType.CG_TEST, typeof(CardSlotInfo));

            Server.SetListenIpAndPort(IPAddress.Loopback, Port);
            Server.SetMessageRegister(Register, Register);
            Server.SetHeartBeatIntervalTime(heartBeatIntervalTime);
            Server.SetSleepTime(1);
            // The server logic loop reads Server.SocketInfoManager, so the listener has to be
            // started first.
            if (!Server.Start())
            {
                throw new Exception("SocketListenService didn't start");
            }
            ServerLogic = new LogicService(Server.SocketInfoManager);
            ServerLogic.OnMessage = OnServerMessage;
            ServerLogic.Start();

            Client.SetMessageRegister(Register, Register);
            // The registration message is allowed through before the connection is authenticated.
            Client.AddAuthingMessageType(MessageType.REGISTER_GAME_SERVER_CLIENT);
            Client.SetHeartBeatIntervalTime(heartBeatIntervalTime);
            Client.SetSleepTime(1);
            Client.Start();
            ClientLogic = new LogicService(Client.SocketInfoManager);
            ClientLogic.Start();
        }

        /// <summary>
        /// Binding to port 0 makes the OS pick an unused port, and Stop releases it for the caller
        /// to use.
        /// </summary>
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// A game server's registration binds its NetContext; a known mark is a reconnect.
        /// </summary>
        private void OnServerMessage(SocketInfo socketInfo, NetMessage msg)
        {
            // serverId 4, for example, gives the mark "GameServer4". If that mark is already in
            // the map, the bind is treated as a reconnect and can reuse the existing context.
            if (msg.MessageId == MessageType.REGISTER_GAME_SERVER_CLIENT)
            {
                int serverId = ((RegisterGameServerClient)msg.ProbuffObject).serverId;
                string mark = "GameServer" + serverId;
                bool isReconnect = Server.NetContextManager.GetNetContext(mark) != null;
                NetContext bindNetContext;
                // The callback is sent, and the context marked authed, only when Bind succeeds,
                // using the context that Bind chose.
                if (Server.NetContextManager.Bind(new GameServerNetContext(mark), socketInfo, true, isReconnect, out bindNetContext))
                {
                    bindNetContext.SetInAuthingCompleted();
                    bindNetContext.sendMessage(new RegisterGameServerClientCallBack { serverId = serverId });
                }
            }
        }

        /// <summary>
        /// Connects, registers as game server serverId and waits until both sides are authenticated.
        /// </summary>
        public SocketInfo ConnectAndAuth(int serverId, bool isReconnect = false)
        {
            SocketInfo socketInfo;
            // The client context is filed under ClientMark(serverId), for example "Channel4".
            if (!Client.Connect(ClientMark(serverId), "127.0.0.1", Port, isReconnect, out socketInfo))
            {
                throw new Exception("Connect failed");
            }
            // The registration is sent from the client logic thread, where the outgoing queue is
            // flushed.
            ClientLogic.Run(() => socketInfo.NetContext.sendMessage(new RegisterGameServerClient { serverId = serverId }));
            // The wait also requires the client context to hold this socketInfo, because on a
            // reconnect the old context is already authed while it still refers to the previous
            // socket.
            Poll.Until(() => ClientContext(serverId) != null && ClientContext(serverId).NetContextStatus == NetContextStatus.Authed
                && ClientContext(serverId).SocketInfo == socketInfo && ServerContext(serverId) != null);
            return socketInfo;
        }

        public static string ClientMark(int serverId) { return "Channel" + serverId; }
        public NetContext ClientContext(int serverId) { return Client.NetContextManager.GetNetContext(ClientMark(serverId)); }
        /// <summary>
        /// The two sides key the same peer differently: "Channel"+id on the client and
        /// "GameServer"+id on the server.
        /// </summary>
        public NetContext ServerContext(int serverId) { return Server.NetContextManager.GetNetContext("GameServer" + serverId); }

        /// <summary>
        /// The ids of the CG_TEST payloads that a logic loop received, in order.
        /// </summary>
        public static List<long> PayloadIds(LogicService logic)
        {
            // Only CG_TEST messages count, so heartbeats and registration traffic don't disturb
            // the id sequence.
            return logic.Received.Where(m => m.MessageId == MessageType.CG_TEST).Select(m => ((CardSlotInfo)m.ProbuffObject).Id).ToList();
        }

        public void Dispose()
        {
            // StopAll ends every service in the shared manager, not only the four this fixture
            // started.
            XServiceManager.Instance.StopAll();
            SocketConstant.SocketModuleType = SocketModuleType.AsyncEvent;
        }
    }
}
