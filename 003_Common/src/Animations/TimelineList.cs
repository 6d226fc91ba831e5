/*
 * Collects WPF timelines into a list and turns them into a Storyboard, either as given or laid end
 * to end. Instance properties hold storyboard settings, a target object and a completion handler,
 * and only Begin and BeginSequential read them. The Combine methods merge lists into a fresh list.
 * The sequential paths do more: they rewrite the BeginTime of the timelines they receive, so those
 * Timeline objects are changed in place and stay changed afterwards. The conversion operators link
 * the list to Storyboard in both directions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Controls;

namespace Common.Animations
{
    /// <summary>
    /// LikStorryboard
    /// </summary>
    public class TimelineList : ObservableList<Timeline>
    {
        public TimelineList()
        {
        }

        /// <summary>
        /// Automatic lets the storyboard take its length from its children; fields without an
        /// initializer start at their type's default value.
        /// </summary>
        private Duration duration = Duration.Automatic;
        public Duration Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        /// <summary>
        /// Zero, a repeat count of 1 and a speed of 1 match the defaults the ToStoryboard overloads
        /// use.
        /// </summary>
        private TimeSpan? beginTime = TimeSpan.Zero;
        public TimeSpan? BeginTime
        {
            get { return beginTime; }
            set { beginTime = value; }
        }

        private FillBehavior fillBehavior;
        public FillBehavior FillBehavior
        {
            get { return fillBehavior; }
            set { fillBehavior = value; }
        }

        private RepeatBehavior repeatBehavior = new RepeatBehavior(1d);
        public RepeatBehavior RepeatBehavior
        {
            get { return repeatBehavior; }
            set { repeatBehavior = value; }
        }

        private SlipBehavior slipBehavior;
        public SlipBehavior SlipBehavior
        {
            get { return slipBehavior; }
            set { slipBehavior = value; }
        }

        private double accelerationRatio;
        public double AccelerationRatio
        {
            get { return accelerationRatio; }
            set { accelerationRatio = value; }
        }

        private bool autoReverse;
        public bool AutoReverse
        {
            get { return autoReverse; }
            set { autoReverse = value; }
        }

        private double decelerationRatio;
        public double DecelerationRatio
        {
            get { return decelerationRatio; }
            set { decelerationRatio = value; }
        }

        /// <summary>
        /// Null leaves the frame rate to WPF's default, since it is passed unchanged to
        /// Timeline.SetDesiredFrameRate.
        /// </summary>
        private int? desiredFrameRate;
        public int? DesiredFrameRate
        {
            get { return desiredFrameRate; }
            set { desiredFrameRate = value; }
        }

        private double speedRatio = 1d;
        public double SpeedRatio
        {
            get { return speedRatio; }
            set { speedRatio = value; }
        }

        /// <summary>
        /// Backing delegate for OnCompleted; Begin and BeginSequential use it only when they are
        /// called without a handler of their own.
        /// </summary>
        private EventHandler onCompleted;
        public event EventHandler OnCompleted
        {
            add
            {
                // Lock-free subscribe: it reads the current delegate and builds the combined one.
                // It swaps that in only if onCompleted still holds the value that was read. If
                // another thread changed it in between, CompareExchange returns the newer value
                // and the loop retries on that.
                EventHandler comparand;
                EventHandler impl = onCompleted;
                do
                {
                    comparand = impl;
                    EventHandler combined = (EventHandler)System.Delegate.Combine(comparand, value);
                    impl = System.Threading.Interlocked.CompareExchange(ref onCompleted, combined, comparand);
                }
                while ((object)impl != (object)comparand);
            }
            remove
            {
                // Same compare-and-swap retry as add, with Delegate.Remove in place of Combine, so
                // a concurrent add or remove is not lost.
                EventHandler comparand;
                EventHandler impl = onCompleted;
                do
                {
                    comparand = impl;
                    EventHandler remaining = (EventHandler)System.Delegate.Remove(comparand, value);
                    impl = System.Threading.Interlocked.CompareExchange(ref onCompleted, remaining, comparand);
                }
                while ((object)impl != (object)comparand);
            }
        }

        /// <summary>
        /// Begin and BeginSequential only start the storyboard when this is a FrameworkElement or a
        /// FrameworkContentElement.
        /// </summary>
        private DependencyObject containingObject;
        public DependencyObject ContainingObject
        {
            get { return containingObject; }
            set { containingObject = value; }
        }

        /// <summary>
        /// Passed as the last argument of Storyboard.Begin; in WPF the started storyboard can only
        /// be paused, stopped or seeked through the containing object when this is true.
        /// </summary>
        private bool isControlable;
        public bool IsControlable
        {
            get { return isControlable; }
            set { isControlable = value; }
        }

        private HandoffBehavior handoffBehavior;
        public HandoffBehavior HandoffBehavior
        {
            get { return handoffBehavior; }
            set { handoffBehavior = value; }
        }

        /// <summary>
        /// Used only when ContainingObject is a FrameworkElement.
        /// </summary>
        private FrameworkTemplate frameworkTemplate;
        public FrameworkTemplate FrameworkTemplate
        {
            get { return frameworkTemplate; }
            set { frameworkTemplate = value; }
        }

        /// <summary>
        /// Добавление своей анимации в серию
        /// </summary>
        /// <param name="timeline">Анимация</param>
        /// <param name="targetProperty">Свойство на которое будет действовать анимция</param>
        public TimelineList ApplyCustomTimeline(Timeline timeline, PropertyPath targetProperty = null, EventHandler onCompleted = null)
        {
            // A null targetProperty leaves any target property already set on the timeline as it
            // is.
            if (targetProperty != null) Storyboard.SetTargetProperty(timeline, targetProperty);
            // The handler is attached to this timeline alone, so it fires when this child
            // completes, not when the whole storyboard does. Returning this allows calls to be
            // chained.
            if (onCompleted != null) timeline.Completed += onCompleted;
            Add(timeline);
            return this;
        }

        /// <summary>
        /// The integer is taken as milliseconds, e.g. 500 gives a Duration of 0.5 seconds.
        /// </summary>
        public TimelineList Wait(int milisecondsDuration, FillBehavior fillBehavior = FillBehavior.HoldEnd) => Wait(new Duration(new TimeSpan(0, 0, 0, 0, milisecondsDuration)), fillBehavior);
        public TimelineList Wait(Duration duration, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // An empty ParallelTimeline that only occupies time: in a sequential storyboard the
            // next child starts after it, which makes it a pause. The fillBehavior argument is not
            // applied to it.
            var timeline = new ParallelTimeline();
            timeline.Duration = duration;
            Add(timeline);
            return this;
        }

        #region Combine

        /// <summary>
        /// Returns a new list; this instance is left unchanged.
        /// </summary>
        public TimelineList Combine(TimelineList list)
        {
            return Combine(this, list);
        }
        public static TimelineList Combine(TimelineList list1, TimelineList list2)
        {
            // The result is built with constructor defaults, so settings such as Duration,
            // ContainingObject or OnCompleted on the input lists are not carried over. Each whole
            // list is passed to the base list's Add.
            var res = new TimelineList();
            res.Add(list1);
            res.Add(list2);

            return res;
        }
        public static TimelineList Combine(params TimelineList[] lists)
        {
            var res = new TimelineList();
            for (int i = 0; i < lists.Length; i++)
                res.Add(lists[i]);

            return res;
        }

        #endregion Combine

        #region CombineSequantial

        public TimelineList CombineSequantial(TimelineList list)
        {
            return CombineSequantial(this, list);
        }
        public static TimelineList CombineSequantial(TimelineList list1, TimelineList list2)
        {
            var res = new TimelineList();
            res.Add(list1);
            // The offset is list1's length as CalculateDuration reports it.
            var list1duration = list1.CalculateDuration();
            for (int i = 0; i < list2.Count; i++)
            {
                TimeSpan? nextTimeline = list2[i].BeginTime;
                // Timelines whose BeginTime is null are skipped and keep null. The others are
                // shifted in place, e.g. list1 lasting 2 s and a list2 item beginning at 0.5 s
                // gives 2.5 s. Because the list2 timelines themselves are changed, combining the
                // same list2 again shifts it a second time.
                if (nextTimeline.HasValue)
                {
                    Timeline timeline = list2[i];
                    TimeSpan value = nextTimeline.Value;
                    timeline.BeginTime = value + list1duration;
                }
            }

            res.Add(list2);
            return res;
        }
        public static TimelineList CombineSequantial(params TimelineList[] lists)
        {
            var res = new TimelineList();
            // Running start offset; the first list is shifted by zero.
            var storyboardDuration = TimeSpan.Zero;
            for (int l = 0; l < lists.Length; l++)
            {
                // Read before this list's begin times are moved, and added to the offset only
                // after the list is stored. With lists lasting 1 s, 2 s and 3 s, the second is
                // shifted by 1 s and the third by 3 s.
                var listDuration = lists[l].CalculateDuration();
                for (int i = 0; i < lists[l].Count; i++)
                {
                    TimeSpan? nextTimeline = lists[l][i].BeginTime;
                    if (nextTimeline.HasValue)
                    {
                        Timeline timeline = lists[l][i];
                        TimeSpan value = nextTimeline.Value;
                        timeline.BeginTime = value + storyboardDuration;
                    }
                }

                res.Add(lists[l]);
                storyboardDuration = storyboardDuration + listDuration;
            }

            return res;
        }

        #endregion CombineSequantial

        #region ToStoryboard

        public Storyboard ToStoryboard(EventHandler onCompleted = null)
        {
            // Uses fixed defaults, not the instance's settings; the implicit conversion to
            // Storyboard goes through here too.
            return ToStoryboard(Duration.Automatic, onCompleted);
        }
        public Storyboard ToStoryboard(Duration duration, EventHandler onCompleted = null)
        {
            return ToStoryboard(duration, FillBehavior.HoldEnd, onCompleted);
        }
        public Storyboard ToStoryboard(Duration duration, FillBehavior fillBehavior, EventHandler onCompleted = null)
        {
            return ToStoryboard(duration, fillBehavior, new RepeatBehavior(1d), onCompleted);
        }
        public Storyboard ToStoryboard(Duration duration, RepeatBehavior repeatBehavior, EventHandler onCompleted = null)
        {
            return ToStoryboard(duration, FillBehavior.HoldEnd, repeatBehavior, onCompleted);
        }
        public Storyboard ToStoryboard(Duration duration, FillBehavior fillBehavior, RepeatBehavior repeatBehavior, EventHandler onCompleted = null)
        {
            return ToStoryboard(duration, TimeSpan.Zero, fillBehavior, repeatBehavior, SlipBehavior.Grow, 0, false, 0, null, 1d, onCompleted);

        }
        /// <summary>
        /// Copies the settings of an existing storyboard but not its children, which come from this
        /// list. copySettingsFrom must not be null.
        /// </summary>
        public Storyboard ToStoryboard(Storyboard copySettingsFrom, EventHandler onCompleted = null)
        {
            return ToStoryboard(
                copySettingsFrom.Duration,
                copySettingsFrom.BeginTime,
                copySettingsFrom.FillBehavior,
                copySettingsFrom.RepeatBehavior,
                copySettingsFrom.SlipBehavior,
                copySettingsFrom.AccelerationRatio,
                copySettingsFrom.AutoReverse,
                copySettingsFrom.DecelerationRatio,
                Timeline.GetDesiredFrameRate(copySettingsFrom),
                copySettingsFrom.SpeedRatio,
                onCompleted);
        }
        public Storyboard ToStoryboard(Duration duration,
           TimeSpan? beginTime,
           FillBehavior fillBehavior,
           RepeatBehavior repeatBehavior,
           SlipBehavior slipBehavior = SlipBehavior.Grow,
           double accelerationRatio = 0,
           bool autoReverse = false,
           double decelerationRatio = 0,
           int? desiredFrameRate = null,
           double speedRatio = 1d, EventHandler onCompleted = null)
        {
            var storyboard = new Storyboard();
            storyboard.Duration = duration;
            storyboard.BeginTime = beginTime;
            storyboard.FillBehavior = fillBehavior;
            storyboard.RepeatBehavior = repeatBehavior;
            storyboard.SlipBehavior = slipBehavior;
            storyboard.AccelerationRatio = accelerationRatio;
            storyboard.AutoReverse = autoReverse;
            storyboard.DecelerationRatio = decelerationRatio;
            Timeline.SetDesiredFrameRate(storyboard, desiredFrameRate);
            storyboard.SpeedRatio = speedRatio;

            // The list's own Timeline objects become the storyboard's children, so later changes
            // to them show in the storyboard. Each keeps its own BeginTime, so they run in
            // parallel unless their begin times say otherwise.
            for (int i = 0; i < Count; i++)
                storyboard.Children.Add(this[i]);

            // Attached to the storyboard, so it fires once the whole storyboard completes.
            if (onCompleted != null) storyboard.Completed += onCompleted;
            return storyboard;
        }

        #endregion ToStoryboard

        #region ToSequantialStoryboard

        public Storyboard ToSequentialStoryboard(EventHandler onCompleted = null)
        {
            // Like ToStoryboard, the convenience overloads use fixed defaults rather than the
            // instance's settings.
            return ToSequentialStoryboard(Duration.Automatic, onCompleted);
        }
        public Storyboard ToSequentialStoryboard(Duration duration, EventHandler onCompleted = null)
        {
            return ToSequentialStoryboard(duration, FillBehavior.HoldEnd, onCompleted);
        }
        public Storyboard ToSequentialStoryboard(Duration duration, FillBehavior fillBehavior, EventHandler onCompleted = null)
        {
            return ToSequentialStoryboard(duration, fillBehavior, new RepeatBehavior(1d), onCompleted);
        }
        public Storyboard ToSequentialStoryboard(Duration duration, RepeatBehavior repeatBehavior, EventHandler onCompleted = null)
        {
            return ToSequentialStoryboard(duration, FillBehavior.HoldEnd, repeatBehavior, onCompleted);
        }
        public Storyboard ToSequentialStoryboard(Duration duration, FillBehavior fillBehavior, RepeatBehavior repeatBehavior, EventHandler onCompleted = null)
        {
            return ToSequentialStoryboard(duration, TimeSpan.Zero, fillBehavior, repeatBehavior, SlipBehavior.Grow, 0, false, 0, null, 1d, onCompleted);

        }
        public Storyboard ToSequentialStoryboard(Storyboard copySettingsFrom, EventHandler onCompleted = null)
        {
            return ToSequentialStoryboard(
                copySettingsFrom.Duration,
                copySettingsFrom.BeginTime,
                copySettingsFrom.FillBehavior,
                copySettingsFrom.RepeatBehavior,
                copySettingsFrom.SlipBehavior,
                copySettingsFrom.AccelerationRatio,
                copySettingsFrom.AutoReverse,
                copySettingsFrom.DecelerationRatio,
                Timeline.GetDesiredFrameRate(copySettingsFrom),
                copySettingsFrom.SpeedRatio,
                onCompleted);
        }
        public Storyboard ToSequentialStoryboard(Duration duration,
           TimeSpan? beginTime,
           FillBehavior fillBehavior,
           RepeatBehavior repeatBehavior,
           SlipBehavior slipBehavior = SlipBehavior.Grow,
           double accelerationRatio = 0,
           bool autoReverse = false,
           double decelerationRatio = 0,
           int? desiredFrameRate = null,
           double speedRatio = 1d, EventHandler onCompleted = null)
        {
            var storyboard = new Storyboard();
            storyboard.Duration = duration;
            storyboard.BeginTime = beginTime;
            storyboard.FillBehavior = fillBehavior;
            storyboard.RepeatBehavior = repeatBehavior;
            storyboard.SlipBehavior = slipBehavior;
            storyboard.AccelerationRatio = accelerationRatio;
            storyboard.AutoReverse = autoReverse;
            storyboard.DecelerationRatio = decelerationRatio;
            Timeline.SetDesiredFrameRate(storyboard, desiredFrameRate);
            storyboard.SpeedRatio = speedRatio;

            // Every child's BeginTime is overwritten, including null ones, so each starts when the
            // one before it ends. With durations of 1 s, 0.5 s and 2 s the begin times become 0, 1
            // and 1.5 s. The list's timelines are changed in place.
            var nextStartTime = TimeSpan.Zero;
            for (int i = 0; i < Count; i++)
            {
                this[i].BeginTime = nextStartTime;
                storyboard.Children.Add(this[i]);
                // The running start grows by the value CalculateDuration returns for this child; a
                // Wait entry adds its duration here and so delays the next child.
                nextStartTime = nextStartTime.Add(this[i].CalculateDuration());
            }

            if (onCompleted != null) storyboard.Completed += onCompleted;
            return storyboard;
        }

        #endregion ToSequantialStoryboard

        /// <summary>
        /// Приведение к сторибоарду
        /// </summary>
        public static implicit operator Storyboard(TimelineList timelineList)
        {
            // A null list converts to a null storyboard rather than throwing.
            if (timelineList != null)
                return timelineList.ToStoryboard();
            return null;
        }
        public static explicit operator TimelineList(Storyboard storyboard)
        {
            // The storyboard must not be null, since its Children are read directly. Only the
            // children are taken over; the storyboard's own settings are not copied, and the new
            // list starts with default settings.
            var newTimelineList = new TimelineList();
            newTimelineList.Add(storyboard.Children);
            return newTimelineList;
        }

        public Storyboard Begin(EventHandler onCompleted = null)
        {
            // Unlike ToStoryboard(), this uses the settings stored on the instance. A handler
            // passed in replaces the OnCompleted subscribers instead of adding to them.
            var sb = ToStoryboard(
                this.Duration,
                this.BeginTime,
                this.FillBehavior,
                this.RepeatBehavior,
                this.SlipBehavior,
                this.AccelerationRatio,
                this.AutoReverse,
                this.DecelerationRatio,
                this.DesiredFrameRate,
                this.SpeedRatio,
                onCompleted ?? this.onCompleted);

            var containingElement = this.ContainingObject as FrameworkElement;
            var containingContentElement = this.ContainingObject as FrameworkContentElement;
            // When ContainingObject is null or of another type, the storyboard is built and
            // returned but never started. The caller can still start it on the returned value.
            if (containingElement != null)
                sb.Begin(containingElement, this.frameworkTemplate, this.HandoffBehavior, this.IsControlable);
            else if (containingContentElement != null)
                sb.Begin(containingContentElement, this.HandoffBehavior, this.IsControlable);

            return sb;
        }

        public Storyboard BeginSequential(EventHandler onCompleted = null)
        {
            // Same as Begin, but the children are laid end to end, so their BeginTime values are
            // overwritten as in ToSequentialStoryboard.
            var sb = ToSequentialStoryboard(
                this.Duration,
                this.BeginTime,
                this.FillBehavior,
                this.RepeatBehavior,
                this.SlipBehavior,
                this.AccelerationRatio,
                this.AutoReverse,
                this.DecelerationRatio,
                this.DesiredFrameRate,
                this.SpeedRatio,
                onCompleted ?? this.onCompleted);

            var containingElement = this.ContainingObject as FrameworkElement;
            var containingContentElement = this.ContainingObject as FrameworkContentElement;
            // The same start rule as Begin: only a FrameworkElement (which also gets the stored
            // template) or a FrameworkContentElement starts the storyboard.
            if (containingElement != null)
                sb.Begin(containingElement, this.frameworkTemplate, this.HandoffBehavior, this.IsControlable);
            else if (containingContentElement != null)
                sb.Begin(containingContentElement, this.HandoffBehavior, this.IsControlable);
            return sb;
        }
    }
}
