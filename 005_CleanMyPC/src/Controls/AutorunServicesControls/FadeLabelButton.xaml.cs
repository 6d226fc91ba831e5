/*
 * Cross-fades between a label panel (spNotMouseOver) and a button (btn) whenever IsButtonShown
 * changes, and passes the button's click on as ButtonClick. Showing makes btn visible at opacity
 * 0, then fades it in while the label fades out, both over 150 ms. Hiding runs the same pair in
 * reverse over 50 ms and collapses btn when done. When ChangeEnabledAutomatically is set, each
 * click toggles IsLabelButtonEnabled before ButtonClick is raised.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CleanMyPC.Controls.AutorunServicesControls
{
    /// <summary>
    /// Interaction logic for FadeLabelButton.xaml
    /// </summary>
    public partial class FadeLabelButton : UserControl
    {
        #region Constructor

        public FadeLabelButton()
        {
            InitializeComponent();
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Defaults to true; besides callers, only the click handler writes it, and only when
        /// ChangeEnabledAutomatically is on.
        /// </summary>
        public static readonly DependencyProperty IsLabelButtonEnabledProperty =
            DependencyProperty.Register("IsLabelButtonEnabled", typeof(bool),
            typeof(FadeLabelButton), new UIPropertyMetadata(true));

        public bool IsLabelButtonEnabled
        {
            get
            {
                return (bool)GetValue(IsLabelButtonEnabledProperty);
            }
            set
            {
                SetValue(IsLabelButtonEnabledProperty, value);
            }
        }

        /// <summary>
        /// No default is given, so it starts as false; only a real change of value runs
        /// OnButtonShownChanged, so setting the same value again starts no fade.
        /// </summary>
        public static readonly DependencyProperty IsButtonShownProperty =
            DependencyProperty.Register("IsButtonShown", typeof(bool),
            typeof(FadeLabelButton),
            new PropertyMetadata(OnButtonShownChanged));

        public bool IsButtonShown
        {
            get
            {
                return (bool)GetValue(IsButtonShownProperty);
            }
            set
            {
                SetValue(IsButtonShownProperty, value);
            }
        }

        /// <summary>
        /// Defaults to false, so clicks leave IsLabelButtonEnabled alone unless a caller turns this
        /// on.
        /// </summary>
        public static readonly DependencyProperty ChangeEnabledAutomaticallyProperty =
            DependencyProperty.Register("ChangeEnabledAutomatically", typeof(bool),
            typeof(FadeLabelButton), new UIPropertyMetadata(false));

        public bool ChangeEnabledAutomatically
        {
            get
            {
                return (bool)GetValue(ChangeEnabledAutomaticallyProperty);
            }
            set
            {
                SetValue(ChangeEnabledAutomaticallyProperty, value);
            }
        }

        #endregion

        #region Raise event

        public event EventHandler<RoutedEventArgs> ButtonClick;

        /// <summary>
        /// Passes on the inner button's sender and args unchanged, so handlers receive the clicked
        /// button as sender, not this control.
        /// </summary>
        protected void OnButtonClick(object sender, RoutedEventArgs e)
        {
            if (ButtonClick != null)
                ButtonClick(sender, e);
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// The toggle runs before the event, so handlers already see the new value: a true
        /// IsLabelButtonEnabled is false by the time ButtonClick fires.
        /// </summary>
        private void ColoredButton_Click(object sender, RoutedEventArgs e)
        {
            if (ChangeEnabledAutomatically)
            {
                IsLabelButtonEnabled = !IsLabelButtonEnabled;
            }

            OnButtonClick(sender, e);
        }

        private static void OnButtonShownChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FadeLabelButton flb = d as FadeLabelButton;

            if (flb.IsButtonShown)
            {
                // btn has to be visible before it can fade in; starting at opacity 0 keeps it from
                // appearing at full strength for a frame.
                flb.btn.Opacity = 0;
                flb.btn.Visibility = Visibility.Visible;

                System.Windows.Media.Animation.Storyboard aminShowButton = new System.Windows.Media.Animation.Storyboard();

                // The fade-in takes 150 ms, three times the 50 ms used for hiding.
                System.Windows.Media.Animation.DoubleAnimation opacityButton =
                    new System.Windows.Media.Animation.DoubleAnimation(1, new Duration(TimeSpan.FromMilliseconds(150)));

                System.Windows.Media.Animation.Storyboard.SetTargetProperty(opacityButton, new PropertyPath("Opacity"));

                System.Windows.Media.Animation.Storyboard aminHideLabel = new System.Windows.Media.Animation.Storyboard();

                System.Windows.Media.Animation.DoubleAnimation opacityLabel =
                    new System.Windows.Media.Animation.DoubleAnimation(0, new Duration(TimeSpan.FromMilliseconds(150)));

                System.Windows.Media.Animation.Storyboard.SetTargetProperty(opacityLabel, new PropertyPath("Opacity"));

                aminShowButton.Children.Add(opacityButton);
                aminHideLabel.Children.Add(opacityLabel);

                // When the fade finishes, the final opacities of both elements are also written as
                // local values.
                aminShowButton.Completed += delegate(object o, EventArgs k)
                {
                    flb.btn.Opacity = 1;
                    flb.spNotMouseOver.Opacity = 0;
                };

                // The two storyboards run on different elements at the same time; only the
                // button's storyboard has a Completed handler, and it writes the end state of
                // both.
                flb.btn.BeginStoryboard(aminShowButton);
                flb.spNotMouseOver.BeginStoryboard(aminHideLabel);
            }
            else
            {
                System.Windows.Media.Animation.Storyboard aminHideButton = new System.Windows.Media.Animation.Storyboard();

                System.Windows.Media.Animation.DoubleAnimation opacityButton =
                    new System.Windows.Media.Animation.DoubleAnimation(0, new Duration(TimeSpan.FromMilliseconds(50)));

                System.Windows.Media.Animation.Storyboard.SetTargetProperty(opacityButton, new PropertyPath("Opacity"));

                System.Windows.Media.Animation.Storyboard aminShowLabel = new System.Windows.Media.Animation.Storyboard();

                System.Windows.Media.Animation.DoubleAnimation opacityLabel =
                    new System.Windows.Media.Animation.DoubleAnimation(1, new Duration(TimeSpan.FromMilliseconds(50)));

                System.Windows.Media.Animation.Storyboard.SetTargetProperty(opacityLabel, new PropertyPath("Opacity"));

                aminHideButton.Children.Add(opacityButton);
                aminShowLabel.Children.Add(opacityLabel);

                // btn is collapsed only after its 50 ms fade-out, so it stays visible while fading
                // and then stops taking layout space.
                aminHideButton.Completed += delegate(object o, EventArgs k)
                { flb.btn.Visibility = Visibility.Collapsed; flb.spNotMouseOver.Opacity = 1; };

                flb.btn.BeginStoryboard(aminHideButton);
                flb.spNotMouseOver.BeginStoryboard(aminShowLabel);
            }
        }

        #endregion
    }
}
