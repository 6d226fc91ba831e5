namespace CleanMyPC.View.Activation
{
    using System.Windows;
    using CleanMyPC.Common;
    using CleanMyPC.View.HelpControls;
    using CleanMyPC.ViewModel;
    using Alvario.Infrastructure.Interfaces;
    using Unity;

    /// <summary>
    /// Interaction logic for UniversalActivationView.xaml
    /// </summary>
    public partial class UniversalActivationView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UniversalActivationView"/> class.
        /// </summary>
        /// <param name="container">Unity container</param>
        public UniversalActivationView(IUnityContainer container)
        {
            this.InitializeComponent();
            // A new view model is built for each window from the given container rather than
            // resolved from it, so windows never share one.
            UniversalActivationViewModel viewModel = new UniversalActivationViewModel(container);
            this.DataContext = viewModel;
            // The view model's WindowLoaded runs once the window is loaded, so it can rely on the
            // named XAML elements and the DataContext already being set.
            this.Loaded += viewModel.WindowLoaded;
            // Enter in the key box tries the key; Escape closes the window.
            this.ActivationKeyTextBox.KeyDown += viewModel.ActivationTextBoxKeyDown;
            this.KeyDown += viewModel.UniversalActivationView_KeyDown;
        }
    }
}
