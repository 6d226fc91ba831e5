namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// Normal is 0 and is therefore the default key type.
    /// </summary>
    public enum ActivationKeyType
    {
        Normal,
        Uks,
        UniversalKey,
        OrdinartKeys,
    }
}
