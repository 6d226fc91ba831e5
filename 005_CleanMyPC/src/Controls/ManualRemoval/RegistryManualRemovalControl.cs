/*
 * Builds the registry removal list from scan results: every non-null child of each ResultInfo
 * becomes a row whose removal parent is that child itself, and the rows are sorted by name and
 * paged through the inherited Update.
 */
using Common;
using System.Collections.Generic;
using System.Linq;
using Unity;

namespace CleanMyPC.Controls.ManualRemoval
{
	public class RegistryManualRemovalControl : ManualRemovalControl
	{
		private readonly IUnityContainer container;

		public RegistryManualRemovalControl(IUnityContainer container)
		{
			this.container = container;
		}

		public void SetupCollecton(List<ResultInfo> resultInfos)
		{
			// Only internalItems is cleared; Update then drops shown rows that are not in the new
			// page slice.
			internalItems.Clear();
			foreach (ResultInfo resultInfo in resultInfos)
			{
				internalItems.AddRange(GetTrashChildren(null, resultInfo));
			}
			internalItems = internalItems.OrderBy(item => item.Name).ToList();
			Update();
		}

		public List<ManualRemovalItemViewModel> GetTrashChildren(object parent, ResultInfo resultInfo)
		{
			List<ManualRemovalItemViewModel> result = new List<ManualRemovalItemViewModel>();

			foreach (ResultInfo child in resultInfo.Child.ToList())
			{
				var manualRemovalParent = child;
				if (manualRemovalParent != null)
				{
					ManualRemovalItemModel manualRemovalItemModel = new ManualRemovalItemModel(child);
					result.Add(new RegistryManualRemovalItemViewModel(container, manualRemovalParent,
						manualRemovalItemModel, Update));
				}
			}

			return result;
		}
	}
}
