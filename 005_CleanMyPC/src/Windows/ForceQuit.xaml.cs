/*
 * Lists the programs reported by a HolderProgramMonitor and lets the user either cancel or force
 * them to quit. Setting Monitor binds the list to the monitor's Holders and subscribes to
 * MonitoringEnded, which answers the dialog with true. Cancel answers false, and closing the
 * window stops the monitor.
 */
using Common;
using SearchHelper.ExtensionModule;
using Alvario.Infrastructure.Base;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace CleanMyPC.Windows
{
    /// <summary>
    /// Interaction logic for ForceQuit.xaml
    /// </summary>
    public partial class ForceQuit : CleanMyPcWindowBase
    {
        public ForceQuit()
        {
            this.InitializeComponent();

            if ((int)global::Common.SystemProfiler.OsVersion >= (int)ReadableOSVersion.WindowsEight)
            {
                try
                {
                    Uri iconUri = new Uri("pack://application:,,,/Skins/Icons/eraser_24.png", UriKind.RelativeOrAbsolute);
                    this.Icon = BitmapFrame.Create(iconUri);
                }
                catch
                {
                }
            }
        }

        private HolderProgramMonitor _monitor;
        /// <summary>
        /// Must be set before the window closes, because Window_Closing calls Stop on it without a
        /// null check.
        /// </summary>
        public HolderProgramMonitor Monitor
        {
            get
            {
                return _monitor;
            }
            set
            {
                _monitor = value;
                this.Holders.SetBinding(System.Windows.Controls.ItemsControl.ItemsSourceProperty, new Binding() { Source = _monitor, Path = new PropertyPath("Holders") });
                this.Monitor.MonitoringEnded += new System.Threading.ThreadStart(Monitor_MonitoringEnded);
            }
        }

        private void Monitor_MonitoringEnded()
        {
            // The holders are closed: the dialog answers true, which closes it. Skipped within a
            // close already under way.
            if (!this._closing)
                this.DialogResult = true;
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void forceQuitBtn_Click(object sender, RoutedEventArgs e)
        {
            // The button is disabled, so KillAll is issued from it only once. The dialog then
            // waits for MonitoringEnded to close it.
            this.ForceQuitBtn.IsEnabled = false;
            if (this.Monitor != null)
                this.Monitor.KillAll();
        }

        private bool _closing = false;
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Set before Stop, so a MonitoringEnded that arrives during the close doesn't assign
            // DialogResult.
            this._closing = true;
            this.Monitor.Stop();
        }

        private void Holders_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Clearing the selection keeps rows from staying highlighted, because the list is only
            // for display.
            this.Holders.SelectedIndex = -1;
        }
    }
}
