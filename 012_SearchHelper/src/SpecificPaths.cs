/*
 * Turns path templates into concrete paths and matches strings against wildcard patterns.
 * GetFullPath splits a template on separators and sends each "||…||" token to
 * GetSpecificFolderPath. That method picks a case by an FNV-1a hash of the token and builds the
 * path from SafeGetEnvironmentFolderPath results or environment variables. In those paths a
 * segment equal to the current user name is rewritten to "||", so the path can stand for any
 * profile. CheckFormat uses GetExtensionList to split a pattern into literal pieces and wildcard
 * pieces, then matches a string from its end, checking "||" against the AllUsers profile names.
 * The only shared state is the static AllUsers cache, which is filled once under a lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace SearchHelper;

public class SpecificPaths
{
    /// <summary>
    /// Cached profile folder names; null until AllUsers first succeeds, then reused by every
    /// caller.
    /// </summary>
    private static List<string> _allUsers;

    private static object allUsersLockObj = new object();

    /// <summary>
    /// Win32 call that writes the profiles root folder into the buffer and the needed length into
    /// lpcchSize; CharSet.Auto selects the Unicode entry point on current Windows.
    /// </summary>
    [DllImport("Userenv.dll", CharSet = CharSet.Auto)]
    private static extern bool GetProfilesDirectory([MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpProfilesDir, ref uint lpcchSize);

    /// <summary>
    /// Never throws: an exception from GetFolderPath is swallowed and treated like an empty result.
    /// Only null, empty or whitespace results fall back to hard-coded paths.
    /// </summary>
    public static string SafeGetEnvironmentFolderPath(Environment.SpecialFolder folder)
    {
        string folderPath = null;
        try
        {
            folderPath = Environment.GetFolderPath(folder);
        }
        catch
        {
        }
        if (folderPath == null || folderPath.Trim() == string.Empty)
        {
            // Fallback paths assume drive C: and the standard profile layout. Unlike GetFolderPath
            // output they end with a backslash, which changes what callers that cut at the last
            // '\\' get back.
            switch (folder)
            {
                case Environment.SpecialFolder.ApplicationData:
                    folderPath = "C:\\Users\\" + Environment.UserName + "\\AppData\\Roaming\\";
                    break;
                case Environment.SpecialFolder.CommonApplicationData:
                    folderPath = "C:\\ProgramData\\";
                    break;
                case Environment.SpecialFolder.CommonProgramFiles:
                    folderPath = "C:\\Program Files\\Common Files\\";
                    break;
                case Environment.SpecialFolder.Cookies:
                    folderPath = "C:\\Users\\" + Environment.UserName + "\\AppData\\Local\\Microsoft\\Windows\\INetCookies\\";
                    break;
                case Environment.SpecialFolder.Desktop:
                case Environment.SpecialFolder.DesktopDirectory:
                    folderPath = "C:\\Users\\" + Environment.UserName + "\\Desktop\\";
                    break;
                case Environment.SpecialFolder.Favorites:
                    folderPath = "C:\\Users\\" + Environment.UserName + "\\Favorites\\";
                    break;
                case Environment.SpecialFolder.History:
                    folderPath = "C:\\Users\\" + Environment.UserName + "\\AppData\\Local\\Microsoft\\Windows\\History\\";
                    break;
                case Environment.SpecialFolder.InternetCache:
                    folderPath = "C:\\Users\\" + Environment.UserName + "\\AppData\\Local\\Microsoft\\Windows\\INetCache\\";
                    break;
                case Environment.SpecialFolder.LocalApplicationData:
                    folderPath = "C:\\Users\\" + Environment.UserName + "\\AppData\\Local\\";
                    break;
                case Environment.SpecialFolder.Personal:
                    folderPath = "C:\\Users\\" + Environment.UserName + "\\Documents\\";
                    break;
                case Environment.SpecialFolder.MyMusic:
                    folderPath = "C:\\Users\\" + Environment.UserName + "\\Music\\";
                    break;
                case Environment.SpecialFolder.MyPictures:
                    folderPath = "C:\\Users\\" + Environment.UserName + "\\Pictures\\";
                    break;
                case Environment.SpecialFolder.ProgramFiles:
                    folderPath = "C:\\Program Files\\";
                    break;
                case Environment.SpecialFolder.Programs:
                    folderPath = "C:\\Users\\" + Environment.UserName + "\\AppData\\Roaming\\Microsoft\\Windows\\Start Menu\\Programs\\";
                    break;
                case Environment.SpecialFolder.Recent:
                    folderPath = "C:\\Users\\" + Environment.UserName + "\\AppData\\Roaming\\Microsoft\\Windows\\Recent\\";
                    break;
                case Environment.SpecialFolder.SendTo:
                    folderPath = "C:\\Users\\" + Environment.UserName + "\\AppData\\Roaming\\Microsoft\\Windows\\SendTo\\";
                    break;
                case Environment.SpecialFolder.StartMenu:
                    folderPath = "C:\\Users\\" + Environment.UserName + "\\AppData\\Roaming\\Microsoft\\Windows\\Start Menu\\";
                    break;
                case Environment.SpecialFolder.Startup:
                    folderPath = "C:\\Users\\" + Environment.UserName + "\\AppData\\Roaming\\Microsoft\\Windows\\Start Menu\\Programs\\Startup\\";
                    break;
                case Environment.SpecialFolder.System:
                    folderPath = "C:\\Windows\\System32\\";
                    break;
                case Environment.SpecialFolder.Templates:
                    folderPath = "C:\\Users\\" + Environment.UserName + "\\AppData\\Roaming\\Microsoft\\Windows\\Templates\\";
                    break;
                // These folders, and any folder not listed, have no fallback, so the null or empty
                // value comes back unchanged.
                case Environment.SpecialFolder.MyVideos:
                case Environment.SpecialFolder.CommonStartMenu:
                case Environment.SpecialFolder.CommonPrograms:
                case Environment.SpecialFolder.CommonStartup:
                case Environment.SpecialFolder.CommonDesktopDirectory:
                case Environment.SpecialFolder.PrinterShortcuts:
                case Environment.SpecialFolder.Windows:
                    break;
            }
        }
        return folderPath;
    }

    public static List<string> PossibleNamesAllUsers { get; } = new List<string> { "Все пользователи", "All Users" };

    public static List<string> PossibleNamesProgramFiles { get; } = new List<string> { "Program Files", "Program Files (x86)" };

    /// <summary>
    /// Double-checked lazy fill: the outer test skips the lock once the list exists, and the inner
    /// test stops a second thread from rebuilding it. If the catch path throws too, the exception
    /// leaves the getter, _allUsers stays null and the next read retries.
    /// </summary>
    public static List<string> AllUsers
    {
        get
        {
            if (_allUsers == null)
            {
                lock (allUsersLockObj)
                {
                    if (_allUsers == null)
                    {
                        try
                        {
                            // The first call with size 0 fails and reports the length it needs in
                            // lpcchSize; the second call then fills the 5000-char buffer. Return
                            // values are ignored.
                            uint lpcchSize = 0u;
                            StringBuilder stringBuilder = new StringBuilder(5000);

                            GetProfilesDirectory(stringBuilder, ref lpcchSize);
                            GetProfilesDirectory(stringBuilder, ref lpcchSize);
                            // If the buffer stayed empty, GetDirectories("") throws and control
                            // moves to the catch fallback.
                            string[] directories = Directory.GetDirectories(stringBuilder.ToString());
                            List<string> users = new List<string>();
                            foreach (string path in directories)
                            {
                                users.Add(Path.GetFileName(path));
                            }
                            _allUsers = users;
                        }
                        catch
                        {
                            // Takes the profiles root as the roaming path cut at the first '\\'
                            // from index 4, e.g. "C:\\Users\\name\\AppData\\Roaming" gives index 8
                            // and so "C:\\Users". A path with no such '\\' makes Substring throw.
                            string roamingAppData = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.ApplicationData);
                            int profilesRootLength = roamingAppData.IndexOf("\\", 4);
                            string[] directories = Directory.GetDirectories(roamingAppData.Substring(0, profilesRootLength));
                            List<string> users = new List<string>();
                            foreach (string path in directories)
                            {
                                users.Add(Path.GetFileName(path));
                            }
                            _allUsers = users;
                        }
                    }
                }
            }
            return _allUsers;
        }
    }

    /// <summary>
    /// Drive root of the System folder, e.g. "C:\\Windows\\System32" gives "C:\\".
    /// </summary>
    public static string GetDiscC => Directory.GetDirectoryRoot(SafeGetEnvironmentFolderPath(Environment.SpecialFolder.System));

    /// <summary>
    /// Rebuilds the template segment by segment, resolving tokens wrapped in "||". Returns "" as
    /// soon as any segment resolves to null or empty. Resolved values may themselves contain
    /// separators and "||" wildcard segments, which are kept as they are.
    /// </summary>
    public static string GetFullPath(string specificPath)
    {
        string fullPath = "";
        // RemoveEmptyEntries drops leading, trailing and doubled separators, so "C:\\\\Temp\\"
        // yields "C:" and "Temp".
        string[] segments = specificPath.Split(new char[1] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < segments.Length; i++)
        {
            // A segment is a token only if it both starts and ends with "||"; a bare "||"
            // qualifies too. Tokens are lowercased before lookup, so the hash cases and string
            // checks are in lowercase.
            if (segments[i].StartsWith("||"))
            {
                if (segments[i].EndsWith("||"))
                {
                    segments[i] = GetSpecificFolderPath(segments[i].ToLower());
                }
            }

            if (string.IsNullOrEmpty(segments[i]))
            {
                return "";
            }
            fullPath = fullPath + segments[i] + Path.DirectorySeparatorChar;
        }
        // Strips trailing backslashes but keeps the one in a bare drive root: "C:\\Temp\\" becomes
        // "C:\\Temp", while "C:\\" stays as it is.
        while (fullPath.EndsWith("\\") && (fullPath.Length != 3 || fullPath[1] != ':' || fullPath[2] != '\\'))
        {
            fullPath = fullPath.Remove(fullPath.Length - 1);
        }
        return fullPath;
    }

    /// <summary>
    /// 32-bit FNV-1a over UTF-16 chars, using the standard offset basis and prime; null hashes to
    /// the offset basis.
    /// </summary>
    private static uint ComputeStringHash(string s)
    {
        uint hash = 2166136261u;
        if (s != null)
        {
            for (int i = 0; i < s.Length; i++)
            {
                // The multiply overflows and wraps modulo 2^32 in the default unchecked context;
                // the switch constants depend on that wrapping.
                hash = (s[i] ^ hash) * 16777619;
            }
        }
        return hash;
    }

    /// <summary>
    /// Maps a lowercased "||…||" token to a path or wildcard. Cases marked by a hash alone return
    /// at once; cases that also compare the string fall through to the environment-variable lookup
    /// when only the hash matches.
    /// </summary>
    private static string GetSpecificFolderPath(string strSpPath)
    {
        string userName;
        switch (ComputeStringHash(strSpPath))
        {
            // These tokens are passed through unchanged, so the "||…||" text stays in the resolved
            // path.
            case 796483960u:
            case 2910698738u:
                return strSpPath;
            // Hash match plus exact string check; a colliding token falls through to the
            // environment-variable lookup.
            case 3886451617u:
                if (strSpPath == "||аppdata||")
                {
                    return strSpPath;
                }
                break;
            case 1873994120u:
                if (strSpPath == "||documents||")
                {
                    return GetDiscC;
                }
                break;
            case 34719074u:
            case 39612244u:
                return GetDiscC;
            // Appends the token itself to the drive root, e.g. "C:\\" plus the token text.
            case 564941619u:
                if (strSpPath == "||user||")
                {
                    return GetDiscC + strSpPath;
                }
                break;
            case 2912292442u:
                return GetDiscC + strSpPath;
            // Parent of the System folder, e.g. "C:\\Windows\\System32" gives "C:\\Windows".
            case 2376493598u:
            case 1657613056u:
            {
                string systemFolder = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.System);
                return systemFolder.Remove(systemFolder.LastIndexOf('\\'));
            }
            // Local app data with the user segment masked, e.g. "C:\\Users\\name\\AppData\\Local"
            // gives "C:\\Users\\||\\AppData\\Local".
            case 1649982977u:
            case 1121729559u:
            {
                string localAppData = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.LocalApplicationData);
                userName = Environment.UserName;
                string[] segments = localAppData.Split(new char[1] { Path.DirectorySeparatorChar });
                string maskedPath = "";
                foreach (string segment in segments)
                {
                    // The segment that is the user name becomes "||", the profile wildcard.
                    if (segment == userName)
                    {
                        maskedPath = maskedPath + "||" + Path.DirectorySeparatorChar;
                    }
                    else
                    {
                        maskedPath = maskedPath + segment + Path.DirectorySeparatorChar;
                    }
                }
                return maskedPath.TrimEnd(Path.DirectorySeparatorChar);
            }
            // Parent of roaming app data, masked, e.g. "C:\\Users\\||\\AppData".
            case 2164025615u:
            {
                string roamingAppData = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.ApplicationData);
                string appDataFolder = roamingAppData.Remove(roamingAppData.LastIndexOf('\\'));
                userName = Environment.UserName;
                string[] segments = appDataFolder.Split(new char[1] { Path.DirectorySeparatorChar });
                string maskedPath = "";
                foreach (string segment in segments)
                {
                    if (segment == userName)
                    {
                        maskedPath = maskedPath + "||" + Path.DirectorySeparatorChar;
                    }
                    else
                    {
                        maskedPath = maskedPath + segment + Path.DirectorySeparatorChar;
                    }
                }
                return maskedPath.TrimEnd(Path.DirectorySeparatorChar);
            }
            // Same masked parent plus "Cookies\\", e.g. "C:\\Users\\||\\AppData\\Cookies\\". The
            // trailing separator is kept here, unlike the sibling cases.
            case 1257559073u:
            case 4144502839u:
            {
                string roamingAppData = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.ApplicationData);
                string appDataFolder = roamingAppData.Remove(roamingAppData.LastIndexOf('\\'));
                userName = Environment.UserName;
                string[] segments = appDataFolder.Split(new char[1] { Path.DirectorySeparatorChar });
                string maskedPath = "";
                foreach (string segment in segments)
                {
                    if (segment == userName)
                    {
                        maskedPath = maskedPath + "||" + Path.DirectorySeparatorChar;
                    }
                    else
                    {
                        maskedPath = maskedPath + segment + Path.DirectorySeparatorChar;
                    }
                }
                return maskedPath + "Cookies\\";
            }
            // Cuts Documents twice at '\\' and appends a fixed folder name.
            // "C:\\Users\\name\\Documents" gives "C:\\Users\\" plus "Загрузки\\". With the
            // fallback's trailing backslash the first cut removes only that backslash, so the name
            // lands under the user folder instead.
            case 2639744352u:
            case 3548088869u:
            {
                string documentsFolder = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.Personal);
                string profileFolder = documentsFolder.Remove(documentsFolder.LastIndexOf('\\'));
                return profileFolder.Remove(profileFolder.LastIndexOf('\\') + 1) + "Загрузки\\";
            }
            // Roaming app data, masked, e.g. "C:\\Users\\||\\AppData\\Roaming".
            case 4206536642u:
            case 890855339u:
            {
                string roamingAppData = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.ApplicationData);
                userName = Environment.UserName;
                string[] segments = roamingAppData.Split(new char[1] { Path.DirectorySeparatorChar });
                string maskedPath = "";
                foreach (string segment in segments)
                {
                    if (segment == userName)
                    {
                        maskedPath = maskedPath + "||" + Path.DirectorySeparatorChar;
                    }
                    else
                    {
                        maskedPath = maskedPath + segment + Path.DirectorySeparatorChar;
                    }
                }
                return maskedPath.TrimEnd(Path.DirectorySeparatorChar);
            }
            // Returned unmasked, as are UserProfile and HOMEDRIVE below. HOMEDRIVE may be null,
            // which GetFullPath turns into "".
            case 1281250607u:
                return SafeGetEnvironmentFolderPath(Environment.SpecialFolder.CommonApplicationData);
            case 2276753387u:
            {
                string documentsFolder = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.Personal);
                userName = Environment.UserName;
                string[] segments = documentsFolder.Split(new char[1] { Path.DirectorySeparatorChar });
                string maskedPath = "";
                foreach (string segment in segments)
                {
                    if (segment == userName)
                    {
                        maskedPath = maskedPath + "||" + Path.DirectorySeparatorChar;
                    }
                    else
                    {
                        maskedPath = maskedPath + segment + Path.DirectorySeparatorChar;
                    }
                }
                return maskedPath.TrimEnd(Path.DirectorySeparatorChar);
            }
            case 1828378630u:
                return SafeGetEnvironmentFolderPath(Environment.SpecialFolder.UserProfile);
            case 1926102524u:
                return Environment.GetEnvironmentVariable("HOMEDRIVE");
            // Resolves to the "*" wildcard that CheckFormat understands.
            case 2244945025u:
                return "*";
        }
        // Any other token names an environment variable: removing every "||" from "||name||"
        // leaves "name".
        string variableName = strSpPath.Replace("||", "");
        // Both operands test the same "||", so any wrapped token reads the User-scope variable first,
        // falling back to the Process scope, and an unwrapped name reads the Process-scope one.
        string environmentVariable = Environment.GetEnvironmentVariable(target: (!strSpPath.Contains("||") && !strSpPath.Contains("||")) ? EnvironmentVariableTarget.Process : EnvironmentVariableTarget.User, variable: variableName) ?? Environment.GetEnvironmentVariable(variableName);
        // An unset variable yields "", which makes GetFullPath return "" for the whole template.
        if (environmentVariable == null)
        {
            return "";
        }
        // Masks the user-name segment as in the cases above; the comparison is exact and
        // case-sensitive.
        userName = Environment.UserName;
        string[] valueSegments = environmentVariable.Split(new char[1] { Path.DirectorySeparatorChar });
        string maskedValue = "";
        foreach (string valueSegment in valueSegments)
        {
            if (valueSegment == userName)
            {
                maskedValue = maskedValue + "||" + Path.DirectorySeparatorChar;
            }
            else
            {
                maskedValue = maskedValue + valueSegment + Path.DirectorySeparatorChar;
            }
        }
        try
        {
            maskedValue = maskedValue.TrimEnd(Path.DirectorySeparatorChar);
            return maskedValue;
        }
        catch
        {
            return maskedValue;
        }
    }

    /// <summary>
    /// Matches str against a pattern in which "*" and "%_%" are wildcards and a piece that is
    /// exactly "||" or "||user||" has its own meaning.
    /// </summary>
    public bool CheckFormat(string str, string extension)
    {
        List<string> extensionList = GetExtensionList(extension);
        return CheckFormat(str, extensionList);
    }

    /// <summary>
    /// Recursive matcher working from the end of str: it consumes the last piece, then matches the
    /// rest against the earlier pieces.
    /// </summary>
    private bool CheckFormat(string str, List<string> extensions)
    {
        if (str == null || extensions == null)
        {
            return false;
        }
        if (str == "" && extensions.Count == 0)
        {
            return true;
        }
        // Prunes on the assumption that each remaining piece needs at least one char, so "*" alone
        // never matches "".
        if (str.Length < extensions.Count)
        {
            return false;
        }
        if (str.Length > 0 && extensions.Count == 0)
        {
            return false;
        }
        // The pieces before the last one, used for each recursive call on the shorter prefix.
        List<string> earlierPieces = new List<string>();
        int lastIndex = extensions.Count - 1;
        for (int i = 0; i < lastIndex; i++)
        {
            earlierPieces.Add(extensions[i]);
        }
        // The literal suffix test runs first for every piece, so a str that really ends in "*" or
        // "%_%" consumes a wildcard piece as plain text.
        if (str.EndsWith(extensions[lastIndex]))
        {
            string remainder = str.Substring(0, str.Length - extensions[lastIndex].Length);
            return CheckFormat(remainder, earlierPieces);
        }
        // Matches only when the whole remaining str is one of the two Program Files names; earlier
        // pieces are not checked.
        if (extensions[lastIndex] == "||user||")
        {
            if (!(str == "Program Files"))
            {
                return str == "Program Files (x86)";
            }
            return true;
        }
        // A piece that is exactly "||" matches only when the whole remaining str is a profile
        // folder name from AllUsers.
        if (extensions[lastIndex] == "||")
        {
            return AllUsers.Contains(str);
        }
        if (extensions[lastIndex] == "*")
        {
            // As the first piece, "*" takes any str without a backslash, so it stays within one
            // path segment.
            if (extensions.Count == 1)
            {
                return !str.Contains("\\");
            }
            // Tries prefixes from longest to shortest, so "*" always takes at least one char. The
            // scan stops at the first prefix ending in '\\', so "*" never crosses a separator.
            // Example: pieces ["C:\\Temp\\", "*"] and "C:\\Temp\\x.log" fail on each shorter
            // prefix until "C:\\Temp\\", which then matches.
            int prefixLength = str.Length;
            while ((prefixLength = prefixLength - 1) > 0)
            {
                string prefix = str.Substring(0, prefixLength);
                if (prefix.EndsWith("\\"))
                {
                    return CheckFormat(prefix, earlierPieces);
                }
                if (CheckFormat(prefix, earlierPieces))
                {
                    return true;
                }
            }
            return false;
        }
        // "%_%" consumes exactly one char of any kind, including '\\'; the count check above
        // ensures there is one to take.
        if (extensions[lastIndex] == "%_%")
        {
            string remainder = str.Substring(0, str.Length - 1);
            if (CheckFormat(remainder, earlierPieces))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Splits a pattern into literal runs and wildcard pieces; a '%' not followed by "_%" stays
    /// literal. Example: "C:\\*\\%_%.log" gives ["C:\\", "*", "\\", "%_%", ".log"]. An empty
    /// pattern gives an empty list, which matches only "".
    /// </summary>
    private List<string> GetExtensionList(string extension)
    {
        List<string> pieces = new List<string>();
        bool startNewPiece = true;
        for (int i = 0; i < extension.Length; i++)
        {
            if (extension[i] == '*')
            {
                startNewPiece = true;
                pieces.Add("*");
                continue;
            }
            if (extension[i] == '%')
            {
                if (i + 2 < extension.Length && extension[i + 1] == '_' && extension[i + 2] == '%')
                {
                    startNewPiece = true;
                    pieces.Add("%_%");
                    i += 2;
                    continue;
                }
            }
            // After a wildcard, the next literal char opens a new piece; later literal chars add
            // to it.
            if (startNewPiece)
            {
                pieces.Add("");
                startNewPiece = false;
            }
            pieces[pieces.Count - 1] += extension[i];
        }
        return pieces;
    }

    /// <summary>
    /// True when p contains either wildcard form, "*" or "%_%".
    /// </summary>
    public bool hasSpecificSimbols(string p)
    {
        if (!p.Contains("%_%"))
        {
            return p.Contains("*");
        }
        return true;
    }

    /// <summary>
    /// Escapes both wildcard forms with a backslash, e.g. "a*b" gives "a\\*b". "*" is replaced
    /// first; "%_%" holds no "*", so the two replacements don't overlap.
    /// </summary>
    public string GetNotOurExtansion(string p)
    {
        return p.Replace("*", "\\*").Replace("%_%", "\\%_\\%");
    }
}
