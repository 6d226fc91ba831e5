using System.Windows;
using System.Windows.Shell;
using CleanMyPC.Win7.Windows7Taskbar;

namespace CleanMyPC.Win7.UI
{
    /// <summary>
    /// Shows a window's progress on its taskbar button, through the window's TaskbarItemInfo.
    /// </summary>
    public static class TaskbarWindowExtensions
    {
        public static void SetTaskbarProgressState(this Window window, ThumbnailProgressState state)
        {
            if (window == null)
                return;
            TaskbarInfo(window).ProgressState = state == ThumbnailProgressState.Indeterminate ? TaskbarItemProgressState.Indeterminate
                : state == ThumbnailProgressState.Normal ? TaskbarItemProgressState.Normal
                : state == ThumbnailProgressState.Error ? TaskbarItemProgressState.Error
                : state == ThumbnailProgressState.Paused ? TaskbarItemProgressState.Paused
                : TaskbarItemProgressState.None;
        }

        /// <summary>Sets the progress shown, in percent (0 to 100).</summary>
        public static void SetTaskbarProgress(this Window window, float percent)
        {
            if (window != null)
                TaskbarInfo(window).ProgressValue = percent / 100.0;
        }

        private static TaskbarItemInfo TaskbarInfo(Window window)
        {
            return window.TaskbarItemInfo ?? (window.TaskbarItemInfo = new TaskbarItemInfo());
        }
    }
}
