namespace CleanMyPC.Common
{
    using System;
    using Alvario.Common.GoogleAnalytics;
    using Alvario.Infrastructure;
    using DevMateKit.DMActivation.API;
    using Microsoft.Win32;

    /// <summary>
    /// The program's licence gate over the DevMateKit activation framework: every answer on
    /// activation, trial and subscription is the framework's, and an attempt is reported to
    /// ActivationCompleted whatever its outcome.
    /// </summary>
    public static class ActivationApp
    {
        /// <summary>
        /// The value under the program's registry key where an older version kept its licence key.
        /// </summary>
        private const string OldKeyValueName = "LicenseKey";

        /// <summary>
        /// Raised when the activation state may have changed, so views re-read it.
        /// </summary>
        public static event EventHandler ActivationStatusChanged;

        /// <summary>
        /// Called with the outcome of each ActivateCore, on the thread that ran it.
        /// </summary>
        internal static Action<ActivationEventArgs> ActivationCompleted { get; set; }

        /// <summary>
        /// Set once the first activation window has played its start animation.
        /// </summary>
        public static bool RunFirstStartAnimationDone { get; set; }

        public static bool IsActivated => ActivationFramework.Current.IsActivated;

        public static bool IsTrial()
        {
            return ActivationFramework.Current.IsTrial;
        }

        public static bool HasSubscription()
        {
            return ActivationFramework.Current.HasSubscription;
        }

        public static bool HasActiveLicence()
        {
            return IsActivated;
        }

        /// <summary>
        /// The activation date as the program shows it, empty when there is none.
        /// </summary>
        public static string GetActivationDateKey()
        {
            DateTime? date = ActivationFramework.Current.ActivationDate;
            return date.HasValue ? date.Value.ToShortDateString() : string.Empty;
        }

        /// <summary>
        /// Hands the key to the framework; a universal key (isUks) also carries the user's first and
        /// last name and e-mail.
        /// </summary>
        public static void ActivateCore(ScreensAnalytics screen, string eventLabel, string key, string firstName, string lastName, string email, bool isUks = false)
        {
            AnalyticsTracker.Current.SendEvent(screen, CategoryAnalytics.Activation, ActionAnalytics.Activation, eventLabel);

            string name = isUks ? (firstName + " " + lastName).Trim() : null;
            ActivationResult result = ActivationFramework.Current.Activate(key, name, isUks ? email : null);
            var args = new ActivationEventArgs(result.Activated, result.Message, result.Error, null)
            {
                ServerErrorType = result.ServerError
            };

            if (result.Activated)
            {
                OnActivationStatusChanged();
            }

            ActivationCompleted?.Invoke(args);
        }

        public static void DeActivate()
        {
            ActivationFramework.Current.Deactivate();
            OnActivationStatusChanged();
        }

        /// <summary>
        /// A key an older version left in the registry is handed to the framework once, while the
        /// program is not activated; the framework accepts or refuses it like any other key.
        /// </summary>
        public static void CheckOldKey()
        {
            if (IsActivated)
            {
                return;
            }

            string oldKey = null;
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\SelbeTo\\" + Constants.CMPCRegistryPath))
                {
                    oldKey = key?.GetValue(OldKeyValueName) as string;
                }
            }
            catch
            {
            }

            if (!string.IsNullOrWhiteSpace(oldKey) && ActivationFramework.Current.Activate(oldKey, null, null).Activated)
            {
                OnActivationStatusChanged();
            }
        }

        /// <summary>
        /// After a language change the views re-read their activation texts.
        /// </summary>
        public static void RefreshUI()
        {
            OnActivationStatusChanged();
        }

        private static void OnActivationStatusChanged()
        {
            ActivationStatusChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
