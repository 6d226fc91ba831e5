/*
 * Creates a PinnedToElementTimelineList bound to the given element and copies the optional
 * containing object, template, controllability flag and handoff behavior onto it. When no handoff
 * behavior is passed, the list gets SnapshotAndReplace.
 */
namespace Common.Animations
{
    using System.Windows;
    using System.Windows.Media.Animation;
    public static class ControlAnimationExtender
    {
        #region Public Methods
        public static PinnedToElementTimelineList CreateAnimationList(
                this FrameworkElement frameworkElement,
                DependencyObject containingObject = null,
                bool isControlable = false,
                HandoffBehavior handoffBehavior = HandoffBehavior.SnapshotAndReplace,
                FrameworkTemplate frameworkTemplate = null)
        {
            PinnedToElementTimelineList animList = new PinnedToElementTimelineList(frameworkElement);
            // Null template or containing object is stored as passed; nothing here replaces it
            // with another default.
            animList.ContainingObject = containingObject;
            animList.FrameworkTemplate = frameworkTemplate;
            animList.IsControlable = isControlable;
            animList.HandoffBehavior = handoffBehavior;

            return animList;
        }
        #endregion
    }
}
