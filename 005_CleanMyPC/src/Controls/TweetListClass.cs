using System.Collections.Generic;
using System.ComponentModel;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// The tweets the feed shows in turn: the first tweet is the one in view, the second the one
    /// that slides in next. After the last tweet the feed starts over.
    /// </summary>
    public class TweetListClass : INotifyPropertyChanged
    {
        private int firstTweetIndex;

        public event PropertyChangedEventHandler PropertyChanged;

        public List<Tweet> Tweets { get; set; } = new List<Tweet>();

        public Tweet FirstTweet => GetTweet(firstTweetIndex);

        public Tweet SecondTweet => GetTweet(firstTweetIndex + 1);

        public void IncreaseFirstTweetIndex()
        {
            firstTweetIndex = Tweets.Count == 0 ? 0 : (firstTweetIndex + 1) % Tweets.Count;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FirstTweet)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SecondTweet)));
        }

        private Tweet GetTweet(int index)
        {
            return Tweets == null || Tweets.Count == 0 ? null : Tweets[index % Tweets.Count];
        }
    }
}
