/*
 * Runs the asynchronous listen side. StartServer binds a TCP socket on the endpoint that
 * InitServer stored, so InitServer must come first, and keeps one SocketAsyncEventArgs accepting.
 * Each accepted socket goes to SocketListenService.OnAcceptSocket, is tied to its SocketInfo
 * through an AsyncUserToken, and gets its own receive loop appending to the token's ReceiveBuffer.
 * An operation that finishes at once (the Async call returns false) is processed in the caller's
 * loop; one that finishes later comes through a Completed handler, which processes it and
 * restarts.
 */
using System;
using System.Net;
using System.Net.Sockets;
using ClientServerCommon;

namespace IOCP.Server
{
    /// <summary>
    /// The AsyncEvent socket mode: accepts connections and receives on them asynchronously. Each accepted socket
    /// goes through SocketListenService.OnAcceptSocket and gets an AsyncUserToken that its receives fill.
    /// </summary>
    public class AsyncIOCPController
    {
        private SocketListenService m_listenService;
        private IPEndPoint m_listenEndPoint;
        private int m_maxConnections;

        public Socket m_listenSocket;

        /// <summary>
        /// socketInfoType is not used.
        /// </summary>
        public AsyncIOCPController(ServerCommon.SocketInfoType socketInfoType)
        {
        }

        public void InitServer(SocketListenService listenService, IPAddress ip, int port, int maxConnections)
        {
            m_listenService = listenService;
            m_listenEndPoint = new IPEndPoint(ip, port);
            m_maxConnections = maxConnections;
        }

        /// <summary>
        /// A client socket is read by SocketReceiver itself, so there is nothing to prepare.
        /// </summary>
        public void InitClient(SocketConnectorService connectorService, int count)
        {
        }

        public void StartServer()
        {
            m_listenSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            m_listenSocket.Bind(m_listenEndPoint);
            m_listenSocket.Listen(m_maxConnections);

            SocketAsyncEventArgs acceptArgs = new SocketAsyncEventArgs();
            acceptArgs.Completed += OnAcceptCompleted;
            StartAccept(acceptArgs);
        }

        public void Stop()
        {
            // Closing the listen socket ends accepting, either as an ObjectDisposedException in
            // StartAccept or as a failed SocketError in ProcessAccept.
            m_listenSocket.Close();
        }

        private void StartAccept(SocketAsyncEventArgs acceptArgs)
        {
            try
            {
                // The loop processes accepts that complete at once and stops when one is pending,
                // so that OnAcceptCompleted takes it, or when ProcessAccept returns false.
                do
                {
                    // AcceptSocket is cleared before each reuse of the args, since otherwise it
                    // would still hold the last accepted socket.
                    acceptArgs.AcceptSocket = null;
                }
                while (!m_listenSocket.AcceptAsync(acceptArgs) && ProcessAccept(acceptArgs));
            }
            catch (ObjectDisposedException)
            {
                LogUtilServer.All.Info("AsyncIOCPController accept stopped. listen socket closed.");
            }
        }

        private void OnAcceptCompleted(object sender, SocketAsyncEventArgs acceptArgs)
        {
            if (ProcessAccept(acceptArgs))
            {
                StartAccept(acceptArgs);
            }
        }

        private bool ProcessAccept(SocketAsyncEventArgs acceptArgs)
        {
            // Any accept error ends accepting: returning false stops both the loop in StartAccept
            // and the restart in OnAcceptCompleted.
            if (acceptArgs.SocketError != SocketError.Success)
            {
                LogUtilServer.All.Info("AsyncIOCPController accept stopped. SocketError = " + acceptArgs.SocketError);
                return false;
            }
            try
            {
                ServerCommon.SocketInfo socketInfo = m_listenService.OnAcceptSocket(acceptArgs.AcceptSocket);
                AsyncUserToken token = new AsyncUserToken(socketInfo, acceptArgs.AcceptSocket);
                socketInfo.SetAsyncUserToken(token);

                SocketAsyncEventArgs receiveArgs = new SocketAsyncEventArgs();
                receiveArgs.UserToken = token;
                // Each connection gets its own receive buffer of RECEIVE_BUFF_LEN bytes.
                receiveArgs.SetBuffer(new byte[SocketParam.RECEIVE_BUFF_LEN], 0, SocketParam.RECEIVE_BUFF_LEN);
                receiveArgs.Completed += OnReceiveCompleted;
                StartReceive(receiveArgs);
            }
            catch (Exception e)
            {
                LogUtilServer.All.Error("AsyncIOCPController accept error. ", e);
            }
            // An error while setting up one connection is only logged; true keeps the listener
            // accepting.
            return true;
        }

        private void StartReceive(SocketAsyncEventArgs receiveArgs)
        {
            AsyncUserToken token = (AsyncUserToken)receiveArgs.UserToken;
            try
            {
                // The loop is the same as for accepting: receives that complete at once are
                // processed here, a pending one comes back through OnReceiveCompleted, and a false
                // ProcessReceive ends the loop.
                while (!token.Socket.ReceiveAsync(receiveArgs))
                {
                    if (!ProcessReceive(receiveArgs))
                    {
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                LogUtilServer.All.Info(token.SocketInfo.flag + " async receive stopped. " + e.Message);
                // An exception from ReceiveAsync, such as on a closed socket, fails the SocketInfo
                // and ends this connection's receives.
                token.SocketInfo.SetFailed();
            }
        }

        private void OnReceiveCompleted(object sender, SocketAsyncEventArgs receiveArgs)
        {
            if (ProcessReceive(receiveArgs))
            {
                StartReceive(receiveArgs);
            }
        }

        /// <summary>
        /// A receive of 0 bytes, or an error, fails the SocketInfo.
        /// </summary>
        private bool ProcessReceive(SocketAsyncEventArgs receiveArgs)
        {
            AsyncUserToken token = (AsyncUserToken)receiveArgs.UserToken;
            if (receiveArgs.SocketError != SocketError.Success || receiveArgs.BytesTransferred == 0)
            {
                LogUtilServer.All.Info(token.SocketInfo.flag + " async receive end. SocketError = " + receiveArgs.SocketError);
                token.SocketInfo.SetFailed();
                return false;
            }
            lock (token.ReceiveBuffer)
            {
                // Only BytesTransferred bytes from Offset are appended; the next ReceiveAsync
                // reuses receiveArgs.Buffer after this returns.
                token.ReceiveBuffer.WriteBuffer(receiveArgs.Buffer, receiveArgs.Offset, receiveArgs.BytesTransferred);
            }
            return true;
        }
    }
}
