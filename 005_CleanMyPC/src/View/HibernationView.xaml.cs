/*
 * Wires the hibernation screen to its view model. The Unity container supplies the view model,
 * which becomes the binding source and receives this view through ViewCore.
 */
using Alvario.Infrastructure.Interfaces;

using System.Windows.Controls;

using Unity;

namespace CleanMyPC.View
{
    /// <summary>
    /// Логика взаимодействия для HibernationView.xaml
    /// </summary>
    public partial class HibernationView : IMainView
    {
        private readonly IUnityContainer _container;

        public HibernationView(IUnityContainer container)
        {
            InitializeComponent();

            _container = container;

            DataContext = _container.Resolve<IHibernationViewModel>();

            // The pattern test skips the back-reference when the resolved object lacks
            // IMainViewModel.
            if (DataContext is IMainViewModel viewModel)
                viewModel.ViewCore = this;
        }
    }
}
