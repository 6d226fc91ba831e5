using System;
using System.IO;
using Newtonsoft.Json.Linq;
using SearchHelper.ExtensionModule.Extensions;

namespace SearchHelper.ExtensionModule.Finders
{
    /// <summary>
    /// Lists the add-ons installed into the current user's Firefox profiles, as each profile's
    /// extensions.json records them; those that come with Firefox are left out.
    /// </summary>
    public class MozillaPluginFinder : ExtensionFinder
    {
        public override event Action<Extension> ExtensionFound;
        public override event Action<Extension> ExtensionRemoved;

        public override ExtensionHolder GetHolderProgram()
        {
            return new ExtensionHolder { Name = "Mozilla Firefox", ProcessName = "firefox" };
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

        private void Search()
        {
            string profilesFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Mozilla", "Firefox", "Profiles");

            if (!Directory.Exists(profilesFolder))
                return;

            string[] profiles = Directory.GetDirectories(profilesFolder);

            foreach (string profile in profiles)
            {
                string listPath = Path.Combine(profile, "extensions.json");

                if (!File.Exists(listPath))
                    continue;

                foreach (JToken addon in JObject.Parse(File.ReadAllText(listPath))["addons"] ?? new JArray())
                {
                    SleepPause();

                    string path = (string)addon["path"];

                    // "app-profile" marks what the user installed into this profile.
                    if ((string)addon["location"] != "app-profile" || string.IsNullOrEmpty(path) || !(File.Exists(path) || Directory.Exists(path)))
                        continue;

                    var plugin = new MozillaPlugin
                    {
                        Name = (string)addon.SelectToken("defaultLocale.name") ?? (string)addon["id"],
                        Path = path,
                        Size = Helper.GetSize(path),
                        UserName = Path.GetFileName(profile),
                        IsShowUserName = profiles.Length > 1
                    };

                    Results.Add(plugin);
                    ExtensionFound?.Invoke(plugin);
                }
            }
        }
    }
}
