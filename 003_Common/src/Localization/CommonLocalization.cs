namespace Common.Localization
{
    /// <summary>
    /// The size units the shared converters write, in English until the program sets them for
    /// its language.
    /// </summary>
    public class CommonLocalization
    {
        public static CommonLocalization Instance { get; set; } = new CommonLocalization();

        public string ByteCaption { get; set; } = "Bytes";
        public string ByteCaptionShort { get; set; } = "B";
        public string KilobyteCaption { get; set; } = "Kilobytes";
        public string KilobyteCaptionShort { get; set; } = "KB";
        public string MegabyteCaption { get; set; } = "Megabytes";
        public string MegabyteCaptionShort { get; set; } = "MB";
        public string GigabyteCaption { get; set; } = "Gigabytes";
        public string GigabyteCaptionShort { get; set; } = "GB";
    }
}
