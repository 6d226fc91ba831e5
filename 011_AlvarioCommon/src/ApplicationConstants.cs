namespace Alvario.Common
{
    using System;

    /// <summary>
    /// Constants shared by the programs: text layouts of the statistics files, promo ids,
    /// campaign dates and the trial limits.
    /// </summary>
    public static class ApplicationConstants
    {
        public const string EOL = "\r\n";

        /// <summary>
        /// Stands for a user name that is not known yet.
        /// </summary>
        public const string NotEstablished = "Not established";

        /// <summary>
        /// One line of scan statistics: {0} user name, {1} size found.
        /// </summary>
        public const string StatFileFormat = "{0}: {1}" + EOL;

        /// <summary>
        /// One line of user flags: {0} user name, {1} flag.
        /// </summary>
        public const string StatFileFormatFlags = "{0}: {1}" + EOL;

        public const string LangListFormat = "{0}" + EOL;

        /// <summary>
        /// Ids of the promos; they key the promos' closed status in the user settings.
        /// </summary>
        public static class PromoConstants
        {
            public const string WelcomePromo = "WelcomePromo";
            public const string HalloweenPromoV1 = "HalloweenPromoV1";
            public const string ZenmeLioAnniversary = "ZenmeLioAnniversary";
            public const string LorritraCourses = "LorritraCourses";
            public const string NewFasterScan = "NewFasterScan";
            public const string Christmas2018 = "Christmas2018";
        }

        /// <summary>
        /// What the trial allows of each feature, and the keys under which the activation
        /// framework counts their use. My Computer is counted in kilobytes, the others in items.
        /// </summary>
        public static class TrialConstants
        {
            public const long CleanMyComputer = 500 * 1024;
            public const long CleanRegistry = 100;
            public const long CleanCompleteUninstall = 1;
            public const long CleanPrivacyGuard = 1;
            public const long CleanShredder = 1;
            public const long CleanExtension = 1;
            public const long CleanAutorun = 1;
            public const long ChangeAutorun = 1;

            public const string KeyCleanMyComputer = "CleanMyComputer";
            public const string KeyCleanRegistry = "CleanRegistry";
            public const string KeyCleanCompleteUninstall = "CleanCompleteUninstall";
            public const string KeyCleanPrivacyGuard = "CleanPrivacyGuard";
            public const string KeyCleanShredder = "CleanShredder";
            public const string KeyCleanExtension = "CleanExtension";
            public const string KeyCleanAutorun = "CleanAutorun";
            public const string KeyChangeAutorun = "ChangeAutorun";
        }

        /// <summary>
        /// Campaign windows, in local time; a window includes both its ends.
        /// </summary>
        public static class DateConstants
        {
            public static readonly DateTime Christmas2017CampaignBegin = new DateTime(2017, 12, 18);
            public static readonly DateTime Christmas2017CampaignEnd = new DateTime(2018, 1, 7, 23, 59, 59);

            public static readonly DateTime ZenmeLioAnniversaryCampaignBegin = new DateTime(2018, 5, 15);
            public static readonly DateTime ZenmeLioAnniversaryCampaignEnd = new DateTime(2018, 5, 22, 23, 59, 59);

            public static readonly DateTime Christmas2018CampaignBegin = new DateTime(2018, 12, 17);
            public static readonly DateTime Christmas2018CampaignEnd = new DateTime(2019, 1, 6, 23, 59, 59);
            public static readonly DateTime FirstChristmas2018NotificationBegin = new DateTime(2018, 12, 17, 10, 0, 0);
            public static readonly DateTime FirstChristmas2018NotificationEnd = new DateTime(2018, 12, 23, 23, 59, 59);
            public static readonly DateTime SecondChristmas2018NotificationFirstDayBegin = new DateTime(2018, 12, 24, 10, 0, 0);
            public static readonly DateTime SecondChristmas2018NotificationFirstDayEnd = new DateTime(2018, 12, 24, 23, 59, 59);
            public static readonly DateTime SecondChristmas2018NotificationSecondDayBegin = new DateTime(2019, 1, 5, 10, 0, 0);
            public static readonly DateTime SecondChristmas2018NotificationSecondDayEnd = new DateTime(2019, 1, 6, 23, 59, 59);

            public static bool IsInDateRange(DateTime date, DateTime begin, DateTime end)
            {
                return begin <= date && date <= end;
            }

            public static bool IsNowAtDate(DateTime date)
            {
                return DateTime.Now.Date == date.Date;
            }

            public static bool IsInChristmas2017Campaign()
            {
                return IsInDateRange(DateTime.Now, Christmas2017CampaignBegin, Christmas2017CampaignEnd);
            }

            public static bool IsInZenmeLioAnniversaryCampaign()
            {
                return IsInDateRange(DateTime.Now, ZenmeLioAnniversaryCampaignBegin, ZenmeLioAnniversaryCampaignEnd);
            }
        }
    }
}
