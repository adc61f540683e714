/*
 * Indexes live NetContexts by their mark and decides, when a socket authenticates, whether to use
 * a new context or resume an old one with the same mark. Bind adds, replaces or reuses a map
 * entry, binds the socket to the chosen context, and queues the handshake messages that carry the
 * serial number state. Contexts leaving the map go through WantToRemoveNetContext into
 * WaitRemoveNetContextList and get their status set to WaitRemove. CheckNeedRemoveNetContext moves
 * contexts that have been disconnected too long out of the map, and CheckRemoveNetContext later
 * drops them from the waiting list.
 */
using NetMessageCommon;
using System;
using System.Collections.Generic;

namespace ServerCommon
{


    public class NetContextManager
    {
        /// <summary>
        /// Keyed by GetNetContextMark, so two contexts with the same mark cannot both be in the
        /// map.
        /// </summary>
        private Dictionary<string, NetContext> m_netContextMap = new Dictionary<string, NetContext>();

        public Dictionary<string, NetContext> NetContextMap
        {
            get { return m_netContextMap; }
        }

        /// <summary>
        /// Holds contexts already taken out of the map until CheckRemoveNetContext drops them.
        /// </summary>
        public List<NetContext> m_waitRemoveNetContextList = new List<NetContext>();

        public List<NetContext> WaitRemoveNetContextList
        {
            get { return m_waitRemoveNetContextList; }
        }

        public void AddNetContext(NetContext netContext)
        {
            // A forced mark is only logged as an error; the context is still added under that
            // mark.
            if (netContext.GetNetContextMark().Contains(NetContext.FORCE_MARK_PREFIX))
            {
                LogUtilServer.All.Error("Very serious error. Want to Add an NetContext with a invalid Mark. netContext.Mark = " + netContext.GetNetContextMark());
            }
            // Dictionary.Add throws if a context with the same mark is already in the map.
            m_netContextMap.Add(netContext.GetNetContextMark(), netContext);
            LogUtilServer.All.Info("NetContextManager.AddNetContext " + netContext.GetNetContextMark());
        }

        public NetContext GetNetContext(string netContextMark)
        {
            // Returns null for an unknown mark instead of throwing.
            if (!m_netContextMap.ContainsKey(netContextMark))
            {
                return null;
            }

            return m_netContextMap[netContextMark];
        }

        /// <summary>
        /// 
        /// 释放全部NetContext
        /// </summary>
        public void Clear()
        {
            // Only the map is emptied; contexts in WaitRemoveNetContextList stay there.
            m_netContextMap.Clear();
        }


