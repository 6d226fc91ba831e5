namespace CleanMyPC.Controls
{
    /// <summary>
    /// The colour a <see cref="CleanMyPCProgressBar"/> is drawn in by its theme.
    /// </summary>
    public enum ProgressBarColors
    {
        Green
    }
}
