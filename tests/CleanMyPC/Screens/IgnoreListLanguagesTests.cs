using System.IO;
using System.Linq;
using CleanMyPC.ViewModel.HelpControls;
using Alvario.Modules.MyComputer.Core.IgnoreList;
using Alvario.Modules.MyComputer.ViewModel.IgnoreList;
using Xunit;

namespace Tests.CleanMyPC.Screens
{
    /// <summary>
    /// The preferences keep a ticked language in the scan's ignore list, and take it out again
    /// when it is unticked; a later start reads the list back.
    /// </summary>
    public class IgnoreListLanguagesTests
    {
        [Fact]
        public void SavedLanguageIsReadBackAndCanBeTakenOut()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "ignorelist.txt");
            try
            {
                var first = new IgnoreListWindowViewModel(new ScannerIgnoreListController(file));
                first.LanguageIgnoreItemsCollection.Single(item => item.Name == "de").IsChecked = true;
                first.SaveLanguageIgnoreListCommand.Execute(null);

                var second = new IgnoreListWindowViewModel(new ScannerIgnoreListController(file));
                var german = second.LanguageIgnoreItemsCollection.Single(item => item.Name == "de");
                Assert.True(german.IsChecked);
                Assert.False(german.WasChanged());
                Assert.False(second.LanguageIgnoreItemsCollection.Single(item => item.Name == "fr").IsChecked);

                german.IsChecked = false;
                second.SaveLanguageIgnoreListCommand.Execute(null);
                Assert.False(new ScannerIgnoreListController(file).IsIgnored(IgnoreListViewModel.LanguageItemPrefix + "de"));
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }
    }
}
