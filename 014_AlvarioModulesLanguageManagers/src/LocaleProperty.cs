namespace Alvario.Modules.Language.Managers
{
    /// <summary>
    /// Plain holder of the texts the programs read by key through TranslationManager: the
    /// uninstall survey's, the onboarding button's, the My Computer round button's, the reminders'
    /// and the service's. Each property stays null until the language file gives it, so every text
    /// must be set before it is shown.
    /// </summary>
    public class LocaleProperty
    {
        public string DidnotSolveMyProblem { get; set; }
        public string TooComplicated { get; set; }
        public string TooExpensive { get; set; }
        public string BetterProduct { get; set; }
        public string NoneOfTheAbove { get; set; }
        public string SignMeUp { get; set; }
        public string YourEmail { get; set; }
        public string WouldYouConsiderTalking { get; set; }
        public string SuccessSubmittingEmail { get; set; }
        public string BuyWithOf { get; set; }
        public string HowAboutDiscount { get; set; }
        public string CleanMyPcUninstal { get; set; }
        public string Cancel { get; set; }
        public string Continue { get; set; }

        // The onboarding's next button (TranslationKeys) and the My Computer round button.
        public string ButtonNext { get; set; }
        public string LetsGetBackToCleaningUp33 { get; set; }
        public string StopText { get; set; }

        // The reminder program's regular clean reminder: title, buttons, "don't show again" box,
        // the text with the junk size and days without cleaning, and the "remind me" choices.
        public string RegularCleanReminderTitle { get; set; }
        public string RegularCleanReminderButtonText { get; set; }
        public string ReminderScanFiles_GoToScanFilesButton { get; set; }
        public string RegularCleanReminderNoUpdatesFound { get; set; }
        public string ReminderContentRegularCleanupWithSize { get; set; }
        public string RemindMeIn1 { get; set; }
        public string RemindMeIn2 { get; set; }
        public string RemindMeIn3 { get; set; }
        public string RemindMeIn4 { get; set; }

        // The service's reminder of a new startup item.
        public string x3Content { get; set; }
    }
}
