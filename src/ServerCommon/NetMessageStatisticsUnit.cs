/*
 * Counts Record calls in a rolling window of about one second. The window restarts on the first
 * call after more than 1 second has passed, so CountInSecond reports the calls since the window
 * began, e.g. 3 calls and then one 1.5 s later gives 1.
 */
using System;

namespace ServerCommon
{
    public class NetMessageStatisticsUnit
    {
        private int m_countInSecond = 0;

        public int CountInSecond
        {
            get { return m_countInSecond; }
        }

        private DateTime m_lastCounterStartTime = DateTime.MinValue;
        public void Record()
        {
            DateTime now = TimeUtil.NowDateTime();

            // The very first call opens the window, and the increment below makes its count 1.
            if (m_lastCounterStartTime == DateTime.MinValue)
            {
                m_lastCounterStartTime = now;
            }
            else
            {
                double intervalTime = TimeUtil.TimeSpanInSecond(m_lastCounterStartTime, now);
                if (intervalTime > 1.0)
                {
                    m_countInSecond = 0;
                    m_lastCounterStartTime = now;
                }
            }
            ++m_countInSecond;
        }

    }
}
