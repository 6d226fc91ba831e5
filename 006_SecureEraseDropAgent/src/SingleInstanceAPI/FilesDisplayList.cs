using System.Collections.Generic;
using System.Diagnostics;
using Common.SingleInstanceDAServiceReference;

namespace SecureEraseDropAgent.SingleInstanceAPI {
    /// <summary>
    /// Class that holds all the code related to dealing with 
    /// single instance WCF service.
    /// </summary>
    /// <remarks>All the methods are static.</remarks>
    internal sealed class SingleInstanceHelper
    {
        /// <summary>
        /// The WCF host parameters related to the "single instance service".
        /// </summary>
        private static Common.Wcf.WCFHostParameters singleInstanceServiceParams;
        
        public static void StartWcfService()
        {
            // Each process hosts the service under its own process ID, which is how other
            // instances find it by Id.
            singleInstanceServiceParams = Common.Wcf.WCFHostParameters.GetDefaultHostParameters(Common.Wcf.WCFServiceName.SingleInstanceDA, Process.GetCurrentProcess().Id.ToString());
            singleInstanceServiceParams.ContractType = typeof(ISingleInstanceDAService);
            singleInstanceServiceParams.ServiceType = typeof(SingleInstanceDAService);
            singleInstanceServiceParams.Start();
        }
        
        /// <summary>
        /// Close the single instnace service upon application exit.
        /// </summary>
        public static void Cleanup()
        {
            // The field stays null in a process that never started the service.
            if ((singleInstanceServiceParams != null))
            {
                singleInstanceServiceParams.Close();
            }
        }
        
        /// <summary>
        /// Signals the first DAUI instance.
        /// </summary>
        /// <param name="args">The args.</param>
        public static void SignalFirstInstance(string[] args, string additionalId)
        {
            Process[] processes = Process.GetProcessesByName(NativeInterop.StringTable.DecodeString(0xd4e));
            int currentID = Process.GetCurrentProcess().Id;
            foreach (Process p in processes)
            {
                if ((p.Id != currentID))
                {
                    Common.SingleInstanceDAServiceReference.SingleInstanceDAServiceClient client = Common.Wcf.WCFClientHelper.CreateSingleInstanceDAServiceClient(p.Id);
                    if ((client != null))
                    {
                        // Arguments go only to an instance whose service reports the given ID, but
                        // the client is closed either way.
                        if (client.GetID() == additionalId)
                        {
                            client.SendArguments(args);
                        }

                        client.Close();
                    }
                }
            }
        }
        
        public static bool ExistsDropAgentInstance()
        {
            bool existsDropAgentInstance = false;
            Process[] processes = Process.GetProcessesByName(NativeInterop.StringTable.DecodeString(0xd4e));
            int currentID = Process.GetCurrentProcess().Id;
            foreach (Process p in processes)
            {
                if ((p.Id != currentID))
                {
                    Common.SingleInstanceDAServiceReference.SingleInstanceDAServiceClient client = Common.Wcf.WCFClientHelper.CreateSingleInstanceDAServiceClient(p.Id);
                    string firstInstanceID = string.Empty;
                    if ((client != null))
                    {
                        firstInstanceID = client.GetID();
                        client.Close();
                    }
                    
                    // An instance counts only if its service returns the same ID string that
                    // SingleInstanceDAService.GetID gives; a process with no client keeps the
                    // empty ID and is ignored.
                    if (firstInstanceID == NativeInterop.StringTable.DecodeString(0x48b))
                    {
                        return true;
                    }
                }
            }
            return existsDropAgentInstance;
        }
        
        public static bool InitializeAsFirstInstance(string id, string[] args)
        {
            // The check runs before this process starts its own service, so it sees only other
            // processes.
            bool isFirstInstance = !ExistsDropAgentInstance();
            if (isFirstInstance)
            {
                try
                {
                    // If the service fails to start, this process is still treated as the first
                    // instance.
                    StartWcfService();
                }
                catch
                {
                }
            }
            else
            {
                // The id passed on here must match the running service's GetID for the arguments
                // to be delivered.
                SignalFirstInstance(args, id);
            }
            return isFirstInstance;
        }
    }
}
namespace SecureEraseDropAgent.SingleInstanceAPI {
    /// <summary>
    /// The main class related to the single instance service; the service
    /// is started within the first running instance of DAUI.
    /// </summary>
    public class SingleInstanceDAService : ISingleInstanceDAService
    {
        /// <summary>
        /// Initializes a new instance of the SingleInstanceDAService
        /// </summary>
        public SingleInstanceDAService()
        {
        }
        
        /// <summary>
        /// Gets the specific ID of the "SingleInstanceService".
        /// </summary>
        /// <returns></returns>
        public string GetID()
        {
            return NativeInterop.StringTable.DecodeString(0x48b);
        }
        
        /// <summary>
        /// No longer used.
        /// </summary>
        /// <param name="param">No longer used.</param>
        public void ActivateWindow(string param)
        {
        }
        
