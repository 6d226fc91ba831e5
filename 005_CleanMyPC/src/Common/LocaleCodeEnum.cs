namespace CleanMyPC.Common
{
    /// <summary>
    /// The keys of Locale.HardLocales.
    /// </summary>
    public enum LocaleCodeEnum
    {
        AdminUserRequiredString,
        AdminUserRequiredXPString,
        RunAs,
        Ok,
        Cancel
    }
}
