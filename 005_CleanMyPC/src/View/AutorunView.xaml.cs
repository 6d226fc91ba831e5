using System.Windows;
using System.Windows.Controls;
using Alvario.Infrastructure.Interfaces;
using CleanMyPC.ViewModel.MainControls;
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

        /// <summary>
        /// A click on a row's on/off switch goes to the view model's handler for the state it asks
        /// for, with the switch as sender: the handler walks up from it to the row's
        /// CleanMyPCListViewItem. Click rather than Checked/Unchecked, which the switch's binding to
        /// IsEnabled also raises each time a row is drawn.
        /// </summary>
        private void EnableSwitch_Click(object sender, RoutedEventArgs e)
        {
            AutorunViewModel viewModel = (AutorunViewModel)DataContext;
            if (((CheckBox)sender).IsChecked == true)
            {
                viewModel.HorizontalToggleSwitch_Checked(sender, e);
            }
            else
            {
                viewModel.HorizontalToggleSwitch_Unchecked(sender, e);
            }
        }
    }
}
