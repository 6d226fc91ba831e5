using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Singletons
{
    /// <summary>
    /// The user profiles of this machine, as listed under the registry's ProfileList, and the
    /// folders and files of theirs that must not be deleted. Paths are lower-cased, like the other
    /// forbidden paths.
    /// </summary>
    public static class UserProfiles
    {
        private const string ProfileListKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList";

        /// <summary>
        /// The profile folders; an unreadable list gives none.
        /// </summary>
        public static List<string> GetProfiles()
        {
            var profiles = new List<string>();
            try
            {
                using (var list = Registry.LocalMachine.OpenSubKey(ProfileListKey))
                {
                    if (list == null)
                        return profiles;
                    foreach (var sid in list.GetSubKeyNames())
                    {
                        using (var profile = list.OpenSubKey(sid))
                        {
                            if (profile?.GetValue("ProfileImagePath") is string path && path.Length > 0)
                                profiles.Add(Environment.ExpandEnvironmentVariables(path).ToLower());
                        }
                    }
                }
            }
            catch
            {
            }
            return profiles;
        }

        public static List<string> GetProfileDirectories(List<string> profiles)
        {
            return profiles.ToList();
        }

        /// <summary>
        /// The folders that hold the profiles, each once.
        /// </summary>
        public static List<string> GetProfileParentDirectories(List<string> profiles)
        {
            return profiles.Select(System.IO.Path.GetDirectoryName).Where(dir => !string.IsNullOrEmpty(dir)).Distinct().ToList();
        }

        /// <summary>
        /// The registry hive file of each profile.
        /// </summary>
        public static List<string> GetProfileFiles(List<string> profiles)
        {
            return profiles.Select(profile => System.IO.Path.Combine(profile, "ntuser.dat")).ToList();
        }
    }
}
