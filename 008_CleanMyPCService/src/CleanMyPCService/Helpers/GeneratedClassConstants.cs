namespace CleanMyPCService.Helpers
{
    /// <summary>
    /// The pop-up kinds the service asks the reminder program for, as its first argument reads them
    /// ("PopupType=&lt;kind&gt;").
    /// </summary>
    public static class GeneratedClassConstants
    {
        public const string AfterCleaningPopup = "AfterCleaningPopup";
        public const string BrowserClosedPopup = "BrowserClosedPopup";
        public const string ChristmasPopup = "ChristmasPopup";
        public const string ShowDeletingTrashPopup = "ShowDeletingTrashPopup";
    }
}
