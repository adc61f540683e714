/*
 * Checks that LogUtilServer.All, once given a directory and module name, drops lines below the set
 * level and writes the rest to a dated file in that directory. The test writes one line at each
 * level, reads the file back and looks for the expected text. It resets the level afterwards
 * because the logger is static and shared with every other test.
 */
using System;
using System.IO;
using NetMessageCommon;
using Xunit;

namespace NetCommon.Tests
{
    public class LogTests
    {
        [Fact]
        public void AfterInitLinesAtOrAboveTheLevelGoToTheFile()
        {
            // A fresh GUID-named directory keeps this run's log file apart from files left by
            // earlier runs.
            string directory = Path.Combine(Path.GetTempPath(), "logtest_" + Guid.NewGuid().ToString("N"));
            try
            {
                LogUtilServer.All.Init(directory, "module", true);
                LogUtilServer.All.SetLogLevel(LogLevel.Warning);
                Assert.Equal(LogLevel.Warning, LogUtilServer.LogLevelSetting);

                LogUtilServer.All.Debug("debug line");
                LogUtilServer.All.InfoFormat("info {0}", "line");
                LogUtilServer.All.Warning("warning line");
                LogUtilServer.All.ErrorFormat("error {0}", "formatted");
                LogUtilServer.All.Error("error with exception", new InvalidOperationException("the cause"));

                // The file name is the module name, an underscore, today's date as yyyyMMdd and
                // ".log", for example module_20240131.log.
                string path = Path.Combine(directory, "module_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
                string text;
                // FileShare.ReadWrite lets this reader open the file even while another handle has
                // it open for writing.
                using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    text = reader.ReadToEnd();
                }
                Assert.DoesNotContain("debug line", text);
                Assert.DoesNotContain("info line", text);
                // Two spaces follow the bracketed level tag in the expected line format.
                Assert.Contains("[WARNING]  warning line", text);
                Assert.Contains("[ERROR]  error formatted", text);
                // The exception passed to Error has its message written into the file too.
                Assert.Contains("the cause", text);
            }
            finally
            {
                // Puts the shared static logger back to Info so later tests aren't limited to
                // warnings.
                LogUtilServer.All.SetLogLevel(LogLevel.Info);
            }
        }
    }
}
