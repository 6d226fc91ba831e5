using Alvario.Infrastructure.Interfaces;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using CleanMyPC.ViewModel.MainControls;

using Unity;

namespace CleanMyPC.View
{
    /// <summary>
    /// Логика взаимодействия для RegistryView.xaml
    /// </summary>
    public partial class RegistryView : IMainView
    {
        private readonly IUnityContainer _container;

        public RegistryView(IUnityContainer container)
        {
            InitializeComponent();

            _container = container;

            // Set after InitializeComponent, so it overrides any DataContext declared in the XAML.
            DataContext = _container.Resolve<IRegistryViewModel>();

            // A model that does not implement IMainViewModel gets no back-reference and raises no
            // error.
            if (DataContext is IMainViewModel viewModel)
                viewModel.ViewCore = this;

            // A click on a tick of the error tree comes after the tick wrote Delete, so the clean
            // button follows the ticks.
            if (DataContext is RegistryViewModel registryViewModel)
                TlvRegistryErrors.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(registryViewModel.OnUserStateInteraction));
        }
    }
}
