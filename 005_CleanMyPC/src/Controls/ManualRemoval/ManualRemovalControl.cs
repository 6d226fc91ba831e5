using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using CleanMyPC.Common;
using Alvario.Common.Collections;
using Alvario.Common.DispatherUtilities;
using Alvario.Common.Helper;
using Alvario.Infrastructure;
using Alvario.Infrastructure.ManualRemoval;

namespace CleanMyPC.Controls.ManualRemoval
{
	public class ManualRemovalControl : ViewModelBase
	{
		protected int FirstItemIndex { get; set; }

		/// <summary>
		/// Default rows per page until the first size change recomputes it.
		/// </summary>
		protected int PageItemCount { get; set; } = 15;

		protected int PageLastItem { get; set; }

		protected int PageItem { get; set; }

		internal List<ManualRemovalItemViewModel> internalItems { get; set; } = new List<ManualRemovalItemViewModel>();

		/// <summary>
		/// Elements displayed on the page
		/// </summary>
		public SafeObservableCollection<ManualRemovalItemViewModel> Items 
		{
			get => items;
			set 
			{
				if (items != value)
				{
					items = value;
					RaisePropertyChanged(nameof(Items));
				}
			}
		}

		private SafeObservableCollection<ManualRemovalItemViewModel> items = new SafeObservableCollection<ManualRemovalItemViewModel>();

		public double WidthMainWorkGrid { get; private set; }

		public double HeightMainWorkGrid { get; private set; }

		public DelegateCommand NextPageCommand { get; set; }

		public DelegateCommand PreviousPageCommand { get; set; }

		/// <summary>
		/// Initialize commands
		/// </summary>
		public void SetupCommands()
		{
			NextPageCommand = new DelegateCommand(NextPage, CanGoToNextPage);
			PreviousPageCommand = new DelegateCommand(PreviousPage, CanGoToPreviousPage);
		}

		/// <summary>
		/// Conditions for the button to return to the previous page
		/// </summary>
		/// <returns></returns>
		private bool CanGoToPreviousPage()
		{
			return FirstItemIndex > 0;
		}

		/// <summary>
		/// Command to return to previous page
		/// </summary>
		private void PreviousPage()
		{
			// Clamps at zero so that a first index not on a page boundary (after resizing) never
			// goes negative.
			if (FirstItemIndex - PageItemCount < 0)
			{
				FirstItemIndex = 0;
			}
			else
			{
				FirstItemIndex -= PageItemCount;
			}
			Update(true);
		}

		/// <summary>
		/// Conditions for the button to next page
		/// </summary>
		/// <returns></returns>
		private bool CanGoToNextPage()
		{
			// True only while at least one item lies past the current page, e.g. 31 items with
			// index 15 and page 15 gives 31 > 30.
			return internalItems.Count > FirstItemIndex + PageItemCount;
		}

		/// <summary>
		/// Command to next page
		/// </summary>
		private void NextPage()
		{
			FirstItemIndex += PageItemCount;
			Update();
		}

		/// <summary>
		/// Main working grid size changed event
		/// </summary>
		public void MainWorkGridSizeChanged(object sender, SizeChangedEventArgs e)
		{
			WidthMainWorkGrid = e.NewSize.Width;
			// Only a height change alters the page size; a width-only change still refreshes the
			// page below.
			if (HeightMainWorkGrid != e.NewSize.Height)
			{
				HeightMainWorkGrid = e.NewSize.Height;
				// One row is taken as 41 units high; a 615-high grid gives 615 / 41 = 15 rows.
				// Convert.ToInt32 rounds to nearest, so 630 gives 15.37 and rounds to 15.
				PageItemCount = Math.Max(1, Convert.ToInt32(HeightMainWorkGrid / 41));
			}
			Update();
		}

		/// <summary>
		/// Update control view
		/// </summary>
		internal void Update(bool fromPreviousPage = false)
		{
			// Removed items are dropped from the master list first, so paging indexes always count
			// only items still pending.
			internalItems = internalItems.Where(item => !item.IsRemove).ToList();
			var collections = internalItems.Skip(FirstItemIndex).Take(PageItemCount).ToList();

			// Clear current collection
			if (fromPreviousPage)
			{
				// Going back shows a disjoint slice, so the whole page is rebuilt instead of
				// diffed.
				Items.Clear();
			}
			else
			{
				// Delete current collection items
				foreach (ManualRemovalItemViewModel item in Items
					.Where(item => collections.Contains(item) ? item.IsRemove : true)
					.ToList())
				{
					Items.Remove(item);
				}
			}

			// Add new item to colletion 
			foreach (ManualRemovalItemViewModel item in collections.Where(item => !Items.Contains(item)).ToList()) 
			{ 
				Items.Add(item);
			}

			// An emptied last page steps back one page; PreviousPage calls Update again, which
			// re-raises the command states.
			if (Items.Count == 0)
			{
				if (CanGoToPreviousPage())
				{
					PreviousPage();
				}
			}

			// Must run after the index and list change, or the paging buttons keep stale enabled
			// states.
			PreviousPageCommand.RaiseCanExecuteChanged();
			NextPageCommand.RaiseCanExecuteChanged();
		}
	}
}
