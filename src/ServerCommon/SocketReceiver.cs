/*
 * Worker that reads incoming bytes for one selected connection per OnRun call and turns them into
 * queued messages. It asks SocketInfoManager.select for a Receiver entry and first applies the
 * heartbeat timeouts. It then reads either straight from the socket (client sockets or Select
 * mode) or from the IOCP receive buffer, and parses the bytes with
 * SocketInfo.OnReceiveBuffToNetMessages. Serial number control messages update the NetContext
 * instead of reaching ReceiveMessageQ, messages that fail the auth or sequence checks are dropped,
 * and the rest are enqueued. The entry is released with UnOccupied in finally.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Diagnostics;
using System.Threading;

namespace ServerCommon
{
    public class SocketReceiver : ClientServerCommon.XService
    {
        private SocketInfoManager socketInfoManager;
        private ClientServerCommon.MessageRegister messageRegister;
        private double m_heartBeatIntervalTime = SocketConstant.HeartBeatIntervalTime;
        /// <summary>
        /// Counts the OnRun calls since the last one that received data; it is logged and reset
        /// when data arrives.
        /// </summary>
        private int m_hitCount = 0;

        public override ClientServerCommon.XServiceType GetServiceType()
        {
            return ClientServerCommon.XServiceType.SocketReceiver;
        }

        public override bool OnStart()
        {
            return true;
        }

        public override void OnStop()
        {

        }

        /// <summary>
        /// Returns the number of connections, with a floor of 1: 0 sockets gives 1, 7 sockets give
        /// 7.
        /// </summary>
        protected override int OnDynamicCalculateStepCount()
        {
            int socketCount = this.socketInfoManager.ClientSocketList.Count;
            int result = Math.Max(1,socketCount);
            return result;
        }

        public override void OnRun()
        {
            //不断循环找可以接收的socket
            SocketInfo socketInfo = this.socketInfoManager.select(SocketInfoSelectorType.Receiver, Thread.CurrentThread.ManagedThreadId);
            // Empty polls are counted too, since the increment comes before the null check.
            ++m_hitCount;
            
            if (socketInfo == null)
            {
                return;
            }

            // A timed-out connection is only marked failed; the read below still runs for it in
            // this same call. For a server socket the limit is HeartBeatLimitPeriod times the
            // interval: if those were 3 and 10, a gap above 30 would fail it.
            try
            { 
                //超时断开连接
                if (socketInfo.socketInfoType == SocketInfoType.Server)
                {
                    //最后心跳时间直接的时间间隔
                    if (TimeUtil.TimeSpanInSecond(socketInfo.lastHeartBeatTime, TimeUtil.NowDateTime()) > SocketConstant.HeartBeatLimitPeriod * m_heartBeatIntervalTime)
                    {
                        //超时，断开并释放连接
                        socketInfo.SetFailed();
                        LogUtilServer.All.Error("HeartBeat TimeOut. server close this socket. " + socketInfo.flag);
                    }
                }
                else if (socketInfo.socketInfoType == SocketInfoType.Client)
                {
                    // A client socket times out only while it is waiting for a heartbeat reply,
                    // measured from lastHeartBeatTime against HeartBeatFeedbackTimeOut.
                    if (socketInfo.waitLastHeartBeatReturn)//发送heartbeat,没有收到反馈
                    {
                        if (TimeUtil.TimeSpanInSecond(socketInfo.lastHeartBeatTime, TimeUtil.NowDateTime()) > SocketConstant.HeartBeatFeedbackTimeOut)
                        {
                            //超时，断开并释放连接
                            socketInfo.SetFailed();
                            LogUtilServer.All.Error("HeartBeatFeedback TimeOut. client close this socket. " + socketInfo.flag);
                        }
                    }
                }
                
                DateTime begin = TimeUtil.NowDateTime();
                int receiveNumber;
                byte[] receiveBytes = ReadReceiveBuff(socketInfo, out receiveNumber);
                // null means either nothing to read or a closed peer that ReadReceiveBuff has
                // already marked failed.
                if (receiveBytes == null)
                {
                    return;
                }

                if (receiveNumber > 0)
                {
                    LogUtilServer.All.Debug("Hint count. Recevie threadId = " + Thread.CurrentThread.ManagedThreadId + " hitCount = " + m_hitCount);
                    m_hitCount = 0;

                    // 消息解析
                    List<ClientServerCommon.NetMessage> netMessageList = SocketInfo.OnReceiveBuffToNetMessages(socketInfo, receiveBytes, receiveNumber, messageRegister);

                    DateTime end = TimeUtil.NowDateTime();
                    // The parse time goes to the profiler as the TimeSpanInSecond value multiplied
                    // by 1000.
                    CommonDll.CommonUtils.Profermance.ProfermanceStatisticsManger.Instance.AddRecord("Receive Start -> End", TimeUtil.TimeSpanInSecond(begin, end) * 1000);
                    foreach (var item in netMessageList)
                    {
                        // Without a NetContext, every parsed message goes straight to
                        // ReceiveMessageQ with no auth or serial number checks.
                        if (socketInfo.NetContext != null)
                        {

                            //校验SerialNumber
                            if (item.MessageId == NetMessageCommon.MessageType.SERVER_AUTH_COMPLETED)
                            {
                                // SERVER_AUTH_COMPLETED triggers the rebind on client sockets but
                                // has no continue, so it is still enqueued like a normal message.
                                if (socketInfo.socketInfoType == SocketInfoType.Client)
                                {
                                    NetMessageCommon.ServerAuthCompleted msg = item.ProbuffObject as NetMessageCommon.ServerAuthCompleted;
                                    
                                    socketInfo.SocketConnectorServiceRef.RebindThenConnectCompleted(socketInfo.NetContext as NetContextSocketConnector, msg.isReconnect);
                                }
                            }
                            else if (item.MessageId == NetMessageCommon.MessageType.VALIDATE_LAST_SEND_SERIAL_NUMBER)
                            {
                                //let the sender to sync last receive serial number
                                NetMessageCommon.ValidateLastSendSerialNumber msg = item.ProbuffObject as NetMessageCommon.ValidateLastSendSerialNumber;

                                // A missing or different sender guid closes the connection and
                                // returns at once; later messages in this batch are dropped and
                                // the statistics loop below is skipped.
                                if (
                                    string.IsNullOrEmpty(socketInfo.NetContext.NetContextGuidOfLastReceiveSerailNumber) ||
                                    socketInfo.NetContext.NetContextGuidOfLastReceiveSerailNumber != msg.sendNetContextGuid
                                   )
                                {
                                    LogUtilServer.All.Info("ValidateLastSendSerialNumber failed.");
                                    socketInfo.WantToClose("ValidateLastSendSerialNumber failed.");
                                    return;
                                }

                                LogUtilServer.All.Info("ValidateLastSendSerialNumber success.");

                                // The guids match but the sender's last serial number differs from
                                // the last one received, so a repair request is stored on the
                                // NetContext. CanSelected lets the sender take a connection whose
                                // NetContext has a pending repair request even when its send queue
                                // is empty.
                                if (socketInfo.NetContext.LastReceiveSerialNumber != msg.lastSendSerialNumber)
                                {
                                    LogUtilServer.All.Warning("ValidateLastSendSerialNumber  index failed. " + socketInfo.flag + " " + socketInfo.NetContext.OnGetNetContextMark() +
                                        " LastReceivedSerialNumber = " + socketInfo.NetContext.LastReceiveSerialNumber +
                                        " LastReceiveMessageType = " + socketInfo.NetContext.LastReceiveMessageType +
                                        " NowRecvMsg = " + item.ToString()
                                        );
                                    //需要重传
                                    NetMessageCommon.RequestRepairSendMessage requestMessage = new NetMessageCommon.RequestRepairSendMessage();
                                    requestMessage.sendNetContextGuid = socketInfo.NetContext.NetContextGuidOfLastReceiveSerailNumber;
                                    requestMessage.lastReceiveSerialNumber = socketInfo.NetContext.LastReceiveSerialNumber;
                                    requestMessage.lastReceiveMessageType = socketInfo.NetContext.LastReceiveMessageType;
                                    socketInfo.NetContext.SetNeedRequestRepairSendMessage(requestMessage);

                                }
                                // Control messages end with continue and never reach
                                // ReceiveMessageQ.
                                continue;
                            }
                            else if ((item.MessageId == NetMessageCommon.MessageType.SYNC_LAST_SEND_SERIAL_NUMBER))
                            {
                                //sender way
                                NetMessageCommon.SyncLastSendSerialNumber msg = item.ProbuffObject as NetMessageCommon.SyncLastSendSerialNumber;
                                // Stores the sender's last serial number, message type and guid; a
                                // later VALIDATE_LAST_SEND_SERIAL_NUMBER is checked against the
                                // stored guid and serial number.
                                socketInfo.NetContext.SetLastReceivedSerialNumber(msg.lastSendSerialNumber, msg.lastSendMessageType, msg.sendNetContextGuid);
                                continue;
                            }
                            else if ((item.MessageId == NetMessageCommon.MessageType.REQUEST_REPAIR_SEND_MESSAGE))
                            {
                                //receiver way
                                socketInfo.NetContext.SetNeedResponseRequestRepairSendMessage(item.ProbuffObject as NetMessageCommon.RequestRepairSendMessage);
                                // A pending repair response on the NetContext also lets the sender
                                // select this connection when its send queue is empty.
                                continue;
                            }
                            else
                            {
                                // Until the context is Authed, only messages that
                                // OnIsAuthNetMessage accepts get through; the rest are dropped
                                // without a log.
                                if (socketInfo.NetContext.NetContextStatus != ServerCommon.NetContextStatus.Authed)
                                {
                                    if (socketInfo.NetContext.OnIsAuthNetMessage(item) == false)
                                    {
                                        continue;
                                    }
                                }

                                // A serial number out of sequence drops this message and asks for
                                // a repair starting from the last number received, the same
                                // request as in the validate branch.
                                if (socketInfo.NetContext.SetLastReceivedSerialNumber(item) == false)
                                {
                                    LogUtilServer.All.Warning("SetLastReceivedSerialNumber failed. " + socketInfo.flag + " " + socketInfo.NetContext.OnGetNetContextMark() +
                                        " LastReceivedSerialNumber = " + socketInfo.NetContext.LastReceiveSerialNumber +
                                        " LastReceiveMessageType = " + socketInfo.NetContext.LastReceiveMessageType +
                                        " NowRecvMsg = " + item.ToString()
                                        );
                                    //需要重传
                                    NetMessageCommon.RequestRepairSendMessage requestMessage = new NetMessageCommon.RequestRepairSendMessage();
                                    requestMessage.sendNetContextGuid = socketInfo.NetContext.NetContextGuidOfLastReceiveSerailNumber;
                                    requestMessage.lastReceiveSerialNumber = socketInfo.NetContext.LastReceiveSerialNumber;
                                    requestMessage.lastReceiveMessageType = socketInfo.NetContext.LastReceiveMessageType;
                                    socketInfo.NetContext.SetNeedRequestRepairSendMessage(requestMessage);
                                    continue;
                                }
                            }
                        }
                        socketInfo.ReceiveMessageQ.Enqueue(item);
                    }
                    // Statistics count every parsed message, including the ones dropped or
                    // consumed above.
                    foreach (var item in netMessageList)
                    {
                        socketInfo.NetMessageStatisticsRecord(SocketInfoSelectorType.Receiver, item.MessageId);
                    }
                }
            }
            catch (Exception e)
            {
                LogUtilServer.All.Error(e.Message, e);
                LogUtilServer.All.Info(socketInfo.flag + " shutdown socket ... SocketReceiver");
                socketInfo.SetFailed();
            }
            finally
            {
                // Runs on every path, including the early returns; without it the entry would stay
                // occupied and select would skip it forever.
                socketInfo.UnOccupied();
            }
        }

        public void Set(SocketInfoManager socketInfoManager)
        {
            this.socketInfoManager = socketInfoManager;
        }

        public void Set(ClientServerCommon.MessageRegister messageRegister)
        {
            this.messageRegister = messageRegister;
        }

        public void SetHeartBeatIntervalTime(double heartBeatIntervalTime)
        {
            m_heartBeatIntervalTime = heartBeatIntervalTime;
        }

        public override void OnNewWorkThread(int threadId)
        {
            // select keeps its round robin index per registered thread and returns null for any
            // thread that did not register here.
            socketInfoManager.RegisterThread(threadId);
        }

        /// <summary>
        /// Returns a buffer and sets receiveNumber to the number of valid bytes in it, or returns
        /// null when there is nothing to pass on.
        /// </summary>
        private byte[] ReadReceiveBuff(SocketInfo socketInfo ,out int receiveNumber)
        {
            receiveNumber = -1;
            if (socketInfo.socketInfoType == SocketInfoType.Client || SocketConstant.SocketModuleType == SocketModuleType.Select)
            {
                // A readable socket with nothing available was closed by its peer: Receive returns 0 below.
                if(socketInfo.socket.Available == 0 && !socketInfo.socket.Poll(0, SelectMode.SelectRead))
                {
                    return null;
                }
                //获得接收字符
                byte[] receiveBytes = new byte[ClientServerCommon.SocketParam.RECEIVE_BUFF_LEN];
                // Receive can fill fewer than RECEIVE_BUFF_LEN bytes; only the first receiveNumber
                // bytes of the buffer count.
                receiveNumber = socketInfo.socket.Receive(receiveBytes);
                if (receiveNumber <= 0)
                {
                    LogUtilServer.All.Info("socket receive complete, and client shutdown socket.");
                    LogUtilServer.All.Info(socketInfo.flag + " shutdown socket ... SocketReceiver.");
                    socketInfo.SetFailed();
                    return null;
                }
                return receiveBytes;
            }
            else if (SocketConstant.SocketModuleType == SocketModuleType.AsyncEvent)
            {
                // Only AsyncEvent server sockets reach here, and CanSelected keeps entries with a
                // null token out. Count, copy and clear happen under one lock on the buffer, so
                // other code that locks the same buffer cannot change it between those steps.
                lock (socketInfo.AsyncUserTokenRef.ReceiveBuffer)
                {
                    receiveNumber = socketInfo.AsyncUserTokenRef.ReceiveBuffer.GetDataCount();
                    if (receiveNumber > 0)
                    {
                        byte[] receiveBytes = new byte[receiveNumber];
                        Array.Copy(socketInfo.AsyncUserTokenRef.ReceiveBuffer.Buffer, receiveBytes, receiveNumber);

                        socketInfo.AsyncUserTokenRef.ReceiveBuffer.Clear();
                        return receiveBytes;
                    }
                }
            }
            // An empty async buffer also ends here, with receiveNumber left at 0.
            return null;
        }
    }
}
