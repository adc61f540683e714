/*
 * Exercises the XService lifecycle through a minimal subclass that counts its runs and stops.
 * Start runs OnStart and, only if it succeeds, launches the work threads and registers the service
 * with XServiceManager.Instance. Stop or the manager's StopAll ends the service, and the thread
 * ids then drain as the threads exit. Each test removes its services from the static manager
 * afterwards.
 */
using System;
using System.Threading;
using ClientServerCommon;
using Xunit;

namespace NetCommon.Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// RunCount uses Interlocked because OnRun runs on every work thread at once. StartResult
        /// decides whether OnStart lets the start proceed.
        /// </summary>
        class CountingService : XService
        {
            public int RunCount = 0;
            public int StopCount = 0;
            public bool StartResult = true;

            public override bool OnStart() { return StartResult; }
            public override void OnStop() { StopCount++; }
            public override void OnRun() { Interlocked.Increment(ref RunCount); }
            public override void OnNewWorkThread(int threadId) { }
            public override XServiceType GetServiceType() { return XServiceType.SocketReceiver; }
        }

        [Fact]
        public void StartRunsWorkThreadsAndStopEndsThem()
        {
            CountingService service = new CountingService();
            // With two work threads, GetThreadIds reports two entries as soon as Start returns.
            service.InitWorkThreadCount(2);
            service.SetSleepTime(1);
            Assert.True(service.Start());
            Assert.True(service.IsRunning());
            Assert.Equal(2, service.GetThreadIds().Count);
            // A successful Start registers the instance with the shared manager.
            Assert.Same(service, XServiceManager.Instance.GetService(service));
            Poll.Until(() => service.RunCount > 0);

            service.Stop();
            Assert.False(service.IsRunning());
            Assert.Equal(1, service.StopCount);
            // Thread ids are removed only as each thread leaves its loop, which happens after Stop
            // returns, so the test polls rather than asserting at once.
            Poll.Until(() => service.GetThreadIds().Count == 0);
            // The manager is a static singleton, so stale entries would otherwise leak into later
            // tests.
            XServiceManager.Instance.RemoveService(service);
        }

        [Fact]
        public void ManyWorkThreadsLeaveTogetherAndEachIsRemoved()
        {
            CountingService service = new CountingService();
            // Sixty-four threads use the default sleep time and all exit together, so any lost
            // removal of a thread id would show up here.
            service.InitWorkThreadCount(64);
            Assert.True(service.Start());
            Poll.Until(() => service.RunCount > 0);

            service.Stop();
            // The loop spins without sleeping for up to 20 seconds while the threads remove their
            // ids.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (service.GetThreadIds().Count > 0 && DateTime.Now < end)
            {
            }
            Assert.Empty(service.GetThreadIds());
            XServiceManager.Instance.RemoveService(service);
        }

        [Fact]
        public void ServiceWhoseOnStartFailsIsNotStarted()
        {
            CountingService service = new CountingService();
            service.StartResult = false;
            Assert.False(service.Start());
            Assert.False(service.IsRunning());
            // When OnStart returns false, the service neither runs nor gets registered with the
            // manager.
            Assert.Null(XServiceManager.Instance.GetService(service));
        }

        [Fact]
        public void StopAllStopsEveryStartedService()
        {
            CountingService first = new CountingService();
            CountingService second = new CountingService();
            first.SetSleepTime(1);
            second.SetSleepTime(1);
            first.Start();
            second.Start();

            // StopAll reaches every registered service, so neither service needs its own Stop
            // call.
            XServiceManager.Instance.StopAll();

            Assert.False(first.IsRunning());
            Assert.False(second.IsRunning());
            Poll.Until(() => first.GetThreadIds().Count == 0 && second.GetThreadIds().Count == 0);
            XServiceManager.Instance.RemoveService(first);
            XServiceManager.Instance.RemoveService(second);
        }
    }
}
