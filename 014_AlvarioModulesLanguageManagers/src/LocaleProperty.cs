namespace Alvario.Modules.Language.Managers
{
    /// <summary>
    /// Plain holder of display strings for the dialog. Each property stays null until something
    /// assigns it, so every text must be set before the dialog shows it.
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
    }
}
