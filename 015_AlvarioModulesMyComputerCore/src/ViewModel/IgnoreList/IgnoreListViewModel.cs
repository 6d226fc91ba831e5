using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.MessageManager;
using Alvario.Modules.MyComputer.Core.IgnoreList;

namespace Alvario.Modules.MyComputer.ViewModel.IgnoreList
{
    /// <summary>
    /// Lists every language by its two-letter code, checked when the ignore list holds it; saving
    /// adds the checked languages to the list and takes the unchecked ones out. The other entries
    /// (folders and items the user ignored) are listed apart: a folder the user picks is added, and
    /// the selected entry is taken out once the user confirms it. The program asks the user
    /// through its own folder dialog and message boxes.
    /// </summary>
    public abstract class IgnoreListViewModel : ViewModelBase, IIgnoreListViewModel
    {
        /// <summary>
        /// A language is kept in the ignore list under this prefix and its code.
        /// </summary>
        public const string LanguageItemPrefix = "language:";

        private readonly IScannerIgnoreListController ignoreList;

        protected IgnoreListViewModel(IScannerIgnoreListController ignoreList)
        {
            this.ignoreList = ignoreList;
            LanguageIgnoreItemsCollection = new ObservableCollection<LanguageIgnoreListItemModel>(
                CultureInfo.GetCultures(CultureTypes.NeutralCultures)
                    .Select(culture => culture.TwoLetterISOLanguageName)
                    .Where(name => name.Length == 2)
                    .Distinct()
                    .OrderBy(name => name)
                    .Select(name => new LanguageIgnoreListItemModel(name, ignoreList.IsIgnored(LanguageItemPrefix + name))));
            SaveLanguageIgnoreListCommand = new CommandModel(obj => SaveLanguageIgnoreList());
            IgnoredItems = new ObservableCollection<string>(
                ignoreList.Items
                    .Where(item => !item.StartsWith(LanguageItemPrefix, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(item => item, StringComparer.OrdinalIgnoreCase));
            AddFolderCommand = new CommandModel(obj => AddFolder());
            RemoveIgnoredItemCommand = new CommandModel(obj => RemoveIgnoredItem());
        }

        public ObservableCollection<LanguageIgnoreListItemModel> LanguageIgnoreItemsCollection { get; }

        public ICommand SaveLanguageIgnoreListCommand { get; }

        public ObservableCollection<string> IgnoredItems { get; }

        public string SelectedIgnoredItem { get; set; }

        public ICommand AddFolderCommand { get; }

        public ICommand RemoveIgnoredItemCommand { get; }

        /// <summary>
        /// The names are shown in the language of the interface, so they are read again.
        /// </summary>
        public void OnLocalizationChanged()
        {
            RaisePropertyChanged(nameof(LanguageIgnoreItemsCollection));
        }

        /// <summary>
        /// The folder the user picks, or null when none is picked.
        /// </summary>
        protected abstract string PickFolder();

        /// <summary>
        /// Shows the message and tells whether the user confirmed it.
        /// </summary>
        protected abstract bool ShowMessage(MessageTypes messageType);

        private void AddFolder()
        {
            string folder = PickFolder();
            if (string.IsNullOrEmpty(folder) || ignoreList.IsIgnored(folder))
            {
                return;
            }

            ignoreList.Add(folder);
            IgnoredItems.Add(folder);
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.IgnoreList, CategoryAnalytics.Options, ActionAnalytics.AddToIgnoreList);
        }

        private void RemoveIgnoredItem()
        {
            if (IgnoredItems.Count == 0)
            {
                ShowMessage(MessageTypes.IgnoreListEmpty);
                return;
            }

            string item = SelectedIgnoredItem;
            if (item == null || !ShowMessage(MessageTypes.DeleteIgnoreListItem))
            {
                return;
            }

            ignoreList.Remove(item);
            IgnoredItems.Remove(item);
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.IgnoreList, CategoryAnalytics.Options, ActionAnalytics.RemovefromIgnoreList);
        }

        private void SaveLanguageIgnoreList()
        {
            foreach (var item in LanguageIgnoreItemsCollection.Where(item => item.WasChanged()))
            {
                if (item.IsChecked)
                {
                    ignoreList.Add(LanguageItemPrefix + item.Name);
                }
                else
                {
                    ignoreList.Remove(LanguageItemPrefix + item.Name);
                }

                item.AcceptChanges();
            }
        }
    }
}
