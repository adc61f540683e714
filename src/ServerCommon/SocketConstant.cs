/*
 * Shared static settings for the socket layer, plus range checks that sort message types into
 * bands. Times are in seconds, as they are compared with TimeUtil.TimeSpanInSecond, and the fields
 * are public and mutable, so changes affect every context.
 */
using NetMessageCommon;

namespace ServerCommon
{
    public class SocketConstant
    {
        public static SocketModuleType SocketModuleType = SocketModuleType.AsyncEvent;


        public static bool IS_NET_BASE_MESSAGE_BASE(MessageType messageType)
        {
            // Both range checks are inclusive at both ends; NET_BASE types are exempt from serial
            // numbering and send caching in NetContext.
            if (messageType >= MessageType.NET_BASE_MESSAGE_BASE_MIN)
            {
                if (messageType <= MessageType.NET_BASE_MESSAGE_BASE_MAX)
                {
                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Only types in this band are copied into NetContext.CachedSendMessage.
        /// </summary>
        public static bool IS_CG_MESSAGE_BASE_GAME(MessageType messageType)
        {
            if (messageType >= MessageType.CG_MESSAGE_BASE_MIN_GAME)
            {
                if (messageType <= MessageType.CG_MESSAGE_BASE_MAX_GAME)
                {
                    return true;
                }
            }

            return false;

        }


        public static double HeartBeatIntervalTime = 30;
        public static double HeartBeatLimitPeriod = 3;
        public static double DelayWarningTime = 2; // （HeartBeatLimitPeriod的三分之二）


        public static double HeartBeatFeedbackTimeOut = 5;
        /// <summary>
        /// 超时移除
        /// </summary>
        public static double NetContextSocketInfoDisconnectTimeOutLimit = 10;
        /// <summary>
        /// 超时移除
        /// </summary>
        public static double NetContextRemoveTimeOutLimit = 1;

        /// <summary>
        /// Passed to the CycleList in each NetContext constructor.
        /// </summary>
        public static int NetContextTempCachedSendMessageMaxSize = 100;
    }
}
