using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Common.Helpers;

namespace Common.Animations
{
    /// <summary>
    /// List of Timelines, pinned to an element in a view
    /// </summary>
    public class PinnedToElementTimelineList : TimelineList
    {
        private FrameworkElement associatedFrameworkElement;
        private string associatedFrameworkElementName;

        /// <summary>
        /// Creates new instance of <see cref="PinnedToElementTimelineList"/> class.
        /// </summary>
        /// <param name="frameworkElement"></param>
        public PinnedToElementTimelineList(FrameworkElement frameworkElement)
        {
            // A null element is rejected before any lookup, because the name resolution on the
            // next lines dereferences it.
            if (frameworkElement == null)
                throw new ArgumentNullException(nameof(frameworkElement));

            associatedFrameworkElement = frameworkElement;
            // The element's registered name is resolved once, here, and stored. Every later Add,
            // Insert and range call stamps this stored string as the storyboard target name, so
            // renaming the element afterwards is not picked up.
            associatedFrameworkElementName = associatedFrameworkElement.FindResourceKey(this.FindAssociatedFrameworkElement());

            // A null name means the element could not be found by key in its associated view.
            // Every timeline is targeted by name, so such an element could never be animated, and
            // construction fails early instead.
            if (associatedFrameworkElementName == null)
                throw new ArgumentNullException(nameof(frameworkElement), ResourceEN.ANIMATIONS_ELEMENT_MISSING_ASSOCIATED_VIEW);
        }

        /// <summary>
        /// Gets associated <see cref="FrameworkElement"/> that the <see cref="PinnedToElementTimelineList"/> that is animated.
        /// </summary>
        public FrameworkElement AssociatedFrameworkElement
        { get { return associatedFrameworkElement; } }
        /// <summary>
        /// Gets associated element name <see cref="FrameworkElement"/> that the <see cref="PinnedToElementTimelineList"/> that is animated.
        /// </summary>
        public string AssociatedFrameworkElementName
        { get { return associatedFrameworkElementName; } }

        public PinnedToElementTimelineList ApplyCustomTimeline(Timeline timeline, PropertyPath targetProperty = null, EventHandler onCompleted = null)
        {
            // The cast throws an InvalidCastException unless the base call returns this same
            // instance. The fluent chain depends on that.
            return (PinnedToElementTimelineList)base.ApplyCustomTimeline(timeline, targetProperty, onCompleted);
        }

        /// <summary>
        /// Waits for some time.
        /// </summary>
        /// <param name="milisecondsDuration">Duration of operation in miliseconds.</param>
        /// <param name="fillBehavior">Determines how the timeline behaves when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList Wait(int milisecondsDuration,
            FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {

            // The cast requires the base Wait to return this instance. The pause goes through the
            // overridden Add, so it is also targeted at the element by name.
            return (PinnedToElementTimelineList)base.Wait(milisecondsDuration, fillBehavior);
        }

        /// <summary>
        /// Waits for some time.
        /// </summary>
        /// <param name="duration">Duration of operation.</param>
        /// <param name="fillBehavior">Determines how the timeline behaves when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList Wait(Duration duration,
            FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // This is the same cast rule as the millisecond overload.
            return (PinnedToElementTimelineList)base.Wait(duration, fillBehavior);
        }

