using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Alvario.Common.Helper
{
    public static class MoveToForeground
    {
        private static readonly IntPtr HWND_TOP = IntPtr.Zero;
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOACTIVATE = 0x0010;
        private const uint SWP_SHOWWINDOW = 0x0040;

        /// <summary>
        /// Shows the window above the others without taking the keyboard focus; does nothing for
        /// a window that has no handle yet.
        /// </summary>
        public static void TryMoveToForegroundWithoutFocus(Window window)
        {
            var handle = window == null ? IntPtr.Zero : new WindowInteropHelper(window).Handle;
            if (handle != IntPtr.Zero)
                SetWindowPos(handle, HWND_TOP, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE | SWP_SHOWWINDOW);
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);
    }
}
