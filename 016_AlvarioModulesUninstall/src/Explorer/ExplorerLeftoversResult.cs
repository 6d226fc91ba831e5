/*
 * Carries the leftover items found for one installed program, with flags and a state for how they
 * are to be handled.
 */
using System.Collections.Generic;
using Alvario.Infrastructure.Uninstall.Interfaces;

namespace Alvario.Modules.Uninstall.Explorer
{
    public class ExplorerLeftoversResult
    {
        public ExplorerLeftoversResult(IInstalledProgramModel installedProgramModel)
        {
            InstalledProgramModel = installedProgramModel;
        }

        /// <summary>
        /// The property has no setter, but the list itself can change: callers fill it in place,
        /// and it starts empty rather than null.
        /// </summary>
        public List<ILeftoverItemHierarchicalModel> ProgramLeftovers { get; } =
            new List<ILeftoverItemHierarchicalModel>();

        public IInstalledProgramModel InstalledProgramModel { get; set; }

        public bool IsUsingTraces { get; set; }

        public LeftoverObjectState ObjectState { get; set; }

        public bool RemoveAfterReboot { get; set; }
    }
}
