/*
 * Shared enums of the uninstall module. They cover user choices, folder and variable names used to
 * build paths, file and registry operation kinds, OS and platform, uninstall kinds, scan and
 * explorer states, labels, and indicator and progress-bar styles. Three of them are [Flags] enums
 * whose members, apart from None = 0, are single bits, so values combine with | and are tested
 * with &.
 */
using System;

namespace Alvario.Infrastructure.Uninstall
{
    /// <summary>
    /// Cancel = 0, so a default BlockWindowsState reads as Cancel.
    /// </summary>
    public enum BlockWindowsState
    {
        Cancel,
        Continue
    }
    /// <summary>
    /// TEMP and TMP match Windows environment variable names, and None = 0 means no name.
    /// </summary>
    public enum AdddirsName
    {
        None,
        TEMP,
        TMP,
        CURUSER
    }
    /// <summary>
    /// Member names follow the Windows CSIDL constants without the CSIDL_ prefix, but the values
    /// are declaration positions. APPDATA here is 3, not the CSIDL number, so convert by name
    /// rather than by casting.
    /// </summary>
    public enum CsidlName
    {
        None,
        ADMINTOOLS,
        ALTSTARTUP,
        APPDATA,
        COMMON_ADMINTOOLS,
        COMMON_ALTSTARTUP,
        COMMON_APPDATA,
        COMMON_DESKTOPDIRECTORY,
        COMMON_DOCUMENTS,
        COMMON_FAVORITES,
        COMMON_MUSIC,
        COMMON_PICTURES,
        COMMON_PROGRAMS,
        COMMON_STARTMENU,
        COMMON_STARTUP,
        COMMON_TEMPLATES,
        COMMON_VIDEO,
        COOKIES,
        DESKTOPDIRECTORY,
        FAVORITES,
        FONTS,
        HISTORY,
        INTERNET_CACHE,
        LOCAL_APPDATA,
        MYMUSIC,
        MYPICTURES,
        MYVIDEO,
        NETHOOD,
        PERSONAL,
        PRINTHOOD,
        PROGRAM_FILES,
        PROGRAM_FILESX86,
        PROGRAM_FILES_COMMON,
        PROGRAM_FILES_COMMONX86,
        PROGRAMS,
        RECENT,
        RESOURCES,
        SENDTO,
        STARTMENU,
        STARTUP,
        SYSTEM,
        SYSTEMX86,
        TEMPLATES,
        WINDOWS
    }
    /// <summary>
    /// Deleted is 1 here but 2 in RegistryOperation, so the two enums cannot be cast into each
    /// other by value.
    /// </summary>
    public enum FilesOperation
    {
        Created = 0,
        Deleted = 1,
        Overwritten = 2,
        Renamed = 3
    }
    public enum OsVersionEnum
    {
        None,
        Windows7,
        Windows8,
        Windows10
    }
    /// <summary>
    /// None = 0, so a default PlatformEnum is neither x64 nor x86.
    /// </summary>
    public enum PlatformEnum
    {
        None,
        x64,
        x86
    }
    public enum RegistryOperation
    {
        Created = 0,
        Set = 1,
        Deleted = 2
    }
    /// <summary>
    /// Its AdddirsName and CsidlName members share their names with the two enums above, and None =
    /// 0 is the default.
    /// </summary>
    public enum TypePathName
    {
        None,
        AdddirsName,
        CsidlName
    }
    /// <summary>
    /// Win32 is 0, so a default-initialised UninstallTypes reads as Win32.
    /// </summary>
    public enum UninstallTypes
    {
        Win32,
        WindowsStore,
        CustomAction,
        Normal,
        Registry,
        Store,
    }

    /// <summary>
    /// Stop is written as 0x10, which is 16, the next single bit after Resume = 8.
    /// </summary>
    [Flags]
    public enum ExplorerScanState
    {
        None = 0x000,
        WaitScan = 0x001,
        Scanning = 0x002,
        Pause = 0x004,
        Resume = 0x008,
        Stop = 0x10

    }
    /// <summary>
    /// The bits run up to 0x0100, which is 256; for example Scanning | Pause gives 0x0005, and that
    /// value has the Pause bit set.
    /// </summary>
    [Flags]
    public enum ExplorerState
    {
        None = 0x0000,
        Scanning = 0x0001,
        Start = 0x0002,
        Pause = 0x0004,
        Resume = 0x0008,
        Stop = 0x0010,
        CanNot = 0x0020,
        Completed = 0x0040,
        Add = 0x0080,
        Remove = 0x0100,
    }

    /// <summary>
    /// NonExistingHkcu, NonExistingHklm and NonExistingWow64 take 0x10, 0x20 and 0x40, so a program
    /// with all three labels holds 0x70.
    /// </summary>
    [Flags]
    public enum UninstallLabels
    {
        None = 0x000,
        WithoutUninstallerFile = 0x0001,
        SeveralItemsInRegistry = 0x0002,
        Leftovers = 0x0004,
        Empty = 0x0008,
        NonExistingHkcu = 0x0010,
        NonExistingHklm = 0x0020,
        NonExistingWow64 = 0x0040,
    }
    
    /// <summary>
    /// Normal is 0 and therefore the default; None is 5, not 0.
    /// </summary>
    public enum UninstallLoadingIndicatorState
    {
        Normal,
        BlueFill,
        GreenFill,
        Pulse,
        Block,
        None,
        Loading,
        Finished,
        Error,
        NotFound,
    }
    
    public enum UninstallProgressBarType
    {
        Win32,
        WinStore,
        Leftovers,
        Sky,
    }
    public enum InstalledProgramsState
    {
        None,
        AddToView
    }


}
