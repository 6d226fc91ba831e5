using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace Common
{
    /// <summary>
    /// The icons the Windows shell shows for files and folders.
    /// </summary>
    public static class IconHelper
    {
        private const uint SHGFI_ICON = 0x100;
        private const uint SHGFI_LARGEICON = 0x0;
        private const uint SHGFI_SMALLICON = 0x1;
        private const uint SHGFI_OPENICON = 0x2;
        private const uint SHGFI_SHELLICONSIZE = 0x4;
        private const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        private const uint FILE_ATTRIBUTE_DIRECTORY = 0x10;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x80;

        /// <summary>
        /// The small icon of the file or closed folder at the path.
        /// </summary>
        public static Icon GetIcon(string path)
        {
            return GetIcon(path, File.Exists(path), IconSize.Small, FolderType.Closed);
        }

        /// <summary>
        /// The shell icon for the path, taken by its name and kind alone, so it need not exist;
        /// null when the shell gives none.
        /// </summary>
        public static Icon GetIcon(string path, bool isFile, IconSize size, FolderType folderType)
        {
            uint flags = SHGFI_ICON | SHGFI_USEFILEATTRIBUTES | (size == IconSize.Small ? SHGFI_SMALLICON : size == IconSize.Large ? SHGFI_LARGEICON : SHGFI_SHELLICONSIZE);
            if (!isFile && folderType == FolderType.Open)
                flags |= SHGFI_OPENICON;
            var info = new SHFILEINFO();
            if (SHGetFileInfo(path, isFile ? FILE_ATTRIBUTE_NORMAL : FILE_ATTRIBUTE_DIRECTORY, ref info, (uint)Marshal.SizeOf(info), flags) == IntPtr.Zero
                || info.hIcon == IntPtr.Zero)
                return null;
            var icon = (Icon)Icon.FromHandle(info.hIcon).Clone();
            DestroyIcon(info.hIcon);
            return icon;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);
    }
}
