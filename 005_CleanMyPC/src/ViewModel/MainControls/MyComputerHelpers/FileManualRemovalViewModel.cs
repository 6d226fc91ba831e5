/*
 * Backs one file row in the manual removal list, showing the name, folder and size of a FileModel.
 * RemoveCommand deletes the file. On success it removes the file from the parent
 * TrashPathRemainViewModel, sets IsRemove, calls the update callback with false and adds the size
 * to the user's cleaned total. CanRemove blocks a second run while IsRemoving is set.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using CleanMyPC.Common;
using Alvario.Common.Helper;
using Alvario.Infrastructure;
using Alvario.Modules.MyComputer.Core.ResultModels.FileResultModel;
using Alvario.Modules.MyComputer.ViewModel.TrashItem;
using MessageManager = CleanMyPC.Common.MessageManager;
using MessageTypes = Alvario.Infrastructure.MessageManager.MessageTypes;

namespace CleanMyPC.ViewModel.MainControls.MyComputerHelpers;

public class FileManualRemovalViewModel : ViewModelBase
{
	private readonly Action < bool > update;
	private readonly TrashPathRemainViewModel parent;

	public FileManualRemovalViewModel ( TrashPathRemainViewModel parent, FileModel fileModel, Action < bool > update )
	{
		this.parent = parent;
		FileModel = fileModel;
		this.update = update;
		RemoveCommand = new AsyncDelegateCommand ( Remove, CanRemove );
	}

	private FileModel FileModel { get; set; }

	public AsyncDelegateCommand RemoveCommand { get; set; }

	public bool IsRemove { get; set; }

	public bool IsRemoving { get; set; }

	public string FileName => Path.GetFileName ( FileModel.FullName );

	public string FolderPath => Path.GetDirectoryName ( FileModel.FullName );

	public long Size => FileModel.Size;

	private bool CanRemove ( object data )
	{
		return !IsRemoving;
	}

	private async Task Remove ( object data )
	{
		IsRemoving = true;
		// Waits one second with IsRemoving already true, so the command stays disabled for that
		// time.
		await Task.Delay ( 1000 );
		if ( Remove ( ) )
		{
			parent.RemoveCleanFile ( FileModel );
			IsRemove = true;
			update?.Invoke ( false );
			UserSettings.Current.TotalCleaned += Size;
		}

		IsRemoving = false;
	}

	private bool Remove ( )
	{
		try
		{
			if ( File.Exists ( FileModel.FullName ) )
			{
				// Resets the attributes first because File.Delete throws on a read-only file.
				File.SetAttributes ( FileModel.FullName, FileAttributes.Normal );
				File.Delete ( FileModel.FullName );
			}
			// A file that is already gone also counts as removed, so its row still goes away.
			return true;
		}
		catch
		{
			// Any exception shows the error message and returns false, leaving the row, the parent
			// and the cleaned total unchanged.
			_ = MessageManager.ShowMessage ( MessageTypes.AnErrorOccurredCleanFiles, Application.Current.MainWindow, Array.Empty < string > ( ) );
		}
		return false;
	}
}