        /// <summary>
        /// This method of the service is called by a new DAUI
        /// instance to notify that it has been run and 
        /// also stopped execution due to the presence of the first
        /// instance. The first instance is thus alerted that new 
        /// arguments are passed to it. So the first instance has 
        /// to deal with the consequences (like opening full DAUI or
        /// running secure erase drop). 
        /// </summary>
        /// <param name="args">The args passed to the current instance.</param>
        public void SendArguments(string[] args)
        {
            // The arguments are copied into a new list before being queued, because the delegate
            // runs later on the dispatcher.
            List<string> newArgs = new List<string>();
            foreach (string arg in args)
            {
                newArgs.Add(arg);
            }
            
            // With no current application, the arguments are dropped.
            if ((App.CurrentApp != null))
            {
                // BeginInvoke queues the work on the UI dispatcher and returns without waiting for
                // it to finish.
                System.Windows.Threading.DispatcherOperation op = App.CurrentApp.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate()
                {
                    bool executedFromCommandLine = App.CurrentApp.SignalExternalCommandLineArgs(newArgs);
                }));
            }
        }
    }
}
namespace SecureEraseDropAgent.Eraser {
    /// <summary>
    /// This class contains observable list of strings.
    /// </summary>
    public class FilesDisplayList : Common.ObservableList<string>, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// It holds the complete size of all the items in the observable list.
        /// </summary>
        private long size;
        
        /// <summary>
        /// Contains icons for files displayed above the drop prompt.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapSource[] iconsForFiles;
        
        /// <summary>
        /// Length of the icons array that contains the data for three file path strings.
        /// </summary>
        private int iconsArrayLength = 3;
        
        private System.Collections.Generic.Dictionary<string, System.Windows.Media.Imaging.BitmapSource> CachedIcons = new System.Collections.Generic.Dictionary<string, System.Windows.Media.Imaging.BitmapSource>(3);
        
        /// <summary>
        /// First of three files on the display.
        /// </summary>
        private int firstFileIndex = 0;
        
        /// <summary>
        /// AssignIcons is reached both from collection changes and from IncreaseFirstFileIndex, and
        /// this lock keeps those runs from interleaving.
        /// </summary>
        private object assigningIconsLockObj = new object();
        
        /// <summary>
        /// Initializes a new instance of the FilesDisplayList class
        /// </summary>
        /// <remarks>It eventually initializes "iconsForFiles" array.</remarks>
        public FilesDisplayList()
        {
            // The array must exist before any IconForFile getter is read.
            iconsForFiles = new System.Windows.Media.Imaging.BitmapSource[iconsArrayLength];
            this.CollectionChanged += OnCollectionChanged;
        }
        
        /// <summary>
        /// Gets or sets size the total size of all all the items contained in the observable list.     
        /// </summary>
        public long Size
        {
            get
            {
                return size;
            }
            set
            {
                // The change event is raised only when the total size really changes.
                if (this.size != value)
                {
                    this.size = value;
                    RaisePropertyChanged(NativeInterop.StringTable.DecodeString(0xd77));
                }
            }
        }
        
        /// <summary>
        /// Icon for the first path of the three paths on the display. 
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource IconForFile1
        {
            get
            {
                return this.iconsForFiles[0];
            }
            set
            {
                if (this.iconsForFiles[0] != value)
                {
                    this.iconsForFiles[0] = value;
                    RaisePropertyChanged(NativeInterop.StringTable.DecodeString(0xd80));
                }
            }
        }
        
        /// <summary>
        /// Icon for the second path of the three paths on the display.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource IconForFile2
        {
            get
            {
                return this.iconsForFiles[1];
            }
            set
            {
                if (this.iconsForFiles[1] != value)
                {
                    this.iconsForFiles[1] = value;
                    RaisePropertyChanged(NativeInterop.StringTable.DecodeString(0xd99));
                }
            }
        }
        
        /// <summary>
        /// Icon for the third path of the three paths on the display.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource IconForFile3
        {
            get
            {
                return this.iconsForFiles[2];
            }
            set
            {
                if (this.iconsForFiles[2] != value)
                {
                    this.iconsForFiles[2] = value;
                    RaisePropertyChanged(NativeInterop.StringTable.DecodeString(0xdb2));
                }
            }
        }
        
        /// <summary>
        /// It gets called whenever a change is made to the collection. It then assigns icons for the 
        /// files at the provided index position to the newly added files.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">Contains information about what's changed in the collection.</param>
        private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            System.Collections.Specialized.NotifyCollectionChangedAction action = e.Action;
            switch (action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    AssignIcons(e.NewStartingIndex);
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    AssignIcons(e.OldStartingIndex);;
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    // Reset is the only place where cached icons are dropped, so the cache
                    // otherwise keeps every path it has seen.
                    CachedIcons.Clear();
                    for (int i = 0; (i < iconsArrayLength); i = (i + 1))
                    {
                        if ((iconsForFiles[i] != null))
                        {
                            iconsForFiles[i] = null;
                            // The slot's property name is a common prefix plus the 1-based slot
                            // number, matching IconForFile1 to IconForFile3.
                            RaisePropertyChanged(NativeInterop.StringTable.DecodeString(0xdcb) + (i+1).ToString());
                        }
                    }
                    break;
            }
            
