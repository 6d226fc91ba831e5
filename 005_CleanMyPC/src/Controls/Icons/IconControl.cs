/*
 * Base user control that defines three bubbling routed events for icon animation: loaded, play and
 * stop. Each event has a public Raise method and a CLR event wrapper. A Raise call starts the
 * event at this icon, and it then travels up through the icon's ancestors. Handlers attached
 * through the wrappers, or on any ancestor, can react along the way.
 */
using System.Windows;
using System.Windows.Controls;


namespace CleanMyPC.Controls.Icons
{
    public class IconControl : UserControl
    {
        #region Const

        /// <summary>
        /// Registered once for the IconControl owner type; registering the same name again for that
        /// owner throws.
        /// </summary>
        public static readonly RoutedEvent LoadedAnimationIconEvent =
            EventManager.RegisterRoutedEvent("LoadedAnimationIcon", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IconControl));

        public static readonly RoutedEvent PlayAnimationIconEvent =
            EventManager.RegisterRoutedEvent("PlayAnimationIcon", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IconControl));

        public static readonly RoutedEvent StopAnimationIconEvent =
            EventManager.RegisterRoutedEvent("StopAnimationIcon", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IconControl));

        #endregion

        #region Methods

        /// <summary>
        /// This instance becomes the event source; a handler that sets Handled stops further
        /// bubbling.
        /// </summary>
        public void RaiseLoadedAnimationIconEvent()
        {
            RoutedEventArgs newArgs = new RoutedEventArgs(LoadedAnimationIconEvent);

            RaiseEvent(newArgs);
        }

        public void RaisePlayAnimationIconEvent()
        {
            RoutedEventArgs newArgs = new RoutedEventArgs(PlayAnimationIconEvent);

            RaiseEvent(newArgs);
        }

        public void RaiseStopAnimationIconEvent()
        {
            RoutedEventArgs newArgs = new RoutedEventArgs(StopAnimationIconEvent);

            RaiseEvent(newArgs);
        }

        #endregion

        #region CLR events

        /// <summary>
        /// Handlers go into the element's routed-event store through AddHandler rather than a
        /// delegate field, so they receive events raised by the Raise methods.
        /// </summary>
        public event RoutedEventHandler LoadedAnimationIcon

        {
            add { AddHandler(LoadedAnimationIconEvent, value); }

            remove { RemoveHandler(LoadedAnimationIconEvent, value); }
        }

        public event RoutedEventHandler PlayAnimationIcon
        {
            add { AddHandler(PlayAnimationIconEvent, value); }

            remove { RemoveHandler(PlayAnimationIconEvent, value); }
        }

        public event RoutedEventHandler StopAnimationIcon
        {
            add { AddHandler(StopAnimationIconEvent, value); }

            remove { RemoveHandler(StopAnimationIconEvent, value); }
        }

        #endregion
    }
}
