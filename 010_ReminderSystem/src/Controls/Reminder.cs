using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Alvario.Modules.Language.Managers;
using ReminderSystem.Converters.RareConverters;
using ReminderSystem.NotificationCenter;
using ReminderSystem.Reminders;
using ReminderSystem.Reminders.ReminderDataObjects;

namespace ReminderSystem.Controls
{
    /// <summary>
    /// The control of a reminder in the notification area, laid out from its DataContainer when it
    /// opens: a coloured header with the title and a close button, the image, for a cleaning the
    /// text of the size found, the action button and the "don't show again" check box. Closing with
    /// the box checked turns the type off in the reminder settings.
    /// </summary>
    public class Reminder : UserControl, INotificationFrameworkElement
    {
        /// <summary>
        /// The text of a cleaning's size: its format takes the size, then the days without a clean.
        /// </summary>
        private const string BodyWithSizeTextKey = "ReminderContentRegularCleanupWithSize";

        private CheckBox disableCheckBox;

        public event Action<FrameworkElement> Opened;

        public event Common.EventHandler<FrameworkElement, CancelEventArgs> Closing;

        public event Action<FrameworkElement> Closed;

        public ReminderInfo DataContainer { get; set; }

        public void Open()
        {
            TranslationManager translations = TranslationManager.Instance;

            Button closeButton = new Button { Content = "\u00D7", HorizontalAlignment = HorizontalAlignment.Right };
            closeButton.Click += (sender, e) => Close(true);
            Button actionButton = new Button { Content = translations.Translate(DataContainer.ButtonTextLocalizedResource), Margin = new Thickness(8) };
            actionButton.Click += (sender, e) => DataContainer.InvokeAction();
            disableCheckBox = new CheckBox { Content = translations.Translate(DataContainer.DisableCheckBoxTextLocalizedResource), Margin = new Thickness(8) };

            Grid header = new Grid { Background = DataContainer.HeaderBrush };
            header.Children.Add(new TextBlock { Text = translations.Translate(DataContainer.HeaderTextLocalizedResource), Foreground = Brushes.White, Margin = new Thickness(8) });
            header.Children.Add(closeButton);

            StackPanel body = new StackPanel();
            body.Children.Add(header);
            body.Children.Add(new Image { Source = DataContainer.Image, MaxHeight = 64, Margin = new Thickness(8) });
            if (DataContainer.AssociatedObject is CleaningData cleaningData && cleaningData.ShowSize)
            {
                // Without a time since the last clean, the former counts 7 days.
                object text = new RegularCleanWithSizeReminderTextFormer().Convert(
                    new object[] { translations.Translate(BodyWithSizeTextKey), cleaningData.CleanedSize, cleaningData.TimeWithoutClean > TimeSpan.Zero ? (object)cleaningData.TimeWithoutClean : null },
                    typeof(string), null, CultureInfo.CurrentCulture);
                body.Children.Add(new TextBlock { Text = (string)text, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(8) });
            }
            body.Children.Add(actionButton);
            body.Children.Add(disableCheckBox);
            Content = new Border { Child = body, Background = Brushes.White, BorderBrush = DataContainer.HeaderBrush, BorderThickness = new Thickness(1) };

            Opened?.Invoke(this);
        }

        public void Close(bool canBeCanceled)
        {
            CancelEventArgs args = new CancelEventArgs();
            Closing?.Invoke(this, args);
            if (args.Cancel && canBeCanceled)
                return;

            if (disableCheckBox?.IsChecked == true)
            {
                try
                {
                    ReminderSettings.Current.GetSettingsForType(DataContainer.CurrentType).IsShow = false;
                    ReminderSettings.Current.Save();
                }
                catch (Exception)
                {
                }
            }

            Closed?.Invoke(this);
        }
    }
}
