namespace CleanMyPC.Interfaces
{
    /// <summary>
    /// The help window's view model.
    /// </summary>
    public interface IHelpViewModel
    {
        void Show();
    }
}
