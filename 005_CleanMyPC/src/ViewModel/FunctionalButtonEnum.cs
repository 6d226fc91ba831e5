namespace CleanMyPC.ViewModel
{
    /// <summary>
    /// What a screen's main button does when clicked: see FunctionalButtonViewModel.
    /// </summary>
    public enum FunctionalButtonEnum
    {
        Clean,
        Scan,
        Stop,
        Refresh
    }
}
