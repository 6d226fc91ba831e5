/*
 * Chooses the style for entries in the leftovers hierarchy: the application root model gets
 * ApplicationRootStyle, and any other item, including null, gets LeftoverItemStyle.
 */
using System.Windows;
using System.Windows.Controls;
using Alvario.Modules.Uninstall.ProgramLeftovers;

namespace CleanMyPC.Converters
{
	public class TrashTypeStyleSelector : StyleSelector
	{
		public Style ApplicationRootStyle { get; set; }

		public Style LeftoverItemStyle { get; set; }

		public override Style SelectStyle(object item, DependencyObject container)
		{
			if (item is ApplicationRootLeftoverHierarchicalModel)
			{
				return this.ApplicationRootStyle;
			}
			return this.LeftoverItemStyle;
		}
	}
}
