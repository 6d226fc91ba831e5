/*
 * Resolves the view model from the passed Unity container, binds the view to it, and gives it this
 * view as ViewCore.
 */
using System.Windows.Controls;

using Unity;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.View
{
    public partial class MyComputerView : IMainView
    {
        public MyComputerView(IUnityContainer container)
        {
            InitializeComponent();

            DataContext = container.Resolve<IMyComputerViewModel>();

            if (DataContext is IMainViewModel viewModel)
                viewModel.ViewCore = this;
        }
    }
}
