namespace CleanMyPC.Onboarding.Views.Storyboards
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    using CleanMyPC.Common;

    public class CloseStoryboardHelper
    {
        /// <summary>
        /// Collapses the tour frame to zero size, slides the main border back to its resting left
        /// and top (its place on the canvas), and dims the main grid, then calls close. All five animations share one
        /// storyboard, so Completed fires only after the longest child, which is the full
        /// timeAnimation.
        /// </summary>
        public void CloseStoryboard(
            DependencyObject onboardingControl,
            DependencyObject mainBorder,
            DependencyObject mainGrid,
            DependencyProperty contentHeightProperty,
            DependencyProperty contentWidthProperty,
            DependencyProperty opacityProperty,
            double inputMainCanvasWidth,
            Action close,
            int timeAnimation = 250)
        {
            // The resting left: activated builds leave 50 units of margin, others 150. Example: a
            // canvas width of 900 gives 850 when activated and 750 when not.
            var onboardingWidth = ActivationApp.IsActivated ? inputMainCanvasWidth - 50 : inputMainCanvasWidth - 50 - 100;

            var fromWidth = onboardingWidth;
            // Resting top offset that the main border slides back to when the tour closes.
            var fromTop = 23;

            // Main Canvas
            var mainCanvasToWidthAnimation = new DoubleAnimation
            {
                To = fromWidth,
                Duration = new Duration(TimeSpan.FromMilliseconds(timeAnimation))
            };
            Storyboard.SetTarget(mainCanvasToWidthAnimation, mainBorder);
            Storyboard.SetTargetProperty(mainCanvasToWidthAnimation, new PropertyPath(Canvas.LeftProperty));

            // Main Canvas
            var mainCanvasToTopAnimation = new DoubleAnimation
            {
                To = fromTop,
                Duration = new Duration(TimeSpan.FromMilliseconds(timeAnimation))
            };
            Storyboard.SetTarget(mainCanvasToTopAnimation, mainBorder);
            Storyboard.SetTargetProperty(mainCanvasToTopAnimation, new PropertyPath(Canvas.TopProperty));

            var onboardingToHeightAnimation = new DoubleAnimation
            {
                To = 0,
                Duration = new Duration(TimeSpan.FromMilliseconds(timeAnimation))
            };

            // Onboarding control
            Storyboard.SetTarget(onboardingToHeightAnimation, onboardingControl);
            Storyboard.SetTargetProperty(onboardingToHeightAnimation, new PropertyPath(contentHeightProperty));

            var onboardingToWidthAnimation = new DoubleAnimation
            {
                To = 0,
                Duration = new Duration(TimeSpan.FromMilliseconds(timeAnimation))
            };

            // Onboarding control
            Storyboard.SetTarget(onboardingToWidthAnimation, onboardingControl);
            Storyboard.SetTargetProperty(onboardingToWidthAnimation, new PropertyPath(contentWidthProperty));

            // Runs at 80% of the duration, so with the default 250 ms the dimming ends at 200 ms,
            // before the frame finishes collapsing.
            var mainGridToOpacityAnimation = new DoubleAnimation
            {
                To = 0.2,
                Duration = new Duration(TimeSpan.FromMilliseconds(timeAnimation * 0.8))
            };

            // Main grid
            Storyboard.SetTarget(mainGridToOpacityAnimation, mainGrid);
            Storyboard.SetTargetProperty(mainGridToOpacityAnimation, new PropertyPath(opacityProperty));

            var storyBoard = new Storyboard { Children = { mainGridToOpacityAnimation, mainCanvasToWidthAnimation, mainCanvasToTopAnimation, onboardingToHeightAnimation, onboardingToWidthAnimation } };
            // Close runs only when the storyboard completes. If Begin is never reached or the
            // storyboard is stopped, close is never called.
            storyBoard.Completed += (sender, args) => { close(); };
            storyBoard.Begin();
        }

        /// <summary>
        /// Fades only the main border to 0.2 opacity, then calls close. Nothing is resized.
        /// </summary>
        public void CloseFinishStoryboard(
            DependencyObject mainBorder,
            DependencyProperty opacityProperty,
            Action close,
            int timeAnimation = 250)
        {
            // Main canvas
            var mainCanvasToOpacityAnimation = new DoubleAnimation
            {
                To = 0.2,
                Duration = new Duration(TimeSpan.FromMilliseconds(timeAnimation))
            };
            Storyboard.SetTarget(mainCanvasToOpacityAnimation, mainBorder);
            Storyboard.SetTargetProperty(mainCanvasToOpacityAnimation, new PropertyPath(opacityProperty));

            var storyBoard = new Storyboard { Children = { mainCanvasToOpacityAnimation } };
            storyBoard.Completed += (sender, args) =>
            {
                close();
            };
            storyBoard.Begin();
        }
    }
}
