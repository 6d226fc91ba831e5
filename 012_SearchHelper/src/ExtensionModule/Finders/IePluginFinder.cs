using System;
using Microsoft.Win32;
using SearchHelper.ExtensionModule.Extensions;

namespace SearchHelper.ExtensionModule.Finders
{
    /// <summary>
    /// Lists Internet Explorer's browser helper objects: each registered class names its DLL and
    /// title under its CLSID.
    /// </summary>
    public class IePluginFinder : ExtensionFinder
    {
        private const string HelperObjectsKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects";

        public override event Action<Extension> ExtensionFound;
        public override event Action<Extension> ExtensionRemoved;

        public override ExtensionHolder GetHolderProgram()
        {
            return new ExtensionHolder { Name = "Internet Explorer", ProcessName = "iexplore" };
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
            using (RegistryKey helperObjects = Registry.LocalMachine.OpenSubKey(HelperObjectsKey))
            {
                if (helperObjects == null)
                    return;

                foreach (string clsid in helperObjects.GetSubKeyNames())
                {
                    SleepPause();

                    using (RegistryKey classKey = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid))
                    using (RegistryKey serverKey = classKey?.OpenSubKey("InprocServer32"))
                    {
                        string path = serverKey?.GetValue(null) as string;

                        if (string.IsNullOrEmpty(path))
                            continue;

                        path = Environment.ExpandEnvironmentVariables(path);

                        // Explorer and the browser keep the DLL loaded, so it goes only after a
                        // restart.
                        var plugin = new IePlugin
                        {
                            Name = classKey.GetValue(null) as string ?? clsid,
                            Path = path,
                            Size = Helper.GetSize(path),
                            IsBHO = true,
                            NeedsReboot = true,
                            RegistryKeys = new[] { Registry.LocalMachine.Name + @"\" + HelperObjectsKey + @"\" + clsid, Registry.ClassesRoot.Name + @"\CLSID\" + clsid }
                        };

                        Results.Add(plugin);
                        ExtensionFound?.Invoke(plugin);
                    }
                }
            }
        }
    }
}
