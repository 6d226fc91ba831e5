/*
 * Shows two tweets from a list loaded from resources and scrolls them upward in a timed cycle. The
 * dependency properties for the two tweets are bound to the list's FirstTweet and SecondTweet, and
 * their change callbacks rewrite the matching text blocks. Start waits on the pause object's
 * Resume handle on a pool thread, sleeps 7 seconds, then animates tweetList's margin on the UI
 * thread. When the animation completes, the list advances and another round is queued 7 seconds
 * later. Stop sets a pause request, which the next round honours by ending the cycle and clearing
 * the request.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using CleanMyPC.Common;
using Common;
using Action = System.Action;
using WpfEasing = System.Windows.Media.Animation;

namespace CleanMyPC.Controls
{
     /// <summary>
     /// Interaction logic for TweetFeed.xaml
     /// </summary>
     public partial class TweetFeed : UserControl
     {
         private const string FirstTweetBindingPath = nameof(TweetListClass.FirstTweet);
         private const string SecondTweetBindingPath = nameof(TweetListClass.SecondTweet);
         private const string TweetNamePrefix = "@";
         private const string TweetListMarginPath = "Margin";

         /// <summary>
         /// Source of both tweet bindings. It is advanced once per completed scroll.
         /// </summary>
         TweetListClass tweetListClass;

         /// <summary>
         /// Pause state shared between the UI thread and pool threads. Start also blocks on its
         /// Resume handle before the first round.
         /// </summary>
         PauseObject continueAnimation = new PauseObject();
         /// <summary>
         /// False from the start of the first round until a paused round ends. Stop only sets a
         /// pause request while this is false.
         /// </summary>
         bool animationStoped = true;

         public TweetFeed()
         {
             InitializeComponent();
             tweetListClass = SocialHelper.GetTweetsFromResource();

             // Each value the binding delivers runs the matching change callback below, which
             // redraws that tweet.
             this.SetBinding(TweetFeed.Tweet1Property, new Binding(FirstTweetBindingPath) { Source = tweetListClass });
             this.SetBinding(TweetFeed.Tweet2Property, new Binding(SecondTweetBindingPath) { Source = tweetListClass });

         }

         public static readonly DependencyProperty Tweet1Property =
             DependencyProperty.Register(nameof(Tweet1), typeof(Tweet), typeof(TweetFeed), new FrameworkPropertyMetadata(null, OnTweet1Changed));
         public Tweet Tweet1
         {
             get { return (Tweet)GetValue(Tweet1Property); }
             set { SetValue(Tweet1Property, value); }
         }

         public static void OnTweet1Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
         {
             TweetFeed control = sender as TweetFeed;
             if (control != null)
             {
                 Tweet oldValue = (Tweet)e.OldValue;
                 Tweet newValue = (Tweet)e.NewValue;
                 control.OnTweet1Changed(newValue, oldValue);
             }
         }

         private void OnTweet1Changed(Tweet newValue, Tweet oldValue)
         {
             // Both Inlines and Text are cleared so that nothing from the previous tweet remains
             // before the formatted text is assigned.
             tBlTweetText1.Inlines.Clear();
             tBlTweetText1.Text = string.Empty;
             if (newValue != null)
             {
                 Alvario.Infrastructure.Base.CleanMyPcWindowBase.AssignFormattedText(tBlTweetText1, newValue.Text);
                 // The link block shows the author's name with an @ prefix. It is emptied when
                 // there is no tweet.
                 tBlTweetLink1.Text = TweetNamePrefix + newValue.Name;
             }
             else
                 tBlTweetLink1.Text = string.Empty;
         }

         public static readonly DependencyProperty Tweet2Property =
             DependencyProperty.Register(nameof(Tweet2), typeof(Tweet), typeof(TweetFeed), new FrameworkPropertyMetadata(null, OnTweet2Changed));
         public Tweet Tweet2
         {
             get { return (Tweet)GetValue(Tweet2Property); }
             set { SetValue(Tweet2Property, value); }
         }
         public static void OnTweet2Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
         {
             TweetFeed control = sender as TweetFeed;
             if (control != null)
             {
                 Tweet oldValue = (Tweet)e.OldValue;
                 Tweet newValue = (Tweet)e.NewValue;
                 control.OnTweet2Changed(newValue, oldValue);
             }
         }

         /// <summary>
         /// Same steps as for the first tweet, applied to the second pair of text blocks.
         /// </summary>
         private void OnTweet2Changed(Tweet newValue, Tweet oldValue)
         {
             tBlTweetText2.Inlines.Clear();
             tBlTweetText2.Text = string.Empty;
             if (newValue != null)
             {
                 Alvario.Infrastructure.Base.CleanMyPcWindowBase.AssignFormattedText(tBlTweetText2, newValue.Text);
                 tBlTweetLink2.Text = TweetNamePrefix + newValue.Name;
             }
             else
                 tBlTweetLink2.Text = string.Empty;
         }

         public void Start()
         {
             // Ignored while a stop request is still pending, that is, before the running round
             // has noticed it.
             if (continueAnimation.Pause)
                 return;

             System.Threading.ThreadPool.QueueUserWorkItem(obj =>
             {
                 // Runs on a pool thread, so both the wait on the handle and the 7-second sleep
                 // keep the UI thread free.
                 continueAnimation.Resume.WaitOne();
                 animationStoped = false;
                 System.Threading.Thread.Sleep(7000);
                 StartAnimation();
             });
         }
         public void Stop()
         {
             // Before the first round has begun, Stop does nothing.
             if( !animationStoped )
                continueAnimation.Pause = true;
         }

         private void StartAnimation()
         {
             // The storyboard must be created and started on the UI thread, so each round is
             // marshalled through the dispatcher at Background priority.
             Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
             {
                 if (!continueAnimation.Pause)
                 {
                     // the height of tweet-block
                     double height = 76;
                     // aninmation itself
                     Storyboard sb = new Storyboard();
                     var thicknessAnimation = new ThicknessAnimationUsingKeyFrames();
                     // Animates tweetList's Margin to a bottom value of -76, one block height,
                     // over 1000 ms with a circular ease-in-out.
                     var currentThickness = new Thickness(0, 0, 0, -height);
                     KeyTime keyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(1000));
                     WpfEasing.EasingThicknessKeyFrame frame = new WpfEasing.EasingThicknessKeyFrame(currentThickness, keyTime, new WpfEasing.CircleEase { EasingMode = WpfEasing.EasingMode.EaseInOut });
                     thicknessAnimation.KeyFrames.Add(frame);
                     Storyboard.SetTargetProperty(thicknessAnimation, new PropertyPath(TweetListMarginPath));
                     // With FillBehavior.Stop, the margin returns to its resting value when the
                     // storyboard ends, which is the moment the list index advances in the
                     // Completed handler.
                     sb.FillBehavior = FillBehavior.Stop;
                     sb.Children.Add(thicknessAnimation);
                     sb.Completed += sM2_Completed;

                     tweetList.BeginStoryboard( sb );
                 }
                 else
                 {
                     // A pending stop ends the cycle here. Nothing more is queued, and both flags
                     // are reset so that Start can begin a new cycle.
                     animationStoped =  true;
                     continueAnimation.Pause = false;
                 }
             }));
         }

         private void sM2_Completed(object sender, EventArgs e)
         {
             // Advances the list once per completed scroll, then queues the next round after
             // another 7 seconds.
             tweetListClass.IncreaseFirstTweetIndex();

             System.Threading.ThreadPool.QueueUserWorkItem(obj =>
             {
                 System.Threading.Thread.Sleep(7000);
                 StartAnimation();
             });
         }

         private void tBlTweetLink1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
         {
             if(Tweet1 != null)
             {
                 // If the link cannot be opened in a browser, a message box is shown over the main
                 // window.
                 if(!global::Common.HelpfulClass.SafeStartBrowserLink(Tweet1.Link))
                 {
                     CleanMyPC.Common.MessageManager.ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes.MessageBox_LinkDefaultBrowserError, Application.Current.MainWindow);
                 }
             }
         }
     }
}
