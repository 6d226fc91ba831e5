/*
 * Holds the output of a leftover removal: a task result, hierarchical leftover items and a
 * remove-after-reboot flag.
 */
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.Explorer;
using System.Collections.Generic;

namespace Alvario.Modules.Uninstall.ApplicationLeftovers {
    public class LeftoversDisintegratorResult {


        public TaskResult TaskResult { get; set; }

        /// <summary>
        /// Starts empty and has no setter, so callers fill it in place.
        /// </summary>
        public List<ILeftoverItemHierarchicalModel> ProgramLeftovers { get; } = new List<ILeftoverItemHierarchicalModel>();

        public bool RemoveAfterReboot { get; set; }
    }
}
