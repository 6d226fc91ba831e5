namespace CleanMyPC.Promo.Models.AvailabilityRules
{
    /// <summary>
    /// Decides whether a promo, a reminder or a banner may be shown now.
    /// </summary>
    public interface IAvailabilityRule
    {
        bool IsAvailable { get; }

        /// <summary>
        /// Re-reads what a rule caches (activation, language, dates).
        /// </summary>
        void InvalidateAvailability();
    }
}
