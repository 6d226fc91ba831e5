/*
 * Checks registry keys and file paths read from the registry, and records entries with problems.
 * AddNewRegKeyError is the entry point. It rejects entries that have no error, a path outside the
 * root hives, a value name that cannot be read, or a match in either blacklist, and passes the
 * rest to the virtual AddResult, whose base form only counts them in CountError. GetBaseAndSubKeys
 * splits registry paths into a root name and a subkey, and OpenRegKey opens them. File, folder and
 * icon checks strip quotes through Shell API calls, and some also expand environment variables,
 * before touching the disk.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Runtime.InteropServices;
using Common.Extensions;
using Singletons;

namespace Common
{
    public partial class HelpfulClassBase : IHelpfulClass
    {
        /// <summary>
        /// Registry key paths whose entries are never reported; compared against the full key path,
        /// after trimming and ignoring case.
        /// </summary>
        protected readonly List<String> Blacklist;

        #region | Constructor |

        /// <summary>
        /// Fills the per-instance Blacklist with five fixed HKEY_CURRENT_USER key paths. Matching
        /// in AddNewRegKeyError is against the whole path, so subkeys under these paths are not
        /// excluded.
        /// </summary>
        public HelpfulClassBase()
        {
            var tempList = new List<String>();
            tempList.Add(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
            tempList.Add(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce");
            tempList.Add(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\Explorer\Run");
            tempList.Add(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders");
            tempList.Add(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\User Shell Folders");
            Blacklist = tempList;
        }

        #endregion

        #region | IHelpfulClass implementation |

        /// <summary>
        /// Incremented once by each base AddResult call; nothing in this class resets it.
        /// </summary>
        public int CountError { get; set; }

        /// <summary>
        /// Decides whether a path, possibly followed by arguments, names something on disk. Before
        /// any check the input is lower-cased, unquoted, cleaned and cut at the first single quote.
        /// </summary>
        public static bool FileExists(String filePath)
        {
            if (String.IsNullOrEmpty(filePath)) { return false; }

            filePath = RemoveQuote(filePath.ToLower().Trim()).CleanText()
                .Split(new[] { @"'" }, StringSplitOptions.RemoveEmptyEntries)[0];
            String[] pathParts = filePath.Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
            String currentPath = String.Empty;

            // A single-segment value, such as a bare file name, is reported as existing without
            // any disk check.
            if (pathParts.Length == 1) { return true; }

            // Exceptions from FileInfo or DirectoryInfo, for example over characters not allowed
            // in a path, are swallowed and the folder walk below runs instead.
            try
            {
                if (new FileInfo(filePath).Exists) { return true; }
                if (new DirectoryInfo(filePath).Exists) { return true; }
            }
            catch
            {
            }

            // Only local drive paths (drive letter followed by the volume separator) are walked
            int indexOfVolumeSeparator = pathParts[0].IndexOf(StringTable.ReadString(1848), StringComparison.Ordinal);
            // Any path whose first segment fails that test is reported as existing.
            if (indexOfVolumeSeparator != 1) { return true; }

            // Builds the path one folder at a time. At a missing folder it looks in the parent for
            // a file whose name is a prefix of the missing segment. For c:\tools\app.exe /q, the
            // folders c:\ and c:\tools\ exist but app.exe /q does not; app.exe (7 characters)
            // equals the first 7 characters of app.exe /q, so the result is true.
            foreach (String part in pathParts)
            {
                try
                {
                    currentPath = String.Concat(currentPath, part, @"\");
                    if (!new DirectoryInfo(currentPath).Exists)
                    {
                        String missingPart = part;
                        // Drops the missing segment and its backslash so currentPath names the
                        // parent folder again.
                        currentPath = currentPath.Substring(0, currentPath.Length - (part + @"\").Length);

                        // Look for a file in the parent folder whose name starts the missing part
                        foreach (String file in Directory.GetFiles(currentPath))
                        {
                            try
                            {
                                var fileInfo = new FileInfo(file);
                                if (fileInfo.Name.Length <= missingPart.Length &&
                                    String.Compare(missingPart.Substring(0, fileInfo.Name.Length), fileInfo.Name, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    return true;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            // Reached when the walk found no file name matching a missing segment.
            return false;
        }

        /// <summary>
        /// Maps the upper-cased root name to a Registry hive by comparing it with strings read from
        /// StringTable by number; an unknown root gives null. With no subKey the hive object itself
        /// is returned. Otherwise the subkey is opened for writing, and a missing subkey or any
        /// exception gives null.
        /// </summary>
        public static RegistryKey OpenRegKey(String baseKey, String subKey)
        {
            if (String.IsNullOrEmpty(baseKey)) { return null; }

            RegistryKey regKey = null;
            if (String.IsNullOrEmpty(subKey))
            {
                baseKey = baseKey.ToUpper();
                if (String.Equals(baseKey, StringTable.ReadString(1851), StringComparison.Ordinal))
                    regKey = Registry.ClassesRoot;
                if (String.Equals(baseKey, StringTable.ReadString(1886), StringComparison.Ordinal))
                    regKey = Registry.CurrentUser;
                if (String.Equals(baseKey, StringTable.ReadString(1921), StringComparison.Ordinal))
                    regKey = Registry.LocalMachine;
                if (String.Equals(baseKey, StringTable.ReadString(1958), StringComparison.Ordinal))
                    regKey = Registry.Users;
                if (String.Equals(baseKey, StringTable.ReadString(1979), StringComparison.Ordinal))
                    regKey = Registry.CurrentConfig;
            }
            else
            {
                try
                {
                    baseKey = baseKey.ToUpper();
                    if (String.Equals(baseKey, StringTable.ReadString(1851), StringComparison.Ordinal))
                        regKey = Registry.ClassesRoot.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    if (String.Equals(baseKey, StringTable.ReadString(1886), StringComparison.Ordinal))
                        regKey = Registry.CurrentUser.OpenSubKey(subKey, true);
                    if (String.Equals(baseKey, StringTable.ReadString(1921), StringComparison.Ordinal))
                        regKey = Registry.LocalMachine.OpenSubKey(subKey, true);
                    if (String.Equals(baseKey, StringTable.ReadString(1958), StringComparison.Ordinal))
                        regKey = Registry.Users.OpenSubKey(subKey, true);
                    if (String.Equals(baseKey, StringTable.ReadString(1979), StringComparison.Ordinal))
                        regKey = Registry.CurrentConfig.OpenSubKey(subKey, true);
                }
                catch
                {
                }
            }
            return regKey;
        }

        /// <summary>
        /// Shorthand for the overload below with an empty value name, which reads the key's default
        /// value.
        /// </summary>
        public bool AddNewRegKeyError(ScanersEnum se, String info, RegErrorTypes error, String path, string param)
        {
            return AddNewRegKeyError(se, info, error, path, String.Empty, param);
        }

        /// <summary>
        /// Filters one candidate entry and passes it to AddResult only if it survives every check;
        /// the return value tells whether it was reported.
        /// </summary>
        public bool AddNewRegKeyError(
            ScanersEnum se,
            String info,
            RegErrorTypes error,
            String path,
            String valueName,
            string param)
        {
            #region | Check |

            // NoError and an empty path are rejected before any registry access.
            if (error == RegErrorTypes.NoError || String.IsNullOrEmpty(path))
                return false;
            // -----
            if (!IsLegitimatePath(path)) { return false; }
            // -----
            string baseKey;
            string subKey;
            // -----
            if (!GetBaseAndSubKeys(path, out baseKey, out subKey)) { return false; }
            // -----
            string valueAsString;
            // With an empty value name this reads the default value, and the check below does not
            // reject the entry when that value is absent.
            var foundValueNameAndValue = IsRegKeyValueNameExists(baseKey, subKey, valueName, out valueAsString);
            // -----
            if (!String.IsNullOrEmpty(valueName) && !foundValueNameAndValue)
                return false;
            // -----
            String fileName = (CleanText(path) +
                               CleanText(valueName) +
                               CleanText(valueAsString)).Trim();

            // The joined text of path, value name and value is searched for each urgent-blacklist
            // entry as a plain substring, so a match inside the value alone also rejects the
            // entry.
            var urgentBlacklist = OsInformation.Instance.GetUrgentBlacklist();
            for (int i = 0; i < urgentBlacklist.Count; i++)
            {
                if (fileName.Contains(urgentBlacklist[i]))
                {
                    return false;
                }
            }

            // The permission demand runs before the Blacklist scan, and a SecurityException from
            // it rejects the entry. A Blacklist entry must equal the whole trimmed path, ignoring
            // case.
            try
            {
                RegistryPermission readAccess = new RegistryPermission(RegistryPermissionAccess.AllAccess, path);
                readAccess.Demand();
                foreach (string s in Blacklist)
                {
                    if (String.Equals(s.Trim(), path.Trim(), StringComparison.OrdinalIgnoreCase))
                        return false;
                }
            }
            catch (SecurityException)
            {
                return false;
            }

            #endregion

            // -----
            AddResult(
                path,
                param,
                valueAsString,
                info,
                se,
                error,
                baseKey,
                subKey,
                valueName);
                // -----
            return true;
        }

        /// <summary>
        /// Hook for recording a reported entry. The base form ignores every argument and only
        /// increments CountError; ep defaults to SafelyForRemove.
        /// </summary>
        public virtual void AddResult(
            String path,
            string param,
            String value,
            String info,
            ScanersEnum se,
            RegErrorTypes error,
            String baseKey,
            String subKey,
            String valueName,
            ErrorPriority ep = ErrorPriority.SafelyForRemove)
        {
            CountError++;
        }

        /// <summary>
        /// Turns a registry value into text. Non-byte values use ToString, while a byte array is
        /// decoded as UTF-16 and cut at the first NUL character: bytes 41 00 42 00 00 00 43 00 give
        /// AB. A null argument throws NullReferenceException.
        /// </summary>
        public String ExtractUnicodeStringFromBinary(object keyObj)
        {
            String tempTxt = keyObj.ToString();
            
            if (keyObj is Byte[])
            {
                tempTxt = String.Empty;
                Byte[] bytes = (Byte[])keyObj;
                foreach (char characterCode in Encoding.Unicode.GetString(bytes))
                {
                    if (characterCode == 0) { return tempTxt; }

                    tempTxt += characterCode.ToString();
                }
            }

            return tempTxt;
        }

        /// <summary>
        /// Splits at the first backslash, so HKEY_CURRENT_USER\Software\X gives HKEY_CURRENT_USER
        /// and Software\X. A path with no backslash is accepted only if it starts with
        /// HKEY_CLASSES_ROOT, ignoring case; it then becomes the base key and the subkey stays
        /// empty. Both outputs are empty when false is returned.
        /// </summary>
        public Boolean GetBaseAndSubKeys(string path, out string baseKey, out string subKey)
        {
            baseKey = subKey = String.Empty;

            if (String.IsNullOrEmpty(path)) { return false; }

            try
            {
                int indexOfSeparator = path.IndexOf(@"\", StringComparison.Ordinal);
                if (indexOfSeparator > -1)
                {
                    baseKey = path.Substring(0, indexOfSeparator);
                    subKey = path.Substring(indexOfSeparator + 1);
                    return true;
                }
                else if (path.ToUpper().StartsWith(@"HKEY_CLASSES_ROOT"))
                {
                    baseKey = path;
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Empty input counts as missing. A SecurityException while checking counts as existing,
        /// and any other exception, such as a malformed path, counts as missing.
        /// </summary>
        public bool IsDirExists(String dirPath)
        {
            if (String.IsNullOrEmpty(dirPath)) { return false; }
            try
            {
                // Builds the folder from the expanded, unquoted path and checks that it exists.
                var dirInfo = new DirectoryInfo(RemoveQuote(ExpandFileString(dirPath.ToLower().Trim())).CleanText());
                return dirInfo.Exists;
            }
            catch (SecurityException)
            {
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Empty means no subkeys, no values and no default value; a null key returns false, not
        /// true.
        /// </summary>
        public bool IsEmptyRegistryKey(RegistryKey regKey)
        {
            if (regKey == null)
                return false;

            int subKeyCount = regKey.SubKeyCount;
            int valueCount = regKey.ValueCount;

            // A default value that is set counts as content by bumping subKeyCount, so the key is
            // not empty.
            if (subKeyCount == 0)
                if (regKey.GetValue(String.Empty) != null)
                    subKeyCount = 1;

            return subKeyCount == 0 && valueCount == 0;
        }

        /// <summary>
        /// Checks the file behind an icon location string, cutting off any icon index before
        /// calling FileExists.
        /// </summary>
        public Boolean IsIconExists(String path)
        {
            if (path.StartsWith(@"-Serial"))
            {
                path = path.Substring(1);
            }

            if (path == @"\\")
                return FileExists(path);

            // Information could be ',0' at end of string. Remove this and find file
            int indexOfComma = path.IndexOf(',');
            if (indexOfComma > -1)
                return FileExists(path.Substring(0, indexOfComma));

            var pathStringBuilder = new StringBuilder(path);
            // Parses the index out in place; a non-negative result with any text left has that
            // remaining path checked on disk.
            if (PathParseIconLocation(pathStringBuilder) >= 0)
            {
                if (!String.IsNullOrEmpty(pathStringBuilder.ToString()))
                { return FileExists(pathStringBuilder.ToString().Replace(@"'", String.Empty)); }
            }

            // Handle icon path encased in single quotes, e.g. '%XXXXX%XXX'
            return FileExists(pathStringBuilder.ToString().Replace(@"'", String.Empty));
        }

        /// <summary>
        /// Takes a full key path and returns false when GetBaseAndSubKeys cannot split it.
        /// </summary>
        public bool IsRegKeyExists(String path)
        {
            String baseKey;
            string subKey;
            if (GetBaseAndSubKeys(path, out baseKey, out subKey))
                return IsRegKeyExists(baseKey, subKey);
            return false;
        }

        /// <summary>
        /// Existence means OpenRegKey returns a key. Because a subkey is opened for writing, a key
        /// that exists but cannot be opened that way also gives false. The key is disposed at once.
        /// </summary>
        public bool IsRegKeyExists(String baseKey, String subKey)
        {

            RegistryKey tempRegKey = OpenRegKey(baseKey, subKey);
            if (tempRegKey == null) { return false; }
            // -----
            tempRegKey.Dispose();
            return true;
        }

        /// <summary>
        /// Opens the key and reads valueName as text through ExtractUnicodeStringFromBinary. A
        /// missing value makes GetValue return null, which throws inside that method and lands in
        /// the catch, so the result is false and value stays empty.
        /// </summary>
        public Boolean IsRegKeyValueNameExists(String baseKey, String subKey, String valueName, out String value)
        {
            bool returnValue = false;
            value = String.Empty;

            RegistryKey regKey = OpenRegKey(baseKey, subKey);
            try
            {
                if (regKey == null) { return false; }
                value = ExtractUnicodeStringFromBinary(regKey.GetValue(valueName));
                if (value != null)
                {
                    returnValue = true;
                }

                regKey.Dispose();
            }
            catch
            {
                return false;
            }
            return returnValue;
        }

        /// <summary>
        /// The split result is not checked: a failed split leaves an empty base key, and OpenRegKey
        /// then returns null.
        /// </summary>
        public RegistryKey OpenRegKey(String path)
        {
            String subKeyPath;
            string baseKey;
            var regKeySplit = GetBaseAndSubKeys(path, out baseKey, out subKeyPath);
            // -----
            return OpenRegKey(baseKey, subKeyPath);
        }

        /// <summary>
        /// Normalizes both arguments as IsDirExists does and asks Win32 SearchPath to find fileName
        /// in path. An empty path is passed as null, so SearchPath uses the system search order. A
        /// non-zero result, the length of the found path, means found; the buffer holds 260
        /// characters.
        /// </summary>
        public Boolean PathExists(String fileName, String path)
        {
            fileName = RemoveQuote(ExpandFileString(fileName.ToLower().Trim())).CleanText();
            path = RemoveQuote(ExpandFileString(path.ToLower().Trim())).CleanText();
            StringBuilder fullPath = new StringBuilder(260);
            return SearchPath(String.IsNullOrEmpty(path) ? null : path, fileName, null, 260, fullPath, null) != 0;
        }

        /// <summary>
        /// Expands environment variables such as %SystemRoot% in a path read from the registry.
        /// </summary>
        public static string ExpandFileString(string path)
        {
            return Environment.ExpandEnvironmentVariables(path);
        }

        /// <summary>
        /// Only a key path under one of the registry's root keys is reported.
        /// </summary>
        public static bool IsLegitimatePath(string path)
        {
            // Only the first segment, upper-cased, is compared with each root key's Name, so
            // hkey_users\x passes and a path with no root name does not.
            var root = path.Split('\\')[0].ToUpper();
            foreach (var hive in new[] { Registry.ClassesRoot, Registry.CurrentUser, Registry.LocalMachine, Registry.Users, Registry.CurrentConfig })
            {
                if (hive.Name == root) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Null-safe form of the CleanText extension; a missing text gives an empty one.
        /// </summary>
        public static string CleanText(string text)
        {
            return String.IsNullOrEmpty(text) ? String.Empty : text.CleanText();
        }

        /// <summary>
        /// Runs the Shell PathUnquoteSpaces call on a StringBuilder copy, which removes quotes
        /// enclosing the whole path.
        /// </summary>
        private static string RemoveQuote(String path)
        {
            StringBuilder pathBuilder = new StringBuilder(path);
            PathUnquoteSpaces(pathBuilder);
            return pathBuilder.ToString();
        }

        /// Return Type: BOOL->int
        ///path: LPWSTR->WCHAR*
        [DllImport("Shlwapi.dll", EntryPoint = "PathParseIconLocation", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int PathParseIconLocation([In()] [Out()] StringBuilder path);

        [DllImport("Shlwapi.dll", EntryPoint = "PathUnquoteSpaces", CharSet = CharSet.Auto, SetLastError = true)]
        static extern void PathUnquoteSpaces([In()] [Out()] StringBuilder path);

        /// Return Type: DWORD->unsigned int
        ///lpPath: LPCSTR->CHAR*
        ///lpFileName: LPCSTR->CHAR*
        ///lpExtension: LPCSTR->CHAR*
        ///nBufferLength: DWORD->unsigned int
        ///lpBuffer: LPSTR->CHAR*
        ///lpFilePart: LPSTR*
        [DllImport("kernel32.dll", EntryPoint = "SearchPath")]
        static extern int SearchPath(
                string strPath,
                string strFileName,
                string strExtension,
                uint bufferLength,
                StringBuilder strBuffer,
                string strFilePart);
        #endregion
    }
}
