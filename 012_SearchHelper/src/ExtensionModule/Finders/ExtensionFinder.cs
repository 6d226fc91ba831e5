using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;

namespace SearchHelper.ExtensionModule.Finders
{
    /// <summary>
    /// Base of the add-on finders: Find lists the add-ons of one kind on a worker thread and ends
    /// with SearchComplete; Clean removes those whose list entry is selected.
    /// </summary>
    public abstract class ExtensionFinder
    {
        public abstract event Action<Extension> ExtensionFound;
        public abstract event Action<Extension> ExtensionRemoved;

        public event ThreadStart SearchComplete;

        public FinderState State { get; set; }

        public List<Extension> Results { get; } = new List<Extension>();

        protected Thread FinderThread { get; set; }

        /// <summary>
        /// The program that must be closed before these add-ons are removed, or null when there is
        /// none.
        /// </summary>
        public abstract ExtensionHolder GetHolderProgram();

        public virtual void Find()
        {
            State = FinderState.Scanning;
        }

        public virtual void Clean()
        {
            State = FinderState.Cleaning;
        }

        /// <summary>
        /// Aborts a search that is still running; it then raises no SearchComplete.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (FinderThread != null && FinderThread.IsAlive)
                    FinderThread.Abort();
            }
            catch (ThreadStateException) { }

            State = FinderState.NotStarted;
        }

        protected void InvokeSearchComplete()
        {
            State = FinderState.NotStarted;
            SearchComplete?.Invoke();
        }

        protected void InvokeCleanComplete()
        {
            State = FinderState.NotStarted;
        }

        /// <summary>
        /// The entry's tick belongs to the window's thread, while the clean runs on a pool thread.
        /// </summary>
        protected bool MustExtensionBeDeleted(Extension extension)
        {
            return extension.Entry != null && (extension.Entry.CheckAccess() ? extension.Entry.Delete : (bool?)extension.Entry.Dispatcher.Invoke(DispatcherPriority.Send, new Func<bool?>(() => extension.Entry.Delete))) == true;
        }

        /// <summary>
        /// Holds the search while the finder is paused.
        /// </summary>
        protected void SleepPause()
        {
            while (State == FinderState.Paused)
                Thread.Sleep(100);
        }

        /// <summary>
        /// Runs the search on a worker thread with the caller's cultures. SearchComplete follows even
        /// when the search throws, but not when Stop aborts it.
        /// </summary>
        protected void StartSearch(ThreadStart search)
        {
            FinderThread = new Thread(() =>
            {
                try
                {
                    search();
                }
                catch (Exception) { }

                InvokeSearchComplete();
            });
            FinderThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            FinderThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            FinderThread.Start();
        }

        /// <summary>
        /// Removes each selected add-on; one that is removed leaves Results and is handed to
        /// removed.
        /// </summary>
        protected void RemoveSelected(Action<Extension> removed)
        {
            for (int i = 0; i < Results.Count; i++)
            {
                Extension extension = Results[i];

                if (MustExtensionBeDeleted(extension) && extension.Remove())
                {
                    Results.RemoveAt(i);
                    i--;
                    removed?.Invoke(extension);
                }
            }
        }

        /// <summary>
        /// Fills each property marked with GetSpecialExtensionNames from the first of its source
        /// fields that has a value; getValue reads a field by name, for example a registry value or
        /// a PowerShell property.
        /// </summary>
        protected static void FillFromSource(Extension extension, Func<string, object> getValue)
        {
            foreach (PropertyInfo property in extension.GetType().GetProperties())
            {
                var names = property.GetCustomAttribute<Extension.GetSpecialExtensionNames>();

                if (names == null || !property.CanWrite)
                    continue;

                foreach (string name in names.Values)
                {
                    string value = getValue(name)?.ToString();

                    if (!string.IsNullOrEmpty(value))
                    {
                        property.SetValue(extension, value);
                        break;
                    }
                }
            }
        }
    }
}
