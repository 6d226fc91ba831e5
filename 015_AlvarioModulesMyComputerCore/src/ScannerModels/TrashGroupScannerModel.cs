using TrashGroup = Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashGroup;

namespace Alvario.Modules.MyComputer.Core.ScannerModels
{
    public class TrashGroupScannerModel
    {
        public TrashGroupScannerModel(TrashGroup trashGroup)
        {
            TrashGroup = trashGroup;
        }

        public TrashGroup TrashGroup { get; }
    }
}
