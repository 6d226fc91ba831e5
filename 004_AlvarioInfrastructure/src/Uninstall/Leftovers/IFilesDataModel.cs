/*
 * A file-data entry with ItemPath, CutItemPath, and ignore and skip-ignore flags.
 */
namespace Alvario.Infrastructure.Uninstall.Leftovers
{
    public interface IFilesDataModel: IBaseDataModel
    {
        string CutItemPath { get; set; }
        bool Ignore { get; set; }
        string ItemPath { get; set; }
        bool SkipIgnore { get; set; }
    }
}
