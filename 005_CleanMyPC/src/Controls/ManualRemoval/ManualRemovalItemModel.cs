/*
 * Wraps either a scan ResultInfo or a PrivacyTrashItem as one row with name, description and size,
 * keeping the source object in Item so removers can test its type.
 */
using Common;
using Alvario.Infrastructure.ManualRemoval;
using SearchHelper.PrivacyModule;

namespace CleanMyPC.Controls.ManualRemoval
{
	public class ManualRemovalItemModel : IManualRemovalItemModel
	{
		public ManualRemovalItemModel(ResultInfo resultInfo)
		{
			Name = resultInfo.Name;
			Description = string.Empty;
			Size = resultInfo.Size;
			Item = resultInfo;
		}

		public ManualRemovalItemModel(PrivacyTrashItem privacyTrashItem)
		{
			Name = privacyTrashItem.TrashItem.Name;
			Description = privacyTrashItem.TrashItem.Path;
			// Privacy trash items carry no size here, so 0 is stored.
			Size = 0;
			Item = privacyTrashItem;
		}

		public string Name
		{
			get;
			set;
		}

		public string Description
		{
			get;
			set;
		}

		public long Size
		{
			get;
		}

		public object Item
		{
			get;
		}
	}
}
