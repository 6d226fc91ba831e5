using System;
using Alvario.Infrastructure.Uninstall;
using Alvario.Infrastructure.Uninstall.Interfaces;

namespace Alvario.Modules.Uninstall.InstalledProgram
{
    /// <summary>
    /// One program read from an Uninstall key; two models are the same program when they come from
    /// the same key.
    /// </summary>
    public class InstalledProgramModel : IInstalledProgramModel
    {
        public string Arguments { get; set; }
        public string BranchName { get; set; }
        public string DisplayIcon { get; set; }
        public string IconPath { get; set; }
        public Guid Id { get; set; } = Guid.NewGuid();
        public DateTime InstallDate { get; set; }
        public string InstallLocation { get; set; }
        public bool IsSamePublisherExistInInstalledPrograms { get; set; }
        public bool IsSameShortNameExistInInstalledPrograms { get; set; }
        public bool IsUsingTraces { get; set; }
        public UninstallLabels Labels { get; set; }
        public string Name { get; set; }
        public string NameRaw { get; set; }
        public string Publisher { get; set; }
        public string RegistryPath { get; set; }
        public string ShortName { get; set; }
        public long Size { get; set; }
        public PlatformEnum TargetPlatform { get; set; }
        public UninstallTypes Types { get; set; }
        public string UninstallFileString { get; set; }
        public string UninstallString { get; set; }
        public string Version { get; set; }
        public string WindowsInstaller { get; set; }

        public bool Equals(IInstalledProgramModel other)
        {
            return other != null && string.Equals(RegistryPath, other.RegistryPath, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IInstalledProgramModel);
        }

        public override int GetHashCode()
        {
            return RegistryPath == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(RegistryPath);
        }
    }
}
