/*
 * Collects installed-program models from a scan into a list that starts empty and is filled in
 * place, plus a Size value.
 */
using System.Collections.Generic;
using Alvario.Infrastructure.Uninstall.Interfaces;

namespace Alvario.Modules.Uninstall.Explorer
{
    public class ExplorerScanResult
    {
        public List<IInstalledProgramModel> InstalledProgramModels { get; } =
            new List<IInstalledProgramModel>();


        public double Size { get; set; }
    }
}
