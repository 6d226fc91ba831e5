using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Alvario.Infrastructure.GoogleAnalytics;
using Alvario.Infrastructure.Interfaces;
using Microsoft.Win32;

namespace Alvario.Modules.DebugMode
{
    /// <summary>
    /// Debug mode is on where the machine's GAForecast "Debug" value is 1 (Common.DebugMode).
    /// Only then are the Load switches read from, and kept in, HKCU\SOFTWARE\GAForecast\DebugMode,
    /// and only then does the debug-mode window open; otherwise every switch stays off.
    /// </summary>
    public class DebugModeOperation : IDebugModeOperation
    {
        private const string StoreKey = @"SOFTWARE\GAForecast\DebugMode";
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event EventHandler<GALogEventArgs> GALogStatusChange;

        public bool IsDebugMode { get; private set; }
        public bool IsDebugModeVisible => this.IsDebugMode;

        public bool LoadIsUseGaCode { get => this.Get<bool>(); set => this.Set(value); }
        public string LoadGaCode { get => this.Get<string>(); set => this.Set(value); }
        public bool LoadIsUseMixPanelCode { get => this.Get<bool>(); set => this.Set(value); }
        public string LoadMixPanelCode { get => this.Get<string>(); set => this.Set(value); }
        public bool LoadIsEnableGaLog { get => this.Get<bool>(); set => this.Set(value); }
        public bool LoadIsEnableMixpanelLog { get => this.Get<bool>(); set => this.Set(value); }
        public bool LoadIsEnableDataHubLog { get => this.Get<bool>(); set => this.Set(value); }
        public bool LoadIsCrashMe { get => this.Get<bool>(); set => this.Set(value); }
        public bool LoadIsTestUpdate { get => this.Get<bool>(); set => this.Set(value); }
        public bool LoadIsFakeClean { get => this.Get<bool>(); set => this.Set(value); }
        public bool LoadIsDebugRemoteConfiguration { get => this.Get<bool>(); set => this.Set(value); }
        public bool LoadIsUseFakeMyComputerResults { get => this.Get<bool>(); set => this.Set(value); }
        public long LoadFakeMyComputerResultsSize { get => this.Get<long>(); set => this.Set(value); }
        public bool LoadIsDetailedOutputOnMyComputerClean { get => this.Get<bool>(); set => this.Set(value); }

        public void Initialize()
        {
            this.IsDebugMode = global::Common.DebugMode.IsGADebug();
        }

        /// <summary>
        /// Reads the stored switches; a value that does not fit its switch is left off.
        /// </summary>
        public void Run()
        {
            if (!this.IsDebugMode)
            {
                return;
            }

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(StoreKey))
            {
                if (key == null)
                {
                    return;
                }

                foreach (var property in this.GetType().GetProperties())
                {
                    object stored = property.Name.StartsWith("Load") ? key.GetValue(property.Name) : null;

                    try
                    {
                        if (stored != null)
                        {
                            this.values[property.Name] = Convert.ChangeType(stored, property.PropertyType);
                        }
                    }
                    catch (FormatException)
                    {
                    }
                }
            }
        }

        public void ShowDebugModeWindow()
        {
            if (this.IsDebugMode)
            {
                new DebugModeWindow { DataContext = this }.ShowDialog();
            }
        }

        /// <summary>
        /// Part of the licence gate: nothing in this module unlocks it, so it reports not activated.
        /// </summary>
        public bool CheckActivation() => false;

        public void SetGaLog(bool value)
        {
            this.LoadIsEnableGaLog = value;
            this.GALogStatusChange?.Invoke(this, new GALogEventArgs(value));
        }

        private T Get<T>([CallerMemberName] string name = null)
        {
            return this.IsDebugMode && this.values.TryGetValue(name, out object value) ? (T)value : default(T);
        }

        private void Set<T>(T value, [CallerMemberName] string name = null)
        {
            if (!this.IsDebugMode)
            {
                return;
            }

            this.values[name] = value;

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(StoreKey))
            {
                key.SetValue(name, Convert.ToString(value) ?? string.Empty);
            }
        }
    }
}
