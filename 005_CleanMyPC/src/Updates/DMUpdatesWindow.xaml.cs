using System;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Media.Imaging;
using DevMateKit.DMUpdates.RSS;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;

namespace CleanMyPC.Updates
{
    /// <summary>
    /// Window that offers an available update
    /// </summary>
    public partial class DMUpdatesWindow : CleanMyPcWindowBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="close">action close window</param>
        /// <param name="install">Action install</param>
        /// <param name="remindLeter">Action remind leter</param>
        /// <param name="screensAnalytics">Type of screen for analytics</param>
        /// <param name="isFake">Fake update</param>
        public DMUpdatesWindow(Action close = null, Action install = null,
            Action remindLeter = null, ScreensAnalytics screensAnalytics = ScreensAnalytics.Preferences, bool isFake = false)
        {
            // Passes a null RSS feed to the view model, so this overload relies on isFake and the
            // supplied actions instead of feed data.
            InitializeComponent();
            SetIcon();
            // Caps the height at the maximized primary-screen height, so tall update notes cannot
            // push the window off screen.
            MaxHeight = SystemParameters.MaximizedPrimaryScreenHeight;
            DataContext = new DmUpdatesWindowViewModel(this, screensAnalytics, null, close, install, remindLeter, isFake);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="xmlRss">Xml data</param>
        /// <param name="close">action close window</param>
        /// <param name="install">Action install</param>
        /// <param name="remindLeter">Action remind leter</param>
        /// <param name="screensAnalytics">Type of screen for analytics</param>
        public DMUpdatesWindow(XMLRss xmlRss, Action close = null, Action install = null,
            Action remindLeter = null, ScreensAnalytics screensAnalytics = ScreensAnalytics.Test)
        {
            InitializeComponent();
            SetIcon();
            MaxHeight = SystemParameters.MaximizedPrimaryScreenHeight;
            // This overload always passes isFake as false, because the offer comes from real feed
            // data.
            DataContext = new DmUpdatesWindowViewModel(this, screensAnalytics, xmlRss, close, install, remindLeter, false);
        }

        /// <summary>
        /// Property dependency
        /// </summary>
        public static readonly DependencyProperty BigIconSourceProperty = DependencyProperty.Register(nameof(BigIconSource), 
                typeof(BitmapSource), typeof(DMUpdatesWindow), new PropertyMetadata(null));
        /// <summary>
        /// Property for big icon
        /// </summary>
        public BitmapSource BigIconSource
        {
            get => (BitmapSource)GetValue(BigIconSourceProperty);
            set => SetValue(BigIconSourceProperty, value);
        }

        private void SetIcon()
        {
            // If the icon resource cannot be loaded, the error is ignored and the window keeps its
            // default icon.
            try
            {
                Uri uri = new Uri(@"pack://application:,,,/CleanMyPC;component/Themes/alpha_shop.ico");
                Icon = BitmapFrame.Create(uri);
            }
            catch { }
        }

        /// <summary>
        /// Re-centres the window in the work area whenever its size changes, for example a 400 px
        /// tall window in a 1040 px work area gets Top 320.
        /// </summary>
        private void DMUpdatesWindow_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Uses the work area rather than the full screen, so the taskbar is excluded from the
            // centring.
            this.Top = (SystemParameters.WorkArea.Height - e.NewSize.Height) / 2;
            this.Left = (SystemParameters.WorkArea.Width - e.NewSize.Width) / 2;
        }
    }
}
