namespace SearchHelper.ExtensionModule.Extensions
{
    /// <summary>
    /// Chrome extension entry. It adds nothing to the base Extension.
    /// </summary>
    public class ChromeExtension : Extension
    {
    }
}
