/*
 * Shows install, remind-later and skip-version buttons for an update prompt. Each click handler
 * raises a matching public event with empty arguments, so a host can react to the choice without
 * knowing about the buttons.
 */
using CleanMyPC.Controls.Buttons;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace CleanMyPC.Controls.Updater
{
	/// <summary>
	/// Interaction logic for ActionButtons
	/// </summary>
	public partial class ActionButtons : UserControl
	{
        public event EventHandler<EventArgs> SkipClicked;
        public event EventHandler<EventArgs> RemindLaterClicked;
        public event EventHandler<EventArgs> InstallClicked;

        public ActionButtons()
        {
            InitializeComponent();
        }

        private void OnSkipClicked(EventArgs e)
        {
            // With no subscribers the null-conditional call does nothing, so clicking an unhandled
            // button is harmless.
            SkipClicked?.Invoke(this, e);
        }

        private void OnRemindLaterClicked(EventArgs e)
        {
            RemindLaterClicked?.Invoke(this, e);
        }

        private void OnInstallClicked(EventArgs e)
        {
            InstallClicked?.Invoke(this, e);
        }

        private void InstallButton_Click(object sender, RoutedEventArgs e)
        {
            // Always passes EventArgs.Empty, because the event carries no data beyond which button
            // was pressed.
            this.OnInstallClicked(EventArgs.Empty);
        }

        private void RemindLaterButton_Click(object sender, RoutedEventArgs e)
        {
            this.OnRemindLaterClicked(EventArgs.Empty);
        }

        private void SkipVersionButton_Click(object sender, RoutedEventArgs e)
        {
            this.OnSkipClicked(EventArgs.Empty);
        }
    }
}
