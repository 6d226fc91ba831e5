namespace Alvario.Common.TerminationProcesses
{
    using System.Collections.Generic;
    using Alvario.Infrastructure.TerminationProcesses.Enums;
    using Alvario.Infrastructure.TerminationProcesses.MetaData.Interface;

    /// <summary>
    /// How the termination alert ended, and the bundles whose processes were left running: the
    /// cleanup leaves out their holders.
    /// </summary>
    public class TerminationAlertResult
    {
        public TerminationAlertResult(TerminationAlertState terminationAlertState, IList<IProcessesBundleInfo> skipProcessesBundleInfos)
        {
            TerminationAlertState = terminationAlertState;
            SkipProcessesBundleInfos = skipProcessesBundleInfos;
        }

        public TerminationAlertState TerminationAlertState { get; }

        public IList<IProcessesBundleInfo> SkipProcessesBundleInfos { get; }
    }
}
