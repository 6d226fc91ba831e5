/*
 * Display state of one installed program in the uninstaller list: its icon and background strings,
 * selection and removal flags, and a ProgramUninstallerState. It wraps an IInstalledProgramModel,
 * and Initialize is declared on the same contract.
 */
using System;
using System.Drawing;

namespace Alvario.Infrastructure.Uninstall.Interfaces
{
    public interface IInstalledProgramViewModel
    {
        /// <summary>
        /// CanSearchLeftovers, IsBroken, IsWin32 and IsWinStore have no setter, so only the
        /// implementation decides their values.
        /// </summary>
        bool CanSearchLeftovers { get; }
        Icon Icon { get; set; }
        string IconBackground { get; set; }
        string IconSeconBackground { get; set; }
        DateTime InstallDate { get; set; }
        IInstalledProgramModel InstalledProgramModel { get; }
        bool IsBroken { get; }
        bool IsRemoved { get; set; }
        bool IsSelectedItem { get; set; }
        bool IsWin32 { get; }
        bool IsWinStore { get; }
        UninstallLabels Labels { get; set; }
        string Name { get; set; }
        string Publisher { get; set; }
        long Size { get; set; }
        ProgramUninstallerState State { get; set; }
        UninstallTypes Types { get; set; }
        string Version { get; set; }
        void Initialize();
    }
}
