namespace CleanMyPC.Common
{
    /// <summary>
    /// Values under the program's registry key that record the licence agreement.
    /// </summary>
    public static class RegEulaRegistryKeys
    {
        /// <summary>
        /// Set once the user has accepted the licence agreement.
        /// </summary>
        public const string EulaAcceptedRegistryKey = "EulaAccepted";
    }
}
