/*
 * Property keys numbered 0 to 5. Every member except TotalPostSale carries a Description identical
 * to its own name.
 */
using System.ComponentModel;

namespace Alvario.Infrastructure
{
    public enum MixpanelPropertyAnalytics
    {
        [Description("None")]
        None = 0,

        [Description("Place")]
        Place = 1,

        [Description("Total")]
        Total = 2,

        [Description("Type")]
        Type = 3,

        [Description("Source")]
        Source = 4,
        TotalPostSale = 5,
    }
}
