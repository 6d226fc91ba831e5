/*
 * Base for per-browser finders: a subclass fills _locationPatterns per PrivacyInfoType and
 * supplies Name and a holder program. FindPrivacyInfo turns the patterns into one
 * PrivacyInfoRecord per type, then counts the records that have paths; that count drives
 * HasNotEmptyRecords and IsShownAsInstalled. FullDelete is a tri-state flag that pushes down into
 * the records and reports up to the parent controller. UpdateDeleteStatus recomputes it from the
 * records, and the ChangeFromParent and UpdateFromChild flags block either direction. A static
 * table keyed by name and type keeps last-cleaned times across all finder instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using System.Threading;
using System.Windows.Threading;
using Alvario.Common.DispatherUtilities;
using Alvario.Infrastructure;
using SearchHelper.ExtensionModule.Finders;
using SearchHelper.PrivacyFinder.Properties;
using SearchHelper.Utilities;
using ViewModelBase = Alvario.Infrastructure.ViewModelBase;

namespace SearchHelper.PrivacyFinder
{
    public abstract class PrivacyInfoFinderBase : ViewModelBase, IPrivacyInfoFinder
    {
        /// <summary>
        /// Types without an entry here are skipped by FindPrivacyInfo and get no record.
        /// </summary>
        protected readonly Dictionary<PrivacyInfoType, IEnumerable<PrivacyPath.InfoPath>> _locationPatterns = new Dictionary<PrivacyInfoType, IEnumerable<PrivacyPath.InfoPath>>();

        private readonly ObservableCollection<PrivacyInfoRecord> _records = new ObservableCollection<PrivacyInfoRecord>();

        private int _notEmptyRecordsCount;
        private bool isShownAsInstalled = true;
        /// <summary>
        /// Starts at 3, the same level UpdateSafetyLevel gives when every non-empty record is
        /// selected.
        /// </summary>
        private int _safetyLevel = 3;
        private bool? _fullDelete;
        private bool isInstalled = true;
        /// <summary>
        /// ChangeFromParent stops FullDelete from calling back into Parent; UpdateFromChild stops
        /// FullDelete from rewriting every record's Delete.
        /// </summary>
        public bool ChangeFromParent;
        public bool UpdateFromChild;

        public PrivacyDataController Parent { get; set; }

        /// <summary>
        /// Static, so it is shared by every finder instance and subclass; keys come from
        /// GetLastTimeCleanedKey.
        /// </summary>
        private static Dictionary<string, DateTime> lastTimeCleaned = new Dictionary<string, DateTime>();
        public string VersionBrowser { get; set; }

        public abstract string Name { get; }

        public bool HasNotEmptyRecords
        {
            get
            {
                return NotEmptyRecordsCount > 0;
            }
        }

        /// <summary>
        /// True when the browser is installed or has any non-empty record; it is recomputed only by
        /// the IsInstalled and NotEmptyRecordsCount setters. Example: IsInstalled false with two
        /// non-empty records still gives true.
        /// </summary>
        public bool IsShownAsInstalled
        {
            get
            {
                return isShownAsInstalled;
            }
            private set
            {
                if (isShownAsInstalled != value)
                {
                    isShownAsInstalled = value;
                    RaisePropertyChanged("IsShownAsInstalled");
                }
            }
        }

        public bool IsInstalled
        {
            get
            {
                return isInstalled;
            }
            set
            {
                if (isInstalled != value)
                {
                    isInstalled = value;
                    RaisePropertyChanged("IsInstalled");
                    IsShownAsInstalled = isInstalled || _notEmptyRecordsCount > 0;
                }
            }
        }

        public int NotEmptyRecordsCount
        {
            get { return _notEmptyRecordsCount; }
            private set
            {
                if (_notEmptyRecordsCount != value)
                {
                    _notEmptyRecordsCount = value;
                    IsShownAsInstalled = isInstalled || _notEmptyRecordsCount > 0;
                    RaisePropertyChanged("NotEmptyRecordsCount");
                }
            }
        }

        public ObservableCollection<PrivacyInfoRecord> Records
        {
            get { return _records; }
        }

        public abstract SearchHelper.ExtensionModule.Finders.ExtensionHolder GetHolderProgram();

        public int SafetyLevel
        {
            get { return _safetyLevel; }
            set
            {
                _safetyLevel = value;
                RaisePropertyChanged("SafetyLevel");
            }
        }

        /// <summary>
        /// Pushes the value into each record unless UpdateFromChild is set. Unless ChangeFromParent
        /// is set, it then has Parent recompute its flag with SetterFromChild on, so that recompute
        /// does not push back into the finders.
        /// </summary>
        public bool? FullDelete
        {
            get
            {
                return _fullDelete;
            }
            set
            {
                _fullDelete = value;
                if (!UpdateFromChild)
                {

                    foreach (PrivacyInfoRecord record in _records)
                    {
                        record.ChangeFromParent = true;
                        // Null maps to false here, so setting FullDelete to null without
                        // UpdateFromChild clears every record's Delete.
                        record.Delete = (value == true);
                        record.ChangeFromParent = false;
                    }
                }
                if (Parent != null && !ChangeFromParent)
                {
                    Parent.SetterFromChild = true;
                    Parent.UpdateDeleteAllFindersStatus();
                    Parent.SetterFromChild = false;
                }
                RaisePropertyChanged("FullDelete"); // for checkboack editor
                RaisePropertyChanged("SafetyLevel"); // for safety image
            }
        }

        /// <summary>
        /// Counts the records that have at least one path; that count feeds HasNotEmptyRecords and
        /// IsShownAsInstalled.
        /// </summary>
        private void RefreshRecords()
        {
            int recordsCount = 0;

            foreach (PrivacyInfoRecord item in this.Records)
            {
                if (item.Paths.Count > 0)
                    recordsCount++;
            }

            NotEmptyRecordsCount = recordsCount;
        }

        public virtual void FindPrivacyInfo(CancellationToken cancellationToken)
        {
            // Searches every PrivacyInfoType value, then always raises IsInstalled, even if it has
            // not changed.
            FindPrivacyInfo(cancellationToken, Enum.GetValues(typeof(PrivacyInfoType)) as PrivacyInfoType[]);
            RaisePropertyChanged("IsInstalled");
        }

        /// <summary>
        /// A record already matching this finder's Name and the type is reused, so repeated
        /// searches add no second record per type. Each pattern set is passed to AddPatterns along
        /// with the record's current Delete flag.
        /// </summary>
        public virtual void FindPrivacyInfo(CancellationToken cancellationToken, PrivacyInfoType[] types)
        {
            foreach (PrivacyInfoType type in types)
            {
                cancellationToken.ThrowIfCancellationRequested();
                IEnumerable<PrivacyPath.InfoPath> locationPattern;
                if (_locationPatterns.TryGetValue(type, out locationPattern))
                {
                    var foundRecord = _records.FirstOrDefault(item => item.ApplicationName == Name && item.InfoType == type);
                    if (foundRecord == null)
                    {
                        var newFoundRecord = new PrivacyInfoRecord(Name, type) { Parent = this };
                        newFoundRecord.AddPatterns(locationPattern, newFoundRecord.Delete);
                        _records.Add(newFoundRecord);
                    }
                    else
                    {
                        foundRecord.AddPatterns(locationPattern, foundRecord.Delete);
                    }
                }
            }

            cancellationToken.ThrowIfCancellationRequested();

            // Runs only after the whole loop, so a cancellation partway through leaves
            // NotEmptyRecordsCount at its old value.
            RefreshRecords();
        }

        /// <summary>
        /// Compares the selected records with the records that have paths. Example: four records,
        /// three with paths: three selected gives true, one gives null, none gives false. The
        /// FullDelete setter rewrites every record's Delete unless UpdateFromChild is set first.
        /// </summary>
        public void UpdateDeleteStatus()
        {
            double countSelected = 0;
            foreach (PrivacyInfoRecord item in this.Records)
            {
                if (item.Delete)
                    countSelected++;
            }
            if (countSelected == 0)
            {
                FullDelete = false;
                return;
            }
            if (countSelected == Records.Where(item => item.Paths.Count > 0).ToList().Count)
            {
                FullDelete = true;
                return;
            }
            FullDelete = null;
        }

        /// <summary>
        /// Levels: 4 with no non-empty records, 3 when the selected count is at least the non-empty
        /// count, 2 for more than one selected, 1 for exactly one, 0 for none. Example: five
        /// non-empty records with two selected give 2. HasNotEmptyRecords uses the count from the
        /// last RefreshRecords, while recordsCount is counted again here.
        /// </summary>
        public void UpdateSafetyLevel()
        {
            int deleteRecord = 0;
            int recordsCount = 0;
            
            foreach (PrivacyInfoRecord record in this._records)
            {
                if (record.Delete)
                    deleteRecord++;
                if (record.Paths.Count > 0)
                    recordsCount++;
            }
            
            if (!HasNotEmptyRecords)
                SafetyLevel = 4;
            else if(deleteRecord >= recordsCount)
                SafetyLevel = 3;
            else if (deleteRecord > 1)
                SafetyLevel = 2;
            else  if (deleteRecord > 0)
                SafetyLevel = 1;
            else 
                SafetyLevel = 0;
        }

        protected virtual bool AllowPrivacySearch(PrivacyInfoType type)
        {
            return true;
        }

        /// <summary>
        /// Combines Name and the enum value, for example "X-T" for a finder named X and type T, so
        /// different finders and types get separate entries.
        /// </summary>
        protected string GetLastTimeCleanedKey(PrivacyInfoType type)
        {
            return String.Format("{0}-{1}", Name, type);
        }
        
        public void SetLastCleanedTime(PrivacyInfoType type)
        {
            SetLastCleanedTime(type, DateTime.Now);
        }

        /// <summary>
        /// A null time removes the entry, after which GetLastCleanTime returns null for that type.
        /// </summary>
        protected void SetLastCleanedTime(PrivacyInfoType type, DateTime? time)
        {
            string key = GetLastTimeCleanedKey(type);
            if (time != null)
            {
                // by overriding 
                lastTimeCleaned[key] = (DateTime) time;
            }
            else
            {
                lastTimeCleaned.Remove(key);
            }
        }

        /// <summary>
        /// Returns null when no time was set for this finder and type, or when it was cleared.
        /// </summary>
        public DateTime? GetLastCleanTime(PrivacyInfoType type)
        {
            string key = GetLastTimeCleanedKey(type);
            if (lastTimeCleaned.ContainsKey(key))
            {
                return lastTimeCleaned[key];
            }
            return null;
        }

        /// <summary>
        /// Uses the runtime class name, not Name.
        /// </summary>
        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
