namespace Alvario.Common.Utilities
{
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// Shows files and folders in Windows Explorer.
    /// </summary>
    public static class OpenInWindowsUtility
    {
        /// <summary>
        /// Opens Explorer on the entry's folder with the entry selected; a folder that exists is
        /// opened itself.
        /// </summary>
        public static void OpenInWindowsExplorer(string path)
        {
            string arguments = Directory.Exists(path) ? "\"" + path + "\"" : "/select,\"" + path + "\"";
            Process.Start("explorer.exe", arguments);
        }
    }
}
