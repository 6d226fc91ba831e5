/*
 * Holds one process-wide reference to the main ShellView, which other code assigns and reads
 * through Current.
 */
using CleanMyPC.View;

namespace CleanMyPC.Common
{
    public sealed class MainWindowHelper
    {
        private static volatile MainWindowHelper _current;
        private static readonly object padlock = new object();

        public static MainWindowHelper Current
        {
            get
            {
                if (_current == null)
                {
                    lock (padlock)
                    {
                        // This second check inside the lock makes sure only one instance is
                        // created when several threads see null at the same time. The field is
                        // volatile, so the fast unlocked read sees the published instance.
                        if (_current == null)
                        {
                            _current = new MainWindowHelper();
                        }
                    }
                }
                return _current;
            }
        }

        public ShellView MainShellView { get; set; }
    }
}
