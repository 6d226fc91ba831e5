/*
 * Lists icon source kinds; DirectData, at 0, is the default.
 */
namespace Alvario.Infrastructure.MyComputer.FlashScanner.MetaData
{
    public enum TrashItemIconType
    {
        DirectData,
        ResourceKey,
        PathToFile,
        DataIcon,
    }
}
