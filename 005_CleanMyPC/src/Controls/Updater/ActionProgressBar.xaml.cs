/*
 * A progress bar with a label and one button, driven by four dependency properties.
 * ProgressLabelText, ProgressValue and ButtonText copy each new value straight into progressLabel,
 * progressBar and button. CurrentState sets stage-specific label text from the App's Locale, and
 * may change the button's enabled state, colour, width and the bar's margin. A click raises
 * ButtonClicked with the CurrentState at that moment, so one handler can act according to the
 * stage.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using CleanMyPC.Controls.Buttons;

namespace CleanMyPC.Controls.Updater
{
    /// <summary>
    /// Interaction logic for ActionProgressBar.xaml
    /// </summary>
    public partial class ActionProgressBar : UserControl
    {
        public event EventHandler<ActionProgressArgs> ButtonClicked;

        /// <summary>
        /// Copies the delegate to a local before invoking it; the sender is always this control.
        /// </summary>
        private void OnButtonClicked(ActionProgressArgs e)
        {
            EventHandler<ActionProgressArgs> handler = ButtonClicked;
            handler?.Invoke(this, e);
        }

        public ActionProgressBar()
        {
            InitializeComponent();
        }

        #region Dependency properties

        public static readonly DependencyProperty ProgressLabelTextProperty =
            DependencyProperty.Register(
                 "ProgressLabelText",
                 typeof(string),
                 typeof(ActionProgressBar),
                 new FrameworkPropertyMetadata(string.Empty, new PropertyChangedCallback(OnProgressLabelTextChanged)));

        public string ProgressLabelText
        {
            get => (string)GetValue(ProgressLabelTextProperty);
            set => SetValue(ProgressLabelTextProperty, value);
        }

        private static void OnProgressLabelTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ActionProgressBar actionProgress = (ActionProgressBar)d;
            // Writes progressLabel directly, so a later change of CurrentState to Download,
            // Verifying or Install replaces this text, and setting this property afterwards
            // replaces the stage text.
            actionProgress.progressLabel.Content = e.NewValue.ToString();
        }

        public static readonly DependencyProperty ProgressValueProperty =
            DependencyProperty.Register(
                "ProgressValue",
                typeof(double),
                typeof(ActionProgressBar),
                new FrameworkPropertyMetadata((double)0, new PropertyChangedCallback(OnProgressValueChanged)));

        public double ProgressValue
        {
            get => (double)GetValue(ProgressValueProperty);
            set => SetValue(ProgressValueProperty, value);
        }

        private static void OnProgressValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ActionProgressBar actionProgress = (ActionProgressBar)d;
            // The inner bar's Value follows ProgressValue; its allowed range comes from the bar
            // itself.
            actionProgress.progressBar.Value = Convert.ToDouble(e.NewValue);
        }

        public static readonly DependencyProperty ButtonTextProperty =
            DependencyProperty.Register(
                "ButtonText",
                typeof(string),
                typeof(ActionProgressBar),
                new FrameworkPropertyMetadata(string.Empty, new PropertyChangedCallback(OnButtonTextChanged)));

        public string ButtonText
        {
            get => (string)GetValue(ButtonTextProperty);
            set => SetValue(ButtonTextProperty, value);
        }

        private static void OnButtonTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ActionProgressBar actionProgress = (ActionProgressBar)d;
            // The Install state also changes the button's text through this callback, because it
            // sets ButtonText.
            actionProgress.button.Content = e.NewValue.ToString();
        }

        public static readonly DependencyProperty CurrentStateProperty =
            DependencyProperty.Register(
                "CurrentState",
                typeof(ActionProgressBarStates),
                typeof(ActionProgressBar),
                new FrameworkPropertyMetadata(ActionProgressBarStates.None, new PropertyChangedCallback(OnCurrentStateChanged)));

        public ActionProgressBarStates CurrentState
        {
            get => (ActionProgressBarStates)GetValue(CurrentStateProperty);
            set => SetValue(CurrentStateProperty, value);
        }

        private static void OnCurrentStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ActionProgressBar actionProgress = (ActionProgressBar)d;
            actionProgress.CurrentState = (ActionProgressBarStates)e.NewValue;

            // None changes nothing, so moving back to None keeps whatever label, enablement and
            // layout an earlier state applied.
            switch ((ActionProgressBarStates)e.NewValue)
            {
                case ActionProgressBarStates.None:
                    break;
                case ActionProgressBarStates.Download:
                    actionProgress.progressLabel.Content = ((App)System.Windows.Application.Current).Locale.Downloading;
                    break;
                case ActionProgressBarStates.Verifying:
                    actionProgress.progressLabel.Content = ((App)System.Windows.Application.Current).Locale.Verifying;
                    // Verifying disables the button and gives it the Disabled colour; of the
                    // handled states, only Install enables it again.
                    actionProgress.button.IsEnabled = false;
                    actionProgress.button.ButtonColor = ColoredButtonColors.Disabled;
                    break;
                case ActionProgressBarStates.Install:
                    actionProgress.progressLabel.Content = ((App)System.Windows.Application.Current).Locale.ReadyToInstall;
                    // Setting ButtonText runs OnButtonTextChanged, which puts the install caption
                    // on the button.
                    actionProgress.ButtonText = ((App)System.Windows.Application.Current).Locale.InstallAndRelaunch;

                    // The margin is fixed at 90 on the left and 146 on the right. The width grows
                    // by 30 each time the state changes to Install: the callback runs only on a
                    // real change, so staying in Install adds nothing, but entering it twice adds
                    // 60.
                    actionProgress.progressBar.Margin = new Thickness(90, 0, 146, 0);
                    actionProgress.button.Width += 30;
                    actionProgress.button.IsEnabled = true;
                    actionProgress.button.ButtonColor = ColoredButtonColors.Gray;
                    break;
            }
        }

        #endregion

        /// <summary>
        /// ActionProgressArgs records the state at the time of the click, so the handler can tell,
        /// for example, an install click from a download click.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            OnButtonClicked(new ActionProgressArgs(CurrentState));
        }
    }

    /// <summary>
    /// Carries an ActionProgressBarStates value that is set in the constructor and can only be read
    /// after that.
    /// </summary>
    public class ActionProgressArgs : EventArgs
    {
        private ActionProgressBarStates _state;

        public ActionProgressArgs(ActionProgressBarStates state)
        {
            _state = state;
        }

        public ActionProgressBarStates State
        {
            get { return _state; }
        }
    }
}
