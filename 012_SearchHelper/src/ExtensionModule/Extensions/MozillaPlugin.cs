namespace SearchHelper.ExtensionModule.Extensions
{
    /// <summary>
    /// Mozilla plug-in entry. It adds nothing to the base Extension.
    /// </summary>
    public class MozillaPlugin : Extension
    {
    }
}
