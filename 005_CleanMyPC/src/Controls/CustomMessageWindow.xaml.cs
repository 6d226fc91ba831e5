/*
 * A modal message dialog whose text, caption, icon and visible buttons are set by whichever
 * constructor creates it. One constructor follows MessageBoxButton: it applies localized labels,
 * then any labels the caller passes. Another follows the app's MessageTypes and, for the
 * ignore-list question, shows Exclude and Cancel with a checkbox that is saved to UserSettings. A
 * third adds a title line above the text, and the fourth builds a fixed registry-access dialog
 * whose OK opens an offer link. The click handlers and Escape set DialogResult and close, so
 * callers read the outcome from ShowDialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.ServiceProcess;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using CleanMyPC.Common;
using CleanMyPC.Controls.Buttons;
using Common;
using CleanMyPC;
using Alvario.Infrastructure.MessageManager;
using MessageManager = Alvario.Infrastructure.MessageManager;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// Interaction logic for CustomMessageWindow.xaml
    /// </summary>
    public partial class CustomMessageWindow : Window
    {
        /// <summary>
        /// These fields hold controls built in the MessageTypes constructor rather than declared in
        /// XAML.
        /// </summary>
        ColoredButton LeftButton;
        ColoredButton CenterButton;
        ColoredButton RightButton;
        System.Windows.Controls.CheckBox ShowMessageCheckBox;
        System.Windows.Controls.TextBlock EnterRegNumber;

        /// <summary>
        /// InitializeComponent must run first because btnOk, mainText and the image elements filled
        /// in below are created from the XAML.
        /// </summary>
        public CustomMessageWindow(string messageText, string caption, MessageBoxButton buttons, MessageBoxImage image, params string[] buttonLabels)
        {
            InitializeComponent();

            // The icon is set only on Windows 8 or later. Any failure to load it is swallowed, so
            // the dialog still opens without an icon.
            if (SystemProfiler.OsVersion >= ReadableOSVersion.WindowsEight)
            {
                try
                {
                    Uri iconUri = new Uri("/Sprites/appsmall.ico", UriKind.RelativeOrAbsolute);
                    this.Icon = BitmapFrame.Create(iconUri);
                }
                catch { }
            }


            // Localized labels are applied before the buttons switch so that caller-supplied
            // buttonLabels can replace them. If App.CurrentApp or its Locale is null, the XAML
            // labels stay.
            if (App.CurrentApp != null)
            {
                if (App.CurrentApp.Locale != null)
                {
                    // MessageBoxImage.Hand has the same value as Error and Stop, so an OK-only
                    // error message gets a Close button instead of Ok.
                    btnOk.Content = buttons == MessageBoxButton.OK && image == MessageBoxImage.Hand ? App.CurrentApp.Locale.Close : App.CurrentApp.Locale.Ok;
                    btnYes.Content = App.CurrentApp.Locale.Yes;
                    btnNo.Content = App.CurrentApp.Locale.No;
                    btnCancel.Content = App.CurrentApp.Locale.Cancel;
                }
            }

            mainText.Text = messageText;
            Title = caption;

            // Each case makes visible only the buttons of that layout and marks the first one
            // IsDefault, so Enter presses it.
            switch (buttons)
            {
                case MessageBoxButton.OK:
                    btnOk.Visibility = Visibility.Visible;
                    btnOk.IsDefault = true;
                    if (buttonLabels.Length >= 1)
                        btnOk.Content = buttonLabels[0];
                    break;

                case MessageBoxButton.OKCancel:
                    btnOk.Visibility = Visibility.Visible;
                    btnOk.IsDefault = true;
                    btnCancel.Visibility = Visibility.Visible;
                    if (buttonLabels.Length >= 1)
                    {
                        btnOk.Content = buttonLabels[0];
                        if (buttonLabels.Length >= 2)
                            btnCancel.Content = buttonLabels[1];
                    }
                    break;

                case MessageBoxButton.YesNo:
                    btnYes.Visibility = Visibility.Visible;
                    btnYes.IsDefault = true;
                    btnNo.Visibility = Visibility.Visible;
                    if (buttonLabels.Length >= 1)
                    {
                        btnYes.Content = buttonLabels[0];
                        if (buttonLabels.Length >= 2)
                            btnNo.Content = buttonLabels[1];
                    }
                    break;

                case MessageBoxButton.YesNoCancel:
                    btnYes.Visibility = Visibility.Visible;
                    btnYes.IsDefault = true;
                    btnNo.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Visible;
                    // Labels are taken in button order and extra ones are ignored. For example,
                    // YesNoCancel with the labels "Save" and "Discard" shows Save and Discard,
                    // while Cancel keeps its localized text.
                    if (buttonLabels.Length >= 1)
                    {
                        btnYes.Content = buttonLabels[0];
                        if (buttonLabels.Length >= 2)
                        {
                            btnNo.Content = buttonLabels[1];
                            if (buttonLabels.Length >= 3)
                                btnCancel.Content = buttonLabels[2];
                        }
                    }
                    break;

                default:
                    break;
            }

            // Asterisk, Exclamation and Stop have the same values as Information, Warning and
            // Error, so they select the same images. None shows no icon.
            switch (image)
            {
                case MessageBoxImage.Error:
                    imgError.Visibility = Visibility.Visible;
                    break;

                case MessageBoxImage.Question:
                    imgQuestion.Visibility = Visibility.Visible;
                    break;

                case MessageBoxImage.Warning:
                    imgWarning.Visibility = Visibility.Visible;
                    break;

                case MessageBoxImage.Information:
                    imgInfo.Visibility = Visibility.Visible;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Only MessageTypes.YesNoCancel and AutoClean (the ignore-list question) make buttons
        /// visible. For other types the dialog closes only with Escape or the title bar.
        /// </summary>
        public CustomMessageWindow(string messageText, string caption, MessageBoxImage image, MessageManager.MessageTypes messageType)
        {
            InitializeComponent();

            if (SystemProfiler.OsVersion >= ReadableOSVersion.WindowsEight)
            {
                try
                {
                    Uri iconUri = new Uri("/Sprites/appsmall.ico", UriKind.RelativeOrAbsolute);
                    this.Icon = BitmapFrame.Create(iconUri);
                }
                catch { }
            }



            // In this constructor the buttons depend only on messageType. No button labels are set
            // unless the type is YesNoCancel or AutoClean.
            mainText.Text = messageText;
            Title = caption;

            switch (image)
            {
                case MessageBoxImage.Error:
                    imgError.Visibility = Visibility.Visible;
                    break;

                case MessageBoxImage.Question:
                    imgQuestion.Visibility = Visibility.Visible;
                    break;

                case MessageBoxImage.Warning:
                    imgWarning.Visibility = Visibility.Visible;
                    break;

                case MessageBoxImage.Information:
                    imgInfo.Visibility = Visibility.Visible;
                    break;

                default:
                    break;
            }

            LeftButton = new ColoredButton()
            {
                ButtonColor = ColoredButtonColors.Gray,
                Height = 24,
                MinWidth = 85,
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(5, 0, 5, 0),

            };
            CenterButton = new ColoredButton()
            {
                ButtonColor = ColoredButtonColors.Gray,
                Height = 24,
                MinWidth = 85,

                Padding = new Thickness(5, 0, 5, 0),
            };
            RightButton = new ColoredButton()
            {
                ButtonColor = ColoredButtonColors.Gray,
                Height = 24,
                MinWidth = 85,

                Margin = new Thickness(8, 0, 8, 0),
                Padding = new Thickness(5, 0, 5, 0),
                IsDefault = true
            };

            EnterRegNumber = new System.Windows.Controls.TextBlock()
            {
                TextDecorations = TextDecorations.Underline,
                Foreground = (Brush)new BrushConverter().ConvertFromString("#FF009292"),
                HorizontalAlignment = HorizontalAlignment.Left,
                Cursor = Cursors.Hand,
                Margin = new Thickness(8, 0, 0, 0),
                VerticalAlignment = VerticalAlignment.Center

            };

            ShowMessageCheckBox = new System.Windows.Controls.CheckBox()
            {
                Content = (Application.Current as App).Locale.ShowMessageForIgnoreList,
                Height = 16,
                
                Margin = new Thickness(0, 0, 6, 0),
                IsThreeState = false
            };

            // RightButtonContainer is emptied for every message type, whatever the XAML placed in
            // it.
            RightButtonContainer.Children.Clear();

            if (messageType == MessageManager.MessageTypes.YesNoCancel || messageType == MessageManager.MessageTypes.AutoClean)
            {
                btnOk.Visibility = Visibility.Visible;
                btnOk.IsDefault = true;
                btnCancel.Visibility = Visibility.Visible;
                btnCancel.Content = (Application.Current as App).Locale.Cancel;
                btnOk.Content = (Application.Current as App).Locale.Exclude;

                // The checkbox state is written and saved only when OK is clicked. Cancel, Escape
                // or the title bar leave the stored setting as it was. IsChecked holds a value
                // here because it is set from a bool below and three-state mode is off.
                btnOk.Click += (s, e) =>
                {
                    UserSettings.Current.ShowMessageForIgnoreList = ShowMessageCheckBox.IsChecked.Value;
                    UserSettings.Current.Save(true);
                };

                // The box starts from the stored setting, so an untouched box saves the same value
                // back.
                ShowMessageCheckBox.IsChecked = UserSettings.Current.ShowMessageForIgnoreList;

                ShowMessageCheckBox.HorizontalAlignment = HorizontalAlignment.Left;
                // The checkbox goes into the left container, separate from the OK and Cancel
                // buttons.
                int i = LeftButtonContainer.Children.Add(this.ShowMessageCheckBox);
            }
        }

        /// <summary>
        /// Runs the MessageTypes constructor first, then shows the title line above the message
        /// text.
        /// </summary>
        public CustomMessageWindow(string messageText, string messageTextTitle, string caption, MessageBoxImage image, MessageManager.MessageTypes messageType)
            : this(messageText, caption, image, messageType)
        {
            mainTextTitle.Visibility = Visibility.Visible;
            mainTextTitle.Text = messageTextTitle;
        }


        /// <summary>
        /// The texts in this dialog are fixed English strings and are not taken from Locale.
        /// </summary>
        public CustomMessageWindow(bool couldNotWriteToRegistry)
        {
            InitializeComponent();

            if (SystemProfiler.OsVersion >= ReadableOSVersion.WindowsEight)
            {
                try
                {
                    Uri iconUri = new Uri("/Sprites/appsmall.ico", UriKind.RelativeOrAbsolute);
                    this.Icon = BitmapFrame.Create(iconUri);
                }
                catch { }
            }

            Title = "No Access To Registry";

            imgPirat.Visibility = Visibility.Visible;

            btnOk.Visibility = Visibility.Visible;
            btnOk.IsDefault = true;
            btnOk.Content = "Activate";

            btnCancel.Visibility = Visibility.Visible;
            btnCancel.Content = "Cancel";

            mainTextTitle.Visibility = Visibility.Visible;
            mainTextTitle.Text = "The Registry Cleaner module doesn't work";
            mainText.Text = "In order to use the Registry Cleaner module you need to your license!";

            // Tries to open the offer link in a browser. If SafeStartBrowserLink reports failure,
            // a CouldNotOpenLink message is shown over the main window instead.
            btnOk.Click += (s, e) =>
            {
                if (!global::Common.HelpfulClass.SafeStartBrowserLink(Alvario.Common.Link.TdsLinks.GetBuySpecialOfferLink()))
                    CleanMyPC.Common.MessageManager.ShowMessage(MessageManager.MessageTypes.CouldNotOpenLink, Application.Current.MainWindow);
            };
        }
        /// <summary>
        /// WPF allows DialogResult to be set only on a window shown with ShowDialog and throws
        /// InvalidOperationException otherwise. False tells the caller the dialog was dismissed.
        /// </summary>
        private void BtnCloseClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Sets true, the only result here that callers can read as acceptance.
        /// </summary>
        private void BtnOkClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
        /// <summary>
        /// Closes without assigning DialogResult, unlike the close button and Escape, which set
        /// false.
        /// </summary>
        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Escape is handled like the close button and gives DialogResult false. Other keys are
        /// ignored here.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.DialogResult = false;
                this.Close();
            }
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
        }
    }
}
