using Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml;
using SearchHelper.ExtensionModule.Finders;

namespace SearchHelper.ExtensionModule
{
    public class GadgetFinder : ExtensionFinder
    {
        public override event Action<Extension> ExtensionFound;
        public override event Action<Extension> ExtensionRemoved;

        /// <summary>
        /// No host program is returned, so the monitor never waits for the sidebar; Clean kills it
        /// instead.
        /// </summary>
        public override ExtensionHolder GetHolderProgram()
        {
            return null;
        }

        public override void Find()
        {
            base.Find();

            // Results are cleared before the thread starts so a rescan does not repeat earlier
            // entries.
            Results.Clear();
            FinderThread = new Thread(Search);
            // The worker copies the caller's cultures so text it produces matches the calling
            // thread.
            FinderThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            FinderThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            FinderThread.Start();
        }

        private void Search()
        {
            string diskC = "";
            string restDirs = "";
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string nameUser = Environment.UserName;
            string[] splitPath = path.Split(System.IO.Path.DirectorySeparatorChar);

            int i = 0;
            // The path is split at the first segment that contains the user name; segments before
            // it form the root and those after it the per-user tail. For
            // C:\Users\bob\AppData\Local the root is C:\Users\ and the tail is AppData\Local\. If
            // no segment matches, the tail is empty.
            while (i < splitPath.Length && !splitPath[i].Contains(nameUser))
            {
                diskC += splitPath[i] + Path.DirectorySeparatorChar;
                i++;
            }
            i++;

            for (; i < splitPath.Length; i++)
            {
                restDirs += splitPath[i] + Path.DirectorySeparatorChar;
            }
            foreach (var usuario in SpecificPaths.AllUsers)
            {
                try
                {
                    // Each user's gadget folder is built from the same tail, and a failure for one
                    // user is ignored.
                    FindGadgets(diskC + usuario + Path.DirectorySeparatorChar + restDirs + @"Microsoft\Windows Sidebar\Gadgets");
                }
                catch { }
            }
            InvokeSearchComplete();
        }

        private void FindGadgets(string dir)
        {
            var dirPath = dir;
            if (!Directory.Exists(dirPath)) return;

            var dirs = Directory.GetDirectories(dirPath);

            foreach (var d in dirs)
            {
                SleepPause();

                // The match is a case-insensitive substring test, so any folder whose name
                // contains .gadget is counted.
                if (d.ToLower().IndexOf(".gadget") >= 0)
                {
                    string xmlPath = SearchGadgetXML(d);
                    string imagePath, name;

                    // With no XML file found the name and icon are taken from the folder name and
                    // a default icon.ico.
                    if (xmlPath.IndexOf(".xml") >= 0)
                    {
                        var gadgetsXml = new XmlDocument();
                        gadgetsXml.XmlResolver = null;
                        gadgetsXml.Load(xmlPath);

                        // These lookups assume the manifest contains iconSrc, name and
                        // description; a missing one throws, which drops the remaining gadgets for
                        // this user.
                        imagePath = d + @"\" + gadgetsXml.GetElementsByTagName(@"iconSrc")[0].Attributes["src"].Value;
                        name = gadgetsXml.GetElementsByTagName(@"name")[0].InnerText;

                        string description = gadgetsXml.GetElementsByTagName(@"description")[0].InnerText;
                    }
                    else
                    {
                        imagePath = d + @"\icon.ico";
                        name = d.Substring(d.LastIndexOf('\\') + 1).Replace(".gadget", "");
                    }

                    var gadget = new Gadget()
                    {
                        Name = name,
                        Size = GetSize(GetFiles(d)),
                        IconPath = imagePath,
                        Path = d,
                    };

                    Results.Add(gadget);

                    if (this.ExtensionFound != null)
                        ExtensionFound(gadget);
                }
            }
        }