        /// <summary>
        /// Creates fading-in animations applied to associated <see cref="FrameworkElement"/>.
        /// </summary>
        /// <param name="milisecondsDuration"> Time of operation, in miliseconds, in which the opacity will change from current value to 1. </param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList LinearFadeIn(int milisecondsDuration,
            FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // Milliseconds are converted to a TimeSpan-based Duration. For example, 250 gives a
            // quarter-second fade.
            return LinearFadeIn(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), fillBehavior);
        }

        /// <summary>
        /// Creates fading-in animations applied to associated <see cref="FrameworkElement"/>.
        /// </summary>
        /// <param name="duration"> Time of operation in which the opacity will change from current value to 1. </param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList LinearFadeIn(Duration duration,
            FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // A fade-in is a fade to an opacity of 1.
            return LinearFadeTo(duration, 1d, fillBehavior);
        }

        /// <summary>
        /// Creates fading-out animations applied to associated <see cref="FrameworkElement"/>.
        /// </summary>
        /// <param name="milisecondsDuration"> Time of operation, in miliseconds, in which the opacity will change from current value to 0. </param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList LinearFadeOut(int milisecondsDuration,
            FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return LinearFadeOut(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), fillBehavior);
        }

        /// <summary>
        /// Creates fading-out animations applied to associated <see cref="FrameworkElement"/>.
        /// </summary>
        /// <param name="duration"> Time of operation in which the opacity will change from current value to 0. </param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList LinearFadeOut(Duration duration,
            FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // A fade-out is a fade to an opacity of 0.
            return LinearFadeTo(duration, 0d, fillBehavior);
        }

        /// <summary>
        /// Creates animation fading-in/out element's opacity from current value to given value with linear ease.
        /// </summary>
        /// <param name="milisecondsDuration"> Time of operation, in miliseconds, in which the opacity will change from current value to to value of <paramref name="opacity"/>. </param>
        /// <param name="opacity">Target value to which the opacity will change.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList LinearFadeTo(int milisecondsDuration, double opacity,
            FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return LinearFadeTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), opacity, fillBehavior);
        }

        /// <summary>
        /// Creates animation fading-in/out element's opacity from current value to given value with linear ease.
        /// </summary>
        /// <param name="duration">Time of operation in which the opacity will change from current value to to value of <paramref name="opacity"/>.</param>
        /// <param name="opacity">Target value to which the opacity will change.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList LinearFadeTo(Duration duration, double opacity,
            FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // An animation with only a To value starts from the opacity in effect when the step
            // begins. A fade therefore continues smoothly from a previous fade. Opacity values
            // outside 0 to 1 are passed through unchanged.
            DoubleAnimation anim = new DoubleAnimation(opacity, duration);
            anim.FillBehavior = fillBehavior;

            Storyboard.SetTargetProperty(anim, new PropertyPath(UIElement.OpacityProperty));

            // Stop releases the animated opacity at the end, so the target opacity is written
            // locally. Without this, the element would snap back to its base opacity.
            if (fillBehavior == FillBehavior.Stop)
            {
                anim.Completed += (s, e) => associatedFrameworkElement.Opacity = opacity;
            }

            this.Add(anim);

            return this;
        }

        /// <summary>
        /// Creates fading-in animations applied to associated <see cref="FrameworkElement"/>, using given easing function.
        /// </summary>
        /// <param name="milisecondsDuration"> Time of operation, in miliseconds, in which the opacity will change from current value to 1. </param>
        /// <param name="easingFunction">Function used to describe easing style.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingFadeIn(int milisecondsDuration, IEasingFunction easingFunction,
            FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return EasingFadeIn(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), easingFunction, fillBehavior);
        }

        /// <summary>
        /// Creates fading-in animations applied to associated <see cref="FrameworkElement"/>, using given easing function.
        /// </summary>
        /// <param name="duration"> Time of operation in which the opacity will change from current value to 1. </param>
        /// <param name="easingFunction">Function used to describe easing style.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingFadeIn(Duration duration, IEasingFunction easingFunction,
            FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return EasingFadeTo(duration, 1d, easingFunction, fillBehavior);
        }

        /// <summary>
        /// Creates fading-out animations applied to associated <see cref="FrameworkElement"/>, using given easing function.
        /// </summary>
        /// <param name="milisecondsDuration"> Time of operation, in miliseconds, in which the opacity will change from current value to 0. </param>
        /// <param name="easingFunction">Function used to describe easing style.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingFadeOut(int milisecondsDuration, IEasingFunction easingFunction,
            FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return EasingFadeOut(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), easingFunction, fillBehavior);
        }

        /// <summary>
        /// Creates fading-out animations applied to associated <see cref="FrameworkElement"/>, using given easing function.
        /// </summary>
        /// <param name="duration"> Time of operation in which the opacity will change from current value to 0. </param>
        /// <param name="easingFunction">Function used to describe easing style.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingFadeOut(Duration duration, IEasingFunction easingFunction,
            FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // A fade-out is an eased fade to an opacity of 0.
            return EasingFadeTo(duration, 0, easingFunction, fillBehavior);
        }

        /// <summary>
        /// Creates animation fading-in/out element's opacity from current value to given value with given easing function.
        /// </summary>
        /// <param name="milisecondsDuration"> Time of operation, in miliseconds, in which the opacity will change from current value to to value of <paramref name="opacity"/>. </param>
        /// <param name="opacity">Target value to which the opacity will change.</param>
        /// <param name="easingFunction">Function used to describe easing style.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingFadeTo(int milisecondsDuration, double opacity, IEasingFunction easingFunction,
            FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return EasingFadeTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), opacity, easingFunction, fillBehavior);
        }

        /// <summary>
        /// Creates animation fading-in/out element's opacity from current value to given value with given easing function.
        /// </summary>
        /// <param name="duration">Time of operation in which the opacity will change from current value to to value of <paramref name="opacity"/>.</param>
        /// <param name="opacity">Target value to which the opacity will change.</param>
        /// <param name="easingFunction">Function used to describe easing style.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingFadeTo(Duration duration, double opacity, IEasingFunction easingFunction,
            FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // A key-frame animation is used so that an easing function can be attached to the
            // single 100% frame. With no 0% frame, the fade starts from the current opacity.
            DoubleAnimationUsingKeyFrames anim = new DoubleAnimationUsingKeyFrames();
            anim.Duration = duration;

            // Here the easing function is passed straight to the frame. Unlike the size and
            // transform methods, this method has no linear fallback for null.
            EasingDoubleKeyFrame keyFrame = new EasingDoubleKeyFrame(opacity, KeyTime.FromPercent(1), easingFunction);

            int index = anim.KeyFrames.Add(keyFrame);
            anim.FillBehavior = fillBehavior;

            Storyboard.SetTargetProperty(anim, new PropertyPath(UIElement.OpacityProperty));

            if (fillBehavior == FillBehavior.Stop)
            {
                // The target opacity is written locally so that it persists after a Stop fade
                // ends.
                anim.Completed += (s, e) => associatedFrameworkElement.Opacity = opacity;
            }

            this.Add(anim);

            return this;
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> width, height or both without changing <see cref="UIElement.RenderTransform"/> nor <see cref="FrameworkElement.LayoutTransform"/> in given time with linear ease.
        /// </summary>
        /// <param name="milisecondsDuration"> Time of operation, in miliseconds, in which the size of <see cref="FrameworkElement"/> will change from current one to given width and height. </param>
        /// <param name="width">Target width to which the <see cref="FrameworkElement"/> will be animated. Use negative values to not animate width.</param>
        /// <param name="height">Target height to which the <see cref="FrameworkElement"/> will be animated. Use negative values to not animate height.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList LinearSizeSlideTo(int milisecondsDuration, double width = -1, double height = -1, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return LinearSizeSlideTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), width, height, fillBehavior);

        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> width, height or both without changing <see cref="UIElement.RenderTransform"/> nor <see cref="FrameworkElement.LayoutTransform"/> in given time with linear ease.
        /// </summary>
        /// <param name="duration">Time of operation in which the size of <see cref="FrameworkElement"/> will change from current one to given width and height.</param>
        /// <param name="width">Target width to which the <see cref="FrameworkElement"/> will be animated. Use negative values to not animate width.</param>
        /// <param name="height">Target height to which the <see cref="FrameworkElement"/> will be animated. Use negative values to not animate height.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList LinearSizeSlideTo(Duration duration, double width = -1, double height = -1, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            ParallelTimeline parallel = new ParallelTimeline();

            // A negative width means width is not animated. Zero is a valid target and is
            // animated.
            if (width >= 0)
            {
                DoubleAnimation lsa;

                // A DoubleAnimation with only a To value starts from the current value of Width.
                // When Width is NaN (auto size), there is no numeric start to interpolate from. In
                // that case the rendered ActualWidth is used as an explicit From. For example, an
                // auto-sized element 120 wide animated to 200 runs from 120 to 200.
                if (!double.IsNaN(associatedFrameworkElement.Width))
                    lsa = new DoubleAnimation(width, duration);
                else
                    lsa = new DoubleAnimation(associatedFrameworkElement.ActualWidth, width, duration);


                lsa.FillBehavior = fillBehavior;
                Storyboard.SetTargetProperty(lsa, new PropertyPath(FrameworkElement.WidthProperty));

                // With FillBehavior.Stop the animated value is released when the animation ends,
                // and the property would fall back to its base value. Writing the target value
                // locally on Completed keeps the element at its final size.
                if (fillBehavior == FillBehavior.Stop)
                {
                    // The lambda captures width, so the value written is the one requested when
                    // this step was built.
                    lsa.Completed += (s, e) => associatedFrameworkElement.Width = width;
                }

                parallel.Children.Add(lsa);
            }

            // A negative height means height is not animated. Zero is a valid target.
            if (height >= 0)
            {
                DoubleAnimation lsa;

                // This follows the same rule as Width: an auto (NaN) Height gets an explicit start
                // from ActualHeight, captured at build time.
                if (!double.IsNaN(associatedFrameworkElement.Height))
                    lsa = new DoubleAnimation(height, duration);
                else
                    lsa = new DoubleAnimation(associatedFrameworkElement.ActualHeight, height, duration);


                lsa.FillBehavior = fillBehavior;
                Storyboard.SetTargetProperty(lsa, new PropertyPath(FrameworkElement.HeightProperty));

                if (fillBehavior == FillBehavior.Stop)
                {
                    lsa.Completed += (s, e) => associatedFrameworkElement.Height = height;
                }

                parallel.Children.Add(lsa);
            }

            // A single animated dimension is added on its own, without a ParallelTimeline wrapper.
            // When neither dimension is requested, nothing is added and the call does nothing.
            if (parallel.Children.Count == 1)
            {
                // The child is still held in parallel.Children when it is added to this list. The
                // parallel instance itself is discarded.
                Timeline child = parallel.Children[0];
                this.Add(child);
            }
            else if (parallel.Children.Count > 1)
            {
                // When both dimensions are requested, they run together inside one
                // ParallelTimeline, so the pair counts as a single step in the list.
                this.Add(parallel);
            }

            return this;
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> width, height or both without changing <see cref="UIElement.RenderTransform"/> nor <see cref="FrameworkElement.LayoutTransform"/> in given time with given easing function.
        /// </summary>
        /// <param name="milisecondsDuration"> Time of operation, in miliseconds, in which the size of <see cref="FrameworkElement"/> will change from current one to given width and height. </param>
        /// <param name="width">Target width to which the <see cref="FrameworkElement"/> will be animated. Use negative values to not animate width.</param>
        /// <param name="height">Target height to which the <see cref="FrameworkElement"/> will be animated. Use negative values to not animate height.</param>
        /// <param name="uniformEasingFunction">Easing function shared between width and height animation, if both are animated. Use null value to use linear easing. To specify easing functions independently, see <see cref="EasingSizeSlideTo(Duration, double, double, IEasingFunction, IEasingFunction, FillBehavior)"/>.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingSizeSlideTo(int milisecondsDuration, double width = -1, double height = -1, IEasingFunction uniformEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // The single easing function is passed to both the width and the height slots. A null
            // value means both dimensions animate linearly.
            return EasingSizeSlideTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), width, height, uniformEasingFunction, uniformEasingFunction, fillBehavior);
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> width, height or both without changing <see cref="UIElement.RenderTransform"/> nor <see cref="FrameworkElement.LayoutTransform"/> in given time with given easing function.
        /// </summary>
        /// <param name="duration">Time of operation in which the size of <see cref="FrameworkElement"/> will change from current one to given width and height.</param>
        /// <param name="width">Target width to which the <see cref="FrameworkElement"/> will be animated. Use negative values to not animate width.</param>
        /// <param name="height">Target height to which the <see cref="FrameworkElement"/> will be animated. Use negative values to not animate height.</param>
        /// <param name="uniformEasingFunction">Easing function shared between width and height animation, if both are animated.  Use null value to use linear easing. To specify easing functions independently, see <see cref="EasingSizeSlideTo(Duration, double, double, IEasingFunction, IEasingFunction, FillBehavior)"/>.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingSizeSlideTo(Duration duration, double width = -1, double height = -1, IEasingFunction uniformEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // The same easing function is used for both dimensions.
            return EasingSizeSlideTo(duration, width, height, uniformEasingFunction, uniformEasingFunction, fillBehavior);
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> width, height or both without changing <see cref="UIElement.RenderTransform"/> nor <see cref="FrameworkElement.LayoutTransform"/> in given time with given easing function.
        /// </summary>
        /// <param name="milisecondsDuration"> Time of operation, in miliseconds, in which the size of <see cref="FrameworkElement"/> will change from current one to given width and height. </param>
        /// <param name="width">Target width to which the <see cref="FrameworkElement"/> will be animated. Use negative values to not animate width.</param>
        /// <param name="height">Target height to which the <see cref="FrameworkElement"/> will be animated. Use negative values to not animate height.</param>
        /// <param name="widthEasingFunction">Easing function for width animation. Null-pointer-ignored if not animated width. Use null value to use linear easing.</param>
        /// <param name="heightEasingFunction">Easing function for height animation. Null-pointer-ignored if not animated height. Use null value to use linear easing.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingSizeSlideTo(int milisecondsDuration, double width = -1, double height = -1, IEasingFunction widthEasingFunction = null, IEasingFunction heightEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return EasingSizeSlideTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), width, height, widthEasingFunction, heightEasingFunction, fillBehavior);
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> width, height or both without changing <see cref="UIElement.RenderTransform"/> nor <see cref="FrameworkElement.LayoutTransform"/> in given time with given easing function.
        /// </summary>
        /// <param name="duration">Time of operation in which the size of <see cref="FrameworkElement"/> will change from current one to given width and height.</param>
        /// <param name="width">Target width to which the <see cref="FrameworkElement"/> will be animated. Use negative values to not animate width.</param>
        /// <param name="height">Target height to which the <see cref="FrameworkElement"/> will be animated. Use negative values to not animate height.</param>
        /// <param name="widthEasingFunction">Easing function for width animation. Null-pointer-ignored if not animated width. Use null value to use linear easing.</param>
        /// <param name="heightEasingFunction">Easing function for height animation. Null-pointer-ignored if not animated height. Use null value to use linear easing.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingSizeSlideTo(Duration duration, double width = -1, double height = -1, IEasingFunction widthEasingFunction = null, IEasingFunction heightEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            ParallelTimeline parallel = new ParallelTimeline();

            if (width >= 0)
            {
                DoubleAnimationUsingKeyFrames lsa = new DoubleAnimationUsingKeyFrames();
                lsa.Duration = duration;
                // A key-frame animation without a frame at 0% starts from the current base value.
                // That value does not exist for an auto (NaN) Width, so a discrete frame at 0%
                // pins the start to ActualWidth, captured now.
                if (double.IsNaN(associatedFrameworkElement.Width))
                {
                    lsa.KeyFrames.Add(new DiscreteDoubleKeyFrame(associatedFrameworkElement.ActualWidth, KeyTime.FromPercent(0)));
                }

                // A null easing function falls back to a linear key frame, so null is an accepted
                // way to request linear easing.
                if (widthEasingFunction != null)
                    lsa.KeyFrames.Add(new EasingDoubleKeyFrame(width, KeyTime.FromPercent(1), widthEasingFunction));
                else
                    lsa.KeyFrames.Add(new LinearDoubleKeyFrame(width, KeyTime.FromPercent(1)));

                lsa.FillBehavior = fillBehavior;



                Storyboard.SetTargetProperty(lsa, new PropertyPath(FrameworkElement.WidthProperty));

                // Stop releases the animated value at the end, so the final width is written
                // locally to keep it.
                if (fillBehavior == FillBehavior.Stop)
                {
                    lsa.Completed += (s, e) => associatedFrameworkElement.Width = width;
                }

                parallel.Children.Add(lsa);
            }

            if (height >= 0)
            {
                DoubleAnimationUsingKeyFrames lsa = new DoubleAnimationUsingKeyFrames();
                lsa.Duration = duration;
                // This applies the same NaN rule as Width, using ActualHeight as the 0% frame.
                if (double.IsNaN(associatedFrameworkElement.Height))
                {
                    lsa.KeyFrames.Add(new DiscreteDoubleKeyFrame(associatedFrameworkElement.ActualHeight, KeyTime.FromPercent(0)));
                }

                // A null easing function for height falls back to a linear key frame.
                if (heightEasingFunction != null)
                    lsa.KeyFrames.Add(new EasingDoubleKeyFrame(height, KeyTime.FromPercent(1), heightEasingFunction));
                else
                    lsa.KeyFrames.Add(new LinearDoubleKeyFrame(height, KeyTime.FromPercent(1)));

                lsa.FillBehavior = fillBehavior;


                Storyboard.SetTargetProperty(lsa, new PropertyPath(FrameworkElement.HeightProperty));

                // Stop releases the animated value at the end, so the final height is written
                // locally to keep it.
                if (fillBehavior == FillBehavior.Stop)
                {
                    lsa.Completed += (s, e) => associatedFrameworkElement.Height = height;
                }

                parallel.Children.Add(lsa);
            }

            // As in the linear version, one animated dimension is added directly, two are added as
            // a parallel group, and none adds nothing.
            if (parallel.Children.Count == 1)
            {
                Timeline child = parallel.Children[0];
                this.Add(child);
            }
            else if (parallel.Children.Count > 1)
            {
                this.Add(parallel);
            }

            return this;
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="Thickness"/> in given time with linear ease.
        /// </summary>
        /// <param name="milisecondsDuration">Time of operation, in miliseconds, in which the <see cref="FrameworkElement.Margin"/> of this element will be changed.</param>
        /// <param name="left">Value of left margin. Null to not animate left margin. Negative value to move to negative margin.</param>
        /// <param name="top">Value of top margin. Null to not animate top margin. Negative value to move to negative margin.</param>
        /// <param name="right">Value of right margin. Null to not animate right margin. Negative value to move to negative margin.</param>
        /// <param name="bottom">Value of bottom margin. Null to not animate bottom margin. Negative value to move to negative margin.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList LinearMarginSlideTo(int milisecondsDuration, double? left = null, double? top = null, double? right = null, double? bottom = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return LinearMarginSlideTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), left, top, right, bottom, fillBehavior);
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="Thickness"/> in given time with linear ease.
        /// </summary>
        /// <param name="duration">Time of operation in which the <see cref="FrameworkElement.Margin"/> of this element will be changed.</param>
        /// <param name="left">Value of left margin. Null to not animate left margin. Negative value to move to negative margin.</param>
        /// <param name="top">Value of top margin. Null to not animate top margin. Negative value to move to negative margin.</param>
        /// <param name="right">Value of right margin. Null to not animate right margin. Negative value to move to negative margin.</param>
        /// <param name="bottom">Value of bottom margin. Null to not animate bottom margin. Negative value to move to negative margin.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList LinearMarginSlideTo(Duration duration, double? left = null, double? top = null, double? right = null, double? bottom = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // When all four sides are null, no animation is added and the call only returns this
            // list.
            if (left != null || top != null || right != null || bottom != null)
            {
                // The current margin is read at build time. Sides passed as null keep this
                // captured value, not the value present when the storyboard plays. For example,
                // with the margin at (10,5,10,5) and only left passed as 30, the target is
                // (30,5,10,5).
                Thickness original = associatedFrameworkElement.Margin;
                // Each side takes its passed value when that value is not null, otherwise the
                // captured original side. Negative values are passed through unchanged.
                Thickness newMargin = new Thickness(left != null ? left ?? 0 : original.Left, top != null ? top ?? 0 : original.Top, right != null ? right ?? 0 : original.Right, bottom != null ? bottom ?? 0 : original.Bottom);

                // A ThicknessAnimation with only a To value starts from the margin in effect when
                // it begins. Only the end state depends on the captured values above.
                ThicknessAnimation anim = new ThicknessAnimation(newMargin, duration);
                anim.FillBehavior = fillBehavior;
                Storyboard.SetTargetProperty(anim, new PropertyPath(FrameworkElement.MarginProperty));

                // With Stop, the full computed margin, including the captured unchanged sides, is
                // written locally when the animation completes.
                if (fillBehavior == FillBehavior.Stop)
                {
                    anim.Completed += (s, e) => associatedFrameworkElement.Margin = newMargin;
                }

                this.Add(anim);

            }
            return this;
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="Thickness"/> in given time with given easing function.
        /// </summary>
        /// <param name="milisecondsDuration">Time of operation, in miliseconds, in which the <see cref="FrameworkElement.Margin"/> of this element will be changed.</param>
        /// <param name="left">Value of left margin. Null to not animate left margin. Negative value to move to negative margin.</param>
        /// <param name="top">Value of top margin. Null to not animate top margin. Negative value to move to negative margin.</param>
        /// <param name="right">Value of right margin. Null to not animate right margin. Negative value to move to negative margin.</param>
        /// <param name="bottom">Value of bottom margin. Null to not animate bottom margin. Negative value to move to negative margin.</param>
        /// <param name="easingFunction">Function used to describe easing.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingMarginSlideTo(int milisecondsDuration, double? left = null, double? top = null, double? right = null, double? bottom = null, IEasingFunction easingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return EasingMarginSlideTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), left, top, right, bottom, easingFunction, fillBehavior);
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="Thickness"/> in given time with given easing function.
        /// </summary>
        /// <param name="duration">Time of operation in which the <see cref="FrameworkElement.Margin"/> of this element will be changed.</param>
        /// <param name="left">Value of left margin. Null to not animate left margin. Negative value to move to negative margin.</param>
        /// <param name="top">Value of top margin. Null to not animate top margin. Negative value to move to negative margin.</param>
        /// <param name="right">Value of right margin. Null to not animate right margin. Negative value to move to negative margin.</param>
        /// <param name="bottom">Value of bottom margin. Null to not animate bottom margin. Negative value to move to negative margin.</param>
        /// <param name="easingFunction">Function used to describe easing.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingMarginSlideTo(Duration duration, double? left = null, double? top = null, double? right = null, double? bottom = null, IEasingFunction easingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // This uses the same rule as the linear version: all sides null means nothing is
            // added.
            if (left != null || top != null || right != null || bottom != null)
            {
                // Unchanged sides come from the margin captured at build time.
                Thickness original = associatedFrameworkElement.Margin;
                Thickness newMargin = new Thickness(left != null ? left ?? 0 : original.Left, top != null ? top ?? 0 : original.Top, right != null ? right ?? 0 : original.Right, bottom != null ? bottom ?? 0 : original.Bottom);

                // No 0% key frame is added, so the animation starts from the margin in effect when
                // it begins. The single frame at 100% is the end state.
                ThicknessAnimationUsingKeyFrames anim = new ThicknessAnimationUsingKeyFrames();
                anim.Duration = duration;

                // A null easing function gives a linear thickness key frame.
                if (easingFunction != null)
                    anim.KeyFrames.Add(new EasingThicknessKeyFrame(newMargin, KeyTime.FromPercent(1), easingFunction));
                else
                    anim.KeyFrames.Add(new LinearThicknessKeyFrame(newMargin, KeyTime.FromPercent(1)));

                anim.FillBehavior = fillBehavior;
                Storyboard.SetTargetProperty(anim, new PropertyPath(FrameworkElement.MarginProperty));

                if (fillBehavior == FillBehavior.Stop)
                {
                    // The captured newMargin is written locally so the margin does not revert
                    // after a Stop animation ends.
                    anim.Completed += (s, e) => associatedFrameworkElement.Margin = newMargin;
                }

                this.Add(anim);

            }
            return this;
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="UIElement.RenderTransform"/> <see cref="TranslateTransform.X"/> and <see cref="TranslateTransform.Y"/> offset with linear ease.<br/>
        /// Method attempts to change existing <see cref="TranslateTransform"/> (if exists) instead of overwriting and creating new <see cref="TranslateTransform"/>, so original <see cref="UIElement.RenderTransform"/> can be preserved.
        /// </summary>
        /// <param name="milisecondsDuration">Time of operation in which the location of this element will be changed, with respect to default <see cref="UIElement.RenderTransformOrigin"/>.</param>
        /// <param name="x">Value of X axis location offset. Null to not animate X axis location.</param>
        /// <param name="y">Value of Y axis location offset. Null to not animate Y axis location.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList LinearRenderTranslationSlideTo(int milisecondsDuration, double? x = null, double? y = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return LinearRenderTranslationSlideTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), x, y, fillBehavior);
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="UIElement.RenderTransform"/> <see cref="TranslateTransform.X"/> and <see cref="TranslateTransform.Y"/> offset with linear ease.<br/>
        /// Method attempts to change existing <see cref="TranslateTransform"/> (if exists) instead of overwriting and creating new <see cref="TranslateTransform"/>, so original <see cref="UIElement.RenderTransform"/> can be preserved.
        /// </summary>
        /// <param name="duration"> Time of operation in which the location of this element will be changed, with respect to default <see cref="UIElement.RenderTransformOrigin"/>.</param>
        /// <param name="x">Value of X axis location offset. Null to not animate X axis location.</param>
        /// <param name="y">Value of Y axis location offset. Null to not animate Y axis location.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList LinearRenderTranslationSlideTo(Duration duration, double? x = null, double? y = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // When both axes are null, no transform is looked up or added and no animation is
            // created.
            if (x != null || y != null)
            {
                // The helper reuses a TranslateTransform already present in the RenderTransform,
                // or adds one. That change to the element happens at build time, even if the
                // storyboard is never played.
                TranslateTransform transform = ControlsHelper.FindOrAddRenderTransform<TranslateTransform>(associatedFrameworkElement);

                // The name scope owner is looked up first as a FrameworkElement and then as a
                // FrameworkContentElement. The transform is named in that scope so that storyboard
                // name lookup can find it.
                DependencyObject animatedFrameworkElement = this.FindAssociatedFrameworkElement() ?? this.FindAssociatedFrameworkContentElement();

                // If the transform already has a key in that scope, that key is reused. Building
                // several steps against the same transform then does not register a second name
                // for it.
                string transformName = transform.FindResourceKey(animatedFrameworkElement);
                if (transformName == null)
                {
                    // The generated name is the element's Name followed by a fixed suffix.
                    // Translation adds the transform type name to the render suffix, so it does not
                    // share a name with render scale. The found-key path is used when a name for
                    // this transform is already known.
                    transformName = associatedFrameworkElement.Name + ResourceEN.GENERIC_RENDER_TRANSFORM_NAME + nameof(TranslateTransform);
                    (animatedFrameworkElement as FrameworkElement).RegisterName(transformName, transform);
                }

                // X and Y are grouped in one ParallelTimeline so that they run as a single step.
                // Each child targets the transform by name. The Add override only names the
                // wrapper.
                ParallelTimeline parallel = new ParallelTimeline();

                if (x != null)
                {
                    // The null case is excluded by the surrounding check, so the fallback value is
                    // never used here.
                    DoubleAnimation anim = new DoubleAnimation(x ?? 0, duration);
                    anim.FillBehavior = fillBehavior;
                    Storyboard.SetTargetProperty(anim, new PropertyPath(TranslateTransform.XProperty));
                    // A name set on the child wins over the element name that Add sets on the
                    // parent. This is what redirects the animation from the element to the
                    // transform.
                    Storyboard.SetTargetName(anim, transformName);

                    // With Stop, the final offset is written straight to the transform instance
                    // captured here, so it keeps the end position.
                    if (fillBehavior == FillBehavior.Stop)
                    {
                        anim.Completed += (s, e) => transform.X = x ?? 0;
                    }

                    parallel.Children.Add(anim);
                }

                if (y != null)
                {
                    DoubleAnimation anim = new DoubleAnimation(y ?? 0, duration);
                    anim.FillBehavior = fillBehavior;
                    Storyboard.SetTargetProperty(anim, new PropertyPath(TranslateTransform.YProperty));
                    Storyboard.SetTargetName(anim, transformName);

                    if (fillBehavior == FillBehavior.Stop)
                    {
                        anim.Completed += (s, e) => transform.Y = y ?? 0;
                    }

                    parallel.Children.Add(anim);
                }

                // The wrapper is always added, even with a single axis. Unlike the size methods,
                // the lone child is not unwrapped.
                if (parallel.Children.Count > 0)
                    this.Add(parallel);
            }
            return this;
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="UIElement.RenderTransform"/> <see cref="TranslateTransform.X"/> and <see cref="TranslateTransform.Y"/> offset with given easing function.<br/>
        /// Method attempts to change existing <see cref="TranslateTransform"/> (if exists) instead of overwriting and creating new <see cref="TranslateTransform"/>, so original <see cref="UIElement.RenderTransform"/> can be preserved.
        /// </summary>
        /// <param name="milisecondsDuration">Time of operation in which the location of this element will be changed, with respect to default <see cref="UIElement.RenderTransformOrigin"/>.</param>
        /// <param name="x">Value of X axis location offset. Null to not animate X axis location.</param>
        /// <param name="y">Value of Y axis location offset. Null to not animate Y axis location.</param>
        /// <param name="uniformEasingFunction">Easing function shared between both if both axis are animated. Use null value to use linear easing. To specify easing functions independently, see <see cref="EasingRenderTranslationSlideTo(Duration, double?, double?, IEasingFunction, IEasingFunction, FillBehavior)"/>.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingRenderTranslationSlideTo(int milisecondsDuration, double? x = null, double? y = null, IEasingFunction uniformEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // The single easing function is used for both axes. A null value means linear on both.
            return EasingRenderTranslationSlideTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), x, y, uniformEasingFunction, uniformEasingFunction, fillBehavior);
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="UIElement.RenderTransform"/> <see cref="TranslateTransform.X"/> and <see cref="TranslateTransform.Y"/> offset with given easing function.<br/>
        /// Method attempts to change existing <see cref="TranslateTransform"/> (if exists) instead of overwriting and creating new <see cref="TranslateTransform"/>, so original <see cref="UIElement.RenderTransform"/> can be preserved.
        /// </summary>
        /// <param name="duration"> Time of operation in which the location of this element will be changed, with respect to default <see cref="UIElement.RenderTransformOrigin"/>.</param>
        /// <param name="x">Value of X axis location offset. Null to not animate X axis location.</param>
        /// <param name="y">Value of Y axis location offset. Null to not animate Y axis location.</param>
        /// <param name="uniformEasingFunction">Easing function shared between both if both axis are animated. Use null value to use linear easing. To specify easing functions independently, see <see cref="EasingRenderTranslationSlideTo(Duration, double?, double?, IEasingFunction, IEasingFunction, FillBehavior)"/>.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingRenderTranslationSlideTo(Duration duration, double? x = null, double? y = null, IEasingFunction uniformEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // The same easing function is passed for both axes.
            return EasingRenderTranslationSlideTo(duration, x, y, uniformEasingFunction, uniformEasingFunction, fillBehavior);
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="UIElement.RenderTransform"/> <see cref="TranslateTransform.X"/> and <see cref="TranslateTransform.Y"/> offset with given easing function.<br/>
        /// Method attempts to change existing <see cref="TranslateTransform"/> (if exists) instead of overwriting and creating new <see cref="TranslateTransform"/>, so original <see cref="UIElement.RenderTransform"/> can be preserved.
        /// </summary>
        /// <param name="milisecondsDuration">Time of operation in which the location of this element will be changed, with respect to default <see cref="UIElement.RenderTransformOrigin"/>.</param>
        /// <param name="x">Value of X axis location offset. Null to not animate X axis location.</param>
        /// <param name="y">Value of Y axis location offset. Null to not animate Y axis location.</param>
        /// <param name="xEasingFunction">Easing function for X axis animation. Null-pointer-ignored if not animated X axis. Use null value to use linear easing.</param>
        /// <param name="yEasingFunction">Easing function for Y axis animation. Null-pointer-ignored if not animated Y axis. Use null value to use linear easing.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingRenderTranslationSlideTo(int milisecondsDuration, double? x = null, double? y = null, IEasingFunction xEasingFunction = null, IEasingFunction yEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return EasingRenderTranslationSlideTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), x, y, xEasingFunction, yEasingFunction, fillBehavior);
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="UIElement.RenderTransform"/> <see cref="TranslateTransform.X"/> and <see cref="TranslateTransform.Y"/> offset with given easing function.<br/>
        /// Method attempts to change existing <see cref="TranslateTransform"/> (if exists) instead of overwriting and creating new <see cref="TranslateTransform"/>, so original <see cref="UIElement.RenderTransform"/> can be preserved.
        /// </summary>
        /// <param name="duration"> Time of operation in which the location of this element will be changed, with respect to default <see cref="UIElement.RenderTransformOrigin"/>.</param>
        /// <param name="x">Value of X axis location offset. Null to not animate X axis location.</param>
        /// <param name="y">Value of Y axis location offset. Null to not animate Y axis location.</param>
        /// <param name="xEasingFunction">Easing function for X axis animation. Null-pointer-ignored if not animated X axis. Use null value to use linear easing.</param>
        /// <param name="yEasingFunction">Easing function for Y axis animation. Null-pointer-ignored if not animated Y axis. Use null value to use linear easing.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingRenderTranslationSlideTo(Duration duration, double? x = null, double? y = null, IEasingFunction xEasingFunction = null, IEasingFunction yEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            if (x != null || y != null)
            {
                // This is the same as the linear version: an existing TranslateTransform in the
                // RenderTransform is reused, otherwise one is added at build time.
                TranslateTransform transform = ControlsHelper.FindOrAddRenderTransform<TranslateTransform>(associatedFrameworkElement);

                DependencyObject animatedFrameworkElement = this.FindAssociatedFrameworkElement() ?? this.FindAssociatedFrameworkContentElement();

                // An existing key for the transform is reused before a new name is registered.
                string transformName = transform.FindResourceKey(animatedFrameworkElement);
                if (transformName == null)
                {
                    transformName = associatedFrameworkElement.Name + ResourceEN.GENERIC_RENDER_TRANSFORM_NAME + nameof(TranslateTransform);
                    (animatedFrameworkElement as FrameworkElement).RegisterName(transformName, transform);
                }

                ParallelTimeline parallel = new ParallelTimeline();

                if (x != null)
                {
                    // The single 100% frame starts from the transform's current X when the step
                    // begins. There is no fixed start value.
                    DoubleAnimationUsingKeyFrames lsa = new DoubleAnimationUsingKeyFrames();
                    // A null X easing function gives a linear key frame.
                    if (xEasingFunction != null)
                        lsa.KeyFrames.Add(new EasingDoubleKeyFrame(x ?? 0, KeyTime.FromPercent(1), xEasingFunction));
                    else
                        lsa.KeyFrames.Add(new LinearDoubleKeyFrame(x ?? 0, KeyTime.FromPercent(1)));


                    lsa.Duration = duration;
                    lsa.FillBehavior = fillBehavior;

                    Storyboard.SetTargetProperty(lsa, new PropertyPath(TranslateTransform.XProperty));
                    // The child target name points at the transform and overrides the element name
                    // set on the wrapper.
                    Storyboard.SetTargetName(lsa, transformName);

                    if (fillBehavior == FillBehavior.Stop)
                    {
                        // The end offset is kept on the transform after a Stop animation ends.
                        lsa.Completed += (s, e) => transform.X = x ?? 0;
                    }

                    parallel.Children.Add(lsa);
                }

                if (y != null)
                {
                    DoubleAnimationUsingKeyFrames lsa = new DoubleAnimationUsingKeyFrames();
                    // A null Y easing function gives a linear key frame.
                    if (yEasingFunction != null)
                        lsa.KeyFrames.Add(new EasingDoubleKeyFrame(y ?? 0, KeyTime.FromPercent(1), yEasingFunction));
                    else
                        lsa.KeyFrames.Add(new LinearDoubleKeyFrame(y ?? 0, KeyTime.FromPercent(1)));


                    lsa.Duration = duration;

                    lsa.FillBehavior = fillBehavior;
                    Storyboard.SetTargetProperty(lsa, new PropertyPath(TranslateTransform.YProperty));
                    // The child target name points at the transform and overrides the element name
                    // set on the wrapper.
                    Storyboard.SetTargetName(lsa, transformName);

                    if (fillBehavior == FillBehavior.Stop)
                    {
                        // The end offset is kept on the transform after a Stop animation ends.
                        lsa.Completed += (s, e) => transform.Y = y ?? 0;
                    }

                    parallel.Children.Add(lsa);
                }

                // X and Y are always added as one wrapped step, even when only one axis is
                // animated.
                if (parallel.Children.Count > 0)
                    this.Add(parallel);
            }
            return this;
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="UIElement.RenderTransform"/> <see cref="ScaleTransform.ScaleX"/> and <see cref="ScaleTransform.ScaleY"/> values with linear ease.<br/>
        /// Method attempts to change existing <see cref="ScaleTransform"/> (if exists) instead of overwriting and creating new <see cref="ScaleTransform"/>, so original <see cref="UIElement.RenderTransform"/> can be preserved.<br/>
        /// If you want to scalre <see cref="FrameworkElement"/> as <see cref="UIElement.RenderTransform"/> affects layout, see <see cref="LinearLayoutScaleTo"/>.<br/>
        /// </summary>
        /// <param name="milisecondsDuration">Time of operation in which the scale of this element will be changed, with respect to default <see cref="UIElement.RenderTransformOrigin"/>.</param>
        /// <param name="scaleX">Value of X axis scale. Null to not animate X axis scale.</param>
        /// <param name="scaleY">Value of Y axis scale. Null to not animate Y axis scale.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList LinearRenderScaleTo(int milisecondsDuration, double? scaleX = null, double? scaleY = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return LinearRenderScaleTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), scaleX, scaleY, fillBehavior);
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="UIElement.RenderTransform"/> <see cref="ScaleTransform.ScaleX"/> and <see cref="ScaleTransform.ScaleY"/> values with linear ease.<br/>
        /// Method attempts to change existing <see cref="ScaleTransform"/> (if exists) instead of overwriting and creating new <see cref="ScaleTransform"/>, so original <see cref="UIElement.RenderTransform"/> can be preserved.<br/>
        /// If you want to scalre <see cref="FrameworkElement"/> as <see cref="UIElement.RenderTransform"/> affects layout, see <see cref="LinearLayoutScaleTo(Duration, double?, double?, FillBehavior)"/>.
        /// </summary>
        /// <param name="duration"> Time of operation in which the scale of this element will be changed, with respect to default <see cref="UIElement.RenderTransformOrigin"/>.</param>
        /// <param name="scaleX">Value of X axis scale. Null to not animate X axis scale.</param>
        /// <param name="scaleY">Value of Y axis scale. Null to not animate Y axis scale.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList LinearRenderScaleTo(Duration duration, double? scaleX = null, double? scaleY = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // When both scale values are null, no transform is found or added and nothing is
            // queued.
            if (scaleX != null || scaleY != null)
            {
                // The helper reuses or adds a ScaleTransform in the RenderTransform. Render
                // scaling does not change the space the element takes in layout.
                ScaleTransform transform = ControlsHelper.FindOrAddRenderTransform<ScaleTransform>(associatedFrameworkElement);

                DependencyObject animatedFrameworkElement = this.FindAssociatedFrameworkElement() ?? this.FindAssociatedFrameworkContentElement();

                // An existing key for this transform is reused, so repeated scale steps on the
                // same element share one registered name.
                string transformName = transform.FindResourceKey(animatedFrameworkElement);
                if (transformName == null)
                {
                    // The render-transform name suffix is the base of the one used by translation.
                    transformName = associatedFrameworkElement.Name + ResourceEN.GENERIC_RENDER_TRANSFORM_NAME;
                    (animatedFrameworkElement as FrameworkElement).RegisterName(transformName, transform);
                }


                ParallelTimeline parallel = new ParallelTimeline();

                if (scaleX != null)
                {
                    // A scale of 0 is a valid, collapsed value. The null fallback is unreachable
                    // inside this check.
                    DoubleAnimation anim = new DoubleAnimation(scaleX ?? 0, duration);
                    anim.FillBehavior = fillBehavior;
                    Storyboard.SetTargetProperty(anim, new PropertyPath(ScaleTransform.ScaleXProperty));
                    // The child targets the transform by name, which overrides the wrapper's
                    // element name.
                    Storyboard.SetTargetName(anim, transformName);

                    if (fillBehavior == FillBehavior.Stop)
                    {
                        // The end scale is written to the transform so that it persists after a
                        // Stop animation ends.
                        anim.Completed += (s, e) => transform.ScaleX = scaleX ?? 0;
                    }

                    parallel.Children.Add(anim);
                }

                if (scaleY != null)
                {
                    DoubleAnimation anim = new DoubleAnimation(scaleY ?? 0, duration);
                    anim.FillBehavior = fillBehavior;
                    Storyboard.SetTargetProperty(anim, new PropertyPath(ScaleTransform.ScaleYProperty));
                    Storyboard.SetTargetName(anim, transformName);

                    if (fillBehavior == FillBehavior.Stop)
                    {
                        // The end Y scale is written to the transform so that it persists after a
                        // Stop animation ends.
                        anim.Completed += (s, e) => transform.ScaleY = scaleY ?? 0;
                    }

                    parallel.Children.Add(anim);
                }

                // The scale step is always wrapped in a ParallelTimeline, with one or two
                // children.
                if (parallel.Children.Count > 0)
                    this.Add(parallel);
            }
            return this;
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="FrameworkElement.LayoutTransform"/> <see cref="ScaleTransform.ScaleX"/> and <see cref="ScaleTransform.ScaleY"/> values with linear ease.<br/>
        /// Method attempts to change existing <see cref="ScaleTransform"/> (if exists) instead of overwriting and creating new <see cref="ScaleTransform"/>, so original <see cref="UIElement.RenderTransform"/> can be preserved.<br/>
        /// If you want to scalre <see cref="FrameworkElement"/> as <see cref="FrameworkElement.LayoutTransform"/> doesn't affect layout, see <see cref="LinearRenderScaleTo"/>. The same function will scale entire element (with margins) instead.
        /// </summary>
        /// <param name="milisecondsDuration">Time of operation in which the scale of this element will be changed, with respect to default <see cref="UIElement.RenderTransformOrigin"/>.</param>
        /// <param name="scaleX">Value of X axis scale. Null to not animate X axis scale.</param>
        /// <param name="scaleY">Value of Y axis scale. Null to not animate Y axis scale.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList LinearLayoutScaleTo(int milisecondsDuration, double? scaleX = null, double? scaleY = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return LinearLayoutScaleTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), scaleX, scaleY, fillBehavior);
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="FrameworkElement.LayoutTransform"/> <see cref="ScaleTransform.ScaleX"/> and <see cref="ScaleTransform.ScaleY"/> values with linear ease.<br/>
        /// Method attempts to change existing <see cref="ScaleTransform"/> (if exists) instead of overwriting and creating new <see cref="ScaleTransform"/>, so original <see cref="UIElement.RenderTransform"/> can be preserved.<br/>
        /// If you want to scalre <see cref="FrameworkElement"/> as <see cref="FrameworkElement.LayoutTransform"/> doesn't affect layout, see <see cref="LinearRenderScaleTo(Duration, double?, double?, FillBehavior)"/>. The same function will scale entire element (with margins) instead.
        /// </summary>
        /// <param name="duration"> Time of operation in which the scale of this element will be changed, with respect to default <see cref="UIElement.RenderTransformOrigin"/>.</param>
        /// <param name="scaleX">Value of X axis scale. Null to not animate X axis scale.</param>
        /// <param name="scaleY">Value of Y axis scale. Null to not animate Y axis scale.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList LinearLayoutScaleTo(Duration duration, double? scaleX = null, double? scaleY = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // When both scale values are null, nothing is looked up or queued.
            if (scaleX != null || scaleY != null)
            {
                // This works on the LayoutTransform, not the RenderTransform. Scaling here changes
                // the element's measured size and moves its neighbours in layout.
                ScaleTransform transform = ControlsHelper.FindOrAddLayoutTransform<ScaleTransform>(associatedFrameworkElement);

                DependencyObject animatedFrameworkElement = this.FindAssociatedFrameworkElement() ?? this.FindAssociatedFrameworkContentElement();

                string transformName = transform.FindResourceKey(animatedFrameworkElement);
                if (transformName == null)
                {
                    // The layout-transform suffix differs from the render one, so a render scale
                    // and a layout scale on the same element get distinct names.
                    transformName = associatedFrameworkElement.Name + ResourceEN.GENERIC_LAYOUT_TRANSFORM_NAME;
                    (animatedFrameworkElement as FrameworkElement).RegisterName(transformName, transform);
                }

                ParallelTimeline parallel = new ParallelTimeline();

                if (scaleX != null)
                {
                    DoubleAnimation anim = new DoubleAnimation(scaleX ?? 0, duration);
                    anim.FillBehavior = fillBehavior;
                    Storyboard.SetTargetProperty(anim, new PropertyPath(ScaleTransform.ScaleXProperty));
                    // The child target name points at the layout ScaleTransform.
                    Storyboard.SetTargetName(anim, transformName);

                    if (fillBehavior == FillBehavior.Stop)
                    {
                        // The end X scale is kept on the layout transform after a Stop animation
                        // ends.
                        anim.Completed += (s, e) => transform.ScaleX = scaleX ?? 0;
                    }

                    parallel.Children.Add(anim);
                }

                if (scaleY != null)
                {
                    DoubleAnimation anim = new DoubleAnimation(scaleY ?? 0, duration);
                    anim.FillBehavior = fillBehavior;
                    Storyboard.SetTargetProperty(anim, new PropertyPath(ScaleTransform.ScaleYProperty));
                    Storyboard.SetTargetName(anim, transformName);

                    if (fillBehavior == FillBehavior.Stop)
                    {
                        // The end Y scale is kept on the layout transform after a Stop animation
                        // ends.
                        anim.Completed += (s, e) => transform.ScaleY = scaleY ?? 0;
                    }

                    parallel.Children.Add(anim);
                }

                // The step is always wrapped, with one or two children.
                if (parallel.Children.Count > 0)
                    this.Add(parallel);
            }
            return this;
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="UIElement.RenderTransform"/> <see cref="ScaleTransform.ScaleX"/> and <see cref="ScaleTransform.ScaleY"/> values with given easing function.<br/>
        /// Method attempts to change existing <see cref="ScaleTransform"/> (if exists) instead of overwriting and creating new <see cref="ScaleTransform"/>, so original <see cref="UIElement.RenderTransform"/> can be preserved.<br/>
        /// If you want to scalre <see cref="FrameworkElement"/> as <see cref="UIElement.RenderTransform"/> affects layout, see <see cref="EasingLayoutScaleTo"/>.
        /// </summary>
        /// <param name="milisecondsDuration">Time of operation in which the scale of this element will be changed, with respect to default <see cref="UIElement.RenderTransformOrigin"/>.</param>
        /// <param name="scaleX">Value of X axis scale. Null to not animate X axis scale.</param>
        /// <param name="scaleY">Value of Y axis scale. Null to not animate Y axis scale.</param>
        /// <param name="uniformEasingFunction">Function used to describe easing. Null value to use linear easing.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingRenderScaleTo(int milisecondsDuration, double? scaleX = null, double? scaleY = null, IEasingFunction uniformEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // The single easing function is used for both axes. A null value means linear.
            return EasingRenderScaleTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), scaleX, scaleY, uniformEasingFunction, uniformEasingFunction, fillBehavior);
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="UIElement.RenderTransform"/> <see cref="ScaleTransform.ScaleX"/> and <see cref="ScaleTransform.ScaleY"/> values with given easing function.<br/>
        /// Method attempts to change existing <see cref="ScaleTransform"/> (if exists) instead of overwriting and creating new <see cref="ScaleTransform"/>, so original <see cref="UIElement.RenderTransform"/> can be preserved.<br/>
        /// If you want to scalre <see cref="FrameworkElement"/> as <see cref="UIElement.RenderTransform"/> affects layout, see <see cref="EasingLayoutScaleTo(Duration, double?, double?, IEasingFunction, FillBehavior)"/>.
        /// </summary>
        /// <param name="duration"> Time of operation in which the scale of this element will be changed, with respect to default <see cref="UIElement.RenderTransformOrigin"/>.</param>
        /// <param name="scaleX">Value of X axis scale. Null to not animate X axis scale.</param>
        /// <param name="scaleY">Value of Y axis scale. Null to not animate Y axis scale.</param>
        /// <param name="uniformEasingFunction">Function used to describe easing. Null value to use linear easing.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingRenderScaleTo(Duration duration, double? scaleX = null, double? scaleY = null, IEasingFunction uniformEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // The same easing function is passed for both axes.
            return EasingRenderScaleTo(duration, scaleX, scaleY, uniformEasingFunction, uniformEasingFunction, fillBehavior);
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="UIElement.RenderTransform"/> <see cref="ScaleTransform.ScaleX"/> and <see cref="ScaleTransform.ScaleY"/> values with given easing function.<br/>
        /// Method attempts to change existing <see cref="ScaleTransform"/> (if exists) instead of overwriting and creating new <see cref="ScaleTransform"/>, so original <see cref="UIElement.RenderTransform"/> can be preserved.<br/>
        /// If you want to scalre <see cref="FrameworkElement"/> as <see cref="UIElement.RenderTransform"/> affects layout, see <see cref="EasingLayoutScaleTo"/>.
        /// </summary>
        /// <param name="milisecondsDuration">Time of operation in which the scale of this element will be changed, with respect to default <see cref="UIElement.RenderTransformOrigin"/>.</param>
        /// <param name="scaleX">Value of X axis scale. Null to not animate X axis scale.</param>
        /// <param name="scaleY">Value of Y axis scale. Null to not animate Y axis scale.</param>
        /// <param name="scaleXEasingFunction">Function used to describe easing on X axis scale. Null-pointer-ignored if not animating X axis scale. Use null value to use linear easing.</param>
        /// <param name="scaleYEasingFunction">Function used to describe easing on Y axis scale. Null-pointer-ignored if not animating Y axis scale. Use null value to use linear easing.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingRenderScaleTo(int milisecondsDuration, double? scaleX = null, double? scaleY = null, IEasingFunction scaleXEasingFunction = null, IEasingFunction scaleYEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return EasingRenderScaleTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), scaleX, scaleY, scaleXEasingFunction, scaleYEasingFunction, fillBehavior);
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="UIElement.RenderTransform"/> <see cref="ScaleTransform.ScaleX"/> and <see cref="ScaleTransform.ScaleY"/> values with given easing function.<br/>
        /// Method attempts to change existing <see cref="ScaleTransform"/> (if exists) instead of overwriting and creating new <see cref="ScaleTransform"/>, so original <see cref="UIElement.RenderTransform"/> can be preserved.<br/>
        /// If you want to scalre <see cref="FrameworkElement"/> as <see cref="UIElement.RenderTransform"/> affects layout, see <see cref="EasingLayoutScaleTo"/>.
        /// </summary>
        /// <param name="duration">Time of operation in which the scale of this element will be changed, with respect to default <see cref="UIElement.RenderTransformOrigin"/>.</param>
        /// <param name="scaleX">Value of X axis scale. Null to not animate X axis scale.</param>
        /// <param name="scaleY">Value of Y axis scale. Null to not animate Y axis scale.</param>
        /// <param name="scaleXEasingFunction">Function used to describe easing on X axis scale. Null-pointer-ignored if not animating X axis scale. Use null value to use linear easing.</param>
        /// <param name="scaleYEasingFunction">Function used to describe easing on Y axis scale. Null-pointer-ignored if not animating Y axis scale. Use null value to use linear easing.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingRenderScaleTo(Duration duration, double? scaleX = null, double? scaleY = null, IEasingFunction scaleXEasingFunction = null, IEasingFunction scaleYEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            if (scaleX != null || scaleY != null)
            {
                // An existing render ScaleTransform is reused, otherwise one is added while the
                // list is being built.
                ScaleTransform transform = ControlsHelper.FindOrAddRenderTransform<ScaleTransform>(associatedFrameworkElement);

                DependencyObject animatedFrameworkElement = this.FindAssociatedFrameworkElement() ?? this.FindAssociatedFrameworkContentElement();

                // An existing key for the transform is reused before a new name is registered.
                string transformName = transform.FindResourceKey(animatedFrameworkElement);
                if (transformName == null)
                {
                    transformName = associatedFrameworkElement.Name + ResourceEN.GENERIC_RENDER_TRANSFORM_NAME;
                    (animatedFrameworkElement as FrameworkElement).RegisterName(transformName, transform);
                }


                ParallelTimeline parallel = new ParallelTimeline();

                if (scaleX != null)
                {
                    // The single 100% frame starts from the current scale when the step begins.
                    DoubleAnimationUsingKeyFrames anim = new DoubleAnimationUsingKeyFrames();
                    if (scaleXEasingFunction != null)
                        anim.KeyFrames.Add(new EasingDoubleKeyFrame(scaleX ?? 0, KeyTime.FromPercent(1), scaleXEasingFunction));
                    else
                        anim.KeyFrames.Add(new LinearDoubleKeyFrame(scaleX ?? 0, KeyTime.FromPercent(1)));


                    anim.Duration = duration;

                    anim.FillBehavior = fillBehavior;
                    // A path with the "(0)" placeholder resolves to the same ScaleX property as
                    // passing the dependency property directly.
                    Storyboard.SetTargetProperty(anim, new PropertyPath("(0)", ScaleTransform.ScaleXProperty));
                    Storyboard.SetTargetName(anim, transformName);

                    if (fillBehavior == FillBehavior.Stop)
                    {
                        // The end X scale is kept on the transform after a Stop animation ends.
                        anim.Completed += (s, e) => transform.ScaleX = scaleX ?? 0;
                    }

                    parallel.Children.Add(anim);
                }

                if (scaleY != null)
                {
                    DoubleAnimationUsingKeyFrames anim = new DoubleAnimationUsingKeyFrames();
                    if (scaleYEasingFunction != null)
                        anim.KeyFrames.Add(new EasingDoubleKeyFrame(scaleY ?? 0, KeyTime.FromPercent(1), scaleYEasingFunction));
                    else
                        anim.KeyFrames.Add(new LinearDoubleKeyFrame(scaleY ?? 0, KeyTime.FromPercent(1)));


                    anim.Duration = duration;

                    anim.FillBehavior = fillBehavior;
                    // The "(0)" placeholder is resolved from the ScaleY property that follows it.
                    Storyboard.SetTargetProperty(anim, new PropertyPath("(0)", ScaleTransform.ScaleYProperty));
                    Storyboard.SetTargetName(anim, transformName);

                    if (fillBehavior == FillBehavior.Stop)
                    {
                        // The end Y scale is kept on the transform after a Stop animation ends.
                        anim.Completed += (s, e) => transform.ScaleY = scaleY ?? 0;
                    }

                    parallel.Children.Add(anim);
                }

                // The step is always wrapped, even for a single axis.
                if (parallel.Children.Count > 0)
                    this.Add(parallel);
            }
            return this;
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="FrameworkElement.LayoutTransform"/> <see cref="ScaleTransform.ScaleX"/> and <see cref="ScaleTransform.ScaleY"/> values with given easing function.<br/>
        /// Method attempts to change existing <see cref="ScaleTransform"/> (if exists) instead of overwriting and creating new <see cref="ScaleTransform"/>, so original <see cref="UIElement.RenderTransform"/> can be preserved.<br/>
        /// If you want to scalre <see cref="FrameworkElement"/> as <see cref="UIElement.RenderTransform"/> affects layout, see <see cref="EasingRenderScaleTo"/>.
        /// </summary>
        /// <param name="milisecondsDuration">Time of operation in which the scale of this element will be changed, with respect to default <see cref="UIElement.RenderTransformOrigin"/>.</param>
        /// <param name="scaleX">Value of X axis scale. Null to not animate X axis scale.</param>
        /// <param name="scaleY">Value of Y axis scale. Null to not animate Y axis scale.</param>
        /// <param name="uniformEasingFunction">Function used to describe easing. Null value to use linear easing.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingLayoutScaleTo(int milisecondsDuration, double? scaleX = null, double? scaleY = null, IEasingFunction uniformEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // The single easing function is used for both axes of the layout scale.
            return EasingLayoutScaleTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), scaleX, scaleY, uniformEasingFunction, uniformEasingFunction, fillBehavior);
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="FrameworkElement.LayoutTransform"/> <see cref="ScaleTransform.ScaleX"/> and <see cref="ScaleTransform.ScaleY"/> values with given easing function.<br/>
        /// Method attempts to change existing <see cref="ScaleTransform"/> (if exists) instead of overwriting and creating new <see cref="ScaleTransform"/>, so original <see cref="UIElement.RenderTransform"/> can be preserved.<br/>
        /// If you want to scalre <see cref="FrameworkElement"/> as <see cref="UIElement.RenderTransform"/> affects layout, see <see cref="EasingRenderScaleTo"/>.
        /// </summary>
        /// <param name="duration"> Time of operation in which the scale of this element will be changed, with respect to default <see cref="UIElement.RenderTransformOrigin"/>.</param>
        /// <param name="scaleX">Value of X axis scale. Null to not animate X axis scale.</param>
        /// <param name="scaleY">Value of Y axis scale. Null to not animate Y axis scale.</param>
        /// <param name="uniformEasingFunction">Function used to describe easing. Null value to use linear easing.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingLayoutScaleTo(Duration duration, double? scaleX = null, double? scaleY = null, IEasingFunction uniformEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // The same easing function is passed for both axes.
            return EasingLayoutScaleTo(duration, scaleX, scaleY, uniformEasingFunction, uniformEasingFunction, fillBehavior);
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="FrameworkElement.LayoutTransform"/> <see cref="ScaleTransform.ScaleX"/> and <see cref="ScaleTransform.ScaleY"/> values with given easing function.<br/>
        /// Method attempts to change existing <see cref="ScaleTransform"/> (if exists) instead of overwriting and creating new <see cref="ScaleTransform"/>, so original <see cref="UIElement.RenderTransform"/> can be preserved.<br/>
        /// If you want to scalre <see cref="FrameworkElement"/> as <see cref="UIElement.RenderTransform"/> affects layout, see <see cref="EasingRenderScaleTo"/>.
        /// </summary>
        /// <param name="milisecondsDuration">Time of operation in which the scale of this element will be changed, with respect to default <see cref="UIElement.RenderTransformOrigin"/>.</param>
        /// <param name="scaleX">Value of X axis scale. Null to not animate X axis scale.</param>
        /// <param name="scaleY">Value of Y axis scale. Null to not animate Y axis scale.</param>
        /// <param name="scaleXEasingFunction">Function used to describe easing on X axis scale. Null-pointer-ignored if not animating X axis scale. Use null value to use linear easing.</param>
        /// <param name="scaleYEasingFunction">Function used to describe easing on Y axis scale. Null-pointer-ignored if not animating Y axis scale. Use null value to use linear easing.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingLayoutScaleTo(int milisecondsDuration, double? scaleX = null, double? scaleY = null, IEasingFunction scaleXEasingFunction = null, IEasingFunction scaleYEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return EasingLayoutScaleTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), scaleX, scaleY, scaleXEasingFunction, scaleYEasingFunction, fillBehavior);
        }

        /// <summary>
        /// Creates animation changing associated <see cref="FrameworkElement"/> <see cref="FrameworkElement.LayoutTransform"/> <see cref="ScaleTransform.ScaleX"/> and <see cref="ScaleTransform.ScaleY"/> values with given easing function.<br/>
        /// Method attempts to change existing <see cref="ScaleTransform"/> (if exists) instead of overwriting and creating new <see cref="ScaleTransform"/>, so original <see cref="UIElement.RenderTransform"/> can be preserved.<br/>
        /// If you want to scalre <see cref="FrameworkElement"/> as <see cref="UIElement.RenderTransform"/> affects layout, see <see cref="EasingRenderScaleTo"/>.
        /// </summary>
        /// <param name="duration">Time of operation in which the scale of this element will be changed, with respect to default <see cref="UIElement.RenderTransformOrigin"/>.</param>
        /// <param name="scaleX">Value of X axis scale. Null to not animate X axis scale.</param>
        /// <param name="scaleY">Value of Y axis scale. Null to not animate Y axis scale.</param>
        /// <param name="scaleXEasingFunction">Function used to describe easing on X axis scale. Null-pointer-ignored if not animating X axis scale. Use null value to use linear easing.</param>
        /// <param name="scaleYEasingFunction">Function used to describe easing on Y axis scale. Null-pointer-ignored if not animating Y axis scale. Use null value to use linear easing.</param>
        /// <param name="fillBehavior">Determines how timeline will behave when it is outside its active period.</param>
        /// <returns> This instance of <see cref="PinnedToElementTimelineList"/> for a fluent interface.</returns>
        public PinnedToElementTimelineList EasingLayoutScaleTo(Duration duration, double? scaleX = null, double? scaleY = null, IEasingFunction scaleXEasingFunction = null, IEasingFunction scaleYEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            if (scaleX != null || scaleY != null)
            {
                // An existing ScaleTransform in the LayoutTransform is reused, otherwise one is
                // added. Its changes affect layout.
                ScaleTransform transform = ControlsHelper.FindOrAddLayoutTransform<ScaleTransform>(associatedFrameworkElement);

                DependencyObject animatedFrameworkElement = this.FindAssociatedFrameworkElement() ?? this.FindAssociatedFrameworkContentElement();

                string transformName = transform.FindResourceKey(animatedFrameworkElement);
                if (transformName == null)
                {
                    // Layout scale names use the layout suffix, kept apart from render scale
                    // names.
                    transformName = associatedFrameworkElement.Name + ResourceEN.GENERIC_LAYOUT_TRANSFORM_NAME;
                    (animatedFrameworkElement as FrameworkElement).RegisterName(transformName, transform);
                }


                ParallelTimeline parallel = new ParallelTimeline();

                if (scaleX != null)
                {
                    DoubleAnimationUsingKeyFrames anim = new DoubleAnimationUsingKeyFrames();
                    if (scaleXEasingFunction != null)
                        anim.KeyFrames.Add(new EasingDoubleKeyFrame(scaleX ?? 0, KeyTime.FromPercent(1), scaleXEasingFunction));
                    else
                        anim.KeyFrames.Add(new LinearDoubleKeyFrame(scaleX ?? 0, KeyTime.FromPercent(1)));


                    anim.Duration = duration;

                    anim.FillBehavior = fillBehavior;
                    // The "(0)" placeholder is resolved from the ScaleX property that follows it.
                    Storyboard.SetTargetProperty(anim, new PropertyPath("(0)", ScaleTransform.ScaleXProperty));
                    Storyboard.SetTargetName(anim, transformName);

                    if (fillBehavior == FillBehavior.Stop)
                    {
                        // The end X scale is kept on the layout transform after a Stop animation
                        // ends.
                        anim.Completed += (s, e) => transform.ScaleX = scaleX ?? 0;
                    }

                    parallel.Children.Add(anim);
                }

                if (scaleY != null)
                {
                    DoubleAnimationUsingKeyFrames anim = new DoubleAnimationUsingKeyFrames();
                    if (scaleYEasingFunction != null)
                        anim.KeyFrames.Add(new EasingDoubleKeyFrame(scaleY ?? 0, KeyTime.FromPercent(1), scaleYEasingFunction));
                    else
                        anim.KeyFrames.Add(new LinearDoubleKeyFrame(scaleY ?? 0, KeyTime.FromPercent(1)));


                    anim.Duration = duration;

                    anim.FillBehavior = fillBehavior;
                    Storyboard.SetTargetProperty(anim, new PropertyPath("(0)", ScaleTransform.ScaleYProperty));
                    Storyboard.SetTargetName(anim, transformName);

                    if (fillBehavior == FillBehavior.Stop)
                    {
                        // The end Y scale is kept on the layout transform after a Stop animation
                        // ends.
                        anim.Completed += (s, e) => transform.ScaleY = scaleY ?? 0;
                    }

                    parallel.Children.Add(anim);
                }

                // The step is always added as one wrapped ParallelTimeline.
                if (parallel.Children.Count > 0)
                    this.Add(parallel);
            }
            return this;
        }

        #region Hooking for registering in View resources to preserve Name(s)

        /// <summary>
        /// Every timeline that enters the list passes through this override, so each one targets
        /// the associated element by its registered name. Transform animations set their own target
        /// name on the inner children, and in a storyboard a name set on a child timeline takes
        /// precedence over the one on its parent ParallelTimeline. That is why the parallel wrapper
        /// can carry the element name while its children still reach the transform.
        /// </summary>
        public override void Add(Timeline item)
        {
            // This overwrites any target name the caller already set on the top-level item. Only
            // nested children keep their own names, so a custom timeline meant for another object
            // has to be wrapped in a ParallelTimeline.
            Storyboard.SetTargetName(item, associatedFrameworkElementName);
            base.Add(item);
        }

        /// <summary>
        /// This applies the same naming rule as Add to each timeline in the range. The name is read
        /// once into a local, so every item in the range gets the same value.
        /// </summary>
        public override void AddRange(IEnumerable<Timeline> collection)
        {
            string targetName = associatedFrameworkElementName;
            // The collection is enumerated here and again by the base call. A lazily built
            // sequence that yields new Timeline objects on each pass would reach the base list
            // without the target name set.
            foreach (Timeline item in collection)
                Storyboard.SetTargetName(item, targetName);
            base.AddRange(collection);
        }

        /// <summary>
        /// This gives inserted timelines the same naming rule as Add. Position in the list does not
        /// change the target.
        /// </summary>
        public override void Insert(int index, Timeline item)
        {
            Storyboard.SetTargetName(item, associatedFrameworkElementName);
            base.Insert(index, item);
        }

        /// <summary>
        /// This applies the same naming rule as AddRange, for an insert at a position. The
        /// collection is enumerated twice, so it should produce the same Timeline instances each
        /// time.
        /// </summary>
        public override void InsertRange(int index, IEnumerable<Timeline> collection)
        {
            string targetName = associatedFrameworkElementName;
            foreach (Timeline item in collection)
                Storyboard.SetTargetName(item, targetName);
            base.InsertRange(index, collection);
        }

        #endregion
    }
}
