namespace CleanMyPC.Onboarding.Enums
{
    /// <summary>
    /// Where a tour page's panel stands: in the middle of the window, or beside the left-menu item
    /// of the module it describes.
    /// </summary>
    public enum AnchorOverlayDialogContentType
    {
        Center,
        MyComputer,
        MultipleUninstall,
        Extensions,
        Autorun
    }
}
