/*
 * Builds a screen whose view model comes from the Unity container. That view model becomes the
 * data context and gets this view back through ViewCore.
 */
using Alvario.Infrastructure.Interfaces;

using System.Windows.Controls;

using Unity;

namespace CleanMyPC.View
{
    /// <summary>
    /// Логика взаимодействия для ExtensionView.xaml
    /// </summary>
    public partial class ExtensionView : IMainView
    {
        private readonly IUnityContainer _container;

        public ExtensionView(IUnityContainer container)
        {
            InitializeComponent();

            _container = container;

            DataContext = _container.Resolve<IExtensionViewModel>();

            // If the resolved object lacks IMainViewModel, it keeps no reference to the view.
            if (DataContext is IMainViewModel viewModel)
                viewModel.ViewCore = this;
        }
    }
}
