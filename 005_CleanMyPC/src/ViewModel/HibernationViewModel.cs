/*
 * Two view models for a hibernation settings screen. CommonContent holds the bindable state for a
 * module's display: localized name and description, commands, animation flags, and a copy of a
 * details grid's opacity and visibility that stays in sync through property-change callbacks.
 * HibernationViewModel runs once per instance through Initialize. It reads the hiberfile size and
 * enabled state from a registry helper, sets the main button's mode, and builds the info text with
 * a multi-value converter. Both the main button's clean and stop actions go to StartUsingAction,
 * which either deletes or enables the hibernation file and then rescans so every displayed value
 * follows the new system state.
 */
using System;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Enums.Modules;
using Alvario.Infrastructure.Interfaces;
using CleanMyPC.Common;
using CleanMyPC.Converters;
using CleanMyPC.HelpControls;
using CleanMyPC.ViewModel.Shell;
using Unity;

namespace CleanMyPC.ViewModel
{
  /// <summary>
  /// Bindable state for a module's card and views; every setter stores the value and raises a
  /// change notification under a key taken from Strings.
  /// </summary>
  public class CommonContent : ProgressContent, ICommonContent
  {
    private string buttonNavigateText;
    private System.Windows.Input.ICommand expandedHelpViewBtn;
    private object helpView;
    private string iconFile;

    private string infoTextItem;

    private bool isExpandedHelpView;

    private bool isSelected;

    private string itemDescription;
    private FunctionalButtonViewModel mainFunctionalButton;
    private ModuleView moduleViewNavigate;
    private string nameItem;

    private System.Windows.Input.ICommand navigateCommand;

    private double opacityBorder;

    private System.Windows.Shell.TaskbarItemProgressState progressState;

    private bool runCompletedViewAnimation;

    private bool runHideSuggestAnimation;

    private bool runMainViewAnimation;

    private bool runShowSuggestAnimation;

    private bool runStartMainViewAnimation;

    private bool runTutorialViewAnimation;

    private bool runTutorialViewFromMainViewAnimation;
    private bool isShowInfoLabel;
    private int zIndex;
    private readonly BigLetterNameConverter bigLetterNameConverter = new BigLetterNameConverter();
    private readonly SizeToStringConverter sizeToStringConverter = new SizeToStringConverter();
    private System.Windows.Visibility visibilityBorder = System.Windows.Visibility.Collapsed;

    /// <summary>
    /// The handler re-raises notifications for the localized properties, so their getters run again
    /// and return text in the new language.
    /// </summary>
    public CommonContent()
    {
      LanguageManager.Current.ChangeLanguageEvent += Current_ChangeLanguageEvent;
    }

    protected bool IsInitialize { get; set; }

    /// <summary>
    /// The raw key is stored and localized on every read for the current locale, then passed
    /// through the big-letter converter. A later language change therefore yields new text without
    /// anyone setting the property again.
    /// </summary>
    public string ButtonNavigateText
    {
      get
      {
        string localizedName = App.GetLocalizedName(buttonNavigateText, App.CurrentApp.Locale);
        return GetBigLetterNameConverter(localizedName);
      }
      set
      {
        buttonNavigateText = value;
        RaisePropertyChanged(Strings.CommonContent_ButtonNavigateText_);
      }
    }

    public System.Windows.Input.ICommand ExpandedHelpViewBtn
    {
      get => expandedHelpViewBtn;
      set
      {
        expandedHelpViewBtn = value;
        RaisePropertyChanged(Strings.CommonContent_ExpandedHelpViewBtn_ExpandedHelpViewBtn_);
      }
    }

    public object HelpView
    {
      get => helpView;
      set
      {
        helpView = value;
        RaisePropertyChanged(Strings.CommonContent_HelpView_HelpView_);
      }
    }

    public string IconFile
    {
      get => iconFile;
      set
      {
        iconFile = value;
        RaisePropertyChanged(Strings.CommonContent_IconFile_Num_);
      }
    }

