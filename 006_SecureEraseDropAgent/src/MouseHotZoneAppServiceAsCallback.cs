/*
 * Registers a screen rectangle with a mouse hot-zone service over a WCF duplex channel and relays
 * its enter and leave callbacks, with the left-button state, to the assigned delegates.
 * SendRegisterWindow creates the client, hooks its Faulted event, reads the binding's receive
 * timeout and registers HotZoneRect under the drop agent's client id. A one-shot timer re-runs
 * that registration at 90% of the current timeout. A fault shortens the wait to 5 seconds, and a
 * failed client creation sets it to 15 seconds. ChangeTargetHotZone reuses the open channel when
 * there is one.
 */
using System;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using Common.MouseHotZoneServiceReference;
using Common.Wcf;
using MouseHotZoneServiceClient = Common.MouseHotZoneServiceReference.MouseHotZoneServiceClient;

namespace SecureEraseDropAgent
{
    public class MouseHotZoneAppServiceAsCallback : IMouseHotZoneServiceCallback
    {
        private Timer reconnectTimer;

        public MouseHotZoneAppServiceAsCallback()
        {
        }

        public MouseHotZoneServiceClient ChanelInstance { get; set; }

        public TimeSpan CurrentReceiveTimeout { get; set; }
        public Int32Rect HotZoneRect { get; set; }

        public Action<bool> MouseEnteredHotZone { get; set; }

        public Action<bool> MouseLeftHotZone { get; set; }

        /// <summary>
        /// Called by the service. The flag is passed through unchanged, and nothing happens when no
        /// handler is set.
        /// </summary>
        public void MouseEnterHotZone(bool leftButtonDown)
        {
            if (MouseEnteredHotZone != null)
            {
                MouseEnteredHotZone(leftButtonDown);
            }
        }

        public void MouseLeaveHotZone(bool leftButtonDown)
        {
            if (MouseLeftHotZone != null)
            {
                MouseLeftHotZone(leftButtonDown);
            }
        }

        public void SendRegisterWindow()
        {
            App.Log("MouseHotZoneService SendRegisterWindow()");
            // A null client means no connection was made, so the else branch schedules a retry
            // instead of registering.
            var instance = WCFClientHelper.CreateMouseHotZoneServiceClient(this);
            if (instance != null)
            {
                App.Log("WCF client created");
                ChanelInstance = instance;
                ChanelInstance.InnerChannel.Faulted += InnerChannel_Faulted;
                CurrentReceiveTimeout = instance.Endpoint.Binding.ReceiveTimeout;
                SetReconnectTimer();

                App.Log("WCF starated RegisterHotZoneListener");
                instance.RegisterHotZoneListener(WCFUri.SecureEraseNTServiceDropAgentClientId, HotZoneRect.X,
                    HotZoneRect.Y, HotZoneRect.Width, HotZoneRect.Height);
            }
            else
            {
                App.Log("WCF service error. Will try to reconnect in 15 seconds");
                CurrentReceiveTimeout = TimeSpan.FromSeconds(15);
                SetReconnectTimer();
            }
            App.Log("MouseHotZoneService SendRegisterWindow() exit");
        }

        private void InnerChannel_Faulted(object sender, EventArgs e)
        {
            CurrentReceiveTimeout = TimeSpan.FromSeconds(5);
            SetReconnectTimer();
        }

        private void SetReconnectTimer()
        {
            // With the 5-second fault timeout the retry fires after 4.5 s; a 60-second receive
            // timeout would make it fire after 54 s. The -1 ms period stops the timer from
            // repeating, and assigning the field replaces the reference to the previous timer.
            reconnectTimer = new Timer(obj =>
            {
                try
                {
                    SendRegisterWindow();
                }
                catch (Exception ex)
                {
                    App.Log("MouseHotZoneService SendRegisterWindow() failed: " + ex.Message);
                }
            }, null, TimeSpan.FromMinutes(CurrentReceiveTimeout.TotalMinutes * 0.9), TimeSpan.FromMilliseconds(-1));
        }

        /// <summary>
        /// The new rectangle is stored first so that both paths send it. Without a channel, a full
        /// registration runs, which also arms the reconnect timer. Otherwise the existing channel
        /// is sent the new rectangle under the same client id.
        /// </summary>
        public void ChangeTargetHotZone(Int32Rect newHotZone)
        {
            HotZoneRect = newHotZone;
            if (ChanelInstance == null)
            {
                SendRegisterWindow();
                return;
            }

            ChanelInstance.RegisterHotZoneListener(WCFUri.SecureEraseNTServiceDropAgentClientId, HotZoneRect.X,
                HotZoneRect.Y, HotZoneRect.Width, HotZoneRect.Height);
        }

        public void SendUnregisterWindow()
        {
            // Nothing is sent when no channel was ever created.
            if (ChanelInstance != null)
            {
                ChanelInstance.UnregisterHotZoneListener(WCFUri.SecureEraseNTServiceDropAgentClientId);
            }
        }
    }
}
