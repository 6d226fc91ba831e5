namespace Common
{
    /// <summary>
    /// A handler that takes nothing and returns nothing.
    /// </summary>
    public delegate void Action();
}
