using System.Collections.Generic;

namespace SearchHelper.PrivacyModule
{
    /// <summary>
    /// Tree node for the selection UI. A null IsChecked means the children are partly selected.
    /// </summary>
    public interface IPrivacyTreeViewModel
    {
        List<PrivacyTreeViewModel> Children { get; set; }
        bool? IsChecked { get; set; }
        bool IsEnabled { get; }
        string Name { get; }
    }
}
