/*
 * A registry data entry, keyed by Id and Parent, with ignore and skip-ignore flags.
 */
namespace Alvario.Infrastructure.Uninstall.Leftovers
{
    public interface IRegistryDataModel: IBaseDataModel
    {
        bool Ignore { get; set; }
        bool SkipIgnore { get; set; }
    }
}
