using System;
using System.Collections.Generic;
using Alvario.Infrastructure.Uninstall.Interfaces;

namespace Alvario.Modules.Uninstall.InstalledApplication
{
    /// <summary>
    /// The programs an uninstall run touched, each with whether it is still installed.
    /// </summary>
    public class InstalledApplicationChangedEventArgs : EventArgs
    {
        public InstalledApplicationChangedEventArgs(Dictionary<IInstalledProgramViewModel, InstalledApplicationEventType> applicationsChangesDictionary)
        {
            ApplicationsChangesDictionary = applicationsChangesDictionary;
        }

        public Dictionary<IInstalledProgramViewModel, InstalledApplicationEventType> ApplicationsChangesDictionary { get; }
    }
}
