using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Alvario.Modules.Autorun
{
    /// <summary>
    /// The startup entries of one program, from every key and folder that starts it. It counts as
    /// enabled while any of them still starts it.
    /// </summary>
    public sealed class StartupGroupedElement : INotifyPropertyChanged
    {
        private bool isSelectedForDelete;

        internal StartupGroupedElement(string filePath, List<StartupElement> elements)
        {
            FilePath = filePath;
            Elements = elements;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool ChangingEnabled => Elements.All(item => item.CanChange);

        public List<StartupElement> Elements { get; }

        public string FilePath { get; }

        public bool IsEnabled => Elements.Any(item => item.IsEnabled);

        public bool IsSelectedForDelete
        {
            get { return isSelectedForDelete; }
            set
            {
                isSelectedForDelete = value;
                RaisePropertyChanged(nameof(IsSelectedForDelete));
            }
        }

        public string Value => Elements[0].DisplayName;

        public void SignalIsEnabledChanged()
        {
            RaisePropertyChanged(nameof(IsEnabled));
        }

        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
