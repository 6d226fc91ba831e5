/*
 * Keeps a WCF duplex registration with a hot-key service alive and forwards its pressed and
 * released callbacks to delegates the owner assigns. SendRegisterWindow creates the client,
 * subscribes to channel faults and registers the HotKey combinations under the drop agent's client
 * id, so HotKey must be set before it is called. Every attempt, whether it succeeds or not, and
 * every channel fault arms a one-shot timer that calls SendRegisterWindow again. This renews the
 * registration before the binding's receive timeout runs out and retries after failures.
 */
using System;
using System.ServiceModel;
using System.Threading;
using System.Windows.Input;
using Common.HotKeyServiceReference;
using Common.Wcf;

namespace SecureEraseDropAgent
{
    public class HotKeyAppServiceAsCallback : IHotKeyServiceCallback
    {
        private Timer reconnectTimer;

        public HotKeyAppServiceAsCallback()
        {
        }

        public HotKeyServiceClient ChanelInstance { get; set; }

        public TimeSpan CurrentReceiveTimeout { get; set; }

        public Key[][] HotKey { get; set; }
        public Common.Action HotKeyStatePressed { get; set; }

        public Common.Action HotKeyStateReleased { get; set; }

        public void HotKeyPressed()
        {
            // A callback that arrives before a handler is assigned is simply dropped.
            HotKeyStatePressed?.Invoke();
        }

        public void HotKeyReleased()
        {
            HotKeyStateReleased?.Invoke();
        }

        public void SendRegisterWindow()
        {
            App.Log("HotKeyService SendRegisterWindow()");
            var instance = WCFClientHelper.CreateHotKeyServiceClient(this);
            if (instance != null)
            {
                App.Log("WCF client created");
                ChanelInstance = instance;
                ChanelInstance.InnerChannel.Faulted += InnerChannel_Faulted;
                CurrentReceiveTimeout = instance.Endpoint.Binding.ReceiveTimeout;
                // The timer is armed before the register call, so if that call throws, a retry is
                // still scheduled.
                SetReconnectTimer();

                App.Log("WCF starated RegisterHotKeyListener");
                instance.RegisterHotKeyListener(WCFUri.SecureEraseNTServiceDropAgentClientId, HotKey);
            }
            else
            {
                App.Log("WCF service error. Will try to reconnect in 15 seconds");
                CurrentReceiveTimeout = TimeSpan.FromSeconds(15);
                SetReconnectTimer();
            }
            App.Log("HotKeyService SendRegisterWindow() exit");
        }

        private void InnerChannel_Faulted(object sender, EventArgs e)
        {
            CurrentReceiveTimeout = TimeSpan.FromSeconds(5);
            SetReconnectTimer();
        }

        private void SetReconnectTimer()
        {
            // Due time is 90% of CurrentReceiveTimeout: 15 s gives 13.5 s and a fault's 5 s gives
            // 4.5 s. The -1 ms period makes each timer fire only once; the next timer is created
            // by the SendRegisterWindow call it makes.
            reconnectTimer = new Timer(obj =>
            {
                try
                {
                    SendRegisterWindow();
                }
                catch (Exception ex)
                {
                    App.Log("HotKeyService SendRegisterWindow() failed: " + ex.Message);
                }
            }, null, TimeSpan.FromMinutes(CurrentReceiveTimeout.TotalMinutes * 0.9), TimeSpan.FromMilliseconds(-1));
        }

        public void SendUnregisterWindow()
        {
            if (ChanelInstance != null)
            {
                ChanelInstance.UnregisterHotKeyListener(WCFUri.SecureEraseNTServiceDropAgentClientId);
            }
        }
    }
}
