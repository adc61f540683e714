/*
 * Checks that a struct written with ProcessMessageUtil.SetShareMem under a unique name can be read
 * in a separate process. The test starts the test assembly itself with the readsharemem argument
 * and compares what that process prints.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Xunit;

namespace NetCommon.Tests
{
    public class ShareMemTests
    {
        /// <summary>
        /// Sequential layout keeps the int and double at the same offsets in both processes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ShareData
        {
            public int Id;
            public double Value;
        }

        [Fact]
        public void SetShareMemIsReadByAnotherProcess()
        {
            string name = "test_" + Guid.NewGuid().ToString("N");
            Assert.True(ProcessMessageUtil.SetShareMem(name, new ShareData { Id = 42, Value = 2.5 }));

            // Running the test assembly through dotnet enters Program.Main, which reads the named
            // block and prints "Id Value".
            ProcessStartInfo startInfo = new ProcessStartInfo("dotnet");
            startInfo.ArgumentList.Add(typeof(Program).Assembly.Location);
            startInfo.ArgumentList.Add("readsharemem");
            startInfo.ArgumentList.Add(name);
            startInfo.RedirectStandardOutput = true;
            using (Process process = Process.Start(startInfo))
            {
                // Standard output is read to the end before WaitForExit, so a full pipe can't
                // stall the child process.
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(0, process.ExitCode);
                // EndsWith tolerates any earlier output lines, as long as the last one is the
                // struct's values.
                Assert.EndsWith("42 2.5", output.Trim());
            }
        }
    }
}
