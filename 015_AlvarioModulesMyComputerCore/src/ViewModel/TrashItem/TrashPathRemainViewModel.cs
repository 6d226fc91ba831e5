using System.IO;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ResultModels.FileResultModel;

namespace Alvario.Modules.MyComputer.ViewModel.TrashItem
{
    /// <summary>
    /// A leaf of the result tree: a file or folder found under a scanned path.
    /// </summary>
    public class TrashPathRemainViewModel : TrashItemViewModel
    {
        public TrashPathRemainViewModel(TrashItemViewModel parent, TrashPathRemain trashPathRemain)
            : base(parent, trashPathRemain, Path.GetFileName(trashPathRemain.FullName), trashPathRemain.FullName)
        {
            TrashPathRemain = trashPathRemain;
        }

        public TrashPathRemain TrashPathRemain { get; }

        public override long Size => TrashPathRemain.Size;
        public override long Count => TrashPathRemain.Count;
        public override long SelectedSize => IsChecked == true ? Size : 0;
        public override long SelectedCount => IsChecked == true ? Count : 0;

        /// <summary>
        /// Drops a file deleted by hand from this entry and from the totals shown above it.
        /// </summary>
        public void RemoveCleanFile(FileModel fileModel)
        {
            TrashPathRemain.RemoveCleanFile(fileModel);
            RaiseSizeChanged();
        }
    }
}
