using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Alvario.Modules.MyComputer.Core.ResultModels.FileResultModel;

namespace Alvario.Modules.MyComputer.Core.ResultModels
{
    /// <summary>
    /// One entry found under a scanned path, a file or a folder, with the junk files it holds.
    /// </summary>
    public class TrashPathRemain
    {
        private readonly List<FileModel> cleanFiles;

        public TrashPathRemain(string fullName, IEnumerable<FileModel> cleanFiles)
        {
            FullName = fullName;
            this.cleanFiles = cleanFiles.ToList();
        }

        public string FullName { get; }
        public ReadOnlyCollection<FileModel> CleanFiles => new ReadOnlyCollection<FileModel>(cleanFiles);
        public long Count => cleanFiles.Count;
        public long Size => cleanFiles.Sum(file => file.Size);

        public void RemoveCleanFile(FileModel fileModel)
        {
            cleanFiles.Remove(fileModel);
        }
    }
}
