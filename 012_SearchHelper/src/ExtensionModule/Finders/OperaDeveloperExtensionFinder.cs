using SearchHelper.ExtensionModule.Extensions;

namespace SearchHelper.ExtensionModule.Finders
{
    /// <summary>
    /// Opera Developer keeps its profile beside Opera's, under its own folder name.
    /// </summary>
    public class OperaDeveloperExtensionFinder : OperaExtensionFinder
    {
        protected override string ProfileFolderName => "Opera Developer";

        public override ExtensionHolder GetHolderProgram()
        {
            return new ExtensionHolder { Name = "Opera Developer", ProcessName = "opera" };
        }

        protected override Extension CreateExtension()
        {
            return new OperaDeveloperExtension();
        }
    }
}