    public string InfoTextItem
    {
      get
      {
        return infoTextItem;
      }
      set
      {
        infoTextItem = value;
        RaisePropertyChanged(Strings.CommonContent_InfoTextItem_InfoTextItem_);
      }
    }

    public bool IsExpandedHelpView
    {
      get => isExpandedHelpView;
      set
      {
        isExpandedHelpView = value;
        RaisePropertyChanged(Strings.CommonContent_IsSelected_HelpView_);
      }
    }

    public bool IsSelected
    {
      get => isSelected;
      set
      {
        isSelected = value;
        RaisePropertyChanged(Strings.CommonContent_IsSelected_IsSelected_);
      }
    }

    /// <summary>
    /// Localized on each read like NameItem, but not passed through the big-letter converter.
    /// </summary>
    public string ItemDescription
    {
      get => App.GetLocalizedName(itemDescription, App.CurrentApp.Locale);
      set
      {
        itemDescription = value;
        RaisePropertyChanged(Strings.CommonContent_ItemDescription_Hkotakkjhjh);
      }
    }

    public FunctionalButtonViewModel MainFunctionalButton
    {
      get => mainFunctionalButton;
      set
      {
        mainFunctionalButton = value;
        RaisePropertyChanged(Strings.CommonContent_MainFunctionalButton_MainFunctionalButton_);
      }
    }

    public ModuleView ModuleViewNavigate
    {
      get => moduleViewNavigate;
      set
      {
        moduleViewNavigate = value;
        RaisePropertyChanged(Strings.CommonContent_ModuleViewNavigate_old_ModuleView);
      }
    }

    /// <summary>
    /// Stores the raw key; the getter localizes it for the current locale and then applies the
    /// big-letter converter.
    /// </summary>
    public string NameItem
    {
      get
      {
        string localizedName = App.GetLocalizedName(nameItem, App.CurrentApp.Locale);
        return GetBigLetterNameConverter(localizedName);
      }
      set
      {
        nameItem = value;
        RaisePropertyChanged(Strings.CommonContent_NavigateToCleanerCommand_NameItem);
      }
    }

    public System.Windows.Input.ICommand NavigateCommand
    {
      get => navigateCommand;
      set
      {
        navigateCommand = value;
        RaisePropertyChanged(Strings.CommonContent_NavigateCommand_NavigateCommand_);
      }
    }

    public double OpacityBorder
    {
      get => opacityBorder;
      set
      {
        opacityBorder = value;
        RaisePropertyChanged(Strings.CommonContent_OpacityBorder_OpacityBorder_);
      }
    }

    public System.Windows.Shell.TaskbarItemProgressState ProgressState
    {
      get => progressState;
      set
      {
        progressState = value;
        RaisePropertyChanged(Strings.CommonContent_ProgressState_ProgressState_);
      }
    }

    public bool RunCompletedViewAnimation
    {
      get => runCompletedViewAnimation;
      set
      {
        runCompletedViewAnimation = value;
        RaisePropertyChanged(Strings.CommonContent_RunCompletedViewAnimation_RunCompletedViewAnim);
      }
    }

    /// <summary>
    /// This flag is paired with RunShowSuggestAnimation. A real change also writes the opposite
    /// value into the other field, for example Hide false to true makes Show false. Only this
    /// property's notification is raised, and setting the current value does nothing.
    /// </summary>
    public bool RunHideSuggestAnimation
    {
      get => runHideSuggestAnimation;
      set
      {
        if (runHideSuggestAnimation != value)
        {
          runHideSuggestAnimation = value;
          runShowSuggestAnimation = !value;
          RaisePropertyChanged(Strings.CommonContent_RunHideSuggestAnimation_RunHideSuggestAnimat);
        }
      }
    }

    public bool RunMainViewAnimation
    {
      get => runMainViewAnimation;
      set
      {
        runMainViewAnimation = value;
        RaisePropertyChanged(Strings.CommonContent_RunMainViewAnimation_RunMainViewAnimat);
      }
    }

