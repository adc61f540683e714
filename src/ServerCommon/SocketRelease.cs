/*
 * Worker that finishes closing connections. Each OnRun call takes one WaitClose or Failed entry
 * from SocketInfoManager.select and, once it may be closed, closes it, detaches it from its
 * NetContext and removes it from the manager. An entry that still has unsent messages stays in the
 * list and is tried again on a later call.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace ServerCommon
{
    class SocketRelease: ClientServerCommon.XService
    {
        private SocketInfoManager socketInfoManager;

        public override ClientServerCommon.XServiceType GetServiceType()
        {
            return ClientServerCommon.XServiceType.SocketRelease;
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
            SocketInfo socketInfo = this.socketInfoManager.select(SocketInfoSelectorType.Release, System.Threading.Thread.CurrentThread.ManagedThreadId);
            if (socketInfo == null)
            {
                return;
            }
            else
            {
                try
                {
                    if (socketInfo.SocketInfoStatus == SocketInfoStatus.WaitClose ||
                        socketInfo.SocketInfoStatus == SocketInfoStatus.Failed)
                    {
                        // Close when the entry has failed, its close delay has passed, or nothing
                        // is left to send: an empty SendMessageQ and either no NetContext or one
                        // whose WaitSendMessage is empty.
                        if (socketInfo.SocketInfoStatus == SocketInfoStatus.Failed ||
                            socketInfo.isOverCloseDelayTime() == true ||
                            (
                                socketInfo.SendMessageQ.Count == 0 &&
                                (socketInfo.NetContext == null ||
                                    (socketInfo.NetContext != null && socketInfo.NetContext.WaitSendMessage.Count == 0)
                                )

                            )
                            )
                        {
                            socketInfo.close();
                            if (socketInfo.NetContext != null)
                            {
                                LogUtilServer.All.Debug(socketInfo.flag + "set socketInfo.NetContext = null" );
                                // Clearing the NetContext's link keeps it from pointing at the
                                // closed socket.
                                socketInfo.NetContext.SetSocketInfo(null);
                            }
                            socketInfoManager.Remove(socketInfo);

                        }
                        else
                        {
                            LogUtilServer.All.Info(socketInfo.flag + " can't close socket. have wait send message");
                        }
                    }

                }
                catch (Exception e)
                {
                    // After an exception the entry stays in the list and is tried again on a later
                    // call.
                    LogUtilServer.All.Error(socketInfo.flag + " close socket Exception : ", e);
                }
                finally
                {
                    // Also runs after Remove; the entry is then no longer in the list, so this
                    // only clears its occupied mark.
                    socketInfo.UnOccupied();
                }
            }
        }

        public void Set(SocketInfoManager socketInfoManager)
        {
            this.socketInfoManager = socketInfoManager;
        }

        public override void OnNewWorkThread(int threadId)
        {
            socketInfoManager.RegisterThread(threadId);
        }
    }
}
