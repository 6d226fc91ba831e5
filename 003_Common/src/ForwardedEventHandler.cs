namespace Common
{
    /// <summary>
    /// An event passed on by a sender from the original sender that raised it.
    /// </summary>
    public delegate void ForwardedEventHandler<TSender, TOriginalSender, TArgs>(TSender sender, TOriginalSender originalSender, TArgs e);
}
