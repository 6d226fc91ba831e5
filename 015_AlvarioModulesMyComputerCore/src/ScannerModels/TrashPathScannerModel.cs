using TrashPath = Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashPath;

namespace Alvario.Modules.MyComputer.Core.ScannerModels
{
    public class TrashPathScannerModel
    {
        public TrashPathScannerModel(TrashPath trashPath)
        {
            TrashPath = trashPath;
        }

        public TrashPath TrashPath { get; }
    }
}
