/*
 * Shows a topmost popup that offers to clean either the Recycle Bin or a USB drive, then runs that
 * clean through a monitor service object created for the chosen type. The constructor fills in the
 * offer text and registers the window with its service. Yes checks activation, switches the layout
 * to a progress bar and calls AnalyzeItems, which moves the state to Cleaning and sends the clean
 * request. UpdateTrashCleanProgress, TrashCleanFinished and UsbCleanFinished queue their UI work
 * onto the Dispatcher, and the finish path ends in GoToLastStep, which shows the result and may
 * empty the Recycle Bin. No on the trash popup opens a reminder menu that sends a custom command
 * to the logging Windows service. Closing cancels a running clean, disposes the service and sends
 * another command when no final step was reached, and visible popups stack upward from the
 * bottom-right corner of the work area.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CleanMyPC.Converters;
using CleanMyPC.WCFServices;
using CleanMyPC.WCFServices.TrashMonitor;
using CleanMyPC.WCFServices.UsbMonitor;
using Alvario.Infrastructure.Base;
using CleanMyPC.ViewModel;
using CleanMyPC.ViewModel.Shell;
using SearchHelper;
using System.ServiceProcess;
using System.IO;
using System.ComponentModel;
using CleanMyPC.View.Activation;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using CleanMyPC.Common;
using Unity;

namespace CleanMyPC.OperationWindows {
    /// <summary>
    /// Logika interakcji dla klasy AutomaticCleanUp.xaml
    /// </summary>
    public partial class AutomaticCleanUp : CleanMyPcWindowBase {
        #region Variables
/*31*/        public enum AutomaticCleanUpType {
/*32*/            Trash,
/*33*/            Usb
        };
        /*35*/        public AutomaticCleanUpType automaticCleanUpType;
/*36*/        public enum AutomaticCleanUpState {
/*37*/            Start,
/*38*/            Cleaning,
/*39*/            Finish
        };
        /// <summary>
        /// Corner choices for CalculatePosition, which places a window against the primary screen's
        /// work area, or just outside the screen when its hide flag is set; both placement handlers
        /// here ask for BottomRight with hide false.
        /// </summary>
        public enum Positions {
            /// <summary>
            /// Work-area top-left corner; hidden, X stays at the work-area left and Y is minus the
            /// height, so the window sits just above the top edge.
            /// </summary>
            TopLeft,
            /// <summary>
            /// X is the work-area right edge minus the window width and Y is the work-area top;
            /// hidden, Y is minus the height, as for TopLeft.
            /// </summary>
            TopRight,
            /// <summary>
            /// X is the work-area left and Y is the work-area bottom minus the height; hidden, Y is
            /// the full primary screen height, so the window starts below the screen rather than
            /// below the work area.
            /// </summary>
            BottomLeft,
            /// <summary>
            /// X is the right edge minus width and Y is the work-area bottom minus height. The
            /// placement handlers pass as height the heights of all visible popups plus 20 for each
            /// one other than this. With two visible 150-unit popups this one gets 150 + 20 + 150 =
            /// 320, which leaves a 20-unit gap above a first popup placed alone at 150.
            /// </summary>
            BottomRight
        };
        /*41*/        public AutomaticCleanUpState _automaticCleanUpState = AutomaticCleanUpState.Start;
        /// <summary>
        /// Holds the size the user agreed to clean and the size reported back; AnalyzeItems
        /// replaces it with a new instance on each call, and the queued work in TrashCleanFinished
        /// reports into whichever instance is current when it runs.
        /// </summary>
        private CleanedSizeHelper cleanedSizeHelper = new CleanedSizeHelper();
        /// <summary>
        /// Turns size values into the display strings for the bold parts of the texts; it is called
        /// directly with null target type, parameter and culture rather than through a binding.
        /// </summary>
        private SizeToStringConverter sizeConv = new SizeToStringConverter();
