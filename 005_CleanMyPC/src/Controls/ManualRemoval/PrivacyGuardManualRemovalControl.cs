/*
 * Builds the privacy removal list: SetupCollecton walks each top-level privacy tree node, turns
 * the trash items of every checked record that implements IManualRemovalParent into row view
 * models, sorts them by name and shows the first page through the inherited Update. Each row gets
 * Update as its callback, so a successful removal re-pages the list.
 */
using System.Collections.Generic;
using System.Linq;
using Unity;
using CleanMyPC.Common;
using Alvario.Infrastructure.ManualRemoval;
using SearchHelper;
using SearchHelper.PrivacyModule;

namespace CleanMyPC.Controls.ManualRemoval
{
	public class PrivacyGuardManualRemovalControl : ManualRemovalControl
	{
		private readonly IUnityContainer container;

		private bool isShowDetailsMode;

		public PrivacyGuardManualRemovalControl(IUnityContainer container)
		{
			this.container = container;
		}

		public bool IsShowDetailsMode
		{
			get
			{
				return isShowDetailsMode;
			}
			set
			{
				isShowDetailsMode = value;
				RaisePropertyChanged(nameof(IsShowDetailsMode));
			}
		}

		public void SetupCollecton(PrivacyController privacyController, bool isShowDetailsMode = false)
		{
			IsShowDetailsMode = isShowDetailsMode;

			List<PrivacyTreeViewModel> items = privacyController.PrivacyViewModel.Children;

			 // Both lists are emptied first so repeated setups do not stack rows from earlier
			 // scans.
			 Items.Clear();
			 internalItems.Clear();
			
			foreach (var item in items)
			{
				List<ManualRemovalItemViewModel> trashes = GetTrashChildren(item);
				internalItems.AddRange(trashes);
			}

			internalItems = internalItems.OrderBy(item => item.Name).ToList();
			Update();
		}

		public List<ManualRemovalItemViewModel> GetTrashChildren(PrivacyTreeViewModel privacyTreeViewModel)
		{
			List<ManualRemovalItemViewModel> result = new List<ManualRemovalItemViewModel>();

			// Cast throws if any child is not a PrivacyEntityRecordViewModel.
			foreach (PrivacyEntityRecordViewModel child in privacyTreeViewModel.Children.Cast<PrivacyEntityRecordViewModel>())
			{
				// IsChecked is nullable; only true passes, so unchecked and indeterminate records
				// are skipped.
				if (child.IsChecked == true)
				{
					IManualRemovalParent manualRemovalParent = child as IManualRemovalParent;
					if (manualRemovalParent != null)
					{
						foreach(PrivacyTrashItem privacyTrashItem in child.PrivacyTrashItems)
						{
							ManualRemovalItemModel manualRemovalItemModel = new ManualRemovalItemModel(privacyTrashItem);
							result.Add(new PrivacyGuardManualRemovalItemViewModel(container, manualRemovalParent,
								manualRemovalItemModel, Update));
						}
					}
				}
			}

			return result;
		}
	}
}
