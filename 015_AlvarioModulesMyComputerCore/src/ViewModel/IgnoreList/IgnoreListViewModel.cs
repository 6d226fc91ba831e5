using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Modules.MyComputer.Core.IgnoreList;

namespace Alvario.Modules.MyComputer.ViewModel.IgnoreList
{
    /// <summary>
    /// Lists every language by its two-letter code, checked when the ignore list holds it; saving
    /// adds the checked languages to the list and takes the unchecked ones out.
    /// </summary>
    public class IgnoreListViewModel : ViewModelBase, IIgnoreListViewModel
    {
        /// <summary>
        /// A language is kept in the ignore list under this prefix and its code.
        /// </summary>
        public const string LanguageItemPrefix = "language:";

        private readonly IScannerIgnoreListController ignoreList;

        public IgnoreListViewModel(IScannerIgnoreListController ignoreList)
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
        }

        public ObservableCollection<LanguageIgnoreListItemModel> LanguageIgnoreItemsCollection { get; }

        public ICommand SaveLanguageIgnoreListCommand { get; }

        /// <summary>
        /// The names are shown in the language of the interface, so they are read again.
        /// </summary>
        public void OnLocalizationChanged()
        {
            RaisePropertyChanged(nameof(LanguageIgnoreItemsCollection));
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
