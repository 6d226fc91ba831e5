namespace CleanMyPC.Common
{
    /// <summary>
    /// Culture names of interface languages, as UserSettings.InterfaceLanguage holds them.
    /// </summary>
    public static class Language
    {
        public const string BulgarianCode = "bg-BG";
        public const string CzechCode = "cs-CZ";
        public const string GermanCode = "de-DE";
        public const string PolishCode = "pl-PL";
        public const string SpanishCode = "es-ES";
        public const string TurkishCode = "tr-TR";
    }
}
