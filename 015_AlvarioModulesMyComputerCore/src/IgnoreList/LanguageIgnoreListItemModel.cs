using Alvario.Infrastructure.MyComputer.FlashScanner.IgnoreList;

namespace Alvario.Modules.MyComputer.Core.IgnoreList
{
    /// <summary>
    /// Wraps a language ignore-list entry so it can be bound and edited in the UI.
    /// </summary>
    public class LanguageIgnoreListItemModel
    {
        public LanguageIgnoreListItemModel()
        {
        }
        public LanguageIgnoreListItem LanguageIgnoreListItem { get; set; }
    }
}
