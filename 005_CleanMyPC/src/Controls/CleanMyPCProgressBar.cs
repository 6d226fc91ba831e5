/*
 * Progress bar that, besides its templated display, can play a looping storyboard for indefinite
 * progress and mirror its state onto the main window's taskbar button. The storyboard lives in the
 * resources of the template part PART_ProgressValue, so it can be started, stopped or restarted
 * only after the template has been applied. Taskbar updates happen only when IsBoundToTaskbar is
 * set and the static constructor's OS check found Windows 7 or later. They are pushed from the
 * IndefiniteProgress callback, from each value change and from explicit UpdateTaskBar calls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Common;
using CleanMyPC.Win7.Windows7Taskbar;
using CleanMyPC.Win7.UI;

namespace CleanMyPC.Controls
{
    public class CleanMyPCProgressBar : ProgressBar
    {
        #region Dependency Props

        public static readonly DependencyProperty ProgressBarColorProperty =
            DependencyProperty.Register("ProgressBarColor", typeof(ProgressBarColors), typeof(CleanMyPCProgressBar),
                                        new FrameworkPropertyMetadata(ProgressBarColors.Green));

        /// <summary>
        /// No default value is given, so IndefiniteProgress starts as false and the callback fires
        /// only once it changes.
        /// </summary>
        public static readonly DependencyProperty IndefiniteProgressProperty =
            DependencyProperty.Register("IndefiniteProgress", typeof(bool), typeof(CleanMyPCProgressBar),
                                        new PropertyMetadata(IndefiniteProgressChanged));

        private static bool _isWin7;

        #endregion

        #region Constructor

        public CleanMyPCProgressBar()
        {
            this.SizeChanged += ProgressBarSizeChanged;
            this.ValueChanged += ProgressValueChanged;
        }

        static CleanMyPCProgressBar()
        {
            // Overriding the default style key makes the style keyed by this type apply instead of
            // the plain ProgressBar style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CleanMyPCProgressBar),
                new FrameworkPropertyMetadata(typeof(CleanMyPCProgressBar)));
            // Computed once per process and shared by every instance.
            _isWin7 = SystemProfiler.OsVersion >= ReadableOSVersion.WindowsSeven;
        }
        #endregion

        #region Public Props

        public ProgressBarColors ProgressBarColor
        {
            get
            {
                return (ProgressBarColors)GetValue(ProgressBarColorProperty);
            }
            set
            {
                SetValue(ProgressBarColorProperty, value);
            }
        }

        public bool IndefiniteProgress
        {
            get
            {
                return (bool)GetValue(IndefiniteProgressProperty);
            }
            set
            {
                SetValue(IndefiniteProgressProperty, value);
            }
        }

        public bool IsBoundToTaskbar
        {
            get;
            set;
        }

        private bool IsPaused
        {
            get;
            set;
        }
        #endregion

        #region Private methods

        public static void IndefiniteProgressChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var progressBar = obj as CleanMyPCProgressBar;
            if (progressBar != null)
            {
                var running = (bool)e.NewValue;
                SetAnimationRunningState(progressBar, running);

                if(progressBar.IsBoundToTaskbar && _isWin7)
                {
                    // Turning indefinite progress off clears the taskbar indicator rather than
                    // restoring the percentage; a later value change or an UpdateTaskBar call
                    // shows it again.
                    ThumbnailProgressState state = running ? ThumbnailProgressState.Indeterminate : ThumbnailProgressState.NoProgress;
                    Application.Current.MainWindow.SetTaskbarProgressState(state);
                }
            }
        }

        public static void SetAnimationRunningState(CleanMyPCProgressBar progressBar, bool running)
        {
            // Returns null before the template is applied, in which case this call does nothing.
            var progrb = GetBorder(progressBar);
            if (progrb != null)
            {
                var storyboard = progrb.Resources["AnimationStoryboard"] as Storyboard;
                if (storyboard != null)
                {
                    if (running)
                    {
                        // Beginning the storyboard as controllable is what lets the later Stop and
                        // the size-change restart act on it.
                        storyboard.Begin(progrb, true);
                    }
                    else
                    {
                        storyboard.Stop(progrb);
                    }
                }
            }
        }

        private static Border GetBorder(CleanMyPCProgressBar progressBar)
        {
            return progressBar != null && progressBar.Template != null ? progressBar.Template.FindName("PART_ProgressValue", progressBar) as Border : null;
        }
        #endregion
        #region Event Handlers

        private void ProgressValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if(this.IsBoundToTaskbar)
            {
                // We need to do all this state management to properly switch between
                // Indeterminate and percentage-determinate progress "states" in the taskbar
                if (_isWin7)
                {
                    // Setting Normal first takes the taskbar out of the indeterminate state before
                    // either the percentage or the cleared state is applied.
                    Application.Current.MainWindow.SetTaskbarProgressState(ThumbnailProgressState.Normal);

                    // The value is compared with the literal bounds 0 and 100, not with Minimum
                    // and Maximum. At either bound the taskbar indicator is cleared; otherwise a
                    // value such as 45 is passed on as 45.
                    if (this.Value == 100 || this.Value == 0)
                        Application.Current.MainWindow.SetTaskbarProgressState(ThumbnailProgressState.NoProgress);
                    else
                        Application.Current.MainWindow.SetTaskbarProgress((float)this.Value);
                }
            }
        }

        /// <summary>
        /// Recomputes the taskbar state from the current properties alone: indefinite progress
        /// takes precedence, then a value strictly between 0 and 100 is shown, and anything else
        /// clears the indicator. The in-control animation is left untouched.
        /// </summary>
        public void UpdateTaskBar()
        {
            if(this.IsBoundToTaskbar)
            {
                if (_isWin7)
                {
                    if (this.IndefiniteProgress)
                    {
                        Application.Current.MainWindow.SetTaskbarProgressState(ThumbnailProgressState.Indeterminate);
                        return;
                    }

                    if (this.Value != 0 && this.Value != 100)
                    {
                        Application.Current.MainWindow.SetTaskbarProgressState(ThumbnailProgressState.Normal);
                        Application.Current.MainWindow.SetTaskbarProgress((float)this.Value);
                    }
                    else
                    {
                        Application.Current.MainWindow.SetTaskbarProgressState(ThumbnailProgressState.NoProgress);
                    }
                }
            }
        }

        private void ProgressBarSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var progrb = GetBorder(this);
            if (progrb != null)
            {
                var storyboard = progrb.Resources["AnimationStoryboard"] as Storyboard;
                if (storyboard != null)
                {
                    if (this.IndefiniteProgress)
                    {
                        // GetCurrentTime yields null when no clock is running for this element; in
                        // that case the restarted storyboard simply begins at zero.
                        var time = storyboard.GetCurrentTime(progrb);
                        // Stopping and beginning again restarts the storyboard after the resize,
                        // and the seek then returns it to the saved point, so the loop does not
                        // jump back to its start.
                        storyboard.Stop(progrb);

                        storyboard.Begin(progrb, true);

                        if (time != null)
                            storyboard.Seek(progrb, (TimeSpan)time, TimeSeekOrigin.BeginTime);
                    }
                }
            }
        }
        #endregion
    }
}
