/*
 * Carries one SelectedSize value that only this assembly can set.
 */
using Alvario.Infrastructure;

namespace CleanMyPC.ViewModel.MainControls.MyComputerHelpers;

public class MyComputerResultHelper : ViewModelBase
{
	public MyComputerResultHelper ( )
	{
	}

	public object SelectedSize { get; internal set; }
}
