/*
 * Adds navigate and suggest content to the main view model members.
 */
namespace Alvario.Infrastructure.Interfaces
{
    public interface IMyComputerViewModel : IMainViewModel
    {
        INavigateContent NavigateContent { get; }
        ISuggestContent SuggestContent { get; }
    }
}
