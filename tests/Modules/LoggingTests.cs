using System;
using System.IO;
using Alvario.Modules.Logging.Loggers;
using Xunit;

namespace Tests.Modules
{
    public class LoggingTests
    {
        [Fact]
        public void LogInfoAndLogError_AppendTheirLinesToTheLoggersFile()
        {
            string info = "info " + Guid.NewGuid();
            string error = "error " + Guid.NewGuid();

            LoggerCmpc.Current.LogInfo(info);
            LoggerCmpc.Current.LogError(error, new InvalidOperationException("the cause"));

            string log = File.ReadAllText(LoggerCmpc.Current.FilePath);
            Assert.EndsWith("LoggerCmpc.log", LoggerCmpc.Current.FilePath);
            Assert.Contains("INFO " + info + Environment.NewLine, log);
            Assert.Contains("ERROR " + error + Environment.NewLine + "System.InvalidOperationException: the cause", log);
        }
    }
}
