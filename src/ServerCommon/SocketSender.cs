/*
 * Drains per-connection send queues on worker threads. Each OnRun asks the SocketInfoManager for
 * one connection for the current thread and collects what should go out now. A client waiting to
 * close gets its whole queue. Otherwise the batch holds a due heartbeat, a pending repair request
 * or repair response, then the queue, with non-authentication messages held back while a client is
 * still authenticating. SendNetMessageList encodes the batch into one stream and writes it with
 * blocking Socket.Send calls. Every path through OnRun ends with UnOccupied on the selected
 * connection, and on failure the connection is marked failed and the batch goes back to its
 * NetContext. Both Set overloads must be called before the service runs.
 */
using CommonDll;
using CommonDll.CommonUtils.Profermance;
using IOCP.Server;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using ClientServerCommon;
namespace ServerCommon
{
	public class SocketSender : XService
	{
        SocketInfoManager socketInfoManager;
        MessageRegister messageRegister;

        /// <summary>
        /// Written to the debug log and reset to zero each time a non-empty package is sent.
        /// </summary>
        int m_hitCount = 0;
        public override bool OnStart()
        {
            return true;
        }

        public override void OnStop()
        {

        }

        /// <summary>
        /// One step per client socket, but never fewer than one, so the service still runs a step
        /// when there are no clients.
        /// </summary>
        protected override int OnDynamicCalculateStepCount()
        {
            int clientCount = socketInfoManager.ClientSocketList.Count;
            int stepCount = System.Math.Max(1,clientCount);
            return stepCount;
        }