/*44*/        private volatile bool _isShowTrialAction = false;
/*45*/        public bool IsFake { get; set; }
/*46*/        public bool IsShowTrialAction {
/*47*/            get {
/*48*/                return _isShowTrialAction;
            }
/*49*/            set {
/*50*/                _isShowTrialAction = value;
            }
        }
        /// <summary>
        /// Drive name shown in bold in the USB offer and the USB result text; null when the caller
        /// passes none.
        /// </summary>
        public string usbDrive;
        /// <summary>
        /// Device id stored as given; the USB monitor service in the constructor is built from the
        /// same argument.
        /// </summary>
        public string pnpID;
        /// <summary>
        /// Parsed from the constructor string and replaced by UpdateTrashSize. AnalyzeItems passes
        /// it to ReportWantClean, the Yes handler shows it, and GoToLastStep empties the Recycle
        /// Bin only when the cleaned size reaches it: 400 MB cleaned of 400 MB empties it, 300 of
        /// 400 does not. With a null constructor string it is 0, so any result empties it.
        /// </summary>
        private long trashSize;
        /// <summary>
        /// Size shown on the result screen. UsbCleanFinished writes the raw reported value here,
        /// then the queued UI work in TrashCleanFinished replaces it with what ReportFinished
        /// returns before GoToLastStep reads it.
        /// </summary>
        public long _cleanedSize = 0;
        /// <summary>
        /// Item count from UsbCleanFinished, otherwise 0. The USB result switches to the item-count
        /// message when this is above 0 and the size is exactly 0, for example 0 bytes and 12
        /// items.
        /// </summary>
        public int cleanedItems = 0;
        /// <summary>
        /// Unity container used for the shell view model and the activation dialog; when null, the
        /// busy check in the Yes handler is skipped and the dialog is built with null.
        /// </summary>
        private IUnityContainer _container;

        /// <summary>
        /// Activation dialog from a Yes click that got past the busy check; kept so Element_Closed
        /// can close it when this popup closes.
        /// </summary>
        private UniversalActivationView _actWin = null;

        /// <summary>
        /// Trash monitor link, created in the constructor for trash popups outside fake mode; it is
        /// handed this window through AssotiatedWindow before SendRegisterWindow is called.
        /// </summary>
        private TrashMonitorAppServiceAsCallback AssotiatedTrashMonitorAppService = null;
        /// <summary>
        /// USB counterpart, built from pnpID. At most one of the two is set for a window, and the
        /// Send calls below use the one matching automaticCleanUpType.
        /// </summary>
        private UsbMonitorAppServiceAsCallback AssotiatedUsbMonitorAppService = null;
        /// <summary>
        /// This is set once the user picks a reminder delay or the result screen is shown. mi_Click
        /// sets it before sending 130 plus the menu item's Tag (tags 1, 2, 3 give 131 to 133; tag 0
        /// gives 130). While it is still false, Element_Closed sends 134 to the service.
        /// </summary>
        private bool _lastStep = false;
        #endregion

        #region Methods
        /*73*/        public AutomaticCleanUp(AutomaticCleanUpType windowType, string usbDrive = null, string trashSize = null, string pnpID = null, bool fake = false, IUnityContainer container = null) {
            // Stored first, so the Yes handler can later resolve the shell view model and build
            // the activation dialog.
            _container = container;
            // In fake mode neither monitor service is created below. The Yes handler then drives
            // the progress bar from a thread-pool loop and calls TrashCleanFinished itself.
            IsFake = fake;
            // Start marker for the constructor log; a matching END entry is written when the
            // constructor finishes.
            Logger.Log("*** IN AutomaticCleanUp Constructor ***");

            // InitializeComponent must run before any named element such as TitleTextBlock or
            // TrashesProgress is touched below, because those fields are only filled when the XAML
            // loads.
            InitializeComponent();
            // Topmost keeps the popup in front of windows that are not topmost.
            Topmost = true;
            // The type picks the branch in the constructor, in the Yes and No handlers, in
            // Element_Closing and on the result screen.
            this.automaticCleanUpType = windowType;

                // The USB offer in the constructor uses the argument directly, while the result
                // screen in GoToLastStep reads this field.
                this.usbDrive = usbDrive;

                // Stored as given; the USB monitor below is constructed from the same argument,
                // not from this field.
                this.pnpID = pnpID;

            {
                // Convert.ToInt64 turns a null string into 0 and throws FormatException, uncaught
                // here, for text that is not a whole number, so callers must pass digits or null.
                this.trashSize = Convert.ToInt64(trashSize);

/*79*/                if (SystemProfiler.OsVersion >= global::Common.ReadableOSVersion.WindowsSeven)
/*80*/                {
/*81*/                    try
/*82*/                    {
/*83*/                        Uri iconUri = new Uri(@"/Resources/cmpc_icon.ico", UriKind.RelativeOrAbsolute);

/*84*/                        this.Icon = BitmapFrame.Create(iconUri);
/*85*/                    }
/*86*/                    catch
/*87*/                    {
/*88*/                    }
/*89*/                }

/*92*/                this.Title = App.CurrentApp.Locale.WindowTitle + " ";
/*94*/                        TrashesProgress.Visibility = Visibility.Collapsed;

/*216*/                if (windowType == AutomaticCleanUpType.Trash)
/*217*/                {
/*219*/                    _automaticCleanUpState = AutomaticCleanUpState.Start;
/*221*/                    TitleTextBlock.Text = App.CurrentApp.Locale.RecycleCleanup;

/*223*/                    TextRunUp(AboutTextBlock, string.Format(App.CurrentApp.Locale.AutomaticTrashCleanup, "<bold>" + sizeConv.Convert(this.trashSize, null, null, null) + "</bold>"));

/*224*/                    Uri trashImageUri = new Uri(@"/Resources/AutomaticCleanUp/Trash.png", UriKind.RelativeOrAbsolute);

/*225*/                    TrashImage.Source = BitmapFrame.Create(trashImageUri);
/*227*/                    InfoRectangle.Visibility = Visibility.Visible;
/*228*/                    InfoGrid.Visibility = Visibility.Visible;
/*229*/                    TrashesProgress.Visibility = Visibility.Collapsed;
/*231*/                    CancelButton.Visibility = Visibility.Collapsed;
/*232*/                    OkButton.Visibility = Visibility.Collapsed;
/*234*/                    UsbSkip.Visibility = Visibility.Collapsed;
/*235*/                    TrashSkip.Visibility = Visibility.Visible;

/*237*/                    this.Title = this.Title + App.CurrentApp.Locale.RecycleCleanup;

/*240*/                    Thread trashMonitorThread = new Thread(() =>  {
                            // Runs on a separate thread that the constructor joins at once, so the
                            // field is either set or still null when the registration check reads
                            // it; in fake mode it stays null and registration is skipped.
                            if (IsFake == false)
                            {
                                // The constructor then hands this window to the new object and
                                // calls SendRegisterWindow on it.
                                AssotiatedTrashMonitorAppService = new TrashMonitorAppServiceAsCallback();
                            }
                        });

/*244*/                    trashMonitorThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
/*245*/                    trashMonitorThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
/*247*/                    trashMonitorThread.Start();
/*248*/                    trashMonitorThread.Join();

/*250*/                    if (AssotiatedTrashMonitorAppService != null)
/*251*/                    {
/*253*/                        Logger.Log("----------- TrashMonitor inited ----------------");
/*255*/                        AssotiatedTrashMonitorAppService.AssotiatedWindow = this;
/*256*/                        AssotiatedTrashMonitorAppService.SendRegisterWindow();
/*259*/                    }
/*261*/                }
/*262*/                else if (windowType == AutomaticCleanUpType.Usb)
/*263*/                {
/*265*/                    _automaticCleanUpState = AutomaticCleanUpState.Start;
/*267*/                    TitleTextBlock.Text = App.CurrentApp.Locale.DeviceCleanup;
/*269*/                    TextRunUp(AboutTextBlock, string.Format(App.CurrentApp.Locale.AutomaticDeviceCleanup,
/*270*/                                                      "<bold>" + usbDrive + "</bold>"));
                    
/*273*/                    Uri usbImageUri = new Uri(@"/Resources/AutomaticCleanUp/flash.png", UriKind.RelativeOrAbsolute);

/*274*/                    TrashImage.Source = BitmapFrame.Create(usbImageUri);

/*276*/                    InfoRectangle.Visibility = Visibility.Visible;
/*277*/                    InfoGrid.Visibility = Visibility.Visible;
/*278*/                    TrashesProgress.Visibility = Visibility.Collapsed;
/*280*/                    CancelButton.Visibility = Visibility.Collapsed;
/*281*/                    OkButton.Visibility = Visibility.Collapsed;

/*283*/                    UsbSkip.Visibility = Visibility.Visible;

/*284*/                    TrashSkip.Visibility = Visibility.Collapsed;

/*286*/                    this.Title = this.Title + App.CurrentApp.Locale.DeviceCleanup;

/*289*/                    Thread usbMonitorThread = new Thread(() =>
/*290*/                    {
/*291*/                        if (IsFake == false)
/*292*/                        {
/*293*/                            AssotiatedUsbMonitorAppService = new UsbMonitorAppServiceAsCallback(pnpID);
/*294*/                        }
/*298*/                    });

/*300*/                    usbMonitorThread.Start();
/*301*/                    usbMonitorThread.Join();

/*303*/                    if (AssotiatedUsbMonitorAppService != null)
/*305*/                    {
/*307*/                        Logger.Log("----------- UsbMonitor inited ----------------");
/*309*/                        AssotiatedUsbMonitorAppService.AssotiatedWindow = this;

/*312*/                        AssotiatedUsbMonitorAppService.SendRegisterWindow();
/*315*/                    }
/*317*/                }

            }

/*330*/                Logger.Log("*** END AutomaticCleanUp Constructor ***");
/*332*/        }

