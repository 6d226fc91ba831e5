/*
 * Only Trial (0) and Paid (1) carry Description labels; InActivated and Activated have none.
 */
using System.ComponentModel;

namespace Alvario.Infrastructure
{
    public enum ActivationStatus
    {
        [Description("Trial")]
        Trial = 0,
        [Description("Paid")]
        Paid = 1,
        InActivated = 2,
        Activated = 3,
    }

}
