/*
 * Extends TreeView so that view-model state drives scrolling. Setting the current item finds the
 * container whose DataContext is that item and brings it into view. Switching the tree-view state
 * collapses the top-level items, and switching it off also scrolls back to the top. The container
 * search forces templates and layout to build, and asks a virtualizing panel to realize each index
 * before reading its container.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.ProgramLeftovers;

namespace CleanMyPC.Controls.Uninstall
{
	public class UninstallLeftoversTree : TreeView
	{
		public static readonly DependencyProperty CurrentItemHierarchicalProperty = DependencyProperty.Register(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(51950), typeof(LeftoverItemHierarchicalModel), typeof(UninstallLeftoversTree), new FrameworkPropertyMetadata(null, OnCurrentItemChanged));

		public static readonly DependencyProperty IsInTreeViewStateProperty = DependencyProperty.Register(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(51973), typeof(bool), typeof(UninstallLeftoversTree), new FrameworkPropertyMetadata(false, OnTreeViewStateChanged));

		public LeftoverItemHierarchicalModel CurrentItem
		{
			get
			{
				return (LeftoverItemHierarchicalModel)GetValue(CurrentItemHierarchicalProperty);
			}
			set
			{
				SetValue(CurrentItemHierarchicalProperty, value);
			}
		}

		public bool IsInTreeViewState
		{
			get
			{
				return (bool)GetValue(IsInTreeViewStateProperty);
			}
			set
			{
				SetValue(IsInTreeViewStateProperty, value);
			}
		}

		private static void OnCurrentItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// If no container's DataContext is the new item, the lookup returns null and nothing
			// scrolls.
			GetTreeViewItem((ItemsControl)d, e.NewValue)?.BringIntoView();
		}

		private static void OnTreeViewStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The nullable comparison is true only for a real false; a true state still collapses
			// the items below but does not scroll.
			if ((e.NewValue as bool?) == false)
			{
				FindVisualChild<ScrollViewer>((TreeView)d)?.ScrollToHome();
			}
			// Every top-level item must implement the hierarchical model interface, or this
			// foreach cast throws.
			foreach (ILeftoverItemHierarchicalModel item in ((TreeView)d).Items)
			{
				item.IsExpanded = false;
			}
		}

		private static TreeViewItem GetTreeViewItem(ItemsControl container, object item)
		{
			if (container == null)
			{
				return null;
			}
			// The match is reference identity of the DataContext; the root TreeView itself yields
			// null here because it is not a TreeViewItem.
			if (container.DataContext == item)
			{
				return container as TreeViewItem;
			}
			// A non-matching TreeViewItem stops the recursion, so only the tree's direct items are
			// compared against the target.
			if (container is TreeViewItem)
			{
				return null;
			}
			// The panel can only be read once the template and the items presenter exist. When the
			// named presenter is absent, the visual tree is searched instead, and if it is still
			// missing, a forced layout pass builds it.
			container.ApplyTemplate();
			ItemsPresenter itemsPresenter = (ItemsPresenter)container.Template.FindName(A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(51931), container);
			if (itemsPresenter != null)
			{
				itemsPresenter.ApplyTemplate();
			}
			else
			{
				itemsPresenter = FindVisualChild<ItemsPresenter>(container);
				if (itemsPresenter == null)
				{
					container.UpdateLayout();
					itemsPresenter = FindVisualChild<ItemsPresenter>(container);
				}
			}
			// The presenter's first visual child is the panel that hosts the item containers.
			Panel panel = (Panel)VisualTreeHelper.GetChild(itemsPresenter, 0);
			UIElementCollection children = panel.Children;
			VirtualizingStackPanelExtended virtualizingStackPanelExtended = panel as VirtualizingStackPanelExtended;
			int i = 0;
			for (int count = container.Items.Count; i < count; i++)
			{
				TreeViewItem treeViewItem;
				if (virtualizingStackPanelExtended != null)
				{
					// Virtualized rows have no container until they are realized, so the panel
					// scrolls index i into view first; otherwise ContainerFromIndex returns null
					// for off-screen items.
					virtualizingStackPanelExtended.BringIntoView(i);
					treeViewItem = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);
				}
				else
				{
					treeViewItem = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);
					treeViewItem?.BringIntoView();
				}
				if (treeViewItem != null)
				{
					TreeViewItem treeViewItem2 = GetTreeViewItem(treeViewItem, item);
					if (treeViewItem2 != null)
					{
						return treeViewItem2;
					}
				}
			}
			return null;
		}

		private static T FindVisualChild<T>(Visual visual) where T : Visual
		{
			// The search is depth-first: each child is tested before its own descendants, and the
			// first match in that order wins. It returns null when nothing matches.
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
			{
				Visual visual2 = (Visual)VisualTreeHelper.GetChild(visual, i);
				if (visual2 != null)
				{
					if (visual2 is T result)
					{
						return result;
					}
					T val = FindVisualChild<T>(visual2);
					if (val != null)
					{
						return val;
					}
				}
			}
			return null;
		}
	}
	public class VirtualizingStackPanelExtended : VirtualizingStackPanel
	{
		/// <summary>
		/// Makes the protected BringIndexIntoView callable from the tree's container search.
		/// </summary>
		public void BringIntoView(int index)
		{
			BringIndexIntoView(index);
		}
	}
}