/*334*/        private void AutomaticCleanUp_OnLoaded(object sender, RoutedEventArgs e) {
/*335*/            double screenWidth = SystemParameters.PrimaryScreenWidth;
/*336*/            double screenHeight = SystemParameters.PrimaryScreenHeight;

/*337*/            int offset = 0;

/*338*/            foreach (Window window in Application.Current.Windows) {
/*339*/                if (window is AutomaticCleanUp) {
/*340*/                    if ((window as AutomaticCleanUp).IsVisible) {
/*341*/                        offset += Convert.ToInt32(window.ActualHeight);
                        
/*342*/                        if (!((window as AutomaticCleanUp).Equals(this))) {
/*343*/                            offset += 20;
                        }
                    }
                }
            }

/*349*/            System.Windows.Point resultPosition = CalculatePosition(offset, ActualWidth, Positions.BottomRight, false);

/*350*/            Left = resultPosition.X;
/*351*/            Top = resultPosition.Y;
/*352*/        }

        

/*427*/        private void TextRunUp(TextBlock textBlock, string text) {
/*428*/            var words = text.Split(new[] {
                "<bold>",
                "</bold>"
            }, StringSplitOptions.None);

/*435*/            bool b = false;

/*436*/            textBlock.Inlines.Clear();

/*437*/            foreach (var word in words) {
/*438*/                if (b) {
/*439*/                    textBlock.Inlines.Add(new Bold(new Run(word)));
/*440*/                } else {
/*441*/                    textBlock.Inlines.Add(new Run(word));
                }
/*443*/                b = !b;
            }
/*445*/        }

