using System.Windows;
using CleanMyPC.Common;
using CleanMyPC.ViewModel.SplashScreen;

namespace CleanMyPC.Windows
{
    /// <summary>
    /// The start screen shown on its own thread while the program starts: the version, the last
    /// update and the activation state, once the texts are loaded.
    /// </summary>
    public partial class SplashScreenWindow : Window
    {
        public SplashScreenWindow(UserSettings userSettings)
        {
            InitializeComponent();
            var viewModel = new SplashScreenViewModel(userSettings);
            DataContext = viewModel;
            MouseLeftButtonDown += viewModel.ActivationView_OnMouseLeftButtonDown;
        }
    }
}
