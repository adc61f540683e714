/*
 * Runs a listener and a connector end to end over loopback. The tests cover authentication,
 * traffic in both directions in both socket module types, and refused or unresolvable connects.
 * They also cover blocking of traffic before authentication, repair of lost serial numbers,
 * reconnects, heartbeats, disconnect cleanup and listener shutdown. Tests that shorten static
 * SocketConstant timeouts restore them in finally, and the SocketPeers fixture restores the module
 * type when disposed.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ClientServerCommon;
using NetMessageCommon;
using ServerCommon;
using Xunit;

namespace NetCommon.Tests
{
    public class SocketTests
    {
        /// <summary>
        /// The context is passed as a function, so it is looked up on the logic thread when the
        /// action runs. from and to are both inclusive.
        /// </summary>
        private static void SendPayloads(LogicService logic, Func<NetContext> netContext, int from, int to)
        {
            logic.Run(() =>
            {
                for (int id = from; id <= to; id++)
                {
                    netContext().sendMessage(new CardSlotInfo { Id = id });
                }
            });
        }

        /// <summary>
        /// Both ends are inclusive: Range(1, 3) gives 1, 2, 3.
        /// </summary>
        private static long[] Range(int from, int to)
        {
            return Enumerable.Range(from, to - from + 1).Select(i => (long)i).ToArray();
        }

        [Theory]
        [InlineData(SocketModuleType.AsyncEvent)]
        [InlineData(SocketModuleType.Select)]
        public void ListenConnectAuthenticateAndExchangeBothWays(SocketModuleType socketModuleType)
        {
            // The same exchange runs once with AsyncEvent and once with Select.
            using (SocketPeers peers = new SocketPeers(socketModuleType))
            {
                SocketInfo socketInfo = peers.ConnectAndAuth(1);
                Assert.True(peers.Client.HasConnectServer(SocketPeers.ClientMark(1), socketInfo));
                Assert.Equal(SocketInfoStatus.Working, peers.Client.ConnectStatus(SocketPeers.ClientMark(1), null));
                // The server's callback echoes serverId 1, which shows the server-side bind
                // succeeded.
                Poll.Until(() => peers.ClientLogic.Received.Any(m => m.MessageId == MessageType.REGISTER_GAME_SERVER_CLIENT_CALL_BACK
                    && ((RegisterGameServerClientCallBack)m.ProbuffObject).serverId == 1));

                // 200 small frames: several arrive in one read, and some are split across reads.
                SendPayloads(peers.ClientLogic, () => peers.ClientContext(1), 1, 200);
                // The server sends back over the context it bound for game server 1.
                SendPayloads(peers.ServerLogic, () => peers.ServerContext(1), 1, 200);
                // The poll waits for at least 200 ids, and the exact comparisons that follow rule
                // out loss, duplicates and reordering.
                Poll.Until(() => SocketPeers.PayloadIds(peers.ServerLogic).Count >= 200 && SocketPeers.PayloadIds(peers.ClientLogic).Count >= 200);
                Assert.Equal(Range(1, 200), SocketPeers.PayloadIds(peers.ServerLogic));
                Assert.Equal(Range(1, 200), SocketPeers.PayloadIds(peers.ClientLogic));
            }
        }

        [Fact]
        public void ConnectFailsForAHostThatDoesNotResolveAndForARefusedPort()
        {
            // This connector is never started, because only Connect's failure result is checked.
            // The reserved .invalid domain never resolves.
            SocketConnectorService connector = new SocketConnectorService();
            SocketInfo socketInfo;
            Assert.False(connector.Connect("m", "no-such-host.invalid", 80, false, out socketInfo));
            Assert.Null(socketInfo);
            // A freshly freed port has no listener, so the connection is refused.
            Assert.False(connector.Connect("m", "127.0.0.1", SocketPeers.FreePort(), false, out socketInfo));
            Assert.Null(socketInfo);
        }

        [Fact]
        public void NonAuthingMessageSentBeforeAuthenticationIsNotDelivered()
        {
            using (SocketPeers peers = new SocketPeers(SocketModuleType.AsyncEvent))
            {
                SocketInfo socketInfo;
                Assert.True(peers.Client.Connect(SocketPeers.ClientMark(2), "127.0.0.1", peers.Port, false, out socketInfo));
                // A new connection starts in WaitAuthing until registration completes.
                Assert.Equal(NetContextStatus.WaitAuthing, socketInfo.NetContext.NetContextStatus);
                NetContext clientContext = socketInfo.NetContext;
                peers.ClientLogic.Run(() =>
                {
                    // The CG_TEST sent before the registration is not an authing message type, so
                    // the server must never receive id 99.
                    clientContext.sendMessage(new CardSlotInfo { Id = 99 });
                    clientContext.sendMessage(new RegisterGameServerClient { serverId = 2 });
                });
                Poll.Until(() => peers.ClientContext(2) != null && peers.ClientContext(2).NetContextStatus == NetContextStatus.Authed);

                SendPayloads(peers.ClientLogic, () => clientContext, 100, 100);
                Poll.Until(() => SocketPeers.PayloadIds(peers.ServerLogic).Count > 0);
                // Only 100 arrives, so id 99 was not delivered ahead of the post-authentication
                // message.
                Assert.Equal(new long[] { 100 }, SocketPeers.PayloadIds(peers.ServerLogic));
            }
        }

        [Fact]
        public void GapInSerialNumbersIsRepairedAlsoAfterTheCacheWraps()
        {
            using (SocketPeers peers = new SocketPeers(SocketModuleType.AsyncEvent))
            {
                peers.ConnectAndAuth(3);
                // Sending five more than the cache size forces the cache of sent messages to wrap
                // before the gap is made.
                int count = SocketConstant.NetContextTempCachedSendMessageMaxSize + 5;
                SendPayloads(peers.ClientLogic, () => peers.ClientContext(3), 1, count);
                Poll.Until(() => SocketPeers.PayloadIds(peers.ServerLogic).Count >= count);

                peers.ClientLogic.Run(() =>
                {
                    NetContext clientContext = peers.ClientContext(3);
                    clientContext.sendMessage(new CardSlotInfo { Id = count + 1 });
                    // The action runs before the flush in OnRun, so clearing the queue drops count
                    // + 1 after it received a serial number but before it is written to the
                    // socket. The server then sees count + 2 arrive with a serial number missing.
                    clientContext.WaitSendMessage.Clear();
                    clientContext.sendMessage(new CardSlotInfo { Id = count + 2 });
                    clientContext.sendMessage(new CardSlotInfo { Id = count + 3 });
                });
                Poll.Until(() => SocketPeers.PayloadIds(peers.ServerLogic).Count >= count + 3);
                // The full run 1 to count + 3 means the dropped message was recovered. With a
                // cache size of 100, for example, that is ids 1 to 108.
                Assert.Equal(Range(1, count + 3), SocketPeers.PayloadIds(peers.ServerLogic));
            }
        }

        [Fact]
        public void ReconnectReusesTheOldContextAndRepairsWhatWasLost()
        {
            using (SocketPeers peers = new SocketPeers(SocketModuleType.AsyncEvent))
            {
                SocketInfo first = peers.ConnectAndAuth(4);
                NetContext clientContext = peers.ClientContext(4);
                NetContext serverContext = peers.ServerContext(4);
                SendPayloads(peers.ClientLogic, () => clientContext, 1, 1);
                Poll.Until(() => SocketPeers.PayloadIds(peers.ServerLogic).Count == 1);

                peers.ClientLogic.Run(() =>
                {
                    clientContext.sendMessage(new CardSlotInfo { Id = 2 });
                    // Id 2 gets a serial number but never reaches the socket before the
                    // disconnect.
                    clientContext.WaitSendMessage.Clear();
                });
                peers.Client.Disconnect(SocketPeers.ClientMark(4), null);
                // The wait continues until the client socket is Closed and the server context
                // reports its socket gone.
                Poll.Until(() => first.SocketInfoStatus == SocketInfoStatus.Closed && serverContext.IsSocketInfoDisconnected());

                // Passing isReconnect true makes the server find the existing mark and rebind the
                // old context rather than make a new one.
                SocketInfo second = peers.ConnectAndAuth(4, true);
                Assert.Same(clientContext, peers.ClientContext(4));
                Assert.Same(serverContext, peers.ServerContext(4));
                Assert.Same(second, clientContext.SocketInfo);

                SendPayloads(peers.ClientLogic, () => clientContext, 3, 3);
                Poll.Until(() => SocketPeers.PayloadIds(peers.ServerLogic).Count >= 3);
                // Ids 1, 2, 3 in order show that id 2, lost before the disconnect, was resent
                // after the reconnect.
                Assert.Equal(Range(1, 3), SocketPeers.PayloadIds(peers.ServerLogic));
                Assert.Equal(SocketInfoStatus.Working, second.SocketInfoStatus);
            }
        }

        [Fact]
        public void HeartBeatKeepsTheConnectionAndTheServerFailsASilentClient()
        {
            double heartBeatFeedbackTimeOut = SocketConstant.HeartBeatFeedbackTimeOut;
            // With heartbeats every 0.2 seconds, a feedback timeout of 1 second fails a peer that
            // stays silent for about five intervals.
            SocketConstant.HeartBeatFeedbackTimeOut = 1;
            try
            {
                using (SocketPeers peers = new SocketPeers(SocketModuleType.AsyncEvent, 0.2))
                {
                    SocketInfo socketInfo = peers.ConnectAndAuth(5);
                    SocketInfo serverSocketInfo = peers.ServerContext(5).SocketInfo;
                    // Ten feedbacks take about 2 seconds at this interval, which shows the
                    // connection outlives the 1-second timeout.
                    Poll.Until(() => peers.ClientLogic.Received.Count(m => m.MessageId == MessageType.NET_HEART_BEAT_FEEDBACK) >= 10);
                    NetHeartBeatFeedback feedback = (NetHeartBeatFeedback)peers.ClientLogic.Received.First(m => m.MessageId == MessageType.NET_HEART_BEAT_FEEDBACK).ProbuffObject;
                    Assert.NotNull(feedback.requestTimeStamp);
                    Assert.NotNull(feedback.responseTimeStamp);
                    Assert.NotNull(feedback.returnTimeStamp);
                    Assert.Equal(SocketInfoStatus.Working, socketInfo.SocketInfoStatus);
                    Assert.Equal(SocketInfoStatus.Working, serverSocketInfo.SocketInfoStatus);

                    // This raw socket never sends a heartbeat or registration, so the server
                    // should fail it and close it.
                    using (Socket silent = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                    {
                        silent.Connect(IPAddress.Loopback, peers.Port);
                        silent.ReceiveTimeout = 10000;
                        // Receive returning 0 means the server closed the connection. The
                        // 10-second ReceiveTimeout turns a hang into a SocketException.
                        Assert.Equal(0, silent.Receive(new byte[16]));
                    }
                    // Failing the silent peer leaves the authenticated connection untouched.
                    Assert.Equal(SocketInfoStatus.Working, socketInfo.SocketInfoStatus);
                }
            }
            finally
            {
                SocketConstant.HeartBeatFeedbackTimeOut = heartBeatFeedbackTimeOut;
            }
        }

        [Fact]
        public void DisconnectClosesBothEndsAndTheContextIsRetired()
        {
            double disconnectTimeOut = SocketConstant.NetContextSocketInfoDisconnectTimeOutLimit;
            double removeTimeOut = SocketConstant.NetContextRemoveTimeOutLimit;
            // Both limits are shortened to 0.2 seconds so the retirement checks take effect within
            // the poll's time limit.
            SocketConstant.NetContextSocketInfoDisconnectTimeOutLimit = 0.2;
            SocketConstant.NetContextRemoveTimeOutLimit = 0.2;
            try
            {
                using (SocketPeers peers = new SocketPeers(SocketModuleType.AsyncEvent))
                {
                    SocketInfo socketInfo = peers.ConnectAndAuth(6);
                    NetContext serverContext = peers.ServerContext(6);
                    SocketInfo serverSocketInfo = serverContext.SocketInfo;

                    peers.Client.Disconnect(SocketPeers.ClientMark(6), socketInfo);
                    Poll.Until(() => socketInfo.SocketInfoStatus == SocketInfoStatus.Closed);
                    // The server side may record the closed peer as either Failed or Closed.
                    Poll.Until(() => serverSocketInfo.SocketInfoStatus == SocketInfoStatus.Failed || serverSocketInfo.SocketInfoStatus == SocketInfoStatus.Closed);

                    NetContextManager manager = peers.Server.NetContextManager;
                    Poll.Until(() =>
                    {
                        // The two checks run on the server logic thread and are repeated until the
                        // context has left both the mark map and WaitRemoveNetContextList.
                        peers.ServerLogic.Run(() =>
                        {
                            manager.CheckNeedRemoveNetContext(TimeUtil.NowDateTime());
                            manager.CheckRemoveNetContext(TimeUtil.NowDateTime());
                        });
                        return peers.ServerContext(6) == null && !manager.WaitRemoveNetContextList.Contains(serverContext);
                    });
                    // The retired context keeps its WaitRemove status after it leaves the list.
                    Assert.Equal(NetContextStatus.WaitRemove, serverContext.NetContextStatus);
                }
            }
            finally
            {
                SocketConstant.NetContextSocketInfoDisconnectTimeOutLimit = disconnectTimeOut;
                SocketConstant.NetContextRemoveTimeOutLimit = removeTimeOut;
            }
        }

        [Fact]
        public void ServerStopClosesEveryConnection()
        {
            using (SocketPeers peers = new SocketPeers(SocketModuleType.AsyncEvent))
            using (Socket other = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                peers.ConnectAndAuth(7);
                other.Connect(IPAddress.Loopback, peers.Port);
                // The count of 2 is the authenticated peer plus the raw socket, which never
                // registers.
                Poll.Until(() => peers.Server.SocketInfoManager.ClientSocketList.Count == 2);

                peers.Server.Stop();
                other.ReceiveTimeout = 10000;
                // Receive returning 0 shows that stopping the listener also closed the connections
                // it had accepted.
                Assert.Equal(0, other.Receive(new byte[16]));
            }
        }

        [Fact]
        public void StoppingOneSelectListenerLeavesAnotherListening()
        {
            // In Select mode, stopping one listener must not disturb a second listener that shares
            // the module.
            using (SocketPeers peers = new SocketPeers(SocketModuleType.Select))
            using (Socket other = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                SocketListenService second = new SocketListenService();
                int secondPort = SocketPeers.FreePort();
                second.SetListenIpAndPort(IPAddress.Loopback, secondPort);
                second.SetMessageRegister(peers.Register, peers.Register);
                second.SetSleepTime(1);
                Assert.True(second.Start());

                peers.Server.Stop();

                other.Connect(IPAddress.Loopback, secondPort);
                Poll.Until(() => second.SocketInfoManager.ClientSocketList.Count == 1);
                using (Socket refused = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    // Once its listener has stopped, the first port refuses new connections.
                    Assert.Throws<SocketException>(() => refused.Connect(IPAddress.Loopback, peers.Port));
                }
            }
        }
    }
}
