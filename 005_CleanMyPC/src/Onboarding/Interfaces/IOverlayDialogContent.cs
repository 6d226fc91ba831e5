using CleanMyPC.Onboarding.Enums;

namespace CleanMyPC.Onboarding.Interfaces
{
    /// <summary>
    /// The view model of a page the onboarding overlay shows: where its panel stands, how it
    /// opens, and what it does when the overlay closes over it.
    /// </summary>
    public interface IOverlayDialogContent
    {
        AnchorOverlayDialogContentType AnchorType { get; set; }

        OverlayDialogAnimation OverlayDialogAnimation { get; set; }

        void OnPageClosing();
    }
}
