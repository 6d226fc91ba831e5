/*
 * Moves the onboarding frame to the next module description and highlights that module. The main
 * border moves on the canvas, the frame's content size changes, an overlay hole rectangle slides
 * from startRect to rect, and a Thickness property on the frame shifts to line up with the hole.
 * All six animations share one storyboard and one duration, so they finish together. The caller
 * passes in every dependency property to animate, so the helper keeps no state besides one fixed
 * offset.
 */
namespace CleanMyPC.Onboarding.Views.Storyboards
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    public class DescriptionStoryboardHelper
    {
        /// <summary>
        /// This offset is used twice in the animated Thickness: once as its left value, and once
        /// added to its top value.
        /// </summary>
        private readonly double systemDropShadowChromeCorrectTop = -9;

        public void ModuleDescriptionStoryboard(
        DependencyObject onboardingControl,
            DependencyObject mainBorder,
            DependencyProperty contentHeightProperty,
            DependencyProperty contentWidthProperty,
            DependencyProperty overlayHoleRectProperty,
            DependencyProperty contentBracket,
            double left,
            double top,
            double width,
            double height,
            Rect rect,
            Rect startRect,
            int timeAnimation = 250)
        {
            // Only this animation sets From. The hole therefore jumps to startRect when the
            // storyboard begins, while the other animations continue from their current values.
            var overlayHoleRectAnimation = new RectAnimation
            {
                From = startRect,
                To = rect,
                Duration = TimeSpan.FromMilliseconds(timeAnimation)
            };
            Storyboard.SetTarget(overlayHoleRectAnimation, onboardingControl);
            Storyboard.SetTargetProperty(overlayHoleRectAnimation, new PropertyPath(overlayHoleRectProperty));

            // This uses the to-only constructor, so the Thickness animates from its current value.
            // Its top keeps the frame in line with the hole relative to the border's new top.
            // Example: with rect.Y 200 and top 150, the top is 200 - 150 + 23 - 9 = 64; the right
            // and bottom are 0.
            var onboardingControlPaddingAnimation = new ThicknessAnimation(
               new Thickness(systemDropShadowChromeCorrectTop,  rect.Y - top + 23 + systemDropShadowChromeCorrectTop, 0, 0),
               new Duration(TimeSpan.FromMilliseconds(timeAnimation)));
            Storyboard.SetTarget(onboardingControlPaddingAnimation, onboardingControl);
            Storyboard.SetTargetProperty(onboardingControlPaddingAnimation, new PropertyPath(contentBracket));

            // The main border's left edge on the canvas is animated to left; its size follows
            // ContentWidth and ContentHeight.
            var toWidthAnimation = new DoubleAnimation
            {
                To = left,
                Duration = new Duration(TimeSpan.FromMilliseconds(timeAnimation))
            };

            // Main canvas
            Storyboard.SetTarget(toWidthAnimation, mainBorder);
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

            var storyBoard = new Storyboard { Children = { onboardingControlPaddingAnimation, toWidthAnimation, toTopAnimation, onboardingToHeightAnimation, onboardingToWidthAnimation, overlayHoleRectAnimation } };
            // There is no Completed handler. The caller gets no signal when the move ends, and
            // nothing runs afterwards.
            storyBoard.Begin();
        }
    }
}
