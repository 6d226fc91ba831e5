/*
 * Describes one search pattern: the pattern string, its type, and whether access should be
 * checked. Access checking is off unless the constructor is told otherwise.
 */
namespace SearchHelper.PrivacyModule
{
    public class PrivacySearchPattern
    {
        public PrivacySearchPattern(PrivacySearchPatternType type, string pattern, bool checkAccess = false)
        {
            this.Pattern = pattern;
            this.Type = type;
            this.CheckAccess = checkAccess;
        }

        public string Pattern { get;  set; }

        public bool CheckAccess { get; set; }

        public PrivacySearchPatternType Type { get; set; }
    }
}
