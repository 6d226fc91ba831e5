namespace CleanMyPC.Updates.States
{
    /// <summary>
    /// The screens of the update window.
    /// </summary>
    public enum UpdateStates
    {
        CheckUpdatesState,
        LatestVersionState,
        ReleaseNotesState
    }
}
