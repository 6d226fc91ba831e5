/*
 * Wraps a PrivacyEntityRecord for the privacy tree. It tracks the trash items found for that
 * record and writes the record's checked state to the user lists. Unchecking a record adds the
 * parent name and info type to CheckedRecordsList and saves the lists to disk.
 * PrivacyEntityViewModel reads that list back when it builds records, so the choice survives a
 * restart. Trash items marked removed are filtered out when a manual removal is reported.
 */
using Alvario.Data.UserListsData;
using Common;
using Alvario.Infrastructure.ManualRemoval;
using SearchHelper.PrivacyFinder;
using System.Collections.Generic;
using System.Linq;

namespace SearchHelper.PrivacyModule
{
    public class PrivacyEntityRecordViewModel : PrivacyTreeViewModel, IManualRemovalParent
    {
        /// <summary>
        /// The setter is private because ReviewPrivacyTrashItems swaps in a new filtered list
        /// rather than editing this one.
        /// </summary>
        public List<PrivacyTrashItem> PrivacyTrashItems { get; private set; } = new List<PrivacyTrashItem>();

        public PrivacyEntityRecordViewModel(PrivacyTreeViewModel parent, PrivacyEntityRecord record)
            : base(parent)
        {
            this.Record = record;
            // The record's flag seeds the view model's state, so a record built as unchecked shows
            // as unchecked from the start.
            this.IsChecked = record.IsChecked;
        }

        public PrivacyEntityRecord Record { get; }

        public PrivacyInfoType InfoType => Record.InfoType;

        public override bool HasChildren()
        {
            // PrivacyEntityViewModel.UpdateSafetyLevel relies on this: a record with no remaining
            // trash items counts as having nothing found.
            return PrivacyTrashItems.Count > 0;
        }

        public override void IsCheckedUpdated(bool? value)
        {
            // The record is updated first, so the record and the view model agree even if saving
            // the user lists fails below.
            Record.IsChecked = value;

            try
            {
                if (Record.IsChecked == false)
                {
                    // The list stores unchecked records keyed by the parent entity's name, which
                    // is the same key PrivacyEntityViewModel checks with Contains.
                    UserLists.Current.CheckedRecordsList.AddRecord(Parent?.Name, InfoType.ToString());
                }
                else
                {
                    // Both true and null remove the entry, so only an explicit false is
                    // remembered.
                    UserLists.Current.CheckedRecordsList.Remove(Parent?.Name, InfoType.ToString());
                }

                // The whole UserLists object is saved on every change.
                XmlParser<UserLists>.SaveObject(UserLists.Current, UserLists.PathToSave, true);
            }
            catch
            {
            }
        }

        #region IManualRemovalParent

        public void ManualRemoval(IManualRemovalItemModel itemModel)
        {
            // Other kinds of item are ignored, so the list is only rebuilt for privacy trash
            // items.
            if (itemModel?.Item is PrivacyTrashItem)
            {
                ReviewPrivacyTrashItems();
            }
        }

        #endregion

        public void ReviewPrivacyTrashItems()
        {
            // Once every item is marked removed, the list becomes empty and HasChildren turns
            // false.
            PrivacyTrashItems = PrivacyTrashItems.Where(privacyTrashItem => !privacyTrashItem.IsRemoved).ToList();
        }
    }
}
