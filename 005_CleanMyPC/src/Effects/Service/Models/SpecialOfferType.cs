namespace CleanMyPC.Effects.Service.Models
{
    /// <summary>
    /// The special-offer banners of the My Computer screen; a banner names its type by text.
    /// </summary>
    public enum SpecialOfferType
    {
        Christmas,
        Jack
    }
}
