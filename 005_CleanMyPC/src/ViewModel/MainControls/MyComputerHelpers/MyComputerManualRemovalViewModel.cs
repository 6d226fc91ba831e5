/*
 * Flattens the scanner result tree into one FileManualRemovalViewModel per file, sorted by file
 * name, and shows them a page at a time in TrashViewModels. FirstItemIndex marks the start of the
 * page, and PageItemCount sets its size from the grid height. Update drops removed files, takes
 * the page slice and edits TrashViewModels in place. Each row calls Update back after a removal.
 * SetupCommands must run before SetupCollecton or the first size change, because Update raises
 * CanExecuteChanged on both commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Alvario.Common.Collections;
using Alvario.Common.Helper;
using Alvario.Infrastructure;
using Alvario.Modules.MyComputer.FlashScanner.Model;
using Alvario.Modules.MyComputer.ViewModel.TrashItem;

namespace CleanMyPC.ViewModel.MainControls.MyComputerHelpers;

public class MyComputerManualRemovalViewModel : ViewModelBase
{
	/// <summary>
	/// Page size used until the first height change recomputes it.
	/// </summary>
	private int pageItemCount = 15;
	private SafeObservableCollection < FileManualRemovalViewModel > trashViewModels = new ( );

	public MyComputerManualRemovalViewModel ( )
	{
	}

	private List < FileManualRemovalViewModel > PathViewModels { get; set; } = new ( );

	protected int PageItemCount
	{
		get => pageItemCount;
		set
		{
			pageItemCount = value;
			RaisePropertyChanged ( nameof ( PageItemCount ) );
		}
	}

	protected int FirstItemIndex { get; set; }

	protected int PageLastItem { get; set; }

	protected int PageItem { get; set; }

	public double WidthMainWorkGrid { get; private set; }

	public double HeightMainWorkGrid { get; private set; }

	public DelegateCommand NextPageCommand { get; set; }

	public DelegateCommand PreviousPageCommand { get; set; }

	public SafeObservableCollection < FileManualRemovalViewModel > TrashViewModels
	{
		get => trashViewModels;
		set
		{
			if ( trashViewModels != value )
			{
				trashViewModels = value;
				RaisePropertyChanged ( nameof ( TrashViewModels ) );
			}
		}
	}

	public void SetupCollecton ( ScannerResultTreeModel scannerResultTreeModel )
	{
		List < FileManualRemovalViewModel > collections = GetTrashChildren ( null, scannerResultTreeModel );
		PathViewModels = collections.OrderBy ( item => item.FileName ).ToList ( );
		Update ( );
	}

	public void SetupCommands ( )
	{
		NextPageCommand = new DelegateCommand ( NextPage, CanGoToNextPage );
		PreviousPageCommand = new DelegateCommand ( PreviousPage, CanGoToPreviousPage );
	}

	public void MainWorkGridSizeChanged ( object sender, SizeChangedEventArgs e )
	{
		WidthMainWorkGrid = e.NewSize.Width;
		if ( HeightMainWorkGrid != e.NewSize.Height )
		{
			HeightMainWorkGrid = e.NewSize.Height;
			// Allows 41 units per row with at least one row; for example, a height of 430 gives
			// 10.49, rounded to 10 rows, and a height of 20 gives 0, raised to 1.
			PageItemCount = Math.Max ( 1, Convert.ToInt32 ( HeightMainWorkGrid / 41.0 ) );
		}
		Update ( );
	}

	private void Update ( bool fromPreviousPage = false )
	{
		// Pruning removed rows shifts later files forward, so the current page refills from the
		// next ones.
		PathViewModels = PathViewModels.Where ( item => !item.IsRemove ).ToList ( );
		// For example, with FirstItemIndex 30 and PageItemCount 15, the slice is items 30 to 44,
		// or fewer at the end of the list.
		List < FileManualRemovalViewModel > collections = PathViewModels.Skip ( FirstItemIndex ).Take ( PageItemCount ).ToList ( );
		if ( fromPreviousPage )
		{
			// Moving back clears every row, so the earlier page is rebuilt only from the new
			// slice.
			TrashViewModels.Clear ( );
		}
		else
		{
			// Otherwise keeps rows that are in the new slice and not removed, and drops every
			// other row, so rows that stay are not re-added.
			foreach ( FileManualRemovalViewModel item in TrashViewModels.Where ( item => collections.Contains ( item ) ? item.IsRemove : true ).ToList ( ) )
			{
				_ = TrashViewModels.Remove ( item );
			}
		}
		foreach ( FileManualRemovalViewModel item in collections.Where ( item => !TrashViewModels.Contains ( item ) ).ToList ( ) )
		{
			TrashViewModels.Add ( item );
		}

		// An empty page, for example after the last file on the last page is removed, steps back
		// one page; PreviousPage calls Update(true) again.
		if ( TrashViewModels.Count == 0 )
		{
			if ( CanGoToPreviousPage ( ) )
			{
				PreviousPage ( );
			}
		}
		PreviousPageCommand.RaiseCanExecuteChanged ( );
		NextPageCommand.RaiseCanExecuteChanged ( );
	}

	private bool CanGoToPreviousPage ( )
	{
		return FirstItemIndex > 0;
	}

	private void PreviousPage ( )
	{
		// Clamps to the start; for example, FirstItemIndex 10 with PageItemCount 15 goes to 0
		// instead of -5.
		if ( FirstItemIndex - PageItemCount < 0 )
		{
			FirstItemIndex = 0;
		}
		else
		{
			FirstItemIndex -= PageItemCount;
		}

		Update ( true );
	}

	private bool CanGoToNextPage ( )
	{
		// True only when files exist past the current page; for example, with 31 files, index 15
		// and size 15, 31 > 30 allows one more page.
		return PathViewModels.Count > FirstItemIndex + PageItemCount;
	}

	private void NextPage ( )
	{
		FirstItemIndex += PageItemCount;
		Update ( );
	}

	/// <summary>
	/// Walks the tree depth first, starting from a null parent for the roots. Each
	/// TrashPathRemainViewModel contributes one row per clean file, and the walk recurses under
	/// every node, including those.
	/// </summary>
	public List < FileManualRemovalViewModel > GetTrashChildren ( object parent, ScannerResultTreeModel scannerResultTreeModel )
	{
		List < FileManualRemovalViewModel > fileModels = new ( );
		foreach ( ViewModelBase item in scannerResultTreeModel.GetChildren ( parent ).Cast < ViewModelBase > ( ).ToList ( ) )
		{
			if ( item is TrashPathRemainViewModel pathRemainViewModel )
			{
				// Update is passed as the row's callback; rows invoke it with false, so a removal
				// triggers a normal in-place refresh.
				fileModels.AddRange ( pathRemainViewModel.TrashPathRemain.CleanFiles.Select ( item => new FileManualRemovalViewModel ( pathRemainViewModel, item, Update ) ) );
			}
			fileModels.AddRange ( GetTrashChildren ( item, scannerResultTreeModel ) );
		}
		return fileModels;
	}
}
