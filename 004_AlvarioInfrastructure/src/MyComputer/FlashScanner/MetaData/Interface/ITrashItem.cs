/*
 * Describes a trash entry by its key, a name and a description (each with a localization key), and
 * icon data kept as a string.
 */
namespace Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.Interface
{
    public interface ITrashItem
    {
        string TrashKey { get; set; }
        string Name { get; set; }
        string NameLocalizationKey { get; set; }
        string Description { get; set; }
        string DescriptionLocalizationKey { get; set; }
        string IconData { get; set; }
    }
}
