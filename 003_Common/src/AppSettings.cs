using System;

namespace Common
{
    /// <summary>
    /// Process-wide state of the running program.
    /// </summary>
    public class AppSettings
    {
        public static AppSettings Instance { get; } = new AppSettings();

        private AppSettings()
        {
        }

        /// <summary>
        /// True once the process has begun to shut down, when the logger writes nothing more.
        /// </summary>
        public bool isFastExitRequested()
        {
            return Environment.HasShutdownStarted || AppDomain.CurrentDomain.IsFinalizingForUnload();
        }
    }
}
