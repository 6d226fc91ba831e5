using System;
using System.Runtime.InteropServices;

namespace Alvario.Common.Helper.RecycleBin
{
    public static class RecycleBinHelper
    {
        private const int SHERB_NOCONFIRMATION = 0x1;
        private const int SHERB_NOPROGRESSUI = 0x2;
        private const int SHERB_NOSOUND = 0x4;

        /// <summary>
        /// Empties the recycle bin of the drive whose root is given, with no confirmation, progress
        /// or sound. An already empty bin is no error.
        /// </summary>
        public static void EmptyRecycleBin(string rootPath)
        {
            int result = SHEmptyRecycleBin(IntPtr.Zero, rootPath, SHERB_NOCONFIRMATION | SHERB_NOPROGRESSUI | SHERB_NOSOUND);
            const int E_UNEXPECTED = unchecked((int)0x8000FFFF);
            if (result != 0 && result != E_UNEXPECTED)
                Marshal.ThrowExceptionForHR(result);
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHEmptyRecycleBin(IntPtr hwnd, string pszRootPath, int dwFlags);
    }
}
