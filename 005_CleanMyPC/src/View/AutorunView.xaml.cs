using System.Windows.Controls;
using Alvario.Infrastructure.Interfaces;
using Unity;
using Unity.Resolution;

namespace CleanMyPC.View
{
    public partial class AutorunView : UserControl, IMainView
    {

        private readonly IUnityContainer container;

        /// <summary>
        /// The view model comes from the container. The view gives itself to it as ViewCore only if
        /// it implements IMainViewModel.
        /// </summary>
        public AutorunView(IUnityContainer container)
        {
            InitializeComponent();
            this.container = container;
            DataContext = container.Resolve<IAutorunViewModel>();

            if (DataContext is IMainViewModel)
            {
                ((IMainViewModel)DataContext).ViewCore = this;
            }
        }
    }
}
