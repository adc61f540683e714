using System.Net.Sockets;

namespace IOCP.Server
{
    /// <summary>
    /// An accepted connection's asynchronous receive: what arrives waits in ReceiveBuffer, under lock(ReceiveBuffer),
    /// until SocketReceiver takes it.
    /// </summary>
    public class AsyncUserToken
    {
        private ServerCommon.SocketInfo m_socketInfo;
        private Socket m_socket;
        private DynamicBufferManager m_receiveBuffer = new DynamicBufferManager(ClientServerCommon.SocketParam.RECEIVE_BUFF_LEN);

        public ServerCommon.SocketInfo SocketInfo { get { return m_socketInfo; } }
        public Socket Socket { get { return m_socket; } }
        public DynamicBufferManager ReceiveBuffer { get { return m_receiveBuffer; } }

        public AsyncUserToken(ServerCommon.SocketInfo socketInfo, Socket socket)
        {
            m_socketInfo = socketInfo;
            m_socket = socket;
        }
    }
}
