/*
 * Wraps an IPrivacyTrashItem with an IsRemoved flag. PrivacyTrashCleaner sets the flag, and record
 * view models drop flagged items.
 */
namespace SearchHelper.PrivacyModule
{
    public class PrivacyTrashItem
    {
        public PrivacyTrashItem(IPrivacyTrashItem trashItem)
        {
            TrashItem = trashItem;
        }

        public bool IsRemoved { get; set; }

        public IPrivacyTrashItem TrashItem { get; }
    }
}
