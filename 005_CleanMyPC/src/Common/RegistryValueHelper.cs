/*
 * Keeps four usage counters stored as values under one subkey of HKEY_LOCAL_MACHINE. Each method
 * opens that key writable, increments its own named value, writes the value back, and returns the
 * new count. A missing or unparsable value is reset to 0 and 0 is returned. All four methods
 * follow the same steps and differ only in the decoded value name.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace CleanMyPC.Common
{
    public class RegistryValueHelper
    {
        /// <summary>
        /// If the stored value is 4, this writes 5 and returns 5. If the value is absent, it writes
        /// 0 and returns 0, so the second call returns 1.
        /// </summary>
        public static int FullScanTotal()
        {
            int resValue = 0;

            RegistryKey appPrefKey = null;

            try
            {
                // OpenSubKey returns null when the subkey does not exist. In that case nothing is
                // written and 0 is returned. An exception thrown here, for example from lacking
                // write rights, passes to the caller.
                appPrefKey = Registry.LocalMachine.OpenSubKey(StringDecoder.Decode(9242), true);


                if (appPrefKey != null)
                {
                    var valueList = new List<string>(appPrefKey.GetValueNames());
                    if (valueList.Contains(StringDecoder.Decode(54577)))
                    {
                        // ToString lets a counter stored either as a string or as a DWORD parse.
                        // In the default unchecked context, the pre-increment wraps int.MaxValue
                        // to int.MinValue.
                        if (int.TryParse(appPrefKey.GetValue(StringDecoder.Decode(54577)).ToString(), out resValue))
                        {
                            appPrefKey.SetValue(StringDecoder.Decode(54577), ++resValue);
                        }
                        else
                        {
                            // A failed TryParse has already set resValue to 0, so writing 0 and
                            // returning resValue stay consistent.
                            appPrefKey.SetValue(StringDecoder.Decode(54577), 0);
                        }
                    }
                    else
                    {
                        appPrefKey.SetValue(StringDecoder.Decode(54577), 0);
                    }
                }
            }
            finally
            {
                // The key is closed on every path, including when an exception is thrown after the
                // key was opened.
                if (appPrefKey != null)
                    appPrefKey.Close();
            }
            return resValue;
        }

        /// <summary>
        /// Same read, increment and write steps as FullScanTotal, applied to a different value name
        /// under the same key.
        /// </summary>
        public static int EnableOrDisableHibernationTotal()
        {
            int resValue = 0;

            RegistryKey appPrefKey = null;
            try
            {
                appPrefKey = Registry.LocalMachine.OpenSubKey(StringDecoder.Decode(9242), true);


                if (appPrefKey != null)
                {
                    var valueList = new List<string>(appPrefKey.GetValueNames());
                    if (valueList.Contains(StringDecoder.Decode(54584)))
                    {
                        if (int.TryParse(appPrefKey.GetValue(StringDecoder.Decode(54584)).ToString(), out resValue))
                        {
                            appPrefKey.SetValue(StringDecoder.Decode(54584), ++resValue);
                        }
                        else
                        {
                            appPrefKey.SetValue(StringDecoder.Decode(54584), 0);
                        }
                    }
                    else
                    {
                        appPrefKey.SetValue(StringDecoder.Decode(54584), 0);
                    }
                }
            }
            finally
            {
                if (appPrefKey != null)
                    appPrefKey.Close();
            }
            return resValue;
        }


        /// <summary>
        /// Same steps as FullScanTotal, on its own value name.
        /// </summary>
        public static int FullRegistryScanTotal()
        {
            int resValue = 0;

            RegistryKey appPrefKey = null;

            try
            {
                appPrefKey = Registry.LocalMachine.OpenSubKey(StringDecoder.Decode(9242), true);


                if (appPrefKey != null)
                {
                    var valueList = new List<string>(appPrefKey.GetValueNames());
                    if (valueList.Contains(StringDecoder.Decode(54591)))
                    {
                        if (int.TryParse(appPrefKey.GetValue(StringDecoder.Decode(54591)).ToString(), out resValue))
                        {
                            appPrefKey.SetValue(StringDecoder.Decode(54591), ++resValue);
                        }
                        else
                        {
                            appPrefKey.SetValue(StringDecoder.Decode(54591), 0);
                        }
                    }
                    else
                    {
                        appPrefKey.SetValue(StringDecoder.Decode(54591), 0);
                    }
                }
            }
            finally
            {
                if (appPrefKey != null)
                    appPrefKey.Close();
            }
            return resValue;
        }

        /// <summary>
        /// Same steps as FullScanTotal, on its own value name.
        /// </summary>
        public static int FullExtensionScanTotal()
        {
            int resValue = 0;

            RegistryKey appPrefKey = null;

            try
            {
                appPrefKey = Registry.LocalMachine.OpenSubKey(StringDecoder.Decode(9242), true);


                if (appPrefKey != null)
                {
                    var valueList = new List<string>(appPrefKey.GetValueNames());
                    if (valueList.Contains(StringDecoder.Decode(54600)))
                    {
                        if (int.TryParse(appPrefKey.GetValue(StringDecoder.Decode(54600)).ToString(), out resValue))
                        {
                            appPrefKey.SetValue(StringDecoder.Decode(54600), ++resValue);
                        }
                        else
                        {
                            appPrefKey.SetValue(StringDecoder.Decode(54600), 0);
                        }
                    }
                    else
                    {
                        appPrefKey.SetValue(StringDecoder.Decode(54600), 0);
                    }
                }
            }
            finally
            {
                if (appPrefKey != null)
                    appPrefKey.Close();
            }
            return resValue;
        }
    }
}
