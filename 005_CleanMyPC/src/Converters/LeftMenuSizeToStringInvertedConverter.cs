namespace CleanMyPC.Converters
{
    /// <summary>
    /// The left menu's size line of the screens whose rows start unticked and are ticked by the
    /// user (the shredder, the browser extensions): the same text as LeftMenuSizeToStringConverter,
    /// selected size first, then the total.
    /// </summary>
    public class LeftMenuSizeToStringInvertedConverter : LeftMenuSizeToStringConverter
    {
    }
}
