using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Common;
using SecureEraseDropAgent.Controls;
using SecureEraseDropAgent.Converters;
using SecureEraseDropAgent.Eraser;

namespace SecureEraseDropAgent.Windows
{
    /// <summary>
    /// The drop agent's window, at the top right of the screen. Paths dropped on it, or handed over
    /// by a later launch with /start, are confirmed in ConfirmationWindow and go to the erase
    /// service, which erases them at once. The hot key and the hot corner of the interop host show
    /// and hide it; without that host nothing registers and the window stays where it is.
    /// </summary>
    public partial class DropAgentWindow : Window
    {
        private readonly FilesDisplayList files = new FilesDisplayList();
        private readonly SecureEraseAppServiceAsCallback eraser = new SecureEraseAppServiceAsCallback();
        private readonly HotKeyAppServiceAsCallback hotKey = new HotKeyAppServiceAsCallback();
        private readonly MouseHotZoneAppServiceAsCallback hotZone = new MouseHotZoneAppServiceAsCallback();

        public DropAgentWindow()
        {
            InitializeComponent();
            Title = App.CurrentApp.Locale.WindowTitle + "  --  " + App.CurrentApp.Locale.QuickErase;
            btnCancel.Content = App.CurrentApp.Locale.Cancel;
            btnPause.Content = App.CurrentApp.Locale.Pause;
            btnResume.Content = App.CurrentApp.Locale.ButtonTitle_Continue;
            try
            {
                Icon = BitmapFrame.Create(new Uri(@"/SecureEraseDropAgentApp;component/dropagent.ico", UriKind.RelativeOrAbsolute));
            }
            catch
            {
                // ignored
            }
            Left = SystemParameters.WorkArea.Right - Width;
            Top = SystemParameters.WorkArea.Top;
            filesListErasing.DataContext = files;
            demoPopup.PlacementTarget = this;

            // The services call back on threads of their own; the window handles the news on its
            // own thread.
            eraser.AddingPathsRejected = (paths, reason) => Dispatcher.BeginInvoke((Common.Action)(() => PathsRejected(paths, reason)));
            eraser.AddingFilesFinished = size => Dispatcher.BeginInvoke((Common.Action)(() => FilesAdded(size)));
            eraser.CleaningProgressChanged = progress => Dispatcher.BeginInvoke((Common.Action)(() => progressErase.Value = progress));
            eraser.CleaningFinished = (cleanedSize, items, limitationDenied, securityDenied) => Dispatcher.BeginInvoke((Common.Action)(() => EraseFinished(items, limitationDenied, securityDenied)));
            hotKey.HotKey = new[] { new[] { Key.LeftCtrl, Key.LeftShift, Key.E } };
            hotKey.HotKeyStatePressed = () => Dispatcher.BeginInvoke((Common.Action)ShowOrHide);
            hotZone.HotZoneRect = new Int32Rect((int)SystemParameters.PrimaryScreenWidth - 10, 0, 10, 10);
            hotZone.MouseEnteredHotZone = leftButtonDown => Dispatcher.BeginInvoke((Common.Action)ShowOrHide);
        }

        private void Element_Loaded(object sender, RoutedEventArgs e)
        {
            App.CurrentApp.FilesAddedExternal += AddPaths;
            if (App.CurrentApp.FirstStart)
                demoPopup.IsOpen = true;

            // Reaching the erase service may start the Windows service and wait for it, so the
            // window does not wait for the registrations.
            Thread registerThread = new Thread(() =>
            {
                eraser.SendCreateEraseNTService();
                eraser.SendRegisterWindow();
                hotKey.SendRegisterWindow();
                hotZone.SendRegisterWindow();
            });
            registerThread.IsBackground = true;
            registerThread.Start();
        }

        private void Element_Drop(object sender, DragEventArgs e)
        {
            // The confirmation is asked after the drop returns, so the program the paths were
            // dragged from is not held.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] paths = (string[])e.Data.GetData(DataFormats.FileDrop);
                Dispatcher.BeginInvoke((Common.Action)(() => AddPaths(paths)));
            }
        }

