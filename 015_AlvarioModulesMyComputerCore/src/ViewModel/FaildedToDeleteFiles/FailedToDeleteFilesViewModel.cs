using System.Collections.Generic;
using Alvario.Infrastructure;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ResultModels.FileResultModel;

namespace Alvario.Modules.MyComputer.ViewModel.FaildedToDeleteFiles
{
    /// <summary>
    /// The files a clean could not delete, for the debug-mode dialog.
    /// </summary>
    public class FailedToDeleteFilesViewModel : ViewModelBase
    {
        public FailedToDeleteFilesViewModel(CleanerResult cleanerResult)
        {
            FailedToDeleteFileModels = cleanerResult.FailedToDeleteFileModels;
        }

        public IList<FileModel> FailedToDeleteFileModels { get; }
    }
}
