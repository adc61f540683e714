/*
 * Client-side NetContext that connects to a server at a stored IP and port. Its mark is the client
 * mark if one was set, otherwise the shared "OnlyOne" mark. Authentication messages are recognised
 * by a list of message types registered with AddAuthingMessageType. Because NetContext caches the
 * mark, SetClientMark only takes effect before the first GetNetContextMark call or after
 * ResetNetContextMark.
 */
using ClientServerCommon;
using NetMessageCommon;
using System.Collections.Generic;

namespace ServerCommon
{



    public class NetContextSocketConnector : NetContext
    {
        private List<MessageType> m_isAuthingMessageTypes = new List<MessageType>();


        private string m_clientMark;


        private string m_serverIP;
        private int m_serverPort;


        public string ServerIP
        {
            get { return m_serverIP; }
        }

        public int ServerPort
        {
            get { return m_serverPort; }
        }


        public override void OnInit()
        {
        }

        public override string OnGetNetContextMark()
        {
            if (m_clientMark == null)
            {
                return NET_CONTEXT_MARK_ONLY_ONE;
            }
            else
            {
                return m_clientMark;
            }

        }

        public override bool OnIsAuthNetMessage(NetMessage msg)
        {
            // A message counts as an authentication message only if its type was registered.
            if (m_isAuthingMessageTypes.Contains(msg.MessageId))
            {
                return true;
            }

            return false;
        }


        public override void OnBeforeCheckNetContextWaitSendMessage()
        {
        }

        public void SetClientMark(string clientMark)
        {
            m_clientMark = clientMark;
        }


        public void SetServerIpAndPort(string ip, int port)
        {
            this.m_serverIP = ip;
            this.m_serverPort = port;
        }

        public void AddAuthingMessageType(MessageType messageType)
        {
            if (m_isAuthingMessageTypes.Contains(messageType))
            {
                // Registering the same type twice throws rather than adding a second entry.
                throw new System.Exception("Duplicate MessageType in m_isAuthingMessageTypes. " + messageType);
            }

            m_isAuthingMessageTypes.Add(messageType);
        }
    }
}
