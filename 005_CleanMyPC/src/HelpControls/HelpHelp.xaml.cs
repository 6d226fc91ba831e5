using System.Windows.Input;
using CleanMyPC.Common;
using CleanMyPC.View.HelpControls;
using Alvario.Modules.MyComputer.ViewModel.IgnoreList;
using Unity;

namespace CleanMyPC.HelpControls
{
    /// <summary>
    /// Interaction logic for HelpHelp.xaml
    /// </summary>
    public partial class HelpHelp
    {
        public HelpHelp()
        {
            InitializeComponent();
        }

        private void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void TBlManageIgnoreList_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // ShowDialog blocks until the ignore-list window closes; setting Owner to the main
            // shell view keeps the dialog above it and centred on it. The window gets a fresh view
            // model of the ignore list, as the preferences' window does.
            var v = new IgnoreListView
            {
                Owner = MainWindowHelper.Current.MainShellView,
                DataContext = App.CurrentApp.Container.Resolve<IIgnoreListViewModel>()
            }.ShowDialog();
        }
    }
}
