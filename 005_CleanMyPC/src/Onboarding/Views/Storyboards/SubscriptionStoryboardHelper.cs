namespace CleanMyPC.Onboarding.Views.Storyboards
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Resizes the frame for the subscription step. No From values are set, so every animation
    /// continues from the current animated value.
    /// </summary>
    public class SubscriptionStoryboardHelper
    {
        /// <summary>
        /// Moves the main border on the canvas to left and top, and the frame's content size to
        /// width and height. The storyboard is fire-and-forget and has no completion callback.
        /// </summary>
        public void Subscription(
            DependencyObject onboardingControl,
            DependencyObject mainBorder,
            DependencyProperty contentHeightProperty,
            DependencyProperty contentWidthProperty,
            double left,
            double top,
            double width,
            double height,
            int timeAnimation = 250)
        {
            var toWidthAnimation = new DoubleAnimation
            {
                To = left,
                Duration = new Duration(TimeSpan.FromMilliseconds(timeAnimation))
            };

            // Main canvas
            Storyboard.SetTarget(toWidthAnimation, mainBorder);
            // The main border sits on a canvas, so its place is the attached Canvas.Left.
            Storyboard.SetTargetProperty(toWidthAnimation, new PropertyPath(Canvas.LeftProperty));

            var toTopAnimation = new DoubleAnimation
            {
                To = top,
                Duration = new Duration(TimeSpan.FromMilliseconds(timeAnimation))
            };

            // Main canvas
            Storyboard.SetTarget(toTopAnimation, mainBorder);
            Storyboard.SetTargetProperty(toTopAnimation, new PropertyPath(Canvas.TopProperty));

            var onboardingToHeightAnimation = new DoubleAnimation
            {
                To = height,
                Duration = new Duration(TimeSpan.FromMilliseconds(timeAnimation))
            };

            // Onboarding control
            Storyboard.SetTarget(onboardingToHeightAnimation, onboardingControl);
            Storyboard.SetTargetProperty(onboardingToHeightAnimation, new PropertyPath(contentHeightProperty));

            var onboardingToWidthAnimation = new DoubleAnimation
            {
                To = width,
                Duration = new Duration(TimeSpan.FromMilliseconds(timeAnimation))
            };

            // Onboarding control
            Storyboard.SetTarget(onboardingToWidthAnimation, onboardingControl);
            Storyboard.SetTargetProperty(onboardingToWidthAnimation, new PropertyPath(contentWidthProperty));

            var storyBoard = new Storyboard { Children = { toWidthAnimation, toTopAnimation, onboardingToHeightAnimation, onboardingToWidthAnimation } };
            storyBoard.Begin();
        }
    }
}
