using SearchHelper.ExtensionModule.Extensions;
using SearchHelper.ExtensionModule.Finders;
using System;
using System.Runtime.InteropServices;

namespace SearchHelper.PrivacyFinder.COM
{
    /// <summary>
    /// Protected Storage type enumerator. With PreserveSig, each method returns its HRESULT as an
    /// int instead of throwing.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("789C1CBF-31EE-11D0-8C39-00C04FD9126B")]
    interface IEnumPStoreTypes
    {
        /// <summary>
        /// The method order must match the native vtable. Reordering or inserting members breaks
        /// every call through this interface.
        /// </summary>
        [PreserveSig]
        int Next(uint celt, out Guid rgelt, ref uint pceltFetched);
        [PreserveSig]
        int Skip(uint celt);
        [PreserveSig]
        int Reset();
        [PreserveSig]
        int Clone(out IEnumPStoreTypes ppEnum);
    }
    /// <summary>
    /// Sequential layout is required so the struct matches the native layout. cbSize must hold the
    /// struct size when passed in.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct PST_ACCESSRULESET
    {
        // Fields
        public uint cbSize;
        public uint cRules;
    }
    [StructLayout(LayoutKind.Sequential)]
    struct PST_TYPEINFO
    {
        // Fields
        public uint cbSize;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string szDisplayName;
    }
    /// <summary>
    /// Values 0 and 1 follow declaration order. They select the per-user or per-machine store and
    /// must not be reordered.
    /// </summary>
    enum PST_KEY : uint
    {
        PST_KEY_CURRENT_USER,
        PST_KEY_LOCAL_MACHINE
    }

    /// <summary>
    /// Item-name enumerator. Each returned name is marshalled from a wide string.
    /// </summary>
    [ComImport, Guid("5A6F1EC1-2DB1-11D0-8C39-00C04FD9126B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IEnumPStoreItems
    {
        // Methods
        [PreserveSig]
        int Next(uint celt, [MarshalAs(UnmanagedType.LPWStr)] out string rgelt, ref uint pceltFetched);
        [PreserveSig]
        int Skip(uint celt);
        [PreserveSig]
        int Reset();
        [PreserveSig]
        int Clone(out IEnumPStoreItems ppEnum);
    }


    /// <summary>
    /// Protected Storage provider. The member order mirrors the native vtable exactly, including
    /// the unused methods, so that later slots resolve correctly.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("5A6F1EC0-2DB1-11D0-8C39-00C04FD9126B")]
    interface IPStore
    {
        [PreserveSig]
        int GetInfo(IntPtr pProviderInfo);
        [PreserveSig]
        int GetProvParam(uint dwParam, IntPtr pcbData, IntPtr ppbData, uint dwFlags);
        [PreserveSig]
        int SetProvParam(uint dwParam, uint cbData, IntPtr ppbData, uint dwFlags);
        /// <summary>
        /// PST_TYPEINFO is passed by value here but returned through out in GetTypeInfo. The
        /// marshalled string direction differs between the two.
        /// </summary>
        [PreserveSig]
        int CreateType(PST_KEY key, ref System.Guid pType, PST_TYPEINFO pInfo, uint dwFlags);
        [PreserveSig]
        int GetTypeInfo(PST_KEY key, ref System.Guid pType, out PST_TYPEINFO ppInfo, uint dwFlags);
        [PreserveSig]
        int DeleteType(PST_KEY key, ref System.Guid pType, uint dwFlags);
        [PreserveSig]
        int CreateSubtype(PST_KEY key, ref System.Guid pType, ref System.Guid pSubtype, PST_TYPEINFO pInfo, PST_ACCESSRULESET pRules, uint dwFlags);
        [PreserveSig]
        int GetSubtypeInfo(PST_KEY key, ref System.Guid pType, ref System.Guid pSubtype, out IntPtr ppInfo, uint dwFlags);
        [PreserveSig]
        int DeleteSubtype(PST_KEY key, ref System.Guid pType, ref System.Guid pSubtype, uint dwFlags);
        [PreserveSig]
        int ReadAccessRuleset(PST_KEY key, ref System.Guid pType, ref System.Guid pSubtype, out PST_ACCESSRULESET ppRules, uint dwFlags);
        [PreserveSig]
        int WriteAccessRuleset(PST_KEY key, ref System.Guid pType, ref System.Guid pSubtype, PST_ACCESSRULESET pRules, uint dwFlags);
        [PreserveSig]
        int EnumTypes(PST_KEY key, uint dwFlags, out IEnumPStoreTypes ppEnum);
        [PreserveSig]
        int EnumSubtypes(PST_KEY key, ref System.Guid pType, uint dwFlags, out IEnumPStoreTypes ppEnum);
        [PreserveSig]
        int DeleteItem(PST_KEY key, ref System.Guid pItemType, ref System.Guid pItemSubtype, [MarshalAs(UnmanagedType.LPWStr)] string szItemName, IntPtr pPromptInfo, uint dwFlags);
        [PreserveSig]
        int ReadItem(PST_KEY key, ref System.Guid pItemType, ref System.Guid pItemSubtype, [MarshalAs(UnmanagedType.LPWStr)] string szItemName, IntPtr pcbData, IntPtr ppbData, IntPtr pPromptInfo, uint dwFlags);
        [PreserveSig]
        int WriteItem(PST_KEY key, ref System.Guid pItemType, ref System.Guid pItemSubtype, [MarshalAs(UnmanagedType.LPWStr)] string szItemName, uint cbData, IntPtr pbData, IntPtr pPromptInfo, uint dwDefaultConfirmationStyle, uint dwFlags);
        [PreserveSig]
        int OpenItem(PST_KEY key, ref System.Guid pItemType, ref System.Guid pItemSubtype, [MarshalAs(UnmanagedType.LPWStr)] string szItemName, uint ModeFlags, IntPtr pPromptInfo, uint dwFlags);
        [PreserveSig]
        int CloseItem(PST_KEY key, ref System.Guid pItemType, ref System.Guid pItemSubtype, [MarshalAs(UnmanagedType.LPWStr)] string szItemName, uint dwFlags);
        /// <summary>
        /// Item names are listed per type and subtype, so both GUIDs must come from EnumTypes or
        /// EnumSubtypes first.
        /// </summary>
        [PreserveSig]
        int EnumItems(PST_KEY key, ref System.Guid pItemType, ref System.Guid pItemSubtype, uint dwFlags, out IEnumPStoreItems ppenum);
    }
    /// <summary>
    /// The pstorec.dll entry point that creates the IPStore provider. It returns an HRESULT, and
    /// ppProvider is valid only on success.
    /// </summary>
    static class Win32
    {
        [DllImport("pstorec.dll", CallingConvention = CallingConvention.StdCall)]
        internal static extern int PStoreCreateInstance(out IPStore ppProvider,IntPtr pProviderID, IntPtr pReserved, uint dwFlags);
    }
}
