using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Common.Animations
{
    public static class TimelineExtensions
    {
        /// <summary>
        /// How long the timeline runs from its begin time: its duration, or for a group without
        /// one the latest end of its children and for an animation WPF's one second, then doubled
        /// by AutoReverse, times a repeat count and divided by SpeedRatio.
        /// </summary>
        public static TimeSpan CalculateDuration(this Timeline timeline)
        {
            TimeSpan span;
            if (timeline.Duration.HasTimeSpan)
                span = timeline.Duration.TimeSpan;
            else if (timeline is TimelineGroup group)
                span = group.Children.Select(child => (child.BeginTime ?? TimeSpan.Zero) + child.CalculateDuration()).DefaultIfEmpty().Max();
            else if (timeline is AnimationTimeline)
                span = TimeSpan.FromSeconds(1);
            else
                span = TimeSpan.Zero;
            if (timeline.AutoReverse)
                span += span;
            if (timeline.RepeatBehavior.HasCount)
                span = TimeSpan.FromTicks((long)(span.Ticks * timeline.RepeatBehavior.Count));
            return TimeSpan.FromTicks((long)(span.Ticks / timeline.SpeedRatio));
        }

        /// <summary>
        /// The latest end of the list's timelines, each counted from its begin time.
        /// </summary>
        public static TimeSpan CalculateDuration(this TimelineList list)
        {
            return list.Select(timeline => (timeline.BeginTime ?? TimeSpan.Zero) + timeline.CalculateDuration()).DefaultIfEmpty().Max();
        }

        /// <summary>
        /// The view that names the list's element: the nearest element, from the element itself
        /// up, that holds a name scope; null when it is no FrameworkElement.
        /// </summary>
        public static DependencyObject FindAssociatedFrameworkElement(this PinnedToElementTimelineList list)
        {
            return FindNameScopeOwner(list.AssociatedFrameworkElement) as FrameworkElement;
        }

        public static DependencyObject FindAssociatedFrameworkContentElement(this PinnedToElementTimelineList list)
        {
            return FindNameScopeOwner(list.AssociatedFrameworkElement) as FrameworkContentElement;
        }

        /// <summary>
        /// The name under which the view knows the object, from its name scope or its resources;
        /// null when it has none there.
        /// </summary>
        public static string FindResourceKey(this DependencyObject item, DependencyObject view)
        {
            if (item == null || view == null)
                return null;
            if (NameScope.GetNameScope(view) is IEnumerable<KeyValuePair<string, object>> names)
                foreach (var name in names)
                    if (ReferenceEquals(name.Value, item))
                        return name.Key;
            if (view is FrameworkElement element)
                foreach (DictionaryEntry entry in element.Resources)
                    if (ReferenceEquals(entry.Value, item))
                        return entry.Key as string;
            return null;
        }

        private static DependencyObject FindNameScopeOwner(DependencyObject current)
        {
            while (current != null && NameScope.GetNameScope(current) == null)
                current = LogicalTreeHelper.GetParent(current) ?? (current is Visual ? VisualTreeHelper.GetParent(current) : null);
            return current;
        }
    }
}
