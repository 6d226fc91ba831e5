using Alvario.Infrastructure.Interfaces;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using CleanMyPC.ViewModel;

using Unity;

namespace CleanMyPC.View
{
    /// <summary>
    /// Логика взаимодействия для ShredderView.xaml
    /// </summary>
    public partial class ShredderView : IMainView
    {
        private readonly IUnityContainer _container;

        public ShredderView(IUnityContainer container)
        {
            InitializeComponent();

            _container = container;

            // Set after InitializeComponent, so it overrides any DataContext declared in the XAML.
            DataContext = _container.Resolve<IShredderViewModel>();

            // A model that does not implement IMainViewModel gets no back-reference and raises no
            // error.
            if (DataContext is IMainViewModel viewModel)
                viewModel.ViewCore = this;

            // A tick's click, which comes after its binding has set Delete, recounts the selected
            // size and the erase button's mode.
            FileList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(((ShredderViewModel)DataContext).CheckBox_Checked));
        }
    }
}
