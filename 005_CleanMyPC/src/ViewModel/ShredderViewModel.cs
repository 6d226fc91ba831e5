/*
 * Backs the QuickErase screen: the user picks files and folders through dialogs or context menus,
 * each becomes a checkable ResultInfo child of FileDirListForDelete, and the checked ones are
 * shredded on a background thread. Dialogs are started from thread-pool threads but shown through
 * the WPF dispatcher. List changes, size totals and progress updates are marshalled back to the UI
 * thread with Dispatcher.Invoke. A folder's size is computed on the thread that added it, which is
 * registered in computeSizeThreads so clearing or removing the item can abort it. Initialize has
 * to run before the other members, because it creates the list and the three button view models
 * they dereference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using CleanMyPC.Common;
using CleanMyPC.Controls;
using CleanMyPC.Converters;
using CleanMyPC.HelpControls;
using CleanMyPC.ViewModel.Shell;
using Common;
using Common.Extensions;
using Common.FileRemover;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Enums.Modules;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.MessageManager;
using UserControl = System.Windows.Controls.UserControl;
using Application = System.Windows.Application;
using ContextMenu = System.Windows.Controls.ContextMenu;
using System.Windows.Input;
using Dialogs = CleanMyPC.Dialogs;
using CleanMyPC.View.Activation;
using Unity;

namespace CleanMyPC.ViewModel
{
	internal sealed class ShredderViewModel : ViewModelBase, IShredderViewModel, IMainViewModel
	{
		private readonly IUnityContainer container;

		/// <summary>
		/// Maps a folder path to the thread that is computing that folder's size. An entry exists
		/// only while ComputeDirectorySize runs, so ClearList and KillSizeComputingThread can abort
		/// the thread.
		/// </summary>
		private readonly Dictionary<string, Thread> computeSizeThreads = new Dictionary<string, Thread>();

		/// <summary>
		/// Turns the pair (selected size, total size) into the info text shown for the module.
		/// </summary>
		private readonly LeftMenuSizeToStringInvertedConverter leftMenuConverter = new LeftMenuSizeToStringInvertedConverter();

		private bool addedDuringRemoving;

		private bool appExiting;

		/// <summary>
		/// Replaced at the start of each erase run. It is asked whether the run and each file may
		/// be cleaned, and it accumulates the cleaned bytes that ErasingEnded reports.
		/// </summary>
		private CleanedSizeHelper cleanedSizeHelper;

		private FunctionalButtonViewModel cleanFunctionalButton;

		/// <summary>
		/// Number of items queued for erasing. The worker subtracts the failures before
		/// ErasingEnded sends it as the files-count event.
		/// </summary>
		private int deleteCount;

		private ResultInfo fileDirListForDelete;

		private FunctionalButtonViewModel filesFunctionalButton;

		private FunctionalButtonViewModel folderFunctionalButton;

		private ICommand goToFolderCommand;

		private bool inProgress;

		private bool isEnabledFileList;

		/// <summary>
		/// Stays false until a selection dialog has returned OK. While false, dialogs open at the
		/// Personal folder. ManualStartRemove resets it.
		/// </summary>
		private bool isSelectionDialogInitialized;

		/// <summary>
		/// Set while an activation window is open from CleanAction or ShowTrialAction, so the other
		/// path does not open a second one.
		/// </summary>
		private volatile bool isShowTrialAction;

		/// <summary>
		/// The remover for the file currently being shredded. It is kept in a field so StopAction
		/// can pause it while the stop confirmation is showing.
		/// </summary>
		private FullFileRemover remover;

		/// <summary>
		/// Worker thread created by ManualStartRemove. StopErasing aborts it.
		/// </summary>
		private Thread removeThread;

		public IAnimationContent AnimationContent { get; }

		public IGridHelperForShowDetails GridHelperForShowDetails { get; }

		public FunctionalButtonViewModel CleanFunctionalButton
		{
			get
			{
				return cleanFunctionalButton;
			}
			set
			{
				cleanFunctionalButton = value;
				RaisePropertyChanged("CleanFunctionalButton");
			}
		}

		public ICommonContent CommonContent { get; }

		public ResultInfo FileDirListForDelete
		{
			get
			{
				return fileDirListForDelete;
			}
			set
			{
				fileDirListForDelete = value;
				RaisePropertyChanged("FileDirListForDelete");
			}
		}

		public FunctionalButtonViewModel FilesFunctionalButton
		{
			get
			{
				return filesFunctionalButton;
			}
			set
			{
				filesFunctionalButton = value;
				RaisePropertyChanged("FilesFunctionalButton");
			}
		}

		public FunctionalButtonViewModel FolderFunctionalButton
		{
			get
			{
				return folderFunctionalButton;
			}
			set
			{
				folderFunctionalButton = value;
				RaisePropertyChanged("FolderFunctionalButton");
			}
		}

		public ICommand GoToFolderCommand
		{
			get
			{
				return goToFolderCommand;
			}
			set
			{
				goToFolderCommand = value;
				RaisePropertyChanged("GoToFolderCommand");
			}
		}

		public IHelpContent HelpContent { get; }

		public bool IsEnabledFileList
		{
			get
			{
				return isEnabledFileList;
			}
			set
			{
				isEnabledFileList = value;
				RaisePropertyChanged("IsEnabledFileList");
			}
		}

		public IProcessContent ProcessContent { get; }

		public double SelectedSize { get; set; }

		public ICommand ShowTrial { get; set; }

		public double Size { get; set; }

		public IMainView ViewCore { get; set; }

		/// <summary>
		/// Setting this also sets IsEnabledFileList to the opposite value, so the file list is
		/// disabled for the whole of an erase run.
		/// </summary>
		private bool InProgress
		{
			get
			{
				return inProgress;
			}
			set
			{
				inProgress = value;
				IsEnabledFileList = !value;
			}
		}

		/// <summary>
		/// Only fixed texts and sub-contents are set here. Buttons, commands and the list itself
		/// are created in Initialize.
		/// </summary>
		public ShredderViewModel(IUnityContainer container)
		{
			this.container = container;
			CommonContent = new CommonContent();
			ProcessContent = new ProcessContent();
			HelpContent = new HelpContent();
			AnimationContent = new AnimationContent();
			GridHelperForShowDetails = new GridHelperForShowDetails();
			CommonContent.NameItem = "QuickErase";
			CommonContent.ItemDescription = "Make files and folders unrecoverable.";
			CommonContent.IconFile = "Images/Icons/Panels/QuickErase.png";
			ShowTrial = new CommandModel(ShowTrialAction);
		}

		/// <summary>
		/// Recomputes both totals from scratch. Each non-null child adds its size to Size, and only
		/// children whose Delete is true also add to SelectedSize. For example, a checked 100-byte
		/// file and an unchecked 300-byte folder give SelectedSize 100 and Size 400, and the
		/// converter receives [100, 400]. The root's Delete picks the clean button's label:
		/// explicitly false shows "Scan", while null or true shows "QuickErase" unless an erase is
		/// running.
		/// </summary>
		public void CalculateSelectedSize()
		{
			SelectedSize = 0.0;
			Size = 0.0;
			foreach (ResultInfo child in FileDirListForDelete.Child)
			{
				if (child != null)
				{
					bool? delete = child.Delete;
					if (delete.HasValue && delete.GetValueOrDefault())
					{
						SelectedSize += child.Size;
					}
					Size += child.Size;
				}
			}
			bool? delete2 = FileDirListForDelete.Delete;
			if (delete2.HasValue && !delete2.GetValueOrDefault())
			{
				CleanFunctionalButton.SetDefaultScan("Scan");
			}
			else if (!InProgress)
			{
				CleanFunctionalButton.SetDefaultClean("QuickErase");
			}
			if (Size == 0.0)
			{
				CommonContent.InfoTextItem = string.Empty;
			}
			else
			{
				CommonContent.InfoTextItem = (string)leftMenuConverter.Convert(new object[2] { SelectedSize, Size }, typeof(string), null, CultureInfo.CurrentCulture);
			}
		}

		public void CheckBox_Checked(object sender, RoutedEventArgs e)
		{
			CalculateSelectedSize();
			CheckAllChecked();
		}

		/// <summary>
		/// Drops every item whose path no longer exists as either a file or a directory. The worker
		/// calls this after each shredded file.
		/// </summary>
		public void CheckItems()
		{
			for (int i = 0; i < FileDirListForDelete.Child.Count; i++)
			{
				ResultInfo resultInfo = FileDirListForDelete.Child[i];
				if (resultInfo != null && !File.Exists(resultInfo.Name) && !Directory.Exists(resultInfo.Name))
				{
					FileDirListForDelete.Child.RemoveAt(i);
					// Stepping back keeps the item that shifted into slot i from being skipped.
					// For example, removing index 2 of five items moves the old index 3 to 2, and
					// that slot is examined next.
					i--;
				}
			}
		}

		public void CleanMyPCListView_OnDeleteItemsInvoked(object sender, CleanMyPCListView.DeleteEventArgs e)
		{
		}

		public void CleanMyPCListView_OnEnterItemInvoked(CleanMyPCListViewItem obj)
		{
		}

		/// <summary>
		/// Space toggles the item's check and refreshes the totals. It is ignored while erasing.
		/// </summary>
		public void CleanMyPCListView_OnSpaceItemInvoked(CleanMyPCListViewItem obj)
		{
			if (!InProgress)
			{
				ToggleItem(obj);
				CalculateSelectedSize();
			}
		}

		/// <summary>
		/// Aborts every folder-size thread that is still running and ignores any failure to abort.
		/// It then empties the list and returns to the tutorial screen. ErasingEnded also calls
		/// this, so any items that failed to erase are removed from the list as well.
		/// </summary>
		public void ClearList()
		{
			foreach (KeyValuePair<string, Thread> computeSizeThread in computeSizeThreads)
			{
				try
				{
					computeSizeThread.Value.Abort();
				}
				catch
				{
				}
			}
			computeSizeThreads.Clear();
			CommonContent.IsIndeterminate = false;
			FileDirListForDelete.ClearChildren(false);
			CommonContent.InfoTextItem = string.Empty;
			SetTutorialViewFromMainView();
		}

		/// <summary>
		/// Builds the general add/clear/erase menu and attaches it to the element that was
		/// right-clicked.
		/// </summary>
		public void FileList_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			ContextMenu contextMenu = new ContextMenu();
			LocalGenerateContextMenu(contextMenu);
			(sender as FrameworkElement).ContextMenu = contextMenu;
			(sender as FrameworkElement).ContextMenu.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Per-item menu. The first entry reads Check when Delete is false or null, and Uncheck
		/// when it is true. Clicking it sets Delete to true in the first case and to false in the
		/// second. The second entry removes the item after aborting any size computation for it.
		/// </summary>
		public void FileList_MouseRightUpInvoked(object sender, CleanMyPCListView.ItemMouseUpEventArgs ev)
		{
			ContextMenu contextMenu = new ContextMenu();
			System.Windows.Controls.MenuItem menuItem = new System.Windows.Controls.MenuItem
			{
				Header = (((ev.Item.DataItem as ResultInfo).Delete != true) ? App.CurrentApp.Locale.Check : App.CurrentApp.Locale.Uncheck)
			};
			menuItem.Click += delegate
			{
				ResultInfo resultInfo = ev.Item.DataItem as ResultInfo;
				resultInfo.Delete = ((ev.Item.DataItem as ResultInfo).Delete != true);
			};
			contextMenu.Items.Add(menuItem);
			contextMenu.Items.Add(new Separator());
			menuItem = new System.Windows.Controls.MenuItem
			{
				Header = App.CurrentApp.Locale.RemoveFromList
			};
			menuItem.Click += delegate
			{
				ResultInfo ri = ev.Item.DataItem as ResultInfo;
				if (ri != null)
				{
					RemoveItemFromList(ri);
				}
			};
			contextMenu.Items.Add(menuItem);
			ev.Item.ContextMenu = contextMenu;
			ev.Item.ContextMenu.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Runs its body only once, guarded by ProcessContent.IsInitialize. On the clean button,
		/// Clean, Scan and Stop map to CleanAction, CleanListAction and StopAction. Each browse
		/// button opens its dialog in both its clean and refresh states.
		/// </summary>
		public void Initialize()
		{
			if (!ProcessContent.IsInitialize)
			{
				ProcessContent.IsInitialize = true;
				LanguageManager.Current.ChangeLanguageEvent += Current_ChangeLanguageEvent;
				HelpContent.ExpandedHelpViewBtn = new CommandModel(ExpandedHelpViewBtn_OnClick);
				CleanFunctionalButton = new FunctionalButtonViewModel();
				CleanFunctionalButton.SetDefaultClean("QuickErase");
				CleanFunctionalButton.CleanAction = CleanAction;
				CleanFunctionalButton.ScanAction = CleanListAction;
				CleanFunctionalButton.StopAction = StopAction;
				FileDirListForDelete = new ResultInfo("fileDirListForDelete")
				{
					ShowVisualChildren = true
				};
				FolderFunctionalButton = new FunctionalButtonViewModel();
				FolderFunctionalButton.SetDefaultClean("Browse folder");
				FolderFunctionalButton.CleanAction = ShowFolderDialogAction;
				FolderFunctionalButton.RefreshAction = ShowFolderDialogAction;
				FilesFunctionalButton = new FunctionalButtonViewModel();
				FilesFunctionalButton.SetDefaultClean("Browse files");
				FilesFunctionalButton.CleanAction = ShowFilesDialogAction;
				FilesFunctionalButton.RefreshAction = ShowFilesDialogAction;
				GoToFolderCommand = new CommandModel(GoToFolderMethod);
				HelpContent.HelpView = new QuickEraseHelp();
				InProgress = false;
				SetTutorialView();
			}
		}

		/// <summary>
		/// Called on a thread-pool thread from AddDirectory. The item is created on the UI thread
		/// with size 0 and Delete set to !InProgress, so a folder added during an erase starts
		/// unchecked. The size is then computed on the calling thread, and the totals are refreshed
		/// back on the UI thread. The method always returns true.
		/// </summary>
		public bool ManualAddDirs(string dir, DirectoryInfo info, FileInfo[] files)
		{
			Icon icon = IconHelper.GetIcon(dir);
			ResultInfo ri = null;
			if (Application.Current != null)
			{
				Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
				{
					ri = new ResultInfo(dir, files.Length, 0L)
					{
						Icon = icon,
						IsBeingProcessed = true,
						Delete = !InProgress
					};
					AddItem(ri);
				});
			}
			// If another thread is already computing the same path, the size computation is
			// skipped and the item keeps its current size.
			if (!computeSizeThreads.ContainsKey(dir))
			{
				computeSizeThreads.Add(dir, Thread.CurrentThread);
				DeleteList.ComputeDirectorySize(info, ri);
				computeSizeThreads.Remove(dir);
			}
			if (Application.Current != null)
			{
				Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
				{
					CalculateSelectedSize();
					EndProgress();
					ri.IsBeingProcessed = false;
				});
			}
			return true;
		}

		/// <summary>
		/// Validates the whole batch first. If even one path is refused, nothing is added: all
		/// refused paths are shown in one newline-joined message, the file dialog may reopen, and
		/// false is returned so AddFile stays off the main view. Otherwise each file becomes an
		/// item with count 1 and its on-disk length. Items are built on the UI thread, so a file
		/// that vanished in the meantime makes the FileInfo length lookup throw there.
		/// </summary>
		public bool ManualAddFiles(string[] files, bool needReopenDilog)
		{
			List<string> list = new List<string>();
			foreach (string text in files)
			{
				// Exact forbidden files are matched in lower case; a forbidden directory refuses
				// itself and what lies directly in it, ignoring case. Any match refuses the whole
				// batch.
				if (DeleteListInfo.ForbiddenFiles.Contains(text.ToLower()))
				{
					list.Add(text);
					continue;
				}
				foreach (string item in DeleteListInfo.ForbiddenDirectoriesToDeleteIn)
				{
					if (text.IsFolderOrDirectlyIn(item))
					{
						list.Add(text);
					}
				}
			}
			if (list.Count > 0)
			{
				ShowFailMessage(string.Join(Environment.NewLine, list.ToArray()), needReopenDilog);
				return false;
			}
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.ShredderView, CategoryAnalytics.ShredderUsage, ActionAnalytics.ShredderUsageAction, "AddFile");
			if (Application.Current != null)
			{
				Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)BeginProgress);
			}
			string[] array = files;
			foreach (string fileName in array)
			{
				if (Application.Current != null)
				{
					Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
					{
						ResultInfo fileItem = new ResultInfo(fileName, 1, new FileInfo(fileName).Length)
						{
							Icon = IconHelper.GetIcon(fileName, true, IconSize.Small, FolderType.File),
							Delete = !InProgress
						};
						AddItem(fileItem);
					});
				}
			}
			if (Application.Current != null)
			{
				Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)EndProgress);
			}
			return true;
		}

		/// <summary>
		/// The analytics events are sent on every selection, but Initialize only does work the
		/// first time.
		/// </summary>
		public void SelectedMenuItem(SelectedType selectedType)
		{
			AnalyticsTracker.Current.SendScreen(ScreensAnalytics.ShredderView);
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.ShredderView, CategoryAnalytics.ShredderUsage, ActionAnalytics.ShredderUsage,
				"", null);
			Initialize();
		}

		/// <summary>
		/// Uses BeginInvoke, so the caller does not wait. Shows the GoAdmin message for the path
		/// and can then reopen the file dialog or the folder dialog. Exceptions raised while
		/// showing it are swallowed.
		/// </summary>
		public void ShowAccessFailMessage(string dir, bool showDilog, bool showAddFilesDialog = true)
		{
			if (Application.Current != null)
			{
				Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
				{
					try
					{
						MessageManager.ShowMessage(MessageTypes.GoAdmin, MainWindowHelper.Current.MainShellView, new string[1] { dir });
						if (showDilog)
						{
							if (showAddFilesDialog)
							{
								AddFileDialogManual();
							}
							else
							{
								AddDirectiryDialogManual();
							}
						}
					}
					catch
					{
					}
				});
			}
		}

		/// <summary>
		/// Same flow as ShowAccessFailMessage but with the Restriction message. ManualAddFiles and
		/// IsFolderEnableToRemove use it to report refused paths.
		/// </summary>
		public void ShowFailMessage(string dir, bool showDilog, bool showAddFilesDialog = true)
		{
			if (Application.Current != null)
			{
				Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
				{
					try
					{
						MessageManager.ShowMessage(MessageTypes.Restriction, MainWindowHelper.Current.MainShellView, new string[1] { dir });
						if (showDilog)
						{
							if (showAddFilesDialog)
							{
								AddFileDialogManual();
								return;
							}
							AddDirectiryDialogManual();
						}
					}
					catch
					{
					}
				});
			}
		}

		protected void StartScan()
		{
		}

		/// <summary>
		/// Queued to the thread pool so the calling UI handler returns at once. The dialog itself
		/// is shown through the dispatcher.
		/// </summary>
		private void AddDirectiryDialogManual()
		{
			ThreadPool.QueueUserWorkItem(delegate
			{
				AddDirectory();
			});
		}

		/// <summary>
		/// Runs on a thread-pool thread. An OsVersion value of 12 or higher selects the Dialogs
		/// folder browser, and any lower value selects the Windows Forms one. Both share
		/// CommonDialog as their base, which is why SelectedPath is read by reflection further
		/// down.
		/// </summary>
		private void AddDirectory()
		{
			CommonDialog currentFolderBrowserDialog;
			if ((int)SystemProfiler.OsVersion >= 12)
			{
				currentFolderBrowserDialog = new Dialogs.FolderBrowserDialog();
			}
			else
			{
				currentFolderBrowserDialog = new FolderBrowserDialog();
			}
			if (!isSelectionDialogInitialized)
			{
				string startFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\pics";
				if (currentFolderBrowserDialog is Dialogs.FolderBrowserDialog)
				{
					((Dialogs.FolderBrowserDialog)currentFolderBrowserDialog).SelectedPath = startFolder;
				}
				else if (currentFolderBrowserDialog is FolderBrowserDialog)
				{
					((FolderBrowserDialog)currentFolderBrowserDialog).SelectedPath = startFolder;
				}
			}
			DialogResult result = DialogResult.None;
			if (Application.Current != null)
			{
				// Invoke blocks this worker until the modal dialog closes, so result is set before
				// it is tested.
				Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
				{
					result = currentFolderBrowserDialog.ShowDialog();
				});
			}
			// Resets the process working directory to the executable's folder after the dialog, so
			// later relative paths resolve from there.
			Directory.SetCurrentDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
			if (result != DialogResult.OK)
			{
				return;
			}
			string selectedPath = (currentFolderBrowserDialog.GetType().GetProperty("SelectedPath")?.GetValue(currentFolderBrowserDialog, null) as string);
			DirectoryInfo info = null;
			FileInfo[] files = null;
			// On refusal, IsFolderEnableToRemove has already shown the message and reopened the
			// folder dialog. On success, it has sent the add-directory event.
			if (IsFolderEnableToRemove(selectedPath, true))
			{
				try
				{
					info = new DirectoryInfo(selectedPath);
					files = info.GetFiles();
				}
				catch
				{
					// A folder whose files cannot be listed is reported as an access problem, and
					// the folder dialog is offered again.
					ShowAccessFailMessage(selectedPath, true, showAddFilesDialog: false);
					if (Application.Current != null)
					{
						Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)EndProgress);
					}
					return;
				}
				SetMainView();
				ManualAddDirs(selectedPath, info, files);
			}
			// Reached after any OK, even when the folder was refused, so the next dialog no longer
			// starts at the default folder.
			isSelectionDialogInitialized = true;
		}

		/// <summary>
		/// Runs on a thread-pool thread and shows the multi-select file dialog through the
		/// dispatcher. The screen switches to the main view only when ManualAddFiles accepts the
		/// whole batch.
		/// </summary>
		private void AddFile()
		{
			OpenFileDialog currentOpenFileDialog = new OpenFileDialog
			{
				Multiselect = true,
				Filter = "All Files of Type All Files (*)|*",
				RestoreDirectory = true
			};
			if (!isSelectionDialogInitialized)
			{
				currentOpenFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}
			bool? result = null;
			if (Application.Current != null)
			{
				Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
				{
					result = currentOpenFileDialog.ShowDialog() == DialogResult.OK;
				});
			}
			Directory.SetCurrentDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
			if (result == true)
			{
				if (ManualAddFiles(currentOpenFileDialog.FileNames, needReopenDilog: true))
				{
					SetMainView();
				}
				isSelectionDialogInitialized = true;
			}
		}

		private void AddFileDialogManual()
		{
			ThreadPool.QueueUserWorkItem(delegate
			{
				AddFile();
			});
		}

		/// <summary>
		/// Names are compared as exact, case-sensitive strings, and a duplicate is not added.
		/// Totals are recomputed either way. This keeps names unique, which ManualStartRemove
		/// relies on when it keys its dictionary by name.
		/// </summary>
		private void AddItem(ResultInfo ri)
		{
			bool flag = false;
			foreach (ResultInfo child in FileDirListForDelete.Child)
			{
				if (child.Name == ri.Name)
				{
					flag = true;
				}
			}
			if (!flag)
			{
				// PathToFolder is everything before the last backslash: "C:\Data\a.txt" gives
				// "C:\Data". A name without a backslash leaves PathToFolder unset.
				int num = ri.Name.LastIndexOf('\\');
				if (num != -1)
				{
					ri.PathToFolder = ri.Name.Substring(0, num);
				}
				if (Application.Current != null)
				{
					Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
					{
						FileDirListForDelete.Add(ri);
					});
				}
			}
			CalculateSelectedSize();
			CheckAllChecked();
			CommonContent.ProgressValue = 0.0;
		}

		private void BeginProgress()
		{
		}

		private void CheckAllChecked()
		{
		}

		/// <summary>
		/// If the root's Delete is explicitly false, the list is cleared instead. An activated app
		/// erases directly. Otherwise the helper is updated with 0 and asked whether erasing is
		/// allowed. If it is not, the activation window opens modally, and any exception from it is
		/// swallowed.
		/// </summary>
		private void CleanAction(object obj)
		{
			bool? delete = FileDirListForDelete.Delete;
			if (delete.HasValue && !delete.GetValueOrDefault())
			{
				ClearList();
				return;
			}
			if (!ActivationApp.IsActivated)
			{
				UnlockWindowsHelper.Current.ShredderUpdateValue(0L);
				if (UnlockWindowsHelper.Current.CanCleanShredder())
				{
					delete = FileDirListForDelete.Delete;
					if (delete.HasValue && !delete.GetValueOrDefault())
					{
						ClearList();
					}
					else
					{
						ManualStartRemove();
					}
					return;
				}
				try
				{
					isShowTrialAction = true;
					UniversalActivationView universalActivationView = new UniversalActivationView(container);
					IUniversalActivationViewModel universalActivationViewModel = universalActivationView.DataContext as UniversalActivationViewModel;
					if (universalActivationViewModel != null)
					{
						universalActivationViewModel.SetNewWindows(ScreensAnalytics.ShredderScanView, "Trial from QuickErase");
						universalActivationView.Owner = MainWindowHelper.Current.MainShellView;
						universalActivationView.ShowDialog();
					}
					return;
				}
				catch (Exception)
				{
					return;
				}
				finally
				{
					isShowTrialAction = false;
				}
			}
			ManualStartRemove();
		}

		/// <summary>
		/// The Scan action: it clears the list when the root's Delete is false and starts erasing
		/// otherwise, with no activation check.
		/// </summary>
		private void CleanListAction(object obj)
		{
			bool? delete = FileDirListForDelete.Delete;
			if (delete.HasValue && !delete.GetValueOrDefault())
			{
				ClearList();
			}
			else
			{
				ManualStartRemove();
			}
		}

		/// <summary>
		/// Recomputing also rebuilds the info text in the new language.
		/// </summary>
		private void Current_ChangeLanguageEvent(object sender, EventArgs e)
		{
			CalculateSelectedSize();
		}

		private void EndProgress()
		{
		}

		/// <summary>
		/// Runs on the UI thread once the worker finishes or after a stop. It sends three events:
		/// files erased, megabytes erased and erase level. The megabyte figure is cleanedSize /
		/// 1048576 rounded by Convert.ToInt64, so 5,242,880 bytes sends 5. Any failed paths are
		/// listed in one message before the list is cleared.
		/// </summary>
		private void ErasingEnded(List<string> unsuccessful = null)
		{
			if (FileDirListForDelete.Child.Count == 0)
			{
				CommonContent.InfoTextItem = string.Empty;
			}
			long num = cleanedSizeHelper.ReportFinished(cuttedExpectation: false);
			CommonContent.ProgressValue = 100.0;
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.ShredderView, CategoryAnalytics.ShredderUsage, ActionAnalytics.ShredderFilesCleaned, "FilesCount", deleteCount);
			long cleanedMegabytes = Convert.ToInt64(cleanedSizeHelper.cleanedSize / 1048576.0);
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.ShredderView, CategoryAnalytics.ShredderUsage, ActionAnalytics.ShredderFilesCleaned, "FilesMBCount", cleanedMegabytes);
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.ShredderView, CategoryAnalytics.ShredderUsage, ActionAnalytics.ShredderFilesCleaned, "ShreddingLevel", UserSettings.Current.AdvancedSecureEraseLevel);
			if (unsuccessful != null && unsuccessful.Count > 0)
			{
				MessageManager.ShowMessage(MessageTypes.ErasingFailed, MainWindowHelper.Current.MainShellView, unsuccessful.ToArray());
			}
			ClearList();
			InProgress = false;
		}

		private void ExpandedHelpViewBtn_OnClick(object obj)
		{
			HelpContent.IsExpandedHelpView = true;
		}

		/// <summary>
		/// PathToFolder holds the item's parent folder, as set in AddItem. If that folder exists,
		/// Explorer opens it. If the path is instead an existing file, Explorer opens with that
		/// file selected through /select.
		/// </summary>
		private void GoToFolderMethod(object obj)
		{
			ResultInfo resultInfo = obj as ResultInfo;
			if (resultInfo != null)
			{
				if (Directory.Exists(resultInfo.PathToFolder))
				{
					Process.Start("explorer.exe", resultInfo.PathToFolder);
				}
				else if (File.Exists(resultInfo.PathToFolder))
				{
					Process.Start("explorer.exe", $"/select, \"{resultInfo.PathToFolder}\"");
				}
			}
		}

		/// <summary>
		/// Checks are made in order, and the first refusal shows its message and returns false. A
		/// folder is refused if an existing forbidden directory or forbidden file begins with the
		/// chosen path, compared case-insensitively. Choosing "C:\" is therefore refused whenever
		/// any forbidden item exists on C:.
		/// </summary>
		private bool IsFolderEnableToRemove(string dir, bool needReopenDilog)
		{
			foreach (string forbiddenDirectory in DeleteListInfo.ForbiddenDirectories)
			{
				if (Directory.Exists(forbiddenDirectory) && forbiddenDirectory.StartsWith(dir, StringComparison.OrdinalIgnoreCase))
				{
					ShowFailMessage(forbiddenDirectory, needReopenDilog, showAddFilesDialog: false);
					return false;
				}
			}
			foreach (string forbiddenDirectoriesToDeleteIn in DeleteListInfo.ForbiddenDirectoriesToDeleteIn)
			{
				// The folder itself and the folders directly in it are refused.
				if (dir.IsFolderOrDirectlyIn(forbiddenDirectoriesToDeleteIn))
				{
					ShowFailMessage(forbiddenDirectoriesToDeleteIn, needReopenDilog, showAddFilesDialog: false);
					return false;
				}
			}
			foreach (string forbiddenFile in DeleteListInfo.ForbiddenFiles)
			{
				if (File.Exists(forbiddenFile) && forbiddenFile.StartsWith(dir, StringComparison.OrdinalIgnoreCase))
				{
					ShowFailMessage(forbiddenFile, needReopenDilog, showAddFilesDialog: false);
					return false;
				}
			}
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.ShredderScanView, CategoryAnalytics.ShredderUsage, ActionAnalytics.ShredderUsageAction, "AddDirectory");
			if (Application.Current != null)
			{
				Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)BeginProgress);
			}
			return true;
		}

		/// <summary>
		/// The entry is removed only if Abort does not throw. If it throws, the entry stays and the
		/// exception is ignored.
		/// </summary>
		private void KillSizeComputingThread(ResultInfo ri)
		{
			if (computeSizeThreads.TryGetValue(ri.Name, out var value))
			{
				try
				{
					value.Abort();
					computeSizeThreads.Remove(ri.Name);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Add file and Add folder are always present. Clear list appears only when the list has
		/// items, and Erase is added unless the root's Delete is explicitly false.
		/// </summary>
		private void LocalGenerateContextMenu(ContextMenu ctxMenu)
		{
			System.Windows.Controls.MenuItem item = new System.Windows.Controls.MenuItem
			{
				Header = App.CurrentApp.Locale.QuickEraseAddFile
			};
			item.Click += delegate
			{
				AddFileDialogManual();
			};
			ctxMenu.Items.Add(item);
			item = new System.Windows.Controls.MenuItem
			{
				Header = App.CurrentApp.Locale.QuickEraseAddFolder
			};
			item.Click += delegate
			{
				AddDirectiryDialogManual();
			};
			ctxMenu.Items.Add(item);
			if (FileDirListForDelete != null)
			{
				if (FileDirListForDelete.Child.Count <= 0)
				{
					return;
				}
				item = new System.Windows.Controls.MenuItem
				{
					Header = App.CurrentApp.Locale.QuickEraseClearList
				};
				item.Click += delegate
				{
					ClearList();
				};
				ctxMenu.Items.Add(new Separator());
				ctxMenu.Items.Add(item);
				bool? delete = FileDirListForDelete.Delete;
				if (!delete.HasValue || delete.GetValueOrDefault())
				{
					item = new System.Windows.Controls.MenuItem
					{
						Header = App.CurrentApp.Locale.Erase
					};
					item.Click += delegate
					{
						ManualStartRemove();
					};
					ctxMenu.Items.Add(item);
				}
			}
		}

		/// <summary>
		/// Snapshots the checked items before starting the worker, so later check changes do not
		/// affect the run. The sizes cleared with ReportWantClean come from SelectedSize, truncated
		/// to a long.
		/// </summary>
		private void ManualStartRemove()
		{
			Dictionary<string, long> toDelete = new Dictionary<string, long>();
			List<string> unsuccessful = new List<string>();
			// The buttons switch to Stop before anything is known to run; each early return below
			// undoes this.
			SetStop();
			foreach (ResultInfo child in FileDirListForDelete.Child)
			{
				bool? delete = child.Delete;
				if (delete.HasValue && delete.GetValueOrDefault())
				{
					toDelete.Add(child.Name, child.Size);
				}
			}
			deleteCount = toDelete.Count;
			if (toDelete.Count == 0)
			{
				MessageManager.ShowMessage(MessageTypes.DeleteItem, MainWindowHelper.Current.MainShellView, App.CurrentApp.Locale.Erase);
				SetNormal();
				return;
			}
			cleanedSizeHelper = new CleanedSizeHelper();
			if (!cleanedSizeHelper.ReportWantClean((long)SelectedSize, cuttedExpectation: false, ignoreLimit: false))
			{
				SetNormal();
				return;
			}
			CommonContent.ProgressValue = 0.0;
			InProgress = true;
			// Background worker. It first drops any path that contains the application's base
			// directory (compared as lower-case text) and shows a message for each, without
			// reopening a dialog. It then shreds the remaining files one at a time and finishes
			// with ErasingEnded on the UI thread.
			removeThread = new Thread((ThreadStart)delegate
			{
				foreach (string filePath in new List<string>(toDelete.Keys))
				{
					if (filePath.ToLower().Contains(AppDomain.CurrentDomain.BaseDirectory.ToLower()))
					{
						ShowFailMessage(filePath, false);
						toDelete.Remove(filePath);
					}
				}
				int eraseLevel;
				try
				{
					eraseLevel = UserSettings.Current.AdvancedSecureEraseLevel;
					// Levels outside 1 to 4, or a settings read that throws, fall back to 1. For
					// example, 0 or 7 becomes 1 before it is cast to FullFileRemover.Method.
					if (eraseLevel < 1 || eraseLevel > 4)
					{
						eraseLevel = 1;
					}
				}
				catch
				{
					eraseLevel = 1;
				}
				double progressBase = 0.0;
				foreach (KeyValuePair<string, long> item3 in toDelete)
				{
					// If appExiting is set, the worker returns without calling ErasingEnded.
					if (appExiting)
					{
						return;
					}
					if (cleanedSizeHelper.ReportWantDeleteFile(item3.Value))
					{
						remover = new FullFileRemover();
						remover.ProgressTick += delegate (double progress)
						{
							if (Application.Current != null)
							{
								Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action<double>)delegate (double p)
								{
									if (!appExiting)
									{
										// Each item covers an equal share of the bar. With 4 items
										// each share is 25 points, so the third item at 50 percent
										// shows 50 + 50/4 = 62.5.
										CommonContent.ProgressValue = progressBase + p / (double)toDelete.Count;
									}
								}, progress);
							}
						};
						remover.FilePath = item3.Key;
						try
						{
							if (remover.StartShredder((FullFileRemover.Method)eraseLevel))
							{
								cleanedSizeHelper.ReportCleanned(item3.Value);
							}
							else
							{
								unsuccessful.Add(item3.Key);
							}
							if (Application.Current != null)
							{
								Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
								{
									// Removes items that are no longer on disk after each file and
									// refreshes the totals, so the list shrinks as erasing
									// proceeds.
									CheckItems();
									CalculateSelectedSize();
								});
							}
						}
						catch (ThreadAbortException)
						{
							// An abort comes from StopErasing, which calls ErasingEnded itself, so
							// the worker just leaves here.
							return;
						}
					}
					// The base advances even for files that ReportWantDeleteFile declined, so the
					// bar still reaches the end of each item's share.
					progressBase += 100.0 / (double)toDelete.Count;
				}
				deleteCount -= unsuccessful.Count;
				if (Application.Current != null)
				{
					Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
					{
						ErasingEnded(unsuccessful);
					});
				}
				UnlockWindowsHelper.Current.ShredderUpdateValue(1L);
			});
			// As a background thread it does not keep the process alive. The copied cultures make
			// text formatted on it match the UI.
			removeThread.IsBackground = true;
			removeThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
			removeThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
			removeThread.Start();
			isSelectionDialogInitialized = false;
		}

		private void RemoveItemFromList(ResultInfo ri)
		{
			if (ri != null)
			{
				KillSizeComputingThread(ri);
				FileDirListForDelete.Child.Remove(ri);
				CalculateSelectedSize();
			}
		}

		private void SetCompletedView()
		{
			AnimationContent.RunCompletedViewAnimation = true;
			CommonContent.ModuleViewNavigate = ModuleView.FinishedView;
		}

		/// <summary>
		/// Does nothing if the main view is already shown. Otherwise it plays the entry animation
		/// and switches both browse buttons to their refresh style.
		/// </summary>
		private void SetMainView()
		{
			if (CommonContent.ModuleViewNavigate != ModuleView.MainView)
			{
				AnimationContent.RunMainViewAnimation = true;
				CommonContent.ModuleViewNavigate = ModuleView.MainView;
				FolderFunctionalButton.SetDefaultRefresh("Browse folder");
				FilesFunctionalButton.SetDefaultRefresh("Browse files");
			}
		}

		/// <summary>
		/// Restores the idle buttons. It also undoes SetStop when an erase is refused or ends.
		/// </summary>
		private void SetNormal()
		{
			FolderFunctionalButton.SetDefaultClean("Browse folder");
			FilesFunctionalButton.SetDefaultClean("Browse files");
			CleanFunctionalButton.SetDefaultClean("QuickErase");
			FolderFunctionalButton.Visible();
			FilesFunctionalButton.Visible();
		}

		/// <summary>
		/// Shows the stop button and hides both browse buttons, so nothing can be added from them
		/// while erasing.
		/// </summary>
		private void SetStop()
		{
			CleanFunctionalButton.SetDefaultStop();
			FolderFunctionalButton.Hidden();
			FilesFunctionalButton.Hidden();
		}

		private void SetTutorialView()
		{
			SetNormal();
			AnimationContent.RunTutorialViewAnimation = true;
			CommonContent.ModuleViewNavigate = ModuleView.StarView;
		}

		private void SetTutorialViewFromMainView()
		{
			SetNormal();
			AnimationContent.RunTutorialViewFromMainViewAnimation = true;
			CommonContent.ModuleViewNavigate = ModuleView.StarView;
		}

		private void ShowFilesDialogAction(object o)
		{
			AddFileDialogManual();
		}

		private void ShowFolderDialogAction(object o)
		{
			AddDirectiryDialogManual();
		}

		/// <summary>
		/// The event label is taken from the command parameter when that is a string, otherwise a
		/// default is used. The window opens asynchronously at DataBind priority and only when no
		/// activation window is already showing.
		/// </summary>
		private void ShowTrialAction(object obj)
		{
			string eventLabel = obj as string ?? "Trial from QuickErase";
			if (!ActivationApp.IsActivated && Application.Current != null)
			{
				Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind, (ThreadStart)delegate
				{
					if (!isShowTrialAction)
					{
						try
						{
							isShowTrialAction = true;
							UniversalActivationView universalActivationView = new UniversalActivationView(container);
							IUniversalActivationViewModel universalActivationViewModel = universalActivationView.DataContext as UniversalActivationViewModel;
							if (universalActivationViewModel != null)
							{
								universalActivationViewModel.SetNewWindows(ScreensAnalytics.ShredderScanView, eventLabel);
								universalActivationView.Owner = MainWindowHelper.Current.MainShellView;
								universalActivationView.ShowDialog();
							}
						}
						catch (Exception)
						{
						}
						finally
						{
							isShowTrialAction = false;
						}
					}
				});
			}
		}

		/// <summary>
		/// Pauses the current file's shredding while the confirmation is open. Confirming stops the
		/// whole run, and declining resumes the paused file.
		/// </summary>
		private void StopAction(object obj)
		{
			if (remover != null)
			{
				remover.PauseObj.Pause = true;
			}
			if (MessageManager.ShowMessage(MessageTypes.StopErasing, MainWindowHelper.Current.MainShellView))
			{
				StopErasing();
			}
			else if (remover != null)
			{
				remover.PauseObj.Pause = false;
			}
		}

		/// <summary>
		/// Aborts the worker, ignoring any failure, then finalizes with an empty failure list.
		/// </summary>
		private void StopErasing()
		{
			try
			{
				removeThread.Abort();
			}
			catch
			{
			}
			ErasingEnded(null);
		}

		private void ToggleItem(CleanMyPCListViewItem obj)
		{
			// Delete is a bool?, so negating it turns true into false and false into true, but
			// leaves null as null.
			if (!InProgress && obj.DataItem is ResultInfo resultInfo)
			{
				resultInfo.Delete = !resultInfo.Delete;
			}
		}
	}
}
