using System;
using System.IO;
using Alvario.Infrastructure.Interfaces;

namespace Alvario.Modules.Logging.Loggers
{
    /// <summary>
    /// One log per logger type T: lines go to Logs/&lt;T's name&gt;.log beside the program, one
    /// line a call, "[time] LEVEL message", followed by the exception when one is given.
    /// </summary>
    public abstract class LoggerBase<T> : ILogger where T : LoggerBase<T>, new()
    {
        private static readonly Lazy<T> current = new Lazy<T>(() => new T());
        private readonly object fileLock = new object();
        private string fileName = typeof(T).Name + ".log";

        public static T Current => current.Value;

        public string FilePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", this.fileName);

        /// <summary>
        /// Later lines go to a file of their own, named with the time of this call.
        /// </summary>
        public void WriteToNewFile()
        {
            lock (this.fileLock)
            {
                this.fileName = typeof(T).Name + DateTime.Now.ToString("_yyyyMMdd_HHmmss_fff") + ".log";
            }
        }

        public void LogDebug(string message) => this.Write("DEBUG", message, null);
        public void LogDebug(string message, Exception exception) => this.Write("DEBUG", message, exception);
        public void LogError(string message) => this.Write("ERROR", message, null);
        public void LogError(string message, Exception exception) => this.Write("ERROR", message, exception);
        public void LogFatal(string message) => this.Write("FATAL", message, null);
        public void LogFatal(string message, Exception exception) => this.Write("FATAL", message, exception);
        public void LogInfo(string message) => this.Write("INFO", message, null);
        public void LogInfo(string message, Exception exception) => this.Write("INFO", message, exception);
        public void LogWarning(string message) => this.Write("WARN", message, null);
        public void LogWarning(string message, Exception exception) => this.Write("WARN", message, exception);

        /// <summary>
        /// A log that cannot be written never stops its caller.
        /// </summary>
        private void Write(string level, string message, Exception exception)
        {
            string line = string.Format("[{0:yyyy-MM-dd HH:mm:ss.fff}] {1} {2}{3}{4}", DateTime.Now, level, message,
                exception == null ? string.Empty : Environment.NewLine, exception);

            lock (this.fileLock)
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(this.FilePath));
                    File.AppendAllText(this.FilePath, line + Environment.NewLine);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
