using System.Security.Principal;

namespace Common
{
    public static class SystemIdleCounter
    {
        /// <summary>
        /// The account the program runs under, as one address segment pair: "DOMAIN\user" becomes
        /// "DOMAIN/user", like "NT AUTHORITY/LOCAL SERVICE" for the service.
        /// </summary>
        public static string ApplicationName => WindowsIdentity.GetCurrent().Name.Replace('\\', '/');
    }
}