        public override void OnRun()
        {
            // Selection is keyed by the current managed thread id, which OnNewWorkThread registers
            // with the manager. A null result means there is nothing to do this step.
            SocketInfo socketInfo = socketInfoManager.select(SocketInfoSelectorType.Sender, System.Threading.Thread.CurrentThread.ManagedThreadId);
            if (socketInfo == null)
            {
            }
            else
            {
                NetContext netContext = socketInfo.NetContext;
                List<NetMessage> netMessageList = new List<NetMessage>();
                try
                {
                    //发送等待关闭的连接上所有的消息
                    if (socketInfo.socketInfoType == SocketInfoType.Client && socketInfo.SocketInfoStatus == SocketInfoStatus.WaitClose)
                    {
                        // A closing client gets its whole queue flushed, without heartbeat, repair
                        // or authentication filtering.
                        netMessageList.AddRange(socketInfo.SendMessageQ.DequeueList());
                    }
                    else
                    {
                        ///netContext可能为null, 因为在发送前服务端断开了连接
                        if (netContext == null)
                        {
                            // Released before returning so the connection can be selected again;
                            // every exit from OnRun releases it.
                            socketInfo.UnOccupied();
                            return;
                        }
                        //定时器任务
                        //1、如果是客户端
                        if (socketInfo.socketInfoType == SocketInfoType.Client)
                        {
                            //只有客户端有心跳
                            if (TimeUtil.TimeSpanInSecond(socketInfo.lastHeartBeatTime, TimeUtil.NowDateTime()) > socketInfo.HeartBeatIntervalTime)
                            {
                                // Resets the timer and flags that a heartbeat reply is expected,
                                // so the next heartbeat waits another full interval.
                                socketInfo.lastHeartBeatTime = TimeUtil.NowDateTime();
                                socketInfo.waitLastHeartBeatReturn = true;
                                NetMessageCommon.NetHeartBeat netHeartBeat = new NetMessageCommon.NetHeartBeat();
                                netHeartBeat.timeStamp = TimeUtil.DateTimeToString(TimeUtil.NowDateTime());
                                NetMessage netMessage = socketInfo.NetContext.ConvertProtobuffMsgToNetMessage(netHeartBeat);
                                netMessage.SetLoadTestLogicSendTime(TimeUtil.NowDateTime());
                                netMessageList.Add(netMessage);
                            }

                        }


                        //优先重发数据
                        //RequestRepairSendMessage
                        if (netContext.RequestRepairSendMessage != null)
                        {
                            NetMessage netMessage = socketInfo.NetContext.ConvertProtobuffMsgToNetMessage(netContext.RequestRepairSendMessage);
                            netMessage.SetLoadTestLogicSendTime(TimeUtil.NowDateTime());
                            netMessageList.Add(netMessage);
                            // Cleared right after it is converted, so each stored repair request
                            // is sent once.
                            netContext.ClearRequestRepairSendMessage();
                        }
                        //ResponseRequestRepairSendMessage
                        if (netContext.ResponseRequestRepairSendMessage != null)
                        {
                            var msg = netContext.ResponseRequestRepairSendMessage;
                            // The start index works out to lastReceiveSerialNumber, clamped to
                            // zero. With lastReceiveSerialNumber = 5 and 8 cached messages,
                            // indices 5, 6 and 7 are resent in order, ahead of newly queued
                            // messages.
                            for (int theIndex = System.Math.Max(0, msg.lastReceiveSerialNumber + 1 - 1); theIndex < socketInfo.NetContext.TempCachedSendMessage.Count; theIndex++)
                            {
                                netMessageList.Add(socketInfo.NetContext.TempCachedSendMessage[theIndex]);
                                LogUtilServer.All.Info("ResponseRequestRepairSendMessage Resend. " + socketInfo.NetContext.TempCachedSendMessage[theIndex].ToStringDetail());
                            }

                            netContext.ClearResponseRequestRepairSendMessage();
                            LogUtilServer.All.Info("ResponseRequestRepairSendMessage. lastReceiveSerialNumber = " + msg.lastReceiveSerialNumber);
                        }

                        //当前没有得到认证的情况下，发送的消息只能为NetBase类消息，其余消息若发送则缓存到SendInAuthingNetMessageList中
                        if (netContext.NetContextStatus == NetContextStatus.WaitAuthing)
                        {
                            //数据缓存不能丢失
                            //先把消息全部取出来(dequeue list), 这样的话多次访问dequeue的次数更少，对非阻塞队列来说更好
                            netMessageList.AddRange(socketInfo.SendMessageQ.DequeueList());

                            // Only client connections are filtered; for other socket types the
                            // whole batch goes out while authenticating.
                            if (netContext.SocketInfo.socketInfoType == SocketInfoType.Client)
                            {
                                List<NetMessage> waitingList = null;
                                foreach (NetMessage netMessage in netMessageList)
                                {
                                    // The filter sees every message in the batch, including any
                                    // heartbeat or repair message added above. A message that is
                                    // neither an authentication message nor a NetBase message is
                                    // parked in SendInAuthingNetMessageList.
                                    if (!netContext.OnIsAuthNetMessage(netMessage) && (!SocketConstant.IS_NET_BASE_MESSAGE_BASE(netMessage.MessageId)))
                                    {
                                        netContext.SendInAuthingNetMessageList.Add(netMessage);
                                        if (waitingList == null)
                                        {
                                            waitingList = new List<NetMessage>();
                                        }
                                        waitingList.Add(netMessage);
                                        LogUtilServer.All.Info("Cache NetMessage In Authing. " + netMessage.ToStringDetail());
                                    }
                                }
                                // Removal happens after the loop because a List cannot be modified
                                // while foreach enumerates it.
                                if (waitingList != null)
                                {
                                    foreach (NetMessage netMessage in waitingList)
                                    {
                                        netMessageList.Remove(netMessage);
                                    }
                                }
                            }
                        }
                        else
                        {
                            netMessageList.AddRange(socketInfo.SendMessageQ.DequeueList());
                        }
                    }

                    // With nothing to send, the connection is released and encoding is skipped.
                    if (netMessageList.Count == 0)
                    {
                        socketInfo.UnOccupied();
                        return;
                    }

                    //然后把所有的消息encode成一块内存，并按照安全限度分包发送
                    SendNetMessageList(socketInfo, netMessageList);
                }
                catch (System.Exception e)
                {
                    // On any exception the connection is marked failed. If the context still
                    // exists, the collected batch is handed back through
                    // AddRangeSendFailedNetMessage, and UnOccupied still runs below.
                    LogUtilServer.All.Error(socketInfo.flag + "Throw in sending : " + e.Message, e);
                    socketInfo.SetFailed();
                    if(netMessageList != null)
                    {
                        if(netContext != null)
                        {
                            netContext.AddRangeSendFailedNetMessage(netMessageList);
                        }
                    }
                }
                socketInfo.UnOccupied();
            }
        }

