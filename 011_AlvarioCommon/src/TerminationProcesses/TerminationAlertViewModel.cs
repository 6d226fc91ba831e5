namespace Alvario.Common.TerminationProcesses
{
    using System.Collections.Generic;
    using System.Windows.Input;
    using Alvario.Infrastructure.TerminationProcesses;
    using Alvario.Infrastructure.TerminationProcesses.ViewModel;

    /// <summary>
    /// What the termination alert window shows: the holders whose processes still run, and the
    /// user's three choices.
    /// </summary>
    public class TerminationAlertViewModel : ITerminationAlertViewModel
    {
        public TerminationAlertViewModel(IList<IProcessesBundleKeeper> holders)
        {
            Holders = holders;
        }

        public IList<IProcessesBundleKeeper> Holders { get; }

        public ICommand CloseCommand { get; set; }

        public ICommand ForceQuitAllCommand { get; set; }

        public ICommand SkipAllCommand { get; set; }
    }
}
