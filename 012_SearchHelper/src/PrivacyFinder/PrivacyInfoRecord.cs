namespace SearchHelper.PrivacyFinder
{
    /// <summary>
    /// One kind of trace of one program, as the analytics report it: whether it is to be deleted,
    /// and whether it was reported already.
    /// </summary>
    public class PrivacyInfoRecord
    {
        public PrivacyInfoRecord(string applicationName, PrivacyInfoType infoType)
        {
            ApplicationName = applicationName;
            InfoType = infoType;
        }

        public string ApplicationName { get; }

        public PrivacyInfoType InfoType { get; }

        public bool Delete { get; set; }

        public bool IsSentGA { get; set; }
    }
}
