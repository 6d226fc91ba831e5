namespace CleanMyPC.Common
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Xml.Serialization;
    using Alvario.Common.GoogleAnalytics;
    using Alvario.Common.Link;
    using Alvario.Infrastructure;
    using CleanMyPC.Controls;
    using HelpfulClass = global::Common.HelpfulClass;

    /// <summary>
    /// The program's pages on the social networks, opened in the browser through the program's
    /// links; the shares carry the size the last cleaning removed. A page that opens is reported
    /// to analytics from the screen it was opened on.
    /// </summary>
    public static class SocialHelper
    {
        public static void FacebookLike(ScreensAnalytics screen)
        {
            Open(screen, ActionAnalytics.Facebook, TdsLinks.GetLink("FacebookLike"));
        }

        public static void TwitterFollow(ScreensAnalytics screen)
        {
            Open(screen, ActionAnalytics.Twitter, TdsLinks.GetLink("TwitterFollow"));
        }

        public static void FacebookShareForLastTimeCleaned(ScreensAnalytics screen)
        {
            Open(screen, ActionAnalytics.Facebook, TdsLinks.GetLink("FacebookShare") + "?cleaned=" + LastTimeCleaned());
        }

        public static void TweetResultForLastTimeCleaned(ScreensAnalytics screen)
        {
            Open(screen, ActionAnalytics.Twitter, TdsLinks.GetLink("TwitterShare") + "?cleaned=" + LastTimeCleaned());
        }

        /// <summary>
        /// The tweets the feed shows, read from the program's resource Tweets.xml (a serialized
        /// list of Tweet); none when the program carries no such resource.
        /// </summary>
        public static TweetListClass GetTweetsFromResource()
        {
            TweetListClass tweets = new TweetListClass();
            using (Stream stream = typeof(SocialHelper).Assembly.GetManifestResourceStream("CleanMyPC.Tweets.xml"))
            {
                if (stream != null)
                {
                    tweets.Tweets = (List<Tweet>)new XmlSerializer(typeof(List<Tweet>)).Deserialize(stream);
                }
            }

            return tweets;
        }

        private static string LastTimeCleaned()
        {
            return UserSettings.Current.LastTimeCleaned.ToString(CultureInfo.InvariantCulture);
        }

        private static void Open(ScreensAnalytics screen, ActionAnalytics action, string link)
        {
            if (HelpfulClass.SafeStartBrowserLink(link))
            {
                AnalyticsTracker.Current.SendEvent(screen, CategoryAnalytics.ClickButton, action);
            }
        }
    }
}
