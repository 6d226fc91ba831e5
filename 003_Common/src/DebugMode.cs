/*
 * Two static checks read flags from the local-machine registry: each opens the same subkey, reads
 * its own named value, and reports true only when that value's text parses as the integer 1. A
 * missing key or value, non-numeric text, or any other number yields false, and the key is closed
 * in a finally block whether or not the read succeeds.
 */
using System;

namespace Common
{
    /// <summary>
    /// Класс, изолирующий режимы Debug
    /// </summary>
    public class DebugMode
    {
        /// <summary>
        /// Функция, которая проверяет, не работает ли данный компьютер в Debug-режиме
        /// </summary>
        /// <returns>true - если GAForecast в данный момент работает в Debug-режиме</returns>
        static public bool IsGADebug()
        {
            const string sDebugRegHives = @"SOFTWARE\GAForecast\";
            const string sDebugPropertyName = @"Debug";
            int iDebugFromRegistry = 0, iTmp = 0;

            object objDebugFromRegistry = null;

            // OpenSubKey returns null when the subkey is absent, which is why every later use is
            // guarded by a null check.
            Microsoft.Win32.RegistryKey keyDebugRoot = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sDebugRegHives);

            try
            {
                if (keyDebugRoot != null)
                {
                    objDebugFromRegistry = keyDebugRoot.GetValue(sDebugPropertyName);

                    if (objDebugFromRegistry != null)
                    {
                        // The TryParse result is ignored because a failed parse leaves iTmp at 0,
                        // so for example "1" or "01" gives true while "2" or "yes" gives false.
                        Int32.TryParse(objDebugFromRegistry.ToString(), out iTmp);

                        if (iTmp == 1)
                            iDebugFromRegistry = 1;
                    }
                }
            }
            finally
            {
                if (keyDebugRoot != null)
                {
                    keyDebugRoot.Close();
                }
            }

            return (iDebugFromRegistry == 1);
        }

        /// <summary>
        /// Same logic as IsGADebug, differing only in the value name it reads, so any change to the
        /// parsing rule must be made in both to keep them consistent.
        /// </summary>
        static public bool IsDevMateDebug()
        {
            const string sDebugRegHives = @"SOFTWARE\GAForecast\";
            const string sDebugPropertyName = @"DevMateDebug";
            int iDebugFromRegistry = 0, iTmp = 0;

            object objDebugFromRegistry = null;

            Microsoft.Win32.RegistryKey keyDebugRoot = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sDebugRegHives);

            try
            {
                if (keyDebugRoot != null)
                {
                    objDebugFromRegistry = keyDebugRoot.GetValue(sDebugPropertyName);

                    if (objDebugFromRegistry != null)
                    {
                        Int32.TryParse(objDebugFromRegistry.ToString(), out iTmp);

                        if (iTmp == 1)
                            iDebugFromRegistry = 1;
                    }
                }
            }
            finally
            {
                if (keyDebugRoot != null)
                {
                    keyDebugRoot.Close();
                }
            }

            return (iDebugFromRegistry == 1);
        }
    }

}