/*447*/        private System.Windows.Point CalculatePosition(double height, double width, Positions position, bool hide) {
/*448*/            double screenWidth = SystemParameters.PrimaryScreenWidth;
/*449*/            double screenHeight = SystemParameters.PrimaryScreenHeight;

/*450*/            Rect screen = SystemParameters.WorkArea;

/*452*/            System.Windows.Point point = new System.Windows.Point();

/*454*/            switch (position) {
/*455*/                case Positions.TopLeft:
/*456*/                    if (hide) {
/*457*/                        point.X = screen.Left;
/*458*/                        point.Y = -height;
/*459*/                    } else {
/*460*/                        point.X = screen.Left;
/*461*/                        point.Y = screen.Top;
/*463*/                    }
/*465*/                    break;
/*467*/                case Positions.TopRight:
/*468*/                    if (hide) {
/*469*/                        point.X = screen.Right - width;
/*470*/                        point.Y = -height;
/*471*/                    } else {
/*472*/                        point.X = screen.Right - width;
/*473*/                        point.Y = screen.Top;
/*475*/                    }
/*477*/                    break;
/*479*/                case Positions.BottomLeft:
/*480*/                    if (hide) {
/*481*/                        point.X = screen.Left;
/*482*/                        point.Y = screenHeight;
/*483*/                    } else {
/*484*/                        point.X = screen.Left;
/*485*/                        point.Y = screen.Bottom - height;
/*488*/                    }
/*490*/                    break;
/*492*/                case Positions.BottomRight:
/*493*/                    if (hide) {
/*494*/                        point.X = screen.Right - width;
/*495*/                        point.Y = screenHeight;
/*496*/                    } else {
/*497*/                        point.X = screen.Right - width;
/*498*/                        point.Y = screen.Bottom - height;
/*501*/                    }
/*503*/                    break;
            }

/*506*/            return point;
/*507*/        }

/*509*/        private void Element_ContentRendered(object sender, EventArgs e) {
/*510*/            double screenWidth = SystemParameters.PrimaryScreenWidth;
/*511*/            double screenHeight = SystemParameters.PrimaryScreenHeight;

/*512*/            int offset = 0;

/*513*/            foreach (Window window in Application.Current.Windows) {
/*514*/                if (window is AutomaticCleanUp) {
/*515*/                    if ((window as AutomaticCleanUp).IsVisible) {
/*516*/                        offset += Convert.ToInt32(window.ActualHeight);
                        
/*517*/                        if (!((window as AutomaticCleanUp).Equals(this))) {
/*518*/                            offset += 20;
                        }
                    }
                }
            }

/*524*/            System.Windows.Point resultPosition = CalculatePosition(offset, ActualWidth, Positions.BottomRight, false);
/*537*/            Left = resultPosition.X;
/*538*/            Top = resultPosition.Y;
/*540*/        }

/*542*/        private void AnalyzeItems(bool cleanRecycle = false) {
/*543*/            try {
/*545*/                cleanedSizeHelper = new CleanedSizeHelper();
/*547*/                if (!cleanedSizeHelper.ReportWantClean(trashSize)) {
                    // When the helper turns the size down, the popup closes and no clean request
                    // reaches a service. The state is not Cleaning, so Element_Closing sends no
                    // cancel, and because _lastStep is false Element_Closed sends 134.
                    this.Close();
/*549*/                    return;
                }
/*551*/                if (!cleanRecycle) {
/*552*/                    _automaticCleanUpState = AutomaticCleanUpState.Cleaning;

/*553*/                    AssotiatedUsbMonitorAppService.SendCleanTrash(cleanedSizeHelper.GetAvailableSize());
/*554*/                } else {
/*555*/                    if (ActivationApp.IsActivated) {
/*558*/                        _automaticCleanUpState = AutomaticCleanUpState.Cleaning;

/*559*/                        AssotiatedTrashMonitorAppService.SendCleanTrash(cleanedSizeHelper.GetAvailableSize());
                    }
/*586*/                }
/*588*/            } catch (Exception) {
/*594*/            }
/*595*/        }

