/*
 * Removes a privacy trash row by passing its PrivacyTrashItem to a PrivacyTrashCleaner together
 * with the debug fake-clean flag.
 */
using Alvario.Infrastructure.ManualRemoval;
using SearchHelper;
using SearchHelper.PrivacyFinder;
using SearchHelper.PrivacyModule;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using CleanMyPC.Common;
using Unity;

namespace CleanMyPC.Controls.ManualRemoval
{
	public class PrivacyGuardManualRemovalItemViewModel : ManualRemovalItemViewModel
	{
		private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
		/// <summary>
		/// Each row owns its own cleaner instance.
		/// </summary>
		private readonly PrivacyTrashCleaner privacyTrashCleaner = new PrivacyTrashCleaner();

		public PrivacyGuardManualRemovalItemViewModel(IUnityContainer container, IManualRemovalParent parent,
			ManualRemovalItemModel itemModel, Action<bool> update) : base(container, parent, itemModel, update) { }

		protected override async Task<bool> Remove()
		{
			// Rows built from anything other than a PrivacyTrashItem report failure, which the
			// base class turns into an error message.
			if (ItemModel.Item is PrivacyTrashItem privacyTrashItem)
			{
				return await privacyTrashCleaner.Remove(privacyTrashItem, GetIsFakeClean());
			}
			return false;
		}

		private void SendAnalytics(PrivacyInfoRecord privacyInfoRecord)
		{
		}
	}
}
