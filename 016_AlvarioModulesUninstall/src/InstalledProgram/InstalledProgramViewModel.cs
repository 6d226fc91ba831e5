using System;
using System.Drawing;
using System.IO;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Uninstall;
using Alvario.Infrastructure.Uninstall.Interfaces;

namespace Alvario.Modules.Uninstall.InstalledProgram
{
    /// <summary>
    /// One row of the programs list; the program's data is read from and written to its model.
    /// </summary>
    public class InstalledProgramViewModel : ViewModelBase, IInstalledProgramViewModel
    {
        private Icon icon;
        private bool isRemoved;
        private bool isSelectedItem;
        private ProgramUninstallerState state;

        public InstalledProgramViewModel(IInstalledProgramModel installedProgramModel)
        {
            InstalledProgramModel = installedProgramModel;
        }

        /// <summary>
        /// Only a program that is gone, or whose uninstaller is missing, has leftovers to look for.
        /// </summary>
        public bool CanSearchLeftovers => IsWin32 && (IsRemoved || IsBroken);

        public Icon Icon
        {
            get => icon;
            set
            {
                icon = value;
                RaisePropertyChanged(nameof(Icon));
            }
        }

        public string IconBackground { get; set; }

        public string IconSeconBackground { get; set; }

        public DateTime InstallDate
        {
            get => InstalledProgramModel.InstallDate;
            set => InstalledProgramModel.InstallDate = value;
        }

        public IInstalledProgramModel InstalledProgramModel { get; }

        public bool IsBroken => (Labels & UninstallLabels.WithoutUninstallerFile) != 0;

        public bool IsRemoved
        {
            get => isRemoved;
            set
            {
                isRemoved = value;
                RaisePropertyChanged(nameof(IsRemoved));
            }
        }

        public bool IsSelectedItem
        {
            get => isSelectedItem;
            set
            {
                isSelectedItem = value;
                RaisePropertyChanged(nameof(IsSelectedItem));
            }
        }

        public bool IsWin32 => Types == UninstallTypes.Win32;

        public bool IsWinStore => Types == UninstallTypes.WindowsStore;

        public UninstallLabels Labels
        {
            get => InstalledProgramModel.Labels;
            set
            {
                InstalledProgramModel.Labels = value;
                RaisePropertyChanged(nameof(Labels));
                RaisePropertyChanged(nameof(IsBroken));
            }
        }

        public string Name
        {
            get => InstalledProgramModel.Name;
            set => InstalledProgramModel.Name = value;
        }

        public string Publisher
        {
            get => InstalledProgramModel.Publisher;
            set => InstalledProgramModel.Publisher = value;
        }

        public long Size
        {
            get => InstalledProgramModel.Size;
            set => InstalledProgramModel.Size = value;
        }

        public ProgramUninstallerState State
        {
            get => state;
            set
            {
                state = value;
                RaisePropertyChanged(nameof(State));
            }
        }

        public UninstallTypes Types
        {
            get => InstalledProgramModel.Types;
            set => InstalledProgramModel.Types = value;
        }

        public string Version
        {
            get => InstalledProgramModel.Version;
            set => InstalledProgramModel.Version = value;
        }

        /// <summary>
        /// Loads the program's icon; a missing or unreadable icon file leaves it empty.
        /// </summary>
        public void Initialize()
        {
            try
            {
                if (File.Exists(InstalledProgramModel.IconPath))
                {
                    Icon = Icon.ExtractAssociatedIcon(InstalledProgramModel.IconPath);
                }
            }
            catch
            {
            }
        }
    }
}
