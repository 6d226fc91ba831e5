using System;
using System.Reflection;
using CleanMyPC.Common;
using Alvario.Infrastructure;
using Xunit;

namespace Tests.CleanMyPC
{
    public class LicenceGateTests
    {
        [Fact]
        public void Gate_AnswersNotActivated_AndActivateCoreReportsFailure()
        {
            Assert.False(ActivationApp.IsActivated);
            Assert.False(ActivationApp.IsTrial());
            Assert.False(ActivationApp.HasSubscription());
            Assert.False(ActivationApp.HasActiveLicence());

            // ActivationCompleted takes the internal ActivationEventArgs; a handler of object
            // stands for it.
            PropertyInfo completed = typeof(ActivationApp).GetProperty("ActivationCompleted", BindingFlags.NonPublic | BindingFlags.Static);
            object reported = null;
            bool statusChanged = false;
            EventHandler onStatusChanged = (sender, e) => statusChanged = true;
            completed.SetValue(null, new Action<object>(e => reported = e));
            ActivationApp.ActivationStatusChanged += onStatusChanged;
            try
            {
                ActivationApp.ActivateCore(ScreensAnalytics.OutSide, "test", "x", "John", "Smith", "john@example.com", true);
            }
            finally
            {
                completed.SetValue(null, null);
                ActivationApp.ActivationStatusChanged -= onStatusChanged;
            }

            Assert.NotNull(reported);
            Assert.False((bool)reported.GetType().GetProperty("Activated").GetValue(reported));
            // A refusal points at the first of the locale's activation error texts.
            Assert.Equal(1, (int)reported.GetType().GetProperty("ActivationError").GetValue(reported));
            Assert.False(statusChanged);
            Assert.False(ActivationApp.IsActivated);
        }
    }
}
