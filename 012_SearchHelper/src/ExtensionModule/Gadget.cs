using SearchHelper.ExtensionModule.Finders;
using Common;

namespace SearchHelper.ExtensionModule
{
    /// <summary>
    /// Marker type for sidebar gadgets; it adds nothing to Extension.
    /// </summary>
    public class Gadget : Extension
    {
        public Gadget()
        {
        }
    }
}
