/*
 * Represents one installed extension for display and removal: its name can carry the owning user's
 * name, its path supplies an install date, and it lists the registry keys tied to it. Setting Name
 * or IsShowUserName raises a change notification for Name, so bound views refresh the combined
 * label. Remove unregisters browser helper objects through external processes, deletes each listed
 * registry key tree, and then deletes the file or folder at Path. It reports false only when that
 * final deletion throws.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;

using Common;

using Microsoft.Win32;

using Alvario.Infrastructure.Interfaces.Extension;

namespace SearchHelper.ExtensionModule
{
    public class Extension : System.ComponentModel.INotifyPropertyChanged, IExtension
    {
        private string _name;
        private bool _isShowUserName;
        private DateTime _installationDate = default;

        /// <summary>
        /// Attribute listing alternative source field names for a property; Name is tagged with
        /// Name and DisplayName, and Path is tagged with InstallLocation.
        /// </summary>
        public class GetSpecialExtensionNames : Attribute
        {
            public GetSpecialExtensionNames(params string[] values)
            {
                Values = values;
            }

            public string[] Values { get; set; }
        }

        [GetSpecialExtensionNames(values: new string[] { "Name", "DisplayName" })]
        public string Name
        {
            get
            {
                // Example: with _name "Foo", UserName "bob" and IsShowUserName true, the result is
                // "Foo [bob]"; a blank or whitespace UserName gives plain "Foo".
                if (IsShowUserName)
                {
                    if (!string.IsNullOrWhiteSpace(UserName))
                    {
                        return _name + " [" + UserName + "]";
                    }
                }

                return _name;
            }
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public string UserName { get; set; }

        public bool IsShowUserName
        {
            get
            {
                return _isShowUserName;
            }
            set
            {
                _isShowUserName = value;
                // Notifies Name rather than IsShowUserName because the flag changes what the Name
                // getter returns.
                RaisePropertyChanged(nameof(Name));
            }
        }

        [GetSpecialExtensionNames(values: new string[] { "InstallLocation" })]
        public string Path { get; set; }

        public long Size { get; set; }

        public string[] RegistryKeys { get; set; }
        public bool IsBHO { get; set; }
        public string IconPath { get; set; }
        public bool NeedsReboot { get; set; }

        /// <summary>
        /// Each read checks the file system again: a file's creation time is used first, then a
        /// folder's. If neither exists, or Path is null or invalid, the last stored or set value is
        /// returned, which starts as DateTime.MinValue.
        /// </summary>
        public DateTime InstallationDate { get
            {
                try
                {
                    var fileInfo = new System.IO.FileInfo(Path);

                    if (fileInfo.Exists)
                    {
                        _installationDate = fileInfo.CreationTime;
                    }
                    else
                    {
                        var directoryInfo = new System.IO.DirectoryInfo(Path);

                        if (directoryInfo.Exists)
                        {
                            _installationDate = directoryInfo.CreationTime;
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }

                return _installationDate;
            }
            set
            {
                _installationDate = value;
            }
        }

        public ResultInfo Entry { get; set; }

        public virtual bool Remove()
        {
            // Instance form of the static Remove below; it is virtual, so a subclass may replace
            // it.
            return Remove(this);
        }

        public static bool Remove(Extension ext)
        {
            // A null extension does nothing and the method returns true.
            if (ext != null)
            {
                // These unregister steps wait up to ten seconds for each process before the files are
                // deleted below.
                if (ext.IsBHO)
                {
                    ////Regsvr32.exe /u 
                    try
                    {
                        // Errors are swallowed and a timed-out wait just continues, so a failed
                        // unregister still lets the registry and file deletion run.
                        var proc = Process.Start("Regsvr32.exe", "/u \"" + ext.Path + "\"");
                        proc?.WaitForExit(10000);
                    }
                    catch { ; }

                    ////For 32-bit OS
                    try
                    {
                        // Calls the DLL's RunDLL32 entry through rundll32.exe from the system
                        // folder; the path is quoted so spaces in it survive.
                        var proc = Process.Start(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System) + "\\rundll32.exe", "\"" + ext.Path + "\"" + ",RunDLL32");
                        proc?.WaitForExit(10000);
                    }
                    catch { ; }

                    ////For 64-bit OS
                    try
                    {
                        var proc = Process.Start(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System) + "\\rundll32.exe", "\"" + ext.Path + "\"" + ",RunDLL32");
                        proc?.WaitForExit(10000);
                    }
                    catch { ; }
                }

                if (ext.RegistryKeys != null)
                {
                    foreach (string k in ext.RegistryKeys)
                    {
                        // Splits only at the first backslash: "HKEY_CURRENT_USER\Software\X" gives
                        // hive "HKEY_CURRENT_USER" and subkey "Software\X". A key with no
                        // backslash makes split[1] throw inside the try below, and that key is
                        // skipped.
                        string[] split = k.Split(new Char[] { '\\' }, 2);

                        string r1 = split[0];
                        RegistryKey reg;
                        // Hive names match without regard to case because both sides are
                        // upper-cased; any other prefix, including short forms like HKCU, skips
                        // the key.
                        if (r1.ToUpper().CompareTo("HKEY_CLASSES_ROOT".ToUpper()) == 0)
                            reg = Registry.ClassesRoot;
                        else if (r1.ToUpper().CompareTo("HKEY_CURRENT_USER".ToUpper()) == 0)
                            reg = Registry.CurrentUser;
                        else if (r1.ToUpper().CompareTo("HKEY_LOCAL_MACHINE".ToUpper()) == 0)
                            reg = Registry.LocalMachine;
                        else if (r1.ToUpper().CompareTo("HKEY_USERS".ToUpper()) == 0)
                            reg = Registry.Users;
                        else if (r1.ToUpper().CompareTo("HKEY_CURRENT_CONFIG".ToUpper()) == 0)
                            reg = Registry.CurrentConfig;
                        else
                            continue;
                        try
                        {
                            // Deletes the whole subtree; a missing key or a refused delete is
                            // ignored, and the loop moves on.
                            reg.DeleteSubKeyTree(split[1]);
                        }
                        catch { ; }

                    }
                }

                try
                {
                    // Only a failing file or folder deletion returns false; a path that is neither
                    // a file nor a folder still returns true.
                    if (System.IO.File.Exists(ext.Path))
                        System.IO.File.Delete(ext.Path);
                    else if (System.IO.Directory.Exists(ext.Path))
                        System.IO.Directory.Delete(ext.Path, true);
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }

        #region PropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // Copies the handler to a local first, so a subscriber removed between the null check
            // and the call can't cause a call on null.
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion PropertyChanged
    }
}
