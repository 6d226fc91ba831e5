/*
 * Builds a tree of privacy view models, with one entity for each browser the factory can produce
 * plus one for the file explorer, then scans those entities for traces and removes them. Init must
 * run before Scan or Clean, because both walk PrivacyViewModel.Children. Scan runs all entities
 * concurrently, and each entity works through its records one at a time, with each record
 * gathering trash items from its search patterns on the thread pool. Clean first hands the
 * processes of the selected entities to a termination alert, drops the entities the user skipped,
 * then removes the trash items of each checked record.
 */
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.TerminationProcesses;
using Alvario.Infrastructure.TerminationProcesses.MetaData;
using Alvario.Infrastructure.TerminationProcesses.MetaData.Interface;
using Alvario.Infrastructure.TerminationProcesses.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Helpers.UninstallList;
using Alvario.Common.TerminationProcesses;
using Unity;
using Unity.Resolution;

namespace SearchHelper.PrivacyModule
{
	public class PrivacyController : ViewModelBase
	{
		private PrivacyViewModel privacyViewModel;

		/// <summary>
		/// Used only by GetIsFakeClean to resolve the debug-mode service.
		/// </summary>
		protected readonly IUnityContainer container;

		/// <summary>
		/// Makes repeated Init calls no-ops, so the entity tree is built only once.
		/// </summary>
		private bool isInit;

		public PrivacyController(IUnityContainer container)
		{
			this.container =  container;
		}

		public void Init()
		{
			if (!isInit)
			{
				isInit =  true;
				PrivacyEntityFactory privacyEntityFactory =
					new PrivacyEntityFactory();
				// The factory returns null for browsers it cannot build, and those are filtered
				// out. AsParallel without AsOrdered means the list order need not follow the enum
				// order.
				List<PrivacyEntity> privacyEntities=
					Enum.GetValues(typeof(BrowserName)).Cast<BrowserName>().AsParallel().Select( 
						privacyEntityFactory.MakePrivacyEntity).Where(privacyEntity => privacyEntity != null).ToList();
				// The explorer entity is always appended last.
				privacyEntities.Add(privacyEntityFactory.MakeExplorerPrivacyEntity());
				// Assigning through the property raises PropertyChanged. The constructors below
				// read the backing field, which already holds this new instance.
				PrivacyViewModel=  new PrivacyViewModel();
				List<PrivacyEntityViewModel> privacyEntityViewModels =
					privacyEntities.Select(privacyEntity => new PrivacyEntityViewModel(privacyViewModel,
						privacyEntity)).ToList();
				PrivacyViewModel.AddChildren(privacyEntityViewModels);
			}
		}

		public PrivacyViewModel PrivacyViewModel
		{
			get { return privacyViewModel; }
			set
			{
				if (privacyViewModel!= value)
				{
					privacyViewModel =  value;
					RaisePropertyChanged("PrivacyViewModel");
				}
			}
		}

		public async Task<PrivacyScannerResult> Scan(CancellationToken cancellationToken)
        {
			// Task.WhenAll waits for every entity, and an exception or cancellation from any of
			// them surfaces here. The returned result carries none of the per-entity outcomes.
			bool[] result = await Task.WhenAll(
				PrivacyViewModel.Children.Cast<PrivacyEntityViewModel>()
					.Select(
						privacyEntityViewModel =>
						Scan(privacyEntityViewModel, cancellationToken)).ToArray());
			return new PrivacyScannerResult();
		}

