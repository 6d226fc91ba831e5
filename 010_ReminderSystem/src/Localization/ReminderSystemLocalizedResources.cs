/*
 * Supplies the reminder UI's localized strings, loaded from XML resources embedded in this
 * assembly and chosen by a language code stored in the registry. CurrentCulture reads and caches
 * that code, Current lazily deserializes the matching resource, and LoadLocalizedResource fills
 * any string the chosen language leaves null with the "us" text. ReloadCurrentIfNeeded re-reads
 * the registry, swaps both cached values when the language changed, and pushes the new object to
 * the main window on its dispatcher thread.
 */
namespace ReminderSystem.Localization
{
    using Common;
    using Common.Globalization;
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Threading;

    public class ReminderSystemLocalizedResources
    {
        /// <summary>
        /// Cached instance for the active language; stays null until Current or
        /// ReloadCurrentIfNeeded loads one.
        /// </summary>
        private static ReminderSystemLocalizedResources current;
        /// <summary>
        /// Cached language code; ReloadCurrentIfNeeded compares the field itself, so a null here
        /// always counts as a change.
        /// </summary>
        private static string currentCulture;

        /// <summary>
        /// Gives the assembly that holds the resources, the base of each resource name, and the
        /// type whose properties get the English fallback.
        /// </summary>
        public static System.Type ThisType { get; } = typeof(ReminderSystemLocalizedResources);

        public static ReminderSystemLocalizedResources Current
        {
            get
            {
                // A null from LoadLocalizedResource is not cached, so every later access tries the
                // load again.
                if (current == null)
                {
                    current = LoadLocalizedResource(CurrentCulture);
                }
                return current;
            }
        }

        /// <summary>
        /// Reads the registry only on first use; later changes are picked up only through
        /// ReloadCurrentIfNeeded.
        /// </summary>
        public static string CurrentCulture =>
            (currentCulture ?? (currentCulture = GetLanguageFromInstall()));

        /// <summary>
        /// Each string property is filled from the culture's XML in LoadLocalizedResource, and in a
        /// non-"us" load any left null get the "us" value.
        /// </summary>
        public string SpecialOffer { get; set; }

        public string GetTheDiscount { get; set; }

        public string GetWhithDiscount { get; set; }

        public string ChristmasOfferTitle { get; set; }

        public string ChristmasOfferReminder { get; set; }

        public string ReminderContentRegularCleanup { get; set; }

        public string ReminderContentRegularCleanupWithSize { get; set; }

        public string ReminderHeaderRegularCleanup { get; set; }

        public string ReminderHeaderUninstallerFirstUse { get; set; }

        public string ReminderContentUninstallerFirstUse { get; set; }

        public string ActionButtonRemoveNow { get; set; }

        public string ActionButtonEmptyRecycleBin { get; set; }

        public string ActionButtonScanAutorun1 { get; set; }

        public string ActionButtonScanFilesWithoutSize { get; set; }

        public string ActionButtonScanFilesWithSize1 { get; set; }

        public string ActionButtonScanPrivacyData { get; set; }

        public string ActionButtonScanRegistry1 { get; set; }

        public string ActionButtonUninstall1 { get; set; }

        public string ActionChristmasSale { get; set; }

        public string B { get; set; }

        public string BFull { get; set; }

        public string Gb { get; set; }

        public string GbFull { get; set; }

        public string Kb { get; set; }

        public string KbFull { get; set; }

        public string Mb { get; set; }

        public string MbFull { get; set; }

        public string ReminderChristmasSale { get; set; }

        public string ReminderContentEmptyRecycleBin { get; set; }

        public string ReminderContentScanAutorun { get; set; }

        public string ReminderContentScanFilesWithoutSize { get; set; }

        public string ReminderContentScanFilesWithSize { get; set; }

        public string ReminderContentScanPrivacyData { get; set; }

        public string ReminderContentScanRegistry { get; set; }

        public string ReminderContentUninstall1 { get; set; }

        public string ReminderDontShowEmptyRecycleBin1 { get; set; }

        public string ReminderDontShowScanAutorun1 { get; set; }

        public string ReminderDontShowScanFiles1 { get; set; }

        public string ReminderDontShowScanPrivacyData1 { get; set; }

        public string ReminderDontShowScanRegistry1 { get; set; }

        public string ReminderDontShowUninstall1 { get; set; }

        public string ReminderHeaderAutorunItem { get; set; }

        public string ReminderHeaderChristmasSale { get; set; }

        public string ReminderHeaderEmptyRecycleBin1 { get; set; }

        public string ReminderHeaderPrivacyGuard { get; set; }

        public string ReminderHeaderRegistryMonitor { get; set; }

        public string ReminderHeaderTimeToClean { get; set; }

        public string ReminderHeaderUninstall { get; set; }

        public string ZeroBytesCount { get; set; }

        public string ZeroBytesCountFull { get; set; }

        public string DeviceCleanup { get; set; }

        public string RecycleCleanup { get; set; }

        public string AutomaticTrashCleanup { get; set; }

