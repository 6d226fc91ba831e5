namespace Common
{
    /// <summary>
    /// A column of DistributorLinks.LinksArray: the distributor's name, then its three links in
    /// the table's order.
    /// </summary>
    public enum LinkType
    {
        DistributorName,
        FirstLink,
        SecondLink,
        ThirdLink
    }
}
