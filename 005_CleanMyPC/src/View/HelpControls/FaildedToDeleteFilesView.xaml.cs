/*
 * A modal dialog, owned by the main shell window, that callers reach through
 * IFailedToDeleteFilesView's ShowDialog and DataContext members.
 */
namespace CleanMyPC.View.HelpControls
{
    using Alvario.Infrastructure.Interfaces;

    public partial class FaildedToDeleteFilesView : IFailedToDeleteFilesView
    {
        public FaildedToDeleteFilesView()
        {
            // With this Owner, the dialog stays above the main shell window and closes when that
            // window closes.
            this.Owner = (System.Windows.Window)Common.MainWindowHelper.Current.MainShellView;
            InitializeComponent();
        }

        bool? IFailedToDeleteFilesView.ShowDialog()
        {
            return this.ShowDialog();
        }

        object IFailedToDeleteFilesView.DataContext { get { return DataContext; } set { DataContext = value; } }
    }
}
