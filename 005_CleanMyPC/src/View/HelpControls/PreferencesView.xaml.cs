namespace CleanMyPC.View.HelpControls
{
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using CleanMyPC.Common;
    using CleanMyPC.ViewModel.HelpControls;
    using Unity;

    /// <summary>
    /// Interaction logic for PreferencesView.xaml
    /// </summary>
    public partial class PreferencesView
    {
        /// <summary>
        /// Represents Unity container
        /// </summary>
        private readonly IUnityContainer _container;

        /// <summary>
        /// Initializes a new instance of the <see cref="PreferencesView"/> class.
        /// </summary>
        /// <param name="container">Unity container</param>
        public PreferencesView(IUnityContainer container)
        {
            this._container = container;
            // DataContext is assigned before InitializeComponent, so bindings find the resolved
            // view model as soon as the XAML loads.
            var viewModel = this._container.Resolve<PreferencesViewModel>();
            this.DataContext = viewModel;
            // The owner is the main shell view, so the preferences window stays tied to the main
            // window; the cast throws if that view is not a Window.
            this.Owner = (Window)MainWindowHelper.Current.MainShellView;
            InitializeComponent();
            // The view model's handlers: a picked language is applied at once, a reminder tick marks
            // the reminder settings for saving on OK, closing rolls back an unsaved language, and
            // the selected tab is reported to analytics.
            this.LangCBox.SelectionChanged += viewModel.InterfaceLanguageSelectionChanged;
            this.LbReminderTypeSettings.AddHandler(ToggleButton.CheckedEvent, new RoutedEventHandler(viewModel.OnNotificationStatusChanged));
            this.LbReminderTypeSettings.AddHandler(ToggleButton.UncheckedEvent, new RoutedEventHandler(viewModel.OnNotificationStatusChanged));
            this.Closed += viewModel.OnClosedPreferencesView;
            this.TabCtrlMain.SelectionChanged += viewModel.OnPreferencesSelectedTabChanged;
        }
    }
}
