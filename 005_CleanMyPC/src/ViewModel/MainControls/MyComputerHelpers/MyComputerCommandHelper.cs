/*
 * Holds the commands the My Computer views bind to. SearchAndCleanCommand and ShowDetailsCommand
 * raise PropertyChanged when set, so a command assigned after binding still reaches the view. The
 * other four are plain auto-properties, and a later assignment to them is not pushed to bindings.
 */
using System.Windows.Input;
using Alvario.Infrastructure;

namespace CleanMyPC.ViewModel.MainControls.MyComputerHelpers;

public class MyComputerCommandHelper : ViewModelBase
{
	private ICommand searchAndCleanCommand;
	private ICommand showDetailsCommand;

	public MyComputerCommandHelper ( )
	{
	}

	public ICommand SearchAndCleanCommand
	{
		get => searchAndCleanCommand;
		set
		{
			searchAndCleanCommand = value;
			RaisePropertyChanged ( nameof ( SearchAndCleanCommand ) );
		}
	}

	public ICommand BuyWithOfferCommand { get; set; }

	public ICommand ShareFacebookCommand { get; set; }

	public ICommand ShareTwitterCommand { get; set; }

	public ICommand ShowDetailsCommand
	{
		get => showDetailsCommand;
		set
		{
			showDetailsCommand = value;
			RaisePropertyChanged ( nameof ( ShowDetailsCommand ) );
		}
	}

	public ICommand CleanManuallyCommand { get; set; }
}
