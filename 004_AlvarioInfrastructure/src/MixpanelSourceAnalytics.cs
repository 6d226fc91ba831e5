/*
 * Launch sources numbered 0 to 4. Only TrialIcon lacks a Description, and AppUninstall and
 * EmptyTrashBin have spaces added in their labels.
 */
using System.ComponentModel;

namespace Alvario.Infrastructure
{
    public enum MixpanelSourceAnalytics
    {
        [Description("None")]
        None = 0,

        [Description("Normal")]
        Normal = 1,

        [Description("App Uninstall")]
        AppUninstall = 2,

        [Description("Empty Trash Bin")]
        EmptyTrashBin = 3,
        TrialIcon = 4,
    }
}
