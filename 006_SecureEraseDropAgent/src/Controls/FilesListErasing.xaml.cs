/*
 * Runs a looping animation for the list of files being erased while the control is visible. Each
 * main cycle animates a thickness over 500 ms toward a value that keeps iconFile1's left, right
 * and bottom margins and uses gridTrimming's height as the top. Its Completed handler then
 * advances the bound FilesDisplayList and rotates the three icons' margins. A 250 ms settle
 * storyboard follows, and its Completed handler resets the margins and starts the next cycle.
 * Visibility changes set the shared flags continueAnimation and settling, which the completion
 * handlers read to decide whether another step follows.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using Common;
using NativeInterop;
using SecureEraseDropAgent.Eraser;

namespace SecureEraseDropAgent.Controls
{
    /// <summary>
    /// Interaction logic for FilesListErasing.xaml
    /// </summary>
    public partial class FilesListErasing
    {
        #region BottomMargin property
        public double BottomMargin {
            get { return (double)GetValue(BottomMarginProperty); }
            set { SetValue(BottomMarginProperty, value); }
        }

        // Using a DependencyProperty as the backing store for BottomMargin.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BottomMarginProperty =
            DependencyProperty.Register(StringTable.DecodeString(5740), typeof(double), typeof(FilesListErasing), new UIPropertyMetadata(0.0));

        /// <summary>
        /// Storyboard of the current main cycle, replaced by each StartAnimation and kept so
        /// StopAnimation can stop it.
        /// </summary>
        private Storyboard storyboard;
        /// <summary>
        /// Read by both completion handlers to decide whether to chain the next step.
        /// </summary>
        private bool continueAnimation = true;
        /// <summary>
        /// True from the start of the settle storyboard until its Completed handler runs, so
        /// StartAnimation cannot launch a second main cycle alongside it.
        /// </summary>
        private bool settling;
        /// <summary>
        /// Resting margins of iconFile1 to iconFile3 at indexes 0 to 2. They serve as the rotation
        /// sources and as the values restored after each settle.
        /// </summary>
        private Thickness[] iconsMargins = new Thickness[3];

        #endregion

        public FilesListErasing()
        {
            this.InitializeComponent();

            // Captured right after InitializeComponent, so the margins are the ones defined in
            // XAML before any animation has run.
            iconsMargins[0] = iconFile1.Margin;
            iconsMargins[1] = iconFile2.Margin;
            iconsMargins[2] = iconFile3.Margin;           
        }

        private void PathListErasing_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool && (bool)e.NewValue)
            {
                StartAnimation();
            }
            else
            {
                StopAnimation();
            }
        }

        private void StartAnimation()
        {
            continueAnimation = true;
            // A running settle animation starts the next cycle itself when it completes.
            if (settling)
                return;

            // Queued at Background priority, so this runs after higher-priority dispatcher work
            // such as layout, when gridTrimming.ActualHeight has been measured.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (Common.Action)delegate {
                storyboard = new Storyboard();

                Thickness startMargin = this.iconFile1.Margin;
                // Example: with iconFile1.Margin (5,10,5,0) and gridTrimming.ActualHeight 120, the
                // animation ends at (5,120,5,0).
                ThicknessAnimation ta = new ThicknessAnimation(new Thickness(startMargin.Left, gridTrimming.ActualHeight, startMargin.Right, startMargin.Bottom), TimeSpan.FromMilliseconds(500));

                Storyboard.SetTargetProperty(ta, new PropertyPath(StringTable.DecodeString(5564)));
                Storyboard.SetTargetName(ta, StringTable.DecodeString(5577));

                // With FillBehavior.Stop the property returns to its base value once the animation
                // ends, so the handlers set the resulting margins themselves.
                ta.FillBehavior = FillBehavior.Stop;
                storyboard.Children.Add(ta);
                storyboard.Completed += storyboard_Completed;
                // Begun as controllable so that StopAnimation can stop it with Stop(this).
                storyboard.Begin(this, true);
            });
        }

        void storyboard_Completed(object sender, EventArgs e)
        {
            // Without a FilesDisplayList as DataContext, nothing advances and no further step
            // starts, so the loop ends here.
            FilesDisplayList fileList = DataContext as FilesDisplayList;
            if (fileList != null)
            {
                // The index advances even after a stop request, so the cycle that was already
                // running still counts.
                fileList.IncreaseFirstFileIndex();
                if (continueAnimation)
                {
                    // Rotation: icon 1 takes icon 2's rest margin, icon 2 takes icon 3's, and icon
                    // 3 wraps to icon 1's slot hidden at opacity 0.
                    iconFile1.Margin = iconsMargins[1];
                    iconFile2.Margin = iconsMargins[2];
                    iconFile3.Margin = iconsMargins[0];
                    iconFile3.Opacity = 0;

                    Storyboard storyboard2 = new Storyboard();

                    Duration duration = new Duration(TimeSpan.FromMilliseconds(250));
                    // All four animations share this 250 ms duration and run together.
                    DoubleAnimation da = new DoubleAnimation(1, duration);
                    da.FillBehavior = FillBehavior.Stop;
                    Storyboard.SetTargetProperty(da, new PropertyPath(StringTable.DecodeString(5530)));
                    Storyboard.SetTargetName(da, StringTable.DecodeString(5545));
                    storyboard2.Children.Add(da);

                    // No From value is given, so each animation starts from its target's current
                    // value and ends at a stored resting margin.
                    ThicknessAnimation ta1 = new ThicknessAnimation(iconsMargins[0], duration);
                    Storyboard.SetTargetProperty(ta1, new PropertyPath(StringTable.DecodeString(5564)));
                    Storyboard.SetTargetName(ta1, StringTable.DecodeString(5577));
                    ta1.FillBehavior = FillBehavior.Stop;
                    storyboard2.Children.Add(ta1);

                    ThicknessAnimation ta2 = new ThicknessAnimation(iconsMargins[1], duration);
                    Storyboard.SetTargetProperty(ta2, new PropertyPath(StringTable.DecodeString(5564)));
                    Storyboard.SetTargetName(ta2, StringTable.DecodeString(5596));
                    ta2.FillBehavior = FillBehavior.Stop;
                    storyboard2.Children.Add(ta2);

                    ThicknessAnimation ta3 = new ThicknessAnimation(iconsMargins[2], duration);
                    Storyboard.SetTargetProperty(ta3, new PropertyPath(StringTable.DecodeString(5564)));
                    Storyboard.SetTargetName(ta3, StringTable.DecodeString(5545));
                    ta3.FillBehavior = FillBehavior.Stop;
                    storyboard2.Children.Add(ta3);
                    storyboard2.Completed += storyboard2_Completed;
                    // Set just before Begin, so a StartAnimation arriving during the settle only
                    // sets continueAnimation.
                    settling = true;
                    storyboard2.Begin(this, true);
                }
            }
        }

        void storyboard2_Completed(object sender, EventArgs e)
        {
            settling = false;
            // Restores the resting layout, since the settle animations do not hold their end
            // values.
            iconFile1.Margin = iconsMargins[0];
            iconFile2.Margin = iconsMargins[1];
            iconFile3.Margin = iconsMargins[2];
            iconFile3.Opacity = 1;
            // This is where a show that arrived during the settle resumes the loop.
            if(continueAnimation)
                StartAnimation();
        }

        private void StopAnimation()
        {
            // Only the main-cycle storyboard is stopped. A running settle still completes and then
            // sees continueAnimation false.
            if (storyboard != null)
            {
                try
                {
                    storyboard.Stop(this);
                }
                catch
                {
                }
            }
            continueAnimation = false;
        }
    }
}
