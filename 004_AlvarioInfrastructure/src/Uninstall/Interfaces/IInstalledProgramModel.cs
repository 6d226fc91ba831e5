/*
 * Holds one installed program: its identity, display and registry data, uninstall commands,
 * install location and size, target platform, and duplicate-name or duplicate-publisher flags.
 * Implementations must supply equality against other IInstalledProgramModel instances through
 * IEquatable.
 */
using System;

namespace Alvario.Infrastructure.Uninstall.Interfaces
{
    public interface IInstalledProgramModel : IEquatable<IInstalledProgramModel>
    {
        string Arguments { get; set; }
        string BranchName { get; set; }
        string DisplayIcon { get; set; }
        string IconPath { get; set; }
        Guid Id { get; set; }
        DateTime InstallDate { get; set; }
        string InstallLocation { get; set; }
        bool IsSamePublisherExistInInstalledPrograms { get; set; }
        bool IsSameShortNameExistInInstalledPrograms { get; set; }
        bool IsUsingTraces { get; set; }
        /// <summary>
        /// Labels is a flags value, so several labels can be set at once; for example
        /// WithoutUninstallerFile | Leftovers gives 0x0005.
        /// </summary>
        UninstallLabels Labels { get; set; }
        string Name { get; set; }
        string NameRaw { get; set; }
        string Publisher { get; set; }
        string RegistryPath { get; set; }
        string ShortName { get; set; }
        long Size { get; set; }
        PlatformEnum TargetPlatform { get; set; }
        UninstallTypes Types { get; set; }
        string UninstallFileString { get; set; }
        string UninstallString { get; set; }
        string Version { get; set; }
        string WindowsInstaller { get; set; }
    }
}
