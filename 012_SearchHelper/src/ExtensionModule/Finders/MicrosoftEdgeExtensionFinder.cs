using System;
using System.Management.Automation;
using SearchHelper.ExtensionModule.Extensions;

namespace SearchHelper.ExtensionModule.Finders
{
    /// <summary>
    /// Lists Microsoft Edge's extensions among the current user's app packages, as PowerShell's
    /// Get-AppxPackage reports them.
    /// </summary>
    public class MicrosoftEdgeExtensionFinder : ExtensionFinder
    {
        public override event Action<Extension> ExtensionFound;
        public override event Action<Extension> ExtensionRemoved;

        public override ExtensionHolder GetHolderProgram()
        {
            return new ExtensionHolder { Name = "Microsoft Edge", ProcessName = "MicrosoftEdge" };
        }

        public override void Find()
        {
            base.Find();
            Results.Clear();
            StartSearch(Search);
        }

        public override void Clean()
        {
            base.Clean();
            RemoveSelected(extension => ExtensionRemoved?.Invoke(extension));
            InvokeCleanComplete();
        }

        private void Search()
        {
            using (PowerShell powerShell = PowerShell.Create())
            {
                powerShell.AddCommand("Get-AppxPackage");

                foreach (PSObject package in powerShell.Invoke())
                {
                    SleepPause();

                    var extension = new MicrosoftEdgeExtension();
                    FillFromSource(extension, name => package.Properties[name]?.Value);

                    if (string.IsNullOrEmpty(extension.Path) || !extension.IsExtension())
                        continue;

                    extension.Initialize();

                    Results.Add(extension);
                    ExtensionFound?.Invoke(extension);
                }
            }
        }
    }
}
