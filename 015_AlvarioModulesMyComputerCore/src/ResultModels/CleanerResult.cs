using System.Collections.Generic;
using Alvario.Modules.MyComputer.Core.ResultModels.FileResultModel;

namespace Alvario.Modules.MyComputer.Core.ResultModels
{
    /// <summary>
    /// What a clean removed, and the files it could not delete.
    /// </summary>
    public class CleanerResult
    {
        public long Count { get; set; }
        public long Size { get; set; }
        public List<FileModel> FailedToDeleteFileModels { get; } = new List<FileModel>();
    }
}
