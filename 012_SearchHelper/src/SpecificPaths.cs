using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace SearchHelper;

/// <summary>
/// Turns path patterns made of folder tokens, "*" and "%_%" into concrete paths, and matches found
/// paths against those patterns.
/// </summary>
public class SpecificPaths
{
    private static List<string> _allUsers;

    private static object allUsersLockObj = new object();

    [DllImport("Userenv.dll", CharSet = CharSet.Auto)]
    private static extern bool GetProfilesDirectory([MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpProfilesDir, ref uint lpcchSize);

    public static string SafeGetEnvironmentFolderPath(Environment.SpecialFolder folder)
    {
        string text = null;
        try
        {
            text = Environment.GetFolderPath(folder);
        }
        catch
        {
        }
        // A failed lookup and an empty result are treated alike, so both fall back to fixed paths
        // built on drive C and the current user name.
        if (text == null || text.Trim() == string.Empty)
        {
            switch (folder)
            {
                case Environment.SpecialFolder.ApplicationData:
                    text = "C:\\Users\\" + Environment.UserName + "\\AppData\\Roaming\\";
                    break;
                case Environment.SpecialFolder.CommonApplicationData:
                    text = "C:\\ProgramData\\";
                    break;
                case Environment.SpecialFolder.CommonProgramFiles:
                    text = "C:\\Program Files\\Common Files\\";
                    break;
                case Environment.SpecialFolder.Cookies:
                    text = "C:\\Users\\" + Environment.UserName + "\\AppData\\Local\\Microsoft\\Windows\\INetCookies\\";
                    break;
                case Environment.SpecialFolder.Desktop:
                case Environment.SpecialFolder.DesktopDirectory:
                    text = "C:\\Users\\" + Environment.UserName + "\\Desktop\\";
                    break;
                case Environment.SpecialFolder.Favorites:
                    text = "C:\\Users\\" + Environment.UserName + "\\Favorites\\";
                    break;
                case Environment.SpecialFolder.History:
                    text = "C:\\Users\\" + Environment.UserName + "\\AppData\\Local\\Microsoft\\Windows\\History\\";
                    break;
                case Environment.SpecialFolder.InternetCache:
                    text = "C:\\Users\\" + Environment.UserName + "\\AppData\\Local\\Microsoft\\Windows\\INetCache\\";
                    break;
                case Environment.SpecialFolder.LocalApplicationData:
                    text = "C:\\Users\\" + Environment.UserName + "\\AppData\\Local\\";
                    break;
                case Environment.SpecialFolder.Personal:
                    text = "C:\\Users\\" + Environment.UserName + "\\Documents\\";
                    break;
                case Environment.SpecialFolder.MyMusic:
                    text = "C:\\Users\\" + Environment.UserName + "\\Music\\";
                    break;
                case Environment.SpecialFolder.MyPictures:
                    text = "C:\\Users\\" + Environment.UserName + "\\Pictures\\";
                    break;
                case Environment.SpecialFolder.ProgramFiles:
                    text = "C:\\Program Files\\";
                    break;
                case Environment.SpecialFolder.Programs:
                    text = "C:\\Users\\" + Environment.UserName + "\\AppData\\Roaming\\Microsoft\\Windows\\Start Menu\\Programs\\";
                    break;
                case Environment.SpecialFolder.Recent:
                    text = "C:\\Users\\" + Environment.UserName + "\\AppData\\Roaming\\Microsoft\\Windows\\Recent\\";
                    break;
                case Environment.SpecialFolder.SendTo:
                    text = "C:\\Users\\" + Environment.UserName + "\\AppData\\Roaming\\Microsoft\\Windows\\SendTo\\";
                    break;
                case Environment.SpecialFolder.StartMenu:
                    text = "C:\\Users\\" + Environment.UserName + "\\AppData\\Roaming\\Microsoft\\Windows\\Start Menu\\";
                    break;
                case Environment.SpecialFolder.Startup:
                    text = "C:\\Users\\" + Environment.UserName + "\\AppData\\Roaming\\Microsoft\\Windows\\Start Menu\\Programs\\Startup\\";
                    break;
                case Environment.SpecialFolder.System:
                    text = "C:\\Windows\\System32\\";
                    break;
                case Environment.SpecialFolder.Templates:
                    text = "C:\\Users\\" + Environment.UserName + "\\AppData\\Roaming\\Microsoft\\Windows\\Templates\\";
                    break;
                // These folders have no fallback, so the method returns null or the blank string
                // it got when the lookup fails.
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
        return text;
    }

    public static List<string> PossibleNamesAllUsers { get; } = new List<string> { "Все пользователи", "All Users" };

    public static List<string> PossibleNamesProgramFiles { get; } = new List<string> { "Program Files", "Program Files (x86)" };

    /// <summary>
    /// Lazily filled once under a double-checked lock; later profile changes are not seen until the
    /// process restarts.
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
                            uint lpcchSize = 0u;
                            StringBuilder stringBuilder = new StringBuilder(5000);

                            // The first call starts with a size of zero; the second uses whatever
                            // size the first call wrote back.
                            GetProfilesDirectory(stringBuilder, ref lpcchSize);
                            GetProfilesDirectory(stringBuilder, ref lpcchSize);
                            string[] directories = Directory.GetDirectories(stringBuilder.ToString());
                            List<string> users = new List<string>();
                            string[] array = directories;
                            foreach (string path in array)
                            {
                                users.Add(Path.GetFileName(path));
                            }
                            _allUsers = users;
                        }
                        catch
                        {
                            // Fallback takes the profiles root from the roaming AppData path, cut
                            // at the first separator after index 4. For example
                            // "C:\Users\Bob\AppData\Roaming\" gives "C:\Users".
                            string text = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.ApplicationData);
                            int num = text.IndexOf("\\", 4);
                            string[] directories2 = Directory.GetDirectories(text.Substring(0, num));
                            List<string> users = new List<string>();
                            string[] array = directories2;
                            foreach (string path2 in array)
                            {
                                users.Add(Path.GetFileName(path2));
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
    /// Drive root of the System folder, for example "C:\" for "C:\Windows\System32\".
    /// </summary>
    public static string GetDiscC => Directory.GetDirectoryRoot(SafeGetEnvironmentFolderPath(Environment.SpecialFolder.System));

    /// <summary>
    /// Each "||name||" segment is replaced by the folder it stands for. An unknown or empty token
    /// makes the whole result empty rather than a partial path.
    /// </summary>
    public static string GetFullPath(string specificPath)
    {
        string text = "";
        // RemoveEmptyEntries drops doubled separators, so "a\\b" splits the same as "a\b".
        string[] array = specificPath.Split(new char[1] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].StartsWith("||"))
            {
                if (array[i].EndsWith("||"))
                {
                    array[i] = GetSpecificFolderPath(array[i].ToLower());
                }
            }

            if (string.IsNullOrEmpty(array[i]))
            {
                return "";
            }
            text = text + array[i] + Path.DirectorySeparatorChar;
        }
        // Trailing separators are trimmed, but a bare drive root such as "C:\" keeps its slash.
        while (text.EndsWith("\\") && (text.Length != 3 || text[1] != ':' || text[2] != '\\'))
        {
            text = text.Remove(text.Length - 1);
        }
        return text;
    }

    /// <summary>
    /// 32-bit FNV-1a hash, used only to pick the switch case in GetSpecificFolderPath. A null
    /// string gives the offset basis 2166136261.
    /// </summary>
    private static uint ComputeStringHash(string s)
    {
        uint num = 2166136261u;
        if (s != null)
        {
            for (int i = 0; i < s.Length; i++)
            {
                num = (s[i] ^ num) * 16777619;
            }
        }
        return num;
    }

    /// <summary>
    /// Expects a lower-cased "||token||". Known tokens map to folders; anything else is read as an
    /// environment variable name.
    /// </summary>
    private static string GetSpecificFolderPath(string strSpPath)
    {
        string text3;
        // Some cases compare the string after the hash matches, to guard against collisions. The
        // other cases rely on the hash alone.
        switch (ComputeStringHash(strSpPath))
        {
            case 796483960u:
            case 2910698738u:
                return strSpPath;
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
            case 564941619u:
                if (strSpPath == "||user||")
                {
                    return GetDiscC + strSpPath;
                }
                break;
            case 2912292442u:
                return GetDiscC + strSpPath;
            case 2376493598u:
            case 1657613056u:
            {
                string text2 = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.System);
                // Parent of System32, for example "C:\Windows".
                return text2.Remove(text2.LastIndexOf('\\'));
            }
            case 1649982977u:
            case 1121729559u:
            {
                string source2 = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.LocalApplicationData);
                text3 = Environment.UserName;
                string[] array = source2.Split(new char[1] { Path.DirectorySeparatorChar });
                string text4 = "";
                string[] array2 = array;
                foreach (string text5 in array2)
                {
                    // Any segment containing the user name becomes "||", the profile wildcard.
                    // This also catches segments where the name is only a substring.
                    if (text5.Contains(text3))
                    {
                        text4 = text4 + "||" + Path.DirectorySeparatorChar;
                    }
                    else
                    {
                        text4 = text4 + text5 + Path.DirectorySeparatorChar;
                    }
                }
                return text4.TrimEnd(Path.DirectorySeparatorChar);
            }
            case 2164025615u:
            {
                string source3 = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.ApplicationData);
                // Dropping the last segment of roaming AppData leaves the AppData folder.
                string text6 = source3.Remove(source3.LastIndexOf('\\'));
                text3 = Environment.UserName;
                string[] array3 = text6.Split(new char[1] { Path.DirectorySeparatorChar });
                string text7 = "";
                string[] array4 = array3;
                foreach (string text8 in array4)
                {
                    if (text8.Contains(text3))
                    {
                        text7 = text7 + "||" + Path.DirectorySeparatorChar;
                    }
                    else
                    {
                        text7 = text7 + text8 + Path.DirectorySeparatorChar;
                    }
                }
                return text7.TrimEnd(Path.DirectorySeparatorChar);
            }
            case 1257559073u:
            case 4144502839u:
            {
                string source4 = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.ApplicationData);
                string text9 = source4.Remove(source4.LastIndexOf('\\'));
                text3 = Environment.UserName;
                string[] array5 = text9.Split(new char[1] { Path.DirectorySeparatorChar });
                string text10 = "";
                string[] array6 = array5;
                foreach (string text11 in array6)
                {
                    if (text11.Contains(text3))
                    {
                        text10 = text10 + "||" + Path.DirectorySeparatorChar;
                    }
                    else
                    {
                        text10 = text10 + text11 + Path.DirectorySeparatorChar;
                    }
                }
                // Unlike the sibling cases, this one keeps a trailing separator before "Cookies\".
                return text10 + "Cookies\\";
            }
            case 2639744352u:
            case 3548088869u:
            {
                string source6 = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.Personal);
                string text14 = source6.Remove(source6.LastIndexOf('\\'));
                // Goes two levels up from Documents and appends a fixed download folder name. For
                // example "C:\Users\Bob\Documents" gives "C:\Users\Загрузки\".
                return text14.Remove(text14.LastIndexOf('\\') + 1) + "Загрузки\\";
            }
            case 4206536642u:
            case 890855339u:
            {
                string source8 = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.ApplicationData);
                text3 = Environment.UserName;
                string[] array7 = source8.Split(new char[1] { Path.DirectorySeparatorChar });
                string text17 = "";
                string[] array8 = array7;
                foreach (string text18 in array8)
                {
                    if (text18.Contains(text3))
                    {
                        text17 = text17 + "||" + Path.DirectorySeparatorChar;
                    }
                    else
                    {
                        text17 = text17 + text18 + Path.DirectorySeparatorChar;
                    }
                }
                return text17.TrimEnd(Path.DirectorySeparatorChar);
            }
            case 1281250607u:
                return SafeGetEnvironmentFolderPath(Environment.SpecialFolder.CommonApplicationData);
            case 2276753387u:
            {
                string source7 = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.Personal);
                text3 = Environment.UserName;
                string[] array11 = source7.Split(new char[1] { Path.DirectorySeparatorChar });
                string text21 = "";
                string[] array12 = array11;
                foreach (string text22 in array12)
                {
                    if (text22.Contains(text3))
                    {
                        text21 = text21 + "||" + Path.DirectorySeparatorChar;
                    }
                    else
                    {
                        text21 = text21 + text22 + Path.DirectorySeparatorChar;
                    }
                }
                return text21.TrimEnd(Path.DirectorySeparatorChar);
            }
            case 1828378630u:
                return SafeGetEnvironmentFolderPath(Environment.SpecialFolder.UserProfile);
            case 1926102524u:
                return Environment.GetEnvironmentVariable("HOMEDRIVE");
            case 2244945025u:
                return "*";
        }
        string text = strSpPath.Replace("||", "");
        // Both operands test the same "||", so any wrapped token reads the User-scope variable first,
        // falling back to the Process scope, and an unwrapped name reads the Process-scope one.
        string environmentVariable = Environment.GetEnvironmentVariable(target: (!strSpPath.Contains("||") && !strSpPath.Contains("||")) ? EnvironmentVariableTarget.Process : EnvironmentVariableTarget.User, variable: text) ?? Environment.GetEnvironmentVariable(text);
        // A variable that is not set yields "", which makes GetFullPath return "".
        if (environmentVariable == null)
        {
            return "";
        }
        text3 = Environment.UserName;
        string[] array9 = environmentVariable.Split(new char[1] { Path.DirectorySeparatorChar });
        string text19 = "";
        string[] array10 = array9;
        foreach (string text20 in array10)
        {
            if (text20.Contains(text3))
            {
                text19 = text19 + "||" + Path.DirectorySeparatorChar;
            }
            else
            {
                text19 = text19 + text20 + Path.DirectorySeparatorChar;
            }
        }
        try
        {
            text19 = text19.TrimEnd(Path.DirectorySeparatorChar);
            return text19;
        }
        catch
        {
            return text19;
        }
    }

    /// <summary>
    /// Matches a path fragment against a pattern. "*" and "%_%" act as wildcards, and literal
    /// pieces must match exactly.
    /// </summary>
    public bool CheckFormat(string str, string extension)
    {
        List<string> extensionList = GetExtensionList(extension);
        return CheckFormat(str, extensionList);
    }

    /// <summary>
    /// Works from the last pattern piece backwards, trimming the matched suffix off str at each
    /// step. It succeeds only when the string and the pieces run out together.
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
        // Each piece needs at least one character, so a string shorter than the piece count cannot
        // match.
        if (str.Length < extensions.Count)
        {
            return false;
        }
        if (str.Length > 0 && extensions.Count == 0)
        {
            return false;
        }
        List<string> list = new List<string>();
        int num = extensions.Count - 1;
        for (int i = 0; i < num; i++)
        {
            list.Add(extensions[i]);
        }
        // A literal suffix match is taken greedily, with no backtracking into the other branches.
        if (str.EndsWith(extensions[num]))
        {
            string str2 = str.Substring(0, str.Length - extensions[num].Length);
            return CheckFormat(str2, list);
        }
        // The remaining text must be exactly one of the two Program Files names.
        if (extensions[num] == "||user||")
        {
            if (!(str == "Program Files"))
            {
                return str == "Program Files (x86)";
            }
            return true;
        }
        if (extensions[num] == "||")
        {
            // "||" matches only the name of an existing profile folder.
            return AllUsers.Contains(str);
        }
        if (extensions[num] == "*")
        {
            // A trailing lone "*" matches any text within a single path segment.
            if (extensions.Count == 1)
            {
                return !str.Contains("\\");
            }
            int num2 = str.Length;
            // Tries shorter prefixes for the earlier pieces. Reaching a separator ends the search,
            // so "*" never crosses a folder boundary.
            while ((num2 = num2 - 1) > 0)
            {
                string text = str.Substring(0, num2);
                if (text.EndsWith("\\"))
                {
                    return CheckFormat(text, list);
                }
                if (CheckFormat(text, list))
                {
                    return true;
                }
            }
            return false;
        }
        // "%_%" consumes exactly one character. An empty str here would make Substring throw.
        if (extensions[num] == "%_%")
        {
            string str3 = str.Substring(0, str.Length - 1);
            if (CheckFormat(str3, list))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Splits a pattern into literal runs and wildcard tokens. For example "a*b%_%c" gives
    /// ["a","*","b","%_%","c"].
    /// </summary>
    private List<string> GetExtensionList(string extension)
    {
        List<string> list = new List<string>();
        bool flag = true;
        for (int i = 0; i < extension.Length; i++)
        {
            if (extension[i] == '*')
            {
                flag = true;
                list.Add("*");
                continue;
            }
            if (extension[i] == '%')
            {
                // A "%" not followed by "_%" is kept as a literal character.
                if (i + 2 < extension.Length && extension[i + 1] == '_' && extension[i + 2] == '%')
                {
                    flag = true;
                    list.Add("%_%");
                    i += 2;
                    continue;
                }
            }
            if (flag)
            {
                list.Add("");
                flag = false;
            }
            List<string> list2 = list;
            int index = list.Count - 1;
            list2[index] += extension[i];
        }
        return list;
    }

    /// <summary>
    /// True when the pattern has either wildcard.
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
    /// Escapes both wildcards with a backslash so they are no longer read as wildcards.
    /// </summary>
    public string GetNotOurExtansion(string p)
    {
        return p.Replace("*", "\\*").Replace("%_%", "\\%_\\%");
    }
}