    /// <summary>
    /// The mirror of RunHideSuggestAnimation: a change sets the hide field to the opposite value
    /// and raises only this property's notification.
    /// </summary>
    public bool RunShowSuggestAnimation
    {
      get => runShowSuggestAnimation;
      set
      {
        if (runShowSuggestAnimation != value)
        {
          runShowSuggestAnimation = value;
          runHideSuggestAnimation = !value;
          RaisePropertyChanged(Strings.CommonContent_RunShowSuggestAnimation_RunShowSuggestAnimat);
        }
      }
    }

    public bool RunStartMainViewAnimation
    {
      get => runStartMainViewAnimation;
      set
      {
        runStartMainViewAnimation = value;
        RaisePropertyChanged(Strings.CommonContent_RunStartMainViewAnimation_RunStartMainViewAnim);
      }
    }

    public bool RunTutorialViewAnimation
    {
      get => runTutorialViewAnimation;
      set
      {
        runTutorialViewAnimation = value;
        RaisePropertyChanged(Strings.CommonContent_RunTutorialViewAnimation_RunTutorialViewAnimat);
      }
    }

    public bool RunTutorialViewFromMainViewAnimation
    {
      get => runTutorialViewFromMainViewAnimation;
      set
      {
        runTutorialViewFromMainViewAnimation = value;
        RaisePropertyChanged(Strings.CommonContent_RunTutorialViewFromMainViewAnimation_RunTutor);
      }
    }

    public bool IsShowInfoLabel
    {
      get => isShowInfoLabel;
      set
      {
        isShowInfoLabel = value;
        RaisePropertyChanged(Strings.CommonContent_IsShowInfoLabel_IsShowInfoLabel_);
      }
    }

    public System.Windows.Visibility VisibilityBorder
    {
      get => visibilityBorder;
      set
      {
        visibilityBorder = value;
        RaisePropertyChanged(Strings.CommonContent_VisibilityBorder_VisibilityBorder_);
      }
    }

    public int ZIndex
    {
      get => zIndex;
      set
      {
        zIndex = value;
        RaisePropertyChanged(Strings.CommonContent_ZIndex_ZIndex_);
      }
    }

    /// <summary>
    /// Meant as a Loaded handler. It copies the grid's current visibility and opacity, then
    /// registers value-changed callbacks through DependencyPropertyDescriptor so later changes on
    /// the grid flow into VisibilityBorder and OpacityBorder. Senders that are not a Grid are
    /// ignored.
    /// </summary>
    public void ShowDetailsGrid_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
    {
      if (sender is System.Windows.Controls.Grid grid)
      {
        VisibilityBorder = grid.Visibility;
        OpacityBorder = grid.Opacity;
        var opacityDependencyProperty = System.Windows.UIElement.OpacityProperty;
        var opacityPropertyDescriptor =
          System.ComponentModel.DependencyPropertyDescriptor.FromProperty(opacityDependencyProperty, typeof(System.Windows.Controls.Grid));
        opacityPropertyDescriptor?.AddValueChanged(grid, OpacityChanged);
        var visibilityPropertyDescriptor =
          System.ComponentModel.DependencyPropertyDescriptor.FromProperty(System.Windows.UIElement.VisibilityProperty, typeof(System.Windows.Controls.Grid));
        visibilityPropertyDescriptor?.AddValueChanged(grid, VisibilityChanged);
      }
    }

    /// <summary>
    /// Resolves the uninstall view model from the given container and asks it to hide its
    /// suggestion, skipping the call when resolution yields null.
    /// </summary>
    public void UninstallHideSuggest(IUnityContainer container)
    {
      ICompleteUninstallViewModel viewModel = container.Resolve<ICompleteUninstallViewModel>();
      viewModel?.HideSuggest();
    }