/*596*/        private void Cancel_Click(object sender, RoutedEventArgs e) {
/*597*/            this.Close();
/*598*/        }

/*599*/        private void btnYes_Click(object sender, RoutedEventArgs e) {
/*600*/            if (automaticCleanUpType == AutomaticCleanUpType.Trash) {
/*601*/                if (!ActivationApp.IsActivated) {
/*602*/                    bool showWindow = true;
/*603*/                    if (_container != null) {
/*604*/                        ShellViewModelModel vm = _container.Resolve<ShellViewModelModel>();
/*605*/                        if (vm != null) {
/*606*/                            if (vm.IsBusyForSelected()) {
/*608*/                                showWindow = false;
/*609*/                                try {
/*610*/                                    Application.Current.MainWindow.Activate();

/*612*/                                } catch (Exception) {
/*615*/                                }
/*616*/                            }
                        }
                    }
/*619*/                    if (showWindow) {
/*620*/                        try {
/*621*/                            _isShowTrialAction = true;

/*622*/                            _actWin = new UniversalActivationView(_container);

/*623*/                            IUniversalActivationViewModel vm = _actWin.DataContext as UniversalActivationViewModel;

/*624*/                            if (vm != null) {
/*625*/                                vm.SetNewWindows(ScreensAnalytics.AutomaticTrashCleanupIntro, this.Name);

/*627*/                                _actWin.Owner = MainWindowHelper.Current.MainShellView;

/*628*/                                if (_actWin.Owner == null) {
/*629*/                                    _actWin.Owner = this;
/*630*/                                    _actWin.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                                }

/*632*/                                bool? result = _actWin.ShowDialog();
/*626*/                            }
/*634*/                        } catch (Exception) {
/*640*/                        } finally {
/*641*/                            _isShowTrialAction = false;
/*644*/                        }
/*645*/                    }
                }

/*648*/                if (ActivationApp.IsActivated) {
/*650*/                    InfoProgressTextBlock.Visibility = Visibility.Visible;
/*651*/                    InfoProgressTextBlock.Text = App.CurrentApp.Locale.Erasing;
/*652*/                    TrashesProgress.Value = 0;
/*653*/                    TrashesProgress.Visibility = Visibility.Visible;

/*654*/                    InfoRectangle.Visibility = Visibility.Visible;
/*655*/                    InfoGrid.Visibility = Visibility.Visible;
/*657*/                    UsbClean.Visibility = Visibility.Collapsed;
/*658*/                    UsbSkip.Visibility = Visibility.Collapsed;

/*659*/                    CancelButton.Visibility = Visibility.Visible;
/*660*/                    OkButton.Visibility = Visibility.Collapsed;

/*662*/                    TextRunUp(AboutTextBlock, "<bold>" + sizeConv.Convert(trashSize, null, null, null) + "</bold>");

/*667*/                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.TrashCleanswitch, CategoryAnalytics.Button,
/*668*/                                                                ActionAnalytics.CleanistrashButtonClick,
/*669*/                                                                title: "AUTOTRASH | _btnYes_ClickEvent");
/*673*/                         AnalyzeItems(automaticCleanUpType == AutomaticCleanUpType.Trash);
                }
/*675*/            } else
            // flash
            {
/*677*/                if (!ActivationApp.IsActivated) {
/*678*/                    bool showWindow = true;
/*679*/                    if (_container != null) {
/*680*/                        ShellViewModelModel vm = _container.Resolve<ShellViewModelModel>();
/*681*/                        if (vm != null) {
/*682*/                            if (vm.IsBusyForSelected()) {
/*684*/                                showWindow = false;
/*685*/                                try {
/*686*/                                    Application.Current.MainWindow.Activate();
/*687*/                                } catch (Exception) {
/*691*/                                }
/*692*/                            }
                        }
                    }
/*695*/                    if (showWindow) {
/*696*/                        try {
/*697*/                            _isShowTrialAction = true;

/*698*/                            _actWin = new UniversalActivationView(_container);

/*699*/                            IUniversalActivationViewModel vm = _actWin.DataContext as UniversalActivationViewModel;

/*700*/                            if (vm != null) {
/*701*/                                vm.SetNewWindows(ScreensAnalytics.AutomaticTrashCleanupIntro, this.Name);

/*703*/                                _actWin.Owner = MainWindowHelper.Current.MainShellView;

/*704*/                                if (_actWin.Owner == null) {
/*705*/                                    _actWin.WindowStartupLocation = WindowStartupLocation.CenterScreen;
/*706*/                                    _actWin.Owner = this;
                                }

/*708*/                                bool? result = _actWin.ShowDialog();
/*702*/                            }
/*710*/                        } catch (Exception) {
/*716*/                        } finally {
/*717*/                            _isShowTrialAction = false;
/*720*/                        }
/*721*/                    }
                }

/*724*/                if (ActivationApp.IsActivated) {
/*726*/                    InfoProgressTextBlock.Visibility = Visibility.Visible;
/*727*/                    InfoProgressTextBlock.Text = App.CurrentApp.Locale.Erasing;
/*728*/                    TrashesProgress.Value = 0;
/*729*/                    TrashesProgress.Visibility = Visibility.Visible;

/*730*/                    InfoRectangle.Visibility = Visibility.Visible;
/*731*/                    InfoGrid.Visibility = Visibility.Visible;
/*733*/                    UsbClean.Visibility = Visibility.Collapsed;
/*734*/                    UsbSkip.Visibility = Visibility.Collapsed;

/*735*/                    CancelButton.Visibility = Visibility.Visible;
/*736*/                    OkButton.Visibility = Visibility.Collapsed;

/*737*/                    AboutTextBlock.Visibility = Visibility.Collapsed;

/*742*/                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.AutomaticDeviceCleanup, CategoryAnalytics.Button,
/*743*/                                                                ActionAnalytics.CleanistrashButtonClick,
/*744*/                                                                title: "AUTOTRASH | _btnYes_ClickEvent");

/*748*/                    AnalyzeItems(automaticCleanUpType == AutomaticCleanUpType.Trash);
                }
            }