		public async Task<bool> Clean(ITerminationAlertView alertView, IUserSettings userSettings,
			CancellationToken cancellationToken)
		{
			try
			{
				// An entity is selected when it has records, is enabled and IsChecked is not
				// false, so a null (partly checked) state counts. The query stays lazy until the
				// ToList below.
				IEnumerable<PrivacyEntityViewModel> selectedItems 
					=  PrivacyViewModel.Children.Cast<PrivacyEntityViewModel>()
						.Where(privacyEntityViewModel => privacyEntityViewModel.HasChildren()).Where(privacyEntityViewModel => privacyEntityViewModel.IsEnabled &&  privacyEntityViewModel.IsChecked != false);
				List<ProcessesBundleInfo> processesBundleInfos = selectedItems.Select(MakeProcessesBundleInfo).ToList();
				List<IProcessesBundleKeeper> processesBundleKeepers =
					new List<IProcessesBundleKeeper>();
				// Each bundle gets its own keeper, which lets the alert report skips entity by
				// entity.
				foreach (ProcessesBundleInfo processesBundleInfo in processesBundleInfos)
				{
					List<IProcessesBundleInfo> tempList =
						new List<IProcessesBundleInfo>();
					tempList.Add(processesBundleInfo);
					processesBundleKeepers.Add(new ProcessesBundleKeeper(tempList));
				}
				TerminationAlertResult result =
					await new TerminationAlert(alertView, processesBundleKeepers, userSettings)
					.WaitingForAllProcessesTermination();
				
				// Holder was set to the entity view model in MakeProcessesBundleInfo, which is
				// what makes this cast back valid.
				IEnumerable<PrivacyEntityViewModel> skipItems = result.SkipProcessesBundleInfos.Select(skipProcessesBundleInfos => 
					skipProcessesBundleInfos.Holder).Cast<PrivacyEntityViewModel>();
				selectedItems = selectedItems.Where(privacyEntityViewModel => !skipItems.Contains(privacyEntityViewModel)).ToList();

				bool[] cleanResult = await Task.WhenAll(selectedItems
					.Select(privacyEntityViewModel => Clean(privacyEntityViewModel, cancellationToken)).ToArray());
				return true;
			}
			catch(Exception e)
			{
				// Any failure, including cancellation, is reported only as false.
				return false;
			}

		}

		protected ProcessesBundleInfo MakeProcessesBundleInfo(PrivacyEntityViewModel privacyEntityViewModel)
		{
			ProcessesBundleInfo processesBundleInfo =  new ProcessesBundleInfo();
			processesBundleInfo.Holder =  privacyEntityViewModel;
			processesBundleInfo.Name =  privacyEntityViewModel.Name;
			// The display name also serves as the bundle key, so two entities with the same name
			// share a key.
			processesBundleInfo.BundleInfoKey = privacyEntityViewModel.Name;
			processesBundleInfo.IconData =  privacyEntityViewModel.IconData;
			processesBundleInfo.IconType = Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashItemIconType.DataIcon;
			processesBundleInfo.Processes = new List<IProcessItem>(privacyEntityViewModel.Processes);
			return processesBundleInfo;
		}

		private async Task<bool> Clean(PrivacyEntityViewModel privacyEntityViewModel, CancellationToken cancellationToken)
		{
			// Unlike entity selection, a record must be enabled and checked exactly true.
			List<PrivacyEntityRecordViewModel> privacyEntityRecordViewModels =
				privacyEntityViewModel.Children.Cast<PrivacyEntityRecordViewModel>().Where(recordViewModel =>
				recordViewModel.IsEnabled&& recordViewModel.IsChecked == true).ToList();

			// StartClean and EndClean wrap each entity separately. EndClean is not reached if
			// cancellation or a record throws.
			PrivacyViewModel.StartClean();
			// Select is lazy, so each record's task starts only when the loop reaches it. Records
			// therefore run one after another, with cancellation checked between them.
			IEnumerable<Task<bool>> cleanRecordTasks =
				privacyEntityRecordViewModels.Select(recordViewModel => Clean(recordViewModel, cancellationToken));
			bool ruslt =true;
			foreach (Task<bool> cleanRecordTask in cleanRecordTasks)
			{
				cancellationToken.ThrowIfCancellationRequested();
				if (! await cleanRecordTask)
				{
					ruslt =  false;
				}
			}
			PrivacyViewModel.EndClean();
			return ruslt;
		}

