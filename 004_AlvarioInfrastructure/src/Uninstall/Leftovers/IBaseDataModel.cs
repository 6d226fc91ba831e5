/*
 * Base for the file and registry data models: an Id string and a Parent string.
 */
namespace Alvario.Infrastructure.Uninstall.Leftovers
{
    public interface IBaseDataModel
    {
        string Id { get; set; }
        string Parent { get; set; }
    }
}
