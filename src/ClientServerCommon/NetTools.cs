/*
 * Turns a list of NetMessages into one byte stream for sending, and received bytes back into
 * NetMessages. Encoding serializes each body with protobuf-net and writes the header fields with
 * BinaryWriter. Decoding reads the same fields with BitConverter and looks each id up in
 * probuffRegister to pick the protobuf type. The caller keeps tempReceiveStream between reads, so
 * a frame split across reads is decoded once its last byte arrives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NetMessageCommon;

namespace ClientServerCommon
{
    /// <summary>
    /// Frames messages for the socket. A frame is a flag byte, the message id (2 bytes), the content length (4 bytes),
    /// then the content: the serial number (4 bytes) followed by the protobuf body.
    /// </summary>
    public class NetTools
    {
        public static readonly byte MESSAGE_FLAG = 0x5A;
        /// <summary>
        /// The length of the header before the content: flag, id and content length.
        /// </summary>
        static readonly int MESSAGE_HEAD_LEN = SocketParam.MESSAGE_FLAG_LEN_LEN + SocketParam.MESSAGE_ID_LEN + SocketParam.MESSAGE_CONTENT_LEN_LEN;
        static readonly int SERIAL_NUMBER_LEN = 4;

        public static MemoryStream encodeNetMessage2StreamSendPackage(List<NetMessage> netMessageList, RegisterAble<MessageType, Type> probuffRegister)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            foreach (NetMessage netMessage in netMessageList)
            {
                MemoryStream body = new MemoryStream();
                ProtoBuf.Serializer.NonGeneric.Serialize(body, netMessage.ProbuffObject);
                // The content length counts the serial number and the body; a 10-byte body gives
                // 14.
                int contentLength = SERIAL_NUMBER_LEN + (int)body.Length;
                // The check comes before any header byte is written, so a message that is too long
                // throws without writing any part of its own frame.
                if (contentLength > SocketParam.MAX_MESSAGE_LEN)
                {
                    throw new Exception("encodeNetMessage2StreamSendPackage() error. message too long. " + netMessage.ToString() + " contentLength = " + contentLength);
                }
                writer.Write(MESSAGE_FLAG);
                writer.Write((ushort)netMessage.MessageId);
                writer.Write(contentLength);
                writer.Write(netMessage.SerialNumber);
                // GetBuffer can be longer than the stream, so only Length bytes are copied.
                writer.Write(body.GetBuffer(), 0, (int)body.Length);
            }
            writer.Flush();
            return stream;
        }

        /// <summary>
        /// Appends the bytes read to tempReceiveStream and returns every whole frame in it; a partial frame stays there
        /// for the next read. A frame that can't be read throws.
        /// </summary>
        public static List<NetMessage> writeTempReceiveBuff(byte[] receiveBuff, int receiveNumber, ref MemoryStream tempReceiveStream, string flag, RegisterAble<MessageType, Type> probuffRegister)
        {
            // On the first call the stream is created here; ref lets the method hand the caller a
            // new stream at the end.
            if (tempReceiveStream == null)
            {
                tempReceiveStream = new MemoryStream();
            }
            // Seeking to the end appends the new bytes after a partial frame left from the last
            // call.
            tempReceiveStream.Seek(0, SeekOrigin.End);
            tempReceiveStream.Write(receiveBuff, 0, receiveNumber);

            List<NetMessage> list = new List<NetMessage>();
            byte[] buff = tempReceiveStream.GetBuffer();
            int length = (int)tempReceiveStream.Length;
            int offset = 0;
            // A frame is read only once its whole header has arrived, since the content length is
            // in the header.
            while (length - offset >= MESSAGE_HEAD_LEN)
            {
                if (buff[offset] != MESSAGE_FLAG)
                {
                    throw new Exception(flag + " writeTempReceiveBuff() error. bad message flag = " + buff[offset]);
                }
                MessageType messageId = (MessageType)BitConverter.ToUInt16(buff, offset + SocketParam.MESSAGE_FLAG_LEN_LEN);
                int contentLength = BitConverter.ToInt32(buff, offset + SocketParam.MESSAGE_FLAG_LEN_LEN + SocketParam.MESSAGE_ID_LEN);
                // A content length below the serial number's 4 bytes or over the maximum throws at
                // once rather than waiting for more bytes.
                if (contentLength < SERIAL_NUMBER_LEN || contentLength > SocketParam.MAX_MESSAGE_LEN)
                {
                    throw new Exception(flag + " writeTempReceiveBuff() error. bad content length = " + contentLength + " messageId = " + messageId);
                }
                // When the content has not fully arrived, decoding stops and the frame stays in
                // the stream from offset on.
                if (length - offset < MESSAGE_HEAD_LEN + contentLength)
                {
                    break;
                }
                Type type = probuffRegister.getByKey(messageId);
                if (type == null)
                {
                    throw new Exception(flag + " writeTempReceiveBuff() error. messageId isn't registered. messageId = " + messageId);
                }
                int contentOffset = offset + MESSAGE_HEAD_LEN;
                // The body view skips the serial number; a content length of 14 gives a 10-byte
                // body.
                MemoryStream body = new MemoryStream(buff, contentOffset + SERIAL_NUMBER_LEN, contentLength - SERIAL_NUMBER_LEN);
                NetMessage netMessage = new NetMessage(messageId, ProtoBuf.Serializer.NonGeneric.Deserialize(type, body));
                netMessage.SerialNumber = BitConverter.ToInt32(buff, contentOffset);
                list.Add(netMessage);
                offset = contentOffset + contentLength;
            }

            // The unread tail is copied to a fresh stream that replaces the caller's; for example,
            // with 30 bytes held and 21 consumed, 9 bytes remain for the next call.
            MemoryStream remain = new MemoryStream();
            remain.Write(buff, offset, length - offset);
            tempReceiveStream = remain;
            return list;
        }
    }
}
