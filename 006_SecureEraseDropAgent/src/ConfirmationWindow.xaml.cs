/*
 * Shows a modal yes/no confirmation before erasing the dropped items, and its content depends on
 * whether one path or several were given. The constructor fills in the title, icon and name, and
 * also the size when the single path is an existing file. FileName raises PropertyChanged so that
 * XAML bindings pick up the value set there. The Yes and No handlers set DialogResult, which
 * closes the window and hands the answer back to whoever called ShowDialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using CleanMyPC;
using CleanMyPC.Converters;
using Common;
using Application = System.Windows.Application;
using Point = System.Windows.Point;


namespace SecureEraseDropAgent
{
    /// <summary>
    /// Логика взаимодействия для ConfirmationWindow.xaml
    /// </summary>
    public partial class ConfirmationWindow : Window, INotifyPropertyChanged
    {
        private string _fileName = string.Empty;
        public ConfirmationWindow(List<string> fileList)
        {
            InitializeComponent();
            Title = App.CurrentApp.Locale.WindowTitle + "  --  " + App.CurrentApp.Locale.QuickErase;

            // The custom window icon is set only on Windows 8 or later. A failure to load the
            // resource is swallowed and the default icon stays.
            if (SystemProfiler.OsVersion >= ReadableOSVersion.WindowsEight)
            {
                try
                {
                    var iconUri = new Uri(@"/SecureEraseDropAgentApp;component/dropagent.ico", UriKind.RelativeOrAbsolute);
                    Icon = BitmapFrame.Create(iconUri);
                }
                catch
                {
                    // ignored
                }
            }

            // condition for quick delete confirm window
            if (fileList.Count == 1)
            {
                // The second argument tells the icon helper whether the path is an existing file,
                // so a folder path passes false.
                System.Drawing.Icon icon = IconHelper.GetIcon(fileList[0], File.Exists(fileList[0]), IconSize.MediumIcon, FolderType.NotSpecified);
                ItemIcon.Source = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(48, 48));
                FileName = fileList[0].Substring(fileList[0].LastIndexOf('\\') + 1);
                try
                {
                    // Size is shown only for an existing file, so a folder leaves the size row
                    // hidden. Any error while reading the length is swallowed and the row also
                    // stays hidden.
                    if (File.Exists(fileList[0]))
                    {
                        SizeLabel.Text = new SizeToStringConverter()
                        {
                            CurrentLocale = App.CurrentApp.Locale
                        }
                            .Convert(new FileInfo(fileList[0]).Length, null, null, null).ToString();
                        spSizeTitle.Visibility = Visibility.Visible;
                        SizeLabel.Visibility = Visibility.Visible;
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // For several items the name field shows a count: three paths give "3 " followed
                // by the localized items word. The title label is switched to the count caption.
                FileName = string.Format("{0} {1}", fileList.Count, App.CurrentApp.Locale.Items);
                NameLabelTitle.Text = App.CurrentApp.Locale.CountReal;
                ItemIcon.Width = 39;
                ItemIcon.Height= 46;
                var iconUri = new Uri(@"/Images/multi_selection.png", UriKind.RelativeOrAbsolute);
                ItemIcon.Source = BitmapFrame.Create(iconUri);
            }
        }

        private void Yes_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void No_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Turning Topmost on and then back to its earlier value brings the window to the front
        /// before Activate, without leaving it topmost.
        /// </summary>
        private void Element_ContentRendered(object sender, EventArgs e)
        {
            // workaround for non-activated window
            bool topmost = Topmost;
            Topmost = true;
            Topmost = topmost;
            Activate();
        }

        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
                RaisePropertyChanged("FileName");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propName)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            var e = this.PropertyChanged;
            if (e != null)
            {
                e(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
