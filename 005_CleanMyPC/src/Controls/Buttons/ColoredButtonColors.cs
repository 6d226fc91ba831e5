namespace CleanMyPC.Controls.Buttons
{
    /// <summary>
    /// The colour schemes a <see cref="ColoredButtonChrome"/> draws a button in.
    /// </summary>
    public enum ColoredButtonColors
    {
        Green,
        Red,
        Orange,
        Gray,
        Blue,
        Disabled,
        Menu,
        Tweet,
        Turquoise
    }
}