/*750*/            if (IsFake) {
/*752*/                bool res = ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(object t) {
/*753*/                    for (int i = 0; i <= 100; i++) {
/*754*/                        Thread.Sleep(50);
/*755*/                        Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(() => {
/*756*/                            TrashesProgress.Value = i;
}));
                    }

/*758*/                    TrashCleanFinished(343434, false, false);
                }));
            }
/*761*/        }

/*762*/        private void btnNo_Click(object sender, RoutedEventArgs e) {
/*763*/            if (automaticCleanUpType == AutomaticCleanUpType.Trash) {
/*764*/                ContextMenu ctx = new ContextMenu();

/*765*/                ctx.Closed += new RoutedEventHandler(Ctx_Closed);

/*766*/                MenuItem mi = new MenuItem();

/*767*/                mi.Header = App.CurrentApp.Locale.RemindMeIn1;

/*768*/                mi.Tag = 1;

/*769*/                mi.Click += new RoutedEventHandler(mi_Click);

/*772*/                ctx.Items.Add(mi);

/*774*/                mi = new MenuItem();

/*775*/                mi.Header = App.CurrentApp.Locale.RemindMeIn2;

/*776*/                mi.Tag = 2;

/*777*/                mi.Click += new RoutedEventHandler(mi_Click);

/*780*/                ctx.Items.Add(mi);

/*782*/                mi = new MenuItem();

/*783*/                mi.Header = App.CurrentApp.Locale.RemindMeIn3;

/*784*/                mi.Tag = 3;

/*785*/                mi.Click += new RoutedEventHandler(mi_Click);

/*788*/                ctx.Items.Add(mi);

/*790*/                mi = new MenuItem();

/*791*/                mi.Header = App.CurrentApp.Locale.RemindMeIn4;

/*792*/                mi.Tag = 0;

/*793*/                mi.Click += new RoutedEventHandler(mi_Click);

/*796*/                ctx.Items.Add(mi);

/*798*/                ctx.PlacementTarget = TrashSkip;
/*799*/                ctx.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
/*800*/                ctx.IsOpen = true;
/*802*/            } else {
/*804*/                this.Close();
            }
/*806*/        }

/*807*/        private void Ctx_Closed(object sender, RoutedEventArgs e) {
/*808*/            TrashSkip.IsChecked = false;
/*809*/        }

/*810*/        private void mi_Click(object sender, RoutedEventArgs e) {
/*811*/            try {
/*812*/                _lastStep = true;

/*813*/                ServiceController sc = new ServiceController(global::Common.Wcf.WCFClientHelper.LoggingWindowsServiceName);

/*816*/                sc.ExecuteCommand(130 + Convert.ToInt32((sender as MenuItem).Tag));
/*817*/            } catch {
            }

/*819*/            this.Close();
/*821*/        }

