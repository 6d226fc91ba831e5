using System;

namespace Alvario.Common.Helper.ShellLink
{
    public static class ShellLinkHelper
    {
        /// <summary>
        /// The target path of a shortcut (.lnk) file, as the Windows shell reads it.
        /// </summary>
        public static string ResolveShortcut(string shortcutPath)
        {
            dynamic shell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell", true));
            try
            {
                return (string)shell.CreateShortcut(shortcutPath).TargetPath;
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(shell);
            }
        }
    }
}
