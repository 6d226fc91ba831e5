/*
 * Finds Safari extensions for every user profile on the machine and removes the ones marked for
 * deletion. Find starts a background thread that rebuilds the per-user local and roaming Safari
 * extension folders from the current user's own folders. Each extension subfolder is read for its
 * manifest name, matching installer, icon and size. Results with the same name in the same folder
 * are merged into one entry, which is then updated on its UI thread. Clean deletes each chosen
 * result along with its earlier copies and its installer, then signals completion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SearchHelper.ExtensionModule.Extensions;
using System.Xml;
using System.IO;
using Common.Helpers.UninstallList;
using System.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace SearchHelper.ExtensionModule.Finders
{
    public class SafariExtensionFinder : ExtensionFinder
    {
        /// <summary>
        /// Built once in the constructor and returned unchanged by GetHolderProgram, so the install
        /// location reflects the uninstall list at construction time.
        /// </summary>
        private ExtensionHolder _extensionHolder;
        public SafariExtensionFinder()
        {
            BrowserInfo browserInfo = SystemUninstallListHelper.GetBrowserInfo(BrowserName.Safari, UninstallListScopeType.Both);
            _extensionHolder = new ExtensionHolder { Name = "Safari", ProcessName = "safari", InstallLocation = browserInfo.InstallLocation };
        }

        #region Properties
        //events
        public override event Action<Extension> ExtensionFound;
        public override event Action<Extension> ExtensionRemoved;
        #endregion

        #region Methods


        public override ExtensionHolder GetHolderProgram()
        {
            return _extensionHolder;
        }

        public override void Find()
        {
            base.Find();
            Results.Clear();

            // The search runs on its own thread, so Results is filled off the caller's thread.
            // Because of this, entry updates in ProcessExtensionDir go through the entry's
            // Dispatcher.
            FinderThread = new Thread(StartSearch);
            // The caller's cultures are copied so that text and formatting produced on the worker
            // thread match the starting thread.
            FinderThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            FinderThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            FinderThread.Start();
        }

        private void StartSearch()
        {
            // Any exception from the search is swallowed so that InvokeSearchComplete is still
            // reached and listeners are told the search ended.
            try
            {
                SearchInAppData();
            }
            catch { }

            InvokeSearchComplete();
        }
        private void SearchInAppData()
        {
            // Each special-folder path is split into the part before the first segment containing
            // the user name and the part after it. For C:\Users\bob\AppData\Local this gives
            // "C:\Users\" and "AppData\Local\". If no segment contains the name, the first part is
            // the whole path and the second is empty.
            string usersPart = "";
            string beforeUserDiff = "";
            string pathToLocal = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string username = Environment.UserName;
            string[] directories = pathToLocal.Split(Path.DirectorySeparatorChar);
            int i = 0;
            while (i < directories.Length && !directories[i].Contains(username))
            {
                usersPart += directories[i] + Path.DirectorySeparatorChar;
                i++;
            }
            i++;
            while (i < directories.Length)
            {
                beforeUserDiff += directories[i] + Path.DirectorySeparatorChar;
                i++;
            }

            string suitableUserName = "";
            string pathToRoming = "";
            directories = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Split(Path.DirectorySeparatorChar);
            i = 0;
            while (i < directories.Length && !directories[i].Contains(username))
            {
                suitableUserName += directories[i] + Path.DirectorySeparatorChar;
                i++;
            }
            i++;
            while (i < directories.Length)
            {
                pathToRoming += directories[i] + Path.DirectorySeparatorChar;
                i++;
            }
            // Rebuilds each user's paths by placing that user's name between the two parts. For
            // "alice" this gives C:\Users\alice\AppData\Local\ followed by the extensions subpath.
            foreach (string suitableUserName1 in SpecificPaths.AllUsers)
            {
                string pathToDataLocal = usersPart + suitableUserName1 + Path.DirectorySeparatorChar +
                                         beforeUserDiff + SafariHelpers.PathToExtensions;
                string pathToDataRoaming = suitableUserName + suitableUserName1 + Path.DirectorySeparatorChar +
                                           pathToRoming + SafariHelpers.PathToExtensions;
                try
                {
                    // Extensions are only enumerated from the local folder. The roaming path is
                    // passed along solely as the place to look for installer files.
                    if (Directory.Exists(pathToDataLocal))
                    {
                        foreach (string dir in Directory.GetDirectories(pathToDataLocal))
                        {
                            // A failure on one extension folder is ignored so that the rest of
                            // that user's extensions are still processed.
                            try
                            {
                                ProcessExtensionDir(dir, pathToDataRoaming);
                            }
                            catch
                            {

                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        private void ProcessExtensionDir(string extensionDir, string pathToExtensionsInstallers)
        {
            #region Find Info file Its ful path

            var manifest = new XmlDocument();
            // Load throws if the info file is missing or is not valid XML. That exception ends
            // this folder's processing, and the caller ignores it.
            manifest.Load(extensionDir + SafariHelpers.PathToInfo);
            string name = SearchHelper.ExtensionModule.Extensions.SafariExtension.GetExtensionName(manifest);
            if (name == null)
            {
                name = "Unknown Extension";
            }
            string exeInstallerPath = null;
            string iconPath = null;


            #endregion

            #region Find Installer

            // Folder names ending in .safariextz have their last 16 characters cut before the file
            // name is taken, while other names are used whole. Either way, the installer is
            // expected in the roaming folder as that name plus .safariextz.
            if (extensionDir.ToLower().EndsWith(".safariextz"))
            {
                exeInstallerPath = pathToExtensionsInstallers + Path.DirectorySeparatorChar +
                                   Path.GetFileName(extensionDir.Remove(extensionDir.Length - 16)) + ".safariextz";
            }
            else
            {
                exeInstallerPath = pathToExtensionsInstallers + Path.DirectorySeparatorChar +
                                   Path.GetFileName(extensionDir) + ".safariextz";
            }
            if (!File.Exists(exeInstallerPath))
                exeInstallerPath = null;
            #endregion

            #region Find Icon Path
            // The first file matching *Icon.png is used. If none matches, Icon.png is tried, and
            // iconPath stays null when neither is found.
            var files = Directory.GetFiles(extensionDir, "*Icon.png");
            if (files.Length == 0)
            {
                files = Directory.GetFiles(extensionDir, "Icon.png");
            }
            if (files.Length > 0)
            {
                iconPath = files[0];
            }
            #endregion

            #region Add Item

            // The reported size covers the folder plus its installer, when one exists.
            long size = Helper.GetSize(extensionDir);
            if (exeInstallerPath != null)
                size += Helper.GetSize(exeInstallerPath);

            SafariExtension item = new SafariExtension()
            {
                Path = extensionDir,
                Name = name,
                Size = size,
                IconPath = iconPath,
                InstallerPath = exeInstallerPath
            };

            SafariExtension sameExt = null;
            // An earlier result counts as the same extension when its name matches exactly, its
            // parent folder matches ignoring case, and it already has a UI entry. Results without
            // an entry are never merged.
            if ((sameExt = Results.Find(ext=> ext.Name == item.Name && Path.GetDirectoryName(ext.Path).ToLower() == Path.GetDirectoryName(item.Path).ToLower() && ext.Entry != null) as SafariExtension)!=null)
            {
                if (sameExt.IconPath == null)
                {
                    // A missing icon is taken from the new copy. The bitmap is decoded here with
                    // OnLoad caching so the file is read right away, and only the finished frame
                    // is handed to the UI thread.
                    sameExt.IconPath = item.IconPath;
                    if (!string.IsNullOrEmpty(sameExt.IconPath))
                    {
                        try
                        {
                            BitmapDecoder decoder = BitmapDecoder.Create(new Uri(sameExt.IconPath),
                                BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                            var frames = decoder.Frames;
                            var now = sameExt.Entry.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)delegate
                            {
                                sameExt.Entry.IconImage = frames[0];
                            });
                        }
                        catch
                        {
                        }
                    }
                }
                // A copy that has an installer becomes the main path, and the old path moves to
                // PreviouseInstallations. Otherwise the new copy itself is recorded there, so
                // Clean deletes every copy.
                if (item.InstallerPath != null)
                {
                    sameExt.InstallerPath = item.InstallerPath;
                    sameExt.PreviouseInstallations.Add(sameExt.Path);
                    sameExt.Path = item.Path;
                    var now = sameExt.Entry.Dispatcher.Invoke(DispatcherPriority.Normal,
                        (ThreadStart)delegate { sameExt.Entry.PathToFolder = sameExt.Path; });
                }
                else
                {
                    sameExt.PreviouseInstallations.Add(item.Path);
                }
                // Sizes add up across merged copies. For example, 2 MB and 3 MB copies show 5 MB
                // on the entry.
                sameExt.Size += item.Size;
                var now1 = sameExt.Entry.Dispatcher.Invoke(DispatcherPriority.Normal,
                    (ThreadStart)delegate { sameExt.Entry.Size = sameExt.Size; });
                // Merged copies are not added as separate results and raise no ExtensionFound.
                return;
                #endregion
            }

            // Paths are compared ignoring case so that the same folder found twice yields one
            // result and one event.
            if (!Results.Exists(ext => ext.Path.ToLower() == item.Path.ToLower()))
            {
                Results.Add(item);
                ExtensionFound?.Invoke(item);
            }

        }


        public override void Clean()
        {
            base.Clean();

            try
            {
                // Only results that have a UI entry, pass MustExtensionBeDeleted and report
                // success from Remove go on to have their extra copies and installer deleted.
                for (int i = 0; i < Results.Count; i++)
                {
                    var res = Results[i];
                    {
                        if (res.Entry != null)
                        {
                            if (MustExtensionBeDeleted(res))
                            {
                                if (res.Remove())
                                {
                                    var ext = res as SafariExtension;
                                    if (ext != null)
                                    {
                                        foreach (var previouseInstallation in ext.PreviouseInstallations)
                                        {
                                            if (!string.IsNullOrEmpty(previouseInstallation))
                                            {
                                                if (Directory.Exists(previouseInstallation))
                                                {
                                                    try
                                                    {
                                                        // Earlier copies are deleted recursively, and each
                                                        // failure is ignored so the remaining copies and the
                                                        // installer are still attempted.
                                                        Directory.Delete(previouseInstallation, true);
                                                    }
                                                    catch
                                                    {

                                                    }
                                                }
                                            }
                                        }
                                        if (!string.IsNullOrEmpty(ext.InstallerPath))
                                        {
                                            try
                                            {
                                                File.Delete(ext.InstallerPath);
                                            }
                                            catch
                                            {

                                            }
                                        }

                                    }
                                    // After RemoveAt the next result shifts into index i.
                                    // Decrementing i makes the loop visit it instead of skipping
                                    // it.
                                    Results.RemoveAt(i);
                                    i--;
                                    ExtensionRemoved?.Invoke(res);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            InvokeCleanComplete();
        }
        #endregion



    }
}
