/*
 * Fills three path lists once per process: directories that are forbidden themselves, directories
 * in which nothing may be deleted, and single forbidden files. The static constructor gathers them
 * from the drive list, special system folders, StringTable format strings filled with the system
 * drive, and the user-profile helpers. It then sorts each list by path length.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Singletons;
using Path = System.IO.Path;


namespace Common.FileRemover {


    /// <summary>
    /// The lists are public mutable fields, so a caller that adds or removes entries changes them
    /// for every later reader.
    /// </summary>
    public static class DeleteListInfo {

        /// <summary>
        /// Runs once, before the first use of any field. An exception not caught here reaches
        /// callers as a TypeInitializationException and leaves the type unusable.
        /// </summary>
        static DeleteListInfo() {
            ForbiddenDirectories = new List<string>();
            ForbiddenDirectoriesToDeleteIn = new List<string>();
            ForbiddenFiles = new List<string>();

            IEnumerable<DriveInfo> drives = DriveInfo.GetDrives();
            // Each drive from DriveInfo.GetDrives yields one formatted entry built from its
            // lowercased drive name, such as "c:\" for drive C.
            foreach (DriveInfo drive in drives) {
                ForbiddenDirectories.Add(string.Format(StringTable.ReadString(11422), drive.Name.ToLower()));
            }

            var systemFolder = Environment.GetFolderPath(Environment.SpecialFolder.System).ToLower();
            // Takes the first three characters of the lowercased system folder, so
            // "c:\windows\system32" gives "c:\". That value fills the format strings below.
            var systemDrive = systemFolder.Substring(0, 3);

            ForbiddenDirectories.Add(systemDrive);
            ForbiddenDirectories.Add(systemFolder);
            ForbiddenDirectories.Add(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).ToLower());
            ForbiddenDirectories.Add(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles).ToLower());
            ForbiddenDirectories.Add(Environment.GetFolderPath(Environment.SpecialFolder.Programs).ToLower());
            ForbiddenDirectories.Add(string.Format(Path.GetDirectoryName(Environment.SystemDirectory).ToLower()));
            var systemFolderFiles = string.Format(StringTable.ReadString(11479), systemDrive);
            ForbiddenDirectories.Add(systemFolderFiles);

            try {
                // Adds only the immediate subdirectories, not their descendants. Any exception is
                // swallowed, not only the one for a missing folder.
                ForbiddenDirectories.AddRange(Directory.GetDirectories(systemFolderFiles));
            }
            catch (Exception) {
                // The folder does not exist on every system
            }

            ForbiddenDirectories.Add(string.Format(StringTable.ReadString(11496), systemDrive));
            ForbiddenDirectories.Add(string.Format(StringTable.ReadString(11547), systemDrive));
            ForbiddenDirectories.Add(string.Format(StringTable.ReadString(11580), systemDrive));
            ForbiddenDirectories.Add(string.Format(StringTable.ReadString(11625), systemDrive));
            ForbiddenDirectories.AddRange(UserProfiles.GetProfileDirectories(UserProfiles.GetProfiles()));

            // Adds the parent of the system directory, for example "c:\windows" for
            // "c:\windows\system32".
            ForbiddenDirectoriesToDeleteIn.Add(string.Format(Path.GetDirectoryName(Environment.SystemDirectory).ToLower()));
            ForbiddenDirectoriesToDeleteIn.Add(systemFolder);
            ForbiddenDirectoriesToDeleteIn.Add(string.Format(StringTable.ReadString(11625), systemDrive));
            ForbiddenDirectoriesToDeleteIn.AddRange(UserProfiles.GetProfileParentDirectories(UserProfiles.GetProfiles()));

            ForbiddenFiles.Add(string.Format(StringTable.ReadString(11646), systemDrive));

            // XP and 2003
            if (OSVersionInfo.OSVersion == ReadableOSVersion.WindowsXP || OSVersionInfo.OSVersion == ReadableOSVersion.WindowsServer2003) {
                ForbiddenFiles.Add(string.Format(StringTable.ReadString(11677), systemDrive));
                ForbiddenFiles.Add(string.Format(StringTable.ReadString(11700), systemDrive));
                ForbiddenFiles.Add(string.Format(StringTable.ReadString(11717), systemDrive));
                ForbiddenFiles.Add(string.Format(StringTable.ReadString(11736), systemDrive));
                ForbiddenFiles.Add(string.Format(StringTable.ReadString(11761), systemDrive));
                ForbiddenFiles.Add(string.Format(StringTable.ReadString(11788), systemDrive));
                ForbiddenFiles.Add(string.Format(StringTable.ReadString(11821), systemDrive));
                ForbiddenFiles.Add(string.Format(StringTable.ReadString(11852), systemDrive));
            }

            ForbiddenFiles.AddRange(UserProfiles.GetProfileFiles(UserProfiles.GetProfiles()));

            // Sorts each list shortest first, so "c:\" (3 characters) comes before "c:\windows"
            // (10). List.Sort is unstable, so entries of equal length keep no fixed order.
            Comparison<string> comparison = (first, second) => first.Length - second.Length;
            ForbiddenDirectories.Sort(comparison);
            ForbiddenDirectoriesToDeleteIn.Sort(comparison);
            ForbiddenFiles.Sort(comparison);
        }

        public static List<string> ForbiddenDirectories;
        public static List<string> ForbiddenDirectoriesToDeleteIn;
        public static List<string> ForbiddenFiles;

    }


}
