using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Infrastructure.Uninstall.Leftovers;

namespace Alvario.Modules.Uninstall.ProgramLeftovers
{
    /// <summary>
    /// A folder, file or registry key a program left behind, named by its full path.
    /// </summary>
    public class LeftoverItemModel : ILeftoverItemModel
    {
        public LeftoverItemModel(string path, IInstalledProgramModel leftoverHolder)
        {
            Id = Path = path.TrimEnd('\\', '/');
            int separator = Path.LastIndexOfAny(new[] { '\\', '/' });
            Name = Path.Substring(separator + 1);
            Parent = separator > 0 ? Path.Substring(0, separator) : null;
            LeftoverHolder = leftoverHolder;
        }

        public bool HasValueName => !string.IsNullOrEmpty(ValueName);

        public string Id { get; set; }

        /// <summary>
        /// Leftovers are found by search rules only, never from an install trace.
        /// </summary>
        public bool IsFromTrace => false;

        public IInstalledProgramModel LeftoverHolder { get; set; }

        public string Name { get; set; }

        public string Parent { get; }

        public string Path { get; set; }

        public string Value { get; set; }

        public string ValueName { get; set; }
    }
}
