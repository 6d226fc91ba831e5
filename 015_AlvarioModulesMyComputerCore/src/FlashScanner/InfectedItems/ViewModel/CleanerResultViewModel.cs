using Alvario.Infrastructure;

namespace Alvario.Modules.MyComputer.FlashScanner.InfectedItems.ViewModel
{
    /// <summary>
    /// The bytes removed by the last clean.
    /// </summary>
    public class CleanerResultViewModel : ViewModelBase
    {
        private long size;

        public long Size
        {
            get => size;
            set
            {
                size = value;
                RaisePropertyChanged(nameof(Size));
            }
        }
    }
}