        public string AutomaticDeviceCleanup { get; set; }

        public string Ok { get; set; }

        public string Cancel { get; set; }

        public string Skip { get; set; }

        public string Clean { get; set; }

        public string Erasing { get; set; }

        public string RemindMeLater { get; set; }

        public string RemindMeIn1 { get; set; }

        public string RemindMeIn2 { get; set; }

        public string RemindMeIn3 { get; set; }

        public string RemindMeIn4 { get; set; }

        public string YourRecycleIsClean { get; set; }

        public string YourDeviceIsClean { get; set; }

        public string SomeItemsWasNotDeleted { get; set; }

        /// <summary>
        /// Returns "us" when the key or its UserLocale value is missing, or when the value is not
        /// one of the ten codes listed below.
        /// </summary>
        public static string GetLanguageFromInstall()
        {
            string result = "us";
            // Opened read-only; the key is disposed on every return path, including the early
            // returns inside the block.
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\PC Empower\CleanMyPC", false))
            {
                if (key != null)
                {
                    object productNameRegValue = key.GetValue("UserLocale");
                    if (productNameRegValue == null)
                    {
                        return result;
                    }
                    string valueAsString = productNameRegValue.ToString();
                    switch (valueAsString)
                    {
                        case "cn":
                            return "cn";
                        case "de":
                            return "de";
                        case "es":
                            return "es";
                        case "fr":
                            return "fr";
                        case "it":
                            return "it";
                        case "ja":
                            return "ja";
                        case "ko":
                            return "ko";
                        case "nl":
                            return "nl";
                        case "pt":
                            return "pt";
                        case "ru":
                            return "ru";
                        default:
                            return result;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null when no stream is obtained. The fallback pass runs only for a non-"us"
        /// culture when replaceNullsFromEn is true.
        /// </summary>
        public static ReminderSystemLocalizedResources LoadLocalizedResource(string culture, bool replaceNullsFromEn = true)
        {
            Stream resourceStream;
            // The retry with "us" runs only when the lookup throws; a resource name that simply
            // doesn't exist gives a null stream and a null result instead.
            try
            {
                resourceStream = ThisType.Assembly.GetManifestResourceStream(GetResourceNameFromCulture(culture));
            }
            catch
            {
                culture = "us";
                try
                {
                    resourceStream = ThisType.Assembly.GetManifestResourceStream(GetResourceNameFromCulture(culture));
                }
                catch (Exception)
                {
                    resourceStream = null;
                }
            }
            ReminderSystemLocalizedResources result;
            if (resourceStream != null)
            {
                result = new CleanMyPCXmlSerializer(ThisType).Deserialize(resourceStream) as ReminderSystemLocalizedResources;
                // The nested "us" load passes false, so it does no fallback pass of its own and
                // the recursion stops after one level.
                if ((culture != "us" && replaceNullsFromEn))
                {
                    ReminderSystemLocalizedResources localizedResourceEN = LoadLocalizedResource("us", false);
                    if (localizedResourceEN != null)
                    {
                        // Only instance properties declared here are copied, so the static
                        // ThisType, Current and CurrentCulture are skipped. Example: a "de" file
                        // without an Ok element leaves Ok null, and it receives the "us" Ok text.
                        foreach (PropertyInfo propertyInfo in ThisType.GetProperties(System.Reflection.BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic))
                        {
                            if (propertyInfo.GetValue(result, null) == null)
                            {
                                propertyInfo.SetValue(result, propertyInfo.GetValue(localizedResourceEN, null), null);
                            }
                        }
                    }
                }
            }
            else
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// A failed or null load keeps both the old culture and the old resources, so the next call
        /// tries again.
        /// </summary>
        public static void ReloadCurrentIfNeeded()
        {
            string newCulture = GetLanguageFromInstall();
            if (newCulture != currentCulture)
            {
                try
                {
                    // Loaded before any state changes, so a failure leaves the current language
                    // fully in place.
                    ReminderSystemLocalizedResources newLocRes = LoadLocalizedResource(newCulture);
                    if (newLocRes != null)
                    {
                        // Both caches are set together so that Current and CurrentCulture always
                        // describe the same language.
                        currentCulture = newCulture;
                        current = newLocRes;
                        MainWindow currentMainWindow = MainWindow.Current;
                        // Invoke runs the UI update on the window's dispatcher thread and waits
                        // for it to finish. With no main window, only the caches change.
                        currentMainWindow?.Dispatcher.Invoke(DispatcherPriority.Normal, (Common.Action)(() => UILocalizer.SetLocalizedResourcesContainer(currentMainWindow, newLocRes)));
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Drops the last nine characters of the type name, the "Resources" suffix. Example:
        /// culture "de" gives "&lt;assembly name&gt;.Localization.ReminderSystemLocalized_de.xml".
        /// </summary>
        private static string GetResourceNameFromCulture(string culture) =>
            ((((ThisType.Assembly.GetName().Name + ".Localization.") + ThisType.Name.Substring(0, ThisType.Name.Length - 9) + "_") + culture) + ".xml");
    }
}