/*822*/        private void GoToLastStep(bool cantDeleteCauseOfLimitation = false) {
/*823*/            _lastStep = true;

/*824*/            SizeToStringConverter converter = new SizeToStringConverter();
/*826*/            if (automaticCleanUpType == AutomaticCleanUpType.Trash) {

/*827*/                if (_cleanedSize >= trashSize) {
/*828*/                    SearchHelper.RecycleCleaner.EmptyRecycleBin();
                }

/*830*/                Uri imageUri = new Uri(@"/Resources/AutomaticCleanUp/Ok.png", UriKind.RelativeOrAbsolute);

/*831*/                UsbImage.Source = BitmapFrame.Create(imageUri);

/*832*/                UsbImage.Visibility = Visibility.Visible;
/*833*/                TrashesProgress.Visibility = Visibility.Collapsed;
/*834*/                InfoProgressTextBlock.Visibility = Visibility.Collapsed;

/*836*/                string size = "<bold>" + converter.Convert(_cleanedSize, null, null, null) + "</bold>";
/*838*/                TextRunUp(AboutTextBlock, string.Format(App.CurrentApp.Locale.YourRecycleIsClean, size));

/*839*/                InfoRectangle.Visibility = Visibility.Visible;
/*840*/                InfoGrid.Visibility = Visibility.Visible;
/*841*/                CancelButton.Visibility = Visibility.Collapsed;
/*842*/                OkButton.Visibility = Visibility.Visible;

/*843*/                UsbSkip.Visibility = Visibility.Collapsed;
/*844*/                UsbClean.Visibility = Visibility.Collapsed;


/*845*/                AboutTextBlock.Visibility = Visibility.Visible;
/*847*/            } else
/*848*/            if (automaticCleanUpType == AutomaticCleanUpType.Usb) {
/*849*/                InfoRectangle.Visibility = Visibility.Visible;

/*850*/                Uri imageUri = new Uri(@"/Resources/AutomaticCleanUp/flash.png", UriKind.RelativeOrAbsolute);

/*851*/                UsbImage.Source = BitmapFrame.Create(imageUri);
/*852*/                UsbImage.Visibility = Visibility.Visible;

/*853*/                InfoGrid.Visibility = Visibility.Visible;

/*854*/                if ((_cleanedSize == 0) && (cleanedItems > 0)) {
/*855*/                    TextRunUp(AboutTextBlock,
/*856*/                              string.Format(App.CurrentApp.Locale.YourRecycleIsClean,
/*866*/                                            string.Format(App.CurrentApp.Locale.YourDeviceIsCleanItems, "<bold>" + usbDrive + "</bold>", "<bold>" + cleanedItems + "</bold>")));
/*867*/                } else {
/*871*/                    TextRunUp(AboutTextBlock,
/*872*/                              string.Format(App.CurrentApp.Locale.YourDeviceIsClean, "<bold>" + usbDrive + "</bold>",
/*873*/                                            "<bold>" + converter.Convert(_cleanedSize, null, null, null) + "</bold>"));
                }

/*883*/                TrashesProgress.Visibility = Visibility.Collapsed;
/*884*/                InfoProgressTextBlock.Visibility = Visibility.Collapsed;

/*886*/                AboutTextBlock.Visibility = Visibility.Visible;

/*887*/                CancelButton.Visibility = Visibility.Collapsed;
/*888*/                OkButton.Visibility = Visibility.Visible;

/*889*/                UsbSkip.Visibility = Visibility.Collapsed;
/*890*/                UsbClean.Visibility = Visibility.Collapsed;

            }

/*896*/        }

/*897*/        private void Element_Closing(object sender, CancelEventArgs e) {
/*899*/            if (automaticCleanUpType == AutomaticCleanUpType.Trash) {
/*900*/                if (AssotiatedTrashMonitorAppService != null) {
                    // A clean still running when the window goes is stopped; a channel already
                    // gone (the drive pulled, the service stopped) is left to Dispose.
                    if (IsInProgress) {
                        // The try keeps a failed cancel from skipping the Dispose call below. A
                        // popup closed before Yes, or after the finish callback, is not in
                        // Cleaning and goes straight to Dispose.
                        try {
                            // Asks the trash service to stop the clean that AnalyzeItems requested
                            // through SendCleanTrash.
                            AssotiatedTrashMonitorAppService.SendCancelCleanTrash();
                        } catch (Exception) {
                        }
                    }
/*901*/                    AssotiatedTrashMonitorAppService.Dispose();
/*902*/                }
/*903*/            } else
/*904*/            if (automaticCleanUpType == AutomaticCleanUpType.Usb) {
/*905*/                if (AssotiatedUsbMonitorAppService != null) {
                    // A clean still running when the window goes is stopped; a channel already
                    // gone (the drive pulled, the service stopped) is left to Dispose.
                    if (IsInProgress) {
                        // Same guard for USB: a failing cancel is swallowed so the USB service
                        // object is still disposed.
                        try {
                            // Stops the clean AnalyzeItems asked of the USB service; once
                            // UsbCleanFinished has set Finish, this call is not reached.
                            AssotiatedUsbMonitorAppService.SendCancelCleanTrash();
                        } catch (Exception) {
                        }
                    }
/*906*/                    AssotiatedUsbMonitorAppService.Dispose();
/*907*/                }
            }
/*909*/        }

        /// <summary>
        /// True only while the state is Cleaning. AnalyzeItems sets that state just before sending
        /// the clean request, and TrashCleanFinished or UsbCleanFinished set Finish. A trash popup
        /// that is never activated stays in Start and reports false.
        /// </summary>
        public override bool IsInProgress {
            get {
                try {
/*914*/                    if (_automaticCleanUpState == AutomaticCleanUpState.Cleaning) {
/*915*/                        return true;
                    }

/*917*/                    return false;
/*918*/                } catch {
/*919*/                    return false;
                }
/*920*/            }
        }

