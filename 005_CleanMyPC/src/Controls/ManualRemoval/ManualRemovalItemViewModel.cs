/*
 * Represents one row of the manual removal list and runs its removal: after a one-second pause it
 * calls the Remove override, then either notifies the parent and refreshes the page through the
 * update callback, or shows an error message. The base Remove always reports failure, so
 * subclasses supply the actual deletion.
 */
using Alvario.Common.Helper;
using Alvario.Infrastructure.ManualRemoval;
using System;
using System.Threading.Tasks;
using System.Windows;
using Unity;
using CleanMyPC.Common;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.MessageManager;

namespace CleanMyPC.Controls.ManualRemoval
{
	public class ManualRemovalItemViewModel
	{
		protected readonly Action<bool> update;
		protected readonly IManualRemovalParent parent;
		protected readonly IUnityContainer container;

		public ManualRemovalItemViewModel(IUnityContainer container, IManualRemovalParent parent,
			ManualRemovalItemModel itemModel, Action<bool> update)
		{
			this.container = container;
			ItemModel = itemModel;
			this.parent = parent;
			this.update = update;

			//Delete item

			RemoveCommand = new AsyncDelegateCommand(Remove, CanRemove);
		}

		public ManualRemovalItemModel ItemModel { get; }

		public string Name => ItemModel.Name;

		public string Description => ItemModel.Description;

		public long Size => ItemModel.Size;

		public bool IsRemove { get; set; }

		public bool IsRemoving { get; set; }

		public AsyncDelegateCommand RemoveCommand { get; set; }

		protected bool CanRemove(object data) => !IsRemoving;

		protected async Task Remove(object data)
		{
			IsRemoving = true;
			await Task.Delay(1000);
			if(await Remove())
			{
				parent.ManualRemoval(ItemModel);
				// IsRemove must be set before update runs, because the page update drops items
				// with IsRemove set; passing false keeps the current page instead of clearing it.
				IsRemove = true;
				update?.Invoke(false);
			}
			else
			{
				MessageManager.ShowMessage(MessageTypes.Error_OpenANewTrash, Application.Current.MainWindow);
			}
			IsRemoving = false;
		}

		protected virtual async Task<bool> Remove()
		{
			return await Task.Factory.StartNew(() => false);
		}

		/// <summary>
		/// Reads the debug fake-clean flag; any failure to resolve or read it counts as false.
		/// </summary>
		protected bool GetIsFakeClean()
		{
			try
			{
				return container.Resolve<IDebugModeOperation>().LoadIsFakeClean;
			}
			catch 
			{
				return false;
			}
		}
	}
}
