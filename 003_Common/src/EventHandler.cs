namespace Common
{
    /// <summary>
    /// An event with a typed sender and argument.
    /// </summary>
    public delegate void EventHandler<TSender, TArgs>(TSender sender, TArgs e);
}
