/*
 * Resolves the complete-uninstall view model from the Unity container and makes it the data
 * context; when that model is an IMainViewModel, it gets this control as its ViewCore.
 */
using System.Windows.Controls;
using Alvario.Infrastructure.Interfaces;
using Unity;
using Unity.Resolution;

namespace CleanMyPC.View
{
    public partial class CompleteUninstallView : UserControl, IMainView
    {
        private readonly IUnityContainer _container;

        public CompleteUninstallView(IUnityContainer container)
        {
            InitializeComponent();
            _container = container;
            DataContext = _container.Resolve<ICompleteUninstallViewModel>();

            if (this.DataContext is IMainViewModel)
            {
                ((IMainViewModel)DataContext).ViewCore = this;
            }
        }
    }
}
