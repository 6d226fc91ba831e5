namespace CleanMyPC.Controls.Updater
{
    /// <summary>
    /// The step of an update an <see cref="ActionProgressBar"/> shows.
    /// </summary>
    public enum ActionProgressBarStates
    {
        None,
        Download,
        Verifying,
        Install
    }
}
