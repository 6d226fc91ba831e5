using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Common;
using Microsoft.Win32;
using Newtonsoft.Json;
using SearchHelper.ExtensionModule;
using SearchHelper.ExtensionModule.Extensions;
using SearchHelper.ExtensionModule.Finders;
using Xunit;

namespace Tests.SearchHelper
{
    /// <summary>
    /// The finders read the user's application data folders, as in the program; here those point
    /// at folders the test makes (Mono takes them from XDG_DATA_HOME and XDG_CONFIG_HOME).
    /// </summary>
    public class ExtensionFinderTests : IDisposable
    {
        private const string ProgramsKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";

        private readonly string root = Path.Combine(Path.GetTempPath(), "extensions-" + Guid.NewGuid().ToString("N"));
        private readonly string local;
        private readonly string roaming;
        private readonly string oldLocal = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        private readonly string oldRoaming = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public ExtensionFinderTests()
        {
            local = Path.Combine(root, "Local");
            roaming = Path.Combine(root, "Roaming");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", local);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", roaming);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldLocal);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldRoaming);
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        [Fact]
        public void ChromeFinder_ListsPlantedExtensions_AndCleanRemovesTheSelectedOne()
        {
            string userData = Path.Combine(local, "Google", "Chrome", "User Data");
            Write(Path.Combine(userData, "Local State"), "{\"profile\":{\"info_cache\":{\"Default\":{\"name\":\"Person 1\"},\"Profile 1\":{\"name\":\"Work\"}}}}");
            Write(Path.Combine(userData, "Default", "Preferences"), "{\"account_info\":[{\"account_id\":\"1\",\"full_name\":\"Alice\"}]}");
            string planted = Path.Combine(userData, "Default", "Extensions", "abcdef");
            string version = Path.Combine(planted, "1.0_0");
            Write(Path.Combine(version, "manifest.json"), "{\"name\":\"__MSG_appName__\",\"default_locale\":\"en\",\"icons\":{\"16\":\"i16.png\",\"128\":\"i128.png\"}}");
            Write(Path.Combine(version, "_locales", "en", "messages.json"), "{\"AppName\":{\"message\":\"Planted\"}}");
            string kept = Path.Combine(userData, "Profile 1", "Extensions", "ghijkl");
            Write(Path.Combine(kept, "2.0_0", "manifest.json"), "{\"name\":\"Kept\"}");

            var finder = new ChromeExtensionFinder();
            List<Extension> found = FindAll(finder);

            Assert.Equal(2, found.Count);
            Extension extension = found.Find(item => item.Path == planted);
            Assert.IsType<ChromeExtension>(extension);
            Assert.Equal("Planted [Alice]", extension.Name);
            Assert.Equal(Path.Combine(version, "i128.png"), extension.IconPath);
            Assert.Equal("Kept [Work]", found.Find(item => item.Path == kept).Name);

            var removed = new List<Extension>();
            finder.ExtensionRemoved += removed.Add;
            extension.Entry = new ResultInfo(extension.Name) { Delete = true };
            found.Find(item => item.Path == kept).Entry = new ResultInfo("Kept") { Delete = false };
            finder.Clean();

            Assert.Same(extension, Assert.Single(removed));
            Assert.False(Directory.Exists(planted));
            Assert.True(Directory.Exists(kept));
            Assert.Equal(FinderState.NotStarted, finder.State);
        }

        [Fact]
        public void MozillaFinder_ListsThePluginInstalledIntoTheProfile()
        {
            string profile = Path.Combine(roaming, "Mozilla", "Firefox", "Profiles", "x1.default");
            string planted = Path.Combine(profile, "extensions", "planted@test.xpi");
            string builtIn = Path.Combine(profile, "features", "builtin@mozilla.xpi");
            Write(planted, "zip");
            Write(builtIn, "zip");
            Write(Path.Combine(profile, "extensions.json"), "{\"addons\":["
                + "{\"id\":\"planted@test\",\"location\":\"app-profile\",\"path\":" + JsonConvert.ToString(planted) + ",\"defaultLocale\":{\"name\":\"Planted\"}},"
                + "{\"id\":\"builtin@mozilla\",\"location\":\"app-system-defaults\",\"path\":" + JsonConvert.ToString(builtIn) + ",\"defaultLocale\":{\"name\":\"Built in\"}}]}");

            Extension plugin = Assert.Single(FindAll(new MozillaPluginFinder()));

            Assert.IsType<MozillaPlugin>(plugin);
            Assert.Equal("Planted", plugin.Name);
            Assert.Equal(planted, plugin.Path);
        }

        [Fact]
        public void ProgramFinder_ListsOnlyAProgramUnusedForLong_AndRemovesItByItsUninstaller()
        {
            string id = "zq" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string ran = Path.Combine(root, "ran");
            string script = Path.Combine(root, "uninstall.sh");
            Write(script, "#!/bin/sh\ntouch '" + ran + "'\n");
            Process.Start("chmod", "+x '" + script + "'").WaitForExit();
            try
            {
                string unused = PlantProgram(id + "a", DateTime.Now.AddYears(-1), script);
                PlantProgram(id + "b", DateTime.Now, script);
                var finder = new WindowsProgramFinder();
                var removed = new List<Extension>();
                finder.ExtensionRemoved += removed.Add;

                Extension program = Assert.Single(FindAll(finder), item => item.Name.StartsWith(id));
                Assert.Equal(id + "a", program.Name);
                program.Entry = new ResultInfo(program.Name) { Delete = true };
                finder.Clean();

                Assert.True(File.Exists(ran));
                Assert.Same(program, Assert.Single(removed));
                Assert.True(Directory.Exists(unused));
            }
            finally
            {
                foreach (string name in new[] { id + "a", id + "b" })
                    Registry.CurrentUser.DeleteSubKeyTree(ProgramsKey + "\\" + name, false);
            }
        }

        [Fact]
        public void HolderMonitor_EndsOnceWhenNoHolderRuns_OrOnStop()
        {
            var monitor = new HolderProgramMonitor();
            monitor.Holders.Add(new ExtensionHolder { Name = "Running", ProcessName = Process.GetCurrentProcess().ProcessName });
            int first = 0, second = 0;
            monitor.MonitoringEnded += () => first++;

            monitor.Start(60000);
            Assert.Equal("Running", Assert.Single(monitor.RunningHolders).Name);
            Assert.Equal(0, first);
            monitor.Stop();
            Assert.Equal(1, first);

            monitor.Holders.Clear();
            monitor.MonitoringEnded += () => second++;
            monitor.Start(60000);
            monitor.Stop();

            Assert.Equal(1, first);
            Assert.Equal(1, second);
        }

        private static List<Extension> FindAll(ExtensionFinder finder)
        {
            var found = new List<Extension>();
            var done = new ManualResetEventSlim();
            finder.ExtensionFound += found.Add;
            finder.SearchComplete += done.Set;

            finder.Find();

            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            return found;
        }

        /// <summary>
        /// An uninstall entry of the current user whose install folder holds one file last used at
        /// lastUsed; returns the folder.
        /// </summary>
        private string PlantProgram(string name, DateTime lastUsed, string uninstall)
        {
            string file = Path.Combine(root, name, "app.exe");
            Write(file, "app");
            File.SetLastAccessTime(file, lastUsed);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ProgramsKey + "\\" + name))
            {
                key.SetValue("DisplayName", name);
                key.SetValue("InstallLocation", Path.GetDirectoryName(file));
                key.SetValue("UninstallString", uninstall);
            }
            return Path.GetDirectoryName(file);
        }

        private static void Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }
    }
}
