using System;
using System.Runtime.InteropServices;

namespace Alvario.Common.Helper.RecycleBin
{
    public static class RecycleBinInfo
    {
        /// <summary>
        /// The size in bytes and the number of items in the recycle bin of the drive whose root is
        /// given (e.g. "C:\"); both are 0 when the bin cannot be queried.
        /// </summary>
        public static void Query(string rootPath, ref long size, ref long itemsCount)
        {
            size = 0;
            itemsCount = 0;
            // SHQUERYRBINFO is a DWORD and two 64-bit counts, packed to 1 byte in a 32-bit process
            // and to 8 bytes in a 64-bit one.
            int offset = IntPtr.Size == 8 ? 8 : 4;
            IntPtr info = Marshal.AllocHGlobal(offset + 16);
            try
            {
                Marshal.WriteInt32(info, offset + 16);
                if (SHQueryRecycleBin(rootPath, info) == 0)
                {
                    size = Marshal.ReadInt64(info, offset);
                    itemsCount = Marshal.ReadInt64(info, offset + 8);
                }
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
            }
            finally
            {
                Marshal.FreeHGlobal(info);
            }
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHQueryRecycleBin(string pszRootPath, IntPtr pSHQueryRBInfo);
    }
}