        /// <summary>
        /// 
        /// 如果返回false则Bind失败，调用段需要重新执行登陆鉴权流程。
        /// 正常情况下：调用者不需要去判断返回值。
        /// </summary>
        public bool Bind(NetContext netContext, SocketInfo socketInfo, bool isServer, bool isReconnect, out NetContext bindNetContext)
        {
            bindNetContext = null;
            NetContext oldNetContext;



            // The lookup uses the new context's mark, so oldNetContext is whatever context already
            // holds that mark.
            if (!m_netContextMap.TryGetValue(netContext.GetNetContextMark(), out oldNetContext))
            {
                if (isReconnect)
                {
                    // A reconnect needs an existing context to resume; without one, the new
                    // context is discarded and the caller has to log in again.
                    WantToRemoveNetContext(netContext, "isReconnect = true, but without old NetContext");
                    return false;
                }
                else
                {
                    AddNetContext(netContext);
                    bindNetContext = netContext;
                }
            }
            else
            {
                // Binding the same context a second time is a no-op: the socket is not rebound and
                // no handshake messages are queued.
                if (object.ReferenceEquals(oldNetContext, netContext))
                {
                    bindNetContext = netContext;

                    LogUtilServer.All.Info("Want to Bind, but netContext has bind yet. Didn't bind again." + netContext.Flag);
                    return true;
                }

                if (!isReconnect)
                {
                    // For a fresh login an authenticated old context is replaced, while an old
                    // context that is not authenticated keeps its place and the new one is
                    // refused.
                    switch (oldNetContext.NetContextStatus)
                    {
                        case NetContextStatus.New:
                        case NetContextStatus.WaitAuthing:
                        case NetContextStatus.WaitRemove:
                            {
                                LogUtilServer.All.Error("Old NetContext not in Authed. " + "isReconnect = false" + " Old = [" + oldNetContext.Flag + "] New = [" + netContext.Flag + "]");
                                WantToRemoveNetContext(netContext, "isReconnect = false, and has old NetContext. but NetContextStatus != Authed");
                                // WantToRemoveNetContext removed the mark's entry, which is the old NetContext's
                                AddNetContext(oldNetContext);
                                return false;
                            }
                        case NetContextStatus.Authed:
                            {
                                // The old context leaves the map before the new one is added under
                                // the same mark, so Add does not find a duplicate key.
                                WantToRemoveNetContext(oldNetContext, "Replace with new NetContext");
                                AddNetContext(netContext);
                                bindNetContext = netContext;
                                break;
                            }
                        default:
                            break;
                    }
                }
                else
                {
                    switch (oldNetContext.NetContextStatus)
                    {
                        case NetContextStatus.New:
                        case NetContextStatus.WaitAuthing:
                        case NetContextStatus.WaitRemove:
                            {
                                LogUtilServer.All.Error("Old NetContext not in Authed. " + "isReconnect = true" + " Old = [" + oldNetContext.Flag + "] New = [" + netContext.Flag + "]");
                                WantToRemoveNetContext(netContext, "isReconnect = true, and has old NetContext. but NetContextStatus != Authed");
                                // WantToRemoveNetContext removed the mark's entry, which is the old NetContext's
                                AddNetContext(oldNetContext);
                                return false;
                            }
                        case NetContextStatus.Authed:
                            {
                                // Detaches the old socket from the old context before the context
                                // is reused on the new socket.
                                oldNetContext.SocketInfo.UnBindNetContext(true);
                                // Removing the new context deletes the map entry for the shared
                                // mark, which belongs to the old context, so the old context is
                                // added back right after.
                                WantToRemoveNetContext(netContext, "isReconnect = true. use old NetContext");
                                bindNetContext = oldNetContext;
                                AddNetContext(bindNetContext);
                                break;
                            }

                        default:
                            break;
                    }


                }




            }

            if (oldNetContext != null)
            {
                // The replaced context's socket is unbound here, so that removing that context
                // later does not close the old socket.
                if (!object.ReferenceEquals(bindNetContext, oldNetContext))
                {
                    // 原来的断开连接，以免移除NetContext时引发原来的Socket断开连接
                    SocketInfo oldSocketInfo = oldNetContext.SocketInfo;
                    oldSocketInfo.UnBindNetContext(false);
                }
            }

            // The socket is bound to whichever context won: the new one, or the old one on a
            // successful reconnect.
            socketInfo.BindNetContext(bindNetContext, isServer, "NetContextManager.Bind()");

            if (isServer)
            {
                ServerAuthCompleted serverAuthCompleted = new ServerAuthCompleted();
                {
                    // Carries the Guid of the incoming context even when the old context is
                    // reused.
                    serverAuthCompleted.serverNetContextGuid = netContext.Guid.ToString();
                    serverAuthCompleted.result = true;
                    serverAuthCompleted.isReconnect = isReconnect;
                    if (oldNetContext != null)
                    {
                        // oldClientNetContextGuid is filled only when a reconnect resumed the old
                        // context.
                        if (object.ReferenceEquals(bindNetContext, oldNetContext))
                        {
                            serverAuthCompleted.oldClientNetContextGuid = oldNetContext.Guid.ToString();
                        }
                    }

                    bindNetContext.sendMessage(serverAuthCompleted);
                }

            }

            // On reconnect the peer is sent the last serial number so it can check it against its
            // own receive state; a fresh login syncs the value instead. Both are queued through
            // sendMessage and so receive serial numbers of their own unless their types are in the
            // NET_BASE range.
            if (isReconnect)
            {
                ValidateLastSendSerialNumber validateLastSendSerialNumber = new ValidateLastSendSerialNumber();
                {
                    validateLastSendSerialNumber.sendNetContextGuid = bindNetContext.Guid.ToString();
                    validateLastSendSerialNumber.lastSendSerialNumber = bindNetContext.LastSendSerialNumber;
                    validateLastSendSerialNumber.lastSendMessageType = bindNetContext.LastSendMessageType;

                    bindNetContext.sendMessage(validateLastSendSerialNumber);
                }
            }
            else
            {
                SyncLastSendSerialNumber syncLastSendSerialNumber = new SyncLastSendSerialNumber();
                {
                    syncLastSendSerialNumber.sendNetContextGuid = bindNetContext.Guid.ToString();
                    syncLastSendSerialNumber.lastSendSerialNumber = bindNetContext.LastSendSerialNumber;
                    syncLastSendSerialNumber.lastSendMessageType = bindNetContext.LastSendMessageType;

                    bindNetContext.sendMessage(syncLastSendSerialNumber);
                }
            }

            return true;

        }

