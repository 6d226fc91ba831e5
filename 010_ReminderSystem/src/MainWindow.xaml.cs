/*
 * Notification host window that avoids taking focus. Its constructor installs a CBT hook on the UI
 * thread that blocks the first window activation and then removes itself. OnSourceInitialized adds
 * WS_EX_NOACTIVATE to the extended style. Current refers to the most recently constructed
 * instance.
 */
using ReminderSystem.Controls;
using ReminderSystem.NotificationCenter;
using ReminderSystem.Properties;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using static Common.Win32.NativeCode;
using static Common.Win32.NativeCode.GUITHREADINFO;

namespace ReminderSystem
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    /// 
    public partial class MainWindow : Window, INotificationWindow
    {

        private static MainWindow current;

        HookProc cbtCallbackDelegate;
        int hook;
        const int GWL_EXSTYLE = -20;
        const int WS_EX_NOACTIVATE = 0x08000000;

        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("kernel32.dll")]
        private static extern int GetCurrentThreadId();

        public static MainWindow Current
        {
            get { return current; }
        }

        public MainWindow()
        {
            current = this;
            InitializeComponent();
            
             cbtCallbackDelegate
                = new HookProc(CbtCallbackFunction);
            // Hook type 5 is WH_CBT, limited to the current thread. The delegate is stored in a
            // field so the garbage collector keeps it alive while native code calls it.
            hook = SetWindowsHookEx(5,
            cbtCallbackDelegate, (System.IntPtr)0,
            GetCurrentThreadId());
        }



        int CbtCallbackFunction(int code, IntPtr wParam, IntPtr lParam)
        {
            // Code 5 is HCBT_ACTIVATE. Returning nonzero refuses the activation, and unhooking
            // first means only one activation is blocked.
            if (code == 5)
            {
                UnhookWindowsHookEx(hook);
                return 1;
            }
                return CallNextHookEx(0, code, wParam, lParam);
            
        }



        public NotificationsPopupContainer NotificationContainer
        {
            get
            {
                return notificationsContainer;
            }
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            try
            {
                var helper = new WindowInteropHelper(this);
                // The existing extended style is ORed with WS_EX_NOACTIVATE so other bits are
                // kept. If this fails, the exception is swallowed and the window stays
                // activatable.
                var result = SetWindowLong(helper.Handle, GWL_EXSTYLE,
                                       GetWindowLong(helper.Handle, GWL_EXSTYLE) | WS_EX_NOACTIVATE);
            }
            catch
            {
            }

        }
    }
}
