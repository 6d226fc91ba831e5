/*
 * Holds the shell's suggestion-panel animation flags and decides, on each resize, whether the logo
 * is shown or hidden while the uninstaller's suggestion is visible.
 * PrepareSuggestUninstallerModule resolves the uninstaller view model and prepares it.
 * MainWorkGridSizeChanged then records the grid size and calls SuggestChangeView, which reads the
 * RunShowSuggestAnimation flag of that model's own SuggestContent.
 */
using System.Windows;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using Unity;

namespace CleanMyPC.ViewModel.Shell
{
    public class SuggestContent : ViewModelBase, ISuggestContent
    {
        private readonly IUnityContainer container;
        private ICompleteUninstallViewModel completeUninstallViewModel;
        private bool runHideLogoWhenSuggestAnimation;
        private bool runHideSuggestAnimation;
        private bool runShowLogoWhenSuggestAnimation;
        private bool runShowSuggestAnimation;
        /// <summary>
        /// Backing field for ZIndex.
        /// </summary>
        private int zIndex;

        public SuggestContent(IUnityContainer container)
        {
            this.container = container;
        }
        /// <summary>
        /// Set only by MainWorkGridSizeChanged, with no change notification.
        /// </summary>
        public double HeightMainWorkGrid { get; private set; }

        /// <summary>
        /// Setting hide to true sets the show flag to false through its property. That setter then
        /// writes true back to this field, which is the value it already holds, so the two setters
        /// do not recurse.
        /// </summary>
        public bool RunHideLogoWhenSuggestAnimation
        {
            get { return runHideLogoWhenSuggestAnimation; }
            set
            {
                if (runHideLogoWhenSuggestAnimation != value)
                {
                    runHideLogoWhenSuggestAnimation = value;
                    RunShowLogoWhenSuggestAnimation = !value;
                    RaisePropertyChanged("HideLogoWhenSuggestAnimation");
                }
            }
        }
        public bool RunHideSuggestAnimation
        {
            get { return runHideSuggestAnimation; }
            set
            {
                if (runHideSuggestAnimation != value)
                {
                    runHideSuggestAnimation = value;
                    // Writes the opposite flag's field directly, so no notification is raised for
                    // the show flag.
                    runShowSuggestAnimation = !value;
                    RaisePropertyChanged("HideSuggestAnimation");
                }
            }
        }

        public bool RunShowLogoWhenSuggestAnimation
        {
            get { return runShowLogoWhenSuggestAnimation; }
            set
            {
                if (runShowLogoWhenSuggestAnimation != value)
                {
                    runShowLogoWhenSuggestAnimation = value;
                    runHideLogoWhenSuggestAnimation = !value;
                    RaisePropertyChanged("ShowLogoWhenSuggestAnimation");
                }
            }
        }

        public bool RunShowSuggestAnimation
        {
            get { return runShowSuggestAnimation; }
            set
            {
                if (runShowSuggestAnimation != value)
                {
                    runShowSuggestAnimation = value;
                    runHideSuggestAnimation = !value;
                    RaisePropertyChanged("ShowSuggestAnimation");
                }
            }
        }

        public double WidthMainWorkGrid { get; private set; }

        public int ZIndex
        {
            get { return zIndex; }
            set
            {
                zIndex = value;
                RaisePropertyChanged("ZIndex");
            }
        }

        public void MainWorkGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
            HeightMainWorkGrid = e.NewSize.Height;
            WidthMainWorkGrid = e.NewSize.Width;
            SuggestChangeView();
        }

        /// <summary>
        /// Any failure in resolving or preparing is ignored. If Resolve throws, the field keeps
        /// whatever value it held before.
        /// </summary>
        public void PrepareSuggestUninstallerModule()
        {
            try
            {
                completeUninstallViewModel = container.Resolve<ICompleteUninstallViewModel>();
                completeUninstallViewModel?.PrepareForSuggestUninstallerModule();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Example: while the suggestion is showing, a 900×1200 grid (height over 800) shows the
        /// logo, and a 700×1200 grid hides it. When the suggestion is not showing, the logo is
        /// shown and the reference is dropped, so later resizes skip this check until
        /// PrepareSuggestUninstallerModule runs again.
        /// </summary>
        public void SuggestChangeView()
        {
            if (completeUninstallViewModel != null)
            {
                if (completeUninstallViewModel.SuggestContent.RunShowSuggestAnimation)
                {
                    if (HeightMainWorkGrid > 800 || WidthMainWorkGrid > 1300)
                    {
                        RunShowLogoWhenSuggestAnimation = true;
                        return;
                    }
                    RunHideLogoWhenSuggestAnimation = true;
                }
                else
                {
                    RunShowLogoWhenSuggestAnimation = true;
                    completeUninstallViewModel = null;
                }
            }
            else
            {
                RunShowLogoWhenSuggestAnimation = true;
                completeUninstallViewModel = null;
            }
        }
    }
}
