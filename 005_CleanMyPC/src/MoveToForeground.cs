using System.Windows;

namespace CleanMyPC
{
    public static class MoveToForeground
    {
        /// <summary>
        /// Restores the window if minimized and brings it above the others without giving it the
        /// keyboard focus; false when it could not.
        /// </summary>
        public static bool TryMoveToForegroundWithoutFocus(Window window)
        {
            if (window == null)
            {
                return false;
            }

            try
            {
                if (window.WindowState == WindowState.Minimized)
                {
                    window.WindowState = WindowState.Normal;
                }

                window.Topmost = true;
                window.Topmost = false;
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