        void SendNetMessageList(SocketInfo socketInfo, List<NetMessage> netMessageList)
        {
            System.DateTime sendBegin = TimeUtil.NowDateTime();
            Socket socket = socketInfo.socket;
            // All messages are encoded into one stream using the registered protobuf types, and
            // Position is rewound so reads start at the first byte.
            var msBytes = NetTools.encodeNetMessage2StreamSendPackage(netMessageList, messageRegister.ProbuffRegister);
            msBytes.Position = 0;
            if(msBytes.Length>0)
            {
                LogUtilServer.All.Debug("Hint count. Send threadId = " + System.Threading.Thread.CurrentThread.ManagedThreadId + " hitCount = " + m_hitCount);
                m_hitCount = 0;
            }
            int offset = 0;
            //safe value
            int sendCountLimit = (int)((float)msBytes.Length / (float)SocketParam.SEND_SAFE_VALUE) + 1;
            while (offset < msBytes.Length && sendCountLimit > 0)
            {
                //分包多发
                int oneSendLen = (int)(msBytes.Length - offset);
                byte[] byteData = new byte[oneSendLen];
                msBytes.Position = offset;
                msBytes.Read(byteData, 0, oneSendLen);
                int resultLen = socket.Send(byteData);

                ///一个疑问：发送0字符的buffer可能引发SocketException的异常
                socket.Send(byteData, 0, 0, SocketFlags.None);

                LogUtilServer.All.Debug("send partical. len = " + resultLen + " of " + msBytes.Length);

                offset += resultLen;

                socketInfo.sendTotalLength += resultLen;
                sendCountLimit--;
            }
            // Reaching the attempt limit with bytes left marks the connection failed; the list is
            // not cleared and no statistics are recorded.
            if (offset < msBytes.Length)
            {
                LogUtilServer.All.Error(socketInfo.flag + " didn't send all msg data.");
                socketInfo.SetFailed();
            }
            else
            {
                System.DateTime sendEnd = TimeUtil.NowDateTime();

                ProfermanceStatisticsManger.Instance.AddRecord("Send Start -> End", TimeUtil.TimeSpanInSecond(sendBegin, sendEnd) * 1000);
                // Runs only after a complete send. Timings are recorded from each message's logic
                // send time, details are logged when the level is Debug, per-message counts are
                // updated and the list is cleared.
                foreach(var item in netMessageList)
                {
                    ProfermanceStatisticsManger.Instance.AddRecord("Send Logic -> Socket", TimeUtil.TimeSpanInSecond(item.LoadTestLogicSendTime, sendEnd) * 1000);
                    if (LogUtilServer.LogLevelSetting == NetMessageCommon.LogLevel.Debug)
                    {
                        string s = "SEND MSG. " + socketInfo.DetailFlag + item.ToStringDetail();
                        LogUtilServer.All.Debug(s);
                    }

                    socketInfo.NetMessageStatisticsRecord(SocketInfoSelectorType.Sender, item.MessageId);
                }
                netMessageList.Clear();
                LogUtilServer.All.Debug(socketInfo.flag + " send ... size " + offset);
            }
        }

        /// <summary>
        /// Sends whatever is queued right now on the calling thread. It skips the heartbeat, repair
        /// and authentication handling of OnRun and does not occupy or release the connection. An
        /// empty queue sends nothing.
        /// </summary>
        public void ForceSendRemainMessage(SocketInfo socketInfo)
        {
            List<NetMessage> netMessageList = null;
            try
            {
                netMessageList = socketInfo.SendMessageQ.DequeueList();
                if(netMessageList.Count == 0)
                {
                    return;
                }
                SendNetMessageList(socketInfo, netMessageList);
            }
            catch(System.Exception e)
            {
                LogUtilServer.All.Error(e.Message, e);
                socketInfo.SetFailed();
                if (netMessageList != null && socketInfo.NetContext != null)
                {
                    socketInfo.NetContext.AddRangeSendFailedNetMessage(netMessageList);
                }
            }
        }

        public override XServiceType GetServiceType()
        {
            return XServiceType.SocketSender;
        }

        /// <summary>
        /// Must be set before OnRun, OnDynamicCalculateStepCount or OnNewWorkThread runs, since
        /// each of them dereferences the manager.
        /// </summary>
        public void Set(SocketInfoManager socketInfoManager)
        {
            this.socketInfoManager = socketInfoManager;
        }

        public void Set(MessageRegister messageRegister)
        {
            this.messageRegister = messageRegister;
        }

        public override void OnNewWorkThread(int threadId)
        {
            socketInfoManager.RegisterThread(threadId);
        }
    }
}
