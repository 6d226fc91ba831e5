using System.Collections.ObjectModel;
using System.Windows.Input;
using Alvario.Modules.MyComputer.Core.IgnoreList;

namespace Alvario.Modules.MyComputer.ViewModel.IgnoreList
{
    /// <summary>
    /// The ignore list as the preferences edit it: the languages whose files the scan skips.
    /// </summary>
    public interface IIgnoreListViewModel
    {
        ObservableCollection<LanguageIgnoreListItemModel> LanguageIgnoreItemsCollection { get; }

        /// <summary>
        /// Stores the languages as they are checked now.
        /// </summary>
        ICommand SaveLanguageIgnoreListCommand { get; }

        void OnLocalizationChanged();
    }
}