        void WantToRemoveNetContext(NetContext netContext, string reason)
        {
            WaitRemoveNetContextList.Add(netContext);    // * 关键 * 防止过早的释放，以免在消息队列中找不到对应的NetContext
            // Removal is by the context's mark, so when two contexts share a mark this removes
            // whichever one currently holds it.
            this.NetContextMap.Remove(netContext.GetNetContextMark());
            netContext.WantToRemove(reason);
        }

        /// <summary>
        /// Finds contexts in the map whose socket has been down for at least
        /// NetContextSocketInfoDisconnectTimeOutLimit seconds, marks them for removal and returns
        /// them.
        /// </summary>
        public List<NetContext> CheckNeedRemoveNetContext(DateTime now)
        {
            List<NetContext> needRemoveReplyNetContextList = new List<NetContext>();
            foreach (var pair in this.NetContextMap)
            {
                NetContext netContext = pair.Value;
                SocketInfo socketInfo = netContext.SocketInfo;
                // Contexts already in WaitRemove are skipped.
                if (netContext.NetContextStatus == NetContextStatus.WaitRemove)
                {
                    // skip
                }
                else
                {
                    // Check
                    if (netContext.CheckSocketInfoDisconnect())
                    {
                        // Check TimeOut
                        if (netContext.IsSocketInfoDisconnectTimeOut(now, SocketConstant.NetContextSocketInfoDisconnectTimeOutLimit))
                        {
                            // The status is set here while the map is being enumerated; the map
                            // itself is only changed in the loop below, because a Dictionary
                            // cannot be modified during enumeration.
                            netContext.WantToRemove("IsSocketInfoDisconnectTimeOut. guid = " + netContext.Guid.ToString());
                            needRemoveReplyNetContextList.Add(netContext);
                        }
                    }
                }
            }

            foreach (var needRemoveReplyNetContext in needRemoveReplyNetContextList)
            {
                // This second WantToRemove call, made inside WantToRemoveNetContext, overwrites
                // the reason and restarts the removal timer.
                WantToRemoveNetContext(needRemoveReplyNetContext, "IsSocketInfoDisconnectTimeOut");
            }

            return needRemoveReplyNetContextList;

        }


        /// <summary>
        /// Drops contexts that have been in WaitRemove for at least NetContextRemoveTimeOutLimit
        /// seconds. This is the last place the manager refers to them.
        /// </summary>
        public void CheckRemoveNetContext(DateTime now)
        {
            List<NetContext> needRemoveReplyNetContextList = new List<NetContext>();

            foreach (var netContext in WaitRemoveNetContextList)
            {
                // Every entry is expected to be in WaitRemove; any other status is logged and the
                // entry is kept.
                if (netContext.NetContextStatus == NetContextStatus.WaitRemove)
                {
                    if (netContext.IsWantToRemoveTimeOut(now, SocketConstant.NetContextRemoveTimeOutLimit))
                    {
                        needRemoveReplyNetContextList.Add(netContext);
                    }
                }
                else
                {
                    LogUtilServer.All.Error("Very serious error. CheckRemoveNetContext guid = " + netContext.Guid.ToString());
                }
            }

            // Removal happens after the scan because the list cannot be changed while it is being
            // enumerated.
            foreach (var netContext in needRemoveReplyNetContextList)
            {
                WaitRemoveNetContextList.Remove(netContext);
                LogUtilServer.All.Info("RemoveNetContext. guid = " + netContext.Guid.ToString());
            }

        }

    }
}
