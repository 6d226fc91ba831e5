/*
 * Lists seven browsers; their values run zero to six in declared order, which differs from the
 * order of BrowserName.
 */
namespace Common.Helpers.Browser
{
    public enum KnownBrowsers
    {
        MicrosoftEdge,
        InternetExplorer,
        Opera,
        OperaDeveloper,
        MozillaFirefox,
        GoogleChrome,
        Safari
    }
}
