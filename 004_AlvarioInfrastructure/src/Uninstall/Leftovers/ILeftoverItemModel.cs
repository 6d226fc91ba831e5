/*
 * One leftover item of an installed program: its path, name, value and value name, linked to the
 * program model that holds it. Parent, HasValueName and IsFromTrace are read-only.
 */
using Alvario.Infrastructure.Uninstall.Interfaces;

namespace Alvario.Infrastructure.Uninstall.Leftovers
{
    public interface ILeftoverItemModel
    {
        bool HasValueName { get; }
        string Id { get; set; }
        bool IsFromTrace { get; }
        IInstalledProgramModel LeftoverHolder { get; set; }
        string Name { get; set; }
        string Parent { get; }
        string Path { get; set; }
        string Value { get; set; }
        string ValueName { get; set; }
    }
}
