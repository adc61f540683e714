/*
 * Accumulates the count, sum, minimum and maximum of timing values fed through AddRecord, and
 * derives the average on demand.
 */
using System;

namespace CommonDll.CommonUtils.Profermance
{
    public class ProfermanceStatistics
    {
        private double m_totalTime = 0;
        private int m_totalCount = 0;
        /// <summary>
        /// Min starts at Double.MaxValue and max at Double.MinValue, the most negative double, so
        /// the first record replaces both. Before any record, MinTime and MaxTime return these
        /// sentinels.
        /// </summary>
        private double m_minTime = Double.MaxValue;
        private double m_maxTime = Double.MinValue;

        public double TotalTime { get { return m_totalTime; } }
        public int TotalCount { get { return m_totalCount; } }
        public double MinTime { get { return m_minTime; } }
        public double MaxTime { get { return m_maxTime; } }
        public double AverageTime
        {
            get
            {
                if( m_totalCount == 0 )
                {
                    return 0;
                }
                else
                {
                    return m_totalTime / m_totalCount;
                }
            }
        }

        /// <summary>
        /// Example: records 5, 2 and 9 give count 3, total 16, min 2, max 9 and an average of 16 /
        /// 3 ≈ 5.33.
        /// </summary>
        public void AddRecord(double time)
        {
            m_totalCount++;
            m_totalTime += time;

            m_minTime = (time < this.MinTime) ? time : this.MinTime;
            m_maxTime = (time > this.MaxTime) ? time : this.MaxTime;
        }

        public void Reset()
        {
            m_totalTime = 0;
            m_totalCount = 0;
            m_minTime = Double.MaxValue;
            m_maxTime = Double.MinValue;
        }
    }
}
