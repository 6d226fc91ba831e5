namespace Alvario.Common
{
    using System;
    using Alvario.Common.RegistryUtilities;
    using Alvario.Infrastructure.Interfaces;
    using DevMateKit.DMUpdates.API;

    /// <summary>
    /// The program's side of the vendor framework that checks for updates and takes feedback.
    /// CheckUpdates hands on to the framework's updater (stubs/DevMateKit); the framework's
    /// stand-in has nothing CheckDevMate could start (see README). The first-start flag is the
    /// program's own, kept in its registry key.
    /// </summary>
    public class DevMateCmpc
    {
        private const string WasStartedValue = "WasStarted";

        private static readonly Lazy<DevMateCmpc> current = new Lazy<DevMateCmpc>(() => new DevMateCmpc());

        private readonly Lazy<bool> isFirstStart = new Lazy<bool>(() =>
        {
            bool firstStart = IsFirstStartCheck();
            RegistryHelper.SetDataValue(WasStartedValue, true);
            return firstStart;
        });

        public static DevMateCmpc Current => current.Value;

        public IDebugModeOperation DebugModeOperation { get; set; }

        /// <summary>
        /// Whether this run is the program's first; asking records the start, so later runs are not.
        /// </summary>
        public bool IsFirstStart => isFirstStart.Value;

        /// <summary>
        /// The interface language the framework's windows use.
        /// </summary>
        public string Localization { get; private set; }

        /// <summary>
        /// True while no run of the program has been recorded; records nothing itself.
        /// </summary>
        public static bool IsFirstStartCheck()
        {
            return !RegistryHelper.CheckBoolValue(WasStartedValue);
        }

        public void SetLocalization(string language)
        {
            Localization = language;
        }

        public void CheckDevMate()
        {
            // The framework's stand-in has no start-up check to hand this on to (see README).
        }

        public void CheckUpdates()
        {
            new UpdatesFramework().CheckUpdates();
        }
    }
}
