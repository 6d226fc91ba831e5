/*
 * Availability rule that passes when the current interface language matches one of the configured
 * languages. The result is computed in the constructor and cached until InvalidateAvailability
 * runs again.
 */
using Alvario.Infrastructure.Interfaces;
using CleanMyPC.Common;
using System;

namespace CleanMyPC.Promo.Models.AvailabilityRules
{
    public class LanguageAvailabilityRule : IAvailabilityRule
    {
        private readonly string[] availableForLanguages;

        public LanguageAvailabilityRule(string[] availableForLanguages)
        {
            this.availableForLanguages = availableForLanguages;
            this.InvalidateAvailability();
        }

        public bool IsAvailable { get; private set; }

        public void InvalidateAvailability()
        {
            // A null list makes the rule unavailable, and so does an empty one, since the loop
            // finds no match.
            if (this.availableForLanguages == null)
            {
                IsAvailable = false;
            }
            else
            {
                string currentLanguage = UserSettings.Current.InterfaceLanguage;
                foreach (var item in this.availableForLanguages)
                {
                    // Uses an ordinal, case-insensitive match, so "EN" matches "en"; the first
                    // match ends the loop.
                    if (string.Equals(item, currentLanguage, StringComparison.OrdinalIgnoreCase))
                    {
                        this.IsAvailable = true;
                        return;
                    }
                }

                this.IsAvailable = false;
            }
        }
    }
}
