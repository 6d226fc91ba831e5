/*
 * Event data carrying one process name, set by the constructor and still writable afterwards.
 */
using System;

namespace Alvario.Modules.Uninstall.ApplicationUninstaller {
    public class UnistallTypeMapperEventArgs : EventArgs {

        public UnistallTypeMapperEventArgs(string waitedProcessName) {
            WaitedProcessName = waitedProcessName;
        }

        public string WaitedProcessName { get; set; }
    }




}
