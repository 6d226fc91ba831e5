/*
 * Deletes a registry row by running RemoveRegInfo on a pool task, which posts the deletion to the
 * dispatcher and blocks until it finishes.
 */
using System;
using System.Threading.Tasks;
using Common;
using Alvario.Common.DispatherUtilities;
using Alvario.Infrastructure.ManualRemoval;
using System.Threading;
using System.Windows.Threading;
using Unity;
using CleanMyPC.Common;

namespace CleanMyPC.Controls.ManualRemoval
{
	public class RegistryManualRemovalItemViewModel : ManualRemovalItemViewModel
	{
		public RegistryManualRemovalItemViewModel(IUnityContainer container, IManualRemovalParent parent,
			ManualRemovalItemModel itemModel, Action<bool> update) : base(container, parent, itemModel, update) { }

		protected override async Task<bool> Remove()
		{
			return await Task.Factory.StartNew(RemoveRegInfo);
		}

		private bool RemoveRegInfo()
		{
			if (ItemModel.Item is RegInfo regInfo)
			{
				
				// The pool thread waits on this event until the dispatcher callback sets it, so
				// result is read only after the delete attempt; the callback sets it on both
				// success and exception.
				AutoResetEvent autoResetEvent = new AutoResetEvent(false);

				bool result = false;

				DispatcherHelper.BeginInvoke(DispatcherPriority.Normal, () =>
				{
					try
					{
						new RegistryCleaner.Deleter(null).ManualDeleteError(regInfo.ErrorType, GetIsFakeClean());
						result = true;
					}
					catch (Exception)
					{
						result = false;
					}
					autoResetEvent.Set();
				}, true);
				var sig = autoResetEvent.WaitOne();
				return result;
				
			}
			return false;
		}
	}
}
