using System.Collections.ObjectModel;
using System.Windows.Input;
using Alvario.Modules.MyComputer.Core.IgnoreList;

namespace Alvario.Modules.MyComputer.ViewModel.IgnoreList
{
    /// <summary>
    /// The ignore list as the preferences edit it: the languages whose files the scan skips, and
    /// the folders and items it skips.
    /// </summary>
    public interface IIgnoreListViewModel
    {
        ObservableCollection<LanguageIgnoreListItemModel> LanguageIgnoreItemsCollection { get; }

        /// <summary>
        /// Stores the languages as they are checked now.
        /// </summary>
        ICommand SaveLanguageIgnoreListCommand { get; }

        /// <summary>
        /// The entries that are not languages: folders and items the user ignored.
        /// </summary>
        ObservableCollection<string> IgnoredItems { get; }

        string SelectedIgnoredItem { get; set; }

        /// <summary>
        /// Adds a folder the user picks.
        /// </summary>
        ICommand AddFolderCommand { get; }

        /// <summary>
        /// Takes the selected entry out once the user confirms it.
        /// </summary>
        ICommand RemoveIgnoredItemCommand { get; }

        void OnLocalizationChanged();
    }
}