        private string SearchGadgetXML(string path)
        {
            if (!Directory.Exists(path))
                return string.Empty;

            var files = Directory.GetFiles(path);
            // An XML file at the top level wins; otherwise one under a flyout path, then a nested
            // gadget folder is searched.
            foreach (var file in files)
                if (Path.GetExtension(file) == ".xml")
                    return file;

            var paths = GetFiles(path);
            foreach (var p in paths)
            {
                if (p.ToLower().IndexOf(@"\flyout") >= 0)
                    if (Path.GetExtension(p) == ".xml")
                        return p;
            }

            string newPath = path + @"\gadget";
            if (Directory.Exists(newPath))
                return SearchGadgetXML(newPath);

            return string.Empty;
        }

        private long GetSize(List<string> files)
        {
            long size = 0;
            foreach (var path in files)
            {
                var fi = new FileInfo(path);
                size += fi.Length;
            }

            return size;
        }

        private List<string> GetFiles(string path)
        {
            var ret = new List<string>();

            // Breadth-first walk; folders that cannot be listed are skipped, so the size may be
            // below the true total.
            var dirs = new Queue<string>();
            dirs.Enqueue(path);

            while (dirs.Count > 0)
            {
                path = dirs.Dequeue();

                try
                {
                    foreach (string subDir in Directory.GetDirectories(path))
                    {
                        dirs.Enqueue(subDir);
                    }
                }
                catch (System.Exception)
                {
                }

                string[] files = null;
                try
                {
                    files = Directory.GetFiles(path);
                }
                catch (System.Exception)
                {
                }
                if (files != null)
                {
                    ret.AddRange(files);
                }
            }

            return ret;
        }

        public override void Clean()
        {
            base.Clean();

            try
            {
                bool killedSidebar = false;
                bool legacySidebar = false;
                // ri is stepped back after RemoveAt so the entry shifted into this index is not
                // skipped.
                for (int ri = 0; ri < Results.Count; ri++)
                {
                    var extension = Results[ri];

                    if (extension.Entry != null && MustExtensionBeDeleted(extension))
                    {
                        // The sidebar is stopped once, just before the first deletion, so its
                        // files are not locked.
                        if (!legacySidebar)
                        {
                            killedSidebar = KillSidebar();
                            legacySidebar = true;
                        }

                        if (this.ExtensionRemoved != null)
                            this.ExtensionRemoved(extension);

                        try
                        {
                            // A failed delete is ignored, yet the entry was already reported as
                            // removed and is still dropped from Results.
                            Directory.Delete(extension.Path, true);
                        }
                        catch { }

                        Results.RemoveAt(ri);
                        ri--;
                    }
                }

                // The sidebar is restarted only when it was running before it was killed.
                if (killedSidebar)
                {
                    string mainDisk = SpecificPaths.GetDiscC;
                    List<string> programFiles = SpecificPaths.PossibleNamesProgramFiles;

                    try
                    {
                        // Index 1 of the program-files names is tried first, then index 0.
                        string pathSidebarx86 = mainDisk + programFiles[1] + @"\Windows Sidebar\sidebar.exe";
                        string pathSidebarx64 = mainDisk + programFiles[0] + @"\Windows Sidebar\sidebar.exe";

                        if (File.Exists(pathSidebarx86))
                        {
                            Process.Start(pathSidebarx86);
                        }
                        else if (File.Exists(pathSidebarx64))
                        {
                            Process.Start(pathSidebarx64);
                        }
                    }
                    catch { }
                }
            }
            catch { }

            InvokeCleanComplete();
        }

        private bool KillSidebar()
        {
            var process = Process.GetProcessesByName("sidebar");
            // This is true when a sidebar process existed, even if killing it failed.
            var activesidebar = process.Length != 0;
            foreach (Process proc in process)
            {
                try
                {
                    proc.Kill();
                    proc.WaitForExit();
                }
                catch { }
            }
            return activesidebar;
        }
    }
}
