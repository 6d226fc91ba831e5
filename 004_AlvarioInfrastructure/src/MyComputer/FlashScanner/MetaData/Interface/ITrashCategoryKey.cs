/*
 * Exposes one settable string Key for a trash category.
 */
namespace Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.Interface
{
    public interface ITrashCategoryKey
    {
        string Key { get; set; }
    }
}
