using System;
using System.Threading;
using Xunit;

// The tests share static state (XServiceManager.Instance, SocketConstant.SocketModuleType, the listener's listen socket).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NetCommon.Tests
{
    /// <summary>
    /// Started by ShareMemTests as a second process: prints what GetShareMem reads from the block named in args[1].
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "readsharemem")
            {
                ShareMemTests.ShareData data = ProcessMessageUtil.GetShareMem<ShareMemTests.ShareData>(args[1]);
                Console.WriteLine(data.Id + " " + data.Value);
                return 0;
            }
            return 1;
        }
    }

    /// <summary>
    /// Waits for a condition with a bounded poll, then asserts it.
    /// </summary>
    static class Poll
    {
        public static void Until(Func<bool> condition, int timeoutMilliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMilliseconds);
            while (!condition() && DateTime.Now < end)
            {
                Thread.Sleep(10);
            }
            Assert.True(condition());
        }
    }
}
