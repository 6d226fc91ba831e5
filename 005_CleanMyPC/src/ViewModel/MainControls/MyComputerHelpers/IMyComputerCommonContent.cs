using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.ViewModel.MainControls.MyComputerHelpers;

/// <summary>
/// The My Computer screen's common content, with its navigate button.
/// </summary>
public interface IMyComputerCommonContent : ICommonContent
{
	bool IsNavigateButton { get; set; }
}
