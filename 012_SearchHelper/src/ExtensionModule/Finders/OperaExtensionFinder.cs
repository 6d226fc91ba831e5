using System;
using System.Collections.Generic;
using System.IO;
using SearchHelper.ExtensionModule.Extensions;

namespace SearchHelper.ExtensionModule.Finders
{
    /// <summary>
    /// Opera keeps its extensions as Chrome does, in one profile below the roaming application data.
    /// </summary>
    public class OperaExtensionFinder : ChromeExtensionFinder
    {
        protected virtual string ProfileFolderName => "Opera Stable";

        public override ExtensionHolder GetHolderProgram()
        {
            return new ExtensionHolder { Name = "Opera", ProcessName = "opera" };
        }

        protected override Dictionary<string, string> GetProfiles()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Opera Software", ProfileFolderName);

            return new Dictionary<string, string> { { folder, null } };
        }

        protected override Extension CreateExtension()
        {
            return new OperaExtension();
        }
    }
}
