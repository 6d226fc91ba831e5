/*
 * A plain holder for three process-state flags; it does not derive from ViewModelBase, so setting
 * these flags raises no change notification.
 */
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.ViewModel.Shell
{
    public class ProcessContent : IProcessContent
    {
        public ProcessContent()
        {
        }

        public bool IsInitialize { get; set; }

        public bool IsInProgress { get; set; }

        public bool IsShowTrialAction { get; set; }
    }
}
