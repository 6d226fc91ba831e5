using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Common.Helpers
{
    public static class ControlsHelper
    {
        /// <summary>
        /// The element's render transform of type T: the transform itself, or the one in its
        /// transform group; otherwise a new one is added, in a group with any transform already
        /// there.
        /// </summary>
        public static T FindOrAddRenderTransform<T>(FrameworkElement element) where T : Transform, new()
        {
            var transform = FindOrAdd<T>(element.RenderTransform, out var result);
            element.RenderTransform = transform;
            return result;
        }

        /// <summary>
        /// The same as FindOrAddRenderTransform, for the layout transform.
        /// </summary>
        public static T FindOrAddLayoutTransform<T>(FrameworkElement element) where T : Transform, new()
        {
            var transform = FindOrAdd<T>(element.LayoutTransform, out var result);
            element.LayoutTransform = transform;
            return result;
        }

        private static Transform FindOrAdd<T>(Transform current, out T result) where T : Transform, new()
        {
            if (current is T found)
            {
                result = found;
                return current;
            }
            var group = current as TransformGroup;
            result = group?.Children.OfType<T>().FirstOrDefault();
            if (result != null)
                return current;
            result = new T();
            if (group == null)
            {
                if (current == null || current == Transform.Identity)
                    return result;
                group = new TransformGroup();
                group.Children.Add(current);
            }
            group.Children.Add(result);
            return group;
        }
    }
}
