/*
 * Drives a WPF screen that scans for browser add-ons, unused programs and gadgets through an
 * ExtensionManager, shows them as a ResultInfo tree under ExtensionsRoot, and removes the items
 * the user checks. Initialize wires the manager's events, which may arrive off the UI thread and
 * are posted through Application.Current.Dispatcher into ExtensionFound, ScanComplete,
 * CleanComplete and ExtensionRemoved. A scan runs Search, then ExtensionFound for each hit, then
 * ScanEnd, which expands the tree and prunes empty groups. A clean runs CleanAction, which checks
 * activation and unlock state, then ManualClean; each removed extension is detached and its size
 * added to totalCleaned, and CleanComplete reports that total to the CleanedSizeHelper made for
 * that clean. The ScanningState setter reconfigures the two buttons through SetState, and the
 * other actions rely on the manager, buttons and root that Initialize creates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CleanMyPC.Analytics;
using CleanMyPC.Common;
using CleanMyPC.Controls;
using CleanMyPC.Converters;
using CleanMyPC.HelpControls;
using CleanMyPC.View;
using CleanMyPC.View.Activation;
using CleanMyPC.Windows;
using Common;
using Common.Helpers.UninstallList;
using Alvario.Common;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.RegistryUtilities;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Enums.Modules;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Interfaces.Extension;
using Alvario.Infrastructure.MessageManager;
using CleanMyPC.ViewModel.Shell;
using Alvario.Modules.Logging.Loggers;
using SearchHelper;
using SearchHelper.ExtensionModule;
using SearchHelper.ExtensionModule.Extensions;
using SearchHelper.ExtensionModule.Finders;
using Unity;
using Constants = Common.Helpers.UninstallList.Constants;

namespace CleanMyPC.ViewModel.MainControls
{
  /// <summary>
  /// Shared state such as the tree, totalCleaned and the reboot flag is changed in handlers that
  /// the manager's callbacks post to the dispatcher, so those changes happen on the UI thread.
  /// </summary>
  internal sealed class ExtensionViewModel : ViewModelBase, IExtensionViewModel, IMainViewModel
  {
    #region Fields

    /// <summary>
    /// Handed to UniversalActivationView when the upgrade dialog is shown.
    /// </summary>
    readonly IUnityContainer container;
    /// <summary>
    /// Replaced by each ManualClean, which records the selected size on it; CleanComplete reports
    /// the removed total to it, and CheckSelectedHolders attaches it to every holder it keeps. Null
    /// until the first clean.
    /// </summary>
    CleanedSizeHelper helper;
    readonly LeftMenuSizeToStringInvertedConverter leftMenuSizeToStringInvertedConverter = new LeftMenuSizeToStringInvertedConverter();
    ResultInfo extensionsRoot;
    FunctionalButtonViewModel firstButton;
    /// <summary>
    /// True only while the upgrade dialog opened by CleanAction is showing; the finally block
    /// resets it even if the dialog throws.
    /// </summary>
    volatile bool isShowTrialAction;
    /// <summary>
    /// Set by Search and cleared by the first ScanEnd after it, so the found-details analytics
    /// event is sent once per scan even if ScanEnd runs twice, once from StopScan and once from
    /// ScanComplete.
    /// </summary>
    volatile bool isStart;
    /// <summary>
    /// Kept in step with the registry by the IsWithTutorial setter; Initialize writes this field
    /// directly so the value it has just read is not written back.
    /// </summary>
    bool isWithTutorial;
    FunctionalButtonViewModel mainFunctionalButton;
    ExtensionManager manager;
    CleanMyPCItemsControlState scanningState;
    FunctionalButtonViewModel secondButton;
    /// <summary>
    /// Set by ExtensionRemoved when a removed item reports NeedsReboot; CleanComplete shows the
    /// reboot message once and clears it.
    /// </summary>
    bool someExtensionsNeedRebooting;
    /// <summary>
    /// Zeroed by ManualClean, increased by RemoveInParent by the size of each removed node, and
    /// reported by CleanComplete.
    /// </summary>
    long totalCleaned;

    #endregion

    #region Constructors

    /// <summary>
    /// Creates only the content objects; the manager, buttons and tree are built later by
    /// Initialize, so the view model is not usable until Initialize has run.
    /// </summary>
    public ExtensionViewModel(IUnityContainer containe)
    {
      container = containe;
      CommonContent = new CommonContent();
      ProcessContent = new ProcessContent();
      HelpContent = new HelpContent();
      AnimationContent = new AnimationContent();
      GridHelperForShowDetails = new GridHelperForShowDetails();
      Analytics = new ExtensionAnalytics();
      // Name and description both take the same localized Plugins text.
      CommonContent.NameItem = App.CurrentApp.Locale.Plugins;
      CommonContent.ItemDescription = App.CurrentApp.Locale.Plugins;
      CommonContent.IconFile = Constants.BrowserPluginIconName;
    }

    #endregion

    #region IExtensionViewModel Members

    public IAnimationContent AnimationContent { get; }

    public IGridHelperForShowDetails GridHelperForShowDetails { get; }

    public ICommonContent CommonContent { get; }

    public ExtensionAnalytics Analytics { get; }

    /// <summary>
    /// Root of the result tree. Its children are category groups: the Plugins group, which has one
    /// subgroup per browser type, plus the UnusedPrograms and Gadgets groups.
    /// </summary>
    public ResultInfo ExtensionsRoot
    {
      get => extensionsRoot;
      set
      {
        extensionsRoot = value;
        RaisePropertyChanged(() => ExtensionsRoot);
      }
    }

    public FunctionalButtonViewModel FirstButton
    {
      get => firstButton;
      set
      {
        firstButton = value;
        RaisePropertyChanged(() => FirstButton);
      }
    }

    public IHelpContent HelpContent { get; }

    /// <summary>
    /// Every set writes the value to the registry, so StartUsingAction setting false also turns the
    /// tutorial off on later launches.
    /// </summary>
    public bool IsWithTutorial
    {
      get => isWithTutorial;
      set
      {
        isWithTutorial = value;
        RaisePropertyChanged(() => IsWithTutorial);
        RegistryHelper.SetDataValue(RegistryExtensionConst.ExtensionWithTutorial, value);
      }
    }

    public FunctionalButtonViewModel MainFunctionalButton
    {
      get => mainFunctionalButton;
      set
      {
        mainFunctionalButton = value;
        RaisePropertyChanged(() => MainFunctionalButton);
      }
    }

    public IProcessContent ProcessContent { get; }

    /// <summary>
    /// Acts only when the value changes. For example, Refresh sets Scanning, and the Scanning
    /// assignment that Search makes right after it does nothing, so SetState runs once.
    /// </summary>
    public CleanMyPCItemsControlState ScanningState
    {
      get => scanningState;
      set
      {
        if (scanningState != value)
        {
          scanningState = value;
          RaisePropertyChanged(() => ScanningState);
          SetState(value);
        }
      }
    }

    public FunctionalButtonViewModel SecondButton
    {
      get => secondButton;
      set
      {
        secondButton = value;
        RaisePropertyChanged(() => SecondButton);
      }
    }

    public IMainView ViewCore { get; set; }

    /// <summary>
    /// Builds a Check/Uncheck context menu on right mouse up. If the sender is not a tree, the
    /// lifted comparison null &lt;= 0 is false and the method does not return early, but
    /// CanCheckUncheck is then not true, so the menu stays empty and nothing is attached.
    /// </summary>
    public void CleanersContentViewMouseRightUpItemInvoked(object sender, CleanMyPCTreeListView.ItemMouseUpEventArgs e)
    {
      var treeView = sender as CleanMyPCTreeListView;
      if (treeView?.SelectedItems.Count <= 0) return;

      var menu = new ContextMenu();
      // If any selected item is disabled, no check item is offered at all.
      var hasCrossSelectedItem = treeView != null && treeView.IsAnySelectedItemDisabled();
      if (treeView?.CanCheckUncheck == true && !hasCrossSelectedItem)
      {
        var menuItem = new MenuItem();

        if (treeView.SelectedItems.Count == 1)
        {
          var item = treeView.SelectedItems[0];
          // Delete is a nullable bool, and null counts as unchecked. A null or false item shows
          // Check, and clicking it sets the item to true.
          menuItem.Header = item.DataItem.Delete == true ? App.CurrentApp.Locale.Uncheck : App.CurrentApp.Locale.Check;
          menuItem.Click += delegate { item.DataItem.Delete = !(item.DataItem.Delete == true); };
          menu.Items.Add(menuItem);
        }
        else
        {
          menuItem = new MenuItem {Header = App.CurrentApp.Locale.Check};

          menuItem.Click += delegate
          {
            // Sorted by ascending Level so that shallower items are assigned before deeper ones.
            var itemsFromTree = treeView.GetListViewItemContaiers(true);
            itemsFromTree.Sort((itemFromTree1, itemFromTree2) => itemFromTree1.Level - itemFromTree2.Level);
            foreach (var itemFromTree in itemsFromTree) itemFromTree.DataItem.Delete = true;
          };

          menu.Items.Add(menuItem);

          menuItem = new MenuItem {Header = App.CurrentApp.Locale.Uncheck};
          menuItem.Click += delegate
          {
            var itemsFromTree = treeView.GetListViewItemContaiers(true);
            itemsFromTree.Sort((itemFromTree1, itemFromTree2) => itemFromTree1.Level - itemFromTree2.Level);
            foreach (var itemFromTree in itemsFromTree)
              itemFromTree.DataItem.Delete = false;
          };
          menu.Items.Add(menuItem);
        }
      }

      // A menu is attached and shown only when at least one item was added.
      if (menu.Items.Count > 0)
      {
        e.Item.ContextMenu = menu;
        e.Item.ContextMenu.Visibility = Visibility.Visible;
      }
    }

    /// <summary>
    /// Runs once: ProcessContent.IsInitialize guards against repeats, so the SelectedMenuItem call
    /// made each time the module is chosen does the setup and event wiring only the first time.
    /// </summary>
    public void Initialize()
    {
      if (ProcessContent.IsInitialize) return;
      ProcessContent.IsInitialize = true;

      LanguageManager.Current.ChangeLanguageEvent += CurrentChangeLanguageEvent;

      try
      {
        // Splits the LocalApplicationData path into segments. Segments before the first one that
        // contains the user name become usersPath, that segment is skipped, and the rest become
        // checkPath. For example, C:\Users\bob\AppData\Local for user bob gives usersPath
        // "C:\Users\" and checkPath "AppData\Local\", each ending in a separator.
        var usersPath = string.Empty;
        var checkPath = string.Empty;

        var path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        var userName = Environment.UserName;

        var arrPath = path.Split(Path.DirectorySeparatorChar);

        var i = 0;

        // Matches by substring, so the first segment that merely contains the user name ends the
        // prefix.
        while (!arrPath[i].Contains(userName) && i < arrPath.Length)
        {
          usersPath += arrPath[i] + Path.DirectorySeparatorChar;
          i++;
        }

        i++;
        for (; i < arrPath.Length; i++) checkPath += arrPath[i] + Path.DirectorySeparatorChar;

        // Special Dirs
        foreach (var special in SpecificPaths.AllUsers)
        {
          try
          {
            RestorePointsHelper.AddFileSecurity(string.Format(@"Windows Registry Editor Version 5.00

[{0}{1}user\{2}\AppData\Local\Google\Chrome\User Data\Default\Extensions]
""Permissions""=hex:44,00,42,00,6C,00,63,00,6B,00,20,00,46,00,69,00,6C,00,65,\
  00,2C,00,20,00,44,00,69,00,72,00,00,00,43,00,72,00,65,00,61,00,74,00,65,00,\
  20,00,46,00,69,00,6C,00,65,00,2C,00,20,00,44,00,69,00,72,00,00,00,44,00,65,\
  00,6C,00,65,00,74,00,65,00,20,00,43,00,68,00,69,00,6C,00,64,00,2C,00,20,00,\
  44,00,69,00,72,00,00,00,43,00,68,00,61,00,6E,00,67,00,65,00,20,00,50,00,65,\
  00,72,00,6D,00,69,00,73,00,73,00,69,00,6F,00,6E,00,73,00,00,00,54,00,61,00,\
  6B,00,65,00,20,00,4F,00,77,00,6E,00,65,00,72,00,73,00,68,00,69,00,70,00,00,\
  00
"""" = """"

[{0}{1}{2}\Chrome\User Data\Default\Extensions]
""Permissions""=hex:44,00,42,00,6C,00,63,00,6B,00,20,00,46,00,69,00,6C,00,65,\
  00,2C,00,20,00,44,00,69,00,72,00,00,00,43,00,72,00,65,00,61,00,74,00,65,00,\
  20,00,46,00,69,00,6C,00,65,00,2C,00,20,00,44,00,69,00,72,00,00,00,44,00,65,\
  00,6C,00,65,00,74,00,65,00,20,00,43,00,68,00,69,00,6C,00,64,00,2C,00,20,00,\
  44,00,69,00,72,00,00,00,43,00,68,00,61,00,6E,00,67,00,65,00,20,00,50,00,65,\
  00,72,00,6D,00,69,00,73,00,73,00,69,00,6F,00,6E,00,73,00,00,00,54,00,61,00,\
  6B,00,65,00,20,00,4F,00,77,00,6E,00,65,00,72,00,73,00,68,00,69,00,70,00,00,\
  00
""Permissions""=hex:44,00,42,00,6C,00,63,00,6B,00,20,00,46,00,69,00,6C,00,65,\
  00,2C,00,20,00,44,00,69,00,72,00,00,00,43,00,72,00,65,00,61,00,74,00,65,00,\
  20,00,46,00,69,00,6C,00,65,00,2C,00,20,00,44,00,69,00,72,00,00,00,44,00,65,\
  00,6C,00,65,00,74,00,65,00,20,00,43,00,68,00,69,00,6C,00,64,00,2C,00,20,00,\
  44,00,69,00,72,00,00,00,43,00,68,00,61,00,6E,00,67,00,65,00,20,00,50,00,65,\
  00,72,00,6D,00,69,00,73,00,73,00,69,00,6F,00,6E,00,73,00,00,00,54,00,61,00,\
  6B,00,65,00,20,00,4F,00,77,00,6E,00,65,00,72,00,73,00,68,00,69,00,70,00,00,\
  00
", usersPath, special, checkPath));
          }
          catch
          {
          }
        }
      }
      catch
      {
      }

      // The buttons must exist before ScanningState changes, because SetState uses them.
      // FirstButton toggles between Clean and Stop, and SecondButton refreshes.
      FirstButton = new FunctionalButtonViewModel();
      FirstButton.SetDefaultClean();
      FirstButton.CleanAction = CleanAction;
      FirstButton.StopAction = StopAction;

      SecondButton = new FunctionalButtonViewModel();
      SecondButton.SetDefaultRefresh();
      SecondButton.RefreshAction = RefreshAction;

      try
      {
        // The root starts unchecked and visible, and its size events keep the summary text
        // current.
        ExtensionsRoot = new ResultInfo(App.CurrentApp.Locale.Plugins) {Delete = false, ShowVisualChildren = true, Show = true};
        ExtensionsRoot.SelectedSizeChanged += ExtensionsRootSelectedSizeChanged;
        ExtensionsRoot.SizeChanged += ExtensionsRootSizeChanged;
        manager = new ExtensionManager();
        // Found extensions go through ExtensionFoundAndCheck, which posts to the dispatcher. The
        // other events are posted inline, and all use Normal priority, so the UI thread handles
        // them in the order they were posted. If Application.Current is null, the event is
        // dropped.
        manager.ExtensionFound += ext => { ExtensionFoundAndCheck(ext); };

        manager.SearchComplete += () => { if (Application.Current != null) Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(ScanComplete)); };
        manager.Progress += p => { if (Application.Current != null) Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<double>(CleanProgress), p); };
        manager.CleanComplete += () => { if (Application.Current != null) Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(CleanComplete)); };
        manager.ExtensionRemoved += ext => { if (Application.Current != null) Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<Extension>(ExtensionRemoved), ext); };
      }
      catch (Exception ex)
      {
        // The failure is only shown to the user, and Initialize then carries on with the remaining
        // setup.
        var result = MessageBox.Show(ex.Message);
      }

      // The tutorial screen's start button, which leaves the tutorial and starts the first scan.
      MainFunctionalButton = new FunctionalButtonViewModel {CleanAction = StartUsingAction};
      HelpContent.HelpView = new ExtensionHelp();

      isWithTutorial = RegistryHelper.CheckTutorialBoolValue(RegistryExtensionConst.ExtensionWithTutorial);

      // With the tutorial, only the tutorial view is shown and no scan starts; otherwise the main
      // view opens and a scan begins at once.
      if (IsWithTutorial)
        RunFromTutorialView();
      else
        RunFromMainView();
    }

    /// <summary>
    /// Sets Scanning before anything else so the buttons switch to Stop. The progress reset and
    /// tree clear happen here, and Search repeats the clear.
    /// </summary>
    public void Refresh()
    {
      ScanningState = CleanMyPCItemsControlState.Scanning;

      CommonContent.ProgressValue = 0;

      ExtensionsRoot.ClearChildren();

      Search();
    }

    /// <summary>
    /// The analytics call is made on every selection, while Initialize does its work only the first
    /// time.
    /// </summary>
    public void SelectedMenuItem(SelectedType selectedType)
    {
      Analytics.SelectedMenuItem(selectedType);
      Initialize();
    }

    #endregion

    /// <summary>
    /// ScanEnd already sets Normal, so this second assignment does nothing because of the setter's
    /// change check.
    /// </summary>
    void ScanComplete()
    {
      ScanEnd();
      ScanningState = CleanMyPCItemsControlState.Normal;
    }

    void StartScan()
    {
      Search();
    }

    /// <summary>
    /// Stops the manager and finishes the scan the same way a completed one ends. ScanEnd also
    /// expands the tree.
    /// </summary>
    void StopScan()
    {
      manager.StopScan();
      ScanEnd();
      ExpandItems();
    }

    /// <summary>
    /// Called by ManualClean right after manager.Clean, so the running-holder check below it only
    /// sees holders for checked groups. The lookup key is the Plugins text, a colon and the holder
    /// name. Because the test is Delete == false, a group whose Delete is null is kept.
    /// </summary>
    void CheckSelectedHolders(HolderProgramMonitor monitor)
    {
      // Walk backwards so RemoveAt does not shift the entries still to be visited. Only holders
      // whose group (named as the holder, under the plugins group) exists and is not unchecked
      // stay; each one kept is bound to that group and to the current size helper.
      for (var i = monitor.Holders.Count - 1; i >= 0; i--)
      {
        var holder = monitor.Holders[i];
        var tempInfo = ExtensionsRoot.Find(App.CurrentApp.Locale.Plugins + ":" + holder.Name);
        if (tempInfo == null || tempInfo.Delete == false)
        {
          monitor.Holders.RemoveAt(i);
          continue;
        }

        monitor.Holders[i].AssosiatedInfo = tempInfo;
        monitor.Holders[i].AssosiatedCleanContoller = helper;
      }
    }

    /// <summary>
    /// When the app is not activated, cleaning proceeds only if UnlockWindowsHelper allows it after
    /// being updated with 0. Otherwise the upgrade dialog is shown and the method returns without
    /// cleaning, whatever the dialog result.
    /// </summary>
    void CleanAction(object o)
    {
      if (!ActivationApp.IsActivated)
      {
        UnlockWindowsHelper.Current.ExtensionUpdateValue(0);

        if (UnlockWindowsHelper.Current.CanCleanExtension())
        {
          ManualClean();
          return;
        }

        try
        {
          isShowTrialAction = true;
          var dialog = new UniversalActivationView(container);
          // The dialog is configured and shown only if its DataContext implements
          // IUniversalActivationViewModel; otherwise nothing is displayed.
          if (dialog.DataContext is IUniversalActivationViewModel activationViewModel)
          {
            activationViewModel.SetNewWindows(ScreensAnalytics.UniversalPlugins, App.CurrentApp.Locale.Clean, UniversalActivationStep.UpgradeTo, UniversalActivationType.Extensions, UniversalActivationTime.OneYear, 0, 0, "");

            dialog.Owner = MainWindowHelper.Current.MainShellView;
            var result = dialog.ShowDialog();
          }
        }
        catch (Exception)
        {
          // ignored
        }
        finally
        {
          isShowTrialAction = false;
        }

        return;
      }

      ManualClean();
    }

    /// <summary>
    /// Runs on the UI thread after the manager signals the end of cleaning. The unlock counter is
    /// updated with 1 only when something was actually removed.
    /// </summary>
    void CleanComplete()
    {
      helper.ReportCleanned(totalCleaned);
      var real = helper.ReportFinished();

      if (totalCleaned > 0)
        UnlockWindowsHelper.Current.ExtensionUpdateValue(1);

      CleanEnd();

      if (someExtensionsNeedRebooting)
      {
        var result = MessageManager.ShowMessage(MessageTypes.ExtensionFinished, MainWindowHelper.Current.MainShellView);
        someExtensionsNeedRebooting = false;
      }
    }

    /// <summary>
    /// Ends the progress at 100, re-enables the buttons through the Normal state, and prunes groups
    /// that the removals left empty.
    /// </summary>
    void CleanEnd()
    {
      CommonContent.IsIndeterminate = false;
      CommonContent.ProgressValue = 100;

      ScanningState = CleanMyPCItemsControlState.Normal;

      ExpandItems();

      RemoveEmptyGroupItems(ExtensionsRoot);
    }

    /// <summary>
    /// Receives the manager's progress values, but the body is empty, so the bar stays
    /// indeterminate from ManualClean until CleanEnd.
    /// </summary>
    void CleanProgress(double pr)
    {
    }

    /// <summary>
    /// Rebuilds the size summary and the localized node names after a language change; any
    /// exception is ignored.
    /// </summary>
    void CurrentChangeLanguageEvent(object sender, EventArgs e)
    {
      try
      {
        if (ExtensionsRoot != null)
        {
          CommonContent.InfoTextItem =
            (string) leftMenuSizeToStringInvertedConverter.Convert(new object[] {ExtensionsRoot.SelectedSize, ExtensionsRoot.Size}, null, null, System.Globalization.CultureInfo.InvariantCulture);
        }

        App.CurrentApp.ChangeLocalizedName(ExtensionsRoot);
      }
      catch
      {
      }
    }

    void ExpandItems()
    {
      ExpandItems(ExtensionsRoot);
    }

    /// <summary>
    /// Each expansion is queued at ApplicationIdle, so it runs after pending higher-priority
    /// dispatcher work such as tree updates. Nodes without visual children are neither expanded nor
    /// descended into.
    /// </summary>
    void ExpandItems(ResultInfo info)
    {
      if (info.VisualChild.Count != 0)
      {
        if (Application.Current != null)
          Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (ThreadStart) delegate { info.IsExpanded = true; });

        foreach (var child in info.VisualChild) ExpandItems(child);
      }
    }

    /// <summary>
    /// Builds one unchecked node for the found extension with Count 1, then files it by its exact
    /// runtime type. Because GetType() is compared with ==, a subclass matches no branch, and an
    /// extension of any unlisted type gets no node in the tree.
    /// </summary>
    void ExtensionFound(Extension extension)
    {
      var resultInfo = new ResultInfo(extension.Name, 0, extension.Size, true, extension.InstallationDate)
      {
        PathToFolder = extension.Path, AssociatedObject = extension, Count = 1, Delete = false, ShowVisualChildren = true, ExtensionItem = extension
      };

      if (!string.IsNullOrEmpty(extension.IconPath))
      {
        try
        {
          // Uses the first frame of the icon file; if decoding fails, the node keeps no icon.
          var frames = BitmapDecoder.Create(new Uri(extension.IconPath), BitmapCreateOptions.None, BitmapCacheOption.OnLoad).Frames;
          resultInfo.IconImage = frames[0];
        }
        catch
        {
        }
      }

      // This back-reference lets ExtensionRemoved find and detach the node later.
      extension.Entry = resultInfo;

      if (extension.GetType() == typeof(MozillaPlugin))
      {
        // The Plugins group is looked up or created for every found item, and its description is
        // reset each time.
        var pluginGroup = ExtensionsRoot.FindOrCreate(App.CurrentApp.Locale.Plugins);
        pluginGroup.Description = App.CurrentApp.Locale.PluginsDescription;
        // Find comes first so that the icon, state and version lookup run only when the browser
        // subgroup is created.
        var firefoxGroup = pluginGroup.Find(App.CurrentApp.Locale.FireFox);
        if (firefoxGroup == null)
        {
          firefoxGroup = pluginGroup.FindOrCreate(App.CurrentApp.Locale.FireFox);
          firefoxGroup.IconFile = Constants.FireFoxSmallIcoFileName;
          firefoxGroup.Delete = false;
          firefoxGroup.ShowVisualChildren = true;

          var browserInfo = SystemUninstallListHelper.GetBrowserInfo(BrowserName.Firefox, UninstallListScopeType.User);

          // For browser subgroups, PathToFolder holds the browser version reported by the
          // uninstall list.
          firefoxGroup.PathToFolder = browserInfo.Version;
        }

        // AddIfNotExists keeps a repeated find of the same item from adding a duplicate node.
        firefoxGroup.AddIfNotExists(resultInfo);
      }


      if (extension.GetType() == typeof(IePlugin))
      {
        var pluginGroup = ExtensionsRoot.FindOrCreate(App.CurrentApp.Locale.Plugins);
        pluginGroup.Description = App.CurrentApp.Locale.PluginsDescription;
        var ieGroup = pluginGroup.Find(App.CurrentApp.Locale.IE);
        if (ieGroup == null)
        {
          ieGroup = pluginGroup.FindOrCreate(App.CurrentApp.Locale.IE);
          ieGroup.IconFile = Constants.IeSmallIcoFileName;
          ieGroup.Delete = false;
          ieGroup.ShowVisualChildren = true;

          var browserInfo = SystemUninstallListHelper.GetBrowserInfo(BrowserName.InternetExplorer, UninstallListScopeType.User);

          ieGroup.PathToFolder = browserInfo.Version;
        }

        ieGroup.AddIfNotExists(resultInfo);
      }

      if (extension.GetType() == typeof(OperaExtension))
      {
        var pluginGroup = ExtensionsRoot.FindOrCreate(App.CurrentApp.Locale.Plugins);
        pluginGroup.Description = App.CurrentApp.Locale.PluginsDescription;
        var operaGroup = pluginGroup.Find(App.CurrentApp.Locale.Opera);
        if (operaGroup == null)
        {
          operaGroup = pluginGroup.FindOrCreate(App.CurrentApp.Locale.Opera);
          operaGroup.IconFile = Constants.OperaSmallIcoFileName;
          operaGroup.Delete = false;
          operaGroup.ShowVisualChildren = true;

          var browserInfo = SystemUninstallListHelper.GetBrowserInfo(BrowserName.Opera, UninstallListScopeType.User);

          operaGroup.PathToFolder = browserInfo.Version;
        }

        operaGroup.AddIfNotExists(resultInfo);
      }

      if (extension.GetType() == typeof(OperaDeveloperExtension))
      {
        var pluginGroup = ExtensionsRoot.FindOrCreate(App.CurrentApp.Locale.Plugins);
        pluginGroup.Description = App.CurrentApp.Locale.PluginsDescription;
        var operaGroup = pluginGroup.Find(App.CurrentApp.Locale.OperaDeveloper);
        if (operaGroup == null)
        {
          operaGroup = pluginGroup.FindOrCreate(App.CurrentApp.Locale.OperaDeveloper);
          operaGroup.IconFile = Constants.OperaDeveloperSmallIcoFileName;
          operaGroup.Delete = false;
          operaGroup.ShowVisualChildren = true;

          var browserInfo = SystemUninstallListHelper.GetBrowserInfo(BrowserName.OperaDeveloper, UninstallListScopeType.User);

          operaGroup.PathToFolder = browserInfo.Version;
        }

        operaGroup.AddIfNotExists(resultInfo);
      }

      if (extension.GetType() == typeof(ChromeExtension))
      {
        var pluginGroup = ExtensionsRoot.FindOrCreate(App.CurrentApp.Locale.Plugins);
        pluginGroup.Description = App.CurrentApp.Locale.PluginsDescription;
        var chromeGroup = pluginGroup.Find(App.CurrentApp.Locale.Chrome);
        if (chromeGroup == null)
        {
          chromeGroup = pluginGroup.FindOrCreate(App.CurrentApp.Locale.Chrome);
          chromeGroup.IconFile = Constants.ChromeSmallIcoFileName;
          chromeGroup.Delete = false;
          chromeGroup.ShowVisualChildren = true;

          var browserInfo = SystemUninstallListHelper.GetBrowserInfo(BrowserName.Chrome, UninstallListScopeType.User);

          chromeGroup.PathToFolder = browserInfo.Version;
        }

        chromeGroup.AddIfNotExists(resultInfo);
      }

      if (extension.GetType() == typeof(SafariExtension))
      {
        var pluginGroup = ExtensionsRoot.FindOrCreate(App.CurrentApp.Locale.Plugins);
        pluginGroup.Description = App.CurrentApp.Locale.PluginsDescription;
        var safariGroup = pluginGroup.Find(App.CurrentApp.Locale.Safari);

        if (safariGroup == null)
        {
          safariGroup = pluginGroup.FindOrCreate(App.CurrentApp.Locale.Safari);
          safariGroup.IconFile = Constants.SafariSmallIcoFileName;
          safariGroup.Delete = false;
          safariGroup.ShowVisualChildren = true;

          var browserInfo = SystemUninstallListHelper.GetBrowserInfo(BrowserName.Safari, UninstallListScopeType.User);

          safariGroup.PathToFolder = browserInfo.Version;
        }

        safariGroup.AddIfNotExists(resultInfo);
      }

      // others
      if (extension.GetType() == typeof(WindowsProgram))
      {
        var programGroup = ExtensionsRoot.FindOrCreate(App.CurrentApp.Locale.UnusedPrograms);
        programGroup.Description = App.CurrentApp.Locale.UnusedProgramsDescription;
        programGroup.AddIfNotExists(resultInfo);
      }

      if (extension.GetType() == typeof(Gadget))
      {
        var programGroup = ExtensionsRoot.FindOrCreate(App.CurrentApp.Locale.Gadgets);
        programGroup.Description = App.CurrentApp.Locale.GadgetsDescription;
        programGroup.AddIfNotExists(resultInfo);
      }

      if (extension.GetType() == typeof(MicrosoftEdgeExtension))
      {
        var pluginGroup = ExtensionsRoot.FindOrCreate(App.CurrentApp.Locale.Plugins);
        pluginGroup.Description = App.CurrentApp.Locale.PluginsDescription;
        var edGroup = pluginGroup.Find(App.CurrentApp.Locale.Edge);
        if (edGroup == null)
        {
          edGroup = pluginGroup.FindOrCreate(App.CurrentApp.Locale.Edge);
          edGroup.Delete = false;
          edGroup.ShowVisualChildren = true;
          edGroup.IconFile = Constants.MicrosoftEdgeSmallIcoFileName;
          var browserInfo = SystemUninstallListHelper.GetBrowserInfo(BrowserName.MicrosoftEdge, UninstallListScopeType.User);

          edGroup.PathToFolder = browserInfo.Version;
        }

        edGroup.AddIfNotExists(resultInfo);
      }
    }

    /// <summary>
    /// Called from the manager's event and posts ExtensionFound to the dispatcher. Any exception is
    /// logged as a warning there instead of escaping the dispatcher callback.
    /// </summary>
    void ExtensionFoundAndCheck(Extension pl)
    {
      if (Application.Current != null)
      {
        var app = Application.Current;
        if (app == null) return;

        app.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action<Extension>) (extension =>
        {
          try
          {
            ExtensionFound(extension);
          }
          catch (Exception exception)
          {
            LoggerCmpc.Current.LogWarning("Ошибка при вызове ExtensionFound", exception);
          }
        }), pl);
      }
    }

    void ExtensionRemoved(Extension extension)
    {
      // Converts the size to MiB and rounds to the nearest whole number, with halves going to the
      // even neighbour. For example, 1,572,864 bytes is 1.5 MiB and becomes 2, while 2.5 MiB also
      // becomes 2.
      var size = Convert.ToInt64(extension.Size / (1024.0 * 1024.0));
      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Extension, CategoryAnalytics.Clean, ActionAnalytics.CleanDetails, extension.Name, size, StartAppType.Manually);

      if (extension.NeedsReboot) someExtensionsNeedRebooting = true;

      // Only extensions that were given a tree node by ExtensionFound are detached.
      if (extension.Entry != null) RemoveInParent(extension.Entry);
    }

    /// <summary>
    /// Recomputes the summary text from the root's selected size and total size whenever the
    /// selection changes.
    /// </summary>
    void ExtensionsRootSelectedSizeChanged(object sender, EventArgs e)
    {
      if (ExtensionsRoot != null)
      {
        CommonContent.InfoTextItem =
          (string) leftMenuSizeToStringInvertedConverter.Convert(new object[] {ExtensionsRoot.SelectedSize, ExtensionsRoot.Size}, null, null, System.Globalization.CultureInfo.InvariantCulture);
      }
    }

    /// <summary>
    /// Same recomputation as for a selection change, triggered when the total size changes.
    /// </summary>
    void ExtensionsRootSizeChanged(object sender, EventArgs e)
    {
      if (ExtensionsRoot != null)
      {
        CommonContent.InfoTextItem =
          (string) leftMenuSizeToStringInvertedConverter.Convert(new object[] {ExtensionsRoot.SelectedSize, ExtensionsRoot.Size}, null, null, System.Globalization.CultureInfo.InvariantCulture);
      }
    }

    /// <summary>
    /// A root Delete of false means nothing is checked, so the user is asked to select items first.
    /// A null Delete, with only some items checked, proceeds. Cleaning itself finishes later
    /// through the CleanComplete event.
    /// </summary>
    void ManualClean()
    {
      if (ExtensionsRoot.Delete == false)
      {
        MessageManager.ShowMessage(MessageTypes.YouNeedSelect, MainWindowHelper.Current.MainShellView, (App.Current as App)?.Locale.Clean.ToLower());
        return;
      }

      totalCleaned = 0;

      helper = new CleanedSizeHelper();
      // Records the size the user chose to clean before any removal changes the tree.
      helper.ReportWantClean(ExtensionsRoot.SelectedSize);

      // Entering the Cleaning state disables both buttons until CleanEnd sets Normal again.
      ScanningState = CleanMyPCItemsControlState.Cleaning;

      CommonContent.ProgressValue = 0;
      CommonContent.IsIndeterminate = true;

      manager.Clean();

      CheckSelectedHolders(manager.Monitor);

      if (manager.Monitor.RunningHolders.Count > 0)
      {
        var someHardToStop = false;
        // someHardToStop ends up true only if some running holder has the same name as a holder
        // kept by CheckSelectedHolders; the loop stops at the first such match.
        foreach (var holder in manager.Monitor.RunningHolders)
        {
          someHardToStop = manager.Monitor.Holders.Any(item => item.Name == holder.Name);
          if (someHardToStop) break;
        }

        if (someHardToStop)
        {
          // The ForceQuit dialog receives the monitor so it can deal with the running holders.
          var dialog = new ForceQuit {Owner = MainWindowHelper.Current.MainShellView, Monitor = manager.Monitor};
          var result = dialog.ShowDialog();
        }
      }
    }

    /// <summary>
    /// Sends the rescan analytics event before starting the new scan.
    /// </summary>
    void RefreshAction(object o)
    {
      AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Extension, CategoryAnalytics.Clean, ActionAnalytics.Rescan, "");
      Refresh();
    }

    /// <summary>
    /// Removes child nodes that are not permanent, have no AssociatedObject and have no visible
    /// children; such nodes are groups left empty. Removal happens through Child, the index is
    /// stepped back to revisit the same slot, and recursion goes only into the nodes that are kept.
    /// </summary>
    void RemoveEmptyGroupItems(ResultInfo ri)
    {
      for (var i = 0; i < ri.VisualChild.Count; i++)
      {
        var child = ri.VisualChild[i];

        if (!child.IsPermanent && child.AssociatedObject == null && child.VisualChild.Count == 0)
        {
          ri.Child.Remove(child);
          i--;
        }
        else
        {
          RemoveEmptyGroupItems(child);
        }
      }
    }

    /// <summary>
    /// Uses a synchronous dispatcher call that adds the node's Size to totalCleaned and detaches
    /// the node from its parent. The Contains check skips the detach when the node is already gone
    /// from its parent's list.
    /// </summary>
    void RemoveInParent(ResultInfo resultInfo)
    {
      var app = Application.Current;
      if (app == null) return;
      app.Dispatcher.Invoke(DispatcherPriority.Normal, (Action<ResultInfo>) (info =>
      {
        totalCleaned += info.Size;
        if (info.Parent != null && info.Parent.Child.Contains(info)) info.Parent.Child.Remove(info);
      }), resultInfo);
    }

    /// <summary>
    /// Plays the start animation and scans at once; used when the tutorial is switched off.
    /// </summary>
    void RunFromMainView()
    {
      SetStartMainView();
      StartScan();
    }

    void RunFromTutorialView()
    {
      SetTutorialView();
    }

    /// <summary>
    /// Ends the progress, expands the tree and prunes empty groups before setting Normal, so the
    /// buttons come back over a finished tree.
    /// </summary>
    void ScanEnd()
    {
      ProcessContent.IsInProgress = false;

      CommonContent.IsIndeterminate = false;
      CommonContent.ProgressValue = 100;
      ExpandItems();
      RemoveEmptyGroupItems(ExtensionsRoot);

      ScanningState = CleanMyPCItemsControlState.Normal;
      if (isStart)
      {
        isStart = false;
        // Sends the count of found items on the root as analytics; isStart limits this to one
        // event per scan.
        AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Extension, CategoryAnalytics.Clean, ActionAnalytics.FoundDetails, App.CurrentApp.Locale.Plugins, ExtensionsRoot.Count);
      }
    }

    /// <summary>
    /// Marks the process as running and sets Scanning. The indeterminate flag is set through a
    /// synchronous dispatcher call, and the tree is cleared before manager.StartScan so nodes from
    /// the new scan do not mix with old ones.
    /// </summary>
    void Search()
    {
      ProcessContent.IsInProgress = true;

      isStart = true;

      ScanningState = CleanMyPCItemsControlState.Scanning;

      if (Application.Current != null) Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart) delegate { CommonContent.IsIndeterminate = true; });

      ExtensionsRoot.ClearChildren();
      manager.StartScan();
      manager.Monitor.Stop();
    }

    void SetMainView()
    {
      AnimationContent.RunMainViewAnimation = true;

      CommonContent.ModuleViewNavigate = ModuleView.Main;
    }

    void SetStartMainView()
    {
      AnimationContent.RunStartMainViewAnimation = true;

      CommonContent.ModuleViewNavigate = ModuleView.Main;
    }

    /// <summary>
    /// Normal, ScanningComplete and CleaningComplete all show Clean and Refresh enabled. Scanning
    /// turns the first button into Stop and hides the second. Cleaning shows both buttons disabled.
    /// The paused states leave the buttons unchanged.
    /// </summary>
    void SetState(CleanMyPCItemsControlState newState)
    {
      switch (newState)
      {
        case CleanMyPCItemsControlState.Normal:
          FirstButton.Visible();
          FirstButton.SetDefaultClean();
          FirstButton.SetEnabled(true);

          SecondButton.Visible();
          SecondButton.SetDefaultRefresh();
          SecondButton.SetEnabled(true);

          return;

        case CleanMyPCItemsControlState.Scanning:
          FirstButton.Visible();
          FirstButton.SetDefaultStop();

          SecondButton.Hidden();

          return;

        case CleanMyPCItemsControlState.ScanningComplete:
          FirstButton.Visible();
          FirstButton.SetDefaultClean();
          FirstButton.SetEnabled(true);

          SecondButton.Visible();
          SecondButton.SetDefaultRefresh();
          SecondButton.SetEnabled(true);

          break;

        case CleanMyPCItemsControlState.Cleaning:
          FirstButton.Visible();
          FirstButton.SetDefaultClean();
          FirstButton.SetEnabled(false);
          SecondButton.Visible();
          SecondButton.SetDefaultRefresh();
          SecondButton.SetEnabled(false);

          break;

        case CleanMyPCItemsControlState.CleaningComplete:
          FirstButton.Visible();
          FirstButton.SetDefaultClean();
          FirstButton.SetEnabled(true);
          SecondButton.Visible();
          SecondButton.SetDefaultRefresh();
          SecondButton.SetEnabled(true);
          break;

        case CleanMyPCItemsControlState.ScanningPaused:
          break;

        case CleanMyPCItemsControlState.CleaningPaused:
          break;

        default:
          break;
      }
    }

    /// <summary>
    /// Labels the tutorial's main button with the StartClean text and switches the module to the
    /// tutorial view.
    /// </summary>
    void SetTutorialView()
    {
      MainFunctionalButton.SetDefaultClean(App.CurrentApp.Locale.StartClean);
      AnimationContent.RunTutorialViewAnimation = true;

      CommonContent.ModuleViewNavigate = ModuleView.Tutorial;
    }

    /// <summary>
    /// Setting the property also stores false in the registry, so the tutorial is skipped from then
    /// on. The method then switches to the main view and starts scanning.
    /// </summary>
    void StartUsingAction(object obj)
    {
      IsWithTutorial = false;

      SetMainView();
      StartScan();
    }

    /// <summary>
    /// Bound to FirstButton's Stop state, which SetState shows while scanning.
    /// </summary>
    void StopAction(object o)
    {
      StopScan();
    }
  }
}
