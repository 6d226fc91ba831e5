namespace SearchHelper.ExtensionModule.Extensions
{
    /// <summary>
    /// Common base of the Opera and Opera Developer entries. It adds nothing to the base Extension.
    /// </summary>
    public abstract class BaseOperaExtension : Extension
    {
    }
}
