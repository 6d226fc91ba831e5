/*
 * Wraps a LanguageIgnoreListItem with a check state and keeps the last committed check beside it.
 * Callers can then ask whether the user changed the check, and commit it with AcceptChanges.
 */
using Alvario.Infrastructure.MyComputer.FlashScanner.IgnoreList;

namespace Alvario.Modules.MyComputer.Core.IgnoreList
{
    public class LanguageIgnoreListItemModel
    {
        private bool savedIsChecked;

        /// <summary>
        /// Leaves LanguageIgnoreListItem null and the saved check false, so Name returns null until
        /// the item is assigned.
        /// </summary>
        public LanguageIgnoreListItemModel()
        {
        }

        public LanguageIgnoreListItemModel(string name, bool isChecked)
        {
            LanguageIgnoreListItem = new LanguageIgnoreListItem { Name = name };
            IsChecked = isChecked;
            savedIsChecked = isChecked;
        }

        public LanguageIgnoreListItem LanguageIgnoreListItem { get; set; }

        public string Name => LanguageIgnoreListItem?.Name;

        public bool IsChecked { get; set; }

        /// <summary>
        /// True while the check differs from the one last stored.
        /// </summary>
        public bool WasChanged()
        {
            return IsChecked != savedIsChecked;
        }

        /// <summary>
        /// Makes the current check the baseline, so WasChanged returns false until IsChecked moves
        /// away from it again.
        /// </summary>
        public void AcceptChanges()
        {
            savedIsChecked = IsChecked;
        }
    }
}
