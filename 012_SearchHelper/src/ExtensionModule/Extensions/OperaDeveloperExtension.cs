namespace SearchHelper.ExtensionModule.Extensions
{
    /// <summary>
    /// Opera Developer variant. All behaviour comes from BaseOperaExtension.
    /// </summary>
    public class OperaDeveloperExtension : BaseOperaExtension
    {
        public OperaDeveloperExtension() { }
    }
}
