/*
 * Keeps the list of SocketInfo connections shared by the worker services and hands them out one at
 * a time. Each worker thread registers its managed thread id, then calls select with its role.
 * select resumes after the index that thread last got, skips entries that are occupied or that
 * CanSelected rejects for the role, and marks the chosen one selected and occupied. The caller
 * must call UnOccupied when done, or no worker can pick that entry again. Add, Remove, CloseAll,
 * RegisterThread and select all hold ClientSocketListLock.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace ServerCommon
{
    public class SocketInfoManager
    {
        List<SocketInfo> m_clientSocketList = new List<SocketInfo>();
        public List<SocketInfo> ClientSocketList
        {
            get { return m_clientSocketList; }
        }
        public Object ClientSocketListLock = new Object();

        NetContextManager m_netContextManagerRef;
        public NetContextManager NetContextManagerRef
        {
            get { return m_netContextManagerRef; }
            set { m_netContextManagerRef = value; }
        }

        /// <summary>
        /// Holds the last index handed out to each thread id, so each worker walks the list in its
        /// own round robin instead of all starting at index 0.
        /// </summary>
        private Dictionary<int, int> m_selectLastIndexs = new Dictionary<int, int>();
        public void RegisterThread(int threadId)
        {
            // Runs under the list lock because select reads this dictionary under the same lock;
            // Dictionary.Add throws if the same thread id registers twice.
            lock (this.ClientSocketListLock)
            {
                LogUtilServer.All.Info("RegisterThread. threadId = " + threadId);
                m_selectLastIndexs.Add(threadId, 0);
                foreach (var item in m_selectLastIndexs)
                {
                    LogUtilServer.All.Info("  key = " + item.Key + " value = " + item.Value);
                }
            }
        }

        private int GetSelectLastIndex(int threadId)
        {
            // Throws KeyNotFoundException for a thread that never called RegisterThread; select
            // catches it, logs the table and returns null.
            return m_selectLastIndexs[threadId];
        }

        private void SetSelectLastIndex(int threadId, int index)
        {
            m_selectLastIndexs[threadId] = index;
        }

        public void OnStop()
        {
            //等待所有客户端退出
            while (m_clientSocketList.Count > 0)
            {
                System.Threading.Thread.Sleep(1);
            }

            LogUtilServer.All.Info(">>> SocketServer stop all client socket");
        }

        //强制关闭所有客户端
        public void CloseAll()
        {
            lock (this.ClientSocketListLock)
            {
                foreach (var ele in m_clientSocketList)
                {
                    // Every entry is marked and closed, then the whole list is cleared under the
                    // lock, so no worker can select them afterwards.
                    ele.WantToClose("SocketInfoManager.CloseAll()");
                    ele.close();
                    LogUtilServer.All.Info("SocketInfoManager.CloseAll(). shutdown socket ...   "+ele.flag);
                }
                m_clientSocketList.Clear();
            }
        }

        public void Add(SocketInfo info)
        {
            lock (this.ClientSocketListLock)
            {
                m_clientSocketList.Add(info);
            }
        }

        public void Remove(SocketInfo info)
        {
            lock (this.ClientSocketListLock)
            {
                m_clientSocketList.Remove(info);
            }
        }


        /// <summary>
        /// Receiver passes every entry except AsyncEvent server sockets whose token is null, or
        /// that have failed with an empty receive buffer, so a failed socket's buffered data is
        /// still drained. Sender skips failed entries; with an empty send queue it takes only
        /// entries with a pending repair request or response, server-type entries, or client
        /// entries whose heartbeat interval has passed. LogicProcesser takes every entry, and
        /// Release takes only WaitClose or Failed.
        /// </summary>
        private bool CanSelected(SocketInfoSelectorType type, SocketInfo socketInfo)
        {
            if(type == SocketInfoSelectorType.Receiver)
            {
                if (socketInfo.socketInfoType == SocketInfoType.Server &&
                    SocketConstant.SocketModuleType == SocketModuleType.AsyncEvent)
                {
                    if (socketInfo.AsyncUserTokenRef == null) return false;
                    if(socketInfo.SocketInfoStatus == SocketInfoStatus.Failed)
                    {
                        if (socketInfo.AsyncUserTokenRef == null || socketInfo.AsyncUserTokenRef.ReceiveBuffer.GetDataCount() == 0) return false;
                    }
                }
            }
            else if(type == SocketInfoSelectorType.Sender)
            {
                if (socketInfo.SocketInfoStatus == SocketInfoStatus.Failed) return false;
                if (socketInfo.SendMessageQ.Count == 0)
                {
                    if (socketInfo.NetContext != null && 
                        (socketInfo.NetContext.RequestRepairSendMessage != null || socketInfo.NetContext.ResponseRequestRepairSendMessage != null))
                    {
                        return true;
                    }
                    if (socketInfo.socketInfoType == SocketInfoType.Client)
                    {
                        //心跳没有过时. ClientUnity非常耗费资源，不能过快
                        if (TimeUtil.TimeSpanInSecond(socketInfo.lastHeartBeatTime, TimeUtil.NowDateTime()) <= socketInfo.HeartBeatIntervalTime) return false;
                    }
                }
            }
            else if (type == SocketInfoSelectorType.LogicProcesser)
            {

            }
            else if (type == SocketInfoSelectorType.Release)
            {
                if (socketInfo.SocketInfoStatus != SocketInfoStatus.WaitClose &&
                    socketInfo.SocketInfoStatus != SocketInfoStatus.Failed) return false;
            }

            return true;
        }

        public SocketInfo select(SocketInfoSelectorType type, int threadId)
        {
            lock (this.ClientSocketListLock)
            {
                int i = -1;
                try
                {
                    // Example with 5 entries: a stored index of 2 starts the scan at 3, and a
                    // stored index of 4 or more restarts it at 0.
                    int selectLastIndex = GetSelectLastIndex(threadId);
                    if (selectLastIndex + 1 < m_clientSocketList.Count)
                    {
                        i = selectLastIndex + 1;
                    }
                    else
                    {
                        i = 0;

                    }

                    // The scan runs only to the end of the list and does not wrap; if nothing
                    // qualifies, i equals Count and is stored, so this thread's next call starts
                    // again at 0.
                    for (; i < m_clientSocketList.Count; ++i)
                    {
                        SocketInfo socketInfo = m_clientSocketList[i];

                        if (socketInfo.IsOccupied)
                        {
                            continue;
                        }
                        else
                        {
                            if (CanSelected(type, socketInfo) == false) continue;
                            socketInfo.Selected(type);
                            socketInfo.Occupied(type);
                            selectLastIndex = i;
                            SetSelectLastIndex(threadId, selectLastIndex);
                            return socketInfo;
                        }
                    }
                    SetSelectLastIndex(threadId, i);
                    return null;
                }
                catch (Exception e)
                {
                    LogUtilServer.All.Info("type = " + type + " threadId = " + threadId + " i = " + i);
                    LogUtilServer.All.Info("m_selectLastIndexs.Count = " + m_selectLastIndexs.Count);
                    foreach (var item in m_selectLastIndexs)
                    {
                        LogUtilServer.All.Info("  key = " + item.Key + " value = " + item.Value);
                    }
                    LogUtilServer.All.Error(e.Message, e);
                    return null;

                }
            }

        }


    }
}