            // This fires after every kind of change, including Replace and Move, which do not
            // reassign icons.
            RaisePropertyChanged(NativeInterop.StringTable.DecodeString(0xde2));
        }
        
        /// <summary>
        /// Assigns icons to the <see cref="firstFileIndex"/> and the files following it in the collection. 
        /// </summary>
        private void AssignIcons(int startIndex)
        {
            lock (assigningIconsLockObj)
            {
                bool uniqueEntry = false;
                int firstIndex = -1;
                for (int i = 0; (i < iconsArrayLength); i = (i + 1))
                {
                    // Slot i shows list item (firstFileIndex + i) mod Count, so the display
                    // rotates through the list; with Count 5 and firstFileIndex 4, the slots show
                    // items 4, 0 and 1.
                    int index = GetCycleIndex((firstFileIndex + i));
                    if ((index < 0))
                    {
                        break;
                    }
                    
                    // Once the cycle comes back to the item in slot 0, the loop stops, so a short
                    // list never shows the same path twice; with Count 2 and firstFileIndex 1,
                    // slots get 1 and 0, and slot 2 stops the loop.
                    if (uniqueEntry)
                    {
                        if (firstIndex == index)
                        {
                            break;
                        }
                    }
                    else
                    {
                        firstIndex = index;
                        uniqueEntry = true;
                    }

                    System.Windows.Media.Imaging.BitmapSource newIcon = null;
                    // Icons are cached by path string, so a path seen before reuses its bitmap,
                    // and the change event fires only when the slot really changes.
                    if (CachedIcons.TryGetValue(this[index], out newIcon))
                    {
                        if (iconsForFiles[i] != newIcon)
                        {
                            iconsForFiles[i] = newIcon;
                            RaisePropertyChanged(NativeInterop.StringTable.DecodeString(0xdcb) + (i + 1).ToString());
                        }
                        continue;
                    }

                    // If the icon cannot be built, nothing is cached and the slot keeps its
                    // previous icon, so a later call tries that path again.
                    try
                    {
                        // The flag passed to GetIcon is false only for a path that exists as a
                        // directory; files and missing paths both pass true.
                        newIcon = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(Common.IconHelper.GetIcon(this[index], !System.IO.Directory.Exists(this[index]), Common.IconSize.Large, Common.FolderType.Closed).Handle, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromWidthAndHeight(48, 48));
                        // A frozen bitmap is read-only and can be used by WPF from threads other
                        // than the one that created it.
                        if (newIcon.CanFreeze)
                        {
                            newIcon.Freeze();
                        }

                        // Add cannot hit a duplicate key here, because this point is reached only
                        // after TryGetValue missed under the same lock.
                        CachedIcons.Add(this[index], newIcon);
                        iconsForFiles[i] = newIcon;
                        RaisePropertyChanged(NativeInterop.StringTable.DecodeString(0xdcb) + (i + 1).ToString());
                    }
                    catch
                    {
                    }
                }

                // Slots at or beyond Count have no item of their own, so their icons are cleared;
                // with Count 2, only slot 2 is reset to null.
                for (int i = Count; i < iconsArrayLength; ++i)
                {
                    if (iconsForFiles[i] != null)
                    {
                        iconsForFiles[i] = null;
                        RaisePropertyChanged(NativeInterop.StringTable.DecodeString(0xdcb) + (i + 1).ToString());
                    }
                }
            }
        }
        
        /// <summary>
        /// returns the normalized index: index less than 0 if the list is empty, index 
        /// if the list is not empty.
        /// </summary>
        /// <param name="plainIndex">plain, simple, ordinary index that is yet to be normalized.</param>
        /// <returns>normalized index.</returns>
        public int GetCycleIndex(int plainIndex)
        {
            if ((base.Count <= 0))
            {
                return -1; // since, the list is empty.
            }
            // Wraps any non-negative index into the list; with Count 3, index 4 becomes 1.
            return (plainIndex % base.Count);
        }
        
        /// <summary>
        /// It increments the value of the "firstFileIndex".
        /// </summary>
        public void IncreaseFirstFileIndex()
        {
            // Moves the rotation on by one and wraps; with Count 3, index 2 becomes 0.
            firstFileIndex = GetCycleIndex((firstFileIndex + 1));
            AssignIcons(firstFileIndex);
        }
        
        /// <summary>
        /// The handler field is left out of serialization, so subscribers are not serialized with
        /// the list.
        /// </summary>
        [field:System.NonSerialized()]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        public void RaisePropertyChanged(string propName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
            }
        }
    }
}
