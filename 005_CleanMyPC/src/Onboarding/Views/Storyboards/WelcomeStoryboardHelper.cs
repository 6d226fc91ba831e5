/*
 * Brings the onboarding frame to its welcome position. It animates the main border's canvas left,
 * top and opacity, and the frame's content width and height, all in one storyboard with a shared
 * duration. The isOpen flag only decides whether the border's place and opacity start from fixed
 * values or continue from their current ones.
 */
namespace CleanMyPC.Onboarding.Views.Storyboards
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    public class WelcomeStoryboardHelper
    {
        /// <summary>
        /// When isOpen is true, the main border starts from fixed values: a left of the canvas
        /// width minus 100, a top of 33, and an opacity of 0. It then animates to the given
        /// targets. When isOpen is false, it animates from the current values.
        /// </summary>
        public void OpenWelcomeStoryboard(
            DependencyObject onboardingControl,
            DependencyObject mainBorder,
            DependencyProperty contentHeightProperty,
            DependencyProperty contentWidthProperty,
            double inputMainCanvasWidth,
            double left,
            double top,
            double width,
            double height,
            bool isOpen = false,
            int timeAnimation = 250)
        {
            // Example: a canvas width of 900 gives a starting left of 800.
            var fromWidth = inputMainCanvasWidth - 100;
            // This starting top differs from the close storyboard's resting top of 23, so on a
            // first open the border starts 10 units lower.
            var fromTop = 33;

            var toWidthAnimation = new DoubleAnimation
            {
                To = left,
                Duration = new Duration(TimeSpan.FromMilliseconds(timeAnimation))
            };

            // A DoubleAnimation with no From starts from the property's current value. So when
            // isOpen is false, the border moves on from wherever an earlier storyboard left it.
            if (isOpen)
            {
                toWidthAnimation.From = fromWidth;
            }

            // Main canvas
            Storyboard.SetTarget(toWidthAnimation, mainBorder);
            Storyboard.SetTargetProperty(toWidthAnimation, new PropertyPath(Canvas.LeftProperty));

            var toTopAnimation = new DoubleAnimation
            {
                To = top,
                Duration = new Duration(TimeSpan.FromMilliseconds(timeAnimation))
            };
            if (isOpen)
            {
                toTopAnimation.From = fromTop;
            }

            // Main canvas
            Storyboard.SetTarget(toTopAnimation, mainBorder);
            Storyboard.SetTargetProperty(toTopAnimation, new PropertyPath(Canvas.TopProperty));

            // The content height and width never get a From, even when isOpen is true. The frame
            // always resizes from its current size.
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

            var toOpacityAnimation = new DoubleAnimation
            {
                To = 1,
                Duration = new Duration(TimeSpan.FromMilliseconds(timeAnimation))
            };

            // On open, the opacity starts at 0 so the border fades in to 1. Otherwise it rises to
            // 1 from its current opacity.
            if (isOpen)
            {
                toOpacityAnimation.From = 0;
            }

            // Main canvas
            Storyboard.SetTarget(toOpacityAnimation, mainBorder);
            Storyboard.SetTargetProperty(toOpacityAnimation, new PropertyPath(UIElement.OpacityProperty));

            // All five children have the same duration, so they end together. With no Completed
            // handler, the caller gets no signal when the move ends.
            var storyBoard = new Storyboard { Children = { toOpacityAnimation, toWidthAnimation, toTopAnimation, onboardingToHeightAnimation, onboardingToWidthAnimation } };
            storyBoard.Begin();
        }
    }
}
