using System.Runtime.CompilerServices;

namespace SearchHelper.PrivacyFinder.COM
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// URL history storage interface. The declaration order must match the native vtable, including
    /// the methods inherited from IUrlHistoryStg, which come before AddUrlAndNotify.
    /// </summary>
    [ComImport]
    [Guid("AFA0DC11-C313-11d0-831A-00C04FD5AE38")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUrlHistoryStg2
    {
        //
        // Summary:
        //     Adds a URL to the history.
        //
        // Parameters:
        //   dwFlags:
        //     A bitmask of HISTORY_ADD_FLAGS enumeration constants indicating special behavior
        //     for the new history entry. You may specify a combination of HISTORY_ADD_FLAGS_SILENT_OPEN,
        //     HISTORY_ADD_FLAGS_ONLINE, and HISTORY_ADD_FLAGS_OFFLINE.
        //
        // Returns:
        //     Zero upon sucess, non-zero otherwise
        [PreserveSig]
        uint AddUrl(IntPtr pocsUrl, IntPtr pocsTitle, [MarshalAs(UnmanagedType.I4)] Int32 dwFlags);

        //
        // Summary:
        //     Deletes a URL from the history.
        //
        // Returns:
        //     Zero upon sucess, non-zero otherwise
        [PreserveSig]
        uint DeleteUrl(IntPtr pocsUrl, [MarshalAs(UnmanagedType.I4)] Int32 dwFlags);

        //
        // Summary:
        //     Queries the history for a specific URL.
        //
        // Returns:
        //     Zero upon sucess, non-zero otherwise
        [PreserveSig]
        uint QueryUrl(IntPtr pocsUrl, [MarshalAs(UnmanagedType.I4)] Int32 dwFlags, IntPtr lpSTATURL);

        //
        // Summary:
        //     Binds to a specific URL moniker and object.
        //
        // Returns:
        //     Zero upon sucess, non-zero otherwise
        [PreserveSig]
        uint BindToObject(IntPtr pocsUrl, ref Guid riid, IntPtr ppvOut);

        //
        // Summary:
        //     Enumerates the contents of the URL history.
        //
        // Returns:
        //     Zero upon sucess, non-zero otherwise
        [PreserveSig]
        uint EnumUrls([Out] IntPtr ppEnum);

        //
        // Summary:
        //     Adds a URL to the history in addition to notifying interested parties.
        //
        // Parameters:
        //   pocsUrl:
        //     A pointer to the NULL-terminated URL string to add.
        //
        //   dwFlags:
        //     A bitmask of HISTORY_ADD_FLAGS enumeration constants indicating special behavior
        //     for the new history entry. You may specify a combination of HISTORY_ADD_FLAGS_SILENT_OPEN,
        //     HISTORY_ADD_FLAGS_ONLINE, and HISTORY_ADD_FLAGS_OFFLINE.
        //
        //   fWriteHistory:
        //     Set to True if the URL is written to the URL History , or False to skip writing
        //     to the urlhistory.
        //
        //   IOleCommandTarget:
        //     A pointer to the IOleCommandTarget interface that was used to navigate to the
        //     URL being added for writing to the URL history. Can be null.
        //
        //   punkISFolder:
        //     An Explorer visual state notifier. This state is stored in the URL history stream
        //     as frequently visited URL metadata. Can be null.
        //
        // Returns:
        //     Zero upon sucess, non-zero otherwise
        [MethodImpl(MethodImplOptions.PreserveSig)]
        uint AddUrlAndNotify(IntPtr pocsUrl, IntPtr pocsTitle, [MarshalAs(UnmanagedType.I4)] Int32 dwFlags, [MarshalAs(UnmanagedType.I4)] Int32 fWriteHistory, IntPtr IOleCommandTarget, IntPtr punkISFolder);

        //
        // Summary:
        //     Clears the URL history.
        //
        // Returns:
        //     Zero upon sucess, non-zero otherwise
        [PreserveSig]
        uint ClearHistory();

    }
}
