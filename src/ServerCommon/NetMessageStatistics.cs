/*
 * Counts received messages by type, all under one lock on the dictionary. A unit is created at the
 * first Record of its type, and every read goes through the unit's CountInSecond.
 */
using System.Collections.Generic;
using NetMessageCommon;

namespace ServerCommon
{
    /// <summary>
    /// One NetMessageStatisticsUnit for each message type seen.
    /// </summary>
    public class NetMessageStatistics
    {
        private Dictionary<MessageType, NetMessageStatisticsUnit> m_units = new Dictionary<MessageType, NetMessageStatisticsUnit>();

        public void Record(MessageType messageType)
        {
            lock (m_units)
            {
                NetMessageStatisticsUnit unit;
                if (!m_units.TryGetValue(messageType, out unit))
                {
                    unit = new NetMessageStatisticsUnit();
                    m_units.Add(messageType, unit);
                }
                unit.Record();
            }
        }

        public int CountInSecond(MessageType messageType)
        {
            lock (m_units)
            {
                NetMessageStatisticsUnit unit;
                if (m_units.TryGetValue(messageType, out unit))
                {
                    return unit.CountInSecond;
                }
                // A type never recorded counts 0.
                return 0;
            }
        }

        /// <summary>
        /// True when a message type has come more than limit times within its second; messageType tells which.
        /// </summary>
        public bool HasOverReceiveFrequencyLimit(int limit, out MessageType messageType)
        {
            lock (m_units)
            {
                // The first type over the limit in dictionary order is reported; with a limit of
                // 10, a count of 11 returns true and 10 does not.
                foreach (var pair in m_units)
                {
                    if (pair.Value.CountInSecond > limit)
                    {
                        messageType = pair.Key;
                        return true;
                    }
                }
            }
            // UNDEFINE is the out value when no type is over the limit.
            messageType = MessageType.UNDEFINE;
            return false;
        }
    }
}
