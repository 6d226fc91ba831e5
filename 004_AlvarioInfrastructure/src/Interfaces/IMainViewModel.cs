/*
 * Groups a main view model's content parts and its view, and takes a menu selection tagged by
 * SelectedType.
 */
namespace Alvario.Infrastructure.Interfaces
{
    public interface IMainViewModel
    {
        IHelpContent HelpContent { get; }
        ICommonContent CommonContent { get; }
        IProcessContent ProcessContent { get; }
        IAnimationContent AnimationContent { get; }
        IGridHelperForShowDetails GridHelperForShowDetails { get; }

        IMainView ViewCore { get; set; }

        void SelectedMenuItem(SelectedType selectedType);
    }

    /// <summary>
    /// SelectedFromApp is 0 and the default, while None is 6, so an unset value does not read as
    /// None.
    /// </summary>
    public enum SelectedType
    {
        SelectedFromApp,
        SelectedFromUser,
        SelectedFromOnboarding,
        LeftClick,
        ContextMenu,
        DoubleClick,
        None,
        Menu,
    }
}
