/*
 * Holds the output of a leftover collection: the found leftover items, a task result and a flag
 * for trace use.
 */
using Alvario.Infrastructure.Uninstall.Leftovers;
using Alvario.Modules.Uninstall.Explorer;
using System.Collections.Generic;

namespace Alvario.Modules.Uninstall.ApplicationLeftovers {
    public class LeftoversCollectorResult {


        public bool IsUsingTraces { get; set; }

        /// <summary>
        /// Starts empty and has no setter, so callers fill it in place.
        /// </summary>
        public List<ILeftoverItemModel> Leftovers { get; } = new List<ILeftoverItemModel>();

        public TaskResult TaskResult { get; set; }

    }

}
