namespace Alvario.Modules.DebugMode
{
    /// <summary>
    /// The switches of IDebugModeOperation, bound to the operation it is given as DataContext.
    /// </summary>
    public partial class DebugModeWindow
    {
        public DebugModeWindow()
        {
            this.InitializeComponent();
        }
    }
}
