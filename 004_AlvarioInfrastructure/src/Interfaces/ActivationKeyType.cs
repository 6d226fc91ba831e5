namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// Normal is 0 and is therefore the default key type; the view model names Normal and Uks
    /// OrdinartKeys and UniversalKey.
    /// </summary>
    public enum ActivationKeyType
    {
        Normal,
        Uks,
        UniversalKey = Uks,
        OrdinartKeys = Normal,
    }
}
