/*
 * Checks three statistics helpers: per-type message counts with a frequency limit, named timing
 * records kept by a shared singleton manager, and probes that time start/stop pairs. The manager
 * test relies on a unique name because the singleton keeps its records across tests.
 */
using System;
using System.Threading;
using CommonDll.CommonUtils.Profermance;
using NetMessageCommon;
using ServerCommon;
using Xunit;

namespace NetCommon.Tests
{
    public class StatisticsTests
    {
        [Fact]
        public void NetMessageStatisticsCountsEachTypeAndReportsTheOneOverLimit()
        {
            NetMessageStatistics statistics = new NetMessageStatistics();
            for (int i = 0; i < 3; i++)
            {
                statistics.Record(MessageType.CG_TEST);
            }
            statistics.Record(MessageType.GC_TEST);

            Assert.Equal(3, statistics.CountInSecond(MessageType.CG_TEST));
            Assert.Equal(1, statistics.CountInSecond(MessageType.GC_TEST));
            Assert.Equal(0, statistics.CountInSecond(MessageType.CG_LOGIN));

            MessageType overType;
            // With a limit of 2, CG_TEST's count of 3 is reported as over; with a limit of 3
            // nothing is, so only a count strictly greater than the limit trips it.
            Assert.True(statistics.HasOverReceiveFrequencyLimit(2, out overType));
            Assert.Equal(MessageType.CG_TEST, overType);
            Assert.False(statistics.HasOverReceiveFrequencyLimit(3, out overType));
        }

        [Fact]
        public void ProfermanceStatisticsMangerAccumulatesByName()
        {
            // A fresh Guid keeps this name's records apart from any other test using the same
            // singleton.
            string name = "test " + Guid.NewGuid();
            ProfermanceStatisticsManger.Instance.AddRecord(name, 5);
            ProfermanceStatisticsManger.Instance.AddRecord(name, 2);
            ProfermanceStatisticsManger.Instance.AddRecord(name, 9);

            ProfermanceStatistics statistics = ProfermanceStatisticsManger.Instance.Get(name);
            Assert.Equal(3, statistics.TotalCount);
            Assert.Equal(2, statistics.MinTime);
            Assert.Equal(9, statistics.MaxTime);
            // The three records 5, 2 and 9 sum to 16, so the average is 16/3, compared to six
            // decimal places.
            Assert.Equal(16.0 / 3, statistics.AverageTime, 6);

            // The statistics object fetched earlier shows the reset, so Get hands back the same
            // instance that Reset clears.
            ProfermanceStatisticsManger.Instance.Reset(name);
            Assert.Equal(0, statistics.AverageTime);
            Assert.Equal(double.MaxValue, statistics.MinTime);
        }

        [Fact]
        public void ProfermanceManagerRecordsEachStartStopPair()
        {
            ProfermanceManager manager = new ProfermanceManager();
            // Stopping a probe that was never started throws.
            Assert.Throws<Exception>(() => manager.StopProbe("p"));

            manager.StartProbe("p");
            Assert.Throws<Exception>(() => manager.StartProbe("p"));
            Thread.Sleep(20);
            manager.StopProbe("p");
            // A second stop with no start in between neither throws nor adds a record, which is
            // why only two numbered entries appear below.
            manager.StopProbe("p");
            manager.StartProbe("p");
            Thread.Sleep(20);
            manager.StopProbe("p");

            Assert.True(manager.HasProbe("p"));
            // Two 20 ms sleeps give a lower bound of 40; the wide upper bound allows for a slow
            // machine.
            Assert.InRange(manager.TotalElapsed("p"), 40, 10000);
            Assert.Contains("SerialNubmer = 2", manager.ToString());
            Assert.DoesNotContain("SerialNubmer = 3", manager.ToString());
        }
    }
}
