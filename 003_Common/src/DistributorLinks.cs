/*
 * Maps a distributor key and a link type to a stored download address. Each row of the table
 * starts with the key it belongs to, and GetLink picks the row by comparing the key against fixed
 * strings, then picks the column by the link type's integer value.
 */
namespace Common
{
    public class DistributorLinks
    {
        /// <summary>
        /// Row 0 is the fallback for unknown keys and columns 1 to 3 hold addresses, so a link type
        /// whose integer value is 0 returns the key text itself.
        /// </summary>
        public static string[,] LinksArray = new string[5, 4]
        {
            {"", "https://www.ninjatrader.com/support/downloads/", "https://www.ninjatrader.com/support/downloads/", "https://www.ninjatrader.com/support/downloads/" },
            { "ninjatrader", "https://www.ninjatrader.com/support/downloads/", "https://www.ninjatrader.com/support/downloads/", "https://www.ninjatrader.com/support/downloads/" },
            {"active_trader_pro", "https://www.nasdaq.com/trading/software/nasdaq-trader--active-trader-pro",  "https://www.ninjatrader.com/support/downloads/",  "https://www.ninjatrader.com/support/downloads/" },
            { "swingtrader", "https://www.mast-ic.com/en/apexindustries.html?set_language=en", "https://www.mast-ic.com/en/apexindustries.html?set_language=en", "https://www.ninjatrader.com/support/downloads/" },
            { "amp_futures", "https://www.ampfutures.com/platforms-tools/platform-downloads/amp-futures-ninjatrader", "https://www.ninjatrader.com/support/downloads/", "https://www.ampfutures.com/platforms-tools/platform-downloads/amp-futures-ninjatrader" }
        };

        public static string GetLink(string distributor, LinkType linkType)
        {
            // Null or unrecognised distributors stay on row 0; the comparisons are case-sensitive
            // and must stay in step with the row order of LinksArray.
            int index = 0;
            if (distributor == "ninjatrader")
            {
                index = 1;
            }
            else if (distributor == "active_trader_pro")
            {
                index = 2;
            }
            else if (distributor == "swingtrader")
            {
                index = 3;
            }
            else if (distributor == "amp_futures")
            {
                index = 4;
            }

            return LinksArray[index, (int)linkType];
        }
    }
}
