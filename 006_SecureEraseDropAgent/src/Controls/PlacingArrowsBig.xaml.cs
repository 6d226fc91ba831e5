/*
 * Plays a looping arrow animation while the control is visible. First a 500 ms animation toward 1
 * runs on one named element. Then DoAnimationLoop chains storyboards over elements named by a
 * decoded prefix plus 1, 2 or 3, each started from the previous one's Completed handler. Stopping
 * is cooperative: StopAnimation sets Pause on a PauseObject, and the running chain consumes that
 * flag at its next step. Showing the control waits on the PauseObject's Resume handle on a pool
 * thread before dispatching StartAnimation.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using Common;
using NativeInterop;

namespace SecureEraseDropAgent.Controls
{
    /// <summary>
    /// Interaction logic for PlacingArrowsBig.xaml
    /// </summary>
    public partial class PlacingArrowsBig
    {
        /// <summary>
        /// Pause is the stop request read at each step, and Resume gates a restart.
        /// </summary>
        PauseObject continueAnimation = new PauseObject();
        /// <summary>
        /// True when no chain is running, so StopAnimation only requests a pause that a running
        /// chain will consume.
        /// </summary>
        private bool animationStoped = true;
        public PlacingArrowsBig()
        {
            this.InitializeComponent();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool && (bool)e.NewValue)
            {
                // The wait runs on a pool thread so the UI thread does not block, and the start is
                // sent back through the Dispatcher because storyboards are built on the UI thread.
                System.Threading.ThreadPool.QueueUserWorkItem(delegate
                {
                    bool wait = continueAnimation.Resume.WaitOne();
                    animationStoped = false;
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Common.Action)StartAnimation);
                });
            }
            else
            {
                StopAnimation();
            }
        }

        private void StopAnimation()
        {
            if (!animationStoped)
            {
                continueAnimation.Pause = true;
            }
        }

        private void StartAnimation()
        {
            // A pause requested before this dispatched call runs is consumed here: the flag is
            // cleared and the chain is marked stopped without animating.
            if (!continueAnimation.Pause)
            {
                int duration = 500;
                Storyboard storyboard = new Storyboard();
                DoubleAnimation da = new DoubleAnimation(1, new Duration(TimeSpan.FromMilliseconds(duration)));
                // FillBehavior.Stop returns the property to its base value when each animation
                // ends.
                da.FillBehavior = FillBehavior.Stop;
                Storyboard.SetTargetProperty(da, new PropertyPath(StringTable.DecodeString(5530)));
                Storyboard.SetTargetName(da, StringTable.DecodeString(5888));
                storyboard.Children.Add(da);
                storyboard.Completed += s1_Completed;
                storyboard.Begin(this);
            }
            else
            {
                continueAnimation.Pause = false;
                animationStoped = true;
            }
        }

        void s1_Completed(object sender, EventArgs e)
        {
            DoAnimationLoop(1);
        }

        void DoAnimationLoop(int arrowNumber)
        {
            int duration = 500;
            if (!continueAnimation.Pause)
            {
                Storyboard storyboard = new Storyboard();
                // Numbers 1 and 2 step forward: element n animates toward 0 while element n+1
                // animates toward 1. Example: 1 steps to 2, 2 steps to 3, and 3 takes the other
                // branch.
                if (arrowNumber < 3)
                {
                    DoubleAnimation daHide = new DoubleAnimation(0, new Duration(TimeSpan.FromMilliseconds(duration)));
                    daHide.FillBehavior = FillBehavior.Stop;
                    Storyboard.SetTargetProperty(daHide, new PropertyPath(StringTable.DecodeString(5530)));
                    Storyboard.SetTargetName(daHide, StringTable.DecodeString(5913) + arrowNumber);
                    storyboard.Children.Add(daHide);

                    DoubleAnimation daShow = new DoubleAnimation(1, new Duration(TimeSpan.FromMilliseconds(duration)));
                    daShow.FillBehavior = FillBehavior.Stop;
                    Storyboard.SetTargetProperty(daShow, new PropertyPath(StringTable.DecodeString(5530)));
                    Storyboard.SetTargetName(daShow, StringTable.DecodeString(5913) + (++arrowNumber));
                    storyboard.Children.Add(daShow);
                    // The lambda captures arrowNumber after the pre-increment, so the next step
                    // starts from the element just shown.
                    storyboard.Completed += (s2, e2) => DoAnimationLoop(arrowNumber);
                }
                else
                {
                    // The wrap step sets bitmapArrow3's opacity directly and then shows element 1,
                    // so the next step begins again at 1.
                    bitmapArrow3.Opacity = 0;
                    arrowNumber = 1;
                    DoubleAnimation daShow = new DoubleAnimation(1, new Duration(TimeSpan.FromMilliseconds(duration)));
                    daShow.FillBehavior = FillBehavior.Stop;
                    Storyboard.SetTargetProperty(daShow, new PropertyPath(StringTable.DecodeString(5530)));
                    Storyboard.SetTargetName(daShow, StringTable.DecodeString(5913) + arrowNumber);
                    storyboard.Children.Add(daShow);
                    storyboard.Completed += (s3, e3) => DoAnimationLoop(arrowNumber);
                }
                storyboard.Begin(this);
            }
            else
            {
                // Consumes the pause request: marks the chain stopped and clears Pause so that a
                // later start can run.
                animationStoped = true;
                continueAnimation.Pause = false;
            }
        }
    }
}