    /// <summary>
    /// Runs the converter with no target type or parameter under the invariant culture and casts
    /// the result to string.
    /// </summary>
    internal string GetBigLetterNameConverter(string value)
    {
      return (string) bigLetterNameConverter.Convert(value, null, null, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Runs the size converter the same way as the big-letter converter, with no target type or
    /// parameter under the invariant culture.
    /// </summary>
    protected string GetSizeToStringConverter(string value)
    {
      return (string) sizeToStringConverter.Convert(value, null, null, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Raises notifications for the four keys given, so the bound localized text refreshes after a
    /// language switch.
    /// </summary>
    private void Current_ChangeLanguageEvent(object sender, EventArgs e)
    {
      RaisePropertyChanged(Strings.CommonContent_NavigateToCleanerCommand_NameItem);
      RaisePropertyChanged(Strings.CommonContent_InfoTextItem_InfoTextItem_);
      RaisePropertyChanged(Strings.CommonContent_FirstCleanSize_FirstCleanSize_s_);
      RaisePropertyChanged(Strings.CommonContent_ItemDescription_Hkotakkjhjh);
    }

    /// <summary>
    /// Callback registered in ShowDetailsGrid_OnLoaded; it copies the grid's new opacity.
    /// </summary>
    private void OpacityChanged(object sender, EventArgs e)
    {
      if (sender is System.Windows.Controls.Grid grid)
      {
        OpacityBorder = grid.Opacity;
      }
    }

    /// <summary>
    /// Callback registered in ShowDetailsGrid_OnLoaded; it copies the grid's new visibility.
    /// </summary>
    private void VisibilityChanged(object sender, EventArgs e)
    {
      if (sender is System.Windows.Controls.Grid grid)
      {
        VisibilityBorder = grid.Visibility;
      }
    }
  }

  internal sealed class HibernationViewModel : ViewModelBase, IHibernationViewModel, IMainViewModel
  {
    private readonly IUnityContainer container;

    private readonly HibIsEnabledToTitleMultiConverter hibIsEnabledToTitle;

    private long hiberfileSize;

    private bool isHiberfileChecked;

    /// <summary>
    /// Starts true. StartUsingAction sets it to false while it works, and its finally block sets it
    /// back to true whatever the outcome.
    /// </summary>
    private bool isHiberfileEnabled = true;

    private volatile bool isShowTrialAction;
    private FunctionalButtonViewModel mainFunctionalButton;

    /// <summary>
    /// Builds the content objects and sets the static name, description and icon. Both button
    /// actions point to StartUsingAction, because that method picks the direction from
    /// IsHiberfileChecked rather than from which action fired.
    /// </summary>
    public HibernationViewModel(IUnityContainer containe)
    {
      container = containe;
      CommonContent = new CommonContent();
      ProcessContent = new ViewModel.Shell.ProcessContent();
      HelpContent = new ViewModel.Shell.HelpContent();
      AnimationContent = new ViewModel.Shell.AnimationContent();
      GridHelperForShowDetails = new ViewModel.Shell.GridHelperForShowDetails();

      CommonContent.NameItem = Strings.HibernationViewModel_NameItem_Hibernation_enabled;
      CommonContent.ItemDescription = Strings.ProblematicApps_SetCompletedView_Go_to_the_scan_scr;
      CommonContent.IconFile = App.HibernationIconFile;

      hibIsEnabledToTitle = new HibIsEnabledToTitleMultiConverter();

      MainFunctionalButton = new FunctionalButtonViewModel();
      MainFunctionalButton.CleanAction = StartUsingAction;
      MainFunctionalButton.StopAction = StartUsingAction;
      HelpContent.HelpView = new HibernationHelp();
    }

    public Alvario.Infrastructure.Interfaces.IAnimationContent AnimationContent { get; }

    public Alvario.Infrastructure.Interfaces.IGridHelperForShowDetails GridHelperForShowDetails { get; }

    public Alvario.Infrastructure.Interfaces.ICommonContent CommonContent { get; }

    public Alvario.Infrastructure.Interfaces.IHelpContent HelpContent { get; }

    public long HiberfileSize
    {
      get => hiberfileSize;
      set
      {
        hiberfileSize = value;
        RaisePropertyChanged(Strings.HibernationViewModel_HiberfileSize_Hiberfile_size);
      }
    }

    /// <summary>
    /// True runs SetTurnOff (default clean mode on the button) and false runs SetTurnOn (default
    /// stop mode). UpdateLeftPanel then recomputes the info text from this value and the current
    /// HiberfileSize. StartScan assigns the size before this property, so the text uses the fresh
    /// size.
    /// </summary>
    public bool IsHiberfileChecked
    {
      get => isHiberfileChecked;

      set
      {
        isHiberfileChecked = value;
        RaisePropertyChanged(Strings.HibernationViewModel_IsHibFileChecked_IsHibFileChecked);
        if (value)
        {
          SetTurnOff();
        }
        else
        {
          SetTurnOn();
        }

        UpdateLeftPanel();
      }
    }

    public bool IsHiberfileEnabled
    {
      get => isHiberfileEnabled;
      set
      {
        isHiberfileEnabled = value;
        RaisePropertyChanged(Strings.HibernationViewModel_IsHibFileEnabled_IsHibFileEnabled);
      }
    }

    public FunctionalButtonViewModel MainFunctionalButton
    {
      get => mainFunctionalButton;
      set
      {
        mainFunctionalButton = value;
        RaisePropertyChanged(Strings.CommonContent_MainFunctionalButton_MainFunctionalButton_);
      }
    }

    public Alvario.Infrastructure.Interfaces.IProcessContent ProcessContent { get; }

    public Alvario.Infrastructure.Interfaces.IMainView ViewCore { get; set; }

    /// <summary>
    /// Runs only while ProcessContent.IsInitialize is false. The flag is set before scanning, so
    /// later calls through SelectedMenuItem skip the event subscription, the command creation and
    /// the scan. The tutorial view is shown after the first scan.
    /// </summary>
    public void Initialize()
    {
      if (ProcessContent.IsInitialize == false)
      {
        LanguageManager.Current.ChangeLanguageEvent += CurrentChangeLanguageEvent;

        ProcessContent.IsInitialize = true;
        HelpContent.ExpandedHelpViewBtn = new CommandModel(ExpandedHelpViewBtn_OnClick);
        StartScan();
        SetTutorialView();
      }
    }

    /// <summary>
    /// Sends the screen view and a user-action event each time the section is selected, then
    /// ensures initialization has happened.
    /// </summary>
    public void SelectedMenuItem(SelectedType selectedType)
    {
      AnalyticsTracker.Current.SendScreen(ScreensAnalytics.HibernationSectionView);
      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.HibernationSectionView,
        CategoryAnalytics.UserAction, ActionAnalytics.SelectedMenuItemHibernationViewModel);
      Initialize();
    }

    /// <summary>
    /// Only the info text is rebuilt here, because the converter produces a language-dependent
    /// title.
    /// </summary>
    private void CurrentChangeLanguageEvent(object sender, EventArgs e)
    {
      UpdateLeftPanel();
    }

    /// <summary>
    /// The command created in Initialize calls this, and it only expands the help view; nothing
    /// here collapses it.
    /// </summary>
    private void ExpandedHelpViewBtn_OnClick(object obj)
    {
      HelpContent.IsExpandedHelpView = true;
    }

    /// <summary>
    /// Starts the completed animation and sets the navigation target to the Completed view.
    /// </summary>
    private void SetCompletedView()
    {
      AnimationContent.RunCompletedViewAnimation = true;
      CommonContent.ModuleViewNavigate = ModuleView.Completed;
    }

    /// <summary>
    /// Starts the main-view animation and sets the navigation target to the Main view.
    /// </summary>
    private void SetMainView()
    {
      AnimationContent.RunMainViewAnimation = true;
      CommonContent.ModuleViewNavigate = ModuleView.Main;
    }

    private void SetTurnOff()
    {
      MainFunctionalButton.SetDefaultClean(Strings.HibernationViewModel_SetTurnOff_Enable_hibernate_);
    }

    private void SetTurnOn()
    {
      MainFunctionalButton.SetDefaultStop(Strings.HibernationViewModel_SetTurnOn_Disable_hibernat);
    }

    /// <summary>
    /// Starts the tutorial animation and sets the navigation target to the Tutorial view.
    /// </summary>
    private void SetTutorialView()
    {
      AnimationContent.RunTutorialViewAnimation = true;
      CommonContent.ModuleViewNavigate = ModuleView.Tutorial;
    }

    /// <summary>
    /// Reads the hiberfile size, then treats hibernation as active only when the file is reported
    /// enabled and the size is positive. For example, enabled with size 0 gives false. An exception
    /// from the helper is caught, leaving earlier values in place, and progress is still set to
    /// 100.
    /// </summary>
    private void StartScan()
    {
      try
      {
        Alvario.Common.RegistryUtilities.RegistryHelper registryHelper = new Alvario.Common.RegistryUtilities.RegistryHelper();
        HiberfileSize = registryHelper.GetHiberfileSize();
        IsHiberfileChecked = registryHelper.IsHibernateFileEnabled() && HiberfileSize > 0;
      }
      catch (Exception)
      {
      }

      ((IProgressContent) CommonContent).ProgressValue = 100;
    }

    /// <summary>
    /// Disables the control while working. When hibernation is active it deletes the file and, on
    /// success, records a done or failed event depending on whether EnableOrDisableHibernationTotal
    /// returns 0. Otherwise it enables the file and re-reads the size.
    /// </summary>
    private void StartUsingAction(object obj)
    {
      try
      {
        IsHiberfileEnabled = false;
        if (IsHiberfileChecked)
        {
          if (new Alvario.Common.RegistryUtilities.RegistryHelper().DeleteHibernateFile())
          {
            IsHiberfileEnabled = false;
            if (RegistryValueHelper.EnableOrDisableHibernationTotal() == 0)
            {
              AnalyticsTracker.Current.SendEvent(ScreensAnalytics.HibernationSectionView,
                CategoryAnalytics.UserAction,
                ActionAnalytics.TurnOffHibernationDone);
            }
            else
            {
              AnalyticsTracker.Current.SendEvent(ScreensAnalytics.HibernationSectionView,
                CategoryAnalytics.UserAction,
                ActionAnalytics.TurnOffHibernationFailed);
            }
          }
        }
        else
        {
          if (new Alvario.Common.RegistryUtilities.RegistryHelper().EnableHibernateFile())
          {
            Alvario.Common.RegistryUtilities.RegistryHelper registryHelper = new Alvario.Common.RegistryUtilities.RegistryHelper();
            HiberfileSize = registryHelper.GetHiberfileSize();
            // A size of zero or less after enabling means hibernation is not available. A message
            // is shown and the method returns, so the finally block still re-enables the control
            // but the rescan below is skipped.
            if (HiberfileSize <= 0)
            {
              bool result = CleanMyPC.Common.MessageManager.ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes.HibernateUnavailable,
                (System.Windows.Window) MainWindowHelper.Current.MainShellView);
              return;
            }

            // As in the delete branch, a return value of 0 is recorded as success and any other
            // value as failure.
            if (RegistryValueHelper.EnableOrDisableHibernationTotal() == 0)
            {
              AnalyticsTracker.Current.SendEvent(ScreensAnalytics.HibernationSectionView,
                CategoryAnalytics.UserAction,
                ActionAnalytics.TurnOnHibernationDone);
            }
            else
            {
              AnalyticsTracker.Current.SendEvent(ScreensAnalytics.HibernationSectionView,
                CategoryAnalytics.UserAction,
                ActionAnalytics.TurnOnHibernationFailed);
            }

            IsHiberfileEnabled = true;
          }
        }
      }
      catch (Exception)
      {
      }
      finally
      {
        IsHiberfileEnabled = true;
      }

      // Rescans so IsHiberfileChecked, the button mode and the info text match the state after the
      // change.
      StartScan();
    }

    /// <summary>
    /// Passes [IsHiberfileChecked, HiberfileSize] to the multi-value converter with a Strings key
    /// as its parameter and stores the string result as the card's info text.
    /// </summary>
    private void UpdateLeftPanel()
    {
      CommonContent.InfoTextItem = (string) hibIsEnabledToTitle.Convert(new object[] { IsHiberfileChecked, HiberfileSize },
        null, Strings.CommonContent_InfoTextItem_InfoTextItem, null);
    }
  }
}
