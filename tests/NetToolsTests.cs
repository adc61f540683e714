/*
 * Round-trips NetMessages through NetTools' frame encoder and its incremental decoder. The decoder
 * keeps unfinished bytes in a MemoryStream passed by ref between reads. The tests cover several
 * frames arriving in one read, one frame split across reads, and frames that must be rejected on
 * either side: a bad flag, an oversized length, an unknown type, or a body too long to encode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ClientServerCommon;
using NetMessageCommon;
using Xunit;

namespace NetCommon.Tests
{
    public class NetToolsTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so types registered in one test don't
        /// carry over to the others.
        /// </summary>
        private MessageRegister m_register = new MessageRegister();

        /// <summary>
        /// Returns one buffer holding all the given messages' frames back to back, in argument
        /// order.
        /// </summary>
        private byte[] Encode(params NetMessage[] messages)
        {
            return NetTools.encodeNetMessage2StreamSendPackage(new List<NetMessage>(messages), m_register.ProbuffRegister).ToArray();
        }

        /// <summary>
        /// Decodes the first count bytes. stream carries leftover bytes of a partial frame into the
        /// next call and starts as null. The result holds only the frames that are complete so far.
        /// </summary>
        private List<NetMessage> Decode(byte[] bytes, int count, ref MemoryStream stream)
        {
            return NetTools.writeTempReceiveBuff(bytes, count, ref stream, "test", m_register.ProbuffRegister);
        }

        [Fact]
        public void TwoFramesInOneReadComeBackInOrder()
        {
            NetMessage heartBeat = new NetMessage(MessageType.NET_HEART_BEAT, new NetHeartBeat { timeStamp = "t1" });
            heartBeat.SerialNumber = 3;
            NetMessage sync = new NetMessage(MessageType.SYNC_LAST_SEND_SERIAL_NUMBER, new SyncLastSendSerialNumber { sendNetContextGuid = "g", lastSendSerialNumber = 7, lastSendMessageType = MessageType.CG_TEST });
            sync.SerialNumber = 4;
            // Serial numbers 3 and 4 were set by hand so the test can see they survive the round
            // trip.
            byte[] bytes = Encode(heartBeat, sync);

            MemoryStream stream = null;
            List<NetMessage> list = Decode(bytes, bytes.Length, ref stream);

            Assert.Equal(2, list.Count);
            Assert.Equal(MessageType.NET_HEART_BEAT, list[0].MessageId);
            Assert.Equal(3, list[0].SerialNumber);
            Assert.Equal("t1", ((NetHeartBeat)list[0].ProbuffObject).timeStamp);
            SyncLastSendSerialNumber syncBack = (SyncLastSendSerialNumber)list[1].ProbuffObject;
            Assert.Equal(4, list[1].SerialNumber);
            Assert.Equal(7, syncBack.lastSendSerialNumber);
            Assert.Equal(MessageType.CG_TEST, syncBack.lastSendMessageType);
            // Both frames were consumed whole, so no bytes are left waiting in the carry-over
            // stream.
            Assert.Equal(0, stream.Length);
        }

        [Fact]
        public void FrameSplitOverReadsWaitsForItsRest()
        {
            // The type is registered here so the decoder can map REGISTER_GAME_SERVER_CLIENT to
            // RegisterGameServerClient.
            m_register.ProbuffRegister.register(MessageType.REGISTER_GAME_SERVER_CLIENT, typeof(RegisterGameServerClient));
            byte[] bytes = Encode(new NetMessage(MessageType.REGISTER_GAME_SERVER_CLIENT, new RegisterGameServerClient { serverId = 12 }));

            MemoryStream stream = null;
            // The split at 3 ends the first read right after the flag byte and the two type bytes.
            // The split at 9 ends it past the first seven bytes. The same stream is reused for
            // both splits, so the first split must leave it empty or the second would decode
            // garbage.
            foreach (int split in new int[] { 3, 9 })
            {
                // An incomplete frame yields an empty list, and its bytes wait in stream until the
                // rest arrives.
                Assert.Empty(Decode(bytes, split, ref stream));
                byte[] rest = new byte[bytes.Length - split];
                Array.Copy(bytes, split, rest, 0, rest.Length);
                List<NetMessage> list = Decode(rest, rest.Length, ref stream);

                Assert.Single(list);
                Assert.Equal(12, ((RegisterGameServerClient)list[0].ProbuffObject).serverId);
            }
        }

        [Fact]
        public void UnreadableFramesThrow()
        {
            MemoryStream stream = null;
            // This is a hand-built seven-byte header: the flag, a ushort type at offset 1 and an
            // int length at offset 3. The length is 102401, one more than 102400, so it must be
            // rejected before any body is read.
            byte[] oversized = new byte[7];
            oversized[0] = NetTools.MESSAGE_FLAG;
            BitConverter.GetBytes((ushort)MessageType.NET_HEART_BEAT).CopyTo(oversized, 1);
            BitConverter.GetBytes(102400 + 1).CopyTo(oversized, 3);
            Assert.Throws<Exception>(() => Decode(oversized, oversized.Length, ref stream));

            // Each case starts from a null stream so that bytes left by the previous throw can't
            // affect it.
            stream = null;
            byte[] badFlag = Encode(new NetMessage(MessageType.NET_HEART_BEAT, new NetHeartBeat { timeStamp = "t" }));
            // Overwriting the leading MESSAGE_FLAG byte makes the frame start with something the
            // decoder doesn't accept.
            badFlag[0] = 0;
            Assert.Throws<Exception>(() => Decode(badFlag, badFlag.Length, ref stream));

            stream = null;
            // Encoding succeeds under CG_TEST, but this register was given no type for it here, so
            // decoding has to throw.
            byte[] unregistered = Encode(new NetMessage(MessageType.CG_TEST, new NetHeartBeat { timeStamp = "t" }));
            Assert.Throws<Exception>(() => Decode(unregistered, unregistered.Length, ref stream));

            // A 102400-character timestamp pushes the body past what a frame may carry, so the
            // failure happens already when encoding.
            NetMessage tooLong = new NetMessage(MessageType.NET_HEART_BEAT, new NetHeartBeat { timeStamp = new string('x', 102400) });
            Assert.Throws<Exception>(() => Encode(tooLong));
        }
    }
}
