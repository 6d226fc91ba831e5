/*
 * Base for registry scanners. Each scanner keeps the master passed at construction, exposes a name
 * and a StartScaning pass, and reports the path it is scanning through the master's
 * InvokeScaningPathChanged. Every PathChanged overload ignores a null argument.
 */
using System;
using Microsoft.Win32;

namespace RegistryCleaner
{
    abstract class BaseScanner
    {
        protected readonly IRegistryScannerMasterClass RegistryScannerMasterClass;

        public abstract string ScannerName { get; }

        public abstract bool StartScaning();

        protected BaseScanner(IRegistryScannerMasterClass master)
        {
            RegistryScannerMasterClass = master;
        }

        protected string GetUserSubKeyNameFromKeyPath(string key)
        {
            string retval = string.Empty;
            // Returns the first key name after the HKEY_USERS root, matched ignoring case.
            // HKEY_USERS\abc\Software gives abc, HKEY_USERS\abc gives abc, and HKEY_USERS\ or any
            // other root gives an empty string.
            if (key.StartsWith(@"HKEY_USERS\", StringComparison.OrdinalIgnoreCase))
            {
                // 11 is the length of the HKEY_USERS\ prefix.
                string remainder = key.Substring(11, key.Length - 11);
                int i = remainder.IndexOf('\\');
                if (i >= 0)
                    retval = remainder.Substring(0, i);
                else if (remainder.Length > 0)
                    retval = remainder;
            }

            return retval;
        }

        protected void PathChanged(RegistryKey key)
        {
            if (key == null) return;

            RegistryScannerMasterClass.InvokeScaningPathChanged(key.ToString());
        }

        protected void PathChanged(string key)
        {
            if (key == null) return;

            RegistryScannerMasterClass.InvokeScaningPathChanged(key);
        }

        protected void PathChanged(RegistryKey startup, string name)
        {
            if (startup == null) return;

            RegistryScannerMasterClass.InvokeScaningPathChanged(startup.Name + " - " + name);
        }
    }
}