		private async Task<bool> Scan(PrivacyEntityViewModel privacyEntityViewModel, CancellationToken cancellationToken)
		{
			// Every record is scanned, whatever its checked state.
			IEnumerable<PrivacyEntityRecordViewModel> privacyEntities = privacyEntityViewModel.Children.Cast<PrivacyEntityRecordViewModel>();
			PrivacyViewModel.StartScan();
			IEnumerable<Task<bool>> scanRecordTasks =
				privacyEntities.Select(recordViewModel => Scan(recordViewModel, cancellationToken));
			bool ruslt = true;
			foreach (Task<bool> scanRecordTask in scanRecordTasks)
			{
				cancellationToken.ThrowIfCancellationRequested();
				if (! await scanRecordTask)
				{
					ruslt =  false;
				}
			}
			PrivacyViewModel.EndScan();
			return ruslt;
		}

		private async Task<bool> Clean(PrivacyEntityRecordViewModel recordViewModel,
			    CancellationToken cancellationToken)
		{
			// Removes the items found by the last Scan. The fake-clean flag is resolved again for
			// each item.
			List<PrivacyTrashItem> privacyTrashItems =
				recordViewModel.PrivacyTrashItems;
			bool ruslt =true;
			PrivacyTrashCleaner trashCleaner =  new PrivacyTrashCleaner();
			foreach (PrivacyTrashItem searchPattern in privacyTrashItems)
			{
				if (!await trashCleaner.Remove(searchPattern, GetIsFakeClean()))
				{
					ruslt =  false;
				};
			}
			// Refreshes the record's item list after removal.
			recordViewModel.ReviewPrivacyTrashItems();
			return ruslt;
		}

		private async Task<bool> Scan(PrivacyEntityRecordViewModel recordViewModel,CancellationToken cancellationToken)
		{
			try
			{ 
				// Items are gathered in a local list and swapped in only after every pattern
				// succeeds, so a failed or cancelled scan leaves the previous items in place.
				List<PrivacyTrashItem> privacyTrashItems =  new List<PrivacyTrashItem>();
				foreach (PrivacySearchPattern searchPattern in recordViewModel.Record.SearchPatterns)
				{
					cancellationToken.ThrowIfCancellationRequested();
					List<PrivacyTrashItem> tempTrashItems =await ScanBySearchPattern(searchPattern, cancellationToken);
					privacyTrashItems.AddRange(tempTrashItems);
				}
				recordViewModel.PrivacyTrashItems.Clear();
				recordViewModel.PrivacyTrashItems.AddRange(privacyTrashItems);
				return true;
			}
			catch (Exception e)
			{
				return false;
			}
		}

		private async Task<List<PrivacyTrashItem>> ScanBySearchPattern(PrivacySearchPattern searchPattern,CancellationToken cancellationToken)
		{
			// Task.Run moves the blocking scan off the caller's thread. Registry scans do not
			// receive the token, and unknown pattern types yield an empty list.
			return await Task.Run(() =>
			{
				PrivacyTrashScaner privacyTrashScaner = new PrivacyTrashScaner();
				switch (searchPattern.Type)
				{
					case PrivacySearchPatternType.Path:
						return privacyTrashScaner.GetPathPrivacyTrashItems(searchPattern, cancellationToken);
					case PrivacySearchPatternType.Registry:
						return privacyTrashScaner.GetRegistryPrivacyTrashItems(searchPattern);
					default:
						return new List<PrivacyTrashItem>();
				}
			});
		}
		
		/// <summary>
		/// Reads the fake-clean flag from the debug-mode service. A failed resolve or read returns
		/// false, which means real removal.
		/// </summary>
		private bool GetIsFakeClean()
		{
			try
			{
				IDebugModeOperation modeOperation = this.container.Resolve<IDebugModeOperation>();
				return modeOperation.LoadIsFakeClean;
			}
			catch
			{
				return false;
			}
		}
	}
}
