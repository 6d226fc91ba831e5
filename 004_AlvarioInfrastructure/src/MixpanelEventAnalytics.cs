/*
 * Event names with values 0 to 3. TotalSales alone has no Description, so a label lookup for it
 * finds no attribute.
 */
using System.ComponentModel;

namespace Alvario.Infrastructure
{
    public enum MixpanelEventAnalytics
    {
        [Description("None")]
        None = 0,

        [Description("Launch")]
        Launch = 1,

        [Description("Activation")]
        Activation = 2,
        TotalSales = 3,
    }
}
