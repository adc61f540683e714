/*
 * Tests NetContextManager.Bind when a context with the same mark already exists but was never
 * authenticated, and checks that queueing a message before any socket exists still numbers it.
 */
using ClientServerCommon;
using NetMessageCommon;
using ServerCommon;
using Xunit;

namespace NetCommon.Tests
{
    public class NetContextTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void BindAgainstAnOldContextNotYetAuthedKeepsTheOldOneInTheMap(bool isReconnect)
        {
            // Both contexts carry the mark "GameServer9", so the second collides with the first in
            // the manager's map.
            NetContextManager manager = new NetContextManager();
            GameServerNetContext oldNetContext = new GameServerNetContext("GameServer9");
            manager.AddNetContext(oldNetContext);
            GameServerNetContext netContext = new GameServerNetContext("GameServer9");

            NetContext bindNetContext;
            // Bind fails in both the reconnect and the fresh case. The old context stays
            // registered under the mark, and the new context goes onto WaitRemoveNetContextList
            // with status WaitRemove.
            Assert.False(manager.Bind(netContext, null, true, isReconnect, out bindNetContext));

            Assert.Same(oldNetContext, manager.GetNetContext("GameServer9"));
            Assert.Equal(new NetContext[] { netContext }, manager.WaitRemoveNetContextList);
            Assert.Equal(NetContextStatus.WaitRemove, netContext.NetContextStatus);
        }

        [Fact]
        public void MessageQueuedBeforeTheContextHasASocketGetsItsSerialNumber()
        {
            GameServerNetContext netContext = new GameServerNetContext("GameServer9");
            NetMessage netMessage = new NetMessage(MessageType.CG_TEST, new CardSlotInfo { Id = 1 });

            // The context has no socket yet, so the message is held in WaitSendMessage. It is
            // still given serial number 1 at queue time.
            netContext.sendNetMessage(netMessage, false);

            Assert.Equal(1, netMessage.SerialNumber);
            Assert.Same(netMessage, Assert.Single(netContext.WaitSendMessage));
        }
    }
}
