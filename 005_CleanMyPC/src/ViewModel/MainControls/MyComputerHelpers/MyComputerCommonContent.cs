/*
 * Adds an IsNavigateButton flag to the shared CommonContent that notifies bindings on every
 * assignment.
 */
namespace CleanMyPC.ViewModel.MainControls.MyComputerHelpers;

public class MyComputerCommonContent : CommonContent, IMyComputerCommonContent
{
	private bool isNavigateButton;

	public MyComputerCommonContent ( )
	{
	}

	public bool IsNavigateButton
	{
		get => isNavigateButton;
		set
		{
			isNavigateButton = value;
			RaisePropertyChanged ( nameof ( IsNavigateButton ) );
		}
	}
}
