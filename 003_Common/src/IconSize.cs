namespace Common
{
    /// <summary>
    /// Small and large shell icons, and the size the shell itself uses for them.
    /// </summary>
    public enum IconSize
    {
        Small,
        Large,
        MediumIcon
    }
}
