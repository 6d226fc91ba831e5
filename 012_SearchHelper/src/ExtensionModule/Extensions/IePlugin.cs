namespace SearchHelper.ExtensionModule.Extensions
{
    /// <summary>
    /// Internet Explorer add-on entry. It adds nothing to the base Extension.
    /// </summary>
    public class IePlugin : Extension
    {
    }
}