/*921*/        private void addFlashtoIgnore_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
/*922*/            if (AssotiatedUsbMonitorAppService != null) {
/*923*/                AssotiatedUsbMonitorAppService.SendAddToIgnoreList();
            }
/*924*/        }

/*925*/        public void UpdateTrashSize(long currentSize) {

/*926*/            trashSize = currentSize;
/*928*/        }

/*929*/        public void UpdateTrashCleanProgress(double currentProgress) {
            // The progress bar belongs to the UI thread, so the value is queued through this
            // window's Dispatcher at Background priority. The method returns without waiting and
            // can be called from any thread.
            DispatcherOperation dispResult;
/*930*/            dispResult = Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate {
/*931*/                TrashesProgress.Value = currentProgress;

}));
/*936*/        }

/*937*/        public void TrashCleanFinished(long cleanedSize, bool limitationDenied, bool securityDenied) {
/*938*/            _automaticCleanUpState = AutomaticCleanUpState.Finish;
            // The state becomes Finish at once on the calling thread, before the queued UI work
            // runs, so a close in between sends no cancel. The queued work reports the size to the
            // helper and takes the helper's final figure as _cleanedSize, passing true only for
            // trash popups without limitationDenied. It then shows the result through
            // GoToLastStep; errors there are only logged.
            DispatcherOperation dispResult;
/*940*/            try {
/*941*/                dispResult = Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate {
/*942*/                    try {
/*943*/                        cleanedSizeHelper.ReportCleanned(cleanedSize);
/*944*/                        _cleanedSize = cleanedSizeHelper.ReportFinished((automaticCleanUpType == AutomaticCleanUpType.Trash) && !limitationDenied);
/*949*/                        GoToLastStep(limitationDenied);
/*950*/                    } catch (Exception e) {
/*951*/                        Logger.Log("can not stop trash monitor" + e.Message);
                    }
}));
/*954*/            } catch (Exception ex) {
/*955*/                Logger.Log("*************************** CATCH IN TrashCleanFinished  2 *********************" + ex.Message);
            }

/*961*/        }

/*962*/        public void UpdateUsbCleanProgress(double currentProgress) {
/*963*/            UpdateTrashCleanProgress(currentProgress);
/*964*/        }

/*965*/        public void UsbCleanFinished(long cleanedSize, int numberOfCleanedItems, bool limitationDenied, bool securityDenied) {
/*966*/            _automaticCleanUpState = AutomaticCleanUpState.Finish;

/*967*/            _cleanedSize = cleanedSize;
/*968*/            cleanedItems = numberOfCleanedItems;
/*969*/            TrashCleanFinished(cleanedSize, limitationDenied, securityDenied);

/*970*/        }

        /// <summary>
        /// Closing here goes through Element_Closing, which cancels a running clean and disposes
        /// the service, then through Element_Closed, which sends 134 unless a final step was
        /// reached.
        /// </summary>
        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// A left-button press on any part of the window that does not handle the press itself
        /// starts moving the window.
        /// </summary>
        private void AutomaticCleanUp_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be down, which holds because it is called from
            // the left-button-down event.
            DragMove();
        }

        #region Settings and Logging

        private void AutomaticCleanUp_OnInitialized(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs after the window has closed. The two steps have separate try blocks, so failing to
        /// reach the service does not stop the activation dialog from being closed.
        /// </summary>
        private void Element_Closed(object sender, EventArgs e)
        {
            try
            {
                // _lastStep is still false when the window goes without a reminder choice or a
                // result screen, for example through Cancel, the close button, the USB No button
                // or the refusal in AnalyzeItems.
                if (!_lastStep)
                {
                    // The service is looked up by the name from WCFClientHelper; a missing or
                    // stopped service makes ExecuteCommand throw, and the empty catch absorbs
                    // that.
                    ServiceController sc = new ServiceController(global::Common.Wcf.WCFClientHelper.LoggingWindowsServiceName);

                    // Windows accepts custom service commands from 128 to 255; 134 is distinct
                    // from the 130 to 133 that mi_Click sends.
                    sc.ExecuteCommand(134);
                }
            }
            catch
            {
            }

            // The activation dialog is closed together with the popup, and any error from that
            // call is absorbed.
            try
            {
                // _actWin is null when Yes was never clicked, when the app was already activated
                // or when the shell view model reported busy.
                if (_actWin != null) _actWin.Close();
            }
            catch (Exception)
            {
                
            }

        }
        #endregion

        #endregion

    }
}
