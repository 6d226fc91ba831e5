namespace SearchHelper.ExtensionModule.Extensions
{
    /// <summary>
    /// Opera variant. All behaviour comes from BaseOperaExtension.
    /// </summary>
    public class OperaExtension : BaseOperaExtension
    {
        public OperaExtension() { }
    }
}
