using System.Collections.Generic;
using System.IO;
using System.Threading;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.Explorer;

namespace Alvario.Modules.Uninstall.ApplicationLeftovers
{
    /// <summary>
    /// Deletes leftovers: folders with all they hold, files and registry keys. The result lists
    /// the leftovers that are gone; one that could not be deleted makes the result Failed.
    /// </summary>
    public class LeftoversDisintegrator
    {
        public LeftoversDisintegratorResult Remove(IEnumerable<ILeftoverItemHierarchicalModel> leftovers, CancellationToken token)
        {
            var result = new LeftoversDisintegratorResult { TaskResult = TaskResult.Completed };
            foreach (var leftover in leftovers)
            {
                if (token.IsCancellationRequested)
                {
                    result.TaskResult = TaskResult.Canceled;
                    break;
                }

                if (Delete(leftover))
                {
                    result.ProgramLeftovers.Add(leftover);
                }
                else
                {
                    result.TaskResult = TaskResult.Failed;
                }
            }

            return result;
        }

        private static bool Delete(ILeftoverItemHierarchicalModel leftover)
        {
            var path = leftover.Id.Path;
            try
            {
                switch (leftover.TrashType)
                {
                    case TrashType.Folder:
                        if (Directory.Exists(path))
                        {
                            Directory.Delete(path, true);
                        }

                        return true;
                    case TrashType.File:
                        File.Delete(path);
                        return true;
                    case TrashType.Key:
                        RegistryKeyPath.Delete(path);
                        return true;
                }
            }
            catch
            {
                // Left in place: in use or not allowed.
            }

            return false;
        }
    }
}