        /// <summary>
        /// Paths already handed to the service are left out; the rest go to it once confirmed.
        /// </summary>
        private void AddPaths(string[] paths)
        {
            List<string> newPaths = eraser.GetNotStoredPaths(paths);
            if (newPaths.Count == 0)
                return;

            Show();
            App.ConfirmWindow = new ConfirmationWindow(newPaths);
            bool? confirmed = App.ConfirmWindow.ShowDialog();
            App.ConfirmWindow = null;
            if (confirmed != true)
                return;

            files.AddRange(newPaths);
            if (App.CurrentApp.FirstStart)
                demoPopup.SetState(DemoPopup.DemoPopupState.FileDropped);
            eraser.AddPathes(newPaths.ToArray());
        }

        /// <summary>
        /// The texts name the paths as the main program's MessageManager does.
        /// </summary>
        private void PathsRejected(string[] paths, FilesRejectedReason reason)
        {
            foreach (string path in paths)
                files.Remove(path);
            tBlStatus.Text = reason == FilesRejectedReason.AccessDenied
                ? string.Format(App.CurrentApp.Locale.YouCannotDeleteAccessDenied, string.Join(", ", paths))
                : App.CurrentApp.Locale.SomeItemsWasNotDeleted + " " + string.Join(" ", paths);
        }

        /// <summary>
        /// The service has listed the paths, and the erase they were confirmed for starts. A
        /// negative size means the service could not take them. A size of 0 with no dropped path
        /// left on disk means they were all missing (PathsRejected shows which): no erase starts,
        /// and the lists are emptied so the same paths can be dropped again. Empty files and
        /// folders also add 0, and are erased; so do paths the service refused, and the erase of
        /// nothing that follows leaves the refusal shown.
        /// </summary>
        private void FilesAdded(long size)
        {
            if (size < 0)
                return;
            if (size == 0 && !files.Any(path => File.Exists(path) || Directory.Exists(path)))
            {
                files.Clear();
                eraser.SendCleanState();
                return;
            }

            files.Size = size;
            tBlStatus.Text = new FilesCountAndSizeToStringConverter().Convert(new object[] { files.Count, size }, typeof(string), null, null).ToString();
            ShowErasing(true);
            eraser.SendStartErase();
        }

        /// <summary>
        /// An erase that removed no item and was denied nothing leaves the status as it is.
        /// </summary>
        private void EraseFinished(int items, bool limitationDenied, bool securityDenied)
        {
            files.Clear();
            files.Size = 0;
            ShowErasing(false);
            if (items > 0 || limitationDenied || securityDenied)
                tBlStatus.Text = limitationDenied
                    ? App.CurrentApp.Locale.ShredderDescriptionLimit
                    : securityDenied ? App.CurrentApp.Locale.SomeItemsWasNotDeleted : App.CurrentApp.Locale.CleanupComplete;
            if (App.CurrentApp.FirstStart)
                demoPopup.SetState(DemoPopup.DemoPopupState.FileErased);
        }

        private void ShowErasing(bool erasing)
        {
            placingArrows.Visibility = erasing ? Visibility.Collapsed : Visibility.Visible;
            filesListErasing.Visibility = spErasing.Visibility = erasing ? Visibility.Visible : Visibility.Collapsed;
            progressErase.Value = 0;
            btnPause.Visibility = Visibility.Visible;
            btnResume.Visibility = Visibility.Collapsed;
        }

        private void Pause_Click(object sender, RoutedEventArgs e)
        {
            eraser.SendPauseErase();
            btnPause.Visibility = Visibility.Collapsed;
            btnResume.Visibility = Visibility.Visible;
        }

        private void Resume_Click(object sender, RoutedEventArgs e)
        {
            eraser.SendResumeErase();
            btnResume.Visibility = Visibility.Collapsed;
            btnPause.Visibility = Visibility.Visible;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            eraser.SendCancelErase();
        }

        private void ShowOrHide()
        {
            if (IsVisible)
            {
                Hide();
            }
            else
            {
                Show();
                Activate();
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A running erase is cancelled (Dispose) before the service is closed.
        /// </summary>
        private void Element_Closed(object sender, EventArgs e)
        {
            App.CurrentApp.FilesAddedExternal -= AddPaths;
            hotKey.SendUnregisterWindow();
            hotZone.SendUnregisterWindow();
            eraser.Dispose();
            eraser.SendCloseEraseNTService();
        }
    }
}
