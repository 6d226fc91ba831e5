/*
 * Backs the terms-acceptance window. Two mouse handlers open the terms and privacy pages in a
 * browser and show an error message when the launch reports failure. AcceptTermsCommand deletes a
 * registry value, turns on system-info sharing, saves the user settings, records the outcome in
 * IsAcceptTerms and then raises OnRequestClose. WindowClosing reads that flag: if the terms were
 * not accepted, it asks the user whether to quit, then either shuts the application down or
 * cancels the close.
 */
using System;
using System.Windows;
using System.Windows.Input;

using CleanMyPC.Common;

using Common;

using Alvario.Common.RegistryUtilities;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;

using Application = System.Windows.Application;

namespace CleanMyPC.ViewModel.HelpControls
{
    public class GdprWelcomeViewModel : ViewModelBase
    {
        public ICommand AcceptTermsCommand { get; set; }

        /// <summary>
        /// Set only by AcceptTermsAction and false until then, so WindowClosing treats any close
        /// before acceptance as a refusal.
        /// </summary>
        public bool IsAcceptTerms { get; private set; }

        /// <summary>
        /// Raised by Close with this view model as sender; nothing here closes a window itself.
        /// </summary>
        public event EventHandler OnRequestClose;

        public GdprWelcomeViewModel()
        {
            AcceptTermsCommand = new CommandModel(AcceptTermsAction);
        }

        public void GoReadTermsOfServiceMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var isSaveLogOk = HelpfulClass.SafeStartBrowserLink("https://cleanmypc.com/eula?lang=eng");
            // SafeStartBrowserLink returns false when the browser could not be started, and only
            // then is the error message shown over the main window.
            if (!isSaveLogOk)
            {
	            CleanMyPC.Common.MessageManager.ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes.ErrorOpenBrowserLink, Application.Current.MainWindow);
            }
        }

        public void GoReadPrivacyPolicyMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var isSaveLogOk = HelpfulClass.SafeStartBrowserLink("https://cleanmypc.com/eula?lang=eng#privacy");
            if (!isSaveLogOk)
            {
	            CleanMyPC.Common.MessageManager.ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes.ErrorOpenBrowserLink, Application.Current.MainWindow);
            }
        }

        public void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Once the terms are accepted, closing passes through with no prompt.
            if (!IsAcceptTerms)
            {
                // A true answer to the prompt shuts the whole application down; any other answer
                // sets e.Cancel so the window stays open.
                if (CleanMyPC.Common.MessageManager.ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes.AskClosingEulaWindow, (Window)MainWindowHelper.Current.MainShellView))
                {
                    Application.Current?.Shutdown();
                }
                else
                {
                    e.Cancel = true;
                }

            }
        }

        public void WindowKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void AcceptTermsAction(object obj)
        {
            try
            {
                var deleteEulaAccepted =
                    RegistryHelper.DeleteCleanMyPCValue(RegEulaRegistryKeys.EulaAcceptedRegistryKey);

                // These steps run before IsAcceptTerms is set, so an exception from the registry
                // delete or the save leaves the flag false.
                UserSettings.Current.PrivacyShareSystemInfo = true;
                UserSettings.Current.Save(true);

                IsAcceptTerms = true;
            }
            catch (Exception)
            {
                IsAcceptTerms = false;
            }

            // Runs after both success and failure, so listeners are notified either way.
            Close();
        }

        private void Close()
        {
            // Copying the delegate first means a subscriber detaching between the null check and
            // the call cannot cause a null invocation.
            var handler = OnRequestClose;
            handler?.Invoke(this, new EventArgs());
        }

    }
}
