using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using SearchHelper.ExtensionModule.Extensions;

namespace SearchHelper.ExtensionModule.Finders
{
    /// <summary>
    /// Lists the extensions of the current user's Chrome profiles. The profiles and their names come
    /// from Local State, the signed-in account from each profile's Preferences, and the name and icon
    /// of each extension from the manifest of its newest version.
    /// </summary>
    public class ChromeExtensionFinder : ExtensionFinder
    {
        public override event Action<Extension> ExtensionFound;
        public override event Action<Extension> ExtensionRemoved;

        public override ExtensionHolder GetHolderProgram()
        {
            return new ExtensionHolder { Name = "Google Chrome", ProcessName = "chrome" };
        }

        public override void Find()
        {
            base.Find();
            Results.Clear();
            StartSearch(Search);
        }

        public override void Clean()
        {
            base.Clean();
            RemoveSelected(extension => ExtensionRemoved?.Invoke(extension));
            InvokeCleanComplete();
        }

        /// <summary>
        /// Each profile folder with the user name shown beside its extensions: the account's full
        /// name, else the profile's name. Without Local State only the Default profile is read.
        /// </summary>
        protected virtual Dictionary<string, string> GetProfiles()
        {
            string userData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Google", "Chrome", "User Data");
            var profiles = new Dictionary<string, string>();

            Dictionary<string, ChromeLocalStateProfile> infoCache = ReadJson<ChromeLocalState>(Path.Combine(userData, "Local State"))?.InfoCaches?.Profiles;

            if (infoCache == null || infoCache.Count == 0)
                infoCache = new Dictionary<string, ChromeLocalStateProfile> { { "Default", null } };

            foreach (var profile in infoCache)
            {
                string folder = Path.Combine(userData, profile.Key);
                List<ChromeAccountInfoPreferences> accounts = ReadJson<ChromePreferences>(Path.Combine(folder, "Preferences"))?.AccountInfos;
                string account = accounts?.Select(info => info.FullName).FirstOrDefault(name => !string.IsNullOrEmpty(name));

                profiles[folder] = account ?? profile.Value?.Name;
            }

            return profiles;
        }

        protected virtual Extension CreateExtension()
        {
            return new ChromeExtension();
        }

        private void Search()
        {
            Dictionary<string, string> profiles = GetProfiles();

            foreach (var profile in profiles)
            {
                string extensionsFolder = Path.Combine(profile.Key, "Extensions");

                if (!Directory.Exists(extensionsFolder))
                    continue;

                foreach (string extensionFolder in Directory.GetDirectories(extensionsFolder))
                {
                    SleepPause();

                    string versionFolder = Directory.GetDirectories(extensionFolder).OrderBy(Directory.GetCreationTimeUtc)
                        .LastOrDefault(folder => File.Exists(Path.Combine(folder, "manifest.json")));
                    ManifestJson manifest = versionFolder == null ? null : ReadJson<ManifestJson>(Path.Combine(versionFolder, "manifest.json"));

                    if (manifest == null)
                        continue;

                    IconsJson icon = manifest.Icons?.OrderByDescending(item => item.Resolution).FirstOrDefault();

                    Extension extension = CreateExtension();
                    extension.Name = GetName(versionFolder, manifest);
                    extension.Path = extensionFolder;
                    extension.Size = Helper.GetSize(extensionFolder);
                    extension.IconPath = icon == null ? null : Path.Combine(versionFolder, icon.Path.TrimStart('/'));
                    extension.UserName = profile.Value;
                    extension.IsShowUserName = profiles.Count > 1;

                    Results.Add(extension);
                    ExtensionFound?.Invoke(extension);
                }
            }
        }

        /// <summary>
        /// A name such as "__MSG_appName__" is looked up, without regard to case, in the messages
        /// of the default locale; a name that is not found stays as it is.
        /// </summary>
        private static string GetName(string versionFolder, ManifestJson manifest)
        {
            string name = manifest.Name;

            if (name != null && name.StartsWith("__MSG_") && name.EndsWith("__") && manifest.DefaultLocale != null)
            {
                var messages = ReadJson<Dictionary<string, ItemLocaleJson>>(Path.Combine(versionFolder, "_locales", manifest.DefaultLocale, "messages.json"));
                string key = name.Substring(6, name.Length - 8);
                string message = messages?.FirstOrDefault(item => string.Equals(item.Key, key, StringComparison.OrdinalIgnoreCase)).Value?.Message;

                if (!string.IsNullOrEmpty(message))
                    return message;
            }

            return name;
        }

        /// <summary>
        /// Null when the file is missing or is not valid JSON.
        /// </summary>
        private static T ReadJson<T>(string path) where T : class
        {
            try
            {
                return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
