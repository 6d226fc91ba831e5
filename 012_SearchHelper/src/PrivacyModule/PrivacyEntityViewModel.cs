/*
 * Builds the tree node for one privacy entity from a PrivacyEntity. It copies the entity's name,
 * install state and icon, and registers its process name for termination. It then creates one
 * child record view model per search pattern entry, ordered by name. The safety level is
 * recomputed from those children whenever a child's check state changes and when a scan ends.
 * ScanEnded also refreshes IsShownAsInstalled and passes the call down to each child.
 */
using System.Collections.Generic;
using System.Linq;
using Alvario.Data.UserListsData;
using Alvario.Infrastructure.TerminationProcesses.MetaData;
using Alvario.Infrastructure.TerminationProcesses.MetaData.Interface;
using Alvario.Infrastructure.TerminationProcesses.Enums;

namespace SearchHelper.PrivacyModule
{
    public class PrivacyEntityViewModel : PrivacyTreeViewModel, IProcessesBundleHolder
    {
        #region Fields

        private int safetyLevel;
        private bool isInstalled;
        #endregion

        /// <summary>
        /// Holds at most one item, added by InitProcessItem when the entity names a process.
        /// </summary>
        public ICollection<IProcessItem> Processes { get; } = new List<IProcessItem>();

        public PrivacyEntityViewModel(PrivacyTreeViewModel parent, PrivacyEntity entity)
            : base(parent)
        {
            this.Entity = entity;
            this.Name = entity.Name;
            this.IsInstalled = entity.IsInstalled;
            this.IconData = entity.IconData;

            InitProcessItem(entity);

            // Each pattern entry's key becomes the record's info type and its value becomes the
            // pattern list. A record starts checked unless the user lists hold the pair (entity
            // name, key text), which PrivacyEntityRecordViewModel adds when the user unchecks it.
            var records = entity.SearchPatterns.Select(searchPattern => new PrivacyEntityRecordViewModel(this, new PrivacyEntityRecord(entity.Name, searchPattern.Key, !UserLists.Current.CheckedRecordsList.Contains(entity.Name, searchPattern.Key.ToString()), searchPattern.Value))).ToList();
            this.Children = new List<PrivacyTreeViewModel>(records.OrderBy(item => item.Name));
        }

        public PrivacyEntity Entity { get; }

        public string BrowserVersion => Entity.BrowserVersion;

        public int SafetyLevel
        {
            get
            {
                return this.safetyLevel;
            }
            set
            {
                this.safetyLevel = value;
                // This raises a change notification on every set, even when the value is the same.
                this.RaisePropertyChanged(nameof(this.SafetyLevel));
            }
        }

        /// <summary>
        /// An entity that is not installed is still shown as installed when HasChildren reports
        /// true.
        /// </summary>
        public bool IsShownAsInstalled => this.isInstalled ? this.isInstalled : this.HasChildren();

        public bool IsInstalled
        {
            get
            {
                return this.isInstalled;
            }
            set
            {
                // The comparison means setting the same value raises no change notification.
                if (this.isInstalled != value)
                {
                    this.isInstalled = value;

                    this.RaisePropertyChanged(nameof(this.IsInstalled));
                }
            }
        }

        public string IconData { get;  }

        public override void IsCheckedChildUpdated(bool? value)
        {
            this.UpdateSafetyLevel();
        }

        public override void ScanEnded()
        {
            // The safety level is updated before the base call and before the children end their
            // scans, so it uses the children's state as it stands at that point.
            this.UpdateSafetyLevel();
            RaisePropertyChanged(nameof(IsShownAsInstalled));
            base.ScanEnded();
            this.Children.ForEach(child => child.ScanEnded());
        }

        public void Skip()
        {

        }

        /// <summary>
        /// The level is chosen from the children's trash items and check states. For example, with
        /// 3 enabled children holding trash, 3 checked gives 3, 2 checked gives 2, 1 checked gives
        /// 1 and 0 checked gives 0.
        /// </summary>
        public void UpdateSafetyLevel()
        {
            // This case comes first: if no child found anything (this includes having no
            // children), the level is 4 whatever is checked.
            if (this.Children.All(item => !item.HasChildren()))
            {
                this.SafetyLevel = 4;

                return;
            }

            var count = this.Children.Where(item => item.IsChecked == true).Count();
            var countEnabled = this.Children.Where(item => item.IsEnabled).Count();

            // If no child is enabled, countEnabled is 0, so this branch gives 3 even when nothing
            // is checked.
            if (count >= countEnabled)
            {
                this.SafetyLevel = 3;

                return;
            }
            else if (count > 1)
            {
                this.SafetyLevel = 2;

                return;
            }
            else if (count > 0)
            {
                this.SafetyLevel = 1;

                return;
            }

            this.SafetyLevel = 0;
        }

        #region Private methods

        private void InitProcessItem(PrivacyEntity entity)
        {
            if (!string.IsNullOrWhiteSpace(entity.ProcessName))
            {
                // The entity name is paired with the process name and matched by full name.
                Processes.Add(new ProcessItem(entity.Name, entity.ProcessName, ProcessType.FullName));
            }
        }

        #endregion
    }
}
